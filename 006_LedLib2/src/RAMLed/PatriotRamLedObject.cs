/*
 * Controls memory-module LEDs through functions exported by MSIO32.DLL. The constructor allows
 * control only when every module reports the expected manufacturer, and every SPD XML entry holds
 * the expected byte values. The bus must then also initialise through InitializeSMB. SetLedEffect
 * translates a mode, colour and speed into a fixed series of RGBI2CMode and SetRGB calls. The
 * finaliser shuts the bus down only when bCanControl is true, so that InitializeSMB and
 * ShutdownSMB stay paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace LedLib2.RAMLed
{
    /// <summary>
    /// Patriot's type of DDR type OBJECT.
    /// </summary>
    public class PatriotRamLedObject
    {
        #region ===== Public: Properties =====

        /// <summary>
        /// A member variable to indicate whether if it can do LED control or not.
        /// </summary>
        public bool bCanControl { get; private set; }

        /// <summary>
        /// These return codes share their values with the Win32 codes of the same names.
        /// </summary>
        public const uint ERROR_INVALID_OPERATION = 4317;
        public const uint ERROR_SUCCESS = 0;
        public const uint ERROR_NOT_SUPPORTED = 50;

        #endregion


        #region ===== Private: Members =====

        private string CurrentPath4 = "";
        private string spdXml = "";

        #endregion



        #region ===== Public: Ctor =====

        /// <summary>
        /// Constructor.
        /// </summary>
        public PatriotRamLedObject(string _cur_path, string _spdxml, List<RamModuleInfo> lstRamInfos)
        {
            bCanControl = false;

            CurrentPath4 = _cur_path;
            spdXml = _spdxml;

            // bCanControl is true only after InitializeSMB has succeeded. The finaliser relies on
            // this to decide whether to call ShutdownSMB.
            this.bCanControl = CheckRamModule(lstRamInfos);
        }

        /// <summary>
        /// Shutting down the bus runs when the object is finalised, but only if this object
        /// initialised it.
        /// </summary>
        ~PatriotRamLedObject()
        {
            LogFile.wrLog("[msg_528]: PatriotRamLedObject DTor is called.");
            if (bCanControl)
                ShutdownSMB();
        }
        #endregion

        #region ==== Public: Static methods ====        

        /// <summary>
        /// Native exports are called directly with the stdcall convention. Only InitializeSMB
        /// reports a result. The other calls return nothing, so a failed write cannot be seen here.
        /// </summary>
        [DllImport("MSIO32.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool InitializeSMB(IntPtr hwnd);

        [DllImport("MSIO32.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void SetPattern(byte P_Sel, byte P_Intelval);

        [DllImport("MSIO32.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void SetRGB(byte Channel_Cnt, byte value_R, byte value_G, byte value_B);

        [DllImport("MSIO32.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void RGBI2CMode(byte Data0, byte Data1, byte Data2, byte Data3);
        [DllImport("MSIO32.DLL", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void ShutdownSMB();

        private const string ModuleName = "MSIO32.DLL";

        #endregion


        /// <summary>
        /// Every mode starts with RGBI2CMode(255, 255, 255, 255) and then sends its own sequence.
        /// The mode value itself goes out as the second byte of one RGBI2CMode call. The method
        /// does not check bCanControl and always returns 0.
        /// </summary>
        public uint SetLedEffect(byte R, byte G, byte B, PatriotLedMode mode, byte speed)
        {
            uint ret = 0;
            byte sp = 0;
            RGBI2CMode(255, 255, 255, 255);

            switch (mode)
            {
                case PatriotLedMode.Breath:
                    // Breath speed is inverted: speed 3 gives 7. Any speed above 10 wraps when
                    // cast to a byte, for example 11 gives 255.
                    sp = (byte)(10 - speed);
                    RGBI2CMode(03, 0xFA, 0, 0);
                    SetRGB(5, R, G, B);
                    RGBI2CMode(0x03, 0xAA, sp, 0);
                    RGBI2CMode(0x03, (byte)mode, sp, 0);
                    RGBI2CMode(0x03, 0xFA, sp, 0);
                    break;

                case PatriotLedMode.ColorCycle:
                    // Colour-cycle speed is scaled: speed 4 gives 180 - 80 = 100 and speed 9 gives
                    // 0. Larger values wrap on the byte cast, for example 10 gives 236.
                    sp = (byte)(180 - 20 * speed);
                    RGBI2CMode(03, 0, 0, 0);
                    RGBI2CMode(03, 0xFA, 0, 0);
                    RGBI2CMode(03, (byte)mode, sp, 0);
                    break;

                case PatriotLedMode.Viper:
                    // Viper ignores the speed argument and always sends 60.
                    sp = (byte)60;
                    RGBI2CMode(0x3, 0, 0, 0);
                    RGBI2CMode(0x3, 0xFA, 0x0, 0);
                    RGBI2CMode(0x3, (byte)mode, sp, 0);
                    break;

                // In Static mode the colour is written with SetRGB between two setup calls and the
                // mode call. The speed byte is always 0.
                case PatriotLedMode.Static:
                    sp = (byte)0;
                    RGBI2CMode(0x03, 0xFA, 0x0, 0);
                    RGBI2CMode(0x03, 0x7, sp, 0);
                    SetRGB(5, R, G, B);
                    RGBI2CMode(0x03, (byte)mode, sp, 0); 
                    break;
                // Unsupported modes send only the initial RGBI2CMode call.
                default:
                    break;
            }
            return ret;
        }

        public uint DarkOff()
        {           
            uint ret = 0;
            // Turning the LEDs off means a black Static effect. The return value is whatever
            // SetLedEffect returns, which is always 0.
            ret = SetLedEffect(0,0,0, PatriotLedMode.Static, 0);            
            return ret;
        }


        /// <summary>
        /// Returns false for an empty list, for any module whose trimmed, lower-cased manufacturer
        /// differs from the expected string, or when the SPD check fails. Bus initialisation is
        /// attempted only after both checks pass.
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
                foreach (RamModuleInfo r in lstRam)
                {
                    if (r.mManufacture.ToLower().Trim() != "patriot memory (pdp systems)")
                    {
                        return false;
                    }
                }
                isOk = ChkCondition2();
                if (isOk)
                {
                    // IntPtr.Zero is passed as the window handle. The DLL's boolean result becomes
                    // the final answer.
                    isOk = InitializeSMB(IntPtr.Zero);
                }
            }
            catch (Exception ex1)
            {
                LogFile.wrLog("[ex731]: PatriotRamLedObject.CheckRamModule(), " + ex1.Message, true);
                isOk = false;
            }

            return isOk;
        }

        /// <summary>
        /// Each child of MemorySPDInfos is paired with the i-th X140, X141, X161, X162 and X168
        /// node in the document. All five must equal the literal strings compared below. A missing
        /// file gives false. Too few nodes, or a missing root, throws, which is caught and gives
        /// false.
        /// </summary>
        private bool ChkCondition2()
        {
            bool isOk = true;
            XmlDocument spdDoc = new XmlDocument();
            spdDoc.XmlResolver = null;
            
            try
            {
                if (File.Exists(spdXml) == false)
                {
                    return false;
                }
                spdDoc.Load(spdXml);
                for (int i = 0; i < spdDoc.SelectSingleNode("MemorySPDInfos").ChildNodes.Count; i++)
                {
                    string X140 = spdDoc.SelectNodes("//X140")[i].InnerText;
                    string X141 = spdDoc.SelectNodes("//X141")[i].InnerText;
                    string X161 = spdDoc.SelectNodes("//X161")[i].InnerText;
                    string X162 = spdDoc.SelectNodes("//X162")[i].InnerText;
                    string X168 = spdDoc.SelectNodes("//X168")[i].InnerText;
                    LogFile.wrLog(string.Format("[msg_738]: DDR_{0}, X140 = {1}, X141 = {2}, X161 = {3}, X162 = {4}, X168 = {5}", i, X140, X141, X161, X162, X168));
                    // One mismatching field in any module entry rejects the whole set. The values
                    // are compared as strings, so "0133" would not match "133".
                    if (X140 != "133" || X141 != "2" || X161 != "77" || X162 != "73" || X168 != "68")
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex1)
            {
                LogFile.wrLog("[ex732]: PatriotRamLedObject.ChkCondition2(), " + ex1.Message, true);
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
                        // Keeps everything up to and including the last backslash. For example,
                        // "C:\Tool\svc.exe" gives "C:\Tool\".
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
                if (rKey != null)
                {
                    rKey.Close();
                }
            }

            return isOk;
        }



    }

}
