/*
 * Keeps one in-memory LED configuration per supported device, changes a field of it on request,
 * and sends the whole configuration to the device through InvkGvLedLib. The call family (X, K, M
 * or AM300) depends on the device. The constructor probes every device with GvLedInit, which fills
 * a per-device index and a CanControl flag and sets that device's bit in ldevConnectState; every
 * later library call for that device passes the index obtained here. Command methods switch on
 * GB_LED_Device, change the cached config, then call the library's set routine and, for X-family
 * devices, usually its save routine; unknown devices and exceptions return false. A timer handler
 * re-probes a subset of devices, compares the new bitmask with the last reported one, and raises
 * LDevConntNotify when they differ.
 */
using System;
using System.Threading.Tasks;
using System.Timers;

namespace LedLib2.TalmeLin
{
    /// <summary>
    /// Each device has its own index field, config field and CanControl property rather than an
    /// entry in a collection. Supporting another device means adding all three, a case in each
    /// command switch, an Init_ method and a bit in ldevConnectState.
    /// </summary>
    public class GBLedDevCtrlObject
    {
        /// <summary>
        /// DarkOffAll and InitForRandom write this value into nType; no other method in this class
        /// does. SetLDevMode callers pass their own mode numbers instead.
        /// </summary>
        private const int LedModeOff = 1;

        /// <summary>
        /// Device indices start at -1 and change only through the ref argument of GvLedInit. Every
        /// set, save and get call for a device passes the matching index.
        /// </summary>
        int XC300W_idx = -1;
        int XC700W_idx = -1;
        int XH300_idx = -1;
        int XTC700_idx = -1;
        int XK700_idx = -1;
        int XM300_idx = -1;

        /// <summary>
        /// AK700 and AM300 are re-probed on every timer tick. AC300W and ATC700 are probed only
        /// from the constructor.
        /// </summary>
        int AK700_idx = -1;
        int AM300_idx = -1;
        int AC300W_idx = -1;
        int ATC700_idx = -1;

        /// <summary>
        /// AOR_H5_idx is refreshed on every tick; LEDPAD_idx is filled by Init_LedPad and by
        /// ChkLedPadConnected.
        /// </summary>
        int AOR_H5_idx = -1;
        int LEDPAD_idx = -1;

        /// <summary>
        /// Incremented once per ChkLedDevConntTimer_Tick, after the re-probe task finishes or its
        /// wait times out.
        /// </summary>
        private int iTimes;

        /// <summary>
        /// Cached X-family configurations, one per device. A command changes one field and sends
        /// the whole struct, so untouched fields keep whatever was last set. For devices read in
        /// ChkDevConnected, that is whatever GvLedXGet returned; otherwise these constructor values
        /// are what gets sent.
        /// </summary>
        GVLED_XCFG XC300W_Cfg = new GVLED_XCFG(3, 10, 5, (uint)0xff0000);
        GVLED_XCFG XC700W_Cfg = new GVLED_XCFG(3, 10, 5, (uint)0xff0000);
        GVLED_XCFG AC300W_Cfg = new GVLED_XCFG(3, 10, 5, (uint)0xff0000);
        GVLED_XCFG XH300_Cfg = new GVLED_XCFG(3, 10, 5, (uint)0xff0000);
        GVLED_XCFG XTC700_Cfg = new GVLED_XCFG(3, 10, 5, (uint)0xff0000);
        GVLED_XCFG ATC700_Cfg = new GVLED_XCFG(3, 10, 5, (uint)0xff0000);
        GVLED_XCFG AOR_H5_Cfg = new GVLED_XCFG(3, 10, 5, (uint)0xff0000);
        GVLED_XCFG LEDPAD_Cfg = new GVLED_XCFG(3, 10, 5, (uint)0xff0000);

        /// <summary>
        /// Keyboard configs are sent with GvLedKSet, and their color lives in clrArray[0]. Neither
        /// keyboard config is read back from the device in ChkDevConnected, so their other fields
        /// start from these constructor values.
        /// </summary>
        GVLED_KCFG XK700_Cfg = new GVLED_KCFG(1, 5, 10);
        GVLED_KCFG AK700_Cfg = new GVLED_KCFG(1, 5, 10);

        /// <summary>
        /// Mouse configs carry a single uColor and a bBackLight flag. XM300_Cfg is sent with
        /// GvLedMSet, while AM300_Cfg is sent with GvLedAM300Set.
        /// </summary>
        GVLED_MCFG XM300_Cfg = new GVLED_MCFG(true, 10, 5, (uint)0xff0000, 1);
        GVLED_MCFG AM300_Cfg = new GVLED_MCFG(true, 10, 5, (uint)0xff0000, 1);

        /// <summary>
        /// The constructor sets a 4-second interval and attaches ChkLedDevConntTimer_Tick. The
        /// handler stops the timer while it checks and starts it again at the end.
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the tick and
        /// LDevConntNotify run off the caller's thread.
        /// </summary>
        private System.Timers.Timer ChkLedDevConntTimer = new System.Timers.Timer();
        /// <summary>
        /// Raised from the tick, carrying the new bitmask, only when ldevConnectState differs from
        /// pre_conntState.
        /// </summary>
        public event EventHandler<GbLDevConntNotifydEventArgs> LDevConntNotify;

        /// <summary>
        /// Baseline the tick compares against: the mask left by the constructor's probe, then the
        /// last mask reported through LDevConntNotify.
        /// </summary>
        private uint pre_conntState = 0;
        /// <summary>
        /// A bitmask with one bit per device: 0x0001 XC300W, 0x0002 XC700W, 0x0004 XH300, 0x0008
        /// XTC700, 0x0010 XK700, 0x0020 XM300, 0x0040 AK700, 0x0080 AM300, 0x0100 AC300W, 0x0200
        /// ATC700, 0x0400 SELTEVIA_H5, 0x0800 LED pad.
        /// </summary>
        public uint ldevConnectState { get; private set; }

        /// <summary>
        /// True only after the device's latest probe succeeded. When it is false, the headphone,
        /// keyboard and mouse branches of the command methods skip the library call and still
        /// return true, because bRetVal starts as true.
        /// </summary>
        public bool XC300W_CanControl { get; private set; }
        public bool XC700W_CanControl { get; private set; }
        public bool XH300_CanControl { get; private set; }
        public bool XTC700_CanControl { get; private set; }
        public bool XK700_CanControl { get; private set; }
        public bool XM300_CanControl { get; private set; }

        /// <summary>
        /// Apart from probing and logging, AK700 and AM300 flags are read only by TurnOffAll,
        /// DarkOffAll and InitForRandom. The single-device Set methods and TurnOff have no case for
        /// these devices and return false for them.
        /// </summary>
        public bool AK700_CanControl { get; private set; }
        public bool AM300_CanControl { get; private set; }
        public bool AC300W_CanControl { get; private set; }
        public bool ATC700_CanControl { get; private set; }
        public bool AOR_H5_CanControl { get; private set; }
        /// <summary>
        /// Gates the LED pad in TurnOffAll, DarkOffAll and InitForRandom; no single-device command
        /// handles the pad.
        /// </summary>
        public bool LEDPAD_CanControl { get; private set; }

