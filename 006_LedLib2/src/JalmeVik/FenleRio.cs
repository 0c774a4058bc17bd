/*
 * Turns a list of color-scene entries into a lighting configuration and passes it to
 * InvkGvLedApi.Gv208SAORUSXLedSet. AdvancedSetN208SAXMode picks one of two configuration objects
 * held by the class: n208sax_config when select_card is 0, and n208sax_config2 for any other
 * value. It fills that object's common fields, then the fields the chosen pattern needs, and sends
 * it with a call code that differs per object. Both objects outlive the call, so any slot or field
 * a mode does not write keeps what an earlier call stored there. The class must have set bInitSucc
 * before this method does anything.
 */
using System.Collections.Generic;
using LedLib2.LED_V4;
using monocled;
using Norrano.EnvironmentControl;
using LedLib2;

namespace LedLib2.JalmeVik
{
    /// <summary>
    /// For RED, Blue, Green external input to display certain lighting.
    /// </summary>
    public partial class FenleRio
    {
        /// <summary>
        /// set AORUSX LED mode
        /// </summary>
        /// <param name="iDivision">set divsion</param>
        /// <param name="mode">set mode</param>
        /// <param name="lstCSData">set para</param>
        /// <returns>set status</returns>
        public GVLED_RESULT AdvancedSetN208SAXMode(int  iDivision, N20_Pattern mode, List<Color_Sceenes_class> lstCSData, int select_card = 0)
        {
            // Starts as OK, but the value finally returned is the one assigned from the set call
            // in the chosen branch.
            GVLED_RESULT iRet = GVLED_RESULT.GV_LED_API_OK;
            // The guard runs before lstCSData is touched, so an uninitialised state or the claws
            // pattern fails without reading the list or changing either configuration object.
            if (!bInitSucc || mode == N20_Pattern.TYPE_N20_CLAWS)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }

