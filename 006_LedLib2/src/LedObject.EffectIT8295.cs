/*
 * Applies one lighting mode, color, speed and brightness to the board controller reached through
 * mcu8295 and to the other LED devices that LedObject tracks. It can also push a static color to
 * the peripherals alone. SetLedEffect_IT8295 works in stages under lockObj1: it halts running
 * timers and tasks, then programs the on-board controller according to iLedFunc. It then mirrors
 * the mode to memory and storage devices, queues peripheral updates on background tasks, picks a
 * resync interval for SyncTimer2 and calls Apply on the controller and memory. The mode, color,
 * speed and brightness are saved to curLMode, curColor, curSpeed and curBright only when random
 * mode is not active. SetPeripheralsColor takes the same lock and uses the same device fields, but
 * leaves the controller, SyncTimer2 and the saved state untouched.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Drawing;
using System.ServiceProcess; // 2025-02-08 - add
using System.Threading; // 2025-02-08 - add

using monocled;
using Norrano.ULightingEffects.Devices;
using LedLib2.IT8295;
using LedLib2.JalmeVik;
using LedLib2.IT8297;
using LedLib2.GSKillLedDevice;
using LedLib2.CoolerMasterLedDevice;
using LedLib2.CreativeLedDevice;
using LedLib2.LedDevsUseIT8295;
using LedLib2.LedDevsUseIT8232;
using LedUsbDongle;

namespace LedLib2
{
    public partial class LedObject
    {
        /// <summary>
        /// Returns 0 or a status code. u32Ret is overwritten by each later call that assigns it, so
        /// the value returned is the status of the last such call. For example, a Still request
        /// whose controller effect fails and whose RAM or Apply call then succeeds returns the
        /// later success.
        /// </summary>
        public uint SetLedEffect_IT8295(LedMode _LMode, int _LedColor, int _iSpeed, int _iBrightness)
        {
            uint u32Ret = 0;
            // Only the PCIe card calls below use this split, taking its R, G and B bytes. The
            // alpha byte of _LedColor plays no part there.
            Color led_clr = Color.FromArgb(_LedColor);
            // Stays 0 unless a Breath, Flash, DFlash or Auto case below computes an interval. A
            // value of 0 keeps the later SyncTimer2 starts from firing.
            int iSyncTime = 0;
            // Precondition: LedVer must be exactly 4 and siv_Pid at least 2. Otherwise nothing is
            // stopped or changed and the caller gets ERROR_INVALID_OPERATION.
            if ((LedVer != 4) || (siv_Pid < 2))
            {
                return ERROR_INVALID_OPERATION;
            }
            // Serialises this method with SetPeripheralsColor. The lambdas passed to
            // Task.Factory.StartNew run on pool threads and may run after the lock is released, so
            // they are not covered by it.
            lock (lockObj1)
            {
                // The resync timer is halted first so it cannot tick while the mode changes. The
                // tail of the method restarts it with an interval that fits the new mode.
                if (SyncTimer2.Enabled == true) // 2020-09-24 - add
                {
                    SyncTimer2.Stop();
                }
                // Stops the controller's flash timer and scene task before any new effect is sent,
                // so an earlier software effect does not keep writing over the new one.
                if (mcu8295 != null)
                {
                    mcu8295.Disabled_Flash_Timer(); // 2020-02-17
                    mcu8295.StopSceneTask();
                }
                // Any running beat work is stopped here. Only the Beat cases below start it again.
                if (beatObj != null)
                {
                    if (beatObj.bBeatWorking == true)
                    {
                        beatObj.StartBeatWork(false);
                    }
                }

                object val = new object();
                // GetRegVal fills val by reference. If the value is missing or not numeric, the
                // conversion below fails and iOnOff stays 0.
                GetRegVal("TestSpeed", ref val);
                int iOnOff = 0;
                try
                {
                    // On exception the catch only logs, so a bad value behaves like 0 (off).
                    iOnOff = Convert.ToInt32(val); // 0:off, 1:on
                }
                catch (Exception ex)
                {
                    LogFile.wrLog($"[ex398]: Set_IT8295_LedSpeed(), {ex.Message}", true);
                }

                // 2020-04-03 - check Test_Speed
                if (iOnOff != 0) // 0:Off, 1:On
                {
                    // When the test flag is on, the speed tables for IT8295 are reloaded from XML.
                    // This has to happen before the LEDTiming arrays are read further down to work
                    // out sync intervals.
                    LEDTiming.LoadSpeedValFromXml("IT8295", true);
                }

                // Chooses how the on-board LEDs are driven. The two later switches on _LMode run
                // for every iLedFunc value, including the default case that only sets an error
                // code.
                switch (iLedFunc)
                {
                    case (int)LedFunction.LF_MONO_8295: // 2024-10-08 - 獨立出 MONO
                        // The mono path acts only on the listed platforms. On any other platform
                        // nothing is sent and u32Ret stays 0 at this point.
                        if ((monoPaltform == MonocPlatform.I_Z490_Mono ) || (monoPaltform == MonocPlatform.I_W580_MONO ) ||
                            (monoPaltform == MonocPlatform.I_Z590M_MONO) || (monoPaltform == MonocPlatform.I_B365_AERO ) ||
                            (monoPaltform == MonocPlatform.I_Z690M_MONO) || (monoPaltform == MonocPlatform.I_Z690U_MONO ) ||
                            (monoPaltform == MonocPlatform.I_B365_Mono))
                        {
                            // Stops the strip colour-cycle timer so its ticks do not repaint the
                            // strip after the mono mode is set.
                            if (RgbStripColorCycleTimer.Enabled == true) // 2022-10-14 - add , // 2022-09-12 - 不影響其他功能
                            {
                                RgbStripColorCycleTimer.Enabled = false;
                            }
                            switch (_LMode)
                            {
                                case LedMode.Off:
                                    if (mncLedObj != null)
                                    {
                                        mncLedObj.SetMonoLedMode((int)_LMode);
                                    }
                                    if (_LMode == LedMode.Off) // 2021-03-23
                                    {
                                        // Besides setting the mono mode, Off also writes 0,0,0 to
                                        // the RGB strip so it goes dark.
                                        SetRGBStrip(0, 0, 0);
                                    }
                                    break;
                                case LedMode.StillMode:
                                    if (mncLedObj != null)
                                    {
                                        mncLedObj.SetMonoLedMode((int)_LMode);
                                    }
                                    break;
                                case LedMode.BreathMode:
                                    if (mncLedObj != null)
                                    {
                                        mncLedObj.SetMonoLedMode((int)_LMode);
                                    }
                                    break;
                                case LedMode.BeatMode:
                                    if (mncLedObj != null)
                                    {
                                        mncLedObj.SetMonoLedMode((int)_LMode);
                                    }
                                    // Beat mode on mono boards also restarts the beat work that
                                    // was stopped at the top of the method.
                                    beatObj.StartBeatWork(true);
                                    break;

                                // Wave has no mono form, so it falls into the same
                                // invalid-operation result as any unlisted mode.
                                case LedMode.WaveMode:
                                default:
                                    u32Ret = LedLib2.LedObject.ERROR_INVALID_OPERATION;
                                    break;
                            }
                        }
                        break;
                    case (int)LedFunction.LF_ALED_8295: // 2023-04-11 - 獨立出 ALED // 2024-04-07 - to set mode by t() to prevent CAM / LOH
                        // Leaving a random session clears bRandom and stops both the random task
                        // and the timer that starts it. RandomMode sets bRandom again below.
                        if (bRandom == true)
                        {
                            bRandom = false;
                            StopRandomTask();
                            if (StartRandomTaskTimer.Enabled == true)
                            {
                                StartRandomTaskTimer.Stop();
                            }
                        }
                        // Stops each monitoring and sync timer that is running, so none of them
                        // can overwrite the effect chosen here.
                        if (cpuusageTimer.Enabled != false)
                        {
                            cpuusageTimer.Stop();
                        }
                        if (hwmTimer.Enabled != false)
                        {
                            hwmTimer.Stop();
                        }
                        if (lanSpeedTimer.Enabled != false)
                        {
                            lanSpeedTimer.Stop();
                        }
                        if (DayTimeTimer.Enabled != false)
                        {
                            DayTimeTimer.Stop();
                        }
                        if (SyncTimer.Enabled != false)
                        {
                            SyncTimer.Stop();
                        }
                        // Maps each LedMode to an LMode_8295 effect and records in bBeat whether
                        // beat mode is active. The controller is only programmed when mcu8295
                        // exists; otherwise u32Ret stays unchanged.
                        switch (_LMode)
                        {
                            case LedMode.Off:
                                LogFile.wrLog(" ##### Set LedMode.Off ##### ", false);
                                bBeat = false;
                                if (mcu8295 != null)
                                {
                                    mcu8295.TurnOffLed(-1);
                                }
                                break;
                            case LedMode.StillMode: // 2022-09-29 - fix freeze when change between still and beat
                                LogFile.wrLog(" ##### Set LedMode.Still ##### ", false);
                                bBeat = false;
                                if (mcu8295 != null)
                                {
                                    u32Ret = mcu8295.SetLedEffect(LMode_8295.Static,
                                        _LedColor, _iSpeed, _iBrightness, false);
                                }
                                break;
                            case LedMode.BreathMode: // 2022-09-29 - fix freeze when change between still and beat
                                LogFile.wrLog(" ##### Set LedMode.Breath ##### ", false);
                                bBeat = false;
                                if (mcu8295 != null)
                                {
                                    u32Ret = mcu8295.SetLedEffect(LMode_8295.Pulse,
                                        _LedColor, _iSpeed, _iBrightness, false); // 2021-08-20
                                }
                                break;
                            case LedMode.BeatMode: // 2022-09-29 - fix freeze when change between still and beat
                                LogFile.wrLog(" ##### Set LedMode.Beat ##### ", false);
                                // Beat is the only mode that sets bBeat to true. It passes -1 for
                                // speed and brightness in place of the caller's values.
                                bBeat = true;
                                if (mcu8295 != null)
                                {
                                    u32Ret = mcu8295.SetLedEffect(LMode_8295.Music,
                                         _LedColor, -1, -1, false);
                                }
                                if (beatObj != null)
                                {
                                    beatObj.StartBeatWork(true);
                                }
                                break;
                            case LedMode.AutoMode:
                                LogFile.wrLog(" ##### Set LedMode.Auto ##### ", false);
                                bBeat = false;
                                if (mcu8295 != null)
                                {
                                    u32Ret = mcu8295.SetLedEffect(LMode_8295.Cycle,
                                        _LedColor, _iSpeed, _iBrightness, false);
                                }
                                break;

                            case LedMode.FlashMode:
                                LogFile.wrLog(" ##### Set LedMode.Flash ##### ", false);
                                bBeat = false;
                                // The static MCU_8295.bNeedPatchFlash flag switches Flash and
                                // DFlash to their software-timed variants. The tail of the method
                                // also uses this flag to decide whether to sleep.
                                if (MCU_8295.bNeedPatchFlash == true) // 2022-08-30 - by sw flash
                                {
                                    if (mcu8295 != null)
                                    {
                                        u32Ret = mcu8295.SetLedEffect(LMode_8295.FlashBySw,
                                            _LedColor, _iSpeed, _iBrightness, false);
                                    }
                                }
                                else // 2022-08-30
                                {
                                    if (mcu8295 != null)
                                    {
                                        u32Ret = mcu8295.SetLedEffect(LMode_8295.Flash,
                                            _LedColor, _iSpeed, _iBrightness, false);
                                    }
                                }
                                break;
                            case LedMode.DFlashMode:
                                LogFile.wrLog(" ##### Set LedMode.DFlash ##### ", false);
                                bBeat = false;
                                if (MCU_8295.bNeedPatchFlash == true) // 2022-08-30 - by sw flash
                                {
                                    if (mcu8295 != null)
                                    {
                                        u32Ret = mcu8295.SetLedEffect(LMode_8295.DFlashBySw,
                                            _LedColor, _iSpeed, _iBrightness, false);
                                    }
                                }
                                else // 2022-08-30
                                {
                                    if (mcu8295 != null)
                                    {
                                        u32Ret = mcu8295.SetLedEffect(LMode_8295.DFlash,
                                            _LedColor, _iSpeed, _iBrightness, false);
                                    }
                                }
                                break;
                            case LedMode.RandomMode:
                                LogFile.wrLog(" ##### Set LedMode.Random ##### ", false);
                                // Random sends nothing to the controller here. Because bRandom is
                                // set, the end of the method starts StartRandomTaskTimer and skips
                                // the Apply and state-saving steps.
                                bRandom = true;
                                bBeat = false;
                                break;

                            case LedMode.WaveMode: // IT8295 & ALED 適用
                                LogFile.wrLog(" ##### Set LedMode.Wave ##### ", false);
                                bBeat = false;
                                if (mcu8295 != null)
                                {
                                    // bAllWave picks the AllWave effect over the plain Wave
                                    // effect. Both take the same arguments.
                                    if (bAllWave == true) // 2022-09-21 - add for MB on motherboard
                                    {
                                        u32Ret = mcu8295.SetLedEffect(LMode_8295.AllWave,
                                                _LedColor, _iSpeed, _iBrightness, false);
                                    }
                                    else
                                    {
                                        u32Ret = mcu8295.SetLedEffect(LMode_8295.Wave,
                                                _LedColor, _iSpeed, _iBrightness, false);
                                    }
                                }
                                break;

                            default:
                                u32Ret = LedLib2.LedObject.ERROR_INVALID_OPERATION;
                                break;
                        }
                        break; // LedFunction.LF_ALED_8295
                    // Any other iLedFunc value only marks the call invalid. The device mirroring
                    // below still runs.
                    default:
                        u32Ret = LedLib2.LedObject.ERROR_INVALID_OPERATION;
                        break;
                }
                // Mirrors the mode to memory, storage and the PCIe card. In most cases RAM is only
                // touched when bSyncRAM is set; the Random and Wave cases check
                // ram_led_obj.IsSupported instead.
                switch (_LMode)
                {
                    case LedMode.Off:
                        if ((bSyncRAM == true) && (ram_led_obj != null)) // 2020-03-15
                        {
                            ram_led_obj.TurnOffRamLed();
                        }
                        if (aor_md2_obj.DevicesCount > 0) // 2020-05-14
                        {
                            aor_md2_obj.TurnOff();
                        }
                        // Each PCIe SSD write is wrapped in Write_NCT5945 calls: 0x02 is written
                        // before it and NCT5945_DEFAULT_VAL after it, so the register is left at
                        // its default once the write is done.
                        if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true))
                        {
                            Write_NCT5945(0x02, bI2cReady);
                            aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Wave,
                                0, _iSpeed, _iBrightness, true);
                            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                        }

                        if ((pdmDisk != null) && (pdmDisk.IsSupported == true)) // 2020-03-22
                        {
                            pdmDisk.SetLEDEffect2(0, 0, 0, 0, true, true);
                        }
                        if (pcie_md2_card_ldev_obj != null) // 2023-01-29 - add for Seltevia Gen4 MD2 PCIe Card
                        {
                            if (pcie_md2_card_ldev_obj.bCanControl == true)
                            {
                                u32Ret = pcie_md2_card_ldev_obj.TurnOff();
                            }
                        }
                        break;
                    case LedMode.StillMode:
                    case LedMode.BeatMode:
                        if ((bSyncRAM == true) && (ram_led_obj != null)) // 2020-03-15
                        {
                            // Still and Beat share RAM effect code 1. Breath uses 2, Flash 3,
                            // DFlash 4, Auto 5 and Wave 6.
                            u32Ret = ram_led_obj.SetLEDEffect2(1, _LedColor, _iSpeed, _iBrightness, false, true);
                        }
                        if (aor_md2_obj.DevicesCount > 0) // 2020-05-14
                        {
                            aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, (int)_LedColor,
                                _iSpeed, _iBrightness, -1, true);
                        }
                        if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true)) // 2022-10-20
                        {
                            Write_NCT5945(0x02, bI2cReady);
                            aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static,
                                (int)_LedColor, _iSpeed, _iBrightness, true);
                            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                        }
                        if ((pdmDisk != null) && (pdmDisk.IsSupported == true)) // 2020-12-10 - add for L8U SSD
                        {
                            pdmDisk.SetLEDEffect2(1, _LedColor, _iSpeed, _iBrightness, true, true);
                        }
                        if (pcie_md2_card_ldev_obj != null) // 2023-01-29 - add for Seltevia Gen4 MD2 PCIe Card
                        {
                            if (pcie_md2_card_ldev_obj.bCanControl == true)
                            {
                                u32Ret = pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.Static, led_clr.R, led_clr.G, led_clr.B,
                                    _iBrightness, _iSpeed, true);
                            }
                        }
                        break;
                    case LedMode.BreathMode:
                        if ((bSyncRAM == true) && (ram_led_obj != null)) // 2020-03-15
                        {
                            u32Ret = ram_led_obj.SetLEDEffect2(2, _LedColor, _iSpeed, _iBrightness, false, true);
                        }
                        if (aor_md2_obj.DevicesCount > 0) // 2020-05-14
                        {
                            aor_md2_obj.SetLedEffect(IT8232_LedMode.Pulse, (int)_LedColor, 
                                _iSpeed, _iBrightness, -1, true);
                        }
                        if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true)) // 2022-10-20
                        {
                            Write_NCT5945(0x02, bI2cReady);
                            aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Pulse, (int)_LedColor, 
                                _iSpeed, _iBrightness, true);
                            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                        }
                        if ((pdmDisk != null) && (pdmDisk.IsSupported == true)) // 2020-12-10 - add for L8U SSD
                        {
                            pdmDisk.SetLEDEffect2(2, _LedColor, _iSpeed, _iBrightness, true, true);
                        }
                        if (pcie_md2_card_ldev_obj != null) // 2023-01-29 - add for Seltevia Gen4 MD2 PCIe Card
                        {
                            if (pcie_md2_card_ldev_obj.bCanControl == true)
                            {
                                u32Ret = pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.Pulse, led_clr.R, led_clr.G, led_clr.B,
                                    _iBrightness, _iSpeed, true);
                            }
                        }
                        break;
                    case LedMode.AutoMode:
                        if ((bSyncRAM == true) && (ram_led_obj != null)) // 2020-03-15
                        {
                            u32Ret = ram_led_obj.SetLEDEffect2(5, _LedColor, _iSpeed, _iBrightness, false, true);
                        }
                        if (aor_md2_obj.DevicesCount > 0) // 2020-05-14
                        {
                            aor_md2_obj.SetLedEffect(IT8232_LedMode.ColorCycle,  // 2021-12-03 - 顏色匹配
                                (int)_LedColor, _iSpeed, _iBrightness, -1, true);
                        }
                        if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true)) // 2022-10-20
                        {
                            Write_NCT5945(0x02, bI2cReady);
                                aor_pcie_ssd.SetLedEffect(IT8232_LedMode.ColorCycle,
                                (int)_LedColor, _iSpeed, _iBrightness, true);
                            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                        }
                        if ((pdmDisk != null) && (pdmDisk.IsSupported == true)) // 2020-12-10 - add for L8U SSD
                        {
                            // Auto sends code 4 to pdmDisk, the same code the DFlash case sends
                            // it.
                            pdmDisk.SetLEDEffect2(4, _LedColor, _iSpeed, _iBrightness, true, true);
                        }
                        if (pcie_md2_card_ldev_obj != null) // 2023-01-29 - add for Seltevia Gen4 MD2 PCIe Card
                        {
                            if (pcie_md2_card_ldev_obj.bCanControl == true)
                            {
                                u32Ret = pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.ColorCycle, led_clr.R, led_clr.G, led_clr.B, _iBrightness,
                                    _iSpeed, true);
                            }
                        }
                        break;
                    case LedMode.FlashMode:
                        if ((bSyncRAM == true) && (ram_led_obj != null)) // 2020-03-15
                        {
                            u32Ret = ram_led_obj.SetLEDEffect2(3, _LedColor, _iSpeed, _iBrightness, false, true);
                        }
                        if (aor_md2_obj.DevicesCount > 0) // 2020-05-14
                        {
                            aor_md2_obj.SetLedEffect(IT8232_LedMode.Flash, (int)_LedColor, 
                                _iSpeed, _iBrightness, -1, true);
                        }
                        if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true)) // 2022-10-20
                        {
                            Write_NCT5945(0x02, bI2cReady);
                            aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Flash,
                                (int)_LedColor, _iSpeed, _iBrightness, true);
                            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                        }
                        if ((pdmDisk != null) && (pdmDisk.IsSupported == true)) // 2020-12-10 - add for L8U SSD
                        {
                            pdmDisk.SetLEDEffect2(3, _LedColor, _iSpeed, _iBrightness, true, true);
                        }
                        if (pcie_md2_card_ldev_obj != null) // 2023-01-29 - add for Seltevia Gen4 MD2 PCIe Card
                        {
                            if (pcie_md2_card_ldev_obj.bCanControl == true)
                            {
                                u32Ret = pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.Flash, led_clr.R, led_clr.G, led_clr.B,
                                    _iBrightness, _iSpeed, true);
                            }
                        }
                        break;
                    case LedMode.DFlashMode:
                        if ((bSyncRAM == true) && (ram_led_obj != null)) // 2020-03-15
                        {
                            u32Ret = ram_led_obj.SetLEDEffect2(4, _LedColor, _iSpeed, _iBrightness, false, true);
                        }
                        if (aor_md2_obj.DevicesCount > 0) // 2020-05-14
                        {
                            aor_md2_obj.SetLedEffect(IT8232_LedMode.DFlash, (int)_LedColor, 
                                _iSpeed, _iBrightness, -1, true);
                        }
                        if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true)) // 2022-10-20
                        {
                            Write_NCT5945(0x02, bI2cReady);
                            aor_pcie_ssd.SetLedEffect(IT8232_LedMode.DFlash,
                                (int)_LedColor, _iSpeed, _iBrightness, true);
                            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                        }
                        if ((pdmDisk != null) && (pdmDisk.IsSupported == true)) // 2020-12-10 - add for L8U SSD
                        {
                            pdmDisk.SetLEDEffect2(4, _LedColor, _iSpeed, _iBrightness, true, true);
                        }
                        if (pcie_md2_card_ldev_obj != null) // 2023-01-29 - add for Seltevia Gen4 MD2 PCIe Card
                        {
                            if (pcie_md2_card_ldev_obj.bCanControl == true)
                            {
                                // For DFlash the PCIe card is given Peripheral_LedMode.Static with
                                // the caller's colour.
                                u32Ret = pcie_md2_card_ldev_obj.SetLedEffect(Peripheral_LedMode.Static, led_clr.R, led_clr.G, led_clr.B,
                                    _iBrightness, _iSpeed, true);
                            }
                        }
                        break;
                    case LedMode.RandomMode:
                        // Random turns supported RAM LEDs off rather than giving them an effect.
                        if ((ram_led_obj != null) && (ram_led_obj.IsSupported == true))
                        {
                            ram_led_obj.TurnOffRamLed();
                        }
                        break;
                    case LedMode.WaveMode:
                        if ((ram_led_obj != null) && (ram_led_obj.IsSupported == true))
                        {
                            // Wave sends colour 0 to RAM and pdmDisk, so the colour argument is
                            // ignored for those devices.
                            ram_led_obj.SetLEDEffect2(6, 0, _iSpeed, _iBrightness, true, true);
                        }
                        if (aor_md2_obj.DevicesCount > 0) // 2020-05-14
                        {
                            aor_md2_obj.SetLedEffect(IT8232_LedMode.Wave, (int)_LedColor, 
                                _iSpeed, _iBrightness, -1, true);
                        }
                        if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true)) // 2022-10-20
                        {
                            Write_NCT5945(0x02, bI2cReady);
                            aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Wave,
                                0, _iSpeed, _iBrightness, true);
                            Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                        }
                        if ((pdmDisk != null) && (pdmDisk.IsSupported == true)) // 2020-12-10 - add for L8U SSD
                        {
                            pdmDisk.SetLEDEffect2(6, 0, 0, 0, true, true);
                        }
                        break;
                }
                // Peripheral updates run on background tasks and are not awaited, so the method
                // can return before they finish.
                switch (_LMode)
                {
                    case LedMode.Off:
                    case LedMode.WaveMode:
                        // Off and Wave both turn the external peripherals off. In Wave mode only
                        // the board and the devices handled above show the wave.
                        Task.Factory.StartNew(() =>
                        {
                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.DarkOff(GB_LED_PERIPHERALS.DEVICE_ALL); // 2020-05-14
                            }
                            // The fanbox is driven only while uConnected is 0. This same check
                            // appears in every mode below.
                            if ((fanboxObj != null) && (fanboxObj.uConnected == 0))
                            {
                                fanboxObj.TurnOffLed(-1, bApplyNow: true); // 2023-05-06
                            }
                            if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0)) // 2021-09-13
                            {
                                monitor_led_obj.SetLedEffect(IT8297.LMode_8297.Static, 0, 0, 0, -1, true);
                            }
                            if ((gsk_ldev_obj != null) && (bSyncGskLedDevs == true)) // 2020-05-20
                            {
                                gsk_ldev_obj.TurnOff();
                            }
                            if ((cm_ldev_obj != null) && (bSyncCMLedDevs == true)) // 2020-09-09
                            {
                                cm_ldev_obj.TurnOff();
                            }
                            if ((cr_ldev_obj != null) && bSyncCRLedDevs) // 2021-03-31
                            {
                                cr_ldev_obj.TurnOffAll();
                            }
                        });
                        break;
                    case LedMode.StillMode:
                    case LedMode.BeatMode:
                        Task.Factory.StartNew(() =>
                        {
                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.STATIC, (uint)_LedColor, _iSpeed, _iBrightness, true, 0); // 2020-08-26 - fix img freeze
                            }
                            if ((fanboxObj != null) && (fanboxObj.uConnected == 0))
                            {
                                fanboxObj.SetLedEffect(LMode_8297.Static,
                                    (int)_LedColor, _iSpeed, _iBrightness, true);
                            }
                            if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0)) // 2021-09-13
                            {
                                monitor_led_obj.SetLedEffect(IT8297.LMode_8297.Static,
                                    (int)_LedColor, _iSpeed, _iBrightness, -1, true);
                            }
                            // These Sync helpers get the mode and colour, and decide per device
                            // family whether to act. The bool passed to two of them is true here
                            // and false in the Auto case.
                            SyncGskLDev(_LMode, (uint)_LedColor, true); // 2020-05-20
                            SyncCoolerMasterLDev(_LMode, (uint)_LedColor); // 2020-09-09
                            SyncCreativeLDev(_LMode, (uint)_LedColor, true); // 2021-03-31
                        });
                        break;

                    case LedMode.BreathMode:
                        Task.Factory.StartNew(() =>
                        {
                            if ((fanboxObj != null) && (fanboxObj.uConnected == 0))
                            {
                                fanboxObj.SetLedEffect(LMode_8297.Pulse,
                                    (int)_LedColor, _iSpeed, _iBrightness, true);
                            }
                            if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0)) // 2021-09-13
                            {
                                monitor_led_obj.SetLedEffect(IT8297.LMode_8297.Pulse,
                                    (int)_LedColor, _iSpeed, _iBrightness, -1, true);
                            }
                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                                    PERIPHERAL_LED_MODE.PULSING, (uint)_LedColor, _iSpeed, _iBrightness, true, 0);
                            }
                            SyncGskLDev(_LMode, (uint)_LedColor, true); // 2020-05-20
                            SyncCreativeLDev(_LMode, (uint)_LedColor, true); // 2021-03-31
                        });
                        break;
                    case LedMode.FlashMode: // 通用部分 Still 不用開 timer
                        Task.Factory.StartNew(() =>
                        {
                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.FLASH, (uint)_LedColor, _iSpeed, _iBrightness, true, 0);
                            }
                            if ((fanboxObj != null) && (fanboxObj.uConnected == 0))
                            {
                                fanboxObj.SetLedEffect(LMode_8297.Flash,
                                    (int)_LedColor, _iSpeed, _iBrightness, true);
                            }
                            if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0)) // 2021-09-13
                            {
                                monitor_led_obj.SetLedEffect(IT8297.LMode_8297.Flash,
                                  (int)_LedColor, _iSpeed, _iBrightness, -1, true);
                            }
                            SyncGskLDev(_LMode, (uint)_LedColor, true); // 2020-05-20
                            SyncCreativeLDev(_LMode, (uint)_LedColor, true); // 2021-03-31
                        });
                        break;

                    case LedMode.DFlashMode: // 通用部分
                        Task.Factory.StartNew(() =>
                        {
                            // 2020-11-25
                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.DFLASH, (uint)_LedColor, _iSpeed, _iBrightness, true, 0);
                            }
                            if ((fanboxObj != null) && (fanboxObj.uConnected == 0))
                            {
                                fanboxObj.SetLedEffect(LMode_8297.DFlash,
                                    (int)_LedColor, _iSpeed, _iBrightness, true);
                            }
                            if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0)) // 2021-09-13
                            {
                                monitor_led_obj.SetLedEffect(IT8297.LMode_8297.DFlash,
                                    (int)_LedColor, _iSpeed, _iBrightness, -1, true);
                            }
                            SyncGskLDev(_LMode, (uint)_LedColor, true); // 2020-05-20
                            SyncCreativeLDev(_LMode, (uint)_LedColor, true); // 2021-03-31
                        });
                        break;

                    case LedMode.AutoMode: // 通用部分
                        Task.Factory.StartNew(() =>
                        {
                            // Only the Auto task catches exceptions around its device calls, and
                            // it just logs the message. The Sync calls after the catch run even if
                            // one of the devices threw.
                            try
                            {
                                if (gb_led_periphs != null)
                                {
                                    gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.COLOR_CYCLE, (uint)_LedColor, _iSpeed, _iBrightness, true, 0);
                                }
                                if ((fanboxObj != null) && (fanboxObj.uConnected == 0))
                                {
                                    fanboxObj.SetLedEffect(LMode_8297.ColorCycle, 
                                        (int)_LedColor, _iSpeed, _iBrightness, true);
                                }
                                if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0)) // 2021-09-13
                                {
                                    monitor_led_obj.SetLedEffect(IT8297.LMode_8297.ColorCycle,
                                        (int)_LedColor, _iSpeed, _iBrightness, -1, true);
                                }
                            }
                            catch (Exception e)
                            {
                                LogFile.wrLog(e.Message, false);
                            }
                            // Auto passes colour 0 to the Sync helpers rather than _LedColor.
                            SyncGskLDev(_LMode, 0, false); // 2020-05-20
                            SyncCoolerMasterLDev(_LMode, 0); // 2020-09-09
                        });
                        break;
                    case LedMode.RandomMode:
                        break;
                    default:
                        u32Ret = LedLib2.LedObject.ERROR_INVALID_OPERATION;
                        break;
                }
                // In random mode the random task timer is started if it is idle, and the method
                // ends without applying or saving state.
                if (bRandom == true)
                {
                    if (StartRandomTaskTimer.Enabled == false)
                    {
                        StartRandomTaskTimer.Start();
                    }
                }
                else
                {
                    // Parsed as peripherals-present OR (RAM present AND vendor not None). A sync
                    // interval is only computed when one of these devices needs to follow the
                    // board's timing.
                    if (((gb_led_periphs != null) && (gb_led_periphs.LDevsCount > 0)) // 2020-05-14
                    || ((ram_led_obj != null)) && (ram_led_obj.Manufacturer != UleMemDeviceVendor.None))
                    {
                        switch (_LMode)
                        {
                            case LedMode.BeatMode:
                                break;
                            case LedMode.BreathMode: // 2020-12-10 - only for peripherals, memory no needs to wait timing
                                // Uses column 0 of the pulse table for the chosen speed. For
                                // example, if PluseTiming[_iSpeed, 0] were 100, then 100*2*10 +
                                // 100/2 = 2050 ms.
                                iSyncTime = (LEDTiming.PluseTiming[_iSpeed, 0] * 2 * 10) + (LEDTiming.PluseTiming[_iSpeed, 0] / 2);
                                // The timer is only started when idle, so the generic start
                                // further down, which also checks Enabled, does not restart it.
                                if (SyncTimer2.Enabled == false)
                                {
                                    SyncTimer2.Interval = iSyncTime;
                                    SyncTimer2.Start();
                                }
                                break;
                            case LedMode.FlashMode:
                                // For example, if FlashTiming[_iSpeed, 2] were 500 and
                                // FlashTiming[_iSpeed, 0] were 80, the interval would be 3000 -
                                // 400 = 2600 ms. A negative result is never used, because the
                                // later starts need iSyncTime > 0.
                                iSyncTime = LEDTiming.FlashTiming[_iSpeed, 2] * 6 - LEDTiming.FlashTiming[_iSpeed, 0] * 5;
                                if (SyncTimer2.Enabled == false)
                                {
                                    SyncTimer2.Interval = iSyncTime;
                                    SyncTimer2.Start();
                                }
                                break;
                            case LedMode.DFlashMode:
                                iSyncTime = LEDTiming.DFlashTiming[_iSpeed, 2] * 6 - LEDTiming.DFlashTiming[_iSpeed, 0] * 5;
                                if (SyncTimer2.Enabled == false)
                                {
                                    SyncTimer2.Interval = iSyncTime;
                                    SyncTimer2.Start();
                                }
                                break;
                            case LedMode.AutoMode:
                                // This firmware value gets its own per-speed offset. For a speed
                                // outside 0 to 4 the offset is 512, though CycleTiming is still
                                // indexed by _iSpeed.
                                if (uIT8295_FwVer == 0x20007) // 2021-03-03 - new Electra fw for solve rainbow issue
                                {
                                    int siStep = 0;
                                    switch (_iSpeed)
                                    {
                                        case 0:
                                            siStep = 980 + 145; // {or 4 baseing on dSYNC_VAL from CES 2022}
                                            break;
                                        case 1:
                                            siStep = 900 + 124; // {or 4 baseing on dSYNC_VAL from CES 2022}
                                            break;
                                        case 2:
                                            siStep = 1800 + 100; // {or 4 baseing on dSYNC_VAL from CES 2022}
                                            break;
                                        case 3:
                                            siStep = 1400 + 100; // {or 4 baseing on dSYNC_VAL from CES 2022}
                                            break;
                                        case 4:
                                            siStep = 900 + 100; // {or 4 baseing on dSYNC_VAL from CES 2022}
                                            break;
                                        default:
                                            siStep = 512;
                                            break;
                                    }
                                    // For speed 0, siStep is 1125. If CycleTiming[0] were 400, the
                                    // interval would be 3200 - 1125 = 2075 ms.
                                    iSyncTime = LEDTiming.CycleTiming[_iSpeed] * 8 - siStep;
                                }
                                else
                                {
                                    // Other firmware uses seven cycle periods with no offset; for
                                    // example, 400 * 7 = 2800 ms.
                                    iSyncTime = LEDTiming.CycleTiming[_iSpeed] * 7;
                                }
                                break;
                        }
                    }
                    // After the peripherals are committed, software-timed Flash blocks the calling
                    // thread (while holding lockObj1) for one flash on-time before Apply runs.
                    if (_LMode == LedMode.FlashMode)
                    {
                        if (MCU_8295.bNeedPatchFlash == true) // 2022-08-30 - w/o FW supported
                        {
                            if (gb_led_periphs != null)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    gb_led_periphs.PphsApply();
                                });
                            }
                            // curSpeed is still the speed from the previous completed call at this
                            // point, because it is only updated at the end of this method.
                            Thread.Sleep(LEDTiming.FlashTiming[this.curSpeed, 0]); // 2023-05-17 - 修亮燈時間不足問題 // 2023-07-26 - 修 Still 轉 Flash 瞬間暗的問題
                        }
                        else
                        {
                            Task.Factory.StartNew(() =>
                            {
                                if (gb_led_periphs != null)
                                {
                                    gb_led_periphs.PphsApply();
                                }
                            });
                        }
                    }
                    else if (_LMode == LedMode.DFlashMode)
                    {
                        if (MCU_8295.bNeedPatchFlash == true)  // 2022-08-30 - w/o FW supported
                        {
                            if (gb_led_periphs != null)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    gb_led_periphs.PphsApply();
                                });
                            }
                            // DFlash waits half of the FlashTiming on-time for that speed, not a
                            // DFlashTiming value.
                            Thread.Sleep(LEDTiming.FlashTiming[this.curSpeed, 0] / 2); // 2023-05-17 - 修亮燈時間不足問題 // 2023-07-26 - 修 Still 轉 Flash 瞬間暗的問題
                        }
                        else
                        {
                            Task.Factory.StartNew(() =>
                            {
                                if (gb_led_periphs != null)
                                {
                                    gb_led_periphs.PphsApply();
                                }
                            });
                        }
                    }
                    else
                    {
                        // Every other mode, including Off, commits the queued peripheral settings
                        // in the background without waiting.
                        Task.Factory.StartNew(() =>
                        {
                            if (gb_led_periphs != null)
                            {
                                gb_led_periphs.PphsApply();
                            }
                        });
                    }

                    // The order of the timer start, the controller Apply and the RAM Apply depends
                    // on the memory vendor. If there is no RAM object, only the timer and the
                    // controller are handled.
                    if (ram_led_obj != null)
                    {
                        // For this vendor value the controller is applied before RAM, as the
                        // existing comment on the Apply call describes.
                        if (ram_led_obj.Manufacturer == UleMemDeviceVendor.Teamgroup)
                        {
                            if ((SyncTimer2.Enabled == false) && (iSyncTime > 0))
                            {
                                SyncTimer2.Interval = iSyncTime;
                                SyncTimer2.Start();
                            }
                            // mcu8295 is null-checked before Apply, like the effect calls
                            // above.
                            if (mcu8295 != null)
                            {
                                u32Ret = mcu8295.Apply(-1);
                            }
                            ram_led_obj.Apply(); // 2021-11-19 - move T-force apply after 8295 apply avoid output twice
                        }
                        else
                        {
                            // Other vendors apply RAM first, then start the timer, then apply the
                            // controller.
                            ram_led_obj.Apply();
                            if ((SyncTimer2.Enabled == false) && (iSyncTime > 0))
                            {
                                SyncTimer2.Interval = iSyncTime;
                                SyncTimer2.Start();
                            }
                            if (mcu8295 != null)
                            {
                                u32Ret = mcu8295.Apply(-1);
                            }
                        }
                    }
                    else
                    {
                        // Without a RAM object the timer still starts when iSyncTime > 0, which
                        // can only happen if peripherals were present in the check above.
                        if ((SyncTimer2.Enabled == false) && (iSyncTime > 0))
                        {
                            SyncTimer2.Interval = iSyncTime;
                            SyncTimer2.Start();
                        }
                        if (mcu8295 != null)
                        {
                            u32Ret = mcu8295.Apply(-1);
                        }
                    }

                    // The state is saved only after the whole sequence has run, so the flash sleep
                    // above still reads the earlier speed.
                    curLMode = (int)_LMode;
                    curColor = _LedColor;
                    curSpeed = _iSpeed;
                    curBright = _iBrightness;
                }

            }
            return u32Ret;
        }

        /// <summary>
        /// Sets a static colour at speed level 0 on the peripherals, RAM and storage devices
        /// without changing the board controller, SyncTimer2 or the saved cur* state.
        /// </summary>
        public void SetPeripheralsColor(int _LedColor, int _iBrightness)
        {
            int _iSpeed_Lv = 0;
            lock(lockObj1)
            {
                // The peripheral, fanbox, monitor and USB dongle calls are queued on a background
                // task. RAM, the storage devices and the PCIe SSD are set on the calling thread
                // while the lock is held.
                Task.Factory.StartNew(() =>
                {
                    if (gb_led_periphs != null)
                    {
                        gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL,
                            PERIPHERAL_LED_MODE.STATIC,
                            (uint)_LedColor, _iSpeed_Lv, _iBrightness, false, 1);
                    }
                    // Unlike SetLedEffect_IT8295, this method drives the fanbox without checking
                    // uConnected.
                    if (fanboxObj != null)
                    {
                        fanboxObj.SetLedEffect(LMode_8297.Static, (int)_LedColor, -1, _iBrightness, true); // 2023-01-26 - bSendAp = true
                    }
                    if ((monitor_led_obj != null) && (monitor_led_obj.DevicesCount > 0)) // 2021-09-13
                    {
                        monitor_led_obj.SetLedEffect(IT8297.LMode_8297.Static,
                            (int)_LedColor, -1, _iBrightness, -1, true);
                    }
                    if (gb_usb_dongle != null) // 2022-10-05
                    {
                        gb_usb_dongle.SetLedEffect(LedUsbDongleMode_8297.Static,
                            (int)_LedColor, -1, _iBrightness, -1, true);
                    }
                    SyncGskLDev(LedMode.StillMode, 0, false); // 2020-05-20
                    // The Cooler Master sync is given EasyState.DivColor rather than _LedColor.
                    // The other two Sync helpers get colour 0 with false.
                    SyncCoolerMasterLDev(LedMode.StillMode, (uint)EasyState.DivColor.ToArgb()); // 2020-09-09
                    SyncCreativeLDev(LedMode.StillMode, 0, false); // 2021-03-31
                });
                // RAM is written here whether or not bSyncRAM is set, using static effect code 1.
                if (ram_led_obj != null) // 2020-03-15
                {
                    ram_led_obj.SetLEDEffect2(1, _LedColor, _iSpeed_Lv, _iBrightness, true, true);
                }
                if (aor_md2_obj.DevicesCount > 0) // 2020-05-14
                {
                    aor_md2_obj.SetLedEffect(IT8232_LedMode.Static, (int)_LedColor, 
                        _iSpeed_Lv, _iBrightness, -1, true);
                }
                // The PCIe SSD write is wrapped in the same Write_NCT5945 calls as in
                // SetLedEffect_IT8295, leaving the register at NCT5945_DEFAULT_VAL afterwards.
                if ((aor_pcie_ssd != null) && (aor_pcie_ssd.bDevExist == true)) // 2022-10-20
                {
                    Write_NCT5945(0x02, bI2cReady);
                    aor_pcie_ssd.SetLedEffect(IT8232_LedMode.Static,
                        (int)_LedColor, _iSpeed_Lv, _iBrightness, true);
                    Write_NCT5945(NCT5945_DEFAULT_VAL, bI2cReady);
                }
            }
        }
    }
}
