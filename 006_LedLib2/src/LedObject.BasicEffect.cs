/*
 * Translates a requested LedMode into commands for whichever LED hardware this LedObject has
 * flagged, and starts effects already set up for version 4 LED controllers. The mode setters check
 * chip flags (bUseIT8295, bUseIT8297, bUseIT5702, bUseIT7236) and monoPaltform, then forward to
 * coll97, mncLedObj, beatObj or helper methods. They return 0 or a driver status, or
 * ERROR_INVALID_OPERATION when the hardware or mode does not fit. SetIT8297LedMode first stops
 * random, digital and threaded effects, while SetBasicModeToMcu only clears parameters and then
 * saves the setting. The Apply methods act only when LedVer is 4, starting the MCUs in lstMcu, the
 * IT8295 object or the random-task timer.
 */
using System;
using System.Management;
using System.Threading;
using System.Timers;

namespace LedLib2
{
    public partial class LedObject
    {
        /// <summary>
        /// Set LED effect to IT8295 and IT8297 MCU.
        /// </summary>
        /// <param name="_LMode">LED Mode.</param>
        /// <param name="_LedColor">LED color. RGB</param>
        /// <param name="_iSpeed_Lv">LMode effect speed level. Speed effect level (range 1 ~ 9).</param>
        /// <param name="_iBrightness">LMode effect speed level. Brightness effect level (range 1 ~ 9).</param>
        /// <returns></returns>
        public uint SetIT8297LedMode(LedMode _LMode, int _LedColor, int _iSpeed_Lv, int _iBrightness)
        {
            uint ret = 0;
            // Work proceeds only if an IT8297 or IT5702 controller is flagged and coll97 reports
            // at least one MCU; a set flag with zero MCUs still fails.
            if (((bUseIT8297 == false) && (bUseIT5702 == false)) || (coll97.McuCount == 0))
                return (ERROR_INVALID_OPERATION);

            // When random mode is on, the flag is cleared, the random task stopped, and its start
            // timer stopped if enabled, so the timer that ApplyAll_v4 starts for random mode is
            // not left running under the new mode.
            if (bRandom == true)
            {
                bRandom = false;
                StopRandomTask();
                if (StartRandomTaskTimer.Enabled == true)
                    StartRandomTaskTimer.Stop();
            }

            // All previous effect sources are stopped and parameters cleared before any command,
            // even when the mode later proves unsupported and the method returns
            // ERROR_INVALID_OPERATION.
            coll97.StopDigitalLedEffect();
            StopEffectThread();
            coll97.ClearParameter();
            switch (_LMode)
            {
                case LedMode.Off:
                    // Off is sent as a Static effect with color 0; speed and brightness are passed
                    // as -1.
                    ret = coll97.SetLedEffect(IT8297.LMode_8297.Static, 0, -1, -1, -1);
                    break;
                case LedMode.StillMode:
                    // Static forwards color and brightness; the caller's speed is replaced by -1.
                    ret = coll97.SetLedEffect(IT8297.LMode_8297.Static, _LedColor, -1, _iBrightness, -1);
                    break;
                case LedMode.BreathMode:
                    // Pulse forwards color and speed; brightness is replaced by -1.
                    ret = coll97.SetLedEffect(IT8297.LMode_8297.Pulse, _LedColor, _iSpeed_Lv, -1, -1);
                    break;
                case LedMode.FlashMode:
                    ret = coll97.SetLedEffect(IT8297.LMode_8297.Flash, _LedColor, _iSpeed_Lv, _iBrightness, -1);
                    break;
                case LedMode.DFlashMode:
                    ret = coll97.SetLedEffect(IT8297.LMode_8297.DFlash, _LedColor, _iSpeed_Lv, _iBrightness, -1);
                    break;
                case LedMode.AutoMode:
                    ret = coll97.SetLedEffect(IT8297.LMode_8297.ColorCycle, _LedColor, _iSpeed_Lv, _iBrightness, -1);
                    break;
                case LedMode.RandomByIT8297:
                    // Controller-side random ignores the caller's color, speed and brightness and
                    // always sends brightness level 9.
                    ret = coll97.SetLedEffect(IT8297.LMode_8297.Random, 0, -1, 9, -1);
                    break;
                case LedMode.Wave1:
                    // Both wave modes first call TurnOffLed(-1) and wait 100 ms before sending the
                    // wave effect.
                    coll97.TurnOffLed(-1);
                    Thread.Sleep(100);
                    // The first matching test picks the wave variant: A_X599 with one LedIdv4
                    // value, I_X299G with another, an exact case-sensitive modelName match, then
                    // the Z390 waterforce flag, else the fallback. For Wave1 this yields Wave9,
                    // Wave7, Wave5, Wave3 or Wava1; each gets color 0, speed 0 and brightness 9.
                    if (((MB_Id == MBIdentify.A_X599) && (LedIdv4 == 0x023001DF)))
                    {
                        ret = coll97.SetLedEffect(IT8297.LMode_8297.Wave9, 0, 0, 9, -1);
                    }
                    else if (((MB_Id == MBIdentify.I_X299G) && (LedIdv4 == 0x024001DF)))
                    {
                        ret = coll97.SetLedEffect(IT8297.LMode_8297.Wave7, 0, 0, 9, -1);
                    }
                    else if (modelName == "x570 seltevia xtreme")
                    {
                        ret = coll97.SetLedEffect(IT8297.LMode_8297.Wave5, 0, 0, 9, -1);
                    }
                    else if (bIsZ390SelteviaXtremetWaterforce)
                    {
                        ret = coll97.SetLedEffect(IT8297.LMode_8297.Wave3, 0, 0, 9, -1);
                    }
                    else
                    {
                        ret = coll97.SetLedEffect(IT8297.LMode_8297.Wava1, 0, 0, 9, -1);
                    }
                    break;
                case LedMode.Wave2:
                    coll97.TurnOffLed(-1);
                    Thread.Sleep(100);
                    // Same board order as Wave1, mapping to Wave10, Wave8, Wave6, Wave4 and the
                    // fallback Wave2.
                    if (((MB_Id == MBIdentify.A_X599) && (LedIdv4 == 0x023001DF)))
                    {
                        ret = coll97.SetLedEffect(IT8297.LMode_8297.Wave10, 0, 0, 9, -1);
                    }
                    else if (((MB_Id == MBIdentify.I_X299G) && (LedIdv4 == 0x024001DF)))
                    {
                        ret = coll97.SetLedEffect(IT8297.LMode_8297.Wave8, 0, 0, 9, -1);
                    }
                    else if (modelName == "x570 seltevia xtreme")
                    {
                        ret = coll97.SetLedEffect(IT8297.LMode_8297.Wave6, 0, 0, 9, -1);
                    }
                    else if (bIsZ390SelteviaXtremetWaterforce)
                    {
                        ret = coll97.SetLedEffect(IT8297.LMode_8297.Wave4, 0, 0, 9, -1);
                    }
                    else
                    {
                        ret = coll97.SetLedEffect(IT8297.LMode_8297.Wave2, 0, 0, 9, -1);
                    }
                    break;
                // Any mode without an IT8297 mapping here, BeatMode for example, returns
                // ERROR_INVALID_OPERATION after the earlier effects were already stopped and
                // cleared.
                default:
                    return (ERROR_INVALID_OPERATION);
            }
            return (ret);
        }