        /// <summary>
        /// The flags and mask are cleared before ChkDevConnected runs. As a result ldevConnectState
        /// holds exactly the bits of devices found now, and pre_conntState copied from it means a
        /// tick reports only later changes.
        /// </summary>
        public GBLedDevCtrlObject()
        {
            ldevConnectState = 0;

            //LED device connect check result
            XC300W_CanControl = false;
            XC700W_CanControl = false;
            XH300_CanControl = false;
            XTC700_CanControl = false;
            XK700_CanControl = false;
            XM300_CanControl = false;

            AK700_CanControl = false;
            AM300_CanControl = false;
            AC300W_CanControl = false;
            ATC700_CanControl = false;
            AOR_H5_CanControl = false;

            LEDPAD_CanControl = false;
            // Probing runs synchronously, so construction blocks until every GvLedInit and get
            // call returns.
            ChkDevConnected();

            // The handler is attached and the interval set after the initial probe. The timer is
            // not started here; the handler itself calls Start at the end of each tick.
            ChkLedDevConntTimer.Elapsed += new ElapsedEventHandler(ChkLedDevConntTimer_Tick);
            ChkLedDevConntTimer.Interval = 4000; //4 seconds
        }

        #region [ == Command == ]
        /// <summary>
        /// Sets the effect mode of one device. For X-family devices the new nType is sent with
        /// GvLedXSet and then persisted with GvLedXSave; both calls assign bRetVal, so the returned
        /// value is the save result. Keyboard and mouse branches send once and do not save.
        /// </summary>
        public bool SetLDevMode(GB_LED_Device ldev, int mode)
        {
            bool bRetVal = true;
            try
            {
                switch (ldev)
                {
                    // The case and cooler branches are not gated by a CanControl flag, so the
                    // library is called with the stored index even after a failed probe. That
                    // index is -1 if no probe ever wrote it.
                    case (GB_LED_Device.XC300W_Case):
                        XC300W_Cfg.nType = mode;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC300W_idx, XC300W_Cfg);
                        // The save runs after the set so it stores the config just sent.
                        bRetVal = InvkGvLedLib.GvLedXSave(XC300W_idx);
                        break;
                    case (GB_LED_Device.XC700W_Case):
                        XC700W_Cfg.nType = mode;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC700W_idx, XC700W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XC700W_idx);
                        break;
                    case (GB_LED_Device.XH300_Headphone):
                        // Only this headphone branch and the AOR_H5, keyboard and mouse branches
                        // check their CanControl flag before calling the library.
                        if (XH300_CanControl)
                        {
                            XH300_Cfg.nType = mode;
                            bRetVal = InvkGvLedLib.GvLedXSet(XH300_idx, XH300_Cfg);
                            bRetVal = InvkGvLedLib.GvLedXSave(XH300_idx);
                        }
                        break;
                    case (GB_LED_Device.SELTEVIA_H5_Headphone):
                        if (AOR_H5_CanControl)
                        {
                            AOR_H5_Cfg.nType = mode;
                            bRetVal = InvkGvLedLib.GvLedXSet(AOR_H5_idx, AOR_H5_Cfg);
                            bRetVal = InvkGvLedLib.GvLedXSave(AOR_H5_idx);
                        }
                        break;
                    case (GB_LED_Device.XTC700_CpuCooler):
                        XTC700_Cfg.nType = mode;
                        bRetVal = InvkGvLedLib.GvLedXSet(XTC700_idx, XTC700_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XTC700_idx);
                        break;
                    case (GB_LED_Device.ATC700_CpuCooler):
                        ATC700_Cfg.nType = mode;
                        bRetVal = InvkGvLedLib.GvLedXSet(ATC700_idx, ATC700_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(ATC700_idx);
                        break;
                    case (GB_LED_Device.XK700_Keyboard):
                        if (XK700_CanControl)
                        {
                            // Mode 3 is sent to the keyboard as 5 and every other mode is passed
                            // unchanged: mode 3 gives nType 5, mode 2 gives nType 2. The log line
                            // records the requested mode, not the translated one.
                            XK700_Cfg.nType = (mode == 3 ? 5: mode);
                            LogFile.wrLog(string.Format("[msg_235]: Set XK700 mode = {0}", mode));
                            bRetVal = InvkGvLedLib.GvLedKSet(XK700_idx, XK700_Cfg);
                        }
                        break;
                    case (GB_LED_Device.XM300_Mouse):
                        if (XM300_CanControl)
                        {
                            // bBackLight is forced to true before sending, so the mouse lights
                            // even if the config read by GvLedMGet had it false. The same happens
                            // in SetLDevState, SetLDevBright, SetLDevSpeed and SetLDevColor, but
                            // not in TurnOff.
                            if (XM300_Cfg.bBackLight == false)
                            {
                                XM300_Cfg.bBackLight = true;
                            }
                            XM300_Cfg.nType = mode;
                            bRetVal = InvkGvLedLib.GvLedMSet(XM300_idx, XM300_Cfg);
                        }
                        break;

                    case (GB_LED_Device.AC300W_Case):
                        AC300W_Cfg.nType = mode;
                        bRetVal = InvkGvLedLib.GvLedXSet(AC300W_idx, AC300W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(AC300W_idx);
                        break;

                    default:
                        // Returns false straight from inside the try for devices with no case,
                        // such as AK700, AM300 and the LED pad, before any config is touched.
                        return false;
                }
            }
            catch (Exception ex)
            {
                // An exception from an interop call is logged and reported as false. The cached
                // config keeps the field already changed, so the next command for that device
                // sends it again.
                LogFile.wrLog("[ex428]: SetLDevMode() Exception, " + ex.Message, true);
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Writes mode and color together, then sends the config and, for X-family devices, saves
        /// it. Unlike SetLDevColor, the color is not masked to 24 bits, and the keyboard's nCount
        /// is left unchanged. The mode 3 to 5 rewrite for XK700 and the forced mouse backlight
        /// apply as in SetLDevMode.
        /// </summary>
        public bool SetLDevState(GB_LED_Device ldev, int mode, uint ucolor)
        {
            bool bRetVal = true;
            try
            {
                switch (ldev)
                {
                    case (GB_LED_Device.XC300W_Case):
                        XC300W_Cfg.nType = mode;
                        // On X configs clrArray takes a single uint, while keyboard configs index
                        // into it.
                        XC300W_Cfg.clrArray = ucolor;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC300W_idx, XC300W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XC300W_idx);
                        break;
                    case (GB_LED_Device.XC700W_Case):
                        XC700W_Cfg.nType = mode;
                        XC700W_Cfg.clrArray = ucolor;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC700W_idx, XC700W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XC700W_idx);
                        break;
                    case (GB_LED_Device.XH300_Headphone):
                        if (XH300_CanControl)
                        {
                            XH300_Cfg.nType = mode;
                            XH300_Cfg.clrArray = ucolor;
                            bRetVal = InvkGvLedLib.GvLedXSet(XH300_idx, XH300_Cfg);
                            bRetVal = InvkGvLedLib.GvLedXSave(XH300_idx);
                        }
                        break;
                    case (GB_LED_Device.SELTEVIA_H5_Headphone):
                        if (AOR_H5_CanControl)
                        {
                            AOR_H5_Cfg.nType = mode;
                            AOR_H5_Cfg.clrArray = ucolor;
                            bRetVal = InvkGvLedLib.GvLedXSet(AOR_H5_idx, AOR_H5_Cfg);
                            bRetVal = InvkGvLedLib.GvLedXSave(AOR_H5_idx);
                        }
                        break;
                    case (GB_LED_Device.XTC700_CpuCooler):
                        XTC700_Cfg.nType = mode;
                        XTC700_Cfg.clrArray = ucolor;
                        bRetVal = InvkGvLedLib.GvLedXSet(XTC700_idx, XTC700_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XTC700_idx);
                        break;
                    case (GB_LED_Device.ATC700_CpuCooler):
                        ATC700_Cfg.nType = mode;
                        ATC700_Cfg.clrArray = ucolor;
                        bRetVal = InvkGvLedLib.GvLedXSet(ATC700_idx, ATC700_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(ATC700_idx);
                        break;
                    case (GB_LED_Device.XK700_Keyboard):
                        if (XK700_CanControl)
                        {
                            XK700_Cfg.nType = (mode == 3 ? 5 : mode);
                            // Only the first keyboard color slot is replaced; any other entries
                            // keep earlier values.
                            XK700_Cfg.clrArray[0] = ucolor;
                            LogFile.wrLog(string.Format("[msg_299]: Set XK700 mode = {0}", mode));
                            bRetVal = InvkGvLedLib.GvLedKSet(XK700_idx, XK700_Cfg);
                        }
                        break;
                    case (GB_LED_Device.XM300_Mouse):
                        if (XM300_CanControl)
                        {
                            if (XM300_Cfg.bBackLight == false)
                            {
                                XM300_Cfg.bBackLight = true;
                            }
                            XM300_Cfg.nType = mode;
                            XM300_Cfg.uColor = ucolor;
                            // Mode and color go to the mouse in one GvLedMSet call; there is no
                            // save step for the mouse.
                            bRetVal = InvkGvLedLib.GvLedMSet(XM300_idx, XM300_Cfg);
                        }
                        break;

                    case (GB_LED_Device.AC300W_Case):
                        AC300W_Cfg.nType = mode;
                        AC300W_Cfg.clrArray = ucolor;
                        bRetVal = InvkGvLedLib.GvLedXSet(AC300W_idx, AC300W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(AC300W_idx);
                        break;

                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                // The log tag and method name match SetLDevMode, so a failure here appears in the
                // log under SetLDevMode.
                LogFile.wrLog("[ex428]: SetLDevMode() Exception, " + ex.Message, true);
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Sets brightness on one device. -1 is refused up front: it is logged and false is
        /// returned before any config changes. Every other value, including 0 and other negatives,
        /// is passed to the device unchecked. TurnOff writes 0 into this same nBright field.
        /// </summary>
        public bool SetLDevBright(GB_LED_Device ldev, int bright)
        {
            bool bRetVal = true;
            if(bright == -1)
            {
                LogFile.wrLog("[err_925]: SetLDevBright() error, bright == -1.");
                return false;
            }

            try
            {
                switch (ldev)
                {
                    case (GB_LED_Device.XC300W_Case):
                        XC300W_Cfg.nBright = bright;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC300W_idx, XC300W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XC300W_idx);
                        break;
                    case (GB_LED_Device.XC700W_Case):
                        XC700W_Cfg.nBright = bright;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC700W_idx, XC700W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XC700W_idx);
                        break;
                    case (GB_LED_Device.XH300_Headphone):
                        if (XH300_CanControl)
                        {
                            XH300_Cfg.nBright = bright;
                            bRetVal = InvkGvLedLib.GvLedXSet(XH300_idx, XH300_Cfg);
                            bRetVal = InvkGvLedLib.GvLedXSave(XH300_idx);
                        }
                        break;
                    case (GB_LED_Device.SELTEVIA_H5_Headphone):
                        if (AOR_H5_CanControl)
                        {
                            AOR_H5_Cfg.nBright = bright;
                            bRetVal = InvkGvLedLib.GvLedXSet(AOR_H5_idx, AOR_H5_Cfg);
                            bRetVal = InvkGvLedLib.GvLedXSave(AOR_H5_idx);
                        }
                        break;
                    case (GB_LED_Device.XTC700_CpuCooler):
                        XTC700_Cfg.nBright = bright;
                        bRetVal = InvkGvLedLib.GvLedXSet(XTC700_idx, XTC700_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XTC700_idx);
                        break;
                    case (GB_LED_Device.ATC700_CpuCooler):
                        ATC700_Cfg.nBright = bright;
                        bRetVal = InvkGvLedLib.GvLedXSet(ATC700_idx, ATC700_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(ATC700_idx);
                        break;
                    case (GB_LED_Device.XK700_Keyboard):
                        if (XK700_CanControl)
                        {
                            XK700_Cfg.nBright = bright;
                            LogFile.wrLog(string.Format("[msg_235]: Set XK700 Bright = {0}", bright));
                            // Keyboard brightness is sent with GvLedKSet and not saved; no
                            // keyboard command in this class calls a save routine.
                            bRetVal = InvkGvLedLib.GvLedKSet(XK700_idx, XK700_Cfg);

                        }
                        break;
                    case (GB_LED_Device.XM300_Mouse):
                        if (XM300_CanControl)
                        {
                            if (XM300_Cfg.bBackLight == false)
                            {
                                XM300_Cfg.bBackLight = true;
                            }
                            // The mouse gets nBright through the same GvLedMSet call that carries
                            // its mode and color, so all mouse fields are resent on every change.
                            XM300_Cfg.nBright = bright;
                            bRetVal = InvkGvLedLib.GvLedMSet(XM300_idx, XM300_Cfg);
                        }
                        break;

                    case (GB_LED_Device.AC300W_Case):
                        AC300W_Cfg.nBright = bright;
                        bRetVal = InvkGvLedLib.GvLedXSet(AC300W_idx, AC300W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(AC300W_idx);
                        break;

                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex429]: SetLDevBright() Exception, " + ex.Message, true);
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Set light speed for LED Device
        /// </summary>
        /// <param name="ldev"></param>
        /// <param name="speed"></param>
        /// <returns></returns>
        public bool SetLDevSpeed(GB_LED_Device ldev, int speed)
        {
            bool bRetVal = true;

            // As in SetLDevBright, -1 is refused before anything changes: speed -1 returns false
            // with XC300W_Cfg.nSpeed untouched, while speed 0 goes through.
            if (speed == -1)
            {
                LogFile.wrLog("[err_926]: SetLDevSpeed() error, speed == -1.");
                return false;
            }

            try
            {
                switch (ldev)
                {
                    case (GB_LED_Device.XC300W_Case):
                        XC300W_Cfg.nSpeed = speed;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC300W_idx, XC300W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XC300W_idx);
                        break;
                    case (GB_LED_Device.XC700W_Case):
                        XC700W_Cfg.nSpeed = speed;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC700W_idx, XC700W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XC700W_idx);
                        break;
                    case (GB_LED_Device.XH300_Headphone):
                        if (XH300_CanControl)
                        {
                            XH300_Cfg.nSpeed = speed;
                            bRetVal = InvkGvLedLib.GvLedXSet(XH300_idx, XH300_Cfg);
                            bRetVal = InvkGvLedLib.GvLedXSave(XH300_idx);
                        }
                        break;
                    case (GB_LED_Device.SELTEVIA_H5_Headphone):
                        if (AOR_H5_CanControl)
                        {
                            AOR_H5_Cfg.nSpeed = speed;
                            bRetVal = InvkGvLedLib.GvLedXSet(AOR_H5_idx, AOR_H5_Cfg);
                            bRetVal = InvkGvLedLib.GvLedXSave(AOR_H5_idx);
                        }
                        break;
                    case (GB_LED_Device.XTC700_CpuCooler):
                        XTC700_Cfg.nSpeed = speed;
                        bRetVal = InvkGvLedLib.GvLedXSet(XTC700_idx, XTC700_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XTC700_idx);
                        break;
                    case (GB_LED_Device.ATC700_CpuCooler):
                        ATC700_Cfg.nSpeed = speed;
                        bRetVal = InvkGvLedLib.GvLedXSet(ATC700_idx, ATC700_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(ATC700_idx);
                        break;

                    case (GB_LED_Device.XK700_Keyboard):
                        if (XK700_CanControl)
                        {
                            XK700_Cfg.nSpeed = speed;
                            LogFile.wrLog(string.Format("[msg_235]: Set XK700 Speed = {0}", speed));
                            // The keyboard speed is written into XK700_Cfg.nSpeed and sent
                            // together with the current mode, color and brightness held in that
                            // config.
                            bRetVal = InvkGvLedLib.GvLedKSet(XK700_idx, XK700_Cfg);

                        }
                        break;
                    case (GB_LED_Device.XM300_Mouse):
                        if (XM300_CanControl)
                        {
                            if (XM300_Cfg.bBackLight == false)
                            {
                                XM300_Cfg.bBackLight = true;
                            }
                            XM300_Cfg.nSpeed = speed;
                            bRetVal = InvkGvLedLib.GvLedMSet(XM300_idx, XM300_Cfg);
                        }
                        break;

                    case (GB_LED_Device.AC300W_Case):
                        AC300W_Cfg.nSpeed = speed;
                        bRetVal = InvkGvLedLib.GvLedXSet(AC300W_idx, AC300W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(AC300W_idx);
                        break;

                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex430]: SetLDevSpeed() Exception, " + ex.Message, true);
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Changes only the color. bSave decides whether X-family devices also get GvLedXSave; the
        /// keyboard and mouse branches never call a save routine whatever its value.
        /// </summary>
        public bool SetLDevColor(GB_LED_Device ldev, uint colr, bool bSave = true)
        {
            bool bRetVal = true;

            // Keeps only the low 24 bits, so 0xAA112233 becomes 0x112233 and the top byte never
            // reaches a device or the cache.
            colr = colr & (uint)0xffFFff;

            try
            {
                switch (ldev)
                {
                    case (GB_LED_Device.XC300W_Case):
                        XC300W_Cfg.clrArray = colr;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC300W_idx, XC300W_Cfg);
                        if (bSave)
                        {
                            bRetVal = InvkGvLedLib.GvLedXSave(XC300W_idx);
                        }
                        break;
                    case (GB_LED_Device.XC700W_Case):
                        XC700W_Cfg.clrArray = colr;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC700W_idx, XC700W_Cfg);
                        if (bSave)
                        {
                            bRetVal = InvkGvLedLib.GvLedXSave(XC700W_idx);
                        }
                        break;
                    case (GB_LED_Device.XH300_Headphone):
                        if (XH300_CanControl)
                        {
                            XH300_Cfg.clrArray = colr;
                            bRetVal = InvkGvLedLib.GvLedXSet(XH300_idx, XH300_Cfg);
                            if (bSave)
                            {
                                bRetVal = InvkGvLedLib.GvLedXSave(XH300_idx);
                            }
                        }
                        break;
                    case (GB_LED_Device.SELTEVIA_H5_Headphone):
                        if (AOR_H5_CanControl)
                        {
                            AOR_H5_Cfg.clrArray = colr;
                            bRetVal = InvkGvLedLib.GvLedXSet(AOR_H5_idx, AOR_H5_Cfg);
                            if (bSave)
                            {
                                bRetVal = InvkGvLedLib.GvLedXSave(AOR_H5_idx);
                            }
                        }
                        break;
                    case (GB_LED_Device.XTC700_CpuCooler):
                        XTC700_Cfg.clrArray = colr;
                        bRetVal = InvkGvLedLib.GvLedXSet(XTC700_idx, XTC700_Cfg);
                        if (bSave)
                        {
                            bRetVal = InvkGvLedLib.GvLedXSave(XTC700_idx);
                        }
                        break;
                    case (GB_LED_Device.ATC700_CpuCooler):
                        ATC700_Cfg.clrArray = colr;
                        bRetVal = InvkGvLedLib.GvLedXSet(ATC700_idx, ATC700_Cfg);
                        if (bSave)
                        {
                            bRetVal = InvkGvLedLib.GvLedXSave(ATC700_idx);
                        }
                        break;

                    case (GB_LED_Device.XK700_Keyboard):
                        if (XK700_CanControl)
                        {
                            // Setting a single keyboard color also sets nCount to 1; the other
                            // keyboard commands leave nCount unchanged.
                            XK700_Cfg.nCount = 1;
                            XK700_Cfg.clrArray[0] = colr;
                            // The color is logged in hex, so 0x112233 appears as 112233.
                            LogFile.wrLog(string.Format("[msg_235]: Set XK700 Color = {0:X}", colr));
                            bRetVal = InvkGvLedLib.GvLedKSet(XK700_idx, XK700_Cfg);
                        }
                        break;
                    case (GB_LED_Device.XM300_Mouse):
                        if (XM300_CanControl)
                        {
                            if (XM300_Cfg.bBackLight == false)
                            {
                                XM300_Cfg.bBackLight = true;
                            }
                            XM300_Cfg.uColor = colr;
                            // Only uColor changes for the mouse; mode, brightness and speed are
                            // resent from the cached config.
                            bRetVal = InvkGvLedLib.GvLedMSet(XM300_idx, XM300_Cfg);
                        }
                        break;

                    case (GB_LED_Device.AC300W_Case):
                        AC300W_Cfg.clrArray = colr;
                        bRetVal = InvkGvLedLib.GvLedXSet(AC300W_idx, AC300W_Cfg);
                        if (bSave)
                        {
                            bRetVal = InvkGvLedLib.GvLedXSave(AC300W_idx);
                        }
                        break;

                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex431]: SetLDevColor() Exception, " + ex.Message, true);
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Darkens one device by writing brightness 0, without changing its cached mode or color. A
        /// later SetLDevBright with a non-zero value sends the earlier mode and color again.
        /// X-family devices save the zero brightness.
        /// </summary>
        public bool TurnOff(GB_LED_Device lDev)
        {
            bool bRetVal = true;
            int nBright = 0; //0 represents to L0, dark off
            
            try
            {
                switch (lDev)
                {
                    case (GB_LED_Device.XC300W_Case):
                        XC300W_Cfg.nBright = nBright;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC300W_idx, XC300W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XC300W_idx);
                        break;
                    case (GB_LED_Device.XC700W_Case):
                        XC700W_Cfg.nBright = nBright;
                        bRetVal = InvkGvLedLib.GvLedXSet(XC700W_idx, XC700W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XC700W_idx);
                        break;
                    case (GB_LED_Device.XH300_Headphone):
                        if (XH300_CanControl)
                        {
                            XH300_Cfg.nBright = nBright;
                            bRetVal = InvkGvLedLib.GvLedXSet(XH300_idx, XH300_Cfg);
                            bRetVal = InvkGvLedLib.GvLedXSave(XH300_idx);
                        }
                        break;
                    case (GB_LED_Device.SELTEVIA_H5_Headphone):
                        if (AOR_H5_CanControl)
                        {
                            AOR_H5_Cfg.nBright = nBright;
                            bRetVal = InvkGvLedLib.GvLedXSet(AOR_H5_idx, AOR_H5_Cfg);
                            bRetVal = InvkGvLedLib.GvLedXSave(AOR_H5_idx);
                        }
                        break;
                    case (GB_LED_Device.XTC700_CpuCooler):
                        XTC700_Cfg.nBright = nBright;
                        bRetVal = InvkGvLedLib.GvLedXSet(XTC700_idx, XTC700_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(XTC700_idx);
                        break;
                    case (GB_LED_Device.ATC700_CpuCooler):
                        ATC700_Cfg.nBright = nBright;
                        bRetVal = InvkGvLedLib.GvLedXSet(ATC700_idx, ATC700_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(ATC700_idx);
                        break;

                    case (GB_LED_Device.XK700_Keyboard):
                        if (XK700_CanControl)
                        {
                            XK700_Cfg.nBright = nBright;
                            LogFile.wrLog(string.Format("[msg_155]: Set XK700 bright = {0}", nBright));
                            // The keyboard receives brightness 0 together with its cached mode and
                            // color; nothing is saved.
                            bRetVal = InvkGvLedLib.GvLedKSet(XK700_idx, XK700_Cfg);
                        }
                        break;
                    case (GB_LED_Device.XM300_Mouse):
                        if (XM300_CanControl)
                        {
                            XM300_Cfg.nBright = nBright;
                            // The mouse branch does not force bBackLight here, unlike the other
                            // mouse commands.
                            bRetVal = InvkGvLedLib.GvLedMSet(XM300_idx, XM300_Cfg);
                        }
                        break;

                    case (GB_LED_Device.AC300W_Case):
                        AC300W_Cfg.nBright = nBright;
                        bRetVal = InvkGvLedLib.GvLedXSet(AC300W_idx, AC300W_Cfg);
                        bRetVal = InvkGvLedLib.GvLedXSave(AC300W_idx);
                        break;

                    default:
                        // Returns false for devices without a case, such as AK700, AM300 and the
                        // LED pad.
                        return false;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex381]: GBLedDevCtrlObject.TurnOff() Exception, " + ex.Message, true);
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Set Color = 0
        /// </summary>
        public void TurnOffAll()
        {
            // Sets the color to 0 on every device whose CanControl is true, using set only with no
            // save call; mode and brightness are untouched. Unlike the single-device commands it
            // covers AK700, AM300 and the LED pad, and it skips undetected case devices. The first
            // exception stops the remaining devices and is only logged.
            try
            {
                if (XTC700_CanControl)
                {
                    XTC700_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(XTC700_idx, XTC700_Cfg);
                }

                if (ATC700_CanControl)
                {
                    ATC700_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(ATC700_idx, ATC700_Cfg);
                }

                if (XC300W_CanControl)
                {
                    XC300W_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(XC300W_idx, XC300W_Cfg);
                }

                if (XC700W_CanControl)
                {
                    XC700W_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(XC700W_idx, XC700W_Cfg);
                }

                if (XK700_CanControl)
                {
                    // Only the first keyboard color slot is zeroed; nCount is left as it was.
                    XK700_Cfg.clrArray[0] = 0;
                    LogFile.wrLog("[msg_156]: Set XK700 color = 0");
                    InvkGvLedLib.GvLedKSet(XK700_idx, XK700_Cfg);
                }

                if (XM300_CanControl)
                {
                    XM300_Cfg.uColor = 0;
                    InvkGvLedLib.GvLedMSet(XM300_idx, XM300_Cfg);
                }

                if (XH300_CanControl)
                {
                    XH300_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(XH300_idx, XH300_Cfg);
                }

                if (AOR_H5_CanControl)
                {
                    AOR_H5_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(AOR_H5_idx, AOR_H5_Cfg);
                }

                if (AK700_CanControl)
                {
                    AK700_Cfg.clrArray[0] = 0;
                    InvkGvLedLib.GvLedKSet(AK700_idx, AK700_Cfg);
                }

                if (AM300_CanControl)
                {
                    AM300_Cfg.uColor = 0;
                    // AM300 is sent with GvLedAM300Set, not the GvLedMSet used for XM300.
                    InvkGvLedLib.GvLedAM300Set(AM300_idx, AM300_Cfg);
                }

                // AC300W is included in this method, as in DarkOffAll.
                if (AC300W_CanControl)
                {
                    AC300W_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(AC300W_idx, AC300W_Cfg);
                }

                if (LEDPAD_CanControl)
                {
                    LEDPAD_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(LEDPAD_idx, LEDPAD_Cfg);
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex413]: TurnOffAll(), " + ex.Message, true);
            }
        }

        /// <summary>
        /// Set mode off and Color = 0, just Turn off LED
        /// </summary>
        public void DarkOffAll()
        {
            // Same device order and CanControl gating as TurnOffAll, but nType is also set to
            // LedModeOff, so the effect stops as well as the color. Nothing is saved and
            // brightness is untouched. Its exception log reads TurnOffAll even though it comes
            // from this method.
            try
            {
                if (XTC700_CanControl)
                {
                    XTC700_Cfg.nType = LedModeOff;
                    XTC700_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(XTC700_idx, XTC700_Cfg);
                }

                if (ATC700_CanControl)
                {
                    ATC700_Cfg.nType = LedModeOff;
                    ATC700_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(ATC700_idx, ATC700_Cfg);
                }

                if (XC300W_CanControl)
                {
                    XC300W_Cfg.nType = LedModeOff;
                    XC300W_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(XC300W_idx, XC300W_Cfg);
                }

                if (XC700W_CanControl)
                {
                    XC700W_Cfg.nType = LedModeOff;
                    XC700W_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(XC700W_idx, XC700W_Cfg);
                }

                if (XK700_CanControl)
                {
                    // The keyboard gets LedModeOff directly, without the mode 3 to 5 rewrite used
                    // by the Set methods.
                    XK700_Cfg.nType = LedModeOff;
                    XK700_Cfg.clrArray[0] = 0;
                    LogFile.wrLog("[msg_157]: Set XK700 color = 0");
                    InvkGvLedLib.GvLedKSet(XK700_idx, XK700_Cfg);
                }

                if (XM300_CanControl)
                {
                    XM300_Cfg.nType = LedModeOff;
                    XM300_Cfg.uColor = 0;
                    InvkGvLedLib.GvLedMSet(XM300_idx, XM300_Cfg);
                }

                if (XH300_CanControl)
                {
                    XH300_Cfg.nType = LedModeOff;
                    XH300_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(XH300_idx, XH300_Cfg);
                }

                if (AOR_H5_CanControl)
                {
                    AOR_H5_Cfg.nType = LedModeOff;
                    AOR_H5_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(AOR_H5_idx, AOR_H5_Cfg);
                }

                if (AK700_CanControl)
                {
                    AK700_Cfg.nType = LedModeOff;
                    AK700_Cfg.clrArray[0] = 0;
                    InvkGvLedLib.GvLedKSet(AK700_idx, AK700_Cfg);
                }

                if (AM300_CanControl)
                {
                    AM300_Cfg.nType = LedModeOff;
                    AM300_Cfg.uColor = 0;
                    // AM300 takes the same mode-off and zero-color change through its own
                    // GvLedAM300Set call.
                    InvkGvLedLib.GvLedAM300Set(AM300_idx, AM300_Cfg);
                }

                if (AC300W_CanControl)
                {
                    AC300W_Cfg.nType = LedModeOff;
                    AC300W_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(AC300W_idx, AC300W_Cfg);
                }

                if (LEDPAD_CanControl)
                {
                    LEDPAD_Cfg.nType = LedModeOff;
                    LEDPAD_Cfg.clrArray = 0;
                    InvkGvLedLib.GvLedXSet(LEDPAD_idx, LEDPAD_Cfg);
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex148]: TurnOffAll(), " + ex.Message, true);
            }
        }
        #endregion End for Command

        /// <summary>
        /// Single-device counterpart of TurnOffAll: color 0, set only, no save. The switch has no
        /// default, so AK700, AM300 and the LED pad are ignored without a log entry. The method
        /// returns nothing, so a caller sees a failure only in the log.
        /// </summary>
        public void DarkOff(GB_LED_Device lDev)
        {
            try
            {
                switch (lDev)
                {
                    // As in the command methods, the case and cooler branches do not check
                    // CanControl.
                    case (GB_LED_Device.XC300W_Case):
                        XC300W_Cfg.clrArray = 0;
                        InvkGvLedLib.GvLedXSet(XC300W_idx, XC300W_Cfg);
                        break;
                    case (GB_LED_Device.XC700W_Case):
                        XC700W_Cfg.clrArray = 0;
                        InvkGvLedLib.GvLedXSet(XC700W_idx, XC700W_Cfg);
                        break;
                    case (GB_LED_Device.XH300_Headphone):
                        if (XH300_CanControl)
                        {
                            XH300_Cfg.clrArray = 0;
                            InvkGvLedLib.GvLedXSet(XH300_idx, XH300_Cfg);
                        }
                        break;
                    case (GB_LED_Device.SELTEVIA_H5_Headphone):
                        if (AOR_H5_CanControl)
                        {
                            AOR_H5_Cfg.clrArray = 0;
                            InvkGvLedLib.GvLedXSet(AOR_H5_idx, AOR_H5_Cfg);
                        }
                        break;
                    case (GB_LED_Device.XTC700_CpuCooler):
                        XTC700_Cfg.clrArray = 0;
                        InvkGvLedLib.GvLedXSet(XTC700_idx, XTC700_Cfg);
                        break;
                    case (GB_LED_Device.ATC700_CpuCooler):
                        ATC700_Cfg.clrArray = 0;
                        InvkGvLedLib.GvLedXSet(ATC700_idx, ATC700_Cfg);
                        break;

                    case (GB_LED_Device.XK700_Keyboard):
                        if (XK700_CanControl)
                        {
                            XK700_Cfg.clrArray[0] = 0;
                            LogFile.wrLog("[msg_158]: Set XK700 color = 0");
                            InvkGvLedLib.GvLedKSet(XK700_idx, XK700_Cfg);
                        }
                        break;
                    case (GB_LED_Device.XM300_Mouse):
                        if (XM300_CanControl)
                        {
                            XM300_Cfg.uColor = 0;
                            InvkGvLedLib.GvLedMSet(XM300_idx, XM300_Cfg);
                        }
                        break;
                    case (GB_LED_Device.AC300W_Case):
                        AC300W_Cfg.clrArray = 0;
                        InvkGvLedLib.GvLedXSet(AC300W_idx, AC300W_Cfg);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex416]: " + ex.Message, true);
            }
        }
        /// <summary>
        /// Switches every detected device to LedModeOff while keeping its cached color and
        /// brightness, set only and without saving. There is no try/catch here, so an exception
        /// from any library call propagates to the caller and leaves later devices in the list
        /// unchanged.
        /// </summary>
        public void InitForRandom()
        {
            // Devices are handled in the same order as TurnOffAll and DarkOffAll, each gated by
            // its CanControl flag.
            if (XTC700_CanControl)
            {
                XTC700_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedXSet(XTC700_idx, XTC700_Cfg);
            }

            if (ATC700_CanControl)
            {
                ATC700_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedXSet(ATC700_idx, ATC700_Cfg);
            }

            if (XC300W_CanControl)
            {
                XC300W_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedXSet(XC300W_idx, XC300W_Cfg);
            }

            if (XC700W_CanControl)
            {
                XC700W_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedXSet(XC700W_idx, XC700W_Cfg);
            }

            if (XK700_CanControl)
            {
                XK700_Cfg.nType = LedModeOff;
                LogFile.wrLog("[msg_159]: Set XK700 color = 0");
                InvkGvLedLib.GvLedKSet(XK700_idx, XK700_Cfg);
            }

            if (XM300_CanControl)
            {
                XM300_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedMSet(XM300_idx, XM300_Cfg);
            }

            if (XH300_CanControl)
            {
                XH300_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedXSet(XH300_idx, XH300_Cfg);
            }

            if (AOR_H5_CanControl)
            {
                AOR_H5_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedXSet(AOR_H5_idx, AOR_H5_Cfg);
            }

            if (AK700_CanControl)
            {
                AK700_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedKSet(AK700_idx, AK700_Cfg);
            }

            if (AM300_CanControl)
            {
                AM300_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedAM300Set(AM300_idx, AM300_Cfg);
            }

            if (AC300W_CanControl)
            {
                AC300W_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedXSet(AC300W_idx, AC300W_Cfg);
            }

            if (LEDPAD_CanControl)
            {
                LEDPAD_Cfg.nType = LedModeOff;
                InvkGvLedLib.GvLedXSet(LEDPAD_idx, LEDPAD_Cfg);
            }
        }
        /// <summary>
        /// Initial variable LED device define in Norrano LED SDK
        /// </summary>
        void Init_XC300W()
        {
            // Each Init_ method clears its flag first, so an exception from GvLedInit leaves the
            // device marked unavailable. On success it ORs its bit into ldevConnectState but never
            // clears that bit, because the constructor has already zeroed the mask.
            XC300W_CanControl = false;

            try
            {
                // GvLedInit returns whether the device answered and writes the library's index
                // into XC300W_idx. The two numeric arguments select which device is opened.
                XC300W_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A21, ref XC300W_idx);
                if (XC300W_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0001u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex102]: " + ex.Message, true);
            }
        }

        void Init_XC700W()
        {
            // Same pattern as Init_XC300W, setting bit 0x0002.
            XC700W_CanControl = false;

            try
            {
                XC700W_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A22, ref XC700W_idx);
                if (XC700W_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0002u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex103]: " + ex.Message, true);
            }
        }

        void Init_XH300()
        {
            // Sets bit 0x0004. ChkXH300Connected repeats this same probe on every timer tick.
            XH300_CanControl = false;
            try
            {
                XH300_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A24, ref XH300_idx);
                if (XH300_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0004u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex101]: " + ex.Message, true);
            }
        }

        void Init_XTC700()
        {
            // Sets bit 0x0008. The cooler is probed only here, so its bit stays fixed after
            // construction.
            XTC700_CanControl = false;
            try
            {
                XTC700_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A23, ref XTC700_idx);
                if (XTC700_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0008u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex104]: " + ex.Message, true);
            }
        }

        void Init_XK700()
        {
            XK700_CanControl = false;
            try
            {
                // Tries 0x7A19 first and falls back to 0x7A1A only when that fails, so a keyboard
                // answering to either sets bit 0x0010. XK700_idx holds whatever the last GvLedInit
                // call wrote.
                XK700_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A19, ref XK700_idx);
                if (!XK700_CanControl)
                {
                    //old device id
                    XK700_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A1A, ref XK700_idx);
                }

                if (XK700_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0010u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex105]: " + ex.Message, true);
            }
        }

        void Init_XM300()
        {
            // Sets bit 0x0020; the tick re-probes this device through ChkXM300Connected.
            XM300_CanControl = false;
            try
            {
                XM300_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A13, ref XM300_idx);
                if (XM300_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0020u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex106]: " + ex.Message, true);
            }
        }

        #region [ == Norrano SELTEVIA LED Device == ]
        void Init_AK700()
        {
            AK700_CanControl = false;
            try
            {
                // Same two-step probe as Init_XK700, trying 0x7A2C then 0x7A2D, and setting bit
                // 0x0040.
                AK700_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A2C, ref AK700_idx);
                if (!AK700_CanControl)
                {
                    AK700_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A2D, ref AK700_idx);
                }

                if (AK700_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0040u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex125]: " + ex.Message, true);
            }
        }

        void Init_AM300()
        {
            // Sets bit 0x0080. Its exception log shares the ex106 tag with Init_XM300, so the two
            // cannot be told apart by tag.
            AM300_CanControl = false;
            try
            {
                AM300_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A28, ref AM300_idx);
                if (AM300_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0080u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex106]: " + ex.Message, true);
            }
        }

        void Init_AC300W()
        {
            // Sets bit 0x0100. AC300W is probed only here and is never re-probed by the tick.
            AC300W_CanControl = false;

            try
            {
                AC300W_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A30, ref AC300W_idx);
                if (AC300W_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0100u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex304]: " + ex.Message, true);
            }
        }

        void Init_ATC700()
        {
            // Sets bit 0x0200, probed only from the constructor.
            ATC700_CanControl = false;
            try
            {
                ATC700_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A29, ref ATC700_idx);
                if (ATC700_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0200u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex111]: " + ex.Message, true);
            }
        }

