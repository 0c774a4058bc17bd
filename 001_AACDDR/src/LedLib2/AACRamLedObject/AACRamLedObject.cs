/*
 * Drives RGB lighting on memory modules through two native entry points: AACDDR_Fun takes a vendor
 * selector, and AACDDR_SetMode sends a mode, colour, speed and brightness. Either constructor
 * decides the vendor and sets bCanControl. One checks a supplied module list against the jdec_str
 * strings. The other reads an SPD XML dump whose folder comes from the registry. SetPattern_Color,
 * TurnOff and SetLedEffect return ERROR_INVALID_OPERATION while bCanControl is false. The colour,
 * speed, brightness and mode fields are shared by these setters, the sync timer handler and a
 * background thread that animates Breath, Flash, DoubleFlash, Auto and Wave through repeated
 * native calls. SetLedEffect, TurnOff and DarkOff stop a running effect thread before changing
 * state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using Microsoft.Win32;
using System.Threading;
using AACDDR;
using System.Xml;
using System.IO;
using System.Security.AccessControl;
using LedLib2.IT8297;
using LedLib2.AACRamLedObject;

namespace LedLib2.AACRamLedObject
{
    /// <summary>
    /// Cast to int, these values become the Mode_Sel argument of AACDDR_SetMode. The list-based
    /// constructor sets Unknown; the other constructor leaves the property at its default,
    /// PatternType_off.
    /// </summary>
    public enum AACDDRLedMode
    {
        PatternType_Unknown = -1,
        PatternType_off = 0,
        PatternType_Still = 1,
        PatternType_Breath = 2,
        PatternType_Flash = 3,
        PatternType_Auto = 4,
        PatternType_Wave = 5,
        PatternType_DoubleFlash = 6,
    }

    /// <summary>
    /// The numeric values are passed straight to AACDDR_Fun as the vendor selector, and values 0 to
    /// 6 also index jdec_str, so they must not be renumbered.
    /// </summary>
    public enum DDR_Type
    {
        Gskill_DDR = 0,
        TeamGroup_DDR = 1,
        Geil_DDR = 2,
        Geil_2_DDR = 3,
        ADATA_DDR = 4,
        KLEVV = 5,
        KingMax_DDR = 6,
        APACER_DDR = 7,
        ANACOMDA_DDR = 8,
        POWERX_DDR = 9,
        TIGO_DDR = 10,
        GALAX_DDR = 100,
        UNKNOWN_DDR = 999,
    }

    /// <summary>
    /// Each instance wraps the native library for one vendor, chosen at construction. The selector
    /// is stored in DDR_Type_Sel and passed to AACDDR_Fun.
    /// </summary>
    public class AACRamLedObject
    {
        /// <summary>
        /// DllImport loads this library the first time either native function is called, so the DLL
        /// must be found at that point rather than at construction of the class.
        /// </summary>
        private const string DLL_Path = "AACDDR_Lib.dll";

        // Declare a constants
        public const uint ERROR_INVALID_OPERATION = 0x10DD;
        public const uint ERROR_SUCCESS = 0x00;

        // Register function to control LED
        [DllImport(DLL_Path, EntryPoint = "AACDDR_Fun", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AACDDR_Fun(int Fun_Sel);

        // Declare a function to control LED
        [DllImport(DLL_Path, EntryPoint = "AACDDR_SetMode", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AACDDR_SetMode(int Mode_Sel, int R, int G, int B, int SP, int Br);


        /// <summary>
        /// Set by ChkDdrManufacturer in the SPD-based constructor, and by the switch in the
        /// list-based one. It stays empty there for selectors the switch does not name.
        /// </summary>
        public string szManafacturer { get; private set; }

        /// <summary>
        /// True only when the vendor check passed and AACDDR_Fun did not return -1.
        /// </summary>
        public bool bCanControl { get; private set; }

        public AACDDRLedMode CurrentLedMode { get; private set; }

        /// <summary>
        /// Each module's upper-cased manufacturer must equal jdec_str[DDR_SEL]; for Gskill_DDR, the
        /// KLEVV entry is also accepted. An empty list passes the check, so AACDDR_Fun is then
        /// called with DDR_SEL as given. Example: DDR_SEL 2 with modules "GeIL" and "GEIL" passes,
        /// since both upper-case to "GEIL".
        /// </summary>
        public AACRamLedObject(List<RamModuleInfomation.RamModuleInfo> lstRamInfos, int DDR_SEL)
        {
            szManafacturer = "";
            bool bChkRamMfResult = true;
            CurrentLedMode = AACDDRLedMode.PatternType_Unknown;
            DDR_Type_Sel = (int)DDR_SEL;
            foreach (RamModuleInfomation.RamModuleInfo info in lstRamInfos)
            {
                // The check is case-insensitive only through this upper-casing. A module whose
                // mManufacture is null throws NullReferenceException here.
                String MfString = info.mManufacture.ToUpper();
                if (DDR_SEL == (int)DDR_Type.Gskill_DDR)
                {
                    if (MfString.CompareTo(jdec_str[(int)DDR_SEL]) != 0
                        && MfString.CompareTo(jdec_str[(int)DDR_Type.KLEVV]) != 0)
                    {
                        bChkRamMfResult = false;
                        break;
                    }
                }
                else
                {
                    // DDR_SEL must be 0 to 6 here; APACER, ANACOMDA, POWERX, TIGO and
                    // GALAX fall outside jdec_str and throw IndexOutOfRangeException when the list
                    // is not empty.
                    if (MfString.CompareTo(jdec_str[(int)DDR_SEL]) != 0)
                    {
                        bChkRamMfResult = false;
                        break;
                    }
                }
            }

            if (bChkRamMfResult) 
            { 
                // Any return value other than -1 counts as success, so 0 and positive results both
                // enable control.
                if (AACDDR_Fun(DDR_SEL) != -1) 
                { 
                    bCanControl = true; 
                } 
                else 
                { 
                    bCanControl = false; 
                } 
                // Geil_2_DDR and KLEVV can pass the check but are not named here, so
                // szManafacturer stays empty for them.
                switch ((DDR_Type)DDR_SEL) 
                { 
                    case DDR_Type.Gskill_DDR: 
                        { 
                            szManafacturer = "GSKill DDR"; 
                            break; 
                        } 
                    case DDR_Type.TeamGroup_DDR: 
                        { 
                            szManafacturer = "TeamGroup DDR"; 
                            break; 
                        } 
                    case DDR_Type.Geil_DDR: 
                        { 
                            szManafacturer = "Geil DDR"; 
                            break; 
                        } 
                    case DDR_Type.ADATA_DDR: 
                        { 
                            szManafacturer = "ADATA DDR"; 
                            break; 
                        } 
                    case DDR_Type.KingMax_DDR: 
                        { 
                            szManafacturer = "KingMax DDR"; 
                            break; 
                        } 
                }

                // The handler re-sends CurrentLedMode and the Color_ fields through
                // SetPattern_Color. 24 * 1000 ms is a 24-second interval. Only this constructor
                // path subscribes the handler.
                aacDDRSyncTimer.Elapsed += new System.Timers.ElapsedEventHandler(aacDDRSyncTimer_Tick); 
                aacDDRSyncTimer.Interval = 24 * 1000; 
            } 
            else 
            { 
                bCanControl = false; 
            }
        }

        /// <summary>
        /// The vendor passed to AACDDR_Fun comes from ChkDdrManufacturer. An UNKNOWN_DDR result
        /// returns early, leaving bCanControl false, DDR_Type_Sel at 0 and the timer unsubscribed.
        /// </summary>
        public AACRamLedObject(int DDR_SEL)
        {
            // Runs before detection and writes under HKEY_LOCAL_MACHINE. A permission failure when
            // opening the key is not caught, so it propagates out of this constructor.
            Set_COM_Register();
            int DDR_TypeChk = (int)ChkDdrManufacturer();
            if (DDR_TypeChk == (int)DDR_Type.UNKNOWN_DDR) 
            { 
                bCanControl = false; 
                return;
            }
            DDR_Type_Sel = DDR_TypeChk;
            if (AACDDR_Fun(DDR_TypeChk) != -1)
            {
                bCanControl = true;
            }
            else
            {
                bCanControl = false;
            }
        }

        /// <summary>
        /// Stores R and swaps G and B into the fields. A call with (10, 20, 30) sends R 10, G 30, B
        /// 20. Pattern 0 sends black in Still mode rather than PatternType_off, and values outside
        /// 0 to 6 keep the previous CurrentLedMode. No effect thread is started or stopped, so the
        /// mode goes out as one native call with Speed_Value.
        /// </summary>
        public uint SetPattern_Color(int iPattn, int R, int G, int B)
        {
            if (!bCanControl)
                return AACRamLedObject.ERROR_INVALID_OPERATION;
            Color_R = R;
            Color_G = B; // temp change
            Color_B = G; // temp change
            switch (iPattn)
            {
                case 0: //Off
                    Color_R = 0;
                    Color_G = 0;
                    Color_B = 0;
                    CurrentLedMode = AACDDRLedMode.PatternType_Still;
                    break;
                case 1: //Still
                    CurrentLedMode = AACDDRLedMode.PatternType_Still;
                    break;
                case 2: //Breath
                    CurrentLedMode = AACDDRLedMode.PatternType_Breath;
                    break;
                case 3: //Flash
                    CurrentLedMode = AACDDRLedMode.PatternType_Flash;
                    break;
                case 4: //Auto
                    CurrentLedMode = AACDDRLedMode.PatternType_Auto;
                    break;
                case 5:
                    CurrentLedMode = AACDDRLedMode.PatternType_Wave;
                    break;
                case 6: //DoubleFlash
                    CurrentLedMode = AACDDRLedMode.PatternType_DoubleFlash;
                    break;
            }
            AACDDR_SetMode((int)CurrentLedMode, Color_R, Color_G, Color_B, Speed_Value, Br_Value);
            return AACRamLedObject.ERROR_SUCCESS;
        }

        /// <summary>
        /// Keeps the current mode and only blanks the colour; a running effect thread is
        /// stopped first so it cannot overwrite it.
        /// </summary>
        public uint TurnOff() {
            if (!bCanControl)
                return AACRamLedObject.ERROR_INVALID_OPERATION;
            StopLedEffectThread();
            Color_R = 0;
            Color_G = 0;
            Color_B = 0;
            // CurrentLedMode is sent unchanged with zero colour, so an effect mode such as Breath
            // reaches the library with black rather than being switched to off.
            AACDDR_SetMode((int)CurrentLedMode, Color_R, Color_G, Color_B, Speed_Value, Br_Value);
            return AACRamLedObject.ERROR_SUCCESS;
        }

        /// <summary>
        /// If any of R, G or B is -1, the stored colour is kept. Otherwise G and B are swapped into
        /// the fields, as in SetPattern_Color. Still is sent once. The other effect modes start a
        /// background thread that reads the fields. Off sends black Still without changing
        /// CurrentLedMode. Once bCanControl is true, the result is ERROR_SUCCESS regardless of what
        /// the native calls return.
        /// </summary>
        public uint SetLedEffect(int R, int G, int B, AACDDRLedMode mode, int speed_Lv)
        {
            uint iResult = AACRamLedObject.ERROR_SUCCESS;
            if (!bCanControl)
                return ERROR_INVALID_OPERATION;
            StopLedEffectThread();
            if (R != -1 && G != -1 && B != -1)
            {
                this.Color_R = R;
                this.Color_G = B; // change G B
                this.Color_B = G;
            }
            switch (mode)
            {
                case AACDDRLedMode.PatternType_off:
                    this.Color_R = 0;
                    this.Color_G = 0;
                    this.Color_B = 0;
                    AACDDR_SetMode((int)AACDDRLedMode.PatternType_Still, 0, 0, 0, 0, this.Br_Value);
                    break;
                case AACDDRLedMode.PatternType_Still:
                    CurrentLedMode = mode;
                    // A negative speed keeps the previous aacSp, but AACDDR_SetMode still receives
                    // the raw speed_Lv, negative or not.
                    if (speed_Lv >= 0)
                        aacSp = (ushort)speed_Lv;
                    AACDDR_SetMode((int)CurrentLedMode, Color_R, Color_G, Color_B, speed_Lv, Br_Value);
                    break;
                case AACDDRLedMode.PatternType_Breath:
                    CurrentLedMode = mode;
                    // The level picks a period from BreathTiming: level 0 gives 1200 and level 5
                    // gives 200. Only negatives are clamped, so a level above 5 throws
                    // IndexOutOfRangeException before any thread starts.
                    if (speed_Lv < 0) speed_Lv = 0;
                    aacSp = BreathTiming[speed_Lv];
                    aacLedEffThd = new Thread(AacLedEffThread);
                    // Background status lets the process exit while the endless effect loop runs.
                    // The loop never returns on its own, so StopLedEffectThread is what ends it.
                    aacLedEffThd.IsBackground = true;
                    aacLedEffThd.Start();
                    break;
                case AACDDRLedMode.PatternType_Flash:
                case AACDDRLedMode.PatternType_DoubleFlash:
                    CurrentLedMode = mode;
                    // The cast happens before the check: -1 becomes 65535, and the next line
                    // resets it to 0. AacLedEffThread later clamps Flash levels to 0 to 9.
                    aacSp = (ushort)speed_Lv;
                    if (speed_Lv < 0) aacSp = 0;
                    aacLedEffThd = new Thread(AacLedEffThread);
                    aacLedEffThd.IsBackground = true;
                    aacLedEffThd.Start();
                    break;
                case AACDDRLedMode.PatternType_Auto:
                    CurrentLedMode = mode;
                    aacSp = (ushort)speed_Lv;
                    if (speed_Lv < 0) aacSp = 0;
                    aacLedEffThd = new Thread(AacLedEffThread);
                    aacLedEffThd.IsBackground = true;
                    aacLedEffThd.Start();
                    break;
                case AACDDRLedMode.PatternType_Wave:
                    CurrentLedMode = mode;
                    aacSp = (ushort)speed_Lv;
                    if (speed_Lv < 0) aacSp = 0;
                    aacLedEffThd = new Thread(AacLedEffThread);
                    aacLedEffThd.IsBackground = true;
                    aacLedEffThd.Start();
                    break;
                case AACDDRLedMode.PatternType_Unknown:
                    break;
                // Reached only by numeric values outside the declared enum members, which are sent
                // as Still.
                default:
                    if (speed_Lv >= 0) aacSp = (ushort)speed_Lv;
                    AACDDR_SetMode((int)AACDDRLedMode.PatternType_Still, Color_R, Color_G, Color_B, speed_Lv, Br_Value);
                    break;
            }
            return iResult;
        }

        /// <summary>
        /// Sends brightness 0 with black in Still mode and leaves CurrentLedMode unchanged. Unlike
        /// the other public setters, it runs whatever bCanControl is.
        /// </summary>
        public uint DarkOff()
        {
            this.StopLedEffectThread();
            this.Color_R = 0;
            this.Color_G = 0;
            this.Color_B = 0;
            AACDDR_SetMode((int)AACDDRLedMode.PatternType_Still, 0, 0, 0, 0, 0);
            return AACRamLedObject.ERROR_SUCCESS;
        }

        private bool GetSpdXmlPath()
        {
            bool result = true;
            RegistryKey myX64bitKey = Registry.LocalMachine;
            string path = @"SOFTWARE\NORRANO\AppCenter\ApInfo\EasyTuneEngineService";

            try
            {
                // The key is opened for writing. If that access is denied, the exception goes to
                // the catch, which returns false without trying the working-directory fallback.
                myX64bitKey = myX64bitKey.OpenSubKey(path, true);
                if (myX64bitKey != null)
                {
                    string szEzPath = myX64bitKey.GetValue("Path", "").ToString();
                    int iPos = szEzPath.LastIndexOf("\\");
                    if (iPos != -1)
                    {
                        string szTemp = szEzPath.Substring(0, iPos + 1);

                        // Example: a Path of C:\A\svc.exe gives the prefix C:\A\ and so
                        // C:\A\SPD_Dump.XML.
                        spdXml = spdXml.Insert(0, szTemp);
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
                if (!result)
                {
                    // Also reached when the key exists but Path has no backslash, including the
                    // empty default.
                    string szCurPath = Directory.GetCurrentDirectory();
                    spdXml = Path.Combine(szCurPath, spdXml);
                    if (File.Exists(spdXml))
                    {
                        result = true;
                    }
                }
                return result;
            }
            catch (System.Exception exc)
            {
                result = false;
                return result;
            }
            finally
            {
                if (myX64bitKey != null)
                {
                    myX64bitKey.Close();
                }
            }
        }

        /// <summary>
        /// Walks the children of the root element MemorySPDInfos by index. For child i, it reads
        /// the i-th X140, X141, X161, X162 and X168 nodes anywhere in the document and compares
        /// their texts with fixed tuples. The first matching tuple sets the vendor and
        /// szManafacturer. No children, a missing root, too few X nodes, or a load or parse failure
        /// all give UNKNOWN_DDR.
        /// </summary>
        private DDR_Type ChkDdrManufacturer()
        {
            XmlDocument xDoc = new XmlDocument();
            DDR_Type iResult = DDR_Type.UNKNOWN_DDR;

            try
            {
                if (!GetSpdXmlPath())
                {
                    return iResult;
                }

                xDoc.Load(spdXml);
                for (int i = 0; i < xDoc.SelectSingleNode("MemorySPDInfos").ChildNodes.Count; i++)
                {
                    string szX140 = xDoc.SelectNodes("//X140").Item(i).InnerText;
                    string szX141 = xDoc.SelectNodes("//X141").Item(i).InnerText;
                    string szX161 = xDoc.SelectNodes("//X161").Item(i).InnerText;
                    string szX162 = xDoc.SelectNodes("//X162").Item(i).InnerText;
                    string szX168 = xDoc.SelectNodes("//X168").Item(i).InnerText;

                    // Values are compared as exact decimal text, so "07" or " 7" would not match.
                    if (szX140 == "7" && szX141 == "16" && szX161 == "77" && szX162 == "73" && szX168 == "2")
                    {
                        iResult = DDR_Type.TIGO_DDR;
                        szManafacturer = "King Tiger DDR";
                        break;
                    }
                    else if (szX140 == "131" && szX141 == "19" && szX161 == "0" && szX162 == "0" && szX168 == "0")
                    {
                        iResult = DDR_Type.Geil_2_DDR;
                        szManafacturer = "Geil DDR";
                        break;
                    }
                    else if (szX140 == "131" && szX141 == "37" && szX161 == "0" && szX162 == "0" && szX168 == "0")
                    {
                        iResult = DDR_Type.KingMax_DDR;
                        szManafacturer = "Kingmax DDR";
                        break;
                    }
                    else if (szX140 == "134" && szX141 == "211" && szX161 == "0" && szX162 == "0" && szX168 == "3")
                    {
                        iResult = DDR_Type.POWERX_DDR;
                        szManafacturer = "Silicon Power DDR";
                        break;
                    }
                    else if (szX140 == "1" && szX141 == "122" && szX161 == "0" && szX162 == "0" && szX168 == "0")
                    {
                        iResult = DDR_Type.APACER_DDR;
                        szManafacturer = "Apacer DDR";
                        break;
                    }
                    else if (szX140 == "255" && szX141 == "255" && szX161 == "77" && szX162 == "73" && szX168 == "4")
                    {
                        iResult = DDR_Type.ANACOMDA_DDR;
                        szManafacturer = "Anacomda DDR";
                        break;
                    }
                    else if (szX140 == "4" && szX141 == "205" && szX161 == "0" && szX162 == "0" && szX168 == "0")
                    {
                        iResult = DDR_Type.Gskill_DDR;
                        szManafacturer = "GSKill DDR";
                        break;
                    }
                    else if ((szX140 == "4" && szX141 == "203" && szX161 == "50" && szX162 == "73" && szX168 == "53") ||
                        (szX140 == "4" && szX141 == "203" && szX161 == "50" && szX162 == "73" && szX168 == "48"))
                    {
                        iResult = DDR_Type.ADATA_DDR;
                        szManafacturer = "ADATA DDR";
                        break;
                    }
                    else if (szX140 == "4" && szX141 == "239" &&
                        (szX161 == "24" || szX161 == "16") &&
                        szX162 == "23" && szX168 == "0")
                    {
                        iResult = DDR_Type.TeamGroup_DDR;
                        szManafacturer = "TeamGroup DDR";
                        break;
                    }
                    else if (szX140 == "8" && szX141 == "152" && szX161 == "8" && szX162 == "162" && szX168 == "0")
                    {
                        iResult = DDR_Type.KLEVV;
                        szManafacturer = "KLEVV DDR";
                        break;
                    }
                    else
                    {
                        // Returning here means the first unrecognised module ends the search, even
                        // if a later module would match.
                        return DDR_Type.UNKNOWN_DDR;
                    }
                }

                return iResult;
            }
            catch (System.Exception exc)
            {
                iResult = DDR_Type.UNKNOWN_DDR;
                return iResult;
            }
        }

        /// <summary>
        /// Opens a fixed COM class registration in the 32-bit view of HKEY_LOCAL_MACHINE with full
        /// control and sets its ThreadingModel value to Both. Flush writes the change before the
        /// key is closed. A missing key is skipped.
        /// </summary>
        private void Set_COM_Register()
        {
            RegistryKey reg_8297 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\Wow6432Node\CLSID\{5CD6350A-3F56-477C-B333-4DF717F944CB}\InprocServer32",
                                                                    RegistryKeyPermissionCheck.ReadWriteSubTree,
                                                                    RegistryRights.FullControl);
            if (reg_8297 != null)
            {
                reg_8297.SetValue("ThreadingModel", "Both", RegistryValueKind.String);
                reg_8297.Flush();
                reg_8297.Close();
                reg_8297 = null;
            }

            return;
        }


        /// <summary>
        /// Uses a different numbering from SetPattern_Color: 0 gives PatternType_off, both 3 and 4
        /// give Flash, 5 gives Auto and 7 gives Wave. Any other value keeps the current mode.
        /// </summary>
        private uint SetPattern(int iPattn)
        {
            if (!bCanControl)
                return AACRamLedObject.ERROR_INVALID_OPERATION;
            switch (iPattn)
            {
                case 0: //Off
                    CurrentLedMode = AACDDRLedMode.PatternType_off;
                    break;
                case 1: //Still
                    CurrentLedMode = AACDDRLedMode.PatternType_Still;
                    break;
                case 2: //Breath
                    CurrentLedMode = AACDDRLedMode.PatternType_Breath;
                    break;
                case 3: //Flash
                    CurrentLedMode = AACDDRLedMode.PatternType_Flash;
                    break;
                case 4: //DoubleFlash
                    CurrentLedMode = AACDDRLedMode.PatternType_Flash;
                    break;
                case 5: //Auto
                    CurrentLedMode = AACDDRLedMode.PatternType_Auto;
                    break;
                case 7:
                    CurrentLedMode = AACDDRLedMode.PatternType_Wave;
                    break;
            }
            AACDDR_SetMode((int)CurrentLedMode, Color_R, Color_G, Color_B, Speed_Value, Br_Value);
            return AACRamLedObject.ERROR_SUCCESS;
        }

        uint SetColor(int R, int G, int B)
        {
            int DDR_TypeSel = DDR_Type_Sel;
            if (DDR_TypeSel == 0)
            {
                Color_R = R;
                Color_G = B;
                Color_B = G;
            }
            else
            {
                Color_R = R;
                Color_G = G;
                Color_B = B;
            }

            // Once bCanControl is true, the fields are reassigned in caller order, so
            // AACDDR_SetMode receives R, G and B unswapped.
            if (!bCanControl)
                return AACRamLedObject.ERROR_INVALID_OPERATION;
            Color_R = R;
            Color_G = G;
            Color_B = B;
            AACDDR_SetMode((int)CurrentLedMode, Color_R, Color_G, Color_B, Speed_Value, Br_Value);
            return AACRamLedObject.ERROR_SUCCESS;
        }

        /// <summary>
        /// Runs on the thread started by SetLedEffect and loops forever in the branch chosen by
        /// CurrentLedMode at start. It reads the shared fields without locking. Flash and Wave
        /// re-read the Color_ fields on every pass, while Breath uses the colour captured here. A
        /// mode without a branch lets the thread end at once.
        /// </summary>
        private void AacLedEffThread()
        {
            int iTimeSplit = 25; // Flash, DoubleFlash
            int iTemp = 1;
            int iTiming, i;
            int iDelay = 100;
            double H, S, L = 0;
            double lr = 0.5;
            double lrs = 0.02;
            Color c;
            // Packs the channels into ARGB with alpha 255. A channel above 255 would spill into
            // the next byte; for example, G of 300 sets bits of the red byte.
            c = Color.FromArgb((int)(((uint)0xff << 24) | ((uint)Color_R << 16) | ((uint)Color_G << 8) | (uint)Color_B));

            if (CurrentLedMode == AACDDRLedMode.PatternType_Breath)
            {
                ColorUtil.RGB2HSL(c, out H, out S, out L);
                // aacSp holds a BreathTiming period split over 25 steps. For example, 1200 gives
                // 48 ms per step, so each half-cycle lasts about 1.2 s plus the 100 ms pause.
                iTiming = aacSp / iTimeSplit;
                AACDDR_SetMode((int)AACDDRLedMode.PatternType_Still, c.R, c.G, c.B, 0, Br_Value);
                if (iDelay > 0) Thread.Sleep(iDelay);

                while (true)
                {
                    if (iTemp == 1)
                    {
                        // Lightness ramps from 0.5 down by 0.02 per step to about 0.0 over 25
                        // steps, then back up to 0.5. Hue and saturation stay those of the stored
                        // colour.
                        for (i = iTimeSplit - 1; i > -1; i--)
                        {
                            lr -= lrs;
                            c = ColorUtil.HSL2RGB(H, S, lr);
                            AACDDR_SetMode((int)AACDDRLedMode.PatternType_Still, c.R, c.G, c.B, 0, Br_Value);
                            Thread.Sleep(iTiming);
                        }
                        
                        iTemp = 0;
                        if (iDelay > 0) Thread.Sleep(iDelay);
                    }
                    else
                    {
                        for (i = 1; i < iTimeSplit + 1; i++)
                        {
                            lr += lrs;
                            c = ColorUtil.HSL2RGB(H, S, lr);
                            AACDDR_SetMode((int)AACDDRLedMode.PatternType_Still, c.R, c.G, c.B, 0, Br_Value);
                            Thread.Sleep(iTiming);
                        }
                        
                        iTemp = 1;
                        if (iDelay > 0) Thread.Sleep(iDelay);
                    }
                }
            }
            else if (CurrentLedMode == AACDDRLedMode.PatternType_Flash || CurrentLedMode == AACDDRLedMode.PatternType_DoubleFlash)
            {
                int iLightOn, iLightOff, iEndTiming;
                int iLightOnEndTime = 0, iEndEndTiming = 0, iCnt = 1;
                // aacSp is clamped to 0 to 9 before it indexes the LEDTiming rows.
                if (aacSp <= 0)
                    aacSp = 0;
                else if (aacSp >= 9)
                    aacSp = 9;
                if (CurrentLedMode == AACDDRLedMode.PatternType_Flash)
                {
                    iCnt = 1;
                    iLightOn = LEDTiming.DDR_FlashTiming[aacSp, 0];
                    iLightOff = LEDTiming.DDR_FlashTiming[aacSp, 1];
                    iEndTiming = LEDTiming.DDR_FlashTiming[aacSp, 2];
                }
                else
                {
                    iCnt = 2;
                    iLightOn = LEDTiming.DDR_DFlashTiming[aacSp, 0];
                    iLightOff = LEDTiming.DDR_DFlashTiming[aacSp, 1];
                    iEndTiming = LEDTiming.DDR_DFlashTiming[aacSp, 2];
                }

                // Each flash is on for column 0 and then off for column 1 minus column 0, so
                // column 1 spans one whole flash. The tail pause is column 2 minus iCnt such
                // spans. Example for DoubleFlash with a row of 100, 300, 1000: on 100, off 200,
                // twice, then 1000 - 600 = 400 ms.
                iLightOnEndTime = iLightOff - iLightOn;
                iEndEndTiming = iEndTiming - iLightOff * iCnt;
                while (true)
                {
                    for (i = 0; i < iCnt; i++)
                    {
                        AACDDR_SetMode((int)AACDDRLedMode.PatternType_Still, Color_R, Color_G, Color_B, 0, Br_Value);
                        Thread.Sleep(iLightOn);
                        // The dark half sends PatternType_off rather than black in Still mode.
                        AACDDR_SetMode((int)AACDDRLedMode.PatternType_off, 0, 0, 0, 0, Br_Value);
                        Thread.Sleep(iLightOnEndTime);
                    }
                    // A tail of zero or less adds no extra pause.
                    if (iEndEndTiming > 0)
                        Thread.Sleep(iEndEndTiming);
                }
            }
            else if (CurrentLedMode == AACDDRLedMode.PatternType_Auto)
            {
                int iAutoCTTemp = 0;
                int iAutoCT = 0;
                if (aacSp <= 0)
                    aacSp = 0;
                else if (aacSp >= 9)
                    aacSp = 9;

                iTimeSplit = 3;
                // With iTimeSplit 3, ctOneLoopTiming is 10, so each normal step sleeps
                // CycleTiming[aacSp, 1] / 10; for example, 500 gives 50 ms. When iAutoCT is a
                // multiple of 30, the step instead sleeps column 0 minus column 1.
                int ctOneLoopTiming = 30 / iTimeSplit;
                iAutoCTTemp = MCU_8297.CycleTiming[aacSp, 1] / ctOneLoopTiming;
                iDelay = MCU_8297.CycleTiming[aacSp, 0] - MCU_8297.CycleTiming[aacSp, 1];
                HSLObject hslObj = new HSLObject();
                hslObj.Init_Obj(0, 9, iTimeSplit);
                while (true)
                {
                    int iClr = hslObj.GetColor().ToArgb();
                    c = Color.FromArgb((Byte)(iClr >> 24), (Byte)(iClr >> 16), (Byte)(iClr >> 8), (Byte)iClr);
                    // For these selectors the green and blue arguments are swapped when sent.
                    // Geil_DDR, ADATA_DDR, KingMax_DDR and any other value get them in order.
                    if (DDR_Type_Sel == (int)DDR_Type.Gskill_DDR || //for GSKILL DDR
                        DDR_Type_Sel == (int)DDR_Type.Geil_2_DDR || // for GEIL DDR (temp)
                        DDR_Type_Sel == (int)DDR_Type.APACER_DDR || // for APACER DDR (temp)
                        DDR_Type_Sel == (int)DDR_Type.ANACOMDA_DDR || // for ANACOMDA DDR (temp)
                        DDR_Type_Sel == (int)DDR_Type.POWERX_DDR || // for POWERX DDR (temp)
                        DDR_Type_Sel == (int)DDR_Type.TIGO_DDR || // for TIGO DDR (temp)
                        DDR_Type_Sel == (int)DDR_Type.KLEVV || // for KLEVV DDR (temp)
                        DDR_Type_Sel == (int)DDR_Type.TeamGroup_DDR) // for Team Group DDR (temp))
                    {
                        AACDDR_SetMode((int)AACDDRLedMode.PatternType_Still, c.R, c.B, c.G, 0, Br_Value);
                    }
                    else
                    {
                        AACDDR_SetMode((int)AACDDRLedMode.PatternType_Still, c.R, c.G, c.B, 0, Br_Value);
                    }
                    if (iAutoCT % 30 != 0)
                    {
                        Thread.Sleep(iAutoCTTemp);
                    }
                    else
                    {
                        Thread.Sleep(iDelay);
                    }

                    iAutoCT += iTimeSplit;
                    // iAutoCT steps by 3 from 0, so it reaches exactly 360 after 120 steps. The
                    // multiples of 30 give the long sleep every 10 steps, 12 times per lap,
                    // starting with the very first step.
                    if (iAutoCT == 360)
                    {
                        iAutoCT = 0;
                    }
                }
            }
            else if (CurrentLedMode == AACDDRLedMode.PatternType_Wave)
            {
                while (true)
                {
                    // This loop only re-sends PatternType_Wave with the current Color_ fields
                    // every 3300 ms. The first send comes after the first wait, so nothing is sent
                    // for about 3.3 s after SetLedEffect.
                    Thread.Sleep(3300);
                    AACDDR_SetMode((int)AACDDRLedMode.PatternType_Wave, Color_R, Color_G, Color_B, 0, Br_Value);
                }
            }
        }

        /// <summary>
        /// Only a live thread is aborted and its reference dropped; a finished thread's reference
        /// is left in place.
        /// </summary>
        private void StopLedEffectThread()
        {
            if (aacLedEffThd != null)
            {
                if (aacLedEffThd.IsAlive)
                {
                    aacLedEffThd.Abort();
                    aacLedEffThd = null;
                }
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread by default, so this can run
        /// alongside an effect thread. The mode goes in as the integer pattern: 1 to 6 map back to
        /// the same mode, 0 becomes black Still, and -1 keeps the mode.
        /// </summary>
        private void aacDDRSyncTimer_Tick(object sender, EventArgs e)
        {
            SetPattern_Color((int)this.CurrentLedMode, this.Color_R, this.Color_G, this.Color_B);
        }

        /// <summary>
        /// These two are only read in this class, so the native calls that use them send speed 0
        /// and brightness 50; DarkOff passes 0 directly.
        /// </summary>
        private int Speed_Value = 0;
        private int Br_Value = 50;
        /// <summary>
        /// The Color_ fields hold the channels in the order sent to the native call. After
        /// SetPattern_Color or SetLedEffect, the caller's blue sits in Color_G and green in
        /// Color_B.
        /// </summary>
        private int Color_R;
        private int Color_G;
        private int Color_B;
        /// <summary>
        /// Stays 0, the Gskill_DDR value, when the SPD-based constructor finds no vendor.
        /// </summary>
        private int DDR_Type_Sel;

        /// <summary>
        /// Holds a BreathTiming period in milliseconds for Breath, and a speed level for the other
        /// modes; AacLedEffThread interprets it by CurrentLedMode.
        /// </summary>
        private ushort aacSp = 0;
        private System.Threading.Thread aacLedEffThd;
        private System.Timers.Timer aacDDRSyncTimer = new System.Timers.Timer();




        /// <summary>
        /// Starts as a bare file name; GetSpdXmlPath replaces it with a full path.
        /// </summary>
        private string spdXml = "SPD_Dump.XML";

        /// <summary>
        /// Compared against upper-cased manufacturer strings, so entries must stay upper-case.
        /// Entries 2 and 3 are equal, so Geil_DDR and Geil_2_DDR accept the same modules.
        /// </summary>
        private string[] jdec_str = new string[] { "G SKILL INTL", "TEAM GROUP INC", "GEIL", "GEIL", "A-DATA TECHNOLOGY", "KLEVV", "KINGMAX SEMICONDUCTOR" };
        /// <summary>
        /// Periods in milliseconds for speed levels 0 to 5 in SetLedEffect; level 0 is the longest.
        /// </summary>
        private ushort[] BreathTiming = new ushort[] { 1200, 1000, 800, 600, 400, 200 };
        private ushort[] RainbowTiming = new ushort[] { 60, 50, 40, 30, 20, 10 };
    }

}