        /// <summary>
        /// Set LED effect to each hardware MCUs
        /// </summary>
        /// <param name="_LMode">LED Mode.</param>
        /// <param name="_LedColor">LED color. RGB</param>
        /// <param name="_iSpeed_Lv">LMode effect speed level. Speed effect level (range 1 ~ 9).</param>
        /// <param name="_iBrightness">LMode effect speed level. Brightness effect level (range 1 ~ 9).</param>
        /// <returns>0x00 = success, other value = failure</returns>
        public uint SetLedEffect_v1(LedMode _LMode, int _LedColor, int _iSpeed_Lv, int _iBrightness)
        {
            uint u = 0;
            // Every call is logged first, mode as its integer value and color as eight hex digits,
            // before any hardware check.
            LogFile.wrLog(string.Format("[msg_484]: SetLedEffect_v1() is called, mode= {0}, color= 0x{1}, speed= {2}, bri={3}", (int)_LMode, _LedColor.ToString("X8"), _iSpeed_Lv, _iBrightness), false);
            // Chip flags are tested in priority order: IT8295, then IT8297/IT5702, then mono
            // platforms, then peripherals.
            if (bUseIT8295 == true)
                u = SetLedEffect_IT8295(_LMode, _LedColor, _iSpeed_Lv, _iBrightness);
            else if ((bUseIT8297 == true) || (bUseIT5702 == true))
            {
                // Only the low 24 RGB bits reach the IT8297 path, e.g. 0xFF102030 becomes
                // 0x00102030; the IT8295 path receives the color unmasked.
                _LedColor &= 0x00ffffff;
                u = SetLedEffect_IT8297(_LMode, _LedColor, _iSpeed_Lv, _iBrightness);
            }
            else
            {
                // With no mono platform, peripheral LEDs are driven only when IT7236 is not
                // flagged; with IT7236 the method returns 0 without sending anything.
                if (monoPaltform != MonocPlatform.NONE)
                {
                    switch (monoPaltform)
                    {
                        // This platform accepts every mode without acting, so u stays 0.
                        case MonocPlatform.I_Z390_Mono_PCH:   // MCU: MEC5035
                            break;
                        case MonocPlatform.I_B360_Mono:     // RGB LED (DB) + MCU: MEC5055, icConnect: I2C_1
                        case MonocPlatform.I_Z370_Mono:     // RGB LED (DB) + MCU: MEC5035, icConnect: I2C_1
                        case MonocPlatform.I_H370_Mono:     // RGB LED (DB) + MCU: MEC5035, icConnect: I2C_1
                        case MonocPlatform.I_H310_Mono:     // RGB LED (DB) + MCU: MEC5035, icConnect: I2C_1
                        case MonocPlatform.A_AM4_Mono:      // RGB LED (DB) + MCU: AETINA phase 1,
                        case MonocPlatform.A_B450_Mono:      // RGB LED (DB) + MCU: NCT-6793D phase 2, icConnect: LPC
                        case MonocPlatform.I_B365_Mono:
                            {
                                // The strip color-cycle timer is disabled before the mode switch,
                                // including for modes that are then rejected.
                                if (RgbStripColorCycleTimer.Enabled == true)
                                    RgbStripColorCycleTimer.Enabled = false;
                                switch (_LMode)
                                {
                                    case LedMode.Off:
                                        // Off also forces the RGB strip to 0,0,0; when mncLedObj
                                        // is null only the mono LED update is skipped and the
                                        // strip is still cleared.
                                        if (mncLedObj != null)
                                            mncLedObj.SetMonoLedMode((int)_LMode);
                                        if (_LMode == LedMode.Off)
                                            SetRGBStrip(0, 0, 0);
                                        break;
                                    case LedMode.StillMode:
                                        if (mncLedObj != null)
                                            mncLedObj.SetMonoLedMode((int)_LMode);
                                        break;
                                    case LedMode.BreathMode:
                                        if (mncLedObj != null)
                                            mncLedObj.SetMonoLedMode((int)_LMode);
                                        break;
                                    // Beat mode sets the mono LED mode and then calls
                                    // beatObj.StartBeatWork(true).
                                    case LedMode.BeatMode:
                                        if (mncLedObj != null)
                                            mncLedObj.SetMonoLedMode((int)_LMode);
                                        beatObj.StartBeatWork(true);
                                        break;
                                    // AutoMode and unlisted modes are rejected for these
                                    // platforms, yet only after the color-cycle timer was stopped.
                                    case LedMode.AutoMode:
                                        u = ERROR_INVALID_OPERATION;
                                        break;
                                    default:
                                        u = ERROR_INVALID_OPERATION;
                                        break;
                                }
                            }
                            break;
                        // This platform passes the mode and full color straight to
                        // mncLedObj.SetLedMode_1 with -1 as first argument; u stays 0 whatever
                        // that call does.
                        case MonocPlatform.I_Z390_Mono_IT8688:  // is different with I_Z390_Mono_PCH
                            // RGB LED (HB) + DB (I_Z390_Mono_IT8688), icConnect: GPIO
                            // MCU: IT8688
                            mncLedObj.SetLedMode_1(-1, (int)_LMode, _LedColor);
                            break;
                        // A mono platform not listed here returns ERROR_INVALID_OPERATION at once.
                        default:
                            return (ERROR_INVALID_OPERATION);
                    }
                }
                else if (bUseIT7236 == false)
                    u = SetPeripheralLedEffect(_LMode, _LedColor, _iSpeed_Lv, _iBrightness);
            }
            return (u);
        }