        void Init_SELTEVIA_H5()
        {
            // Probes the AOR_H5 device and sets bit 0x0400; ChkAORH5Connected repeats the probe on
            // each tick.
            AOR_H5_CanControl = false;
            try
            {
                AOR_H5_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A34, ref AOR_H5_idx);
                if (AOR_H5_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0400u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex112]: " + ex.Message, true);
            }
        }
        #endregion

        #region [ == LedDevice X Plug-in for notification == ]

        void Init_LedPad()
        {
            // Sets bit 0x0800 for the LED pad.
            LEDPAD_CanControl = false;

            try
            {
                LEDPAD_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A32, ref LEDPAD_idx);
                if (LEDPAD_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0800u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex113]: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Check certain Norrano LED device connected?
        /// </summary>
        private void ChkDevConnected()
        {
            //Init each device connection
            Init_XC300W();
            // The probes run one after another, and each catches its own exceptions, so a device
            // that throws does not stop the ones after it.
            Init_XC700W();
            Init_XH300();
            Init_XTC700();
            Init_XK700();
            Init_XM300();

            Init_AK700();
            Init_AM300();
            Init_AC300W();
            Init_ATC700();
            Init_SELTEVIA_H5();
            Init_LedPad();

            // The snapshot is taken after all probes, so the first tick compares against the
            // startup mask. If only XK700 and XM300 answered, both values are 0x0030 and no event
            // fires until one of them changes.
            pre_conntState = ldevConnectState;

            // For detected devices the cached config is replaced with the device's current
            // settings, so the first command sends back the device's own values for every field it
            // does not change. XK700, AC300W, AK700 and AM300 are not read and keep the
            // constructor values. An exception skips the remaining reads and is logged.
            try
            {
                if (XC300W_CanControl)
                {
                    InvkGvLedLib.GvLedXGet(XC300W_idx, ref XC300W_Cfg);
                    LogFile.wrLog("[msg_140]: XC300W can control.", true);
                }
                if (XC700W_CanControl)
                {
                    InvkGvLedLib.GvLedXGet(XC700W_idx, ref XC700W_Cfg);
                    LogFile.wrLog("[msg_141]: XC700W can control.", true);
                }
                if (XH300_CanControl)
                {
                    InvkGvLedLib.GvLedXGet(XH300_idx, ref XH300_Cfg);
                    LogFile.wrLog("[msg_142]: XH300 can control.", true);
                }
                if (XTC700_CanControl)
                {
                    InvkGvLedLib.GvLedXGet(XTC700_idx, ref XTC700_Cfg);
                    LogFile.wrLog("[msg_143]: XTC700 can control.", true);
                }
                if (XM300_CanControl)
                {
                    InvkGvLedLib.GvLedMGet(XM300_idx, ref XM300_Cfg);
                    LogFile.wrLog("[msg_144]: XM300 can control.", true);
                }

                if (AC300W_CanControl)
                {
                    LogFile.wrLog("[msg_145]: AC300W can control.", true);
                }
                if (AK700_CanControl)
                {
                    LogFile.wrLog("[msg_146]: AK700 can control.", true);
                }
                if (AM300_CanControl)
                {
                    LogFile.wrLog("[msg_147]: AM300 can control.", true);
                }
                if (ATC700_CanControl)
                {
                    InvkGvLedLib.GvLedXGet(ATC700_idx, ref ATC700_Cfg);
                    LogFile.wrLog("[msg_148]: ATC700 can control.", true);
                }
                if (AOR_H5_CanControl)
                {
                    InvkGvLedLib.GvLedXGet(AOR_H5_idx, ref AOR_H5_Cfg);
                    LogFile.wrLog("[msg_149]: SELTEVIA_H5 can control.", true);
                }
                if (LEDPAD_CanControl)
                {
                    InvkGvLedLib.GvLedXGet(LEDPAD_idx, ref LEDPAD_Cfg);
                    LogFile.wrLog("[msg_150]: LEDPad can control.", true);
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex144]:ChkDevConnected(), " + ex.Message, true);
            }
        }

        /// <summary>
        /// Check if following device detected? XH300
        /// </summary>
        private void ChkXH300Connected()
        {
            try
            {
                // Clears the XH300 bit before probing, so a failed GvLedInit leaves it cleared. If
                // GvLedInit throws, the bit stays cleared while XH300_CanControl keeps its
                // previous value, since the assignment never runs.
                ldevConnectState = ldevConnectState & (~0x0004u);
                XH300_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A24, ref XH300_idx);
                if (XH300_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0004u;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex419]: ChkXH300Connected(), " + ex.Message, true);
            }
        }

