/*
 * Controls a monitor's LED strip through a HID controller. The constructor probes the controller,
 * decodes its info block and firmware version, reads the monitor's product code from display
 * enumeration to pick a model and LED count, and loads per-speed timing tables from sp.xml.
 * SetLedEffect, serialized by lockObj3, fills a DataFormat_8297 block that write_to_mcu sends per
 * division and, for software effects, builds frames from an embedded scenario XML. Apply sends the
 * apply report and, for software frames, starts one thread that writes the next frame into the
 * display buffer and another that streams that buffer out every 50 ms.
 */
using LedLib2.IT8297;
using LedLib2.LED_V4;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;



namespace LedLib2.LedDevsUseIT8295
{
    /// <summary>
    /// One instance talks to one controller index (controlTarget). The timing tables, the sp.xml
    /// path and the load flag are static, so every instance shares whatever LoadSpeedValFromXml
    /// last loaded.
    /// </summary>
    public class MonitorLED
    {
        /// <summary>
        /// Maps a brightness level 0 to 9 to the percentage written into MaxBrightness; level 3
        /// gives 40, and IsValid_Brightness turns any level outside 0 to 9 into 6, which reads 70
        /// here.
        /// </summary>
        public static byte[] LedBrightness = new byte[10] { 15, 20, 30, 40, 50, 60, 70, 80, 90, 100 };

