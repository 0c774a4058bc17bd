/*
 * Drives a USB HID LED controller by sending 64-byte feature reports through InvkGHidApi. Each
 * report starts with report id 0xCC and a command byte. Plain zone effects go through
 * SetLedEffect, which fills the shared setting_data struct, writes it to one of eight groups
 * (command 32 + group) and commits it with Apply (command 40 plus a zone bitmask). Addressable
 * strips 0 and 1 instead get frames built in advance by Init_DLED_Effect. Apply then starts two
 * threads per strip: one cycles frames into a locked display buffer, the other sends that buffer
 * to the device in 57-byte chunks every 20 ms. The timing tables are static, so every instance
 * shares them, and they can be overwritten from sp.xml. A constructor whose device-info read fails
 * sets uConnected to ERROR_INVALID_OPERATION, and the public calls that check it then return that
 * code at once.
 */
using LedUsbDongle.LORDEVIA;
using LedUsbDongle.LED_V4;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Linq;

namespace LedUsbDongle.UsbDongleLORDEVIA
{
    /// <summary>
    /// One instance per opened device handle. Effect state, strip buffers and worker threads belong
    /// to the instance. The timing tables and the sp.xml path are static and shared by all
    /// instances.
    /// </summary>
    public class UsbDongleLed
    {
        #region  variables
        /// <summary>
        /// The two result codes used throughout the class. uConnected also holds one of them, and
        /// most public methods return early when it holds the failure code.
        /// </summary>
        internal const uint ERROR_SUCCESS = 0;
        internal const uint ERROR_INVALID_OPERATION = 0x10dd;
        /// <summary>
        /// Base command byte for per-group settings: group i is written with command 32 + i, so
        /// groups 0..7 use commands 32..39. GetLedCount also returns this value as the strip length
        /// for length code 0.
        /// </summary>
        internal const int GROUP_LED_COUT = 32;
        internal const int MAX_OUT_LED = 0x11;

        private const uint COLOR_RED = 0xFF0000;
        private const uint COLOR_ORANGE = 0xFF8000;
        private const uint COLOR_YELLOW = 0xFFFF00;
        private const uint COLOR_GREEN = 0x00FF00;
        /// <summary>
        /// SetLedEffect uses this value (0xFF) as a zone mask, not as a color. When no division is
        /// given it sets bits 0..7, so all eight groups are selected.
        /// </summary>
        private const uint COLOR_BLUE = 0x0000FF;
        private const uint COLOR_INDIGO = 0x4B0082;
        private const uint COLOR_PURPLE = 0x9400D3;


