/*
 * Records one N30 lighting pattern for one light section into one of two in-memory configuration
 * records: n30_card1_cfg when select_card is 0, n30_card2_cfg for any other value. The division
 * index picks the sub-record (Front1Cfg, Front2Cfg, Front3Cfg, SideCfg or BackCfg). Division 0
 * with TransitionsTime 1 on the first list entry writes AllCfg instead and sets nAllControl. The
 * pattern decides which of direction, colour count and colour array are written. The method does
 * no I/O and returns only a result code; it needs bInitSucc to be true.
 */
using System.Collections.Generic;
using Norrano;
using LedLib2.LED_V4;

namespace LedLib2.JalmeVik
{
    public partial class FenleRio
    {
        /// <summary>
        /// Advanced Setting 模式设置 ( N30 )
        /// </summary>
        /// <param name="iDivision">
        /// 要设置模式的部位
        /// 0 : Front 1 ( All when TransitionsTime is 1 )
        /// 1 : Front 2
        /// 2 : Front 3
        /// 3 : Side
        /// 4 : Back
        /// </param>
        /// <param name="mode">
        /// 要设置的 N30 模式
        /// </param>
        /// <param name="lstCSData">
        /// 此模式所需的参数
        /// </param>
        public GVLED_RESULT AdvancedSetN30Mode(int iDivision, N30_Pattern mode, List<Color_Sceenes_class> lstCSData, int select_card = 0)
        {
            // Nothing reassigns this after it is set, so every path that passes the guards returns
            // GV_LED_API_OK. The only other result is GV_LED_API_FAIL, from the init check or an
            // unsupported division.
            GVLED_RESULT resultRet = GVLED_RESULT.GV_LED_API_OK;

            // This check comes before any field write, so a call made before initialisation
            // succeeded leaves both card records untouched.
            if (!bInitSucc)
            {
                return GVLED_RESULT.GV_LED_API_FAIL;
            }

            // Only 0 selects the first card. Every other value (1, 2, -1 and so on) runs the
            // second-card code after this block, because this block always returns.
            if (select_card == 0)
            {
                // One counter is shared by every colour loop in the first-card branch. It is reset
                // by each for header, so no value carries over between cases.
                int j;
                // Unsupported divisions go to default and return before any write. In the
                // supported cases, lstCSData[0] is read before any colour work. An empty list
                // throws ArgumentOutOfRangeException and a null list throws
                // NullReferenceException, so the caller must pass at least one entry.
                switch (iDivision)
                {
                    case 0:        // all / Front 1
                        // Only the first entry's TransitionsTime is checked. A value of exactly 1
                        // switches the whole card to one shared pattern. Any other value,
                        // including 0 or 2, falls through to the Front 1 code below.
                        if (lstCSData[0].TransitionsTime == 1)
                        {
                            // Setting the flag does not clear Front1Cfg or the other section
                            // records. They keep their earlier values, and all-control mode simply
                            // overrides them while the flag is 1.
                            n30_card1_cfg.nAllControl = 1;

                            // The enum is stored as its underlying integer, so the numeric values
                            // of N30_Pattern are what end up in the record.
                            n30_card1_cfg.AllCfg.nType = (int)mode;
                            // Speed is copied as given, with no range check or scaling.
                            n30_card1_cfg.AllCfg.nSpeed = lstCSData[0].Speed;
                            // Brightness is mapped as (Bri + 1) * 10 and not clamped. Bri 0 gives
                            // 10, Bri 4 gives 50, Bri 9 gives 100, and Bri -1 gives 0.
                            n30_card1_cfg.AllCfg.nBright = (lstCSData[0].Bri + 1) * 10;

                            // Each case writes only the fields its pattern uses. Fields a case
                            // skips keep whatever a previous call stored. A pattern value not
                            // listed here gets only type, speed and brightness.
                            switch (mode)
                            {
                                case N30_Pattern.TYPE_N30_CONSISTENT:
                                case N30_Pattern.TYPE_N30_PULSING:
                                case N30_Pattern.TYPE_N30_FLASH:
                                case N30_Pattern.TYPE_N30_DUAL_FLASH:
                                    // Single-colour patterns fix the count at 1, so leftover
                                    // colours from an earlier multi-colour pattern beyond index 0
                                    // stay in the array but fall outside the count.
                                    n30_card1_cfg.AllCfg.nClrCount = 1;
                                    // The mask keeps only the low 24 bits and drops the top byte.
                                    // For example, 0xFF123456 is stored as 0x123456. The other
                                    // patterns below store colours without this mask.
                                    n30_card1_cfg.AllCfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                                    break;

                                case N30_Pattern.TYPE_N30_WAVE:
                                    // WAVE writes only the direction, taken from Scenes_type of
                                    // the first entry. Colour count and colour array stay as they
                                    // were.
                                    n30_card1_cfg.AllCfg.nDir = lstCSData[0].Scenes_type;
                                    break;

                                case N30_Pattern.TYPE_N30_GRADIENT:
                                    // GRADIENT writes a direction and one colour but does not set
                                    // nClrCount, so the count left by the previous pattern
                                    // remains.
                                    n30_card1_cfg.AllCfg.nDir = lstCSData[0].Scenes_type;
                                    // Unlike the single-colour patterns, this colour is stored
                                    // unmasked, with any top byte intact.
                                    n30_card1_cfg.AllCfg.lClrArr[0] = lstCSData[0].Color;
                                    break;

                                case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                                    // Direction always comes from the first entry only.
                                    // Scenes_type of later entries is ignored.
                                    n30_card1_cfg.AllCfg.nDir = lstCSData[0].Scenes_type;
                                    // The count is fixed at 3, so the list must hold at least
                                    // three entries. With fewer, the loop throws part way, after
                                    // type, speed, brightness, direction and count are already
                                    // written.
                                    n30_card1_cfg.AllCfg.nClrCount = 3;
                                    for (j = 0; j < 3; j++)
                                    {
                                        // Entry j supplies colour j in list order, unmasked.
                                        n30_card1_cfg.AllCfg.lClrArr[j] = lstCSData[j].Color;
                                    }
                                    break;

                                case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                                case N30_Pattern.TYPE_N30_PACMAN:
                                    n30_card1_cfg.AllCfg.nDir = lstCSData[0].Scenes_type;
                                    // The colour count comes from Color_Idx of the first entry,
                                    // not from the list length. For example, Color_Idx 4 with five
                                    // entries copies entries 0 to 3.
                                    n30_card1_cfg.AllCfg.nClrCount = lstCSData[0].Color_Idx;
                                    // If the count is 0 or negative, no colour is copied. If it is
                                    // larger than the list or than lClrArr, the loop throws after
                                    // the count has already been stored.
                                    for (j = 0; j < n30_card1_cfg.AllCfg.nClrCount; j++)
                                    {
                                        n30_card1_cfg.AllCfg.lClrArr[j] = lstCSData[j].Color;
                                    }
                                    break;
                            }

                            // This leaves the division switch and skips the Front 1 code below, so
                            // in all-control mode Front1Cfg is not updated by this call.
                            break;
                        }

                        // Targeting Front 1 without TransitionsTime 1 turns all-control off. Any
                        // earlier AllCfg values stay stored but stop taking effect while the flag
                        // is 0.
                        n30_card1_cfg.nAllControl = 0;
                        // From here on, Front 1 follows the same type, speed and brightness scheme
                        // as AllCfg, but writes into Front1Cfg.
                        n30_card1_cfg.Front1Cfg.nType = (int)mode;
                        n30_card1_cfg.Front1Cfg.nSpeed = lstCSData[0].Speed;
                        // The same (Bri + 1) * 10 mapping applies, so Bri 2 gives 30.
                        n30_card1_cfg.Front1Cfg.nBright = (lstCSData[0].Bri + 1) * 10;

                        // The per-pattern rules match the all-control block: only the listed
                        // fields are written, and unlisted patterns change nothing further.
                        switch (mode)
                        {
                            case N30_Pattern.TYPE_N30_CONSISTENT:
                            case N30_Pattern.TYPE_N30_PULSING:
                            case N30_Pattern.TYPE_N30_FLASH:
                            case N30_Pattern.TYPE_N30_DUAL_FLASH:
                                n30_card1_cfg.Front1Cfg.nClrCount = 1;
                                // Masked to 24 bits, as in the all-control single-colour case.
                                n30_card1_cfg.Front1Cfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                                break;

                            case N30_Pattern.TYPE_N30_WAVE:
                                // Only direction. Front1Cfg colours are left from before.
                                n30_card1_cfg.Front1Cfg.nDir = lstCSData[0].Scenes_type;
                                break;

                            case N30_Pattern.TYPE_N30_GRADIENT:
                                n30_card1_cfg.Front1Cfg.nDir = lstCSData[0].Scenes_type;
                                // One unmasked colour, and nClrCount is left unchanged.
                                n30_card1_cfg.Front1Cfg.lClrArr[0] = lstCSData[0].Color;
                                break;

                            case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                                n30_card1_cfg.Front1Cfg.nDir = lstCSData[0].Scenes_type;
                                // Needs three list entries, the same as the all-control case.
                                n30_card1_cfg.Front1Cfg.nClrCount = 3;
                                for (j = 0; j < 3; j++)
                                {
                                    n30_card1_cfg.Front1Cfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;

                            case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                            case N30_Pattern.TYPE_N30_PACMAN:
                                n30_card1_cfg.Front1Cfg.nDir = lstCSData[0].Scenes_type;
                                // Count is taken from Color_Idx of the first entry, with the same
                                // bounds behaviour as above.
                                n30_card1_cfg.Front1Cfg.nClrCount = lstCSData[0].Color_Idx;
                                for (j = 0; j < n30_card1_cfg.Front1Cfg.nClrCount; j++)
                                {
                                    n30_card1_cfg.Front1Cfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;
                        }
                        // After a successful Front 1 write, control reaches the shared return
                        // below.
                        break;

                    // Unlike division 0, this case never touches nAllControl. If the card is in
                    // all-control mode, Front 2 settings are stored but the flag stays as it was.
                    case 1:        // Front 2
                        n30_card1_cfg.Front2Cfg.nType = (int)mode;
                        n30_card1_cfg.Front2Cfg.nSpeed = lstCSData[0].Speed;
                        // Brightness uses the same unclamped mapping as the other sections.
                        n30_card1_cfg.Front2Cfg.nBright = (lstCSData[0].Bri + 1) * 10;

                        // Same pattern rules; only Front2Cfg is written.
                        switch (mode)
                        {
                            case N30_Pattern.TYPE_N30_CONSISTENT:
                            case N30_Pattern.TYPE_N30_PULSING:
                            case N30_Pattern.TYPE_N30_FLASH:
                            case N30_Pattern.TYPE_N30_DUAL_FLASH:
                                n30_card1_cfg.Front2Cfg.nClrCount = 1;
                                // The top byte of the single colour is removed here too.
                                n30_card1_cfg.Front2Cfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                                break;

                            case N30_Pattern.TYPE_N30_WAVE:
                                // WAVE leaves Front2Cfg colour fields unchanged.
                                n30_card1_cfg.Front2Cfg.nDir = lstCSData[0].Scenes_type;
                                break;

                            case N30_Pattern.TYPE_N30_GRADIENT:
                                n30_card1_cfg.Front2Cfg.nDir = lstCSData[0].Scenes_type;
                                // Colour stored unmasked, and the count is not updated.
                                n30_card1_cfg.Front2Cfg.lClrArr[0] = lstCSData[0].Color;
                                break;

                            case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                                n30_card1_cfg.Front2Cfg.nDir = lstCSData[0].Scenes_type;
                                // Three entries are required, or the loop throws.
                                n30_card1_cfg.Front2Cfg.nClrCount = 3;
                                for (j = 0; j < 3; j++)
                                {
                                    n30_card1_cfg.Front2Cfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;

                            case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                            case N30_Pattern.TYPE_N30_PACMAN:
                                n30_card1_cfg.Front2Cfg.nDir = lstCSData[0].Scenes_type;
                                // Color_Idx of the first entry sets how many entries are copied.
                                n30_card1_cfg.Front2Cfg.nClrCount = lstCSData[0].Color_Idx;
                                for (j = 0; j < n30_card1_cfg.Front2Cfg.nClrCount; j++)
                                {
                                    n30_card1_cfg.Front2Cfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;
                        }
                        break;

                    // Front 3 follows the same rules as Front 2 and leaves nAllControl unchanged.
                    case 2:        // Front 3
                        n30_card1_cfg.Front3Cfg.nType = (int)mode;
                        n30_card1_cfg.Front3Cfg.nSpeed = lstCSData[0].Speed;
                        // Bri 9 gives 100 here as well.
                        n30_card1_cfg.Front3Cfg.nBright = (lstCSData[0].Bri + 1) * 10;

                        // Only Front3Cfg fields are written.
                        switch (mode)
                        {
                            case N30_Pattern.TYPE_N30_CONSISTENT:
                            case N30_Pattern.TYPE_N30_PULSING:
                            case N30_Pattern.TYPE_N30_FLASH:
                            case N30_Pattern.TYPE_N30_DUAL_FLASH:
                                n30_card1_cfg.Front3Cfg.nClrCount = 1;
                                // 24-bit masked single colour.
                                n30_card1_cfg.Front3Cfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                                break;

                            case N30_Pattern.TYPE_N30_WAVE:
                                // Direction only.
                                n30_card1_cfg.Front3Cfg.nDir = lstCSData[0].Scenes_type;
                                break;

                            case N30_Pattern.TYPE_N30_GRADIENT:
                                n30_card1_cfg.Front3Cfg.nDir = lstCSData[0].Scenes_type;
                                // Unmasked colour, and nClrCount is kept from before.
                                n30_card1_cfg.Front3Cfg.lClrArr[0] = lstCSData[0].Color;
                                break;

                            case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                                n30_card1_cfg.Front3Cfg.nDir = lstCSData[0].Scenes_type;
                                // The list must supply three colours.
                                n30_card1_cfg.Front3Cfg.nClrCount = 3;
                                for (j = 0; j < 3; j++)
                                {
                                    n30_card1_cfg.Front3Cfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;

                            case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                            case N30_Pattern.TYPE_N30_PACMAN:
                                n30_card1_cfg.Front3Cfg.nDir = lstCSData[0].Scenes_type;
                                // The count taken from the first entry's Color_Idx limits the copy
                                // loop.
                                n30_card1_cfg.Front3Cfg.nClrCount = lstCSData[0].Color_Idx;
                                for (j = 0; j < n30_card1_cfg.Front3Cfg.nClrCount; j++)
                                {
                                    n30_card1_cfg.Front3Cfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;
                        }
                        break;

                    // The Side section follows the same scheme, writes only SideCfg, and leaves
                    // nAllControl unchanged.
                    case 3:        // Side
                        n30_card1_cfg.SideCfg.nType = (int)mode;
                        n30_card1_cfg.SideCfg.nSpeed = lstCSData[0].Speed;
                        // Same brightness mapping.
                        n30_card1_cfg.SideCfg.nBright = (lstCSData[0].Bri + 1) * 10;

                        // Patterns not listed here leave SideCfg direction and colours unchanged.
                        switch (mode)
                        {
                            case N30_Pattern.TYPE_N30_CONSISTENT:
                            case N30_Pattern.TYPE_N30_PULSING:
                            case N30_Pattern.TYPE_N30_FLASH:
                            case N30_Pattern.TYPE_N30_DUAL_FLASH:
                                n30_card1_cfg.SideCfg.nClrCount = 1;
                                // The top byte is stripped from the colour.
                                n30_card1_cfg.SideCfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                                break;

                            case N30_Pattern.TYPE_N30_WAVE:
                                // Only direction is written for WAVE.
                                n30_card1_cfg.SideCfg.nDir = lstCSData[0].Scenes_type;
                                break;

                            case N30_Pattern.TYPE_N30_GRADIENT:
                                n30_card1_cfg.SideCfg.nDir = lstCSData[0].Scenes_type;
                                // One unmasked colour, and nClrCount is not set.
                                n30_card1_cfg.SideCfg.lClrArr[0] = lstCSData[0].Color;
                                break;

                            case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                                n30_card1_cfg.SideCfg.nDir = lstCSData[0].Scenes_type;
                                // Fixed at three colours taken from the first three entries.
                                n30_card1_cfg.SideCfg.nClrCount = 3;
                                for (j = 0; j < 3; j++)
                                {
                                    n30_card1_cfg.SideCfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;

                            case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                            case N30_Pattern.TYPE_N30_PACMAN:
                                n30_card1_cfg.SideCfg.nDir = lstCSData[0].Scenes_type;
                                // The entry count comes from Color_Idx, not from lstCSData.Count.
                                n30_card1_cfg.SideCfg.nClrCount = lstCSData[0].Color_Idx;
                                for (j = 0; j < n30_card1_cfg.SideCfg.nClrCount; j++)
                                {
                                    n30_card1_cfg.SideCfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;
                        }
                        break;

                    // The Back section follows the same scheme, writes only BackCfg, and leaves
                    // nAllControl unchanged.
                    case 4:        // Back
                        n30_card1_cfg.BackCfg.nType = (int)mode;
                        n30_card1_cfg.BackCfg.nSpeed = lstCSData[0].Speed;
                        // Same unclamped brightness mapping.
                        n30_card1_cfg.BackCfg.nBright = (lstCSData[0].Bri + 1) * 10;

                        // Only BackCfg fields named by the pattern are written.
                        switch (mode)
                        {
                            case N30_Pattern.TYPE_N30_CONSISTENT:
                            case N30_Pattern.TYPE_N30_PULSING:
                            case N30_Pattern.TYPE_N30_FLASH:
                            case N30_Pattern.TYPE_N30_DUAL_FLASH:
                                n30_card1_cfg.BackCfg.nClrCount = 1;
                                // Masked to the low 24 bits.
                                n30_card1_cfg.BackCfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                                break;

                            case N30_Pattern.TYPE_N30_WAVE:
                                // Direction only, and colours stay as before.
                                n30_card1_cfg.BackCfg.nDir = lstCSData[0].Scenes_type;
                                break;

                            case N30_Pattern.TYPE_N30_GRADIENT:
                                n30_card1_cfg.BackCfg.nDir = lstCSData[0].Scenes_type;
                                // Unmasked colour, and the count is untouched.
                                n30_card1_cfg.BackCfg.lClrArr[0] = lstCSData[0].Color;
                                break;

                            case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                                n30_card1_cfg.BackCfg.nDir = lstCSData[0].Scenes_type;
                                // Three list entries are needed.
                                n30_card1_cfg.BackCfg.nClrCount = 3;
                                for (j = 0; j < 3; j++)
                                {
                                    n30_card1_cfg.BackCfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;

                            case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                            case N30_Pattern.TYPE_N30_PACMAN:
                                n30_card1_cfg.BackCfg.nDir = lstCSData[0].Scenes_type;
                                // The count from the first entry decides how many colours are
                                // copied.
                                n30_card1_cfg.BackCfg.nClrCount = lstCSData[0].Color_Idx;
                                for (j = 0; j < n30_card1_cfg.BackCfg.nClrCount; j++)
                                {
                                    n30_card1_cfg.BackCfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;
                        }
                        break;

                    // Any division other than 0 to 4 (for example 5 or -1) fails here. Nothing has
                    // been written to either record by this point.
                    default:    // 不支持
                                    return GVLED_RESULT.GV_LED_API_FAIL;
                }

                // Reached only after one of the five sections was written, and it always reports
                // success.
                return resultRet;
            }

            // Second-card branch: it uses the same division rules, all-control switch, brightness
            // mapping and pattern cases as the first card, but writes only n30_card2_cfg.
            switch (iDivision)
            {
                case 0:        // all / Front 1
                    // As for the first card, only TransitionsTime 1 on the first entry selects
                    // all-control mode. The list must be non-empty.
                    if (lstCSData[0].TransitionsTime == 1)
                    {
                        // Only the second card's flag changes. The first card's mode is
                        // independent of this call.
                        n30_card2_cfg.nAllControl = 1;

                        n30_card2_cfg.AllCfg.nType = (int)mode;
                        n30_card2_cfg.AllCfg.nSpeed = lstCSData[0].Speed;
                        // Brightness is (Bri + 1) * 10, so Bri 0 gives 10.
                        n30_card2_cfg.AllCfg.nBright = (lstCSData[0].Bri + 1) * 10;

                        // Fields a pattern does not use keep their previous AllCfg values.
                        switch (mode)
                        {
                            case N30_Pattern.TYPE_N30_CONSISTENT:
                            case N30_Pattern.TYPE_N30_PULSING:
                            case N30_Pattern.TYPE_N30_FLASH:
                            case N30_Pattern.TYPE_N30_DUAL_FLASH:
                                n30_card2_cfg.AllCfg.nClrCount = 1;
                                // Masked to 24 bits, for example 0xAB00FF00 becomes 0x00FF00.
                                n30_card2_cfg.AllCfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                                break;

                            case N30_Pattern.TYPE_N30_WAVE:
                                // WAVE writes direction only.
                                n30_card2_cfg.AllCfg.nDir = lstCSData[0].Scenes_type;
                                break;

                            case N30_Pattern.TYPE_N30_GRADIENT:
                                n30_card2_cfg.AllCfg.nDir = lstCSData[0].Scenes_type;
                                // One unmasked colour, and nClrCount is left as it was.
                                n30_card2_cfg.AllCfg.lClrArr[0] = lstCSData[0].Color;
                                break;

                            case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                                n30_card2_cfg.AllCfg.nDir = lstCSData[0].Scenes_type;
                                // Requires three list entries.
                                n30_card2_cfg.AllCfg.nClrCount = 3;
                                // Here each loop declares its own counter instead of sharing one
                                // as the first-card branch does. The behaviour is the same.
                                for (int j = 0; j < 3; j++)
                                {
                                    n30_card2_cfg.AllCfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;

                            case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                            case N30_Pattern.TYPE_N30_PACMAN:
                                n30_card2_cfg.AllCfg.nDir = lstCSData[0].Scenes_type;
                                // Color_Idx of the first entry sets the count, and a count larger
                                // than the list throws after this assignment.
                                n30_card2_cfg.AllCfg.nClrCount = lstCSData[0].Color_Idx;
                                for (int j = 0; j < n30_card2_cfg.AllCfg.nClrCount; j++)
                                {
                                    n30_card2_cfg.AllCfg.lClrArr[j] = lstCSData[j].Color;
                                }
                                break;
                        }

                        // All-control mode skips the Front 1 code for this card.
                        break;
                    }

                    // Clears the second card's all-control flag, so its AllCfg stops taking
                    // effect.
                    n30_card2_cfg.nAllControl = 0;
                    n30_card2_cfg.Front1Cfg.nType = (int)mode;
                    n30_card2_cfg.Front1Cfg.nSpeed = lstCSData[0].Speed;
                    // Same brightness formula.
                    n30_card2_cfg.Front1Cfg.nBright = (lstCSData[0].Bri + 1) * 10;

                    // Same per-pattern field rules as the first card.
                    switch (mode)
                    {
                        case N30_Pattern.TYPE_N30_CONSISTENT:
                        case N30_Pattern.TYPE_N30_PULSING:
                        case N30_Pattern.TYPE_N30_FLASH:
                        case N30_Pattern.TYPE_N30_DUAL_FLASH:
                            n30_card2_cfg.Front1Cfg.nClrCount = 1;
                            // The top byte is dropped from the colour.
                            n30_card2_cfg.Front1Cfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                            break;

                        case N30_Pattern.TYPE_N30_WAVE:
                            // Direction only.
                            n30_card2_cfg.Front1Cfg.nDir = lstCSData[0].Scenes_type;
                            break;

                        case N30_Pattern.TYPE_N30_GRADIENT:
                            n30_card2_cfg.Front1Cfg.nDir = lstCSData[0].Scenes_type;
                            // Unmasked colour, and the count is unchanged.
                            n30_card2_cfg.Front1Cfg.lClrArr[0] = lstCSData[0].Color;
                            break;

                        case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                            n30_card2_cfg.Front1Cfg.nDir = lstCSData[0].Scenes_type;
                            // Three colours are required.
                            n30_card2_cfg.Front1Cfg.nClrCount = 3;
                            for (int j = 0; j < 3; j++)
                            {
                                n30_card2_cfg.Front1Cfg.lClrArr[j] = lstCSData[j].Color;
                            }
                            break;

                        case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                        case N30_Pattern.TYPE_N30_PACMAN:
                            n30_card2_cfg.Front1Cfg.nDir = lstCSData[0].Scenes_type;
                            // Count from the first entry's Color_Idx.
                            n30_card2_cfg.Front1Cfg.nClrCount = lstCSData[0].Color_Idx;
                            for (int j = 0; j < n30_card2_cfg.Front1Cfg.nClrCount; j++)
                            {
                                n30_card2_cfg.Front1Cfg.lClrArr[j] = lstCSData[j].Color;
                            }
                            break;
                    }
                    break;

                // Front 2 on the second card does not change that card's nAllControl flag.
                case 1:        // Front 2
                    n30_card2_cfg.Front2Cfg.nType = (int)mode;
                    n30_card2_cfg.Front2Cfg.nSpeed = lstCSData[0].Speed;
                    // Same brightness mapping.
                    n30_card2_cfg.Front2Cfg.nBright = (lstCSData[0].Bri + 1) * 10;

                    // Only Front2Cfg of the second card is written.
                    switch (mode)
                    {
                        case N30_Pattern.TYPE_N30_CONSISTENT:
                        case N30_Pattern.TYPE_N30_PULSING:
                        case N30_Pattern.TYPE_N30_FLASH:
                        case N30_Pattern.TYPE_N30_DUAL_FLASH:
                            n30_card2_cfg.Front2Cfg.nClrCount = 1;
                            // Masked single colour.
                            n30_card2_cfg.Front2Cfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                            break;

                        case N30_Pattern.TYPE_N30_WAVE:
                            // Direction only for WAVE.
                            n30_card2_cfg.Front2Cfg.nDir = lstCSData[0].Scenes_type;
                            break;

                        case N30_Pattern.TYPE_N30_GRADIENT:
                            n30_card2_cfg.Front2Cfg.nDir = lstCSData[0].Scenes_type;
                            // Unmasked colour, and the count is not updated.
                            n30_card2_cfg.Front2Cfg.lClrArr[0] = lstCSData[0].Color;
                            break;

                        case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                            n30_card2_cfg.Front2Cfg.nDir = lstCSData[0].Scenes_type;
                            // Three list entries are needed.
                            n30_card2_cfg.Front2Cfg.nClrCount = 3;
                            for (int j = 0; j < 3; j++)
                            {
                                n30_card2_cfg.Front2Cfg.lClrArr[j] = lstCSData[j].Color;
                            }
                            break;

                        case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                        case N30_Pattern.TYPE_N30_PACMAN:
                            n30_card2_cfg.Front2Cfg.nDir = lstCSData[0].Scenes_type;
                            // Color_Idx of the first entry sets the loop bound.
                            n30_card2_cfg.Front2Cfg.nClrCount = lstCSData[0].Color_Idx;
                            for (int j = 0; j < n30_card2_cfg.Front2Cfg.nClrCount; j++)
                            {
                                n30_card2_cfg.Front2Cfg.lClrArr[j] = lstCSData[j].Color;
                            }
                            break;
                    }
                    break;

                // Front 3 on the second card follows the same scheme and leaves the flag
                // untouched.
                case 2:        // Front 3
                    n30_card2_cfg.Front3Cfg.nType = (int)mode;
                    n30_card2_cfg.Front3Cfg.nSpeed = lstCSData[0].Speed;
                    // Same brightness mapping.
                    n30_card2_cfg.Front3Cfg.nBright = (lstCSData[0].Bri + 1) * 10;

                    // Only Front3Cfg is written.
                    switch (mode)
                    {
                        case N30_Pattern.TYPE_N30_CONSISTENT:
                        case N30_Pattern.TYPE_N30_PULSING:
                        case N30_Pattern.TYPE_N30_FLASH:
                        case N30_Pattern.TYPE_N30_DUAL_FLASH:
                            n30_card2_cfg.Front3Cfg.nClrCount = 1;
                            // 24-bit mask applied.
                            n30_card2_cfg.Front3Cfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                            break;

                        case N30_Pattern.TYPE_N30_WAVE:
                            // Direction only.
                            n30_card2_cfg.Front3Cfg.nDir = lstCSData[0].Scenes_type;
                            break;

                        case N30_Pattern.TYPE_N30_GRADIENT:
                            n30_card2_cfg.Front3Cfg.nDir = lstCSData[0].Scenes_type;
                            // Unmasked colour, and the count is kept.
                            n30_card2_cfg.Front3Cfg.lClrArr[0] = lstCSData[0].Color;
                            break;

                        case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                            n30_card2_cfg.Front3Cfg.nDir = lstCSData[0].Scenes_type;
                            // Three colours are required.
                            n30_card2_cfg.Front3Cfg.nClrCount = 3;
                            for (int j = 0; j < 3; j++)
                            {
                                n30_card2_cfg.Front3Cfg.lClrArr[j] = lstCSData[j].Color;
                            }
                            break;

                        case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                        case N30_Pattern.TYPE_N30_PACMAN:
                            n30_card2_cfg.Front3Cfg.nDir = lstCSData[0].Scenes_type;
                            // The count comes from the first entry's Color_Idx.
                            n30_card2_cfg.Front3Cfg.nClrCount = lstCSData[0].Color_Idx;
                            for (int j = 0; j < n30_card2_cfg.Front3Cfg.nClrCount; j++)
                            {
                                n30_card2_cfg.Front3Cfg.lClrArr[j] = lstCSData[j].Color;
                            }
                            break;
                    }
                    break;

                // The Side section on the second card follows the same scheme and leaves
                // nAllControl unchanged.
                case 3:        // Side
                    n30_card2_cfg.SideCfg.nType = (int)mode;
                    n30_card2_cfg.SideCfg.nSpeed = lstCSData[0].Speed;
                    // Same brightness formula.
                    n30_card2_cfg.SideCfg.nBright = (lstCSData[0].Bri + 1) * 10;

                    // Unused fields keep earlier values.
                    switch (mode)
                    {
                        case N30_Pattern.TYPE_N30_CONSISTENT:
                        case N30_Pattern.TYPE_N30_PULSING:
                        case N30_Pattern.TYPE_N30_FLASH:
                        case N30_Pattern.TYPE_N30_DUAL_FLASH:
                            n30_card2_cfg.SideCfg.nClrCount = 1;
                            // The top byte is removed.
                            n30_card2_cfg.SideCfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                            break;

                        case N30_Pattern.TYPE_N30_WAVE:
                            // Direction only.
                            n30_card2_cfg.SideCfg.nDir = lstCSData[0].Scenes_type;
                            break;

                        case N30_Pattern.TYPE_N30_GRADIENT:
                            n30_card2_cfg.SideCfg.nDir = lstCSData[0].Scenes_type;
                            // Unmasked colour, and the count is unchanged.
                            n30_card2_cfg.SideCfg.lClrArr[0] = lstCSData[0].Color;
                            break;

                        case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                            n30_card2_cfg.SideCfg.nDir = lstCSData[0].Scenes_type;
                            // Three list entries are needed.
                            n30_card2_cfg.SideCfg.nClrCount = 3;
                            for (int j = 0; j < 3; j++)
                            {
                                n30_card2_cfg.SideCfg.lClrArr[j] = lstCSData[j].Color;
                            }
                            break;

                        case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                        case N30_Pattern.TYPE_N30_PACMAN:
                            n30_card2_cfg.SideCfg.nDir = lstCSData[0].Scenes_type;
                            // Color_Idx sets how many entries are copied.
                            n30_card2_cfg.SideCfg.nClrCount = lstCSData[0].Color_Idx;
                            for (int j = 0; j < n30_card2_cfg.SideCfg.nClrCount; j++)
                            {
                                n30_card2_cfg.SideCfg.lClrArr[j] = lstCSData[j].Color;
                            }
                            break;
                    }
                    break;

                // The Back section on the second card follows the same scheme and leaves
                // nAllControl unchanged.
                case 4:        // Back
                    n30_card2_cfg.BackCfg.nType = (int)mode;
                    n30_card2_cfg.BackCfg.nSpeed = lstCSData[0].Speed;
                    // Same brightness mapping.
                    n30_card2_cfg.BackCfg.nBright = (lstCSData[0].Bri + 1) * 10;

                    // Only BackCfg of the second card is written.
                    switch (mode)
                    {
                        case N30_Pattern.TYPE_N30_CONSISTENT:
                        case N30_Pattern.TYPE_N30_PULSING:
                        case N30_Pattern.TYPE_N30_FLASH:
                        case N30_Pattern.TYPE_N30_DUAL_FLASH:
                            n30_card2_cfg.BackCfg.nClrCount = 1;
                            // Masked to 24 bits.
                            n30_card2_cfg.BackCfg.lClrArr[0] = lstCSData[0].Color & 0xFFFFFF;
                            break;

                        case N30_Pattern.TYPE_N30_WAVE:
                            // Direction only.
                            n30_card2_cfg.BackCfg.nDir = lstCSData[0].Scenes_type;
                            break;

                        case N30_Pattern.TYPE_N30_GRADIENT:
                            n30_card2_cfg.BackCfg.nDir = lstCSData[0].Scenes_type;
                            // Unmasked colour, and the count is not set.
                            n30_card2_cfg.BackCfg.lClrArr[0] = lstCSData[0].Color;
                            break;

                        case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                            n30_card2_cfg.BackCfg.nDir = lstCSData[0].Scenes_type;
                            // Three entries are required.
                            n30_card2_cfg.BackCfg.nClrCount = 3;
                            for (int j = 0; j < 3; j++)
                            {
                                n30_card2_cfg.BackCfg.lClrArr[j] = lstCSData[j].Color;
                            }
                            break;

                        case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                        case N30_Pattern.TYPE_N30_PACMAN:
                            n30_card2_cfg.BackCfg.nDir = lstCSData[0].Scenes_type;
                            // The count comes from the first entry's Color_Idx.
                            n30_card2_cfg.BackCfg.nClrCount = lstCSData[0].Color_Idx;
                            for (int j = 0; j < n30_card2_cfg.BackCfg.nClrCount; j++)
                            {
                                n30_card2_cfg.BackCfg.lClrArr[j] = lstCSData[j].Color;
                            }
                            break;
                    }
                    break;

                // Unsupported divisions fail here without writing to the second card's record.
                default:    // 不支持
                                return GVLED_RESULT.GV_LED_API_FAIL;
            }
            // Success after any of the five section writes on the second card.
            return resultRet;
        }
    }
}
