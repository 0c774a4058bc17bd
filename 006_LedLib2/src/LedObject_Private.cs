/*
 * Picks random LED divisions and runs three timed LED effects for LedObject. MyRandom builds a
 * list of division indices to exclude from MB_Id, LedFuncType, the chip flags and
 * AOR_Monitor_StartIdx. It then draws from Random until it gets an index outside that list, using
 * SkipNum to test each draw. RandomTask loops while bRandom is set and passes each pick back in as
 * the next value to avoid. It sends the index and a random color to the controller whose flag is
 * set, or to RandomExtLedDev3 for indices past that controller's divisions. StartArrayFlashTask
 * runs ArrayFlashTask on a task whose continuation clears its flag and disposes its token source,
 * while ArrayPatternCycleTask rotates mcu8295 patterns and mutes beat control around each change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LedLib2.IT8295;
using LedLib2.LED_V4;
using LedLib2.IT8297;

namespace LedLib2
{
    public partial class LedObject
    {
        /// <summary>
        /// Returns true when iSkip equals any entry of lstNum, scanning the list in order. An empty
        /// list gives false at once, and duplicate entries change nothing. MyRandom calls it once
        /// per draw, so each draw costs one scan of its short skip list. lstNum must not be null,
        /// because Count is read before anything else.
        /// </summary>
        private bool SkipNum(int iSkip, List<int> lstNum)
        {
            bool result = false;
            // The early return only saves entering the loop; an empty foreach would reach the same
            // false result.
            if (lstNum.Count < 1)
                return result;

            foreach (var itm in lstNum)
            {
                // Plain int equality, so negative values such as a stray -1 can match only if they
                // were added to the list.
                if (iSkip == itm)
                {
                    result = true;
                    // Stops at the first match; any later duplicate of the same value is never
                    // visited.
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a value in 0..iMaxNum-1 that is not in a skip list built from the board, the
        /// effect type, the chip flags and AOR_Monitor_StartIdx. iNoExpect is the value to avoid
        /// repeating, and -1 means none. It is added only on branches that add it explicitly, so
        /// some board and effect pairs can repeat the last pick. Example: MB_Id I_Z370, LedFuncType
        /// 4, iNoExpect 3 and AOR_Monitor_StartIdx -1 give skips {0,1,5,6,3}. With iMaxNum 9 the
        /// result is then one of 2, 4, 7 or 8.
        /// </summary>
        private int MyRandom(Random rdm, int iNoExpect, int iMaxNum)
        {
            // Overwritten by the draw loop below; 0 is only a starting value and is never returned
            // without a draw.
            int result = 0;
            // Built fresh on every call, so skips from one call never carry over to the next.
            List<int> lstSkip = new List<int>();

            // When bUseIT7236 is set, the board tables are bypassed and only the previous pick is
            // excluded, plus the AOR entry added after the switch.
            if (bUseIT7236)
            {
                if (iNoExpect != -1)
                    lstSkip.Add(iNoExpect);
            }
            else
            {
                // Each MB_Id case fills lstSkip for the current LedFuncType with division indices
                // as RandomTask uses them. The same LedFuncType number can mean a different effect
                // on different boards, so each table is read only against its own board.
                switch (this.MB_Id)
                {
                    // A_B650 adds nothing, not even iNoExpect, so every index in range can be
                    // drawn, including the one just used.
                    case MBIdentify.A_B650: //Asus B650
                        break;

                    case MBIdentify.I_X299: //x299
                        switch (this.LedFuncType)
                        {
                            case 1:     //Music beat
                                // On I_X299 the fixed set for LedFuncType 1 depends on
                                // bX299_Ues_IT8297: {1,6,7} when it is set and {1,5,6} otherwise.
                                if (bX299_Ues_IT8297)  //GX-299
                                {
                                    lstSkip.Add(1);
                                    lstSkip.Add(6);
                                    lstSkip.Add(7);
                                    if (iNoExpect != -1)
                                        lstSkip.Add(iNoExpect);
                                }
                                else
                                {
                                    lstSkip.Add(1);
                                    lstSkip.Add(5);
                                    lstSkip.Add(6);
                                    if (iNoExpect != -1)
                                        lstSkip.Add(iNoExpect);
                                }
                                break;

                            // With iNoExpect -1 and iMaxNum 8, this I_X299 set {5,6} leaves 0, 1,
                            // 2, 3, 4 and 7 drawable.
                            case 2:     //Mem/VGA beat
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            // On I_X299, type 4 has the largest fixed set at five entries, so it
                            // leaves the fewest choices of any I_X299 type.
                            case 4:     //Meteor
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(2);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5: //Marquee
                                lstSkip.Add(1);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            // Any other LedFuncType on I_X299 excludes only the previous pick.
                            default : 
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    // On I_B360, types 4, 5, 6 and 11 carry fixed sets, and every other type
                    // excludes only iNoExpect.
                    case MBIdentify.I_B360: //B360
                        switch (LedFuncType)
                        {
                            case 4:     //Meteor
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                lstSkip.Add(8);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            // Types 11 and 5 share one set on I_B360. Example with iNoExpect 4 and
                            // iMaxNum 9: skips {0,1,2,5,6,4} leave 3, 7 and 8.
                            case 11:     //Colorful
                            case 5: //marquee
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(2);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 6: //dual color
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            default:
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    case MBIdentify.I_B365:
                        // On I_B365 the table depends on bB365_Use_IT8297. With it set, only
                        // LedFuncType 1 adds fixed skips; without it, only LedFuncType 5 does.
                        // Every other type excludes just iNoExpect.
                        if (bB365_Use_IT8297)
                        {
                            if (LedFuncType == 1)
                            {
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                            }
                            else
                            {
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                            }
                        }
                        else
                        {
                            if (LedFuncType == 5) //Marquee
                            {
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(2);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                            }
                            else
                            {
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                            }
                        }
                        break;

                    // I_Z370 has its own set for each of types 4 to 10, except that types 5 and 6
                    // share {5,6}. Any type outside 4..10 avoids only a repeat.
                    case MBIdentify.I_Z370: //Z370
                        switch (LedFuncType)
                        {
                            case 4:     //Meteor
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5: //Marquee
                            case 6: //dual color
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                                
                            case 7: //BIOS/OS
                                lstSkip.Add(1);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 8: //VGA
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(2);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                lstSkip.Add(8);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            // This set has seven fixed entries {0,1,4,5,6,7,8}. If iMaxNum were 9,
                            // only 2 and 3 would remain, and a previous pick of 2 or 3 would leave
                            // exactly one choice.
                            case 9: //RGB Music
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(4);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                lstSkip.Add(8);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 10: //DIY
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(2);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            default:
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    // I_H370 differs between types 4 and 5 only by index 1, which type 4 also
                    // skips.
                    case MBIdentify.I_H370: //H370
                        switch (LedFuncType)
                        {
                            case 4:     //Meteor
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5: //Marquee
                                lstSkip.Add(0);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            default:
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    // All three listed A_X399 types exclude 5 and 6. Type 1 adds 0, type 2 adds 0,
                    // 1 and 3, and type 3 adds 1 and 7.
                    case MBIdentify.A_X399: //ROG X399
                        switch (LedFuncType)
                        {
                            case 1:
                                lstSkip.Add(0);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 2:
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(3);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 3:
                                lstSkip.Add(1);
                                lstSkip.Add(5);
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            default:
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    // On I_Z390, types 7, 8 and 9 share {6,7}, and type 11 avoids only a repeat
                    // like the default branch.
                    case MBIdentify.I_Z390:         //Z390
                        switch (LedFuncType)
                        {
                            case 7:                 //BIOS/OS
                            case 8:                 //VGA
                            case 9:                 //Marquee
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 10:     //RGB Music
                                lstSkip.Add(0);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 11:     //DIY
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 12:     //Colorful
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(3);
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            default:
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    // I_C621 builds a list only for LedFuncType 1. Every other type leaves lstSkip
                    // empty, so iNoExpect is not excluded and repeats can occur.
                    case MBIdentify.I_C621:
                        if (LedFuncType == 1) //Colorful
                        {
                            lstSkip.Add(0);
                            lstSkip.Add(1);
                            lstSkip.Add(3);
                            lstSkip.Add(6);
                            lstSkip.Add(7);
                            if (iNoExpect != -1)
                                lstSkip.Add(iNoExpect);
                        }
                        break;
                    
                    case MBIdentify.A_B450: //Asus B450
                        // A_B450 branches first on uChipId: 2, 3, 4 or any other value. Chips 2, 3
                        // and 4 add fixed skips only for LedFuncType 1, while the fallback has its
                        // own switch over types 7 to 10.
                        if (this.uChipId == 2) //GA-9390
                        {
                            if (LedFuncType == 1) //Colorful
                            {
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                            }
                            else
                            {
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                            }
                        }
                        else if (this.uChipId == 3) //Asus Z490
                        {
                            if (LedFuncType == 1) //Colorful
                            {
                                lstSkip.Add(2);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                            }
                            else
                            {
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                            }
                        }
                        else if (uChipId == 4)
                        {
                            // With uChipId 4 and type 1, indices 0, 1 and 3 are excluded.
                            if (LedFuncType == 1) //Colorful
                            {
                                lstSkip.Add(0);
                                lstSkip.Add(1); //no music/beat LED
                                lstSkip.Add(3);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                            }
                            else
                            {
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                            }
                        }
                        else
                        {
                            // This fallback switch applies to any uChipId other than 2, 3 or 4.
                            // Types 7 and 8 share a set here, and 9 and 10 each have their own.
                            switch (LedFuncType)
                            {
                                case 7: //BIOS/OS
                                case 8: //VGA
                                    lstSkip.Add(1);
                                    lstSkip.Add(5);
                                    lstSkip.Add(6);
                                    if (iNoExpect != -1)
                                        lstSkip.Add(iNoExpect);
                                    break;

                                case 9: //Marquee
                                    lstSkip.Add(2);
                                    lstSkip.Add(3);
                                    lstSkip.Add(4);
                                    lstSkip.Add(5);
                                    lstSkip.Add(6);
                                    lstSkip.Add(8);
                                    if (iNoExpect != -1)
                                        lstSkip.Add(iNoExpect);
                                    break;

                                case 10: //Dual color
                                    lstSkip.Add(1);
                                    lstSkip.Add(2);
                                    lstSkip.Add(5);
                                    lstSkip.Add(6);
                                    if (iNoExpect != -1)
                                        lstSkip.Add(iNoExpect);
                                    break;

                                default : 
                                    if (iNoExpect != -1)
                                        lstSkip.Add(iNoExpect);
                                    break;
                            }
                        }
                        break;
                    
                    // Every listed A_X570 type excludes index 7. The default branch adds nothing,
                    // so unlisted types allow any index, including a repeat.
                    case MBIdentify.A_X570: //GA-X570
                        switch (LedFuncType)
                        {
                            case 1:
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 2:
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(2);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 3:
                            case 4:
                                lstSkip.Add(2);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5:
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 6:
                                lstSkip.Add(0);
                                lstSkip.Add(1);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            default :
                                break;
                        }
                        break;

                    // On I_X299G, type 1 only avoids a repeat. Types 2 and 4 share {1,7}, and
                    // unlisted types reach an empty default and add nothing.
                    case MBIdentify.I_X299G:
                        switch (LedFuncType)
                        {
                            case 1:
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                            case 2:
                            case 4:
                                lstSkip.Add(1);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                            case 3:
                                lstSkip.Add(1);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                            default:
                                break;
                        }
                        break;

                    // Types 2 and 3 on A_X599 differ only in the fixed index they exclude: 2 for
                    // type 2 and 0 for type 3. The default adds nothing.
                    case MBIdentify.A_X599:         //X599Horizon            
                        switch (LedFuncType)
                        {
                            case 1:
                                //CPU LED没回應Music beat
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 2: //Spectrum and VGA
                                lstSkip.Add(2);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 3: //Spectrum and VGA
                                lstSkip.Add(0);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            default:
                                break;
                        }
                        break;

                    // I_Z490 has a set for each of types 4 to 11, and every one except type 9
                    // excludes index 7. Type 10 is the widest at six entries, and the default adds
                    // nothing.
                    case MBIdentify.I_Z490:
                        switch (LedFuncType)
                        {
                            case 4:     //Meteor
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5:     //Marquee
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 6:     //Dual color
                                lstSkip.Add(2);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 7:     //RGB Music
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 8:     //BIOS/OS
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 9:     //VGA
                                lstSkip.Add(3);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 10:     //DIY
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(4);
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 11:     //Colorful
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            default:
                                break;
                        }
                        break;

                    // Types 4 to 6 here match I_Z490's sets for the same numbers. Type 7 uses the
                    // same set as I_Z490's type 10.
                    case MBIdentify.I_H470:
                        switch (LedFuncType)
                        {
                            case 4:     //Meteor
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5:     //Marquee
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 6:     //Dual color
                                lstSkip.Add(2);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                            case 7:     //DIY
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(4);
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                            default:
                                break;
                        }
                        break;

                    // Only types 6, 7 and 8 exclude anything on I_B460, and all three exclude 2
                    // and 7.
                    case MBIdentify.I_B460:
                        switch (LedFuncType)
                        {
                            case 6: //Dual color
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                            case 7: //Marquee
                                lstSkip.Add(2);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                            case 8: //DIY
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                            default:
                                break;
                        }
                        break;

                    // Every listed A_B550 type excludes 7, and the default adds nothing.
                    case MBIdentify.A_B550: //Asus B550
                        switch (LedFuncType)
                        {
                            case 4:     //Meteor
                                lstSkip.Add(0);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5:     //Comet
                                lstSkip.Add(0);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 6:     //Marquee
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 7:     //RBG Music
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            default:
                                break;
                        }
                        break;

                    // I_W480 fills the list only for type 1 with {3,7}. Other types leave it
                    // empty, so a repeat is possible.
                    case MBIdentify.I_W480: //x299 wifi
                        if (LedFuncType == 1)
                        {
                            lstSkip.Add(3);
                            lstSkip.Add(7);
                            if (iNoExpect != -1)
                                lstSkip.Add(iNoExpect);
                        }
                        break;

                    // I_Z590 has a separate set for each of eleven types. With iMaxNum 8 and no
                    // AOR entry, type 1's set {0,2,3,4,6,7} leaves only 1 and 5. Once the previous
                    // pick is passed back in, consecutive picks therefore alternate between 1 and
                    // 5.
                    case MBIdentify.I_Z590: //Z590
                        switch (LedFuncType)
                        {
                            case 1: //Music Beat
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(4);
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 2: //Mems/VGA Beat
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 3: //Dual color
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 4: //Meteor
                                lstSkip.Add(0);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5: //Marquee
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 6: //RGB Music
                                lstSkip.Add(2);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 7: //DIY
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 8: //RGB VGA
                                lstSkip.Add(0);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 9: //RGB CPU
                                lstSkip.Add(3);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 10: //RGB Memory
                                lstSkip.Add(0);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 11: //RGB PCH
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            default:
                                break;
                        }
                        break;

                    // Only types 1 and 2 are handled, with the same sets as I_Z590's types 1 and
                    // 2. The switch has no default, so other types add nothing.
                    case MBIdentify.I_H570: //H570
                        switch(LedFuncType)
                        {
                            case 1: //music beat
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(4);
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 2: //mem/vga
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    // I_B560 handles types 1 to 5. With no default, any other type leaves the list
                    // empty.
                    case MBIdentify.I_B560:
                        switch(LedFuncType)
                        {
                            case 1: //music beat
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 2: //dual color
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(4);
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 3: //marquee
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 4: //meteor
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5: //rgb music
                                lstSkip.Add(0);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    // I_Z690 has no case 2 and no default, so type 2 and any type above 10 skip
                    // nothing. Types 6 to 8 share {7}, and type 9 only avoids a repeat.
                    case MBIdentify.I_Z690: //Z690
                        switch(LedFuncType)
                        {
                            case 1: //music/beat
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 3: //dual color
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 4: //spectrum
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5: //marquee
                                lstSkip.Add(2);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 6: //diy1
                            case 7: //diy2
                            case 8: //diy3
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 9: //rgb music
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 10: //super rainbow
                                lstSkip.Add(0);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    // Type 1 here uses the same set as I_Z590's type 1. Types 1 to 5 are handled,
                    // and there is no default.
                    case MBIdentify.I_B660: //B660
                        switch(LedFuncType)
                        {
                            case 1: //music beat
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(4);
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 2: //dual color
                                lstSkip.Add(0);
                                lstSkip.Add(2);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 3: //meteor
                                lstSkip.Add(0);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 4: //diy
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5: //rgb music
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    // Every listed A_X570S type excludes 7, and types outside 1..5 add nothing.
                    case MBIdentify.A_X570S:
                        switch(LedFuncType)
                        {
                            case 1: //music beat
                                lstSkip.Add(0);
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 2: //dual color
                                lstSkip.Add(0);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 3: //meteor
                                lstSkip.Add(3);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 4: //rgb music
                                lstSkip.Add(6);
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;

                            case 5: //super rainbow
                                lstSkip.Add(7);
                                if (iNoExpect != -1)
                                    lstSkip.Add(iNoExpect);
                                break;
                        }
                        break;

                    // The switch holds only an empty default, so nothing is skipped for this
                    // board, not even iNoExpect.
                    case MBIdentify.A_X670: //Asus MB
                        switch(LedFuncType)
                        {
                            default:
                                break;
                        }
                        break;

                    // These boards share one rule for every effect type: only the previous pick is
                    // avoided. The outer default below does the same for any MB_Id not listed.
                    case MBIdentify.I_H310:     //H310
                    case MBIdentify.I_H410:     //H410
                    case MBIdentify.I_H510:     //H510
                    case MBIdentify.I_B460_V2:  //B460 V2
                    case MBIdentify.I_H410_V2:  //H410 V2
                    case MBIdentify.A_AX470:    //ROG AX470
                    case MBIdentify.A_A520:     //Asus A520
                        if (iNoExpect != -1)
                            lstSkip.Add(iNoExpect);
                        break;

                    default:
                        if (iNoExpect != -1)
                            lstSkip.Add(iNoExpect);
                        break;
                }
            }

            // Applied after every branch, including the bUseIT7236 path. When AOR_Monitor_StartIdx
            // is not -1, the index one above it is also excluded; for example, 3 excludes 4. The
            // entry may repeat a value already listed, which SkipNum handles.
            if (AOR_Monitor_StartIdx != -1)
            {
                lstSkip.Add((int)AOR_Monitor_StartIdx + 1);
            }

            // Draws until a value outside lstSkip appears. Random.Next treats its upper bound as
            // exclusive, so results lie in 0..iMaxNum-1. At least one value in that range must be
            // absent from lstSkip, or the loop keeps drawing. A negative iMaxNum makes Next throw
            // ArgumentOutOfRangeException.
            do
            {
                result = rdm.Next(0, iMaxNum);
            } while (SkipNum(result, lstSkip) == true);

            return result;
        }

        /// <summary>
        /// Runs until bRandom is cleared or cts_Random is cancelled, lighting one randomly chosen
        /// division with a random color on each pass. Each pick is handed back to MyRandom as
        /// iNoExpect, so the same division is not lit twice in a row wherever that board's table
        /// honours it. On cancellation, ThrowIfCancellationRequested throws
        /// OperationCanceledException out of the method. The closing lines that clear
        /// bRandomTaskRunning and log the stop therefore run only when the loop ends through
        /// bRandom.
        /// </summary>
        private void RandomTask()
        {
            // -1 tells MyRandom there is no previous pick on the first pass.
            int iBeforeRdm = -1;
            // One Random instance serves both the index draws and the color channels for the whole
            // run.
            Random rdm = new Random();

            LogFile.wrLog("RandomTask() start.");
            // Set before AssignExtLedDev, so the flag already reads true while the external
            // devices are being prepared.
            bRandomTaskRunning = true;
            // Runs once before the loop, so the external devices are assigned before
            // RandomExtLedDev3 is first called for an out-of-range index.
            AssignExtLedDev();                  //initial external LED Device 
            while (bRandom)
            {
                //檢查外部停止旗標
                if (cts_Random.Token.IsCancellationRequested)
                    cts_Random.Token.ThrowIfCancellationRequested(); 
                
                // divis_for_random is the exclusive upper bound, so picks fall in
                // 0..divis_for_random-1.
                int iRdm = MyRandom(rdm, iBeforeRdm, divis_for_random);
                // On the bUseIT7236 path each MCU covers two consecutive indices: iKind selects
                // lstMcu[iKind] and iRdm % 2 selects its division. For example, iRdm 5 gives MCU
                // 2, division 1.
                int iKind = iRdm / 2;

                // Each channel is drawn from 0..255, because the bound 256 is exclusive.
                Color bc = Color.FromArgb(rdm.Next(0, 256), rdm.Next(0, 256), rdm.Next(0, 256));
 
                if (this.bUseIT7236)
                {
                    // Indices whose MCU number runs past the end of lstMcu go to the external
                    // devices. With 3 MCUs, iRdm 6 and above (iKind 3 or more) take this branch.
                    if (iKind >= lstMcu.Count)
                    {
                        // RandomExtLedDev3 receives the raw iRdm, not iKind.
                        this.RandomExtLedDev3(iRdm, bc);
                    }
                    else
                    {
                        MCU mcu = lstMcu[iKind];
                        // The division is filled with the color, held for 200 ms, then switched
                        // off with Division_DarkOff. Each pass on this path therefore ends with
                        // that division dark.
                        mcu.FillDivsColorTable(iRdm % 2, bc, 0);
                        Thread.Sleep(200);
                        mcu.Division_DarkOff((byte)(iRdm % 2));
                        LogFile.wrLog(string.Format("{0} set dark_off", iRdm));
                    }
                }
                else if(this.bUseIT8295)
                {
                    // Indices at or above it8295_max_divs belong to external devices. All
                    // controller LEDs are turned off with TurnOffLed(-1) before the external
                    // device is driven.
                    if (iRdm >= this.it8295_max_divs)
                    {
                        this.mcu8295.TurnOffLed(-1);
                        this.RandomExtLedDev3(iRdm, bc);
                    }
                    else
                    {
                        // Indices below it8295_max_divs are passed to the controller with the
                        // chosen color.
                        this.mcu8295.Run_Random(iRdm, bc);
                    }
                    // A 50 ms pause follows each pass on this path, whichever branch ran.
                    Thread.Sleep(50);
                }
                else if (this.bUseIT8297 || this.bUseIT5702)
                {
                    // bUseIT8297 and bUseIT5702 share this branch and the coll97 object, with
                    // it8297_max_divs as the split point between controller and external indices.
                    if (iRdm >= this.it8297_max_divs)
                    {
                        // Controller LEDs are cleared before the external device is driven, the
                        // same order as the bUseIT8295 branch.
                        this.coll97.TurnOffLed();
                        this.RandomExtLedDev3(iRdm, bc);
                    }
                    else
                    {
                        // The condition never becomes true, so SpinUntil simply waits about 100 ms
                        // before Run_Random, which also receives iSpecial.
                        SpinWait.SpinUntil(() => false, 100);
                        this.coll97.Run_Random(iRdm, bc, this.iSpecial);
                    }

                }
                // Remembered so the next MyRandom call can exclude it.
                iBeforeRdm = iRdm;
            }

            bRandomTaskRunning = false;
            LogFile.wrLog("%%%% RandomTask() Stoped %%%%");
        }

        /// <summary>
        /// Creates a fresh CancellationTokenSource in cts_AryFlash for each start, so
        /// ArrayFlashTask reads this run's token. The continuation has no options, so it runs
        /// whether the task finishes, faults or is cancelled. That includes a cancel before the
        /// task starts, in which case ArrayFlashTask never runs.
        /// </summary>
        private void StartArrayFlashTask()
        {
            this.cts_AryFlash = new CancellationTokenSource(); //初始化 cancallationtokensoure
            // Passing the token to StartNew lets a cancel issued before scheduling skip the task
            // body entirely.
            Task.Factory.StartNew(() => ArrayFlashTask(), cts_AryFlash.Token).ContinueWith((task) =>
            {
                try
                {
                    // Cleared here as well as serving as ArrayFlashTask's loop condition, so the
                    // flag reads false after the task ends by any route, including a throw on
                    // cancellation.
                    this.bArrayFlashTaskRunning = false;
                    LogFile.wrLog(string.Format("$$$$$$$ ArrayFlash Task mission completed，State：IsCanceled={0}, IsCompleted={1}, IsFaulted={2} $$$$$$$", task.IsCanceled, task.IsCompleted, task.IsFaulted), true);
                }
                catch (AggregateException ex)
                {
                    LogFile.wrLog("[ex506]: " + ex.Message, true);
                }
                finally
                {
                    // Disposal runs last, even if logging throws. After this, reading Token or
                    // calling Cancel on the same source throws ObjectDisposedException until
                    // StartArrayFlashTask replaces it.
                    this.cts_AryFlash.Dispose();
                }
            });
        }

        /// <summary>
        /// Blinks the LEDs through BeatCtrl: each cycle waits iArrayFlashOnTime, turns them off,
        /// waits iArrayFlashOffTime, then turns them on again. With an on time of 300 ms and an off
        /// time of 200 ms, one cycle takes 500 ms plus the BeatCtrl calls. The loop ends normally
        /// when bArrayFlashTaskRunning is cleared elsewhere, checked once per cycle after the LEDs
        /// are back on, or by throwing when cts_AryFlash is cancelled.
        /// </summary>
        private void ArrayFlashTask()
        {
            // Set inside the task body, so the flag turns true only once the body actually runs.
            this.bArrayFlashTaskRunning = true;
            LogFile.wrLog("%%%%%% ArrayFlashTask() Start %%%%%%", false);
            while (this.bArrayFlashTaskRunning)
            {
                if (cts_AryFlash.Token.IsCancellationRequested)
                    cts_AryFlash.Token.ThrowIfCancellationRequested();    //主動結束Task

                // The first wait uses the on time, so whatever is lit at start stays lit for that
                // long before the first BeatCtrl(0).
                Thread.Sleep(this.iArrayFlashOnTime);
                this.BeatCtrl(0);                                    //LED off
                // A cancel seen here exits right after BeatCtrl(0), so the task ends with the LEDs
                // off.
                if (cts_AryFlash.Token.IsCancellationRequested)
                    cts_AryFlash.Token.ThrowIfCancellationRequested();    //主動結束Task

                Thread.Sleep(this.iArrayFlashOffTime);
                // On is the last step of each cycle, so an exit through the loop condition leaves
                // the LEDs on.
                this.BeatCtrl(1);                                    //LED on
            }
        }

        /// <summary>
        /// Steps mcu8295 through ArrayPattern values 2..6 and back to 1, one step per
        /// iArrayPatnCycleTime, using AryFgColor and AryBgColor. The loop has no exit condition;
        /// the task ends only when cts_AryPatnCycle is cancelled and ThrowIfCancellationRequested
        /// throws. bSkipBeatCtrl stays raised for each change, from 50 ms before SetLedArray until
        /// 100 ms after it.
        /// </summary>
        private void ArrayPatternCycleTask()
        {
            LogFile.wrLog("%%%%%% ArrayPatternCycleTask() Start %%%%%%", false);
            // Starting at 1 means the first pattern sent is 2, and pattern 1 is reached on the
            // sixth step.
            this.iArrayPatnIndex = 1;
            this.bArrayPatnCycleTaskRunning = true;
            while(true)
            {
                if (cts_AryPatnCycle.Token.IsCancellationRequested)
                    cts_AryPatnCycle.Token.ThrowIfCancellationRequested();    //主動結束Task

                // The full cycle time passes before the first change, so the pattern already
                // showing stays for that long.
                Thread.Sleep(this.iArrayPatnCycleTime);
                // Raised before the pattern write, with the 50 ms pause that follows sitting
                // between the flag going up and SetLedArray.
                this.bSkipBeatCtrl = true;                          //Skip Music Beat control
                Thread.Sleep(50);
                if (cts_AryPatnCycle.Token.IsCancellationRequested)
                {
                    // A cancel seen here leaves bSkipBeatCtrl true when the task exits.
                    bSkipBeatCtrl = true;
                    cts_AryPatnCycle.Token.ThrowIfCancellationRequested();    //主動結束Task
                }
                    
                // Trace: 1 goes to 2, 2 to 3, 5 to 6, then 6 wraps to 1, so the index stays within
                // 1..6.
                if(this.iArrayPatnIndex < 6)
                {
                    this.iArrayPatnIndex++;
                }
                else
                {
                    this.iArrayPatnIndex = 1;
                }
                // The index is cast through byte to ArrayPattern; the values 1..6 fit in a byte
                // unchanged.
                this.mcu8295.SetLedArray((ArrayPattern)(byte)(this.iArrayPatnIndex), this.AryFgColor, this.AryBgColor);
                Thread.Sleep(100);
                // Beat control resumes 100 ms after the pattern write.
                bSkipBeatCtrl = false;
            }
        }

        /// <summary>
        /// Returns true only when EasyState.DivMode is LedMode.AutoMode or LedMode.RandomMode, and
        /// false for every other mode. It reads nothing else, so its answer depends only on the
        /// current division mode.
        /// </summary>
        private Boolean LedColorChanged()
        {
            if (EasyState.DivMode == LedMode.AutoMode ||
                EasyState.DivMode == LedMode.RandomMode)
            {
                return true;
            }
            else
                return false;
        }
    }
}
