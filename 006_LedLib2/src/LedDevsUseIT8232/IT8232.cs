/*
 * Programs LED effects on an IT8232-family controller over SMBus. IdentifyDevice must succeed
 * first: it probes the chip at slaveAddr, accepts chip id 0x3282 or 0x3202, sets bDevExist and
 * reads the firmware version. Until then SetLedEffect and Apply return ERROR_INVALID_OPERATION.
 * SetLedEffect fills cfg_8232 from mode, color, speed and brightness, WriteToMCU sends it as a
 * 32-byte block to command 0x20, and Apply sends command 0x28. Derived classes supply slaveAddr
 * and m_Platform. On AMD with iUseI2C 0 the *2 SMBus routines are used; otherwise the regular ones
 * are.
 */
using System;
using System.Runtime.InteropServices;
using LedLib2.LED_V4;


namespace LedLib2.LedDevsUseIT8232
{
    public class IT8232
    {

        internal const uint ERROR_SUCCESS = 0x00000000;
        internal const uint ERROR_INVALID_OPERATION = 0x000010DD;

        //IT8224 didn't support brightness, so we have to use contrast table.
        protected byte[] LedBrightness = { 0x0F, 0x14, 0x1E, 0x28, 0x32, 0x3C, 0x46, 0x50, 0x5A, 0x64 };
        protected string CurrentPath = "";
        protected string spXml = "sp.xml";
        public int McuFwVer;
        //basic parameter
        protected byte slaveAddr;
        protected ushort chip_id;
        protected PLATFORM m_Platform;
        public bool bDevExist { get; private set; }

        private byte pNull;
        private int iUseI2C = 0;
        private bool bDFlash = false;
        private int iSpeedLv = 0;
        /// <summary>
        /// Persists between calls, so fields a mode does not set keep their earlier values.
        /// CtrlOem0 is written only in the Flash case, and KeepCurrentMode reuses the stored
        /// Mode_Sel.
        /// </summary>
        private DataFormat_8232 cfg_8232;

        public IT8232()
        {
            bDevExist = false;
            // Read once at construction. A value of 0 together with PLATFORM.AMD selects the
            // MCU_Rw2, SMB_Word_RW2 and IT8295_Block_RW2 routines in every method.
            iUseI2C = InvkSMBCtrl.I2C_Ready();
        }

        public bool IdentifyDevice()
        {
            LogFile.wrLog("[msg_3901]: IT8232.IdentifyDevice() is called");
            uint u;

            if (m_Platform == PLATFORM.AMD && iUseI2C == 0)
            {
                // Command 0xE1 is sent first, and only ERROR_INVALID_OPERATION stops here. Any
                // other failure code is caught by the final check on u after the chip-id read.
                u = InvkSMBCtrl.MCU_Rw2(slaveAddr, 0xE1, 1, ref pNull);
                if (u == ERROR_INVALID_OPERATION)
                {
                    return false;
                }
                u = InvkSMBCtrl.SMB_Word_RW2(slaveAddr, 0xED, 1, 0,ref chip_id);
            }
            else
            {
                u = InvkSMBCtrl.MCU_Rw(slaveAddr, 0xE1, 1, ref pNull, 0, 0);
                if (u == ERROR_INVALID_OPERATION)
                {
                    LogFile.wrLog(string.Format("[err_390]: IT8232.IdentifyDevice() failed, slaveAddr = 0x{0:X2}, Cmd:0xE1 switch to narmal mode fail", slaveAddr));
                    return false;
                }
                LogFile.wrLog(string.Format("[msg_4003]: IT8232.IdentifyDevice() , slaveAddr = 0x{0:X2}, cmd:0xE1 successed.", slaveAddr));
                u = InvkSMBCtrl.SMB_Word_RW(slaveAddr, 0xED, 1, 0, ref chip_id);
                LogFile.wrLog("[msg_3902]: IT8232.IdentifyDevice(), cmd:0xED done.");
            }

            // Both the read status and the id must match. On success GetFwVersoin runs; on failure
            // bDevExist is left as it was.
            if ((u == ERROR_SUCCESS) && ((chip_id == 0x3282) || (chip_id == 0x3202)))
            {
                LogFile.wrLog(string.Format("[msg_400]: IT8232.IdentifyDevice() successed, slaveAddr = 0x{0:X2}, chip_id = 0x{1:X4}", slaveAddr, chip_id));
                bDevExist = true;
                GetFwVersoin();
            }
            else
            {
                LogFile.wrLog(string.Format("[warr_400]: slaveAddr = 0x{0:X2}, chip_id = 0x{1:X4}, IT8232.IdentifyDevice() failed.", slaveAddr, chip_id));
            }

            return bDevExist;
        }

