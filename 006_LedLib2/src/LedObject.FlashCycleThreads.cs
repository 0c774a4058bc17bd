/*
 * Drives software-timed lighting effects by pushing one static color at a time to every connected
 * LED device group: a flash loop that alternates a color with black, and a color-cycle loop that
 * steps through hues. Both loops take an LED_SETTING as their thread argument and never return on
 * their own, so stopping them is up to whoever owns the thread. Each step writes the peripherals
 * on a Task, writes every other group in sequence on the calling thread, then waits at most 1 ms
 * for that Task. The file also holds helpers that start the CPU-usage and hardware-monitor timers,
 * and one that paints all devices with a color chosen from the SATA mode.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Norrano.ULightingEffects.Devices;
using LedUsbDongle;
using LedLib2.JalmeVik;
using LedLib2.IT8297;
using LedLib2.LedDevsUseIT8232;
using LedLib2.LED_V4;

namespace LedLib2
{
    public partial class LedObject
    {
#region Thread

        //flash thread.
        private void flash_thread(object _obj)
        {
            // The thread argument must be an LED_SETTING; passing any other object makes this cast
            // throw before anything is written.
            LED_SETTING setting = (LED_SETTING)_obj;
            int iDurationOn;
            int iDurationOff;
            int iRest = 0;
            int iloop = 1;

            // FlashMode gives one on/off pair per period and any other mode gives two. Column 2 of
            // the FlashTiming row is the whole period, and iRest is what is left of it. With a row
            // of {100, 100, 1000}, a single flash rests 800 ms and a double flash rests 600 ms.
            if (setting.lMode == LedMode.FlashMode)
            {
                iloop = 1;
                iDurationOn = MCU_8297.FlashTiming[setting.Speed_Lv, 0];
                iDurationOff = MCU_8297.FlashTiming[setting.Speed_Lv, 1];
                // Speed_Lv must be a valid row of FlashTiming. SpinUntil rejects negative timeouts
                // other than -1, so column 2 must cover the on/off time.
                iRest = MCU_8297.FlashTiming[setting.Speed_Lv, 2] - (iDurationOn + iDurationOff);
            }
            else
            {
                iloop = 2;
                iDurationOn = MCU_8297.FlashTiming[setting.Speed_Lv, 0];
                iDurationOff = MCU_8297.FlashTiming[setting.Speed_Lv, 1];
                iRest = MCU_8297.FlashTiming[setting.Speed_Lv, 2] - ((iDurationOn + iDurationOff) * 2);
            }

            // The Gsk and Creative groups are set once here; the loop below never writes them
            // again.
            SyncGskLDev(LedMode.StillMode, 0, true);
            PollingCreativeLDev(0);

            // There is no exit condition, so this runs until the thread ends or an exception
            // escapes.
            while (true)
            {
                for (int i = 0; i < iloop; i++)
                {
                    var cts = new CancellationTokenSource();
                    var ct = cts.Token;

                    // CurrentColor is updated before the writes so that readers see the color of
                    // the phase now being shown.
                    CurrentColor = setting.lColor;

                    // Only the peripheral write runs on the Task. The token only stops the Task if
                    // it has not started yet, because the delegate never checks it.
                    var task = Task.Factory.StartNew(() =>
                   {
                       if (gb_led_periphs != null && gb_led_periphs.bInitSucc)
                       {
                           gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (UInt32)setting.lColor, -1, setting.Brightness);
                       }
                   }, ct);

                    // The fan box is left alone while the smart fan owns it.
                    if (fanboxObj != null && !bSmartFanInUse)
                    {
                        fanboxObj.SetLedEffect(LMode_8297.Static, setting.lColor, 0, setting.Brightness);
                    }

                    if (ram_led_obj != null && (ram_led_obj.bCtrl_By_IT8295 || ram_led_obj.IsRealTimeControl))
                    {
                        ram_led_obj.Software_Control(1, setting.lColor, 0, setting.Brightness);
                    }

                    if (aor_md2_obj.DevicesCount > 0)
                    {
                        aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, setting.lColor, 0, setting.Brightness);
                    }

                    if (aor_pcie_ssd != null && aor_pcie_ssd.bDevExist)
                    {
                        // The SSD write is bracketed by setting the NCT5945 value to 0x2 and then
                        // restoring NCT5945_DEFAULT_VAL.
                        Write_NCT5945(0x2);
                        aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, setting.lColor, 0, setting.Brightness);
                        Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                    }

                    if ((pdmDisk != null) && (pdmDisk.IsSupported == true))
                    {
                        pdmDisk.SetLEDEffect2(1, setting.lColor, 0, setting.Brightness, true);
                    }

                    if ((pdmLedDevs != null) && (pdmLedDevs.IsSupported == true))
                    {
                        pdmLedDevs.SetLEDEffect2(1, setting.lColor, 0, setting.Brightness, true);
                    }

                    if (monitor_led_obj != null && monitor_led_obj.DevicesCount > 0)
                    {
                        monitor_led_obj.SetLedEffect(LMode_8297.Static, setting.lColor, 0, setting.Brightness);
                    }

                    if (gb_usb_dongle != null)
                    {
                        gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, setting.lColor, 0, setting.Brightness, -1, true);
                    }

                    SyncCoolerMasterLDev(LedMode.StillMode, (UInt32)setting.lColor);

                    // The motherboard is written only when bSyncMB is set. A zero iSpecial selects
                    // the plain call, and any other value is passed to the Ex variant.
                    if (setting.bSyncMB == true)
                    {
                        if (iSpecial == 0)
                        {
                            coll97.SetLedEffect(LMode_8297.Static, setting.lColor, 0, setting.Brightness);
                        }
                        else
                        {
                            coll97.SetLedEffectEx(LMode_8297.Static, setting.lColor, 0, setting.Brightness, iSpecial);
                        }
                    }
                    // Waits up to 1 ms for the peripheral write. If the write is not done by then,
                    // the token is cancelled and the loop moves on, so a slow write may still be
                    // running during the next phase.
                    if (!task.Wait(1, ct))
                        cts.Cancel();

                    // The condition is never true, so this busy-waits for the full iDurationOn
                    // milliseconds to hold the on color.
                    SpinWait.SpinUntil(() => false, iDurationOn);

                    var cts2 = new CancellationTokenSource();
                    var ct2 = cts2.Token;
                    // The off phase repeats the same device writes with color 0 and the same
                    // brightness.
                    CurrentColor = 0;
                    var task2 = Task.Factory.StartNew(() =>
                    {
                        if (gb_led_periphs != null && gb_led_periphs.bInitSucc)
                        {
                            gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (UInt32)0, -1, setting.Brightness);
                        }
                    }, ct2);

                    if (fanboxObj != null && !bSmartFanInUse)
                    {
                        fanboxObj.SetLedEffect(LMode_8297.Static, 0, 0, setting.Brightness);
                    }

                    if (ram_led_obj != null && (ram_led_obj.bCtrl_By_IT8295 || ram_led_obj.IsRealTimeControl))
                    {
                        ram_led_obj.Software_Control(1, 0, 0, setting.Brightness);
                    }

                    if (aor_md2_obj.DevicesCount > 0)
                    {
                        aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, 0, 0, setting.Brightness);
                    }

                    if (aor_pcie_ssd != null && aor_pcie_ssd.bDevExist)
                    {
                        Write_NCT5945(0x2, bI2cReady);
                        aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, 0, 0, setting.Brightness);
                        Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                    }

                    if ((pdmDisk != null) && (pdmDisk.IsSupported == true))
                    {
                        pdmDisk.SetLEDEffect2(1, 0, 0, setting.Brightness, true);
                    }

                    if ((pdmLedDevs != null) && (pdmLedDevs.IsSupported == true))
                    {
                        pdmLedDevs.SetLEDEffect2(1, 0, 0, setting.Brightness, true);
                    }

                    if (monitor_led_obj != null && monitor_led_obj.DevicesCount > 0)
                    {
                        monitor_led_obj.SetLedEffect(LMode_8297.Static, 0, 0, setting.Brightness);
                    }

                    if (gb_usb_dongle != null)
                    {
                        gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, 0, 0, setting.Brightness, -1, true);
                    }

                    SyncCoolerMasterLDev(LedMode.StillMode, 0);

                    if (setting.bSyncMB == true)
                    {
                        if (iSpecial == 0)
                        {
                            coll97.SetLedEffect(LMode_8297.Static, 0, 0, setting.Brightness);
                        }
                        else
                        {
                            coll97.SetLedEffectEx(LMode_8297.Static, 0, 0, setting.Brightness, iSpecial);
                        }
                    }
                    if (!task2.Wait(1, ct2))
                        cts2.Cancel();

                    SpinWait.SpinUntil(() => false, iDurationOff);
                }
                // Runs once after all on/off pairs, padding the loop out to the full period taken
                // from FlashTiming.
                SpinWait.SpinUntil(() => false, iRest);
            }
        }

        private void color_cycle_thread(object _obj)
        {
            LED_SETTING setting = (LED_SETTING)_obj;
            int iDuration = 0;
            int iRest = 0;
            int iAngle = 0;
            HSLObject hslObj;

            int iSpeed;
            // Maps Speed_Lv to a hue step: 2 or 3 gives 3, 4 or 5 gives 5, and any other level
            // gives 1.
            switch (setting.Speed_Lv)
            {
                case 2:
                case 3:
                    iSpeed = 3;
                    break;
                case 4:
                case 5:
                    iSpeed = 5;
                    break;
                default:
                    iSpeed = 1;
                    break;
            }

            // iSpecific is the number of steps in each 30-degree segment: step 1 gives 30, step 3
            // gives 10 and step 5 gives 6. With a CycleTiming column 1 of 600, step 3 gives
            // iDuration = 600 / 10 = 60 ms, using integer division.
            int iSpecific = 30 / iSpeed;
            iDuration = MCU_8297.CycleTiming[setting.Speed_Lv, 1] / iSpecific; //Color duration.
            // Column 0 minus column 1 must not be negative, for the same SpinUntil reason as in
            // the flash loop.
            iRest = MCU_8297.CycleTiming[setting.Speed_Lv, 0] - MCU_8297.CycleTiming[setting.Speed_Lv, 1];
            hslObj = new HSLObject();
            hslObj.Init_Obj(0, (uint)setting.Brightness, iSpeed);

            SyncGskLDev(LedMode.StillMode, 0, true);
            // Unlike the flash loop, the Creative group is given the setting's color rather than
            // 0.
            PollingCreativeLDev((uint)setting.lColor);

            while (true)
            {
                // ToArgb packs alpha and RGB into a signed int. That same value is cast to uint
                // where a device wants one.
                int iColor = hslObj.GetColor().ToArgb();
                CurrentColor = iColor;

                var cts = new CancellationTokenSource();
                var ct = cts.Token;

                var task = Task.Factory.StartNew(() =>
                {
                    if (gb_led_periphs != null && gb_led_periphs.bInitSucc)
                    {
                        // Every write in this loop uses a fixed brightness of 9 rather than
                        // setting.Brightness.
                        gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, (uint)iColor, -1, 9, false, 1);
                    }
                }, ct);

                if (ram_led_obj != null && (ram_led_obj.bCtrl_By_IT8295 || ram_led_obj.IsRealTimeControl))
                {
                    ram_led_obj.Software_Control(1, iColor, 0, 9);
                }

                if (aor_md2_obj.DevicesCount > 0)
                {
                    aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, iColor, 0, 9);
                }

                if (aor_pcie_ssd != null && aor_pcie_ssd.bDevExist)
                {
                    Write_NCT5945(0x2, bI2cReady);
                    aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static, iColor, 0, 9);
                    Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                }

                if ((pdmDisk != null) && (pdmDisk.IsSupported == true))
                {
                    pdmDisk.SetLEDEffect2(1, iColor, 0, 9, true);
                }

                if ((pdmLedDevs != null) && (pdmLedDevs.IsSupported == true))
                {
                    pdmLedDevs.SetLEDEffect2(1, iColor, 0, 9, true);
                }

                if (fanboxObj != null && !bSmartFanInUse)
                {
                    fanboxObj.SetLedEffect(LMode_8297.Static, iColor, 0, 9);
                }

                if (monitor_led_obj != null && monitor_led_obj.DevicesCount > 0)
                {
                    monitor_led_obj.SetLedEffect(LMode_8297.Static, iColor, 0, 9);
                }

                if (gb_usb_dongle != null)
                {
                    gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static, iColor, 0, 9, -1, true);
                }

                SyncCoolerMasterLDev(LedMode.StillMode, (UInt32)iColor);

                if (setting.bSyncMB == true)
                {
                    if (iSpecial == 0)
                    {
                        coll97.SetLedEffect(LMode_8297.Static, iColor, 0, 9);
                    }
                    else
                    {
                        coll97.SetLedEffectEx(LMode_8297.Static, iColor, 0, 9, iSpecial);
                    }
                }

                if (!task.Wait(1, ct))
                    cts.Cancel();

                // Angles that are multiples of 30, starting with the first pass at 0, wait iRest;
                // every other step waits iDuration. With step 3, angles 3 through 27 each wait
                // iDuration and 30 waits iRest.
                if (iAngle % 30 != 0)
                    SpinWait.SpinUntil(() => false, iDuration);
                else
                    SpinWait.SpinUntil(() => false, iRest);

                iAngle += iSpeed;

                // Every step size (1, 3 or 5) divides 360, so iAngle lands exactly on 360 and this
                // equality check is enough to wrap it.
                if (iAngle == 360)
                {
                    iAngle = 0;
                }
            }
        }

#endregion

        /// <summary>
        /// Aborts with a log entry and false when the hardware monitor did not initialise.
        /// Otherwise it returns whatever StartCpuUsageTimer reports.
        /// </summary>
        private bool MonitorCPUUsage()
        {
            if (!condiObj.bInitHMSucc)
            {
                LogFile.wrLog($"{nameof(MonitorCPUUsage)}(), condiObj initial fail, action aborted.");
                return false;
            }

            // StartCpuUsageTimer is called even when the timer is already running; only the timer
            // start is guarded.
            var bIsMSI = condiObj.StartCpuUsageTimer();

            if (!cpuusageTimer.Enabled)
            {
                // bSetHalfAuto is set before the timer starts, so it is already true by the first
                // tick.
                bSetHalfAuto = true;

                cpuusageTimer.Start();
            }
            return bIsMSI;
        }

        /// <summary>
        /// Follows the same pattern as MonitorCPUUsage but uses StartHwMonitor and hwmTimer.
        /// </summary>
        private bool StartHWM()
        {
            if (!condiObj.bInitHMSucc)
            {
                LogFile.wrLog($"{nameof(StartHWM)}(), condiObj initial fail, action aborted.");
                return false;
            }

            // StartHwMonitor runs on every call; only the first call with the timer stopped also
            // starts hwmTimer.
            var bIsMSI = condiObj.StartHwMonitor();

            if (!hwmTimer.Enabled)
            {
                LogFile.wrLog($"Start hwmTimer.");

                bSetHalfAuto = true;

                hwmTimer.Start();
            }

            return bIsMSI;
        }

        /// <summary>
        /// Always returns true once the devices are painted. The result does not depend on which
        /// mode was found.
        /// </summary>
        private bool SATA_Condition()
        {
            var ret = true;
            var color = new Color();

            // ToUpper makes the match case-insensitive. For example, "ahci" maps to green, "Raid"
            // maps to blue, and any other text maps to purple.
            string Type = condiObj.GetSATAMode().ToUpper();

            if (Type == "AHCI")
            {
                color = Color.Green;
            }
            else if (Type == "RAID")
            {
                color = Color.Blue;
            }
            else//Unknown status.
            {
                color = Color.Purple;
            }

            // VGA, RAM and the GB devices all receive the same color as the MCUs below.
            SyncVGA(color);
            SyncRam(color);
            SyncGBLDev(-1, -1, -1, (uint)color.ToArgb());
            // The Gsk group is written twice: first still mode with 0, then LedMode.Unknown
            // carrying the chosen color.
            SyncGskLDev(LedMode.StillMode, 0, false);
            SyncGskLDev(LedMode.Unknown, (UInt32)color.ToArgb(), false);

            for (int i = 0; i < lstMcu.Count; i++)//Set MCU's color.
            {
                // Each MCU is started, switched to still mode, given a color table filled with
                // this one color, and then reloaded, in that order.
                MCU pMcu = lstMcu[i];

                pMcu.Start(false);
                pMcu.Set_Mcu_StillMode();
                pMcu.FillMCUColorTable(color, 0, false);
                pMcu.ReloadSetting();
            }

            // AllStart is reached through the first entry, so it is only called when lstMcu is
            // not empty.
            if (lstMcu.Count > 0)
                lstMcu[0].AllStart();
            // Runs after every MCU has been set and the first one has been told to start all of
            // them.
            ChkWLedState();
            return ret;
        }
    }
}