        /*Timing of LED effect*/
        public static int[,] PluseTiming = new int[10, 3] { { 1600,1600,200 }, { 1400,1400,200 }, { 1200,1200,200 }, { 1000,1000,200 }, { 900,900,200 }, { 800,800,200 }, { 700,700,200 }, { 600,600, 200 }, { 500,500,200 }, { 400,400,200 } };
        /// <summary>
        /// Rows in all these tables are speed levels 0 to 9, picked through sp_level or the raw
        /// speed, slowest first. Flash columns go straight into wTime_base0, wTime_base1 and
        /// wTime_base2; FlashThread reads the same three columns as on time, off time and whole
        /// period in milliseconds.
        /// </summary>
        public static int[,] FlashTiming = new int[10, 3] { { 100,100,2400 }, { 100,100,2200 }, { 100,100,2000 }, { 100,100,1800 }, { 100,100,1600 }, { 100,100,1400 }, { 100,100,1200 }, { 100,100,1000 }, { 100,100,800 }, { 100,100,600 } };
        /// <summary>
        /// Same layout as FlashTiming with the third column 200 larger at every level; the DFlash
        /// case sends it with CtrlOem0 = 2 where Flash sends 1.
        /// </summary>
        public static int[,] DFlashTiming = new int[10, 3] { { 100,100,2600 },{ 100,100,2400 }, { 100,100,2200 }, { 100,100,2000 }, { 100,100,1800 }, { 100,100,1600 }, { 100,100,1400 }, { 100,100,1200 }, { 100,100,1000 }, { 100,100,800 } };
        /// <summary>
        /// Two columns per level feed wTime_base0 and wTime_base1 for ColorCycle; level 0 (2400,
        /// 2200) is more than twice level 1, while the remaining levels step down by 100.
        /// </summary>
        public static int[,] CycleTiming = new int[10, 2] { { 2400,2200}, {1100,900}, { 1000,800}, { 900,700}, {800,600},{700,500}, {600,400}, { 500,300}, {400,200}, {300,100}};
        /// <summary>
        /// The single-column tables hold a delay in milliseconds per speed level for the software
        /// effects; SetLedEffect passes the chosen entry down to udpate_frame_thread, which sleeps
        /// that long between frames.
        /// </summary>
        public static int[] WaveTiming = new int[10] {300,250,205,165,130,100,75,55,40,30};
        public static int[] StarSlideTiming = new int[10] { 230,185,145,110,80,55,35,20,15,10 };
        public static int[] MeteorTiming = new int[10] { 150,130,110,90,70,50,35,20,15,10 };
        public static int[] ShakingTiming = new int[10] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] ExplodeTiming = new int[10] { 1800,1600,1400,1200,1000,800,700,600,500,400};
        public static int[] RecoverTiming = new int[10] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] DoubleMeteorTiming = new int[10] { 150,130,110,90,70,50,35,20,15,10 };
        public static int[] ColorStackTiming = new int[10] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] ColorRainTiming = new int[10] { 140, 125, 110, 95, 80, 70, 60, 50, 40,30 };

        /// <summary>
        /// The two result codes every method here returns; ERROR_INVALID_OPERATION is also stored
        /// in uConnected when the constructor's probe fails.
        /// </summary>
        internal const uint ERROR_SUCCESS = 0;
        internal const uint ERROR_INVALID_OPERATION = 4317;
        /// <summary>
        /// Base report number for mode writes: write_to_mcu sends division n as 0x20 + n, so
        /// divisions 0 and 1 go out as 0x20 and 0x21. The DISPLAY_DEVICE constructor also uses it
        /// as the 32-character DeviceName width.
        /// </summary>
        internal const int GROUP_LED_COUT = 0x20;
        internal const int MAX_OUT_LED = 17;
        /// <summary>
        /// StateFlags bits tested by GetDisplayName: a monitor counts only when the active bit is
        /// set and the mirroring-driver bit is clear.
        /// </summary>
        internal const int DISPLAY_DEVICE_ACTIVE = 0x001;
        internal const int DISPLAY_DEVICE_MIRRORING_DRIVER = 0x0008;
        private const uint COLOR_RED = 0xFF0000;
        private const uint COLOR_ORANGE = 0xFF8000;
        private const uint COLOR_YELLOW = 0xFFFF00;
        private const uint COLOR_GREEN = 0x00FF00;
        private const uint COLOR_BLUE = 0x0000FF;
        private const uint COLOR_INDIGO = 0x4B0082;
        private const uint COLOR_PURPLE = 0x940083;

        /// <summary>
        /// Mask sent with report 0x32: bit 0 for CtrlBit 0, bit 1 for CtrlBit 1, both for CtrlBit
        /// 2. When it drops to zero, Enable_DLedStripCtrl stops the strip 0 frame threads before
        /// sending it.
        /// </summary>
        private byte strip_ctrl_bit;
        /// <summary>
        /// Device index passed to every InvkGHidApi call, taken from the constructor's hIdx.
        /// </summary>
        private byte controlTarget;
        /// <summary>
        /// Length passed to every feature-report write; the buffers themselves are 64 bytes.
        /// </summary>
        private byte FeatureLength;
        /// <summary>
        /// Current frame for strip 0, three bytes per LED; the update thread and CopyWaveData write
        /// it and the show thread reads it, through access_display_buffer and its lock.
        /// </summary>
        private byte[] strip0_display_buff;
        private int DevsCount;
        /// <summary>
        /// LED count times three, set by Init_DLED_Effect; every frame copy in
        /// access_display_buffer moves exactly this many bytes.
        /// </summary>
        private int STRIP0_MAX_DATA_BYTES;
        /// <summary>
        /// Number of whole scenario groups that fit on the strip; led_remainder is the LEDs left
        /// over. 40 LEDs with group_led_count 8 give 5 and 0.
        /// </summary>
        private int out_times;
        private int led_remainder;
        /// <summary>
        /// Number of full 57-byte chunks Out_LED sends per frame; iLed2 is the byte count of the
        /// final chunk. 120 data bytes give 2 and 6.
        /// </summary>
        private int times1;
        private int iLed2;
        /// <summary>
        /// LEDs per scenario line, read from the mode node's group_led_count attribute; it is a
        /// field, so it keeps its value between Init_DLED_Effect calls.
        /// </summary>
        private int group_led_count;
        /// <summary>
        /// 0 lays a scenario group out in XML order; any other value reverses it.
        /// </summary>
        private int iDirection;
        /// <summary>
        /// Library handle the finalizer frees when it is nonzero.
        /// </summary>
        private int hGHidApi;
        /// <summary>
        /// Chosen from the product code in the constructor: 30, 11, 46 or 40 LEDs; gbt3207 sets
        /// none, so it keeps the field default of zero and relies on bDModeByFw instead.
        /// </summary>
        private uint STRIP0_MAX_LED_COUNT;
        /// <summary>
        /// Set by the _Mono modes so that rainbow codes 0 to 6 in a scenario draw the foreground
        /// color instead of lstRainbow.
        /// </summary>
        private bool bColorToMonoc;
        /// <summary>
        /// True while strip 0 is set to a software effect; Apply then sends apply bit 0x01 only and
        /// starts the frame threads.
        /// </summary>
        private bool bSetDigitalMode_0;
        /// <summary>
        /// Loop condition of both frame threads; ThreadStop is checked after each sleep as a second
        /// way out.
        /// </summary>
        private bool Thread0;
        /// <summary>
        /// Set only for gbt3207; makes the scenario modes send firmware Mode_Sel values with
        /// LEDTiming rows instead of building software frames.
        /// </summary>
        private bool bDModeByFw;
        /// <summary>
        /// Last software effect mode set on strip 0 by Set_Digital_LED_Strip.
        /// </summary>
        private LMode_8297 CurrentMode_STRIP0;
        private LMode_8297 CurrentMode_STRIP1;
        /// <summary>
        /// Info block decoded from the 0x60 query response; holds the product string, the
        /// calibration word and FW_Ver.
        /// </summary>
        private IT8297_Info it8297_info;
        /// <summary>
        /// Mode block rebuilt on each SetLedEffect call and marshalled byte for byte into
        /// setting_buf by write_to_mcu.
        /// </summary>
        private DataFormat_8297 setting_data;
        /// <summary>
        /// Source of the embedded scenario XML resources read by Init_DLED_Effect; assigned only
        /// when the constructor's probe succeeds.
        /// </summary>
        private Assembly _assembly;
        /// <summary>
        /// Beat-driven flash thread; SetLedEffect aborts it before building any new effect, so at
        /// most one toggles the GPIO.
        /// </summary>
        private Thread FlashThd;
        /// <summary>
        /// Show and update threads for strip 0: created by Start_DLED_Effect, aborted by
        /// StopFrameThread.
        /// </summary>
        private Thread ShowFrameThd;
        private Thread UpdateFrameThd;
        private bool ThreadStop;
        /// <summary>
        /// Strip, mode and frame delay saved by SetDStripParam, so Apply can start the frame
        /// threads after the apply report.
        /// </summary>
        private ModeParam paramStrip0;

        /// <summary>
        /// Win32 library entry points; the module handle is carried as an int here and in hGHidApi.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern int LoadLibrary(
            [MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern IntPtr GetProcAddress(
        int hModule,
        [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(int hModule);

        /// <summary>
        /// Sequential ANSI layout matching the Win32 DISPLAY_DEVICE structure, so
        /// EnumDisplayDevices can fill it; each SizeConst is the fixed character width of that
        /// field, making the marshalled size 4 + 32 + 128 + 4 + 128 + 128 = 424 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct DISPLAY_DEVICE
        {
            /// <summary>
            /// The size of the <see cref="DISPLAY_DEVICE"/> structure. This must be initialized prior to calling <see cref="EnumDisplayDevices"/>
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int cb;
            /// <summary>
            /// On an adapter entry this name is passed back into EnumDisplayDevices by
            /// GetDisplayName to list the monitors on that adapter.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;
            [MarshalAs(UnmanagedType.U4)]
            public int StateFlags;
            /// <summary>
            /// On a monitor entry this is the hardware path that GetDisplayName trims down to a
            /// product code.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;

            /// <summary>
            /// Prefills the strings with spaces, then sets cb last from the marshalled size (424
            /// with this layout), since the call requires cb to be set before use.
            /// </summary>
            public DISPLAY_DEVICE(int flags)
            {
                cb = 0;
                StateFlags = flags;
                DeviceName = new string((char)' ', GROUP_LED_COUT);
                DeviceString = new string((char)' ', 128);
                DeviceID = new string((char)' ', 128);
                DeviceKey = new string((char)' ', 128);
                cb = Marshal.SizeOf(this);
            }
        }

        /// <summary>
        /// Returns false once iDevNum passes the last device, which is what ends both loops in
        /// GetDisplayName.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

        /// <summary>
        /// Set to 2 by the constructor, matching the two divisions write_to_mcu writes when no
        /// division is given.
        /// </summary>
        public int iMaxDivs { get; private set; }
        /// <summary>
        /// ERROR_SUCCESS after a good probe, ERROR_INVALID_OPERATION otherwise; SetLedEffect,
        /// Beat_Enable and Apply return at once on the latter.
        /// </summary>
        public uint uConnected { get; private set; }
        /// <summary>
        /// Byte-swapped copy of FW_Ver produced by GetFwVersion.
        /// </summary>
        public uint uFwVer { get; private set; }
        /// <summary>
        /// Apply resets it to false after each apply report.
        /// </summary>
        public bool bClearParam { get; set; }
        public MonitorModel mModel { get; private set; }
        /// <summary>
        /// Becomes true only after every sp.xml section has loaded without an exception; a failed
        /// or missing load leaves it unchanged.
        /// </summary>
        public static bool bSpXmlLoaded2 = false;
        /// <summary>
        /// Static path to sp.xml, set once by the first instance whose probe succeeds.
        /// </summary>
        private static string spXml2 = "";
        /// <summary>
        /// Identifiers passed to every InvkGHidApi call; m_reportId below is written into byte 0 of
        /// every report this class builds.
        /// </summary>
        private ushort m_vid = 0x048D;
        private ushort m_pid = 0x8295;
        private ushort devUp = 0xFF89;
        private byte m_reportId = 0xCC;
        /// <summary>
        /// Report buffer shared by Beat_Enable and write_to_mcu, each of which clears it before
        /// filling it.
        /// </summary>
        private byte[] setting_buf = new byte[64];
        /// <summary>
        /// Last accepted speed level, starting at 5; Valid_Speed returns it for any speed outside 0
        /// to 9.
        /// </summary>
        private int sp_level = 5;
        /// <summary>
        /// Makes the first Enable_DLedStripCtrl call set the mask outright and always send it.
        /// </summary>
        private bool bFirstRun = true;

        /// <summary>
        /// Passed boxed to each frame thread, so each thread unboxes its own copy of the strip,
        /// mode and delay.
        /// </summary>
        private struct ModeParam
        {
            public LED_Strip ledstrip;
            public LMode_8297 mode;
            public int speed;
            public ModeParam(LED_Strip _lstrip, LMode_8297 _m, int _sp)
            {
                ledstrip = _lstrip;
                mode = _m;
                speed = _sp;
            }
        }


        private string current_path = "";

        /// <summary>
        /// ASCII product string from the info response with trailing NUL bytes removed.
        /// </summary>
        private string m_ProductString = "";
        /// <summary>
        /// Lowercased monitor code from GetDisplayName; chooses the model and LED count and the
        /// gbt3207-only paths in SetLedEffect and FillParam.
        /// </summary>
        private string szProductCode = "";
        /// <summary>
        /// Serializes SetLedEffect, so two callers cannot interleave building setting_data and the
        /// effect state.
        /// </summary>
        private object lockObj3 = new object();

        /// <summary>
        /// Guards strip0_display_buff, so the show thread never copies a frame while the update
        /// side is writing one.
        /// </summary>
        private object display_buff_token = new object();
        private HID_ReportByteLengt[] MyReportLength = new HID_ReportByteLengt[256];
        
        /// <summary>
        /// One full-strip frame per scenario line, built by Init_DLED_Effect and cycled in order by
        /// udpate_frame_thread.
        /// </summary>
        private List<byte[]> lstDLedScene = new List<byte[]>();
        /// <summary>
        /// Seven colors that scenario codes 0 to 6 index, rebuilt by InitRainbowColorData.
        /// </summary>
        private List<myColorObj_Old> lstRainbow = new List<myColorObj_Old>(7);
        /// <summary>
        /// Wave generator behind SWave; CopyWaveData reads its data on every update tick.
        /// </summary>
        private WaveObject DStrip0_WavObj = new WaveObject();
        private WaveObject DStrip1_WavObj = new WaveObject();

        /// <summary>
        /// Probes the controller with query 0x60 and accepts it only if the read returns data and
        /// byte 1 of the buffer then holds 3. On success it decodes the info block, takes the
        /// firmware version, picks the model and LED count from the product code and loads sp.xml;
        /// on failure it only marks uConnected, which SetLedEffect, Beat_Enable and Apply check
        /// before doing anything.
        /// </summary>
        public MonitorLED(byte hIdx, ushort featureLen, string CurPath)
        {
            /*Initual MonitorLED() object*/
            iMaxDivs = 2;
            uConnected = ERROR_SUCCESS;
            controlTarget = hIdx;
            FeatureLength = (byte)featureLen;
            current_path = CurPath;
            // Default model; an unmatched product code keeps it and gets 40 LEDs in the switch
            // below.
            mModel = MonitorModel.Inch_27;

            /*Try to get the feedback from mcu to confirm its existing*/
            byte[] referTable = new byte[64];
            Array.Clear(referTable, 0, referTable.Length);
            referTable[0] = m_reportId;
            referTable[1] = 0x60; //Query MCU info
            // Byte 1 is read from the same buffer after the call, so the response is expected in
            // place of the request.
            if (InvkGHidApi.ReadDataFromDevice(m_vid, m_pid, controlTarget, referTable, 64) > 0 && referTable[1] == 3)
            {
                // spXml2 is static, so only the first successful instance sets the path; later
                // instances with another CurPath keep the first one.
                if (spXml2 == "")
                {
                    // CurPath is joined without a separator, so it has to end with one already.
                    spXml2 = CurPath + "sp.xml";
                }

                /*Convert response to IT8297_Info structure*/
                ByteArray_To_IT8297_Info(referTable);

                /*Get FW version from MCU*/
                GetFwVersion();

                /*Finding current monitor model name*/
                szProductCode = GetDisplayName();
                LogFile.wrLog(string.Format("[msg_051]: Monitor ProductCode is {0}", szProductCode), true);

                /*Setup initial parameter by different monitor*/
                switch (szProductCode)
                {
                    // GetDisplayName returns lowercase, so these labels are lowercase; an
                    // unmatched code or "unknown" falls to default.
                    case "gbt2400":
                    case "gbt2401":
                        mModel = MonitorModel.Inch_25;
                        STRIP0_MAX_LED_COUNT = 30;
                        break;
                    
                    case "gbt2702":
                    case "gbt2703":
                    case "gbt2704":
                    case "gbt2705":
                        mModel = MonitorModel.Curved_27;
                        STRIP0_MAX_LED_COUNT = 11;
                        break;
                    case "gbt3201":
                    case "gbt3202":
                        mModel = MonitorModel.Inch_32;
                        STRIP0_MAX_LED_COUNT = 46;
                        break;
                    // No LED count is set here, so STRIP0_MAX_LED_COUNT stays zero; bDModeByFw
                    // instead sends the scenario modes as firmware modes.
                    case "gbt3207":
                        mModel = MonitorModel.Inch_32;
                        bDModeByFw = true;
                        break;
                    default:
                        STRIP0_MAX_LED_COUNT = 40;
                        break;

                }

                /*Get the execution assembly for getting file from resource*/
                _assembly = Assembly.GetExecutingAssembly();

                /*Fill-up speed parameter from lastest sp.xml*/
                LoadSpeedValFromXml();
            }
            else
            {
                //If Reading info failed, Set uConnected to Error operation
                uConnected = ERROR_INVALID_OPERATION;
            }
        }
        /// <summary>
        /// Releases the library handle if one was stored in hGHidApi.
        /// </summary>
        ~MonitorLED()
        {
            if(hGHidApi != 0)
            {
                FreeLibrary(hGHidApi);
            }
        }

        private bool ImportGHidApi(string dllPath)
        {
            
            return true;
        }

        /// <summary>
        /// Repeats the constructor's 0x60 query and refreshes it8297_info and uFwVer, returning
        /// true only when the read returns data and byte 1 of the buffer then holds 2.
        /// </summary>
        private bool GetMcuInfo()
        { 
            bool bResult = false;
            byte[] referTable = new byte[64];
            Array.Clear(referTable, 0, referTable.Length);
            referTable[0] = m_reportId;
            referTable[1] = 0x60; //Query MCU info
            if (InvkGHidApi.ReadDataFromDevice(m_vid, m_pid, controlTarget, referTable, 64) > 0 && referTable[1] == 2)
            {
                ByteArray_To_IT8297_Info(referTable);
                GetFwVersion();
                bResult = true;
            }
            return bResult;
        }
        /// <summary>
        /// Pins the response so its address stays fixed while Marshal.PtrToStructure copies it into
        /// IT8297_Info; finally frees the pin even when the copy throws, and a failure only logs,
        /// leaving the previous it8297_info in place.
        /// </summary>
        private void ByteArray_To_IT8297_Info(byte[] ary)
        {
            GCHandle handle = GCHandle.Alloc(ary, GCHandleType.Pinned);
            try
            {
                /*Convert into IT8297 structure*/
                it8297_info = (IT8297_Info)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(IT8297_Info));

                /*Product string is an ASCII charactor string*/
                m_ProductString = Encoding.ASCII.GetString(it8297_info.ProductString).TrimEnd('\0'); 

                // CalStrip1 packs calibration as 0xRRGGBB: 0x00FF8040 gives R_Cal 0xFF, G_Cal 0x80
                // and B_Cal 0x40. These are static on myColorObj_Old, so they are shared across
                // instances and the last decoded response wins.
                myColorObj_Old.R_Cal = (byte)((it8297_info.CalStrip1 >> 16) & 0xff);
                myColorObj_Old.G_Cal = (byte)((it8297_info.CalStrip1 >> 8) & 0xff);
                myColorObj_Old.B_Cal = (byte)((it8297_info.CalStrip1) & 0xff);


            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex257]: Conver to IT8297_Info fail, " + ex.Message, true);
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Reverses the byte order of FW_Ver: BitConverter gives the bytes in machine order,
        /// Array.Reverse flips them and ToUInt32 reads them back, so a 32-bit FW_Ver of 0x01020304
        /// yields uFwVer 0x04030201. Any exception is logged and reported as false.
        /// </summary>
        private bool GetFwVersion()
        {
            bool bResult = true;
            try
            {
                byte[] ary = System.BitConverter.GetBytes(it8297_info.FW_Ver);
                Array.Reverse(ary);
                uFwVer = System.BitConverter.ToUInt32(ary, 0);

            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex624]: GetFwVersion() fail, " + ex.Message, true);
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Overwrites the static timing tables from sp.xml, one section per table under
        /// html/Monitor_IT8295. In a section, each sp node whose attributes all parse fills the
        /// next row from 0; nodes that fail to parse are skipped without using a row, and rows past
        /// the last valid node keep their old values. An eleventh valid node or an sp node missing
        /// an attribute throws, and the catch returns ERROR_INVALID_OPERATION with earlier sections
        /// already overwritten.
        /// </summary>
        public static uint LoadSpeedValFromXml()
        {
            uint result = 0;
            int ii = 0;
            XmlDocument domDoc = new XmlDocument();
            // A missing file returns early, leaving the built-in tables untouched and
            // bSpXmlLoaded2 unchanged.
            if (!File.Exists(spXml2))
            {
                LogFile.wrLog("[warr_173]: sp.xml is not found.", true);
                return ERROR_INVALID_OPERATION;
            }
            try
            {
                domDoc.Load(spXml2);
                // The Breathing section fills PluseTiming, the table the Pulse mode reads.
                XmlNodeList Pnode = domDoc.SelectNodes("html/Monitor_IT8295/Breathing/sp");
                ii = 0;
                foreach (XmlNode item in Pnode)
                {
                    int wtTemp0 = 0;
                    int wtTemp1 = 0;
                    int wtTemp2 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    string cTemp1 = item.Attributes["wtBase1"].Value;
                    string cTemp2 = item.Attributes["wtBase2"].Value;
                    // TryParse leaves 0 in the temp on failure, but the nested checks store
                    // nothing unless all three parse.
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    bool isNum1 = Int32.TryParse(cTemp1, out wtTemp1);
                    bool isNum2 = Int32.TryParse(cTemp2, out wtTemp2);
                    if (isNum0)
                    {
                        if (isNum1)
                        {
                            if(isNum2)
                            {
                                PluseTiming[ii, 0] = wtTemp0;
                                PluseTiming[ii, 1] = wtTemp1;
                                PluseTiming[ii, 2] = wtTemp2;
                                // ii moves only when a row is stored, so a bad node does not leave
                                // a gap between rows.
                                ii++;
                            }
                         
                        }
                    }
                }
                /*For parameter of strobo effect*/
                Pnode = domDoc.SelectNodes("html/Monitor_IT8295/Flash/sp");
                // ii restarts for each section, so every table is filled from its row 0.
                ii = 0;
                foreach (XmlNode item in Pnode)
                {
                    int wtTemp0 = 0;
                    int wtTemp1 = 0;
                    int wtTemp2 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    string cTemp1 = item.Attributes["wtBase1"].Value;
                    string cTemp2 = item.Attributes["wtBase2"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    bool isNum1 = Int32.TryParse(cTemp1, out wtTemp1);
                    bool isNum2 = Int32.TryParse(cTemp2, out wtTemp2);
                    if (isNum0)
                    {
                        if (isNum1)
                        {
                            if (isNum2)
                            {
                                FlashTiming[ii, 0] = wtTemp0;
                                FlashTiming[ii, 1] = wtTemp1;
                                FlashTiming[ii, 2] = wtTemp2;
                                ii++;
                            }
                        }
                    }
                }
                /*For parameter of digital strobo effect*/
                XmlNodeList Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/DFlash/sp");
                // Pnode2 is reused from here on for the remaining sections; the loop shape is the
                // same as above.
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    int wtTemp1 = 0;
                    int wtTemp2 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    string cTemp1 = item.Attributes["wtBase1"].Value;
                    string cTemp2 = item.Attributes["wtBase2"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    bool isNum1 = Int32.TryParse(cTemp1, out wtTemp1);
                    bool isNum2 = Int32.TryParse(cTemp2, out wtTemp2);
                    if (isNum0)
                    {
                        if (isNum1)
                        {
                            if (isNum2)
                            {
                                DFlashTiming[ii, 0] = wtTemp0;
                                DFlashTiming[ii, 1] = wtTemp1;
                                DFlashTiming[ii, 2] = wtTemp2;
                                ii++;
                            }
                        }
                    }
                }
                /*For parameter of color cycle effect*/
                #region get Cycle timing array
                Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/Cycle/sp");
                // Cycle nodes need only wtBase0 and wtBase1, matching CycleTiming's two columns.
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    int wtTemp1 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    string cTemp1 = item.Attributes["wtBase1"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    bool isNum1 = Int32.TryParse(cTemp1, out wtTemp1);
                    if (isNum0)
                    {
                        if (isNum1)
                        {
                            CycleTiming[ii, 0] = wtTemp0;
                            CycleTiming[ii, 1] = wtTemp1;
                            ii++;
                        }
                    }
                }
                #endregion
                /*For parameter of SW wave effect*/
                #region get Wave timing array
                Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/Wave/sp");
                // From here on each section reads only wtBase0 into a one-dimensional table of ten
                // entries, so an eleventh valid node throws.
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    if (isNum0)
                    {
                        WaveTiming[ii] = wtTemp0;
                        ii++;
                    }
                }
                #endregion
                /*For parameter of SW StarSlide effect*/
                #region get StarSlide timing array
                Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/StarSlide/sp");
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    if (isNum0)
                    {
                        StarSlideTiming[ii] = wtTemp0;
                        ii++;
                    }
                }
                #endregion
                /*For parameter of SW Meteor effect*/
                #region get Meteor timing array
                Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/Meteor/sp");
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    if (isNum0)
                    {
                        MeteorTiming[ii] = wtTemp0;
                        ii++;
                    }
                }
                #endregion
                /*For parameter of SW shaking effect*/
                #region get Shaking timing array
                Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/Shaking/sp");
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    if (isNum0)
                    {
                        ShakingTiming[ii] = wtTemp0;
                        ii++;
                    }
                }
                #endregion
                /*For parameter of SW explode effect*/
                #region get Explode timing array
                Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/Explode/sp");
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    if (isNum0)
                    {
                        ExplodeTiming[ii] = wtTemp0;
                        ii++;
                    }
                }
                #endregion
                /*For parameter of SW recover effect*/
                #region get Recover timing array
                Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/Recover/sp");
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    if (isNum0)
                    {
                        RecoverTiming[ii] = wtTemp0;
                        ii++;
                    }
                }
                #endregion
                /*For parameter of SW double meteor effect*/
                #region get DoubleMeteor timing array
                Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/DoubleMeteor/sp");
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    if (isNum0)
                    {
                        DoubleMeteorTiming[ii] = wtTemp0;
                        ii++;
                    }
                }
                #endregion
                /*For parameter of SW color stack effect*/
                #region get ColorStack timing array
                Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/ColorStack/sp");
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    if (isNum0)
                    {
                        ColorStackTiming[ii] = wtTemp0;
                        ii++;
                    }
                }
                #endregion
                /*For parameter of SW color rain effect*/
                #region get ColorRain timing array
                Pnode2 = domDoc.SelectNodes("html/Monitor_IT8295/ColorRain/sp");
                ii = 0;
                foreach (XmlNode item in Pnode2)
                {
                    int wtTemp0 = 0;
                    string cTemp0 = item.Attributes["wtBase0"].Value;
                    bool isNum0 = Int32.TryParse(cTemp0, out wtTemp0);
                    if (isNum0)
                    {
                        ColorRainTiming[ii] = wtTemp0;
                        ii++;
                    }
                }
                #endregion

                // Reached only when every section loaded without throwing.
                bSpXmlLoaded2 = true;
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex527]: LoadSpeedVal(), " + ex.Message, true);
                result = ERROR_INVALID_OPERATION;
            }
            return result;
        }


        /// <summary>
        /// Fills mode data for gbt3207 only; any other product code, or any mode other than
        /// Monitor_Mode1 and Monitor_Mode2, leaves _data untouched. Monitor_Mode2 on division 1
        /// also sets Zone_Sel0 to 131070, the value the firmware-run branches of SetLedEffect write
        /// as 0x1ffFE, and SetLedEffect then passes bApplyModeMod false so write_to_mcu does not
        /// replace byte 2 with the zone bit.
        /// </summary>
        private void FillParam(Int32 _divi, LMode_8297 _mode, ref DataFormat_8297 _data)
        {
            if(szProductCode == "gbt3207")
            {
                switch (_mode)
                {
                    case LMode_8297.Monitor_Mode1:
                        _data.Mode_Sel = 0x09;
                        _data.MaxBrightness = 100;
                        _data.dwColor0 = COLOR_GREEN;
                        _data.wTime_base0 = 240;
                        _data.wTime_base1 = 240;
                        _data.wTime_base2 = 21;
                        _data.CtrlVal0 = 7;
                        break;

                    case LMode_8297.Monitor_Mode2:
                        if (_divi == 1)
                        {
                            _data.Zone_Sel0 = 131070;
                        }
                        _data.Mode_Sel = 0x06;
                        _data.MaxBrightness = 100;
                        _data.dwColor0 = 0xffffff;
                        _data.wTime_base0 = 496;
                        _data.CtrlVal0 = 7;
                        _data.CtrlOem1 = 1;
                        break;

                    default:

                        break;
                }
            }
        }

        /// <summary>
        /// Builds one effect under lockObj3 and sends it. Divisions -1 writes both divisions; 0
        /// writes one, 1 writes one unless a software effect takes it, and other values write no
        /// mode block. Each mode case fills setting_data and jumps to Beat, which sets the color,
        /// writes and calls Apply(3) when bApplyNow is true; an unknown mode skips Beat and returns
        /// ERROR_INVALID_OPERATION. Software effects only start once Apply runs.
        /// </summary>
        public uint SetLedEffect(LMode_8297 mode, int iColor, int speed, int Brightness, int Divisions = -1, bool bApplyNow = false)
        {
            uint uResult = ERROR_SUCCESS;
            int iChkSum = 0;
            bool bSetModeMode = false;
            bool bApplyModeMod = true;
            LED_Strip ledstrip = LED_Strip.Strip_0;

            if (uConnected == ERROR_INVALID_OPERATION)
            {
                uResult = ERROR_INVALID_OPERATION;
                return uResult; 
            }

            lock (lockObj3)
            {
                // Cleared first; only Set_Digital_LED_Strip sets it again, so afterwards it tells
                // Apply whether this call chose a software effect.
                bSetDigitalMode_0 = false;

                // A fresh block each call, so nothing set by the previous effect is sent again.
                setting_data = new DataFormat_8297();

                /*Check type of effect, Digital or not*/
                if (Divisions == -1)
                {
                    // Dropping software control of strip 0 also stops its frame threads if the
                    // mask reaches zero (see Enable_DLedStripCtrl).
                    Enable_DLedStripCtrl(0, false); 
                    bSetDigitalMode_0 = false;
                }
                else
                {
                    switch (Divisions)
                    {
                        /*Staring mode, change effect mode to analog mode*/
                        case 0:

                            // Division 0 always writes the mode block, software effect or not.
                            bSetModeMode = true;
                            break;

                        /*Other special mode use digital mode to simulate the effect*/
                        case 1:
                            // Division 1 writes a mode block only when the firmware runs the
                            // effects or the mode lies outside the SWave to ColorStack_Mono enum
                            // range; otherwise the software path takes the division and no block
                            // is written.
                            if(bDModeByFw == true || mode < LMode_8297.SWave || mode > LMode_8297.ColorStack_Mono)
                            {
                                bSetDigitalMode_0 = false;
                                Enable_DLedStripCtrl(0, false);
                                bSetModeMode = true;
                            }
                            
                            break;

                        default:
                            break;
                    }
                }

                /*Killing flash thread by brute force*/
                if (FlashThd != null && FlashThd.IsAlive == true)
                {
                    // Aborted before any new effect is built, so a beat flash never keeps running
                    // under a different mode.
                    FlashThd.Abort();
                    FlashThd = null;
                }

                
                // Valid_Speed keeps 0 to 9, one level per table row, and otherwise reuses the
                // previous level.
                sp_level = Valid_Speed(speed);
                // sp_level already holds the validated level here; each case reads its table row
                // through it.
                switch (mode)
                {
                    case LMode_8297.Off:
                        
                        // Mode_Sel 1 with black; Beat below still replaces dwColor0 with iColor
                        // unless iColor is -1.
                        setting_data.Mode_Sel = 1;
                        setting_data.dwColor0 = 0;
                        setting_data.MaxBrightness = 100;
                        setting_data.wTime_base0 = 0;
                        goto case LMode_8297.Beat;

                    case LMode_8297.Static:

                        // The enum value itself goes out as Mode_Sel. Brightness -1 leaves
                        // MaxBrightness as the fresh block has it; level 3 gives 40, and an
                        // out-of-range 12 gives 70.
                        setting_data.Mode_Sel = (Byte)mode;
                        setting_data.wTime_base0 = 0;
                        if (Brightness != -1)
                        {
                            Brightness = IsValid_Brightness(Brightness);
                            setting_data.MaxBrightness = MonitorLED.LedBrightness[Brightness];
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Pulse:

                        /*Assume t1 = t2 = t3/2*/
                        /* Required mode section
                         * (Mode_Sel need to ready before call function)
                         */
                        UInt16 wTemp1 = 0;
                        UInt16 wTemp2 = 0;
                        UInt16 wTemp3 = 0;
                        // wTemp1 is the first column minus half of it; wTemp2 the second column
                        // minus half the first. The block gets wTemp1, wTemp2 − wTemp3 and wTemp1
                        // + wTemp3 / 2. At level 5 (800, 800) wTemp3 = 400 − 220 = 180, so it
                        // sends 400, 220 and 490; at level 9 (400, 400) wTemp3 = 100, giving 200,
                        // 100 and 250. The third column and Brightness are not read.
                        wTemp1 = (ushort)(PluseTiming[sp_level, 0] - (PluseTiming[sp_level, 0] / 2));
                        wTemp2 = (ushort)(PluseTiming[sp_level, 1] - (PluseTiming[sp_level, 0] / 2));
                        // Levels 0 to 7 share the 220 offset; with the default table wTemp1 is at
                        // least 300 at those levels, above what is subtracted.
                        switch (sp_level)
                        {
                            case 0:
                                wTemp3 = (ushort)(wTemp1 - 220);
                                break;

                            case 1:

                                wTemp3 = (ushort)(wTemp1 - 220);
                                break;

                            case 2:
                                wTemp3 = (ushort)(wTemp1 - 220);
                                break;

                            case 3:
                                wTemp3 = (ushort)(wTemp1 - 220);
                                break;

                            case 4:
                                wTemp3 = (ushort)(wTemp1 - 220);
                                break;

                            case 5:
                                wTemp3 = (ushort)(wTemp1 - 220);
                                break;

                            case 6:
                                wTemp3 = (ushort)(wTemp1 - 220);
                                break;

                            case 7:
                                wTemp3 = (ushort)(wTemp1 - 220);
                                break;

                            case 8:
                                // Level 8 uses 120: with (500, 500) it sends 250, 120 and 315.
                                wTemp3 = (ushort)(wTemp1 - 120);
                                break;

                            default:
                                wTemp3 = (ushort)(wTemp1 - 100);
                                break;

                        }


                        setting_data.Mode_Sel = (Byte)mode;
                        setting_data.wTime_base0 = wTemp1;
                        setting_data.wTime_base1 = (ushort)(wTemp2 - wTemp3);
                        setting_data.wTime_base2 = (ushort)(wTemp1 + (wTemp3 / 2));
                        // Pulse always runs at full brightness, whatever Brightness the caller
                        // passed.
                        setting_data.MaxBrightness = 100;
                        setting_data.MinBrightness = 0;
                        setting_data.CtrlVal0 = 0;
                        setting_data.CtrlVal1 = 1;
                        goto case LMode_8297.Beat;

                    case LMode_8297.Flash:
                    
                        /* Required mode section
                         * (Mode_Sel, sp_level need to ready before call function)
                         */
                        setting_data.Mode_Sel = (Byte)mode;
                        // sp_level already holds Valid_Speed(speed), so this call returns the same
                        // level.
                        sp_level = Valid_Speed(speed);
                        // At level 5 this sends 100, 100 and 1400.
                        setting_data.wTime_base0 = (UInt16)FlashTiming[sp_level, 0];
                        setting_data.wTime_base1 = (UInt16)FlashTiming[sp_level, 1];
                        setting_data.wTime_base2 = (UInt16)FlashTiming[sp_level, 2];

                        LogFile.wrLog($"[msg_57]: iDiv = {Divisions}, tBase0 = {setting_data.wTime_base0}, tBase1 = {setting_data.wTime_base1}, tBase2 = {setting_data.wTime_base2}, sp_level = {sp_level}", true);

                        /*Optional mode part*/
                        if(Brightness !=-1)
                        {
                            Brightness = IsValid_Brightness(Brightness);
                            setting_data.MaxBrightness = MonitorLED.LedBrightness[Brightness];
                        }
                        setting_data.CtrlVal0 = 0;
                        setting_data.CtrlVal1 = 1;
                        // Flash and DFlash differ in CtrlOem0 (1 here, 2 there) and in which
                        // timing table they read.
                        setting_data.CtrlOem0 = 1;
                        goto case LMode_8297.Beat;

                    case LMode_8297.DFlash:
                    
                        /* Required mode section
                         * (Mode_Sel, sp_level need to ready before call function)
                         */
                        setting_data.Mode_Sel = 3;
                        // At level 5 this sends 100, 100 and 1600; Mode_Sel is a fixed 3 rather
                        // than the enum value.
                        setting_data.wTime_base0 = (UInt16)DFlashTiming[sp_level, 0];
                        setting_data.wTime_base1 = (UInt16)DFlashTiming[sp_level, 1];
                        setting_data.wTime_base2 = (UInt16)DFlashTiming[sp_level, 2];

                        LogFile.wrLog($"[msg_58]: iDiv = {Divisions}, tBase0 = {setting_data.wTime_base0}, tBase1 = {setting_data.wTime_base1}, tBase2 = {setting_data.wTime_base2}, sp_level = {sp_level}", true);


                            /*Optional mode part*/
                            if (Brightness !=-1)
                        {
                            Brightness = IsValid_Brightness(Brightness);
                            setting_data.MaxBrightness = MonitorLED.LedBrightness[Brightness];

                        }
                        setting_data.CtrlVal0 = 0;
                        setting_data.CtrlVal1 = 1;
                        setting_data.CtrlOem0 = 2;
                        goto case LMode_8297.Beat;

                    // These modes set no Mode_Sel or timing: they turn beat mode on with report
                    // 0x31 and leave the timing to FlashThread, which runs until the next
                    // SetLedEffect aborts it or the process ends.
                    case LMode_8297.FlashUseBeatMode:
                    case LMode_8297.DFlashUseBeatMode:

                        /*Try to adjust brightness*/
                        if (Brightness != -1)
                        {
                            Brightness = IsValid_Brightness(Brightness);
                            setting_data.MaxBrightness = MonitorLED.LedBrightness[Brightness];
                        }

                        /*Setting Beat_enable to 1*/
                        Beat_Enable(true);

                        /*Create a background thread to simu DFlash control*/
                        FlashThd = new Thread(new ParameterizedThreadStart(FlashThread));
                        FlashThd.IsBackground = true;
                        FlashThd.Start(mode);

                        goto case LMode_8297.Beat;

                    case LMode_8297.ColorCycle:

                        /* Required mode section
                         * (Mode_Sel, sp_level need to ready before call function)
                         */
                        setting_data.Mode_Sel = (Byte)mode;
                        // Level 5 sends 700 and 500.
                        setting_data.wTime_base0 = (UInt16)CycleTiming[sp_level,0];
                        setting_data.wTime_base1 = (UInt16)CycleTiming[sp_level,1];

                        /*Optional mode part*/
                        if(Brightness != -1)
                        {
                            Brightness = IsValid_Brightness(Brightness);
                            setting_data.MaxBrightness = MonitorLED.LedBrightness[Brightness];
                        }
                        setting_data.CtrlVal0 = 0;
                        // CtrlVal0 ends as 7, with bits 0, 1 and 2 set.
                        setting_data.CtrlVal0 += 0x4 | 0x2 | 0x1;
                        goto case LMode_8297.Beat;

                    case LMode_8297.Monitor_Mode0:

                        /* Required mode section                        
                         * Custom Monitor mode 0 for Overclock mode, 
                        */
                        setting_data.Mode_Sel = 8;
                        setting_data.MaxBrightness = 100;
                        setting_data.dwColor0 = 0xff4000;
                        setting_data.dwColor1 = 0x000000;
                        setting_data.wTime_base0 = 200;
                        setting_data.wTime_base1 = 200;
                        setting_data.wTime_base2 = 10;
                        setting_data.CtrlVal0 = 0;
                        goto case LMode_8297.Beat;

                    case LMode_8297.Monitor_Mode1:

                        // gbt3207 takes FillParam's values; other monitors get Mode_Sel 9 with
                        // 400/400 timing, and Curved_27 uses 80 percent brightness with base2 64
                        // instead of 100 and 16.
                        if (szProductCode == "gbt3207")
                        {
                            FillParam(Divisions, mode, ref setting_data);
                        }
                        else
                        {
                            /* Required mode section
                             * Custom Monitor mode 1 for Overclock Done
                             */
                            setting_data.Mode_Sel = 9;
                            setting_data.dwColor0 = 0;
                            setting_data.wTime_base0 = 400;
                            setting_data.wTime_base1 = 400;
                            if (mModel == MonitorModel.Curved_27)
                            {
                                setting_data.MaxBrightness = 80;
                                setting_data.wTime_base2 = 64;
                            }
                            else
                            {
                                setting_data.MaxBrightness = 100;
                                setting_data.wTime_base2 = 16;
                            }
                            setting_data.CtrlVal0 = 7;
                            
                        }
                      
                        goto case LMode_8297.Beat;

                    case LMode_8297.Monitor_Mode2:

                        // On gbt3207, division 1 keeps FillParam's byte 2 by clearing
                        // bApplyModeMod; other divisions get the zone bit as usual.
                        if (szProductCode == "gbt3207")
                        {
                            FillParam(Divisions, mode, ref setting_data);
                            if (Divisions == 1)//only for Div 1
                            {
                                bApplyModeMod = false;
                                goto case LMode_8297.Beat;
                            }
                            else
                            {
                                goto case LMode_8297.Beat;
                            }
                        }
                        else
                        {
                            /* Required mode section
                             * Custom Monitor mode 2 for Hibernation
                             */
                            setting_data.Mode_Sel = 9;
                            // Differs from Mode 1 by zeroing dwColor1 too and by using base2 80 on
                            // Curved_27.
                            setting_data.dwColor1 = setting_data.dwColor0 = 0;
                            setting_data.wTime_base0 = 400;
                            setting_data.wTime_base1 = 400;
                            setting_data.wTime_base2 = 16;
                            if (mModel == MonitorModel.Curved_27)
                            {
                                setting_data.MaxBrightness = 80;
                                setting_data.wTime_base2 = 80;
                            }
                            else
                            {
                                setting_data.MaxBrightness = 100;
                            }
                            setting_data.CtrlVal0 = 7;
                            
                        }
                        goto case LMode_8297.Beat;

                    case LMode_8297.Transition:

                        /*Required mode section*/
                        setting_data.Mode_Sel = 1;
                        // Mode_Sel 1 as in Off, but with an 800 base0 and the caller's color.
                        setting_data.wTime_base0 = 800;
                        goto case LMode_8297.Beat;

                    case LMode_8297.SWave:
                        // The software effects index their tables with the raw speed; a speed
                        // outside 0 to 9 falls back to sp_level.
                        Set_Digital_LED_Strip(ledstrip, mode, System.Drawing.Color.Black, System.Drawing.Color.Black, Brightness, (speed >= 0 && speed < WaveTiming.Length) ? WaveTiming[speed] : WaveTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.StarSlide:

                        // Firmware-run variant: a fixed Mode_Sel with an LEDTiming row at
                        // sp_level, and bApplyModeMod false so write_to_mcu keeps byte 2 instead
                        // of writing the zone bit.
                        if(bDModeByFw)
                        {
                            LogFile.wrLog($"[msg_1020]: Set to Monitor_ Mode_A control by FW");
                            bApplyModeMod = false;
                            setting_data.Zone_Sel0 = 0x1ffFE;
                            setting_data.Mode_Sel = 5;
                            setting_data.MaxBrightness = 100;
                            setting_data.wTime_base0 = (ushort)LEDTiming.Mode_A_Timing[sp_level];
                            goto case LMode_8297.Beat;
                        }
                        else
                        {
                            // The caller's 0xRRGGBB value becomes the foreground; UIntToColor
                            // gives such a value alpha 0, but only R, G and B are used downstream.
                            Set_Digital_LED_Strip(ledstrip, mode, UIntToColor((uint)iColor), System.Drawing.Color.Black, Brightness, (speed >= 0 && speed < StarSlideTiming.Length) ? StarSlideTiming[speed] : StarSlideTiming[sp_level], 0);
                            goto case LMode_8297.Beat;
                        }
                        

                    case LMode_8297.SMeteor:
                        
                        if (bDModeByFw)
                        {
                            LogFile.wrLog($"[msg_1021]: Set to Monitor_ Mode_B control by FW");
                            bApplyModeMod = false;
                            setting_data.Zone_Sel0 = 0x1ffFE;
                            setting_data.Mode_Sel = 11;
                            setting_data.MaxBrightness = 100;
                            // Mode B takes two LEDTiming columns plus fixed base2 20 and base3
                            // 512.
                            setting_data.wTime_base0 = (ushort)LEDTiming.Mode_B_Timing[sp_level, 0];
                            setting_data.wTime_base1 = (ushort)LEDTiming.Mode_B_Timing[sp_level, 1];
                            setting_data.wTime_base2 = 20;
                            setting_data.wTime_base3 = 512;
                            goto case LMode_8297.Beat;
                        }
                        else
                        {
                            Set_Digital_LED_Strip(ledstrip, mode, UIntToColor((uint)iColor), System.Drawing.Color.Black, Brightness, (speed >= 0 && speed < MeteorTiming.Length) ? MeteorTiming[speed] : MeteorTiming[sp_level], 0);
                            goto case LMode_8297.Beat;
                        }


                    case LMode_8297.Shaking:

                        if (bDModeByFw)
                        {
                            LogFile.wrLog($"[msg_1022]: Set to Monitor_ Mode_C control by FW");
                            bApplyModeMod = false;
                            setting_data.Zone_Sel0 = 0x1ffFE;
                            setting_data.Mode_Sel = 12;
                            setting_data.MaxBrightness = 100;
                            // Mode C and Mode D below both pair two LEDTiming columns with fixed
                            // base2 and base3 of 100.
                            setting_data.wTime_base0 = (ushort)LEDTiming.Mode_C_Timing[sp_level, 0];
                            setting_data.wTime_base1 = (ushort)LEDTiming.Mode_C_Timing[sp_level, 1];
                            setting_data.wTime_base2 = 100;
                            setting_data.wTime_base3 = 100;
                            goto case LMode_8297.Beat;
                        }
                        else
                        {
                            Set_Digital_LED_Strip(ledstrip, mode, UIntToColor((uint)iColor), System.Drawing.Color.Black, Brightness, (speed >= 0 && speed < ShakingTiming.Length) ? ShakingTiming[speed] : ShakingTiming[sp_level], 0);
                            goto case LMode_8297.Beat;
                        }

                    case LMode_8297.Recover:

                        if (bDModeByFw)
                        {
                            LogFile.wrLog($"[msg_1023]: Set to Monitor_ Mode_D control by FW");
                            bApplyModeMod = false;
                            setting_data.Zone_Sel0 = 0x1ffFE;
                            setting_data.Mode_Sel = 13;
                            setting_data.MaxBrightness = 100;
                            setting_data.wTime_base0 = (ushort)LEDTiming.Mode_D_Timing[sp_level, 0];
                            setting_data.wTime_base1 = (ushort)LEDTiming.Mode_D_Timing[sp_level, 1];
                            setting_data.wTime_base2 = 100;
                            setting_data.wTime_base3 = 100;
                            goto case LMode_8297.Beat;
                        }
                        else
                        {
                            Set_Digital_LED_Strip(ledstrip, mode, UIntToColor((uint)iColor), System.Drawing.Color.Black, Brightness, (speed >= 0 && speed < RecoverTiming.Length) ? RecoverTiming[speed] : RecoverTiming[sp_level], 0);
                            goto case LMode_8297.Beat;
                        }


                    case LMode_8297.DoubleMeteor:

                        if (bDModeByFw)
                        {
                            LogFile.wrLog($"[msg_1024]: Set to Monitor_ Mode_E control by FW");
                            bApplyModeMod = false;
                            setting_data.Zone_Sel0 = 0x1ffFE;
                            setting_data.Mode_Sel = 14;
                            setting_data.MaxBrightness = 100;
                            setting_data.wTime_base0 = (ushort)LEDTiming.Mode_E_Timing[sp_level, 0];
                            // Mode E writes its second LEDTiming column into wTime_base3, leaving
                            // wTime_base1 as the fresh block has it.
                            setting_data.wTime_base3 = (ushort)LEDTiming.Mode_E_Timing[sp_level, 1];
                            goto case LMode_8297.Beat;
                        }
                        else
                        {
                            Set_Digital_LED_Strip(ledstrip, mode, UIntToColor((uint)iColor), System.Drawing.Color.Black, Brightness, (speed >= 0 && speed < DoubleMeteorTiming.Length) ? DoubleMeteorTiming[speed] : DoubleMeteorTiming[sp_level], 0);
                            goto case LMode_8297.Beat;
                        }
        
                    case LMode_8297.ColorStack:

                        if (bDModeByFw)
                        {
                            LogFile.wrLog($"[msg_1025]: Set to Monitor_ Mode_F control by FW");
                            bApplyModeMod = false;
                            setting_data.Zone_Sel0 = 0x1ffFE;
                            setting_data.Mode_Sel = 15;
                            setting_data.MaxBrightness = 100;
                            setting_data.wTime_base0 = (ushort)LEDTiming.Mode_F_Timing[sp_level];
                            goto case LMode_8297.Beat;
                        }
                        else
                        {
                            Set_Digital_LED_Strip(ledstrip, mode, UIntToColor((uint)iColor), System.Drawing.Color.Black, Brightness, (speed >= 0 && speed < ColorStackTiming.Length) ? ColorStackTiming[speed] : ColorStackTiming[sp_level], 0);
                            goto case LMode_8297.Beat;
                        }


                    // The _Mono variants have no firmware branch: they always build software
                    // frames, in the caller's single color.
                    case LMode_8297.ColorStack_Mono:
                        Set_Digital_LED_Strip(ledstrip, mode, UIntToColor((uint)iColor), System.Drawing.Color.Black, Brightness, (speed >= 0 && speed < ColorStackTiming.Length) ? ColorStackTiming[speed] : ColorStackTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    case LMode_8297.ColorRain:

                        if (bDModeByFw)
                        {
                            LogFile.wrLog($"[msg_1026]: Set to Monitor_ Mode_G control by FW");
                            bApplyModeMod = false;
                            setting_data.Zone_Sel0 = 0x1ffFE;
                            setting_data.Mode_Sel = 16;
                            setting_data.MaxBrightness = 100;
                            // Mode G adds fixed base1 64 and control values 7 and 1 to its
                            // LEDTiming row.
                            setting_data.wTime_base0 = (ushort)LEDTiming.Mode_G_Timing[sp_level];
                            setting_data.wTime_base1 = 64;
                            setting_data.CtrlVal0 = 7;
                            setting_data.CtrlVal1 = 1;
                            goto case LMode_8297.Beat;
                        }
                        else
                        {
                            Set_Digital_LED_Strip(ledstrip, mode, UIntToColor((uint)iColor), System.Drawing.Color.Black, Brightness, (speed >= 0 && speed < ColorRainTiming.Length) ? ColorRainTiming[speed] : ColorRainTiming[sp_level], 0);
                            goto case LMode_8297.Beat;
                        }


                    case LMode_8297.ColorRain_Mono:
                        Set_Digital_LED_Strip(ledstrip, mode, UIntToColor((uint)iColor), System.Drawing.Color.Black, Brightness, (speed >= 0 && speed < ColorRainTiming.Length) ? ColorRainTiming[speed] : ColorRainTiming[sp_level], 0);
                        goto case LMode_8297.Beat;

                    // Unlisted modes return ERROR_INVALID_OPERATION without writing or applying
                    // anything.
                    default:
                        uResult = ERROR_INVALID_OPERATION;
                        break;

                    // Also a mode in its own right: reached directly it sends the fresh block with
                    // only the color set.
                    case LMode_8297.Beat:

                        if (iColor != -1)
                        {
                            // Masking drops the top byte, so 0x12FF8000 is sent as 0xFF8000.
                            setting_data.dwColor0 = (uint)(iColor & 0xffFFFF);
                        }

                        // The result of Set_Digital_LED_Strip is not kept, so for software effects
                        // uResult reflects only these writes and Apply.
                        if (Divisions == -1)
                        {
                            uResult = write_to_mcu();
                        }
                        else
                        {
                            if (bSetModeMode)
                            {
                                uResult = write_to_mcu(bApplyModeMod, Divisions);
                            }


                        }

                        // Apply turns 3 into 0x01 when this call chose a software effect, then
                        // starts its frame threads.
                        if (bApplyNow)
                        {
                            iChkSum = 3;
                            uResult = Apply(iChkSum);
                        }

                        break;
                }
                    
            }
 

            return uResult;
        }

        /// <summary>
        /// Sends report 0x31 with 1 or 0 in byte 2 through the shared setting_buf; any write result
        /// other than 1 counts as failure.
        /// </summary>
        public uint Beat_Enable(bool bEnable)
        {
            uint uResult = ERROR_SUCCESS;

            if(uConnected == ERROR_INVALID_OPERATION)
            {
                uResult = ERROR_INVALID_OPERATION;
                return uResult;
            }


            Array.Clear(setting_buf, 0, setting_buf.Length);

            setting_buf[0] = m_reportId;
            setting_buf[1] = 0x31; //out flash mode by beat
            if (bEnable)
            {
                setting_buf[2] = 1;
            }
            else
            {
                setting_buf[2] = 0;
            }

            if (InvkGHidApi.WriteDataToDevice(m_vid,m_pid,controlTarget, setting_buf, FeatureLength) != 1)
            {
                uResult = ERROR_INVALID_OPERATION;
            }

            return uResult;
        }

        /// <summary>
        /// Keeps strip_ctrl_bit as a software-control mask and sends it in report 0x32. The first
        /// call sets the mask outright (CtrlBit + 1 when enabling, so 0, 1, 2 give 0x01, 0x02,
        /// 0x03) and always writes; later calls write only when the requested bits change and
        /// return true without a write otherwise. If the mask ends at zero, the strip 0 frame
        /// threads are stopped before the report goes out.
        /// </summary>
        public bool Enable_DLedStripCtrl(byte CtrlBit, bool bEnable)
        {
            bool isOk = false;

            byte[] referTable = new byte[64];

            if (CtrlBit < 0 && CtrlBit > 2)
            {
                return false;
            }
            
            //First Run, Prepare strip_ctrl_bit
            if (bFirstRun == true)
            {
                isOk = true;
                if (bEnable)
                {
                    strip_ctrl_bit = (byte)(CtrlBit + 1);
                }
                else
                {
                    switch (CtrlBit)
                    {
                        case 0:
                            // On the first call the mask starts at zero, so disabling leaves 0 and
                            // the write below also stops the frame threads.
                            strip_ctrl_bit &= 0xfe;
                            break;
                        case 1:
                            strip_ctrl_bit &= 0xfd;
                            break;
                        case 2:
                            strip_ctrl_bit &= 0xfC;
                            break;
                        default:
                            break;
                    }
                }

                bFirstRun = false;
            }
            else
            {
                if (bEnable)
                {
                    switch (CtrlBit)
                    {
                        case 0:
                            if ((strip_ctrl_bit & 0x01) == 0)
                            {
                                strip_ctrl_bit |= 0x01;
                                isOk = true;
                            }

                            break;

                        case 1:
                            if ((strip_ctrl_bit & 0x02) == 0)
                            {
                                strip_ctrl_bit |= 0x02;
                                isOk = true;
                            }

                            break;
                        case 2:
                            // CtrlBit 2 counts as a change only when neither bit is set; with one
                            // already set it sets nothing and no report is sent.
                            if ((strip_ctrl_bit & (0x01 | 0x02)) == 0)
                            {
                                strip_ctrl_bit |= (0x01 | 0x02);
                                isOk = true;
                            }

                            break;
                        default:
                            break;
                    }

                }
                else
                {
                    switch (CtrlBit)
                    {
                        case 0:
                            if ((strip_ctrl_bit & 0x01) != 0)
                            {
                                strip_ctrl_bit &= 0xfe;
                                isOk = true;
                            }

                            break;

                        case 1:
                            if ((strip_ctrl_bit & 0x02) != 0)
                            {
                                strip_ctrl_bit &= 0xfd;
                                isOk = true;
                            }

                            break;
                        case 2:
                            // Disabling with CtrlBit 2 clears both bits when either is set.
                            if ((strip_ctrl_bit & (0x01 | 0x02)) != 0)
                            {
                                strip_ctrl_bit &= 0xfC;
                                isOk = true;
                            }

                            break;
                        default:
                            break;
                    }
                }
            }


            if (isOk == true)
            {
                // Threads are stopped first, so they are gone by the time a zero mask is sent.
                if (strip_ctrl_bit == 0)
                {
                    StopFrameThread(LED_Strip.Strip_0);
                }


                referTable[0] = m_reportId;
                referTable[1] = 0x32;
                referTable[2] = strip_ctrl_bit;

                if (InvkGHidApi.WriteDataToDevice(m_vid, m_pid, controlTarget, referTable, FeatureLength) != 1)
                {
                   return false;
                }
                else
                {
                    return true;
                }

            }

            // No change was requested: reported as success without a write.
            return true;
        }
        /// <summary>
        /// Walks adapters, then each adapter's monitors, and takes the DeviceID of every active,
        /// non-mirroring monitor, so the last such monitor wins. The ID loses its first 8
        /// characters and everything from the next backslash: a DeviceID of
        /// MONITOR\ABC1234\{...}\0001 becomes abc1234 after lowercasing. Any exception is swallowed
        /// and the name found so far, or "unknown", is returned.
        /// </summary>
        private string GetDisplayName()
        {

            string szName = "unknown";
            try
            {
                string s = "";
                DISPLAY_DEVICE d = new DISPLAY_DEVICE();
                // cb must hold the structure size before every call; both loops reset it after
                // each call.
                d.cb = Marshal.SizeOf(d);

                for (uint j = 0; EnumDisplayDevices(null, j, ref d, 0); j++)
                {
                    DISPLAY_DEVICE dd = new DISPLAY_DEVICE();
                    dd.cb = Marshal.SizeOf(dd);

                    uint id = 0;
                    while (EnumDisplayDevices(d.DeviceName, id, ref dd, 0))
                    {
                        bool bIsActive = Convert.ToBoolean(dd.StateFlags & DISPLAY_DEVICE_ACTIVE);
                        bool bIsMirroringDriver = Convert.ToBoolean(dd.StateFlags & DISPLAY_DEVICE_MIRRORING_DRIVER);
                        if (bIsActive && (!bIsMirroringDriver))
                        {
                            s = dd.DeviceID;
                            int idx = 0;
                            // An ID shorter than 8 characters, or with no backslash after them,
                            // throws here and ends the search through the empty catch.
                            s = s.Substring(8);
                            idx = s.IndexOf(@"\");
                            s = s.Remove(idx, s.Length - idx);
                            szName = s;
                        }

                        id++;
                        dd.cb = Marshal.SizeOf(dd);
                    }
                    d.cb = Marshal.SizeOf(d);
                }
            }
            catch
            {
            }
            // Lowercased so the constructor's switch can match its lowercase codes.
            return szName.ToLower();
        }

        /// <summary>
        /// Sets ThreadStop so the loops would exit after their sleep, then aborts both threads and
        /// clears Thread0; only Strip_0 is handled.
        /// </summary>
        private void StopFrameThread(LED_Strip strip)
        {
            if (strip == LED_Strip.Strip_0)
            {
                ThreadStop = true;

                if (ShowFrameThd != null && ShowFrameThd.IsAlive == true)
                {
                    ShowFrameThd.Abort();
                    ShowFrameThd = null;
                }

                if (UpdateFrameThd != null && UpdateFrameThd.IsAlive == true)
                {
                    UpdateFrameThd.Abort();
                    UpdateFrameThd = null;
                }

                Thread0 = false;
            }
        }

        /*The index of LedBrightness only can be 0~9, its fit with RGB.sp_level*/
        private int IsValid_Brightness(int bri)
        {
            // Out-of-range input maps to 6 (70 percent) rather than the nearest end, so both -5
            // and 15 give 6.
            if (bri < 0 || bri > 9)
            {
                return 6;
            }
            else
            {
                return bri; 
            }
        }

        /// <summary>
        /// A speed outside 0 to 9 keeps the last accepted level instead of being clamped; sp_level
        /// starts at 5.
        /// </summary>
        private int Valid_Speed(int _sp)
        {
            if (_sp >= 0 && _sp < 10)
            {
                return _sp;
            }
            else
            {
                return sp_level;
            }
        }

        #region Thread function
        /// <summary>
        /// Toggles the beat GPIO in bursts forever: DFlashUseBeatMode gives two on/off pulses per
        /// cycle from FlashTiming, FlashUseBeatMode one pulse from DFlashTiming; any other mode
        /// returns at once.
        /// </summary>
        private void FlashThread(object obj)
        {
            int iTimes = 1;
            int t_On = 0;
            int t_Off = 0;
            int t_remain = 0;

            LMode_8297 mode = (LMode_8297)obj;
            if(mode != LMode_8297.FlashUseBeatMode && mode != LMode_8297.DFlashUseBeatMode)
            {
                return;
            }

            // DFlashUseBeatMode at level 5: FlashTiming gives 100 on and 100 off twice, then 1400
            // − 200 = 1200 ms, a 1600 ms cycle; FlashUseBeatMode at level 5 gives one 100/100
            // pulse then 1600 − 200 = 1400 ms. Thread.Sleep rejects negatives other than -1, so
            // the third column must not be below the sum of the first two.
            if (mode == LMode_8297.DFlashUseBeatMode)
            {
                iTimes = 2;
                t_On = FlashTiming[sp_level, 0];
                t_Off = FlashTiming[sp_level, 1];
                t_remain = FlashTiming[sp_level, 2] - (FlashTiming[sp_level, 0] + FlashTiming[sp_level, 1]);

            }
            else
            {
                t_On = DFlashTiming[sp_level, 0];
                t_Off = DFlashTiming[sp_level, 1];
                t_remain = DFlashTiming[sp_level, 2] - (DFlashTiming[sp_level, 0] + DFlashTiming[sp_level, 1]);
            }

            // sp_level is read once above, so a speed change takes effect only through a new
            // thread from the next SetLedEffect.
            while (true)
            {
                for (int ii = 0; ii < iTimes; ii++)
                {
                    InvkSMBCtrl.BeatGpioCtrl(1);
                    Thread.Sleep(t_On);
                    InvkSMBCtrl.BeatGpioCtrl(0);
                    Thread.Sleep(t_Off);
                }

                Thread.Sleep(t_remain);
            }
        }

        /// <summary>
        /// Splits a 0xAARRGGBB value into bytes; 0x00FF8000 gives A 0, R 0xFF, G 0x80, B 0.
        /// </summary>
        private Color UIntToColor(UInt32 _uColor)
        {
            byte A = (byte)(_uColor >> 24);
            byte R = (byte)(_uColor >> 16);
            byte G = (byte)(_uColor >> 8);
            byte B = (byte)(_uColor);

            return Color.FromArgb(A, R, G, B);
        }
        #endregion



        /// <summary>
        /// Prepares a software effect for strip 0 without starting it: takes over strip 0 (mask bit
        /// 0), stops old frame threads, builds the frames and saves mode and delay in paramStrip0
        /// for Apply. Speed here is a delay in milliseconds, not a level. The result reflects only
        /// whether the mode is one of the ten listed; Init_DLED_Effect's result is not passed on.
        /// </summary>
        private UInt32 Set_Digital_LED_Strip(LED_Strip strip, LMode_8297 mode, Color fgColor, Color bgColor, int Brightness, int Speed, int Direction)
        { 
            // Both colors carry the caller's Brightness as given, including -1.
            myColorObj_Old fColor = new myColorObj_Old(fgColor.R, fgColor.G, fgColor.B, Brightness);
            myColorObj_Old tColor = new myColorObj_Old(bgColor.R, bgColor.G, bgColor.B, Brightness);

            if (strip == LED_Strip.Strip_0)
            {
                bSetDigitalMode_0 = true; 

                LogFile.wrLog($"[msg_5854]: Enable strip0 to sw control mode.");
                Enable_DLedStripCtrl(0, true);
                CurrentMode_STRIP0 = mode;
            }

            // Old threads stop before the buffers are rebuilt, so no thread reads frames while
            // Init_DLED_Effect replaces them.
            StopFrameThread(strip);

            iDirection = Direction;
            switch (mode)
            {
                case LMode_8297.SWave:
                case LMode_8297.StarSlide:
                case LMode_8297.SMeteor:
                case LMode_8297.Shaking:
                case LMode_8297.DoubleMeteor:
                case LMode_8297.ColorStack_Mono:
                case LMode_8297.ColorRain_Mono:

                    Init_DLED_Effect(strip, mode, Brightness, fColor, tColor);
                    SetDStripParam(strip, mode, Speed);
                    break;

                case LMode_8297.Recover:
                case LMode_8297.ColorStack:
                case LMode_8297.ColorRain:

                    // Only these three rebuild the rainbow list, at the caller's brightness,
                    // before the scenario is read.
                    InitRainbowColorData(Brightness);
                    Init_DLED_Effect(strip, mode, Brightness, fColor, tColor);
                    SetDStripParam(strip, mode, Speed);
                    break;

                default:
                    return ERROR_INVALID_OPERATION;
            }


            return ERROR_SUCCESS;
        }

        /// <summary>
        /// Turns a scenario from the model's embedded XML into whole-strip frames in lstDLedScene.
        /// Each child of the mode node holds group_led_count two-character codes: f and g pick the
        /// foreground and background color, 0 to 6 a rainbow color (the foreground in _Mono modes),
        /// and a digit as the second character gives that color a brightness level. The group is
        /// reversed when iDirection is nonzero and repeated along the strip. SWave builds no list
        /// and fills the display buffer from the wave generator instead.
        /// </summary>
        private UInt32 Init_DLED_Effect(LED_Strip _strip, LMode_8297 _LMode, int _Brightness, myColorObj_Old fgColor, myColorObj_Old bgColor)
        {
            UInt32 uResult = ERROR_SUCCESS;
            int led_count = 0;
            string szMode = "";
            StreamReader stream;
            XmlReaderSettings Settings = new XmlReaderSettings();
            XmlDocument _Doc = new XmlDocument();
            List<string> lstScenario = new List<string>();
            List<myColorObj_Old> color_array = new List<myColorObj_Old>();

            if (_strip == LED_Strip.Strip_0)
            {
                led_count = (int)STRIP0_MAX_LED_COUNT;
                if(lstDLedScene.Count > 0)
                {
                    lstDLedScene.Clear();
                }
                
            }
            else
            {
                return ERROR_INVALID_OPERATION;
            }
            // Three bytes per LED: 40 LEDs need 120.
            STRIP0_MAX_DATA_BYTES = led_count * 3;

            bColorToMonoc = false;
            switch (_LMode)
            {
                case LMode_8297.SWave:

                    if (_strip == LED_Strip.Strip_0)
                    {
                        RGBCalibration cRGB = new RGBCalibration(myColorObj_Old.R_Cal, myColorObj_Old.G_Cal, myColorObj_Old.B_Cal);
                        DStrip0_WavObj.Init_Data(0, _Brightness, 0, cRGB);
                        strip0_display_buff = new byte[STRIP0_MAX_DATA_BYTES];
                        // Chunking for Out_LED: 120 bytes give two 57-byte chunks and 6 bytes
                        // left.
                        times1 = STRIP0_MAX_DATA_BYTES / 57;
                        iLed2 = STRIP0_MAX_DATA_BYTES % 57;
                        CopyWaveData(0);
                    }
                    else
                    {
                        return ERROR_INVALID_OPERATION;
                    }
                       
                        // SWave returns here with lstDLedScene cleared; its frames come from
                        // CopyWaveData on every update tick.
                        return uResult;

                        
                case LMode_8297.StarSlide:

                    szMode = "scenario/mode_A_star_slide";
                    break;

                case LMode_8297.SMeteor:

                    szMode = "scenario/mode_B_meteor";
                    break;

                case LMode_8297.Shaking:

                    szMode = "scenario/mode_C_shaking";
                    break;

                case LMode_8297.Recover:

                    szMode = "scenario/mode_D_recover";
                    break;

                case LMode_8297.DoubleMeteor:

                    szMode = "scenario/mode_E_double_meteor";
                    break;

                case LMode_8297.ColorStack:

                    szMode = "scenario/mode_F_color_stack";
                    break;

                case LMode_8297.ColorStack_Mono:
                    
                    szMode = "scenario/mode_F_color_stack";
                    // The _Mono modes reuse the colored scenario and only swap rainbow codes for
                    // the foreground color.
                    bColorToMonoc = true;
                    break;

                case LMode_8297.ColorRain:

                    szMode = "scenario/mode_G_color_rain";
                    break;

                case LMode_8297.ColorRain_Mono:
                    
                    szMode = "scenario/mode_G_color_rain";
                    bColorToMonoc = true;
                    break;

                default:

                    return ERROR_INVALID_OPERATION;
            }

            try
            {
                // One embedded resource per model; an unknown model returns before any XML is
                // read.
                switch (mModel)
                {
                    case MonitorModel.Inch_25:
                        stream = new StreamReader(_assembly.GetManifestResourceStream("LedLib2.XmlResource.Scenario_AorMonitor25.xml"));
                        break;
                    case MonitorModel.Inch_27:
                        stream = new StreamReader(_assembly.GetManifestResourceStream("LedLib2.XmlResource.Scenario_AorMonitor.xml"));
                        break;
                    case MonitorModel.Curved_27:
                        stream = new StreamReader(_assembly.GetManifestResourceStream("LedLib2.XmlResource.Scenario_AorCurMnt27.xml"));
                        break;
                    case MonitorModel.Inch_32:
                        stream = new StreamReader(_assembly.GetManifestResourceStream("LedLib2.XmlResource.Scenario_AorMonitor32.xml"));
                        break;
                    default:

                        return ERROR_INVALID_OPERATION;
                }

                // With comments skipped and whitespace not preserved by default, the mode node's
                // children are expected to be elements only, since each is cast to XmlElement
                // below.
                Settings.IgnoreComments = true;
                using (XmlReader XReader = XmlReader.Create(stream, Settings))
                {
                    /*Loading file from XML file with source encoding Decoding*/
                    _Doc.Load(XReader);

                    /*Use XPath to read node*/
                    XmlNode Mnode = _Doc.SelectSingleNode(szMode);
                    string szCount = ((XmlElement)(Mnode)).GetAttribute("group_led_count");
                    // int.Parse throws on a missing or non-numeric attribute, and the catch turns
                    // that into ERROR_INVALID_OPERATION.
                    group_led_count = int.Parse(szCount);
                    /*Get all child nodes of the mode node*/
                    foreach (var item in Mnode.ChildNodes)
                    {
                        string szAttrColor = ((XmlElement)item).GetAttribute("content");
                        lstScenario.Add(szAttrColor);
                    }
                }
            }
            catch (Exception ex)
            {
                uResult = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex542]: Get_LED_Scenario(), " + ex.Message, true);
            }

            // After a failed load group_led_count still holds any earlier value; only zero or less
            // returns here, and processing goes on with whatever lstScenario collected.
            if (group_led_count < 1)
            {
                return ERROR_INVALID_OPERATION;
            }

            // 40 LEDs with 8 per group give out_times 5 and led_remainder 0; 11 LEDs with 4 per
            // group give 2 and 3.
            out_times = led_count / group_led_count;
            led_remainder = led_count % group_led_count;

            strip0_display_buff = new byte[STRIP0_MAX_DATA_BYTES];
            times1 = STRIP0_MAX_DATA_BYTES / 57;
            iLed2 = STRIP0_MAX_DATA_BYTES % 57;
            // Each scenario line becomes one frame.
            foreach (string item in lstScenario)
            {
                int temp = 0;
                int jj = 0;
                int kk = 0;
                int led2buf = 0;
                UInt32 uTemp = 0;
                color_array.Clear();

                /*Store a color that report from xml file*/
                for (jj = 0; jj < group_led_count; temp += 2, jj++)
                {
                    // temp walks the string two characters per LED, so a line shorter than twice
                    // group_led_count makes Substring throw; this loop is outside the try.
                    string sTemp = item.Substring(temp, 2);

                    char _hex_0 = sTemp[0];
                    char _hex_1 = sTemp[1];

                    switch (_hex_0)
                    {
                        /*SW Golden color */
                        case 'f':
                            // fN gives the foreground color at brightness level N; f followed by a
                            // non-digit uses fgColor as built with the caller's Brightness.
                            if(_hex_1 >='0'  && _hex_1 <= '9')
                            {
                                uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                myColorObj_Old fgTemp = new myColorObj_Old(fgColor.R, fgColor.G, fgColor.B, (int)uTemp);
                                color_array.Add(fgTemp);
                            }
                            else
                            {
                                color_array.Add(fgColor);
                            }
                            break;

                        /*SW destination color */
                        case 'g':
                            // gN does the same with the background color, which
                            // Set_Digital_LED_Strip always passes as black.
                            if (_hex_1 >= '0' && _hex_1 <= '9')
                            {
                                uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                myColorObj_Old fgTemp = new myColorObj_Old(bgColor.R, bgColor.G, bgColor.B, (int)uTemp);
                                color_array.Add(fgTemp);
                            }
                            else
                            {
                                color_array.Add(bgColor);
                            }
                            break;

                        /*Rainbow color*/
                        case '0':

                            // Code 0 reads lstRainbow[0]; only Recover, ColorStack and ColorRain
                            // rebuild the list before getting here, and _Mono modes take the
                            // foreground instead.
                            if(bColorToMonoc)
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old fgTemp = new myColorObj_Old(fgColor.R, fgColor.G, fgColor.B, (int)uTemp);
                                    color_array.Add(fgTemp);
                                }
                                else
                                {
                                    color_array.Add(fgColor);
                                }
                            }
                            else
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old rainbowTemp = new myColorObj_Old(lstRainbow[0].R, lstRainbow[0].G, lstRainbow[0].B, (int)uTemp);
                                    color_array.Add(rainbowTemp);
                                }
                                else
                                {
                                    color_array.Add(lstRainbow[0]);
                                }
                            }

                            
                            break;

                        // Codes 1 to 6 repeat the code 0 handling with the matching lstRainbow
                        // index.
                        case '1':

                            if (bColorToMonoc)
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old fgTemp = new myColorObj_Old(fgColor.R, fgColor.G, fgColor.B, (int)uTemp);
                                    color_array.Add(fgTemp);
                                }
                                else
                                {
                                    color_array.Add(fgColor);
                                }
                            }
                            else
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old rainbowTemp = new myColorObj_Old(lstRainbow[1].R, lstRainbow[1].G, lstRainbow[1].B, (int)uTemp);
                                    color_array.Add(rainbowTemp);
                                }
                                else
                                {
                                    color_array.Add(lstRainbow[1]);
                                }
                            }

                            break;

                        case '2':

                            if (bColorToMonoc)
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old fgTemp = new myColorObj_Old(fgColor.R, fgColor.G, fgColor.B, (int)uTemp);
                                    color_array.Add(fgTemp);
                                }
                                else
                                {
                                    color_array.Add(fgColor);
                                }
                            }
                            else
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old rainbowTemp = new myColorObj_Old(lstRainbow[2].R, lstRainbow[2].G, lstRainbow[2].B, (int)uTemp);
                                    color_array.Add(rainbowTemp);
                                }
                                else
                                {
                                    color_array.Add(lstRainbow[2]);
                                }
                            }

                            break;

                        case '3':

                            if (bColorToMonoc)
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old fgTemp = new myColorObj_Old(fgColor.R, fgColor.G, fgColor.B, (int)uTemp);
                                    color_array.Add(fgTemp);
                                }
                                else
                                {
                                    color_array.Add(fgColor);
                                }
                            }
                            else
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old rainbowTemp = new myColorObj_Old(lstRainbow[3].R, lstRainbow[3].G, lstRainbow[3].B, (int)uTemp);
                                    color_array.Add(rainbowTemp);
                                }
                                else
                                {
                                    color_array.Add(lstRainbow[3]);
                                }
                            }

                            break;

                        case '4':

                            if (bColorToMonoc)
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old fgTemp = new myColorObj_Old(fgColor.R, fgColor.G, fgColor.B, (int)uTemp);
                                    color_array.Add(fgTemp);
                                }
                                else
                                {
                                    color_array.Add(fgColor);
                                }
                            }
                            else
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old rainbowTemp = new myColorObj_Old(lstRainbow[4].R, lstRainbow[4].G, lstRainbow[4].B, (int)uTemp);
                                    color_array.Add(rainbowTemp);
                                }
                                else
                                {
                                    color_array.Add(lstRainbow[4]);
                                }
                            }
                            break;

                        case '5':

                            if (bColorToMonoc)
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old fgTemp = new myColorObj_Old(fgColor.R, fgColor.G, fgColor.B, (int)uTemp);
                                    color_array.Add(fgTemp);
                                }
                                else
                                {
                                    color_array.Add(fgColor);
                                }
                            }
                            else
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old rainbowTemp = new myColorObj_Old(lstRainbow[5].R, lstRainbow[5].G, lstRainbow[5].B, (int)uTemp);
                                    color_array.Add(rainbowTemp);
                                }
                                else
                                {
                                    color_array.Add(lstRainbow[5]);
                                }
                            }
                            break;
                        case '6':

                            if (bColorToMonoc)
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old fgTemp = new myColorObj_Old(fgColor.R, fgColor.G, fgColor.B, (int)uTemp);
                                    color_array.Add(fgTemp);
                                }
                                else
                                {
                                    color_array.Add(fgColor);
                                }
                            }
                            else
                            {
                                if (_hex_1 >= '0' && _hex_1 <= '9')
                                {
                                    uTemp = (UInt32)Char.GetNumericValue(_hex_1);
                                    myColorObj_Old rainbowTemp = new myColorObj_Old(lstRainbow[6].R, lstRainbow[6].G, lstRainbow[6].B, (int)uTemp);
                                    color_array.Add(rainbowTemp);
                                }
                                else
                                {
                                    color_array.Add(lstRainbow[6]);
                                }
                            }
                            break;
                        // Any other first character adds no color, so that line's color_array
                        // holds fewer than group_led_count entries.
                        default:
                            break;
                    }
                }

                /*Initial one scene based on color array*/
                byte[] temp_array = new byte[color_array.Count * 3];
                 
                /*Direction_0 right, Direction_1 left*/
                if (iDirection == 0)
                {
                    // Direction 0 copies colors in order; otherwise the last color lands in the
                    // first LED slot.
                    for (jj = 0; jj < color_array.Count; jj++)
                    {
                        Array.Copy(color_array[jj].GetArray(), 0, temp_array, jj * 3, 3);
                    }
                }
                else
                {
                    for (kk = 0, jj = color_array.Count - 1; jj > -1; jj--, kk++)
                    {
                        Array.Copy(color_array[jj].GetArray(), 0, temp_array, kk * 3, 3);
                    }
                }


                /*Initial all buffer based on current scene*/
                byte[] scene_buff;
                scene_buff = new byte[STRIP0_MAX_DATA_BYTES];

                temp = 0;
                jj = 0;
                // The group is copied out_times times end to end, then its first led_remainder
                // LEDs finish the strip; with 11 LEDs and 4 per group that is 12 + 12 + 9 bytes.
                for (jj = 0; jj < out_times; jj++)
                {
                    Array.Copy(temp_array, 0, scene_buff, temp, temp_array.Length);
                    temp += temp_array.Length;
                }
                /*remainder*/
                if (led_remainder != 0)
                {
                    Array.Copy(temp_array, 0, scene_buff, temp, led_remainder * 3);
                }

                if (_strip == LED_Strip.Strip_0)
                {
                    // Frames are added in XML order; udpate_frame_thread plays them in that order
                    // and wraps.
                    lstDLedScene.Add(scene_buff);
                }
            }

            return uResult;
        }

        /// <summary>
        /// Tiles the wave generator's current data over strip 0 in blocks of seven LEDs and writes
        /// the result into the display buffer under the lock. With 40 LEDs that is 5 blocks
        /// followed by 5 LEDs (15 bytes) from the start of the data. Blocks advance by the length
        /// GetWaveData returns, so they fit the buffer only when that data covers seven LEDs.
        /// </summary>
        private void CopyWaveData(int sel_strip)
        {
            int iUnit = 0;
            int iRemainer = 0;
            int temp_0 = 0;
            int temp_1 = 0;
            int jj;
            byte[] mcu_response = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };

            byte[] scene_buff;
            byte[] temp_array;
            
            iUnit = (int)STRIP0_MAX_LED_COUNT / 7;
            iRemainer = (int)STRIP0_MAX_LED_COUNT % 7;


            temp_array = DStrip0_WavObj.GetWaveData();
            temp_0 = temp_array.Length;

            /*Initial all buffer based on current scene*/
            scene_buff = new byte[STRIP0_MAX_DATA_BYTES];
            for (jj = 0; jj < iUnit; jj++)
            {
                Array.Copy(temp_array, 0, scene_buff, temp_1, temp_0);
                temp_1 += temp_0;
            }


            Array.Copy(temp_array, 0, scene_buff, temp_1, iRemainer * 3);

            access_display_buffer(LED_Strip.Strip_0, (int)RW_Flag.Write, scene_buff, ref mcu_response);
        }

        /// <summary>
        /// Copies a whole frame into or out of strip0_display_buff under display_buff_token; both
        /// arrays must hold at least STRIP0_MAX_DATA_BYTES.
        /// </summary>
        private void access_display_buffer(LED_Strip Strip, int rw, byte[] InData, ref byte[] OutData)
        {
            lock (display_buff_token)
            {
                if (rw == (int)RW_Flag.Read)
                {
                    Array.Copy(strip0_display_buff, OutData, STRIP0_MAX_DATA_BYTES);

                }
                else
                {
                    Array.Copy(InData, strip0_display_buff, STRIP0_MAX_DATA_BYTES);

                }

            }

        }

        /// <summary>
        /// Streams a frame in 64-byte reports: byte 1 the strip, bytes 2 and 3 the little-endian
        /// byte offset, byte 4 the length, then up to 57 data bytes from byte 5 (5 + 57 = 62 fits).
        /// 120 bytes go out at offsets 0 and 57 with 57 bytes each, then offset 114 with 6. The
        /// final report is sent even when iLed2 is 0.
        /// </summary>
        private void Out_LED(LED_Strip lstrip, byte[] lBuf)
        {

            int Addr0 = 0;

            byte[] msg_buffer = new byte[64];
            for (int ii = 0; ii < times1; ii++)
            {
                Array.Clear(msg_buffer, 0, msg_buffer.Length);
                msg_buffer[0] = m_reportId;
                msg_buffer[1] = (byte)lstrip;
                msg_buffer[2] = (byte)(Addr0 & 0xFF);
                msg_buffer[3] = (byte)((Addr0 >> 8) & 0xFF);
                msg_buffer[4] = 57;
                Array.Copy(lBuf, Addr0, msg_buffer, 5, 57);
                InvkGHidApi.WriteDataToDevice(m_vid, m_pid, controlTarget, msg_buffer, FeatureLength);

                Addr0 = Addr0 + 57;
            }

            Array.Clear(msg_buffer, 0, msg_buffer.Length);
            msg_buffer[0] = m_reportId;
            msg_buffer[1] = (byte)lstrip;
            msg_buffer[2] = (byte)(Addr0 & 0xFF);
            msg_buffer[3] = (byte)((Addr0 >> 8) & 0xFF);
            msg_buffer[4] = (byte)iLed2;
            Array.Copy(lBuf, Addr0, msg_buffer, 5, iLed2);
            InvkGHidApi.WriteDataToDevice(m_vid, m_pid, controlTarget, msg_buffer, FeatureLength);
        }

        /// <summary>
        /// Only strip 0 keeps parameters; other strips are ignored.
        /// </summary>
        private void SetDStripParam(LED_Strip _strip, LMode_8297 _LMode, int iSp)
        {
            if (_strip == LED_Strip.Strip_0)
            {
                paramStrip0 = new ModeParam(_strip, _LMode, iSp);
            }
        }

        /// <summary>
        /// Rebuilds the seven colors in list order 0 to 6, all at one brightness, which scenario
        /// codes 0 to 6 index.
        /// </summary>
        private void InitRainbowColorData(int _brightness)
        {
            if(lstRainbow.Count >0)
            {
                lstRainbow.Clear();
            }

            myColorObj_Old _RainbowColor0 = new myColorObj_Old(0xFF, 0x00, 0x00, _brightness);
            lstRainbow.Add(_RainbowColor0);

            myColorObj_Old _RainbowColor1 = new myColorObj_Old(0xFF, 0x7F, 0x00, _brightness);
            lstRainbow.Add(_RainbowColor1);

            myColorObj_Old _RainbowColor2 = new myColorObj_Old(0xFF, 0xFF, 0x00, _brightness);
            lstRainbow.Add(_RainbowColor2);

            myColorObj_Old _RainbowColor3 = new myColorObj_Old(0x00, 0xFF, 0x00, _brightness);
            lstRainbow.Add(_RainbowColor3);

            myColorObj_Old _RainbowColor4 = new myColorObj_Old(0x00, 0x00, 0xFF, _brightness);
            lstRainbow.Add(_RainbowColor4);

            myColorObj_Old _RainbowColor5 = new myColorObj_Old(0x4B, 0x00, 0x82, _brightness);
            lstRainbow.Add(_RainbowColor5);

            myColorObj_Old _RainbowColor6 = new myColorObj_Old(0x94, 0x00, 0xD3, _brightness);
            lstRainbow.Add(_RainbowColor6);
        }

        /// <summary>
        /// Marshals setting_data into setting_buf from byte 2, then sets byte 1 to 0x20 plus the
        /// division and byte 2 to that division's bit, replacing the first marshalled byte. With no
        /// division it writes division 0 (0x20, bit 1) and then division 1 (0x21, bit 2), and only
        /// the second write's result decides the return. Division 1 alone sends 0x21 with 2 unless
        /// bChgZoneSel is false, when byte 2 keeps the block's first byte.
        /// </summary>
        private uint write_to_mcu(bool bChgZoneSel = true, int iDivis = -1)
        {
            uint uResult = ERROR_SUCCESS;
            int rslt = 0;
            try
            {
                // A block larger than 62 bytes makes the copy into setting_buf throw; the catch
                // logs it and returns ERROR_INVALID_OPERATION.
                int dataSize = Marshal.SizeOf(typeof(DataFormat_8297));
                Byte[] resultbyte = new Byte[dataSize];

                IntPtr buffer = Marshal.AllocHGlobal(dataSize);
                Marshal.StructureToPtr(setting_data, buffer, true);
                Marshal.Copy(buffer, resultbyte, 0, dataSize);
                Marshal.FreeHGlobal(buffer);

                Array.Clear(setting_buf, 0, setting_buf.Length);
                setting_buf[0] = m_reportId;
                Array.Copy(resultbyte, 0, setting_buf, 2, resultbyte.Length);

                if (iDivis == -1)
                {
                    for (int ii = 0; ii < 2; ii++)
                    {
                        setting_buf[1] = (Byte)(GROUP_LED_COUT + ii);
                        setting_buf[2] = (Byte)(1 << ii);

                        rslt = InvkGHidApi.WriteDataToDevice(m_vid,m_pid,controlTarget, setting_buf, FeatureLength);
                    }
                }
                else
                {
                    setting_buf[1] = (Byte)(GROUP_LED_COUT + iDivis);

                    if (bChgZoneSel == true)
                    {
                        // Math.Pow(2, iDivis) is the division bit: 1 for division 0, 2 for
                        // division 1.
                        setting_buf[2] = (Byte)Math.Pow(2, iDivis);
                    }

                    rslt = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, controlTarget, setting_buf, FeatureLength);
                }

                if (rslt != 1)
                {
                    uResult = ERROR_INVALID_OPERATION;
                }

            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex2580]: write_to_mcu(), " + ex.Message, true);
                uResult = ERROR_INVALID_OPERATION;
            }

            return uResult;
        }

        /// <summary>
        /// Sends report 0x28 with apply bits in byte 2: -1 means 0x03, and any other value is sent
        /// as given unless a software effect is set, which forces 0x01. It then starts the software
        /// effect's frame threads from paramStrip0 and clears bClearParam. Only a write result of 0
        /// counts as failure here.
        /// </summary>
        public uint Apply(int iApplyBit)
        {
            byte[] referTable = new byte[64];
            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }

            referTable[0] = m_reportId;
            referTable[1] = 0x28;

            if (iApplyBit == -1)
            {
                iApplyBit = 0x2 | 0x01;
            }
            else
            {
                //For digital mode
                if (bSetDigitalMode_0)
                {
                    iApplyBit = 0x1;
                }
            }
            referTable[2] = (byte)iApplyBit;

            int iResult = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, controlTarget, referTable, FeatureLength);

            // Threads start only after the apply report has been written.
            if (bSetDigitalMode_0)
            {
                Start_DLED_Effect(paramStrip0.ledstrip, paramStrip0.mode, paramStrip0.speed);
            }

            if (bClearParam)
            {
                bClearParam = false;
            }

            if (iResult == 0)
            {
                return ERROR_INVALID_OPERATION;
            }
            else
            {
                return ERROR_SUCCESS;
            }
        }

        /// <summary>
        /// Starts the show and update threads for strip 0 with one ModeParam, after clearing
        /// ThreadStop and setting Thread0 so neither loop exits at once. Modes outside the two
        /// accepted enum ranges return ERROR_INVALID_OPERATION; other strips return success without
        /// starting anything.
        /// </summary>
        public uint Start_DLED_Effect(LED_Strip _strip, LMode_8297 _mode, int _Speed)
        {
            uint uResult = ERROR_SUCCESS;
            if ((_mode >= LMode_8297.SWave && _mode <= LMode_8297.SWave_R) ||
                (_mode >= LMode_8297.ColorStack && _mode <= LMode_8297.ColorRain_Mono))
            {
                if (_strip == LED_Strip.Strip_0)
                {
                    ThreadStop = false;

                    ShowFrameThd = new Thread(new ParameterizedThreadStart(show_frame_thread));
                    ShowFrameThd.IsBackground = true;

                    UpdateFrameThd = new Thread(new ParameterizedThreadStart(udpate_frame_thread));
                    UpdateFrameThd.IsBackground = true;

                    ModeParam param = new ModeParam(_strip, _mode, _Speed);
                    Thread0 = true;
                    ShowFrameThd.Start(param);
                    UpdateFrameThd.Start(param);
                }
            }
            else
            {
                return ERROR_INVALID_OPERATION;
            }

            return uResult;
        }
        #region Thread function
        /// <summary>
        /// Every 50 ms copies the current frame out under the lock and streams it with Out_LED,
        /// independent of the effect's speed, so at 200 ms per frame each frame is sent about four
        /// times.
        /// </summary>
        private void show_frame_thread(object _obj)
        {
            int led_count = 0;
            ModeParam param = (ModeParam)_obj;
            byte[] resp = new byte[8];
            if (param.ledstrip == LED_Strip.Strip_0)
            {
                led_count = (int)STRIP0_MAX_LED_COUNT;
            }
            else
            {
                return;
            }

            // Sized from the LED count, matching the STRIP0_MAX_DATA_BYTES copy in
            // access_display_buffer.
            byte[] receive_buffer = new byte[led_count * 3];
            while (Thread0)
            {
                access_display_buffer(param.ledstrip, (int)RW_Flag.Read, resp, ref receive_buffer);
                Out_LED(param.ledstrip, receive_buffer);
                Thread.Sleep(50);
                if (ThreadStop)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Every iSpeed milliseconds writes the next frame: SWave regenerates it through
        /// CopyWaveData, while other modes step through lstDLedScene and wrap to 0 after the last,
        /// so they expect the list to be filled. Curved_27 doubles the delay: StarSlide at speed 3
        /// (110 ms) waits 220 ms.
        /// </summary>
        private void udpate_frame_thread(object _obj)
        {
            ModeParam param = (ModeParam)_obj;
            int iSpeed = param.speed;
            int ii = 0;
            byte[] resp = new byte[8];

            if (mModel == MonitorModel.Curved_27)
            {
                iSpeed *= 2;
            }

            while (Thread0) 
            {
                /*Special mode*/
                if(param.mode == LMode_8297.SWave)
                {
                    CopyWaveData(0);
                }
                else
                {
                    byte[] tempbuf;
                    tempbuf = (byte[])lstDLedScene[ii];

                    access_display_buffer(param.ledstrip, (int)RW_Flag.Write, tempbuf, ref resp);
                    // Wraps to the first frame after the last, so a list of 4 frames plays 0, 1,
                    // 2, 3, 0.
                    if (ii < (int)(lstDLedScene.Count - 1))
                    {
                        ii++;
                    }
                    else
                    {
                        ii = 0;
                    }
                }

                Thread.Sleep(iSpeed);
                if (ThreadStop)
                {
                    break;
                }
            }
        }
        #endregion
    }
}
