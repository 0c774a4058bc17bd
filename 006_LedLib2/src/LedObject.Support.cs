/*
 * Decodes the packed LED ID word LedIdv4 into a chip id, function type, model type and I/O pin
 * configuration, then picks a driver class (siv_Pid) and per-mode support flags from the
 * motherboard id and that function type. LedFuncSupported has to run first, because ModeSupport,
 * UseIT8295 and GetLedCtrlBy read the LedFuncType, uChipId, siv_Pid and board flags it writes.
 * InitToConditionMode then shows static green through the single on-board controller whose flag is
 * set, plus RAM and peripherals. The NCT5945 helpers move single bytes through the InvkSMBCtrl
 * library that InitSMBCtrl initializes, and writes are serialized by a named mutex.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using LedLib2.LED_V4;
using LedLib2.IT8295;
using LedLib2.IT8297;
using LedLib2.H2Ram;
using LedLib2.JalmeVik;

namespace LedLib2
{
    public partial class LedObject
    {
        #region functions

        /// <summary>
        /// 由GFX Bar Led v4的規則得到之值。
        /// </summary>
        /// <returns></returns>
        private uint LedFuncSupported()
        {
            // divs holds the IT8295 division count chosen from the firmware version. It stays 0
            // when the version is 0 or falls outside every range tested below.
            int divs = 0;
            // Layout of LedIdv4 from bit 31 down: 5 bits chip id, 3 bits model type, 4 bits
            // function type, 4 bits pin configuration, and low bits that ModeSupport reads as a
            // mode mask (0x01 to 0x100). Example: for 0x0A5000FF, >> 27 gives 1, (>> 20) & 0xF
            // gives 5, (>> 24) & 0x07 gives 2 and (>> 16) & 0xF gives 0.
            uChipId = LedIdv4 >> 27;       //最高5bit
            LedFuncType = (LedIdv4 >> 20) & 0xF;  //次4bit
            ModelType = (LedIdv4 >> 24) & 0x07;   //三bit
            ioPinConfigType = (LedIdv4 >> 16) & 0xf;

            // 0. 用主機板型號，決定lower driver 類型
            switch (MB_Id)
            {
                // Step 0 changes siv_Pid only for the boards below and only when their chip-id
                // test passes. Any other board or chip id leaves siv_Pid at the value it held
                // before this call.
                case MBIdentify.A_AX370:
                    {
                        if (uChipId == 0x01)
                            siv_Pid = 3;
                    }
                    break;

                case MBIdentify.I_X299:
                    {
                        if (uChipId == 0x01)
                        {
                            siv_Pid = 4;
                            // GetLedCtrlBy reads bX299_Ues_IT8297 and maps siv_Pid 4 on this board
                            // to IT8297 whenever LedFuncType is nonzero.
                            bX299_Ues_IT8297 = true;
                        }
                    }
                    break;

                case MBIdentify.I_C621:
                    {
                        // C621 gets siv_Pid 4 whatever its chip id is.
                        siv_Pid = 4;
                    }
                    break;

                case MBIdentify.A_B450:
                    {
                        // Chip ids above 1 move B450 to the siv_Pid 4 path. GetLedCtrlBy later
                        // splits those ids into IT8297 (2 or 3) and IT5702 (above 3).
                        if (uChipId > 0x01)
                            siv_Pid = 4;
                    }
                    break;

                case MBIdentify.I_B365: //號： 03 使用 IT8297
                    {
                        if (uChipId == 0x03)
                        {
                            siv_Pid = 4;
                            // GetLedCtrlBy reads bB365_Use_IT8297. The siv_Pid 4 switch below also
                            // lists I_B365, so this board then gets the IT8297 flag set.
                            bB365_Use_IT8297 = true;
                        }
                    }
                    break;
            }

            // 1. LED SIV 類別的判斷
            if (siv_Pid == 1)
            {
                // 1-1. 本功能不支援
                if (LedFuncType <= 0)
                    return 0;

                // 1-2. GFX BAR Led v4 編碼支援的功能共用部分
                bBreathSupport = ModeSupport(0x01);
                // Under siv_Pid 1, every nonzero type gets breath and beat from the mask, and auto
                // additionally needs type 4 or higher.
                bBeatSupport = ModeSupport(0x02);

                // 1-3.
                if (LedFuncType >= 0x4)
                {
                    bAutoSupport = ModeSupport(0x04);
                }

                // 1-4. MCU 使用7236程式碼
                if (LedFuncType >= 0x5 && LedFuncType < 0x9)
                {
                    // Types 5 to 8 take the IT7236 path and return inside this block, so they
                    // never reach the mono branch. Types 1 to 4 and 9 and up fall through to it.
                    bUseIT7236 = true;

                    bFlashSupport = ModeSupport(0x08);
                    bRandomSupport = ModeSupport(0x10);
                    bWaveSupport = ModeSupport(0x20);

                    // MCU and PH counts by type are 5 → 1/1, 6 → 2/1, 7 → 3/1 and 8 → 5/2. The
                    // enclosing test already limits the type to 5..8, so the default case is never
                    // taken.
                    switch (LedFuncType)
                    {
                        case 0x05:
                            {
                                NumOfMcu = 1;
                                NumOfPH = 1;
                            }
                            break;

                        case 0x06:
                            {
                                NumOfMcu = 2;
                                NumOfPH = 1;
                            }
                            break;

                        case 0x07:
                            {
                                NumOfMcu = 3;
                                NumOfPH = 1;
                            }
                            break;

                        case 0x08:
                            {
                                NumOfMcu = 5;
                                NumOfPH = 2;
                            }
                            break;

                        default:
                            break;
                    }

                    // Two divisions per MCU, so type 8 gives 5 × 2 = 10 and type 5 gives 1 × 2 =
                    // 2.
                    it7236_max_divs = NumOfMcu * 2;
                    return LedFuncType;
                }

                // 1-5. 判定為Mono
                if (LedFuncType > 0x00)
                {
                    // Reached by types 1 to 4 and 9 and up. Breath and beat are recomputed to the
                    // same values as in step 1-2, type 4 keeps the auto flag set above, and the
                    // platform becomes A_AM4_Mono.
                    bBreathSupport = ModeSupport(0x01);
                    bBeatSupport = ModeSupport(0x02);
                    monoPaltform = MonocPlatform.A_AM4_Mono;
                    return LedFuncType;
                }
            }
            else if (siv_Pid == 2)
            {
                // 2-1. 本功能不支援
                if (LedFuncType <= 0)
                    return 0;

                // 2-2. GFX Bar Led v4 編碼支援的功能共用部分
                bUseIT8295 = true;

                // 取得 it8295 firmware version.
                // 數字越大代表魔眼的FW版本越高，功能支援上因優化有所不同。
                uIT8295_FwVer = MCU_8295.GetFWVersion();

                // A zero version skips the register write and the division mapping, so
                // it8295_max_divs, bArrayCtrlSupport and bAllWave keep whatever they held.
                // Example: 0x020101 falls in 0x020000..0x03FFFF, giving 9 divisions and array
                // control. 0x030500 gives 9 divisions and bAllWave. 0x030000 gives 9 divisions but
                // no bAllWave, because that test is strict. Versions of 0x040000 or more set
                // nothing.
                if (uIT8295_FwVer != 0)
                {
                    // The raw version is stored under MCUFwVer before any range test, so it is
                    // recorded even when no range matches.
                    SetRegVal("MCUFwVer", (int)uIT8295_FwVer);
                    if (uIT8295_FwVer >= 0x010000 && uIT8295_FwVer < 0x020000)
                        it8295_max_divs = divs = 8;
                    else if (uIT8295_FwVer >= 0x020000 && uIT8295_FwVer < 0x040000)
                    {
                        it8295_max_divs = divs = 9;
                        if (uIT8295_FwVer == 0x020101)
                            bArrayCtrlSupport = true;

                        if ((uIT8295_FwVer > 0x030000) && (uIT8295_FwVer < 0x040000))
                        {
                            bAllWave = true;
                        }
                    }
                }

                // 所有功能開啟
                bBreathSupport = ModeSupport(0x01);
                bBeatSupport = ModeSupport(0x02);
                bAutoSupport = ModeSupport(0x04);
                bFlashSupport = ModeSupport(0x08);
                bRandomSupport = ModeSupport(0x10);
                bWaveSupport = ModeSupport(0x20);
                bDFlashSupport = ModeSupport(0x40);

                // Types 3, 5, 6 and 7 use three MCUs and types 1, 2, 4 and 8 use one. Any other
                // type leaves NumOfMcu unchanged, while the seven mode flags above are still read
                // from the mask.
                switch (LedFuncType)
                {
                    case 0x1:
                        NumOfMcu = 1;
                        break;

                    case 0x2:
                        NumOfMcu = 1;
                        break;

                    case 0x3:
                        NumOfMcu = 3;
                        break;

                    case 0x4:
                        NumOfMcu = 1;
                        break;

                    case 0x5:
                        NumOfMcu = 3;
                        break;

                    case 0x6:
                        NumOfMcu = 3;
                        break;

                    case 0x7:
                        NumOfMcu = 3;
                        break;

                    case 0x8:
                        NumOfMcu = 1;
                        break;
                }

                // Every nonzero type returns itself here, including types the switch does not
                // list.
                return LedFuncType;
            }
            else if (siv_Pid == 3)
            {
                // siv_Pid 3 dispatches on the board again. A board not listed returns 0 with no
                // flags set, and a listed board returns LedFuncType, either early or at the end of
                // the switch.
                switch (MB_Id)
                {
                    case MBIdentify.I_H310:
                        {
                            // Types above 7 return early without setting any flag or platform.
                            // UseIT8295 reports these same H310 types as using IT8295.
                            if (LedFuncType > 0x07)
                                return LedFuncType;

                            // 2-2. GFX Bar Led v4 編碼支援的功能共用部分
                            bBreathSupport = ModeSupport(0x01);
                            bBeatSupport = ModeSupport(0x02);

                            monoPaltform = MonocPlatform.I_H310_Mono;
                        }
                        break;

                    case MBIdentify.I_B360:
                        {
                            // && binds tighter than ||, so the test reads as 11 or (4 < type < 7),
                            // which means types 4, 5, 6 or 11. UseIT8295 applies the same rule to
                            // I_B360.
                            if (LedFuncType == 11 || LedFuncType > 3 && LedFuncType < 7)
                            {
                                bUseIT8295 = true;

                                // 取得 it8295 firmware version.
                                // 數字越大代表魔眼的FW版本越高，功能支援上因優化有所不同。
                                uIT8295_FwVer = MCU_8295.GetFWVersion();

                                if (uIT8295_FwVer != 0)
                                {
                                    SetRegVal("MCUFwVer", (int)uIT8295_FwVer);
                                    // Here the upper range ends at 0x030000 rather than 0x040000,
                                    // so a version of 0x030000 or higher leaves divs at 0 and
                                    // bAllWave untouched.
                                    if (uIT8295_FwVer >= 0x010000 && uIT8295_FwVer < 0x020000)
                                        divs = 8;
                                    else if (uIT8295_FwVer >= 0x020000 && uIT8295_FwVer < 0x030000)
                                    {
                                        divs = 9;
                                        if (uIT8295_FwVer == 0x020101)
                                            bArrayCtrlSupport = true;
                                    }
                                }

                                // 所有功能開啟
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);
                                bFlashSupport = ModeSupport(0x08);
                                bRandomSupport = ModeSupport(0x10);
                                bWaveSupport = ModeSupport(0x20);
                                bDFlashSupport = ModeSupport(0x40);

                                // divs is copied first and then replaced by 9 for types 4, 5 and
                                // 6. Type 11 reaches the default, logs Err_1000 and keeps the
                                // version-based value: 8, 9 or 0.
                                it8295_max_divs = divs;
                                switch (LedFuncType)
                                {
                                    case 0x4:
                                    case 0x5:
                                    case 0x6:
                                        NumOfMcu = 1;
                                        it8295_max_divs = 9;
                                        break;

                                    default:
                                        LogFile.wrLog("[Err_1000]: LedFuncType is not support type.", true);
                                        break;
                                }
                            }
                            else
                            {
                                // 2-2. GFX Bar Led v4 編碼支援的功能共用部分
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);

                                // Types outside 4..6 and 11 take the mono path, type 0 included,
                                // and ModeSupport returns false for both flags when the type is 0.
                                monoPaltform = MonocPlatform.I_B360_Mono;
                            }
                        }
                        break;

                    case MBIdentify.I_B365:
                        {
                            // Types 5 and up use IT8295, but only type 5 sets NumOfMcu. Every
                            // other type logs Err_999 and still gets 9 divisions. The version
                            // ranges match the B360 branch, so 0x030000 and above leave divs at 0.
                            if (LedFuncType > 0x04)
                            {
                                bUseIT8295 = true;

                                uIT8295_FwVer = MCU_8295.GetFWVersion();

                                if (uIT8295_FwVer != 0)
                                {
                                    SetRegVal("MCUFwVer", (int)uIT8295_FwVer);
                                    if (uIT8295_FwVer >= 0x010000 && uIT8295_FwVer < 0x020000)
                                        divs = 8;
                                    else if (uIT8295_FwVer >= 0x020000 && uIT8295_FwVer < 0x030000)
                                    {
                                        divs = 9;
                                        if (uIT8295_FwVer == 0x020101)
                                            bArrayCtrlSupport = true;
                                    }
                                }

                                // 所有功能開啟
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);
                                bFlashSupport = ModeSupport(0x08);
                                bRandomSupport = ModeSupport(0x10);
                                bWaveSupport = ModeSupport(0x20);
                                bDFlashSupport = ModeSupport(0x40);

                                switch (LedFuncType)
                                {
                                    case 0x05:
                                        NumOfMcu = 1;
                                        it8295_max_divs = 9;
                                        break;

                                    default:
                                        it8295_max_divs = 9;
                                        LogFile.wrLog("[Err_999]: LedFuncType is not support type.", true);
                                        break;
                                }
                            }
                            else
                            {
                                // LedFuncType為0代表本功能不支援
                                if (LedFuncType <= 0 || LedFuncType >= 0x5)
                                    return 0;

                                // 2-2. GFX Bar Led v4 編碼支援的功能共用部分
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);

                                // Types 1 to 4 end here, because type 0 returned 0 just above
                                // without setting a flag or platform.
                                monoPaltform = MonocPlatform.I_B365_Mono;
                            }
                        }
                        break;

                    case MBIdentify.I_Z370:
                        {
                            // Types 4 and up use IT8295. Types 4 to 9 are single-MCU with 9
                            // divisions, and higher types log Err_999 but also get 9 divisions.
                            if (LedFuncType > 0x03)
                            {
                                bUseIT8295 = true;

                                uIT8295_FwVer = MCU_8295.GetFWVersion();

                                if (uIT8295_FwVer != 0)
                                {
                                    SetRegVal("MCUFwVer", (int)uIT8295_FwVer);
                                    if (uIT8295_FwVer >= 0x010000 && uIT8295_FwVer < 0x020000)
                                        divs = 8;
                                    else if (uIT8295_FwVer >= 0x020000 && uIT8295_FwVer < 0x030000)
                                    {
                                        divs = 9;
                                        if (uIT8295_FwVer == 0x020101)
                                            bArrayCtrlSupport = true;
                                    }
                                }

                                // 所有功能開啟
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);
                                bFlashSupport = ModeSupport(0x08);
                                bRandomSupport = ModeSupport(0x10);
                                bWaveSupport = ModeSupport(0x20);
                                bDFlashSupport = ModeSupport(0x40);

                                switch (LedFuncType)
                                {
                                    case 0x04:
                                    case 0x05:
                                    case 0x06:
                                    case 0x07:
                                    case 0x08:
                                    case 0x09:
                                        NumOfMcu = 1;
                                        it8295_max_divs = 9;
                                        break;

                                    default:
                                        it8295_max_divs = 9;
                                        LogFile.wrLog("[Err_999]: LedFuncType is not support type.", true);
                                        break;
                                }
                            }
                            else
                            {
                                // LedFuncType為0代表本功能不支援
                                if (LedFuncType <= 0 || LedFuncType >= 0x4)
                                    return 0;

                                // 2-2. GFX Bar Led v4 編碼支援的功能共用部分
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);

                                // Types 1 to 3 end here, because type 0 returned 0 just above.
                                monoPaltform = MonocPlatform.I_Z370_Mono;
                            }
                        }
                        break;

                    case MBIdentify.I_H370:
                        {
                            // The IT8295 rule matches Z370 except that only types 4 and 5 set
                            // NumOfMcu. Other types above 3 log Err_1000 and still get 9
                            // divisions.
                            if (LedFuncType > 0x03)
                            {
                                bUseIT8295 = true;

                                uIT8295_FwVer = MCU_8295.GetFWVersion();

                                if (uIT8295_FwVer != 0)
                                {
                                    SetRegVal("MCUFwVer", (int)uIT8295_FwVer);
                                    if (uIT8295_FwVer >= 0x010000 && uIT8295_FwVer < 0x020000)
                                        divs = 8;
                                    else if (uIT8295_FwVer >= 0x020000 && uIT8295_FwVer < 0x030000)
                                    {
                                        divs = 9;
                                        if (uIT8295_FwVer == 0x020101)
                                            bArrayCtrlSupport = true;
                                    }
                                }

                                // 所有功能開啟
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);
                                bFlashSupport = ModeSupport(0x08);
                                bRandomSupport = ModeSupport(0x10);
                                bWaveSupport = ModeSupport(0x20);
                                bDFlashSupport = ModeSupport(0x40);

                                switch (LedFuncType)
                                {
                                    case 0x04:
                                    case 0x05:
                                        NumOfMcu = 1;
                                        it8295_max_divs = 9;
                                        break;

                                    default:
                                        it8295_max_divs = 9;
                                        LogFile.wrLog("[Err_1000]: LedFuncType is not support type.", true);
                                        break;
                                }
                            }
                            else
                            {
                                // 2-2. GFX Bar Led v4 編碼支援的功能共用部分
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);

                                // H370 has no exit for type 0 in this branch, so type 0 still gets
                                // this mono platform, with both flags false from ModeSupport.
                                monoPaltform = MonocPlatform.I_H370_Mono;
                            }
                        }
                        break;

                    case MBIdentify.A_AX370:
                        {
                            // Types up to 3 return unchanged with no flags set. Above that, the
                            // firmware version is read but neither stored nor range-mapped, so
                            // only the exact version 0x020101 affects anything here, by enabling
                            // array control.
                            if (LedFuncType <= 0x03)
                                return LedFuncType;

                            bUseIT8295 = true;

                            uIT8295_FwVer = MCU_8295.GetFWVersion();

                            if (uIT8295_FwVer == 0x020101)
                                bArrayCtrlSupport = true;

                            // 所有功能開啟
                            bBreathSupport = ModeSupport(0x01);
                            bBeatSupport = ModeSupport(0x02);
                            bAutoSupport = ModeSupport(0x04);
                            bFlashSupport = ModeSupport(0x08);
                            bRandomSupport = ModeSupport(0x10);
                            bWaveSupport = ModeSupport(0x20);
                            bDFlashSupport = ModeSupport(0x40);

                            switch (LedFuncType)
                            {
                                case 0x04:
                                case 0x05:
                                    NumOfMcu = 1;
                                    it8295_max_divs = 0x9;
                                    break;

                                default:
                                    it8295_max_divs = 9;
                                    LogFile.wrLog("[Err_1000]: LedFuncType is not support type.", true);
                                    break;
                            }
                        }
                        break;

                    case MBIdentify.A_AX470:
                        {
                            // Types up to 6 return unchanged with no flags. Types 7 to 9 are
                            // single-MCU with 9 divisions, and higher types log Err_1000 but also
                            // get 9.
                            if (LedFuncType <= 0x06)
                                return LedFuncType;

                            bUseIT8295 = true;

                            uIT8295_FwVer = MCU_8295.GetFWVersion();

                            if (uIT8295_FwVer == 0x020101)
                                bArrayCtrlSupport = true;

                            // 所有功能開啟
                            bBreathSupport = ModeSupport(0x01);
                            bBeatSupport = ModeSupport(0x02);
                            bAutoSupport = ModeSupport(0x04);
                            bFlashSupport = ModeSupport(0x08);
                            bRandomSupport = ModeSupport(0x10);
                            bWaveSupport = ModeSupport(0x20);
                            bDFlashSupport = ModeSupport(0x40);

                            switch (LedFuncType)
                            {
                                case 0x07:
                                case 0x08:
                                case 0x09:
                                    NumOfMcu = 0x01;
                                    it8295_max_divs = 0x09;
                                    break;

                                default:
                                    it8295_max_divs = 9;
                                    LogFile.wrLog("[Err_1000]: LedFuncType is not support type.", true);
                                    break;
                            }
                        }
                        break;

                    case MBIdentify.A_B450:
                        {
                            // Types up to 6 are mono with breath, beat and auto only. Above 6, the
                            // IT8295 path runs with the same version handling as AX470, and types
                            // 7 to 0x0A are single-MCU.
                            if (LedFuncType <= 0x06)
                            {
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);

                                monoPaltform = MonocPlatform.A_B450_Mono;
                            }
                            else
                            {
                                bUseIT8295 = true;

                                uIT8295_FwVer = MCU_8295.GetFWVersion();

                                if (uIT8295_FwVer == 0x020101)
                                    bArrayCtrlSupport = true;

                                // 所有功能開啟
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);
                                bFlashSupport = ModeSupport(0x08);
                                bRandomSupport = ModeSupport(0x10);
                                bWaveSupport = ModeSupport(0x20);
                                bDFlashSupport = ModeSupport(0x40);

                                switch (LedFuncType)
                                {
                                    case 0x07:
                                    case 0x08:
                                    case 0x09:
                                    case 0x0A:
                                        NumOfMcu = 1;
                                        it8295_max_divs = 9;
                                        break;

                                    default:
                                        it8295_max_divs = 9;
                                        LogFile.wrLog("[Err_1000]: LedFuncType is not support type.", true);
                                        break;
                                }
                            }
                        }
                        break;

                    default:
                        // Boards outside this switch report no support and set no flags.
                        return 0;
                }


                return LedFuncType;
            }
            else if (siv_Pid >= 4)
            {
                // for its 8297 / 8298 / Nuvoton NCT5962以上機種的功能
                switch (MB_Id)
                {
                    // intel X299_U
                    case MBIdentify.I_X299:
                    case MBIdentify.I_B365:
                    case MBIdentify.I_C621:
                    // intel X299_G
                    case MBIdentify.I_X299G:
                    case MBIdentify.I_W480:
                    case MBIdentify.I_Z590:
                    case MBIdentify.I_H570:
                    case MBIdentify.I_B560:
                    case MBIdentify.I_Z690:
                    case MBIdentify.I_B660:
                    case MBIdentify.A_B450:
                    case MBIdentify.A_X570:
                    case MBIdentify.A_X599:
                    case MBIdentify.A_B550:
                    case MBIdentify.A_X570S:
                    case MBIdentify.A_X670:
                    case MBIdentify.A_B650:
                        {
                            // Any nonzero type on these boards gets one MCU, 8 IT8297 divisions
                            // and all nine mode flags read from mask bits 0x01 to 0x100. Type 0
                            // changes nothing and returns 0 through the return after the switch.
                            if (LedFuncType > 0)
                            {
                                NumOfMcu = 1;
                                it8297_max_divs = 8;

                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);
                                bFlashSupport = ModeSupport(0x08);
                                bRandomSupport = ModeSupport(0x10);
                                bWaveSupport = ModeSupport(0x20);
                                bDFlashSupport = ModeSupport(0x40);
                                bWave1Support = ModeSupport(0x80);
                                bWave2Support = ModeSupport(0x100);
                            }

                        }
                        break;

                    case MBIdentify.I_Z390:
                        {
                            // Types above 6 take the IT8297 settings with seven mask flags. Wave1
                            // and wave2 are forced true rather than read from the mask, and only
                            // for the model name tested or when bIsZ390SelteviaXtremetWaterforce
                            // is set.
                            if (LedFuncType > 6)
                            {
                                NumOfMcu = 1;
                                it8297_max_divs = 8;

                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);
                                bFlashSupport = ModeSupport(0x08);
                                bRandomSupport = ModeSupport(0x10);
                                bWaveSupport = ModeSupport(0x20);
                                bDFlashSupport = ModeSupport(0x40);

                                if (modelName == "z390 seltevia xtreme" || bIsZ390SelteviaXtremetWaterforce == true)
                                {
                                    bWave1Support = bWave2Support = true;
                                }

                            }
                            else if (LedFuncType > 3 && LedFuncType < 7)
                            {
                                // Types 4 to 6 get five flags and the IT8688 mono platform, and
                                // types 0 to 3 set nothing on Z390.
                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);
                                bFlashSupport = ModeSupport(0x08);
                                bDFlashSupport = ModeSupport(0x40);
                                monoPaltform = MonocPlatform.I_Z390_Mono_IT8688;
                            }

                        }
                        break;

                    case MBIdentify.I_Z490:
                    case MBIdentify.I_H470:
                    case MBIdentify.A_A520:
                        {
                            // Z490, H470 and A520 need a type above 3 for the full IT8297
                            // settings. Lower types set nothing and are still returned as they
                            // are.
                            if (LedFuncType > 3)
                            {
                                NumOfMcu = 1;
                                it8297_max_divs = 8;

                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);
                                bFlashSupport = ModeSupport(0x08);
                                bRandomSupport = ModeSupport(0x10);
                                bWaveSupport = ModeSupport(0x20);
                                bDFlashSupport = ModeSupport(0x40);
                                bWave1Support = ModeSupport(0x80);
                                bWave2Support = ModeSupport(0x100);
                            }
                        }
                        break;

                    case MBIdentify.I_B460:
                        {
                            // B460 needs a type above 5 for the same IT8297 settings as the boards
                            // above.
                            if (LedFuncType > 5)
                            {
                                NumOfMcu = 1;
                                it8297_max_divs = 8;

                                bBreathSupport = ModeSupport(0x01);
                                bBeatSupport = ModeSupport(0x02);
                                bAutoSupport = ModeSupport(0x04);
                                bFlashSupport = ModeSupport(0x08);
                                bRandomSupport = ModeSupport(0x10);
                                bWaveSupport = ModeSupport(0x20);
                                bDFlashSupport = ModeSupport(0x40);
                                bWave1Support = ModeSupport(0x80);
                                bWave2Support = ModeSupport(0x100);
                            }
                        }
                        break;

                    default:
                        // Any board missing from this list returns 0, even though siv_Pid is 4 or
                        // more.
                        return 0;
                }
                return LedFuncType;
            }

            // Reached only when siv_Pid is below 1, since every other branch returns earlier. The
            // type comes back with no flags, counts or platform set.
            return LedFuncType;
        }

        /// <summary>
        /// 初始化SMB控制。
        /// </summary>
        private bool InitSMBCtrl()
        {
            // LibInitial reports success as 0, and any other code becomes false.
            return (InvkSMBCtrl.LibInitial() == 0) ? true : false;
        }

        /// <summary>
        /// Show static green effect on all LED devices at start.
        /// </summary>
        /// <returns></returns>
        private bool InitToConditionMode()
        {
            // rtn is never reassigned, so the method returns true whenever it does not throw.
            bool rtn = true;
            // sGreen is passed as a packed ARGB integer, so its top byte becomes the color's
            // alpha. The RAM modules are synced on the calling thread before either task starts.
            Color color = Color.FromArgb((int)sGreen);
            SyncRam(color);

            // Both tasks are started and not awaited, so the method can return while they still
            // run, and exceptions inside them are not observed here. gb_led_periphs and fanboxObj
            // are null-checked inside the tasks.
            Task.Factory.StartNew(() =>
            {
                if (gb_led_periphs != null)
                    gb_led_periphs.SetPphsEffect(GB_LED_PERIPHERALS.DEVICE_ALL, PERIPHERAL_LED_MODE.STATIC, sGreen, -1, 10, true, 0);
            });

            Task.Factory.StartNew(() =>
            {
                // Inside this task the calls run in order: still mode with 0x000000, then sGreen
                // with LedMode.Unknown, and then the fan box if present.
                SyncGskLDev(LedMode.StillMode, 0x000000, false);
                SyncGskLDev(LedMode.Unknown, sGreen, false);
                if (fanboxObj != null)
                    fanboxObj.SetLedEffect(LMode_8297.Static, (int)sGreen, -1, 7, true);
            });

            // Only one on-board controller path runs, with priority IT7236, then IT8295, then
            // IT8297 or IT5702. If none of these flags is set, only RAM and peripherals are
            // changed.
            if (bUseIT7236)
            {
                // Each MCU is started with false, put in still mode, given a green color table
                // from index 0 and told to reload. Only after that does AllStart on lstMcu[0]
                // trigger them, so this path expects lstMcu to hold at least one entry.
                for (int i = 0; i < lstMcu.Count; i++)
                {
                    MCU mcu = lstMcu[i];
                    mcu.Start(false);
                    mcu.Set_Mcu_StillMode();
                    mcu.FillMCUColorTable(Color.FromArgb((int)sGreen), 0, false);
                    mcu.ReloadSetting();
                }
                // Just trigger to start by the first MCU.
                lstMcu[0].AllStart();
            }
            else if (bUseIT8295)
            {
                mcu8295.SetLedMode(LMode_8295.Static, sGreen, true, -1, true);
            }
            else if (bUseIT8297 || bUseIT5702)
            {
                mcu8297.SetLedEffect(LMode_8297.Static, (int)sGreen, -1, 7, -1, true);
            }
            // hwmColorNow becomes sGreen right after the on-board call, even though the peripheral
            // tasks may not have finished.
            hwmColorNow = sGreen;

            return rtn;
        }

        /// <summary>
        /// 判斷平台支援的燈效模式。
        /// </summary>
        /// <param name="bitmask">比對遮罩</param>
        /// <returns></returns>
        private bool ModeSupport(uint bitmask)
        {
            // A mode counts as supported only when the function type is nonzero and its bit is set
            // in LedIdv4. Example: with LedIdv4 0x0A5000FF, mask 0x20 gives 0x20, so the mode is
            // supported, and mask 0x100 gives 0, so it is not.
            if (LedFuncType == 0)
                return false;

            if ((LedIdv4 & bitmask) <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// 由GFX Bar Led v4的規則得到某型號主機版是否需要使用SIV IT8295做LED燈效。
        /// </summary>
        /// <returns>1 使用 IT8295，0 不使用，-1 不適用。</returns>
        private int UseIT8295()
        {
            // -1 means the rule does not apply: either siv_Pid is not 3, or the board is missing
            // from the switch. Example: I_B360 with type 0x0B gives 1, and with type 0x07 gives 0.
            int bUseMCU8295 = -1;

            if (siv_Pid == 3)
            {
                switch (MB_Id)
                {
                    case MBIdentify.I_X299:
                        bUseMCU8295 = (LedFuncType > 0) ? 1 : 0;
                        break;

                    case MBIdentify.I_H310:
                        // The H310, B360, B365, Z370, H370, AX470 and B450 thresholds are the same
                        // ones LedFuncSupported uses to choose IT8295 under siv_Pid 3.
                        bUseMCU8295 = (LedFuncType > 0x07) ? 1 : 0;
                        break;

                    case MBIdentify.I_B360:
                        bUseMCU8295 = ((LedFuncType == 0x04) || (LedFuncType == 0x05) || (LedFuncType == 0x06) || (LedFuncType == 0x0b)) ? 1 : 0;
                        break;

                    case MBIdentify.I_B365:
                        bUseMCU8295 = (LedFuncType > 0x04) ? 1 : 0;
                        break;

                    // intel 300 series
                    case MBIdentify.I_Z370:
                    case MBIdentify.I_H370:
                    case MBIdentify.I_Z390:
                        bUseMCU8295 = (LedFuncType > 0x03) ? 1 : 0;
                        break;

                    // AMD AM4
                    case MBIdentify.A_AX470:
                    case MBIdentify.A_B450:
                        bUseMCU8295 = (LedFuncType > 0x06) ? 1 : 0;
                        break;

                    default:
                        bUseMCU8295 = -1;
                        break;
                }
            }
            else
            {
                bUseMCU8295 = -1;
            }

            return bUseMCU8295;
        }


        /// <summary>
        /// For NCT5945 only, reads one byte over SMBus.
        /// </summary>
        /// <param name="byteVal"></param>
        /// <returns></returns>
        private bool Read_NCT5945(ref byte byteVal)
        {
            // 0xe8 is the default SMBus address, and I_X299G switches to 0xee. Non-Intel platforms
            // return false without touching the bus or byteVal.
            byte bAdr = 0xe8;

            #region check intel or amd platforms.
            if (m_Platform != PLATFORM.Intel)
                return false;

            if (MB_Id == MBIdentify.I_X299G)
                bAdr = 0xee;
            #endregion

            // A zero result from SMB_ReceiveByte means success. On failure byteVal is overwritten
            // with 99 and false is returned, so callers must check the result rather than the
            // byte.
            if (InvkSMBCtrl.SMB_ReceiveByte(bAdr, 0, ref byteVal) == 0)
                return true;

            byteVal = 99;
            return false;
        }

        /// <summary>
        /// For NCT5945 only, writes one byte over SMBus.
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="bDoNothing"></param>
        /// <returns></returns>
        private uint Write_NCT5945(byte ch, bool bDoNothing = false)
        {
            uint rtn = 0;
            Byte blRW = 0;
            Byte bAdr = 0xe8;
            bool bWriteNow = false;

            // The existence test runs before bDoNothing, so when the chip is absent the method
            // returns ERROR_INVALID_OPERATION even if nothing was to be written. The address rule
            // matches Read_NCT5945, but this method makes no platform test.
            if (!bNCT5945_Exist)
                return ERROR_INVALID_OPERATION;

            if (bDoNothing == true)
                return 0;

            #region check intel or amd platforms.
            if (MB_Id == MBIdentify.I_X299G)
                bAdr = 0xee;
            #endregion

            Mutex mutex = null;
            try
            {
                // The named mutex serializes writes across every thread and process that opens
                // NCT5945MutexName. It is requested with initial ownership: if this call created
                // it, bWriteNow is true and the thread already owns it, and otherwise WaitOne
                // blocks until the current holder releases it.
                mutex = new Mutex(true, NCT5945MutexName, out bWriteNow);
                if (!bWriteNow)
                    mutex.WaitOne();

                // The result code of MCU_Rw is returned as it is, and 0 is the value callers of
                // the bDoNothing shortcut also receive.
                rtn = InvkSMBCtrl.MCU_Rw(bAdr, 0, ch, ref blRW, 0, 0);
            }
            catch (Exception ex)
            {
                // Any exception from creating or waiting on the mutex, or from the SMBus call, is
                // logged and becomes ERROR_INVALID_OPERATION.
                rtn = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex746]: Write_NCT5945(), " + ex.Message, false);
            }
            finally
            {
                // Releasing in finally lets other writers proceed even when the SMBus call throws.
                if (mutex != null)
                    mutex.ReleaseMutex();
            }

            return rtn;
        }

        /// <summary>
        /// 依系列類別與芯片類型判斷，本機台的主機板使用什麼方式控制 LED。
        /// </summary>
        /// <returns></returns>
        private LED_CTRL_BY GetLedCtrlBy()
        {
            // Unknown is kept for siv_Pid 1 to 3, for any siv_Pid without a case, and when no
            // board test below matches.
            LED_CTRL_BY ledCtrBy = LED_CTRL_BY.Unknown;

            switch (siv_Pid)
            {
                case 4:
                    {
                        // Within siv_Pid 4 the tests run in order and the first match wins.
                        // Example: A_X570 with type 5 gets IT8297 from the X570 test, although
                        // other boards with type 5 fall into the 4..6 range that maps to IT8688.
                        if (bX299_Ues_IT8297 && LedFuncType > 0x00)
                        {
                            ledCtrBy = LED_CTRL_BY.IT8297;
                            break;
                        }

                        if (MB_Id == MBIdentify.I_C621 && LedFuncType > 0x00)
                        {
                            ledCtrBy = LED_CTRL_BY.IT8297;
                            break;
                        }

                        if (MB_Id == MBIdentify.A_B450 && LedFuncType > 0x00)
                        {
                            // On B450, chip ids above 3 use IT5702 and lower ids use IT8297.
                            // LedFuncSupported assigns siv_Pid 4 to B450 only when the chip id
                            // exceeds 1.
                            if (uChipId > 3)
                                ledCtrBy = LED_CTRL_BY.IT5702;
                            else
                                ledCtrBy = LED_CTRL_BY.IT8297;

                            break;
                        }

                        if (bB365_Use_IT8297 && LedFuncType > 0x00)
                        {
                            ledCtrBy = LED_CTRL_BY.IT8297;
                            break;
                        }

                        // 會影響 Z390
                        if (LedFuncType > 0x06)
                        {
                            // Any board still unmatched with type 7 or more maps to IT8297. This
                            // includes Z390's upper types.
                            ledCtrBy = LED_CTRL_BY.IT8297;
                            break;
                        }
                        else if (MB_Id == MBIdentify.A_X570 && LedFuncType > 0x00)
                        {
                            ledCtrBy = LED_CTRL_BY.IT8297;
                            break;
                        }
                        else if (LedFuncType > 0x03 && LedFuncType < 0x07)
                        {
                            // Types 4 to 6 map to IT8688 and types 1 to 3 map to CannonLake_PCH.
                            // Type 0 stays Unknown.
                            ledCtrBy = LED_CTRL_BY.IT8688;
                            break;
                        }
                        else if (LedFuncType > 0x00 && LedFuncType < 0x04)
                        {
                            ledCtrBy = LED_CTRL_BY.CannonLake_PCH;
                            break;
                        }
                    }
                    break;

                case 5:
                    {
                        // Under siv_Pid 5, only X299G and X599 with a nonzero type map to IT8297.
                        if (MB_Id == MBIdentify.I_X299G && LedFuncType > 0x00)
                            ledCtrBy = LED_CTRL_BY.IT8297;
                        else if (MB_Id == MBIdentify.A_X599 && LedFuncType > 0x00)
                            ledCtrBy = LED_CTRL_BY.IT8297;
                    }
                    break;

                case 6:
                    {
                        // && binds tighter than ||, so each board is paired with its own minimum:
                        // Z490 and H470 need a type above 3, B460 above 5, and B550 and W480 any
                        // nonzero type.
                        if (MB_Id == MBIdentify.I_Z490 && LedFuncType > 0x03 || MB_Id == MBIdentify.A_B550 && LedFuncType > 0x00 || MB_Id == MBIdentify.I_H470 && LedFuncType > 0x03 || MB_Id == MBIdentify.I_B460 && LedFuncType > 0x05 || MB_Id == MBIdentify.I_W480 && LedFuncType > 0x00)
                            ledCtrBy = LED_CTRL_BY.IT5702;
                    }
                    break;

                case 7:
                    {
                        // A520 needs a type above 3, while Z590, H570 and B560 need any nonzero
                        // type.
                        if ((MB_Id == MBIdentify.A_A520 && LedFuncType > 0x03) || (MB_Id == MBIdentify.I_Z590 || MB_Id == MBIdentify.I_H570 || MB_Id == MBIdentify.I_B560) && LedFuncType > 0x00)
                            ledCtrBy = LED_CTRL_BY.IT5702;
                    }
                    break;

                case 8:
                    {
                        // X570S, Z690 and B660 map to IT5702 for any nonzero type.
                        if ((MB_Id == MBIdentify.A_X570S || MB_Id == MBIdentify.I_Z690 || MB_Id == MBIdentify.I_B660) && LedFuncType > 0x00)
                            ledCtrBy = LED_CTRL_BY.IT5702;
                    }
                    break;

                case 9:
                    {
                        // X670 and B650 map to IT5702 for any nonzero type.
                        if ((MB_Id == MBIdentify.A_X670 || MB_Id == MBIdentify.A_B650) && LedFuncType > 0x00)
                            ledCtrBy = LED_CTRL_BY.IT5702;
                    }
                    break;

                default:
                    ledCtrBy = LED_CTRL_BY.Unknown;
                    break;
            }

            return ledCtrBy;
        }
        #endregion

        #region 其它功能
        /// <summary>
        /// Close the H2Ram shared memory.
        /// </summary>
        /// <returns></returns>
        private bool CloseH2Ram()
        {
            // b receives the out value of EnableShareMemory and is then ignored. Only the method's
            // bool return is passed back.
            bool b = false;

            return ISABridgeManagement.Instance.EnableShareMemory(false, out b);
        }
        #endregion
    }
}