        public uint SetLedEffect(IT8232_LedMode _LMode, int ledColor, int _sp_Lv, int _bri_Lv, bool bApply = false)
        {
            uint u = 0;

            if (!bDevExist)
            {
                return ERROR_INVALID_OPERATION;
            }

            // KeepCurrentMode leaves Mode_Sel and bDFlash untouched, so the timing switch below
            // recomputes the previous mode with the new speed and color.
            if (_LMode != IT8232_LedMode.KeepCurrentMode)
            {
                bDFlash = false;
                // DFlash is stored as Mode_Sel 3 with bDFlash set, and Pulse_ColorCycle as 2. The
                // Flash case reads bDFlash and the Pulse case compares _LMode with
                // Pulse_ColorCycle to adjust their settings.
                if (_LMode == IT8232_LedMode.DFlash)
                {
                    bDFlash = true;
                    cfg_8232.Mode_Sel = (byte)3;
                }
                else if (_LMode == IT8232_LedMode.Pulse_ColorCycle)
                {
                    cfg_8232.Mode_Sel = (byte)2;
                }
                else
                {
                    cfg_8232.Mode_Sel = (byte)_LMode;
                }

            }
            // Only the low 24 bits are kept: 0xFF112233 becomes 0x112233.
            cfg_8232.dwColor0 = (uint)(ledColor & 0x00ffffff);

            // -1 leaves MaxBrightness unchanged. Levels above 9 are clamped to 9, the last of the
            // ten LedBrightness entries, and level 5 writes 0x3C.
            if (_bri_Lv != -1)
            {
                if (_bri_Lv > 9)
                {
                    _bri_Lv = 9;
                }
                cfg_8232.MaxBrightness = LedBrightness[_bri_Lv];//use contrast table instead of set brightness, IT8224 didn't support brightness, 2020.05.28
            }

            // Levels above 5 are clamped to 5 and remembered in iSpeedLv. -1 reuses the last
            // remembered level, which starts at 0.
            if (_sp_Lv != -1)
            {
                if (_sp_Lv > 5)
                {
                    _sp_Lv = 5;
                }
                iSpeedLv = _sp_Lv;
            }
            else
            {
                _sp_Lv = iSpeedLv;
            }

            switch ((IT8232_LedMode)cfg_8232.Mode_Sel)
            {
                case IT8232_LedMode.Static:
                    cfg_8232.wTime_base0 = 0;
                    cfg_8232.wTime_base1 = 0;
                    cfg_8232.wTime_base2 = 0;
                    cfg_8232.wTime_base3 = 0;
                    cfg_8232.CtrlVal0 = 0;
                    cfg_8232.CtrlVal1 = 0;
                    break;
                case IT8232_LedMode.Pulse:
                    // Half of timing column 0, by integer division, is subtracted from both
                    // columns. With entries 1000 and 1500, _min is 500 and _max is 1000.
                    ushort _min = (ushort)(LEDTiming.SSD_PluseTiming[_sp_Lv, 0] - LEDTiming.SSD_PluseTiming[_sp_Lv, 0] / 2);
                    ushort _max = (ushort)(LEDTiming.SSD_PluseTiming[_sp_Lv, 1] - LEDTiming.SSD_PluseTiming[_sp_Lv, 0] / 2);
                    ushort _dif = 0;
                    cfg_8232.MinBrightness = 0;
                    // Levels 0 to 7 subtract 220 from _min and leave MinBrightness at 0. Level 8
                    // and above subtract less and set MinBrightness to 1.
                    switch (_sp_Lv)
                    {
                        case 0:
                            _dif = (ushort)(_min - 220);
                            break;
                        case 1:
                            _dif = (ushort)(_min - 220);
                            break;
                        case 2:
                            _dif = (ushort)(_min - 220);
                            break;
                        case 3:
                            _dif = (ushort)(_min - 220);
                            break;
                        case 4:
                            _dif = (ushort)(_min - 220);
                            break;
                        case 5:
                            _dif = (ushort)(_min - 220);
                            break;
                        case 6:
                            _dif = (ushort)(_min - 220);
                            break;
                        case 7:
                            _dif = (ushort)(_min - 220);
                            break;
                        case 8:
                            _dif = (ushort)(_min - 120);
                            cfg_8232.MinBrightness = 1;
                            break;
                        default:
                            _dif = (ushort)(_min - 100);
                            cfg_8232.MinBrightness = 1;
                            break;
                    }
                    // Continuing with 500 and 1000 and _dif 280: wTime_base0 is 500, wTime_base1
                    // is 720 and wTime_base2 is 640.
                    cfg_8232.wTime_base0 = _min;
                    cfg_8232.wTime_base1 = (ushort)(_max - _dif);
                    cfg_8232.wTime_base2 = (ushort)(_min + _dif / 2);
                    cfg_8232.wTime_base3 = 0;

                    // Pulse_ColorCycle gets CtrlVal0 7, the same value the ColorCycle and Wave
                    // cases write.
                    if (_LMode == IT8232_LedMode.Pulse_ColorCycle)
                    {
                        cfg_8232.CtrlVal0 = 0x7;
                    }
                    else
                    {
                        cfg_8232.CtrlVal0 = 0;
                    }
                    cfg_8232.CtrlVal1 = 0;
                    break;
                case IT8232_LedMode.Flash:
                    // Both branches take three columns from a speed-indexed timing table and set
                    // CtrlVal1 to 1. CtrlOem0 is 2 with the DFlash table and 1 with the Flash
                    // table.
                    if (bDFlash)
                    {
                        cfg_8232.wTime_base0 = (ushort)LEDTiming.SSD_DFlashTiming[_sp_Lv, 0];
                        cfg_8232.wTime_base1 = (ushort)LEDTiming.SSD_DFlashTiming[_sp_Lv, 1];
                        cfg_8232.wTime_base2 = (ushort)LEDTiming.SSD_DFlashTiming[_sp_Lv, 2];
                        cfg_8232.wTime_base3 = 0;
                        cfg_8232.CtrlVal0 = 0;
                        cfg_8232.CtrlVal1 = 1;
                        cfg_8232.CtrlOem0 = 2;
                    }
                    else
                    {
                        cfg_8232.wTime_base0 = (ushort)LEDTiming.SSD_FlashTiming[_sp_Lv, 0];
                        cfg_8232.wTime_base1 = (ushort)LEDTiming.SSD_FlashTiming[_sp_Lv, 1];
                        cfg_8232.wTime_base2 = (ushort)LEDTiming.SSD_FlashTiming[_sp_Lv, 2];
                        cfg_8232.wTime_base3 = 0;
                        cfg_8232.CtrlVal0 = 0;
                        cfg_8232.CtrlVal1 = 1;
                        cfg_8232.CtrlOem0 = 1;
                    }
                    break;
                case IT8232_LedMode.ColorCycle:
                    cfg_8232.wTime_base0 = (ushort)LEDTiming.SSD_CycleTiming[_sp_Lv, 0];
                    cfg_8232.wTime_base1 = (ushort)LEDTiming.SSD_CycleTiming[_sp_Lv, 1];
                    cfg_8232.wTime_base2 = 0;
                    cfg_8232.wTime_base3 = 0;
                    cfg_8232.CtrlVal0 = 0x7;
                    break;
                case IT8232_LedMode.Wave:
                    cfg_8232.wTime_base0 = (ushort)LEDTiming.SSD_WaveTiming[_sp_Lv, 0];
                    cfg_8232.wTime_base1 = (ushort)LEDTiming.SSD_WaveTiming[_sp_Lv, 1];
                    cfg_8232.wTime_base2 = (ushort)LEDTiming.SSD_WaveTiming[_sp_Lv, 2];
                    cfg_8232.wTime_base3 = 0;
                    cfg_8232.CtrlVal0 = 7;
                    cfg_8232.CtrlVal1 = 0;
                    break;
                // Any other Mode_Sel returns ERROR_INVALID_OPERATION before anything is written to
                // the chip.
                default:
                    return ERROR_INVALID_OPERATION;
            }

            u = WriteToMCU();


            // When bApply is set, u ends up holding only Apply's result and the write status is
            // dropped.
            if (bApply)
            {
                u = Apply();
            }

            return u;
        }

