/*
 * Timer tick handlers and a color helper for LedObject that drive the LED hardware from system
 * readings and stored state. The monitor ticks read a value from condiObj. A nonzero
 * "TestCondition" registry value replaces that reading. The value is sorted into three threshold
 * bands and the band's color goes to ApplyHwmColor. ApplyHwmColor pushes the color to RAM,
 * peripherals, the fan box and whichever controller flag is set, then stores it in hwmColorNow so
 * later ticks in the same band do nothing. Other ticks defer to LAN and day-time checks, resend
 * the cached mode, cycle an RGB strip, or wait for SPD reading before turning devices off and
 * starting RandomTask.
 */
using System;
using System.Threading.Tasks;
using System.Drawing;
using System.Management;
using System.ServiceProcess;
using System.IO.Ports;
using System.Threading;
using System.Timers;

using Norrano.ULightingEffects;
using LedLib2.LedDevsUseIT8232;
using LedLib2.CoolerMasterLedDevice;

namespace LedLib2
{
    public partial class LedObject
    {
        #region static Timer

        /// <summary>
        /// Bands are inclusive at the top: usage 20 gives green, 21 to 40 gives blue, and anything
        /// above 40 gives red. A TestCondition of 35 forces blue whatever the real usage is.
        /// </summary>
        private void cpuusageTimer_Tick(Object sender, EventArgs e)
        {
            int usage = condiObj.iCpuUsage;
            object testValue = new object();
            GetRegVal("TestCondition", ref testValue);
            int testCondition = 0;
            try
            {
                // If the registry value can't be converted, the exception is logged and
                // testCondition stays 0, so the real reading is used.
                testCondition = Convert.ToInt32(testValue);
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex695]: AdvancedSetMode(), " + ex.Message, true);
            }
            // Zero means no override, so a test value can never force a reading of 0.
            if (testCondition != 0)
                usage = testCondition;

            LogFile.wrLog(string.Format("CPU Usage = {0} %", usage), false);
            if (usage <= 20)
                ApplyHwmColor(sGreen, "green", true);
            else if (usage <= 40)
                ApplyHwmColor(sBlue, "blue", true);
            else
                ApplyHwmColor(sRed, "red", true);

            // Cleared on every tick, whether or not the color changed.
            if (bSetHalfAuto)
                bSetHalfAuto = false;
        }

        /// <summary>
        /// Picks the reading by hwmType. Any other hwmType leaves value at 0 and applies nothing.
        /// Only the lower two Cpu_Temp bands pass true for useMix2.
        /// </summary>
        private void hwmTimer_Tick(Object sender, EventArgs e)
        {
            int value = 0;
            int testCondition = 0;
            object testValue = new object();
            GetRegVal("TestCondition", ref testValue);
            try
            {
                testCondition = Convert.ToInt32(testValue);
                LogFile.wrLog(string.Format("TestCondition value = {0}", testCondition), false);
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex694]: hwmTimer_Tick(), " + ex.Message, true);
            }

            switch (hwmType)
            {
                case HWMType.Cpu_Temp:
                    value = condiObj.iCpuTemp;
                    if (testCondition != 0)
                        value = testCondition;
                    LogFile.wrLog(string.Format("condiObj.iCpuTemp = {0}", value), false);
                    // Temperatures: 30 or less is green, 31 to 60 is sBlue, and above 60 is red.
                    if (value <= 30)
                        ApplyHwmColor(sGreen, "green", true);
                    else if (value <= 60)
                        ApplyHwmColor(sBlue, "yellow", true);
                    else
                        ApplyHwmColor(sRed, "red", false);
                    break;

                case HWMType.Sys_Temp:
                    value = condiObj.iSysTemp;
                    // Logs the raw reading before any override; the Cpu_Temp branch logs it after
                    // the override.
                    LogFile.wrLog(string.Format("condiObj.iSysTemp = {0}", condiObj.iSysTemp), false);
                    if (testCondition != 0)
                        value = testCondition;
                    if (value <= 30)
                        ApplyHwmColor(sGreen, "green", false);
                    else if (value <= 60)
                        ApplyHwmColor(sBlue, "yellow", false);
                    else
                        ApplyHwmColor(sRed, "red", false);
                    break;

                case HWMType.Cpu_Fan:
                    value = condiObj.iCpuFanSpeed;
                    LogFile.wrLog(string.Format("condiObj.iCpuFanSpeed = {0}", condiObj.iCpuFanSpeed), false);
                    if (testCondition != 0)
                        value = testCondition;
                    LogFile.wrLog(string.Format("Cpu_Fan value = {0}", value), false);
                    // Example: a fan value of 1800 is above 1500 and at most 2000, so it takes the
                    // middle band.
                    if (value <= 1500)
                        ApplyHwmColor(sGreen, "green", false);
                    else if (value <= 2000)
                        ApplyHwmColor(sBlue, "yellow", false);
                    else
                        ApplyHwmColor(sRed, "red", false);
                    break;
            }

