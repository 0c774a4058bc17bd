/*
 * Loads the startup settings this LED object needs before it drives any lights. VGA timings and
 * start delays come from an XML file keyed by chip name and MCU count, and a special-case number
 * comes from another XML file keyed by board id and LED id. Default breath, flash and auto speeds
 * are written to or read from the registry, which also keeps the last boot time so the first run
 * after each boot can be detected. RAM LED control is set up from an SPD dump XML, and the
 * peripheral scan runs on a background task. Fields such as NumOfMcu, vgaChip, MB_Id and LedIdv4
 * are read by these lookups, so they need their values before the calls.
 */
using Norrano;
using Norrano.ULightingEffects.Devices;
using LedLib2.LED_V4;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Management;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.Xml;

namespace LedLib2
{
    public partial class LedObject
    {
        #region VGA
        // get the timing from vdt.xml
        // NumOfMcu : mcu number on MB
        private void GetVgaTimingData(string vga_chip)
        {
            // When the file is absent the method returns without touching the tables, so
            // MCU.BreathSpeedWithVga and MCU.FlashSpeedWithVga keep their earlier values.
            if (!File.Exists(vga_timing_xml))
            {
                LogFile.wrLog("[msg597]: vdt.xml is not found.", true);
                return;
            }
            // The MCU count is part of the XML path, so a count below one has no node to look up.
            if (NumOfMcu < 1)
            {
                LogFile.wrLog("[msg598]: NumOfMcu < 1", true);
                return;
            }
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(vga_timing_xml);

                // For chip name C and two MCUs the path is html/C/mcu_2/breath_timing. If the node
                // is missing, SelectSingleNode returns null and the next GetAttribute throws into
                // the catch below.
                string strXmlPath = string.Format("html/{0}/mcu_{1}/breath_timing", vga_chip, NumOfMcu);
                XmlElement timing_node = (XmlElement)xml.SelectSingleNode(strXmlPath);

                // Index 0, 1 and 2 hold the fast, normal and slow values. A missing attribute
                // gives an empty string, which StrToInt turns into 0.
                string strAttribute = timing_node.GetAttribute("fast");
                int iValue = StrToInt(strAttribute);
                MCU.BreathSpeedWithVga[0] = iValue;

                strAttribute = timing_node.GetAttribute("normal");
                iValue = StrToInt(strAttribute);
                MCU.BreathSpeedWithVga[1] = iValue;

                strAttribute = timing_node.GetAttribute("slow");
                iValue = StrToInt(strAttribute);
                MCU.BreathSpeedWithVga[2] = iValue;

                // The flash node is read only after every breath value is stored. A failure here
                // keeps the new breath values and leaves the flash table as it was.
                strXmlPath = string.Format("html/{0}/mcu_{1}/flash_timing", vga_chip, NumOfMcu);
                XmlElement flash_node = (XmlElement)xml.SelectSingleNode(strXmlPath);

                strAttribute = flash_node.GetAttribute("fast");
                iValue = StrToInt(strAttribute);
                MCU.FlashSpeedWithVga[0] = iValue;

                strAttribute = flash_node.GetAttribute("normal");
                iValue = StrToInt(strAttribute);
                MCU.FlashSpeedWithVga[1] = iValue;

                strAttribute = flash_node.GetAttribute("slow");
                iValue = StrToInt(strAttribute);
                MCU.FlashSpeedWithVga[2] = iValue;
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex495]: GetVgaTimingData() exception, " + ex.Message, true);
            }
        }
        /// <summary>
        /// Reads five start-delay groups in turn: breath, flash, auto, csp breath and csp flash.
        /// The chip name comes from the vgaChip field, and each group stores fast, normal and slow
        /// at index 0, 1 and 2. The MCU count goes into the path as it is, so a count of 0 looks
        /// under mcu_0. The groups share one try, so a missing node stops at that group, keeps the
        /// groups already filled, and is only logged.
        /// </summary>
        private void GetVgaStartDelay()
        {
            if (!File.Exists(vga_timing_xml))
            {
                LogFile.wrLog("[msg597]: vdt.xml is not found.", true);
                return;
            }
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(vga_timing_xml);

                string strXmlPath = string.Format("html/{0}/mcu_{1}/breath_start_delay", vgaChip, NumOfMcu);
                XmlElement timing_node = (XmlElement)xml.SelectSingleNode(strXmlPath);

                string strAttribute = timing_node.GetAttribute("fast");
                int iValue = StrToInt(strAttribute);
                BreathSDWithVga[0] = iValue;

                strAttribute = timing_node.GetAttribute("normal");
                iValue = StrToInt(strAttribute);
                BreathSDWithVga[1] = iValue;

                strAttribute = timing_node.GetAttribute("slow");
                iValue = StrToInt(strAttribute);
                BreathSDWithVga[2] = iValue;

                strXmlPath = string.Format("html/{0}/mcu_{1}/flash_start_delay", vgaChip, NumOfMcu);
                XmlElement flash_node = (XmlElement)xml.SelectSingleNode(strXmlPath);

                strAttribute = flash_node.GetAttribute("fast");
                iValue = StrToInt(strAttribute);
                FlashSDWithVga[0] = iValue;

                strAttribute = flash_node.GetAttribute("normal");
                iValue = StrToInt(strAttribute);
                FlashSDWithVga[1] = iValue;

                strAttribute = flash_node.GetAttribute("slow");
                iValue = StrToInt(strAttribute);
                FlashSDWithVga[2] = iValue;

                strXmlPath = string.Format("html/{0}/mcu_{1}/auto_start_delay", vgaChip, NumOfMcu);
                XmlElement auto_node = (XmlElement)xml.SelectSingleNode(strXmlPath);

                strAttribute = auto_node.GetAttribute("fast");
                iValue = StrToInt(strAttribute);
                AutoSDWithVga[0] = iValue;

                strAttribute = auto_node.GetAttribute("normal");
                iValue = StrToInt(strAttribute);
                AutoSDWithVga[1] = iValue;

                strAttribute = auto_node.GetAttribute("slow");
                iValue = StrToInt(strAttribute);
                AutoSDWithVga[2] = iValue;

                strXmlPath = string.Format("html/{0}/mcu_{1}/csp_breath_start_delay", vgaChip, NumOfMcu);
                XmlElement csp_BreathNode = (XmlElement)xml.SelectSingleNode(strXmlPath);

                strAttribute = csp_BreathNode.GetAttribute("fast");
                iValue = StrToInt(strAttribute);
                csp_BreathSDWithVga[0] = iValue;

                strAttribute = csp_BreathNode.GetAttribute("normal");
                iValue = StrToInt(strAttribute);
                csp_BreathSDWithVga[1] = iValue;

                strAttribute = csp_BreathNode.GetAttribute("slow");
                iValue = StrToInt(strAttribute);
                csp_BreathSDWithVga[2] = iValue;

                strXmlPath = string.Format("html/{0}/mcu_{1}/csp_flash_start_delay", vgaChip, NumOfMcu);
                XmlElement csp_FlashNode = (XmlElement)xml.SelectSingleNode(strXmlPath);

                strAttribute = csp_FlashNode.GetAttribute("fast");
                iValue = StrToInt(strAttribute);
                csp_FlashSDWithVga[0] = iValue;

                strAttribute = csp_FlashNode.GetAttribute("normal");
                iValue = StrToInt(strAttribute);
                csp_FlashSDWithVga[1] = iValue;

                strAttribute = csp_FlashNode.GetAttribute("slow");
                iValue = StrToInt(strAttribute);
                csp_FlashSDWithVga[2] = iValue;
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex436]: GetVgaStartDelay() exception, " + ex.Message, true);
            }
        }
        #endregion

        #region QF & Special case
        /// <summary>
        /// Fills lstSCInfo from the children of the root html element of scXml. It then sets
        /// iSpecial from the first entry whose board id and LED id match MB_Id and LedIdv4. When no
        /// entry matches, or the file is absent, iSpecial keeps its current value. Entries are
        /// appended and the list is not cleared, so a second call adds duplicates, and the first
        /// match found is still the one used.
        /// </summary>
        private void GetSpecialCaseInfo()
        {
            if (!File.Exists(scXml))
            {
                return;
            }
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(scXml);
                foreach (XmlNode node in xml.SelectSingleNode("html").ChildNodes)
                {
                    try
                    {
                        // A child that is not an element, such as a comment node, fails this cast.
                        // A child with a missing or non-numeric attribute fails int.Parse. Either
                        // one is skipped silently and the remaining children are still read.
                        XmlElement ele = (XmlElement)node;

                        int iMbid = int.Parse(ele.GetAttribute("mbid"));
                        // The lid attribute is parsed as hexadecimal, so "1A" gives 26, while mbid
                        // and num are decimal.
                        int iLid = int.Parse(ele.GetAttribute("lid"), System.Globalization.NumberStyles.HexNumber);
                        int iNum = int.Parse(ele.GetAttribute("num"));
                        lstSCInfo.Add(new SpecialCaseInfo(iMbid, iLid, iNum));
                    }
                    catch (Exception)
                    {

                    }

                }
                foreach (SpecialCaseInfo item in lstSCInfo)
                {
                    if ((int)MB_Id == item.stMBid && (long)LedIdv4 == item.stLid)
                    {
                        iSpecial = item.case_no;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing html root gives a null reference above, which ends up here and is only
                // logged.
                LogFile.wrLog("[ex146]:GetSpecialCaseInfo(), " + ex.Message, false);
            }
        }

        #endregion

        #region Functions
        /// <summary>
        /// Parses a decimal integer and returns 0 for null, empty, non-numeric or out-of-range
        /// text. For example "12" gives 12 and "abc" gives 0, so a bad XML value cannot be told
        /// apart from a real 0.
        /// </summary>
        private int StrToInt(string str)
        {
            int value = 0;
            if (int.TryParse(str, out value))
            {
                return value;
            }
            return 0;
        }

        #region Pin-Header
        /// <summary>
        /// Writes fixed defaults to the registry values DT1R, DT2R and DT3R and fills the shared
        /// speed tables from them. The default becomes the normal speed, half of it the fast speed
        /// and double it the slow speed. Nothing happens when lstMcu is empty, and pin-header
        /// defaults are gathered only when NumOfPH is at least one.
        /// </summary>
        private void SaveDefault()
        {
            uint iret = 0;
            int regDT1 = -1;
            int regDT2 = -1;
            int regDT3 = -1;
            if (lstMcu.Count == 0)
            {
                return;
            }
            MCU mcu = lstMcu[0];

            // 240 gives breath speeds of 120, 240 and 480 for fast, normal and slow.
            regDT1 = 240;
            if (iret == 0)
            {
                SetRegVal("DT1R", regDT1);
                MCU.BreathSpeed[0] = regDT1 / 2;
                MCU.BreathSpeed[1] = regDT1;
                MCU.BreathSpeed[2] = regDT1 * 2;
            }

            // 8192 gives flash speeds of 4096, 8192 and 16384.
            regDT2 = 8192;
            if (iret == 0)
            {
                SetRegVal("DT2R", regDT2);
                MCU.FlashSpeed[0] = regDT2 / 2;
                MCU.FlashSpeed[1] = regDT2;
                MCU.FlashSpeed[2] = regDT2 * 2;
            }

            // Integer division rounds down, so 53 gives auto speeds of 26, 53 and 106.
            regDT3 = 53;
            if (iret == 0)
            {
                SetRegVal("DT3R", regDT3);
                MCU.AutoSpeed[0] = regDT3 / 2;
                MCU.AutoSpeed[1] = regDT3;
                MCU.AutoSpeed[2] = regDT3 * 2;
            }

            if (NumOfPH < 1)
            {
                return;
            }
            GetDefPinHeader();
        }

        /// <summary>
        /// Restores the speed tables from DT1R, DT2R and DT3R with the same half, same and double
        /// rule as SaveDefault. A value whose read does not return 0 leaves its table unchanged.
        /// lpData is reused for each read, and the stored value must be a boxed int for the cast to
        /// succeed.
        /// </summary>
        private void LoadDefault()
        {
            object lpData = new object();
            int regDT1 = -1;
            int regDT2 = -1;
            int regDT3 = -1;

            if (GetRegVal("DT1R", ref lpData) == 0)
            {
                regDT1 = (int)lpData;
                MCU.BreathSpeed[0] = regDT1 / 2;
                MCU.BreathSpeed[1] = regDT1;
                MCU.BreathSpeed[2] = regDT1 * 2;
            }

            if (GetRegVal("DT2R", ref lpData) == 0)
            {
                regDT2 = (int)lpData;
                MCU.FlashSpeed[0] = regDT2 / 2;
                MCU.FlashSpeed[1] = regDT2;
                MCU.FlashSpeed[2] = regDT2 * 2;
            }

            if (GetRegVal("DT3R", ref lpData) == 0)
            {
                regDT3 = (int)lpData;
                MCU.AutoSpeed[0] = regDT3 / 2;
                MCU.AutoSpeed[1] = regDT3;
                MCU.AutoSpeed[2] = regDT3 * 2;
            }
            // Pin-header defaults are loaded even when the speed reads fail, and no NumOfPH check
            // is made here.
            LoadDefPinHeader();
        }
        #endregion

        /// <summary>
        /// GetLastBootTime()
        /// </summary>
        /// <returns>DateTime</returns>
        private DateTime GetLastBootTime()
        {
            DateTime dtBootTime = new DateTime();
            // The WMI query returns LastBootUpTime of the primary operating system. If several
            // objects come back the last one wins, and if none do the result stays a default
            // DateTime.
            ManagementObjectSearcher mos = new ManagementObjectSearcher(new SelectQuery("SELECT LastBootUpTime FROM Win32_OperatingSystem WHERE Primary='true'"));
            foreach (ManagementObject mo in mos.Get())
            {
                // WMI gives the value as a DMTF datetime string, which ManagementDateTimeConverter
                // turns into a local DateTime.
                dtBootTime = ManagementDateTimeConverter.ToDateTime(mo.Properties["LastBootUpTime"].Value.ToString());
            }

            return dtBootTime;
        }
        /// <summary>
        /// ChkIsFirstRun()
        /// 
        /// </summary>
        /// <returns></returns>
        private bool ChkIsFirstRun()
        {
            // Returns true on the first call after each boot and false on later calls within the
            // same boot. It does this by comparing the current boot time with the string stored
            // under LastBT.
            bool res = true;
            object lpData = new object();
            StringBuilder sbRegStr = new StringBuilder(256);
            DateTime dtBootTime = GetLastBootTime();

            // When the read reports ERROR_INVALID_OPERATION the method returns true and does not
            // write LastBT.
            if (GetRegVal("LastBT", ref lpData) == ERROR_INVALID_OPERATION) // LastBT - Last Boot Time
            {
                return res;
            }
            string strLastRecord = "";
            // A stored value that is not a string leaves the empty string. That never equals the
            // new record, so the call counts as a first run and overwrites LastBT.
            try { strLastRecord = (string)lpData; }
            catch (Exception) { }
            // The slash in this custom format is the culture's date separator, so the stored text
            // depends on the current culture. A change of culture between calls also makes the
            // strings differ.
            string strNewRecord = dtBootTime.ToString("yyyy/MM/dd HH:mm:ss");
            if (strLastRecord != strNewRecord)
            {
                SetRegStrValue("LastBT", strNewRecord);
            }
            else
            {
                res = false;
            }
            return res;
        }
        /// <summary>
        /// BootFromShutdown()
        ///  type = 1, Shutdown; type = 2, Restart
        /// </summary>
        /// <returns></returns>
        private bool BootFromShutdown()
        {
            bool res = false;
            DateTime dtNow = DateTime.Now;
            List<EVT_LOG_DATA> lstLog = new List<EVT_LOG_DATA>();

            // Selects System-log events with ID 27 created before now. The round-trip "o" format
            // of the UTC time gives the ISO 8601 form that the SystemTime comparison expects.
            string strQry = string.Format("*[System/EventID=27] and *[System[TimeCreated[@SystemTime < '{0}']]]", dtNow.ToUniversalTime().ToString("o"));
            EventLogQuery query = new EventLogQuery("System", PathType.LogName, strQry);
            try
            {
                EventLogReader evtReader = new EventLogReader(query);
                EventLogPropertySelector selector = new EventLogPropertySelector(new string[] { "Event/EventData/Data" });
                EventRecord evtRecord = evtReader.ReadEvent();
                while (evtRecord != null)
                {
                    // The first Data element of the event is taken as its type text. An event
                    // without one makes the indexer throw, which lands in the catch and returns
                    // false.
                    string sType = ((EventLogRecord)evtRecord).GetPropertyValues(selector)[0].ToString();
                    DateTime sTime = (DateTime)evtRecord.TimeCreated;
                    lstLog.Add(new EVT_LOG_DATA(sType, sTime));
                    evtRecord = evtReader.ReadEvent();
                }
                // In the reader's default forward direction records come oldest first. The loop
                // therefore looks only at the newest entry and returns at once: true when its type
                // is "1", otherwise false. With fewer than two records the body never runs and the
                // result is false.
                for (int i = lstLog.Count - 1; i > 0; i--)
                {
                    if (lstLog[i].sType == "1")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex352]: BootFromShutdown(), " + ex.Message, true);
                return false;
            }
            return res;
        }

        /// <summary>
        /// InitRamLedObj()
        /// </summary>
        private void InitRamLedObj()
        {
            List<RamModuleInfo> lstInfo = new List<RamModuleInfo>();
            List<UleRamModuleInformation> lstRamInfoEx = new List<UleRamModuleInformation>();
            // A missing spddumpXml leaves lstInfo empty, so the setup below is skipped. An XML
            // load error is not caught here and reaches the caller.
            GetMemorySpdInfo(ref lstInfo);
            if (lstInfo.Count > 0)
            {
                McuOnMB _emMcu = McuOnMB.Mcu_Unknown;
                // The flags are tested in this order: IT8297 or IT5702 both map to Mcu_IT8297,
                // then IT8295, then IT7236. With none of them set the kind stays unknown.
                if (bUseIT8297 || bUseIT5702) 
                {
                    _emMcu = McuOnMB.Mcu_IT8297;
                }
                else if(bUseIT8295) {
                    _emMcu = McuOnMB.Mcu_IT8295;
                }
                else if (bUseIT7236)
                {
                    _emMcu = McuOnMB.Mcu_IT7236;
                }
                LogFile.wrLog("[msg_348]: Initial ram_led_obj start.", false);
                ram_led_obj = new PeripheralDeviceManagement();
                LedConverter.To(lstInfo, ref lstRamInfoEx);
                // The converted module list is passed together with the SPD XML path, the MCU
                // kind, the firmware version, the board id and the bIsX299_SKX flag. IsSupported
                // afterwards decides whether RAM lighting is synced.
                ram_led_obj.RAM_LED_Object(CurrentPath, spddumpXml, lstRamInfoEx, LedConverter.To(_emMcu), uIT8295_FwVer, LedConverter.To(MB_Id), bIsX299_SKX);
                if (ram_led_obj.IsSupported)
                {
                    DDR_Manufacturer = ram_led_obj.szManufacturer;
                    if (ram_led_obj.Manufacturer == UleMemDeviceVendor.Stream_ENE_RGB ||
                        ram_led_obj.Manufacturer == UleMemDeviceVendor.Strider_ENE_RGB)
                    {
                        // Only for the two ENE vendors are the RAM and LED counts read into
                        // eneRams and eneLeds. bSyncRAM is set only on this supported path.
                        ram_led_obj.MemENEGetLedCapability(ref eneRams, ref eneLeds);
                    }
                    bSyncRAM = true;
                    LogFile.wrLog("[msg_545]: RAM LED control is supported, Manafacture = " + ram_led_obj.szManufacturer, true);
                    return;
                }
                LogFile.wrLog("[msg_592]: RAM LED control is not supported.", true);
            }
        }
        /// <summary>
        /// If the LED object is last one in MCU Chain, execute this function.
        /// </summary>
        private void ScanPeripherals()
        {
            LogFile.wrLog("[msg_340]: ScanPeripherals() start.", false);
            // StartNew runs ScanPeripheralsTask on a thread-pool thread and returns at once. The
            // scan may still be running when the caller continues, and any exception it throws is
            // not observed here.
            Task.Factory.StartNew(() =>
            {
                ScanPeripheralsTask();
            });
        }
        /// <summary>
        /// LaunchApp()
        /// </summary>
        /// <param name="Exe"></param>
        /// <param name="strCmd"></param>
        /// <returns></returns>
        private int LaunchApp(string Exe, string strCmd, bool bWait = false)
        {
            // Starts Exe with strCmd through the shell in a normal window. With bWait the call
            // blocks until the process ends and returns its exit code. Otherwise it returns 0 when
            // Start reports a new process and 1 when it does not. A failure to start is logged and
            // leaves the result at 0.
            int exitCode = 0;
            bool bR = true;
            Process proc = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = Exe;
            startInfo.Arguments = strCmd;
            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = true;
            startInfo.WindowStyle = ProcessWindowStyle.Normal;
            proc.StartInfo = startInfo;
            try
            {
                bR = proc.Start();
                if (bWait)
                {
                    proc.WaitForExit();
                    exitCode = proc.ExitCode;
                }
                else
                {
                    exitCode = bR ? 0 : 1;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex571]: Launch spddump.exe fail, " + ex.Message, false);
            }
            // Close frees this Process object's resources without ending the started program.
            proc.Close();
            return exitCode;
        }
        /// <summary>
        /// GetMemorySpdInfo()
        /// </summary>
        /// <param name="lstInfo"></param>
        /// <returns></returns>
        private bool GetMemorySpdInfo(ref List<RamModuleInfo> lstInfo)
        {
            // Appends one RamModuleInfo for each child of the MemorySPDInfos root, pairing the
            // n-th Manufacture with the n-th PartNumber. Returns false only when the file is
            // missing. Load errors and a missing root are not caught and reach the caller.
            bool res = true;
            if (!File.Exists(spddumpXml))
            {
                return false;
            }
            XmlDocument xd = new XmlDocument();
            xd.Load(spddumpXml);
            XmlNode tnodeSPDInfos = xd.SelectSingleNode("MemorySPDInfos");
            for (int iIdx = 0; iIdx < tnodeSPDInfos.ChildNodes.Count; iIdx++)
            {
                // The // queries search the whole document in order, so the pairing holds only
                // when each child has exactly one Manufacture and one PartNumber. With fewer, the
                // indexer returns null and InnerText throws.
                string strManufacture = xd.SelectNodes("//Manufacture")[iIdx].InnerText;
                string strPartNumber = xd.SelectNodes("//PartNumber")[iIdx].InnerText;
                LogFile.wrLog(string.Format("[msg_774]: DDR Info, Manufacture = {0}, PartNumber = {1}", strManufacture, strPartNumber), true);
                lstInfo.Add(new RamModuleInfo(strManufacture, strPartNumber));
            }

            return res;
        }
        #endregion
    }
}
