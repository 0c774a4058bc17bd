/*
 * Decides whether every installed memory module is of one supported kind that an IT8295 controller
 * can drive, and if so forwards LED commands to a Peripherals_UseIT8295 instance. The constructor
 * runs CheckRamModule, which needs every module to report the same manufacturer and then checks an
 * SPD XML dump with ChkCondition2. That check also fills uFWVer, which is handed to the controller
 * together with the chosen manufacturer. SetLedEffect, SetBrightness, TurnOff and Apply are thin
 * wrappers around the controller object, guarded by bCanControl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using System.Management;

using Norrano.ULightingEffects.Devices;
using Peripheral_Device = Norrano.ULightingEffects.Devices.UseIT8295.Peripheral_Device;
using Peripheral_Manufacturer = Norrano.ULightingEffects.Devices.UseIT8295.Peripheral_Manufacturer;

namespace LedLib2.RAMLed
{
    /// <summary>
    /// This is V-color and NORRANO DDR that use IT8295.
    /// </summary>
    public class DDR_UseIT8295
    {
        /// <summary>
        /// These return codes share their values with the Win32 error codes of the same names. Each
        /// public command method returns ERROR_INVALID_OPERATION without touching hardware while
        /// bCanControl is false.
        /// </summary>
        public const uint ERROR_INVALID_OPERATION = 4317;
        public const uint ERROR_SUCCESS = 0;
        public const uint ERROR_NOT_SUPPORTED = 50;


        #region === Field members ==

        int[] syncTiming = new int[] { 14000, 12600, 11200, 9800, 8400, 7000, 5600, 4200, 5600, 5600 };

        /// <summary>
        /// Firmware version taken from the SPD dump as major * 10 + minor. For example, major "1"
        /// and minor "3" give 13. It stays 0 when either field is empty or is not an integer.
        /// </summary>
        public uint uFWVer { get; private set; }

        public bool bCanControl { get; private set; }

        public bool bWrongVColorModule { get; private set; } = false;

        /// <summary>
        /// After CheckRamModule runs, this holds the first module's manufacturer text in lower
        /// case, not the text as reported.
        /// </summary>
        public string DDR_Manufacturer { get; private set; } = "Unknown Manufacturer";

        public Peripheral_Manufacturer manufacturer { get; private set; } = Peripheral_Manufacturer.Unknown_Manufacturer;

        bool bPlugFullDimm = true;

        private string CurrentPath3 = "";
        private string spdXml = "";

        /// <summary>
        /// Last speed passed explicitly to SetLedEffect. SetBrightness does not change it.
        /// </summary>
        private int m_speed = 0;
        private bool bSkxCpu2;

        private object lockObj2 = new object();

        private Peripherals_UseIT8295 pphIteObj;

        private McuOnMB tgMcuOnMb;
        #endregion


        #region === Public Ctor/Dtor ===


        public DDR_UseIT8295(string _cur_path, string _spdxml, List<RamModuleInfo> lstRamInfos, McuOnMB mom, uint uMcuOnMBFwVer, bool bIsSkx = false)
        {
            uFWVer = 0;
            bCanControl = false;
            tgMcuOnMb = mom;
            bSkxCpu2 = bIsSkx;

            CurrentPath3 = _cur_path;
            spdXml = _spdxml;

            // CheckRamModule has to run before the controller is built, because it sets
            // manufacturer and uFWVer, which the next lines pass on. A false result leaves
            // pphIteObj null.
            this.bCanControl = this.CheckRamModule(lstRamInfos);

            if (bCanControl)
            {
                pphIteObj = new Peripherals_UseIT8295(Peripheral_Device.DDR, this.manufacturer, 0x05, bIsSkx, _cur_path);

                // The SPD firmware version is pushed before the board MCU version and before the
                // wrong-module flag is read back. This keeps the controller's state complete
                // before bWrongVColorModule is copied.
                pphIteObj.uFwVerOnSPD = uFWVer;
                pphIteObj.GetMcuOnMBFwVer(uMcuOnMBFwVer);

                bWrongVColorModule = pphIteObj.bIsWrongVColorModule;
            }

        }





        #endregion


        #region === Public Methods ==


        public uint SetLedEffect(Peripheral_LedMode LMode, int R, int G, int B, int Brig, int Speed, bool bSync, bool bApplyNow = true)
        {
            if (bCanControl == false)
            {
                return ERROR_INVALID_OPERATION;
            }

            // Every argument is forwarded unchanged, and the result is the controller's own return
            // code.
            uint ret = pphIteObj.SetLedEffect(LMode, R, G, B, Brig, Speed, bSync, bApplyNow);

            // A speed of -1 means no speed was given, so m_speed keeps the last speed that was set
            // explicitly.
            if (Speed != -1)
            {
                m_speed = Speed;
            }


            return ret;
        }


        public uint SetBrightness(int briLevel)
        {
            if (bCanControl == false)
            {
                return ERROR_INVALID_OPERATION;
            }

            // Changes only brightness: Default mode, -1 for each colour and for speed, sync on,
            // and bApplyNow left at its default.
            uint ret = pphIteObj.SetLedEffect(Peripheral_LedMode.Default, -1, -1, -1, briLevel, -1, true);

            return ret;
        }

        public uint TurnOff()
        {
            if (bCanControl == false)
            {
                return ERROR_INVALID_OPERATION;
            }
            return pphIteObj.TurnOffLed();
        }

        public uint Apply()
        {
            uint ret = 0;

            if (bCanControl == false)
            {
                return ERROR_INVALID_OPERATION;
            }

            // bCanControl true already implies the constructor built pphIteObj. The null check
            // only guards against a missing controller object.
            if (pphIteObj != null)
            {
                ret = pphIteObj.Apply();
            }
            
            return ret;
        }

        #endregion



        #region === Private methods ==


        /// <summary>
        /// Returns true only if the list is non-empty, every module names the same manufacturer
        /// (compared in lower case), and ChkCondition2 accepts the SPD dump. Any exception is
        /// logged and yields false.
        /// </summary>
        private bool CheckRamModule(List<RamModuleInfo> lstRam)
        {
            bool isOk = true;
            

            if (lstRam.Count < 1)
            {
                return false;
            }

            try
            {
                /*1. Check all Ram module are the same Mannudacture */
                for (int i = 0; i < lstRam.Count; i++)
                {
                    // The first module sets the reference string and the manufacturer enum. Later
                    // modules are only compared against it.
                    if (i == 0)
                    {
                        DDR_Manufacturer = lstRam[i].mManufacture.ToLower();
                        if (DDR_Manufacturer.Contains("norrano"))
                        {
                            manufacturer = Peripheral_Manufacturer.Norrano;
                        }
                    }
                    else
                    {
                        /* If all modules are not the same Manufactures, return false */
                        if (lstRam[i].mManufacture.ToLower() != DDR_Manufacturer)
                        {
                            LogFile.wrLog("[warr_775]: DDR_UseIT8295.CheckRamModule(), not all module are the same Manufacturer.", true);
                            return false;
                        }
                    }
                }
                // The v-color check runs after the loop, so it takes precedence over a norrano
                // match.
                if (DDR_Manufacturer.ToLower().Contains("v-color"))
                {
                    manufacturer = Peripheral_Manufacturer.VColor;
                }                

                // The SPD check runs only after the manufacturer check passes. Its result becomes
                // the overall answer.
                isOk = ChkCondition2();

            }
            catch (Exception ex1)
            {
                LogFile.wrLog("[ex701]: CheckRamModule(), " + ex1.Message, true);
                isOk = false;
            }
            return isOk;
        }


        /// <summary>
        /// Loads the SPD XML and requires, for every child of MemorySPDInfos, XC8 equal to "130"
        /// and XC9 equal to "149". A missing file gives false. A missing root, or fewer
        /// XC8/XC9/XCA/XCB nodes than children, throws, which is caught and gives false.
        /// </summary>
        private bool ChkCondition2()
        {
            bool isOk = true;
            XmlDocument spdDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            spdDoc.XmlResolver = null;
            string XCA = "", XCB = "";
            try
            {
                if (File.Exists(spdXml) == false)
                {
                    return false;
                }
                spdDoc.Load(spdXml);
                // The i-th child is matched to the i-th XC8, XC9, XCA and XCB node found anywhere
                // in the document, not to nodes inside that child.
                for (int i = 0; i < spdDoc.SelectSingleNode("MemorySPDInfos").ChildNodes.Count; i++)
                {
                    string XC8 = spdDoc.SelectNodes("//XC8")[i].InnerText;
                    string XC9 = spdDoc.SelectNodes("//XC9")[i].InnerText;
                    XCA = spdDoc.SelectNodes("//XCA")[i].InnerText;
                    XCB = spdDoc.SelectNodes("//XCB")[i].InnerText;
                    LogFile.wrLog(string.Format("[msg_338]: DDR_{0}, XC8 = {1}, XC9 = {2}", i, XC8, XC9));
                    if (XC8 != "130" || XC9 != "149")
                    {
                        return false;
                    }
                }
                // XCA and XCB are overwritten on each pass, so the version comes from the last
                // module entry.
                if (XCA != "" && XCB != "")
                {
                    int majV = 0, minV = 0;
                    bool isOk1 = int.TryParse(XCA, out majV);
                    bool isOK2 = int.TryParse(XCB, out minV);

                    if (isOk1 && isOK2)
                    {
                        uFWVer = (uint)(majV * 10 + minV);
                    }
                }
            }
            catch (Exception ex1)
            {
                LogFile.wrLog("[ex702]: ChkCondition2(), " + ex1.Message, true);
                isOk = false;
            }
            return isOk;
        }


        // -------------------------------------------
        private bool GetSpdXmlPath()
        {
            bool isOk = true;
            RegistryKey rKey = Registry.LocalMachine;
            string regKey = @"SOFTWARE\NORRANO\AppCenter\ApInfo\EasyTuneEngineService";
            object o = new object();
            try
            {
                rKey = rKey.OpenSubKey(regKey, true);
                if (rKey != null)
                {
                    string rVal = rKey.GetValue("Path", "").ToString();
                    int iPosOfPath = rVal.LastIndexOf(@"\");
                    if (-1 != iPosOfPath)
                    {
                        string newRoot = rVal.Substring(0, iPosOfPath + 1);
                        spdXml = spdXml.Insert(0, newRoot);
                    }
                    else
                    {
                        isOk = false;
                    }

                }
                else
                {
                    isOk = false;
                }
            }
            catch (Exception ex)
            {
                isOk = false;
                LogFile.wrLog("[ex336]: GetRegVal(), " + ex.Message, true);
            }
            finally
            {
                // Closes whichever key rKey refers to at this point: the opened subkey, or the
                // LocalMachine root if the open returned null or threw.
                if (rKey != null)
                {
                    rKey.Close();
                }
            }

            return isOk;
        }

        private void tgRamLedSyncTimer_Tick(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
