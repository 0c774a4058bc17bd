/*
 * Gives LedObject its LED panel and board controls. Most methods are thin pass-throughs to the
 * gb_led_periphs peripheral object and return its uint status, or 1 when that object is null. The
 * N30 panel query instead returns ERROR_INVALID_OPERATION, sets its outputs to -1 and logs
 * exceptions. SetLedMode_v4 picks a controller-specific setter by siv_Pid. SetDivLedEffect
 * converts the shared LedMode enum into the IT8295 or IT8297 mode enum before it writes one
 * division.
 */
using System;
using System.Windows;
using LedLib2.JalmeVik;

namespace LedLib2

{
    public partial class LedObject

    {
        public uint SetAIOPanel(int _idx, int _mode, int _sp, int _bri, uint _c1, uint _c2)
        {
            // A null peripheral object gives status 1 without any call; the same guard is repeated
            // in the pass-throughs below.
            if (gb_led_periphs == null) return 1;
            return gb_led_periphs.call_GvAIOPanelSet(_idx, _mode, _sp, _bri, _c1, _c2);
        }


        public uint SetAIOV2Panel(int _idx, int _mode, uint _c1, uint _c2)
        {
            if (gb_led_periphs == null) return 1;
            return gb_led_periphs.call_GvAIOV2PanelSet(_idx, _mode, _c1, _c2);
        }

        public uint AIOV2LedFanCountGet(int _idx, ref int fan_count)
        {
            if (gb_led_periphs == null) return 1;
            return gb_led_periphs.call_GvAIOV2LedFanCountGet(_idx, ref fan_count);
        }

        public uint AIOV2LedFanCountSet(int _idx, int fan_count)
        {
            if (gb_led_periphs == null) return 1;
            return gb_led_periphs.call_GvAIOV2LedFanCountSet(_idx, fan_count);
        }


        public uint GvAIOV2GetPanelMode(int _idx, ref int _mode, ref int _disp_item)
        {
            if (gb_led_periphs == null) return 1;
            return gb_led_periphs.call_GvAIOV2GetPanelMode(_idx, ref _mode, ref _disp_item);
        }


        public uint GvAC700GCheckMBLed(ref int connected)
        {
            if (gb_led_periphs == null) return 1;
            return gb_led_periphs.call_GvAC700GCheckMBLed(ref connected);
        }


        public uint GvAC700GSetLedSource(int _source)
        {
            if (gb_led_periphs == null) return 1;
            return gb_led_periphs.call_GvAC700GSetLedSource(_source);
        }


        public uint GvAC700GGetLedSource(ref int _source)
        {
            if (gb_led_periphs == null) return 1;
            return gb_led_periphs.call_GvAC700GGetLedSource(ref _source);
        }


        public uint GetVgaN30PanelMode(int iID, ref int iMode, ref int DispItem)
        {
            // Starts as ERROR_INVALID_OPERATION, so a null peripheral returns it. If the call
            // throws, the assignment never happens, so the result is also ERROR_INVALID_OPERATION.
            uint iRetVal = ERROR_INVALID_OPERATION;

            if (gb_led_periphs == null)
            {
                // Both outputs become -1 so a caller can tell that no valid mode was read.
                iMode = -1;
                DispItem = -1;
                return iRetVal;
            }

            try
            {
                iRetVal = gb_led_periphs.call_GvVGAN30GetPanelMode(iID, ref iMode, ref DispItem);
            }
            catch (Exception ex2)
            {
                // Only iMode is reset here; DispItem is not touched on this path.
                iMode = -1;
                LogFile.wrLog("[ex841]: GetVgaN30PanelMode(), " + ex2.Message, false);
            }

            return iRetVal;
        }

        public uint GvP1200WGetPanelMode(int _idx, ref int _mode)
        {
            if (gb_led_periphs == null) return 1;
            return gb_led_periphs.call_GvP1200WGetPanelMode(_idx, ref _mode);
        }

        public uint SetP1200WPanel(int _idx, int _mode)
        {
            if (gb_led_periphs == null) return 1;
            return gb_led_periphs.call_GvP1200WPanelSet(_idx, _mode);
        }



        public bool SetLedMode_v4(bool bSetAll, int iMcu, int iDivision, LedMode LMode)
        {
            bool bRetVal = false;
            uint siv_Pid = this.siv_Pid;
            if (siv_Pid != 1)
            {
                // siv_Pid is unsigned, so the subtraction wraps and the check lets through only 2,
                // 3 and 4. For example, 0 gives 4294967294, 5 gives 3 (both rejected), and 3 gives
                // 1 and goes on to the IT8295 setter.
                if ((siv_Pid - 2) > 2)
                    return false;

                bRetVal = SetLedMode_IT8295(bSetAll, iMcu, iDivision, LMode, true);
                return bRetVal;
            }

            // Reached only when siv_Pid is 1.
            bRetVal = SetLedMode_IT7236(bSetAll, iMcu, iDivision, LMode);

            return bRetVal;
        }

        /// <summary>
        /// One division of an IT8295 or IT8297/IT5702 board in one mode and colour (RGB), applied at
        /// once (SetLedMode_v4 sets a single division on IT7236 only). Off is static black.
        /// </summary>
        public uint SetDivLedEffect(int iDivision, LedMode LMode, int _LedColor, int _iSpeed_Lv, int _iBrightness)
        {
            // Off becomes colour 0; the mapping below then turns Off into Static, so the division
            // shows static black.
            if (LMode == LedMode.Off) _LedColor = 0;
            if (bUseIT8295)
            {
                // BreathMode maps to Pulse and AutoMode to Cycle. Every other mode, Off included,
                // maps to Static.
                IT8295.LMode_8295 m = LMode == LedMode.BreathMode ? IT8295.LMode_8295.Pulse : LMode == LedMode.FlashMode ? IT8295.LMode_8295.Flash
                    : LMode == LedMode.DFlashMode ? IT8295.LMode_8295.DFlash : LMode == LedMode.AutoMode ? IT8295.LMode_8295.Cycle : IT8295.LMode_8295.Static;
                // This path does not pass _iSpeed_Lv or _iBrightness.
                return mcu8295.SetDivLedMode(iDivision, m, (uint)_LedColor, 0, -1, true);
            }
            // IT8295 is tested first, so its path wins if more than one controller flag is set.
            if (bUseIT8297 || bUseIT5702)
            {
                IT8297.LMode_8297 m = LMode == LedMode.BreathMode ? IT8297.LMode_8297.Pulse : LMode == LedMode.FlashMode ? IT8297.LMode_8297.Flash
                    : LMode == LedMode.DFlashMode ? IT8297.LMode_8297.DFlash : LMode == LedMode.AutoMode ? IT8297.LMode_8297.ColorCycle : IT8297.LMode_8297.Static;
                // Keeps only the low 24 bits of the colour; for example, 0xFF112233 becomes
                // 0x112233.
                return coll97.SetLedEffect(m, _LedColor & 0xFFFFFF, _iSpeed_Lv, _iBrightness, iDivision, true);
            }
            // Reached when no supported controller flag is set.
            return ERROR_INVALID_OPERATION;
        }
    }
}
