/*
 * Drives one USB HID lighting controller through 64-byte reports, each starting with the report ID
 * 0xCC and a command byte. A caller picks a mode, colour, speed level and brightness level.
 * SetParameter folds these into the shared setting_data record, write_to_mcu marshals that record
 * once per zone command from commandOrder, and Apply sends a bitmask that makes the controller
 * take up the written zones. Speed levels 0 to 9 index timing tables that LoadSpeedValFromXml may
 * overwrite from sp.xml, and brightness levels index LedBrightness. Digital-strip modes go to two
 * DLEDObject instances, which Apply starts in advanced mode. Most writes are serialized across
 * processes by a named system mutex, either taken by the caller or, through a bUseMutex flag, by
 * the helper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;
using LedLib2.LED_V4;
using System.Drawing;
using System.Xml;



namespace LedLib2.IT8297
{
    /// <summary>
    /// Holds the connection state, the current mode record and the calibration bytes for one
    /// controller handle. The timing tables and the sp.xml path are static, so every instance in
    /// the process shares them.
    /// </summary>
    public class LEDBox_8297
    {
        /// <summary>
        /// Only two status values come back from the uint methods: 0 for success, and
        /// ERROR_INVALID_OPERATION when the call is refused or a device write does not report
        /// success.
        /// </summary>
        internal const uint ERROR_SUCCESS = 0;
        internal const uint ERROR_INVALID_OPERATION = 0x000010DD;
        /// <summary>
        /// LED count for size code 0 in GetLedCount; set_digi_start_bit also ORs it into
        /// d_start_bit, where 32 is the 0x20 flag bit.
        /// </summary>
        internal const int GROUP_LED_COUT = 32;
        internal const int MAX_OUT_LED = 17;
        /// <summary>
        /// USB vendor ID
        /// </summary>
        private ushort m_vid = 0x048D;
        /// <summary>
        /// USB product ID
        /// </summary>
        private ushort m_pid = 0x8297;
        /// <summary>
        /// Stays 0 after a good construction and becomes ERROR_INVALID_OPERATION when the handle is
        /// -1 or the info read fails. Nearly every public method checks it first and returns
        /// without touching the device.
        /// </summary>
        public uint uConnected { get; private set; }
        /// <summary>
        /// Filled by GetFwVersion during construction; stays 0 if the device info could not be
        /// read.
        /// </summary>
        public uint uFwVer { get; private set; }
        /// <summary>
        /// When true, the next SetLedEffect clears zone commands 1 to 15 before writing.
        /// AdvancedSetMode sets it and SetLedEffect resets it once used.
        /// </summary>
        public bool bClearParam { get; set; }
        /// <summary>
        /// report Id of mcu.......
        /// </summary>
        private byte m_reportId = 0xCC;

        /// <summary>
        /// Shared report buffer used by write_to_mcu, Run_Random and Beat_Enable. Each of them
        /// clears it before filling it, so its contents only mean something during one call.
        /// </summary>
        private byte[] setting_buf = new byte[64];
        /// <summary>
        /// Twelve calibration bytes in three 4-byte groups: bytes 0 to 3 for division 8 (digital
        /// strip 0), 4 to 7 for division 12 (digital strip 1), and 8 to 11 for division 0 (the
        /// RGBCali value). This copy holds what the device reported or what SetStripPinDefine last
        /// committed.
        /// </summary>
        private byte[] cal_strip_default = new byte[12];
        /// <summary>
        /// Working copy of the same twelve bytes. GetCalibrationValue edits it, and
        /// SetStripPinDefine sends it and then commits it to the default copy.
        /// </summary>
        private byte[] cal_strip = new byte[12];
        /// <summary>
        /// Last value sent with command 0x32; Enable_DLedStripCtrl compares against it so it can
        /// skip repeated writes.
        /// </summary>
        private byte strip_ctrl_bit;
        /// <summary>
        /// One flag per digital group: the low nibble for divisions 8 to 11 on strip 0 and the high
        /// nibble for 12 to 15 on strip 1. set_digi_start_bit sets the flags and Apply reads them
        /// to start software effects.
        /// </summary>
        private byte d_start_bit;
        /// <summary>
        /// Zone command bytes indexed by division number 0 to 15, where indexes 8 to 15 are the
        /// digital groups. write_to_mcu, Run_Random and ClearIT8297Parameter all walk this table,
        /// so its order defines what a division number means.
        /// </summary>
        private byte[] commandOrder = new Byte[] { 0x20, 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x40, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46, 0x47 };
        /// <summary>
        /// Brightness percentage for each level 0 to 9; for example level 5 gives 60 and level 9
        /// gives 100.
        /// </summary>
        public static byte[] LedBrightness = new byte[] { 15, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
        /// <summary>
        /// Pulse time bases, one row per speed level 0 to 9 with three values each, copied into
        /// wTime_base0 to wTime_base2. The values shrink as the level rises, so higher levels run
        /// faster.
        /// </summary>
        public static int[,] PluseTiming = new int[,] { {1600,1600,200}, {1400,1400,200}, {1200,1200,200}, {1000,1000,200}, {900,900,200},
            {800,800,200}, {700,700,200}, {600,600,200}, {500,500,200}, {400,400,200} };
        /// <summary>
        /// Flash time bases with the same three-column, ten-row layout as the pulse table;
        /// LoadSpeedValFromXml may replace rows from the Flash section.
        /// </summary>
        public static int[,] FlashTiming = new int[,]{ {100,100,2400}, {100,100,2200}, {100,100,2000}, {100,100,1800}, {100,100,1600},
            {100,100,1400}, {100,100,1200}, {100,100,1000}, {100,100,800}, {100,100,600} };
        /// <summary>
        /// Double-flash time bases, filled from the DFlash section of sp.xml when present.
        /// </summary>
        public static int[,] DFlashTiming = new int[,] { {100,100,2600}, {100,100,2400}, {100,100,2200}, {100,100,2000}, {100,100,1800},
            {100,100,1600}, {100,100,1400}, {100,100,1200}, {100,100,1000}, {100,100,800}};
        /// <summary>
        /// Colour-cycle table with only two time bases per level; SetParameter leaves wTime_base2
        /// as it was for this mode.
        /// </summary>
        public static int[,] CycleTiming = new int[,] { {2400,2200 }, {1100,900 },{ 1000, 800},{ 900 ,700},{ 800 ,600 },{ 700 ,500},{ 600 ,400},{ 500 ,300},{ 400 ,200},{ 300 ,100 } };
        /// <summary>
        /// Set true only when LoadSpeedValFromXml reads every section without an exception.
        /// </summary>
        public static bool bSpXmlLoaded2 = false;
        /// <summary>
        /// Static path shared by all instances. The first constructor to run sets it to its
        /// cur_path plus "sp.xml", and later instances keep that path.
        /// </summary>
        private static string spXml2 = "";
        /// <summary>
        /// One time base per speed level for each digital-strip effect below; SetParameter wraps
        /// the chosen value in an LEDTime for the DLEDObject.
        /// </summary>
        public static int[] WaveTiming = new int[] { 300, 250, 205, 165, 130, 100, 75, 55, 40, 30 };
        public static int[] StarSlideTiming = new int[] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] MeteorTiming = new int[] { 150, 130, 110, 90, 70, 50, 35, 20, 15, 10 };
        public static int[] ShakingTiming = new int[] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] ExplodeTiming = new int[] { 1800, 1600, 1400, 1200, 1000, 800, 700, 600, 500,400 };
        public static int[] RecoverTiming = new int[] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] DoubleMeteorTiming = new int[] { 150, 130, 110, 90, 70, 50, 35, 20, 15, 10 };
        public static int[] ColorStackTiming = new int[] { 230, 185, 145, 110, 80, 55, 35, 20, 15, 10 };
        public static int[] ColorRainTiming = new int[] { 140, 125, 110, 95, 80, 70, 60, 50, 40, 30 };
        /// <summary>
        /// Division chosen by SetCalibrationDivis. The calibration methods accept 0, 8 or 12 and
        /// refuse or ignore other values.
        /// </summary>
        private int fb_calibr_divis = 0;
        private HID_ReportByteLengt[] MyReportLength = new HID_ReportByteLengt[256];
        /// <summary>
        /// -1 means no device. Otherwise it is passed as a byte to every HID call, together with
        /// the fixed vendor and product IDs.
        /// </summary>
        private int devHandle = -1;
        /// <summary>
        /// Current speed level, default 5. A -1 or out-of-range speed keeps this value.
        /// </summary>
        private int sp_level = 5;
        /// <summary>
        /// Current brightness level, default 5, which maps to 60 percent through LedBrightness.
        /// </summary>
        private int bri_level = 5;
        private string current_path = "";

        /// <summary>
        /// Both counts are set to 20 when the device info is parsed; SetDLedOutputCount replaces
        /// them later.
        /// </summary>
        private uint STRIP0_MAX_LED_COUNT = 0;
        private uint STRIP1_MAX_LED_COUNT = 0;
        /// <summary>
        /// Set true by AdvancedSetMode and false by SetLedEffect. In SetParameter it decides
        /// whether all 16 zones or only one division are written, and in Apply whether digital
        /// effects are started.
        /// </summary>
        private bool bInAdvMode = false;
        /// <summary>
        /// Makes the first Enable_DLedStripCtrl call always send, even if its value matches the
        /// zero-initialised strip_ctrl_bit.
        /// </summary>
        private bool bFirstRun = true;
        /// <summary>
        /// Report length given to every HID write, truncated to a byte there.
        /// </summary>
        private ushort uFeatureLength = 0;
        private MBIdentify MbId2;
        /// <summary>
        /// Name of a system-wide mutex, so any process opening the same name is serialized with
        /// this one on the device.
        /// </summary>
        private string mcuMutex = "ITEControlHubMutex";
        private LEDBox_IT8297_Info it8297_info;
        /// <summary>
        /// Current mode record. SetParameter only sets the fields its mode needs, so other fields
        /// keep values from earlier calls; for example, CtrlOem0 set by Flash stays set after
        /// switching to ColorCycle.
        /// </summary>
        private DataFormat_8297 setting_data;
        private System.Reflection.Assembly _assembly;
        private ModeParam paramStrip0 = new ModeParam();
        private ModeParam paramStrip1 = new ModeParam();
        /// <summary>
        /// Colour-correction bytes split out of the device info. The two digital ones are handed to
        /// the DLEDObject constructors and updated by UpdateCorrectionValue.
        /// </summary>
        private RGBCalibration Cal_For_RGBStrip;
        private RGBCalibration Cal_For_DStrip0;
        private RGBCalibration Cal_For_DStrip1;

        /// <summary>
        /// Created only when GetMcuInfo succeeds and null otherwise; StopDLED checks for null, but
        /// other callers do not.
        /// </summary>
        private DLEDObject digit_strip0;
        private DLEDObject digit_strip1;

        /// <summary>
        /// In-process lock taken only by SetLedEffect, in addition to the named mutex.
        /// </summary>
        private object lockObj3 = new object();
        private object display_buff_token0 = new object();
        private object display_buff_token1 = new object();
        private List<byte[]> lstDLedScene0 = new List<byte[]>();
        private List<byte[]> lstDLedScene1 = new List<byte[]>();
        private List<myColorObj> lstRainbow= new List<myColorObj>(7);

        /// <summary>
        /// Reads the device info first, because the calibration values given to both DLEDObject
        /// instances come from it. GetMcuInfo runs while uConnected is still 0, so its own guard
        /// passes. A -1 handle or a failed read marks the box unusable and leaves the strips null
        /// and the timing tables untouched.
        /// </summary>
        public LEDBox_8297(int iHandle, ushort FeatrueLen,uint uLedId, MBIdentify _mbid, string cur_path)
        {
            devHandle = iHandle;
            uFeatureLength = FeatrueLen;
            uFwVer = 0;
            bClearParam = false;
            uConnected = 0;
            MbId2 = _mbid;

            current_path = cur_path;
            // Only the first construction sets the shared path; later ones ignore their cur_path
            // for sp.xml.
            if (spXml2 == "")
            {
                spXml2 = current_path + "sp.xml";
            }

            if (devHandle != -1)
            {
                if (GetMcuInfo() == true)
                {
                    digit_strip0 = new DLEDObject(LED_Strip.Strip_0, (byte)devHandle, Cal_For_DStrip0);
                    digit_strip1 = new DLEDObject(LED_Strip.Strip_1, (byte)devHandle, Cal_For_DStrip1);
                    _assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    // The load result is ignored; if it fails, the built-in tables, or whatever
                    // rows were already read, stay in use.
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

        public bool Connect()
        {
            // Always returns false and never touches the device.
            return false;
        }

        public bool Disconnect()
        {
            // Returns true only when the HID layer reports a positive value.
            if (InvkGHidApi.DisconnectDevice(m_vid,m_pid,(byte)devHandle)>0)
            {               
                return true;
            }
            return false;
        }

        /// <summary>
        /// Overwrites the static timing tables from sp.xml, taking the nodes under
        /// html/IT8297/&lt;section&gt;/sp row by row in document order. A node whose values do not
        /// all parse is skipped and uses up no row: if the second Breathing node is bad, the third
        /// fills row 1. Rows beyond those in the file keep their earlier values. A missing
        /// attribute, or more than ten good nodes in a section, throws. That exception is caught,
        /// logged and returned as ERROR_INVALID_OPERATION, and any sections already read stay
        /// changed.
        /// </summary>
        public static uint LoadSpeedValFromXml()
        {
            uint uRst = 0;
            XmlDocument myXmlDoc = new XmlDocument();

            // A missing file is refused before any table is touched.
            if (!File.Exists(spXml2))
            {
                LogFile.wrLog("[warr_173]: sp.xml is not found.",true);
                return ERROR_INVALID_OPERATION;
            }

            try
            {
                myXmlDoc.Load(spXml2);
                // The Breathing section feeds the pulse table and needs all three attributes per
                // node.
                XmlNodeList nodeList = myXmlDoc.SelectNodes("html/IT8297/Breathing/sp");
                int i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    int temp1 = 0;
                    int temp2 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    String strVal1 = node.Attributes["wtBase1"].Value;
                    String strVal2 = node.Attributes["wtBase2"].Value;
                    bool success0 = int.TryParse(strVal0, out temp0);
                    bool success1 = int.TryParse(strVal1, out temp1);
                    bool success2 = int.TryParse(strVal2, out temp2);
                    if (success0)
                    {

                        if (success1)
                        {

                            if(success2)
                            {
                                PluseTiming[i, 0] = temp0;
                                PluseTiming[i, 1] = temp1;
                                PluseTiming[i, 2] = temp2;
                                i++;
                            }                            
                        }
                    }
                }

                //Flash
                nodeList = myXmlDoc.SelectNodes("html/IT8297/Flash/sp");
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    int temp1 = 0;
                    int temp2 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    String strVal1 = node.Attributes["wtBase1"].Value;
                    String strVal2 = node.Attributes["wtBase2"].Value;
                    bool success0 = int.TryParse(strVal0, out temp0);                   
                    bool success1 = int.TryParse(strVal1, out temp1);                   
                    bool success2 = int.TryParse(strVal2, out temp2);
                    if (success0)
                    {

                        if (success1)
                        {

                            if (success2)
                            {
                                FlashTiming[i, 0] = temp0;
                                FlashTiming[i, 1] = temp1;
                                FlashTiming[i, 2] = temp2;
                                
                                i++;
                            }
                        }
                    }
                }

                //DFlash
                nodeList = myXmlDoc.SelectNodes("html/IT8297/DFlash/sp");
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    int temp1 = 0;
                    int temp2 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    String strVal1 = node.Attributes["wtBase1"].Value;
                    String strVal2 = node.Attributes["wtBase2"].Value;
                    bool success0 = int.TryParse(strVal0, out temp0);                  
                    bool success1 = int.TryParse(strVal1, out temp1);                   
                    bool success2 = int.TryParse(strVal2, out temp2);
                    if (success0)
                    {

                        if (success1)
                        {

                            if (success2)
                            {
                                DFlashTiming[i, 0] = temp0;
                                DFlashTiming[i, 1] = temp1;
                                DFlashTiming[i, 2] = temp2;

                                i++;
                            }
                        }
                    }
                }

                //Color Cycle

                nodeList = myXmlDoc.SelectNodes("html/IT8297/Cycle/sp");
                // Cycle nodes need only wtBase0 and wtBase1, matching the two-column table.
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    int temp1 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    String strVal1 = node.Attributes["wtBase1"].Value;
                    bool success0 = int.TryParse(strVal0, out temp0);
                    bool success1 = int.TryParse(strVal1, out temp1);

                    if (success0)
                    {

                        if (success1)
                        {
                            CycleTiming[i, 0] = temp0;
                            CycleTiming[i, 1] = temp1;
                            i++;
                        }
                    }
                }

                //Wave
                nodeList = myXmlDoc.SelectNodes("html/IT8297/Wave/sp");
                // From here on, each section needs only wtBase0 and fills a one-dimensional table
                // with ten slots.
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    bool success = int.TryParse(strVal0, out temp0);
                    if (success)
                    {
                        WaveTiming[i] = temp0;
                        i++;
                    }
                }

                //StarSlide
                nodeList = myXmlDoc.SelectNodes("html/IT8297/StarSlide/sp");
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    bool success = int.TryParse(strVal0, out temp0);
                    if (success)
                    {
                        StarSlideTiming[i] = temp0;
                        i++;
                    }
                }

                //Meteor
                nodeList = myXmlDoc.SelectNodes("html/IT8297/Meteor/sp");
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    bool success = int.TryParse(strVal0, out temp0);
                    if (success)
                    {
                        MeteorTiming[i] = temp0;
                        i++;
                    }
                }

                //Shaking
                nodeList = myXmlDoc.SelectNodes("html/IT8297/Shaking/sp");
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    bool success = int.TryParse(strVal0, out temp0);
                    if (success)
                    {
                        ShakingTiming[i] = temp0;
                        i++;
                    }
                }

                //Explode
                nodeList = myXmlDoc.SelectNodes("html/IT8297/Explode/sp");
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    bool success = int.TryParse(strVal0, out temp0);
                    if (success)
                    {
                        ExplodeTiming[i] = temp0;
                        i++;
                    }
                }

                //Recover
                nodeList = myXmlDoc.SelectNodes("html/IT8297/Recover/sp");
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    bool success = int.TryParse(strVal0, out temp0);
                    if (success)
                    {
                        RecoverTiming[i] = temp0;
                        i++;
                    }
                }

                //Double Meteor
                nodeList = myXmlDoc.SelectNodes("html/IT8297/DoubleMeteor/sp");
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    bool success = int.TryParse(strVal0, out temp0);
                    if (success)
                    {
                        DoubleMeteorTiming[i] = temp0;
                        i++;
                    }
                }

                //Color Stack
                nodeList = myXmlDoc.SelectNodes("html/IT8297/ColorStack/sp");
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    bool success = int.TryParse(strVal0, out temp0);
                    if (success)
                    {
                        ColorStackTiming[i] = temp0;
                        i++;
                    }
                }

                //Color Rain
                nodeList = myXmlDoc.SelectNodes("html/IT8297/ColorRain/sp");
                i = 0;
                foreach (XmlNode node in nodeList)
                {
                    int temp0 = 0;
                    String strVal0 = node.Attributes["wtBase0"].Value;
                    bool success = int.TryParse(strVal0, out temp0);
                    if (success)
                    {
                        ColorRainTiming[i] = temp0;
                        i++;
                    }
                }

                // Reached only when no section threw.
                bSpXmlLoaded2 = true;
            }
            catch(Exception ex)
            {
                // Tables read before the exception keep their new values; the sections after it
                // keep their old ones.
                LogFile.wrLog("[ex527]: LoadSpeedVal(), " + ex.Message, true);
                uRst = ERROR_INVALID_OPERATION;
            }

            return uRst;
        }

        //--------public ---------//
        public uint TurnOffLed(int iDivis = -1, bool bApplyNow = true)
        {
            // A box whose construction failed refuses the call without touching the device.
            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return uConnected;
            }

            // Static mode with colour 0 turns the LEDs off, and -1 for speed and brightness keeps
            // the current levels. iDivis only matters in advanced mode, where just that zone is
            // written; otherwise all 16 zone commands get the off record. SetParameter takes the
            // mutex itself here.
            return SetParameter(LMode_8297.Static, 0, -1,-1,iDivis, bApplyNow);
        }

        public uint TurnOffAll()
        {
            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return uConnected;
            }

            // Goes through SetLedEffect, so it also stops digital effects and leaves advanced
            // mode. Brightness level 9 sets MaxBrightness to 100 with colour 0, and the change is
            // applied at once.
            return SetLedEffect(LMode_8297.Static, 0, -1, 9, true);
        }


        /// <summary>
        /// Normal, non-advanced entry point. Under the in-process lock and the named mutex, it
        /// stops the software strip effects, sends strip control 0, clears zones left over from
        /// advanced mode if flagged, and writes the same record to all 16 zone commands. A -1 speed
        /// or brightness keeps the current level. With bApplyNow false, the device only takes the
        /// data at a later Apply.
        /// </summary>
        public uint SetLedEffect(LMode_8297 mode, int iColor, int speed_Lv, int Brightness_Lv, bool bApplyNow = false)
        {
            uint rst = ERROR_SUCCESS;
            Mutex g_globalMutex2 = null;
            bool createNew = false;

            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }

            lock (lockObj3)
            {
                bInAdvMode = false;
                // Creating the named mutex with initiallyOwned true grants ownership only when
                // this call creates it. If the mutex already exists, WaitOne blocks until its
                // holder releases it. The single ReleaseMutex below balances either path.
                g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
                if (createNew == false)
                {
                    g_globalMutex2.WaitOne();
                }

                StopDLED();
                Enable_DLedStripCtrl(0, false);

                if (bClearParam)
                {
                    // Zone command 0x20 is not cleared because ifrom is 1; SetParameter rewrites
                    // all zones right after in any case.
                    ClearIT8297Parameter(1, false);
                    bClearParam = false;
                }

                // The mutex is already held, so bUseMutex is false. write_to_mcu still takes the
                // same mutex, which succeeds at once because the owning thread can re-enter a
                // mutex it holds.
                rst = SetParameter(mode,iColor, speed_Lv, Brightness_Lv, -1, bApplyNow, false);

                if (g_globalMutex2 != null)
                {
                    g_globalMutex2.ReleaseMutex();
                }
            }

            return rst;
        }

        /// <summary>
        /// Changes only MaxBrightness in the current record, resends that record to all 16 zones
        /// and applies them. For example, level 3 sends 40.
        /// </summary>
        public uint SetBrightness(int _Lv)
        {
            Mutex g_globalMutex2 = null;
            bool createNew = false;

            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }

            // Out-of-range levels are refused before any device access; unlike IsValid_Brightness,
            // there is no fallback to 6.
            if (_Lv < 0 || _Lv > 9)
            {
                return ERROR_INVALID_OPERATION;
            }

            setting_data.MaxBrightness = LedBrightness[_Lv];

            g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
            if (createNew == false)
            {
                g_globalMutex2.WaitOne();
            }

            write_to_mcu(-1, false);
            uint rst = Apply(-1, false);

            if (g_globalMutex2 != null)
            {
                g_globalMutex2.ReleaseMutex();
            }

            return rst;
        }

        /// <summary>
        /// Works only while the current record has Mode_Sel 2, taking values from the pulse table.
        /// Any other mode returns ERROR_INVALID_OPERATION without writing, but sp_level has already
        /// changed, so a later SetParameter with speed -1 uses the new level. An out-of-range level
        /// keeps the previous sp_level.
        /// </summary>
        public uint SetSpeed(int _Lv)
        {
            Mutex g_globalMutex2 = null;
            bool createNew = false;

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


            g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
            if (createNew == false)
            {
                g_globalMutex2.WaitOne();
            }

            write_to_mcu(-1, false);
            uint rst = Apply(-1, false);

            if (g_globalMutex2 != null)
            {
                g_globalMutex2.ReleaseMutex();
            }

            return rst;
        }

        /// <summary>
        /// Sends command 0x31 with 1 or 0 in the first payload byte. Success requires the HID write
        /// to return exactly 1.
        /// </summary>
        public uint Beat_Enable(bool bEnable)
        {
            uint rst = 0;

            Mutex g_globalMutex2 = null;
            bool createNew = false;

            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }

            Array.Clear(setting_buf, 0, setting_buf.Length);

            setting_buf[0] = m_reportId;
            setting_buf[1] = 0x31;
            if (bEnable)
                setting_buf[2] = 0X01;
            else
                setting_buf[2] = 0x00;

            
            g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
            if (createNew == false)
            {
                g_globalMutex2.WaitOne();
            }

            int result = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);

            if (g_globalMutex2 != null)
            {
                g_globalMutex2.ReleaseMutex();
            }

            if (result != 1)
            {
                rst = ERROR_INVALID_OPERATION;
            }

            
            return rst;
        }

        ///<summary>
        ///Summary
        ///iApplyBit :	Bit0~~16
        ///Example :	IT8297::Apply(Apply bit 0)
        /// IT8297::Apply(Apply bit 1)
        ///	IT8297::Apply(Apply bit 0 &1) 
        /// IT8297::Apply(-1) (Apply all)
        ///----------------------------- 
        ///Bit0 : JDLED Output 0 
        ///Bit1 : JDLED Output 1 
        ///Bit2 : JDLED Output 2 
        ///Bit3 : JDLED Output 3 
        ///Bit4 : JDLED Output 4 
        ///Bit5 : JDLED Output 5 
        ///Bit6 : JDLED Output 6 
        ///Bit7 : JDLED Output 7 
        ///Bit8 : JRGB0 
        ///Bit9 : JRGB1 
        ///Bit10 : On-board LED
        ///-----------------------------
        ///</summary>
        public uint Apply(int iApplyBit, bool bUseMutex = true)
        {
            byte[] setting_buffer = new byte[64];
            Mutex g_globalMutex2 = null;
            bool createNew = false;

            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }

            // Command 0x28 carries a 16-bit zone mask, one bit per division in commandOrder order.
            setting_buffer[0] = m_reportId;
            setting_buffer[1] = 0x28;
            // -1 widens to 0xFFFF, so all 16 zone bits are set.
            if (iApplyBit == -1)
                iApplyBit = 0xFFFF;
            // Little-endian split of the mask: for example, 0x0F00 gives byte 0x00 then 0x0F,
            // which selects zones 8 to 11, as CalibrateShowColor uses.
            setting_buffer[2] = (byte)(iApplyBit & 0x00FF);
            setting_buffer[3] = (byte)(iApplyBit >> 8);

            if (bUseMutex)
            {
                g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
                if (createNew == false)
                {
                    g_globalMutex2.WaitOne();
                }
            }

            int result = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buffer, (byte)uFeatureLength);

            if (g_globalMutex2 != null)
            {
                g_globalMutex2.ReleaseMutex();
            }


            // In advanced mode, the digital groups flagged in d_start_bit get strip control and
            // their software effect is started after the hardware apply: the low nibble goes to
            // strip 0 and the high nibble to strip 1. For example, 0x21 starts group 0x1 on strip
            // 0 and group 0x2 on strip 1. This runs whatever the write returned, and
            // Enable_DLedStripCtrl takes the mutex again here.
            if(bInAdvMode && d_start_bit!=0)
            {
                Enable_DLedStripCtrl(d_start_bit,true);
                byte strip0 = (byte)(d_start_bit & 0x0F);
                byte strip1 = (byte)((d_start_bit>>4) & 0x0F);
                if(strip0 >0)
                {
                    digit_strip0.StartLEDeffect(strip0);
                }
                if (strip1 > 0)
                {
                    digit_strip1.StartLEDeffect(strip1);
                }
            }      

            // Only a zero result counts as failure here, whereas most other writers require
            // exactly 1.
            if (result == 0)
            {
                return ERROR_INVALID_OPERATION;
            }

            return ERROR_SUCCESS;
        }

        public void InitRandom()
        {
            // Blacks out every zone and applies, so Run_Random starts from a dark state.
            TurnOffLed(-1,true);
        }

        /// <summary>
        /// Flashes colour _c on one zone iDivs in 0 to 9. It writes every zone command with mode 1
        /// and full brightness, colour only on iDivs and black elsewhere, applies, waits, then
        /// writes black to that zone and applies again. It builds its own local record, so
        /// setting_data is untouched and the next SetParameter is not affected.
        /// </summary>
        public uint Run_Random(int iDivs, Color _c)
        {
            uint rst = ERROR_SUCCESS;

            DataFormat_8297 OneRawData =  default(DataFormat_8297);           
            int rawSize = Marshal.SizeOf(typeof(DataFormat_8297));
            byte[] DataBuf = new byte[rawSize];
            IntPtr rawData = Marshal.AllocHGlobal(rawSize);
            Mutex _MyMutex = null;
            bool createNew = false;

            // The early return frees the unmanaged buffer that was already allocated.
            if (uConnected == ERROR_INVALID_OPERATION ||iDivs <0 || iDivs > 9)
            {
                Marshal.FreeHGlobal(rawData);
                return ERROR_INVALID_OPERATION;
            }

            _MyMutex = new Mutex(true, mcuMutex, out createNew);
            if (createNew == false)
            {
                _MyMutex.WaitOne();
            }

            StopDLED();
            Enable_DLedStripCtrl(0,false);


            for (int i = 0; i < commandOrder.Length; i++)
            {
                // One zone-select bit per index; for example, i = 10 gives 1024.
                OneRawData.Zone_Sel0 = (uint)Math.Pow(2, i);
                OneRawData.Mode_Sel = 1;
                OneRawData.MaxBrightness = 100;
                if (i == iDivs)
                {
                    // ToArgb keeps the alpha byte in the top eight bits, whereas SetParameter
                    // masks colours to 24 bits.
                    OneRawData.dwColor0 = (uint)_c.ToArgb();
                }
                else
                {
                    OneRawData.dwColor0 = 0;
                }               
                // A round trip through unmanaged memory yields the struct's byte layout, which is
                // copied after the report ID and command byte.
                Marshal.StructureToPtr(OneRawData, rawData, true);
                Marshal.Copy(rawData, DataBuf, 0, rawSize);

                Array.Clear(setting_buf, 0, setting_buf.Length);
                setting_buf[0] = m_reportId;
                setting_buf[1] = commandOrder[i];
                Array.Copy(DataBuf, 0, setting_buf, 2, DataBuf.Length);

                InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);
            }
            // The mutex is held by this method, so Apply must not take it again.
            Apply(-1, false);

            // The pause keeps the colour visible before the zone is turned off again.
            System.Threading.Thread.Sleep(100);
            // Reuses OneRawData with mode 1 and brightness 100 from the loop; only the zone select
            // and the colour change.
            OneRawData.Zone_Sel0 = (uint)Math.Pow(2, iDivs);
            OneRawData.dwColor0 = 0;
            Marshal.StructureToPtr(OneRawData, rawData, true);
            Marshal.Copy(rawData, DataBuf, 0, rawSize);

            Array.Clear(setting_buf, 0, setting_buf.Length);
            setting_buf[0] = m_reportId;
            setting_buf[1] = commandOrder[iDivs];
            Array.Copy(DataBuf, 0, setting_buf, 2, DataBuf.Length);

            InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);

            Apply(-1, false);

            if (_MyMutex != null)
            {
                _MyMutex.ReleaseMutex();
            }

            Marshal.FreeHGlobal(rawData);

            return rst;
        }

        public void ClearDLedStartFlag()
        {
            // After this, Apply starts no digital effects until SetParameter flags groups again.
            d_start_bit = 0;
        }

        /// <summary>
        /// Per-division path. It optionally reloads timing when the registry value TestSpeed is
        /// non-zero, stops effects and strip control, enters advanced mode, and writes only this
        /// division using the first scene's colour, speed and brightness. Nothing is applied here;
        /// a later Apply does that and also starts any flagged digital effects. Only lstCSData[0]
        /// is read, and an empty list throws at that index.
        /// </summary>
        public uint AdvancedSetMode(int iDivision, LMode_8297 mode,List<Color_Sceenes_class> lstCSData)
        {

            Mutex g_globalMutex2 = null;
            bool createNew = false;
            object Val = new object();
            // GetRegVal leaves Val as 0 when the key or value is missing, so testSpeed stays 0; a
            // failed conversion is logged and also leaves 0.
            GetRegVal("TestSpeed", ref Val);
            int testSpeed = 0;
            try
            {
                testSpeed = Convert.ToInt32(Val);
            }
            catch(Exception ex)
            {
                LogFile.wrLog("[ex625]: AdvancedSetMode(), " + ex.Message, true);
            }

            if (testSpeed != 0)
            {
                LoadSpeedValFromXml();
            }
            

            g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
            if (createNew == false)
            {
                g_globalMutex2.WaitOne();
            }

            StopDLED();
            Enable_DLedStripCtrl(0, false);

            // Makes the next SetLedEffect wipe zones 1 to 15 written in advanced mode.
            bClearParam = true;
            bInAdvMode = true;
            uint rst = SetParameter(mode, (int)lstCSData[0].Color, lstCSData[0].Speed, lstCSData[0].Bri, iDivision, false, false);

            if (g_globalMutex2 != null)
            {
                g_globalMutex2.ReleaseMutex();
            }

            return rst;
        }

        /// <summary>
        /// Sends command 0x5E alone, without taking the mutex; it succeeds only if the write
        /// returns 1.
        /// </summary>
        public uint SaveSetting()
        {
            byte[] setting_buffer = new byte[64];

            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }

            setting_buffer[0] = m_reportId;
            setting_buffer[1] = 0x5E;
            int result = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buffer, (byte)uFeatureLength);
            if (result != 1)
            {
                return ERROR_INVALID_OPERATION;
            }


            return ERROR_SUCCESS;
        }
        //-------Calibration-------//

        public void SetCalibrationDivis(int _divis)
        {
            // Stops effects and sends strip control 0 (skipped if 0 was the last value sent), then
            // records the division. Division 8 clears the strip-0 flags in d_start_bit and
            // division 12 clears the strip-1 flags, so Apply will not restart those effects during
            // calibration.
            StopDLED();
            Enable_DLedStripCtrl(0,true);
            fb_calibr_divis = _divis;
            switch (_divis)
            {
                case 8:
                    d_start_bit &= 0xF0;
                    break;
                case 12:
                    d_start_bit &= 0x0F;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Sends command 0x33 with all twelve working calibration bytes. With iFunc 0, the 4-byte
        /// group of the current division is first reset to {0,1,2,0} in both copies: division 8 at
        /// byte 0, 12 at byte 4, 0 at byte 8; any other division is refused. Any other iFunc sends
        /// the working bytes as they are.
        /// </summary>
        public uint SetStripPinDefine(int iFunc)
        {
            byte[] setting_buffer = new byte[64];
            byte[] StripA = new byte[] { 0, 1, 2, 0 };
            int startBit;

            setting_buffer[0] = m_reportId;
            setting_buffer[1] = 0x33;

            if (iFunc == 0)
            {
                switch (fb_calibr_divis)
                {
                    case 8:
                        startBit = 0;
                        break;
                    case 12:
                        startBit = 4;
                        break;
                    case 0:
                        startBit = 8;
                        break;
                    default:
                        return ERROR_INVALID_OPERATION;
                }

                Array.Copy(StripA, 0, cal_strip, startBit, StripA.Length);
                Array.Copy(StripA,0,cal_strip_default,startBit,StripA.Length);
            }

            // The working copy becomes the new default, so later GetCalibrationValue steps start
            // from what was just sent.
            Array.Copy(cal_strip, cal_strip_default, cal_strip.Length);
            Array.Copy(cal_strip, 0, setting_buffer, 2, cal_strip.Length);

            int result = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buffer, (byte)uFeatureLength);

            // Runs even when the write failed, and only changes anything for divisions 8 and 12.
            UpdateCorrectionValue();

            if (result != 1)
            {
                return ERROR_INVALID_OPERATION;
            }


            return ERROR_SUCCESS;
        }

        /// <summary>
        /// Shows a static colour at brightness level 9 (100 percent) on the division group and
        /// applies only that group's mask. Division 0 covers zones 0 to 7 with mask 0x00FF, 8
        /// covers 8 to 11 with 0x0F00, and 12 covers 12 to 15 with 0xF000; other divisions do
        /// nothing. Outside advanced mode, each SetParameter call writes the record to all 16 zone
        /// commands. Always returns 0.
        /// </summary>
        public int CalibrateShowColor(int iColor)
        {
            int rst = 0;
            int i;

            Mutex g_globalMutex2 = null;
            bool createNew = false;

            g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
            if (createNew == false)
            {
                g_globalMutex2.WaitOne();
            }

            switch (fb_calibr_divis)
            {
                
                case 0://---All---//
                    for (i = 0; i < 8; i++)
                    {
                        SetParameter(LMode_8297.Static, iColor, -1,  9,  i, false, false);
                    }
                    Apply(0x00FF,false);
                    break;
                case 8:
                    for (i = 8; i < 12; i++)
                    {
                        SetParameter(LMode_8297.Static, iColor, -1,  9,  i, false, false);
                    }
                    Apply(0x0F00,false);
                    break;
                case 12:
                    for (i = 12; i < 16; i++)
                    {
                        SetParameter(LMode_8297.Static, iColor, -1,  9, i, false, false);
                    }
                    Apply(0xF000, false);
                    break;
                default:
                    break;
            }

            if (g_globalMutex2 != null)
            {
                g_globalMutex2.ReleaseMutex();
            }



            return rst;
        }

        /// <summary>
        /// Edits the working calibration bytes from what the user reports and sends nothing;
        /// SetStripPinDefine does the sending. The division picks a slot base: 8 gives 0, 12 gives
        /// 4, 0 gives 8. In both iStep and color_see, code 1 means the third slot, 2 the second and
        /// 3 the first. iStep picks the default byte to copy and color_see picks where it goes.
        /// </summary>
        public uint GetCalibrationValue(int iStep, int color_see)
        {
            uint rst = ERROR_SUCCESS;

            int Correction_R = 0;
            int Correction_G = 0;
            int Correction_B = 0;

            switch (fb_calibr_divis)
            {
                case 0://---All---//
                    int startV = 0x08;
                    Correction_R = startV;
                    Correction_G = startV +1;
                    Correction_B = startV+2;
                    break;
                case 8:
                    startV =0x00;
                    Correction_R = startV;
                    Correction_G = startV+1;
                    Correction_B = startV + 2;
                    break;
                case 12:
                    startV = 0x04;
                    Correction_R = startV;
                    Correction_G = startV + 1;
                    Correction_B = startV + 2;
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }

            // Example: division 8, step 2, color_see 3 copies cal_strip_default[1] into
            // cal_strip[0]. A color_see equal to the step, or outside 1 to 3, changes nothing but
            // still returns success; an iStep outside 1 to 3 is refused.
            switch (iStep)
            {
                case 1:
                    switch (color_see)
                    {
                        case 2:
                            cal_strip[Correction_G] = (byte)cal_strip_default[Correction_B];
                            break;
                        case 3:
                            cal_strip[Correction_R] = (byte)cal_strip_default[Correction_B];
                            break;
                    }
                    break;
                case 2:
                    switch (color_see)
                    {
                        case 1:
                            cal_strip[Correction_B] = (byte)cal_strip_default[Correction_G];
                            break;
                        case 3:
                            cal_strip[Correction_R] = (byte)cal_strip_default[Correction_G];
                            break;
                    }
                    break;
                case 3:
                    switch (color_see)
                    {
                        case 1:
                            cal_strip[Correction_B] = (byte)cal_strip_default[Correction_R];
                            break;
                        case 2:
                            cal_strip[Correction_G] = (byte)cal_strip_default[Correction_R];
                            break;
                    }
                    break;

                default:
                    return ERROR_INVALID_OPERATION;
            }

            return rst;
        }

        public void NotifySmartFanInUse(bool _bInUse)
        {
            // Both strips exist only when construction read the device info; otherwise this
            // dereferences null.
            digit_strip0.NotifySmartFanInUse(_bInUse);
            digit_strip1.NotifySmartFanInUse(_bInUse);
        }

      

        /// <summary>
        /// Sends each zone command from ifrom up to 15 with an all-zero payload, without checking
        /// the results and without an Apply. ifrom 1 leaves the first command untouched, 16 or more
        /// sends nothing, and a negative value throws at the table index.
        /// </summary>
        public void ClearIT8297Parameter(int ifrom, bool bUseMutex=true)
        {
            byte[] buff = new byte[64];
            int i = ifrom;
            Mutex g_globalMutex2 = null;
            bool createNew = false;

            Array.Clear(buff, 0, buff.Length);
            buff[0] = 0xCC;           
            if (bUseMutex)
            {
                g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
                if (createNew == false)
                {
                    g_globalMutex2.WaitOne();
                }
            }

            for (; i < 16; i++)
            {
                buff[1] = commandOrder[i];
                InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, buff, (byte)uFeatureLength);
            }

            if (g_globalMutex2 != null)
            {
                g_globalMutex2.ReleaseMutex();
            }

        }
        //------private---------//
        private uint GetRegVal(string ValName, ref object obj)
        {
            uint rst = ERROR_SUCCESS;
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
            string subkey = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";

            try
            {
                // Opens the subkey for writing, which needs write access under LocalMachine. A
                // failure throws, is logged, and yields obj 0. A missing value returns the default
                // 0.
                key = key.OpenSubKey(subkey, true);
                if (key != null)
                {
                    obj = key.GetValue(ValName, 0);
                    // IsFirstRun is reset to 0 after being read as 1, so only the first reader
                    // sees 1. A non-int value makes the cast throw, and the catch below handles
                    // it.
                    if (ValName == "IsFirstRun" && (int)obj == 1)
                    {
                        key.SetValue("IsFirstRun", 0);
                    }
                }
                else
                {
                    obj = 0;
                    rst = ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception ex)
            {
                obj = 0;
                rst = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex339]: GetRegVal(), " + ex.Message, true);
            }
            finally
            {
                // Closes the opened subkey. When OpenSubKey returned null, key is null and nothing
                // is closed.
                if (key != null)
                {
                    key.Close();
                }
            }

            return rst;
        }

        private bool GetMcuInfo()
        {
            // A local buffer shadows the shared setting_buf, so the read leaves that field alone.
            byte[] setting_buf = new byte[64];
            bool rst = false;

            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return rst;
            }

            Array.Clear(setting_buf, 0, setting_buf.Length);

            setting_buf[0] = 0xcc;
            setting_buf[1] = 0x60;
            // 0xCC and command 0x60 go in the buffer before the read, and the reply is read back
            // into the same 64 bytes.
            int read_data = InvkGHidApi.ReadDataFromDevice(m_vid, m_pid, (byte)devHandle, setting_buf, 64);

            if (read_data > 0)
            {
                // The result of GetFwVersion is ignored, and a parse failure inside
                // ByteArray_To_IT8297_Info is only logged, so any positive read count makes this
                // return true.
                ByteArray_To_IT8297_Info(setting_buf);
                GetFwVersion();
                rst = true;
            }

            return rst;
        }

        /// <summary>
        /// Maps a size code to an LED count: 0 to 4 give 32, 64, 256, 512 and 1024, and anything
        /// else gives 0.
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
        /// Each strip's code sits in its own nibble. For example, 0x21 gives strip 0 code 1 (64
        /// LEDs) and strip 1 code 2 (256). A strip index other than 0 or 1 gives 0.
        /// </summary>
        private uint GetStripLedCount(uint uVal, int iStrip)
        {
            uint uRst = 0;

            switch (iStrip)
            {
                case 0:
                    uRst = GetLedCount(uVal & 0x0F);
                    break;
                case 1:
                    uRst = GetLedCount((uVal >> 4) & 0x0F);
                    break;
                default:
                    return 0;
            }

            return uRst;
        }

        /// <summary>
        /// Sends command 0x32 with the strip-control byte, but after the first call it skips the
        /// write when the value matches the last one sent, and it returns true when skipping. -1
        /// casts to 0xFF; if that differs from the stored value, the stored value is kept and
        /// resent, so -1 repeats the last setting.
        /// </summary>
        private bool Enable_DLedStripCtrl(int CtrlBit, bool bUseMutex=true)
        {
            byte[] setting_buffer = new byte[64];
            Mutex g_globalMutex2 = null;
            bool createNew = false;

            if (bFirstRun)
            {
                bFirstRun = false;
                strip_ctrl_bit = (byte)CtrlBit;
            }
            else
            {
                if (strip_ctrl_bit == (byte)CtrlBit)
                {
                    return true;
                }

                if (CtrlBit != -1)
                {
                    strip_ctrl_bit = (byte)CtrlBit;
                }               
            }

            setting_buffer[0] = m_reportId;
            setting_buffer[1] = 0x32;
            setting_buffer[2] = strip_ctrl_bit;

            if (bUseMutex)
            {
                g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
                if (createNew == false)
                {
                    g_globalMutex2.WaitOne();
                }
            }

            int result = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buffer, (byte)uFeatureLength);

            if (g_globalMutex2 != null)
            {
                g_globalMutex2.ReleaseMutex();
            }

            if (result != 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Splits a value into four bytes, lowest first. For example, 0x00AABBCC stores CC, BB, AA,
        /// 00 from start_idx onward.
        /// </summary>
        private void FillCalValue(uint uVal, int start_idx)
        {
            for (int i = 0; i < 4; i++)
            {
                int iBit = i * 8;
                byte tmp = (byte)(uVal >> iBit);
                cal_strip_default[start_idx + i] = tmp;
            }
        }

        /// <summary>
        /// Copies the first three working bytes of the division's group into the strip correction
        /// as B, G, R. That order matches FillCalValue's lowest-byte-first split, where the low
        /// byte is blue. Division 0 and other values change nothing.
        /// </summary>
        public void UpdateCorrectionValue()
        {
            int offset = -1;
            switch (fb_calibr_divis)
            {
                case 8:
                    offset = 0;
                    Cal_For_DStrip0.B = cal_strip[offset];
                    Cal_For_DStrip0.G = cal_strip[offset + 1];
                    Cal_For_DStrip0.R = cal_strip[offset + 2];
                    break;
                case 12:
                    offset = 4;
                    Cal_For_DStrip1.B = cal_strip[offset];
                    Cal_For_DStrip1.G = cal_strip[offset + 1];
                    Cal_For_DStrip1.R = cal_strip[offset + 2];
                    break;
            }
        }

        private void ByteArray_To_IT8297_Info(byte[] ary)
        {
            // Pinning keeps the array at a fixed address while it is marshalled into the struct;
            // the finally block releases the pin.
            GCHandle handle = GCHandle.Alloc(ary, GCHandleType.Pinned);

            try
            {
                it8297_info = (LEDBox_IT8297_Info)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(LEDBox_IT8297_Info));

                // Both strip limits start at 20, whatever the info report says.
                STRIP0_MAX_LED_COUNT = STRIP1_MAX_LED_COUNT = 20;
                FillCalValue(it8297_info.CalStrip0, 0);
                FillCalValue(it8297_info.CalStrip1, 4);
                FillCalValue(it8297_info.RGBCali, 8);
                // The working calibration starts equal to the device's defaults.
                Array.Copy(cal_strip_default, cal_strip, cal_strip.Length);

                // R comes from bits 16 to 23, G from 8 to 15 and B from 0 to 7. Strip 1 first
                // takes strip 0's values and then gets its own from CalStrip1 just below.
                Cal_For_DStrip0.R = Cal_For_DStrip1.R = (byte)((it8297_info.CalStrip0 >> 16) & 0xff);
                Cal_For_DStrip0.G = Cal_For_DStrip1.G = (byte)((it8297_info.CalStrip0 >> 8) & 0xff);
                Cal_For_DStrip0.B = Cal_For_DStrip1.B = (byte)(it8297_info.CalStrip0 & 0xff);               

                Cal_For_DStrip1.R = (byte)((it8297_info.CalStrip1 >> 16) & 0xff);
                Cal_For_DStrip1.G = (byte)((it8297_info.CalStrip1 >> 8) & 0xff);
                Cal_For_DStrip1.B = (byte)(it8297_info.CalStrip1 & 0xff);

                Cal_For_RGBStrip.R = (byte)((it8297_info.RGBCali >> 16) & 0xff);
                Cal_For_RGBStrip.G = (byte)((it8297_info.RGBCali >> 8) & 0xff);
                Cal_For_RGBStrip.B = (byte)(it8297_info.RGBCali & 0xff);
            }
            catch (Exception ex)
            {
                // On failure, the info and calibration fields keep their earlier values.
                LogFile.wrLog("[ex257]: Conver to IT8297_Info fail, " + ex.Message, true);
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Get Mcu version form EC register.
        /// </summary>
        /// <returns></returns>
        private bool GetFwVersion()
        {
            // Reverses the byte order of FW_Ver and reads the result as a uint. For a four-byte
            // field, 0x01020304 becomes 0x04030201 on a little-endian machine. If the info was
            // never parsed, FW_Ver is still its default.
            bool bSuccess = true;

            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return false;
            }

            try
            {
                byte[] FW_Addr = BitConverter.GetBytes(it8297_info.FW_Ver);
                Array.Reverse(FW_Addr);
                uFwVer = BitConverter.ToUInt32(FW_Addr, 0);
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex624]: GetFwVersion() fail, " + ex.Message, true);
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Builds the report as 0xCC, a command byte, then the marshalled setting_data from offset
        /// 2. With iDivis -1 it sends all 16 zone commands; otherwise it sends only
        /// commandOrder[iDivis]. The named mutex is taken here whatever bUseMutex says; a caller
        /// already holding it re-enters it on the same thread.
        /// </summary>
        private uint write_to_mcu(int iDivis=-1, bool bUseMutex = true)
        {

            uint rst = ERROR_SUCCESS;
            int ret = 0;
            Mutex g_globalMutex2 = null;
            bool createNew = false;

            if (uConnected == ERROR_INVALID_OPERATION)
            {
                return ERROR_INVALID_OPERATION;
            }

            try
            {
                int rawSize = Marshal.SizeOf(typeof(DataFormat_8297));
                byte[] rawData = new byte[rawSize];
                IntPtr ptr = Marshal.AllocHGlobal(rawSize);
                Marshal.StructureToPtr(setting_data, ptr, true);
                Marshal.Copy(ptr, rawData, 0, rawSize);
                Marshal.FreeHGlobal(ptr);
                
                Array.Clear(setting_buf, 0, setting_buf.Length);
                setting_buf[0] = 0xCC;
                // The struct bytes start at offset 2, so their first bytes are overwritten below
                // with the zone-select bits.
                Array.Copy(rawData, 0, setting_buf, 2, rawData.Length);

                g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
                if (createNew == false)
                {
                    g_globalMutex2.WaitOne();
                }

                if (iDivis == -1)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        setting_buf[1] = commandOrder[j];
                        // Zones 0 to 7 set bit j in byte 2. Zones 8 to 15 clear byte 2 and set bit
                        // j-8 in byte 3; for example, j = 10 gives 0x00 and 0x04. Because the loop
                        // counts upward, byte 3 keeps the struct's own value for every j below 8.
                        if (j < 8)
                        {
                            setting_buf[2] = (byte)(0x01 << j);
                        }
                        else
                        {
                            setting_buf[2] = 0;
                            setting_buf[3] = (byte)(0x01 << (j - 8));
                        }
                        ret = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);
                    }
                }
                else
                {
                    setting_buf[1] = commandOrder[iDivis];
                    if (iDivis < 8)
                    {
                        setting_buf[2] = (byte)(0x01 << iDivis);
                    }
                    else
                    {
                        setting_buf[2] = 0;
                        setting_buf[3] = (byte)(0x01 << (iDivis - 8));
                    }


                    ret = InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buf, (byte)uFeatureLength);
                }               


                // With iDivis -1, only the last zone's write decides the result.
                if (ret != 1)
                {
                    rst = ERROR_INVALID_OPERATION;
                }
            }
            catch(Exception ex)
            {
                LogFile.wrLog("[ex958]: write_to_mcu(), " + ex.Message, true);
                rst = ERROR_INVALID_OPERATION;
            }
            finally
            {
                // Runs on both the normal and the exception path, so the mutex is always released.
                if (g_globalMutex2 != null)
                {
                    g_globalMutex2.ReleaseMutex();
                }
            }


            return rst;
        }

        /// <summary>
        /// An out-of-range level falls back to 6, which maps to 70 percent.
        /// </summary>
        private int IsValid_Brightness(int bri)
        {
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
        /// An out-of-range level keeps the current sp_level instead of substituting a fixed value.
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



        /// <summary>
        /// Maps a digital division to its position in its strip: 8 to 11 and 12 to 15 both map to
        /// positions 0 to 3. Any other number gives dont_care, which SetParameter refuses for
        /// divisions above 7.
        /// </summary>
        private SeletStrip getStrip(int iDiv)
        {
            switch (iDiv)
            {
                case 8:
                case 12:
                    return SeletStrip.strip0;
                case 9:
                case 13:
                    return SeletStrip.strip1;
                case 10:
                case 14:
                    return SeletStrip.strip2;
                case 11:
                case 15:
                    return SeletStrip.strip3;
                default:
                    return SeletStrip.dont_care;
            }
        }

        /// <summary>
        /// Sets flag bit (division - 8); for example, 9 gives 0x02 and 13 gives 0x20, the value of
        /// GROUP_LED_COUT. Flags accumulate, and only ClearDLedStartFlag or SetCalibrationDivis
        /// clears them.
        /// </summary>
        private void set_digi_start_bit(SeletStrip _strip, int iDivs)
        {
            switch (_strip)
            {
                case SeletStrip.strip0:
                    if (iDivs == 8)
                    {
                        d_start_bit |= 0x01;
                    }
                    else
                    {
                        d_start_bit |= 0x10;
                    }
                    break;
                case SeletStrip.strip1:
                    if (iDivs == 9)
                    {
                        d_start_bit |= 0x02;
                    }
                    else
                    {
                        d_start_bit |= GROUP_LED_COUT;
                    }
                    break;
                case SeletStrip.strip2:
                    if (iDivs == 10)
                    {
                        d_start_bit |= 0x04;
                    }
                    else
                    {
                        d_start_bit |= 0x40;
                    }
                    break;
                case SeletStrip.strip3:
                    if (iDivs == 11)
                    {
                        d_start_bit |= 0x08;
                    }
                    else
                    {
                        d_start_bit |= 0x80;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Core writer. It updates setting_data for the mode, hands digital modes to a DLEDObject,
        /// and writes either all zones or one division. -1 for colour, speed or brightness keeps
        /// the current value. Any mode not in the switch is refused before the device is touched.
        /// </summary>
        private uint SetParameter(LMode_8297 mode, int iColor, int speed_Lv, int Brightness_Lv, int Divisions=-1, bool bApplyNow = false,bool bUseMutex=true)
        {
            uint rst = ERROR_SUCCESS;

            // Zone select is cleared because write_to_mcu sets the bits itself for each command.
            setting_data.Zone_Sel0 = setting_data.Zone_Sel1 = 0;

            if (iColor != -1)
            {
                // Only the low 24 bits are kept; for example, 0xFF123456 becomes 0x123456.
                setting_data.dwColor0 = (uint)(iColor & 0xFFFFFF);
            }

            if (speed_Lv != -1)
            {
                sp_level = Valid_Speed(speed_Lv);
            }

            if (Brightness_Lv != -1)
            {
                bri_level = IsValid_Brightness(Brightness_Lv);
            }

            SeletStrip stripGrp = SeletStrip.dont_care;
            // Divisions above 7 must be 8 to 15; other values return before anything is written.
            if (Divisions > 7)
            {
                stripGrp = getStrip(Divisions);
                if (stripGrp == SeletStrip.dont_care)
                {
                    return ERROR_INVALID_OPERATION;
                }
            }


            switch (mode)
            {
                case LMode_8297.Static:
                    setting_data.Mode_Sel = (byte)mode;
                    // Static mode needs no time base; only brightness comes from the level.
                    setting_data.wTime_base0 = 0;
                    setting_data.MaxBrightness = LedBrightness[bri_level];
                    break;
                case LMode_8297.Pulse:
                    setting_data.Mode_Sel = (byte)mode;
                    setting_data.wTime_base0 = (ushort)PluseTiming[sp_level, 0];
                    setting_data.wTime_base1 = (ushort)PluseTiming[sp_level, 1];
                    setting_data.wTime_base2 = (ushort)PluseTiming[sp_level, 2];
                    // Pulse always uses full brightness, so the brightness level has no effect in
                    // this mode.
                    setting_data.MaxBrightness = 100;
                    setting_data.CtrlVal0 = 0;
                    setting_data.CtrlVal1 = 1;
                    break;
                case LMode_8297.Flash:
                    setting_data.Mode_Sel = (byte)mode;
                    setting_data.wTime_base0 = (ushort)FlashTiming[sp_level, 0];
                    setting_data.wTime_base1 = (ushort)FlashTiming[sp_level, 1];
                    setting_data.wTime_base2 = (ushort)FlashTiming[sp_level, 2];
                    setting_data.MaxBrightness = LedBrightness[bri_level];
                    setting_data.CtrlVal0 = 0;
                    setting_data.CtrlVal1 = 1;
                    setting_data.CtrlOem0 = 1;
                    break;
                case LMode_8297.DFlash:
                    // Double flash is sent as mode 3, with CtrlOem0 2 where Flash uses 1.
                    setting_data.Mode_Sel = 3;
                    setting_data.wTime_base0 = (ushort)DFlashTiming[sp_level, 0];
                    setting_data.wTime_base1 = (ushort)DFlashTiming[sp_level, 1];
                    setting_data.wTime_base2 = (ushort)DFlashTiming[sp_level, 2];
                    setting_data.MaxBrightness = LedBrightness[bri_level];
                    setting_data.CtrlVal0 = 0;
                    setting_data.CtrlVal1 = 1;
                    setting_data.CtrlOem0 = 2;
                    break;
                case LMode_8297.ColorCycle:
                    setting_data.Mode_Sel = (byte)mode;
                    setting_data.wTime_base0 = (ushort)CycleTiming[sp_level, 0];
                    setting_data.wTime_base1 = (ushort)CycleTiming[sp_level, 1];
                    setting_data.MaxBrightness = LedBrightness[bri_level];
                    setting_data.CtrlVal0 = 7;
                    break;
                case LMode_8297.Transition:
                    // Sets only the mode and a fixed time base; colour, brightness and other
                    // fields stay as they were.
                    setting_data.Mode_Sel = 1;
                    setting_data.wTime_base0 = 800;
                    break;
                case LMode_8297.SWave:
                    LEDTime led = new LEDTime((ushort)WaveTiming[sp_level],0,0,0);

                    // Divisions below 12, including -1, go to strip 0. With -1, stripGrp is
                    // dont_care and no start flag is set.
                    if (Divisions < 12)
                    {
                        digit_strip0.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor, 0, led, 0);
                    }
                    else
                    {
                        digit_strip1.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor, 0, led, 0);
                    }
                    set_digi_start_bit(stripGrp, Divisions);
                    break;
                case LMode_8297.StarSlide:
                    led = new LEDTime((ushort)StarSlideTiming[sp_level], 0, 0, 0);
                    if (Divisions < 12)
                    {
                        digit_strip0.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor,0, led,0);
                    }
                    else
                    {
                        digit_strip1.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor,0, led,0);
                    }
                    set_digi_start_bit(stripGrp, Divisions);
                    break;
                case LMode_8297.SMeteor:
                    led = new LEDTime((ushort)MeteorTiming[sp_level], 0, 0, 0);
                    if (Divisions < 12)
                    {
                        digit_strip0.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor, 0, led, 0);
                    }
                    else
                    {
                        digit_strip1.InitDLEDeffect(stripGrp, mode, sp_level, bri_level,iColor, 0, led, 0);
                    }
                    set_digi_start_bit(stripGrp, Divisions);
                    break;
                case LMode_8297.Shaking:
                    led = new LEDTime((ushort)ShakingTiming[sp_level], 0, 0, 0);
                    if (Divisions < 12)                    
                        digit_strip0.InitDLEDeffect(stripGrp, mode, sp_level, bri_level,iColor, 0, led, 0);                    
                    else
                        digit_strip1.InitDLEDeffect(stripGrp, mode, sp_level, bri_level,iColor,0, led, 0);
                    set_digi_start_bit(stripGrp, Divisions);
                    break;
                case LMode_8297.Recover:
                    led = new LEDTime((ushort)RecoverTiming[sp_level], 0, 0, 0);
                    if (Divisions < 12)
                    {
                        digit_strip0.InitDLEDeffect(stripGrp, mode, sp_level, bri_level,iColor, 0, led, 0);
                    }
                    else
                    {
                        digit_strip1.InitDLEDeffect(stripGrp, mode, sp_level, bri_level,iColor, 0, led, 0);
                    }
                    set_digi_start_bit(stripGrp, Divisions);
                    break;
                case LMode_8297.DoubleMeteor:
                    led = new LEDTime((ushort)DoubleMeteorTiming[sp_level], 0, 0, 0);
                    if (Divisions < 12)                    
                        digit_strip0.InitDLEDeffect(stripGrp, mode, sp_level, bri_level,iColor, 0, led, 0);                    
                    else                    
                        digit_strip1.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor, 0, led, 0);
                    
                    set_digi_start_bit(stripGrp, Divisions);
                    break;
                case LMode_8297.ColorStack:
                    led = new LEDTime((ushort)ColorStackTiming[sp_level], 0, 0, 0);
                    if (Divisions < 12)                    
                        digit_strip0.InitDLEDeffect(stripGrp, mode, sp_level, bri_level,iColor, 0, led, 0);                    
                    else                    
                        digit_strip1.InitDLEDeffect(stripGrp, mode, sp_level, bri_level,iColor, 0, led, 0);
                    
                    set_digi_start_bit(stripGrp, Divisions);
                    break;
                case LMode_8297.ColorStack_Mono:
                    led = new LEDTime((ushort)ColorStackTiming[sp_level], 0, 0, 0);
                    if (Divisions < 12)
                    {
                        digit_strip0.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor, 0, led, 0);
                    }
                    else
                    {
                        digit_strip1.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor, 0, led, 0);
                    }
                    
                    set_digi_start_bit(stripGrp, Divisions);
                    break;
                case LMode_8297.ColorRain://---Digital---//
                    led = new LEDTime((ushort)ColorRainTiming[sp_level], 0, 0, 0);
                    if (Divisions < 12)
                    {
                        digit_strip0.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor, 0, led, 0);                      
                    }
                    else
                    {
                        digit_strip1.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor, 0, led, 0);
                    }
                    set_digi_start_bit(stripGrp, Divisions);
                    break;
                case LMode_8297.ColorRain_Mono:
                    led = new LEDTime((ushort)ColorRainTiming[sp_level], 0, 0, 0);
                    if (Divisions < 12)
                    {
                        digit_strip0.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor, 0, led, 0);                        
                    }
                    else
                    {
                        digit_strip1.InitDLEDeffect(stripGrp, mode, sp_level, bri_level, iColor, 0, led, 0);
                    }
                    set_digi_start_bit(stripGrp, Divisions);
                    break;

                default:
                    return ERROR_INVALID_OPERATION;
            }

            Mutex g_globalMutex2 = null;
            bool createNew = false;

            if (bUseMutex)
            {
                g_globalMutex2 = new Mutex(true, mcuMutex, out createNew);
                if (createNew == false)
                {
                    g_globalMutex2.WaitOne();
                }
            }

            // Outside advanced mode, all 16 zones get the record. In advanced mode, only this
            // division is written, and modes whose byte value is 100 or more skip the hardware
            // write entirely.
            if (!bInAdvMode)
                rst = write_to_mcu(-1,false);
            else
                if ((byte)mode < 100)
                rst = write_to_mcu(Divisions, false);

            // With bApplyNow, the returned status is Apply's and the write result is discarded.
            if (bApplyNow)
            {
                rst = Apply(-1,false);
            }

            if (g_globalMutex2 != null)
            {
                g_globalMutex2.ReleaseMutex();
            }

            return rst;
        }

        /// <summary>
        /// Turns a size code into a count (1 to 4 give 64, 256, 512, 1024, and anything else 32),
        /// stores it for the strip, and sends command 0x34 without taking the mutex. The code goes
        /// into the low nibble for strip 0 and the high nibble otherwise.
        /// </summary>
        private bool SetDLedOutputCount(int sel_strip,int iVal)
        {
            byte[] setting_buffer = new byte[64];

            // The other nibble comes from the low byte of STRIP0_MAX_LED_COUNT as it stood before
            // this call. For example, a count of 20 (0x14) with strip 0 and code 2 sends 0x12.
            byte dlStripVal = (byte)STRIP0_MAX_LED_COUNT;
            uint uStripLedCount;

            switch (iVal)
            {
                case 1:
                    uStripLedCount = 64;
                    break;
                case 2:
                    uStripLedCount = 256;
                    break;
                case 3:
                    uStripLedCount = 512;
                    break;
                case 4:
                    uStripLedCount = 1024;
                    break;
                default:
                    uStripLedCount = 32;
                    break;
            }

            if (sel_strip == 0)
            {
                STRIP0_MAX_LED_COUNT = uStripLedCount;
                dlStripVal &= 0xF0;
                dlStripVal |= (byte)iVal;
            }
            else
            {
                STRIP1_MAX_LED_COUNT = uStripLedCount;
                dlStripVal &= 0x0F;
                dlStripVal |= (byte)(iVal << 4);
            }

            setting_buffer[0] = m_reportId;
            setting_buffer[1] = 0x34;
            setting_buffer[2] = dlStripVal;
            if (InvkGHidApi.WriteDataToDevice(m_vid, m_pid, (byte)devHandle, setting_buffer, (byte)uFeatureLength) != 1)
            {
                return false;
            }


            return true;
        }



        private void SetDStripParam(LED_Strip _strip,LMode_8297 _LMode, int iSp)
        {
            // Replaces the stored ModeParam for one strip; any other strip value is ignored.
            switch (_strip)
            {
                case LED_Strip.Strip_0:
                    paramStrip0 = new ModeParam(_strip, _LMode, iSp);    
                    break;
                case LED_Strip.Strip_1:
                    paramStrip1 = new ModeParam(_strip, _LMode,  iSp);
                    break;
                default:
                    break;
            }
        }

        private void StopDLED()
        {
            // The null checks let this run even when construction could not create the strips.
            if (digit_strip0 != null)
            {
                digit_strip0.StopLEDeffect();
            }

            if(digit_strip1!=null)
            {
                digit_strip1.StopLEDeffect();
            }
        }

        /// <summary>
        /// Convert Argb to Color.
        /// </summary>
        /// <param name="_uColor"></param>
        /// <returns></returns>
        private Color UIntToColor(uint _uColor)
        {
            // Splits ARGB by bytes; for example, 0x80FF0000 gives alpha 128, red 255, green 0,
            // blue 0.
            byte A = (byte)(_uColor >> 24);
            byte R = (byte)(_uColor >> 16);
            byte G = (byte)(_uColor >> 8);
            byte B = (byte)(_uColor);

            return Color.FromArgb(A,R, G, B);
        }

    }
}