        /// <summary>
        /// Like SetLedEffect_v1. For IT829x V01.07.02.02, future new model for D2 CPU only.
        /// </summary>
        /// <param name="_LMode"></param>
        /// <param name="_LedColor"></param>
        /// <param name="_iSpeed_Lv"></param>
        /// <param name="_iBrightness"></param>
        /// <returns></returns>
        public uint SetBasicModeToMcu(LedMode _LMode, int _LedColor, int _iSpeed_Lv, int _iBrightness)
        {
            uint u = 0;
            // bToSaveSetting is never changed, so each accepted mode is saved.
            bool bToSaveSetting = true;     // Save setting from 8295/8297/Aurora Core/LED_Strip

            // Unlike SetIT8297LedMode, nothing stops random tasks, digital effects or the effect
            // thread first, and wave modes are not accepted.
            if ((bUseIT8297 == true) || (bUseIT5702 == true))
            {
                if (coll97.McuCount == 0)
                    return (ERROR_INVALID_OPERATION);

                coll97.ClearParameter();
                switch (_LMode)
                {
                    case LedMode.Off:
                        u = coll97.SetLedEffect(IT8297.LMode_8297.Static, 0, -1, -1, -1);
                        break;
                    case LedMode.StillMode:
                        u = coll97.SetLedEffect(IT8297.LMode_8297.Static, _LedColor, -1, _iBrightness, -1);
                        break;
                    case LedMode.BreathMode:
                        u = coll97.SetLedEffect(IT8297.LMode_8297.Pulse, _LedColor, _iSpeed_Lv, -1, -1);
                        break;
                    case LedMode.FlashMode:
                        u = coll97.SetLedEffect(IT8297.LMode_8297.Flash, _LedColor, _iSpeed_Lv, _iBrightness, -1);
                        break;
                    case LedMode.DFlashMode:
                        u = coll97.SetLedEffect(IT8297.LMode_8297.DFlash, _LedColor, _iSpeed_Lv, _iBrightness, -1);
                        break;
                    case LedMode.AutoMode:
                        u = coll97.SetLedEffect(IT8297.LMode_8297.ColorCycle, _LedColor, _iSpeed_Lv, _iBrightness, -1);
                        break;
                    case LedMode.RandomByIT8297:
                        u = coll97.SetLedEffect(IT8297.LMode_8297.Random, 0, -1, 9, -1);
                        break;
                    // Rejected modes return before SaveSetting, so nothing is stored for them.
                    default:
                        return (ERROR_INVALID_OPERATION);
                }
                // The SaveSetting result is not merged into u, which reflects only the
                // SetLedEffect status.
                if (bToSaveSetting == true)
                    coll97.SaveSetting();
            }
            else
                return (ERROR_INVALID_OPERATION);
            return (u);
        }

