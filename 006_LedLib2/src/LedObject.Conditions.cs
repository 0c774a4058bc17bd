/*
 * Sets the color of every lighting device from one system condition: LAN link speed, memory state
 * or time of day. Each condition picks a color and writes it to the RAM modules, the peripherals,
 * the GskL devices and the fan box. It also writes it to one motherboard controller family, chosen
 * by the bUseIT7236, bUseIT8295 and bUseIT8297/bUseIT5702 flags. The LAN and day-time conditions
 * share hwmColorNow, which holds the last color or state they wrote. With bInitColor false, they
 * fade from that stored value only when the target differs from it. CompareTime supplies the
 * day/night decision, and connect_to_mcu opens the HID devices and fills cdevlist.
 */
using Norrano.ULightingEffects;
using LedLib2.JalmeVik;
using LedLib2.IT8295;
using LedLib2.IT8297;
using LedLib2.LED_V4;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Timers;
using static LedLib2.LedObject;
using Color = System.Drawing.Color;

namespace LedLib2
{
    #region TEST
    public partial class LedObject
    {
        #region conditions

        /// <summary>
        /// condition, lan, transition color when cable is unplugged, otherwise black.
        /// </summary>
        private bool Lan_Condition(bool bInitColor)
        {
            // bRetVal is never changed, so this method always returns true.
            bool bRetVal = true;
            string strSpeed = condiObj.ShowInterfaceSpeedAndQueue();
            // The last four characters of the speed text pick the unit: "100 Mbps" gives "Mbps"
            // and "1 Gbps" gives "Gbps". Any other ending goes to the default case. The full text
            // stays in strSpeed for the zero-speed checks below.
            string strLastWord = strSpeed.Substring(strSpeed.Length - 4);
            // The timer is stopped for the whole update and restarted just before returning. Every
            // "break" below leaves only the switch, so each path still reaches
            // lanSpeedTimer.Start().
            lanSpeedTimer.Stop();

            object Value = new object();
            // The registry value TestCondition can override the measured unit; Value keeps an
            // empty object if nothing is written into it.
            GetRegVal("TestCondition", ref Value);
            int bTestLan = 0;

            try
            {
                // If the conversion fails, the exception is logged and bTestLan stays 0, which
                // means no override.
                bTestLan = Convert.ToInt32(Value);
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex697]: AdvancedSetMode(), " + ex.Message, true);
            }

            // The mapping is 1 to "Mbps", 2 to "Gbps", 0 to the measured unit, and any other
            // number to "Disconnect", which falls into the default (black) case. Only the unit is
            // replaced, so strSpeed still holds the real reading. For example, forcing 2 while the
            // reading is "100 Mbps" lights red, because "100 mbps" is not "0 gbps".
            switch (bTestLan)
            {
                case 1: strLastWord = "Mbps"; break;
                case 2: strLastWord = "Gbps"; break;
                case 0: break;
                default: strLastWord = "Disconnect"; break;
            }

