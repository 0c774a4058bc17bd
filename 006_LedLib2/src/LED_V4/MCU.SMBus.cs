/*
 * Controls one LED MCU over SMBus through single-byte register reads and writes at m_MCUAddr, for
 * two divisions whose LED2 registers sit 0x10 above the LED1 ones. Most mode setters rewrite a
 * division's FE1R while keeping bit 0x80, the white-light bit that TurnOnWhiteLight sets and
 * RestoreWLedState re-applies after starts, and record the new mode in Divis_0 or Divis_1. Colour
 * tables and blending records are written with PAGE_REG switched to 1 and then back to 0, and many
 * changes are committed by a stop, ReloadSetting, start sequence. Scene mode runs one cancellable
 * background loop per division, stopped through SceneTaskStop and serialised by thisLock.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.Win32;


// 利用SM BUS 控制MCU部分實作檔
namespace LedLib2.LED_V4
{
    public partial class MCU
    {
        /// <summary>
        /// 設定 Brightness
        /// </summary>
        public int Brightness
        {
            // Returns the cached value brig, not a register read. It stays -1 until the setter
            // runs, even though the constructors read the hardware level into m_brightness.
            get
            {
                return brig;
            }
            set
            {
                // Only a changed value reaches the bus. Because brig starts at -1, the first
                // assignment of any value from 0 to 3 always writes. The new value is stored
                // before SetBrightness checks its range, so assigning 5 stores 5 and then throws.
                if (value != brig)
                {
                    brig = value;
                    SetBrightness();
                }
            }
        }

        // 亮度暫存值
        private int brig = -1;
        /// <summary>
        /// Low byte of the default DT3R duration that RestoreLED1DT3RValue and RestoreLED2DT3RValue
        /// write back. SetMcuDTRValue(2, ...) replaces it together with def_LEDDT3R_HB, and
        /// GetDT3RValue returns only this low byte.
        /// </summary>
        private byte def_LEDDT3R_LB = 0x35;
        /// <summary>
        /// True while no scene loop runs for the division. StartLED sets it to false before queuing
        /// the loop, and the loop's continuation sets it back to true. SceneTaskStop polls both
        /// flags to wait for the loops to end.
        /// </summary>
        private bool bSceneD0_Stoped = true;
        private bool bSceneD1_Stoped = true;
        /// <summary>
        /// StartLED creates a new source on each start, and the continuation of the task that used
        /// it disposes it. SceneTaskStop cancels it only while the matching stopped flag is false.
        /// </summary>
        CancellationTokenSource cts_D0;
        CancellationTokenSource cts_D1;

        public LedMode wsD0 = LedMode.Unknown;      // 分區0 燈態
        public LedMode wsD1 = LedMode.Unknown;      // 分區1 燈態

        // prevent call at the same time
        private object thisLock = new object();

        /// <summary>
        /// Scene mode的轉換方式 list
        /// </summary>
        List<TransitionData> lstTD_D0 = new List<TransitionData>();
        /// <summary>
        /// GetScenesData fills these lists with one entry per step. Entry i blends colour i into
        /// colour i + 1, and the last entry blends back into colour 0. SetTransition reads the
        /// entry at the loop's current index.
        /// </summary>
        List<TransitionData> lstTD_D1 = new List<TransitionData>();
        /// <summary>
        /// Scene mode的燈效list
        /// </summary>
        List<ScenesData> lstSD_D0 = new List<ScenesData>();
        /// <summary>
        /// GetScenesData builds one scene entry for each input item except the last. SceneTask_D0
        /// and SceneTask_D1 index these lists cyclically and wrap idx to 0 when it reaches Count.
        /// </summary>
        List<ScenesData> lstSD_D1 = new List<ScenesData>();
        #region  MCU常數
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_mcuAddr">MCU位址</param>
        public MCU(byte _mcuAddr)
        {
            // Both divisions get new DivisState objects. No mode is read back from the hardware,
            // so the stored modes start from whatever DivisState's constructor sets.
            this.m_MCUAddr = _mcuAddr;
            this.Divis_0 = new DivisState();
            this.Divis_1 = new DivisState();

            // Every constructor does SMBus I/O here: GetBrightness reads LED1FE3R, so constructing
            // an MCU needs the bus at _mcuAddr.
            this.GetBrightness();
        }
        public MCU(byte _mcuAddr, DivisState _divS)
        {
            this.m_MCUAddr = _mcuAddr;
            // Each division gets its own DivisState object built from the same _divS, so the
            // divisions start alike but are separate objects.
            this.Divis_0 = new DivisState(_divS);
            this.Divis_1 = new DivisState(_divS);

            this.GetBrightness();
        }
        public MCU(byte _mcuAddr, DivisState _div0, DivisState _div1)
        {
            this.m_MCUAddr = _mcuAddr;
            this.Divis_0 = new DivisState(_div0);
            this.Divis_1 = new DivisState(_div1);

            this.GetBrightness();
        }

        /// <summary>
        /// 取得MCU fw版本號碼
        /// </summary>
        /// <param name="iVer"></param>
        /// <param name="_ver"></param>
        /// <returns>成功：ERROR_SUCCESS；失敗：ERROR_INVALID_OPERATION</returns>
        public uint GetFWVersion(int iVer, ref int _ver)
        {
            // Builds a 16-bit version from two byte registers, high byte first. For iVer 1,
            // FWVER1_HB 0x01 and FWVER1_LB 0x23 give 0x0123 = 291. A failed read, or an iVer other
            // than 1 or 2, sets _ver to -1 and returns ERROR_INVALID_OPERATION.
            uint rtnVal = ERROR_SUCCESS;

            byte value = 0;
            switch (iVer)
            {
                case 1:
                    rtnVal = GetMcuRegValue(FWVER1_HB, ref value);
                    if (rtnVal != ERROR_SUCCESS)
                    {
                        _ver = -1;
                        return ERROR_INVALID_OPERATION;
                    }
                    _ver = value;

                    // The high byte must be copied and shifted into bits 8–15 first, because the
                    // variable value is reused for the low-byte read.
                    _ver = _ver << 8;

                    rtnVal = GetMcuRegValue(FWVER1_LB, ref value);
                    if (rtnVal != ERROR_SUCCESS)
                    {
                        _ver = -1;
                        return ERROR_INVALID_OPERATION;
                    }
                    _ver = _ver | value;

                    break;
                case 2:
                    rtnVal = GetMcuRegValue(FWVER2_HB, ref value);
                    if (rtnVal != ERROR_SUCCESS)
                    {
                        _ver = -1;
                        return ERROR_INVALID_OPERATION;
                    }
                    _ver = value;

                    _ver = _ver << 8;

                    rtnVal = GetMcuRegValue(FWVER2_LB, ref value);
                    if (rtnVal != ERROR_SUCCESS)
                    {
                        _ver = -1;
                        return ERROR_INVALID_OPERATION;
                    }
                    _ver = _ver | value;
                    break;
                default:
                    _ver = -1;
                    return ERROR_INVALID_OPERATION;
            }
            return rtnVal;
        }

        /// <summary>
        /// 取得MCU啟動狀態
        /// </summary>
        /// <returns>成功：ERROR_SUCCESS；失敗：ERROR_INVALID_OPERATION</returns>
        public uint GetRunningState()
        {
            // The running flag becomes true only when HTCTL reads exactly LED_START (0x01). Any
            // other byte counts as not running, including one with extra bits such as
            // LED_ALL_START (0x09).
            uint rtnVal = ERROR_SUCCESS;
            byte value = 0;
            try
            {
                // 取得 MCU start flag
                rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, HTCTL, 0, ref value, 1, 0);
                if(value == LED_START)
                {
                    m_bRunning = true;
                }
                else
                {
                    m_bRunning = false;
                }
            }
            catch(Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex142]: {ex.Message}", true);
            }

            return rtnVal;
        }

        /// <summary>
        /// 關閉指定MCU LED
        /// </summary>
        /// <param name="bSave"></param>
        /// <returns></returns>
        public uint MCU_Off(bool bSave = true)
        {
            uint rtnVal = ERROR_SUCCESS;
            // Scene loops are stopped first so they cannot rewrite registers after the off
            // command. SceneTaskStop blocks until both loops have ended.
            SceneTaskStop();

            // Writes 0x04 to HTCTL. Elsewhere in this file the same register takes LED_START,
            // LED_STOP, LED_ALL_START and the reload request 0x02.
            rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, HTCTL, 0x04, ref pNull, 0, 0);
            // With bSave false the hardware goes off, but Divis_0 and Divis_1 keep their previous
            // stored modes.
            if(bSave)
            {
                Divis_0.DivMode = LedMode.Off;
                Divis_1.DivMode = LedMode.Off;
            }
            return rtnVal;
        }

        /// <summary>
        /// 關閉指定分區LED
        /// </summary>
        /// <param name="iDivs">分區 index</param>
        /// <returns></returns>
        public uint Division_DarkOff(int iDivs)
        {
            // Each division goes through the same steps. MN is set to 0 (normal action mode),
            // pattern load 0x8A is requested on the PN register, and the code waits for PN bit
            // 0x80 to clear. Then 0x10 is written to FE1R, which also clears the white-light bit
            // 0x80. Index 0 uses registers 0x00–0x03; any other value uses the LED2 bank at
            // 0x10–0x13.
            uint rtnVal = ERROR_SUCCESS;
            try
            {
                // 關閉MCU
                if (iDivs == 0)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1MN, 0x00, ref pNull, 0, 0);

                    Divis_0.ActMode = McuActMode.Normal;
                    // load pattern change of division
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1PN, 0x8A, ref pNull, 0, 0);
                    // The argument is a register address. 0 is LED1PN, so the wait polls the
                    // register just written; division 1 passes 16 (0x10, LED2PN).
                    WaitforLoadPatternFinish(0);
                    // set darkoff
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x10, ref pNull, 0, 0);
                    Divis_0.DivMode = LedMode.DarkOff;
                }
                else
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2MN, 0x00, ref pNull, 0, 0);

                    Divis_1.ActMode = McuActMode.Normal;
                    // load pattern change of division
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2PN, 0x8A, ref pNull, 0, 0);
                    WaitforLoadPatternFinish(16);
                    // set darkoff
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x10, ref pNull, 0, 0);
                    Divis_1.DivMode = LedMode.DarkOff;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog($"[ex551]: {ex.Message}", true);
                rtnVal = ERROR_INVALID_OPERATION;
            }

            return rtnVal;
        }

        /// <summary>
        /// 填充 MCU 一般色彩 table
        /// </summary>
        /// <param name="_color">顏色</param>
        /// <param name="iTime">速度(time)</param>
        /// <param name="bClearState"></param>
        /// <returns></returns>
        public uint FillMCUColorTable(Color _color, int iTime, bool bClearState = false)
        {
            // Writes the same colour and speed into the page-1 colour slots of both divisions,
            // switches back to page 0, then adds bit 0x10 to both FE1R registers. Only a failed
            // switch to page 1 returns early. A failed switch back to page 0 is logged by
            // WaitPageSwitch but not checked here.
            uint rtnVal = ERROR_SUCCESS;
            byte regVal = 0;
            byte regVal2 = 0;
            try
            {
                // set table-fill-page
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, PAGE_REG, 0x01, ref pNull, 0, 0);
                // Gives the MCU time to act on the page request before WaitPageSwitch starts
                // polling PAGE_REG.
                System.Threading.Thread.Sleep(50);
                if(!WaitPageSwitch(1))
                {
                    return ERROR_INVALID_OPERATION;
                }
                // start fill color table
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1PN, _color.R, ref pNull, 0, 0);
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1MN, _color.G, ref pNull, 0, 0);
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1CR, _color.B, ref pNull, 0, 0);
                // A time of 0 is written as 1, so the slot never receives 0. Other values are
                // truncated to a byte; for example, 300 becomes 44.
                if (iTime == 0)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 1, ref pNull, 0, 0);
                }
                else
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, (byte)iTime, ref pNull, 0, 0);
                }

                // The stored colour is set before the remaining writes, so if a later bus call
                // throws, Divis_0 already holds the new colour.
                Divis_0.DivColor = _color;

                InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)0x08, _color.R, ref pNull, 0, 0);
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)0x09, _color.G, ref pNull, 0, 0);
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)0x0A, _color.B, ref pNull, 0, 0);
                if (iTime == 0)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)0x0B, 1, ref pNull, 0, 0);
                }
                else
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)0x0B, (byte)iTime, ref pNull, 0, 0);
                }

                Divis_1.DivColor = _color;

                // 切換顯示頁面
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, PAGE_REG, 0x00, ref pNull, 0, 0);
                System.Threading.Thread.Sleep(50);
                WaitPageSwitch(0);

                // With bClearState, plain 0x10 goes to both FE1R registers, which drops every
                // other bit, the white-light bit 0x80 included. Otherwise the current values are
                // read and only 0x10 is added; for example, 0x81 becomes 0x91.
                if(bClearState)
                {
                    regVal = 0x10;
                    regVal2 = 0x10;
                }
                else
                {
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0, ref regVal, 1, 0);
                    regVal |= 0x10;
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0, ref regVal2, 1, 0);
                    regVal2 |= 0x10;
                }
                
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, regVal, ref pNull, 0, 0);
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, regVal2, ref pNull, 0, 0);
            }
            catch(Exception)
            {
                rtnVal = ERROR_INVALID_OPERATION;
            }
            return rtnVal;
        }

        /// <summary>
        /// 填充 指定分區 一般色彩 table
        /// </summary>
        /// <param name="iDivis">分區 index</param>
        /// <param name="_color">顏色</param>
        /// <param name="iTime">速度(time)</param>
        /// <param name="bSave"></param>
        /// <returns></returns>
        public uint FillDivsColorTable(int iDivis, Color _color, int iTime, bool bSave = true)
        {
            // Writes R, G and B into one division's page-1 slots (0x00–0x02 for division 0,
            // 0x08–0x0A otherwise), returns to page 0, then rewrites that division's FE1R. Unlike
            // FillMCUColorTable, iTime 0 leaves the time slot untouched, and any non-zero iTime
            // writes 1.
            uint rtnVal = ERROR_SUCCESS;
            byte regVal = 0;
            byte regVal2 = 0;
            try
            {
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, PAGE_REG, 0x01, ref pNull, 0, 0);
                System.Threading.Thread.Sleep(50);
                if (!WaitPageSwitch(1))
                {
                    return ERROR_INVALID_OPERATION;
                }
                if (iDivis == 0)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1PN, _color.R, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1MN, _color.G, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1CR, _color.B, ref pNull, 0, 0);
                    if (iTime != 0)
                    {
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 1, ref pNull, 0, 0);
                    }
                    // With bSave false the hardware colour changes, but Get_Div_CurrentColor keeps
                    // returning the previous stored colour.
                    if(bSave && Divis_0.DivColor != _color)
                    {
                        Divis_0.DivColor = _color;
                    }
                }
                else
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)0x08, _color.R, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)0x09, _color.G, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)0x0A, _color.B, ref pNull, 0, 0);
                    if (iTime != 0)
                    {
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)0x0B, 1, ref pNull, 0, 0);
                    }
                    if (bSave && Divis_1.DivColor != _color)
                    {
                        Divis_1.DivColor = _color;
                    }
                }

                InvkSMBCtrl.MCU_Rw(m_MCUAddr, PAGE_REG, 0x00, ref pNull, 0, 0);
                System.Threading.Thread.Sleep(50);
                WaitPageSwitch(0);

                // 讀取現在狀態
                if (iDivis == 0)
                {
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0, ref regVal, 1, 0);
                    // Mask 0x9B keeps bits 0x80, 0x10, 0x08, 0x02 and 0x01 and clears 0x40, 0x20
                    // and 0x04 (the ENABLE_BLENDING value); then 0x10 is set. For example, 0x84
                    // becomes 0x80 and then 0x90, so blending stops while the white-light bit
                    // survives.
                    regVal &= 0x9B;
                    regVal |= 0x10;

                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, regVal, ref pNull, 0, 0);
                }
                else
                {
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0, ref regVal2, 1, 0);
                    regVal2 &= 0x9B;
                    regVal2 |= 0x10;

                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, regVal2, ref pNull, 0, 0);
                }
            }
            catch (Exception)
            {
                rtnVal = ERROR_INVALID_OPERATION;
            }
            return rtnVal;
        }

        /// <summary>
        /// 取得 MCU register value
        /// </summary>
        /// <param name="regOffset">mcu register</param>
        /// <param name="rtnVal">value</param>
        /// <returns></returns>
        public uint GetMcuRegValue(byte regOffset, ref Byte rtnVal)
        {
            // This is the read form used throughout this file: 0x00 in the value position, the ref
            // byte receives the data, and the fifth argument is 1. The result code comes straight
            // from MCU_Rw.
            uint rtn = ERROR_SUCCESS;

            rtn = InvkSMBCtrl.MCU_Rw(m_MCUAddr, regOffset, 0x00, ref rtnVal, 1, 0);

            return rtn;
        }

        /// <summary>
        /// 設定 MCU register value
        /// </summary>
        /// <param name="regOffset">mcu register</param>
        /// <param name="value">value</param>
        /// <returns></returns>
        public uint SetMcuRegValue(byte regOffset, byte value)
        {
            // This is the write form used throughout: the value goes in the third argument, pNull
            // fills the ref position, and the fifth argument is 0.
            uint rtn = ERROR_SUCCESS;

            rtn = InvkSMBCtrl.MCU_Rw(m_MCUAddr, regOffset, value, ref pNull, 0, 0);

            return rtn;
        }
        
        /// <summary>
        /// 設定 MCU DT3R value
        /// </summary>
        /// <param name="iReg">reg index</param>
        /// <param name="val">value</param>
        /// <returns></returns>
        public uint SetMcuDTRValue(int iReg, int val)
        {
            // Splits val into two bytes and writes the same timing to both divisions: iReg 0
            // targets DT1R, 1 targets DT2R and 2 targets DT3R. For example, val 0x1234 gives HB
            // 0x12 and LB 0x34, and bits above 15 are dropped by the byte casts. Only the last
            // write's result is returned.
            uint rtn = ERROR_SUCCESS;
            byte HB = 0;
            byte LB = 0;
            HB = (byte)(val >> 8);
            LB = (byte)(val & 0xFF);

            switch(iReg)
            {
                case 0:
                    rtn = SetMcuRegValue(LED1DT1R_HB, HB);
                    rtn = SetMcuRegValue(LED1DT1R_LB, LB);
                    rtn = SetMcuRegValue(LED2DT1R_HB, HB);
                    rtn = SetMcuRegValue(LED2DT1R_LB, LB);
                    break;
                case 1:
                    rtn = SetMcuRegValue(LED1DT2R_HB, HB);
                    rtn = SetMcuRegValue(LED1DT2R_LB, LB);
                    rtn = SetMcuRegValue(LED2DT2R_HB, HB);
                    rtn = SetMcuRegValue(LED2DT2R_LB, LB);
                    break;
                case 2:
                    // Only the DT3R case also updates the default that the two Restore…DT3RValue
                    // methods write back after Auto or scene timing overrides it.
                    def_LEDDT3R_HB = HB;
                    def_LEDDT3R_LB = LB;
                    rtn = SetMcuRegValue(LED1DT3R_HB, HB);
                    rtn = SetMcuRegValue(LED1DT3R_LB, LB);
                    rtn = SetMcuRegValue(LED2DT3R_HB, HB);
                    rtn = SetMcuRegValue(LED2DT3R_LB, LB);
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }
            return rtn;
        }
        
        /// <summary>
        /// Returns only the stored low byte of the DT3R default; the high byte in def_LEDDT3R_HB is
        /// not part of the result.
        /// </summary>
        public byte GetDT3RValue()
        {
            return def_LEDDT3R_LB;
        }

        /// <summary>
        /// 啟動MCU
        /// </summary>
        /// <param name="bStart">啟動：true，停止：false</param>
        /// <returns></returns>
        public void Start(bool bStart)
        {
            // Start(true) writes LED_START and then blocks until RestoreWLedState has re-applied
            // the white-light bits. Start(false) writes LED_STOP. Neither branch checks the SMBus
            // result or touches the scene loops, unlike StartLED.
            if(bStart)
            {
                // start MCU
                LogFile.wrLog($"{m_MCUAddr:X}, Start().Start called", false);
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, HTCTL, LED_START, ref pNull, 0, 0);
                m_bRunning = bStart;

                // The white-light bit in FE1R is restored on a worker thread after start, and the
                // call waits for that restore to finish.
                Task.Factory.StartNew(() =>
                {
                    RestoreWLedState();
                }).Wait();
            }
            else
            {
                LogFile.wrLog($"{m_MCUAddr:X}, Start().Stop called", false);
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, HTCTL, LED_STOP, ref pNull, 0, 0);
                m_bRunning = bStart;
            }
        }

        /// <summary>
        /// 啟動MCU 開始計時
        /// </summary>
        /// <returns></returns>
        public uint AllStart()
        {
            // Only the instance at address 0x50 accepts this call. Any other instance returns
            // ERROR_INVALID_OPERATION without touching the bus.
            if(m_MCUAddr != 0x50)
            {
                return ERROR_INVALID_OPERATION;
            }

            LogFile.wrLog($"MCU_{m_MCUAddr:X}, AllStart() is called.", false);
            uint rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, HTCTL, LED_ALL_START, ref pNull, 0, 0);
            m_bRunning = true;

            // Unlike Start(true), the white-light restore runs in the background and the method
            // returns without waiting for it.
            Task.Factory.StartNew(() =>
            {
                RestoreWLedState();
            });

            return rtnVal;
        }

        /// <summary>
        /// 啟動MCU
        /// </summary>
        /// <param name="bStart">啟動：true，停止：false</param>
        /// <returns></returns>
        public uint StartLED(bool bStart)
        {
            // Starting writes LED_START and restores the white-light bits in the background. It
            // then launches the scene loop of each division whose m_Scene flag was set by
            // Set_Div_AdvSceneMode. Stopping writes LED_STOP and then waits for the scene loops to
            // end. An exception from a bus call becomes ERROR_INVALID_OPERATION.
            uint rtnVal = ERROR_SUCCESS;
            try
            {
                if (bStart)
                {
                    LogFile.wrLog($"####### MCU = {m_MCUAddr:x}, StartLED().START is called #######", false);

                    // start MCU
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, HTCTL, LED_START, ref pNull, 0, 0);
                    m_bRunning = bStart;
                    Task.Factory.StartNew(() =>
                    {
                        RestoreWLedState();
                    });

                    if (m_Scene_D0)
                    {
                        // The flag goes false before the task is queued, so a SceneTaskStop issued
                        // right away waits for this loop instead of returning at once.
                        bSceneD0_Stoped = false;
                        // A new source is needed on every start, because the previous one was
                        // disposed in the earlier task's continuation.
                        cts_D0 = new CancellationTokenSource();
                        // The token is also passed to StartNew, so a cancellation before the task
                        // begins skips SceneTask_D0 entirely. The continuation still runs in that
                        // case and marks the division as stopped.
                        Task task_D0 = Task.Factory.StartNew(() =>
                        {
                            SceneTask_D0();

                        }, cts_D0.Token).ContinueWith((task) =>
                        {
                            try
                            {
                                // The continuation runs however the loop ended: cancellation,
                                // where ThrowIfCancellationRequested on the same token makes the
                                // task Canceled, a fault, or never starting. Setting the flag here
                                // is what releases SceneTaskStop's wait.
                                bSceneD0_Stoped = true;
                                LogFile.wrLog($"$$$$$$$ task_D0 mission completed，State：IsCanceled={task.IsCanceled}, IsCompleted={task.IsCompleted}, IsFaulted={task.IsFaulted} $$$$$$$", true);
                            }
                            catch (AggregateException ex)
                            {
                                LogFile.wrLog($"[ex501]: {ex.Message}", true);
                            }
                            finally
                            {
                                cts_D0.Dispose(); // release IO resource that used by Cancel thread
                            }
                        });
                    }

                    if(m_Scene_D1)
                    {
                        bSceneD1_Stoped = false;
                        cts_D1 = new CancellationTokenSource();
                        Task task_D1 = Task.Factory.StartNew(() =>
                        {
                            SceneTask_D1();

                        }, cts_D1.Token).ContinueWith((task) =>
                        {
                            try
                            {
                                // Mirrors the division-0 continuation: it marks division 1 stopped
                                // and disposes cts_D1 whatever the task's final state.
                                bSceneD1_Stoped = true;
                                LogFile.wrLog($"$$$$$$$ task_D1 mission completed，State：IsCanceled={task.IsCanceled}, IsCompleted={task.IsCompleted}, IsFaulted={task.IsFaulted} $$$$$$$", true);
                            }
                            catch (AggregateException ex)
                            {
                                LogFile.wrLog($"[ex502]: {ex.Message}", true);
                            }
                            finally
                            {
                                cts_D1.Dispose(); // release IO resource that used by Cancel thread
                            }
                        });
                    }

                }
                else
                {
                    LogFile.wrLog($"####### MCU = {m_MCUAddr:x}, StartLED().STOP is called #######", false);

                    // The MCU is stopped on the bus before the scene loops are cancelled;
                    // SceneTaskStop then blocks, polling once per second, until both loops report
                    // stopped.
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, HTCTL, LED_STOP, ref pNull, 0, 0);
                    m_bRunning = bStart;
                    SceneTaskStop();
                }

                
            }
            catch (Exception)
            {
                rtnVal = ERROR_INVALID_OPERATION;
            }
            
            return rtnVal;
        }
        
        public uint ReloadSetting()
        {
            // Writes 0x02 to HTCTL, then polls HTCTL until bit 0x02 reads clear. There are at most
            // 10 more reads 50 ms apart, about 550 ms including the first delay. Reaching that
            // limit does not change the result; only an exception yields ERROR_INVALID_OPERATION.
            uint rtnVal = ERROR_SUCCESS;
            byte value = 0;
            int timeout = 10;
            try
            {
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, HTCTL, 0x02, ref pNull, 0, 0);
                System.Threading.Thread.Sleep(50);
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, HTCTL, 0x00, ref value, 1, 0);
                while ( ((value & 0x02) != 0) && (timeout > 0) )
                {
                    System.Threading.Thread.Sleep(50);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, HTCTL, 0x00, ref value, 1, 0);
                    timeout--;
                }
            }
            catch (Exception)
            {
                rtnVal = ERROR_INVALID_OPERATION;
            }
            return rtnVal;
        }
        /// <summary>
        /// 取得指定分區目前顏色值
        /// </summary>
        /// <param name="_iDiv">division index</param>
        /// <returns></returns>
        public Color Get_Div_CurrentColor(int _iDiv)
        {
            // Returns the colour last stored by the fill methods, not a hardware read. Any index
            // other than 0 selects division 1.
            if(_iDiv == 0)
            {
                return Divis_0.DivColor;
            }
            else
            {
                return Divis_1.DivColor;
            }
        }
        
        /// <summary>
        /// 設定分區Still
        /// </summary>
        /// <param name="iDiv">分區 index</param>
        /// <returns></returns>
        public uint Set_Div_StillMode(int iDiv)
        {
            // Sets MN to 0 (McuActMode.Normal) and clears the DFlash bit. Then FE1R is rewritten
            // as its bit 0x80 plus 0x10, which drops every other mode bit. For example, 0x9A
            // becomes 0x80 and then 0x90.
            uint rtnVal = ERROR_SUCCESS;
            byte value = 0;
            byte value2 = 0;
            try
            {
                if (iDiv == 0)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1MN, 0x00, ref pNull, 0, 0);
                    Divis_0.ActMode = McuActMode.Normal;
                    ClearDFlashBit(iDiv);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value, 1, 0);
                    value &= 0x80;
                    value |= (byte)0x10;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value, ref pNull, 0, 0);
                    Divis_0.DivMode = LedMode.StillMode;
                }
                else
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2MN, 0x00, ref pNull, 0, 0);
                    Divis_1.ActMode = McuActMode.Normal;
                    ClearDFlashBit(iDiv);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x00, ref value2, 1, 0);
                    value2 &= 0x80;
                    value2 |= (byte)0x10;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, value2, ref pNull, 0, 0);
                    Divis_1.DivMode = LedMode.StillMode;
                }
            }
            catch(Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex302]: {ex.Message}", true);
            }
            return rtnVal;
        }
        
        /// <summary>
        /// 設定分區Breath
        /// </summary>
        /// <param name="iDiv">分區 index</param>
        /// <param name="bSync">同步</param>
        /// <returns></returns>
        public uint Set_Div_BreathMode(int iDiv, bool bSync = false)
        {
            // Follows the Still sequence, but FE1R gets 0x11 (0x10 plus the ENABLE_BREATH value).
            // With bSync set it gets 0x19, adding SYNCLEDPA's 0x08; bSync only affects division 0.
            // SetBreathSpeed then writes the division's DT1R timing.
            uint rtnVal = ERROR_SUCCESS;
            byte value = 0;
            byte value2 = 0;
            try
            {
                if (iDiv == 0)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1MN, 0x00, ref pNull, 0, 0);
                    Divis_0.ActMode = McuActMode.Normal;
                    ClearDFlashBit(iDiv);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value, 1, 0);
                    value &= 0x80;
                    if (bSync)
                    {
                        value |= 0x19;
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value, ref pNull, 0, 0);
                    }
                    else
                    {
                        value |= 0x11;
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value, ref pNull, 0, 0);
                    }
                    Divis_0.DivMode = LedMode.BreathMode;
                }
                else
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2MN, 0x00, ref pNull, 0, 0);
                    Divis_1.ActMode = McuActMode.Normal;
                    ClearDFlashBit(iDiv);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x00, ref value2, 1, 0);
                    value2 &= 0x80;
                    value2 |= (byte)0x11;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, value2, ref pNull, 0, 0);
                    Divis_1.DivMode = LedMode.BreathMode;
                }
                // Runs after the mode bits are written. If no speed value is available it returns
                // ERROR_INVALID_OPERATION, which this method does not pass on.
                SetBreathSpeed(iDiv);
            }
            catch (Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex312]: {ex.Message}", true);
            }
            return rtnVal;
        }
        
        public uint Set_Div_BeatMode(int iDiv)
        {
            // Beat differs from the other setters: it switches MN to 0x02 (McuActMode.Beat) and
            // leaves FE1R unchanged. Division 0 always clears the DFlash bit; division 1 does so
            // only when its stored mode is DFlashMode.
            uint rtnVal = ERROR_SUCCESS;
            try
            {
                if (iDiv == 0)
                {
                    ClearDFlashBit(iDiv);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1MN, 0x02, ref pNull, 0, 0);
                    Divis_0.ActMode = McuActMode.Beat;
                    Divis_0.DivMode = LedMode.BeatMode;
                }
                else
                {
                    if (Divis_1.DivMode == LedMode.DFlashMode)
                    {
                        ClearDFlashBit(iDiv);
                    }
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2MN, 0x02, ref pNull, 0, 0);
                    Divis_1.ActMode = McuActMode.Beat;
                    Divis_1.DivMode = LedMode.BeatMode;
                }
            }
            catch (Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex302]: {ex.Message}", true);
            }
            return rtnVal;
        }

        /// <summary>
        /// 設定分區Flash
        /// </summary>
        /// <param name="iDiv">分區 index</param>
        /// <param name="bSync">同步</param>
        /// <param name="bDFlash"></param>
        /// <returns></returns>
        public uint Set_Div_FlashMode(int iDiv, bool bSync = false, bool bDFlash = false)
        {
            // Writes FE1R as bit 0x80 plus 0x12 (0x10 and the ENABLE_FLASH value), or 0x1A when
            // bSync is set for division 0. Then it sets or clears FE2R bit 0x40 to choose double
            // flash, writing FE2R only when the bit must change. SetFlashSpeed then loads DT2R,
            // using DFlashSpeed when bDFlash is set.
            uint rtnVal = ERROR_SUCCESS;
            byte value = 0;
            byte value2 = 0;
            try
            {
                // 設定分區 Flash
                if (iDiv == 0)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1MN, 0x00, ref pNull, 0, 0);
                    Divis_0.ActMode = McuActMode.Normal;
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value, 1, 0);
                    value &= 0x80;
                    if (bSync)
                    {
                        value |= 0x1A;
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value, ref pNull, 0, 0);
                    }
                    else
                    {
                        value |= 0x12;
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value, ref pNull, 0, 0);
                    }
                    byte value3 = 0;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE2R, 0x00, ref value3, 1, 0);
                    if(bDFlash)
                    {
                        if((value3 & 0x40) == 0)
                        {
                            value3 |= 0x40;
                            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE2R, value3, ref pNull, 0, 0);
                        }
                        Divis_0.DivMode = LedMode.DFlashMode;
                    }
                    else
                    {
                        if ((value3 & 0x40) != 0)
                        {
                            // 0xBF clears only bit 0x40; for example, FE2R 0x52 becomes 0x12.
                            value3 &= 0xBF;
                            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE2R, value3, ref pNull, 0, 0);
                        }
                        Divis_0.DivMode = LedMode.FlashMode;
                    }
                }
                else
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2MN, 0x00, ref pNull, 0, 0);
                    Divis_1.ActMode = McuActMode.Normal;
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x00, ref value2, 1, 0);
                    value2 &= 0x80;
                    value2 |= (byte)0x12;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, value2, ref pNull, 0, 0);
                    byte value4 = 0;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE2R, 0x00, ref value4, 1, 0);
                    if (bDFlash)
                    {
                        if ((value4 & 0x40) == 0)
                        {
                            value4 |= 0x40;
                            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE2R, value4, ref pNull, 0, 0);
                        }
                        Divis_1.DivMode = LedMode.DFlashMode;
                    }
                    else
                    {
                        if ((value4 & 0x40) != 0)
                        {
                            value4 &= 0xBF;
                            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE2R, value4, ref pNull, 0, 0);
                        }
                        Divis_1.DivMode = LedMode.FlashMode;
                    }
                }
                SetFlashSpeed(iDiv, bDFlash);
            }
            catch (Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[try_303]: {ex.Message}", true);
            }
            return rtnVal;
        }

        /// <summary>
        /// 設定分區 Auto
        /// </summary>
        /// <param name="iDiv">分區 index</param>
        /// <param name="bSync">同步</param>
        /// <returns></returns>
        public uint Set_Div_AutoMode(int iDiv, bool bSync = false)
        {
            // Requests pattern load 0x88 on the PN register and waits for bit 0x80 to clear before
            // changing FE1R. FE1R then gets 0x14 (0x10 plus the ENABLE_BLENDING value), or 0x1C
            // with sync for division 0. SetAutoSpeed writes DT3R afterwards.
            uint rtnVal = ERROR_SUCCESS;
            byte value = 0;
            byte value2 = 0;
            try
            {
                if (iDiv == 0)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1MN, 0x00, ref pNull, 0, 0);
                    Divis_0.ActMode = McuActMode.Normal;
                    ClearDFlashBit(iDiv);
                    // load pattern change
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1PN, 0x88, ref pNull, 0, 0);
                    WaitforLoadPatternFinish(0);

                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value, 1, 0);
                    value &= 0x80; // clear mode
                    if (bSync)
                    {
                        value |= 0x1C; // load auto mode
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value, ref pNull, 0, 0);
                    }
                    else
                    {
                        value |= 0x14; // load auto mode
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value, ref pNull, 0, 0);
                    }

                    Divis_0.DivMode = LedMode.AutoMode;
                }
                else
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2MN, 0x00, ref pNull, 0, 0);
                    Divis_1.ActMode = McuActMode.Normal;
                    ClearDFlashBit(iDiv);
                    // load pattern change
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2PN, 0x88, ref pNull, 0, 0);
                    WaitforLoadPatternFinish(16);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x00, ref value2, 1, 0);
                    value2 &= 0x80; // clear mode
                    value2 |= 0x14; // load auto mode
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, value2, ref pNull, 0, 0);

                    Divis_1.DivMode = LedMode.AutoMode;
                }
                SetAutoSpeed(iDiv);
            }
            catch (Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex103]: {ex.Message}", true);
            }
            return rtnVal;
        }

        public uint Set_Div_WaveMode(int iDiv, int iIdx)
        {
            // Follows the Auto sequence but writes fixed FE1R values and a pattern index to the NR
            // register. Division 0 gets 0x50 and iIdx; division 1 gets 0x10 and iIdx - 1. So iIdx
            // 3 writes 3 to LED1NR and 2 to LED2NR.
            uint rtnVal = ERROR_SUCCESS;
            byte value = 0;
            byte value2 = 0;
            try
            {
                if (iDiv == 0)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1MN, 0x00, ref pNull, 0, 0);
                    Divis_0.ActMode = McuActMode.Normal;
                    ClearDFlashBit(iDiv);
                    // load pattern change
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1PN, 0x88, ref pNull, 0, 0);
                    WaitforLoadPatternFinish(0);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value, 1, 0);
                    value &= 0x80; // clear mode
                    value |= 0x50;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x50, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1NR, (byte)iIdx, ref pNull, 0, 0);

                    Divis_0.DivMode = LedMode.WaveMode;
                }
                else
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2MN, 0x00, ref pNull, 0, 0);
                    Divis_1.ActMode = McuActMode.Normal;
                    ClearDFlashBit(iDiv);
                    // load pattern change
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2PN, 0x88, ref pNull, 0, 0);
                    WaitforLoadPatternFinish(16);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x00, ref value2, 1, 0);
                    value2 &= 0x80; // clear mode
                    value2 |= 0x10;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x10, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2NR, (byte)(iIdx-1), ref pNull, 0, 0);

                    Divis_1.DivMode = LedMode.WaveMode;
                    
                }
                // After a division-0 call, Divis_0.DivMode is WaveMode, so SetAutoSpeed uses
                // AutoSpeed[(int)LED_SPEED.Normal] even when bWithVga is set.
                SetAutoSpeed(iDiv);
            }
            catch (Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex541]: Set_Div_WaveMode(), {ex.Message}", true);
            }
            return rtnVal;
        }

        /// <summary>
        /// 設定分區Still(Advance)
        /// </summary>
        /// <param name="iDivision">分區 index</param>
        /// <param name="lstCSData">顏色資料</param>
        /// <returns></returns>
        public uint Set_Div_AdvStillMode(int iDivision, List<Color_Sceenes_class> lstCSData)
        {
            // Uses only the first colour of the list. An empty list returns 1 before any bus
            // access. Otherwise running scene loops are stopped, and the division leaves scene
            // mode so StartLED will not restart its loop. Finally the colour is stored and
            // written, and the Still mode bits are set.
            if (lstCSData.Count == 0)
            {
                return 1;
            }
            SceneTaskStop();
            SetAsSceneMode(iDivision, false);
            Color c1 = System.Drawing.Color.FromArgb((int)lstCSData[0].Color);
            FillDivsColorTable(iDivision, c1, 0, true);

            return Set_Div_StillMode(iDivision);
        }

        /// <summary>
        /// 設定分區Breath(Advance)
        /// </summary>
        /// <param name="iDivision">分區 index</param>
        /// <param name="lstCSData">顏色資料</param>
        /// <returns></returns>
        public uint Set_Div_AdvBreathMode(int iDivision, List<Color_Sceenes_class> lstCSData)
        {
            // Same sequence as Set_Div_AdvStillMode, ending in Set_Div_BreathMode without sync; an
            // empty list also returns 1.
            if (lstCSData.Count == 0)
            {
                return 1;
            }
            SceneTaskStop();
            SetAsSceneMode(iDivision, false);
            Color c1 = System.Drawing.Color.FromArgb((int)lstCSData[0].Color);
            FillDivsColorTable(iDivision, c1, 0, true);

            return Set_Div_BreathMode(iDivision);
        }

        /// <summary>
        /// 設定分區Beat(Advance)
        /// </summary>
        /// <param name="iDivision">分區 index</param>
        /// <param name="lstCSData">顏色資料</param>
        /// <returns></returns>
        public uint Set_Div_AdvBeatMode(int iDivision, List<Color_Sceenes_class> lstCSData)
        {
            // Same sequence, ending in Set_Div_BeatMode. That call leaves FE1R as
            // FillDivsColorTable set it, with 0x10 set and blending cleared.
            if (lstCSData.Count == 0)
            {
                return 1;
            }
            SceneTaskStop();
            SetAsSceneMode(iDivision, false);
            Color c1 = System.Drawing.Color.FromArgb((int)lstCSData[0].Color);
            FillDivsColorTable(iDivision, c1, 0, true);

            return Set_Div_BeatMode(iDivision);
        }

        /// <summary>
        /// 設定分區Flash(Advance)
        /// </summary>
        /// <param name="iDivision">分區 index</param>
        /// <param name="lstCSData">顏色資料</param>
        /// <returns></returns>
        public uint Set_Div_AdvFlashMode(int iDivision, List<Color_Sceenes_class> lstCSData)
        {
            // An empty list returns ERROR_INVALID_OPERATION here, while the Still, Breath and Beat
            // variants return 1.
            if (lstCSData.Count == 0)
            {
                return ERROR_INVALID_OPERATION;
            }
            SceneTaskStop();
            SetAsSceneMode(iDivision, false);
            Color c1 = System.Drawing.Color.FromArgb((int)lstCSData[0].Color);
            FillDivsColorTable(iDivision, c1, 0, true);

            return Set_Div_FlashMode(iDivision);
        }

        /// <summary>
        /// Same as Set_Div_AdvFlashMode but passes bDFlash true, which sets FE2R bit 0x40 and loads
        /// DFlashSpeed into DT2R.
        /// </summary>
        public uint Set_Div_AdvDFlashMode(int iDivision, List<Color_Sceenes_class> lstCSData)
        {
            if (lstCSData.Count == 0)
            {
                return ERROR_INVALID_OPERATION;
            }
            SceneTaskStop();
            SetAsSceneMode(iDivision, false);
            Color c1 = System.Drawing.Color.FromArgb((int)lstCSData[0].Color);
            FillDivsColorTable(iDivision, c1, 0, true);

            return Set_Div_FlashMode(iDivision, false, true);
        }

        /// <summary>
        /// 設定分區Auto(Advance)
        /// </summary>
        /// <param name="iDivision">分區 index</param>
        /// <param name="lstCSData">顏色資料</param>
        /// <returns></returns>
        public uint Set_Div_AdvAutoMode(int iDivision, List<Color_Sceenes_class> lstCSData)
        {
            // Builds a blended colour cycle. A worker task computes the colour differences while
            // the division is put into Still with the first colour and the MCU is reloaded and
            // restarted. The pattern is written only after _task.Wait(). DT3R then gets the scaled
            // transition time, FE2R the end index and FE1R the blending bits. Scene loops are
            // stopped before the length check, so even a rejected call ends them.
            uint rtnVal = ERROR_SUCCESS;
            List<DiffColor> lstDiffColor = new List<DiffColor>();
            int iTr = 0;
            byte value = 0;
            byte value2 = 0;
            SceneTaskStop();

            // Fewer than 3 entries are rejected. With 3 or more, GetColorAutoData yields Count - 1
            // steps; for example, 4 colours give 3 blend steps.
            if (lstCSData.Count < 3)
            {
                return ERROR_INVALID_OPERATION;
            }

            // 取 color value
            Task _task = Task.Factory.StartNew(() =>
            {
                // The lambda captures iTr by closure, so iTr holds lstCSData[0].TransitionsTime
                // once the task completes; it is read only after _task.Wait().
                lstDiffColor = GetColorAutoData(lstCSData, ref iTr);
            });

            // 設定 AUTO ON OFF
            try
            {
                SetAsSceneMode(iDivision, false);
                if (iDivision == 0)
                {
                    if(Divis_0.DivMode != LedMode.StillMode)
                    {
                        Set_Div_StillMode(iDivision);
                    }

                    // bSave is false, so the hardware gets the first colour but Divis_0.DivColor
                    // keeps its previous value.
                    FillDivsColorTable(iDivision, Color.FromArgb((int)lstCSData[0].Color), 0, false);

                    // Stopping, reloading and restarting commits the Still settings and colour
                    // before the blend records are written.
                    Start(false);
                    ReloadSetting();
                    Start(true);

                    // Waits before lstDiffColor and iTr are read, since the worker assigns them.
                    // An exception in GetColorAutoData surfaces here as an AggregateException and
                    // reaches the catch.
                    _task.Wait();
                    FillDivsColorBlendingPattern(iDivision, lstDiffColor);
                    // 寫入總循環時間
                    ushort utTime = (ushort)Get_Div_TransimitionTime(iDivision, iTr);
                    byte low = (byte)(utTime);
                    byte high = (byte)(utTime >> 8);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1DT3R_HB, high, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1DT3R_LB, low, ref pNull, 0, 0);

                    // Marks that DT3R no longer holds the default from def_LEDDT3R_HB/LB;
                    // RestoreLED1DT3RValue clears the flag again.
                    LED1DT3R_Changed = true;
                    // 設定結束的顏色，只能設定直接切換
                    // 最後結束索引值
                    byte endIdx = (byte)(lstCSData.Count - 1 + 0x10);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE2R, endIdx, ref pNull, 0, 0);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value, 1, 0);
                    value &= 0x80; // clear mode
                    value |= 0x14; // load auto mode
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value, ref pNull, 0, 0);
                }
                else
                {
                    if(Divis_1.DivMode != LedMode.StillMode)
                    {
                        Set_Div_StillMode(iDivision);
                    }

                    FillDivsColorTable(iDivision, Color.FromArgb((int)lstCSData[0].Color), 0, false);

                    Start(false);
                    ReloadSetting();
                    Start(true);

                    _task.Wait();
                    FillDivsColorBlendingPattern(iDivision, lstDiffColor);
                    // 寫入總循環時間
                    ushort utTime = (ushort)Get_Div_TransimitionTime(iDivision, iTr);
                    byte low = (byte)(utTime);
                    byte high = (byte)(utTime >> 8);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2DT3R_HB, high, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2DT3R_LB, low, ref pNull, 0, 0);

                    LED2DT3R_Changed = true;
                    // 設定結束的顏色，只能設定直接切換
                    // 最後結束索引值
                    byte endIdx = (byte)(lstCSData.Count - 1 + 0x10);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE2R, endIdx, ref pNull, 0, 0);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x00, ref value2, 1, 0);
                    value2 &= 0x80; // clear mode
                    value2 |= 0x14; // load auto mode
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, value2, ref pNull, 0, 0);

                }
            }
            catch (Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex551]: Set_Div_AdvAutoMode(), {ex.Message}", true);
            }
            return rtnVal;
        }

        /// <summary>
        /// 設定分區Scene(Advance)
        /// </summary>
        /// <param name="iDivision">分區 index</param>
        /// <param name="lstCSData">顏色資料</param>
        /// <returns></returns>
        public uint Set_Div_AdvSceneMode(int iDivision, List<Color_Sceenes_class> lstCSData)
        {
            // Converts the list into scene and transition entries, marks the division for scene
            // mode, and applies scene 0 at once: its colour (skipped for Off) and its effect. The
            // loop that steps through the other entries starts later, when StartLED(true) sees the
            // m_Scene flag set here. The returned code is Set_Scenes's, not GetScenesData's.
            uint rtnVal = ERROR_SUCCESS;
            if (lstCSData.Count < 3)
            {
                return ERROR_INVALID_OPERATION;
            }
            SceneTaskStop();
            // 取出 Scene 資料
            rtnVal = GetScenesData(iDivision, lstCSData);

            // 設定 AUTO ON OFF
            try
            {
                SetAsSceneMode(iDivision, true);

                if (iDivision == 0)
                {
                    if (lstSD_D0[0].sType != SceneType.Off)
                    {
                        FillDivsColorTable(iDivision, lstSD_D0[0].sColor, 0, true);
                    }

                    rtnVal = Set_Scenes(iDivision, lstSD_D0[0].sType);
                }
                else
                {
                    if (lstSD_D1[0].sType != SceneType.Off)
                    {
                        FillDivsColorTable(iDivision, lstSD_D1[0].sColor, 0, true);
                    }
                    rtnVal = Set_Scenes(iDivision, lstSD_D1[0].sType);
                }
            }
            catch (Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex115]: Set_Div_AdvSceneMode(), {ex.Message}", true);
            }
            return rtnVal;
        }
        #endregion

        #region 自訂SMBus RGB模式相關設定
        /// <summary>
        /// 設定分區 SMBus RGB 雙色循環模式
        /// </summary>
        /// <param name="iDivis">分區 index</param>
        /// <param name="cStart">起始顏色</param>
        /// <param name="cEnd">結束顏色</param>
        /// <param name="iTime">時間</param>
        /// <returns></returns>
        public uint Set_Div_HalfAutoMix(int iDivis, Color cStart, Color cEnd, int iTime)
        {
            // Sets up a one-step blend from cStart to cEnd. The division is put into Still with
            // cStart and the MCU is reloaded. The final Start(false) then leaves it stopped while
            // the blend record is written to page 1. FE2R gets 0x12, and FE1R keeps bit 0x80 and
            // gets 0x34. SetTransition restarts the MCU afterwards; other callers need a later
            // Start(true) or StartLED(true).
            uint rtnVal = ERROR_SUCCESS;
            byte value = 0;
            byte value2 = 0;
            try
            {
                if (iDivis == 0)
                {
                    if (Divis_0.DivMode != LedMode.StillMode)
                    {
                        Set_Div_StillMode(iDivis);
                    }

                    // bSave is true, so Divis_0.DivColor becomes cStart for the duration of the
                    // blend.
                    FillDivsColorTable(iDivis, cStart, 0, true);

                    // The sequence commits the Still colour, and the last Start(false) keeps the
                    // MCU stopped while the page-1 records change.
                    Start(false);
                    ReloadSetting();
                    Start(true);
                    Start(false);

                    List<DiffColor> lstDFCL = new List<DiffColor>();
                    // Differences are per channel and signed. For example, cStart (200, 10, 0) to
                    // cEnd (50, 10, 255) gives -150, 0 and +255. GetColorData encodes these as
                    // (0x02, 150), (0x00, 0) and (0x01, 255).
                    int diffR = cEnd.R - cStart.R;
                    int diffG = cEnd.G - cStart.G;
                    int diffB = cEnd.B - cStart.B;
                    ColorData R = GetColorData(diffR);
                    ColorData G = GetColorData(diffG);
                    ColorData B = GetColorData(diffB);
                    // iTime is cast to ushort and later multiplied by 3 by
                    // FillDivsColorBlendingPattern, so iTime 1 becomes a record time of 3.
                    lstDFCL.Add(new DiffColor(R, G, B, (ushort)iTime));

                    FillDivsColorBlendingPattern(iDivis, lstDFCL);

                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE2R, 0x12, ref pNull, 0, 0);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value, 1, 0);
                    value &= 0x80; // clear mode
                    value |= 0x34; // load auto mode
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value, ref pNull, 0, 0);
                }
                else
                {
                    if(Divis_1.DivMode != LedMode.StillMode)
                    {
                        Set_Div_StillMode(iDivis);
                    }

                    FillDivsColorTable(iDivis, cStart, 0, true);

                    Start(false);
                    ReloadSetting();
                    Start(true);
                    Start(false);

                    List<DiffColor> lstDFCL = new List<DiffColor>();
                    int diffR = cEnd.R - cStart.R;
                    int diffG = cEnd.G - cStart.G;
                    int diffB = cEnd.B - cStart.B;
                    ColorData R = GetColorData(diffR);
                    ColorData G = GetColorData(diffG);
                    ColorData B = GetColorData(diffB);
                    lstDFCL.Add(new DiffColor(R, G, B, (ushort)iTime));

                    FillDivsColorBlendingPattern(iDivis, lstDFCL);

                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE2R, 0x12, ref pNull, 0, 0);
                    rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x00, ref value2, 1, 0);
                    value2 &= 0x80; // clear mode
                    value2 |= 0x34; // load auto mode
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, value2, ref pNull, 0, 0);

                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog($"[ex325]: {ex.Message}", true);
                rtnVal = ERROR_INVALID_OPERATION;
            }
            return rtnVal;
        }
        #endregion

        #region 設定MCU Mode Function

        /// <summary>
        /// 設定指定MCU燈態為Still模式
        /// </summary>
        /// <returns></returns>
        public uint Set_Mcu_StillMode()
        {
            // These MCU-wide setters stop the scene loops once, then apply the division setter to
            // divisions 0 and 1. The returned code is division 1's, so a division-0 failure is not
            // reported.
            uint rtnVal = ERROR_SUCCESS;

            SceneTaskStop();
            rtnVal = Set_Div_StillMode(0);
            rtnVal = Set_Div_StillMode(1);

            return rtnVal;
        }

        /// <summary>
        /// 設定指定MCU燈態為Breath模式
        /// </summary>
        /// <returns></returns>
        public uint Set_Mcu_BreathMode()
        {
            // Both divisions are asked for sync, but Set_Div_BreathMode applies bSync only to
            // division 0.
            uint rtnVal = ERROR_SUCCESS;

            SceneTaskStop();
            rtnVal = Set_Div_BreathMode(0, true);
            rtnVal = Set_Div_BreathMode(1, true);

            return rtnVal;
        }

        /// <summary>
        /// 設定指定MCU燈態為Flash模式
        /// </summary>
        /// <returns></returns>
        public uint Set_Mcu_FlashMode()
        {
            // As with breath, the sync request takes effect only on division 0; both divisions get
            // flash mode and their DT2R speed.
            uint rtnVal = ERROR_SUCCESS;

            SceneTaskStop();
            rtnVal = Set_Div_FlashMode(0, true); // 同步
            rtnVal = Set_Div_FlashMode(1, true); // 同步

            return rtnVal;
        }

        /// <summary>
        /// Double flash for both divisions: FE2R bit 0x40 is set and DT2R gets DFlashSpeed.
        /// </summary>
        public uint Set_Mcu_DFlashMode()
        {
            uint rtnVal = ERROR_SUCCESS;

            SceneTaskStop();
            rtnVal = Set_Div_FlashMode(0, true, true); // 同步
            rtnVal = Set_Div_FlashMode(1, true, true); // 同步

            return rtnVal;
        }

        /// <summary>
        /// 設定指定MCU燈態為Auto模式
        /// </summary>
        /// <returns></returns>
        public uint Set_Mcu_AutoMode()
        {
            // Both divisions reload their pattern and get the blending mode bits, then DT3R from
            // SetAutoSpeed.
            uint rtnVal = ERROR_SUCCESS;

            SceneTaskStop();
            rtnVal = Set_Div_AutoMode(0, true);
            rtnVal = Set_Div_AutoMode(1, true);

            return rtnVal;
        }

        /// <summary>
        /// Beat for both divisions sets MN to 0x02 without touching FE1R.
        /// </summary>
        public uint Set_Mcu_BeatMode()
        {
            uint rtnVal = ERROR_SUCCESS;

            SceneTaskStop();
            rtnVal = Set_Div_BeatMode(0);
            rtnVal = Set_Div_BeatMode(1);

            return rtnVal;
        }

        /// <summary>
        /// 設定指定MCU燈態為Random模式
        /// </summary>
        /// <returns></returns>
        public uint Set_Mcu_RandomMode()
        {
            // Random is done as DarkOff on both divisions, so the stored mode becomes DarkOff, not
            // RandomMode.
            uint rtnVal = ERROR_SUCCESS;

            SceneTaskStop();
            // 設定 MCU 分區 dark off
            rtnVal = Division_DarkOff(0);
            rtnVal = Division_DarkOff(1);

            return rtnVal;
        }

        /// <summary>
        /// The same iIdx goes to both divisions, and division 1 writes iIdx - 1 to its NR register.
        /// </summary>
        public uint Set_Mcu_WaveMode(int iIdx)
        {
            uint rtnVal = ERROR_SUCCESS;

            SceneTaskStop();
            rtnVal = Set_Div_WaveMode(0, iIdx);
            rtnVal = Set_Div_WaveMode(1, iIdx);

            return rtnVal;
        }

        /// <summary>
        /// 設定 MCU 雙色循環
        /// </summary>
        /// <param name="bSetMode">是否設定模式</param>
        /// <param name="cStart">起始顏色</param>
        /// <param name="cEnd">結束顏色</param>
        /// <param name="iTime">時間</param>
        /// <returns>成功：ERROR_SUCCESS；失敗：ERROR_INVALID_OPERATION</returns>
        public uint Set_Mcu_HalfAutoMix(bool bSetMode, Color cStart, Color cEnd, int iTime)
        {
            // Stops the scene loops and the MCU, writes one blend step to both divisions' page-1
            // records, and with bSetMode also sets FE2R to 0x12 on both. Then FE1R gets bits 0x34
            // while keeping bit 0x80. The MCU stays stopped on return. Unlike Set_Div_HalfAutoMix,
            // no colour table or Still mode is set up.
            uint rtnVal = ERROR_SUCCESS;
            byte value = 0;
            SceneTaskStop();

            try
            {
                // 取消 MCU 啟動狀態
                Start(false);

                // 設定color data
                List<DiffColor> lstDFCL = new List<DiffColor>();
                int diffR = cEnd.R - cStart.R;
                int diffG = cEnd.G - cStart.G;
                int diffB = cEnd.B - cStart.B;
                ColorData R = GetColorData(diffR);
                ColorData G = GetColorData(diffG);
                ColorData B = GetColorData(diffB);
                lstDFCL.Add(new DiffColor(R, G, B, (ushort)iTime));
                FillMcuColorBlendingPattern(lstDFCL);

                if(bSetMode)
                {
                    // 設定MCU1 Mode
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE2R, 0x12, ref pNull, 0, 0);
                    // 設定MCU2 Mode
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE2R, 0x12, ref pNull, 0, 0);
                }

                // 啟動color table blending
                rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value, 1, 0);
                value &= 0x80; // clear mode
                value |= 0x34; // load auto mode
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value, ref pNull, 0, 0);
                // value is reused for the second register. The read overwrites it before masking,
                // so division 0's bits do not carry over to division 1.
                rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x00, ref value, 1, 0);
                value &= 0x80; // clear mode
                value |= 0x34; // load auto mode
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, value, ref pNull, 0, 0);
            }
            catch (Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex405]: Set_Mcu_HalfAutoMix(), {ex.Message}", true);
            }
            return rtnVal;
        }

        public uint Set_Mcu_HalfAutoMix2(Color cStart, Color cEnd, int iTime)
        {
            // Returns 0 whatever the division calls report.
            int rtnVal = 0;

            SceneTaskStop();
            Set_Div_HalfAutoMix(0, cStart, cEnd, iTime);
            Set_Div_HalfAutoMix(1, cStart, cEnd, iTime);

            return (uint)rtnVal;
        }

        /// <summary>
        /// 觸發模式變更
        /// </summary>
        /// <returns></returns>
        public uint Set_Mcu_PatternChange()
        {
            // For each division whose FE1R has bit 0x04 (the ENABLE_BLENDING value) set, requests
            // pattern load 0x88 and waits for it to finish. Then both FE1R registers get bit 0x10
            // added to the values read at the start. Only the last write's result is returned.
            byte value1 = 0;
            byte value2 = 0;

            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value1, 1, 0);
            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x00, ref value2, 1, 0);

            if((value1 & 0x04) != 0)
            {
                // load pattern change
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1PN, 0x88, ref pNull, 0, 0);
                WaitforLoadPatternFinish(0);
            }
            if ((value2 & 0x04) != 0)
            {
                // load pattern change
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2PN, 0x88, ref pNull, 0, 0);
                WaitforLoadPatternFinish(0x10);
            }

            value1 |= 0x10;
            value2 |= 0x10;
            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value1, ref pNull, 0, 0);
            return InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, value2, ref pNull, 0, 0);
        }

        #endregion

        #region RGB 校正相關
        /// <summary>
        /// 校正顏色
        /// </summary>
        /// <param name="iDivi">分區ID</param>
        /// <param name="_ph">校正比例</param>
        /// <returns></returns>
        public uint RGB_Calibration(int iDivi, PinHeader _ph)
        {
            // Packs the three values into two registers. G goes in the high nibble and R in the
            // low nibble of PD1R; B goes in the low nibble of PD2R, whose high nibble is kept. For
            // example, ph_G 3, ph_R 5 and ph_B 9 write 0x35 to PD1R and turn PD2R 0xA2 into 0xA9.
            // Values above 15 are not masked.
            uint rtnVal = ERROR_SUCCESS;
            byte regVal = 0;

            int val_GR = (_ph.ph_G << 4) | (_ph.ph_R);
            int val_B = (_ph.ph_B);

            // set GR_Point
            if (iDivi == 0)
            {
                rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1PD1R, (byte)val_GR, ref pNull, 0, 0);
                // read MCU1 reg 0x0D value
                rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1PD2R, 0x00, ref regVal, 1, 0);
                regVal &= 0xF0; // clear bit0~3
                regVal |= (byte)val_B;
                //  update MCU1 0x0D reg
                rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1PD2R, regVal, ref pNull, 0, 0);
            }
            else
            {
                rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2PD1R, (byte)val_GR, ref pNull, 0, 0);
                // read MCU1 reg 0x1D value
                rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2PD2R, 0x00, ref regVal, 1, 0);
                regVal &= 0xF0; // clear bit0~3
                regVal |= (byte)val_B;
                //  update MCU1 0x1D reg
                rtnVal = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2PD2R, regVal, ref pNull, 0, 0);
            }

            return rtnVal;
        }

        /// <summary>
        /// 開啟/關閉白光燈
        /// </summary>
        /// <param name="Division">分區ID</param>
        /// <param name="bTurnOn">開啟：true，關閉：false</param>
        /// <returns></returns>
        public void TurnOnWhiteLight(int Division, bool bTurnOn)
        {
            // Sets or clears bit 0x80 of a division's FE1R by read-modify-write. It records the
            // state in WLED1_On or WLED2_On so that RestoreWLedState can re-apply it after a
            // start. At address 0x50 the Division argument is ignored: LED1FE1R is used and the
            // state goes to WLED2_On.
            byte rtnVal = 0;
            if (m_MCUAddr == 0x50)
            {
                if (bTurnOn)
                {
                    GetMcuRegValue(LED1FE1R, ref rtnVal);
                    rtnVal |= 0x80;
                    SetMcuRegValue(LED1FE1R, rtnVal);
                    WLED2_On = true;
                    LogFile.wrLog($"WLED on", false);
                }
                else
                {
                    GetMcuRegValue(LED1FE1R, ref rtnVal);
                    rtnVal &= 0x7F;
                    SetMcuRegValue(LED1FE1R, rtnVal);
                    WLED2_On = false;
                    LogFile.wrLog($"WLED Off", false);
                }
            }
            else
            {
                if (Division == 0)
                {
                    if (bTurnOn)
                    {
                        GetMcuRegValue(LED1FE1R, ref rtnVal);
                        rtnVal |= 0x80;
                        SetMcuRegValue(LED1FE1R, rtnVal);
                        WLED1_On = true;
                    }
                    else
                    {
                        GetMcuRegValue(LED1FE1R, ref rtnVal);
                        rtnVal &= 0x7F;
                        SetMcuRegValue(LED1FE1R, rtnVal);
                        WLED1_On = false;
                    }
                }
                else
                {
                    if (bTurnOn)
                    {
                        GetMcuRegValue(LED2FE1R, ref rtnVal);
                        rtnVal |= 0x80;
                        SetMcuRegValue(LED2FE1R, rtnVal);
                        WLED2_On = true;
                    }
                    else
                    {
                        GetMcuRegValue(LED2FE1R, ref rtnVal);
                        rtnVal &= 0x7F;
                        SetMcuRegValue(LED2FE1R, rtnVal);
                        WLED2_On = false;
                    }
                }
            }
        }
        #endregion

        #region general setting
        /// <summary>
        /// 還原 DT3R 值
        /// </summary>
        /// <returns></returns>
        public uint RestoreLED1DT3RValue()
        {
            // Writes the default DT3R pair kept by SetMcuDTRValue(2, ...), high byte first, and
            // clears the changed flag. Only the low-byte write's result is returned.
            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1DT3R_HB, def_LEDDT3R_HB, ref pNull, 0, 0);
            uint rtn = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1DT3R_LB, def_LEDDT3R_LB, ref pNull, 0, 0);

            LED1DT3R_Changed = false;
            return rtn;
        }

        /// <summary>
        /// 還原 DT3R 值
        /// </summary>
        /// <returns></returns>
        public uint RestoreLED2DT3RValue()
        {
            // Same restore for the division-1 DT3R pair, using the same shared default bytes.
            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2DT3R_HB, def_LEDDT3R_HB, ref pNull, 0, 0);
            uint rtn = InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2DT3R_LB, def_LEDDT3R_LB, ref pNull, 0, 0);

            LED2DT3R_Changed = false;
            return rtn;
        }

        /// <summary>
        /// Requests cancellation of each running scene loop, then blocks, checking once per second,
        /// until both stopped flags are true. The loops notice cancellation only between their 1 s
        /// sleeps, so a call can block for seconds. It blocks longer if a loop is inside a
        /// SetTransition or SetSceneEff register sequence.
        /// </summary>
        public void SceneTaskStop()
        {
            // Checking the flag avoids cancelling a source that a finished task's continuation has
            // already disposed.
            if(!bSceneD0_Stoped)
            {
                cts_D0.Cancel();
            }
            if(!bSceneD1_Stoped)
            {
                cts_D1.Cancel();
            }
            while (!bSceneD0_Stoped || !bSceneD1_Stoped)
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Reads only division 0's DT1R pair and combines it: HB 0x00 and LB 0xFC give 252. On a
        /// failed read, iVal is left unchanged.
        /// </summary>
        public uint GetBreathTiming(ref int iVal)
        {
            uint rtn = ERROR_SUCCESS;
            byte HB = 0;
            byte LB = 0;

            rtn = GetDTRValue(LED1DT1R_HB, ref HB);
            if (rtn != ERROR_SUCCESS)
            {
                return ERROR_INVALID_OPERATION;
            }

            rtn = GetDTRValue(LED1DT1R_LB, ref LB);
            if (rtn != ERROR_SUCCESS)
            {
                return ERROR_INVALID_OPERATION;
            }

            iVal = HB << 8;
            iVal = iVal + LB;
            return rtn;
        }

        /// <summary>
        /// Same combination for division 0's DT2R pair.
        /// </summary>
        public uint GetFlashTiming(ref int iVal)
        {
            uint rtn = ERROR_SUCCESS;
            byte HB = 0;
            byte LB = 0;

            rtn = GetDTRValue(LED1DT2R_HB, ref HB);
            if (rtn != ERROR_SUCCESS)
            {
                return ERROR_INVALID_OPERATION;
            }

            rtn = GetDTRValue(LED1DT2R_LB, ref LB);
            if (rtn != ERROR_SUCCESS)
            {
                return ERROR_INVALID_OPERATION;
            }

            iVal = HB << 8;
            iVal = iVal + LB;
            return rtn;
        }

        /// <summary>
        /// Same combination for division 0's DT3R pair.
        /// </summary>
        public uint GetAutoTiming(ref int iVal)
        {
            uint rtn = ERROR_SUCCESS;
            byte HB = 0;
            byte LB = 0;

            rtn = GetDTRValue(LED1DT3R_HB, ref HB);
            if (rtn != ERROR_SUCCESS)
            {
                return ERROR_INVALID_OPERATION;
            }

            rtn = GetDTRValue(LED1DT3R_LB, ref LB);
            if (rtn != ERROR_SUCCESS)
            {
                return ERROR_INVALID_OPERATION;
            }

            iVal = HB << 8;
            iVal = iVal + LB;
            return rtn;
        }

        /// <summary>
        /// Re-sets bit 0x80 in FE1R for each division whose WLED flag is on, using the same
        /// address-0x50 mapping as TurnOnWhiteLight. It only sets bits, so a division whose flag is
        /// off is left as read.
        /// </summary>
        public void RestoreWLedState()
        {
            byte value1 = 0;
            byte value2 = 0;

            if (m_MCUAddr == 0x50)
            {
                if (WLED2_On)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value1, 1, 0);
                    value1 |= 0x80;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value1, ref pNull, 0, 0);
                }
            }
            else
            {
                if (WLED1_On)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, 0x00, ref value1, 1, 0);
                    value1 |= 0x80;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE1R, value1, ref pNull, 0, 0);
                }

                if (WLED2_On)
                {
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, 0x00, ref value2, 1, 0);
                    value2 |= 0x80;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE1R, value2, ref pNull, 0, 0);
                }
            }
        }
        #endregion

        #region Private Function
        /// <summary>
        /// Same single-byte read as GetMcuRegValue.
        /// </summary>
        private uint GetDTRValue(byte regOffset, ref Byte Val)
        {
            uint rtn = ERROR_SUCCESS;

            rtn = InvkSMBCtrl.MCU_Rw(m_MCUAddr, regOffset, 0x00, ref Val, 1, 0);

            return rtn;
        }

        /// <summary>
        /// Returns true for the stored modes DarkOff, RandomMode, AutoMode and WaveMode, and false
        /// for all others. Any index other than 0 checks division 1.
        /// </summary>
        private bool ColorIsChanged(int iDivis)
        {
            if (iDivis == 0)
            {
                if (Divis_0.DivMode == LedMode.DarkOff || Divis_0.DivMode == LedMode.RandomMode
                    || Divis_0.DivMode == LedMode.AutoMode || Divis_0.DivMode == LedMode.WaveMode)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (Divis_1.DivMode == LedMode.DarkOff || Divis_1.DivMode == LedMode.RandomMode
                    || Divis_1.DivMode == LedMode.AutoMode || Divis_1.DivMode == LedMode.WaveMode)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes one 8-byte page-1 record per blend step: direction bytes for R, G and B at
        /// offsets 0–2, magnitudes at 3–5, and the time times 3 as high then low byte at 6–7.
        /// Division 0 records start at 0x10 and division 1 at 0x48. For example, step 1 of division
        /// 0 uses 0x18–0x1F, and uTime 100 gives 300 = 0x012C, written as 0x01 then 0x2C.
        /// </summary>
        private uint FillDivsColorBlendingPattern(int iDivis, List<DiffColor> lstDiffColor)
        {
            uint rtnVal = ERROR_SUCCESS;
            try
            {
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, PAGE_REG, 0x01, ref pNull, 0, 0);
                System.Threading.Thread.Sleep(50);
                if (!WaitPageSwitch(1))
                {
                    return ERROR_INVALID_OPERATION;
                }
                // write transition color to mcu
                if (iDivis == 0)
                {
                    // Step i of division 0 ends at 0x17 + 8i, so 7 steps reach 0x47, just below
                    // division 1's first record at 0x48.
                    for (byte i = 0; i < lstDiffColor.Count; i++)
                    {
                        DiffColor curDc = lstDiffColor[i];

                        // 分區1
                        int offset = (int)i * 8;
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x10 + offset), (byte)curDc.cR.dirVal, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x13 + offset), (byte)curDc.cR.colrVal, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x11 + offset), (byte)curDc.cG.dirVal, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x14 + offset), (byte)curDc.cG.colrVal, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x12 + offset), (byte)curDc.cB.dirVal, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x15 + offset), (byte)curDc.cB.colrVal, ref pNull, 0, 0);
                        // uTime * 3 is truncated to 16 bits: uTime 30000 gives 90000, which is
                        // stored as 24464.
                        ushort utTime = (ushort)(curDc.uTime * 3);
                        byte high = (byte)(utTime >> 8);
                        byte low = (byte)(utTime);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x16 + offset), high, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x17 + offset), low, ref pNull, 0, 0);
                    }
                }
                else
                {
                    for (byte i = 0; i < lstDiffColor.Count; i++)
                    {
                        DiffColor curDc = lstDiffColor[i];

                        //分區2
                        int offset = (int)i * 8;
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x48 + offset), (byte)curDc.cR.dirVal, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4B + offset), (byte)curDc.cR.colrVal, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x49 + offset), (byte)curDc.cG.dirVal, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4C + offset), (byte)curDc.cG.colrVal, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4A + offset), (byte)curDc.cB.dirVal, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4D + offset), (byte)curDc.cB.colrVal, ref pNull, 0, 0);
                        ushort utTime = (ushort)(curDc.uTime * 3);
                        byte high = (byte)(utTime >> 8);
                        byte low = (byte)(utTime);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4E + offset), high, ref pNull, 0, 0);
                        InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4F + offset), low, ref pNull, 0, 0);
                    }
                }
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, PAGE_REG, 0x00, ref pNull, 0, 0);
                System.Threading.Thread.Sleep(50);
                WaitPageSwitch(0);
            }
            catch (Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex217]: FillDivsColorBlendingPattern(), {ex.Message}", true);
            }
            return rtnVal;
        }

        /// <summary>
        /// 填充 MCU 雙色transition color到MCU
        /// </summary>
        /// <param name="lstDiffColor">transition color list</param>
        /// <returns></returns>
        private uint FillMcuColorBlendingPattern(List<DiffColor> lstDiffColor)
        {
            // Writes each step to both divisions' records in one page-1 session, using the same
            // layout and times as FillDivsColorBlendingPattern.
            uint rtnVal = ERROR_SUCCESS;
            try
            {
                // write transition color to mcu
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, PAGE_REG, 0x01, ref pNull, 0, 0);
                System.Threading.Thread.Sleep(50);
                if (!WaitPageSwitch(1))
                {
                    return ERROR_INVALID_OPERATION;
                }

                for (byte i = 0; i < lstDiffColor.Count; i++)
                {
                    DiffColor curDc = lstDiffColor[i];

                    // 分區1
                    int offset = (int)i * 8;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x10 + offset), (byte)curDc.cR.dirVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x13 + offset), (byte)curDc.cR.colrVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x11 + offset), (byte)curDc.cG.dirVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x14 + offset), (byte)curDc.cG.colrVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x12 + offset), (byte)curDc.cB.dirVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x15 + offset), (byte)curDc.cB.colrVal, ref pNull, 0, 0);
                    ushort utTime = (ushort)(curDc.uTime * 3);
                    byte high = (byte)(utTime >> 8);
                    byte low = (byte)(utTime);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x16 + offset), high, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x17 + offset), low, ref pNull, 0, 0);

                    //分區2
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x48 + offset), (byte)curDc.cR.dirVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4B + offset), (byte)curDc.cR.colrVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x49 + offset), (byte)curDc.cG.dirVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4C + offset), (byte)curDc.cG.colrVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4A + offset), (byte)curDc.cB.dirVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4D + offset), (byte)curDc.cB.colrVal, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4E + offset), high, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, (byte)(0x4F + offset), low, ref pNull, 0, 0);
                }
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, PAGE_REG, 0x00, ref pNull, 0, 0);
                System.Threading.Thread.Sleep(50);
                WaitPageSwitch(0);
            }
            catch (Exception ex)
            {
                rtnVal = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex261]: FillMcuColorBlendingPattern(), {ex.Message}", true);
            }
            return rtnVal;
        }

        /// <summary>
        /// 取得顏色差異資料結構
        /// </summary>
        /// <param name="_dc"></param>
        /// <returns></returns>
        private ColorData GetColorData(int _dc)
        {
            // Encodes a signed channel difference as a direction code and a magnitude. 0 gives
            // (0x00, 0), a positive value gives (0x01, |d|) and a negative value gives (0x02,
            // |d|). Differences of two byte channels lie in -255..255, so the magnitude fits a
            // byte.
            byte rc;
            byte cm;
            if (_dc == 0x00)
            {
                rc = 0x00;
                cm = 0;
                return new ColorData(rc, cm);
            }
            else if (_dc > 0)
            {
                rc = 0x01;
                cm = (byte)System.Math.Abs(_dc);
                return new ColorData(rc, cm);
            }
            // < 0
            rc = 0x02;
            cm = (byte)System.Math.Abs(_dc);
            return new ColorData(rc, cm);
        }

        /// <summary>
        /// 轉換 pin table 顏色 to 顏色差異list 
        /// </summary>
        /// <param name="lstCs"></param>
        /// <param name="iTransition">循環總時間</param>
        /// <returns></returns>
        private List<DiffColor> GetColorAutoData(List<Color_Sceenes_class> lstCs, ref int iTransition)
        {
            // Turns the colour list into Count - 1 blend steps. Step i goes from colour i to
            // colour i + 1 with colour i + 1's show time, except the last step, which goes from
            // colour Count - 2 back to colour 0 with colour 0's show time. With colours A, B, C, D
            // the steps are A→B, B→C and C→A, so the last item's colour is not used. iTransition
            // ends as the first entry's TransitionsTime, and an empty result returns null.
            List<DiffColor> lstDiffColor = new List<DiffColor>();
            // 轉換顏色與差異
            for (int i = 0; i < (lstCs.Count) - 1; i++)
            {
                Color cStart;
                Color cEnd;
                int showTime = 0;
                // 由倒數第2色彩轉為第一個顏色值
                if (i == (lstCs.Count - 2))
                {
                    // 最後為起始值，第一個顏色為結束
                    cStart = Color.FromArgb((int)lstCs[i].Color);
                    cEnd = Color.FromArgb((int)lstCs[0].Color);
                    showTime = lstCs[0].Showtime; // 所以使用第一個索引值的時間
                }
                else
                {
                    cStart = Color.FromArgb((int)lstCs[i].Color);
                    cEnd = Color.FromArgb((int)lstCs[i + 1].Color);
                    showTime = lstCs[i + 1].Showtime;
                }
                iTransition = lstCs[0].TransitionsTime;
                int diffR = cEnd.R - cStart.R;
                int diffG = cEnd.G - cStart.G;
                int diffB = cEnd.B - cStart.B;
                ColorData R = GetColorData(diffR);
                ColorData G = GetColorData(diffG);
                ColorData B = GetColorData(diffB);
                lstDiffColor.Add(new DiffColor(R, G, B, (ushort)showTime));
            }
            if (lstDiffColor.Count != 0)
            {
                return lstDiffColor.ToList();
            }
            return null;
        }

        /// <summary>
        /// 轉換及取得 scenes mode data
        /// </summary>
        /// <param name="iDivs"></param>
        /// <param name="lstCs"></param>
        /// <returns></returns>
        private uint GetScenesData(int iDivs, List<Color_Sceenes_class> lstCs)
        {
            // Rebuilds one division's scene and transition lists, skipping the last input item as
            // GetColorAutoData does. Item i gives a scene with its colour, type, show time, speed
            // and brightness. It also gives a transition from its colour to the next one (the last
            // back to colour 0), using its own TransitionsTime and a difference entry with time 1.
            // If one item throws, its transition may be missing; the error is logged and the loop
            // continues with an error result.
            uint rtnVal = ERROR_SUCCESS;
            if (iDivs == 0)
            {
                lstSD_D0.Clear();
                lstTD_D0.Clear();
                for (int i = 0; i < (lstCs.Count) - 1; i++)
                {
                    int iTr = 0;
                    try
                    {
                        Color cEnd;
                        Color cStart = Color.FromArgb((int)lstCs[i].Color);
                        ScenesData sd = new ScenesData(cStart, (SceneType)lstCs[i].Scenes_type,
                            (ushort)lstCs[i].Showtime, lstCs[i].Speed, lstCs[i].Bri);
                        lstSD_D0.Add(sd);

                        // 由最後一個顏色轉為第一個顏色
                        if (i == (lstCs.Count - 2))
                        {
                            // 最後為起始值，第一個顏色為結束
                            cEnd = Color.FromArgb((int)lstCs[0].Color);
                        }
                        else
                        {
                            cEnd = Color.FromArgb((int)lstCs[i + 1].Color);
                        }

                        iTr = lstCs[i].TransitionsTime;
                        int diffR = cEnd.R - cStart.R;
                        int diffG = cEnd.G - cStart.G;
                        int diffB = cEnd.B - cStart.B;
                        ColorData R = GetColorData(diffR);
                        ColorData G = GetColorData(diffG);
                        ColorData B = GetColorData(diffB);
                        DiffColor dc = new DiffColor(R, G, B, 1);
                        lstTD_D0.Add(new TransitionData(cStart, cEnd, dc, (ushort)iTr));
                    }
                    catch (Exception ex)
                    {
                        rtnVal = ERROR_INVALID_OPERATION;
                        LogFile.wrLog($"[ex417]:GetScenesData(), {ex.Message}", true);
                    }
                }
            }
            else
            {
                lstSD_D1.Clear();
                lstTD_D1.Clear();
                for (int i = 0; i < (lstCs.Count) - 1; i++)
                {
                    int iTr = 0;
                    try
                    {
                        Color cEnd;
                        Color cStart = Color.FromArgb((int)lstCs[i].Color);
                        ScenesData sd = new ScenesData(cStart, (SceneType)lstCs[i].Scenes_type,
                            (ushort)lstCs[i].Showtime, lstCs[i].Speed, lstCs[i].Bri);
                        lstSD_D1.Add(sd);

                        // 由最後一個顏色轉為第一個顏色
                        if (i == (lstCs.Count - 2))
                        {
                            // 最後為起始值，第一個顏色為結束
                            cEnd = Color.FromArgb((int)lstCs[0].Color);
                        }
                        else
                        {
                            cEnd = Color.FromArgb((int)lstCs[i + 1].Color);
                        }
                        
                        iTr = lstCs[i].TransitionsTime;
                        int diffR = cEnd.R - cStart.R;
                        int diffG = cEnd.G - cStart.G;
                        int diffB = cEnd.B - cStart.B;
                        ColorData R = GetColorData(diffR);
                        ColorData G = GetColorData(diffG);
                        ColorData B = GetColorData(diffB);
                        DiffColor dc = new DiffColor(R, G, B, 1);
                        lstTD_D1.Add(new TransitionData(cStart, cEnd, dc, (ushort)iTr));
                    }
                    catch (Exception ex)
                    {
                        rtnVal = ERROR_INVALID_OPERATION;
                        LogFile.wrLog($"[ex418]:GetScenesData(), {ex.Message}", true);
                    }
                }
            }
            return rtnVal;
        }

        /// <summary>
        /// 計算 transition time 暫存值
        /// </summary>
        /// <param name="iDivis"></param>
        /// <param name="iTime"></param>
        /// <returns></returns>
        private int Get_Div_TransimitionTime(int iDivis, int iTime)
        {
            // Scales a transition time by 114 for the DT3R registers; iDivis does not affect the
            // result. For example, 2 gives 228 (0x00E4).
            return iTime * 114;
        }

        /// <summary>
        /// 設定 AS SCENE 模式 是否開啟
        /// </summary>
        /// <param name="iDivis"></param>
        /// <param name="bSet"></param>
        private void SetAsSceneMode(int iDivis, bool bSet)
        {
            // StartLED(true) checks the flags set here to decide whether to launch a division's
            // scene loop.
            if (iDivis == 0)
            {
                m_Scene_D0 = bSet;
            }
            else
            {
                m_Scene_D1 = bSet;
            }
        }

        /// <summary>
        /// 設定燈態類型
        /// </summary>
        /// <param name="iDivis">division index</param>
        /// <param name="sType">預設類型</param>
        /// <returns></returns>
        private uint Set_Scenes(int iDivis, SceneType sType)
        {
            // Dispatches a scene type to the matching division setter with default options (no
            // sync, no double flash). Types other than Off, Still, Breath, Beat and Flash return
            // ERROR_INVALID_OPERATION without bus access. The setters' own results are not passed
            // on.
            uint rtnVal = ERROR_SUCCESS;
            switch (sType)
            {
                case SceneType.Off:         // 關燈
                    Division_DarkOff(iDivis);
                    break;
                case SceneType.Still:       // 靜態
                    Set_Div_StillMode(iDivis);
                    break;
                case SceneType.Breath:      // 呼吸
                    Set_Div_BreathMode(iDivis);
                    break;
                case SceneType.Beat:        // 心跳
                    Set_Div_BeatMode(iDivis);
                    break;
                case SceneType.Flash:       // 閃燈
                    Set_Div_FlashMode(iDivis);
                    break;
                default:
                    rtnVal = ERROR_INVALID_OPERATION;
                    break;
            }
            return rtnVal;
        }

        /// <summary>
        /// 設定 SCENE 轉換方式
        /// </summary>
        /// <param name="iDivi">division index</param>
        /// <param name="idx">lst index</param>
        /// <returns></returns>
        private ushort SetTransition(int iDivi, int idx)
        {
            byte low;
            byte high;
            // Programs one scene transition: a one-step blend from the entry's start colour to its
            // end colour using difColor.uTime, then DT3R set to uTrTime * 114, then a stop, reload
            // and start. It returns uTrTime in seconds, and the scene loop waits that long plus
            // one second.
            ushort iTr = 0;
            // SetSceneEff shares this lock, so the two divisions' scene loops never interleave
            // their multi-register sequences or the MCU-wide stop and start.
            lock (thisLock)
            {
                if (iDivi == 0)
                {
                    TransitionData td = lstTD_D0[idx];
                    iTr = td.uTrTime;                                               // 單位：秒
                    int iTransition = Get_Div_TransimitionTime(0, td.uTrTime);      // 轉換時間
                    Set_Div_HalfAutoMix(0, td.cStart, td.cEnd, lstTD_D0[idx].difColor.uTime);
                    high = (byte)(iTransition >> 8);
                    low = (byte)(iTransition);
                    // For example, uTrTime 2 writes 0xE4 to LED1DT3R_LB and 0x00 to LED1DT3R_HB.
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1DT3R_LB, low, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1DT3R_HB, high, ref pNull, 0, 0);
                    LED1DT3R_Changed = true;
                }
                else
                {
                    TransitionData td = lstTD_D1[idx];
                    iTr = td.uTrTime;                                               // 單位：秒
                    int iTransition = Get_Div_TransimitionTime(1, td.uTrTime);      // 轉換時間
                    Set_Div_HalfAutoMix(1, td.cStart, td.cEnd, lstTD_D1[idx].difColor.uTime);
                    high = (byte)(iTransition >> 8);
                    low = (byte)(iTransition);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2DT3R_LB, low, ref pNull, 0, 0);
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2DT3R_HB, high, ref pNull, 0, 0);
                    LED2DT3R_Changed = true;
                }
                Start(false);
                ReloadSetting();
                Start(true);
            }
            return iTr;
        }

        /// <summary>
        /// 設定 SCENE 燈態模式
        /// </summary>
        /// <param name="iDivi">division index</param>
        /// <param name="idx">lst index</param>
        /// <returns></returns>
        private ushort SetSceneEff(int iDivi, int idx)
        {
            // Under the same lock, applies scene idx: it fills the scene's colour (except for
            // Off), sets its effect through Set_Scenes, then stops, reloads and restarts the MCU.
            // Returns the scene's show time in seconds.
            ushort utime = 0;

            lock (thisLock)
            {
                if (iDivi == 0)
                {
                    if (lstSD_D0[idx].sType != SceneType.Off)
                    {
                        FillDivsColorTable(0, lstSD_D0[idx].sColor, 0, true);
                    }

                    Set_Scenes(0, lstSD_D0[idx].sType);
                    utime = lstSD_D0[idx].sTime;
                }
                else
                {
                    if (lstSD_D1[idx].sType != SceneType.Off)
                    {
                        FillDivsColorTable(1, lstSD_D1[idx].sColor, 0, true);
                    }
                    Set_Scenes(1, lstSD_D1[idx].sType);
                    utime = lstSD_D1[idx].sTime;
                }
                Start(false);
                ReloadSetting();
                Start(true);
            }
            return utime;
        }

        /// <summary>
        /// Scene task for div0
        /// </summary>
        private void SceneTask_D0()
        {
            // The loop assumes Set_Div_AdvSceneMode already applied scene 0. It first waits scene
            // 0's show time, runs transition 0, then loops from scene 1, wrapping to 0 after the
            // last entry. For example, with three scenes of 5 s and transitions of 2 s: wait 5,
            // transition 0→1 for 3, scene 1 for 5, transition 1→2 for 3, scene 2 for 5, transition
            // 2→0 for 3, scene 0 again.
            int repeat = 1;    // 第0個 done不設定 loop時間的話，執行完後會出現一個顏色的問題 ！
            int cntr = 0;      // counter
            ushort sTime = 0;  // sleep time
            int idx = 1;       // start first second item

            LogFile.wrLog($"%%%%%%%% MCU = {m_MCUAddr:x}, Division 0 SceneTask START. %%%%%%%%", false);

            // Repeats the assignment StartLED made before queuing the task; the continuation sets
            // the flag back to true.
            bSceneD0_Stoped = false;
            // 第0個 done不設定 loop時間的話，執行完後會出現一個顏色的問題 ！
            if (repeat > 0)
            {
                // Waits scene 0's show time in 1 s steps, checking for cancellation before each
                // sleep. A show time of 0 skips the wait.
                cntr = lstSD_D0[0].sTime;
                // 第0個 show sTime
                for (; cntr > 0; --cntr)
                {
                    // 判斷程序是否要被取消
                    if (cts_D0.Token.IsCancellationRequested)
                    {
                        // 中止程序
                        cts_D0.Token.ThrowIfCancellationRequested();
                    }
                    // delay
                    Thread.Sleep(1000);
                }
                
                sTime = SetTransition(0, 0);    //第0個 transition設定
                // Adds one second to the transition time; for example, uTrTime 2 gives a 3 s wait.
                sTime += 1;
                for (; sTime > 0; --sTime)
                {
                    // 判斷程序是否要被取消
                    if (cts_D0.Token.IsCancellationRequested)
                    {
                        // 中止程序
                        cts_D0.Token.ThrowIfCancellationRequested();
                    }
                    // delay
                    Thread.Sleep(1000);
                }
            }

            // The loop runs until cancellation throws; it has no other exit.
            while (true)
            {
                // Wraps the index after the last scene so the cycle repeats. With 3 scenes the
                // order after the start-up step is 1, 2, 0, 1 and so on.
                if( idx == lstSD_D0.Count)
                {
                    idx = 0;
                }
                // SetSceneEff takes thisLock, so this call may wait while the other division's
                // loop is in its own register sequence.
                sTime = SetSceneEff(0, idx);        // waiting time,sec
                // show sTime
                for (; sTime > 0; --sTime)
                {
                    // 判斷程序是否要被取消
                    if (cts_D0.Token.IsCancellationRequested)
                    {
                        // 中止程序
                        cts_D0.Token.ThrowIfCancellationRequested();
                    }
                    // delay
                    Thread.Sleep(1000);
                }

                sTime = SetTransition(0, idx);    // transition time
                sTime += 1;                         // DT3R : transition time +1 秒，確保轉換可以完整執行到指定LED1CR
                for (; sTime > 0; --sTime)
                {
                    if (cts_D0.Token.IsCancellationRequested)
                    {
                        cts_D0.Token.ThrowIfCancellationRequested();
                    }
                    Thread.Sleep(1000);
                }
                // Transition idx leads from scene idx's colour to the next scene's colour, which
                // the next iteration then applies.
                idx++;
            }
        }

        /// <summary>
        /// Scene task for div1
        /// </summary>
        private void SceneTask_D1()
        {
            // Same schedule as SceneTask_D0 for division 1, using cts_D1, lstSD_D1 and lstTD_D1.
            int repeat = 1;    // 第0個 done不設定 loop時間的話，執行完後會出現一個顏色的問題 ！
            int cntr = 0;      // counter
            ushort sTime = 0;  // sleep time
            int idx = 1;       // start first second item

            LogFile.wrLog($"%%%%%%%% MCU = {m_MCUAddr:x}, Division 1 SceneTask START %%%%%%%%", false);

            bSceneD1_Stoped = false;
            // 第0個 done不設定 loop時間的話，執行完後會出現一個顏色的問題 ！
            if (repeat > 0)
            {
                cntr = lstSD_D1[0].sTime;
                // 第0個 show sTime
                for (; cntr > 0; --cntr)
                {
                    // 判斷程序是否要被取消
                    if (cts_D1.Token.IsCancellationRequested)
                    {
                        // 中止程序
                        cts_D1.Token.ThrowIfCancellationRequested();
                    }
                    // delay
                    Thread.Sleep(1000);
                }
                
                sTime = SetTransition(1, 0);    //第0個 transition設定
                sTime += 1;
                for (; sTime > 0; --sTime)
                {
                    // 判斷程序是否要被取消
                    if (cts_D1.Token.IsCancellationRequested)
                    {
                        // 中止程序
                        cts_D1.Token.ThrowIfCancellationRequested();
                    }
                    // delay
                    Thread.Sleep(1000);
                }
            }

            while (true)
            {
                if (idx == lstSD_D1.Count)
                {
                    idx = 0;
                }
                
                sTime = SetSceneEff(1, idx);
                // show sTime
                for (; sTime > 0; --sTime)
                {
                    // 判斷程序是否要被取消
                    if (cts_D1.Token.IsCancellationRequested)
                    {
                        // 中止程序
                        cts_D1.Token.ThrowIfCancellationRequested();
                    }
                    // delay
                    Thread.Sleep(1000);
                }

                sTime = SetTransition(1, idx);    // transition time
                sTime += 1;                         // DT3R : transition time +1 秒，確保轉換可以完整執行到指定LED1CR
                for (; sTime > 0; --sTime)
                {
                    if (cts_D1.Token.IsCancellationRequested)
                    {
                        cts_D1.Token.ThrowIfCancellationRequested();
                    }
                    Thread.Sleep(1000);
                }
                idx++;
            }
        }

        /// <summary>
        /// Polls the given PN register until bit 0x80 reads clear, with at most 10 retries 30 ms
        /// apart (about 300 ms). On timeout it logs and returns false; the callers in this file
        /// continue either way.
        /// </summary>
        private bool WaitforLoadPatternFinish(byte reg)
        {
            bool iRtn = true;
            byte C25Reg = 0;
            int i = 10;
            InvkSMBCtrl.MCU_Rw(m_MCUAddr, reg, 0x00, ref C25Reg, 1, 0);
            while ( ((C25Reg & 0x80) == 0x80) && (i > 0))
            {
                Thread.Sleep(30);
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, reg, 0x00, ref C25Reg, 1, 0);
                i--;
            }

            if ((C25Reg & 0x80) == 0x80)
            {
                LogFile.wrLog("WaitforPatnChgFinish() time out.", true);
                iRtn = false;
            }
            return iRtn;
        }

        /// <summary>
        /// Keeps the low two bits (0–3) of LED1FE3R in m_brightness. The Brightness property does
        /// not expose this value.
        /// </summary>
        private void GetBrightness()
        {
            byte value = 0;
            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE3R, 0x00, ref value, 1, 0);

            m_brightness = (int)(value & 0x03);
        }

        private void SetBrightness()
        {
            // Values 0 to 3 are written inverted: brig 0 writes 3 and brig 3 writes 0 to LED1FE3R.
            // Values above 3 throw, by which point the setter has already stored brig.
            if (brig > 3)
            {
                throw new InvalidOperationException("Brightness must be small or equal than 3");
            }

            m_brightness = 3 - brig;

            InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE3R, (byte)m_brightness, ref pNull, 0, 0);
        }

        /// <summary>
        /// Reads a named value from a fixed subkey of HKEY_LOCAL_MACHINE into obj, with 0 as the
        /// default when the value is absent. A missing subkey or an exception returns
        /// ERROR_INVALID_OPERATION and leaves obj unchanged. The opened key is closed in finally.
        /// </summary>
        private uint GetRegVal(string ValName, ref object obj)
        {
            uint rtn = ERROR_SUCCESS;
            RegistryKey rKey = Registry.LocalMachine;
            string regKeyPath = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";
            try
            {
                rKey = rKey.OpenSubKey(regKeyPath);
                if (rKey != null)
                {
                    obj = rKey.GetValue(ValName, 0);
                }
                else
                {
                    rtn = ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception ex)
            {
                rtn = ERROR_INVALID_OPERATION;
                LogFile.wrLog($"[ex334]: GetRegVal(), {ex.Message}", true);
            }
            finally
            {
                if (rKey != null)
                {
                    rKey.Close();
                }
            }
            return rtn;
        }

        /// <summary>
        /// Picks the DT1R value by (int)m_LedSpeed. With bWithVga it uses BreathSpeedWithVga,
        /// falling back to def_BreathSpeedWithVga for a zero entry; otherwise it uses BreathSpeed.
        /// For example, with bWithVga and a zero entry at index 1, the value is 0xFC, written as
        /// 0x00 and 0xFC. A value of 0 or -1 returns ERROR_INVALID_OPERATION and leaves DT1R as it
        /// was.
        /// </summary>
        private uint SetBreathSpeed(int iDivsion)
        {
            uint rtnVal = ERROR_SUCCESS;

            int tmpVal = -1;

            // 取得目前速度
            if (bWithVga)
            {
                tmpVal = BreathSpeedWithVga[(int)m_LedSpeed];
                if (tmpVal == 0)
                {
                    tmpVal = def_BreathSpeedWithVga[(int)m_LedSpeed];
                }
            }
            else
            {
                tmpVal = BreathSpeed[(int)m_LedSpeed];
            }

            if (tmpVal == -1 || tmpVal == 0)
            {
                return ERROR_INVALID_OPERATION;
            }

            byte high = (byte)(tmpVal >> 8);
            byte low = (byte)(tmpVal & 0xFF);

            if (iDivsion == 0)
            {
                rtnVal = SetMcuRegValue(LED1DT1R_HB, high);
                rtnVal = SetMcuRegValue(LED1DT1R_LB, low);
            }
            else
            {
                rtnVal = SetMcuRegValue(LED2DT1R_HB, high);
                rtnVal = SetMcuRegValue(LED2DT1R_LB, low);
            }

            return rtnVal;
        }

        /// <summary>
        /// Same selection for DT2R, except that bDFlash takes DFlashSpeed (0xD00 initially) ahead
        /// of any table. 0xD00 writes 0x0D and then 0x00.
        /// </summary>
        private uint SetFlashSpeed(int iDivsion, bool bDFlash = false)
        {
            uint rtnVal = ERROR_SUCCESS;

            int tmpVal = -1;

            // 取得目前速度
            if (bDFlash)
            {
                tmpVal = DFlashSpeed;
            }
            else if (bWithVga)
            {
                tmpVal = FlashSpeedWithVga[(int)m_LedSpeed];
                if (tmpVal == 0)
                {
                    tmpVal = def_FlashSpeedWithVga[(int)m_LedSpeed];
                }
            }
            else
            {
                tmpVal = FlashSpeed[(int)m_LedSpeed];
            }

            if (tmpVal == -1 || tmpVal == 0)
            {
                return ERROR_INVALID_OPERATION;
            }

            byte high = (byte)(tmpVal >> 8);
            byte low = (byte)(tmpVal & 0xFF);

            if (iDivsion == 0)
            {
                rtnVal = SetMcuRegValue(LED1DT2R_HB, high);
                rtnVal = SetMcuRegValue(LED1DT2R_LB, low);
            }
            else
            {
                rtnVal = SetMcuRegValue(LED2DT2R_HB, high);
                rtnVal = SetMcuRegValue(LED2DT2R_LB, low);
            }

            return rtnVal;
        }

        /// <summary>
        /// Picks the DT3R value. It uses AutoSpeed's Normal entry when division 0's stored mode is
        /// WaveMode, whichever division is being set. Otherwise it uses AutoSpeedWithVga when
        /// bWithVga is set, else the Normal entry again; m_LedSpeed is not consulted. An entry
        /// still at its initial 0 returns ERROR_INVALID_OPERATION without writing.
        /// </summary>
        private uint SetAutoSpeed(int iDivsion)
        {
            uint rtnVal = ERROR_SUCCESS;

            int tmpVal = -1;

            // 取得目前速度
            if( Divis_0.DivMode == LedMode.WaveMode)
            {
                tmpVal = AutoSpeed[(int)LED_SPEED.Normal];
            }
            else if (bWithVga)
            {
                tmpVal = AutoSpeedWithVga;
            }
            else
            {
                tmpVal = AutoSpeed[(int)LED_SPEED.Normal];
            }

            if (tmpVal == -1 || tmpVal == 0)
            {
                return ERROR_INVALID_OPERATION;
            }

            byte high = (byte)(tmpVal >> 8);
            byte low = (byte)(tmpVal & 0xFF);

            if (iDivsion == 0)
            {
                rtnVal = SetMcuRegValue(LED1DT3R_HB, high);
                rtnVal = SetMcuRegValue(LED1DT3R_LB, low);
            }
            else
            {
                rtnVal = SetMcuRegValue(LED2DT3R_HB, high);
                rtnVal = SetMcuRegValue(LED2DT3R_LB, low);
            }

            return rtnVal;
        }

        /// <summary>
        /// Reads PAGE_REG until it equals _page, with at most 10 retries 50 ms apart after the
        /// first read. On failure it logs and returns false. Callers sleep 50 ms after writing
        /// PAGE_REG before calling this.
        /// </summary>
        private bool WaitPageSwitch(byte _page)
        {
            bool bRtn = true;
            byte curPage = 0;
            int timeout = 10;
            InvkSMBCtrl.MCU_Rw(m_MCUAddr, PAGE_REG, 0x00, ref curPage, 1, 0);
            while ((curPage != _page) && (timeout > 0))
            {
                Thread.Sleep(50);
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, PAGE_REG, 0x00, ref curPage, 1, 0);
                timeout--;
            }

            if (curPage != _page)
            {
                bRtn = false;
                LogFile.wrLog($"[err_211]: MCU_{m_MCUAddr:X} switch Page to {_page} fail.", true);
            }
            return bRtn;
        }

        /// <summary>
        /// Reads FE2R and writes it back with bit 0x40 cleared whenever bit 0x40 or 0x20 is set.
        /// The mask 0xBF leaves bit 0x20 as read. For example, 0x52 becomes 0x12, while 0x20 is
        /// written back unchanged.
        /// </summary>
        private void ClearDFlashBit(int iDiv)
        {
            byte value = 0;
            if (iDiv == 0)
            {
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE2R, 0x00, ref value, 1, 0);
                if ((value & 0x60) != 0)
                {
                    value &= 0xBF;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED1FE2R, value, ref pNull, 0, 0);
                }
            }
            else
            {
                InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE2R, 0x00, ref value, 1, 0);
                if ((value & 0x60) != 0)
                {
                    value &= 0xBF;
                    InvkSMBCtrl.MCU_Rw(m_MCUAddr, LED2FE2R, value, ref pNull, 0, 0);
                }
            }
        }

        #endregion

    }
}
