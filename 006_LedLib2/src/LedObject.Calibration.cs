/*
 * Drives LED calibration and a set of runtime LED controls, handing most requests to whichever
 * controller family the flags select (bUseIT7236, bUseIT8295, or bUseIT8297/bUseIT5702), or to a
 * GPIO-driven strip when none is set. Calibration keeps state between calls.
 * RGB_Calibration_Step_1 records the target in cal_Mcu, cal_Divs and bCalFanBoxNow and lights it
 * red, Steps 2 and 3 show green and blue on the same target, GetStep1Value to GetStep3Value record
 * which channel the user saw, and Calibration_Finish applies or saves the mapping. The dongle
 * methods follow the same order, keyed by led_dongle_idx. SetConditionMode stops running timers
 * and effects before starting one sensor-driven mode, and the brightness setters pass one level to
 * peripherals, RAM LEDs and the active controller. SetColorToBios writes a colour through
 * InvkSMBCtrl while holding a named mutex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norrano.ULightingEffects.Devices;
using LedLib2.IT8295;
using LedLib2.LED_V4;
using LedUsbDongle;
using LedLib2.JalmeVik;
using Norrano.EnvironmentControl.LowPinCount;
using LedLib2.GSKillLedDevice;
using LedLib2.IT8297;
using LedLib2.condition;

namespace LedLib2
{
    public partial class LedObject
    {
        /// <summary>
        /// Asks InvkSMBCtrl to re-read its SMBus information; the BIOS getters and SetColorToBios
        /// in this class go through the same wrapper.
        /// </summary>
        public void RefreshSMBInfo()
        {
            InvkSMBCtrl.ReGetSMBusInfo();
        }

        #region NCT5945 Control

        /// <summary>
        /// Makes sure the NCT5945 value reads 0x01. Returns 0 at once if the chip is absent or
        /// already reads 1. Otherwise it writes 1, reads back, and returns the write's own error
        /// code if the write failed, or ERROR_INVALID_OPERATION if the read-back still differs from
        /// 1.
        /// </summary>
        public uint RestoreNCT5945()
        {
            uint uReturnCode = 0;
            byte uValue = 0;
            if (!bNCT5945_Exist)
            {
                return uReturnCode;
            }

            Read_NCT5945(ref uValue);

            // The predicate never becomes true, so SpinUntil simply spins for its full 20 ms
            // timeout, giving a fixed pause between chip accesses.
            SpinWait.SpinUntil(() =>
            {
                return false;
            }, 20);

            // Example: a first read of 0x00 leads to Write_NCT5945(1, false) and a verifying read,
            // while a first read of 0x01 skips straight to returning 0.
            if (uValue != 0x01)
            {
                uReturnCode = Write_NCT5945(1, false);

                SpinWait.SpinUntil(() =>
                {
                    return false;
                }, 20);
                if (uReturnCode == 0)
                {
                    Read_NCT5945(ref uValue);

                    SpinWait.SpinUntil(() =>
                    {
                        return false;
                    }, 20);
                    // Only a successful write reaches this verification; a read-back other than
                    // 0x01 turns the result into ERROR_INVALID_OPERATION.
                    if (uValue != 0x01)
                    {
                        uReturnCode = ERROR_INVALID_OPERATION;
                    }
                }
            }

            return uReturnCode;
        }
        #endregion

        /// <summary>
        /// Starts from ERROR_INVALID_OPERATION, so with no matching controller the caller gets an
        /// error. If both the IT8295 branch and the IT8297/IT5702 branch apply, the later branch's
        /// code is returned. _bDisable is passed only on the IT8295 path; the IT8297/IT5702 path
        /// calls TurnOff_DStrip with no argument.
        /// </summary>
        public uint Disable_DLED_Strip(bool _bDisable)
        {
            uint uReturnCode = ERROR_INVALID_OPERATION;
            
            if (this.bUseIT8295 && mcu8295 != null)
            {
                uReturnCode = mcu8295.disable_digital_strip(_bDisable);
            }
            
            if (this.bUseIT8297 || this.bUseIT5702)
            {
                if(mcu8297 != null)
                {
                    uReturnCode = mcu8297.TurnOff_DStrip();
                }
            }

            return uReturnCode;
        }
        

        /// <summary>
        /// Acts only on the first MCU in coll97 (lstM97[0]). Returns false when the collection
        /// holds no MCU and true after the call otherwise.
        /// </summary>
        public bool DStripDirectControlStart(int selStrip)
        {
            if (coll97.McuCount < 1)
            {
                return false;
            }
            
            coll97.lstM97[0].dstrip_direct_control_start(selStrip);
            return true;
        }
        /// <summary>
        /// Same first-MCU rule as DStripDirectControlStart, but an empty collection is a silent
        /// no-op.
        /// </summary>
        public void UpdateDDCBuffer(int selStrip, byte[] dataAry)
        {
            if (coll97.McuCount < 1)
            {
                return;
            }
            coll97.lstM97[0].update_ddc_buffer(selStrip, dataAry);
        }


        /// <summary>
        /// Configures a half auto-mix between cStart and cEnd on one division, then reloads and
        /// starts that MCU so the new setting is used.
        /// </summary>
        public void Test_HalfMixColor(int iMcu, int iDivis, Color cStart, Color cEnd)
        {
            MCU mcu = lstMcu[iMcu];
            mcu.Set_Div_HalfAutoMix(iDivis, cStart, cEnd, 1);
            mcu.ReloadSetting();
            mcu.Start(true);
        }

        public void Test_WhiteLight(int iMcu, int iDivi, bool bTurnOn)
        {
            lstMcu[iMcu].TurnOnWhiteLight(iDivi, bTurnOn);
        }

        /// <summary>
        /// Builds per-channel colour steps between consecutive scenes; an empty list returns at
        /// once.
        /// </summary>
        public void SetLedCustomMix(int iMcu, int iDivis, List<Color_Sceenes_class> lstColorScene, uint uTime)
        {
            MCU mcu = lstMcu[iMcu];
            int r;
            int g;
            int b;
            if (lstColorScene.Count < 1)
            {
                return;
            }

            // Runs Count-1 times, so n scenes give n-1 transitions and a single scene gives none.
            for (int i = 0; i < lstColorScene.Count - 1; i++)
            {
                Color curColor = Color.FromArgb((int)lstColorScene[i].Color);
                Color nexColor = Color.FromArgb((int)lstColorScene[i + 1].Color);

                // Each delta is next minus current and can be negative. Example: going from
                // 0xFF0000 to 0x00FF00 gives r = -255, g = 255, b = 0, and each delta is converted
                // separately by GetColorData.
                r = nexColor.R - curColor.R;
                g = nexColor.G - curColor.G;
                b = nexColor.B - curColor.B;

                ColorData cR = GetColorData(r);

                ColorData cG = GetColorData(g);

                ColorData cB = GetColorData(b);

                // Pairs the three channel deltas with the next scene's Showtime narrowed to
                // ushort, so the duration belongs to the scene being moved to.
                DiffColor df = new DiffColor(cR, cG, cB, (ushort)lstColorScene[i + 1].Showtime);

            }
        }

        /// <summary>
        /// First calibration step: selects the target and lights it red so the user can report
        /// which channel glows. bCalFanBoxNow is reset on every call, and it decides whether Steps
        /// 2 and 3, the value getters and Calibration_Finish route to fanboxObj.
        /// </summary>
        public void RGB_Calibration_Step_1(int Division)
        {
            bCalFanBoxNow = false;
            if (IsFanBoxDivs(Division))
            {
                bCalFanBoxNow = true;
                // The fan box is addressed by the offset from FanBox_StartIdx. For example, if
                // FanBox_StartIdx were 4, Division 5 would give cal_Divs 1.
                cal_Divs = Division - FanBox_StartIdx;
                
                // The fan box is set to Static first, then every coll97 device is cleared and
                // turned off, so only the calibration colour is lit.
                fanboxObj.SetLedEffect(LMode_8297.Static, 0, -1, -1, true);
                if(coll97.McuCount > 0)
                {
                    coll97.ClearParameter(0, -1);//TurnOff All devices
                    coll97.TurnOffLed(-1);
                }
                fanboxObj.SetCalibrationDivis(cal_Divs);
                // Pin define 0 is set before the raw colours are shown; Calibration_Finish sets it
                // back to 1 once the user has answered.
                fanboxObj.SetStripPinDefine(0);
                fanboxObj.CalibrateShowColor(0xFF0000); 
                
                return;
            }

            if (bUseIT7236)
            {
                // Each IT7236 MCU holds two divisions. Example: Division 3 gives cal_Mcu 1 and
                // cal_Divs 1.
                cal_Mcu = Division / 2;
                cal_Divs = Division % 2;

                MCU mcu = lstMcu[cal_Mcu];
                // PHCal collects the answers for this MCU address and division; GetStep1Value to
                // GetStep3Value fill its ph_R, ph_G and ph_B fields.
                PHCal = new PinHeader();
                PHCal.phMcuAddr = mcu.m_MCUAddr;
                PHCal.phDivision = cal_Divs;

                // The default pin header is restored and reloaded before the red fill and still
                // mode are applied. A second reload follows so the new mode is in place before
                // Start.
                RestorePinHeaderDefault(cal_Divs);
                mcu.ReloadSetting();
                mcu.FillDivsColorTable(cal_Divs, Color.Red, 0, false);
                mcu.Set_Div_StillMode(cal_Divs);
                mcu.ReloadSetting();
                mcu.Start(true);
                return;
            }
            else if (bUseIT8295)
            {
                if (mcu8295 != null)
                {
                    // Any running scene task is stopped before the division is switched to static
                    // red.
                    mcu8295.StopSceneTask();
                    cal_Divs = Division;
                    mcu8295.SetCalibrationDivis(Division);
                    mcu8295.Set_RGBStripLight_PinDefine(0);
                    // 0xFF0000u is red in 0xRRGGBB form, matching the 0x00FF00u and 0x0000FFu used
                    // in Steps 2 and 3.
                    mcu8295.SetDivLedMode(Division, LMode_8295.Static, 0xFF0000u, 0, -1, true);
                }
                return;
            }
            else if (bUseIT8297 || bUseIT5702)
            {
                // The fan box is set to Static here even when it is not the calibration target.
                if(fanboxObj != null)
                {
                    fanboxObj.SetLedEffect(LMode_8297.Static, 0, -1, -1, true);
                }
                // Clear all devices and turn them off before calibrating
                coll97.ClearParameter(0, -1);
                coll97.TurnOffLed(-1);

                cal_Divs = Division;
                // Only cal_Divs is recorded; coll97 itself keeps the selected division for the
                // later CalibrateShowColor calls.
                coll97.SetCalibrationDivis(Division);
                coll97.SetStripPinDefine(0);
                coll97.CalibrateShowColor(Color.Red);
            }
            else
            {
                // DLED Strip only
                if (RgbStripColorCycleTimer.Enabled)
                {
                    // Stops RgbStripColorCycleTimer before the test colours are driven on the GPIO
                    // strip.
                    RgbStripColorCycleTimer.Enabled = false;
                }

                // Resets rgbStripPinDefine to the default mapping. SetRGBStrip routes each colour
                // through this table, so SetRGBStrip(1, 0, 0) then drives the pin the default
                // assigns to red rather than one from an earlier calibration.
                Array.Copy(rgbStripPinDefineDefault, rgbStripPinDefine, 3);

                // Only the listed platform values drive the GPIO strip; any other value leaves the
                // strip unchanged.
                switch (monoPaltform)
                {
                    case MonocPlatform.I_X470_1ST_THTest:
                    case MonocPlatform.I_X470_2ND_FTest:
                    case MonocPlatform.I_X470_2ND_ETest:
                    case MonocPlatform.I_B450_2ND_STest :
                    case MonocPlatform.I_B450_2ND_TTest:
                    case MonocPlatform.I_X470:
                    case MonocPlatform.I_B365_Mono:
                        SetRGBStrip(1, 0, 0);
                        break;
                }
            }
        }
        /// <summary>
        /// Second step: shows green on the target chosen in Step 1 and reuses cal_Mcu, cal_Divs and
        /// bCalFanBoxNow from that call, so Step 1 must run first.
        /// </summary>
        public void RGB_Calibration_Step_2()
        {
            if (bCalFanBoxNow)
            {
                fanboxObj.CalibrateShowColor(0x00FF00);
                return;
            }

            if (bUseIT7236)
            {
                lstMcu[cal_Mcu].FillDivsColorTable(cal_Divs, Color.Green, 0, false);
            }
            else if (bUseIT8295)
            {
                mcu8295.SetDivLedMode(cal_Divs, LMode_8295.Static, 0x00FF00u, 0, -1, true);
            }
            else if (bUseIT8297 || bUseIT5702)
            {
                coll97.CalibrateShowColor(Color.Green);
            }
            else
            {
                switch (monoPaltform)
                {
                    case MonocPlatform.I_X470_1ST_THTest:
                    case MonocPlatform.I_X470_2ND_FTest:
                    case MonocPlatform.I_X470_2ND_ETest:
                    case MonocPlatform.I_B450_2ND_STest:
                    case MonocPlatform.I_B450_2ND_TTest:
                    case MonocPlatform.I_X470:
                    case MonocPlatform.I_B365_Mono:
                        SetRGBStrip(0, 1, 0);
                        break;
                }
            }
        }

        /// <summary>
        /// Third step: shows blue on the same target, with the same dependence on the state left by
        /// Step 1.
        /// </summary>
        public void RGB_Calibration_Step_3()
        {
            if (bCalFanBoxNow)
            {
                fanboxObj.CalibrateShowColor(0x0000FF);
                return;
            }

            if (bUseIT7236)
            {
                lstMcu[cal_Mcu].FillDivsColorTable(cal_Divs, Color.Blue, 0, false);
            }
            else if (bUseIT8295)
            {
                mcu8295.SetDivLedMode(cal_Divs, LMode_8295.Static, 0x0000FFu, 0, -1, true);
            }
            else if(bUseIT8297 || bUseIT5702)
            {
                coll97.CalibrateShowColor(Color.Blue);
            }
            else
            {
                switch (monoPaltform)
                {
                    case MonocPlatform.I_X470_1ST_THTest:
                    case MonocPlatform.I_X470_2ND_FTest:
                    case MonocPlatform.I_X470_2ND_ETest:
                    case MonocPlatform.I_B450_2ND_STest:
                    case MonocPlatform.I_B450_2ND_TTest:
                    case MonocPlatform.I_X470:
                    case MonocPlatform.I_B365_Mono:
                        SetRGBStrip(0, 0, 1);
                        break;
                }
            }
        }

        /// <summary>
        /// Only IT7236 and IT8295 have a white-light step. Other controllers, the fan box and the
        /// GPIO strip do nothing here.
        /// </summary>
        public void RGB_Calibration_Step_4()
        {
            if (bUseIT7236)
            {
                lstMcu[cal_Mcu].TurnOnWhiteLight(cal_Divs, true);
            }
            else if (bUseIT8295)
            {
                mcu8295.Show_WLight();
            }
            return;
        }

        /// <summary>
        /// Records the user's answer for the red step. iVal 1, 2 or 3 picks the default header's R,
        /// G or B entry, and that entry becomes PHCal.ph_R. Example: if red showed and the user
        /// answered 2, PHCal.ph_R takes defPH_50_D1.ph_G. Values outside 1 to 3 leave PHCal
        /// unchanged.
        /// </summary>
        public void GetStep1Value(int iVal)
        {
            if (bCalFanBoxNow)
            {
                fanboxObj.GetCalibrationValue(1, iVal);
                return;
            }

            if (bUseIT7236)
            {
                MCU mcu = lstMcu[cal_Mcu];
                // Address 0x50 uses one default header for division 1 only, while 0x58 has
                // separate defaults for divisions 0 and 1. Any other address records nothing.
                if (mcu.m_MCUAddr == 0x50)
                {
                    switch (iVal)
                    {
                        case 1:
                            this.PHCal.ph_R = this.defPH_50_D1.ph_R;
                            break;
                        case 2:
                            this.PHCal.ph_R = this.defPH_50_D1.ph_G;
                            break;
                        case 3:
                            this.PHCal.ph_R = this.defPH_50_D1.ph_B;
                            break;
                    }


                }
                else if (mcu.m_MCUAddr == 0x58)
                {
                    if (cal_Divs == 0)
                    {
                        switch (iVal)
                        {
                            case 1:
                                this.PHCal.ph_R = this.defPH_58_D0.ph_R;
                                break;
                            case 2:
                                this.PHCal.ph_R = this.defPH_58_D0.ph_G;
                                break;
                            case 3:
                                this.PHCal.ph_R = this.defPH_58_D0.ph_B;
                                break;
                        }
                    }
                    else
                    {
                        switch (iVal)
                        {
                            case 1:
                                this.PHCal.ph_R = this.defPH_58_D1.ph_R;
                                break;
                            case 2:
                                this.PHCal.ph_R = this.defPH_58_D1.ph_G;
                                break;
                            case 3:
                                this.PHCal.ph_R = this.defPH_58_D1.ph_B;
                                break;
                        }
                    }
                }
            }
            else if(bUseIT8295)
            {
                // The leading 1 tells the controller which colour step the answer belongs to;
                // Steps 2 and 3 pass 2 and 3.
                mcu8295.GetCalibrationValue(1, iVal);
            }
            else if(bUseIT8297 || bUseIT5702)
            {
                coll97.GetCalibrationValue(1, iVal);
            }
            else
            {
                switch (monoPaltform)
                {
                    case MonocPlatform.I_X470_1ST_THTest:
                    case MonocPlatform.I_X470_2ND_FTest:
                    case MonocPlatform.I_X470_2ND_ETest:
                    case MonocPlatform.I_B450_2ND_STest:
                    case MonocPlatform.I_B450_2ND_TTest:
                    case MonocPlatform.I_X470:
                    case MonocPlatform.I_B365_Mono:
                        // For the GPIO strip, the answer indexes rgbCalBuff and the stored value
                        // is the step's colour index (0 red, 1 green, 2 blue). Example: answering
                        // 3 in step 1 sets rgbCalBuff[2] = 0, and after Calibration_Finish copies
                        // the buffer, SetRGBStrip routes B to pin_0.
                        switch (iVal)
                        {
                            case 1:
                                this.rgbCalBuff[0] = 0;
                                break;
                            case 2:
                                this.rgbCalBuff[1] = 0;
                                break;
                            case 3:
                                this.rgbCalBuff[2] = 0;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Same scheme as GetStep1Value for the green step. The answer chooses which default entry
        /// is stored in PHCal.ph_G, or, on the GPIO strip, which rgbCalBuff slot receives 1.
        /// </summary>
        public void GetStep2Value(int iVal)
        {
            if (bCalFanBoxNow)
            {
                fanboxObj.GetCalibrationValue(2, iVal);
                return;
            }


            if (bUseIT7236)
            {
                MCU mcu = lstMcu[cal_Mcu];
                if (mcu.m_MCUAddr == 0x50)
                {
                    switch (iVal)
                    {
                        case 1:
                            this.PHCal.ph_G = this.defPH_50_D1.ph_R;
                            break;
                        case 2:
                            this.PHCal.ph_G = this.defPH_50_D1.ph_G;
                            break;
                        case 3:
                            this.PHCal.ph_G = this.defPH_50_D1.ph_B;
                            break;
                    }
                }
                else if (mcu.m_MCUAddr == 0x58)
                {
                    if (cal_Divs == 0)
                    {
                        switch (iVal)
                        {
                            case 1:
                                this.PHCal.ph_G = this.defPH_58_D0.ph_R;
                                break;
                            case 2:
                                this.PHCal.ph_G = this.defPH_58_D0.ph_G;
                                break;
                            case 3:
                                this.PHCal.ph_G = this.defPH_58_D0.ph_B;
                                break;
                        }
                    }
                    else
                    {
                        switch (iVal)
                        {
                            case 1:
                                this.PHCal.ph_G = this.defPH_58_D1.ph_R;
                                break;
                            case 2:
                                this.PHCal.ph_G = this.defPH_58_D1.ph_G;
                                break;
                            case 3:
                                this.PHCal.ph_G = this.defPH_58_D1.ph_B;
                                break;
                        }
                    }
                }
            }
            else if (bUseIT8295)
            {
                mcu8295.GetCalibrationValue(2, iVal);
            }
            else if (bUseIT8297 || bUseIT5702)
            {
                coll97.GetCalibrationValue(2, iVal);
            }
            else
            {
                // DLED strip only
                switch (monoPaltform)
                {
                    case MonocPlatform.I_X470_1ST_THTest:
                    case MonocPlatform.I_X470_2ND_FTest:
                    case MonocPlatform.I_X470_2ND_ETest:
                    case MonocPlatform.I_B450_2ND_STest:
                    case MonocPlatform.I_B450_2ND_TTest:
                    case MonocPlatform.I_X470:
                    case MonocPlatform.I_B365_Mono:
                        switch (iVal)
                        {
                            case 1:
                                this.rgbCalBuff[0] = 1;
                                break;
                            case 2:
                                this.rgbCalBuff[1] = 1;
                                break;
                            case 3:
                                this.rgbCalBuff[2] = 1;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Same scheme for the blue step. On IT7236 it also commits PHCal to the stored pin header
        /// for the calibrated MCU and division.
        /// </summary>
        public void GetStep3Value(int iVal)
        {
            if (bCalFanBoxNow)
            {
                fanboxObj.GetCalibrationValue(3, iVal);
                return;
            }

            if (bUseIT7236)
            {
                MCU mcu = lstMcu[cal_Mcu];
                if (mcu.m_MCUAddr == 0x50)
                {
                    switch (iVal)
                    {
                        case 1:
                            this.PHCal.ph_B = this.defPH_50_D1.ph_R;
                            break;
                        case 2:
                            this.PHCal.ph_B = this.defPH_50_D1.ph_G;
                            break;
                        case 3:
                            this.PHCal.ph_B = this.defPH_50_D1.ph_B;
                            break;
                    }
                    // Only this step copies PHCal into the stored header, so ph_R, ph_G and ph_B
                    // land together. If step 3 is never answered, the stored header keeps its
                    // earlier values.
                    this.pinHeader_50_D1.CopyFrom(this.PHCal);
                }
                else if (mcu.m_MCUAddr == 0x58)
                {
                    if (cal_Divs == 0)
                    {
                        switch (iVal)
                        {
                            case 1:
                                this.PHCal.ph_B = this.defPH_58_D0.ph_R;
                                break;
                            case 2:
                                this.PHCal.ph_B = this.defPH_58_D0.ph_G;
                                break;
                            case 3:
                                this.PHCal.ph_B = this.defPH_58_D0.ph_B;
                                break;
                        }
                        this.pinHeader_58_D0.CopyFrom(this.PHCal);
                    }
                    else
                    {
                        switch (iVal)
                        {
                            case 1:
                                this.PHCal.ph_B = this.defPH_58_D1.ph_R;
                                break;
                            case 2:
                                this.PHCal.ph_B = this.defPH_58_D1.ph_G;
                                break;
                            case 3:
                                this.PHCal.ph_B = this.defPH_58_D1.ph_B;
                                break;
                        }
                        this.pinHeader_58_D1.CopyFrom(this.PHCal);
                    }
                }
            }
            else if (bUseIT8295)
            {
                mcu8295.GetCalibrationValue(3, iVal);
            }
            else if (bUseIT8297 || bUseIT5702)
            {
                coll97.GetCalibrationValue(3, iVal);
            }
            else
            {
                // DLED only
                switch (monoPaltform)
                {
                    case MonocPlatform.I_X470_1ST_THTest:
                    case MonocPlatform.I_X470_2ND_FTest:
                    case MonocPlatform.I_X470_2ND_ETest:
                    case MonocPlatform.I_B450_2ND_STest:
                    case MonocPlatform.I_B450_2ND_TTest:
                    case MonocPlatform.I_X470:
                    case MonocPlatform.I_B365_Mono:
                        switch (iVal)
                        {
                            case 1:
                                this.rgbCalBuff[0] = 2;
                                break;
                            case 2:
                                this.rgbCalBuff[1] = 2;
                                break;
                            case 3:
                                this.rgbCalBuff[2] = 2;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the collected mapping. The fan box and IT8297/IT5702 return their pin define to
        /// 1 and commit, IT8295 only resets its pin define, and the GPIO strip copies rgbCalBuff
        /// into rgbStripPinDefine and saves it. bSeeWhite is used only on the IT7236 path.
        /// </summary>
        public void Calibration_Finish(bool bSeeWhite)
        {
            if (bCalFanBoxNow)
            {
                fanboxObj.SetStripPinDefine(1);
                fanboxObj.SaveSetting();
                return;
            }
            if (bUseIT7236)
            {
                MCU mcu = lstMcu[cal_Mcu];
                // The MCU is switched off before the new header is saved and sent with
                // RGB_Calibration. A NumOfPH other than 1 or 2 does nothing beyond switching it
                // off.
                mcu.MCU_Off(true);
                if (NumOfPH == 1)
                {
                    SaveCalibrationResult(this.pinHeader_50_D1, bSeeWhite);
                    // With one pin header, the 0x50 header is always applied to division 1,
                    // whatever cal_Divs holds.
                    mcu.RGB_Calibration(1, pinHeader_50_D1);
                }
                else if (NumOfPH == 2)
                {
                    if (cal_Divs == 0)
                    {
                        SaveCalibrationResult(this.pinHeader_58_D0, bSeeWhite);
                        mcu.RGB_Calibration(0, pinHeader_58_D0);
                    }
                    else
                    {
                        SaveCalibrationResult(this.pinHeader_58_D1, bSeeWhite);
                        mcu.RGB_Calibration(1, pinHeader_58_D1);
                    }
                }
            }
            else if (bUseIT8295)
            {
                mcu8295.Set_RGBStripLight_PinDefine(1);
            }
            else if (bUseIT8297 || bUseIT5702)
            {
                // Order matters: restore pin define 1, clear parameters, pause 20 ms, call
                // Calibrate_Done, then pause again before returning.
                coll97.SetStripPinDefine(1);
                this.coll97.ClearParameter(0, 0);
                SpinWait.SpinUntil(() =>
                {
                    return false;
                }, 20);
                this.coll97.Calibrate_Done();
                SpinWait.SpinUntil(() =>
                {
                    return false;
                }, 20);
            }
            else
            {
                // DLED Strip only
                Array.Copy(this.rgbCalBuff, this.rgbStripPinDefine, 3);
                // Persists the new strip mapping so it survives beyond this object.
                SaveRgbStripPDef();
            }
        }

        /// <summary>
        /// A missing dongle object, an empty device list or an index past the end sets
        /// led_dongle_idx to -1, which makes Steps 2 and 3 return without acting. The check only
        /// bounds the index from above, so a negative dongle_idx is stored as given.
        /// </summary>
        public void Dongle_Calib_Step_1(int dongle_idx)
        {
            if (gb_usb_dongle == null || gb_usb_dongle.iDevicesCount < 1 || dongle_idx >= gb_usb_dongle.iDevicesCount)
            {
                led_dongle_idx = -1;
                return;
            }

            led_dongle_idx = dongle_idx;
            gb_usb_dongle.RGB_Calibration_Step_1(led_dongle_idx);
        }

        public void Dongle_Calib_Step_2()
        {
            if (led_dongle_idx == -1)
            {
                return;
            }

            gb_usb_dongle.RGB_Calibration_Step_2(led_dongle_idx);
        }

        public void Dongle_Calib_Step_3()
        {
            if (led_dongle_idx == -1)
            {
                return;
            }

            gb_usb_dongle.RGB_Calibration_Step_3(led_dongle_idx);
        }

        /// <summary>
        /// Unlike the step methods, the value getters do not test led_dongle_idx, so -1 is passed
        /// on to gb_usb_dongle when Step 1 rejected the index.
        /// </summary>
        public void GetDongleCalibStep1Value(int iVal)
        {
            gb_usb_dongle.GetStep1Value(led_dongle_idx, iVal);
        }
        public void GetDongleCalibStep2Value(int iVal)
        {
            gb_usb_dongle.GetStep2Value(led_dongle_idx, iVal);
        }
        /// <summary>
        /// The step 3 answer is also the last call of the dongle sequence: Calibration_Finish runs
        /// right after it, so steps 1 and 2 must already be answered.
        /// </summary>
        public void GetDongleCalibStep3Value(int iVal)
        {
            gb_usb_dongle.GetStep3Value(led_dongle_idx, iVal);

            gb_usb_dongle.Calibration_Finish(led_dongle_idx);
        }

        /// <summary>
        /// Copies eneRams and eneLeds into the two ref parameters.
        /// </summary>
        public void GetEneRamLedInfo(ref int ram_count, ref int leds)
        {
            ram_count = eneRams;
            leds = eneLeds;
        }

        /// <summary>
        /// Returns 0 when the chip is absent, so a result of 0 does not tell absence apart from a
        /// register value of 0.
        /// </summary>
        public int Get_NCT5945_Value()
        {
            byte uValue = 0;
            if (!bNCT5945_Exist)
            {
                return 0;
            }

            Read_NCT5945(ref uValue);

            return uValue;
        }

        /// <summary>
        /// Passes through the current LED power state value read by InvkSMBCtrl.
        /// </summary>
        public int GetLedPwrStateInBios()
        {
            return InvkSMBCtrl.GetLedPwrStateCurrentValue();
        }

        /// <summary>
        /// Passes through the current LED power-on state value read by InvkSMBCtrl.
        /// </summary>
        public int GetLedPwrOnStateInBios()
        {
            return InvkSMBCtrl.GetLedPwrOnStateCurrentValue();
        }

        /// <summary>
        /// Acts only when fanboxObj exists and uConnected equals 0; otherwise nothing is sent.
        /// </summary>
        public void TurnOff_Fanbox()
        {
            if (fanboxObj != null && fanboxObj.uConnected==0)
            {
                fanboxObj.TurnOffAll();
            }
        }

        #region Condition mode
        /// <summary>
        /// Only stores the two times; no timer is started or restarted here.
        /// </summary>
        public void SetDayLightTime(DateTime dt_start, DateTime dt_end)
        {
            this.m_DayLight_Start = dt_start;
            this.m_DayLight_End = dt_end;
        }

        /// <summary>
        /// Switches to one of the condition modes. The CPU usage, hardware monitor, LAN, day-time
        /// and sync timers and the random task are stopped first so no earlier mode keeps updating.
        /// Then peripherals, RAM LEDs, the GSK devices, the fan box and the active controller are
        /// quieted, and the cmode value starts the matching monitor.
        /// </summary>
        public uint SetConditionMode(int cmode)
        {
            uint uReturnCode = 0;
            LogFile.wrLog("[msg_107]: SetConditionMode() is called.", false);
            if (this.cpuusageTimer.Enabled)
            {
                this.cpuusageTimer.Stop();
            }
            if (this.hwmTimer.Enabled)
            {
                this.hwmTimer.Stop();
            }
            if (this.lanSpeedTimer.Enabled)
            {
                this.lanSpeedTimer.Stop();
            }
            if (this.DayTimeTimer.Enabled)
            {
                DayTimeTimer.Stop();
            }

            if (this.SyncTimer.Enabled)
            {
                this.SyncTimer.Stop();
            }

            StopRandomTask();
            
            // RAM LEDs are turned off only when they are synced (bSyncRAM) and the object exists.
            if (this.bSyncRAM && ram_led_obj != null)
            {
                ram_led_obj.TurnOffRamLed();
            }

            // Both tasks are started and not awaited, so the peripheral and fan-box updates may
            // still be running when this method returns or when the new mode begins.
            Task.Factory.StartNew(() =>
            {
                if (gb_led_periphs != null)
                {
                    gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, 0, -1, 9);
                }
            });

            Task.Factory.StartNew(() =>
            {
                if (gsk_ldev_obj != null && bSyncGskLedDevs)
                {
                    gsk_ldev_obj.TurnOff();
                }
                if (fanboxObj != null)
                {
                    fanboxObj.TurnOffLed(-1);
                }
            });

            if (bUseIT7236)
            {
                for (int i = 0; i < this.lstMcu.Count; i++)
                {
                    this.lstMcu[i].SceneTaskStop();
                    this.lstMcu[i].Start(false);
                }
            }
            else if (bUseIT8295)
            {
                if (mcu8295 != null)
                {
                    mcu8295.StopSceneTask();//Set divis normal led mode to STOP
                }
            }
            else if (bUseIT8297 || bUseIT5702)
            {
                if (mcu8297 != null)
                {
                    mcu8297.TurnOffLed();
                }
            }


            // An unknown cmode returns ERROR_INVALID_OPERATION after every timer and effect has
            // already been stopped, and EasyState.DivMode is left as it was.
            switch ((ConditionMode)cmode)
            {
                case ConditionMode.CpuUsage:
                    // The CPU usage and the three hardware-monitor modes call InitToConditionMode
                    // first; the LAN, memory, SATA and time modes go straight to their own
                    // routines.
                    this.InitToConditionMode();
                    this.MonitorCPUUsage();
                    break;

                case ConditionMode.CpuTemp:
                    this.InitToConditionMode();

                    // The three hardware-monitor cases differ only in the hwmType assigned before
                    // StartHWM is called.
                    this.hwmType = HWMType.Cpu_Temp;
                    this.StartHWM();
                    break;

                case ConditionMode.SysTemp:
                    this.InitToConditionMode();
                    this.hwmType = HWMType.Sys_Temp;
                    this.StartHWM();
                    break;

                case ConditionMode.CpuFanSpeed:
                    this.InitToConditionMode();
                    this.hwmType = HWMType.Cpu_Fan;
                    this.StartHWM();
                    break;

                case ConditionMode.LanSpeed:
                    // The LAN and time modes call their condition routine once with true before
                    // starting their timer.
                    this.Lan_Condition(true);
                    this.lanSpeedTimer.Start();
                    break;

                case ConditionMode.MemoryState:
                    this.Memory_Condition();
                    break;

                case ConditionMode.SataState:
                    this.SATA_Condition();
                    break;

                case ConditionMode.TimeState:
                    this.DayTime_Condition(true);
                    this.DayTimeTimer.Start();
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }

            // Reached only for a recognised mode, so DivMode changes only when a monitor was
            // started.
            this.EasyState.DivMode = LedMode.ConditionMode;

            return uReturnCode;
        }

        /// <summary>
        /// Passes the level to the setter for the active controller. The setter's return code is
        /// ignored, so the result is 0 whenever a controller flag is set and
        /// ERROR_INVALID_OPERATION only when none is.
        /// </summary>
        public uint SetLedBrightness(int level)
        {
            uint r = 0;
            if (bUseIT7236)
            {
                SetLedBrightness_IT7236(level);
            }
            else if (this.bUseIT8295)
            {
                SetLedBrightNess_IT8295(level);
            }
            else if (this.bUseIT8297 || this.bUseIT5702)
            {
                SetLedBrightNess_IT8297(level);
            }
            else
            {
                return ERROR_INVALID_OPERATION;
            }
            return r;
        }
        /// <summary>
        /// IT8295 only stores the level in IT8295_Speed, while IT8297/IT5702 apply it at once
        /// through mcu8297. IT7236 and the GPIO strip get ERROR_INVALID_OPERATION.
        /// </summary>
        public uint SetSpeed(int level)
        {
            uint r = 0;
            if (this.bUseIT8295)
            {
                this.IT8295_Speed = level;
            }
            else if (this.bUseIT8297 || this.bUseIT5702)
            {
                mcu8297.SetSpeed(level);
            }
            else
            {
                return LedObject.ERROR_INVALID_OPERATION;
            }
            return r;
        }

        /// <summary>
        /// Maps logical R, G and B onto the three strip pins, where rgbStripPinDefine[k] names the
        /// pin (0 to 2) for colour k and any positive value turns it on. Example: with {1, 0, 2},
        /// SetRGBStrip(1, 0, 0) gives pin_1 = 1, pin_0 = 0, pin_2 = 0. An entry outside 0 to 2
        /// leaves its colour unmapped, and if two colours share a pin the later switch decides it.
        /// </summary>
        public uint SetRGBStrip(int R, int G, int B)
        {
            uint r = 0;
            int pin_0 = 0;
            int pin_1 = 0;
            int pin_2 = 0;

            switch (this.rgbStripPinDefine[0])
            {
                case 0:
                    pin_0 = ((R > 0) ? 1 : 0);
                    break;
                case 1:
                    pin_1 = ((R > 0) ? 1 : 0);
                    break;
                case 2:
                    pin_2 = ((R > 0) ? 1 : 0);
                    break;
            }

            switch (this.rgbStripPinDefine[1])
            {
                case 0:
                    pin_0 = ((G > 0) ? 1 : 0);
                    break;
                case 1:
                    pin_1 = ((G > 0) ? 1 : 0);
                    break;
                case 2:
                    pin_2 = ((G > 0) ? 1 : 0);
                    break;
            }

            switch (this.rgbStripPinDefine[2])
            {
                case 0:
                    pin_0 = ((B > 0) ? 1 : 0);
                    break;
                case 1:
                    pin_1 = ((B > 0) ? 1 : 0);
                    break;
                case 2:
                    pin_2 = ((B > 0) ? 1 : 0);
                    break;
            }

            // The GPIO type chosen for mncLedObj selects the output path; any other type returns
            // ERROR_INVALID_OPERATION without touching the pins.
            switch ((RGB_STRIP)this.mncLedObj.iGpioType)
            {
                case RGB_STRIP.N_GPP_D_0_1_2:
                    LogFile.wrLog(string.Format("[msg_4751]: pin_0= {0}, pin_1={1}, pin_2={2}",pin_0, pin_1, pin_2), false);
                    InvkSMBCtrl.Pch_D0_D1_D2_Ctrl(pin_0, pin_1, pin_2);
                    break;
                case RGB_STRIP.IO_GP_20_21_22:
                    mncLedObj.GPIO_Ctrl(pin_0, pin_1, pin_2);
                    break;
                default:
                    return LedObject.ERROR_INVALID_OPERATION;
            }

            return r;
        }

        #region IT8295
        /// <summary>
        /// Returns the controller's reset code unchanged.
        /// </summary>
        public uint Reset_IT8295()
        {
            return this.mcu8295.IT8295_Reset();
        }
        #endregion
        #endregion
        #region class methods

        #region For IT7236

        /// <summary>
        /// Requires LedFuncType of at least 5; lower values return ERROR_INVALID_OPERATION with
        /// nothing changed. Each MCU is stopped, given the level and reloaded. The level is then
        /// remapped for peripherals and RAM LEDs, and all MCUs are restarted through the first one.
        /// </summary>
        public uint SetLedBrightness_IT7236(int level)
        {
            uint uReturnCode = 0;
            if (this.LedFuncType < 5u)
            {
                return LedObject.ERROR_INVALID_OPERATION;
            }
            try
            {
                for (int i = 0; i < this.lstMcu.Count; i++)
                {
                    MCU mcu = this.lstMcu[i];
                    mcu.Start(false);
                    mcu.Brightness = level;
                    mcu.ReloadSetting();
                    this.lstMcu[i] = mcu;
                }

                // Peripherals and RAM LEDs use a different scale: 2 becomes 5, 3 becomes 9, and
                // other levels pass through unchanged.
                switch (level)
                {
                    case 2:
                        level = 5;
                        break;
                    case 3:
                        level = 9;
                        break;
                }
                this.gb_led_periphs.SetPeriphsBright(GB_LED_PERIPHERALS.DEVICE_ALL, level);
                if (bSyncRAM && ram_led_obj != null)
                {
                    this.ram_led_obj.SetBrightness(level);
                }

                // AllStart is called on the first MCU, so an empty lstMcu throws here, and the
                // catch below turns that into ERROR_INVALID_OPERATION.
                this.lstMcu[0].AllStart();
                ChkWLedState();
            }
            catch (Exception e_IT8297x2)
            {
                // Any exception from the loop, the peripherals or the restart ends up here, so a
                // partial update can leave some MCUs stopped with the new level.
                uReturnCode = LedObject.ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex452]: " + e_IT8297x2.Message, true);
            }
            return uReturnCode;
        }
        #endregion

        #region For IT8295
        /// <summary>
        /// Sets RAM LEDs, peripherals and then the controller to the same level. Unlike the IT7236
        /// path, the level is not remapped, and any exception becomes ERROR_INVALID_OPERATION.
        /// </summary>
        public uint SetLedBrightNess_IT8295(int level)
        {
            uint uRetCode = 0;

            LogFile.wrLog("[msg_418]: SetLedBrightNess_IT8295() is called.", false);
            try
            {
                if (this.bSyncRAM && ram_led_obj != null)
                {
                    this.ram_led_obj.SetBrightness(level);
                }

                if (gb_led_periphs != null)
                {
                    this.gb_led_periphs.SetPeriphsBright(GB_LED_PERIPHERALS.DEVICE_ALL, level);
                }

                this.mcu8295.SetBrightness(level);
            }
            catch (Exception e_dled)
            {
                uRetCode = LedObject.ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex301]: " + e_dled.Message, true);
            }
            return uRetCode;
        }
        #endregion

        #region For IT8297

        /// <summary>
        /// Same order and error handling as the IT8295 setter, with an added null check so a
        /// missing mcu8297 skips only the controller step.
        /// </summary>
        public uint SetLedBrightNess_IT8297(int level)
        {
            uint uRetCode = 0;

            try
            {
                if (bSyncRAM && ram_led_obj != null)
                {

                    this.ram_led_obj.SetBrightness(level);
                }

                if(gb_led_periphs != null)
                {
                    gb_led_periphs.SetPeriphsBright(GB_LED_PERIPHERALS.DEVICE_ALL, level);
                }

                if(mcu8297 != null)
                {
                    this.mcu8297.SetBrightness(level);
                }    
            }
            catch (Exception e_IT8297x)
            {
                LogFile.wrLog("[ex487]: SetLedBrightNess_IT8297(), " + e_IT8297x.Message, true);
                uRetCode = ERROR_INVALID_OPERATION;
            }
            
            return uRetCode;
        }
        #endregion

        /// <summary>
        /// Splits the division index into an MCU and a division within it. Example: 5 gives MCU 2,
        /// division 1. If the MCU index is past the end of lstMcu, the colour is sent to vgaObj
        /// with index -1 instead, and 0 is returned even when vgaObj is null.
        /// </summary>
        public uint SetDivColor(int iDivision, Color color)
        {
            uint uReturnCode = 0;
            

            int iMcu;
            int iDivs;

            iMcu = iDivision / 2;
            iDivs = iDivision % 2;

            if (iMcu >= lstMcu.Count)
            {
                if (this.vgaObj != null)
                {
                    vgaObj.SetVLedColor(-1, color, true);
                }
                return uReturnCode;
            }
            // Returns the MCU's own result from filling the division colour table.
            uReturnCode = lstMcu[iMcu].FillDivsColorTable(iDivs, color, 0);
            return uReturnCode;
        }

        /// <summary>
        /// IT7236 uses the same two-divisions-per-MCU split and logs an out-of-range index instead
        /// of throwing. IT8295 receives the raw division index, and other controllers ignore the
        /// call.
        /// </summary>
        public void WhiteLightSwitch(int iDivsion, bool bOn)
        {
            if (bUseIT7236)
            {
                int iMcu = iDivsion / 2;
                int iDivs = iDivsion % 2;

                if (iMcu >= lstMcu.Count)
                {
                    LogFile.wrLog("[err311]: WhiteLightSwitch(), index out of list size.",true);
                    return;
                }
                lstMcu[iMcu].TurnOnWhiteLight(iDivs, bOn);
            }
            else if(bUseIT8295)
            {
                mcu8295.SwitchWhiteLight(iDivsion, bOn);
            }
        }

        /// <summary>
        /// Passes through the current LED mode value read by InvkSMBCtrl.
        /// </summary>
        public int GetLedModeCurrentSetting()
        {
            return InvkSMBCtrl.GetLedModeCurrentValue();
        }
        /// <summary>
        /// Passes through the BIOS colour value read by InvkSMBCtrl.
        /// </summary>
        public int GetBiosColorSetting()
        {
            return InvkSMBCtrl.GetTrueColorVal();
        }
        /// <summary>
        /// Writes a colour into the BIOS setting. The usage reported by LPCBIOSDecode.Find picks
        /// the decoder device type, and any other usage leaves biosDecoder null so the write goes
        /// ahead without switching decode. Exceptions are logged and the last retCode is returned.
        /// </summary>
        public uint SetColorToBios(uint iRGB)
        {
            uint retCode = 0;
            bool createNew = false;
            Mutex H2R_Mutex = null;
            LPCBIOSDecode biosDecoder = null;
            LPCBIOSDecodeUsages Usage = 0;

            try
            {
                LPCBIOSDecode.Find(out Usage);
                switch (Usage)
                {
                    case LPCBIOSDecodeUsages.OEM_H2R_Device:
                        this.DeviceSelection = LPCBIOSDecodeDeviceTypes.NuvotonLPCIO;
                        biosDecoder = LPCBIOSDecode.CreateInstance(this.DeviceSelection);
                        break;
                    case LPCBIOSDecodeUsages.BIOS_SMBIOS_Device:
                        this.DeviceSelection = LPCBIOSDecodeDeviceTypes.FintekLPCEIO;
                        biosDecoder = LPCBIOSDecode.CreateInstance(this.DeviceSelection);
                        break;
                }

                // Initial ownership is granted only when this call creates the mutex. Otherwise
                // createNew is false and WaitOne blocks until the current holder releases it, so
                // the write runs while holding the named mutex across processes.
                H2R_Mutex = new Mutex(true, H2RMutexName, out createNew);
                if (!createNew)
                {
                    H2R_Mutex.WaitOne();
                }

                if(biosDecoder != null)
                {
                    // Decode is switched to H2RAction for the SMBus write and back to EFlashAction
                    // afterwards.
                    biosDecoder.Active(LPCBIOSDecodeAddressActionTypes.H2RAction);
                }
                
                // Only the low 24 bits are sent. Example: 0xFF123456 becomes 0x123456.
                retCode = InvkSMBCtrl.SetTrueColorValueToBios(iRGB & 0xFFFFFF);
                if(biosDecoder != null)
                {
                    biosDecoder.Active(LPCBIOSDecodeAddressActionTypes.EFlashAction);
                }
            }
            catch (Exception e_H2R)
            {
                LogFile.wrLog("[ex481]: SetColorToBios() fail, "+e_H2R.Message, true);
            }
            finally
            {
                if (H2R_Mutex != null)
                {
                    // Releases the mutex in finally, so it is handed back even when the write or a
                    // decoder switch throws.
                    H2R_Mutex.ReleaseMutex();
                }
            }

            return retCode;
        }
        #endregion
    }
}