            // In each case, bInitColor true writes a static color at once whatever hwmColorNow
            // holds. bInitColor false fades from hwmColorNow to the new color and returns early
            // when that color is already shown.
            switch (strLastWord)
            {
                case "Mbps":
                    LogFile.wrLog("Lan Speed is Mbps");
                    if (bInitColor == true)
                    {
                        // Only the exact text "0 mbps", after lowercasing, counts as zero speed
                        // and gives black; any other Mbps reading gives sGreen.
                        if (strSpeed.ToLower() == "0 mbps")
                        {
                            // SyncRam runs on the calling thread. The peripheral write and the
                            // GskL/fan box writes run as two background tasks that are not
                            // awaited, so they can finish after the controller writes below and
                            // after the method returns.
                            SyncRam(Color.Black);
                            Task.Factory.StartNew(() =>
                            {
                                // Black is sent with STATIC_ADJUST_ULTIMATE.Disable; the colored
                                // branches send ChangeLevel_10 instead.
                                gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.STATIC, 0, -1, STATIC_ADJUST_ULTIMATE.Disable,
                                    true);
                            });

                            Task.Factory.StartNew(() =>
                            {
                                // The init paths first put the GskL devices in StillMode with 0,
                                // then send the color through the LedMode.Unknown call.
                                SyncGskLDev(LedMode.StillMode, 0, false);
                                SyncGskLDev(LedMode.Unknown, 0, false);
                                fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                            });

                            // Only one controller family is written: the IT7236 MCU list, else the
                            // IT8295, else the IT8297/IT5702. If none of these flags is set, only
                            // RAM, peripherals, GskL devices and the fan box change.
                            if (bUseIT7236)
                            {
                                // Each MCU is switched to still mode, filled with one color and
                                // reloaded. AllStart is then issued once, through the first MCU,
                                // after all of them are prepared.
                                for (int i = 0; i < lstMcu.Count; i++)
                                {
                                    LED_V4.MCU tmpMCU = lstMcu[i];
                                    tmpMCU.Set_Mcu_StillMode();
                                    tmpMCU.FillMCUColorTable(Color.Black, 0, false);
                                    tmpMCU.ReloadSetting();
                                }

                                // lstMcu[0] is indexed directly, so this path expects at least one
                                // MCU in the list when bUseIT7236 is set.
                                lstMcu[0].AllStart();
                                ChkWLedState();
                            }
                            else
                            {
                                if (bUseIT8295)
                                    mcu8295.SetLedMode(LMode_8295.Static, 0, true, -1, true);
                                else if (bUseIT8297 || bUseIT5702)
                                    mcu8297.SetLedEffect(LMode_8297.Static, 0, -1, LED_LEVEL_8297.LEVEL_MAX, -1, true);
                            }

                            // hwmColorNow records what is now shown, so a later non-init poll can
                            // tell whether a fade is needed.
                            hwmColorNow = 0;
                        }
                        else
                        {
                            // FromArgb reads the top byte of sGreen as alpha, so the same 32-bit
                            // value drives both Color objects and the raw uint calls.
                            Color mbpsColor = Color.FromArgb((int)sGreen);
                            SyncRam(mbpsColor);
                            Task.Factory.StartNew(() =>
                            {
                                gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.STATIC, sGreen, -1, STATIC_ADJUST_ULTIMATE.ChangeLevel_10,
                                    true);
                            });

                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LedMode.StillMode, 0, false);
                                SyncGskLDev(LedMode.Unknown, (uint)sGreen, false);
                                fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, (int)sGreen, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                            });

                            if (bUseIT7236)
                            {
                                for (int i = 0; i < lstMcu.Count; i++)
                                {
                                    LED_V4.MCU tmpMCU = lstMcu[i];
                                    tmpMCU.Set_Mcu_StillMode();
                                    tmpMCU.FillMCUColorTable(mbpsColor, 0, false);
                                    tmpMCU.ReloadSetting();
                                }

                                lstMcu[0].AllStart();
                                ChkWLedState();
                            }
                            else
                            {
                                if (bUseIT8295)
                                    mcu8295.SetLedMode(LMode_8295.Static, sGreen, true, -1, true);
                                else if (bUseIT8297 || bUseIT5702)
                                    mcu8297.SetLedEffect(LMode_8297.Static, (int)sGreen, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                            }

                            // Storing sGreen here makes the next non-init Mbps poll with non-zero
                            // speed return early at the equality check.
                            hwmColorNow = (uint)sGreen;
                        }
                    }
                    else
                    {
                        if (strSpeed.ToLower() == "0 mbps")
                        {
                            // Black is already showing, so no fade is sent; the break leaves the
                            // switch and the timer is still restarted.
                            if (hwmColorNow == 0) break;
                            // The previously stored color becomes the start point of the fade on
                            // the IT7236 MCUs.
                            Color preMbpsColor = Color.FromArgb((int)hwmColorNow);
                            Color mbpsColor = Color.Black;
                            SyncRam(mbpsColor);
                            Task.Factory.StartNew(() =>
                            {
                                gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.STATIC, 0, -1, STATIC_ADJUST_ULTIMATE.Disable,
                                    true);
                            });

                            Task.Factory.StartNew(() =>
                            {
                                // The transition paths make only the LedMode.Unknown call and skip
                                // the StillMode call used on the init paths.
                                SyncGskLDev(LedMode.Unknown, 0, false);
                                fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                            });

                            if (bUseIT7236)
                            {
                                for (int i = 0; i < lstMcu.Count; i++)
                                {
                                    LED_V4.MCU tmpMCU = lstMcu[i];
                                    // Each MCU gets a mix from the old color to the new one, with
                                    // 1 as the last argument, before it is reloaded.
                                    tmpMCU.Set_Mcu_HalfAutoMix2(preMbpsColor, mbpsColor, 1);
                                    tmpMCU.ReloadSetting();
                                }

                                lstMcu[0].AllStart();
                                ChkWLedState();
                            }
                            else
                            {
                                // The IT8295 gets a Transition followed by a Static with the same
                                // color, while the IT8297/IT5702 gets only the Transition.
                                if (bUseIT8295)
                                {
                                    mcu8295.SetLedMode(LMode_8295.Transition, 0, true, -1, true);
                                    mcu8295.SetLedMode(LMode_8295.Static, 0, true, -1, true);
                                }
                                else if (bUseIT8297 || bUseIT5702)
                                    mcu8297.SetLedEffect(LMode_8297.Transition, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                            }
                            hwmColorNow = 0;
                        }
                        else
                        {
                            // A repeat poll with sGreen already shown does nothing. A change from
                            // Gbps (sRed stored) to Mbps does not match, so it fades from red to
                            // green.
                            if (hwmColorNow == sGreen) break;
                            Color preMbpsColor = Color.FromArgb((int)hwmColorNow);
                            Color mbpsColor = Color.FromArgb((int)sGreen);
                            SyncRam(mbpsColor);
                            Task.Factory.StartNew(() =>
                            {
                                gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.STATIC, sGreen, -1, STATIC_ADJUST_ULTIMATE.ChangeLevel_10,
                                    true);
                            });

                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LedMode.Unknown, (uint)sGreen, false);
                                fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, (int)sGreen, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                            });

                            if (bUseIT7236)
                            {
                                for (int i = 0; i < lstMcu.Count; i++)
                                {
                                    LED_V4.MCU tmpMCU = lstMcu[i];
                                    tmpMCU.Set_Mcu_HalfAutoMix2(preMbpsColor, mbpsColor, 1);
                                    tmpMCU.ReloadSetting();
                                }

                                lstMcu[0].AllStart();
                                ChkWLedState();
                            }
                            else
                            {
                                if (bUseIT8295)
                                {
                                    mcu8295.SetLedMode(LMode_8295.Transition, sGreen, true, -1, true);
                                    mcu8295.SetLedMode(LMode_8295.Static, sGreen, true, -1, true);
                                }
                                else if (bUseIT8297 || bUseIT5702)
                                    mcu8297.SetLedEffect(LMode_8297.Transition, (int)sGreen, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                            }
                            // The stored color now matches the target, so polls that follow return
                            // early until speed or unit changes.
                            hwmColorNow = (uint)sGreen;
                        }
                    }
                    break;
                // The Gbps case mirrors the Mbps case, with sRed as the color and "0 gbps" as the
                // zero-speed text.
                case "Gbps":
                    LogFile.wrLog("Lan Speed is Gbps");
                    if (bInitColor == true)
                    {
                        // As in Mbps, only the exact lowercase text "0 gbps" gives black.
                        if (strSpeed.ToLower() == "0 gbps")
                        {
                            SyncRam(Color.Black);
                            Task.Factory.StartNew(() =>
                            {
                                gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.STATIC, 0, -1, STATIC_ADJUST_ULTIMATE.Disable,
                                    true);
                            });

                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LedMode.StillMode, 0, false);
                                SyncGskLDev(LedMode.Unknown, 0, false);
                                fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                            });

                            if (bUseIT7236)
                            {
                                for (int i = 0; i < lstMcu.Count; i++)
                                {
                                    LED_V4.MCU tmpMCU = lstMcu[i];
                                    tmpMCU.Set_Mcu_StillMode();
                                    tmpMCU.FillMCUColorTable(Color.Black, 0, false);
                                    tmpMCU.ReloadSetting();
                                }

                                lstMcu[0].AllStart();
                                ChkWLedState();
                            }
                            else
                            {
                                if (bUseIT8295)
                                    mcu8295.SetLedMode(LMode_8295.Static, 0, true, -1, true);
                                else if (bUseIT8297 || bUseIT5702)
                                    mcu8297.SetLedEffect(LMode_8297.Static, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                            }

                            hwmColorNow = 0;
                        }
                        else
                        {
                            Color gbpsColor = Color.FromArgb((int)sRed);
                            SyncRam(gbpsColor);
                            Task.Factory.StartNew(() =>
                            {
                                gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.STATIC, sRed, -1, STATIC_ADJUST_ULTIMATE.ChangeLevel_10,
                                    true);
                            });

                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LedMode.StillMode, 0, false);
                                SyncGskLDev(LedMode.Unknown, (uint)sRed, false);
                                fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, (int)sRed, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                            });

                            if (bUseIT7236)
                            {
                                for (int i = 0; i < lstMcu.Count; i++)
                                {
                                    LED_V4.MCU tmpMCU = lstMcu[i];
                                    tmpMCU.Set_Mcu_StillMode();
                                    tmpMCU.FillMCUColorTable(gbpsColor, 0, false);
                                    tmpMCU.ReloadSetting();
                                }

                                lstMcu[0].AllStart();
                                ChkWLedState();
                            }
                            else
                            {
                                if (bUseIT8295)
                                    mcu8295.SetLedMode(LMode_8295.Static, sRed, true, -1, true);
                                else if (bUseIT8297 || bUseIT5702)
                                    mcu8297.SetLedEffect(LMode_8297.Static, (int)sRed, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                            }
                            // Storing sRed lets later Gbps polls skip the update while the link
                            // stays the same.
                            hwmColorNow = (uint)sRed;
                        }
                    }
                    else
                    {
                        if (strSpeed.ToLower() == "0 gbps")
                        {
                            // Already black: leave the switch without writing anything.
                            if (hwmColorNow == 0) break;
                            Color preGbpsColor = Color.FromArgb((int)hwmColorNow);
                            Color gbpsColor = Color.Black;
                            SyncRam(gbpsColor);
                            Task.Factory.StartNew(() =>
                            {
                                gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.STATIC, 0, -1, STATIC_ADJUST_ULTIMATE.Disable,
                                    true);
                            });

                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LedMode.Unknown, 0, false);
                                fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                            });

                            if (bUseIT7236)
                            {
                                for (int i = 0; i < lstMcu.Count; i++)
                                {
                                    LED_V4.MCU tmpMCU = lstMcu[i];
                                    tmpMCU.Set_Mcu_HalfAutoMix2(preGbpsColor, gbpsColor, 1);
                                    tmpMCU.ReloadSetting();
                                }

                                lstMcu[0].AllStart();
                                ChkWLedState();
                            }
                            else
                            {
                                if (bUseIT8295)
                                {
                                    mcu8295.SetLedMode(LMode_8295.Transition, 0, true, -1, true);
                                    mcu8295.SetLedMode(LMode_8295.Static, 0, true, -1, true);
                                }
                                else if (bUseIT8297 || bUseIT5702)
                                    mcu8297.SetLedEffect(LMode_8297.Transition, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                            }
                            hwmColorNow = 0;
                        }
                        else
                        {
                            // sRed already showing: leave the switch; a change from sGreen fades
                            // from green to red.
                            if (hwmColorNow == sRed) break;
                            Color preGbpsColor = Color.FromArgb((int)hwmColorNow);
                            Color gbpsColor = Color.FromArgb((int)sRed);
                            SyncRam(gbpsColor);
                            Task.Factory.StartNew(() =>
                            {
                                gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.STATIC, sRed, -1, STATIC_ADJUST_ULTIMATE.ChangeLevel_10,
                                    true);
                            });

                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LedMode.Unknown, (uint)sRed, false);
                                fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, (int)sRed, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                            });

                            if (bUseIT7236)
                            {
                                for (int i = 0; i < lstMcu.Count; i++)
                                {
                                    LED_V4.MCU tmpMCU = lstMcu[i];
                                    tmpMCU.Set_Mcu_HalfAutoMix2(preGbpsColor, gbpsColor, 1);
                                    tmpMCU.ReloadSetting();
                                }

                                lstMcu[0].AllStart();
                                ChkWLedState();
                            }
                            else
                            {
                                if (bUseIT8295)
                                {
                                    mcu8295.SetLedMode(LMode_8295.Transition, sRed, true, -1, true);
                                    mcu8295.SetLedMode(LMode_8295.Static, sRed, true, -1, true);
                                }
                                else if (bUseIT8297 || bUseIT5702)
                                    mcu8297.SetLedEffect(LMode_8297.Transition, (int)sRed, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                            }
                            // The new color is recorded for the next comparison.
                            hwmColorNow = (uint)sRed;
                        }
                    }
                    break;
                // This case covers every unit other than "Mbps" or "Gbps", including the
                // "Disconnect" forced by registry values other than 0, 1 or 2.
                default:
                    LogFile.wrLog("Lan Speed is no connection");
                    if (bInitColor == true)
                    {
                        // On init, every device is forced to black whatever was showing before.
                        SyncRam(Color.Black);
                        Task.Factory.StartNew(() =>
                        {
                            gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                PERIPHERAL_LED_MODE.STATIC, 0, -1, STATIC_ADJUST_ULTIMATE.Disable,
                                true);
                        });

                        Task.Factory.StartNew(() =>
                        {
                            SyncGskLDev(LedMode.StillMode, 0, false);
                            SyncGskLDev(LedMode.Unknown, 0, false);
                            fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                        });

                        if (bUseIT7236)
                        {
                            for (int i = 0; i < lstMcu.Count; i++)
                            {
                                LED_V4.MCU tmpMCU = lstMcu[i];
                                tmpMCU.Set_Mcu_StillMode();
                                tmpMCU.FillMCUColorTable(Color.Black, 0, false);
                                tmpMCU.ReloadSetting();
                            }

                            lstMcu[0].AllStart();
                            ChkWLedState();
                        }
                        else
                        {
                            if (bUseIT8295)
                                mcu8295.SetLedMode(LMode_8295.Static, 0, true, -1, true);
                            else if (bUseIT8297 || bUseIT5702)
                                mcu8297.SetLedEffect(LMode_8297.Static, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                        }
                        hwmColorNow = 0;
                    }
                    else
                    {
                        // A fade to black is sent only when a non-black color is stored;
                        // hwmColorNow is set to 0 below either way.
                        if (hwmColorNow != 0)
                        {
                            Color preHWMDefColor = Color.FromArgb((int)hwmColorNow);
                            Color hwmDefColor = Color.Black;

                            SyncRam(hwmDefColor);
                            Task.Factory.StartNew(() =>
                            {
                                gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.STATIC, 0, -1, STATIC_ADJUST_ULTIMATE.Disable,
                                    true);
                            });

                            Task.Factory.StartNew(() =>
                            {
                                SyncGskLDev(LedMode.Unknown, 0, false);
                                fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                            });

                            if (bUseIT7236)
                            {
                                for (int i = 0; i < lstMcu.Count; i++)
                                {
                                    LED_V4.MCU tmpMCU = lstMcu[i];
                                    tmpMCU.Set_Mcu_HalfAutoMix2(preHWMDefColor, hwmDefColor, 1);
                                    tmpMCU.ReloadSetting();
                                }

                                lstMcu[0].AllStart();
                                ChkWLedState();
                                // This log line is written only on the IT7236 path.
                                LogFile.wrLog("Transfer to black color");
                            }
                            else
                            {
                                if (bUseIT8295)
                                {
                                    mcu8295.SetLedMode(LMode_8295.Transition, 0, true, -1, true);
                                    mcu8295.SetLedMode(LMode_8295.Static, 0, true, -1, true);
                                }
                                else if (bUseIT8297 || bUseIT5702)
                                    mcu8297.SetLedEffect(LMode_8297.Transition, 0, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                            }
                        }

                        hwmColorNow = 0;
                    }

                    break;
            }

            // The timer stopped at the start runs again, so the next tick can call this method
            // again.
            lanSpeedTimer.Start();
            return bRetVal;
        }

        /// <summary>
        /// Sets every device to one colour from the memory state: Green for normal, sRed for
        /// overclocked, Blue for XMP on. Any other state leaves the default Color, which is
        /// transparent black with ARGB 0. Unlike the other conditions, all writes here are
        /// synchronous, the MCU list is written without checking bUseIT7236, the fan box and the
        /// IT8295/IT8297 controllers are not touched, and AllStart runs only when lstMcu is not
        /// empty.
        /// </summary>
        private bool Memory_Condition()
        {
            bool bRetVal = true;
            condition.MEMORY_STATE iState = condiObj.GetMemoryState();
            Color iColor = new Color();
            switch (iState)
            {
                case condition.MEMORY_STATE.Normal:
                    iColor = Color.Green;
                    break;

                case condition.MEMORY_STATE.Overclock:
                    iColor = Color.FromArgb((int)sRed);
                    break;

                case condition.MEMORY_STATE.XmpOn:
                    iColor = Color.Blue;
                    break;
            }

            // RAM is set first and on the calling thread. Unlike the other conditions, the
            // peripheral and GskL writes below also run on this thread, in order.
            SyncRam(iColor);

            if (gb_led_periphs != null)
            {
                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                    PERIPHERAL_LED_MODE.STATIC,
                    (uint)iColor.ToArgb(),
                    -1,
                    STATIC_ADJUST_ULTIMATE.ChangeLevel_10,
                    true);
            }

            // StillMode with 0 comes before the call that carries the color, as in the init paths
            // of the other conditions.
            SyncGskLDev(LedMode.StillMode, 0, false);
            SyncGskLDev(LedMode.Unknown, (uint)iColor.ToArgb(), false);

            // Each MCU is started with false before it is put in still mode, filled and reloaded.
            // Because of the count check below, an empty list skips AllStart but still reaches
            // ChkWLedState.
            for (int i = 0; i < lstMcu.Count; i++)
            {
                LED_V4.MCU tmpMCU = lstMcu[i];
                tmpMCU.Start(false);
                tmpMCU.Set_Mcu_StillMode();
                tmpMCU.FillMCUColorTable(iColor, 0, false);
                tmpMCU.ReloadSetting();
            }

            if (lstMcu.Count > 0)
                lstMcu[0].AllStart();
            ChkWLedState();
            return bRetVal;
        }

        /// <summary>
        /// Chooses the night color (cNight) or the day color (cDayLight) from CompareTime. It
        /// returns false without touching any device when either window end is DateTime.MinValue or
        /// CompareTime gives -1, and true otherwise. hwmColorNow acts as a day/night marker here:
        /// init-night stores 0, init-day stores the day color, a day fade stores 0xffffffff and a
        /// night fade stores 0.
        /// </summary>
        private bool DayTime_Condition(bool bInitColor)
        {
            bool bRetVal = true;
            // The ARGB values are cast to uint so they can be passed to the raw-color calls;
            // opaque red, for example, becomes 0xFFFF0000.
            uint hwmNightColor = (uint)cNight.ToArgb();
            uint hwmDayColor = (uint)cDayLight.ToArgb();

            // DateTime.MinValue marks an unset window end; the method logs the abort and returns
            // false without changing hwmColorNow.
            if (m_DayLight_Start == DateTime.MinValue || m_DayLight_End == DateTime.MinValue)
            {
                LogFile.wrLog("DayTime_Condition(), m_DayLight_Start or m_DayLight_End is not set, action abort.");
                return false;
            }

            int iCompare = CompareTime();
            if (iCompare == -1)
            {
                //err
                return false;
            }

            if (bInitColor == true)
            {
                // On init, CompareTime 0 (outside the window) selects night and 1 selects day,
                // with no check of what is already shown.
                if (iCompare == 0)
                {
                    SyncRam(cNight);
                    //do night
                    Task.Factory.StartNew(() =>
                    {
                        gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                            PERIPHERAL_LED_MODE.STATIC,
                            hwmNightColor,
                            -1,
                            STATIC_ADJUST_ULTIMATE.Disable,
                            true);
                    });

                    Task.Factory.StartNew(() =>
                    {
                        SyncGskLDev(LedMode.StillMode, 0, false);
                        SyncGskLDev(LedMode.Unknown, hwmNightColor, false);
                        // The night color reaches the fan box with its alpha byte, while the day
                        // branches mask it off with & 0xffffff. For example, 0xFF336699 becomes
                        // 0x00336699.
                        fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, (int)hwmNightColor, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                    });

                    if (bUseIT7236)
                    {
                        for (int i = 0; i < lstMcu.Count; i++)
                        {
                            LED_V4.MCU tmpMCU = lstMcu[i];
                            tmpMCU.Start(false);
                            tmpMCU.Set_Mcu_StillMode();
                            tmpMCU.FillMCUColorTable(cNight, 0, false);
                            tmpMCU.ReloadSetting();
                        }

                        lstMcu[0].AllStart();
                        ChkWLedState();
                    }
                    else
                    {
                        if (bUseIT8295)
                            mcu8295.SetLedMode(LMode_8295.Static, hwmNightColor, true, -1, true);
                        else if (bUseIT8297 || bUseIT5702)
                            mcu8297.SetLedEffect(LMode_8297.Static, (int)hwmNightColor, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                    }

                    // 0 is stored rather than the night color, and the non-init branch below
                    // treats 0 as "night already applied".
                    hwmColorNow = 0;
                }
                else
                {
                    SyncRam(cDayLight);
                    //do day
                    Task.Factory.StartNew(() =>
                    {
                        gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                            PERIPHERAL_LED_MODE.STATIC,
                            hwmDayColor,
                            -1,
                            STATIC_ADJUST_ULTIMATE.ChangeLevel_10,
                            true);
                    });

                    Task.Factory.StartNew(() =>
                    {
                        SyncGskLDev(LedMode.StillMode, 0, false);
                        SyncGskLDev(LedMode.Unknown, hwmDayColor, false);
                        fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, (int)(hwmDayColor & 0xffffff), -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                    });

                    if (bUseIT7236)
                    {
                        for (int i = 0; i < lstMcu.Count; i++)
                        {
                            LED_V4.MCU tmpMCU = lstMcu[i];
                            tmpMCU.Start(false);
                            tmpMCU.Set_Mcu_StillMode();
                            tmpMCU.FillMCUColorTable(cDayLight, 0, false);
                            tmpMCU.ReloadSetting();
                        }

                        lstMcu[0].AllStart();
                        ChkWLedState();
                    }
                    else
                    {
                        if (bUseIT8295)
                            mcu8295.SetLedMode(LMode_8295.Static, hwmDayColor, true, -1, true);
                        else if (bUseIT8297 || bUseIT5702)
                            mcu8297.SetLedEffect(LMode_8297.Static, (int)(hwmDayColor & 0xffffff), -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                    }

                    // The day color is stored; the non-init day branch below only compares
                    // hwmColorNow with 0xffffffff.
                    hwmColorNow = hwmDayColor;
                }
            }
            else
            {
                // The day fade runs when the time is inside the window and hwmColorNow is not
                // 0xffffffff. If cDayLight is opaque white, hwmDayColor equals 0xffffffff and the
                // stored value already matches. Otherwise the first non-init day poll after an
                // init-day call fades once more, from the day color to itself.
                if (iCompare == 1 && hwmColorNow != 0xffffffff)
                {
                    LogFile.wrLog("Match DayLight");
                    // After night, hwmColorNow is 0, so the fade starts from ARGB 0 (transparent
                    // black).
                    Color preColor = Color.FromArgb((int)hwmColorNow);
                    SyncRam(cDayLight);
                    Task.Factory.StartNew(() =>
                    {
                        gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                            PERIPHERAL_LED_MODE.STATIC,
                            hwmDayColor,
                            -1,
                            STATIC_ADJUST_ULTIMATE.ChangeLevel_10,
                            true);
                    });

                    Task.Factory.StartNew(() =>
                    {
                        SyncGskLDev(LedMode.Unknown, hwmDayColor, false);
                        fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, (int)(hwmDayColor & 0xffffff), -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                    });

                    if (bUseIT7236)
                    {
                        for (int i = 0; i < lstMcu.Count; i++)
                        {
                            LED_V4.MCU tmpMCU = lstMcu[i];
                            tmpMCU.Set_Mcu_HalfAutoMix2(preColor, cDayLight, 1);
                            tmpMCU.ReloadSetting();
                        }

                        lstMcu[0].AllStart();
                        ChkWLedState();
                    }
                    else
                    {
                        if (bUseIT8295)
                        {
                            mcu8295.SetLedMode(LMode_8295.Transition, hwmDayColor, true, -1, true);
                            mcu8295.SetLedMode(LMode_8295.Static, hwmDayColor, true, -1, true);
                        }
                        else if (bUseIT8297 || bUseIT5702)
                            mcu8297.SetLedEffect(LMode_8297.Transition, (int)(hwmDayColor & 0xffffff), -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                    }
                    // 0xffffffff marks "day applied", so later non-init polls inside the window
                    // skip the fade.
                    hwmColorNow = 0xffffffff;
                }
                else if (iCompare == 0 && hwmColorNow != 0)
                {
                    // Reached when the time is outside the window and hwmColorNow is non-zero;
                    // night is then applied once and marked with 0.
                    LogFile.wrLog("Now is night");
                    // After a day fade, hwmColorNow is 0xffffffff, so this fade starts from opaque
                    // white rather than from cDayLight.
                    Color preColor = Color.FromArgb((int)hwmColorNow);
                    SyncRam(cNight);
                    Task.Factory.StartNew(() =>
                    {
                        gb_led_periphs?.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                            PERIPHERAL_LED_MODE.STATIC,
                            hwmNightColor,
                            -1,
                            STATIC_ADJUST_ULTIMATE.Disable,
                            true);
                    });

                    Task.Factory.StartNew(() =>
                    {
                        // This path sends 0 to the GskL devices, while the fan box and controllers
                        // get hwmNightColor.
                        SyncGskLDev(LedMode.Unknown, 0, false);
                        fanboxObj?.SetLedEffect(IT8297.LMode_8297.Static, (int)hwmNightColor, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, true);
                    });

                    if (bUseIT7236)
                    {
                        for (int i = 0; i < lstMcu.Count; i++)
                        {
                            LED_V4.MCU tmpMCU = lstMcu[i];
                            tmpMCU.Set_Mcu_HalfAutoMix2(preColor, cNight, 1);
                            tmpMCU.ReloadSetting();
                        }

                        lstMcu[0].AllStart();
                        ChkWLedState();
                    }
                    else
                    {
                        if (bUseIT8295)
                        {
                            mcu8295.SetLedMode(LMode_8295.Transition, hwmNightColor, true, -1, true);
                            mcu8295.SetLedMode(LMode_8295.Static, hwmNightColor, true, -1, true);
                        }
                        else if (bUseIT8297 || bUseIT5702)
                            mcu8297.SetLedEffect(LMode_8297.Transition, (int)hwmNightColor, -1, IT8297.LED_LEVEL_8297.LEVEL_MAX, -1, true);
                    }
                    // Storing 0 keeps further night polls from repeating the fade until the window
                    // is entered again.
                    hwmColorNow = 0;
                }
            }
            return bRetVal;
        }
        #endregion conditions

        #region DayLight
        /// <summary>
        /// Returns 1 when the current time of day lies within the daylight window, both ends
        /// included, and 0 otherwise; no path returns -1.
        /// </summary>
        private int CompareTime()
        {
            int CompareStart = 0;
            int CompareEnd = 0;

            DateTime datetime_now = DateTime.Now;
            bool IsGreaterThanStart = false;
            bool IsLowerThanEnd = false;

            // Only TimeOfDay is compared, so the dates stored in m_DayLight_Start and
            // m_DayLight_End have no effect.
            CompareStart = TimeSpan.Compare(datetime_now.TimeOfDay, m_DayLight_Start.TimeOfDay);
            if (CompareStart == 1 || CompareStart == 0)
            {
                IsGreaterThanStart = true;
            }

            // With a window of 07:00 to 19:00, 07:00:00 and 19:00:00 both give 1, and 19:00:01
            // gives 0.
            CompareEnd = TimeSpan.Compare(datetime_now.TimeOfDay, m_DayLight_End.TimeOfDay);
            if (CompareEnd == -1 || CompareEnd == 0)
            {
                IsLowerThanEnd = true;
            }

            // If the start is later than the end, for example 22:00 to 06:00, no time is both at
            // or after 22:00 and at or before 06:00, so the result is always 0 and night is always
            // chosen.
            if (IsGreaterThanStart && IsLowerThanEnd)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region File

        /// <summary>
        /// Opens the HID devices that match vid, pid, devUp and report_id, and returns the number
        /// connected. When that number is above zero, it also replaces cdevlist with that many
        /// entries and logs each device's report lengths.
        /// </summary>
        private int connect_to_mcu(ushort vid, ushort pid, ushort devUp, ushort report_id)
        {
            int ret = 0;
            // ConnectDevice gets MyReportLength, whose first ret entries are read in the log loop
            // below.
            ret = InvkGHidApi.ConnectDevice(vid, pid, devUp, report_id, MyReportLength);
            if (ret > 0)
            {
                // cdevlist is reallocated only when ret is above zero; a zero or negative result
                // leaves the previous list in place.
                cdevlist = new IT8297.Connected_Devices[ret];
                InvkGHidApi.GetConnectedList(vid, pid, cdevlist);
                // The loop reads MyReportLength[0] through MyReportLength[ret - 1], so that array
                // must hold at least ret entries.
                for (int i = 0; i < ret; ++i)
                {
                    LogFile.wrLog(string.Format("[msg_183]: Device:{0}, FeatureLength = {1}, InputReportByteLength = {2}, OutputReportByteLength = {3}", i, MyReportLength[i].FeatureLength, MyReportLength[i].InputReportLength, MyReportLength[i].OutputReportLength));
                }
            }

            // The raw count is returned, so a zero or negative result from ConnectDevice reaches
            // the caller unchanged.
            return ret;
        }
        #endregion

        #region crappy randon rgb color

        private void RandomExtLedDev(int iDiv, Color _color)
        {
        }

        private void RandomExtLedDev2(int iDiv, Color _color)
        {
        }
        #endregion
    }
    #endregion TEST
}