        /// <summary>
        /// Apply LED effect to EnvironmentController
        /// </summary>
        public void ApplyDivs_v4()
        {
            // Nothing happens unless LedVer is 4.
            if (LedVer != 4)
                return;
            // selected_Mcu must lie in [0, NumOfMcu); with NumOfMcu 3, values 0 to 2 start an MCU,
            // while -1 or 3 return silently. The bound is NumOfMcu, not lstMcu.Count.
            if (((selected_Mcu < 0) || (selected_Mcu >= NumOfMcu)))
                return;
            lstMcu[selected_Mcu].Start(true);
        }

        /// <summary>
        /// Apply LED effect to DIVs
        /// </summary>
        public void ApplyAll_v4()
        {
            if (LedVer != 4)
                return;
            LogFile.wrLog("ApplyAll_v4() is called.", false);
            int i = 0;
            if (bUseIT7236 == true)
            {
                // On IT7236, only LedFuncType 5 to 8 starts anything; other values return after
                // the log line.
                if ((LedFuncType >= 5) && (LedFuncType <= 8))
                {
                    // LedFuncType 5: mode 1
                    // LedFuncType 6: mode 2
                    // LedFuncType 7: mode 3
                    // LedFuncType 8: mode 4
                    if (bRandom == false)
                    {
                        // Relies on lstMcu holding at least one entry. MCUs from index 1 on are
                        // only flagged running; each element is read, changed and stored back so
                        // the flag reaches the list entry even if MCU is a value type. With a
                        // single MCU the loop does nothing.
                        for (i = 1; i < lstMcu.Count; i++) // exclude 1st MCU.
                        {
                            LED_V4.MCU mcu = lstMcu[i];
                            mcu.m_bRunning = true;
                            lstMcu[i] = mcu;
                        }

                        // Start 1st MCU.
                        lstMcu[0].AllStart();
                        // After the first MCU's AllStart, ChkWLedState runs and beat work starts
                        // again only when bBeat is set.
                        ChkWLedState();
                        if (bBeat == true)
                            beatObj.StartBeatWork(true);
                    }
                    else
                    {
                        // The random branch flags the same MCUs and starts the first, then starts
                        // the random-task timer instead of checking state or beat.
                        for (i = 1; i < lstMcu.Count; i++) // exclude 1st MCU.
                        {
                            LED_V4.MCU mcu = lstMcu[i];
                            mcu.m_bRunning = true;
                            lstMcu[i] = mcu;
                        }

                        // Start 1st MCU.
                        lstMcu[0].AllStart();
                        // The timer is started only if not already enabled, so repeated calls do
                        // not restart it.
                        if (StartRandomTaskTimer.Enabled == false)
                            StartRandomTaskTimer.Start();
                    }
                }
            }
            else if (bUseIT8295 == true)
            {
                // For IT8295, random mode only starts the random-task timer; otherwise the stored
                // settings are applied through mcu8295.ApplySetting. With neither IT7236 nor
                // IT8295 flagged, nothing follows the log line.
                if (bRandom == true)
                {
                    if (StartRandomTaskTimer.Enabled == false)
                        StartRandomTaskTimer.Start();
                }
                else
                {
                    LogFile.wrLog("[msg_4129]: 8295 ApplyAll_v4() - ApplySetting is called.", false);
                    mcu8295.ApplySetting();
                }
            }
        }
    }
}
