/*
 * Copies color-scene settings into the class's shared per-device LED configuration fields and
 * pushes stored per-card configurations to the native layer through InvkGvLedApi. The mode setters
 * for the AIO variants, 208TIXEB and N20 only write fields such as aio_config, aio_aor_config,
 * _208tixeb_config and n20_config, while the P1200W and M5 setters build their data and call the
 * native API at once. The _Apply methods take no colors and send configuration fields that are
 * already filled, so for N20 the caller runs SetModeUseN20Api first and then N20Vga_Apply with the
 * same card number. Every method returns GV_LED_API_FAIL at once when bInitSucc is false. Most
 * setters turn the first list entry's Bri into nBright as (Bri + 1) * 10, and all of them read
 * lstCSData[0], so a null list throws NullReferenceException and an empty list throws
 * ArgumentOutOfRangeException.
 */
using System.Collections.Generic;
using LedLib2.LED_V4;
using System.Threading;

using System.Drawing;
using Norrano.EnvironmentControl.LowPinCount;

namespace LedLib2.JalmeVik
{
    public partial class FenleRio {

        /// <summary>
        /// Writes the requested pattern into aio_config with nArea 0 and returns GV_LED_API_OK
        /// without calling any native function, so the new settings take effect only when
        /// aio_config is sent by other code. Speed and brightness always come from the first list
        /// entry, and the mode decides which colors are copied and whether nGlobalClr selects one
        /// shared color (1) or per-slot colors (0).
        /// </summary>
        public GVLED_RESULT AdvancedSetAIOMode(int iDivision, ATC800_Pattern mode, List<LedLib2.LED_V4.Color_Sceenes_class> lstCSData)
        {

            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            // RADIATE is refused before any field is touched, so a refused call leaves aio_config
            // exactly as it was.
            if (bInitSucc == false || mode == ATC800_Pattern.TYPE_ATC800_RADIATE)
                return GVLED_RESULT.GV_LED_API_FAIL;

            // These four writes happen before the mode is checked, so a mode that reaches the
            // default branch still leaves nType, nSpeed, nBright and nArea updated even though
            // FAIL is returned.
            aio_config.nType = (int)mode;
            aio_config.nSpeed = lstCSData[0].Speed;
            // The scene brightness is rescaled in steps of ten: Bri 0 gives 10, Bri 4 gives 50,
            // Bri 9 gives 100.
            aio_config.nBright = (lstCSData[0].Bri + 1) * 10;
            aio_config.nArea = 0;

            switch (mode)
            {
                case ATC800_Pattern.TYPE_ATC800_CONSISTENT:
                case ATC800_Pattern.TYPE_ATC800_PULSING:
                case ATC800_Pattern.TYPE_ATC800_FLASH:
                case ATC800_Pattern.TYPE_ATC800_DUAL_FLASH:
                    aio_config.nGlobalClr = 0;
                    // The single color goes into the lFan1Clr slot numbered iDivision, so
                    // iDivision must be a valid index of that array; the other slots keep whatever
                    // colors they held before.
                    aio_config.lFan1Clr[iDivision] = lstCSData[0].Color;
                    break;
                case ATC800_Pattern.TYPE_ATC800_GRADIENT:
                    aio_config.nGlobalClr = 1;
                    aio_config.lGlobalClr = lstCSData[0].Color;
                    break;
                case ATC800_Pattern.TYPE_ATC800_COLOR_SHIFT:
                    aio_config.nGlobalClr = 1;
                    // The first entry's Color_Idx sets how many list entries are copied: Color_Idx
                    // 3 copies entries 0, 1 and 2, and 0 copies none, so the list must hold at
                    // least Color_Idx entries.
                    aio_config.nClrIndex = lstCSData[0].Color_Idx;
                    for (int j = 0; j < aio_config.nClrIndex; j++)
                    {
                        aio_config.lFan1Clr[j] = lstCSData[j].Color;
                    }
                    break;
                case ATC800_Pattern.TYPE_ATC800_3_COLOR_CYCLINGS:
                    // Three colors are copied only when the first entry's Color_Idx is exactly 2;
                    // for any other value nGlobalClr is cleared and the lFan1Clr slots keep their
                    // earlier colors. With Color_Idx 2 the list must have at least three entries.
                    aio_config.nClrIndex = lstCSData[0].Color_Idx;
                    if (aio_config.nClrIndex == 2)
                    {
                        aio_config.nGlobalClr = 1;
                        aio_config.lFan1Clr[0] = lstCSData[0].Color;
                        aio_config.lFan1Clr[1] = lstCSData[1].Color;
                        aio_config.lFan1Clr[2] = lstCSData[2].Color;
                    }
                    else
                        aio_config.nGlobalClr = 0;
                    break;
                // These patterns need no colors, so only the common type, speed, brightness and
                // area fields set above change.
                case ATC800_Pattern.TYPE_ATC800_CYCLINGS:
                    break;
                case ATC800_Pattern.TYPE_ATC800_WAVE:
                    break;
                case ATC800_Pattern.TYPE_ATC800_RAINBOW_LOOP:
                    break;
                default:
                    // Unknown patterns report failure, but the common fields written before the
                    // switch stay changed.
                    result = GVLED_RESULT.GV_LED_API_FAIL;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Fills aio_config with nArea 0 just like AdvancedSetAIOMode and adds the SPIN and SWITCH
        /// patterns; it also returns without any native call.
        /// </summary>
        public GVLED_RESULT AdvancedSetAIOV2Mode(int iDivision, ATC800_Pattern mode, List<LedLib2.LED_V4.Color_Sceenes_class> lstCSData)
        {

            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            if (bInitSucc == false || mode == ATC800_Pattern.TYPE_ATC800_RADIATE)
                return GVLED_RESULT.GV_LED_API_FAIL;

            aio_config.nType = (int)mode;
            aio_config.nSpeed = lstCSData[0].Speed;
            aio_config.nBright = (lstCSData[0].Bri + 1) * 10;
            aio_config.nArea = 0;

            switch (mode)
            {
                case ATC800_Pattern.TYPE_ATC800_CONSISTENT:
                case ATC800_Pattern.TYPE_ATC800_PULSING:
                case ATC800_Pattern.TYPE_ATC800_FLASH:
                case ATC800_Pattern.TYPE_ATC800_DUAL_FLASH:
                    aio_config.nGlobalClr = 0;
                    aio_config.lFan1Clr[iDivision] = lstCSData[0].Color;
                    break;
                case ATC800_Pattern.TYPE_ATC800_GRADIENT:
                    aio_config.nGlobalClr = 1;
                    aio_config.lGlobalClr = lstCSData[0].Color;
                    break;
                case ATC800_Pattern.TYPE_ATC800_COLOR_SHIFT:
                    aio_config.nGlobalClr = 1;
                    aio_config.nClrIndex = lstCSData[0].Color_Idx;
                    for (int j = 0; j < aio_config.nClrIndex; j++)
                    {
                        aio_config.lFan1Clr[j] = lstCSData[j].Color;
                    }
                    break;
                case ATC800_Pattern.TYPE_ATC800_3_COLOR_CYCLINGS:
                    aio_config.nClrIndex = lstCSData[0].Color_Idx;
                    if (aio_config.nClrIndex == 2)
                    {
                        aio_config.nGlobalClr = 1;
                        aio_config.lFan1Clr[0] = lstCSData[0].Color;
                        aio_config.lFan1Clr[1] = lstCSData[1].Color;
                        aio_config.lFan1Clr[2] = lstCSData[2].Color;
                    }
                    else
                        aio_config.nGlobalClr = 0;
                    break;
                // SPIN always copies the first three list entries into slots 0 to 2, so the list
                // must hold at least three entries; Color_Idx is not read.
                case ATC800_Pattern.TYPE_AIOV2_SPIN:
                    aio_config.nGlobalClr = 1;
                    aio_config.lFan1Clr[0] = lstCSData[0].Color;
                    aio_config.lFan1Clr[1] = lstCSData[1].Color;
                    aio_config.lFan1Clr[2] = lstCSData[2].Color;
                    break;
                // SWITCH copies the first two entries only; slot 2 and beyond keep their earlier
                // colors.
                case ATC800_Pattern.TYPE_AIOV2_SWITCH:
                    aio_config.nGlobalClr = 1;
                    aio_config.lFan1Clr[0] = lstCSData[0].Color;
                    aio_config.lFan1Clr[1] = lstCSData[1].Color;
                    break;
                case ATC800_Pattern.TYPE_ATC800_CYCLINGS:
                    break;
                case ATC800_Pattern.TYPE_ATC800_WAVE:
                    break;
                case ATC800_Pattern.TYPE_ATC800_RAINBOW_LOOP:
                    break;
                default:
                    result = GVLED_RESULT.GV_LED_API_FAIL;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Sends the pattern to one of two configurations chosen by iDivision: values below 8
        /// update aio_config with nArea 1 and values of 8 or more update aio_aor_config with nArea
        /// 2. Each branch accepts its own set of patterns, and no native call is made here.
        /// </summary>
        public GVLED_RESULT AdvancedSetAIOV2HMode(int iDivision, ATC800_Pattern mode, List<LedLib2.LED_V4.Color_Sceenes_class> lstCSData)
        {

            int i;
            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            if (bInitSucc == false || mode == ATC800_Pattern.TYPE_ATC800_RADIATE)
                return GVLED_RESULT.GV_LED_API_FAIL;

            // Any iDivision below 8 takes this branch, negative values included, and in the
            // single-color patterns iDivision is then used as the lFan1Clr index.
            if (iDivision < 8)
            {
                aio_config.nType = (int)mode;
                aio_config.nSpeed = lstCSData[0].Speed;
                aio_config.nBright = (lstCSData[0].Bri + 1) * 10;
                aio_config.nArea = 1;
                switch (mode)
                {

                    case ATC800_Pattern.TYPE_ATC800_CONSISTENT:
                    case ATC800_Pattern.TYPE_ATC800_PULSING:
                    case ATC800_Pattern.TYPE_ATC800_FLASH:
                    case ATC800_Pattern.TYPE_ATC800_DUAL_FLASH:
                        aio_config.nGlobalClr = 0;
                        // In this branch iDivision is at most 7, which is the largest slot number
                        // a single-color pattern can write here.
                        aio_config.lFan1Clr[iDivision] = lstCSData[0].Color;
                        break;
                    case ATC800_Pattern.TYPE_ATC800_GRADIENT:
                        aio_config.nGlobalClr = 1;
                        aio_config.lGlobalClr = lstCSData[0].Color;
                        break;
                    case ATC800_Pattern.TYPE_ATC800_COLOR_SHIFT:
                        aio_config.nGlobalClr = 1;
                        aio_config.nClrIndex = lstCSData[0].Color_Idx;
                        for (int j = 0; j < aio_config.nClrIndex; j++)
                        {
                            aio_config.lFan1Clr[j] = lstCSData[j].Color;
                        }
                        break;
                    // Unlike AdvancedSetAIOMode, three-color cycling here ignores Color_Idx and
                    // always copies three entries, and it leaves nGlobalClr at whatever value it
                    // already held.
                    case ATC800_Pattern.TYPE_ATC800_3_COLOR_CYCLINGS:
                        for (i = 0; i < 3; i++)
                        {
                            aio_config.lFan1Clr[i] = lstCSData[i].Color;
                        }
                        break;
                    case ATC800_Pattern.TYPE_AIOV2_SPIN:
                        aio_config.nGlobalClr = 1;
                        for (i = 0; i < 3; i++)
                        {
                            aio_config.lFan1Clr[i] = lstCSData[i].Color;
                        }
                        break;
                    case ATC800_Pattern.TYPE_AIOV2_SWITCH:
                        aio_config.nGlobalClr = 1;
                        for (i = 0; i < 2; i++)
                        {
                            aio_config.lFan1Clr[i] = lstCSData[i].Color;
                        }
                        break;
                    // LEGO and AORURA both copy the first three entries and leave nGlobalClr
                    // unchanged in this branch.
                    case ATC800_Pattern.TYPE_AIOV2H_LEGO:
                        for (i = 0; i < 3; i++)
                        {
                            aio_config.lFan1Clr[i] = lstCSData[i].Color;
                        }
                        break;
                    case ATC800_Pattern.TYPE_AIOV2H_AORURA:
                        for (i = 0; i < 3; i++)
                        {
                            aio_config.lFan1Clr[i] = lstCSData[i].Color;
                        }
                        break;
                    case ATC800_Pattern.TYPE_ATC800_CYCLINGS:
                        break;
                    case ATC800_Pattern.TYPE_ATC800_WAVE:
                        break;
                    case ATC800_Pattern.TYPE_ATC800_RAINBOW_LOOP:
                        break;
                    default:
                        result = GVLED_RESULT.GV_LED_API_FAIL;
                        break;
                }
            }
            else
            {
                // The second configuration does not use iDivision as an index, so any value of 8
                // or more gives the same result.
                aio_aor_config.nType = (int)mode;
                aio_aor_config.nSpeed = lstCSData[0].Speed;
                aio_aor_config.nBright = (lstCSData[0].Bri + 1) * 10;
                aio_aor_config.nArea = 2;

                switch (mode)
                {
                    case ATC800_Pattern.TYPE_ATC800_CONSISTENT:
                    case ATC800_Pattern.TYPE_ATC800_PULSING:
                    case ATC800_Pattern.TYPE_ATC800_FLASH:
                    case ATC800_Pattern.TYPE_ATC800_DUAL_FLASH:
                    case ATC800_Pattern.TYPE_ATC800_GRADIENT:
                        // Fixed, pulsing, flashing and gradient patterns share one global color
                        // here and do not set nGlobalClr, so it keeps its previous value.
                        aio_aor_config.lGlobalClr = lstCSData[0].Color;
                        break;
                    case ATC800_Pattern.TYPE_ATC800_COLOR_SHIFT:
                        aio_aor_config.nGlobalClr = 1;
                        aio_aor_config.nClrIndex = lstCSData[0].Color_Idx;
                        for (int j = 0; j < aio_aor_config.nClrIndex; j++)
                        {
                            aio_aor_config.lFan1Clr[j] = lstCSData[j].Color;
                        }
                        break;
                    case ATC800_Pattern.TYPE_ATC800_3_COLOR_CYCLINGS:
                        for (i = 0; i < 3; i++)
                        {
                            aio_aor_config.lFan1Clr[i] = lstCSData[i].Color;
                        }
                        break;
                    // On this configuration LEGO takes one global color, while the aio_config
                    // branch copies three slot colors for the same pattern.
                    case ATC800_Pattern.TYPE_AIOV2H_LEGO:
                        aio_aor_config.lGlobalClr = lstCSData[0].Color;
                        break;
                    case ATC800_Pattern.TYPE_AIOV2H_AORURA:
                        for (i = 0; i < 3; i++)
                        {
                            aio_aor_config.lFan1Clr[i] = lstCSData[i].Color;
                        }
                        break;
                    case ATC800_Pattern.TYPE_ATC800_CYCLINGS:
                        break;
                    case ATC800_Pattern.TYPE_ATC800_WAVE:
                        break;
                    case ATC800_Pattern.TYPE_ATC800_RAINBOW_LOOP:
                        break;
                    // The CPU temperature and counter-clockwise patterns are accepted only in this
                    // branch; sent with iDivision below 8 they reach the default branch and return
                    // FAIL.
                    case ATC800_Pattern.TYPE_AIOV2H_CPU_TEMPA:
                        break;
                    case ATC800_Pattern.TYPE_AIOV2H_CPU_TEMPB:
                        break;
                    case ATC800_Pattern.TYPE_AIOV2H_COUNTER_CLOCK_WISE:
                        break;
                    default:
                        result = GVLED_RESULT.GV_LED_API_FAIL;
                        break;
                }
            }
            return result;

        }

        /// <summary>
        /// Fills aio_config with nArea 1 using the same per-pattern rules as the iDivision-below-8
        /// branch of AdvancedSetAIOV2HMode, without the second configuration and with no native
        /// call.
        /// </summary>
        public GVLED_RESULT AdvancedSetAIOV2EXMode(int iDivision, ATC800_Pattern mode, List<LedLib2.LED_V4.Color_Sceenes_class> lstCSData)
        {

            int i;
            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            if (bInitSucc == false || mode == ATC800_Pattern.TYPE_ATC800_RADIATE)
                return GVLED_RESULT.GV_LED_API_FAIL;
            aio_config.nType = (int)mode;
            aio_config.nSpeed = lstCSData[0].Speed;
            aio_config.nBright = (lstCSData[0].Bri + 1) * 10;
            aio_config.nArea = 1;

            switch (mode)
            {

                // iDivision is used directly as the lFan1Clr index here with no range check, so
                // the caller must keep it within that array.
                case ATC800_Pattern.TYPE_ATC800_CONSISTENT:
                case ATC800_Pattern.TYPE_ATC800_PULSING:
                case ATC800_Pattern.TYPE_ATC800_FLASH:
                case ATC800_Pattern.TYPE_ATC800_DUAL_FLASH:
                    aio_config.nGlobalClr = 0;
                    aio_config.lFan1Clr[iDivision] = lstCSData[0].Color;
                    break;
                case ATC800_Pattern.TYPE_ATC800_GRADIENT:
                    aio_config.nGlobalClr = 1;
                    aio_config.lGlobalClr = lstCSData[0].Color;
                    break;
                case ATC800_Pattern.TYPE_ATC800_COLOR_SHIFT:
                    aio_config.nGlobalClr = 1;
                    aio_config.nClrIndex = lstCSData[0].Color_Idx;
                    for (int j = 0; j < aio_config.nClrIndex; j++)
                    {
                        aio_config.lFan1Clr[j] = lstCSData[j].Color;
                    }
                    break;
                case ATC800_Pattern.TYPE_ATC800_3_COLOR_CYCLINGS:
                    for (i = 0; i < 3; i++)
                    {
                        aio_config.lFan1Clr[i] = lstCSData[i].Color;
                    }
                    break;
                case ATC800_Pattern.TYPE_AIOV2_SPIN:
                    aio_config.nGlobalClr = 1;
                    for (i = 0; i < 3; i++)
                    {
                        aio_config.lFan1Clr[i] = lstCSData[i].Color;
                    }
                    break;
                case ATC800_Pattern.TYPE_AIOV2_SWITCH:
                    aio_config.nGlobalClr = 1;
                    for (i = 0; i < 2; i++)
                    {
                        aio_config.lFan1Clr[i] = lstCSData[i].Color;
                    }
                    break;
                case ATC800_Pattern.TYPE_AIOV2H_LEGO:
                    for (i = 0; i < 3; i++)
                    {
                        aio_config.lFan1Clr[i] = lstCSData[i].Color;
                    }
                    break;
                case ATC800_Pattern.TYPE_AIOV2H_AORURA:
                    for (i = 0; i < 3; i++)
                    {
                        aio_config.lFan1Clr[i] = lstCSData[i].Color;
                    }
                    break;
                case ATC800_Pattern.TYPE_ATC800_CYCLINGS:
                    break;
                case ATC800_Pattern.TYPE_ATC800_WAVE:
                    break;
                case ATC800_Pattern.TYPE_ATC800_RAINBOW_LOOP:
                    break;
                default:
                    result = GVLED_RESULT.GV_LED_API_FAIL;
                    break;
            }
            return result;

        }

        /// <summary>
        /// iDivision 0 updates p1200w_lcd_cfg with nArea 1 and iDivision 1 updates p1200w_text_cfg
        /// with nArea 2; any other value fails before a native call. Unlike the AIO setters it does
        /// not refuse any pattern, and it sends both configurations to the native layer every time.
        /// </summary>
        public GVLED_RESULT AdvancedSetP1200WMode(int iDivision,  P1200W_Pattern mode, List<LedLib2.LED_V4.Color_Sceenes_class> lstCSData )
        {            
            if (bInitSucc == false )
                return GVLED_RESULT.GV_LED_API_FAIL;

            int i;

            switch(iDivision)
            {
                case 0:
                    p1200w_lcd_cfg.nType = (int)mode;
                    p1200w_lcd_cfg.nSpeed = lstCSData[0].Speed;
                    p1200w_lcd_cfg.nBright = (lstCSData[0].Bri + 1) * 10;
                    p1200w_lcd_cfg.nArea = 1;

                    // Patterns missing from this inner switch still pass: type, speed, brightness
                    // and area are stored, the colors stay as they were, and the send below still
                    // runs.
                    switch (mode)
                    {
                        case P1200W_Pattern.TYPE_P1200W_CYCLINGS:                            
                            break;
                        case P1200W_Pattern.TYPE_P1200W_CONSISTENT:
                        case P1200W_Pattern.TYPE_P1200W_PULSING:                           
                            p1200w_lcd_cfg.lGlobalClr = lstCSData[0].Color;                           
                            break;
                        // Two-color cycling copies entries 0 and 1, so the list needs at least two
                        // entries.
                        case P1200W_Pattern.TYPE_P1200W_2_COLOR_CYCLINGS:
                            for (i = 0; i < 2; i++)
                            {
                                p1200w_lcd_cfg.lFan1Clr[i] = lstCSData[i].Color;
                            }
                            break;
                        // Seven-color cycling copies seven entries into slots 0 to 6, so a shorter
                        // list throws before anything is sent.
                        case P1200W_Pattern.TYPE_P1200W_7_COLOR_CYCLINGS:
                            for (i = 0; i < 7; i++)
                            {
                                p1200w_lcd_cfg.lFan1Clr[i] = lstCSData[i].Color;
                            }
                            break;

                    }
                    break;
                case 1:
                    p1200w_text_cfg.nType = (int)mode;
                    p1200w_text_cfg.nSpeed = lstCSData[0].Speed;
                    p1200w_text_cfg.nBright = (lstCSData[0].Bri + 1) * 10;
                    p1200w_text_cfg.nArea = 2;

                    switch (mode)
                    {
                        case P1200W_Pattern.TYPE_P1200W_CYCLINGS:
                            break;
                        case P1200W_Pattern.TYPE_P1200W_WAVE:
                            break;
                        case P1200W_Pattern.TYPE_P1200W_CONSISTENT:                        
                        case P1200W_Pattern.TYPE_P1200W_GRADIENT:                           
                            p1200w_text_cfg.lGlobalClr = lstCSData[0].Color;
                            break;
                        // The text area's three-color cycling copies three entries and does not
                        // read Color_Idx.
                        case P1200W_Pattern.TYPE_P1200W_3_COLOR_CYCLINGS:
                            for (i = 0; i < 3; i++)
                            {
                                p1200w_text_cfg.lFan1Clr[i] = lstCSData[i].Color;
                            }
                            break;
                        
                    }                   
                    break;
                default:
                    return GVLED_RESULT.GV_LED_API_FAIL;                    
            }

            // Both configurations are sent with command 16404 whichever one changed, so the other
            // area is sent again with its last stored values. The first call's return value is
            // discarded and only the text configuration's result is returned.
            InvkGvLedApi.GvCommLedSet(16404, p1200w_lcd_cfg);
            return (GVLED_RESULT)InvkGvLedApi.GvCommLedSet(16404, p1200w_text_cfg);

        }


        /// <summary>
        /// Applies the same per-pattern rules as AdvancedSetAIOMode to _208tixeb_config with nArea
        /// 0, and returns without any native call.
        /// </summary>
        public GVLED_RESULT AdvancedSet208TIXEBMode(int iDivision, ATC800_Pattern mode, List<LedLib2.LED_V4.Color_Sceenes_class> lstCSData)
        {

            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            if (bInitSucc == false || mode == ATC800_Pattern.TYPE_ATC800_RADIATE)
                return GVLED_RESULT.GV_LED_API_FAIL;

            _208tixeb_config.nType = (int)mode;
            _208tixeb_config.nSpeed = lstCSData[0].Speed;
            _208tixeb_config.nBright = (lstCSData[0].Bri + 1) * 10;
            _208tixeb_config.nArea = 0;

            switch (mode)
            {
                case ATC800_Pattern.TYPE_ATC800_CONSISTENT:
                case ATC800_Pattern.TYPE_ATC800_PULSING:
                case ATC800_Pattern.TYPE_ATC800_FLASH:
                case ATC800_Pattern.TYPE_ATC800_DUAL_FLASH:
                    _208tixeb_config.nGlobalClr = 0;
                    // iDivision indexes lFan1Clr of _208tixeb_config directly, so it must be a
                    // valid slot number.
                    _208tixeb_config.lFan1Clr[iDivision] = lstCSData[0].Color;
                    break;
                case ATC800_Pattern.TYPE_ATC800_GRADIENT:
                    _208tixeb_config.nGlobalClr = 1;
                    _208tixeb_config.lGlobalClr = lstCSData[0].Color;
                    break;
                case ATC800_Pattern.TYPE_ATC800_COLOR_SHIFT:
                    _208tixeb_config.nGlobalClr = 1;
                    _208tixeb_config.nClrIndex = lstCSData[0].Color_Idx;
                    for (int j = 0; j < _208tixeb_config.nClrIndex; j++)
                    {
                        _208tixeb_config.lFan1Clr[j] = lstCSData[j].Color;
                    }
                    break;
                case ATC800_Pattern.TYPE_ATC800_3_COLOR_CYCLINGS:
                    _208tixeb_config.nClrIndex = lstCSData[0].Color_Idx;
                    // Just as in AdvancedSetAIOMode, three colors are copied only when the first
                    // entry's Color_Idx is 2; otherwise nGlobalClr becomes 0 and the colors stay
                    // unchanged.
                    if (_208tixeb_config.nClrIndex == 2)
                    {
                        _208tixeb_config.nGlobalClr = 1;
                        _208tixeb_config.lFan1Clr[0] = lstCSData[0].Color;
                        _208tixeb_config.lFan1Clr[1] = lstCSData[1].Color;
                        _208tixeb_config.lFan1Clr[2] = lstCSData[2].Color;
                    }
                    else
                        _208tixeb_config.nGlobalClr = 0;
                    break;
                case ATC800_Pattern.TYPE_ATC800_CYCLINGS:
                    break;
                case ATC800_Pattern.TYPE_ATC800_WAVE:
                    break;
                case ATC800_Pattern.TYPE_ATC800_RAINBOW_LOOP:
                    break;
                default:
                    // The early return gives the same result as setting FAIL, and the common
                    // fields written above stay changed here as well.
                    return GVLED_RESULT.GV_LED_API_FAIL;                   
            }

            return result;
        }

        /// <summary>
        /// Card 0 updates n20_config and any other select_card updates n20_config2; no native call
        /// is made, and N20Vga_Apply with the same card number sends the result. Patterns not
        /// listed in the switch still return OK after changing type, speed and brightness, and
        /// nArea is never written.
        /// </summary>
        public GVLED_RESULT SetModeUseN20Api(N20_Pattern mode, List<LedLib2.LED_V4.Color_Sceenes_class> lstCSData , int select_card = 0)
        {
            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            if (bInitSucc == false)
                return GVLED_RESULT.GV_LED_API_FAIL;

            // Only cards 0 and 1 are filled here; n20_config3 and n20_config4, which N20Vga_Apply
            // sends for cards 2 and 3, are not written by this method.
            if (select_card == 0)
            {
                n20_config.nType = (int)mode;
                n20_config.nSpeed = lstCSData[0].Speed;
                n20_config.nBright = (lstCSData[0].Bri + 1) * 10;

                switch (mode)
                {
                    case N20_Pattern.TYPE_N20_CONSISTENT:
                    case N20_Pattern.TYPE_N20_PULSING:
                    case N20_Pattern.TYPE_N20_FLASH:
                    case N20_Pattern.TYPE_N20_DUAL_FLASH:
                        {
                            // Each fixed pattern on N20 uses the shared global color with
                            // nGlobalClr 1, whereas the AIO setters put these patterns into a
                            // per-slot color.
                            n20_config.nGlobalClr = 1;
                            n20_config.lGlobalClr = lstCSData[0].Color;
                        }
                        break;
                    case N20_Pattern.TYPE_N20_GRADIENT:
                        {
                            // Gradient stores the first entry's Color_Idx but still sends a single
                            // global color taken from entry 0.
                            n20_config.nClrIndex = lstCSData[0].Color_Idx;
                            n20_config.nGlobalClr = 1;
                            n20_config.lGlobalClr = lstCSData[0].Color;
                        }
                        break;
                    case N20_Pattern.TYPE_N20_COLOR_SHIFT:
                        {
                            n20_config.nGlobalClr = 1;
                            n20_config.nClrIndex = lstCSData[0].Color_Idx;
                            // Copies as many entries as the first entry's Color_Idx says, so
                            // Color_Idx 4 needs at least four list entries.
                            for (int i = 0; i < n20_config.nClrIndex; i++)
                            {
                                n20_config.lFan1Clr[i] = lstCSData[i].Color;
                            }
                        }
                        break;
                    case N20_Pattern.TYPE_N20_3_COLOR_CYCLINGS:
                        {
                            // For card 0 the count is fixed at 2, so the test below always passes
                            // and three entries are always copied; card 1 reads the count from
                            // Color_Idx instead.
                            n20_config.nClrIndex = 2;
                            if (n20_config.nClrIndex == 2)
                            {
                                n20_config.nGlobalClr = 1;
                                n20_config.lFan1Clr[0] = lstCSData[0].Color;
                                n20_config.lFan1Clr[1] = lstCSData[1].Color;
                                n20_config.lFan1Clr[2] = lstCSData[2].Color;
                            }
                            else
                                n20_config.nGlobalClr = 0;
                        }
                        break;

                }
            }
            else
            {
                n20_config2.nType = (int)mode;
                n20_config2.nSpeed = lstCSData[0].Speed;
                n20_config2.nBright = (lstCSData[0].Bri + 1) * 10;

                switch (mode)
                {
                    case N20_Pattern.TYPE_N20_CONSISTENT:
                    case N20_Pattern.TYPE_N20_PULSING:
                    case N20_Pattern.TYPE_N20_FLASH:
                    case N20_Pattern.TYPE_N20_DUAL_FLASH:
                        {
                            n20_config2.nGlobalClr = 1;
                            n20_config2.lGlobalClr = lstCSData[0].Color;
                        }
                        break;
                    case N20_Pattern.TYPE_N20_GRADIENT:
                        {
                            n20_config2.nClrIndex = lstCSData[0].Color_Idx;
                            n20_config2.nGlobalClr = 1;
                            n20_config2.lGlobalClr = lstCSData[0].Color;
                        }
                        break;
                    case N20_Pattern.TYPE_N20_COLOR_SHIFT:
                        {
                            n20_config2.nGlobalClr = 1;
                            n20_config2.nClrIndex = lstCSData[0].Color_Idx;
                            for (int i = 0; i < n20_config2.nClrIndex; i++)
                            {
                                n20_config2.lFan1Clr[i] = lstCSData[i].Color;
                            }
                        }
                        break;
                    case N20_Pattern.TYPE_N20_3_COLOR_CYCLINGS:
                        {
                            // For the second card the three colors are copied only when Color_Idx
                            // is 2; any other value clears nGlobalClr and keeps the earlier
                            // colors.
                            n20_config2.nClrIndex = lstCSData[0].Color_Idx;
                            if (n20_config2.nClrIndex == 2)
                            {
                                n20_config2.nGlobalClr = 1;
                                n20_config2.lFan1Clr[0] = lstCSData[0].Color;
                                n20_config2.lFan1Clr[1] = lstCSData[1].Color;
                                n20_config2.lFan1Clr[2] = lstCSData[2].Color;
                            }
                            else
                                n20_config2.nGlobalClr = 0;
                        }
                        break;

                }
            }

            return result;


        }

        /// <summary>
        /// Sends one stored N20 configuration to the native layer: select_card 0 to 3 pairs
        /// GraphicsType to Graphics4Type with n20_config to n20_config4. Any other value fails
        /// without a native call, and otherwise the native return code is cast to GVLED_RESULT.
        /// </summary>
        public GVLED_RESULT N20Vga_Apply(int select_card = 0)
        {
            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            if (bInitSucc == false)
                return GVLED_RESULT.GV_LED_API_FAIL;

            switch(select_card)
            {
                case 0:                    
                    result = (GVLED_RESULT)InvkGvLedApi.GvVGAN20LedSet((int)GraphicsType, n20_config);
                    break;
                case 1:                    
                    result = (GVLED_RESULT)InvkGvLedApi.GvVGAN20LedSet((int)Graphics2Type, n20_config2);
                    break;
                case 2:
                    result = (GVLED_RESULT)InvkGvLedApi.GvVGAN20LedSet((int)Graphics3Type, n20_config3);
                    break;
                case 3:
                    result = (GVLED_RESULT)InvkGvLedApi.GvVGAN20LedSet((int)Graphics4Type, n20_config4);
                    break;
                default:
                    return GVLED_RESULT.GV_LED_API_FAIL;
            }
            return result;
        }

        /// <summary>
        /// Card 0 sends n208sax_config for GraphicsType; every other value, negative ones included,
        /// sends n208sax_config2 for Graphics2Type.
        /// </summary>
        public GVLED_RESULT AdvancedN208SAX_Apply(int select_card = 0)
        {
            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            if (bInitSucc == false)
                return GVLED_RESULT.GV_LED_API_FAIL;

            if (select_card == 0)
            {
                result = (GVLED_RESULT)InvkGvLedApi.Gv208SAORUSXLedApply((int)GraphicsType, n208sax_config);
            }
            else
            {
                result = (GVLED_RESULT)InvkGvLedApi.Gv208SAORUSXLedApply((int)Graphics2Type, n208sax_config2);                
            }
            return result;
        }


        /// <summary>
        /// Sends the stored N30 configuration for the chosen card and then issues a separate apply
        /// call for that card. Card 0 uses GraphicsType with n30_card1_cfg, and every other value
        /// uses Graphics2Type with n30_card2_cfg.
        /// </summary>
        public GVLED_RESULT AdvancedN30_Apply(int select_card = 0)
        {
            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            if (bInitSucc == false)
                return GVLED_RESULT.GV_LED_API_FAIL;

            if (select_card == 0)
            {
                result = (GVLED_RESULT)InvkGvLedApi.GvVGAN30LedSet((int)GraphicsType, n30_card1_cfg);
                // A predicate that is always false makes SpinUntil busy-wait for the full 100 ms
                // timeout, which blocks the calling thread between the set call and the apply
                // call.
                SpinWait.SpinUntil(() => false, 100);
                // This result overwrites the set call's result, so a failed set is reported only
                // if the apply also fails.
                result = (GVLED_RESULT)InvkGvLedApi.GvVGAN30LedApply((int)GraphicsType);
            }
            else
            {
                result = (GVLED_RESULT)InvkGvLedApi.GvVGAN30LedSet((int)Graphics2Type, n30_card2_cfg);
                SpinWait.SpinUntil(() => false, 100);
                result = (GVLED_RESULT)InvkGvLedApi.GvVGAN30LedApply((int)Graphics2Type);
            }

            return result;
        }

        /// <summary>
        /// Sends one stored N30 water configuration in a single call, with select_card 0 to 3
        /// paired with GraphicsType to Graphics4Type; other values fail without a native call.
        /// </summary>
        public GVLED_RESULT AdvancedN30Water_Apply(int select_card = 0)
        {

            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            if (bInitSucc == false)
                return GVLED_RESULT.GV_LED_API_FAIL;

            switch(select_card)
            {
                case 0:                    
                    result = (GVLED_RESULT)InvkGvLedApi.GvN30WATERLedApply((int)GraphicsType, n30wat_card1_cfg);
                    break;
                case 1:
                    result = (GVLED_RESULT)InvkGvLedApi.GvN30WATERLedApply((int)Graphics2Type, n30wat_card2_cfg);
                    break;
                case 2:
                    result = (GVLED_RESULT)InvkGvLedApi.GvN30WATERLedApply((int)Graphics3Type, n30wat_card3_cfg);
                    break;
                case 3:
                    result = (GVLED_RESULT)InvkGvLedApi.GvN30WATERLedApply((int)Graphics4Type, n30wat_card4_cfg);
                    break;
                default:
                    return GVLED_RESULT.GV_LED_API_FAIL;                    
            }            

            return result;
        }

        /// <summary>
        /// Card 0 sends n307aor_card1_cfg for GraphicsType; the default branch sends
        /// n307aor_card2_cfg for Graphics2Type for every other value.
        /// </summary>
        public GVLED_RESULT AdvancedN307Seltevia_Apply(int select_card = 0)
        {
            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;

            if (bInitSucc == false)
                return GVLED_RESULT.GV_LED_API_FAIL;

            switch(select_card)
            {
                case 0:
                    result = (GVLED_RESULT)InvkGvLedApi.GvN307SelteviaLedApply((int)GraphicsType, n307aor_card1_cfg);
                    break;
                default:                    
                    result = (GVLED_RESULT)InvkGvLedApi.GvN307SelteviaLedApply((int)Graphics2Type, n307aor_card2_cfg);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Sends the main and side configurations and then the main one again, with 5 ms busy-waits
        /// between calls, and returns only the last call's result. Card 0 uses two set calls
        /// followed by one apply call, while every other value uses the apply call for all three
        /// steps on Graphics2Type.
        /// </summary>
        public GVLED_RESULT AdvancedN306Seltevia_Apply(int select_card = 0)
        {

            GVLED_RESULT result = GVLED_RESULT.GV_LED_API_OK;
            if (bInitSucc == false)
                return GVLED_RESULT.GV_LED_API_FAIL;

            if (select_card == 0)
            {
                // The main configuration goes out before the side configuration, and the final
                // apply uses the main configuration again.
                result = (GVLED_RESULT)InvkGvLedApi.GvN307SelteviaLedSet((int)GraphicsType, n307aor_card1_cfg);                
                SpinWait.SpinUntil(() => false, 5);
                result = (GVLED_RESULT)InvkGvLedApi.GvN307SelteviaLedSet((int)GraphicsType, n307aor_card1_side_cfg);                
                SpinWait.SpinUntil(() => false, 5);
                result = (GVLED_RESULT)InvkGvLedApi.GvN307SelteviaLedApply((int)GraphicsType, n307aor_card1_cfg);
            }
            else
            {               
                // Unlike the card 0 branch, each of the three steps here is an apply call, with
                // main, then side, then main again.
                result = (GVLED_RESULT)InvkGvLedApi.GvN307SelteviaLedApply((int)Graphics2Type, n307aor_card2_cfg);
                SpinWait.SpinUntil(() => false, 5);
                result = (GVLED_RESULT)InvkGvLedApi.GvN307SelteviaLedApply((int)Graphics2Type, n307aor_card2_side_cfg);
                SpinWait.SpinUntil(() => false, 5);
                result = (GVLED_RESULT)InvkGvLedApi.GvN307SelteviaLedApply((int)Graphics2Type, n307aor_card2_cfg);
            }

            return result;
        }

        /// <summary>
        /// Sends a single-color pattern to a peripheral at once: iDev 0 selects DEVICE_M_M4, iDev 1
        /// selects DEVICE_M_M5, and any other value fails before a native call. A new GVLED_M5CFG
        /// is built on each call from the first list entry, and iDivision marks which entry of
        /// iEachKeyArr is set.
        /// </summary>
        public GVLED_RESULT AdvancedSetM5Mode(int iDev, int iDivision, PERIPHERAL_LED_MODE mode, List<LedLib2.LED_V4.Color_Sceenes_class> lstCSData)
        {
            if (bInitSucc == false)
                return GVLED_RESULT.GV_LED_API_FAIL;
                
            GB_LED_PERIPHERALS gb_device;
            switch(iDev)
            {
                case 0:
                    gb_device = GB_LED_PERIPHERALS.DEVICE_M_M4;//M4 
                    break;
                case 1:
                    gb_device = GB_LED_PERIPHERALS.DEVICE_M_M5;//M5 
                    break;
                default :
                    return GVLED_RESULT.GV_LED_API_FAIL; 
                  
            }
            // Masking keeps the low 24 bits of the color, so 0xFF123456 becomes 0x123456 and the
            // top byte is dropped.
            uint color = lstCSData[0].Color & 0xffffff;
            // Brightness here is Bri + 1 without the times-ten scaling the other setters use, so
            // Bri 4 gives 5.
            GVLED_M5CFG m5_config = new GVLED_M5CFG((int)mode,color,(int)lstCSData[0].Bri + 1,(int)lstCSData[0].Speed,0);
            // iDivision must be a valid index of iEachKeyArr, and the entry at that index is set
            // to 1.
            m5_config.iEachKeyArr[iDivision] = 1;
            return (GVLED_RESULT)InvkGvLedApi.GvM5LedSet((int)gb_device, m5_config);
        }

    }
}
