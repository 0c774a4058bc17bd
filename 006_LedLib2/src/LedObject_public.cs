/*
 * Applies one lighting mode to the board's main LED controller (coll97) and to each attached LED
 * peripheral, holding lockObj1 so that two calls through this method never interleave. Each call
 * first tears down what ran before: the random-color task and its timer, the controller's digital
 * effect and direct control, and any software effect thread. It then branches on the controller
 * type and the requested LedMode. Off and static modes push one color to each present peripheral,
 * breath, flash and color-cycle modes start a background thread carrying an LED_SETTING, and the
 * two wave modes pick a controller pattern from MB_Id and LedIdv4. RandomMode only sets a flag,
 * and the shared tail after the switch starts StartRandomTaskTimer. The result is the last status
 * written to uiResult, 0 if nothing wrote one, or ERROR_INVALID_OPERATION when there are no
 * devices or the mode or controller type is not handled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norrano.ULightingEffects.Devices;
using LedLib2.IT8297;
using LedLib2.JalmeVik;
using LedLib2.LedDevsUseIT8232;
using monocled;
using System.Management;
using Norrano.EnvironmentControl.LowPinCount;
using LedUsbDongle;

namespace LedLib2
{
    public partial class LedObject
    {
        /// <summary>
        /// Takes the mode, a packed color as int, a speed level and a brightness, and returns a
        /// uint status. Some callees get the color cast to uint, which reinterprets the bits: -1
        /// becomes 4294967295, while a color such as 0x00FF0000 keeps its value.
        /// </summary>
        uint SetLedEffect_IT8297(LedMode _LMode, int _LedColor, int _iSpeed_Lv, int _iBrightness)
        {
            // Starts at 0 and is overwritten by each call below that reports a status, so the last
            // writer wins. Modes that only start a thread or set a flag can return this initial 0.
            uint uiResult = 0;

            // With no devices counted, nothing is stopped or changed at all, and the else branch
            // returns ERROR_INVALID_OPERATION.
            if(DevsCount > 0)
            {
                // The lock covers the whole teardown-and-apply sequence, including the 20 ms and
                // 100 ms waits below. The Task.Factory.StartNew lambdas started inside it run on
                // the thread pool without taking this lock, so they can still be running after the
                // method returns.
                lock(lockObj1)
                {
                    // Any active random mode ends here, before anything else runs: the flag is
                    // cleared, the random task is stopped, and the timer is stopped if it is
                    // running. Choosing RandomMode again goes through this reset and is then
                    // re-armed by the tail switch, so it always starts over.
                    if (bRandom == true)
                    {
                        bRandom = false;
                        StopRandomTask();

                        // Stop is called only when the timer is running. The tail switch applies
                        // the matching Enabled check before calling Start.
                        if (StartRandomTaskTimer.Enabled == true)
                        {
                            StartRandomTaskTimer.Stop();
                        }
                    }

                    // These three teardown steps run before LedCtrlBy is checked. So a call that
                    // ends with ERROR_INVALID_OPERATION for an unhandled controller type or mode
                    // has still stopped the previous effect.
                    coll97.StopDigitalLedEffect();

                    coll97.disable_DLED_direct_control(3);

                    // This runs before any case below assigns a new thread to BreathThd, FlashThd
                    // or CCycleThd.
                    StopEffectThread();

                    // The IT8688 path does nothing and returns uiResult still at 0. The IT8297 and
                    // IT5702 paths apply an effect. Every other path returns an error.
                    switch (LedCtrlBy)
                    {
                        case LED_CTRL_BY.IT8688:
                            {
                                
                            }
                            break;

                        // The four controller types share one path, and every coll97 call below is
                        // used the same way for each of them.
                        case LED_CTRL_BY.IT8297:
                        case LED_CTRL_BY.IT5702:
                        case LED_CTRL_BY.IT8297_RGB_HEADER:
                        case LED_CTRL_BY.IT8297_IO_PORT:
                            {
                                // The controller parameters are cleared before any new effect is
                                // sent. The tags msg_4771, msg_4772 and msg_4773 tell the three
                                // ClearParameter sites apart in the log.
                                LogFile.wrLog("[msg_4771]: coll97.ClearParameter(0) is called.", true);
                                coll97.ClearParameter(0);

                                // iSpecial changes the preamble here and the StillMode call
                                // further down. With iSpecial 1 the controller is set static
                                // through AdvancedSetMode2, paused, then cleared a second time.
                                // With any other nonzero value, for example 2, bSendRdyGoOK turns
                                // false and only the first clear runs.
                                if (iSpecial != 0)
                                {
                                    bool bSendRdyGoOK = true;

                                    if (iSpecial == 1)
                                    {
                                        coll97.AdvancedSetMode2(3, LMode_8297.Static, 0, true);
                                        // The predicate never returns true, so SpinUntil always
                                        // waits the full 20 ms timeout. The lock stays held during
                                        // the wait.
                                        SpinWait.SpinUntil(() => false, 20);
                                    }
                                    else
                                    {
                                        bSendRdyGoOK = false;
                                    }

                                    if (bSendRdyGoOK == true)
                                    {
                                        LogFile.wrLog("[msg_4772]: coll97.ClearParameter(0) is called.", true);
                                        coll97.ClearParameter(0);
                                    }
                                }

                                // _LMode is already a LedMode, so this cast changes nothing. Each
                                // case returns or breaks out to the tail switch at the end.
                                switch ((LedMode)_LMode)
                                {
                                    // Off sets every device to static color 0 instead of using a
                                    // separate off command on most of them. coll97 is written
                                    // last, so its status is the one returned.
                                    case LedMode.Off:
                                        bBeat = false;

                                        // This task is fire-and-forget, and nothing waits for it.
                                        // Its peripheral writes can finish after coll97 has been
                                        // set, or overlap a later call to this method.
                                        Task.Factory.StartNew(() =>
                                            {
                                                if (this.gb_led_periphs != null)
                                                {
                                                    gb_led_periphs.DarkOff(GB_LED_PERIPHERALS.DEVICE_ALL);
                                                }

                                                // The synced devices get StillMode with color 0, not
                                                // an Off mode, and the flag is false here, while
                                                // StillMode passes true.
                                                SyncGskLDev(LedMode.StillMode, 0, false);
                                                SyncCoolerMasterLDev(LedMode.StillMode, 0);
                                                PollingCreativeLDev(0);
                                            }
                                        );

                                        if(this.ram_led_obj != null)
                                        {
                                            ram_led_obj.TurnOffRamLed();
                                        }

                                        // aor_md2_obj is read without a null check here and in the
                                        // wave cases, unlike the other peripherals. The arguments
                                        // are the mode, color, speed and brightness, matching the
                                        // StillMode call that passes _LedColor, _iSpeed_Lv and
                                        // _iBrightness.
                                        if (aor_md2_obj.DevicesCount > 0)
                                        {
                                            aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, 0, 0, 9);
                                        }

                                        // The aor_pcie_ssd write is always wrapped the same way:
                                        // Write_NCT5945 with 2 first, the effect, then
                                        // Write_NCT5945 with NCT5945_DEFAULT_VAL. Keep the pair
                                        // together if this block changes.
                                        if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true))
                                        {
                                            Write_NCT5945(2, bI2cReady);
                                            aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, 0, 0, 9);
                                            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                                        }

                                        // The first SetLEDEffect2 argument is the mode number. In
                                        // this method it is 0 for Off, 1 Still, 2 Breath, 3 Flash,
                                        // 4 DFlash and 5 Auto.
                                        if ((pdmDisk != null) && (pdmDisk.IsSupported == true))
                                        {
                                            pdmDisk.SetLEDEffect2(0, 0, 0, 0, true, true);
                                        }

                                        if ((pdmLedDevs != null) && (pdmLedDevs.IsSupported == true))
                                        {
                                            pdmLedDevs.SetLEDEffect2(0, 0, 0, 0, true, true);
                                        }

                                        // In Off the fanbox is touched only when uConnected equals
                                        // 0, and then through TurnOffAll. The wave paths call
                                        // TurnOffLed on any non-null fanbox.
                                        if ((fanboxObj != null) && (fanboxObj.uConnected == 0))
                                        {
                                            fanboxObj.TurnOffAll();
                                        }

                                        if (monitor_led_obj != null && monitor_led_obj.DevicesCount > 0)
                                        {
                                            monitor_led_obj.SetLedEffect(LMode_8297.Static, 0, 0, 0);
                                        }

                                        if ((gb_usb_dongle != null))
                                        {
                                            gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, 0, 0, 9, -1, true);
                                        }

                                        // The speed argument is -1 here, as in the static calls to
                                        // fanboxObj, monitor_led_obj and gb_usb_dongle.
                                        uiResult = coll97.SetLedEffect(LMode_8297.Static, 0, -1, 9);
                                        break;

                                    // StillMode sends the requested color to every device. The
                                    // peripherals and the synced devices are set on a background
                                    // task, the rest are set here in order.
                                    case LedMode.StillMode:
                                        bBeat = false;

                                        Task.Factory.StartNew(() =>
                                            {
                                                if (this.gb_led_periphs != null)
                                                {
                                                    gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (uint)_LedColor, _iSpeed_Lv, _iBrightness, false, 1);
                                                }

                                                // The fanbox is skipped while bSmartFanInUse is
                                                // true.
                                                if (fanboxObj != null && bSmartFanInUse == false)
                                                {
                                                    fanboxObj.SetLedEffect(LMode_8297.Static, _LedColor, -1, _iBrightness);
                                                }

                                                if (monitor_led_obj != null && monitor_led_obj.DevicesCount > 0)
                                                {
                                                    monitor_led_obj.SetLedEffect(LMode_8297.Static, _LedColor, -1, _iBrightness);
                                                }

                                                if (gb_usb_dongle != null)
                                                {
                                                    gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, _LedColor, -1, _iBrightness, -1, true);
                                                }

                                                // The original _LMode, which is StillMode here, is
                                                // passed with the flag true, unlike the Off and wave
                                                // paths.
                                                this.SyncGskLDev(_LMode, (uint)_LedColor, true);
                                                this.SyncCoolerMasterLDev(_LMode, (uint)_LedColor);
                                                this.PollingCreativeLDev((uint)_LedColor);
                                            }
                                        );

                                        if(this.ram_led_obj != null)
                                        {
                                            uiResult = ram_led_obj.SetLEDEffect2(1, _LedColor, _iSpeed_Lv, _iBrightness, true, true);
                                        }

                                        if (aor_md2_obj.DevicesCount > 0)
                                        {
                                            aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, _LedColor, _iSpeed_Lv, _iBrightness);
                                        }

                                        if ((this.aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true))
                                        {
                                            Write_NCT5945(2, bI2cReady);
                                            aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, _LedColor, _iSpeed_Lv, _iBrightness);
                                            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                                        }


                                        if ((pdmDisk != null) && (pdmDisk.IsSupported == true))
                                        {
                                            pdmDisk.SetLEDEffect2(1, _LedColor, _iSpeed_Lv, _iBrightness, true, true);
                                        }

                                        if ((pdmLedDevs != null) && (pdmLedDevs.IsSupported == true))
                                        {
                                            pdmLedDevs.SetLEDEffect2(1, _LedColor, _iSpeed_Lv, _iBrightness, true, true);
                                        }

                                        // Both branches break out of the mode switch. With
                                        // iSpecial 0 the plain call is used, and otherwise
                                        // SetLedEffectEx receives iSpecial, matching the preamble
                                        // that ran above.
                                        if (iSpecial == 0)
                                        {
                                            uiResult = coll97.SetLedEffect(LMode_8297.Static, _LedColor, -1, _iBrightness);
                                            break;
                                        }
                                        else
                                        {
                                            uiResult = coll97.SetLedEffectEx(LMode_8297.Static, _LedColor, -1, _iBrightness, iSpecial, true);
                                            break;
                                        }

                                    // Breath, Flash, DFlash and Auto all follow one pattern. RAM
                                    // LEDs are set only when ram_led_obj exists and is neither
                                    // controlled by IT8295 nor in real-time control, then a
                                    // software thread drives the rest. uiResult holds the RAM
                                    // status if that call ran, and 0 otherwise.
                                    case LedMode.BreathMode:
                                        bBeat = false;

                                        if ((this.ram_led_obj != null) && (ram_led_obj.bCtrl_By_IT8295 == false) && (ram_led_obj.IsRealTimeControl == false))
                                        {
                                            uiResult = ram_led_obj.SetLEDEffect2(2, _LedColor, _iSpeed_Lv, _iBrightness, false, true);
                                        }

                                        // LED_SETTING packs the four arguments so they can travel
                                        // to the thread as the single object parameter of
                                        // Thread.Start.
                                        LED_SETTING stBreath1 = new LED_SETTING(_LMode, _LedColor, _iSpeed_Lv, _iBrightness, true);

                                        this.BreathThd = new Thread(this.breath_thread1);
                                        // Marked as a background thread, it does not keep the
                                        // process alive on exit.
                                        this.BreathThd.IsBackground = true;
                                        this.BreathThd.Start(stBreath1);
                                        break;

                                    case LedMode.FlashMode:
                                        bBeat = false;

                                        if ((this.ram_led_obj != null) && (ram_led_obj.bCtrl_By_IT8295 == false) && (ram_led_obj.IsRealTimeControl == false))
                                        {
                                            uiResult = ram_led_obj.SetLEDEffect2(3, _LedColor, _iSpeed_Lv, _iBrightness, false, true);
                                        }

                                        LED_SETTING stFlash = new LED_SETTING(_LMode, _LedColor, _iSpeed_Lv, _iBrightness, true);

                                        this.FlashThd = new Thread(this.flash_thread);
                                        this.FlashThd.IsBackground = true;
                                        this.FlashThd.Start(stFlash);
                                        break;

                                    // DFlashMode reuses flash_thread and the FlashThd field. Only
                                    // the _LMode inside the LED_SETTING differs from FlashMode,
                                    // along with RAM mode 4 instead of 3.
                                    case LedMode.DFlashMode:
                                        bBeat = false;

                                        if ((this.ram_led_obj != null) && (ram_led_obj.bCtrl_By_IT8295 == false) && (ram_led_obj.IsRealTimeControl == false))
                                        {
                                            uiResult = ram_led_obj.SetLEDEffect2(4, _LedColor, _iSpeed_Lv, _iBrightness, false, true);
                                        }

                                        LED_SETTING stDFlash = new LED_SETTING(_LMode, _LedColor, _iSpeed_Lv, _iBrightness, true);

                                        this.FlashThd = new Thread(this.flash_thread);
                                        this.FlashThd.IsBackground = true;
                                        this.FlashThd.Start(stDFlash);
                                        break;

                                    // The fifth argument is true here, as in StillMode, while
                                    // Breath, Flash and DFlash pass false.
                                    case LedMode.AutoMode:
                                        bBeat = false;

                                        if ((this.ram_led_obj != null) && (ram_led_obj.bCtrl_By_IT8295 == false) && (ram_led_obj.IsRealTimeControl == false))
                                        {
                                            uiResult = ram_led_obj.SetLEDEffect2(5, _LedColor, _iSpeed_Lv, _iBrightness, true, true);
                                        }

                                        LED_SETTING stRGB = new LED_SETTING(_LMode, _LedColor, _iSpeed_Lv, _iBrightness, true);

                                        this.CCycleThd = new Thread(this.color_cycle_thread);
                                        this.CCycleThd.IsBackground = true;
                                        this.CCycleThd.Start(stRGB);
                                        break;

                                    // Only the flag is set here, and no device is written and
                                    // uiResult stays 0. The tail switch sees bRandom and starts
                                    // StartRandomTaskTimer.
                                    case LedMode.RandomMode:
                                        bBeat = false;

                                        bRandom = true;
                                        break;

                                    // The controller's own Random pattern is used instead. bRandom
                                    // is cleared, and this mode is not in the tail switch, so the
                                    // random timer is not started.
                                    case LedMode.RandomByIT8297:
                                        bBeat = false;

                                        bRandom = false;
                                        uiResult = coll97.SetLedEffect(LMode_8297.Random, 0, -1, 9);
                                        break;

                                    // Wave1 runs in two stages: a switch on MB_Id prepares the
                                    // peripherals, then after a pause a chain of board checks
                                    // picks the coll97 pattern. Pattern names along this chain are
                                    // used as they stand.
                                    case LedMode.Wave1:
                                        bBeat = false;
                                        bRandom = false;

                                        // I_Z690, I_Z590 and A_X570 boards whose LedIdv4 does not
                                        // match the value tested in their case get nothing in this
                                        // stage. Only MB_Id values without a case of their own
                                        // reach the turn-off default.
                                        switch (MB_Id)
                                        {
                                            case MBIdentify.I_Z690:
                                                {
                                                    if (LedIdv4 == 28312031)
                                                    {
                                                        uiResult = coll97.SetLedEffect(LMode_8297.Static, 0, -1, 9);
                                                        // Wave2 calls CustomLightEffect with 1 at the same
                                                        // point.
                                                        CustomLightEffect(0);
                                                    }
                                                }
                                                break;

                                            case MBIdentify.A_X570S:
                                                {
                                                    this.SetPeripheralsToWave();
                                                }
                                                break;

                                            case MBIdentify.I_Z590:
                                                {
                                                    if (LedIdv4 == 46137823)
                                                    {
                                                        this.SetPeripheralsToWave();
                                                    }
                                                }
                                                break;

                                            case MBIdentify.A_X570:
                                                {
                                                    if (LedIdv4 == 24117727)
                                                    {
                                                        this.SetPeripheralsToWave();
                                                    }
                                                }
                                                break;

                                            // Every other board first darkens all peripherals and
                                            // coll97. The wave chosen below then lights coll97
                                            // again.
                                            default:
                                                {
                                                    Task.Factory.StartNew(() =>
                                                        {
                                                            this.SyncGskLDev(LedMode.StillMode, 0, false);
                                                            this.SyncCoolerMasterLDev(LedMode.StillMode, 0);
                                                            // The wave paths call SyncCreativeLDev, while Off
                                                            // and StillMode call PollingCreativeLDev.
                                                            this.SyncCreativeLDev(LedMode.StillMode, 0, false);
                                                        }
                                                    );

                                                    if (this.ram_led_obj != null)
                                                    {
                                                        ram_led_obj.TurnOffRamLed();
                                                    }

                                                    if (gb_led_periphs != null)
                                                    {
                                                        gb_led_periphs.DarkOff(GB_LED_PERIPHERALS.DEVICE_ALL);
                                                    }

                                                    if (fanboxObj != null)
                                                    {
                                                        fanboxObj.TurnOffLed();
                                                    }

                                                    if (aor_md2_obj.DevicesCount > 0)
                                                    {
                                                        aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, 0, 0, 9);
                                                    }

                                                    if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true))
                                                    {
                                                        Write_NCT5945(2, bI2cReady);
                                                        aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, 0, 0, 9);
                                                        Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                                                    }

                                                    // This turn-off is followed by the 100 ms pause and
                                                    // then a SetLedEffect below.
                                                    coll97.TurnOffLed();
                                                }
                                                break;
                                        }

                                        // The always-false predicate makes this wait the full 100
                                        // ms while the lock is held. The pause separates the
                                        // stage-one commands from the pattern command.
                                        SpinWait.SpinUntil(() => false, 100);

                                        // From here on the first matching check wins, because each
                                        // break leaves the mode switch. So a new board check must
                                        // go before any broader check for the same MB_Id. For
                                        // example, MB_Id I_Z690 with LedIdv4 42992095 does nothing
                                        // in stage one, fails the two A_X670 checks, fails the
                                        // 28312031 test below, and gets Wave21 before the
                                        // bWave1Support check is ever reached.
                                        if (MB_Id == MBIdentify.A_X670)
                                        {
                                            if (LedIdv4 == 36700639)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave25, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        // A_X670 and A_B650 get Wave17 only when bWave1Support is
                                        // true. Otherwise they fall through to the later checks
                                        // and end at the Wava1 fallback.
                                        if ((MB_Id == MBIdentify.A_X670) || (MB_Id == MBIdentify.A_B650))
                                        {
                                            if (bWave1Support == true)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave17, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        if (MB_Id == MBIdentify.I_Z690)
                                        {
                                            if (LedIdv4 == 28312031)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave23, 0, 0, 9);
                                                break;
                                            }

                                            if (LedIdv4 == 42992095)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave21, 0, 0, 9);
                                                break;
                                            }

                                            if (LedIdv4 == 41943519)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave19, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        // I_Z690 boards with none of the three LedIdv4 values
                                        // above reach this shared Wave17 check.
                                        if ((MB_Id == MBIdentify.I_Z690) || (MB_Id == MBIdentify.I_B660))
                                        {
                                            if (bWave1Support == true)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave17, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        // Every A_X570S board stops here, whatever its LedIdv4.
                                        if (MB_Id == MBIdentify.A_X570S)
                                        {
                                            uiResult = coll97.SetLedEffect(LMode_8297.Wave15, 0, 0, 9);
                                            break;
                                        }

                                        if (MB_Id == MBIdentify.I_Z590)
                                        {
                                            if ((LedIdv4 == 42992095) || (LedIdv4 == 45089247))
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave13, 0, 0, 9);
                                                break;
                                            }

                                            if (LedIdv4 == 46137823)
                                            {
                                                // The SysPattern cases clear the controller
                                                // parameters again right before the pattern, on top
                                                // of the clear at the top of the controller path.
                                                coll97.ClearParameter(0);
                                                uiResult = coll97.SetLedEffect(LMode_8297.SysPattern1, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        if (MB_Id == MBIdentify.I_Z490)
                                        {
                                            if (LedIdv4 == 42992095)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave11, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        if (MB_Id == MBIdentify.A_X599)
                                        {
                                            if (LedIdv4 == 36700639)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave9, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        if (MB_Id == MBIdentify.I_X299G)
                                        {
                                            if (LedIdv4 == 37749215)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave7, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        // This is an exact, case-sensitive string comparison
                                        // against modelName.
                                        if (this.modelName == "x570 seltevia xtreme")
                                        {
                                            uiResult = coll97.SetLedEffect(LMode_8297.Wave5, 0, 0, 9);
                                            break;
                                        }

                                        if (bIsZ390SelteviaXtremetWaterforce == true)
                                        {
                                            uiResult = coll97.SetLedEffect(LMode_8297.Wave3, 0, 0, 9);
                                            break;
                                        }

                                        if (MB_Id == MBIdentify.A_X570)
                                        {
                                            if (LedIdv4 == 24117727)
                                            {
                                                coll97.ClearParameter(0);
                                                uiResult = coll97.SetLedEffect(LMode_8297.SysPattern1, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        // Boards that match none of the checks above get this
                                        // default pattern, whose name is used as it stands.
                                        uiResult = coll97.SetLedEffect(LMode_8297.Wava1, 0, 0, 9);
                                        
                                        break;

                                    // Wave2 mirrors Wave1 step for step, using
                                    // CustomLightEffect(1), SetPeripheralsToWhite and the paired
                                    // pattern numbers. The one structural difference is that its
                                    // I_Z690, I_B660, A_X670 and A_B650 check below has no
                                    // bWave1Support condition.
                                    case LedMode.Wave2:
                                        bBeat = false;
                                        bRandom = false;

                                        switch(MB_Id)
                                        {
                                            case MBIdentify.I_Z690:
                                                {
                                                    if (LedIdv4 == 28312031)
                                                    {
                                                        uiResult = coll97.SetLedEffect(LMode_8297.Static, 0, -1, 9);
                                                        CustomLightEffect(1);
                                                    }
                                                }
                                                break;

                                            case MBIdentify.A_X570S:
                                                {
                                                    this.SetPeripheralsToWhite();
                                                }
                                                break;

                                            case MBIdentify.I_Z590:
                                                {
                                                    if (LedIdv4 == 46137823)
                                                    {
                                                        this.SetPeripheralsToWhite();
                                                    }
                                                }
                                                break;

                                            case MBIdentify.A_X570:
                                                {
                                                    if (LedIdv4 == 24117727)
                                                    {
                                                        this.SetPeripheralsToWhite();
                                                    }
                                                }
                                                break;

                                            default:
                                                {
                                                    Task.Factory.StartNew(() =>
                                                        {
                                                            this.SyncGskLDev(LedMode.StillMode, 0, false);
                                                            this.SyncCoolerMasterLDev(LedMode.StillMode, 0);
                                                            this.SyncCreativeLDev(LedMode.StillMode, 0, false);
                                                        }
                                                    );

                                                    if (this.ram_led_obj != null)
                                                    {
                                                        ram_led_obj.TurnOffRamLed();
                                                    }

                                                    if (gb_led_periphs != null)
                                                    {
                                                        gb_led_periphs.DarkOff(GB_LED_PERIPHERALS.DEVICE_ALL);
                                                    }

                                                    if (fanboxObj != null)
                                                    {
                                                        fanboxObj.TurnOffLed();
                                                    }

                                                    if (aor_md2_obj.DevicesCount > 0)
                                                    {
                                                        aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, 0, 0, 9);
                                                    }

                                                    if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true))
                                                    {
                                                        Write_NCT5945(2, bI2cReady);
                                                        aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, 0, 0, 9);
                                                        Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                                                    }

                                                    coll97.TurnOffLed();
                                                }
                                                break;
                                        }

                                        // As in Wave1, this waits the full 100 ms while the lock
                                        // is held.
                                        SpinWait.SpinUntil(() => false, 100);

                                        // A_X670 with LedIdv4 36700639 gets Wave26 here before the
                                        // broader four-board check can catch it.
                                        if (MB_Id == MBIdentify.A_X670)
                                        {
                                            if (LedIdv4 == 36700639)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave26, 0, 0, 9);
                                                break;
                                            }
                                        }


                                        if (MB_Id == MBIdentify.I_Z690)
                                        {
                                            if (LedIdv4 == 28312031)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave24, 0, 0, 9);
                                                break;
                                            }

                                            if (LedIdv4 == 42992095)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave22, 0, 0, 9);
                                                break;
                                            }

                                            if (LedIdv4 == 41943519)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave20, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        // Any of these four MB_Id values not handled above gets
                                        // Wave18, so for them none of the later checks is ever
                                        // reached.
                                        if ((MB_Id == MBIdentify.I_Z690) || (MB_Id == MBIdentify.I_B660) || (MB_Id == MBIdentify.A_X670) || (MB_Id == MBIdentify.A_B650))
                                        {
                                            uiResult = coll97.SetLedEffect(LMode_8297.Wave18, 0, 0, 9);
                                            break;
                                        }

                                        if (MB_Id == MBIdentify.A_X570S)
                                        {
                                            uiResult = coll97.SetLedEffect(LMode_8297.Wave16, 0, 0, 9);
                                            break;
                                        }

                                        if (MB_Id == MBIdentify.I_Z590)
                                        {
                                            if ((LedIdv4 == 42992095) || (LedIdv4 == 45089247))
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave14, 0, 0, 9);
                                                break;
                                            }

                                            if (LedIdv4 == 46137823)
                                            {
                                                coll97.ClearParameter(0);
                                                uiResult = coll97.SetLedEffect(LMode_8297.SysPattern2, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        if (MB_Id == MBIdentify.I_Z490)
                                        {
                                            if (LedIdv4 == 42992095)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave12, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        if (MB_Id == MBIdentify.A_X599)
                                        {
                                            if (LedIdv4 == 36700639)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave10, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        if (MB_Id == MBIdentify.I_X299G)
                                        {
                                            if (LedIdv4 == 37749215)
                                            {
                                                uiResult = coll97.SetLedEffect(LMode_8297.Wave8, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        if (this.modelName == "x570 seltevia xtreme")
                                        {
                                            uiResult = coll97.SetLedEffect(LMode_8297.Wave6, 0, 0, 9);
                                            break;
                                        }

                                        if (bIsZ390SelteviaXtremetWaterforce == true)
                                        {
                                            uiResult = coll97.SetLedEffect(LMode_8297.Wave4, 0, 0, 9);
                                            break;
                                        }

                                        if (MB_Id == MBIdentify.A_X570)
                                        {
                                            if (LedIdv4 == 24117727)
                                            {
                                                coll97.ClearParameter(0);
                                                uiResult = coll97.SetLedEffect(LMode_8297.SysPattern2, 0, 0, 9);
                                                break;
                                            }
                                        }

                                        uiResult = coll97.SetLedEffect(LMode_8297.Wave2, 0, 0, 9);
                                        break;

                                    // SWaveMode1 darkens the RAM, the peripherals and the synced
                                    // devices, then starts the mode on coll97. It returns 0
                                    // directly, skipping the tail switch.
                                    case LedMode.SWaveMode1:
                                        bBeat = false;

                                        Task.Factory.StartNew(() =>
                                            {
                                                this.SyncGskLDev(LedMode.StillMode, 0, false);
                                                this.SyncCoolerMasterLDev(LedMode.StillMode, 0);
                                                this.SyncCreativeLDev(LedMode.StillMode, 0, false);
                                            }
                                        );

                                        if (this.ram_led_obj != null)
                                        {
                                            ram_led_obj.TurnOffRamLed();
                                        }

                                        if (gb_led_periphs != null)
                                        {
                                            gb_led_periphs.DarkOff(GB_LED_PERIPHERALS.DEVICE_ALL);
                                        }

                                        if (fanboxObj != null)
                                        {
                                            fanboxObj.TurnOffLed();
                                        }

                                        // This call's own result is not used, because the method
                                        // returns 0 regardless.
                                        coll97.Start_SWaveMode1(0, _iSpeed_Lv, _iBrightness);
                                        return 0;

                                    // BeatMode writes nothing in this switch and only reaches the
                                    // tail switch below. There, bRandom is already false from the
                                    // reset at the top.
                                    case LedMode.BeatMode:
                                        break;

                                    // Any other mode returns an error after the teardown above has
                                    // already stopped the previous effect. The lock is released on
                                    // return.
                                    default:
                                        return ERROR_INVALID_OPERATION;
                                }
                            }
                            break;

                        // Controller types outside the listed cases return an error without
                        // applying anything.
                        default:
                            return ERROR_INVALID_OPERATION;
                    }

                    // The tail runs after every mode that breaks out of the controller switch.
                    // Only RandomMode sets bRandom to true in this method, after the reset at the
                    // top cleared it.
                    switch ((LedMode)_LMode)
                    {
                        case LedMode.RandomMode:
                        case LedMode.BeatMode:
                            if (bRandom == true)
                            {
                                // A timer that is already running is left alone. The reset at the
                                // top has normally stopped it, so this Start runs once per
                                // RandomMode call.
                                if (StartRandomTaskTimer.Enabled == false)
                                {
                                    // The fanbox's IT8297 parameters are cleared only when
                                    // uConnected equals 0, the same condition Off uses for
                                    // TurnOffAll.
                                    if ((fanboxObj != null) && (fanboxObj.uConnected == 0))
                                    {
                                        fanboxObj.ClearIT8297Parameter(0);
                                    }

                                    LogFile.wrLog("[msg_4773]: coll97.ClearParameter(0) is called.", true);
                                    coll97.ClearParameter(0);
                                    // The controller parameters are cleared just before the timer
                                    // starts, so no earlier effect parameters remain on coll97.
                                    StartRandomTaskTimer.Start();
                                }
                            }
                            break;
                    }
                }
                    
            }
            else
            {
                // Zero devices gives this error without taking the lock or stopping anything.
                uiResult = ERROR_INVALID_OPERATION;
            }

            // This returns the status left by the chosen path. SWaveMode1 and the error cases
            // return earlier inside the lock.
            return uiResult;
        }
    }
}