        /// <summary>
        /// Check if following device detected? XK700
        /// </summary>
        private void ChkXK700Connected()
        {
            try
            {
                // Same clear-then-probe pattern, with the 0x7A19 then 0x7A1A fallback of
                // Init_XK700. Exceptions are discarded without logging.
                ldevConnectState = ldevConnectState & (~0x0010u);
                XK700_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A19, ref XK700_idx);
                if (!XK700_CanControl)
                {
                    XK700_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A1A, ref XK700_idx);
                }
                if (XK700_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0010u;
                }
            }
            catch (Exception)
            {
            }
        }

        private void ChkXM300Connected()
        {
            try
            {
                // Clear-then-probe for bit 0x0020. XM300_Cfg is not re-read, so after a replug the
                // next mouse command sends the settings cached before the unplug.
                ldevConnectState = ldevConnectState & (~0x0020u);
                XM300_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A13, ref XM300_idx);
                if (XM300_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0020u;
                }
            }
            catch (Exception)
            {
            }
        }

        #region [ == Norrano SELTEVIA LED Device == ]
        private void ChkAK700Connected()
        {
            try
            {
                // Clear-then-probe for bit 0x0040 with the same two-step fallback as Init_AK700.
                ldevConnectState = ldevConnectState & (~0x0040u);
                AK700_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A2C, ref AK700_idx);
                if (!AK700_CanControl)
                {
                    AK700_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A2D, ref AK700_idx);
                }

                if (AK700_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0040u;
                }
            }
            catch (Exception)
            {
            }
        }

        private void ChkAM300Connected()
        {
            try
            {
                // Clear-then-probe for bit 0x0080; AM300_Cfg is left as cached.
                ldevConnectState = ldevConnectState & (~0x0080u);
                AM300_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A28, ref AM300_idx);
                if (AM300_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0080u;
                }
            }
            catch (Exception)
            {
            }
        }

        private void ChkAORH5Connected()
        {
            try
            {
                // Clear-then-probe for bit 0x0400; AOR_H5_Cfg is not re-read after a reconnect.
                ldevConnectState = ldevConnectState & (~0x0400u);

                AOR_H5_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A34, ref AOR_H5_idx);
                if (AOR_H5_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0400u;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void ChkLedPadConnected()
        {
            try
            {
                // Same clear-then-probe pattern for bit 0x0800. It logs each time the pad answers,
                // so every call logs while the pad stays connected.
                ldevConnectState = ldevConnectState & (~0x0800u);

                LEDPAD_CanControl = InvkGvLedLib.GvLedInit(4164, 0x7A32, ref LEDPAD_idx);
                if (LEDPAD_CanControl)
                {
                    ldevConnectState = ldevConnectState | 0x0800u;
                    LogFile.wrLog("[msg_229]: LED Pad detected.");
                }

            }
            catch (Exception)
            {
            }
        }

        private void ChkLedDevConntTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first means no further Elapsed event can start another tick while this
            // check runs; Start at the end resumes the 4-second cycle.
            ChkLedDevConntTimer.Stop();

            #region [ == Device connection check Task == ]
            // The six re-probes run in order inside one task, and the tick waits up to 3 seconds
            // for them. A timeout only logs a warning: the task is not cancelled and may keep
            // changing ldevConnectState after the comparison below, in which case the change is
            // reported on a later tick.
            if (!Task.Factory.StartNew(() =>
            {
                ChkXH300Connected();
                ChkXK700Connected();
                ChkXM300Connected();
                ChkAK700Connected();
                ChkAM300Connected();
                ChkAORH5Connected();
            }).Wait(TimeSpan.FromSeconds(3)))
            {
                //timeout at 3 seconds
                LogFile.wrLog("[warning_41]: ChkLedDevConntTimer_Tick(), one of Check Norrano LED Devies plug-in task was time out", true);
            }
            #endregion

            /// ==== Device connection state changed events (Start) ====
            try
            {
                // Counts ticks; incremented after the re-probe, whether it finished or timed out.
                iTimes++;
            }
            catch (Exception)
            {
                iTimes = 0;
            }
            /// Check if device connection state changed?
            if (ldevConnectState != pre_conntState)
            {
                // A mask of 0x0030 becoming 0x0010 after the mouse is unplugged raises one event
                // carrying 0x0010. The next tick then sees equal values and raises nothing.
                var devNotifyEvent = new GbLDevConntNotifydEventArgs();
                // The chained assignment updates the baseline and the event payload in one step,
                // so both hold the same value before any handler runs.
                devNotifyEvent.conntState = pre_conntState = ldevConnectState;
                OnLDevConntNotify(devNotifyEvent);
            }
            /// ==== Device connection state changed events (End) ====

            ChkLedDevConntTimer.Start();
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, so a subscriber removing itself
        /// between the check and the call cannot cause a null invocation. Handlers run
        /// synchronously on the timer's thread-pool thread. Derived classes can override this
        /// method to intercept notifications.
        /// </summary>
        protected virtual void OnLDevConntNotify(GbLDevConntNotifydEventArgs e) 
        {
            EventHandler<GbLDevConntNotifydEventArgs> handler = LDevConntNotify;
            if (handler != null) handler(this, e); 
        }

        #endregion End for LedDevice X Plug-in
    }
}
