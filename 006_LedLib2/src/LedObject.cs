/*
 * Sets up and holds the state of one LED controller object for the board and its attached lighting
 * devices. The constructor works in a fixed order. It resolves the assembly folder and file paths,
 * detects the platform and starts the SMBus layer. It then reads the model name, board id, I2C
 * readiness and both LED ids, and chooses the v4 or v3 path by whether the v4 id is non-zero. The
 * v4 path wires eight timers and loads speed settings picked by the top four bits of the v3 id,
 * and both paths end with a peripheral scan. Public getters fall back to placeholder strings, 1, 0
 * or -1 when their backing object is null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Diagnostics;


using System.Drawing;

using Norrano.ULightingEffects.Devices;


using monocled;

using LedUsbDongle;

using Norrano.EnvironmentControl.LowPinCount;

using LedLib2.IT8295;
using LedLib2.IT8297;
using LedLib2.LED_V4;
using LedLib2.condition;

namespace LedLib2
{
    public partial class LedObject
    {
        #region Public Declaration

        /// <summary>
        /// Start index of each device's block; the constructor resets every one of these to -1,
        /// which marks a device that has no start index yet, and only code inside this class can
        /// assign them.
        /// </summary>
        public int FanBox_StartIdx { get; private set; }
        public int AOR_Monitor_StartIdx { get; private set; }
        public int AOR_M_M4_StartIdx { get; private set; }
        public int AOR_M_M5_StartIdx { get; private set; }

        public int AOR_X_ATC800_StartIdx { get; private set; }
        public int AOR_X_AIO_StartIdx { get; private set; }
        public int AOR_X_AIOV2_StartIdx { get; private set; }
        public int AOR_X_AIOV2H_StartIdx { get; private set; }
        public int AOR_X_AIOV2EX_StartIdx { get; private set; }
        public int AOR_X_P1200W_StartIdx { get; private set; }
        public int AOR_X_208TIXEB_StartIdx { get; private set; }


        public int AOR_K_XK700_104K_StartIdx { get; private set; }
        public int AOR_K_XK700_105K_StartIdx { get; private set; }
        public int AOR_K_XK700_106K_StartIdx { get; private set; }
        public int AOR_K_XK700_109K_StartIdx { get; private set; }
        public int AOR_K_K7_104K_StartIdx { get; private set; }
        public int AOR_K_K7_105K_StartIdx { get; private set; }
        public int AOR_K_K7_106K_StartIdx { get; private set; }
        public int AOR_K_K7_109K_StartIdx { get; private set; }
        public int AOR_K_K9_104K_StartIdx { get; private set; }
        public int AOR_K_K9_105K_StartIdx { get; private set; }
        public int AOR_K_K1_104K_StartIdx { get; private set; }
        public int AOR_K_K1_105K_StartIdx { get; private set; }


        /// <summary>
        /// siv_Pid is not read from hardware directly; the constructor derives it from the top four
        /// bits of LedIdv3, and it selects which speed setup branch runs.
        /// </summary>
        public uint siv_Pid, LedIdv4, LedIdv3, LedFuncType, ModelType;
        public uint McuFwVer;
        private bool bSetHalfAuto;
        public int CurrentColor { get; private set; } = 0;
        /// <summary>
        /// esy_SetColor_v4 tests bUseIT7236 before bUseIT8295, so if both were set the IT7236 path
        /// would win and the IT8295 path would be skipped.
        /// </summary>
        public bool bUseIT7236 { get; private set; } = false;
        public bool bUseIT8295 { get; private set; } = false;

        public bool bUseIT8297 { get; private set; } = false;

        public bool bUseIT5702 { get; private set; } = false;
        public bool bBreathSupport { get; private set; } = false;
        public bool bBeatSupport { get; private set; } = false;
        public bool bAutoSupport { get; private set; } = false;
        public bool bFlashSupport { get; private set; } = false;
        public bool bRandomSupport { get; private set; } = false;
        public bool bWaveSupport { get; private set; } = false;

        public bool bDFlashSupport { get; private set; } = false;
        public bool bWave1Support { get; private set; } = false;
        public bool bWave2Support { get; private set; } = false;
        private bool bAllWave;

        /// <summary>
        /// Per-device sync switches with public setters; esy_SetColor_v4 writes RAM LEDs only when
        /// bSyncRAM is true, and SyncAllExtLedDevs flips bSyncVGA, bSyncRAM and the three group
        /// switches together.
        /// </summary>
        public bool bSyncVGA { get; set; } = false;
        public bool bSyncRAM { get; set; } = false;
        public bool bArrayCtrlSupport { get; private set; } = false;
        /// <summary>
        /// Group switches start true while the per-model switches under them start false; the
        /// constructor reapplies these same defaults.
        /// </summary>
        public bool bSyncGBLedDevs { get; set; } = true;
        public bool bSyncXC300W { get; set; } = false;
        public bool bSyncXC700W { get; set; } = false;
        public bool bSyncAC300W { get; set; } = false;
        public bool bSyncXH300 { get; set; } = false;
        public bool bSyncXTC700 { get; set; } = false;
        public bool bSyncXK700 { get; set; } = false;
        public bool bSyncXM300 { get; set; } = false;
        public bool bSyncAK700 { get; set; } = false;
        public bool bSyncAM300 { get; set; } = false;

        public bool bSyncGskLedDevs { get; set; } = true;
        public bool bSyncKM780 { get; set; } = false;
        public bool bSyncMX780 { get; set; } = false;

        public bool bSyncCMLedDevs { get; set; } = true;

        public bool bSyncDEV_MKeys_L { get; set; } = false;
        public bool bSyncDEV_MKeys_S { get; set; } = false;
        public bool bSyncDEV_MKeys_L_White { get; set; } = false;
        public bool bSyncDEV_MKeys_M_White { get; set; } = false;
        public bool bSyncDEV_MMouse_L { get; set; } = false;
        public bool bSyncDEV_MMouse_S { get; set; } = false;

        public bool bSyncDEV_MKeys_M { get; set; } = false;
        public bool bSyncDEV_MKeys_S_White { get; set; } = false;
        public bool bSyncDEV_MM520 { get; set; } = false;
        public bool bSyncDEV_MM530 { get; set; } = false;


        public bool bSyncCRLedDevs { get; set; } = true;
        public bool bSyncCR_K08 { get; set; } = false;
        public bool bSyncCR_M04 { get; set; } = false;

        public bool bIsX299_SKX { get; private set; } = false;

        public bool bHWObjReady { get; private set; } = false;
        /// <summary>
        /// Written twice in the constructor: first with the InitSMBCtrl result, then on the v4 path
        /// overwritten by the Initial_v4 result, so on v4 boards it reflects only the latter.
        /// </summary>
        public bool bInitSucc { get; private set; } = false;

        public bool bEZSetupSupport { get; private set; } = false;

        public string sLedModeSetupData { get; private set; }
        public string sLedPwrStaSetupData { get; private set; }
        public string sLedPwrOnStaSetupData { get; private set; }

        public string DDR_Manufacturer { get; private set; } = "Unknown DDR Manufacturer";

        public UleDiskDeviceVendor DiskVendor { get; private set; } = UleDiskDeviceVendor.Unknown;

        /// <summary>
        /// Reads the first card's name from the peripheral object on every access and returns a
        /// fixed placeholder while that object is null.
        /// </summary>
        public string GraphicsModel
        {
            get
            {
                if (gb_led_periphs != null)
                {
                    return gb_led_periphs.GraphicsName;
                }
                else
                {
                    return "Unknown Graphics";
                }
            }
        }

        /// <summary>
        /// Same as GraphicsModel but for the second card, with the same placeholder when the
        /// peripheral object is null.
        /// </summary>
        public string GraphicsModel2
        {
            get
            {
                if (gb_led_periphs != null)
                {
                    return gb_led_periphs.GraphicsNameCard2;
                }
                else
                {
                    return "Unknown Graphics";
                }
            }
        }

        /// <summary>
        /// Every assignment pushes the value to hardware through SetLedSpeed, even when it equals
        /// the current speed.
        /// </summary>
        public LED_SPEED LedSpeed
        {
            get { return m_ledSpeed; }
            set 
            { 
                m_ledSpeed = value;
                SetLedSpeed(m_ledSpeed);
            }
        }

        /// <summary>
        /// The field is stored before Set_IT8295_LedSpeed runs because that call takes no argument;
        /// reversing the two lines would apply the previous speed.
        /// </summary>
        public int IT8295_Speed
        {
            get { return it8295_sp; }
            set 
            { 
                it8295_sp = value;
                Set_IT8295_LedSpeed();
            }
        }

        public event EventHandler<ScanPeripheralEventArgs> ScanPeripheralNotify;
        #endregion

        #region private Declaration
        /// <summary>
        /// Stays -1 until the constructor sets it to 4 when the v4 id is non-zero, otherwise to 3.
        /// </summary>
        public int LedVer = -1;
        /// <summary>
        /// The siv_Pid 1 branch of the constructor assigns this field directly, bypassing the
        /// LedSpeed setter, so no SetLedSpeed call happens there.
        /// </summary>
        private LED_SPEED m_ledSpeed = LED_SPEED.Normal;
        /// <summary>
        /// The constructor's fallback of 6 when no stored speed is found matches this initial
        /// value.
        /// </summary>
        private int it8295_sp = 6;

        public List<ExtLedDevInfo> lstExtLedDev = new List<ExtLedDevInfo>();
        
        #endregion

        public MBIdentify MB_Id { get; private set; } = MBIdentify.UnknownMB;

        #region private

        #region UnCategory
        private int NumOfMcu, NumOfPH;
        private int iCycleIndex;
        private int DevsCount;
        /// <summary>
        /// -1 here and in the following index fields acts as the not-chosen marker.
        /// </summary>
        private int selected_Mcu = -1;
        private int selected_Divs = -1;
        private int cal_Mcu = -1;
        private int cal_Divs = -1;
        private int iDefPH1 = -1, iDefPH2 = -1;
        private int N20_Max_Div;
        private int N20x_Max_Div;
        private int MdVga1_Max_Div;
        private int MdVga2_Max_Div;
        private int MdVga3_Max_Div;
        private int MdVga4_Max_Div;
        /// <summary>End of the division range the scan gave out (the last external device ends here).</summary>
        public int iMaxDivis { get; private set; } = -1;
        private int it7236_max_divs = -1;
        private int it8295_max_divs = -1;
        private int it8297_max_divs = -1;
        private int mcu_max_divs = -1;
        private int divis_for_random;
        private int eneRams;
        private int eneLeds;
        private int iArrayFlashOnTime = 10;
        private int iArrayFlashOffTime = 10;
        private int iArrayPatnCycleTime = 2000;
        private int iArrayPatnIndex = 1;
        private int iLedFunc = -1;
        private int curLMode = -1;
        private int curColor = 0xFF0000;
        private int curSpeed = 6;
        private int curBright = 9;
        private int iDongle;
        private int iSpecial;
        private int led_dongle_idx = -1;

        private int EneLed_StartIdx = -1;
        private int VGA1_StartIdx = -1;
        private int VGA2_StartIdx = -1;
        private int VGA3_StartIdx = -1;
        private int VGA4_StartIdx = -1;
        private int iDongIdx = -1;

        private int[] BreathSDWithVga = new int[3] { 0, 0, 0 };
        private int[] FlashSDWithVga = new int[3] { 0, 0, 0 };
        private int[] AutoSDWithVga = new int[3] { 0, 0, 0 };
        private int[] csp_BreathSDWithVga = new int[3] { 0, 0, 0 };
        private int[] csp_FlashSDWithVga = new int[3] { 0, 0, 0 };
        private int[] rgbStripPinDefineDefault = new int[] { 0, 1, 2 };
        private int[] rgbStripPinDefine = new int[] { 0, 1, 2 };
        private int[] rgbCalBuff = new int[] { 0, 1, 2 };

        private uint ioPinConfigType;
        private uint sRed = 0xFFF64000;
        private uint sBlue = 0xFFB4A800;
        private uint sGreen = 0xFF00FF00;
        private uint hwmColorNow = 0;
        private uint uChipId = 0, uIT8295_FwVer = 0;

        /// <summary>
        /// esy_SetColor_v4 clears bRandom and stops the random task before writing a fixed colour.
        /// </summary>
        private bool bRandom, bRandomTaskRunning, bArrayFlashTaskRunning, bArrayPatnCycleTaskRunning;

        private bool bBeat, bReadSpdDone, bSkipBeatCtrl, bArrayPatternCycleFlashSelected;
        private byte[] MCU_Addr = new byte[] { 0x50, 0x52, 0x54, 0x56, 0x58, 0x5A, 0x5C, 0x5E };
        private byte NCT5945_DEFAULT_VAL = 0x01;
        private bool bNeedClearParam = true;
        /// <summary>
        /// Filled by the constructor with the assembly folder including its trailing backslash; the
        /// file names below that the constructor prefixes with it become absolute.
        /// </summary>
        private string CurrentPath = "";
        private string modelName = "";
        private string vga_timing_xml = "vdt.xml";
        private string scenTestXml = "SceneTest.xml";
        private string vgaChip = "";
        private string H2RMutexName = "ITH2RamBaseMutex";
        private string NCT5945MutexName = "NCT5945_Mutext";
        private string spddumpExe = "spddump.exe";
        private string spddumpXml = "SPD_Dump.XML";
        private string spXml = "sp.xml";
        private string scXml = "sc.xml"; //Special case

        private object lockObj1 = new object();
        private object Lock2 = new object();
        private Stopwatch watch = new Stopwatch();

        private Dictionary<UleMiscDeviceVendor, int> dicMiscDevs = new Dictionary<UleMiscDeviceVendor, int>();

        private List<MCU> lstMcu = new List<MCU>();
        private List<EneRamLedSetting> lstEneLedSetting = new List<EneRamLedSetting>();
        private List<SpecialCaseInfo> lstSCInfo = new List<SpecialCaseInfo>();
        private DateTime m_DayLight_Start = DateTime.MinValue, m_DayLight_End = DateTime.MinValue;

        private bool bSupLedPwrStateSave = false;
        private bool bSupLedPwrOnStateSave = false;
        private bool bCalFanBoxNow = false;
        private bool bIsZ390SelteviaXtremetWaterforce = false;

        private bool bX299_Ues_IT8297 = false;
        private bool bB450_Use_IT8297 = false;
        private bool bB365_Use_IT8297 = false;
        private bool bNCT5945_Exist = false;
        private bool bSmartFanInUse = false;
        private bool bI2cReady = false;
        private PLATFORM m_Platform;

        private LED_CTRL_BY LedCtrlBy;
        private MCU_8295 mcu8295;
        private MCU_8297 mcu8297;

        /// <summary>
        /// 0x100 entries give one slot for every possible byte value, so a byte can index it
        /// without a range check.
        /// </summary>
        private HID_ReportByteLengt[] MyReportLength = new HID_ReportByteLengt[0x100];


        private DivisState EasyState;

        private PinHeader pinHeader_50_D1, pinHeader_58_D0, pinHeader_58_D1, PHCal;
        private PinHeader defPH_50_D1, defPH_58_D0, defPH_58_D1, defPH;
        private Color cDayLight = Color.White, cNight = Color.Black;
        private Color AryFgColor = Color.Red, AryBgColor = Color.Black;

        private Connected_Devices[] cdevlist;

        /// <summary>
        /// GetAIOModelName treats only a zero return as success; any other value yields the
        /// "Unknown" name.
        /// </summary>
        internal const uint ERROR_SUCCESS = 0x00000000;
        internal const uint ERROR_INVALID_OPERATION = 0x000010DD;  //4317

        internal const byte LED1FE1R = 0x03;
        internal const byte LED1PD1R = 0x0C;
        internal const byte LED1PD2R = 0x0D;

        internal const byte LED2FE1R = 0x13;
        internal const byte LED2PD1R = 0x1C;
        internal const byte LED2PD2R = 0x1D;

        internal const byte NCT5945_SMBus_SlaveAddr = 0xEE;  //0x77 << 1
        internal const byte NCT5945_SMBus_SlaveAddr_New = 0xE8;  //0x74 << 1

        /// <summary>
        /// The constructor attaches Elapsed handlers and intervals to these timers only on the v4
        /// path and does not start any of them; System.Timers.Timer raises Elapsed on a thread-pool
        /// thread.
        /// </summary>
        private System.Timers.Timer cpuusageTimer = new System.Timers.Timer();
        private System.Timers.Timer hwmTimer = new System.Timers.Timer();
        private System.Timers.Timer lanSpeedTimer = new System.Timers.Timer();
        private System.Timers.Timer DayTimeTimer = new System.Timers.Timer();
        private System.Timers.Timer SyncTimer = new System.Timers.Timer();
        private System.Timers.Timer SyncTimer2 = new System.Timers.Timer();
        private System.Timers.Timer StartRandomTaskTimer = new System.Timers.Timer();
        private System.Timers.Timer RgbStripColorCycleTimer = new System.Timers.Timer();

        private CancellationTokenSource cts_Random, cts_AryFlash, cts_AryPatnCycle;
        private LedArrayMode ledArryCurMode = LedArrayMode.UnknownMode;

        private monocled.MncLedCtrl mncLedObj;
        private ConditionClass condiObj;
        private BeatObject beatObj;
        private VgaLedCtrlObject vgaObj;

        private PeripheralDeviceManagement ram_led_obj, pdmDisk, pdmLedDevs;

        private TalmeLin.GBLedDevCtrlObject gb_ldev_obj;

        private GSKillLedDevice.GSKLedDevCtrlObject gsk_ldev_obj;

        private CoolerMasterLedDevice.CMLedDevCtrlObject cm_ldev_obj;

        private CreativeLedDevice.CRLedDevCtrlObject cr_ldev_obj;

        private JalmeVik.FenleRio gb_led_periphs;

        private LedDevsUseIT8295.PCIeMDot2Card pcie_md2_card_ldev_obj;

        /// <summary>
        /// Created when the object is built, unlike the other device objects declared nearby, which
        /// stay null until assigned and are null-checked before use in this class.
        /// </summary>
        private LedDevsUseIT8232.AorMDot2Collection aor_md2_obj = new LedDevsUseIT8232.AorMDot2Collection();

        private IT8297.LEDBox_8297 fanboxObj;

        private LedDevsUseIT8295.SelteviaMonitorCollection monitor_led_obj;

        private LedDevsUseIT8232.AOR_PCIeSSDCard aor_pcie_ssd;

        private IT8297.Collection_8297 coll97 = new IT8297.Collection_8297();

        LedUsbDongle.LedUsbDongle gb_usb_dongle;

        private Thread SetPphsThd;
        private Thread BreathThd;
        private Thread FlashThd;
        private Thread CCycleThd;
        private Thread ShowFrameThd, UpdateFrameThd;
        private HWMType hwmType;
        private LPCBIOSDecodeDeviceTypes DeviceSelection = LPCBIOSDecodeDeviceTypes.IT8987;

        /// <summary>
        /// Native export called with the Cdecl convention; the string argument is marshalled as an
        /// ANSI, NUL-terminated buffer and the result comes back as a raw pointer.
        /// </summary>
        [DllImportAttribute("BDR_info.dll", EntryPoint = "GetFunction", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr BDRGetFunction(int x, string sVal);

        private MonocPlatform monoPaltform;
        #endregion

        #region MISC

        /// <summary>
        /// Returns 1 without touching the ref arguments when no peripheral object exists, so
        /// callers keep whatever values they passed in; otherwise the status from the peripheral
        /// call is returned unchanged.
        /// </summary>
        public uint GetVgaInfo(ref int GpuTemp, ref int GpuUsgae, ref int FanSpeed)
        {
            if (gb_led_periphs != null)
            {
                return gb_led_periphs.call_GvLedGetVgaInfo(ref GpuTemp, ref GpuUsgae, ref FanSpeed);
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Same null handling as GetVgaInfo: 1 is returned and Info keeps its incoming value.
        /// </summary>
        public uint GetVgaInfo2(int InfoType, ref int Info)
        {
            if (gb_led_periphs != null)
            {
                return gb_led_periphs.call_GvLedGetVgaInfo2(InfoType, ref Info);
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Second-card variant of GetVgaInfo with the same return of 1 and untouched ref arguments
        /// when the peripheral object is null.
        /// </summary>
        public uint GetVgaInfoCard2(ref int GpuTemp, ref int GpuUsgae, ref int FanSpeed)
        {
            if (gb_led_periphs != null)
            {
                return gb_led_periphs.call_GvLedGetVgaInfoCard2(ref GpuTemp, ref GpuUsgae, ref FanSpeed);
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Second-card variant of GetVgaInfo2; null peripheral object gives 1 and Info is left as
        /// passed.
        /// </summary>
        public uint GetVgaInfo2Card2(int InfoType, ref int Info)
        {
            if (gb_led_periphs != null)
            {
                return gb_led_periphs.call_GvLedGetVgaInfo2Card2(InfoType, ref Info);
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Maps _Aio_ver 1 to the first AIO query and 2, 3, 4 to the V2, V2H and V2EX queries; any
        /// other version gives ERROR_INVALID_OPERATION and "Unknown" without a device call.
        /// </summary>
        public uint GetAIOModelName(int _Aio_ver, ref string _ModelName)
        {
            // Starting from the failure code lets the null-peripheral branch return it directly.
            uint ret = ERROR_INVALID_OPERATION;
            // The zero-filled 256-byte buffer holds up to 128 UTF-16 code units; the unused tail
            // decodes to NUL characters that TrimEnd removes.
            byte[] mBytes = new byte[0x100];

            if (gb_led_periphs == null)
            {
                _ModelName = "Unknown";
                return ret;
            }
            else
            { 
                try
                {
                    switch (_Aio_ver)
                    {
                        case 1:
                            ret = gb_led_periphs.call_GvLedGetAIOModelName(mBytes);
                            break;
                        case 2:
                            ret = gb_led_periphs.call_GvLedGetAIOV2ModelName(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AIOV2, mBytes);
                            break;
                        case 3:
                            ret = gb_led_periphs.call_GvLedGetAIOV2ModelName(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AIOV2H, mBytes);
                            break;
                        case 4:
                            ret = gb_led_periphs.call_GvLedGetAIOV2ModelName(JalmeVik.GB_LED_PERIPHERALS.DEVICE_X_AIOV2EX, mBytes);
                            break;
                        default:
                            ret = ERROR_INVALID_OPERATION;
                            break;
                    }
                    if(ret == 0)
                    {
                        // ASCIIEncoding.Unicode is the UTF-16 little-endian encoding, so bytes 41
                        // 00 42 00 00 00 decode to "AB" plus NULs, trimmed to "AB".
                        _ModelName = ASCIIEncoding.Unicode.GetString(mBytes).TrimEnd('\0');
                    }
                    else
                    {
                        _ModelName = "Unknown";
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the device call or decoding is reported as the failure
                    // code with "Unknown", and the message is logged rather than rethrown.
                    ret = ERROR_INVALID_OPERATION;
                    _ModelName = "Unknown";
                    LogFile.wrLog("[ex344]: GetAIOModeName(), " + ex.Message, false);
                }
                return ret;
            }
        }
        #endregion
        #endregion
        #region Ctor, Dtor

        /// <summary>
        /// Runs all detection and setup, so building the object talks to hardware and ends with a
        /// peripheral scan.
        /// </summary>
        public LedObject()
        {
            uint ret = 0;
            object objVal = new object();
            Assembly asm = Assembly.GetExecutingAssembly();

            // The folder of the executing assembly, not the process working directory, is the base
            // for the log and data files.
            CurrentPath = asm.Location;

            // For "C:\app\LedLib2.dll" the cut keeps "C:\app\"; with no backslash i is -1 and
            // Substring(0, 0) leaves an empty string, so the names below stay relative.
            int i = CurrentPath.LastIndexOf('\\');
            CurrentPath = CurrentPath.Substring(0, i + 1); //keep '\\'...
            // Set before the first log call so every later message lands in the assembly folder.
            LogFile.m_logfile = CurrentPath + "eventlog.txt";
            // Insert at position 0 prefixes each relative file name with the folder, e.g. "sp.xml"
            // becomes "C:\app\sp.xml".
            spddumpExe = spddumpExe.Insert(0, CurrentPath);
            spXml = spXml.Insert(0, CurrentPath);
            vga_timing_xml = vga_timing_xml.Insert(0, CurrentPath);
            scenTestXml = scenTestXml.Insert(0, CurrentPath);
            scXml = scXml.Insert(0, CurrentPath);

            LogFile.wrLog("LedObject Ctor is called.", false);

            // Repeats the initial values so the object starts from a known state before detection
            // runs.
            FanBox_StartIdx = -1;
            VGA1_StartIdx = -1;
            VGA1_StartIdx = -1;
            AOR_Monitor_StartIdx = -1;
            AOR_M_M4_StartIdx = -1;
            AOR_M_M5_StartIdx = -1;

            AOR_X_ATC800_StartIdx = -1;
            AOR_X_AIO_StartIdx = -1;
            AOR_X_AIOV2_StartIdx = -1;
            AOR_X_AIOV2H_StartIdx = -1;
            AOR_X_AIOV2EX_StartIdx = -1;
            AOR_X_208TIXEB_StartIdx = -1;

            AOR_K_XK700_104K_StartIdx = -1;
            AOR_K_XK700_105K_StartIdx = -1;
            AOR_K_XK700_106K_StartIdx = -1;
            AOR_K_XK700_109K_StartIdx = -1;
            AOR_K_K7_104K_StartIdx = -1;
            AOR_K_K7_105K_StartIdx = -1;
            AOR_K_K7_106K_StartIdx = -1;
            AOR_K_K7_109K_StartIdx = -1;
            AOR_K_K9_104K_StartIdx = -1;
            AOR_K_K9_105K_StartIdx = -1;
            AOR_K_K1_104K_StartIdx = -1;
            AOR_K_K1_105K_StartIdx = -1;

            AOR_X_P1200W_StartIdx = -1;
            MB_Id = MBIdentify.UnknownMB;
            bUseIT7236 = false;
            bUseIT8295 = false;
            bUseIT8297 = false;
            bUseIT5702 = false;
            bBreathSupport = false;
            bBeatSupport = false;
            bAutoSupport = false;
            bFlashSupport = false;
            bRandomSupport = false;
            bWaveSupport = false;
            bDFlashSupport = false;
            bWave1Support = false;
            bWave2Support = false;
            bArrayCtrlSupport = false;
            bSyncVGA = false;
            bSyncRAM = false;

            bSyncGBLedDevs = true;
            bSyncGskLedDevs = true;
            bSyncCMLedDevs = true;
            bSyncCRLedDevs = true;
            bSyncXC300W = false;
            bSyncXC700W = false;
            bSyncXH300 = false;
            bSyncXTC700 = false;
            bSyncXK700 = false;
            bSyncXM300 = false;

            bSyncAK700 = false;
            bSyncAM300 = false;
            bSyncAC300W = false;
            bSyncKM780 = false;
            bSyncMX780 = false;
            bSyncDEV_MKeys_L = false;
            bSyncDEV_MKeys_S = false;
            bSyncDEV_MKeys_L_White = false;
            bSyncDEV_MKeys_M_White = false;
            bSyncDEV_MMouse_L = false;
            bSyncDEV_MMouse_S = false;
            bSyncDEV_MKeys_M = false;
            bSyncDEV_MKeys_S_White = false;
            bSyncDEV_MM520 = false;
            bSyncDEV_MM530 = false;
            bSyncCR_K08 = false;
            bSyncCR_M04 = false;

            bIsX299_SKX = false;

            DDR_Manufacturer = "Unknown DDR Manufacturer";
            DiskVendor = UleDiskDeviceVendor.Unknown;

            LogFile.wrLog("[msg_000]: GetPlatform() start. ", false);
            // GetPlatform runs before InitSMBCtrl, and the model name, board id and LED ids are
            // read only after SMBus control has been started.
            GetPlatform();

            LogFile.wrLog("[msg_001]: InitSMBCtrl() start. ", false);
            bInitSucc = InitSMBCtrl();

            LogFile.wrLog("[msg_001_1]: GetModelName() start. ", false);
            // The 32-byte buffer is decoded with the system default ANSI code page and trailing
            // NULs are trimmed, so a name shorter than 32 bytes loses its padding.
            byte[] sData = new byte[32];
            LedLib2.LED_V4.InvkSMBCtrl.GetModelName(sData);
            modelName = ASCIIEncoding.Default.GetString(sData).TrimEnd('\0');

            LogFile.wrLog("[msg_001_2]: Model Name = " + modelName, true);
            // Lowercased after logging, so the log shows the original case while the comparisons
            // below must use lowercase literals.
            modelName = modelName.ToLower();

            // Two specific lowercase model names get extra handling: one sets the SMBus mutex, the
            // other only sets a flag.
            if (modelName == "z270n-gaming 5")
            {
                LedLib2.LED_V4.InvkSMBCtrl.SetSMBMutex();
            }
            else if (modelName == "z390 seltevia xtreme waterforce")
            {
                bIsZ390SelteviaXtremetWaterforce = true;
            }
            LogFile.wrLog("[msg_002]: InitSMBCtrl() done. ", false);
            // The integer board id is cast straight to MBIdentify; a value with no matching member
            // is kept as a bare number.
            MB_Id = (MBIdentify)(LedLib2.LED_V4.InvkSMBCtrl.GetMBId());

            // Only a return of exactly 1 counts as ready; any other value leaves bI2cReady false.
            if (LedLib2.LED_V4.InvkSMBCtrl.I2C_Ready() == 1)
            {
                bI2cReady = true;
                LogFile.wrLog("[msg_0021]: I2C is Ready. ", false);
            }
            else
            {
                LogFile.wrLog("[msg_0022]: I2C isn't Ready. ", false);
            }

            // Any positive value marks the CPU type; zero or negative leaves the flag false.
            if (LedLib2.LED_V4.InvkSMBCtrl.GetSkxCpuType() > 0)
            {
                bIsX299_SKX = true;
            }

            LedIdv3 = (uint)LedLib2.LED_V4.InvkSMBCtrl.GetSIVId();
            LedIdv4 = LedLib2.LED_V4.InvkSMBCtrl.GetLEDId();

            // Shifting right by 28 keeps the top four bits, e.g. 0x30000000 >> 28 gives 3 and
            // selects the siv_Pid 3 branch; the result is always 0 to 15.
            siv_Pid = LedIdv3 >> 28;
            LogFile.wrLog(string.Format("LED ID v3 is 0x{0:X8}", LedIdv3), true);
            LogFile.wrLog(string.Format("LED ID v4 is 0x{0:X8}", LedIdv4), true);
            
            // A non-zero v4 id alone decides v4; a zero v4 id falls back to v3 whatever the v3 id
            // holds.
            if(LedIdv4 != 0)
                LedVer = 4;
            else
                LedVer = 3;

            if (LedVer == 4)
            {
                // The v4 initialisation result replaces the InitSMBCtrl result in bInitSucc.
                bInitSucc = Initial_v4();
                LEDTiming.SetSpXmlPath(spXml);
                // Handlers are attached once per instance here; the intervals are in milliseconds,
                // so 6000 is six seconds, 20000 twenty seconds, 12000 twelve seconds and 1000 one
                // second.
                this.cpuusageTimer.Elapsed += new ElapsedEventHandler(cpuusageTimer_Tick);
                this.cpuusageTimer.Interval = 6000;
                this.hwmTimer.Elapsed += new ElapsedEventHandler(hwmTimer_Tick);
                this.hwmTimer.Interval = 6000;
                this.lanSpeedTimer.Elapsed += new ElapsedEventHandler(lanSpeedTimer_Tick);
                this.lanSpeedTimer.Interval = 6000;
                this.DayTimeTimer.Elapsed += new ElapsedEventHandler(DayTimeTimer_Tick);
                this.DayTimeTimer.Interval = 6000;
                this.SyncTimer.Elapsed += new ElapsedEventHandler(SyncTimer_Tick);
                this.SyncTimer.Interval = 20000;
                this.SyncTimer2.Elapsed += new ElapsedEventHandler(SyncTimer2_Tick);
                this.SyncTimer2.Interval = 12000;
                this.StartRandomTaskTimer.Elapsed += new ElapsedEventHandler(StartRandomTaskTimer_Tick);
                this.StartRandomTaskTimer.Interval = 1000;
                this.RgbStripColorCycleTimer.Elapsed += new ElapsedEventHandler(RgbStripColorCycleTimer_Tick);
                this.RgbStripColorCycleTimer.Interval = 1000;
                // siv_Pid 1 reads the stored speed only when LedFuncType is non-zero; when it is 0
                // the final else just creates the beat object.
                if (siv_Pid == 1)
                {
                    if (LedFuncType > 0)
                    {
                        beatObj = new BeatObject();

                        // GetRegVal returns 0 on success with the stored value in objVal, which is
                        // cast to LED_SPEED; any non-zero status falls back to Normal.
                        ret = GetRegVal("LSpeed", ref objVal);
                        if (ret == 0)
                        {
                            // Both the static MCU speed and the field get the same value, so MCU
                            // objects and this object agree without calling SetLedSpeed.
                            MCU.m_LedSpeed = m_ledSpeed = (LED_SPEED)objVal;
                        }
                        else
                        {
                            this.m_ledSpeed = LED_SPEED.Normal;
                            MCU.m_LedSpeed = LED_SPEED.Normal;
                        }

                        GetVgaStartDelay();
                    }
                    else if (this.LedFuncType == 4)
                    {
                    }
                    else
                    {
                        beatObj = new BeatObject();
                    }
                }
                else if (siv_Pid == 2)
                {
                    if (this.LedFuncType >= 1)
                    {
                        // The IT8295 speed table is loaded before the stored speed is applied, and
                        // SetLedSpeed then pushes the chosen speed to hardware.
                        LEDTiming.LoadSpeedValFromXml("IT8295", false);
                        beatObj = new BeatObject();

                        ret = GetRegVal("LSpeed", ref objVal);
                        if (ret == 0)
                        {
                            m_ledSpeed = (LED_SPEED)objVal;
                        }
                        else
                        {
                            m_ledSpeed = LED_SPEED.Normal;
                        }
                        SetLedSpeed(m_ledSpeed);
                    }
                }
                else if (siv_Pid == 3)
                {
                    beatObj = new BeatObject();

                    // The stored speed is read before the UseIT8295 check but used only when that
                    // check returns 1.
                    ret = GetRegVal("LSpeed", ref objVal);
                    if (UseIT8295() == 1)
                    {
                        LEDTiming.LoadSpeedValFromXml("IT8295", false);
                        if (ret == 0)
                        {
                            // Assigning through the property, not the field, also sends the speed
                            // to the controller via Set_IT8295_LedSpeed.
                            IT8295_Speed = (int)objVal;
                        }
                        else
                        {
                            IT8295_Speed = 6;
                        }
                    }
                }
                else if (siv_Pid >= 4)
                {
                    // Values 4 and above only load the IT8297 speed table; no stored speed is read
                    // here.
                    LEDTiming.LoadSpeedValFromXml("IT8297", false);
                }
            }

            // Runs for both v3 and v4 boards, after every speed setup above.
            ScanPeripherals();

            LogFile.wrLog("[msg_454]: LedObj Ctor finish.", false);
        }

        /// <summary>
        /// The &amp;&amp; short-circuit keeps IsSupported from being read on a null object; a
        /// missing object reports false.
        /// </summary>
        public bool RamLedSupported()
        {
            if ((ram_led_obj != null) && ram_led_obj.IsSupported)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 1 unconditionally without inspecting any memory LED state.
        /// </summary>
        public int ChkMemoryLedInfo()
        {
            return 1;
        }

        /// <summary>
        /// Returns 0 when no device object exists, otherwise its ldevConnectState value as is.
        /// </summary>
        public uint GBLedDevConnectState()
        {
            if(gb_ldev_obj != null)
            {
                return gb_ldev_obj.ldevConnectState;
            }
            else
            {
                return 0;
            }
        } 

        /// <summary>
        /// Only bSyncVGA, bSyncRAM and the three group switches change; the per-model switches keep
        /// their values.
        /// </summary>
        public void SyncAllExtLedDevs(bool bSync)
        {
            this.bSyncVGA = this.bSyncRAM = this.bSyncGBLedDevs = this.bSyncGskLedDevs = this.bSyncCMLedDevs = bSync;
        }

        /// <summary>
        /// Stops any random effect, then writes the colour to RAM, the card, all peripherals and
        /// three device groups, records it in EasyState, and finally sets the on-board controller;
        /// returns 0, or 1 if any step throws.
        /// </summary>
        public int esy_SetColor_v4(Color c, bool bClearState = false)
        {
            int ret = 0;
            // ToArgb packs alpha in the top byte, so Color.FromArgb(255, 0, 0) gives 0xFFFF0000,
            // passed on below as the uint 4294901760.
            int cValue = c.ToArgb();
            LogFile.wrLog("esy_SetColor_v4 is called.", false);
            // Stopping the random task first keeps it from overwriting the fixed colour once it is
            // written.
            if (bRandom)
            { 
                this.bRandom = false;
                StopRandomTask();
                // The pending random-start timer is stopped only on IT8295 boards and only when it
                // is running.
                if (bUseIT8295 && this.StartRandomTaskTimer.Enabled)
                {
                    this.StartRandomTaskTimer.Stop();
                }
            }
            try
            {
                if (this.bSyncRAM && ram_led_obj != null)
                {
                    // The RAM write is skipped when no RAM LED object exists, so the other devices
                    // still receive the colour.
                    ram_led_obj.SetLEDEffect((int)c.R, (int)c.G, (int)c.B, -1, -1, false);
                }

                // The card is written only when it exists and reports that it can be controlled,
                // keeping its current mode.
                if ((pcie_md2_card_ldev_obj != null) && (pcie_md2_card_ldev_obj.bCanControl == true))
                {
                    pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.KeepCurrentMode, c.R, c.G, c.B, -1, -1, true);
                }


                if (gb_led_periphs != null)
                {
                    gb_led_periphs.SetPeriphsColor(JalmeVik.GB_LED_PERIPHERALS.DEVICE_ALL, (uint)cValue);
                }

                // These three sync helpers are called on every invocation with LedMode.Unknown and
                // the packed ARGB value.
                SyncGskLDev(LedMode.Unknown, (uint)cValue);

                SyncCoolerMasterLDev(LedMode.Unknown, (uint)cValue);

                SyncCreativeLDev(LedMode.Unknown, (uint)cValue);

                // The colour is recorded before the on-board write, so EasyState holds it even if
                // that write throws.
                EasyState.DivColor = c;
                if (this.bUseIT7236)
                {
                    // Every MCU in lstMcu gets the colour table, with bClearState passed through
                    // unchanged.
                    for (int i = 0; i < this.lstMcu.Count; i++)
                    {
                        this.lstMcu[i].FillMCUColorTable(c, 0, bClearState);
                    }
                }
                else if (this.bUseIT8295)
                {
                    this.mcu8295.ezSetColor(c);
                }
                else
                {
                    MonocPlatform platform = this.monoPaltform;
                    // Casting platform minus 1 to uint makes values below 1 wrap to huge numbers,
                    // so the test matches only underlying values 1 to 6 or I_B365_Mono, and the
                    // strip is left dark while the mode is Off.
                    if (((uint)(platform - 1) <= 5u || platform == MonocPlatform.I_B365_Mono) && EasyState.DivMode != LedMode.Off)
                    {
                        SetRGBStrip(c.R, c.G, c.B);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Devices written before the exception keep the new colour; only the return value
                // reports the failure.
                ret = 1;
            }
            return ret;
           
        }

        /// <summary>
        /// Switches off only the on-board MCUs in lstMcu, then waits 100 ms; external devices keep
        /// their state.
        /// </summary>
        public void TurnOffAll()
        {
            for (int i = 0; i < this.lstMcu.Count; i++)
            {
                this.lstMcu[i].MCU_Off(true);
            }
            Thread.Sleep(100);
        }

        /// <summary>
        /// Both versions come back as -1 when no peripheral object exists, so callers can tell that
        /// case apart from a real version.
        /// </summary>
        public void GetVgaFwVer(ref int MajorVer, ref int MinorVer)
        {
            if (gb_led_periphs != null)
            {
                MajorVer = gb_led_periphs.VGA_FW_MAJOR_VER;
                MinorVer = gb_led_periphs.VGA_FW_MINRO_VER;
            }
            else
            {
                MajorVer = -1;
                MinorVer = -1;
            }
            
        }
        #endregion
    }
}
