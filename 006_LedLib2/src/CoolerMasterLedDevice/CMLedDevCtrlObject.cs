/*
 * Tracks which of ten LED devices reachable through the native LED library are plugged in, and
 * sets their lighting. Construction probes device indexes 0 to 9 once and records each device it
 * finds twice: as a per-device flag and as a bit in a connection mask. The setters and turn-off
 * methods select a device in the native library before each lighting call, because those calls act
 * on whichever device was selected last. A timer handler re-runs the probe, compares the new mask
 * with the last one reported, and raises CmLDevConntNotify with the mask when it differs.
 */
using System;
using System.Management;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using LedLib2.CoolerMasterLedDevice;

using Timer = System.Timers.Timer;

namespace LedLib2.CoolerMasterLedDevice {
    public class CMLedDevCtrlObject
    {
        /// <summary>
        /// Bit mask of plugged devices: bit i is set when device index i answered the probe, so
        /// indexes 0 and 4 give 0x11. Zero means no device, and the setters treat that as nothing
        /// to do.
        /// </summary>
        public uint cm_ldevConnectState { get; private set; }
        public bool DEV_MKeys_L_CanControl { get; private set; }
        public bool DEV_MKeys_S_CanControl { get; private set; }
        public bool DEV_MKeys_L_White_CanControl { get; private set; }
        public bool DEV_MKeys_M_White_CanControl { get; private set; }
        public bool DEV_MMouse_L_CanControl { get; private set; }
        public bool DEV_MMouse_S_CanControl { get; private set; }
        public bool DEV_MKeys_M_CanControl { get; private set; }
        public bool DEV_MKeys_S_White_CanControl { get; private set; }
        public bool DEV_MMouse_520_CanControl { get; private set; }
        public bool DEV_MMouse_530_CanControl { get; private set; }

        /// <summary>
        /// Polls device presence; its handler stops it while probing and restarts it afterwards, so
        /// a slow probe does not overlap the next tick.
        /// </summary>
        System.Timers.Timer ChkCmLedDevConntTimer = new System.Timers.Timer();

        public event EventHandler<CmLDevConntNotifydEventArgs> CmLDevConntNotify;
        protected virtual void OnCmLDevConntNotify(CmLDevConntNotifydEventArgs e)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a NullReferenceException.
            EventHandler<CmLDevConntNotifydEventArgs> handler = CmLDevConntNotify;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        /// <summary>
        /// Mask last reported to subscribers; the tick compares against it so the event fires only
        /// on a change.
        /// </summary>
        uint pre_cmConntState;

