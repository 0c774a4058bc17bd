/*
 * Tests whether a global LED division index belongs to a given device. It also maps device and
 * pattern values onto the keys and modes that lower-level calls expect. Each range test reads a
 * start-index field, where -1 means the device has no divisions, and accepts the half-open range
 * from that start up to start plus the device's division count. Most counts are fixed numbers, but
 * a few come from shared state: the graphics types in gb_led_periphs,
 * monitor_led_obj.DevicesCount, and eneRams times eneLeds. The start-index fields and dicMiscDevs
 * are only read here, so they must be filled before any of these checks give useful answers.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Norrano.ULightingEffects;
using Norrano.ULightingEffects.Devices;


using Norrano.EnvironmentControl;

using System.Runtime.Remoting.Messaging;
using LedLib2.JalmeVik;
using LedLib2.GSKillLedDevice;
using LedLib2.CreativeLedDevice;
using LedLib2.LedDevsUseIT8295;
using System.Timers;
using System.Windows.Interop;
using System.Net.NetworkInformation;

namespace LedLib2
{
    public partial class LedObject
    {
        #region private method

        #region Version control and read equipment config

        /// <summary>
        /// Card slot select_card (0 to 3) picks both the start index and the graphics type reported
        /// for that slot. The type then sets how many divisions the card owns. Returns false if
        /// gb_led_periphs is null, the slot is out of range, the slot's start index is -1, or the
        /// type is not an N20 variant. Example: VGA1_StartIdx = 40 with an N20 fan card gives 26
        /// divisions, so 40 to 65 are true and 66 is false.
        /// </summary>
        private bool IsN20Divs(int iDivs, int select_card = 0)
        {
            int iTotal = 0, iStLen = 0;
            GB_LED_PERIPHERALS _P_ = GB_LED_PERIPHERALS.DEVICE_UNKNOWN;

            if (null == gb_led_periphs)
                return false;
            // Each slot pairs its own start field with its own graphics type property. A card in
            // slot 2 is therefore judged only by VGA3_StartIdx and Graphics3Type.
            switch (select_card)
            {
                case 0:
                    if (-1 == VGA1_StartIdx)
                        return false;
                    _P_ = gb_led_periphs.GraphicsType;
                    iStLen = VGA1_StartIdx;
                    break;
                case 1:
                    if (-1 == VGA2_StartIdx)
                        return false;
                    _P_ = gb_led_periphs.Graphics2Type;
                    iStLen = VGA2_StartIdx;
                    break;
                case 2:
                    if (-1 == VGA3_StartIdx)
                        return false;
                    _P_ = gb_led_periphs.Graphics3Type;
                    iStLen = VGA3_StartIdx;
                    break;
                case 3:
                    if (-1 == VGA4_StartIdx)
                        return false;
                    _P_ = gb_led_periphs.Graphics4Type;
                    iStLen = VGA4_StartIdx;
                    break;
                default:
                    return false;
            }

            // The numbered _2 to _4 variants share the counts of the base type: fan cards 16 + 10
            // = 26, WC cards 16 + 3 = 19, and WO cards 2.
            switch (_P_)
            {
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_2:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK_2:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_3:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK_3:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_4:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_FAN_NO_BK_4:
                    iTotal = 16 + 10;
                    break;
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC_2:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC_3:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WC_4:
                    iTotal = 16 + 3;
                    break;
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO_2:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO_3:
                case JalmeVik.GB_LED_PERIPHERALS.DEVICE_VGA_N20_WO_4:
                    iTotal = 2;
                    break;
                default:
                    return false;
            }

            // The upper bound is exclusive, so start + iTotal is the first division of whatever
            // follows.
            if (iDivs >= iStLen && iDivs < (iStLen + iTotal))
                return true;

            return false;
        }

        /// <summary>
        /// Only slots 0 and 1 are accepted. Unlike the other card checks, this one reads neither
        /// gb_led_periphs nor the card type; it looks only at the start index. The count comes from
        /// N20x_Max_Div, so callers decide beforehand that the card really is this model.
        /// </summary>
        private bool IsN208SAXDivs(int iDivs, int select_card = 0)
        {
            int  iStLen = 0;
            if (0 == select_card)
            {
                if (-1 == VGA1_StartIdx)
                    return false;
                iStLen = VGA1_StartIdx;
            }
            else if (1 == select_card)
            {
                if (-1 == VGA2_StartIdx)
                    return false;
                iStLen = VGA2_StartIdx;
            }
            else
                return false;

            // Example: VGA2_StartIdx = 30 with select_card = 1 accepts 30 up to 30 + N20x_Max_Div
            // - 1.
            if (iDivs >= iStLen && iDivs < (iStLen + N20x_Max_Div))
                return true;

            return false;
        }

        /// <summary>
        /// Returns true only if _p is the exact type reported for the chosen slot and iDivs falls
        /// inside that card's range. A mismatched type, a missing card (-1), a null gb_led_periphs,
        /// or a slot outside 0 to 3 all give false.
        /// </summary>
        private bool IsGraphicDivs(GB_LED_PERIPHERALS _p, int iDivs, int select_card = 0)
        {
            int iTotal = 0, iStLen = 0;

            if (null == gb_led_periphs)
                return false;

            // The type comparison sits in the same test as the -1 check, so asking about an N30
            // while the slot holds another model fails before any count is chosen.
            switch (select_card)
            {
                case 0:
                    if (_p != gb_led_periphs.GraphicsType || -1 == VGA1_StartIdx)
                        return false;
                    iStLen = VGA1_StartIdx;
                    break;
                case 1:
                    if (_p != gb_led_periphs.Graphics2Type || -1 == VGA2_StartIdx)
                        return false;
                    iStLen = VGA2_StartIdx;
                    break;
                case 2:
                    if (_p != gb_led_periphs.Graphics3Type || -1 == VGA3_StartIdx)
                        return false;
                    iStLen = VGA3_StartIdx;
                    break;
                case 3:
                    if (_p != gb_led_periphs.Graphics4Type || -1 == VGA4_StartIdx)
                        return false;
                    iStLen = VGA4_StartIdx;
                    break;
                default:
                    return false;
            }

            // Division counts per N30 variant: 9 for the base card, 2 for WO, 4 for WC and 3RING,
            // 8 for the N307 SELTEVIA. Any other type, N20 included, is not handled here.
            switch (_p)
            {
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_2:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_3:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_4:
                    iTotal = 9;
                    break;
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO_2:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO_3:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WO_4:
                    iTotal = 2;
                    break;
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC:
                case GB_LED_PERIPHERALS.DEVICE_VGA_3RING:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC_2:
                case GB_LED_PERIPHERALS.DEVICE_VGA_3RING_2:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC_3:
                case GB_LED_PERIPHERALS.DEVICE_VGA_3RING_3:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N30_WC_4:
                case GB_LED_PERIPHERALS.DEVICE_VGA_3RING_4:
                    iTotal = 4;
                    break;
                case GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA_2:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA_3:
                case GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA_4:
                    iTotal = 8;
                    break;

                default:
                    return false;
            }


            // Example: an N30 base card with VGA1_StartIdx = 10 owns 9 divisions, so 10 to 18 are
            // true.
            if (iDivs >= iStLen && iDivs < (iStLen + iTotal))
                return true;

            return false;
        }

        /// <summary>
        /// Unlike the fixed-size devices, the range here grows with the number of monitors, at two
        /// divisions per monitor. Example: AOR_Monitor_StartIdx = 100 with three monitors accepts
        /// 100 to 105. monitor_led_obj is read without a null test, so it must exist whenever the
        /// start index is not -1.
        /// </summary>
        private bool IsSelteviaMinitorDivs(int iDivs)
        {
            if (-1 == AOR_Monitor_StartIdx)
                return false;

            if (iDivs >= AOR_Monitor_StartIdx && iDivs < AOR_Monitor_StartIdx + monitor_led_obj.DevicesCount * 2)          // 2 == DIVs_Cont_Of_Monitor
                return true;

            return false;
        }

        /// <summary>
        /// The M4 range is 5 + 2 = 7 divisions. Example: start 50 accepts 50 to 56.
        /// </summary>
        private bool IsSelteviaM4Divs(int iDivs)
        {
            if (-1 == AOR_M_M4_StartIdx)
                return false;

            if (iDivs >= AOR_M_M4_StartIdx && iDivs < AOR_M_M4_StartIdx + 5 + 2)          // 5: six power, 2:Logo of M4
                return true;

            return false;
        }

        /// <summary>
        /// The M5 range is 15 + 8 = 23 divisions, plus a trailing 0 that reserves nothing yet.
        /// Example: start 60 accepts 60 to 82.
        /// </summary>
        private bool IsSelteviaM5Divs(int iDivs)
        {
            if (-1 == AOR_M_M5_StartIdx)
                return false;

            if (iDivs >= AOR_M_M5_StartIdx && iDivs < AOR_M_M5_StartIdx + 15 + 8 + 0)    // 15: fan is 05 divisions, 8 = 2 logo + 3 VGA-Porun + 3 VGA-switch. 0: future LED device
                return true;

            return false;
        }

        /// <summary>
        /// Every keyboard layout covers 6 * 22 = 132 divisions. Example: start 200 accepts 200 to
        /// 331.
        /// </summary>
        private bool IsSelteviaKBDivs(int iDivs)
        {
            bool bRes = false;
            // The else-if chain stops at the first layout whose start index is set, in this fixed
            // order (XK700, then K7, K9, K1). If two layouts were ever set at once, only the
            // earlier one in the chain would be checked. When none is set, bRes stays false.
            if (-1 != AOR_K_XK700_104K_StartIdx )
            {
                if (iDivs >= AOR_K_XK700_104K_StartIdx && iDivs < AOR_K_XK700_104K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if (-1 != AOR_K_XK700_105K_StartIdx)
            {
                if (iDivs >= AOR_K_XK700_105K_StartIdx && iDivs < AOR_K_XK700_105K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if (-1 != AOR_K_XK700_106K_StartIdx)
            {
                if (iDivs >= AOR_K_XK700_106K_StartIdx && iDivs < AOR_K_XK700_106K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if (-1 != AOR_K_XK700_109K_StartIdx)
            {
                if (iDivs >= AOR_K_XK700_109K_StartIdx && iDivs < AOR_K_XK700_109K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if (-1 != AOR_K_K7_104K_StartIdx)
            {
                if (iDivs >= AOR_K_K7_104K_StartIdx && iDivs < AOR_K_K7_104K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if (-1 != AOR_K_K7_105K_StartIdx)
            {
                if (iDivs >= AOR_K_K7_105K_StartIdx && iDivs < AOR_K_K7_105K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if (-1 != AOR_K_K7_106K_StartIdx)
            {  
                if (iDivs >= AOR_K_K7_106K_StartIdx && iDivs < AOR_K_K7_106K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if ( -1 != AOR_K_K7_109K_StartIdx)
            {
                if (iDivs >= AOR_K_K7_109K_StartIdx && iDivs < AOR_K_K7_109K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if (-1 != AOR_K_K9_104K_StartIdx)
            {
                if (iDivs >= AOR_K_K9_104K_StartIdx && iDivs < AOR_K_K9_104K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if (-1 != AOR_K_K9_105K_StartIdx)
            {
                if (iDivs >= AOR_K_K9_105K_StartIdx && iDivs < AOR_K_K9_105K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if (-1 != AOR_K_K1_104K_StartIdx)            
            {
                if (iDivs >= AOR_K_K1_104K_StartIdx && iDivs < AOR_K_K1_104K_StartIdx + 6 * 22)
                    bRes = true;
            }
            else if (-1 != AOR_K_K1_105K_StartIdx)
            {
                if (iDivs >= AOR_K_K1_105K_StartIdx && iDivs < AOR_K_K1_105K_StartIdx + 6 * 22)
                    bRes = true;
            }


            return bRes;
        }

        /// <summary>
        /// 3 fans times 3 divisions gives 9. Example: start 20 accepts 20 to 28.
        /// </summary>
        private bool IsSelteviaATC800Divs(int iDivs)
        {
            if (-1 == AOR_X_ATC800_StartIdx)
                return false;

            if (iDivs >= AOR_X_ATC800_StartIdx && iDivs < AOR_X_ATC800_StartIdx + 3 * 3)          // 3 Fans, 3 LED DIVs/Fan
                return true;

            return false;
        }

        /// <summary>
        /// 2 fans times 3 divisions plus 2 pump divisions gives 8. Example: start 70 accepts 70 to
        /// 77.
        /// </summary>
        private bool IsSelteviaAIODivs(int iDivs)
        {
            if (-1 == AOR_X_AIO_StartIdx)
                return false;

            if (iDivs >= AOR_X_AIO_StartIdx && iDivs < AOR_X_AIO_StartIdx + 2 * 3 + 2)          // 2 Fans, 3 LED DIVs/Fan, 2:2 LED DIVs/Pump
                return true;

            return false;
        }

        /// <summary>
        /// Same 8-division layout as IsSelteviaAIODivs, but it uses its own start field, so both
        /// coolers can hold separate ranges.
        /// </summary>
        private bool IsSelteviaAIOV2Divs(int iDivs)
        {
            if (-1 == AOR_X_AIOV2_StartIdx)
                return false;

            if (iDivs >= AOR_X_AIOV2_StartIdx && iDivs < AOR_X_AIOV2_StartIdx + 2 * 3 + 2)          // 2 Fans, 3 LED DIVs/Fan, 2:2 LED DIVs/Pump
                return true;

            return false;
        }

        /// <summary>
        /// A flat count of 9 divisions from AOR_X_AIOV2H_StartIdx. Example: start 5 accepts 5 to
        /// 13.
        /// </summary>
        private bool IsSelteviaAIOV2HDivs(int iDivs)
        {
            if (-1 == AOR_X_AIOV2H_StartIdx)
                return false;

            if (iDivs >= AOR_X_AIOV2H_StartIdx && iDivs < AOR_X_AIOV2H_StartIdx + 9)
                return true;

            return false;
        }

        /// <summary>
        /// 6 fan divisions plus 2 logo divisions gives 8.
        /// </summary>
        private bool IsSelteviaAIOV2EXDivs(int iDivs)
        {
            if (-1 == AOR_X_AIOV2EX_StartIdx)
                return false;

            if (iDivs >= AOR_X_AIOV2EX_StartIdx && iDivs < AOR_X_AIOV2EX_StartIdx + 6 + 2)          // 2 Fans, 3 LED DIVs/Fan,  2:1 logo of CPU and VGA
                return true;

            return false;
        }

        /// <summary>
        /// GB_P1200W is the only device handled. It owns two divisions, so a start of 12 accepts 12
        /// and 13. Any other exDev returns false without reading a start index. bRes starts true,
        /// so reaching the end means every earlier test passed.
        /// </summary>
        private bool IsRgbDeviceDivis(ExtLedDev exDev, int iDivis, int dev_idx = 0)
        {
            bool bRes = true;
            if (ExtLedDev.GB_P1200W == exDev)
            {
                if (-1 == AOR_X_P1200W_StartIdx)
                    return false;

                if (iDivis < AOR_X_P1200W_StartIdx || iDivis >= AOR_X_P1200W_StartIdx + 2)
                    return false;
            }
            else
            {
                return false;
            }

            return bRes;
        }

        /// <summary>
        /// 4 RAM divisions plus 4 logo divisions gives 8. Example: start 90 accepts 90 to 97.
        /// </summary>
        private bool IsSeltevia208TIXEBDivs(int iDivs)
        {
            if (-1 == AOR_X_208TIXEB_StartIdx)
                return false;

            if (iDivs >= AOR_X_208TIXEB_StartIdx && iDivs < (AOR_X_208TIXEB_StartIdx + 4 + 4))          // 4: RAM LED, 4: Logo front and back
                return true;

            return false;
        }

        /// <summary>
        /// The count is modules times LEDs per module. Example: eneRams = 4, eneLeds = 5 and
        /// EneLed_StartIdx = 0 accept 0 to 19. If either factor is 0, the range is empty and the
        /// result is always false.
        /// </summary>
        private bool IsEneRamDivs(int iDivs)
        {
            if (-1 == EneLed_StartIdx)
                return false;

            if (iDivs >= EneLed_StartIdx && iDivs < EneLed_StartIdx + eneRams * eneLeds)
                return true;

            return false;
        }

        /// <summary>
        /// Translates an ExtLedDev into its UleMiscDeviceVendor key and returns the int stored in
        /// dicMiscDevs under that key. FLEXM maps to the ENE_DRAM key and EC_MousePad to
        /// ENE_KEYMOUSEPAD. -1 comes back only for device types not listed in the switch.
        /// </summary>
        private int GetEneLedDevsIndex(ExtLedDev lDev)
        {
            int tRes = -1;

            switch (lDev)
            {
                case ExtLedDev.Ene_Tech_PCIe_SSD:
                    // TryGetValue overwrites tRes with the default value 0 when the key is absent.
                    // So a listed device with no entry returns 0, not -1.
                    dicMiscDevs.TryGetValue(UleMiscDeviceVendor.ENE_PCIE_SSD, out tRes);
                    break;
                case ExtLedDev.JMICRON:
                    dicMiscDevs.TryGetValue(UleMiscDeviceVendor.JMICRON, out tRes);
                    break;
                case ExtLedDev.WD_AN1500:
                    dicMiscDevs.TryGetValue(UleMiscDeviceVendor.WD, out tRes);
                    break;
                case ExtLedDev.WD_D50:
                    dicMiscDevs.TryGetValue(UleMiscDeviceVendor.WD_DUAL, out tRes);
                    break;
                case ExtLedDev.FLEXM:
                    dicMiscDevs.TryGetValue(UleMiscDeviceVendor.ENE_DRAM, out tRes);
                    break;
                case ExtLedDev.EC_MousePad:
                    dicMiscDevs.TryGetValue(UleMiscDeviceVendor.ENE_KEYMOUSEPAD, out tRes);
                    break;
                case ExtLedDev.DATABYTE:
                    dicMiscDevs.TryGetValue(UleMiscDeviceVendor.DATABYTE, out tRes);
                    break;
                case ExtLedDev.SureFire:
                    dicMiscDevs.TryGetValue(UleMiscDeviceVendor.LIXING_SUREFIRE, out tRes);
                    break;
            }

            return tRes;
        }

        /// <summary>
        /// Reduces the detected keyboard model to a family value. All four K7 layouts give
        /// Keyboard_SELTEVIA_K7, and the two K9 layouts give Keyboard_SELTEVIA_K9. Every other
        /// model, and a null gb_led_periphs, gives ExtLedDev.None.
        /// </summary>
        private ExtLedDev GetAorKeyboardType()
        {
            ExtLedDev devType = ExtLedDev.None;
            if (null == gb_led_periphs)
                return devType;

            switch (gb_led_periphs.KeyboardType)
            {
                case GB_LED_PERIPHERALS.DEVICE_K_K7_104K:
                case GB_LED_PERIPHERALS.DEVICE_K_K7_105K:
                case GB_LED_PERIPHERALS.DEVICE_K_K7_106K:
                case GB_LED_PERIPHERALS.DEVICE_K_K7_109K:
                    devType = ExtLedDev.Keyboard_SELTEVIA_K7;
                    break;
                case GB_LED_PERIPHERALS.DEVICE_K_K9_104K:
                case GB_LED_PERIPHERALS.DEVICE_K_K9_105K:
                    devType = ExtLedDev.Keyboard_SELTEVIA_K9;
                    break;
                default:
                    break;
            }

            return devType;
        }

        /// <summary>
        /// Converts a PatternType into an N30_Pattern and sends it, with the color data and slot,
        /// to gb_led_periphs.AdvancedSetN30WaterMode for one division. gb_led_periphs is used
        /// without a null test. bSetN30Wat is only ever set to false, for patterns with no N30
        /// equivalent, so the caller must set it to true beforehand to learn whether anything was
        /// sent.
        /// </summary>
        private void AdvSetN30WatMode(int div, PatternType _pattern, List<LED_V4.Color_Sceenes_class> lstData, int select_card, ref bool bSetN30Wat)
        {
            switch (_pattern)
            {
                // Off shares the consistent mode with Still, so turning a division off depends on
                // the colors in lstData rather than on a separate mode.
                case PatternType.Still:
                case PatternType.Off:
                    gb_led_periphs.AdvancedSetN30WaterMode(div, N30_Pattern.TYPE_N30_CONSISTENT, lstData, select_card);
                    break;
                case PatternType.Breath:
                    gb_led_periphs.AdvancedSetN30WaterMode(div, N30_Pattern.TYPE_N30_PULSING, lstData, select_card);
                    break;
                case PatternType.Flash:
                    gb_led_periphs.AdvancedSetN30WaterMode(div, N30_Pattern.TYPE_N30_FLASH, lstData, select_card);
                    break;
                case PatternType.DFlash:
                    gb_led_periphs.AdvancedSetN30WaterMode(div, N30_Pattern.TYPE_N30_DUAL_FLASH, lstData, select_card);
                    break;
                // MixColor and Auto both become the same cycling mode.
                case PatternType.MixColor:
                case PatternType.Auto:
                    gb_led_periphs.AdvancedSetN30WaterMode(div, N30_Pattern.TYPE_N30_CYCLINGS, lstData, select_card);
                    break;
                case PatternType.VGA_WAVE:
                    gb_led_periphs.AdvancedSetN30WaterMode(div, N30_Pattern.TYPE_N30_WAVE, lstData, select_card);
                    break;
                case PatternType.VGA_THREE_COLOR_CYCLING:
                    gb_led_periphs.AdvancedSetN30WaterMode(div, N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS, lstData, select_card);
                    break;
                case PatternType.VGA_COLOR_SHIFT:
                    gb_led_periphs.AdvancedSetN30WaterMode(div, N30_Pattern.TYPE_N30_COLOR_SHIFT, lstData, select_card);
                    break;
                case PatternType.VGA_GRADIENT:
                    gb_led_periphs.AdvancedSetN30WaterMode(div, N30_Pattern.TYPE_N30_GRADIENT, lstData, select_card);
                    break;
                // For unmatched patterns, no call reaches the device, and the ref flag tells the
                // caller so.
                default:
                    bSetN30Wat = false;
                    break;
            }
        }
        #endregion
        #endregion

        #region private struct

        /// <summary>
        /// Pairs a type string with the time it was created.
        /// </summary>
        private struct EVT_LOG_DATA
        {
            public string sType;
            public DateTime tCreated;

            public EVT_LOG_DATA(string _type, DateTime _dt)
            {
                sType = _type;
                tCreated = _dt;
            }
        }

        /// <summary>
        /// Holds three integers that the constructor sets together: stMBid, stLid and case_no.
        /// </summary>
        private struct SpecialCaseInfo
        {
            public int stMBid;
            public int stLid;
            public int case_no;

            public SpecialCaseInfo(int _mbid_, int _stlid_, int _no_)
            {
                stMBid = _mbid_;
                stLid = _stlid_;
                case_no = _no_;
            }
        }

        #endregion
    }
}