            if (bSetHalfAuto)
                bSetHalfAuto = false;
        }

        private void lanSpeedTimer_Tick(Object sender, EventArgs e)
        {
            Lan_Condition(false);
        }

        private void DayTimeTimer_Tick(Object sender, EventArgs e)
        {
            DayTime_Condition(false);
        }

        /// <summary>
        /// Resends the current mode only for Breath, Auto and Flash, with -1 for the two middle
        /// arguments. Any other mode does nothing, and ApplyAll_v4 runs only when one of these
        /// three matched.
        /// </summary>
        private void SyncTimer_Tick(Object sender, EventArgs e)
        {
            bool bApply = false;
            if (EasyState.DivMode == LedMode.BreathMode)
            {
                SetLedMode_v4(true, -1, -1, LedMode.BreathMode);
                bApply = true;
            }
            else if (EasyState.DivMode == LedMode.AutoMode)
            {
                SetLedMode_v4(true, -1, -1, LedMode.AutoMode);
                bApply = true;
            }
            else if (EasyState.DivMode == LedMode.FlashMode)
            {
                SetLedMode_v4(true, -1, -1, LedMode.FlashMode);
                bApply = true;
            }
            if (bApply)
                ApplyAll_v4();
        }

        private void SyncTimer2_Tick(Object sender, EventArgs e)
        {
            // Re-sends the cached mode, color, speed and brightness to the IT8295 controller.
            SetLedEffect_IT8295((LedMode)curLMode, curColor, curSpeed, curBright);
        }

        /// <summary>
        /// Polls on each tick until bReadSpdDone is set. The timer stops only after that, so the
        /// shutdown and start below run once.
        /// </summary>
        private void StartRandomTaskTimer_Tick(Object sender, EventArgs e)
        {
            LogFile.wrLog("[msg_542]: wait for read SPD done to start Random Task", false);
            if (!bReadSpdDone)
                return;

            StartRandomTaskTimer.Stop();
            if (bSyncRAM)
            {
                // RAM, GSK and CM turn-offs run on background tasks that are not awaited, while
                // the remaining devices are turned off synchronously on this thread.
                Task.Factory.StartNew(() =>
                {
                    ram_led_obj.TurnOffRamLed();
                });
            }
            Task.Factory.StartNew(() =>
            {
                if (gsk_ldev_obj != null && bSyncGskLedDevs)
                    gsk_ldev_obj.TurnOff();
                if (cm_ldev_obj != null && bSyncCMLedDevs)
                    cm_ldev_obj.TurnOff();
            });
            if (gb_led_periphs != null)
                gb_led_periphs.DarkOff(JalmeVik.GB_LED_PERIPHERALS.DEVICE_ALL);
            if (aor_md2_obj.DevicesCount > 0)
                aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, 0, 0, 9, -1, true);
            if (aor_pcie_ssd != null && aor_pcie_ssd.bDevExist)
            {
                // The NCT5945 register is set to 2 around the SSD effect call and restored to its
                // default afterwards, so this order must be kept.
                Write_NCT5945(2, bI2cReady);
                aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, 0, 0, 9, true);
                Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
            }
            if (pcie_md2_card_ldev_obj != null && pcie_md2_card_ldev_obj.bCanControl)
                pcie_md2_card_ldev_obj.TurnOff();
            if (fanboxObj != null && fanboxObj.uConnected == 0u)
                fanboxObj.TurnOffLed(-1, true);
            if (mcu8295 != null)
                mcu8295.TurnOffLed(-1);

            // A fresh token source is made for each start. The continuation resets
            // bRandomTaskRunning and disposes the source whether the task completed, faulted or
            // was canceled.
            cts_Random = new CancellationTokenSource();
            Task.Factory.StartNew(() =>
            {
                RandomTask();
            }, cts_Random.Token).ContinueWith((Task task) =>
            {
                try
                {
                    bRandomTaskRunning = false;
                    LogFile.wrLog(string.Format("$$$$$$$ Random Task mission completed，State：IsCanceled={0}, IsCompleted={1}, IsFaulted={2} $$$$$$$", task.IsCanceled, task.IsCompleted, task.IsFaulted), true);
                }
                catch (AggregateException ex)
                {
                    LogFile.wrLog("[ex503]: " + ex.Message, true);
                }
                finally
                {
                    cts_Random.Dispose();
                }
            });
        }

        private void RgbStripColorCycleTimer_Tick(Object sender, EventArgs e)
        {
            // Each index maps to the binary form of index plus one. For example, index 3 becomes
            // 4, which sends (1,0,0). The all-zero combination is never sent.
            switch (iCycleIndex)
            {
                case 0: SetRGBStrip(0, 0, 1); break;
                case 1: SetRGBStrip(0, 1, 0); break;
                case 2: SetRGBStrip(0, 1, 1); break;
                case 3: SetRGBStrip(1, 0, 0); break;
                case 4: SetRGBStrip(1, 0, 1); break;
                case 5: SetRGBStrip(1, 1, 0); break;
                case 6: SetRGBStrip(1, 1, 1); break;
            }
            // Wraps from 6 back to 0. An index above 6 also resets to 0.
            if (iCycleIndex < 6)
                iCycleIndex++;
            else
                iCycleIndex = 0;
        }

        protected virtual void OnScanPeripheralNotify(ScanPeripheralEventArgs e)
        {
            // The handler is copied to a local first, so the null check and the call use the same
            // delegate.
            EventHandler<ScanPeripheralEventArgs> handler = this.ScanPeripheralNotify;
            if (handler != null)
                handler(this, e);
        }
        #endregion

        #region private method

        /// <summary>
        /// Returns early when the color equals hwmColorNow, so repeated ticks in the same band
        /// resend nothing. The previous color becomes fromColor for the MCU transitions.
        /// </summary>
        private void ApplyHwmColor(uint newColor, string colorName, bool useMix2)
        {
            if (hwmColorNow == newColor)
                return;

            LogFile.wrLog("Will change to " + colorName, false);
            // FromArgb reads the high byte of the uint as alpha.
            System.Drawing.Color fromColor = System.Drawing.Color.FromArgb((int)hwmColorNow);
            System.Drawing.Color toColor = System.Drawing.Color.FromArgb((int)newColor);
            SyncRam(toColor);
            Task.Factory.StartNew(() =>
            {
                if (gb_led_periphs != null)
                    gb_led_periphs.SetPphsEffect(JalmeVik.GB_LED_PERIPHERALS.DEVICE_ALL, JalmeVik.PERIPHERAL_LED_MODE.STATIC, newColor, -1, 10, true, 0);
            });
            Task.Factory.StartNew(() =>
            {
                SyncGskLDev(LedMode.Unknown, newColor, false);
                if (fanboxObj != null)
                    fanboxObj.SetLedEffect(IT8297.LMode_8297.Static, (int)newColor, -1, 7, true);
            });

            // Every MCU gets a half-auto transition from the old color to the new one and reloads
            // it. AllStart is then called once through lstMcu[0], so the list must hold at least
            // one entry.
            if (bUseIT7236)
            {
                for (int i = 0; i < lstMcu.Count; i++)
                {
                    LED_V4.MCU mcu = lstMcu[i];
                    if (useMix2)
                        mcu.Set_Mcu_HalfAutoMix2(fromColor, toColor, 1);
                    else
                        mcu.Set_Mcu_HalfAutoMix(true, fromColor, toColor, 1);
                    mcu.ReloadSetting();
                }
                lstMcu[0].AllStart();
                ChkWLedState();
            }
            else if (bUseIT8295)
            {
                // Runs a transition to the new color, then sets it as static.
                mcu8295.SetLedMode(IT8295.LMode_8295.Transition, newColor, true, -1, true);
                mcu8295.SetLedMode(IT8295.LMode_8295.Static, newColor, true, -1, true);
            }
            else if (bUseIT8297 || bUseIT5702)
            {
                mcu8297.SetLedEffect(IT8297.LMode_8297.Transition, (int)newColor, -1, 7, -1, true);
            }
            // Updated after the background tasks are started, not after they finish.
            hwmColorNow = newColor;
        }

        /// <summary>
        /// True for the 16 consecutive indices starting at FanBox_StartIdx; -1 means there is no
        /// fan box. For example, a start of 8 covers indices 8 to 23.
        /// </summary>
        private bool IsFanBoxDivs(int iDivs)
        {
            if (FanBox_StartIdx == -1)
                return false;
            return iDivs >= FanBox_StartIdx && iDivs < FanBox_StartIdx + 16;
        }

        #endregion
    }
}
