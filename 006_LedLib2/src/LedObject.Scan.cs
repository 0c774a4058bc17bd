/*
 * Runs the one-time peripheral scan for the LED object and then reports that it has finished. It
 * first builds the condition object. If that object initialised, it polls for SPD data up to 40
 * times, one second apart; otherwise it runs the external SPD dump tool. Either way the RAM LED
 * manager is set up and bReadSpdDone is set. It then reads the SMBus switch, walks its channels to
 * find M.2 devices, probes a PCIe SSD card, and fills the miscellaneous-device map and disk
 * vendor. The other LED peripherals are built through Probe, which turns a throwing constructor
 * into a null field, and the scan ends with AssignExtLedDev and a notification with bScanDone
 * true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Norrano.ULightingEffects.Devices;
using Microsoft.Win32;
using System.Threading;
using LedLib2.LedDevsUseIT8232;
using System.IO;

namespace LedLib2
{
    public partial class LedObject
    {		
        #region LED Enum & Structure
        /// <summary>
        /// Bit flags, one bit per switch channel; Write_NCT5945 is called with one of these values,
        /// or 0, before each device probe below.
        /// </summary>
        private enum NCT5945_Channel : byte
        {
            None = 0,
            Ch1 = 0x01,
            Ch2 = 0x02,
            Ch3 = 0x04,
            Ch4 = 0x08
        };
		
		/// <summary>
		/// Mode codes held in EneRamLedSetting: 0 to 6 are contiguous, the two rainbow modes sit
		/// apart at 0x50 and 0x51, and Unknown is 0xFF.
		/// </summary>
		private enum EneLedMode : int
        {
            OFF = 0,
            Still = 1,
            Breath = 2,
            Flash = 3,
            Auto = 4,
            Wave = 5,
            DoubleFlash = 6,
            SELTEVIA_RAINBOW = 0x50,
            SELTEVIA_COLD_RAINBOW = 0x51,
            Unknown = 0xFF
        };
		
		private enum RGB_STRIP : int
        {
            Unknown_Type = 0,
            N_GPP_D_0_1_2 = 1,
            IO_GP_20_21_22 = 2
        }
		
		/// <summary>
		/// Setting record for a RAM module: mode, a colour list, and speed and brightness as ints;
		/// lst_eColor stays null until it is assigned.
		/// </summary>
		private struct EneRamLedSetting
        {
            public EneLedMode eneMode;
            public List<Color> lst_eColor;
            public int iSp;
            public int iBri;
        }
		#endregion
		
		#region LedObject Initial		
            private void ScanPeripheralsTask()
            {
                // Starts true and is cleared only when SPD turns ready inside the polling loop, so
                // it stays true if all 40 polls fail.
                bool wait_spd_timeout = true;
                bool bFound = false;
                List<UleRamModuleInformation> lstRamInfoEx = new List<UleRamModuleInformation>();
                int maxRetryCount = 40;

                LogFile.wrLog("[msg_341]: Initial ConditionClass() start.");
                condiObj = new condition.ConditionClass();
                LogFile.wrLog("[msg_342]: Initial ConditionClass() done.");
                if (condiObj.bInitHMSucc)
                {
                    LogFile.wrLog("[msg_343]: Waiting for SPD ready.");
                    // Polls bSPDReady once a second, so with 40 retries the wait lasts about 40
                    // seconds at most.
                    while (maxRetryCount > 0)
                    {
                        if (condiObj.bSPDReady)
                        {
                            LogFile.wrLog("[msg_344]: SPD is ready now.");
                            wait_spd_timeout = false;
                            try
                            {
                                // MCU choice goes by priority: IT8297 or IT5702 both map to
                                // Mcu_IT8297, then IT8295, then IT7236; with none of them set it
                                // stays Mcu_Unknown.
                                McuOnMB mcu = McuOnMB.Mcu_Unknown;
                                if (bUseIT8297 || bUseIT5702)
                                {
                                    mcu = McuOnMB.Mcu_IT8297;
                                }
                                else if (bUseIT8295)
                                {
                                    mcu = McuOnMB.Mcu_IT8295;
                                }
                                else if (bUseIT7236)
                                {
                                    mcu = McuOnMB.Mcu_IT7236;
                                }
                                string dsdt_path = GetETServiceInatallPath();
                                // Prepends the service install path, turning spddumpXml into a
                                // full path before it is handed to the RAM manager.
                                spddumpXml = spddumpXml.Insert(0, dsdt_path);
                                LogFile.wrLog("[msg_320]: Initial ram_led_obj start. spd_dump.xml path = " + spddumpXml);
                                ram_led_obj = new PeripheralDeviceManagement();
                                // Fills lstRamInfoEx by ref from the condition object's module
                                // list; RAM_LED_Object needs this converted list.
                                LedConverter.To(condiObj.lstRaModu, ref lstRamInfoEx);
                                ram_led_obj.RAM_LED_Object(CurrentPath, spddumpXml, lstRamInfoEx, LedConverter.To(mcu), uIT8295_FwVer, LedConverter.To(MB_Id), bIsX299_SKX);
                                if (ram_led_obj.IsSupported)
                                {
                                    DDR_Manufacturer = ram_led_obj.szManufacturer;
                                    // The LED capability is read into eneRams and eneLeds only for
                                    // these two vendors, but bSyncRAM is set for every supported
                                    // module.
                                    if (ram_led_obj.Manufacturer == UleMemDeviceVendor.Mem_VENDOR_HYPER_X ||
                                    ram_led_obj.Manufacturer == UleMemDeviceVendor.Mem_VENDOR_CORSAIR)
                                    {
                                        ram_led_obj.MemENEGetLedCapability(ref  eneRams, ref  eneLeds);
                                    }
                                    bSyncRAM = true;
                                    LogFile.wrLog("[msg_163]: RAM LED control is supported, Manafacture = " + ram_led_obj.szManufacturer, true);
                                }
                                else
                                {
                                    LogFile.wrLog("[msg_322]: RAM LED control is not supported.", true);
                                }
                            }
                            catch (Exception ex)
                            {
                                LogFile.wrLog("[ex425]: Initial others LED deive thrown an exception, " + ex.Message, true);
                            }
                            // The break sits outside the try, so an exception during setup still
                            // ends the polling instead of retrying on the next poll.
                            break;
                        }
                        Thread.Sleep(1000);
                        maxRetryCount--;
                    }
                    if (wait_spd_timeout)
                    {
                        LogFile.wrLog("[warr_384]: Wait for SPD data timeout, Ignore memeory LED control.", true);
                    }
                }
                else
                {
                    try
                    {
                        // Without the condition object, the dump file path is built from
                        // CurrentPath instead of the service install path.
                        spddumpXml = spddumpXml.Insert(0, CurrentPath);

                        // On a first run, any old dump file is deleted, followed by a one-second
                        // pause, and the tool is always relaunched. On later runs the tool is
                        // launched only when the file is missing. Because r stays 0, an existing
                        // file goes straight to InitRamLedObj; LaunchApp returning 0 counts as
                        // success.
                        if (ChkIsFirstRun())
                        {
                            if (File.Exists(spddumpXml))
                            {
                                LogFile.wrLog("[msg_558]: Delete spddump.xml");
                                File.Delete(spddumpXml);
                                Thread.Sleep(1000);
                            }
                            LogFile.wrLog("[msg_559]: Launch spddump.exe, path = " + spddumpExe);
                            if (LaunchApp(spddumpExe, "", true) == 0)
                            {
                                InitRamLedObj();
                            }
                            else
                            {
                                LogFile.wrLog("[msg_796]: Launch spddump.exe fail.", true);
                            }
                        }
                        else
                        {
                            int r = 0;
                            if (!File.Exists(spddumpXml))
                            {
                                r = LaunchApp(spddumpExe, "", true);
                            }
                            if (r == 0)
                            {
                                InitRamLedObj();
                            }
                            else
                            {
                                LogFile.wrLog("[msg_706]: Launch spddump.exe fail.", true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogFile.wrLog("[ex557]: ScanPeripherals(), " + ex.Message);
                    }
                }
                // This flag is set on every path above, whether SPD came ready, timed out or
                // threw.
                bReadSpdDone = true;
				
				byte origVal = 0;
                object regVal = new object();
                // The switch is read only when the SwitchDisabled registry value is 0; otherwise
                // bNCT5945_Exist keeps its earlier value and origVal stays 0.
                GetRegVal("SwitchDisabled", ref regVal);
                if ((int)regVal == 0)
                {
                    bNCT5945_Exist = Read_NCT5945(ref origVal);
                }
                if (bNCT5945_Exist)
                    LogFile.wrLog(string.Format("[msg_618]: SMBus switch is found, default value = 0x{0}", origVal.ToString("X2")));
                else
                    LogFile.wrLog("[msg_619]: SMBus switch is not found.");


                // The M.2 collection gets the board id and switch presence before any device is
                // added to it.
                aor_md2_obj.MbIden = MB_Id;
                aor_md2_obj.bSwitchExist = bNCT5945_Exist;
                LogFile.wrLog("[msg_620]: Enumrate AOURS M.2 start.");
                // There are three layouts. With the switch and bI2cReady, all four channel bits
                // 0x01 to 0x08 are tried. With the switch alone, only 0x04 and 0x08 are tried,
                // plus channel 0. Without the switch, one probe is made and no channel is
                // selected.
                if (bNCT5945_Exist) //PRO-Series
                {
                    if (bI2cReady) //PRO-Series with particular M.2 layout, ex:Z370 Seltevia Gaming 7 PRO
                    {
                        List<byte> lstSlot = new List<byte>();
                        lstSlot.Add(0x01); //see GPPI_CPU1_NVME_1
                        lstSlot.Add(0x02); //see GPPI_CPU1_NVME_2
                        lstSlot.Add(0x04); //see GPPI_CPU1_NVME_3
                        lstSlot.Add(0x08); //see GPPI_CPU1_NVME_4L

                        // For each channel, the code selects it on the switch, makes a fresh
                        // AOR_MDot2SSD and keeps it only if IdentifyDevice succeeds. For example,
                        // a device answering on 0x04 is stored with smbus_ch 0x04.
                        foreach (byte nEach in lstSlot)
                        {
                            Write_NCT5945(nEach, false);
                            AOR_MDot2SSD aorSSD = new AOR_MDot2SSD(CurrentPath, m_Platform);
                            bFound = aorSSD.IdentifyDevice();
                            if (bFound)
                            {
                                aorSSD.smbus_ch = nEach;
                                aor_md2_obj.Add(aorSSD);
                                LogFile.wrLog(string.Format("[msg_6182]: Found Seltevia M.2 in Ch = 0x{0}", nEach.ToString("X2")));
                            }
                        }
                    }
                    else //pure PRO-Series
                    {
                        List<byte> lstSlot = new List<byte>();
                        lstSlot.Add(0x04); //See PRO_NVME_D1
                        lstSlot.Add(0x08); //See PRO_NVME_D3

                        foreach (byte nEach in lstSlot)
                        {
                            Write_NCT5945(nEach, false);
                            AOR_MDot2SSD aorSSD = new AOR_MDot2SSD(CurrentPath, m_Platform);
                            bFound = aorSSD.IdentifyDevice();
                            if (bFound)
                            {
                                aorSSD.smbus_ch = nEach;
                                aor_md2_obj.Add(aorSSD);
                            }
                        }

                        // Writing 0 sets no channel bit, matching NCT5945_Channel.None, and a
                        // device found there is stored with smbus_ch 0.
                        Write_NCT5945(0, false);
                        AOR_MDot2SSD aorssdBuildIn = new AOR_MDot2SSD(CurrentPath, m_Platform);
                        bFound = aorssdBuildIn.IdentifyDevice();
                        if (bFound)
                        {
                            aorssdBuildIn.smbus_ch = 0;
                            aor_md2_obj.Add(aorssdBuildIn);
                        }
                    }
                }
                else
                {
                    AOR_MDot2SSD aorSSD = new AOR_MDot2SSD(CurrentPath, m_Platform);
                    bFound = aorSSD.IdentifyDevice();
                    if (bFound)
                    {
                        aor_md2_obj.Add(aorSSD);
                    }
                }
                if (bFound)
                    LogFile.wrLog("[msg_621]: Enumrate AOURS M.2 done, M.2 device is found.");
                else
                    LogFile.wrLog("[msg_622]: Enumrate AOURS M.2 done, M.2 device is not found.");


                LogFile.wrLog("[msg_623]: Enumrate AOURS PCIe SSD start.");
                bFound = false;
                // The switch is set to Ch2 only for the PCIe card probe and is then put back to
                // NCT5945_DEFAULT_VAL, with bI2cReady passed both times.
                Write_NCT5945((byte)NCT5945_Channel.Ch2, bI2cReady);
                aor_pcie_ssd = new AOR_PCIeSSDCard(CurrentPath, m_Platform);
                bFound = aor_pcie_ssd.IdentifyDevice();
                Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                if (bFound)
                    LogFile.wrLog("[msg_624]: Enumrate AOURS PCIe SSD done, SSD is found.");
                else
                    LogFile.wrLog("[msg_625]: Enumrate AOURS PCIe SSD done, SSD device is not found.");

                // When RAM LED control exists and a PCIe SSD card was found, a module flagged
                // bWrongVColorModule takes RAM out of synchronised effects.
                if(null!=ram_led_obj && bFound)
                {
                    if (ram_led_obj.bWrongVColorModule)
                    {
                        bSyncRAM = false;
                    }
                }
                

                LogFile.wrLog("[msg_6271]: Enumrate pdmLedDevs start.");
                pdmLedDevs = new PeripheralDeviceManagement();
                pdmLedDevs.Miscellaneous_LED_Object();
                if (pdmLedDevs.IsSupported)
                {
                    int intMiscArray=0;
                    // Each active miscellaneous device maps to its position in ActiveDeviceArray,
                    // counting from 0. Dictionary.Add throws on a duplicate vendor, and nothing in
                    // this method catches that.
                    ArrayList alMiscArray = new ArrayList(pdmLedDevs.ActiveDeviceArray);
                    foreach(UleMiscDeviceVendor umdv in alMiscArray)
                    {
                        dicMiscDevs.Add(umdv,intMiscArray);
                        intMiscArray++;
                    }
                }
                LogFile.wrLog("[msg_628]: Enumrate pdmLedDevs done.");

                LogFile.wrLog("[msg_626]: Enumrate pdmDisk start.");
                pdmDisk = new PeripheralDeviceManagement();
                // The disk object is always created with fixed arguments, and its vendor is stored
                // only when the object reports support.
                pdmDisk.Disk_LED_Object(UleMcuTypes.Mcu_IT8297, 0, UleMBIdentifyNumber.SMART_BOX_LINK_NAME, false);
                if (pdmDisk.IsSupported)
                {
                    DiskVendor = pdmDisk.Manufacturer4Disk;
                }
                LogFile.wrLog("[msg_627]: Enumrate pdmDisk done. Then enumrate pdmLedDevs start.");

                // The LED peripherals: each one found is kept, one that fails is left null.
                LogFile.wrLog("[msg_629]: Enumrate LED peripherals start.");
                gb_led_periphs = Probe("FenleRio", () => new JalmeVik.FenleRio());
                if (gb_led_periphs != null)
                {
                    // Handlers are attached only to objects that were created, since Probe returns
                    // null on failure; the same check guards each subscription below.
                    gb_led_periphs.GbLPeriphsConntNotify += GbLPphsChanged;
                    // A graphics card found joins the whole-system effects, as the RAM does.
                    if (gb_led_periphs.GraphicsType != 0) bSyncVGA = true;
                }
                vgaObj = Probe("VGA", () => new VgaLedCtrlObject());
                gb_ldev_obj = Probe("GB LED devices", () => new TalmeLin.GBLedDevCtrlObject());
                if (gb_ldev_obj != null) gb_ldev_obj.LDevConntNotify += GbLDevChanged;
                gsk_ldev_obj = Probe("KM780/MX780", () => new GSKillLedDevice.GSKLedDevCtrlObject());
                if (gsk_ldev_obj != null) gsk_ldev_obj.GLDevConntNotify += GskLDevChanged;
                cm_ldev_obj = Probe("CM devices", () => new CoolerMasterLedDevice.CMLedDevCtrlObject());
                if (cm_ldev_obj != null) cm_ldev_obj.CmLDevConntNotify += CmLDevChanged;
                cr_ldev_obj = Probe("CR devices", () => new CreativeLedDevice.CRLedDevCtrlObject());
                if (cr_ldev_obj != null) cr_ldev_obj.CrLDevConntNotify += CrLDevChanged;
                pcie_md2_card_ldev_obj = Probe("PCIe M.2 card", () => new LedDevsUseIT8295.PCIeMDot2Card(CurrentPath, "LiteOn", uIT8295_FwVer));
                // Enumeration runs inside the lambda, so an exception from EnumrateDevices also
                // leaves monitor_led_obj null.
                monitor_led_obj = Probe("Monitors", () => { var m = new LedDevsUseIT8295.SelteviaMonitorCollection(CurrentPath); m.EnumrateDevices(); return m; });
                // The fan box is probed only for a non-negative handle, and hBox also indexes
                // MyReportLength to get its feature length.
                int hBox = Get97Handle(IT8297.McuOnDevice.LEDBox);
                if (hBox >= 0)
                {
                    fanboxObj = Probe("Fan box", () => new IT8297.LEDBox_8297(hBox, MyReportLength[hBox].FeatureLength, LedIdv4, MB_Id, CurrentPath));
                }
                // The dongle is kept only when EnumrateDevices reports at least one device; with 0
                // the lambda returns null, which callers treat like a failure.
                gb_usb_dongle = Probe("USB dongle", () => { var d = new LedUsbDongle.LedUsbDongle(CurrentPath); return d.EnumrateDevices() > 0 ? d : null; });
                LogFile.wrLog("[msg_630]: Enumrate LED peripherals done.");

                // AssignExtLedDev runs after all probes; an exception from it is logged in full
                // with ex.ToString(), and the notification below is still raised.
                try
                {
                    AssignExtLedDev();
                }
                catch (Exception ex)
                {
                    LogFile.wrLog("[ex632]: ScanPeripherals(), AssignExtLedDev(): " + ex.ToString());
                }
                OnScanPeripheralNotify(new ScanPeripheralEventArgs { bScanDone = true });
            }

            /// <summary>
            /// Builds one peripheral object. Any exception from create is logged with the given
            /// name and swallowed, and null is returned, so one failing device does not stop the
            /// rest of the scan. A create that returns null itself gives the same result.
            /// </summary>
            private T Probe<T>(string name, Func<T> create) where T : class
            {
                try
                {
                    return create();
                }
                catch (Exception ex)
                {
                    LogFile.wrLog("[ex631]: ScanPeripherals(), " + name + ": " + ex.Message);
                    return null;
                }
            }
		#endregion
    }
}