        /// <summary>
        /// Maps brightness level 0..9 to the byte stored in setting_data.MaxBrightness; for
        /// example, level 3 gives 40 and level 9 gives 100. IsValid_Brightness turns any level
        /// outside 0..9 into 6, which gives 70.
        /// </summary>
        public static byte[] LedBrightness = { 15, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
        /// <summary>
        /// Rows are speed levels 0..9, slowest first. The three columns are the wTime_base0..2
        /// values that SetLedEffect and SetSpeed send for the Pulse mode, always indexed by
        /// sp_level. Because the array is static, LoadSpeedValFromXml overwrites it for every
        /// instance at once.
        /// </summary>
        public static int[,] PluseTiming = {     
                                                {1600, 1600, 200},  //wtBase0,wtBase1,wtBase2 - level 1
                                                {1400, 1400, 200},
                                                {1200, 1200, 200},
                                                {1000, 1000, 200},
                                                {900, 900, 200},
                                                {800, 800, 200},
                                                {700, 700, 200},
                                                {600, 600, 200},
                                                {500, 500, 200},
                                                {400, 400, 200},  //wtBase0,wtBase1,wtBase2 - level 10
                                           };

        /// <summary>
        /// Per-level wTime_base0..2 for the Flash mode, with row 0 holding the longest third value.
        /// FlashThread also reads a row as on time, off time and period when it drives the beat
        /// output.
        /// </summary>
        public static int [,] FlashTiming = {
                                                {100, 100, 2400},      //wtBase0, wtBase1, wtBase2 - Time  Max
                                                {100, 100, 2200},
                                                {100, 100, 2000}, 
                                                {100, 100, 1800}, 
                                                {100, 100, 1600}, 
                                                { 100, 100, 1400 }, 
                                                { 100, 100, 1200 }, 
                                                { 100, 100, 1000 }, 
                                                { 100, 100, 800 },  
                                                { 100, 100, 600 }  ,    //wtBase0, wtBase1, wtBase2 - Time  Min
                                           };

        /// <summary>
        /// Same layout as FlashTiming, with each third value 200 larger. Used by the DFlash mode
        /// and by FlashThread.
        /// </summary>
        public static int [,] DFlashTiming = {
                                                {100, 100, 2600},      //wtBase0, wtBase1, wtBase2 - Time  Max
                                                {100, 100, 2400},
                                                {100, 100, 2200}, 
                                                {100, 100, 2000}, 
                                                {100, 100, 1800}, 
                                                { 100, 100, 1600 }, 
                                                { 100, 100, 1400 }, 
                                                { 100, 100, 1200 }, 
                                                { 100, 100, 1000 },  
                                                { 100, 100, 800 }  ,    //wtBase0, wtBase1, wtBase2 - Time  Min
                                           };


        /// <summary>
        /// Two time bases per speed level for ColorCycle, written as wTime_base0 and wTime_base1.
        /// </summary>
        public static int[,] CycleTiming =  {     
                                                {2400, 2200},       //wtBase0,wtBase1 - level 1
                                                {1100, 900},
                                                {1000, 800},
                                                {900, 700},
                                                {800, 600},
                                                { 700, 500 }, 
                                                { 600, 400 }, 
                                                { 500, 300 }, 
                                                { 400, 200 }, 
                                                { 300, 100 }  ,     //wtBase0,wtBase1 - level 10
                                            };
        /// <summary>
        /// Delay in milliseconds for each speed level 0..9 of the digital wave modes. SetLedEffect
        /// passes WaveTiming[speed] as the Speed of Set_Digital_LED_Strip, and Start_SWaveMode1
        /// divides the value further.
        /// </summary>
        public static int[] WaveTiming =    {  
                                                300, //Speed 1 - wait 300ms per change one led
                                                250,
                                                205,
                                                165,
                                                130,
                                                100,
                                                75,
                                                55,
                                                40,
                                                30,  //Speed 10
                                            };

        /// <summary>
        /// Frame delay in ms for StarSlide. SetLedEffect indexes this table and the ones below with
        /// the raw speed level, without Valid_Speed, so the caller must keep that level within
        /// 0..9.
        /// </summary>
        public static int[] StarSlideTiming =   {
                                                    230, //Speed 1
                                                    185,
                                                    145,
                                                    110,
                                                    80,
                                                    55,
                                                    35,
                                                    20,
                                                   15,
                                                    10,  //Speed 10
                                                };

        /// <summary>
        /// Frame delay in ms for SMeteor, indexed by the raw speed level 0..9.
        /// </summary>
        public static int[] MeteorTiming =      {  
                                                    150, //Speed 1
                                                    130,
                                                    110,
                                                     90,
                                                     70,
                                                     50,
                                                     35,
                                                     20,
                                                     15,
                                                     10,  //Speed 10
                                                };

        /// <summary>
        /// Frame delay in ms for Shaking, indexed by the raw speed level 0..9.
        /// </summary>
        public static int[] ShakingTiming =      {  
                                                    230, //Speed 1
                                                    185,
                                                    145,
                                                    110,
                                                    80,
                                                    55,
                                                    35,
                                                    20,
                                                   15,
                                                    10,  //Speed 10
                                                };

        public static int[] ExplodeTiming =      {  
                                                    1800, //Speed 1
                                                    1600,
                                                    1400,
                                                    1200,
                                                    1000,
                                                    800,
                                                    700,
                                                    600,
                                                    500,
                                                    400,  //Speed 10
                                                };

        /// <summary>
        /// Frame delay in ms for Recover, indexed by the raw speed level 0..9.
        /// </summary>
        public static int[] RecoverTiming =      {  
                                                    230, //Speed 1
                                                    185,
                                                    145,
                                                    110,
                                                    80,
                                                    55,
                                                    35,
                                                    20,
                                                    15,
                                                    10,  //Speed 10
                                                };

        /// <summary>
        /// Frame delay in ms for DoubleMeteor, indexed by the raw speed level 0..9.
        /// </summary>
        public static int[] DoubleMeteorTiming =      {  
                                                    150, //Speed 1
                                                    130,
                                                    110,
                                                     90,
                                                     70,
                                                     50,
                                                     35,
                                                     20,
                                                     15,
                                                     10,  //Speed 10
                                                };

        /// <summary>
        /// Frame delay in ms for both ColorStack variants.
        /// </summary>
        public static int[] ColorStackTiming =      {  
                                                    230, //Speed 1
                                                    185,
                                                    145,
                                                    110,
                                                    80,
                                                    55,
                                                    35,
                                                    20,
                                                    15,
                                                    10,  //Speed 10
                                                };

        /// <summary>
        /// Frame delay in ms for both ColorRain variants.
        /// </summary>
        public static int[] ColorRainTiming =      {  
                                                    140, //Speed 1
                                                    125,
                                                    110,
                                                     95,
                                                     80,
                                                     70,
                                                     60,
                                                     50,
                                                     40,
                                                     30,  //Speed 10
                                                };

        /// <summary>
        /// Becomes true once LoadSpeedValFromXml reads the whole file without an exception. Nothing
        /// in this class sets it back to false.
        /// </summary>
        public static bool bSpXmlLoaded2 = false;

        /// <summary>
        /// Path of sp.xml, shared by all instances. Only a constructor that finds it empty fills
        /// it, so instances built later with another cur_path keep the first path.
        /// </summary>
        private static string spXml2 = "";
        
        /// <summary>
        /// Bit 0 enables the digital output of strip 0 and bit 1 that of strip 1.
        /// Enable_DLedStripCtrl keeps this cached copy and sends it with command 50.
        /// </summary>
        private byte strip_ctrl_bit;
        public RGBCalibration Cal_For_DStrip0;  //For D-Strip0 calibrate
        public RGBCalibration Cal_For_DStrip1;  //For D-Strip1 calibrate

        /// <summary>
        /// Current frame of each strip, 3 bytes per LED. The update thread writes it and the show
        /// thread reads it, both only through access_display_buffer0/1 under that strip's lock.
        /// </summary>
        byte[] strip0_display_buff;
        byte[] strip1_display_buff;
        /// <summary>
        /// Scratch buffers that CopyWaveData fills with the repeated wave pattern before copying
        /// them into the display buffers.
        /// </summary>
        byte[] strip0_wave_buff;
        byte[] strip1_wave_buff;

        /// <summary>
        /// Vendor and product ids passed with every InvkGHidApi call. The five-argument constructor
        /// replaces them before the first device read.
        /// </summary>
        ushort m_vid = 0x414;
        ushort m_pid = 0x1;
        ushort m_vid_5702 = 0x414;
        ushort m_pid_5702 = 0xA110;
        ushort devUp = 0xFF89;
        /// <summary>
        /// First byte of every report this class sends or reads.
        /// </summary>
        byte m_reportId = 0xCC;
        /// <summary>
        /// A value of -1 means no device; every HID call casts this handle to byte.
        /// </summary>
        int devHandle = -1;
        /// <summary>
        /// Last accepted speed level, 0..9. Valid_Speed falls back to it for out-of-range input,
        /// and FlashThread reads it once when it starts.
        /// </summary>
        int sp_level = 5;
        string current_path = "";
        /// <summary>
        /// Serializes SetLedEffect calls; no other method takes this lock.
        /// </summary>
        object lockObj3 = new object();
        /// <summary>
        /// Frames for each strip's scenario effects. Each entry is a full strip image of 3 bytes
        /// per LED, and the update thread cycles through the list in order and wraps around.
        /// </summary>
        List<byte[]> lstDLedScene0 = new List<byte[]>();
        List<byte[]> lstDLedScene1 = new List<byte[]>();
        /// <summary>
        /// Seven rainbow colors, index 0 red through 6 purple, filled by InitRainbowColorData. The
        /// scenario digits '0' to '6' select from this list.
        /// </summary>
        List<myColorObj> lstRainbow = new List<myColorObj>(7);
        /// <summary>
        /// Wave generators for the two strips. Init_DLED_Effect and Start_SWaveMode1 configure
        /// them, and CopyWaveData and swave_mode1_thread read their output.
        /// </summary>
        WaveObject DStrip0_WavObj = new WaveObject();
        WaveObject DStrip1_WavObj = new WaveObject();
        /// <summary>
        /// Strip, mode and delay recorded by Set_Digital_LED_Strip. While the matching
        /// bSetDigitalMode flag is true, Apply hands these values to Start_DLED_Effect.
        /// </summary>
        Mode_Param paramStrip0;
        Mode_Param paramStrip1;

        int DevsCount;
        /// <summary>
        /// Byte length of each strip image, three times the LED count, set by Init_DLED_Effect.
        /// </summary>
        int STRIP0_MAX_DATA_BYTES;
        int STRIP1_MAX_DATA_BYTES;

        int out_led_count_setting;
        /// <summary>
        /// Number of whole scenario groups that fit on the strip; led_remainder is the number of
        /// LEDs left over. For example, 32 LEDs with group_led_count 7 give 4 groups and 4 LEDs.
        /// </summary>
        int out_times;
        int out_times2;
        int remainder;
        int led_remainder;
        /// <summary>
        /// Number of full 57-byte packets and size of the final packet for strip 0's image; times2
        /// and iLed2 hold the same for strip 1. For example, a 96-byte image gives 1 and 39.
        /// </summary>
        int times1;
        int iLed1;

        int times2;
        int iLed2;
        int group_led_count;
        /// <summary>
        /// Any non-zero value reverses the LED order within each scenario group when frames are
        /// built.
        /// </summary>
        int iDirection;
        /// <summary>
        /// Division chosen by SetCalibrationDivis. Values 5 and 6 select the two strips' groups in
        /// the calibration arrays and 4 selects the group at offset 8. CalibrateShowColor also uses
        /// it as the zone to light.
        /// </summary>
        int calibr_divis;
        /// <summary>
        /// Raw speed levels stored per strip by SetLedEffect and handed to the wave objects in
        /// Init_DLED_Effect.
        /// </summary>
        int strip0_speed_lv;
        int strip1_speed_lv;

        uint m_LedId;
        /// <summary>
        /// LED counts per strip. Strip 0 is set to 32 when the device info is parsed. Strip 1 stays
        /// 0 unless the board check there sets 6, and a count of 0 makes strip 1 effects fail.
        /// </summary>
        uint STRIP0_MAX_LED_COUNT;
        uint STRIP1_MAX_LED_COUNT;

        /// <summary>
        /// True for the two _Mono scenario modes: rainbow tokens then take the foreground color.
        /// </summary>
        bool bColorToMonoc;

        /// <summary>
        /// Holds ERROR_SUCCESS or ERROR_INVALID_OPERATION. Only the constructor sets it, and most
        /// device calls test it first.
        /// </summary>
        public uint uConnected { get; private set; }
        /// <summary>
        /// Firmware version with its bytes reversed from the info block; see GetFwVersion.
        /// </summary>
        public uint uFwVer { get; private set; }
        /// <summary>
        /// When true, every Apply restarts that strip's frame threads from paramStrip0/1.
        /// </summary>
        bool bSetDigitalMode_0;
        bool bSetDigitalMode_1;
        /// <summary>
        /// Report length passed to every HID call, cast to byte.
        /// </summary>
        ushort uFeatureLength;
        /// <summary>
        /// Receives the 64-byte info report that GetMcuInfo reads.
        /// </summary>
        private byte[] info_array = new byte[64];
        MBIdentify MbId2;
        LedUsbDongleMode_8297 CurrentMode_IT8297;
        IT8297_Info it8297_info;
        /// <summary>
        /// Effect struct that write_to_mcu marshals into a report. It is not reset between calls,
        /// so any field a mode does not assign keeps its value from the previous effect.
        /// </summary>
        DataFormat8297 setting_data;
        Assembly _assembly;
        /// <summary>
        /// Scratch report buffer shared by write_to_mcu, Beat_Enable, Run_Random and
        /// CalibrateShowColor; each of them clears it before filling it.
        /// </summary>
        byte[] setting_buf = new byte[64];
        /// <summary>
        /// Three four-byte groups at offsets 0 (strip 0), 4 (strip 1) and 8 (division 4), each read
        /// as B, G, R at +0, +1, +2. cal_strip_default holds the committed values and cal_strip the
        /// working copy that GetCalibrationValue edits.
        /// </summary>
        byte[] cal_strip_default = new byte[12];
        byte[] cal_strip = new byte[12];
        /// <summary>
        /// Makes the first Enable_DLedStripCtrl call always send command 50, whatever the cached
        /// bits hold.
        /// </summary>
        bool bFirstRun = true;

        /// <summary>
        /// Apply sets this back to false after each call.
        /// </summary>
        public bool bClearParam { get; set; }
        public string ProductString { get; private set; }

        /// <summary>
        /// FlashThd drives the beat output. Each strip has a show thread and an update thread, and
        /// SWaveMode1Thd drives groups 0..3. All of them run endless loops and end only through
        /// Abort or process exit.
        /// </summary>
        Thread FlashThd;
        Thread DStrip0_ShowFrameThd;
        Thread DStrip0_UpdateFrameThd;
        Thread DStrip1_ShowFrameThd;
        Thread DStrip1_UpdateFrameThd;
        Thread SWaveMode1Thd;
        #endregion

        /// <summary>
        /// Stores the handle, report length and path, then reads the device info. Only a read
        /// result of exactly 1 counts as connected. On success the speed tables are reloaded from
        /// sp.xml; a failed load is logged but leaves uConnected unchanged.
        /// </summary>
        public UsbDongleLed(int iHandle, ushort FeatrueLen, string cur_path)
        {
            devHandle = iHandle;
            uFeatureLength = FeatrueLen;
            uFwVer = 0;
            bClearParam = false;
            uConnected = 0;
            ProductString = "";
            current_path = cur_path;

            // The path is static and set only once, so it comes from the first instance created in
            // the process.
            if (spXml2 == "")
            {
                spXml2 = current_path + "sp.xml";
            }


            // A handle of -1 skips the device read entirely and marks the instance as not
            // connected.
            if (devHandle != -1)
            {
                // GetMcuInfo parses the info block and the firmware version while uConnected is
                // still 0. GetFwVersion's own uConnected check therefore passes during
                // construction.
                if (GetMcuInfo() == 1)
                {
                    // Init_DLED_Effect later reads the embedded scenario XML through this assembly
                    // reference, so scenario effects need a constructor that got this far.
                    _assembly = Assembly.GetExecutingAssembly();
                    LoadSpeedValFromXml();
                }
                else
                {
                    uConnected = ERROR_INVALID_OPERATION;
                }
            }
            else
            {
                uConnected = ERROR_INVALID_OPERATION;
            }
        }
        /// <summary>
        /// Same as the first constructor, except that the vendor and product ids are set first, so
        /// the device-info read already uses them.
        /// </summary>
        public UsbDongleLed(int iHandle, ushort FeatrueLen, string cur_path, ushort vid, ushort pid)
        {
            m_vid = vid;
            m_pid = pid;
            devHandle = iHandle;
            uFeatureLength = FeatrueLen;
            uFwVer = 0;
            bClearParam = false;
            uConnected = 0;
            ProductString = "";
            current_path = cur_path;

            if (spXml2 == "")
            {
                spXml2 = current_path + "sp.xml";
            }


            if (devHandle != -1)
            {
                if (GetMcuInfo() == 1)
                {
                    _assembly = Assembly.GetExecutingAssembly();
                    LoadSpeedValFromXml();
                }
                else
                {
                    uConnected = ERROR_INVALID_OPERATION;
                }
            }
            else
            {
                uConnected = ERROR_INVALID_OPERATION;
            }
        }

        /// <summary>
        /// Makes no device call and always returns false.
        /// </summary>
        public bool Connect()
        {
            return false;
        }

        /// <summary>
        /// Passes 0 as the device index. Any positive result counts as success.
        /// </summary>
        public bool Disconnect()
        {
            if (InvkGHidApi.DisconnectDevice(m_vid, m_pid, (byte)0) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        #region  App Level API
        /// <summary>
        /// Reads the html/IT8297/&lt;Effect&gt;/sp nodes of sp.xml and overwrites the static tables
        /// in document order, starting at row 0. A node whose values do not all parse is skipped
        /// and does not advance the row, so later nodes move up. A section with fewer than ten good
        /// nodes leaves its remaining rows unchanged.
        /// </summary>
        public static uint LoadSpeedValFromXml()
        {
            uint bRet = ERROR_SUCCESS;
            

            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver set to null, Load does not fetch external entities or DTDs
            // referenced by the file.
            xmlDoc.XmlResolver = null;
            // spXml2 stays empty until a constructor runs, so a call before any instance exists
            // also returns here.
            if (File.Exists(spXml2) == false)
            {
                LogFile.wrLog("[warr_173]: sp.xml is not found.", true);
                return ERROR_INVALID_OPERATION;
            }
            // Any exception aborts the rest of the file, for example a node without a wtBase
            // attribute or an eleventh good node in a section. Tables already written keep their
            // new values, and bSpXmlLoaded2 is left as it was.
            try
            {
                xmlDoc.Load(spXml2);
                XmlNodeList xmlNodeList;
                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/Breathing/sp");
                int idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0, _t1 = 0, _t2 = 0;
                    string _wtBase0 = curNode.Attributes["wtBase0"].Value;
                    string _wtBase1 = curNode.Attributes["wtBase1"].Value;
                    string _wtBase2 = curNode.Attributes["wtBase2"].Value;
                    bool ret0 = Int32.TryParse(_wtBase0, out _t0);
                    bool ret1 = Int32.TryParse(_wtBase1, out _t1);
                    bool ret2 = Int32.TryParse(_wtBase2, out _t2);
                    // All three values must parse; if one does not, the whole node is dropped.
                    if (ret0 == true)
                    {
                        if (ret1 == true)
                        {
                            if (ret2 == true)
                            {
                                PluseTiming[idx, 0] = _t0;
                                PluseTiming[idx, 1] = _t1;
                                PluseTiming[idx, 2] = _t2;
                                idx++;
                            }
                        }
                    }
                }

                // Flash nodes fill FlashTiming under the same rules as the Breathing section.
                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/Flash/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0, _t1 = 0, _t2 = 0;
                    string _wtBase0 = curNode.Attributes["wtBase0"].Value;
                    string _wtBase1 = curNode.Attributes["wtBase1"].Value;
                    string _wtBase2 = curNode.Attributes["wtBase2"].Value;
                    bool ret0 = Int32.TryParse(_wtBase0, out _t0);
                    bool ret1 = Int32.TryParse(_wtBase1, out _t1);
                    bool ret2 = Int32.TryParse(_wtBase2, out _t2);
                    if (ret0 == true)
                    {
                        if (ret1 == true)
                        {
                            if (ret2 == true)
                            {
                                FlashTiming[idx, 0] = _t0;
                                FlashTiming[idx, 1] = _t1;
                                FlashTiming[idx, 2] = _t2;
                                idx++;
                            }
                        }
                    }
                }

                // DFlash nodes fill DFlashTiming the same way.
                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/DFlash/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0, _t1 = 0, _t2 = 0;
                    string _wtBase0 = curNode.Attributes["wtBase0"].Value;
                    string _wtBase1 = curNode.Attributes["wtBase1"].Value;
                    string _wtBase2 = curNode.Attributes["wtBase2"].Value;
                    bool ret0 = Int32.TryParse(_wtBase0, out _t0);
                    bool ret1 = Int32.TryParse(_wtBase1, out _t1);
                    bool ret2 = Int32.TryParse(_wtBase2, out _t2);
                    if (ret0 == true)
                    {
                        if (ret1 == true)
                        {
                            if (ret2 == true)
                            {
                                DFlashTiming[idx, 0] = _t0;
                                DFlashTiming[idx, 1] = _t1;
                                DFlashTiming[idx, 2] = _t2;
                                idx++;
                            }
                        }
                    }
                }
                // Cycle nodes carry two values and fill CycleTiming; both must parse.
                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/Cycle/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0, _t1 = 0;
                    string _wtBase0 = curNode.Attributes["wtBase0"].Value;
                    string _wtBase1 = curNode.Attributes["wtBase1"].Value;
                    bool ret0 = Int32.TryParse(_wtBase0, out _t0);
                    bool ret1 = Int32.TryParse(_wtBase1, out _t1);
                    if (ret0 == true)
                    {
                        if (ret1 == true)
                        {
                            CycleTiming[idx, 0] = _t0;
                            CycleTiming[idx, 1] = _t1;
                            idx++;
                        }
                    }
                }
                // The single-value sections below read only wtBase0, with the same
                // skip-without-advancing rule.
                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/Wave/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0;
                    if (int.TryParse(curNode.Attributes["wtBase0"].Value, out _t0) == true)
                    {
                        WaveTiming[idx] = _t0;
                        idx++;
                    }
                }
                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/StarSlide/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0;
                    if (Int32.TryParse(curNode.Attributes["wtBase0"].Value, out _t0) == true)
                    {
                        StarSlideTiming[idx] = _t0;
                        idx++;
                    }
                }

                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/Meteor/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0;
                    if (Int32.TryParse(curNode.Attributes["wtBase0"].Value, out _t0) == true)
                    {
                        MeteorTiming[idx] = _t0;
                        idx++;
                    }
                }

                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/Shaking/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0;
                    if (Int32.TryParse(curNode.Attributes["wtBase0"].Value, out _t0) == true)
                    {
                        ShakingTiming[idx] = _t0;
                        idx++;
                    }
                }

                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/Explode/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0;
                    if (Int32.TryParse(curNode.Attributes["wtBase0"].Value, out _t0) == true)
                    {
                        ExplodeTiming[idx] = _t0;
                        idx++;
                    }
                }

                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/Recover/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0;
                    if (Int32.TryParse(curNode.Attributes["wtBase0"].Value, out _t0) == true)
                    {
                        RecoverTiming[idx] = _t0;
                        idx++;
                    }
                }

                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/DoubleMeteor/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0;
                    if (Int32.TryParse(curNode.Attributes["wtBase0"].Value, out _t0) == true)
                    {
                        DoubleMeteorTiming[idx] = _t0;
                        idx++;
                    }
                }
                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/ColorStack/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0;
                    if (Int32.TryParse(curNode.Attributes["wtBase0"].Value, out _t0) == true)
                    {
                        ColorStackTiming[idx] = _t0;
                        idx++;
                    }
                }
                xmlNodeList = xmlDoc.SelectNodes("html/IT8297/ColorRain/sp");
                idx = 0;
                foreach (XmlNode curNode in xmlNodeList)
                {
                    int _t0 = 0;
                    if (Int32.TryParse(curNode.Attributes["wtBase0"].Value, out _t0) == true)
                    {
                        ColorRainTiming[idx] = _t0;
                        idx++;
                    }
                }

                // Reached only after every section has been read without an exception.
                bSpXmlLoaded2 = true;
            }
            catch (Exception e2)
            {
                LogFile.wrLog("[ex527]: LoadSpeedVal(), " + e2.Message, true);
                bRet = UsbDongleLed.ERROR_INVALID_OPERATION;
            }

            return bRet;
        }
        /// <summary>
        /// Sets Static with color 0 at brightness level 9 (100). With no division it clears every
        /// zone and applies at once. With a division it only writes that group and leaves Apply to
        /// the caller.
        /// </summary>
        public uint TurnOffLed(int iDivis = -1)
        {
            bool bApply = true;
            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return uConnected;
            }

            // Passing a division turns off the immediate apply.
            if (iDivis != -1)
            {
                bApply = false;
            }

            return SetLedEffect(LedUsbDongleMode_8297.Static, 0, 0, 9, iDivis, bApply);
        }
        /// <summary>
        /// Central effect setter. Under lockObj3 it stops helper threads, turns off the affected
        /// digital outputs and clears all eight groups. It then fills setting_data for the mode and
        /// writes it to the group named by Divisions, with -1 meaning group 0. If bApplyNow is set
        /// it commits with Apply. Digital strip modes also build their frames through
        /// Set_Digital_LED_Strip, and their threads start on the next Apply.
        /// </summary>
        public uint SetLedEffect(LedUsbDongleMode_8297 mode, int iColor, int speed_Lv, int Brightness_Lv, int Divisions = -1, bool bApplyNow = false)
        {
            uint iError = ERROR_SUCCESS;
            int tDivis = 0;
            LEDStrip tStrip = LEDStrip.Strip_0;

            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }

            lock (lockObj3)
            {
                // Stops the running strip-wave and beat threads before any new settings go out.
                if (SWaveMode1Thd != null)
                {
                    if (SWaveMode1Thd.IsAlive == true)
                    {
                        SWaveMode1Thd.Abort();
                        SWaveMode1Thd = null;
                    }
                }
                if (FlashThd != null)
                {
                    if (FlashThd.IsAlive == true)
                    {
                        FlashThd.Abort();
                        FlashThd = null;
                    }
                }
                bSetDigitalMode_1 = false;
                // Turns the beat output off for every mode; only the two beat modes below turn it
                // back on.
                Beat_Enable(false);
                // With no division, both strip outputs are switched off, which also stops all
                // frame threads once the mask reaches 0.
                if (Divisions == -1)
                {
                    Enable_DLedStripCtrl(2, false);
                    bSetDigitalMode_0 = false;
                    bSetDigitalMode_1 = false;
                }
                else
                {
                    // For mode values outside 100..110, division 5 or 6 also switches off that
                    // strip's digital output. Mode values inside that range keep the output on, so
                    // the new strip effect can use it.
                    if ((byte)mode < 100 || (byte)mode > 110)
                    {
                        switch (Divisions)
                        {
                            case 5:
                                Enable_DLedStripCtrl(0, false);
                                bSetDigitalMode_0 = false;
                                break;
                            case 6:
                                Enable_DLedStripCtrl(1, false);
                                bSetDigitalMode_1 = false;
                                break;
                            default:
                                break;
                        }
                    }
                }


                // Division 5 targets Strip_0 and division 6 targets Strip_1. Any other value
                // leaves tStrip at Strip_0 and stores no strip speed.
                switch (Divisions)
                {
                    case 5:
                        tStrip = LEDStrip.Strip_0;
                        strip0_speed_lv = speed_Lv;
                        break;
                    case 6:
                        tStrip = LEDStrip.Strip_1;
                        strip1_speed_lv = speed_Lv;
                        break;
                    default:
                        break;
                }

                // With no division, COLOR_BLUE (0xFF) selects zone bits 0..7. Otherwise a single
                // bit is set; for example, division 5 gives 32.
                if (Divisions == -1)
                {
                    setting_data.Zone_Sel0 = COLOR_BLUE;
                }
                else
                {
                    setting_data.Zone_Sel0 = (uint)Math.Pow(2, Divisions);
                }

                // An out-of-range level keeps the previous sp_level, so a call with speed 15
                // reuses the last valid level.
                sp_level = Valid_Speed(speed_Lv);
                // Zeroes groups 0..7 and applies, so afterwards only the group written below
                // carries an effect.
                ClearIT8297Parameter(0);
                switch (mode)
                {
                    // Off writes Mode_Sel 1 with color 0 at full brightness. The color step below
                    // still replaces dwColor0 unless iColor is -1.
                    case LedUsbDongleMode_8297.Off:
                        setting_data.Mode_Sel = 1;
                        setting_data.dwColor0 = 0;
                        setting_data.MaxBrightness = 100;
                        setting_data.wTime_base0 = 0;
                        break;
                    case LedUsbDongleMode_8297.Static:
                        setting_data.Mode_Sel = (byte)mode;
                        setting_data.wTime_base0 = 0;
                        // A brightness of -1 keeps the MaxBrightness already in setting_data.
                        if (Brightness_Lv != -1)
                        {
                            Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                            setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                        }
                        break;
                    // Pulse always runs at full brightness with the PluseTiming row for sp_level;
                    // Brightness_Lv is ignored here.
                    case LedUsbDongleMode_8297.Pulse:
                        setting_data.Mode_Sel = (byte)mode;
                        setting_data.wTime_base0 = (ushort)PluseTiming[sp_level, 0];
                        setting_data.wTime_base1 = (ushort)PluseTiming[sp_level, 1];
                        setting_data.wTime_base2 = (ushort)PluseTiming[sp_level, 2];
                        setting_data.MaxBrightness = 100;
                        setting_data.CtrlVal0 = 0;
                        setting_data.CtrlVal1 = 1;
                        break;
                    case LedUsbDongleMode_8297.Flash:
                        setting_data.Mode_Sel = (byte)mode;
                        // Calls Valid_Speed again with the same input, which gives the same level
                        // as above.
                        sp_level = Valid_Speed(speed_Lv);
                        setting_data.wTime_base0 = (ushort)FlashTiming[sp_level, 0];
                        setting_data.wTime_base1 = (ushort)FlashTiming[sp_level, 1];
                        setting_data.wTime_base2 = (ushort)FlashTiming[sp_level, 2];
                        if (Brightness_Lv != -1)
                        {
                            Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                            setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                        }
                        setting_data.CtrlVal0 = 0;
                        setting_data.CtrlVal1 = 1;
                        setting_data.CtrlOem0 = 1;
                        break;
                    // Mode_Sel is fixed at 3, and CtrlOem0 is 2 here where Flash uses 1.
                    case LedUsbDongleMode_8297.DFlash:
                        setting_data.Mode_Sel = 3;
                        setting_data.wTime_base0 = (ushort)DFlashTiming[sp_level, 0];
                        setting_data.wTime_base1 = (ushort)DFlashTiming[sp_level, 1];
                        setting_data.wTime_base2 = (ushort)DFlashTiming[sp_level, 2];
                        if (Brightness_Lv != -1)
                        {
                            Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                            setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                        }
                        setting_data.CtrlVal0 = 0;
                        setting_data.CtrlVal1 = 1;
                        setting_data.CtrlOem0 = 2;
                        break;

                    // The beat modes set no Mode_Sel or timing. The blinking comes from
                    // FlashThread, which toggles the beat GPIO after Beat_Enable(true). The next
                    // SetLedEffect aborts FlashThd.
                    case LedUsbDongleMode_8297.FlashUseBeatMode:
                    case LedUsbDongleMode_8297.DFlashUseBeatMode:
                        if (Brightness_Lv != -1)
                        {
                            Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                            setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                        }
                        Beat_Enable(true);
                        FlashThd = new Thread(new ParameterizedThreadStart(FlashThread));
                        FlashThd.IsBackground = true;
                        FlashThd.Start(mode);
                        break;
                    // ColorCycle takes both time bases from CycleTiming at sp_level; CtrlVal0 is 7
                    // here.
                    case LedUsbDongleMode_8297.ColorCycle:
                        setting_data.Mode_Sel = (byte)mode;
                        setting_data.wTime_base0 = (ushort)CycleTiming[sp_level, 0];
                        setting_data.wTime_base1 = (ushort)CycleTiming[sp_level, 1];

                        if (Brightness_Lv != -1)
                        {
                            Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                            setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                        }
                        setting_data.CtrlVal0 = 7;
                        break;

                    // Transition writes Mode_Sel 1 with a fixed time base of 800, independent of
                    // speed and brightness.
                    case LedUsbDongleMode_8297.Transition:
                        setting_data.Mode_Sel = (byte)1;
                        setting_data.wTime_base0 = 800;
                        break;
                    case LedUsbDongleMode_8297.Random:
                        setting_data.Mode_Sel = (byte)mode;
                        setting_data.wTime_base0 = 100;
                        setting_data.CtrlVal0 = 1;
                        setting_data.CtrlVal0 = 5;
                        if (Brightness_Lv != -1)
                        {
                            Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                            setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                        }
                        break;
                    // The wave modes clear both zone masks and use fixed time bases, so speed_Lv
                    // has no effect on them.
                    case LedUsbDongleMode_8297.Wava1:
                        setting_data.Zone_Sel0 = setting_data.Zone_Sel1 = 0;
                        setting_data.Mode_Sel = (byte)mode;

                        if (Brightness_Lv != -1)
                        {
                            Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                            setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                        }

                        setting_data.MinBrightness = 0;
                        setting_data.dwColor0 = setting_data.dwColor1 = 0;
                        setting_data.wTime_base0 = 1200;
                        setting_data.wTime_base1 = 100;
                        setting_data.wTime_base2 = 360;
                        setting_data.wTime_base3 = 1200;
                        setting_data.CtrlVal0 = setting_data.CtrlVal1 = 0;
                        setting_data.CtrlOem0 = setting_data.CtrlOem1 = 0;
                        break;
                    case LedUsbDongleMode_8297.Wave2:
                    case LedUsbDongleMode_8297.Wave4:
                        setting_data.Zone_Sel0 = setting_data.Zone_Sel1 = 0;
                        setting_data.Mode_Sel = (byte)mode;
                        if (Brightness_Lv != -1)
                        {
                            Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                            setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                        }

                        setting_data.MinBrightness = 0;
                        setting_data.dwColor0 = setting_data.dwColor1 = 0;
                        setting_data.wTime_base0 = 200;
                        setting_data.wTime_base1 = 0;
                        setting_data.wTime_base2 = 0;
                        setting_data.wTime_base3 = 0;
                        setting_data.CtrlVal0 = 7;
                        setting_data.CtrlVal1 = 0;
                        setting_data.CtrlOem0 = setting_data.CtrlOem1 = 0;
                        break;
                    case LedUsbDongleMode_8297.Wave3:
                        setting_data.Zone_Sel0 = setting_data.Zone_Sel1 = 0;
                        setting_data.Mode_Sel = (byte)mode;
                        if (Brightness_Lv != -1)
                        {
                            Brightness_Lv = IsValid_Brightness(Brightness_Lv);
                            setting_data.MaxBrightness = LedBrightness[Brightness_Lv];
                        }

                        setting_data.MinBrightness = 0;
                        setting_data.dwColor0 = setting_data.dwColor1 = 0;
                        setting_data.wTime_base0 = 840;
                        setting_data.wTime_base1 = 20;
                        setting_data.wTime_base2 = 200;
                        setting_data.wTime_base3 = 840;
                        setting_data.CtrlVal0 = setting_data.CtrlVal1 = 0;
                        setting_data.CtrlOem0 = setting_data.CtrlOem1 = 0;
                        break;

                    // The digital strip modes go through Set_Digital_LED_Strip with the delay from
                    // their table. SWave passes black for both colors.
                    case LedUsbDongleMode_8297.SWave:
                        Set_Digital_LED_Strip(tStrip, mode, Color.Black, Color.Black, Brightness_Lv, WaveTiming[speed_Lv], 0);
                        break;

                    case LedUsbDongleMode_8297.StarSlide:
                        // iColor is read as 0xRRGGBB. UIntToColor gives it alpha 0, and only R, G
                        // and B reach myColorObj.
                        Set_Digital_LED_Strip(tStrip, mode, UIntToColor((uint)iColor), Color.Black, Brightness_Lv, StarSlideTiming[speed_Lv], 0);
                        break;
                    case LedUsbDongleMode_8297.SMeteor:
                        Set_Digital_LED_Strip(tStrip, mode, UIntToColor((uint)iColor), Color.Black, Brightness_Lv, MeteorTiming[speed_Lv], 0);
                        break;
                    case LedUsbDongleMode_8297.Shaking:
                        Set_Digital_LED_Strip(tStrip, mode, UIntToColor((uint)iColor), Color.Black, Brightness_Lv, ShakingTiming[speed_Lv], 0);
                        break;
                    case LedUsbDongleMode_8297.Recover:
                        Set_Digital_LED_Strip(tStrip, mode, UIntToColor((uint)iColor), Color.Black, Brightness_Lv, RecoverTiming[speed_Lv], 0);
                        break;
                    case LedUsbDongleMode_8297.DoubleMeteor:
                        Set_Digital_LED_Strip(tStrip, mode, UIntToColor((uint)iColor), Color.Black, Brightness_Lv, DoubleMeteorTiming[speed_Lv], 0);
                        break;
                    case LedUsbDongleMode_8297.ColorStack:
                        Set_Digital_LED_Strip(tStrip, mode, UIntToColor((uint)iColor), Color.Black, Brightness_Lv, ColorStackTiming[speed_Lv], 0);
                        break;
                    case LedUsbDongleMode_8297.ColorStack_Mono:
                        Set_Digital_LED_Strip(tStrip, mode, UIntToColor((uint)iColor), Color.Black, Brightness_Lv, ColorStackTiming[speed_Lv], 0);
                        break;
                    case LedUsbDongleMode_8297.ColorRain:
                        Set_Digital_LED_Strip(tStrip, mode, UIntToColor((uint)iColor), Color.Black, Brightness_Lv, ColorRainTiming[speed_Lv], 0);
                        break;

                    case LedUsbDongleMode_8297.ColorRain_Mono:
                        Set_Digital_LED_Strip(tStrip, mode, UIntToColor((uint)iColor), Color.Black, Brightness_Lv, ColorRainTiming[speed_Lv], 0);
                        break;

                    case LedUsbDongleMode_8297.DWave1:
                        Set_Digital_LED_Strip(tStrip, mode, UIntToColor((uint)iColor), Color.Black, Brightness_Lv, WaveTiming[speed_Lv], 0);
                        break;
                    case LedUsbDongleMode_8297.Beat:
                        break;
                    // An unknown mode returns before any group write, but after the groups were
                    // cleared and the threads stopped.
                    default:
                        iError = ERROR_INVALID_OPERATION;
                        return iError;
                }

                // -1 keeps the existing dwColor0; any other value keeps only its low 24 bits, so
                // 0x12FF8000 becomes 0xFF8000.
                if (iColor != -1)
                {
                    setting_data.dwColor0 = (uint)(iColor & 0xFFFFFF);
                }
                // Divisions above 7 make write_to_mcu fail, and -1 writes group 0.
                iError = write_to_mcu(Divisions);
                // Chooses the apply bitmask. With no division, Wava1 and Wave2 apply bit 1 and
                // every other mode 0xFF. For division d it is 2^d; for example, 6 gives 64.
                if (bApplyNow == true)
                {
                    if (Divisions == -1)
                    {
                        if (mode == LedUsbDongleMode_8297.Wava1 || mode == LedUsbDongleMode_8297.Wave2)
                        {
                            tDivis = 1;
                        }
                        else
                        {
                            tDivis = 0xff;
                        }
                    }
                    else
                    {
                        tDivis = (int)Math.Pow(2, Divisions);
                    }
                    iError = Apply(tDivis);
                }
            }

            return iError;
        }
        /// <summary>
        /// Changes only MaxBrightness, then rewrites the rest of setting_data from the last effect
        /// to group 0 and applies all zones. Levels outside 0..9 are rejected here rather than
        /// mapped to 6.
        /// </summary>
        public uint SetBrightness(int _Lv)
        {
            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }
            if (_Lv < 0 || _Lv > 9)
                return ERROR_INVALID_OPERATION;
            setting_data.MaxBrightness = LedBrightness[_Lv];
            write_to_mcu();
            return Apply(-1);
        }
        /// <summary>
        /// Retimes only the effect whose Mode_Sel is 2, using the PluseTiming row. Any other
        /// Mode_Sel returns an error without writing, although sp_level has already been updated.
        /// </summary>
        public uint SetSpeed(int _Lv)
        {
            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }
            sp_level = Valid_Speed(_Lv);
            if (setting_data.Mode_Sel == 2)
            {
                setting_data.wTime_base0 = (ushort)PluseTiming[sp_level, 0];
                setting_data.wTime_base1 = (ushort)PluseTiming[sp_level, 1];
                setting_data.wTime_base2 = (ushort)PluseTiming[sp_level, 2];
            }
            else
            {
                return ERROR_INVALID_OPERATION;
            }
            write_to_mcu();
            return Apply(-1);
        }

        /// <summary>
        /// Sends command 0x31 with 1 or 0 in byte 2. Any result other than 1 counts as an error.
        /// </summary>
        public uint Beat_Enable(bool bEnable)
        {
            uint iRet = 0;
            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }
            System.Array.Clear(setting_buf, 0, setting_buf.Length);
            setting_buf[0] = m_reportId;
            setting_buf[1] = 0x31;
            if (bEnable == true)
            {
                setting_buf[2] = 0x01;
            }
            else
            {
                setting_buf[2] = 0;
            }

            int iResult = 0;
            iResult = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);
            if (iResult != 1)
            {
                iRet = UsbDongleLed.ERROR_INVALID_OPERATION;
            }
            return iRet;
        }

        /// <summary>
        /// Sends command 40 with the zone bitmask in byte 2; -1 becomes 0xFF. After the write it
        /// restarts the frame threads of each strip whose bSetDigitalMode flag is set, whatever the
        /// write returned. Only a zero result counts as failure here.
        /// </summary>
        public uint Apply(int iApplyBit)
        {
            byte[] lBuf = new byte[64];
            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }

            lBuf[0] = m_reportId;
            lBuf[1] = 40;
            if (iApplyBit == -1)
            {
                lBuf[2] = 0xff;

            }
            else
            {
                lBuf[2] = (byte)(iApplyBit);
            }
            int dResult = 0;
            dResult = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, lBuf, (byte)uFeatureLength);
            // This is where strip effects set up earlier by Set_Digital_LED_Strip actually start
            // running.
            if (bSetDigitalMode_0 == true)
            {
                Start_DLED_Effect(paramStrip0.ledstrip, paramStrip0.mode, paramStrip0.speed);
            }
            if (bSetDigitalMode_1 == true)
            {
                Start_DLED_Effect(paramStrip1.ledstrip, paramStrip1.mode, paramStrip1.speed);
            }
            if (bClearParam == true)
            {
                bClearParam = false;
            }
            if (dResult == 0)
            {
                return UsbDongleLed.ERROR_INVALID_OPERATION;
            }
            return UsbDongleLed.ERROR_SUCCESS;
        }
        /// <summary>
        /// Runs TurnOffLed with no division, so every zone goes black and is applied.
        /// </summary>
        public void InitRandom()
        {
            TurnOffLed();
        }
        /// <summary>
        /// Lights one group in the given color and blacks out the other seven, applies, waits 400
        /// ms, then writes black to that group and applies again, giving one flash per call. The
        /// call blocks for at least 400 ms, and iDivs must be 0..7.
        /// </summary>
        public uint Run_Random(int iDivs, Color _c)
        {
            uint iRet = ERROR_SUCCESS;
            DataFormat8297 data;
            data = new DataFormat8297();
            int iSize = Marshal.SizeOf(typeof(DataFormat8297));
            byte[] arr = new byte[iSize];
            IntPtr itr = Marshal.AllocHGlobal(iSize);

            if ((uConnected == ERROR_INVALID_OPERATION) || iDivs < 0 || iDivs > 7)
            {
                return ERROR_INVALID_OPERATION;
            }
            // Both strip outputs are switched off so their frames do not cover the zone colors.
            Enable_DLedStripCtrl(2, false);
            bSetDigitalMode_0 = false;
            bSetDigitalMode_1 = false;

            // Each group gets its own one-bit zone mask and its own command 32 + i; for example,
            // group 3 gets mask 8 and command 35.
            for (int i = 0; i < 8; i++)
            {
                data.Zone_Sel0 = (uint)Math.Pow(2, i);
                data.Mode_Sel = 1;
                data.MaxBrightness = 100;
                if (i == iDivs)
                {
                    // ToArgb puts the alpha in the top byte of dwColor0; for example, opaque red
                    // gives 0xFFFF0000.
                    data.dwColor0 = (uint)_c.ToArgb();
                }
                else
                {
                    data.dwColor0 = 0;
                }

                // The struct is marshalled to unmanaged memory and copied back as bytes, so it can
                // follow the report id and command in setting_buf.
                Marshal.StructureToPtr(data, itr, true);
                Marshal.Copy(itr, arr, 0, iSize);
                System.Array.Clear(setting_buf, 0, setting_buf.Length);
                setting_buf[0] = m_reportId;
                setting_buf[1] = (byte)(GROUP_LED_COUT + i);
                Array.Copy(arr, 0, setting_buf, 2, arr.Length);
                global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);
            }

            // The first apply shows the lit group; the sleep sets how long it stays lit.
            Apply(-1);
            Thread.Sleep(400);

            // data still holds Mode_Sel 1 and brightness 100 from the loop; only the zone mask and
            // color change.
            data.Zone_Sel0 = (uint)Math.Pow(2, iDivs);
            data.dwColor0 = 0;
            Marshal.StructureToPtr(data, itr, true);
            Marshal.Copy(itr, arr, 0, iSize);
            System.Array.Clear(setting_buf, 0, setting_buf.Length);
            setting_buf[0] = m_reportId;
            setting_buf[1] = (byte)(GROUP_LED_COUT + iDivs);
            Array.Copy(arr, 0, setting_buf, 2, arr.Length);
            global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);

            Apply(-1);

            Marshal.FreeHGlobal(itr);

            return iRet;
        }

        /// <summary>
        /// Uses the same group pattern as Run_Random for group calibr_divis, but the color stays
        /// lit. The returned status reflects only the last group write, group 7.
        /// </summary>
        public uint CalibrateShowColor(Color _c)
        {
            DataFormat8297 data;
            data = new DataFormat8297();
            int iSize = Marshal.SizeOf(typeof(DataFormat8297));
            byte[] arr = new byte[iSize];
            IntPtr itr = Marshal.AllocHGlobal(iSize);
            int iResult = 0;

            // calibr_divis must be 0..7, so SetCalibrationDivis has to be called first.
            if ((uConnected == ERROR_INVALID_OPERATION) || calibr_divis < 0 || calibr_divis > 7)
            {
                return ERROR_INVALID_OPERATION;
            }
            Enable_DLedStripCtrl(2, false);
            bSetDigitalMode_0 = false;
            bSetDigitalMode_1 = false;

            for (int i = 0; i < 8; i++)
            {
                data.Zone_Sel0 = (uint)Math.Pow(2, i);
                data.Mode_Sel = 1;
                data.MaxBrightness = 100;
                if (i == calibr_divis)
                {
                    data.dwColor0 = (uint)_c.ToArgb();
                }
                else
                {
                    data.dwColor0 = 0;
                }

                Marshal.StructureToPtr(data, itr, true);
                Marshal.Copy(itr, arr, 0, iSize);
                System.Array.Clear(setting_buf, 0, setting_buf.Length);
                setting_buf[0]  = m_reportId;
                setting_buf[1] = (byte)(GROUP_LED_COUT + i);
                Array.Copy(arr, 0, setting_buf, 2, arr.Length);

                iResult = global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);
            }

            Apply(-1);

            Marshal.FreeHGlobal(itr);

            if (iResult != 1)
            {
                return ERROR_INVALID_OPERATION;
            }
            return ERROR_SUCCESS;
        }

        /// <summary>
        /// CtrlBit 0 means strip 0, 1 means strip 1 and 2 means both. The cached strip_ctrl_bit
        /// changes, and is sent with command 50, only when a bit actually flips; the first call
        /// always sends. Returns false only when that send fails.
        /// </summary>
        public bool Enable_DLedStripCtrl(byte CtrlBit, bool bEnable)
        {
            bool bNewCmd = false;
            byte[] lBuf = new byte[64];

            if ((CtrlBit < 0) && (CtrlBit > 2))
            {
                return false;
            }
            if (bFirstRun == true)
            {
                bNewCmd = true;
                // On the first call, enabling replaces the mask with CtrlBit + 1: 0 gives 1, 1
                // gives 2 and 2 gives 3.
                if (bEnable == true)
                {
                    strip_ctrl_bit = (byte)(CtrlBit + 1);
                }
                else
                {
                    switch (CtrlBit)
                    {
                        case 0:
                            strip_ctrl_bit &= 0xFE;
                            break;
                        case 1:
                            strip_ctrl_bit &= 0xFD;
                            break;
                        case 2:
                            strip_ctrl_bit &= 0xFC;
                            break;
                        default:
                            break;
                    }
                }
                bFirstRun = false;
            }
            else
            {
                // After the first call, a command goes out only when the requested bit differs
                // from the cached mask.
                if (bEnable == true)
                {
                    switch (CtrlBit)
                    {
                        case 0:
                            if ((strip_ctrl_bit & 0x01) == 0)
                            {
                                strip_ctrl_bit |= 0x01;
                                bNewCmd = true;
                            }
                            break;
                        case 1:
                            if ((strip_ctrl_bit & 0x02) == 0)
                            {
                                strip_ctrl_bit |= 0x02;
                                bNewCmd = true;
                            }
                            break;
                        // For CtrlBit 2, enabling acts only when both bits are clear.
                        case 2:
                            if ((strip_ctrl_bit & 0x03) == 0)
                            {
                                strip_ctrl_bit |= 0x03;
                                bNewCmd = true;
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
                            if ((strip_ctrl_bit & 0x01) > 0)
                            {
                                strip_ctrl_bit &= 0xFE;
                                bNewCmd = true;
                            }
                            break;
                        case 1:
                            if ((strip_ctrl_bit & 0x02) > 0)
                            {
                                strip_ctrl_bit &= 0xFD;
                                bNewCmd = true;
                            }
                            break;
                        // For CtrlBit 2, disabling acts when either bit is set and clears both.
                        case 2:
                            if ((strip_ctrl_bit & 0x03) > 0)
                            {
                                strip_ctrl_bit &= 0xFC;
                                bNewCmd = true;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            if (bNewCmd == true)
            {
                // With both strips off, the frame threads are stopped before the device is told.
                if (strip_ctrl_bit == 0)
                {
                    StopFrameThread();
                }
                lBuf[0] = m_reportId;
                lBuf[1] = 50;
                lBuf[2] = strip_ctrl_bit;
                if (InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, lBuf, (byte)uFeatureLength) != 1)
                {
                    return false;
                }
                return true;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Uses only the first entry of lstCSData (color, speed and brightness), so an empty list
        /// throws before any device call. The effect is written to the group but not applied.
        /// </summary>
        public uint AdvancedSetMode(int iDivision, LedUsbDongleMode_8297 mode, List<global::LedUsbDongle.LED_V4.Color_Sceenes_class> lstCSData)
        {
            uint ret = lstCSData[0].Color;

            object objRegVal = new object();
            // A non-zero TestSpeed registry value reloads sp.xml on every call, so timings edited
            // in the file take effect without building a new instance.
            GetRegVal("TestSpeed", ref objRegVal);
            int iTestSpeed = 0;
            try
            {
                // A value that Convert cannot turn into an int is logged and treated as 0.
                iTestSpeed = Convert.ToInt32(objRegVal);
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex625]: AdvancedSetMode(), " + ex.Message, true);
            }


            if (iTestSpeed != 0)
            {
                LoadSpeedValFromXml();
            }

            return SetLedEffect(mode, (int)ret, lstCSData[0].Speed, lstCSData[0].Bri, iDivision);
        }

        /// <summary>
        /// Accepts mode values 100..103 and 105..111 only. For the given strip it aborts any
        /// running frame threads, then starts a new show thread and update thread that share one
        /// Mode_Param. Any other strip value starts nothing but still returns 0.
        /// </summary>
        public uint Start_DLED_Effect(LEDStrip _strip, LedUsbDongleMode_8297 _mode, int _Speed)
        {
            uint ret = 0;
            if (((byte)_mode >= 100 && (byte)_mode <= 103) ||
                ((byte)_mode >= 105 && (byte)_mode <= 111))
            {
                switch (_strip)
                {
                    case LEDStrip.Strip_0:
                        if (DStrip0_ShowFrameThd != null)
                        {
                            if (DStrip0_ShowFrameThd.IsAlive == true)
                            {
                                DStrip0_ShowFrameThd.Abort();
                                DStrip0_ShowFrameThd = null;
                            }
                        }
                        if (DStrip0_UpdateFrameThd != null)
                        {
                            if (DStrip0_UpdateFrameThd.IsAlive == true)
                            {
                                DStrip0_UpdateFrameThd.Abort();
                                DStrip0_UpdateFrameThd = null;
                            }
                        }
                        DStrip0_ShowFrameThd = new Thread(show_frame_thread0);
                        DStrip0_ShowFrameThd.IsBackground = true;
                        DStrip0_UpdateFrameThd = new Thread(udpate_frame_thread0);
                        DStrip0_UpdateFrameThd.IsBackground = true;
                        Mode_Param param0 = new Mode_Param(_strip, _mode, _Speed);
                        DStrip0_ShowFrameThd.Start(param0);
                        DStrip0_UpdateFrameThd.Start(param0);
                        break;
                    case LEDStrip.Strip_1:
                        // Running strip 1 threads are stopped here before being replaced.
                        if (DStrip1_ShowFrameThd != null)
                        {
                            if (DStrip1_ShowFrameThd.IsAlive == true)
                            {
                                DStrip1_ShowFrameThd.Abort();
                                DStrip1_ShowFrameThd = null;
                            }
                        }
                        if (DStrip1_UpdateFrameThd != null)
                        {
                            if (DStrip1_UpdateFrameThd.IsAlive == true)
                            {
                                DStrip1_UpdateFrameThd.Abort();
                                DStrip1_UpdateFrameThd = null;
                            }
                        }
                        DStrip1_ShowFrameThd = new Thread(show_frame_thread1);
                        DStrip1_ShowFrameThd.IsBackground = true;
                        DStrip1_UpdateFrameThd = new Thread(udpate_frame_thread1);
                        DStrip1_UpdateFrameThd.IsBackground = true;
                        Mode_Param param1 = new Mode_Param(_strip, _mode, _Speed);
                        DStrip1_ShowFrameThd.Start(param1);
                        DStrip1_UpdateFrameThd.Start(param1);
                        break;
                    default:
                        break;
                }
                
                return ret;
            }
            else
            {
                return ERROR_INVALID_OPERATION;
            }
        }

        /// <summary>
        /// Sends the 12 calibration bytes with command 51. With iFunc 0, the group for calibr_divis
        /// is first reset to 0, 1, 2, 0; any other iFunc sends the working values as edited. In
        /// both cases the working values become the new defaults, and UpdateCorrectionValue
        /// refreshes the strip calibration objects.
        /// </summary>
        public uint SetStripPinDefine(int iFunc)
        {
            byte[] lBuf = new byte[64];

            byte[] arary_default = new byte[] { 0x00, 0x01, 0x02, 0x00 };

            lBuf[0] = m_reportId;
            lBuf[1] = 51;
            if (iFunc == 0)
            {
                int index;

                //array cal_strip specify color for each strip
                switch (calibr_divis)
                {
                    case 4:         //for fan
                        index = 8;
                        break;
                    case 5:         //Dstrip0
                        index = 0;
                        break;
                    case 6:         //Dstrip1
                        index = 4;
                        break;
                    default:
                        // With iFunc 0, calibr_divis must be 4, 5 or 6; any other value returns
                        // before anything is sent.
                        return ERROR_INVALID_OPERATION;
                }
                Array.Copy(arary_default, 0, cal_strip, index, arary_default.Length);
                Array.Copy(arary_default, 0, cal_strip_default, index, arary_default.Length);
            }
            // Commits the working copy as the baseline that GetCalibrationValue copies from next
            // time.
            Array.Copy(cal_strip, cal_strip_default, cal_strip.Length);
            Array.Copy(cal_strip, 0, lBuf, 2, cal_strip.Length);

            int  iResult = global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, lBuf, (byte)uFeatureLength);
            // Runs whatever the write returned, so the local correction values follow cal_strip
            // even when the device rejected it.
            UpdateCorrectionValue();
            if (iResult != 1)
            {
                return ERROR_INVALID_OPERATION;
            }
            return ERROR_SUCCESS;
        }

        /// <summary>
        /// Stores the division unchecked; each method that uses it checks its own range.
        /// </summary>
        public void SetCalibrationDivis(int _divis) { calibr_divis = _divis; }
        /// <summary>
        /// Copies the B, G and R bytes of the selected strip's group into its RGBCalibration; for
        /// example, division 6 reads cal_strip[4..6]. Division 4 and any other value change
        /// nothing.
        /// </summary>
        public void UpdateCorrectionValue()
        {
            int index = -1;
            switch (calibr_divis)
            {
                case 5:             //Dstrip0
                    index = 0;
                    Cal_For_DStrip0.B = cal_strip[index];
                    Cal_For_DStrip0.G = cal_strip[index + 1];
                    Cal_For_DStrip0.R = cal_strip[index + 2];
                    break;
                case 6:             //Dstrip1
                    index = 4;
                    Cal_For_DStrip1.B = cal_strip[index];
                    Cal_For_DStrip1.G = cal_strip[index + 1];
                    Cal_For_DStrip1.R = cal_strip[index + 2];
                    break;

                default:
                    break;
            }
            

        }


        /// <summary>
        /// Edits only cal_strip, copying one committed byte to another position in the same group.
        /// iStep picks the source and color_see the target (1 R, 2 G, 3 B). A target equal to the
        /// source, or outside 1..3, changes nothing. Nothing reaches the device until
        /// SetStripPinDefine.
        /// </summary>
        public uint GetCalibrationValue(int iStep, int color_see)
        {
            uint ret = ERROR_SUCCESS;
            int idx_r = 0, idx_g = 0, idx_b = 0;
            if(calibr_divis <4 || calibr_divis >6)
            {
                return ERROR_INVALID_OPERATION;
            }

            //array cal_strip specify color for each strip
            switch (calibr_divis)
            {
                case 4:         //for fan
                    int tmp_val0 = 8;
                    idx_b = tmp_val0;
                    idx_g = tmp_val0 + 1;
                    idx_r = tmp_val0 + 2;
                    break;
                case 5:         //Dstrip0
                    int tmp_val1 = 0;
                    idx_b = tmp_val1;
                    idx_g = tmp_val1 + 1;
                    idx_r = tmp_val1 + 2;
                    break;
                case 6:         //Dstrip1
                    int tmp_val2 = 4;
                    idx_b = tmp_val2;
                    idx_g = tmp_val2 + 1;
                    idx_r = tmp_val2 + 2;
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }

            // Example: with division 5, iStep 1 and color_see 2, cal_strip[1] becomes
            // cal_strip_default[2].
            switch (iStep)
            {
                case 1:
                    if (color_see == 2)
                        cal_strip[idx_g] = cal_strip_default[idx_r];
                    else if (color_see == 3)
                        cal_strip[idx_b] = cal_strip_default[idx_r];
                    break;
                case 2:
                    if (color_see == 1)
                        cal_strip[idx_r] = cal_strip_default[idx_g];
                    else if (color_see == 3)
                        cal_strip[idx_b] = cal_strip_default[idx_g];
                    break;
                case 3:
                    if (color_see == 1)
                        cal_strip[idx_r] = cal_strip_default[idx_b];
                    else if (color_see == 2)
                        cal_strip[idx_g] = cal_strip_default[idx_b];
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }
            return ret;
        }
        /// <summary>
        /// Sends command 94 with an empty payload; the result must be exactly 1.
        /// </summary>
        public uint SaveSetting()
        {
            byte[] buf = new byte[64];
            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }
            buf[0] = m_reportId;
            buf[1] = 94;
            
            if (global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, buf, (byte)uFeatureLength) != 1)
            {
                return ERROR_INVALID_OPERATION;
            }

            return ERROR_SUCCESS;
        }

        /// <summary>
        /// Prepares DStrip1_WavObj and starts the thread that drives groups 0..3 from it. Speed_Lv
        /// picks a divisor: levels 2-3 use 30/3 = 10, levels 4-5 use 30/5 = 6 and all others 30/1 =
        /// 30. The delay is WaveTiming[Speed_Lv] divided by it; level 4 with the default table
        /// gives 130 / 6 = 21 ms. Speed_Lv must be 0..9.
        /// </summary>
        public void Start_SWaveMode1(int Direction, int Speed_Lv, int Brightness_Lv)
        {
            int spd = 0;
            DStrip1_WavObj.Init_Data(Brightness_Lv, Speed_Lv, Direction, Cal_For_DStrip0);
            switch (Speed_Lv)
            {
                case 2:
                case 3:
                    spd = 3;
                    break;
                case 4:
                case 5:
                    spd = 5;
                    break;
                default:
                    spd = 1;
                    break;
            }
            int div_spd = 30 / spd;
            spd = WaveTiming[Speed_Lv] / div_spd;
            SWaveMode1Thd = new Thread(swave_mode1_thread);
            SWaveMode1Thd.IsBackground = true;
            SWaveMode1Thd.Start(spd);
        }

        /// <summary>
        /// Sends an all-zero payload to each group from 'from' through 7 (commands 32 + i), then
        /// applies all zones. With from 0 every group is cleared; swave_mode1_thread passes 4 to
        /// clear groups 4..7 only.
        /// </summary>
        public void ClearIT8297Parameter(int from)
        {
            byte[] lBuf = new byte[64];

            int i = from;
            Array.Clear(lBuf, 0, lBuf.Length);
            lBuf[0] = m_reportId;
            for (; i < 8; i++)
            {
                lBuf[1] = (byte)(GROUP_LED_COUT + i);

                global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, lBuf, (byte)uFeatureLength);
            }

            Apply(-1);
        }

        /// <summary>
        /// Stops only the strip-wave thread, leaving the beat and frame threads running.
        /// </summary>
        public void StopEffectThread()
        {
            if (SWaveMode1Thd != null)
            {
                if (SWaveMode1Thd.IsAlive == true)
                {
                    SWaveMode1Thd.Abort();
                    SWaveMode1Thd = null;
                }
            }
        }

        #endregion

        #region Internal Function
        /// <summary>
        /// Reads one value under a fixed HKLM key opened for writing; a missing value gives 0.
        /// Reading IsFirstRun as 1 resets it to 0, so only the first read sees 1. A missing key, an
        /// access failure or a non-int IsFirstRun sets obj to 0 and returns
        /// ERROR_INVALID_OPERATION.
        /// </summary>
        uint GetRegVal(string ValName, ref object obj)
        {
            RegistryKey regKeyLocalMachine = Registry.LocalMachine;
            uint iRet = ERROR_SUCCESS;

            string subKeyPath = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";
            try
            {
                regKeyLocalMachine = regKeyLocalMachine.OpenSubKey(subKeyPath, true);
                if (regKeyLocalMachine != null)
                {
                    obj = regKeyLocalMachine.GetValue(ValName, 0);
                    if (ValName == "IsFirstRun" && (int)obj == 1)
                    {
                        regKeyLocalMachine.SetValue("IsFirstRun", 0);
                    }
                }
                else
                {
                    obj = 0;
                    iRet = UsbDongleLed.ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception ex)
            {
                obj = 0;
                iRet = UsbDongleLed.ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex339]: GetRegVal(), " + ex.Message, true);
            }
            finally
            {
                if (regKeyLocalMachine != null)
                {
                    regKeyLocalMachine.Close();
                }
            }
            return iRet;
        }
        /// <summary>
        /// Reads the 64-byte info block with command 96 into info_array. Any positive result is
        /// parsed and the firmware version extracted. The raw result is returned, and the
        /// constructor accepts only 1.
        /// </summary>
        private int GetMcuInfo()
        {
            if (devHandle == -1)
            {
                return 0;
            }
            System.Array.Clear(info_array, 0, info_array.Length);
            info_array[0] = m_reportId;
            info_array[1] = 96;
            int iResult = global::LedUsbDongle.LORDEVIA.InvkGHidApi.ReadDataFromDevice(m_vid, m_pid, (byte)devHandle, info_array, 64);

            if (iResult > 0)
            {
                ByteArray_To_IT8297_Info(info_array);
                GetFwVersion();
            }
            return iResult;
        }

        /// <summary>
        /// Maps a length code to an LED count: 0 gives 32, 1 gives 64, 2 gives 256, 3 gives 512, 4
        /// gives 1024 and any other code gives 0.
        /// </summary>
        private uint GetLedCount(uint iVal)
        {
            switch (iVal)
            {
                case 0:
                    return GROUP_LED_COUT;
                case 1:
                    return 64;
                case 2:
                    return 256;
                case 3:
                    return 512;
                case 4:
                    return 1024;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Strip 0 uses the low nibble and strip 1 the high nibble; for example, 0x21 gives 64 LEDs
        /// for strip 0 and 256 for strip 1.
        /// </summary>
        private uint GetStripLedCount(uint uVal, int iStrip)
        {
            uint uRet = 0;

            switch (iStrip)
            {
                case 0:
                    uRet = GetLedCount(uVal & 0x0f);
                    break;
                case 1:
                    uRet = GetLedCount((uVal >> 4) & 0x0f);
                    break;

                default:
                    return 0;
            }
            return uRet;
        }

        /// <summary>
        /// Pins the array so PtrToStructure can read it in place, then takes the product string,
        /// strip lengths and calibration from it. Any exception is logged, and fields set before it
        /// keep their values. The pin is released in every case.
        /// </summary>
        private void ByteArray_To_IT8297_Info(byte[] ary)
        {
            GCHandle gch = GCHandle.Alloc(ary, GCHandleType.Pinned);
            try
            {
                it8297_info = (IT8297_Info)Marshal.PtrToStructure(gch.AddrOfPinnedObject(), typeof(IT8297_Info));

                //get product string
                ProductString = System.Text.Encoding.ASCII.GetString(it8297_info.ProductString).TrimEnd('\0');

                // SetDLedOutputCount(0, 0) below replaces this nibble-based count with 32.
                STRIP0_MAX_LED_COUNT = GetStripLedCount(it8297_info.Strip_Ctrl_Length0, 0);
                MbId2 = (MBIdentify)InvkSMBCtrl.GetMBId();
                m_LedId = InvkSMBCtrl.GetLEDId();
                // Strip 1 gets 6 LEDs only for the one board and LED id compared here. Otherwise
                // it gets 0, which makes Init_DLED_Effect reject Strip_1.
                if (MbId2 == MBIdentify.I_Z390 && m_LedId == 0x19F6F1F)
                {
                    STRIP1_MAX_LED_COUNT = 6;
                }
                else
                {
                    STRIP1_MAX_LED_COUNT = 0;
                }
                // Resets strip 0's length code on the device to 0 (32 LEDs) and keeps the reported
                // strip 1 nibble.
                SetDLedOutputCount(0, 0);

                // Fills cal_strip_default from the two reported calibration words, plus a fixed
                // word for offset 8 whose bytes come out as 0, 1, 2, 0.
                FillCalValue(it8297_info.CalStrip0, 0);
                FillCalValue(it8297_info.CalStrip1, 4);
                FillCalValue(0x20100, 8);

                // The working copy starts equal to the committed values.
                Array.Copy(cal_strip_default, cal_strip, cal_strip.Length);

                // Both strips' correction objects take R, G and B from bits 16-23, 8-15 and 0-7 of
                // CalStrip0; for example, 0x00020100 gives R 2, G 1, B 0.
                Cal_For_DStrip0.R =
                Cal_For_DStrip1.R = (byte)((it8297_info.CalStrip0 >> 16) & 0xff);
                Cal_For_DStrip0.G =
                Cal_For_DStrip1.G = (byte)((it8297_info.CalStrip0 >> 8) & 0xff);
                Cal_For_DStrip0.B =
                Cal_For_DStrip1.B = (byte)(it8297_info.CalStrip0 & 0xff);
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex257]: Conver to IT8297_Info fail, " + ex.Message, true);
            }
            finally
            {
                gch.Free();
            }

        }
        /// <summary>
        /// Splits uVal into four bytes at start_idx, least significant byte first; for example,
        /// 0x20100 at offset 8 gives cal_strip_default[8..11] = 0, 1, 2, 0.
        /// </summary>
        private void FillCalValue(uint uVal, int start_idx)
        {
            for (int i = 0; i < 4; i++)
            {
                int shift = i * 8;
                byte _tmp = (byte)((uVal >> shift));
                cal_strip_default[start_idx + i] = _tmp;
            }
        }

        /// <summary>
        /// Reverses the byte order of FW_Ver. On a little-endian host, 0x01020304 becomes
        /// 0x04030201.
        /// </summary>
        private bool GetFwVersion()
        {
            bool bRet = true;
            if (uConnected == UsbDongleLed.ERROR_INVALID_OPERATION)
            {
                return false;
            }
            try
            {
                byte[] ary = BitConverter.GetBytes(it8297_info.FW_Ver);
                Array.Reverse(ary);
                uFwVer = BitConverter.ToUInt32(ary, 0);
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex624]: GetFwVersion() fail, " + ex.Message, true);
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Marshals setting_data into bytes and sends them after the report id and command 32 +
        /// iDivis. -1 maps to group 0 and values above 7 are refused. The struct must fit in the 62
        /// bytes after the header; otherwise the copy throws and the catch returns
        /// ERROR_INVALID_OPERATION.
        /// </summary>
        private uint write_to_mcu(int iDivis = -1)
        {
            uint iRet = ERROR_SUCCESS;

            if (uConnected == UsbDongleLed.ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }
            try
            {
                int iSize = Marshal.SizeOf(typeof(DataFormat8297));
                byte[] arr = new byte[iSize];
                IntPtr itr = Marshal.AllocHGlobal(iSize);
                Marshal.StructureToPtr(setting_data, itr, true);
                Marshal.Copy(itr, arr, 0, iSize);
                Marshal.FreeHGlobal(itr);

                System.Array.Clear(setting_buf, 0, setting_buf.Length);
                setting_buf[0] = m_reportId;
                if (iDivis > 7)
                {
                    return ERROR_INVALID_OPERATION;
                }
                else
                {
                    if (iDivis == -1)
                    {
                        iDivis = 0;
                    }
                }
                // For example, division 5 is sent as command 37.
                setting_buf[1] = (byte)(GROUP_LED_COUT + iDivis);
                Array.Copy(arr, 0, setting_buf, 2, arr.Length);
                if (global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength) != 1)
                {
                    iRet = ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex258]: write_to_mcu(), " + ex.Message, true);
                iRet = ERROR_INVALID_OPERATION;
            }

            return iRet;
        }

        /// <summary>
        /// Maps any level outside 0..9 to 6, so LedBrightness indexing never goes out of range.
        /// </summary>
        private int IsValid_Brightness(int bri)
        {
            if (bri < 0 || bri > 9)
            {
                return 6;
            }
            return bri;
        }

        /// <summary>
        /// A valid level is returned unchanged; anything else falls back to the current sp_level
        /// without changing it.
        /// </summary>
        private int Valid_Speed(int _sp)
        {
            if (_sp >= 0 && _sp < 10)
            {
                return _sp;
            }
            return sp_level;
        }


        /// <summary>
        /// Prepares one strip for a digital effect and sizes its buffers at 3 bytes per LED. Wave
        /// modes fill the display buffer from a wave object: SWave on strip 0, DWave1 on strip 1.
        /// Scenario modes build every frame of an embedded scenario into lstDLedScene0/1. Also
        /// computes the 57-byte packet split used by DStripN_Out_LED.
        /// </summary>
        uint Init_DLED_Effect(LEDStrip _strip, LedUsbDongleMode_8297 _LMode, int _Brightness, myColorObj fgColor, myColorObj bgColor)
        {
            uint ret = ERROR_SUCCESS;
            int out_cout = 0;
            bool bGroupFilled = false;
            string select_str = "";
            XmlReaderSettings mReaderSetting = new XmlReaderSettings();
            XmlDocument xmlDoc = new XmlDocument();
            List<string> lstStrScene = new List<string>();
            List<global::LedUsbDongle.myColorObj> listColorBuffer = new List<global::LedUsbDongle.myColorObj>();

            switch (_strip)
            {
                case LEDStrip.Strip_0:
                    // Frames of the previous effect are dropped before the new ones are built.
                    if (lstDLedScene0.Count > 0)
                    {
                        lstDLedScene0.Clear();
                    }
                    out_cout = (int)STRIP0_MAX_LED_COUNT;
                    STRIP0_MAX_DATA_BYTES = out_cout * 3;
                    strip0_display_buff = new byte[STRIP0_MAX_DATA_BYTES];
                    strip0_wave_buff = new byte[STRIP0_MAX_DATA_BYTES];
                    break;

                case LEDStrip.Strip_1:
                    // Returns an error for strip 1 without LEDs, before its buffers are touched.
                    if (STRIP1_MAX_LED_COUNT < 1)
                    {
                        return ERROR_INVALID_OPERATION;
                    }
                    lstDLedScene1.Clear();
                    out_cout = (int)STRIP1_MAX_LED_COUNT;
                    STRIP1_MAX_DATA_BYTES = out_cout * 3;
                    strip1_display_buff = new byte[STRIP1_MAX_DATA_BYTES];
                    strip1_wave_buff = new byte[STRIP1_MAX_DATA_BYTES];
                    break;

                default:
                    return ERROR_INVALID_OPERATION;
            }
            // Reset on every call; only the two _Mono modes set it.
            bColorToMonoc = false;
            switch (_LMode)
            {
                case LedUsbDongleMode_8297.SWave:
                    if (_strip == LEDStrip.Strip_0)
                    {
                        // Wave modes need no scenario; the first wave frame goes straight into the
                        // display buffer.
                        DStrip0_WavObj.Init_Data(_Brightness, strip0_speed_lv, 1, Cal_For_DStrip0);
                        CopyWaveData(0);
                    }
                    else
                    {
                        return ERROR_INVALID_OPERATION;
                    }
                    break;
                case LedUsbDongleMode_8297.DWave1:
                    if (_strip == LEDStrip.Strip_1)
                    {
                        DStrip1_WavObj.Init_Data(_Brightness, strip1_speed_lv, 1, Cal_For_DStrip1);
                        CopyWaveData(1);
                    }
                    else
                    {
                        return ERROR_INVALID_OPERATION;
                    }
                    break;

                case LedUsbDongleMode_8297.StarSlide:
                    select_str = "scenario/mode_B_star_slide";
                    break;
                case LedUsbDongleMode_8297.SMeteor:
                    select_str = "scenario/mode_D_meteor";
                    break;
                case LedUsbDongleMode_8297.Shaking:
                    select_str = "scenario/mode_E_shaking";
                    break;
                case LedUsbDongleMode_8297.Recover:
                    select_str = "scenario/mode_F_recover";
                    break;
                case LedUsbDongleMode_8297.DoubleMeteor:
                    select_str = "scenario/mode_G_double_meteor";
                    break;
                case LedUsbDongleMode_8297.ColorStack:
                    select_str = "scenario/mode_H_color_stack";
                    break;
                case LedUsbDongleMode_8297.ColorStack_Mono:
                    select_str = "scenario/mode_H_color_stack";
                    bColorToMonoc = true;
                    break;
                case LedUsbDongleMode_8297.ColorRain:
                    select_str = "scenario/mode_J_color_rain";
                    break;
                case LedUsbDongleMode_8297.ColorRain_Mono:
                    select_str = "scenario/mode_J_color_rain";
                    bColorToMonoc = true;
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }

            switch (_LMode)
            {
                case LedUsbDongleMode_8297.SWave:
                case LedUsbDongleMode_8297.DWave1:
                    break;
                default:
                    // Scenario.xml is an embedded resource. select_str picks one scenario node:
                    // its group_led_count gives the LEDs per group, and each child holds one frame
                    // in its content attribute.
                    try
                    {
                        StreamReader readStr = new StreamReader(_assembly.GetManifestResourceStream("LedUsbDongle.XmlResource.Scenario.xml"));
                        mReaderSetting.IgnoreComments = true;
                        using (XmlReader xmlReader = XmlReader.Create(readStr, mReaderSetting))
                        {
                            xmlDoc.Load(xmlReader);
                            XmlNode xNode = xmlDoc.SelectSingleNode(select_str);
                            string led_count = ((XmlElement)xNode).GetAttribute("group_led_count");
                            group_led_count = int.Parse(led_count);
                            foreach (var item in xNode.ChildNodes)
                            {
                                string content = ((XmlElement)item).GetAttribute("content");
                                lstStrScene.Add(content);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure lstStrScene holds no frames or only some. Building continues
                        // with the previous group_led_count, and the error is returned at the end.
                        ret = UsbDongleLed.ERROR_INVALID_OPERATION;
                        LogFile.wrLog("[ex542]: Get_LED_Scenario(), " + ex.Message, true);
                    }

                    if (group_led_count < 1)
                    {
                        return ERROR_INVALID_OPERATION;
                    }
                    // For example, 32 LEDs with group_led_count 7 give out_times 4 and
                    // led_remainder 4, so each frame is four whole groups plus the first four LEDs
                    // of a fifth.
                    out_times = out_cout / group_led_count;
                    led_remainder = out_cout % group_led_count;

                    break;
            }

            // Packet split for the show thread: 32 LEDs make 96 bytes, giving one full 57-byte
            // packet and 39 bytes in the last one.
            if (_strip == LEDStrip.Strip_0)
            {
                times1 = STRIP0_MAX_DATA_BYTES / 57;
                iLed1 = STRIP0_MAX_DATA_BYTES % 57;
            }
            else
            {
                times2 = STRIP1_MAX_DATA_BYTES / 57;
                iLed2 = STRIP1_MAX_DATA_BYTES % 57;
            }

            foreach (var item in lstStrScene)
            {
                int j = 0;
                int _tmp = 0;
                int ipos = 0;

                listColorBuffer.Clear();

                if (bGroupFilled == true)
                {
                    int ividx = 0;
                    for (j = 0; j < 7; j++, ividx += 2)
                    {
                        string strLedType = item.Substring(ividx, 2);
                        switch (strLedType[0])
                        {
                            case '0':
                                listColorBuffer.Add(lstRainbow[0]);
                                break;
                            case '1':
                                listColorBuffer.Add(lstRainbow[1]);
                                break;
                            case '2':
                                listColorBuffer.Add(lstRainbow[2]);
                                break;
                            case '3':
                                listColorBuffer.Add(lstRainbow[3]);
                                break;
                            case '4':
                                listColorBuffer.Add(lstRainbow[4]);
                                break;
                            case '5':
                                listColorBuffer.Add(lstRainbow[5]);
                                break;
                            case '6':
                                listColorBuffer.Add(lstRainbow[6]);
                                break;
                            default:
                                break;
                        }
                    }

                    byte[] listLedBuf = new byte[listColorBuffer.Count * 3];
                    ipos = 0;
                    for (int iPos = 0; iPos < listColorBuffer.Count; iPos++)
                    {
                        Array.Copy(listColorBuffer[iPos].GetArray(), 0, listLedBuf, iPos * 3, 3);
                    }

                    byte[] listColorBuffer0 = new byte[STRIP0_MAX_DATA_BYTES];
                    ipos = 0;
                    for (int j0 = 0; j0 < out_times2; j0++)
                    {
                        Array.Copy(listLedBuf, 0, listColorBuffer0, _tmp, listLedBuf.Length);
                        _tmp += listLedBuf.Length;
                    }
                    if (remainder != 0)
                    {
                        Array.Copy(listLedBuf, 0, listColorBuffer0, _tmp, remainder * 3);
                    }
                    lstDLedScene0.Add(listColorBuffer0);
                }
                else
                {
                    int ividx = 0;

                    // Content is read as two-character tokens, one per LED, so it must hold at
                    // least 2 × group_led_count characters. The first character picks the color (f
                    // foreground, g background, 0-6 a rainbow entry). If the second is a digit, it
                    // is the brightness index of a new myColorObj; otherwise the base color object
                    // is reused. An unknown first character adds no LED, which shortens the group.
                    for (j = 0; j < group_led_count; j++, ividx += 2)
                    {
                        string strLedType = item.Substring(ividx, 2);
                        char jobroutine = strLedType[0];
                        char color_specified = strLedType[1];
                        int br_idx = 0;
                        switch (jobroutine)
                        {
                            // Foreground: with a digit, a new object is built from fgColor's
                            // channels at that brightness index; for example, f3 uses index 3.
                            case 'f':           //Fore Ground, f0 ~ f9
                                if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                {
                                    br_idx = (int)Char.GetNumericValue(color_specified);
                                    global::LedUsbDongle.myColorObj tmpObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, br_idx, Cal_For_DStrip0);
                                    listColorBuffer.Add(tmpObj);
                                }
                                else
                                {
                                    listColorBuffer.Add(fgColor);
                                }
                                break;
                            // Background tokens follow the same rule with bgColor.
                            case 'g':           //Background, g0 ~ g9
                                if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                {
                                    br_idx = (int)Char.GetNumericValue(color_specified);
                                    global::LedUsbDongle.myColorObj tmpObj = new myColorObj(bgColor.R, bgColor.G, bgColor.B, br_idx, Cal_For_DStrip0);
                                    listColorBuffer.Add(tmpObj);
                                }
                                else
                                {
                                    listColorBuffer.Add(bgColor);
                                }
                                break;
                            // In the _Mono modes every rainbow digit takes the foreground color
                            // instead, keeping the token's brightness; otherwise it uses
                            // lstRainbow[0].
                            case '0': //Rainbow Red, 00 ~ 09
                                if (bColorToMonoc == true)
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(fgColor);
                                    }
                                }
                                else
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(lstRainbow[0].R, lstRainbow[0].G,
                                            lstRainbow[0].B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(lstRainbow[0]);
                                    }
                                }

                                break;
                            // Rainbow digits 1 to 6 follow the same pattern, each with its own
                            // lstRainbow index.
                            case '1': //Rainbow Orange, 10 ~ 19
                                if (bColorToMonoc == true)
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(fgColor);
                                    }
                                }
                                else
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(lstRainbow[1].R, lstRainbow[1].G,
                                            lstRainbow[1].B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(lstRainbow[1]);
                                    }
                                }
                                break;
                            case '2': //Rainbow Yellow, 20 ~ 29
                                if (bColorToMonoc == true)
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(fgColor);
                                    }
                                }
                                else
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(lstRainbow[2].R, lstRainbow[2].G,
                                            lstRainbow[2].B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(lstRainbow[2]);
                                    }
                                }
                                break;
                            case '3': //Rainbow Green, 30 ~ 39
                                if (bColorToMonoc == true)
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(fgColor);
                                    }
                                }
                                else
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(lstRainbow[3].R, lstRainbow[3].G,
                                            lstRainbow[3].B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(lstRainbow[3]);
                                    }
                                }
                                break;
                            case '4': //Rainbow Blue, 40 ~ 49
                                if (bColorToMonoc == true)
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(fgColor);
                                    }
                                }
                                else
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(lstRainbow[4].R, lstRainbow[4].G,
                                            lstRainbow[4].B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(lstRainbow[4]);
                                    }
                                }
                                break;
                            case '5': //Rainbow Indigo, 50 ~ 59
                                if (bColorToMonoc == true)
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(fgColor);
                                    }
                                }
                                else
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(lstRainbow[5].R, lstRainbow[5].G,
                                            lstRainbow[5].B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(lstRainbow[5]);
                                    }
                                }
                                break;
                            case '6': //Rainbow Purple, 60 ~ 69
                                if (bColorToMonoc == true)
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(fgColor);
                                    }
                                }
                                else
                                {
                                    if (color_specified != '-' && (color_specified >= '0' && color_specified <= '9'))
                                    {
                                        br_idx = (int)Char.GetNumericValue(color_specified);
                                        global::LedUsbDongle.myColorObj tmpObj = new myColorObj(lstRainbow[6].R, lstRainbow[6].G,
                                            lstRainbow[6].B, br_idx, Cal_For_DStrip0);
                                        listColorBuffer.Add(tmpObj);
                                    }
                                    else
                                    {
                                        listColorBuffer.Add(lstRainbow[6]);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    // Three bytes per LED that the token loop produced.
                    byte[] listLedBuf = new byte[listColorBuffer.Count * 3];
                    // With iDirection 0 tokens keep their order; any other value writes the group
                    // last LED first.
                    if (iDirection == 0)
                    {
                        for (int iPos = 0; iPos < listColorBuffer.Count; iPos++)
                        {
                            Array.Copy(listColorBuffer[iPos].GetArray(), 0, listLedBuf, iPos * 3, 3);
                        }
                    }
                    else
                    {
                        ipos = 0;
                        for (int iPos = listColorBuffer.Count - 1; iPos > -1; iPos--)
                        {
                            Array.Copy(listColorBuffer[iPos].GetArray(), 0, listLedBuf, ipos * 3, 3);
                            ipos++;
                        }
                    }

                    // The group bytes are tiled across the strip, then the first led_remainder
                    // LEDs fill the tail. Every frame is exactly out_cout * 3 bytes.
                    byte[] listColorBuffer0 = new byte[out_cout * 3];
                    ipos = 0;
                    for (int j0 = 0; j0 < out_times; j0++)
                    {
                        Array.Copy(listLedBuf, 0, listColorBuffer0, ipos, listLedBuf.Length);
                        ipos += listLedBuf.Length;
                    }
                    if (led_remainder != 0)
                    {
                        Array.Copy(listLedBuf, 0, listColorBuffer0, ipos, led_remainder * 3);
                    }
                    (_strip == LEDStrip.Strip_0 ? lstDLedScene0 : lstDLedScene1).Add(listColorBuffer0);
                }
            }

            return ret;
        }


        /// <summary>
        /// Sets one strip's LED count from a length code (1 gives 64, 2 gives 256, 3 gives 512, 4
        /// gives 1024, anything else 32). It sends command 52 with the code in that strip's nibble
        /// of the reported Strip_Ctrl_Length0. The other nibble always comes from the device info,
        /// since it8297_info is not updated here.
        /// </summary>
        private bool SetDLedOutputCount(int sel_strip, int iVal)
        {
            byte[] lbuf = new byte[64];
            byte tmp = (byte)it8297_info.Strip_Ctrl_Length0;
            uint tmp_led = 0;

            switch (iVal)
            {
                case 1:
                    tmp_led = 64;
                    break;
                case 2:
                    tmp_led = 256;
                    break;
                case 3:
                    tmp_led = 512;
                    break;
                case 4:
                    tmp_led = 1024;
                    break;
                default:
                    tmp_led = 32;
                    break;
            }
            if (sel_strip == 0)
            {
                STRIP0_MAX_LED_COUNT = tmp_led;
                // Strip 0 keeps the reported high nibble and puts the code in the low nibble.
                tmp &= 0xF0;
                tmp |= (byte)iVal;
            }
            else
            {
                // Example: strip 1 with code 2 and a reported 0x01 sends 0x21 and sets 256 LEDs.
                STRIP1_MAX_LED_COUNT = tmp_led;
                tmp &= 0x0F;
                tmp |= (byte)(iVal << 4);
            }

            // Written as a literal; it equals the default m_reportId.
            lbuf[0] = 0xCC;
            lbuf[1] = 52;
            lbuf[2] = tmp;
            if (global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, lbuf, (byte)uFeatureLength) != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the seven rainbow entries at the given brightness. Their order has to match the
        /// digits '0' to '6' of the scenario tokens.
        /// </summary>
        private void InitRainbowColorData(int _brightness)
        {
            if (lstRainbow.Count > 0)
            {
                lstRainbow.Clear();
            }
            //Red
            myColorObj tmpCol = new myColorObj(0xff, 0, 0, _brightness, Cal_For_DStrip0);
            lstRainbow.Add(tmpCol);

            //orange
            tmpCol = new myColorObj(0xff, 0x7f, 0, _brightness, Cal_For_DStrip0);
            lstRainbow.Add(tmpCol);

            //Yellow
            tmpCol = new myColorObj(0xff, 0xff, 0, _brightness, Cal_For_DStrip0);
            lstRainbow.Add(tmpCol);

            //Green
            tmpCol = new myColorObj(0, 0xff, 0, _brightness, Cal_For_DStrip0);
            lstRainbow.Add(tmpCol);

            //Blue
            tmpCol = new myColorObj(0, 0, 0xff, _brightness, Cal_For_DStrip0);
            lstRainbow.Add(tmpCol);

            //Indigo
            tmpCol = new myColorObj(0x4B, 0, 0x82, _brightness, Cal_For_DStrip0);
            lstRainbow.Add(tmpCol);

            //purple
            tmpCol = new myColorObj(0x94, 0, 0xD3, _brightness, Cal_For_DStrip0);
            lstRainbow.Add(tmpCol);
        }

        /// <summary>
        /// The thread toggles the beat output, blinking iCount times and then resting until the
        /// period ends. For the first Flash level this is 100 ms on, 100 ms off, then 2400 - 200 =
        /// 2200 ms of rest. The loop never ends, so the thread runs until SetLedEffect stops it or
        /// its process exits.
        /// </summary>
        void FlashThread(object obj)
        {
            int iCount = 1;
            int iOn = 0;
            int iOff = 0;
            int iRest = 0;
            // Any mode other than the two beat modes ends the thread at once.
            LedUsbDongleMode_8297 _tmpMode = (LedUsbDongleMode_8297)obj;
            if (_tmpMode != LedUsbDongleMode_8297.FlashUseBeatMode && _tmpMode != LedUsbDongleMode_8297.DFlashUseBeatMode)
            {
                return;
            }
            // The double variant blinks twice per cycle. With the default first rows, the double
            // variant gives 2 × 200 ms of blinks plus 2200 ms of rest, 2600 ms in all. The single
            // variant gives 200 ms plus 2400 ms of rest, also 2600 ms.
            if (_tmpMode == LedUsbDongleMode_8297.DFlashUseBeatMode)
            {
                iCount = 2;
                iOn = FlashTiming[sp_level, 0];
                iOff = FlashTiming[sp_level, 1];
                iRest = FlashTiming[sp_level, 2] - (FlashTiming[sp_level, 0] + FlashTiming[sp_level, 1]);
            }
            else
            {
                iOn = DFlashTiming[sp_level, 0];
                iOff = DFlashTiming[sp_level, 1];
                iRest = DFlashTiming[sp_level, 2] - (DFlashTiming[sp_level, 0] + DFlashTiming[sp_level, 1]);
            }
            while (true)
            {
                for (int i = 0; i < iCount; i++)
                {
                    global::LedUsbDongle.LED_V4.InvkSMBCtrl.BeatGpioCtrl(1);
                    System.Threading.Thread.Sleep(iOn);
                    global::LedUsbDongle.LED_V4.InvkSMBCtrl.BeatGpioCtrl(0);
                    System.Threading.Thread.Sleep(iOff);
                }
                System.Threading.Thread.Sleep(iRest);
            }
        }


        /// <summary>
        /// Stores what Apply later passes to Start_DLED_Effect for that strip. Any other strip
        /// value stores nothing.
        /// </summary>
        private void SetDStripParam(LEDStrip _strip, LedUsbDongleMode_8297 _LMode, int iSp)
        {
            switch (_strip)
            {
                case LEDStrip.Strip_0:
                    paramStrip0 = new Mode_Param(_strip, _LMode, iSp);
                    break;
                case LEDStrip.Strip_1:
                    paramStrip1 = new Mode_Param(_strip, _LMode, iSp);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Marks the strip as digital and enables its output, stops all frame threads and builds
        /// the frames. It then records strip, mode and Speed (a delay in ms from the caller's
        /// table) for Apply to start the threads. If the frames cannot be built, the strip's flag
        /// is cleared, so Apply will not start threads for it.
        /// </summary>
        uint Set_Digital_LED_Strip(LEDStrip strip, LedUsbDongleMode_8297 mode, Color fgColor, Color bgColor, int Brightness, int Speed, int Direction)
        {
            uint ret = 0;
            myColorObj fgClrObj = new myColorObj(fgColor.R, fgColor.G, fgColor.B, Brightness, Cal_For_DStrip0);
            myColorObj bgClrObj = new myColorObj(bgColor.R, bgColor.G, bgColor.B, Brightness, Cal_For_DStrip0);
            switch (strip)
            {
                case LEDStrip.Strip_0:
                    bSetDigitalMode_0 = true;
                    Enable_DLedStripCtrl(0, true);
                    break;
                case LEDStrip.Strip_1:
                    bSetDigitalMode_1 = true;
                    Enable_DLedStripCtrl(1, true);
                    break;
                default:
                    break;
            }
            // Stops the threads of both strips; Apply restarts a strip only while its flag is
            // still set.
            StopFrameThread();
            CurrentMode_IT8297 = mode;
            iDirection = Direction;
            switch (mode)
            {
                // These modes use only foreground, background or wave colors, so the rainbow list
                // is not rebuilt.
                case LedUsbDongleMode_8297.SWave:
                case LedUsbDongleMode_8297.StarSlide:
                case LedUsbDongleMode_8297.SMeteor:
                case LedUsbDongleMode_8297.Shaking:
                case LedUsbDongleMode_8297.DoubleMeteor:
                case LedUsbDongleMode_8297.ColorStack_Mono:
                case LedUsbDongleMode_8297.ColorRain_Mono:
                case LedUsbDongleMode_8297.DWave1:
                    if (Init_DLED_Effect(strip, mode, Brightness, fgClrObj, bgClrObj) != ERROR_SUCCESS)
                    {
                        if (strip == LEDStrip.Strip_0)
                            bSetDigitalMode_0 = false;
                        else
                            bSetDigitalMode_1 = false;
                        return ERROR_INVALID_OPERATION;
                    }
                    SetDStripParam(strip, mode, Speed);
                    break;
                // These modes use rainbow tokens, so lstRainbow is rebuilt first at the requested
                // brightness.
                case LedUsbDongleMode_8297.Recover:
                case LedUsbDongleMode_8297.ColorStack:
                case LedUsbDongleMode_8297.ColorRain:
                    InitRainbowColorData(Brightness);
                    if (Init_DLED_Effect(strip, mode, Brightness, fgClrObj, bgClrObj) != ERROR_SUCCESS)
                    {
                        if (strip == LEDStrip.Strip_0)
                            bSetDigitalMode_0 = false;
                        else
                            bSetDigitalMode_1 = false;
                        return ERROR_INVALID_OPERATION;
                    }
                    SetDStripParam(strip, mode, Speed);
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }

            return ret;
        }

        /// <summary>
        /// Aborts the show and update threads of both strips. The strip flags and frame lists are
        /// left untouched.
        /// </summary>
        void StopFrameThread()
        {
            if (DStrip0_ShowFrameThd != null)
            {
                if (DStrip0_ShowFrameThd.IsAlive == true)
                {
                    DStrip0_ShowFrameThd.Abort();
                    DStrip0_ShowFrameThd = null;
                }
            }
            if (DStrip0_UpdateFrameThd != null)
            {
                if (DStrip0_UpdateFrameThd.IsAlive == true)
                {
                    DStrip0_UpdateFrameThd.Abort();
                    DStrip0_UpdateFrameThd = null;
                }
            }

            if (DStrip1_ShowFrameThd != null)
            {
                if (DStrip1_ShowFrameThd.IsAlive == true)
                {
                    DStrip1_ShowFrameThd.Abort();
                    DStrip1_ShowFrameThd = null;
                }
            }
            if (DStrip1_UpdateFrameThd != null)
            {
                if (DStrip1_UpdateFrameThd.IsAlive == true)
                {
                    DStrip1_UpdateFrameThd.Abort();
                    DStrip1_UpdateFrameThd = null;
                }
            }
        }
        /// <summary>
        /// One lock per strip, so a show thread never sends a frame the update thread is halfway
        /// through writing.
        /// </summary>
        Object display_buff_token0 = new Object();
        Object display_buff_token1 = new Object();
        /// <summary>
        /// rw 0 copies the display buffer out and any other value copies InData in; the unused
        /// array argument is only a placeholder. Both arrays must hold at least
        /// STRIP0_MAX_DATA_BYTES bytes.
        /// </summary>
        void access_display_buffer0(int rw, byte[] InData, ref byte[] OutData)
        {
            lock (display_buff_token0)
            {
                if (rw == 0)
                {
                    //read
                    Array.Copy(strip0_display_buff, OutData, STRIP0_MAX_DATA_BYTES);
                }
                else
                {
                    //write
                    Array.Copy(InData, strip0_display_buff, STRIP0_MAX_DATA_BYTES);
                }
            }
        }

        /// <summary>
        /// Same as access_display_buffer0, for strip 1 and its own lock.
        /// </summary>
        void access_display_buffer1(int rw, byte[] InData, ref byte[] OutData)
        {
            lock (display_buff_token1)
            {
                if (rw == 0)
                {
                    //read
                    Array.Copy(strip1_display_buff, OutData, STRIP1_MAX_DATA_BYTES);
                }
                else
                {
                    //write
                    Array.Copy(InData, strip1_display_buff, STRIP1_MAX_DATA_BYTES);
                }
            }
        }
        /// <summary>
        /// Splits the strip image into reports laid out as [report id, 0x58, offset low, offset
        /// high, length, data]. Each carries 57 data bytes, so header and data fill 62 of the 64
        /// bytes. A final report carries the remaining iLed1 bytes and goes out with length 0 when
        /// the image is a multiple of 57. For example, 96 bytes go as offset 0 length 57, then
        /// offset 57 length 39.
        /// </summary>
        void DStrip0_Out_LED(byte[] lBuf)
        {
            int j;
            int _pos = 0;
            byte[] _wBuf = new byte[64];
            byte start_reg = 0x58;
            for (j = 0; j < times1; j++)
            {
                System.Array.Clear(_wBuf, 0, _wBuf.Length);
                _wBuf[0] = m_reportId;
                _wBuf[1] = start_reg;
                _wBuf[2] = (byte)(_pos & 0xff);
                _wBuf[3] = (byte)((_pos >> 8) & 0xff);
                _wBuf[4] = 57;
                Array.Copy(lBuf, _pos, _wBuf, 5, 57);
                global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, _wBuf, (byte)uFeatureLength);
                _pos += 57;
            }

            System.Array.Clear(_wBuf, 0, _wBuf.Length);
            _wBuf[0] = m_reportId;
            _wBuf[1] = start_reg;
            _wBuf[2] = (byte)(_pos & 0xff);
            _wBuf[3] = (byte)((_pos >> 8) & 0xff);
            _wBuf[4] = (byte)(iLed1);
            Array.Copy(lBuf, _pos, _wBuf, 5, iLed1);
            global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, _wBuf, (byte)uFeatureLength);
        }

        /// <summary>
        /// Same packet layout for strip 1, using register 0x59 and times2/iLed2.
        /// </summary>
        void DStrip1_Out_LED(byte[] lBuf)
        {
            int j;
            int _pos = 0;
            byte[] _wBuf = new byte[64];
            byte start_reg = 0x59;
            for (j = 0; j < times2; j++)
            {
                System.Array.Clear(_wBuf, 0, _wBuf.Length);
                _wBuf[0] = m_reportId;
                _wBuf[1] = start_reg;
                _wBuf[2] = (byte)(_pos & 0xff);
                _wBuf[3] = (byte)((_pos >> 8) & 0xff);
                _wBuf[4] = 57;
                Array.Copy(lBuf, _pos, _wBuf, 5, 57);
                global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, _wBuf, (byte)uFeatureLength);
                _pos += 57;
            }

            System.Array.Clear(_wBuf, 0, _wBuf.Length);
            _wBuf[0] = m_reportId;
            _wBuf[1] = start_reg;
            _wBuf[2] = (byte)(_pos & 0xff);
            _wBuf[3] = (byte)((_pos >> 8) & 0xff);
            _wBuf[4] = (byte)(iLed2);
            Array.Copy(lBuf, _pos, _wBuf, 5, iLed2);
            global::LedUsbDongle.LORDEVIA.InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, _wBuf, (byte)uFeatureLength);
        }

        /// <summary>
        /// Tiles the wave data into the strip's wave buffer once per 12 LEDs, adds the first
        /// wave_remainder LEDs, then writes the result to the display buffer. For example, 32 LEDs
        /// take two whole copies plus 8 LEDs (24 bytes). Strip 0 reads GetWaveData1 and strip 1
        /// reads GetWaveData.
        /// </summary>
        void CopyWaveData(int sel_strip)
        {
            int out_wave_count;
            int wave_remainder;
            int curr_pos = 0;
            int copy_unit_len;
            byte[] zero_buf = new byte[8];
            byte[] wave_buf;

            if (sel_strip == 0)
            {
                out_wave_count = (int)STRIP0_MAX_LED_COUNT / 12;   //for wave1, one group led count is 12
                wave_remainder = (int)STRIP0_MAX_LED_COUNT % 12;
                wave_buf = DStrip0_WavObj.GetWaveData1();
                copy_unit_len = wave_buf.Length;
                int j;
                for (j = 0; j < out_wave_count; j++)
                {
                    Array.Copy(wave_buf, 0, strip0_wave_buff, curr_pos, copy_unit_len);
                    curr_pos += copy_unit_len;
                }
                Array.Copy(wave_buf, 0, strip0_wave_buff, curr_pos, wave_remainder * 3);
                access_display_buffer0(1, strip0_wave_buff, ref zero_buf);

            }
            else
            {
                out_wave_count = (int)STRIP1_MAX_LED_COUNT / 12;   //for wave1, one group led count is 12
                wave_remainder = (int)STRIP1_MAX_LED_COUNT % 12;
                wave_buf = DStrip1_WavObj.GetWaveData();
                copy_unit_len = wave_buf.Length;

                int j;
                for (j = 0; j < out_wave_count; j++)
                {
                    Array.Copy(wave_buf, 0, strip1_wave_buff, curr_pos, copy_unit_len);
                    curr_pos += copy_unit_len;
                }
                Array.Copy(wave_buf, 0, strip1_wave_buff, curr_pos, wave_remainder * 3);
                access_display_buffer1(1, strip1_wave_buff, ref zero_buf);
            }
        }

        /// <summary>
        /// Every 20 ms plus send time, takes a locked copy of the display buffer and sends it. The
        /// LED count is read once, when the thread starts.
        /// </summary>
        void show_frame_thread0(object _obj)
        {
            uint val_len = STRIP0_MAX_LED_COUNT;
            Mode_Param param = (Mode_Param)_obj;
            byte[] zero_buf = new byte[8];
            byte[] listColorBuffer = new byte[val_len * 3];

            LogFile.wrLog("[msg_111]: show_frame_thread0 is called.", false);
            while (true)
            {
                access_display_buffer0(0, zero_buf, ref listColorBuffer);
                DStrip0_Out_LED(listColorBuffer);
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Moves strip 0 to its next frame every iRealSpeed ms, while the show thread sends
        /// whatever is current.
        /// </summary>
        void udpate_frame_thread0(object _obj)
        {
            Mode_Param param = (Mode_Param)_obj;
            int iRealSpeed;
            int iSceneBuffIdx = 0;

            byte[] zero_buf = new byte[8];
            LogFile.wrLog("[msg_119]: udpate_frame_thread0 is called. ", false);

            if (param.mode == LedUsbDongleMode_8297.SWave || param.mode == LedUsbDongleMode_8297.DWave1)
            {
                // For the wave modes the delay is divided by 30 / wStep; for example, wStep 3 and
                // speed 300 give 300 / 10 = 30 ms.
                int div_ratio = 30 / (int)DStrip0_WavObj.wStep;     //need to be independent to number of led
                iRealSpeed = param.speed / div_ratio;
            }
            else
            {
                iRealSpeed = param.speed;
            }

            while (true)
            {
                // Only SWave refreshes the wave on strip 0. Every other mode steps through
                // lstDLedScene0 and wraps to 0 after the last frame; with three frames the order
                // is 0, 1, 2, 0.
                if (param.mode == LedUsbDongleMode_8297.SWave)
                {
                    CopyWaveData(0);
                }
                else
                {
                    byte[] tmpBuff = lstDLedScene0[iSceneBuffIdx];
                    access_display_buffer0(1, tmpBuff, ref zero_buf);
                    if (iSceneBuffIdx < lstDLedScene0.Count - 1)
                    {
                        iSceneBuffIdx++;
                    }
                    else
                    {
                        iSceneBuffIdx = 0;
                    }
                }
                System.Threading.Thread.Sleep(iRealSpeed);
            }
        }

        /// <summary>
        /// Same loop as show_frame_thread0, for strip 1.
        /// </summary>
        void show_frame_thread1(object _obj)
        {
            uint val_len = STRIP1_MAX_LED_COUNT;
            Mode_Param param = (Mode_Param)_obj;
            byte[] zero_buf = new byte[8];
            byte[] listColorBuffer = new byte[val_len * 3];
            while (true)
            {
                access_display_buffer1(0, zero_buf, ref listColorBuffer);
                DStrip1_Out_LED(listColorBuffer);
                System.Threading.Thread.Sleep(20);
            }
        }
        /// <summary>
        /// Strip 1 counterpart of udpate_frame_thread0, with the same delay rule.
        /// </summary>
        void udpate_frame_thread1(object _obj)
        {
            Mode_Param param = (Mode_Param)_obj;
            int iRealSpeed;
            int iSceneBuffIdx = 0;

            byte[] zero_buf = new byte[8];
            if (param.mode == LedUsbDongleMode_8297.SWave || param.mode == LedUsbDongleMode_8297.DWave1)
            {
                int div_ratio = 30 / (int)DStrip1_WavObj.wStep;     //need to be independent to number of led
                iRealSpeed = param.speed / div_ratio;
            }
            else
            {
                iRealSpeed = param.speed;
            }

            while (true)
            {
                // On strip 1, both SWave and DWave1 refresh the wave; the other modes cycle
                // lstDLedScene1.
                if (param.mode == LedUsbDongleMode_8297.SWave || param.mode == LedUsbDongleMode_8297.DWave1)
                {
                    CopyWaveData(1);
                }
                else
                {
                    byte[] tmpBuff = lstDLedScene1[iSceneBuffIdx];
                    access_display_buffer1(1, tmpBuff, ref zero_buf);
                    if (iSceneBuffIdx < lstDLedScene1.Count - 1)
                    {
                        iSceneBuffIdx++;
                    }
                    else
                    {
                        iSceneBuffIdx = 0;
                    }
                }

                System.Threading.Thread.Sleep(iRealSpeed);
            }
        }
        /// <summary>
        /// Splits an ARGB word into its bytes; for example, 0xFF8000 gives A 0, R 255, G 128, B 0.
        /// </summary>
        System.Drawing.Color UIntToColor(uint _uColor)
        {
            byte cA = (byte)((_uColor >> 24) & 0xff);
            byte cR = (byte)((_uColor >> 16) & 0xff);
            byte cG = (byte)((_uColor >> 8) & 0xff);
            byte cB = (byte)((_uColor >> 0) & 0xff);

            return System.Drawing.Color.FromArgb(cA, cR, cG, cB);
        }

        /// <summary>
        /// Drives groups 0..3 as four static zones. Each pass fetches four colors, writes color i
        /// to group i with zone bit 2^i, applies all zones and sleeps delay_time ms. It runs until
        /// aborted.
        /// </summary>
        void swave_mode1_thread(object _obj)
        {
            int delay_time = (int)_obj;
            int seg = 4;
            Color[] fgcolor = new Color[seg];

            // Sets Mode_Sel 1, full brightness and no time base once; inside the loop only the
            // zone and color change.
            setting_data.Mode_Sel = (byte)1;
            setting_data.MaxBrightness = 100;
            setting_data.wTime_base0 = 0;
            // Groups 4..7 are cleared once at start, so only the four wave zones stay lit.
            ClearIT8297Parameter(4);
            while (true)
            {

                DStrip1_WavObj.GetColorArray(seg, ref fgcolor);
                for (int i = 0; i < seg; i++)
                {
                    setting_data.Zone_Sel0 = (uint)Math.Pow(2, i);
                    // ToArgb puts the color's alpha in the top byte of dwColor0.
                    setting_data.dwColor0 = (uint)fgcolor[i].ToArgb();
                    write_to_mcu(i);
                }
                Apply(-1);
                System.Threading.Thread.Sleep(delay_time);
            }
        }

        #endregion
    }
}