        public uint Apply()
        {
            uint u = 0;

            if (!bDevExist)
            {
                return ERROR_INVALID_OPERATION;
            }

            if (m_Platform == PLATFORM.AMD && iUseI2C == 0)
            {
                
                // Sends command 0x28 with value 1. SetLedEffect calls this only when bApply is
                // true.
                u = InvkSMBCtrl.MCU_Rw2(slaveAddr, 0x28, 1, ref pNull);
            }
            else
            {
                u = InvkSMBCtrl.MCU_Rw(slaveAddr, 0x28, 1, ref pNull, 0, 0);
            }
            return u;
        }

        public uint TurnOff()
        {
            // Uses Static with color 0, speed 0 and brightness level 0 (table value 0x0F), applied
            // at once.
            return SetLedEffect(IT8232_LedMode.Static, 0, 0, 0, true);
        }

        private void GetFwVersoin()
        {
            uint err = 0;
            byte[] _fwver = new byte[4];
            ushort _fwver0 = 0;
            if (m_Platform == PLATFORM.AMD && iUseI2C == 0)
            {
                err = InvkSMBCtrl.SMB_Word_RW2(slaveAddr, 0xEB, 1, 0, ref _fwver0);
            }
            else
            {
                err = InvkSMBCtrl.SMB_Word_RW(slaveAddr, 0xEB, 1, 0, ref _fwver0);
            }
            // On a failed read the error is logged and McuFwVer keeps its previous value, which is
            // 0 unless set earlier.
            if (err != ERROR_SUCCESS)
            {
                LogFile.wrLog("[err_152]: IT8232.GetFwVersoin() fail.", true);
                return;
            }

            McuFwVer = (int)_fwver0;
        }