        public CMLedDevCtrlObject() {
            this.cm_ldevConnectState = 0x00;
            this.DEV_MKeys_L_CanControl = false;
            this.DEV_MKeys_M_CanControl = false;
            this.DEV_MKeys_S_CanControl = false;
            this.DEV_MKeys_L_White_CanControl = false;
            this.DEV_MKeys_M_White_CanControl = false;
            this.DEV_MKeys_S_White_CanControl = false;
            this.DEV_MMouse_L_CanControl = false;
            this.DEV_MMouse_S_CanControl = false;
            this.DEV_MMouse_520_CanControl = false;
            this.DEV_MMouse_530_CanControl = false;

            // Seeding pre_cmConntState from this first probe means the first tick raises the event
            // only if the device set has changed since construction.
            Emun_Controled_Device();
            this.pre_cmConntState = this.cm_ldevConnectState;

            ChkCmLedDevConntTimer.Elapsed += new ElapsedEventHandler(ChkCmLedDevConntTimer_Tick);
            // 4000 ms between probes, which leaves room for the 3-second wait inside the tick.
            ChkCmLedDevConntTimer.Interval = 4000;
        }
        /// <summary>
        /// Rebuilds the mask from zero by selecting each index in turn and asking the native
        /// library whether it is plugged, setting the matching flag and bit on success. An
        /// exception ends the loop and is logged, and the mask keeps only the bits found before it.
        /// </summary>
        private void Emun_Controled_Device()
        {
            this.cm_ldevConnectState = 0x00;
            try
            {
                for (int i = 0; i < 10; i++) {
                    // The cast relies on CM_LED_Device values 0 to 9 lining up with the switch
                    // cases below; Check_Device then answers for the device just selected.
                    Lib_fun.SetControlDevice((CM_LED_Device)i);
                    if (Check_Device()) {
                        switch (i) {
                            case 0:
                                DEV_MKeys_L_CanControl = true;
                                this.cm_ldevConnectState |= (uint)(1 << i);
                                break;
                            case 1:
                                DEV_MKeys_S_CanControl = true;
                                this.cm_ldevConnectState |= (uint)(1 << i);
                                break;
                            case 2:
                                DEV_MKeys_L_White_CanControl = true;
                                this.cm_ldevConnectState |= (uint)(1 << i);
                                break;
                            case 3:
                                DEV_MKeys_M_White_CanControl = true;
                                this.cm_ldevConnectState |= (uint)(1 << i);
                                break;
                            case 4:
                                DEV_MMouse_L_CanControl = true;
                                this.cm_ldevConnectState |= (uint)(1 << i);
                                break;
                            case 5:
                                DEV_MMouse_S_CanControl = true;
                                this.cm_ldevConnectState |= (uint)(1 << i);
                                break;
                            case 6:
                                DEV_MKeys_M_CanControl = true;
                                this.cm_ldevConnectState |= (uint)(1 << i);
                                break;
                            case 7:
                                DEV_MKeys_S_White_CanControl = true;
                                this.cm_ldevConnectState |= (uint)(1 << i);
                                break;
                            case 8:
                                DEV_MMouse_520_CanControl = true;
                                this.cm_ldevConnectState |= (uint)(1 << i);
                                break;
                            case 9:
                                    DEV_MMouse_530_CanControl = true;
                                this.cm_ldevConnectState |= (uint)(1 << i);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex821]: Emun_Controled_Device(), " + ex.Message, true);
            }
            
        }
        /// <summary>
        /// Selects dev, takes LED control and paints every LED one color, reading _color as
        /// 0xRRGGBB. On a little-endian machine 0xFF8000 becomes bytes {00, 80, FF, 00}, so index 2
        /// gives red 0xFF, index 1 green 0x80 and index 0 blue 0x00. Returns true without touching
        /// hardware when no device is connected, and false when the native call fails or throws.
        /// </summary>
        public bool SetLedColor(CM_LED_Device dev, uint _color)
        {
            Boolean rtFn = false;
            if (this.cm_ldevConnectState == 0) {
                return true;
            }

            try {
                Lib_fun.SetControlDevice(dev);
                Lib_fun.EnableLedControl(true);

                byte[] tmp_rgb = Lib_fun.Int_To_Color(_color);
                rtFn = Lib_fun.SetFullLedColor(tmp_rgb[2], tmp_rgb[1], tmp_rgb[0]);


            }
            catch (Exception ex)
            {
            }

            return rtFn;
        }
        /// <summary>
        /// Still works like SetLedColor. Cycle releases LED control and switches to the
        /// breathing-cycle effect; it succeeds only when the native call returns 1 and ignores
        /// _color. Any other mode leaves the result false.
        /// </summary>
        public bool SetLedMode(CM_LED_Device dev, CM_LED_Mode mode, uint _color)
        {
            Boolean rtFn = false;
            if (this.cm_ldevConnectState == 0) {
                return true;
            }
            try
            {
                switch (mode)
                {
                    case CM_LED_Mode.Still:
                        Lib_fun.SetControlDevice(dev);
                        Lib_fun.EnableLedControl(true);
                        byte[] tmp_rgb = Lib_fun.Int_To_Color(_color);
                        rtFn = Lib_fun.SetFullLedColor(tmp_rgb[2], tmp_rgb[1], tmp_rgb[0]);
                        break;
                    case CM_LED_Mode.Cycle:
                        Lib_fun.SetControlDevice(dev);
                        Lib_fun.EnableLedControl(false);
                        if (1 == Lib_fun.SwitchLedEffect(EFF_INDEX.EFF_BREATH_CYCLE))
                            rtFn = true;
                        break;
                }

            }
            catch (Exception ex)
            {
            }
            return rtFn;
        }

        /// <summary>
        /// True when at least one probed device set its bit in the mask.
        /// </summary>
        public bool CmDevsConnected() {
            if (this.cm_ldevConnectState == 0) {
                return false;
            }
            else {
                return true;
            }

        }
        /// <summary>
        /// Turning off means Still mode with color 0, so all three channels are zero; it is applied
        /// only to keyboards whose flag is set.
        /// </summary>
        public void TurnOff_Keyboard() {
            if (DEV_MKeys_L_CanControl)      this.SetLedMode((CM_LED_Device.DEV_MKeys_L), CM_LED_Mode.Still, 0x00);
            if (DEV_MKeys_M_CanControl)      this.SetLedMode((CM_LED_Device.DEV_MKeys_M), CM_LED_Mode.Still, 0x00);
            if (DEV_MKeys_S_CanControl)      this.SetLedMode((CM_LED_Device.DEV_MKeys_S), CM_LED_Mode.Still, 0x00);
            if (DEV_MKeys_L_White_CanControl) this.SetLedMode((CM_LED_Device.DEV_MKeys_L_White), CM_LED_Mode.Still, 0x00);
            if (DEV_MKeys_M_White_CanControl) this.SetLedMode((CM_LED_Device.DEV_MKeys_M_White), CM_LED_Mode.Still, 0x00);
            if (DEV_MKeys_S_White_CanControl) this.SetLedMode((CM_LED_Device.DEV_MKeys_S_White), CM_LED_Mode.Still, 0x00);
        }
        /// <summary>
        /// Same as TurnOff_Keyboard, for the four mouse flags.
        /// </summary>
        public void TurnOff_Mouse() {
            if (DEV_MMouse_L_CanControl)   this.SetLedMode((CM_LED_Device.DEV_MMouse_L), CM_LED_Mode.Still, 0x00);
            if (DEV_MMouse_S_CanControl)   this.SetLedMode((CM_LED_Device.DEV_MMouse_S), CM_LED_Mode.Still, 0x00);
            if (DEV_MMouse_520_CanControl) this.SetLedMode((CM_LED_Device.DEV_MM520), CM_LED_Mode.Still, 0x00);
            if (DEV_MMouse_530_CanControl) this.SetLedMode((CM_LED_Device.DEV_MM530), CM_LED_Mode.Still, 0x00);
        }
        public void TurnOff() {
            TurnOff_Keyboard();
            TurnOff_Mouse();
        }

        /// <summary>
        /// Answers for the device last passed to SetControlDevice; any nonzero byte counts as
        /// plugged.
        /// </summary>
        private bool Check_Device()
        {
            byte tmp_byte;
            if ((tmp_byte = Lib_fun.IsDevicePlug()) == 0)
                return false;
            
            return true;
        }

        /// <summary>
        /// Stops the timer first, so the elapsed handler, which runs on a pool thread, does not
        /// re-enter during the probe. The probe runs as a task with a 3-second limit; on timeout a
        /// warning is logged and the check continues with the mask as it stands. The timer is
        /// restarted at the end either way.
        /// </summary>
        void ChkCmLedDevConntTimer_Tick(object sender, EventArgs e)
        {
            ChkCmLedDevConntTimer.Stop();
            if (!Task.Factory.StartNew(() => {
                Emun_Controled_Device();
                return;
            }).Wait(TimeSpan.FromSeconds(3))) {
                LogFile.wrLog("[warning_40]: ChkLedDevConntTimer_Tick(), one of Check Contoso LED Devies plug-in task was time out", true);
            }



            if (this.cm_ldevConnectState != this.pre_cmConntState) {
                CmLDevConntNotifydEventArgs rtn = new CmLDevConntNotifydEventArgs();
                // One assignment updates both the reported mask and the payload, so the next tick
                // compares against what subscribers last saw.
                rtn.conntState = this.pre_cmConntState = this.cm_ldevConnectState;
                OnCmLDevConntNotify(rtn);
            }
            ChkCmLedDevConntTimer.Start();
        }


    }

    /// <summary>
    /// Carries the new connection mask to CmLDevConntNotify subscribers, using the same bit layout
    /// as cm_ldevConnectState.
    /// </summary>
    public class CmLDevConntNotifydEventArgs : EventArgs    {
        public uint conntState { get; set; }
        public CmLDevConntNotifydEventArgs() {
            this.conntState = (uint)0x0;
        }
    }
}
