/*
 * Keeps the pin-header settings in the registry and pushes the current lighting choice out to each
 * external LED device object this class holds. LoadRgbStripPDef and SaveRgbStripPDef move the
 * three-entry rgbStripPinDefine array to and from one underscore-separated registry value, and
 * SaveCalibrationResult writes one pin header's calibration in a longer form. Each Sync method
 * checks its own sync flag and device object first, then turns the shared mode, brightness, speed
 * or color into that device family's call, so a caller can fan one change out by calling several
 * of them. RestorePinHeaderDefault and RGB_Calibration pick an MCU from lstMcu by NumOfPH and
 * apply a stored pin-header record, and RGB_Calibration_Task runs ReadCalData before it applies
 * anything.
 */
using System;
using System.Timers;
using System.Management;
using System.Threading.Tasks;
using System.Drawing;

using Microsoft.Win32;
using Norrano.ULightingEffects.Devices;
using LedLib2.LED_V4;

using System.Runtime.InteropServices;

namespace LedLib2
{
    public partial class LedObject
    {
        #region reg function
        /// <summary>
        /// Parses the PH_1 string "a_b_c" into rgbStripPinDefine[0..2]; for example "0_1_2" gives
        /// 0, 1 and 2. A missing key leaves the array untouched and returns 0. A missing value is
        /// replaced by the default "0_1_2" and the array is not filled. A value with fewer than two
        /// underscores returns ERROR_INVALID_OPERATION. A non-numeric part throws inside the try,
        /// is logged, and still returns 0, which can leave the earlier slots already updated.
        /// </summary>
        uint LoadRgbStripPDef()
        {
            // The variable starts as the root key and is replaced by the opened subkey (or null).
            // The finally block closes whatever it holds at that point.
            RegistryKey regKey = Registry.LocalMachine;
            string sAppRgb = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";
            int iBeginIndex = 0;
            int iEndIndex = -1;
            string sTarget = "";

            try
            {
                // Opening with write access is needed because the default may be written back
                // below; if access is refused, the exception goes to the catch and is logged.
                regKey = regKey.OpenSubKey(sAppRgb, true);

                if(regKey != null)
                {
                    string sDataPH = (string)regKey.GetValue("PH_1", "None");

                    if(sDataPH == "None")
                    {
                        regKey.SetValue("PH_1", "0_1_2");
                    }
                    else
                    {
                        // Each segment is cut out between the current start and the next
                        // underscore, and the start then moves one past that underscore.
                        iEndIndex = sDataPH.IndexOf('_', iBeginIndex);

                        if(iEndIndex == -1)
                        {
                            // The finally block still runs on this early return, so the opened key
                            // is closed here as well.
                            return ERROR_INVALID_OPERATION;
                        }

                        sTarget = sDataPH.Substring(iBeginIndex, iEndIndex - iBeginIndex);
                        rgbStripPinDefine[0] = Convert.ToInt32(sTarget, 10);
                        iBeginIndex = iEndIndex + 1;

                        iEndIndex = sDataPH.IndexOf('_', iBeginIndex);
                        if (iEndIndex == -1)
                        {
                            return ERROR_INVALID_OPERATION;
                        }
                        sTarget = sDataPH.Substring(iBeginIndex, iEndIndex - iBeginIndex);
                        rgbStripPinDefine[1] = Convert.ToInt32(sTarget, 10);
                        iBeginIndex = iEndIndex + 1;

                        // The third segment is everything after the second underscore, so a value
                        // such as "0_1_2_3" makes this part "2_3", and Convert then throws a
                        // FormatException that the catch logs.
                        sTarget = sDataPH.Substring(iBeginIndex);
                        rgbStripPinDefine[2] = Convert.ToInt32(sTarget, 10);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogFile.wrLog("[ex785]: LoadRgbStripPDef(), " + ex.Message, true);
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }

            // Reached on success, on a missing key and after a logged exception alike, so callers
            // cannot tell these cases apart from the return value.
            return 0;
        }

        /// <summary>
        /// Writes rgbStripPinDefine back into PH_1 in the same "a_b_c" shape that LoadRgbStripPDef
        /// parses; for example {2, 0, 1} becomes "2_0_1". A missing key or a logged exception still
        /// returns 0.
        /// </summary>
        uint SaveRgbStripPDef()
        {
            RegistryKey regKey = Registry.LocalMachine;
            string sAppRgb = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";
            string sDataPH = "";
            try
            {
                regKey = regKey.OpenSubKey(sAppRgb, true);

                if(regKey != null)
                {
                    sDataPH = string.Format("{0}_{1}_{2}", rgbStripPinDefine[0], rgbStripPinDefine[1], rgbStripPinDefine[2]);
                    regKey.SetValue("PH_1", sDataPH);
                }
            }
            catch (System.Exception ex)
            {
                LogFile.wrLog("[ex786]: SaveRgbStripPDef(), " + ex.Message, true);
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
            return 0;
        }
        #endregion

        #region SyncLed function
        /// <summary>
        /// Sends the color to the vgaObj LED as a static color on a background task, so this method
        /// returns before the device has been updated. The -1 arguments are passed through to
        /// vgaObj as they stand.
        /// </summary>
        void SyncVGA(Color _clr)
        {
            uint uRes = 0;

            if (bSyncVGA == true)
            {
                Task.Factory.StartNew(() =>
                {
                    // Color, then mode, then ApplySetting: the first two calls pass false, and
                    // ApplySetting runs last so that both values are set before it is called.
                    vgaObj.SetVLedColor(-1, _clr, false);
                    uRes = vgaObj.SetVLedMode(-1, VLED_STYLE.Still, -1, false);
                    vgaObj.ApplySetting();
                });
            }
        }

        /// <summary>
        /// Sends only the R, G and B bytes of the color to the memory LED object, so the alpha of
        /// the Color is dropped. It does nothing unless bSyncRAM is set and ram_led_obj exists.
        /// </summary>
        void SyncRam(Color _c)
        {
            if (bSyncRAM == true && ram_led_obj != null)
            {
                ram_led_obj.SetLEDEffect(_c.R, _c.G, _c.B, -1, -1, false);
            }
        }

        /// <summary>
        /// Applies one change to every gb_ldev_obj device whose CanControl flag is true. -1 in
        /// _mode, _bright or _sp means "not given". For each device the first given value wins, in
        /// the order mode, brightness, speed; _color is sent only when all three are -1. Brightness
        /// and speed levels are first turned into the device scale in iTemp.
        /// </summary>
        void SyncGBLDev(int _mode, int _bright, int _sp, uint _color)
        {
            if (gb_ldev_obj == null)
            {
                LogFile.wrLog("[msg_202]: SyncGBLDev(), gb_ldev_obj is null.", false);
                return;
            }

            if(bSyncGBLedDevs == false)
            {
                LogFile.wrLog("[msg_207]: SyncGBLDev(), bSyncGBLedDevs == false, skip GB LED Devices control.", false);
                return;
            }

            try
            {
                // Stays -1 when neither controller flag is set. In that case any brightness or
                // speed call below passes -1 to the device.
                int iTemp = -1;

                // Maps the level indexes to fixed steps: brightness 0..3 becomes 3, 5, 8 or 10,
                // and speed 0..2 becomes 1, 5 or 10. An index outside those ranges leaves iTemp as
                // it was.
                if (bUseIT7236)
                {
                    if (_bright != -1)
                    {
                        switch (_bright)
                        {
                            case 0:
                                iTemp = 3;
                                break;
                            case 1:
                                iTemp = 5;
                                break;
                            case 2:
                                iTemp = 8;
                                break;
                            case 3:
                                iTemp = 10;
                                break;
                            default:
                                break;
                        }
                    }

                    // Runs after the brightness switch, so when both are given iTemp ends up
                    // holding the speed step.
                    if (_sp != -1)
                    {
                        switch (_sp)
                        {
                            case 0:
                                iTemp = 1;
                                break;
                            case 1:
                                iTemp = 5;
                                break;
                            case 2:
                                iTemp = 10;
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (bUseIT8295)
                {
                    if (_bright != -1)
                    {
                        // Brightness is shifted up by one; for example level 2 becomes 3.
                        iTemp = _bright + 1;
                    }

                    if (_sp != -1)
                    {
                        // Speed is inverted against 10; for example speed 3 becomes 7. A speed of
                        // 10 or more leaves iTemp unchanged.
                        if (_sp < 10)
                            iTemp = (10 - _sp);
                    }
                }

                // Holds Lock2 for the whole fan-out, so this batch of device calls does not
                // interleave with any other code that takes the same lock.
                lock (Lock2)
                {
                    if (gb_ldev_obj.XC300W_CanControl == true)
                    {
                        if (_mode != -1)
                        {
                            gb_ldev_obj.SetLDevMode(TalmeLin.GB_LED_Device.XC300W_Case, _mode);
                        }
                        else if (_bright != -1)
                        {
                            gb_ldev_obj.SetLDevBright(TalmeLin.GB_LED_Device.XC300W_Case, iTemp);
                        }
                        else if (_sp != -1)
                        {
                            gb_ldev_obj.SetLDevSpeed(TalmeLin.GB_LED_Device.XC300W_Case, iTemp);
                        }
                        else
                        {
                            gb_ldev_obj.SetLDevColor(TalmeLin.GB_LED_Device.XC300W_Case, _color, true);
                        }
                    }
                    // Each device block below uses the same priority as the first one. The blocks
                    // are independent ifs, so every controllable device gets the same change in
                    // this fixed order.
                    if (gb_ldev_obj.XC700W_CanControl == true)
                    {
                        if (_mode != -1)
                        {
                            gb_ldev_obj.SetLDevMode(TalmeLin.GB_LED_Device.XC700W_Case, _mode);
                        }
                        else if (_bright != -1)
                        {
                            gb_ldev_obj.SetLDevBright(TalmeLin.GB_LED_Device.XC700W_Case, iTemp);
                        }
                        else if (_sp != -1)
                        {
                            gb_ldev_obj.SetLDevSpeed(TalmeLin.GB_LED_Device.XC700W_Case, iTemp);
                        }
                        else
                        {
                            gb_ldev_obj.SetLDevColor(TalmeLin.GB_LED_Device.XC700W_Case, _color, true);
                        }
                    }
                    if (gb_ldev_obj.XH300_CanControl == true)
                    {
                        if (_mode != -1)
                        {
                            gb_ldev_obj.SetLDevMode(TalmeLin.GB_LED_Device.XH300_Headphone, _mode);
                        }
                        else if (_bright != -1)
                        {
                            gb_ldev_obj.SetLDevBright(TalmeLin.GB_LED_Device.XH300_Headphone, iTemp);
                        }
                        else if (_sp != -1)
                        {
                            gb_ldev_obj.SetLDevSpeed(TalmeLin.GB_LED_Device.XH300_Headphone, iTemp);
                        }
                        else
                        {
                            gb_ldev_obj.SetLDevColor(TalmeLin.GB_LED_Device.XH300_Headphone, _color, true);
                        }
                    }
                    if (gb_ldev_obj.AOR_H5_CanControl == true)
                    {
                        if (_mode != -1)
                        {
                            gb_ldev_obj.SetLDevMode(TalmeLin.GB_LED_Device.SELTEVIA_H5_Headphone, _mode);
                        }
                        else if (_bright != -1)
                        {
                            gb_ldev_obj.SetLDevBright(TalmeLin.GB_LED_Device.SELTEVIA_H5_Headphone, iTemp);
                        }
                        else if (_sp != -1)
                        {
                            gb_ldev_obj.SetLDevSpeed(TalmeLin.GB_LED_Device.SELTEVIA_H5_Headphone, iTemp);
                        }
                        else
                        {
                            gb_ldev_obj.SetLDevColor(TalmeLin.GB_LED_Device.SELTEVIA_H5_Headphone, _color, true);
                        }
                    }
                    if (gb_ldev_obj.XTC700_CanControl == true)
                    {
                        if (_mode != -1)
                        {
                            gb_ldev_obj.SetLDevMode(TalmeLin.GB_LED_Device.XTC700_CpuCooler, _mode);
                        }
                        else if (_bright != -1)
                        {
                            gb_ldev_obj.SetLDevBright(TalmeLin.GB_LED_Device.XTC700_CpuCooler, iTemp);
                        }
                        else if (_sp != -1)
                        {
                            gb_ldev_obj.SetLDevSpeed(TalmeLin.GB_LED_Device.XTC700_CpuCooler, iTemp);
                        }
                        else
                        {
                            gb_ldev_obj.SetLDevColor(TalmeLin.GB_LED_Device.XTC700_CpuCooler, _color, true);
                        }
                    }
                    if (gb_ldev_obj.ATC700_CanControl == true)
                    {
                        if (_mode != -1)
                        {
                            gb_ldev_obj.SetLDevMode(TalmeLin.GB_LED_Device.ATC700_CpuCooler, _mode);
                        }
                        else if (_bright != -1)
                        {
                            gb_ldev_obj.SetLDevBright(TalmeLin.GB_LED_Device.ATC700_CpuCooler, iTemp);
                        }
                        else if (_sp != -1)
                        {
                            gb_ldev_obj.SetLDevSpeed(TalmeLin.GB_LED_Device.ATC700_CpuCooler, iTemp);
                        }
                        else
                        {
                            gb_ldev_obj.SetLDevColor(TalmeLin.GB_LED_Device.ATC700_CpuCooler, _color, true);
                        }
                    }
                    if (gb_ldev_obj.XM300_CanControl == true)
                    {
                        if (_mode != -1)
                        {
                            gb_ldev_obj.SetLDevMode(TalmeLin.GB_LED_Device.XM300_Mouse, _mode);
                        }
                        else if (_bright != -1)
                        {
                            gb_ldev_obj.SetLDevBright(TalmeLin.GB_LED_Device.XM300_Mouse, iTemp);
                        }
                        else if (_sp != -1)
                        {
                            gb_ldev_obj.SetLDevSpeed(TalmeLin.GB_LED_Device.XM300_Mouse, iTemp);
                        }
                        else
                        {
                            gb_ldev_obj.SetLDevColor(TalmeLin.GB_LED_Device.XM300_Mouse, _color, true);
                        }
                    }
                    if (gb_ldev_obj.XK700_CanControl == true)
                    {
                        if (_mode != -1)
                        {
                            // This device takes a different code for one mode: 3 is sent as 5, and
                            // every other mode value is passed through unchanged.
                            int iMD = (_mode == 3) ? 5 : _mode;

                            gb_ldev_obj.SetLDevMode(TalmeLin.GB_LED_Device.XK700_Keyboard, iMD);
                        }
                        else if (_bright != -1)
                        {
                            gb_ldev_obj.SetLDevBright(TalmeLin.GB_LED_Device.XK700_Keyboard, iTemp);
                        }
                        else if (_sp != -1)
                        {
                            gb_ldev_obj.SetLDevSpeed(TalmeLin.GB_LED_Device.XK700_Keyboard, iTemp);
                        }
                        else
                        {
                            gb_ldev_obj.SetLDevColor(TalmeLin.GB_LED_Device.XK700_Keyboard, _color, true);
                        }
                    }
                    if (gb_ldev_obj.AC300W_CanControl == true)
                    {
                        if (_mode != -1)
                        {
                            gb_ldev_obj.SetLDevMode(TalmeLin.GB_LED_Device.AC300W_Case, _mode);
                        }
                        else if (_bright != -1)
                        {
                            gb_ldev_obj.SetLDevBright(TalmeLin.GB_LED_Device.AC300W_Case, iTemp);
                        }
                        else if (_sp != -1)
                        {
                            gb_ldev_obj.SetLDevSpeed(TalmeLin.GB_LED_Device.AC300W_Case, iTemp);
                        }
                        else
                        {
                            gb_ldev_obj.SetLDevColor(TalmeLin.GB_LED_Device.AC300W_Case, _color, true);
                        }
                    }
                    if (gb_ldev_obj.LEDPAD_CanControl == true)
                    {
                        if (_mode != -1)
                        {
                            gb_ldev_obj.SetLDevMode(TalmeLin.GB_LED_Device.LED_PAD_P7, _mode);
                        }
                        else if (_bright != -1)
                        {
                            gb_ldev_obj.SetLDevBright(TalmeLin.GB_LED_Device.LED_PAD_P7, iTemp);
                        }
                        else if (_sp != -1)
                        {
                            gb_ldev_obj.SetLDevSpeed(TalmeLin.GB_LED_Device.LED_PAD_P7, iTemp);
                        }
                        else
                        {
                            gb_ldev_obj.SetLDevColor(TalmeLin.GB_LED_Device.LED_PAD_P7, _color, true);
                        }
                    }
                }
            }
            catch(System.Exception ex)
            {
                LogFile.wrLog("[ex648]: SyncGBLDev() Exception, " + ex.Message, true);
            }
        }

        /// <summary>
        /// Sends a mode and color to the two gsk_ldev_obj devices, the keyboard first and then the
        /// mouse. With a known lMode, each device gets a mode code and then a color: _clr when
        /// bSetColor is true, otherwise EasyState.DivColor. With LedMode.Unknown, only the color is
        /// sent. It does nothing unless the sync flag is set, the object exists and
        /// GskDevsConnected reports true.
        /// </summary>
        void SyncGskLDev(LedMode lMode, uint _clr, bool bSetColor = false)
        {
            // Shared by both device blocks, and set again by each switch before it is used.
            uint uMode = 0;
            if(bSyncGskLedDevs == false)
            {
                return;
            }

            if(gsk_ldev_obj == null)
            {
                return;
            }

            if(gsk_ldev_obj.GskDevsConnected() == false)
            {
                return;
            }

            if (lMode != LedMode.Unknown)
            {
                if (gsk_ldev_obj.KM780_CanControl == true)
                {
                    // Still, Breath and Auto map to the keyboard codes 0, 4 and 9. Beat and any
                    // other mode return from the whole method, so the mouse block below is skipped
                    // as well.
                    switch(lMode)
                    {
                        case LedMode.StillMode:
                            uMode = 0;
                            break;
                        case LedMode.BreathMode:
                            uMode = 4;
                            break;
                        case LedMode.AutoMode:
                            uMode = 9;
                            break;
                        case LedMode.BeatMode:
                        default:
                            return;
                    }

                    gsk_ldev_obj.SetLedMode(GSKillLedDevice.GskDevice.Keyboard_KM780, uMode);

                    if (bSetColor == true)
                    {
                        // The keyboard gets its color through ToGskColorFormat with the red and
                        // blue bytes swapped, while the mouse below gets the value as passed.
                        gsk_ldev_obj.SetLedColor(GSKillLedDevice.GskDevice.Keyboard_KM780, ToGskColorFormat(_clr));
                    }
                    else
                    {
                        // The ARGB int from DivColor is cast to uint, which keeps its bits, before
                        // the byte swap is applied.
                        gsk_ldev_obj.SetLedColor(GSKillLedDevice.GskDevice.Keyboard_KM780, ToGskColorFormat((uint)EasyState.DivColor.ToArgb()));
                    }
                }

                if(gsk_ldev_obj.MX780_CanControl == true)
                {
                    // The mouse accepts only Still (0) and Breath (2). Any other mode returns
                    // here, after the keyboard has already been updated.
                    switch(lMode)
                    {
                        case LedMode.StillMode:
                            uMode = 0;
                            break;
                        case LedMode.BreathMode:
                            uMode = 2;
                            break;
                        default:
                            return;
                    }

                    gsk_ldev_obj.SetLedMode(GSKillLedDevice.GskDevice.Mouse_MX780, uMode);

                    if(bSetColor == true)
                    {
                        gsk_ldev_obj.SetLedColor(GSKillLedDevice.GskDevice.Mouse_MX780, _clr);
                    }
                    else
                    {
                        gsk_ldev_obj.SetLedColor(GSKillLedDevice.GskDevice.Mouse_MX780, (uint)EasyState.DivColor.ToArgb());
                    }
                }
            }
            else
            {
                if (gsk_ldev_obj.KM780_CanControl == true)
                {
                    gsk_ldev_obj.SetLedColor(GSKillLedDevice.GskDevice.Keyboard_KM780, ToGskColorFormat(_clr));
                }

                if (gsk_ldev_obj.MX780_CanControl == true)
                {
                    gsk_ldev_obj.SetLedColor(GSKillLedDevice.GskDevice.Mouse_MX780, _clr);
                }
            }
        }

        /// <summary>
        /// Sends a mode and color, or just a color, to every cm_ldev_obj device whose CanControl
        /// flag is true. It does nothing unless bSyncCMLedDevs is set, the object exists and
        /// CmDevsConnected reports true.
        /// </summary>
        void SyncCoolerMasterLDev(LedMode lMode, uint _clr)
        {
            // Initialised to Still, but a known lMode always overwrites it or returns, so this
            // value is never sent as a default.
            CoolerMasterLedDevice.CM_LED_Mode cmMode = CoolerMasterLedDevice.CM_LED_Mode.Still;

            if(bSyncCMLedDevs == false)
            {
                return;
            }

            if(cm_ldev_obj == null)
            {
                return;
            }

            if(cm_ldev_obj.CmDevsConnected() == false)
            {
                return;
            }

            if(lMode != LedMode.Unknown)
            {
                // Only Still and Auto have an equivalent here (Still and Cycle). Any other known
                // mode returns before any device is touched.
                switch(lMode)
                {
                    case LedMode.StillMode:
                        cmMode = CoolerMasterLedDevice.CM_LED_Mode.Still;
                        break;
                    case LedMode.AutoMode:
                        cmMode = CoolerMasterLedDevice.CM_LED_Mode.Cycle;
                        break;
                    default:
                        return;
                }

                if(cm_ldev_obj.DEV_MKeys_L_CanControl == true)
                {
                    // The color goes along with the mode in the same call, so one call per device
                    // sets both.
                    cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_L, cmMode, _clr);
                }
                if(cm_ldev_obj.DEV_MKeys_S_CanControl == true)
                {
                    cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_S, cmMode, _clr);
                }
                if(cm_ldev_obj.DEV_MKeys_L_White_CanControl == true)
                {
                    cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_L_White, cmMode, _clr);
                }
                if(cm_ldev_obj.DEV_MKeys_M_White_CanControl == true)
                {
                    cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_M_White, cmMode, _clr);
                }
                if(cm_ldev_obj.DEV_MMouse_L_CanControl == true)
                {
                    cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MMouse_L, cmMode, _clr);
                }
                if(cm_ldev_obj.DEV_MMouse_S_CanControl == true)
                {
                    cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MMouse_S, cmMode, _clr);
                }
                if(cm_ldev_obj.DEV_MKeys_M_CanControl == true)
                {
                    cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_M, cmMode, _clr);
                }
                if(cm_ldev_obj.DEV_MKeys_S_White_CanControl == true)
                {
                    cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_S_White, cmMode, _clr);
                }
                if(cm_ldev_obj.DEV_MMouse_520_CanControl == true)
                {
                    cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MM520, cmMode, _clr);
                }
                if(cm_ldev_obj.DEV_MMouse_530_CanControl == true)
                {
                    cm_ldev_obj.SetLedMode(CoolerMasterLedDevice.CM_LED_Device.DEV_MM530, cmMode, _clr);
                }
            }
            else
            {
                if (cm_ldev_obj.DEV_MKeys_L_CanControl == true)
                {
                    cm_ldev_obj.SetLedColor(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_L, _clr);
                }
                if (cm_ldev_obj.DEV_MKeys_S_CanControl == true)
                {
                    cm_ldev_obj.SetLedColor(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_S, _clr);
                }
                if (cm_ldev_obj.DEV_MKeys_L_White_CanControl == true)
                {
                    cm_ldev_obj.SetLedColor(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_L_White, _clr);
                }
                if (cm_ldev_obj.DEV_MKeys_M_White_CanControl == true)
                {
                    cm_ldev_obj.SetLedColor(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_M_White, _clr);
                }
                if (cm_ldev_obj.DEV_MMouse_L_CanControl == true)
                {
                    cm_ldev_obj.SetLedColor(CoolerMasterLedDevice.CM_LED_Device.DEV_MMouse_L, _clr);
                }
                if (cm_ldev_obj.DEV_MMouse_S_CanControl == true)
                {
                    cm_ldev_obj.SetLedColor(CoolerMasterLedDevice.CM_LED_Device.DEV_MMouse_S, _clr);
                }
                if (cm_ldev_obj.DEV_MKeys_M_CanControl == true)
                {
                    cm_ldev_obj.SetLedColor(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_M, _clr);
                }
                if (cm_ldev_obj.DEV_MKeys_S_White_CanControl == true)
                {
                    cm_ldev_obj.SetLedColor(CoolerMasterLedDevice.CM_LED_Device.DEV_MKeys_S_White, _clr);
                }
                if (cm_ldev_obj.DEV_MMouse_520_CanControl == true)
                {
                    cm_ldev_obj.SetLedColor(CoolerMasterLedDevice.CM_LED_Device.DEV_MM520, _clr);
                }
                if (cm_ldev_obj.DEV_MMouse_530_CanControl == true)
                {
                    cm_ldev_obj.SetLedColor(CoolerMasterLedDevice.CM_LED_Device.DEV_MM530, _clr);
                }
            }
        }

        /// <summary>
        /// Drives the two cr_ldev_obj devices, DEV_M04 and then DEV_K08, after the same flag, null
        /// and connection checks as the other Sync methods. Still and Breath map to Still and
        /// Pulse, and any other known mode returns without a call. LedMode.Unknown sends the color
        /// with the Unknown device mode. Every call passes the same trailing 2000.
        /// </summary>
        void SyncCreativeLDev(LedMode lMode, uint _color, bool bSetColor = false)
        {
            CreativeLedDevice.CR_LED_Mode ledMode = CreativeLedDevice.CR_LED_Mode.Still;

            if(bSyncCRLedDevs == false)
            {
                return;
            }

            if(cr_ldev_obj == null)
            {
                return;
            }

            if(cr_ldev_obj.CRDevsConnected() == false)
            {
                return;
            }

            if (lMode != LedMode.Unknown)
            {
                switch(lMode)
                {
                    case LedMode.StillMode:
                        ledMode = CreativeLedDevice.CR_LED_Mode.Still;
                        break;
                    case LedMode.BreathMode:
                        ledMode = CreativeLedDevice.CR_LED_Mode.Pulse;
                        break;
                    default:
                        return;
                }

                // With bSetColor the color is sent together with the mode. Otherwise 0 and false
                // are passed in place of the color and its flag.
                if(bSetColor)
                {
                    cr_ldev_obj.SetLedMode(CreativeLedDevice.CR_LED_Device.DEV_M04, ledMode, _color, true, 2000);
                    cr_ldev_obj.SetLedMode(CreativeLedDevice.CR_LED_Device.DEV_K08, ledMode, _color, true, 2000);
                }
                else
                {
                    cr_ldev_obj.SetLedMode(CreativeLedDevice.CR_LED_Device.DEV_M04, ledMode, 0, false, 2000);
                    cr_ldev_obj.SetLedMode(CreativeLedDevice.CR_LED_Device.DEV_K08, ledMode, 0, false, 2000);
                }
            }
            else
            {
                cr_ldev_obj.SetLedMode(CreativeLedDevice.CR_LED_Device.DEV_M04, CreativeLedDevice.CR_LED_Mode.Unknown, _color, true, 2000);
                cr_ldev_obj.SetLedMode(CreativeLedDevice.CR_LED_Device.DEV_K08, CreativeLedDevice.CR_LED_Mode.Unknown, _color, true, 2000);
            }
        }

        /// <summary>
        /// Forces both cr_ldev_obj devices to Still with the given color, after the same flag, null
        /// and connection checks as SyncCreativeLDev, whatever mode was chosen before.
        /// </summary>
        void PollingCreativeLDev(uint _color)
        {
            if(bSyncCRLedDevs == false)
            {
                return;
            }

            if(cr_ldev_obj == null)
            {
                return;
            }

            if(cr_ldev_obj.CRDevsConnected() == false)
            {
                return;
            }

            cr_ldev_obj.SetLedMode(CreativeLedDevice.CR_LED_Device.DEV_M04, CreativeLedDevice.CR_LED_Mode.Still, _color, true, 2000);
            cr_ldev_obj.SetLedMode(CreativeLedDevice.CR_LED_Device.DEV_K08, CreativeLedDevice.CR_LED_Mode.Still, _color, true, 2000);
        }
        #endregion

        #region Color Convert function
        /// <summary>
        /// Turns 0xAARRGGBB into 0x00BBGGRR: red and blue swap places, green stays, and alpha is
        /// dropped. For example 0xFF112233 gives R = 0x11, G = 0x2200 and B = 0x330000, which sum
        /// to 0x332211.
        /// </summary>
        uint ToGskColorFormat(uint _c)
        {
            uint uRes = 0;
            uint uR = 0;
            uint uG = 0;
            uint uB = 0;

            uR = _c & 0x00FF0000;
            uR >>= 16;
            uG = _c & 0x0000FF00;
            uB = _c & 0x000000FF;
            uB <<= 16;

            // The three masked parts do not overlap, so adding them gives the same result as
            // OR-ing them.
            uRes = uG + uB + uR;
            return uRes;
        }
        #endregion

        /// <summary>
        /// Re-applies the stored default calibration for one pin header through
        /// MCU.RGB_Calibration. With two headers it uses lstMcu[4]; iDivi 0 selects division 0, and
        /// any other value selects division 1. With one header it uses lstMcu[0] and division 1,
        /// and ignores iDivi. For other header counts nothing is done. It always returns 0.
        /// </summary>
        uint RestorePinHeaderDefault(int iDivi)
        {
            uint uRes = 0;

            if (NumOfPH == 2)
            {
                // Indexing lstMcu[4] requires the list to hold at least five entries whenever
                // NumOfPH is 2.
                MCU mcu = lstMcu[4];

                if (iDivi == 0)
                {
                    // A phMcuAddr of 0 is taken to mean that no default record is loaded, so the
                    // call is skipped.
                    if (defPH_58_D0.phMcuAddr != 0)
                    {
                        mcu.RGB_Calibration(0, defPH_58_D0);
                    }
                }
                else
                {
                    if (defPH_58_D1.phMcuAddr != 0)
                    {
                        mcu.RGB_Calibration(1, defPH_58_D1);
                    }
                }
            }
            else if (NumOfPH == 1)
            {
                if (defPH_50_D1.phMcuAddr != 0)
                {
                    MCU mcu = lstMcu[0];

                    mcu.RGB_Calibration(1, defPH_50_D1);
                }
            }

            return uRes;
        }

        /// <summary>
        /// Applies the current pinHeader records in the same way as RestorePinHeaderDefault, except
        /// that with two headers both divisions are sent, division 0 first. Records whose phMcuAddr
        /// is 0 are skipped. It always returns 0.
        /// </summary>
        uint RGB_Calibration()
        {
            uint uRes = 0;

            if (NumOfPH == 2)
            {
                MCU mcu = lstMcu[4];

                if(pinHeader_58_D0.phMcuAddr != 0)
                {
                    mcu.RGB_Calibration(0, pinHeader_58_D0);
                }

                if(pinHeader_58_D1.phMcuAddr != 0)
                {
                    mcu.RGB_Calibration(1, pinHeader_58_D1);
                }
            }
            else if(NumOfPH == 1)
            {
                if (pinHeader_50_D1.phMcuAddr != 0)
                {
                    MCU mcu = lstMcu[0];
                    mcu.RGB_Calibration(1, pinHeader_50_D1);
                }
            }
            return uRes;
        }

        /// <summary>
        /// ReadCalData must succeed (return 0) before calibration runs. A non-zero result is passed
        /// back unchanged and no MCU call is made.
        /// </summary>
        uint RGB_Calibration_Task()
        {
            uint uRes = 0;

            uRes = ReadCalData();

            if (uRes == 0)
            {
                uRes = RGB_Calibration();
            }

            return uRes;
        }

        /// <summary>
        /// Stores one pin header's calibration as "address_division_R_G_B_W" under PH_1 for
        /// division 0 and PH_2 for any other division. The address is written in hex, so an address
        /// of 171 appears as "AB". The W field is set from bSeeWhite on _ph before formatting. It
        /// returns ERROR_INVALID_OPERATION if the key is missing or a registry call throws, and 0
        /// otherwise.
        /// </summary>
        uint SaveCalibrationResult(PinHeader _ph, bool bSeeWhite)
        {
            uint uRes = 0;

            string sData = "";
            RegistryKey regKey = Registry.LocalMachine;
            string sAppRgb = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";

            // ph_W is written to _ph itself, not only to the string, so it is 1 or 0 according to
            // bSeeWhite.
            if (bSeeWhite == true)
            {
                _ph.ph_W = 1;
            }
            else
            {
                _ph.ph_W = 0;
            }

            // {0:X} writes the address in uppercase hex, while the division and the R, G, B and W
            // values stay decimal.
            sData = string.Format("{0:X}_{1}_{2}_{3}_{4}_{5}", _ph.phMcuAddr, _ph.phDivision,
                _ph.ph_R, _ph.ph_G, _ph.ph_B, _ph.ph_W);

            try
            {
                regKey = regKey.OpenSubKey(sAppRgb, true);

                if(regKey != null)
                {
                    if(_ph.phDivision == 0)
                    {
                        regKey.SetValue("PH_1", sData);
                    }
                    else
                    {
                        regKey.SetValue("PH_2", sData);
                    }
                }
                else
                {
                    // Unlike the PH load and save methods, a missing key here is reported to the
                    // caller as an error instead of being treated as success.
                    uRes = ERROR_INVALID_OPERATION;
                }
            }
            catch (System.Exception ex)
            {
                uRes = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex244]: SaveCalibrationResult(), " + ex.Message, true);
            }

            return uRes;
        }
    }
}