        private uint WriteToMCU()
        {
            uint u = 0;
            byte size = 32;
            byte[] buf = new byte[size];
            // Zone_Sel0 depends on which device slaveAddr names: 7 for M.2 and 0x7ff for PCIe. Any
            // other address is rejected before anything is sent.
            switch ((LedDevsUseIT8232)slaveAddr)
            {
                case LedDevsUseIT8232.MDot2_SSD:
                    cfg_8232.Zone_Sel0 = 7;
                    break;
                case LedDevsUseIT8232.PCIe_SSD:
                    cfg_8232.Zone_Sel0 = 0x7ff;
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }

            // Only 32 bytes are allocated, so the marshaled DataFormat_8232 must not exceed that
            // size. The unmanaged copy is freed once its bytes are in buf.
            IntPtr data = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(cfg_8232, data, true);
            Marshal.Copy(data, buf, 0, size);
            Marshal.FreeHGlobal(data);

            if (m_Platform == PLATFORM.AMD && iUseI2C == 0)
            {
                // Writes size bytes as a block to command 0x20. size is passed by ref, so the
                // routine may change it.
                u = InvkSMBCtrl.IT8295_Block_RW2(slaveAddr, 0x20, ref size, buf);
            }
            else
            {
                u = InvkSMBCtrl.IT8295_Block_RW(slaveAddr, 0x20, ref size, buf, 0, 0);
            }

            return u;
        }
    }
}
