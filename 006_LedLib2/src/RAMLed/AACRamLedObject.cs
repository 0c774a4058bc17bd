/*
 * Drives RAM module LEDs through a native library. The constructor checks that each reported
 * module's manufacturer matches the selected vendor, then asks AACDDR_Fun whether that vendor can
 * be controlled and stores the answer in bCanControl. SetPattern_Color and TurnOff send mode,
 * colour, speed and brightness through AACDDR_SetMode, and keep the last mode and colour in fields
 * so that later calls can pass -1 to reuse them. An optional 24-second timer replays the stored
 * setting. SetPattern_Color stops that timer, so callers restart it with StartSycnTimer after a
 * change.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LedLib2.RAMLed
{
    //-------------------------------[ AAC RAM Ioctrl....            ]-----------------------------------
    // Enum Value define
    public enum AACDDRLedMode
    {
        /// <summary>
        /// PatternType_Unknown only marks that no pattern has been sent yet. Values 0 to 5 match
        /// the iPattn numbers that SetPattern_Color accepts, and Still, Breath, Flash, Auto and
        /// Default are also the mode numbers passed to AACDDR_SetMode.
        /// </summary>
        PatternType_Unknown = -1,
        PatternType_Off = 0,
        PatternType_Still = 1,
        PatternType_Breath = 2,
        PatternType_Flash = 3,
        PatternType_Auto = 4,
        PatternType_Default = 5
    };
    public enum DDR_Type : int
    {
        /// <summary>
        /// Each value is both an index into jdec_str and the selector passed to AACDDR_Fun, so this
        /// order must match that array.
        /// </summary>
        Gskill_DDR = 0,
        TeamGroup_DDR = 1,
        Geil_DDR = 2,
        ADATA_DDR = 3,
        KLEVV = 4,
        KingMax_DDR = 5
    }

    public class AACRamLedObject
    {
        #region Private Field
        /// <summary>
        /// Speed and brightness are sent with every AACDDR_SetMode call, and nothing in this class
        /// changes them from 50.
        /// </summary>
        private int Speed_Value = 50;
        private int Br_Value = 50;
        /// <summary>
        /// Last colour sent; it is reused when SetPattern_Color gets R = -1 and is replayed by the
        /// sync timer.
        /// </summary>
        private int Color_R;
        private int Color_G;
        private int Color_B;
        private int DDR_Type_Sel;
        /// <summary>
        /// The constructor clears this when any module's manufacturer does not match, and it gates
        /// both the native probe and the timer setup.
        /// </summary>
        private bool Check_Flag = true;
        /// <summary>
        /// Uppercase manufacturer strings, indexed by DDR_Type value and compared against each
        /// module's upper-cased mManufacture.
        /// </summary>
        private string[] jdec_str = new string[] { "G SKILL INTL", "TEAM GROUP INC", "GEIL", "A-DATA TECHNOLOGY", "KLEVV", "KINGMAX SEMICONDUCTOR" };
        //AAC Ram Sync-Timer
        private System.Timers.Timer aacDDRSyncTimer = new System.Timers.Timer();

        #endregion Private Field

        private const string DLL_Path = "AACDDR_Lib.dll";
        /// <summary>
        /// Returned by the public commands when bCanControl is false; ERROR_SUCCESS is returned
        /// otherwise.
        /// </summary>
        public const uint ERROR_INVALID_OPERATION = 0x4317;
        public const uint ERROR_SUCCESS = 0x0;
        /// <summary>
        /// Called with a DDR_Type value. The constructor treats a result of -1 as failure and any
        /// other result as controllable.
        /// </summary>
        [DllImport(DLL_Path, CallingConvention = CallingConvention.Cdecl, EntryPoint = "AACDDR_Fun")]
        public static extern int AACDDR_Fun(int Fun_Sel);

        /// <summary>
        /// Sends a mode number together with colour, speed and brightness.
        /// </summary>
        [DllImport(DLL_Path, CallingConvention = CallingConvention.Cdecl, EntryPoint = "AACDDR_SetMode")]
        public static extern int AACDDR_SetMode(int Mode_Sel, int R, int G, int B, int SP, int Br);

        public bool bCanControl { get; private set; }

        public AACDDRLedMode CurrentLedMode { get; private set; }

        public string szManafacturer
        {
            get;
            private set;
        }
           
        // CTOR
        public AACRamLedObject(List<RamModuleInfo> lstRamInfos,int DDR_SEL)
        {
            szManafacturer = "";
            CurrentLedMode = AACDDRLedMode.PatternType_Unknown;
            DDR_Type_Sel = DDR_SEL;
            string szInfo;
            // An empty list skips the loop, leaves Check_Flag true and goes straight to the native
            // probe. When the list is non-empty, DDR_SEL must be 0 to 5 because it indexes
            // jdec_str.
            foreach (RamModuleInfo info in lstRamInfos)
            {
                szInfo = info.mManufacture.ToUpper();
                if (DDR_SEL == ((int)(DDR_Type.Gskill_DDR)))
                {
                    // A G.Skill selection also accepts KLEVV modules. With DDR_SEL 0, a module
                    // reporting "klevv" upper-cases to "KLEVV" and passes, while "GEIL" fails and
                    // ends the loop.
                    if( szInfo.CompareTo(jdec_str[DDR_SEL]) != 0 && szInfo.CompareTo(jdec_str[ (int)(DDR_Type.KLEVV)]) != 0)
                    {
                        Check_Flag = false;
                        break;
                    }
                }else
                {
                    if (szInfo.CompareTo(jdec_str[DDR_SEL]) != 0)
                    {
                        Check_Flag = false;
                        break;
                    }
                }
            }
            if(Check_Flag)
            {
                // Even after the manufacturer check passes, control still depends on the native
                // result.
                if (AACDDR_Fun(DDR_SEL) != -1)
                {
                    bCanControl = true;
                }
                else
                {
                    bCanControl = false;
                }
                // KLEVV has no case here, so szManafacturer keeps its empty value for that
                // selection.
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
                // The tick handler is attached only when the manufacturer check passes. The timer
                // stays disabled until StartSycnTimer enables it.
                aacDDRSyncTimer.Elapsed += new System.Timers.ElapsedEventHandler(aacDDRSyncTimer_Tick);
                //setup 24 seconds for  AAC Sync led.
                aacDDRSyncTimer.Interval = 24 * 1000;
            }
            else
            {
                bCanControl = false;
            }
        }

        //Commad which communication betwen AAC DLL and AAC Ram
        public uint SetPattern_Color(int iPattn, int R, int G, int B)
        {

            // The timer is not restarted inside this method, so callers that want periodic replay
            // must call StartSycnTimer again.
            if (!bCanControl)
                return ERROR_INVALID_OPERATION;
            //always stop sync timer when command is called.
            if (aacDDRSyncTimer.Enabled)
                aacDDRSyncTimer.Stop();

            if (iPattn == -1) //-1 mean: Follow last time setting
            {
                // With no earlier pattern, -1 falls back to Still and records it.
                if (CurrentLedMode == AACDDRLedMode.PatternType_Unknown)
                {
                    iPattn = ((int)AACDDRLedMode.PatternType_Still);
                    CurrentLedMode = AACDDRLedMode.PatternType_Still;
                }
                else
                    iPattn = (int)CurrentLedMode;
            }

            // When R is -1, G and B are ignored and the stored colour is kept. For example, (2,
            // -1, 0, 0) after a red Still sends red Breath.
            if (R != -1) //-1 mean: Follow last time setting
            {
                Color_R = R;
                Color_G = G;
                Color_B = B;
            }

            switch (iPattn)
            {
                // Off is stored as Still with black, so a later -1 pattern or a timer tick
                // re-sends black Still rather than any Off mode.
                case 0:
                    {
                        Color_R = 0;
                        Color_G = 0;
                        Color_B = 0; //needn't set color in Off mode
                        CurrentLedMode = AACDDRLedMode.PatternType_Still;
                        break;
                    }
                case 1:
                    {
                        CurrentLedMode = AACDDRLedMode.PatternType_Still;
                        break;
                    }
                case 2:
                    {
                        CurrentLedMode = AACDDRLedMode.PatternType_Breath;
                        break;
                    }
                case 3:
                    {
                        //3 = Flash/Blink
                        CurrentLedMode = AACDDRLedMode.PatternType_Flash;
                        break;
                    }
                case 4:
                    {
                        //4 = Sync Mode with External-Pattern.(Request AAC_DDR implement and communucate)
                        CurrentLedMode = AACDDRLedMode.PatternType_Auto;
                        break;
                    }
                // Any other value, including 5 and negatives below -1, becomes Default.
                default:
                    {
                        //5 = DEF (using onboard setting)..
                        CurrentLedMode = AACDDRLedMode.PatternType_Default;
                        break;
                    }
            }

            ///////////////////////////////
            //Send Command to AAC API
            if (iPattn == 0)
            {
                // Off goes out as mode 1 (Still) with zero colour; every other pattern sends the
                // stored mode number.
                AACDDR_SetMode(1, Color_R, Color_G, Color_B, Speed_Value, Br_Value);
            }
            else
                AACDDR_SetMode((int)CurrentLedMode, Color_R, Color_G, Color_B, Speed_Value, Br_Value);

            /////////////////////////////
            return ERROR_SUCCESS;
        }

        //Turn Off LED light
        public uint TurnOff()
        {
            if (!bCanControl)
                return ERROR_INVALID_OPERATION;
            // TurnOff zeroes the stored colour but leaves CurrentLedMode unchanged, so a later
            // call with R = -1 keeps sending black.
            Color_R = 0;
            Color_G = 0;
            Color_B = 0;
            //Send Command to AAC API
            AACDDR_SetMode(1, Color_R, Color_G, Color_B, Speed_Value, Br_Value);
            return ERROR_SUCCESS;
        }

        /// <summary>
        /// Sets ThreadingModel to Both under four InprocServer32 keys in the HKLM Wow6432Node CLSID
        /// branch, and skips any key that is absent. Opening these keys with FullControl needs
        /// administrative rights; otherwise OpenSubKey throws.
        /// </summary>
        public static void Set_COM_Register()
        {
            Microsoft.Win32.RegistryKey oKey;
            oKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\Wow6432Node\CLSID\{AAC0B993-3FC6-4DCF-872C-C3E347EAEA36}\InprocServer32", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (oKey != null)
            {
                oKey.SetValue("ThreadingModel", "Both", Microsoft.Win32.RegistryValueKind.String);
                oKey.Flush();
                oKey.Close();
                oKey = null;
            }

            oKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\Wow6432Node\CLSID\{D1F2154F-6641-44F4-9455-B538153B93E6}\InprocServer32", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (oKey != null)
            {
                oKey.SetValue("ThreadingModel", "Both", Microsoft.Win32.RegistryValueKind.String);
                oKey.Flush();
                oKey.Close();
                oKey = null;
            }

            oKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\Wow6432Node\CLSID\{26EB88F0-1734-4B0D-B23C-6FC912E09690}\InprocServer32", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (oKey != null)
            {
                oKey.SetValue("ThreadingModel", "Both", Microsoft.Win32.RegistryValueKind.String);
                oKey.Flush();
                oKey.Close();
                oKey = null;
            }

            oKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\Wow6432Node\CLSID\{4723AC48-E2F9-42C4-B49E-AAAA721B784E}\InprocServer32", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (oKey != null)
            {
                oKey.SetValue("ThreadingModel", "Both", Microsoft.Win32.RegistryValueKind.String);
                oKey.Flush();
                oKey.Close();
                oKey = null;
            }
        }

        //Use to sync Ram LED
        // sync timer is to re-sync LED every 24 seconds
        public void StartSycnTimer(bool _bEnable)
        {
            // Does nothing when the modules cannot be controlled, so in that case the timer never
            // runs.
            if (!bCanControl)
                return;
            aacDDRSyncTimer.Enabled = _bEnable;
        }
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so this handler can run
        /// alongside calls from other threads that change the same fields.
        /// </summary>
        private void aacDDRSyncTimer_Tick(object sender, EventArgs e)
        {
            LogFile.wrLog("[msg_364]: aacDDRSyncTimer_Tick is called.", false);
            // The stored mode and colours are passed, so the tick re-sends the last setting
            // unchanged. SetPattern_Color stops the timer when it is enabled, so the tick path
            // starts it again afterwards.
            bool bWasEnabled = aacDDRSyncTimer.Enabled;
            SetPattern_Color((int)CurrentLedMode, Color_R, Color_G, Color_B);
            if (bWasEnabled)
                aacDDRSyncTimer.Start();
        }
    }
}