            // Zero selects the first configuration object; every other value, including negatives,
            // falls through to the second.
            if (select_card == 0)
            {
                // Only entry 0 of lstCSData supplies speed and brightness, so the list must be
                // non-null and non-empty here, otherwise List indexing throws before anything is
                // sent.
                n208sax_config.nType = (int)mode;
                n208sax_config.nSpeed = lstCSData[0].Speed;
                // Brightness is scaled from the entry's Bri: a Bri of 4 gives (4 + 1) * 10 = 50,
                // and a Bri of 0 gives 10.
                n208sax_config.nBright = (lstCSData[0].Bri + 1) * 10;
                // nGlobalClr and nDirection are reset on every call, whereas lGlobalClr, nClrIndex
                // and the fan color arrays stay as a previous call left them unless the mode below
                // overwrites them.
                n208sax_config.nGlobalClr = 0;
                n208sax_config.nDirection = 0;
                // The area computed here from iDivision decides which fan array the multi-color
                // patterns below write into.
                n208sax_config.nArea = GetN208SAX_Area(iDivision);
                switch (mode)
                {
                    case N20_Pattern.TYPE_N20_CONSISTENT:
                    case N20_Pattern.TYPE_N20_PULSING:
                    case N20_Pattern.TYPE_N20_FLASH:
                    case N20_Pattern.TYPE_N20_DUAL_FLASH:
                        // Single-color patterns write entry 0's color into exactly one slot chosen
                        // by iDivision: 0 to 3 map to lFan1Clr[0..3], 4 to 6 to lFan2Clr[0..2],
                        // and 7 to 11 to lFan3Clr[0..4]. For example, iDivision 8 stores into
                        // lFan3Clr[1].
                        switch (iDivision)
                        {
                            case 0:
                                n208sax_config.lFan1Clr[0] = lstCSData[0].Color;
                                break;
                            case 1:
                                n208sax_config.lFan1Clr[1] = lstCSData[0].Color;
                                break;
                            case 2:
                                n208sax_config.lFan1Clr[2] = lstCSData[0].Color;
                                break;
                            case 3:
                                n208sax_config.lFan1Clr[3] = lstCSData[0].Color;
                                break;
                            case 4:
                                n208sax_config.lFan2Clr[0] = lstCSData[0].Color;
                                break;
                            case 5:
                                n208sax_config.lFan2Clr[1] = lstCSData[0].Color;
                                break;
                            case 6:
                                n208sax_config.lFan2Clr[2] = lstCSData[0].Color;
                                break;
                            case 7:
                                n208sax_config.lFan3Clr[0] = lstCSData[0].Color;
                                break;
                            case 8:
                                n208sax_config.lFan3Clr[1] = lstCSData[0].Color;
                                break;
                            case 9:
                                n208sax_config.lFan3Clr[2] = lstCSData[0].Color;
                                break;
                            case 10:
                                n208sax_config.lFan3Clr[3] = lstCSData[0].Color;
                                break;
                            case 11:
                                n208sax_config.lFan3Clr[4] = lstCSData[0].Color;
                                break;
                            // An iDivision outside 0 to 11 stores no color, so the call below
                            // still goes out with whatever colors the arrays already held.
                            default:
                                break;
                        }
                        break;
                    // Wave only takes a direction, from entry 0's Scenes_type; no colors are
                    // copied.
                    case N20_Pattern.TYPE_N20_WAVE:
                        n208sax_config.nDirection = lstCSData[0].Scenes_type;
                        break;
                    // nClrIndex, taken from entry 0's Color_Idx, serves as the number of colors to
                    // copy, so lstCSData needs at least that many entries and the target fan array
                    // must be at least that long.
                    case N20_Pattern.TYPE_N20_COLOR_SHIFT:
                        n208sax_config.nClrIndex = lstCSData[0].Color_Idx;
                        n208sax_config.nDirection = lstCSData[0].Scenes_type;
                        // Entry i's color goes into slot i of the array picked by nArea. With
                        // nArea 1 and Color_Idx 3, entries 0, 1 and 2 land in lFan2Clr[0], [1] and
                        // [2].
                        for (int i = 0; i < n208sax_config.nClrIndex; i++)
                        {
                            switch (n208sax_config.nArea)
                            {
                                case 0:
                                    n208sax_config.lFan1Clr[i] = lstCSData[i].Color;
                                    break;
                                case 1:
                                    n208sax_config.lFan2Clr[i] = lstCSData[i].Color;
                                    break;
                                case 2:
                                    n208sax_config.lFan3Clr[i] = lstCSData[i].Color;
                                    break;
                                // An nArea other than 0, 1 or 2 copies nothing, though nClrIndex
                                // and the direction are still set.
                                default:
                                    break;
                            }
                        }
                        break;
                    // Copies colors the same way as color shift, but the direction stays at the 0
                    // set before the switch.
                    case N20_Pattern.TYPE_N20_COOL_CYCLE:
                        n208sax_config.nClrIndex = lstCSData[0].Color_Idx;
                        for (int i = 0; i < n208sax_config.nClrIndex; i++)
                        {
                            switch (n208sax_config.nArea)
                            {
                                case 0:
                                    n208sax_config.lFan1Clr[i] = lstCSData[i].Color;
                                    break;
                                case 1:
                                    n208sax_config.lFan2Clr[i] = lstCSData[i].Color;
                                    break;
                                case 2:
                                    n208sax_config.lFan3Clr[i] = lstCSData[i].Color;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    // Gradient and rainbow loop use a single color written to lGlobalClr, not
                    // nGlobalClr, which was zeroed above, plus a direction from Scenes_type.
                    case N20_Pattern.TYPE_N20_GRADIENT:
                    case N20_Pattern.TYPE_N20_RAINBOW_LOOP:
                        n208sax_config.lGlobalClr = lstCSData[0].Color;
                        n208sax_config.nDirection = lstCSData[0].Scenes_type;
                        break;
                    // Colors are copied here only when Color_Idx is exactly 2; any other value
                    // leaves nClrIndex set but the arrays untouched.
                    case N20_Pattern.TYPE_N20_3_COLOR_CYCLINGS:
                        n208sax_config.nClrIndex = lstCSData[0].Color_Idx;
                        if (n208sax_config.nClrIndex != 2)
                        {
                            break;
                        }
                        // When copying happens, three entries are read even though nClrIndex is 2,
                        // so lstCSData needs at least three entries. With nArea 0 they fill
                        // lFan1Clr[0] to [2].
                        switch (n208sax_config.nArea)
                        {
                            case 0:
                                n208sax_config.lFan1Clr[0] = lstCSData[0].Color;
                                n208sax_config.lFan1Clr[1] = lstCSData[1].Color;
                                n208sax_config.lFan1Clr[2] = lstCSData[2].Color;
                                break;
                            case 1:
                                n208sax_config.lFan2Clr[0] = lstCSData[0].Color;
                                n208sax_config.lFan2Clr[1] = lstCSData[1].Color;
                                n208sax_config.lFan2Clr[2] = lstCSData[2].Color;
                                break;
                            case 2:
                                n208sax_config.lFan3Clr[0] = lstCSData[0].Color;
                                n208sax_config.lFan3Clr[1] = lstCSData[1].Color;
                                n208sax_config.lFan3Clr[2] = lstCSData[2].Color;
                                break;
                            default:
                                break;
                        }
                        break;
                    // Cyclings needs nothing beyond the common fields set before the switch.
                    case N20_Pattern.TYPE_N20_CYCLINGS:
                        break;
                    default:
                        iRet = GVLED_RESULT.GV_LED_API_FAIL;
                        break;
                }

                // The first configuration is sent with code 4105, and the call's integer result,
                // cast to GVLED_RESULT, becomes the method's result.
                iRet = (GVLED_RESULT)InvkGvLedApi.Gv208SAORUSXLedSet(4105, n208sax_config);
            }
            else
            {
                // Repeats the card-0 branch field for field on n208sax_config2, so the two
                // configurations are kept independent of each other.
                n208sax_config2.nType = (int)mode;
                n208sax_config2.nSpeed = lstCSData[0].Speed;
                n208sax_config2.nBright = (lstCSData[0].Bri + 1) * 10;
                n208sax_config2.nGlobalClr = 0;
                n208sax_config2.nDirection = 0;
                // Uses the same area helper as the first branch, so a given iDivision selects the
                // same area for both cards.
                n208sax_config2.nArea = GetN208SAX_Area(iDivision);
                switch (mode)
                {
                    case N20_Pattern.TYPE_N20_CONSISTENT:
                    case N20_Pattern.TYPE_N20_PULSING:
                    case N20_Pattern.TYPE_N20_FLASH:
                    case N20_Pattern.TYPE_N20_DUAL_FLASH:
                        // Uses the same iDivision-to-slot table as the first branch, writing into
                        // the second object's fan arrays.
                        switch (iDivision)
                        {
                            case 0:
                                n208sax_config2.lFan1Clr[0] = lstCSData[0].Color;
                                break;
                            case 1:
                                n208sax_config2.lFan1Clr[1] = lstCSData[0].Color;
                                break;
                            case 2:
                                n208sax_config2.lFan1Clr[2] = lstCSData[0].Color;
                                break;
                            case 3:
                                n208sax_config2.lFan1Clr[3] = lstCSData[0].Color;
                                break;
                            case 4:
                                n208sax_config2.lFan2Clr[0] = lstCSData[0].Color;
                                break;
                            case 5:
                                n208sax_config2.lFan2Clr[1] = lstCSData[0].Color;
                                break;
                            case 6:
                                n208sax_config2.lFan2Clr[2] = lstCSData[0].Color;
                                break;
                            case 7:
                                n208sax_config2.lFan3Clr[0] = lstCSData[0].Color;
                                break;
                            case 8:
                                n208sax_config2.lFan3Clr[1] = lstCSData[0].Color;
                                break;
                            case 9:
                                n208sax_config2.lFan3Clr[2] = lstCSData[0].Color;
                                break;
                            case 10:
                                n208sax_config2.lFan3Clr[3] = lstCSData[0].Color;
                                break;
                            case 11:
                                n208sax_config2.lFan3Clr[4] = lstCSData[0].Color;
                                break;
                            default:
                                break;
                        }
                        break;
                    case N20_Pattern.TYPE_N20_WAVE:
                        n208sax_config2.nDirection = lstCSData[0].Scenes_type;
                        break;
                    case N20_Pattern.TYPE_N20_COLOR_SHIFT:
                        n208sax_config2.nClrIndex = lstCSData[0].Color_Idx;
                        n208sax_config2.nDirection = lstCSData[0].Scenes_type;
                        // The loop bound and the list-length requirement match the card-0 color
                        // shift case.
                        for (int i = 0; i < n208sax_config2.nClrIndex; i++)
                        {
                            switch (n208sax_config2.nArea)
                            {
                                case 0:
                                    n208sax_config2.lFan1Clr[i] = lstCSData[i].Color;
                                    break;
                                case 1:
                                    n208sax_config2.lFan2Clr[i] = lstCSData[i].Color;
                                    break;
                                case 2:
                                    n208sax_config2.lFan3Clr[i] = lstCSData[i].Color;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case N20_Pattern.TYPE_N20_COOL_CYCLE:
                        n208sax_config2.nClrIndex = lstCSData[0].Color_Idx;
                        for (int i = 0; i < n208sax_config2.nClrIndex; i++)
                        {
                            switch (n208sax_config2.nArea)
                            {
                                case 0:
                                    n208sax_config2.lFan1Clr[i] = lstCSData[i].Color;
                                    break;
                                case 1:
                                    n208sax_config2.lFan2Clr[i] = lstCSData[i].Color;
                                    break;
                                case 2:
                                    n208sax_config2.lFan3Clr[i] = lstCSData[i].Color;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case N20_Pattern.TYPE_N20_GRADIENT:
                    case N20_Pattern.TYPE_N20_RAINBOW_LOOP:
                        n208sax_config2.lGlobalClr = lstCSData[0].Color;
                        n208sax_config2.nDirection = lstCSData[0].Scenes_type;
                        break;
                    case N20_Pattern.TYPE_N20_3_COLOR_CYCLINGS:
                        n208sax_config2.nClrIndex = lstCSData[0].Color_Idx;
                        // As in the first branch, only a Color_Idx of 2 leads to three colors
                        // being copied into the area's fan array.
                        if (n208sax_config2.nClrIndex != 2)
                        {
                            break;
                        }
                        switch (n208sax_config2.nArea)
                        {
                            case 0:
                                n208sax_config2.lFan1Clr[0] = lstCSData[0].Color;
                                n208sax_config2.lFan1Clr[1] = lstCSData[1].Color;
                                n208sax_config2.lFan1Clr[2] = lstCSData[2].Color;
                                break;
                            case 1:
                                n208sax_config2.lFan2Clr[0] = lstCSData[0].Color;
                                n208sax_config2.lFan2Clr[1] = lstCSData[1].Color;
                                n208sax_config2.lFan2Clr[2] = lstCSData[2].Color;
                                break;
                            case 2:
                                n208sax_config2.lFan3Clr[0] = lstCSData[0].Color;
                                n208sax_config2.lFan3Clr[1] = lstCSData[1].Color;
                                n208sax_config2.lFan3Clr[2] = lstCSData[2].Color;
                                break;
                            default:
                                break;
                        }
                        break;
                    case N20_Pattern.TYPE_N20_CYCLINGS:
                        break;
                    default:
                        iRet = GVLED_RESULT.GV_LED_API_FAIL;
                        break;
                }

                // The second configuration goes out with code 4361 instead of 4105; otherwise the
                // send matches the card-0 branch.
                iRet = (GVLED_RESULT)InvkGvLedApi.Gv208SAORUSXLedSet(4361, n208sax_config2);
            }
            // Returns the set call's result whenever the guard passed.
            return iRet;
        }
    }
}
