/*
 * Drives up to four addressable LED strips of 20 LEDs each on a HID device. It turns an effect
 * selection into a repeating cycle of 60-byte RGB frames per strip and streams them out.
 * InitDLEDeffect stores per-strip parameters and fills either a frame list parsed from an embedded
 * XML scenario or wave data; Init_DGStaticMode and Init_DGPulseMode offer two other fills.
 * StartLEDeffect then starts one producer thread per selected strip, which writes frames into that
 * strip's lock-guarded display_bufferN. It also starts one show thread that, about every 20 ms,
 * copies the selected strips into the shared 240-byte g_display_buffer and sends each strip as two
 * 64-byte HID reports. Initialization must come before StartLEDeffect, since each producer reads
 * its frame list and timing when it starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Drawing;
using System.Xml;
using System.IO;


namespace LedLib2.IT8297
{
    /// <summary>
    /// D-LED 功能物件
    /// </summary>
    public class DLEDObject
    {
        #region Private 變數
        /// <summary>
        /// Result codes of InitDLEDeffect and GetScenario: ERROR_SUCCESS on success,
        /// ERROR_INVALID_OPERATION for an unknown strip or mode, a failed XML read or a group size
        /// below 1.
        /// </summary>
        internal const UInt32 ERROR_SUCCESS = 0;
        internal const UInt32 ERROR_INVALID_OPERATION = 4317;
        /// <summary>
        /// Holds the whole four-strip image: 4 strips × STRIP_BUFFER_SIZE (60) = 240 bytes, with
        /// strip n starting at StripOffset[n].
        /// </summary>
        internal const int DISPLAY_BUFFER_SIZE = 240;
        internal const int STRIP_MAX_LED_COUNT = 20;
        /// <summary>
        /// Bytes per strip frame, 20 LEDs × 3 color bytes = 60. Every scenario frame,
        /// display_bufferN and wave buffer is sized to this.
        /// </summary>
        internal const int STRIP_BUFFER_SIZE = STRIP_MAX_LED_COUNT * 3;

        /// <summary>
        /// Written as byte 0 of every packet built by inner_out_led.
        /// </summary>
        private byte m_reportId = 0xCC;
        /// <summary>
        /// Passed with m_vid and m_pid to every InvkGHidApi.WriteDataToDevice call.
        /// </summary>
        private byte hDevice;
        /// <summary>
        /// times3 is how many packets one strip needs, and iLed3 is the data byte count of the last
        /// one. The constructor fixes both and inner_out_led reads them.
        /// </summary>
        private int times3;
        private int iLed3;

        /// <summary>
        /// Shared by all strips. GetScenario overwrites it from the XML node on each call and uses
        /// it only for the strip being built in that call.
        /// </summary>
        private int group_led_count;
        /// <summary>
        /// A nonzero value reverses each LED group's color order in GetScenario. Every
        /// InvokeDLEDeffect call sets it, and it is shared across strips.
        /// </summary>
        private int iDirection2;
        /// <summary>
        /// When true, digit color codes in scenario strings map to the foreground color instead of
        /// the rainbow palette. InitDLEDeffect resets it to false and sets it only for the _Mono
        /// modes.
        /// </summary>
        private bool bColorToMonoc;
        /// <summary>
        /// While true, Out_LED sends nothing. The producer and show threads keep running, so output
        /// resumes with current frames once the flag is cleared.
        /// </summary>
        private bool bSFInUse;

        /// <summary>
        /// Assembled image read by inner_out_led. Just before sending, the show thread fills each
        /// enabled strip's 60-byte slot from display_bufferN.
        /// </summary>
        private byte[] g_display_buffer = new byte[DISPLAY_BUFFER_SIZE];
        /// <summary>
        /// Per-strip handoff frames. Producer threads and CopyWaveData write them and the show
        /// thread reads them, each time under the matching display_buff_tokenN lock in
        /// access_display_buffer.
        /// </summary>
        private byte[] display_buffer0 = new byte[STRIP_BUFFER_SIZE];
        private byte[] display_buffer1 = new byte[STRIP_BUFFER_SIZE];
        private byte[] display_buffer2 = new byte[STRIP_BUFFER_SIZE];
        private byte[] display_buffer3 = new byte[STRIP_BUFFER_SIZE];
        /// <summary>
        /// Reused for each outgoing packet. Only inner_out_led touches it, and that runs on the
        /// show thread.
        /// </summary>
        private byte[] HID_Package = new byte[64];
        private byte[] tmpBuf = new byte[STRIP_BUFFER_SIZE];
        private byte[] NullBuf = new byte[8];

        // For Thread operation
        private Thread UpdStrip0Thd, UpdStrip1Thd, UpdStrip2Thd, UpdStrip3Thd;
        private Thread ShowFrameThd;
        /// <summary>
        /// Scratch frames that CopyWaveData assembles from the strip's WaveObject before copying
        /// them into display_bufferN.
        /// </summary>
        private byte[] strip0_wave_buff = new byte[STRIP_BUFFER_SIZE];
        private byte[] strip1_wave_buff = new byte[STRIP_BUFFER_SIZE];
        private byte[] strip2_wave_buff = new byte[STRIP_BUFFER_SIZE];
        private byte[] strip3_wave_buff = new byte[STRIP_BUFFER_SIZE];


        /// <summary>
        /// Vendor and product IDs passed with hDevice on every HID write.
        /// </summary>
        private ushort m_vid = 0x048D;  // 1165
        private ushort m_pid = 0x8297;  // 33431
        /// <summary>
        /// Start of each strip's slot in g_display_buffer: 0, 60, 120 and 180. This value is also
        /// the starting offset sent in the strip's first packet header.
        /// </summary>
        private int[] StripOffset = new int[] { 0*STRIP_BUFFER_SIZE, 1*STRIP_BUFFER_SIZE, 2*STRIP_BUFFER_SIZE, 3*STRIP_BUFFER_SIZE };

        // Each Strip have their own private obj for thread lock.
        private Object display_buff_token0 = new Object();
        private Object display_buff_token1 = new Object();
        private Object display_buff_token2 = new Object();
        private Object display_buff_token3 = new Object();

        /// <summary>
        /// Cast to byte and written as byte 1 of every packet.
        /// </summary>
        public LED_Strip DLed { get; private set; }
        /// <summary>
        /// Handed to each myColorObj and WaveObject this class initializes, so every color passes
        /// through the same calibration.
        /// </summary>
        private RGBCalibration RGBCal;
        /// <summary>
        /// The assembly from which GetScenario opens the embedded scenario XML resource.
        /// </summary>
        private Assembly _assembly;

        /// <summary>
        /// Frame lists that the producer threads play in a loop. GetScenario adds 60-byte frames,
        /// and Init_DGPulseMode appends one GetArray result per lightness step.
        /// </summary>
        private List<byte[]> lstDLedScene0 = new List<byte[]>();
        private List<byte[]> lstDLedScene1 = new List<byte[]>();
        private List<byte[]> lstDLedScene2 = new List<byte[]>();
        private List<byte[]> lstDLedScene3 = new List<byte[]>();

        /// <summary>
        /// Seven-color palettes that InitRainbowColorData fills for the rainbow modes. Index n
        /// serves digit code 'n' in GetScenario.
        /// </summary>
        private List<myColorObj> lstRainbow0 = new List<myColorObj>(7);
        private List<myColorObj> lstRainbow1 = new List<myColorObj>(7);
        private List<myColorObj> lstRainbow2 = new List<myColorObj>(7);
        private List<myColorObj> lstRainbow3 = new List<myColorObj>(7);

        // Each Strip have their own LED Mode-----------
        FBoxLModeParam param_strip0 = new FBoxLModeParam();
        FBoxLModeParam param_strip1 = new FBoxLModeParam();
        FBoxLModeParam param_strip2 = new FBoxLModeParam();
        FBoxLModeParam param_strip3 = new FBoxLModeParam();

        /// <summary>
        /// Wave generators used in SWave mode. Their wStep also sets the producer thread's wait per
        /// step.
        /// </summary>
        WaveObject Strip0_WavObj = new WaveObject();
        WaveObject Strip1_WavObj = new WaveObject();
        WaveObject Strip2_WavObj = new WaveObject();
        WaveObject Strip3_WavObj = new WaveObject();

        #endregion


        #region CTOR
        /// <summary>
        /// Keeps the strip id, device handle and calibration, and fixes how one 60-byte strip is
        /// split into packets.
        /// </summary>
        public DLEDObject(LED_Strip strip, byte hDev, RGBCalibration _rgbCal)
        {
            DLed = strip;
            hDevice = hDev;
            RGBCal = _rgbCal;

            // Calculate the data packages of each strip need to send. (60 = 20 (LEDs) * 3 (colors))
            //------------- strip data --------------------
            // Send 57 bytes/package.
            // For strip has 20 LEDs (60 bytes), it needs to be divided into 2+contine
            times3 = 1;
            // 60 bytes go out in packets of up to 57 data bytes: one full packet plus a remainder
            // of 3. So times3 ends at 2 and iLed3 = 3.
            iLed3 = 3;
            if (iLed3 != 0) { times3++; }
            // Kept so GetScenario can open the embedded scenario XML from this assembly.
            _assembly = Assembly.GetExecutingAssembly();
        }
        #endregion


        #region Start/StopLEDeffect
        /// <summary>
        /// 啓動 LED Effects
        /// </summary>
        public void StartLEDeffect(byte start_bit)
        {
            // New Thread objects are created on each call because a Thread cannot be started
            // twice. All five are created even when their bit is clear.
            UpdStrip0Thd = new Thread(new ThreadStart(update_strip_frame_thread0));
            UpdStrip1Thd = new Thread(new ThreadStart(update_strip_frame_thread1));
            UpdStrip2Thd = new Thread(new ThreadStart(update_strip_frame_thread2));
            UpdStrip3Thd = new Thread(new ThreadStart(update_strip_frame_thread3));
            ShowFrameThd = new Thread(new ParameterizedThreadStart(show_frame_thread));
            // Background threads do not keep the process alive. Each of these loops forever and
            // ends only when StopLEDeffect aborts it or the process exits.
            UpdStrip0Thd.IsBackground = true;
            UpdStrip1Thd.IsBackground = true;
            UpdStrip2Thd.IsBackground = true;
            UpdStrip3Thd.IsBackground = true;
            ShowFrameThd.IsBackground = true;

            // Start Threads
            if ((start_bit & 0x01) != 0) { UpdStrip0Thd.Start(); }
            if ((start_bit & 0x02) != 0) { UpdStrip1Thd.Start(); }
            if ((start_bit & 0x04) != 0) { UpdStrip2Thd.Start(); }
            if ((start_bit & 0x08) != 0) { UpdStrip3Thd.Start(); }
            // The show thread always starts and reads start_bit the same way as the checks above:
            // bit n selects strip n, so 0x05 means strips 0 and 2. The value is passed boxed as a
            // byte.
            ShowFrameThd.Start(start_bit);
        }

        /// <summary>
        /// 停止 LED Effects
        /// </summary>
        public void StopLEDeffect()
        {
            // Stop Threads
            if ((UpdStrip0Thd != null) && (UpdStrip0Thd.IsAlive)) { UpdStrip0Thd.Abort(); UpdStrip0Thd = null; }
            // A thread that is no longer alive keeps its reference here; StartLEDeffect replaces
            // all five anyway.
            if ((UpdStrip1Thd != null) && (UpdStrip1Thd.IsAlive)) { UpdStrip1Thd.Abort(); UpdStrip1Thd = null; }
            if ((UpdStrip2Thd != null) && (UpdStrip2Thd.IsAlive)) { UpdStrip2Thd.Abort(); UpdStrip2Thd = null; }
            if ((UpdStrip3Thd != null) && (UpdStrip3Thd.IsAlive)) { UpdStrip3Thd.Abort(); UpdStrip3Thd = null; }
            if ((ShowFrameThd != null) && (ShowFrameThd.IsAlive)) { ShowFrameThd.Abort(); ShowFrameThd = null; }
        }
        #endregion


        #region InitDLEDeffect 初始化
        /// <summary>
        /// 取得 Scenario xml，並且計算需要送出幾個 packages
        /// </summary>
        /// <param name="selStrip"></param>
        /// <param name="_LMode"></param>
        /// <param name="_sp_Lv"></param>
        /// <param name="_bri_Lv"></param>
        /// <param name="fgColor"></param>
        /// <param name="bgColor"></param>
        /// <param name="lTime"></param>
        /// <param name="_direction"></param>
        /// <returns></returns>
        public UInt32 InitDLEDeffect(SeletStrip selStrip, LMode_8297 _LMode, int _sp_Lv, int _bri_Lv, int fgColor, int bgColor, LEDTime lTime, int _direction = 0)
        {
            // Steps: validate the strip and clear its frame list; by mode, pick the scenario node
            // or prepare wave and palette data; then store the parameters and build the frames
            // through GetScenario.
            UInt32 retVal = ERROR_SUCCESS;
            string sXMLnode = "";
            Color tfg, tbg;

            // The int is read as packed ARGB bytes. For example, 0x00FF8000 gives A=0, R=255,
            // G=128, B=0.
            tfg = UIntToColor((UInt32)fgColor);
            tbg = UIntToColor((UInt32)bgColor);
            // Both colors carry the caller's brightness level. Scenario codes without their own
            // level use these objects unchanged.
            myColorObj fg = new myColorObj(tfg.R, tfg.G, tfg.B, _bri_Lv, RGBCal);
            myColorObj bg = new myColorObj(tbg.R, tbg.G, tbg.B, _bri_Lv, RGBCal);

            // Both are instance fields shared by all strips, and only GetScenario reads them,
            // within this call.
            bColorToMonoc = false;  // for color monochrome
            iDirection2 = _direction;

            // The strip's old frames are dropped here, before the mode is checked. An unsupported
            // mode therefore leaves the strip with an empty frame list.
            switch (selStrip)
            {
                case SeletStrip.strip0:
                    if (lstDLedScene0.Count > 0) { lstDLedScene0.Clear(); }
                    break;
                case SeletStrip.strip1:
                    if (lstDLedScene1.Count > 0) { lstDLedScene1.Clear(); }
                    break;
                case SeletStrip.strip2:
                    if (lstDLedScene2.Count > 0) { lstDLedScene2.Clear(); }
                    break;
                case SeletStrip.strip3:
                    if (lstDLedScene3.Count > 0) { lstDLedScene3.Clear(); }
                    break;
                default:
                    // An unknown strip returns before any parameter or list is changed.
                    return ERROR_INVALID_OPERATION;
            }

            switch (_LMode)
            {
                // Wave mode reads no XML. The strip's WaveObject is set up and its first frame
                // goes straight into display_bufferN through CopyWaveData.
                case LMode_8297.SWave:
                    switch (selStrip)
                    {
                        case SeletStrip.strip0:
                            param_strip0.SetMembers(selStrip, _LMode, fgColor, bgColor, _sp_Lv, _bri_Lv, lTime, RGBCal);
                            Strip0_WavObj.Init_Data(_bri_Lv, _sp_Lv, 1, RGBCal);
                            CopyWaveData(selStrip);
                            break;
                        case SeletStrip.strip1:
                            param_strip1.SetMembers(selStrip, _LMode, fgColor, bgColor, _sp_Lv, _bri_Lv, lTime, RGBCal);
                            Strip1_WavObj.Init_Data(_bri_Lv, _sp_Lv, 1, RGBCal);
                            CopyWaveData(selStrip);
                            break;
                        case SeletStrip.strip2:
                            param_strip2.SetMembers(selStrip, _LMode, fgColor, bgColor, _sp_Lv, _bri_Lv, lTime, RGBCal);
                            Strip2_WavObj.Init_Data(_bri_Lv, _sp_Lv, 1, RGBCal);
                            CopyWaveData(selStrip);
                            break;
                        case SeletStrip.strip3:
                            param_strip3.SetMembers(selStrip, _LMode, fgColor, bgColor, _sp_Lv, _bri_Lv, lTime, RGBCal);
                            Strip3_WavObj.Init_Data(_bri_Lv, _sp_Lv, 1, RGBCal);
                            CopyWaveData(selStrip);
                            break;
                    }
                    break;
                case LMode_8297.StarSlide:
                    // These modes only select the XML scenario node; GetScenario builds their
                    // frames below.
                    sXMLnode = "scenario/mode_B_star_slide";
                    break;
                case LMode_8297.SMeteor:
                    sXMLnode = "scenario/mode_D_meteor";
                    break;
                case LMode_8297.Shaking:
                    sXMLnode = "scenario/mode_E_shaking";
                    break;
                case LMode_8297.Recover:
                    // Rainbow modes refill the strip's seven-color palette at the chosen
                    // brightness, so GetScenario can map digit codes onto it.
                    sXMLnode = "scenario/mode_F_recover";
                    switch (selStrip)
                    {
                        case SeletStrip.strip0: InitRainbowColorData(_bri_Lv, ref lstRainbow0); break;
                        case SeletStrip.strip1: InitRainbowColorData(_bri_Lv, ref lstRainbow1); break;
                        case SeletStrip.strip2: InitRainbowColorData(_bri_Lv, ref lstRainbow2); break;
                        case SeletStrip.strip3: InitRainbowColorData(_bri_Lv, ref lstRainbow3); break;
                    }
                    break;
                case LMode_8297.DoubleMeteor:
                    sXMLnode = "scenario/mode_G_double_meteor";
                    break;
                case LMode_8297.ColorStack:
                    sXMLnode = "scenario/mode_H_color_stack";
                    switch (selStrip)
                    {
                        case SeletStrip.strip0: InitRainbowColorData(_bri_Lv, ref lstRainbow0); break;
                        case SeletStrip.strip1: InitRainbowColorData(_bri_Lv, ref lstRainbow1); break;
                        case SeletStrip.strip2: InitRainbowColorData(_bri_Lv, ref lstRainbow2); break;
                        case SeletStrip.strip3: InitRainbowColorData(_bri_Lv, ref lstRainbow3); break;
                    }
                    break;
                case LMode_8297.ColorStack_Mono:
                    // Uses the same scenario as ColorStack, but bColorToMonoc makes every digit
                    // code use the foreground color, so no palette is needed.
                    bColorToMonoc = true;
                    sXMLnode = "scenario/mode_H_color_stack";
                    break;
                case LMode_8297.ColorRain:
                    sXMLnode = "scenario/mode_J_color_rain";
                    switch (selStrip)
                    {
                        case SeletStrip.strip0: InitRainbowColorData(_bri_Lv, ref lstRainbow0); break;
                        case SeletStrip.strip1: InitRainbowColorData(_bri_Lv, ref lstRainbow1); break;
                        case SeletStrip.strip2: InitRainbowColorData(_bri_Lv, ref lstRainbow2); break;
                        case SeletStrip.strip3: InitRainbowColorData(_bri_Lv, ref lstRainbow3); break;
                    }
                    break;
                case LMode_8297.ColorRain_Mono:
                    bColorToMonoc = true;
                    sXMLnode = "scenario/mode_J_color_rain";
                    break;
                default:
                    // Any other mode ends here, with the strip's frame list already cleared.
                    return ERROR_INVALID_OPERATION;
            }

            // Stores, for every mode, the parameters the producer thread reads (mode and lTime),
            // then builds frames. For SWave, GetScenario returns success at once and leaves the
            // list empty.
            switch (selStrip)
            {
                case SeletStrip.strip0:
                    param_strip0.SetMembers(selStrip, _LMode, fgColor, bgColor, _sp_Lv, _bri_Lv, lTime, RGBCal);
                    retVal = GetScenario(selStrip, _LMode, sXMLnode, fg, bg, ref lstDLedScene0);
                    break;
                case SeletStrip.strip1:
                    param_strip1.SetMembers(selStrip, _LMode, fgColor, bgColor, _sp_Lv, _bri_Lv, lTime, RGBCal);
                    retVal = GetScenario(selStrip, _LMode, sXMLnode, fg, bg, ref lstDLedScene1);
                    break;
                case SeletStrip.strip2:
                    param_strip2.SetMembers(selStrip, _LMode, fgColor, bgColor, _sp_Lv, _bri_Lv, lTime, RGBCal);
                    retVal = GetScenario(selStrip, _LMode, sXMLnode, fg, bg, ref lstDLedScene2);
                    break;
                case SeletStrip.strip3:
                    param_strip3.SetMembers(selStrip, _LMode, fgColor, bgColor, _sp_Lv, _bri_Lv, lTime, RGBCal);
                    retVal = GetScenario(selStrip, _LMode, sXMLnode, fg, bg, ref lstDLedScene3);
                    break;
            }

            // ERROR_SUCCESS for SWave, otherwise the result of GetScenario.
            return retVal;
        }
        #endregion


        #region Init_DGStaticMode// ok
        /// <summary>
        /// Fills one strip with a single solid color: the foreground color from its stored
        /// parameters, repeated on all 20 LEDs. It writes straight into the strip's slot of
        /// g_display_buffer, not into display_bufferN, and takes no lock.
        /// </summary>
        public void Init_DGStaticMode(SeletStrip strip)
        {
            int i, j, k;
            byte[] pix = new byte[3];
            byte[] buf = new byte[STRIP_BUFFER_SIZE];
            // k is the strip's slot offset from StripOffset. It falls back to 0 when the enum
            // value is outside 0..3.
            k = ((int)strip >= 0 && (int)strip < StripOffset.Length) ? StripOffset[(int)strip] : 0;
            switch (strip)
            {
                case SeletStrip.strip0:
                    // Reads param_stripN, so InitDLEDeffect must already have stored this strip's
                    // colors.
                    pix = param_strip0.FgCObj.GetArray();
                    i = 0; j = 0;
                    while (i < STRIP_MAX_LED_COUNT)
                    {
                        // Each pass copies the 3 color bytes to j = 3*i, so 20 passes fill bytes
                        // 0..59.
                        Array.Copy(pix, 0, buf, j, 3);
                        i++;
                        j += 3;
                    }
                    // If the show thread is reading this strip, its next tick copies
                    // display_bufferN over this slot.
                    Array.Copy(buf, 0, g_display_buffer, k, STRIP_BUFFER_SIZE);
                    break;
                case SeletStrip.strip1:
                    pix = param_strip1.FgCObj.GetArray();
                    i = 0; j = 0;
                    while (i < STRIP_MAX_LED_COUNT)
                    {
                        Array.Copy(pix, 0, buf, j, 3);
                        i++;
                        j += 3;
                    }
                    Array.Copy(buf, 0, g_display_buffer, k, STRIP_BUFFER_SIZE);
                    break;
                case SeletStrip.strip2:
                    pix = param_strip2.FgCObj.GetArray();
                    i = 0; j = 0;
                    while (i < STRIP_MAX_LED_COUNT)
                    {
                        Array.Copy(pix, 0, buf, j, 3);
                        i++;
                        j += 3;
                    }
                    Array.Copy(buf, 0, g_display_buffer, k, STRIP_BUFFER_SIZE);
                    break;
                case SeletStrip.strip3:
                    pix = param_strip3.FgCObj.GetArray();
                    i = 0; j = 0;
                    while (i < STRIP_MAX_LED_COUNT)
                    {
                        Array.Copy(pix, 0, buf, j, 3);
                        i++;
                        j += 3;
                    }
                    Array.Copy(buf, 0, g_display_buffer, k, STRIP_BUFFER_SIZE);
                    break;
                default:
                    // An unknown strip changes nothing.
                    return;
            }
        }
        #endregion


        #region Init_DGPulseMode // ok
        /// <summary>
        /// Builds a fade list from the strip's foreground color. Hue and saturation are kept while
        /// lightness steps down from 0.5 toward 0, adding one entry per step. Entries are appended
        /// to lstDLedScene without clearing it first, so repeated calls make the list longer.
        /// </summary>
        public void Init_DGPulseMode(SeletStrip strip)
        {
            double inc = 0.01;
            double H = 0, S = 0, L = 0, lum = 0;
            byte[] pix = new byte[3];
            byte[] buf = new byte[STRIP_BUFFER_SIZE];
            int i, j, k;

            // k is the strip's enum value itself, used as the byte offset into g_display_buffer
            // below.
            k = (int)strip;
            switch (strip)
            {
                case SeletStrip.strip0:
                    //緩升
                    //===========
                    ColorUtil.RGB2HSL(Color.FromArgb(param_strip0.iFgColor), out H, out S, out L);
                    // Starting at 0.5 and dropping by 0.01 while lum stays at or above 0 gives
                    // about 50 to 51 entries. Floating-point drift decides whether the last step
                    // lands exactly on 0.
                    lum = 0.5;//最亮範圍為L 0~0.5,L=0.5時RGB最亮

                    //===========
                    while (lum >= 0)
                    {
                        // Only H and S come from the stored color, which Color.FromArgb(int) reads
                        // as ARGB. Lightness is the stepped lum.
                        Color tmp = ColorUtil.HSL2RGB(H, S, lum);//L is luminance

                        myColorObj fg = new myColorObj(tmp, RGBCal);
                        pix = fg.GetArray();
                        lstDLedScene0.Add(pix);

                        lum -= inc;
                    }
                    //===========
                    i = 0; j = 0;
                    // Strip 0 also fills its g_display_buffer slot, putting the first 3 bytes of
                    // the first (brightest) entry on all 20 LEDs.
                    while (i < STRIP_MAX_LED_COUNT)
                    {
                        Array.Copy(lstDLedScene0[0], 0, buf, j, 3);
                        i++;
                        j += 3;
                    }
                    Array.Copy(buf, 0, g_display_buffer, k, STRIP_BUFFER_SIZE);
                    break;


                // Strips 1 to 3 only build the list; nothing is written to any display buffer
                // here.
                case SeletStrip.strip1:
                    //緩升
                    //===========
                    ColorUtil.RGB2HSL(Color.FromArgb(param_strip1.iFgColor), out H, out S, out L);
                    lum = 0.5;//最亮範圍為L 0~0.5,L=0.5時RGB最亮

                    //===========
                    while (lum >= 0)
                    {
                        Color tmp = ColorUtil.HSL2RGB(H, S, lum);//L is luminance

                        myColorObj fg = new myColorObj(tmp, RGBCal);
                        fg.Set(tmp);
                        pix = fg.GetArray();
                        lstDLedScene1.Add(pix);

                        lum -= inc;
                    }
                    //===========
                    break;
                case SeletStrip.strip2:
                    //緩升
                    //===========
                    ColorUtil.RGB2HSL(Color.FromArgb(param_strip2.iFgColor), out H, out S, out L);
                    lum = 0.5;//最亮範圍為L 0~0.5,L=0.5時RGB最亮

                    //===========
                    while (lum >= 0)
                    {
                        Color tmp = ColorUtil.HSL2RGB(H, S, lum);//L is luminance

                        myColorObj fg = new myColorObj(tmp, RGBCal);
                        fg.Set(tmp);
                        pix = fg.GetArray();
                        lstDLedScene2.Add(pix);

                        lum -= inc;
                    }
                    //===========
                    break;
                case SeletStrip.strip3:
                    //緩升
                    //===========
                    ColorUtil.RGB2HSL(Color.FromArgb(param_strip3.iFgColor), out H, out S, out L);
                    lum = 0.5;//最亮範圍為L 0~0.5,L=0.5時RGB最亮

                    //===========
                    while (lum >= 0)
                    {
                        Color tmp = ColorUtil.HSL2RGB(H, S, lum);//L is luminance

                        myColorObj fg = new myColorObj(tmp, RGBCal);
                        fg.Set(tmp);
                        pix = fg.GetArray();
                        lstDLedScene3.Add(pix);

                        lum -= inc;
                    }
                    //===========
                    break;
                default:
                    return;
            }
        }
        #endregion


        #region UpdateSmartFanInUse // ok
        /// <summary>
        /// Sets the flag that Out_LED checks before each send. It takes effect on the show thread's
        /// next tick.
        /// </summary>
        public void NotifySmartFanInUse(bool bInUse)
        {
            bSFInUse = bInUse;
        }
        #endregion


        #region CopyWaveData
        /// <summary>
        /// Takes the strip's current wave frame from its WaveObject, lays it into a 60-byte wave
        /// buffer and publishes it to display_bufferN under the strip lock. InitDLEDeffect calls it
        /// once for SWave, and the strip's producer thread then calls it on every tick.
        /// </summary>
        private void CopyWaveData(SeletStrip sStrip)
        {
            int k = 0;

            // the real size of display buffer need to incrased, as UI and dongle need to read and control the wave effect.
            int fixLEDs=0;
            int fbyte = 0;
            int sb = 0;
            byte[] wave;

            switch (sStrip)
            {
                case SeletStrip.strip0:
                    // fixLEDs full copies of the wave data go first. Then its first fbyte = 24
                    // bytes (8 LEDs) are repeated right after them.
                    fixLEDs = 1;
                    fbyte = 8 * 3;
                    wave = Strip0_WavObj.GetWaveData1();
                    k = wave.Length;
                    for (int i = 0; i < fixLEDs; i++)
                    {
                        // wave.Length must be at least 24, and wave.Length + 24 must be at most
                        // 60, or these copies throw. Any bytes beyond that keep whatever earlier
                        // calls wrote.
                        Array.Copy(wave, 0, strip0_wave_buff, sb, k);
                        sb += k;
                    }
                    Array.Copy(wave, 0, strip0_wave_buff, sb, fbyte);
                    // The whole 60-byte buffer goes to display_bufferN, so the show thread sends
                    // it as it is.
                    access_display_buffer(sStrip, AccessBuffer.Write, strip0_wave_buff);
                    break;
                case SeletStrip.strip1:
                    fixLEDs = 1;
                    fbyte = 8 * 3;
                    wave = Strip1_WavObj.GetWaveData1();
                    k = wave.Length;
                    for (int i = 0; i < fixLEDs; i++)
                    {
                        Array.Copy(wave, 0, strip1_wave_buff, sb, k);
                        sb += k;
                    }
                    Array.Copy(wave, 0, strip1_wave_buff, sb, fbyte);
                    access_display_buffer(sStrip, AccessBuffer.Write, strip1_wave_buff);
                    break;
                case SeletStrip.strip2:
                    fixLEDs = 1;
                    fbyte = 8 * 3;
                    wave = Strip2_WavObj.GetWaveData1();
                    k = wave.Length;
                    for (int i = 0; i < fixLEDs; i++)
                    {
                        Array.Copy(wave, 0, strip2_wave_buff, sb, k);
                        sb += k;
                    }
                    Array.Copy(wave, 0, strip2_wave_buff, sb, fbyte);
                    access_display_buffer(sStrip, AccessBuffer.Write, strip2_wave_buff);
                    break;
                case SeletStrip.strip3:
                    fixLEDs = 1;
                    fbyte = 8 * 3;
                    wave = Strip3_WavObj.GetWaveData1();
                    k = wave.Length;
                    for (int i = 0; i < fixLEDs; i++)
                    {
                        Array.Copy(wave, 0, strip3_wave_buff, sb, k);
                        sb += k;
                    }
                    Array.Copy(wave, 0, strip3_wave_buff, sb, fbyte);
                    access_display_buffer(sStrip, AccessBuffer.Write, strip3_wave_buff);
                    break;
            }
        }
        #endregion


        #region InitRainbowColorData
        /// <summary>
        /// Rebuilds a seven-color palette at the given brightness. GetScenario indexes entries 0..6
        /// by digit code.
        /// </summary>
        private void InitRainbowColorData(int _brightness_Lv, ref List<myColorObj> lstArray)
        {
            // Clearing first keeps repeated inits from growing the list past seven entries.
            if (lstArray.Count > 0) { lstArray.Clear(); }
            // Order matters, because entry n is used for code 'n' in scenario strings.
            myColorObj col1 = new myColorObj(255, 00, 00, _brightness_Lv, RGBCal);
            lstArray.Add(col1);
            myColorObj col2 = new myColorObj(255, 127, 00, _brightness_Lv, RGBCal);
            lstArray.Add(col2);
            myColorObj col3 = new myColorObj(255, 255, 00, _brightness_Lv, RGBCal);
            lstArray.Add(col3);
            myColorObj col4 = new myColorObj(00, 255, 00, _brightness_Lv, RGBCal);
            lstArray.Add(col4);
            myColorObj col5 = new myColorObj(00, 00, 255, _brightness_Lv, RGBCal);
            lstArray.Add(col5);
            myColorObj col6 = new myColorObj(75, 00, 130, _brightness_Lv, RGBCal);
            lstArray.Add(col6);
            myColorObj col7 = new myColorObj(148, 00, 211, _brightness_Lv, RGBCal);
            lstArray.Add(col7);
        }
        #endregion


        #region UIntToColor
        /// <summary>
        /// Splits a packed ARGB value: bits 24-31 are alpha, 16-23 red, 8-15 green and 0-7 blue.
        /// For example, 0x80102030 gives A=0x80, R=0x10, G=0x20, B=0x30.
        /// </summary>
        private Color UIntToColor(UInt32 _uColor)
        {
            byte al = (byte)(_uColor>>24);
            byte bl = (byte)(_uColor >> 16);
            byte gl = (byte)(_uColor >> 8);
            byte rl = (byte)_uColor;
            return Color.FromArgb(al, bl, gl, rl);
        }
        #endregion


        #region GetScenario(從 XML取得設定檔)
        /// <summary>
        /// Reads the embedded scenario XML and turns each child of xml_node into one 60-byte frame
        /// appended to lstArray. Each child's content string holds two characters per LED for one
        /// group of group_led_count LEDs. The group is colored from these codes, optionally
        /// reversed, then tiled across the 20 LEDs.
        /// </summary>
        private UInt32 GetScenario(SeletStrip sStrip, LMode_8297 ledMode, string xml_node, myColorObj fgColor, myColorObj bgColor, ref List<byte[]> lstArray)
        {
            UInt32 retVal = ERROR_SUCCESS;

            int start_cnt = 0, end_cnt = 0;
            XmlReaderSettings settings = new XmlReaderSettings();
            XmlDocument xdoc = new XmlDocument();
            List<string> listChildNodes = new List<string>();
            List<myColorObj> listCol = new List<myColorObj>();
            List<myColorObj> lstRainbow = new List<myColorObj>();

            //=============
            // For wave mode
            //=============
            switch (ledMode)
            {
                // Wave modes have no scenario, so success is returned with lstArray untouched.
                case LMode_8297.SWave:
                case LMode_8297.DWave1:
                    return retVal;
            }

            //=============
            // For other mode
            //=============
            try
            {
                // The scenario file is an embedded resource of this assembly. A missing resource
                // or malformed XML throws inside this try and is caught below.
                StreamReader _XmlFile = new StreamReader(_assembly.GetManifestResourceStream("LedLib2.XmlResource.Scenario_Fanbox.xml"));

                settings.IgnoreComments = true;//略過XML中的comment,像是<!--請小心  ...  -->這一段

                using (XmlReader xr = XmlReader.Create(_XmlFile, settings))
                {
                    // The settings skip comments and XmlDocument drops insignificant whitespace by
                    // default. Each child visited below is therefore expected to be an element,
                    // and any other node type fails the XmlElement cast.
                    xdoc.Load(xr);
                    //==================================
                    //<node>=====根節點
                    //
                    //    <setting ...  >
                    //        <configuration=如：AW,AR ...  指定意義 />
                    //        <interval time="400" / >
                    //    < / setting>
                    //
                    //   <scenario=如：1360 ...  指定LED總數 >
                    //       <setScene=指定   >  ===chont等於這個結果的數量
                    //          <cortoon=每二字 > 如"f0"
                    //
                    //       < / setScene>
                    //
                    //       <setScene> ===chont等於這個結果的數量
                    //          <cortoon > 如 "f0"
                    //
                    //       < / setScene>
                    //
                    //       以下類推
                    //
                    //   < / scenario>   
                    //
                    //   以下類推
                    //
                    //</node>
                    //==================================
                    XmlNode scenario_Node = xdoc.SelectSingleNode(xml_node);
                    // If the path matches nothing, SelectSingleNode returns null and the
                    // GetAttribute call throws. A missing or non-numeric attribute makes int.Parse
                    // throw. Either way the error is logged and reported as
                    // ERROR_INVALID_OPERATION.
                    string attrStr = ((XmlElement)scenario_Node).GetAttribute("group_led_count");
                    group_led_count = int.Parse(attrStr);

                    // Each child becomes one frame, and document order is the playback order.
                    foreach (XmlNode child in scenario_Node.ChildNodes)
                    {
                        string str = ((XmlElement)child).GetAttribute("content");
                        listChildNodes.Add(str);
                    }
                }
            }
            catch (Exception Ex)
            {
                // No frame is added on failure. Because the caller already cleared lstArray, the
                // strip is left with no frames.
                LogFile.wrLog("[ex546]: GetScenario(), " + Ex.Message, true);
                return ERROR_INVALID_OPERATION;
            }
            // Guards the division and modulo below: a group size of zero or less is rejected.
            if (group_led_count < 1)
            {
                return ERROR_INVALID_OPERATION;
            }
            // Example: group_led_count = 6 gives start_cnt = 3 whole groups (18 LEDs) and end_cnt
            // = 2 LEDs, which together cover all 20 LEDs.
            start_cnt = STRIP_MAX_LED_COUNT / group_led_count;
            end_cnt = STRIP_MAX_LED_COUNT % group_led_count;

            //=============
            // For other mode
            //=============
            switch (ledMode)
            {
                // Only the three rainbow modes copy the strip's palette. For any other mode
                // lstRainbow stays empty, so digit codes there need bColorToMonoc set.
                case LMode_8297.Recover:
                case LMode_8297.ColorRain:
                case LMode_8297.ColorStack:
                    switch (sStrip)
                    {
                        case SeletStrip.strip0:
                            // A copy of the strip's palette is taken. If the palette is empty,
                            // lstRainbow stays empty.
                            if (lstRainbow0.Count > 0) {lstRainbow = lstRainbow0.ToList(); }
                            break;
                        case SeletStrip.strip1:
                            if (lstRainbow1.Count > 0) { lstRainbow = lstRainbow1.ToList(); }
                            break;
                        case SeletStrip.strip2:
                            if (lstRainbow2.Count > 0) { lstRainbow = lstRainbow2.ToList(); }
                            break;
                        case SeletStrip.strip3:
                            if (lstRainbow3.Count > 0) { lstRainbow = lstRainbow3.ToList(); }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            // Parse to Color Object
            foreach (string strChild in listChildNodes)
            {
                // One pass per child content string, each producing one frame.
                int j = 0;
                int l = 0, k = 0, end = 0;

                listCol.Clear();
                // Reads codes two characters at a time, so content must hold at least 2 ×
                // group_led_count characters. A shorter string makes Substring throw, and this
                // loop is outside the try.
                for (l = 0, j = 0; l < group_led_count; l++, j += 2)
                {
                    //======================
                    // 分解單一顏色定義字串
                    //======================
                    string str = strChild.Substring(j, 2);
                    char temp1 = str[0];    // "f"or"g"or"0"or"1"or"2"or"3"...
                    char temp2 = str[1];    // "-" or "0"or"1"or"2"or"3"...or nothing
                    int iLv = 0;

                    // The first character picks the color source: 'f' foreground, 'g' background,
                    // '0' to '6' a palette entry (or the foreground in mono modes). Any other
                    // character adds nothing.
                    switch (temp1)
                    {
                        case 'f':
                            // A digit second character rebuilds the color at that brightness
                            // level, so "f3" gives the foreground RGB at level 3. "f-" or any
                            // other non-digit reuses fgColor at the caller's brightness.
                            if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                            {
                                iLv = (int)Char.GetNumericValue(temp2);
                                myColorObj col1 = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iLv, RGBCal);
                                listCol.Add(col1);
                            }
                            else
                            {
                                // The same fgColor object is added for every such LED; only its
                                // bytes are read later.
                                listCol.Add(fgColor);
                            }
                            break;
                        case 'g':
                            if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                            {
                                iLv = (int)Char.GetNumericValue(temp2);
                                myColorObj col1 = new myColorObj(bgColor.R, bgColor.G, bgColor.B, iLv, RGBCal);
                                listCol.Add(col1);
                            }
                            else
                            {
                                listCol.Add(bgColor);
                            }
                            break;
                        // The digit codes repeat this pattern, using the digit as the palette
                        // index. Mono modes send every digit code to the foreground color instead.
                        case '0':   // 全彩
                            if (bColorToMonoc)
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(fgColor);
                                }
                            }
                            else
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(lstRainbow[0].R, lstRainbow[0].G, lstRainbow[0].B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(lstRainbow[0]);
                                }
                            }
                            break;
                        case '1':   // 全彩
                            if (bColorToMonoc)
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(fgColor);
                                }
                            }
                            else
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(lstRainbow[1].R, lstRainbow[1].G, lstRainbow[1].B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(lstRainbow[1]);
                                }
                            }
                            break;
                        case '2':   // 全彩
                            if (bColorToMonoc)
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(fgColor);
                                }
                            }
                            else
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(lstRainbow[2].R, lstRainbow[2].G, lstRainbow[2].B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(lstRainbow[2]);
                                }
                            }
                            break;
                        case '3':   // 全彩
                            if (bColorToMonoc)
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(fgColor);
                                }
                            }
                            else
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(lstRainbow[3].R, lstRainbow[3].G, lstRainbow[3].B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(lstRainbow[3]);
                                }
                            }
                            break;
                        case '4':   // 全彩
                            if (bColorToMonoc)
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(fgColor);
                                }
                            }
                            else
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(lstRainbow[4].R, lstRainbow[4].G, lstRainbow[4].B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(lstRainbow[4]);
                                }
                            }
                            break;
                        case '5':   // 全彩
                            if (bColorToMonoc)
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(fgColor);
                                }
                            }
                            else
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(lstRainbow[5].R, lstRainbow[5].G, lstRainbow[5].B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(lstRainbow[5]);
                                }
                            }
                            break;
                        case '6':   // 全彩
                            if (bColorToMonoc)
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(fgColor.R, fgColor.G, fgColor.B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(fgColor);
                                }
                            }
                            else
                            {
                                if ((temp2 != '-') && ((temp2 >= '0') && (temp2 <= '9')))
                                {
                                    iLv = (int)Char.GetNumericValue(temp2);
                                    myColorObj col1 = new myColorObj(lstRainbow[6].R, lstRainbow[6].G, lstRainbow[6].B, iLv, RGBCal);
                                    listCol.Add(col1);
                                }
                                else
                                {
                                    listCol.Add(lstRainbow[6]);
                                }
                            }
                            break;
                        // An unknown code adds no color, so the group's pattern ends up shorter
                        // and the tiling below copies fewer bytes.
                        default:
                            break;
                    }
                }

                // Save 60 bytes color data
                byte[] buf= new byte[listCol.Count*3];

                // Prepare a color pattern in its group from strChild
                if (iDirection2 == 0)
                {
                    // Forward order: entry k goes to bytes 3k..3k+2.
                    k = 0;
                    for (k = 0; k < listCol.Count; k++)
                    {
                        Array.Copy(listCol[k].GetArray(), 0, buf, k * 3, 3);    // pic_size = 3;
                    }
                }
                else
                {
                    // Reversed order puts the last entry first. For example, codes "f-g-" give the
                    // background color and then the foreground color.
                    end = 0;
                    k = listCol.Count-1;
                    while (k > -1)
                    {
                        Array.Copy(listCol[k].GetArray(), 0, buf, end * 3, 3);    // pic_size = 3;
                        k--;
                        end++;
                    }
                }

                //Copy group pattern into 60bytes RGB pattern "currBuf"
                byte[] currBuf= new byte[STRIP_BUFFER_SIZE];
                // Tiles the group start_cnt times from byte 0. With 6-LED groups this fills bytes
                // 0..53.
                end = 0;
                k = 0;
                for (k = 0; k < start_cnt; k++)
                {
                    Array.Copy(buf, 0, currBuf, end, buf.Length);
                    end += buf.Length;
                }

                // The partial group takes only the first end_cnt LEDs of the pattern, for example
                // bytes 54..59 when end_cnt = 2.
                if (end_cnt != 0)
                {
                    Array.Copy(buf, 0, currBuf, end, end_cnt*3);
                }

                // Frames are appended in XML order; the producer thread plays them in this order
                // and then wraps around.
                lstArray.Add(currBuf);
            }

            return retVal;
        }
        #endregion


        #region access_display_buffer
        /// <summary>
        /// For read/write display buffer
        /// </summary>
        /// <param name="sStrip"></param>
        /// <param name="rw"></param>
        /// <param name="InData"></param>
        private void access_display_buffer(SeletStrip sStrip, AccessBuffer rw, byte[] InData)
        {
            // Moves one strip's 60 bytes under that strip's own lock. Write copies the first 60
            // bytes of InData into display_bufferN. Read copies display_bufferN into the strip's
            // slot of g_display_buffer and ignores InData. Separate locks let each strip update
            // without waiting on the others.
            Object obj;
            bool Locktaken;

            switch (sStrip)
            {
                case SeletStrip.strip0:
                    obj = display_buff_token0;
                    Locktaken = false;
                    try
                    {
                        // This Enter overload sets Locktaken, so finally releases only a lock that
                        // was actually taken.
                        Monitor.Enter(obj, ref Locktaken);
                        if (rw == AccessBuffer.Read)
                        {
                            Array.Copy(display_buffer0, 0, g_display_buffer, 0, STRIP_BUFFER_SIZE);
                        }
                        else
                        {
                            // InData must hold at least 60 bytes.
                            Array.Copy(InData, display_buffer0, STRIP_BUFFER_SIZE);
                        }
                    }
                    finally { if (Locktaken) { Monitor.Exit(obj); } }
                    break;
                case SeletStrip.strip1:
                    obj = display_buff_token1;
                    Locktaken = false;
                    try
                    {
                        Monitor.Enter(obj, ref Locktaken);
                        if (rw == AccessBuffer.Read)
                        {
                            // Strip n lands at n × 60 in g_display_buffer, matching StripOffset.
                            Array.Copy(display_buffer1, 0, g_display_buffer, STRIP_BUFFER_SIZE, STRIP_BUFFER_SIZE);
                        }
                        else
                        {
                            Array.Copy(InData, display_buffer1, STRIP_BUFFER_SIZE);
                        }
                    }
                    finally { if (Locktaken) { Monitor.Exit(obj); } }
                    break;
                case SeletStrip.strip2:
                    obj = display_buff_token2;
                    Locktaken = false;
                    try
                    {
                        Monitor.Enter(obj, ref Locktaken);
                        if (rw == AccessBuffer.Read)
                        {
                            Array.Copy(display_buffer2, 0, g_display_buffer, STRIP_BUFFER_SIZE*2, STRIP_BUFFER_SIZE);
                        }
                        else
                        {
                            Array.Copy(InData, display_buffer2, STRIP_BUFFER_SIZE);
                        }
                    }
                    finally { if (Locktaken) { Monitor.Exit(obj); } }
                    break;
                case SeletStrip.strip3:
                    obj = display_buff_token3;
                    Locktaken = false;
                    try
                    {
                        Monitor.Enter(obj, ref Locktaken);
                        if (rw == AccessBuffer.Read)
                        {
                            Array.Copy(display_buffer3, 0, g_display_buffer, STRIP_BUFFER_SIZE*3, STRIP_BUFFER_SIZE);
                        }
                        else
                        {
                            Array.Copy(InData, display_buffer3, STRIP_BUFFER_SIZE);
                        }
                    }
                    finally { if (Locktaken) { Monitor.Exit(obj); } }
                    break;
            }
        }
        #endregion


        #region inner_out_led
        /// <summary>
        /// Write ono strip color to device
        /// 傳輸來源已經被判斷有更新時才會被呼叫
        /// </summary>
        /// <param name="offset"></param>
        private void inner_out_led(ushort offset)
        {
            // Sends one strip's 60 bytes from g_display_buffer, starting at offset, as times3
            // packets of 64 bytes. Each packet holds the report ID, the strip id, a 16-bit offset
            // (low byte first), the data length, then the data from byte 5. With times3 = 2, the
            // strip at offset 60 goes out as 57 bytes from 60, then 3 bytes from 117.
            int i;
            byte ledsNo = 0;

            //===========
            // times3 個 packages 送給HID上層
            //========
            for (i = 0; i < times3; i++)
            {
                //============
                // 清空
                //=======
                Array.Clear(HID_Package, 0, HID_Package.Length);

                //============
                // Insert HID report ID and GP 
                //=======
                HID_Package[0] = m_reportId;
                HID_Package[1] = (byte)DLed;
                // The offset written is the g_display_buffer position of this packet's first data
                // byte, for example 117 in the second packet of strip 1.
                HID_Package[2] = (byte)(offset & 0x00FF);  // LSB
                HID_Package[3] = (byte)((offset >> 8) & 0x00FF);  // MSB
                
                //==========
                //  57 bytes/ 1 packet
                //  20*3= 60 bytes 1 strip 要分成兩個packet送
                //==========
                if (i == times3 - 1) { ledsNo = (byte)iLed3; }
                else { ledsNo = STRIP_BUFFER_SIZE - 3; }
                // Every packet except the last carries 57 bytes (5 header bytes + 57 = 62 of 64);
                // the last carries iLed3 bytes.
                HID_Package[4] = ledsNo;
                Array.Copy(g_display_buffer, offset, HID_Package, 5, ledsNo);

                // The full 64-byte buffer is always sent; bytes past the data stay zero from the
                // Clear above.
                InvkGHidApi.WriteDataToDevice(m_vid, m_pid, hDevice, HID_Package, 64);

                // Advances by the 57 bytes just sent.
                offset += (ushort)(STRIP_BUFFER_SIZE-3);
            }
        }
        #endregion


        #region Out_LED
        /// <summary>
        /// Sends each flagged strip, in strip order.
        /// </summary>
        private void Out_LED(bool bFlag0, bool bFlag1, bool bFlag2, bool bFlag3)
        {
            // While bSFInUse is set, no packet is sent on this tick.
            if (bSFInUse) { return; }
            if (bFlag0) { inner_out_led((ushort)StripOffset[0]); }
            if (bFlag1) { inner_out_led((ushort)StripOffset[1]); }
            if (bFlag2) { inner_out_led((ushort)StripOffset[2]); }
            if (bFlag3) { inner_out_led((ushort)StripOffset[3]); }
        }
        #endregion


        #region update_strip_frame_thread0// ok
        /// <summary>
        /// Producer for strip 0. Its wait time is fixed at start from param_strip0. Each tick
        /// either refreshes the wave frame or publishes the next scenario frame to display_buffer0,
        /// then waits.
        /// </summary>
        private void update_strip_frame_thread0()
        {
            int i = 0;
            int iSleepTime;
            byte[] buf;
            if (param_strip0.mode == LMode_8297.SWave)
            {
                // Uses integer division: wStep = 3 gives _wStep = 10, so wTime0 = 400 waits 40 ms
                // per step. wStep must be in 1..30; otherwise _wStep or the next divisor is 0 and
                // the division throws.
                int _wStep = 30 / Strip0_WavObj.wStep;
                iSleepTime = param_strip0.lTime.wTime0 / _wStep;
            }
            else
            {
                iSleepTime = param_strip0.lTime.wTime0;
            }

            // The wait time is computed only once, so a timing change needs a thread restart. The
            // mode, however, is checked again on every tick.
            while (true)
            {
                if (param_strip0.mode == LMode_8297.SWave)
                {
                    CopyWaveData(SeletStrip.strip0);
                }
                else
                {
                    // The list must be filled before this thread runs. An empty list is logged,
                    // and then the indexing below throws.
                    if (lstDLedScene0.Count == 0)
                    {
                        LogFile.wrLog("[warr_520]: lstDLedScene0.Count == 0", true);
                    }
                    buf = lstDLedScene0[i];
                    access_display_buffer(SeletStrip.strip0, AccessBuffer.Write, buf);
                    // Wraps back to frame 0 after the last frame, looping the scene.
                    if (i < lstDLedScene0.Count - 1) { i++; }
                    else { i = 0; }
                }
                // The condition is never true, so this simply waits iSleepTime milliseconds.
                SpinWait.SpinUntil(() => false, iSleepTime);   // 2019.11.12, sleep is badly
            }
        }
        #endregion


        #region update_strip_frame_thread1// ok
        /// <summary>
        /// Same loop as update_strip_frame_thread0, for strip 1 with its own parameters, wave
        /// object, frame list and lock.
        /// </summary>
        private void update_strip_frame_thread1()
        {
            int i = 0;
            int iSleepTime;
            byte[] buf;
            if (param_strip1.mode == LMode_8297.SWave)
            {
                int _wStep = 30 / Strip1_WavObj.wStep;
                iSleepTime = param_strip1.lTime.wTime0 / _wStep;
            }
            else
            {
                iSleepTime = param_strip1.lTime.wTime0;
            }
            while (true)
            {
                if (param_strip1.mode == LMode_8297.SWave)
                {
                    CopyWaveData(SeletStrip.strip1);
                }
                else
                {
                    if (lstDLedScene1.Count == 0)
                    {
                        LogFile.wrLog("[warr_521]: lstDLedScene1.Count == 0", true);
                    }
                    buf = lstDLedScene1[i];
                    access_display_buffer(SeletStrip.strip1, AccessBuffer.Write, buf);
                    if (i < lstDLedScene1.Count - 1) { i++; }
                    else { i = 0; }
                }
                SpinWait.SpinUntil(() => false, iSleepTime);   // 2019.11.12, sleep is badly
            }
        }
        #endregion


        #region update_strip_frame_thread2// ok
        /// <summary>
        /// Same loop as update_strip_frame_thread0, for strip 2 with its own parameters, wave
        /// object, frame list and lock.
        /// </summary>
        private void update_strip_frame_thread2()
        {
            int i = 0;
            int iSleepTime;
            byte[] buf;
            if (param_strip2.mode == LMode_8297.SWave)
            {
                int _wStep = 30 / Strip2_WavObj.wStep;
                iSleepTime = param_strip2.lTime.wTime0 / _wStep;
            }
            else
            {
                iSleepTime = param_strip2.lTime.wTime0;
            }
            while (true)
            {
                if (param_strip2.mode == LMode_8297.SWave)
                {
                    CopyWaveData(SeletStrip.strip2);
                }
                else
                {
                    if (lstDLedScene2.Count == 0)
                    {
                        LogFile.wrLog("[warr_522]: lstDLedScene2.Count == 0", true);
                    }
                    buf = lstDLedScene2[i];
                    access_display_buffer(SeletStrip.strip2, AccessBuffer.Write, buf);
                    if (i < lstDLedScene2.Count - 1) { i++; }
                    else { i = 0; }
                }
                SpinWait.SpinUntil(() => false, iSleepTime);   // 2019.11.12, sleep is badly
            }
        }
        #endregion


        #region update_strip_frame_thread3// ok
        /// <summary>
        /// Same loop as update_strip_frame_thread0, for strip 3 with its own parameters, wave
        /// object, frame list and lock.
        /// </summary>
        private void update_strip_frame_thread3()
        {
            int i = 0;
            int iSleepTime;
            byte[] buf;
            if (param_strip3.mode == LMode_8297.SWave)
            {
                int _wStep = 30 / Strip3_WavObj.wStep;
                iSleepTime = param_strip3.lTime.wTime0 / _wStep;
            }
            else
            {
                iSleepTime = param_strip3.lTime.wTime0;
            }
            while (true)
            {
                if (param_strip3.mode == LMode_8297.SWave)
                {
                    CopyWaveData(SeletStrip.strip3);
                }
                else
                {
                    if (lstDLedScene3.Count == 0)
                    {
                        LogFile.wrLog("[warr_523]: lstDLedScene3.Count == 0", true);
                    }
                    buf = lstDLedScene3[i];
                    access_display_buffer(SeletStrip.strip3, AccessBuffer.Write, buf);
                    if (i < lstDLedScene3.Count - 1) { i++; }
                    else { i = 0; }
                }
                SpinWait.SpinUntil(() => false, iSleepTime);   // 2019.11.12, sleep is badly
            }
        }
        #endregion


        #region show_frame_thread // ok
        /// <summary>
        /// Consumer: copies each selected strip's display_bufferN into g_display_buffer and sends
        /// it, about every 20 ms plus the time the sends take.
        /// </summary>
        private void show_frame_thread(object _obj)
        {
            // Unboxes the byte that StartLEDeffect passed. A boxed value of any other type would
            // throw InvalidCastException here.
            byte _strip_byte = (byte)_obj;
            byte[] temp_buf = new byte[8];
            byte[] HID_buf = new byte[64];
            bool bStrip0et = false, bStrip1et = false, bStrip2et = false, bStrip3et = false;

            // 0000 0001
            if ((_strip_byte & 0x01) != 0) { bStrip0et = true; }
            if ((_strip_byte & 0x02) != 0) { bStrip1et = true; }
            if ((_strip_byte & 0x04) != 0) { bStrip2et = true; }
            if ((_strip_byte & 0x08) != 0) { bStrip3et = true; }

            // Each tick reads strips 0..3 in order, then sends. Reading under each strip's lock
            // gives whole frames, though different strips may come from different producer ticks.
            while (true)
            {
                //=========
                //呼叫傳輸到GHid佈建，依照硬體spec，所需資料已準備完畢
                //和Fan做到同步
                //==============
                if (bStrip0et) { access_display_buffer(SeletStrip.strip0, AccessBuffer.Read, temp_buf); }
                if (bStrip1et) { access_display_buffer(SeletStrip.strip1, AccessBuffer.Read, temp_buf); }
                if (bStrip2et) { access_display_buffer(SeletStrip.strip2, AccessBuffer.Read, temp_buf); }
                if (bStrip3et) { access_display_buffer(SeletStrip.strip3, AccessBuffer.Read, temp_buf); }

                // Only strips selected at start are sent; the other slots never go out.
                Out_LED(bStrip0et, bStrip1et, bStrip2et, bStrip3et);
                // Sets the output rate independently of each producer's wait time. Frames replaced
                // faster than 20 ms can be skipped, and slower ones are sent more than once.
                Thread.Sleep(20);
            }
        }
        #endregion
    }
}
