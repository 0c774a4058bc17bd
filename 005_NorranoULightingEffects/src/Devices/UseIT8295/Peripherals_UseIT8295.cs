/*
 * Drives the LEDs of the peripheral at the bus address phDevice by packing a
 * PeripheralsUseIT8295_DataFormat record and sending it through InvkSMBCtrl. The constructor first
 * picks the address with ActionSelect, which may replace phDevice with PCIe_SSD_Card, and only
 * then probes the chip and firmware version through that address. SetLedEffect maps a requested
 * mode to a byte code and fills the timing fields from the LEDTiming tables for the current speed.
 * It then writes the 32-byte record and commits it with Apply. Each bus step takes one of two
 * routes. When bUseSkxCpu is set and the module is DDR or remapped, the record goes word by word
 * to controllers 0 and 1; otherwise it goes as one block. The per-module Wave and single-module
 * methods set isSetOneDimmFlag, and the next real mode change calls ResetAllController to undo
 * them.
 */
using Norrano.ULightingEffects.LED_V4;
using Norrano.ULightingEffects.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;

namespace Norrano.ULightingEffects.Devices.UseIT8295
{
    /// <summary>
    /// One instance serves one device address. PphData holds the effect state between calls, so a
    /// KeepCurrentMode call resends whatever earlier calls left in the record.
    /// </summary>
    public class Peripherals_UseIT8295
    {
        #region variable

        /// <summary>
        /// Return codes of the Seltevia2 methods. SetOneDimmLight4Seltevia2 passes a bus status
        /// through instead when the module qualifies.
        /// </summary>
        public const uint ERROR_INVALID_OPERATION = 0x000010DD;
        public const uint ERROR_NOT_SUPPORTED = 0x00000032;
        public const uint ERROR_SUCCESS = 0x00000000;

        /// <summary>
        /// Effect record that WriteToMCU, PphApply, ResetAllController and the per-module methods
        /// marshal to 32 bytes. SetLedEffect fills it field by field, and any field a branch does
        /// not touch keeps its earlier value.
        /// </summary>
        private PeripheralsUseIT8295_DataFormat PphData;

        #endregion variable
        public uint uFwVerOnSPD { get; set; }
        /// <summary>
        /// True only when FindIT8295 reads an accepted chip id. The constructor skips the probe
        /// when the platform flag is set, so there it stays false.
        /// </summary>
        public bool bIT8295Exist { get; private set; }
        public bool bInAdvMode { get; set; }

        /// <summary>
        /// Set by ActionSelect when the DDR address fails and the fallback address answers. From
        /// then on every two-controller test passes, even though phDevice is no longer DDR.
        /// </summary>
        public bool bIsWrongVColorModule { get; private set; }

        /// <summary>
        /// Starts true and is cleared by ActionSelect when neither the device address nor the
        /// fallback answers.
        /// </summary>
        public bool bInitSucc { get; private set; }

        /// <summary>
        /// Cast to byte and used as the bus address in every call, so assigning it redirects all
        /// later traffic. ActionSelect may overwrite the value given to the constructor.
        /// </summary>
        public Peripheral_Device phDevice { get; set; }

        public Peripheral_Manufacturer phManufacturer { get; set; }

        /// <summary>
        /// Last mode given to SetLedEffect other than KeepCurrentMode. On firmware below 19 a
        /// DFlash request is stored as Static.
        /// </summary>
        public Peripheral_LedMode curMode { get; private set; }

        /// <summary>
        /// True after NewEffect_ControlEachDimm_Wave or SetOneDimmLight. While it is set, the
        /// eight-argument SetLedEffect sends nothing. On a 12-zone module, the next call of either
        /// overload with a real mode runs ResetAllController first.
        /// </summary>
        private bool isSetOneDimmFlag { get; set; }

        /// <summary>
        /// Also decides whether SetLedEffect and ResetOneDimeController may call
        /// ResetAllController, and whether the Seltevia2 methods act at all.
        /// </summary>
        private bool isNewSelteviaDDR2 { get; set; }

        /// <summary>
        /// Cleared at the start of every SetLedEffect call and set only when Breath_Wave_V2 is
        /// mapped, so it describes the current call only.
        /// </summary>
        private bool isBreathWaveV2 { get; set; }

        /// <summary>
        /// Slot bits in the order NewEffect_ControlEachDimm_WaveEx writes them. Entries other than
        /// 1, 2, 4 and 8 are skipped there.
        /// </summary>
        private List<uint> iSeltevia2DimmOrder { get; set; }

        private bool isAmdTrx40 { get; set; }
        // ============= 不管發生什麼事，pNull永遠必須為0 ==================
        private byte pNull = 0;

        /// <summary>
        /// Passed by ref as the data argument of every word write in WriteToMCU, WriteToMCU4IT8232
        /// and PphApply.
        /// </summary>
        private ushort uNull = 0;  // 20150828 for audio测试发现不清0 导致出现错误byte
        // ========================================================

        private uint uMcuOnMBFwVer = 0;

        /// <summary>
        /// Index into LEDTiming.LedBrightness. SetLedEffect keeps it at most 9, and -1 leaves it
        /// unchanged.
        /// </summary>
        private int curBrightness = 9;

        /// <summary>
        /// Row index into every LEDTiming speed table used by SetLedEffect, capped at 9 there.
        /// </summary>
        private int curSpeed = 6;

        /// <summary>
        /// Firmware version as the low byte times ten plus the high byte (see GetFwVersoin). It
        /// stays 0 until detection or GetMcuOnMBFwVer sets it, and 0 sends SetLedEffect down the
        /// below-19 mapping.
        /// </summary>
        private int iFwVerOnMcu = 0;

        // 当此变量为真时，SMB须用Skx_SMB_ByteRW取代SMB_RW. 因平台由Intel平台转变为SKX平台.
        private bool bUseSkxCpu = false;

        /// <summary>
        /// Set only by the firmware-19 mapping of DFlash. It makes the Flash timing case use
        /// DDR_DFlashTiming and CtrlOem0 = 2.
        /// </summary>
        private bool bDFlash = false;

        /// <summary>
        /// Written from bSync1 by the eight-argument overload only.
        /// </summary>
        private bool bSyncLED = false;

        string currentPath5 = "";
        /// <summary>
        /// Filled by FindIT8295 from register 0xED and compared with two accepted id values.
        /// </summary>
        private UInt16 uIT8295_ChipId = 0;

        /// <summary>
        /// Colour reused when SetLedEffect gets -1 for any of R, G or B. ResetAllController sets it
        /// to Green and TurnOffLed to black.
        /// </summary>
        private Color curColor = Color.Red;

        /// <summary>
        /// 融合用的同步timer
        /// </summary>
        private System.Timers.Timer pphSyncTimer = new System.Timers.Timer();

        #region constructor

        /// <summary>
        /// Order matters here. ActionSelect runs before FindIT8295 because it may replace phDevice
        /// and set bIsWrongVColorModule, and every later bus call reads both. The probe only runs
        /// when _bSkxPlatf is false.
        /// </summary>
        public Peripherals_UseIT8295(Peripheral_Device _dev, Peripheral_Manufacturer _mft, int LED_Zone, bool _bSkxPlatf, string _curPath, bool bIsAmdTrx40 = false)
        {
            uFwVerOnSPD = 0;
            phDevice = _dev;
            phManufacturer = _mft;
            bUseSkxCpu = _bSkxPlatf;
            bIT8295Exist = false;
            bInAdvMode = false;
            bIsWrongVColorModule = false;
            bInitSucc = true;
            currentPath5 = _curPath;


            // 初始化全部灯
            curMode = Peripheral_LedMode.Static;
            isSetOneDimmFlag = false;
            isNewSelteviaDDR2 = false;
            isBreathWaveV2 = false;
            // Default write order for NewEffect_ControlEachDimm_WaveEx; SetDimmOrder4Seltevia2 can
            // replace it.
            iSeltevia2DimmOrder = new List<uint>() { 1, 2, 4, 8 };
            // Math.Pow returns a double, so LED_Zone 5 gives 32 here and 31 (0x1F) after the
            // decrement, a mask with the five low bits set. LED_Zone 12 gives 4095.
            uint _dimm = (uint)Math.Pow(2, LED_Zone);
            _dimm--;
            // The first argument is that zone mask. 0x00FF0000 is red in the 0x00RRGGBB form
            // SetLedEffect writes, matching curColor's initial Red.
            PphData = new PeripheralsUseIT8295_DataFormat(_dimm, 0, 0x01, 50, 0, 0x00FF0000, 0x00, 0, 0, 0, 0, 0, 0, 0, 0);

            //  选择通信地址
            ActionSelect();

            // 如果是DDR,Flash不可以先被读取,否则会读到E_Flash内容
            if (!_bSkxPlatf)
                bIT8295Exist = FindIT8295();

            // The tick resends the current record. SetLedEffect stops the timer on entry, and
            // nothing in this class starts it.
            pphSyncTimer.Elapsed += new System.Timers.ElapsedEventHandler(pphSyncTimer_Tick);
            // Only a zone count of 12 selects the per-module Wave path and the single-module
            // features. Any other count leaves isNewSelteviaDDR2 false.
            if (LED_Zone == 12)
                isNewSelteviaDDR2 = true;
            else if (LED_Zone == 5)
                isNewSelteviaDDR2 = false;
        }

        #endregion constructor

        #region public function

        /// 设置指定的颜色、亮度、速度

        public uint SetLedEffect(Peripheral_LedMode _LMode, int R, int G, int B, int _Brig, int _Speed, bool bSync1, bool bApply = true)
        {
            // Reached only by calls with eight arguments. A seven-argument call binds to the other
            // overload, because C# prefers the candidate that needs no default argument filled in.
            // A -1 for colour, brightness or speed keeps the stored value, and KeepCurrentMode
            // keeps Mode_Sel, curMode and bDFlash.
            uint SetLed = 0;
            int tempDelayTime = 0;
            isBreathWaveV2 = false;

            // Stopped on entry. Nothing in this method restarts it, so the timer stays off after
            // any effect change.
            if (pphSyncTimer.Enabled)
                pphSyncTimer.Stop();

            bSyncLED = bSync1;  // 初始為true, 通常更改一般模式皆為true, 設置融合也為true

            // 填入参数
            if (_LMode != Peripheral_LedMode.KeepCurrentMode)
            {
                // bDFlash is cleared for every real mode so that an earlier DFlash request cannot
                // carry into a later Flash request.
                bDFlash = false;
                curMode = _LMode;
                // Leaving a per-module effect: ResetAllController restores one shared record and
                // sets curColor to Green. A call that passes -1 colours therefore ends up green,
                // not with the colour used before.
                if (isSetOneDimmFlag && isNewSelteviaDDR2)
                    ResetAllController();
                // Mode_Sel is the byte code sent to the device. The second switch below runs on
                // this code, not on _LMode, so this mapping picks the timing branch. Breath_Wave
                // and Breath_Wave_V2 share code 6 and differ only by isBreathWaveV2; Meteor_Mono
                // and Ripple_Mono get codes 5 and 7.
                if (iFwVerOnMcu >= 19)
                {
                    switch (_LMode)
                    {
                        // The Flash timing case reads bDFlash to choose the DDR_DFlashTiming table
                        // and CtrlOem0 = 2.
                        case Peripheral_LedMode.DFlash:
                            bDFlash = true;
                            PphData.Mode_Sel = 3;
                            break;

                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = 6;
                            break;
                        case Peripheral_LedMode.Breath_Wave_V2:
                            PphData.Mode_Sel = 6;
                            isBreathWaveV2 = true;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = 5;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = 7;
                            break;

                        // Any other mode uses its enum value as the code, so those enum values
                        // must equal the device's codes.
                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
                else  //  17 <= iFwVerOnMcu < 19
                {
                    switch (_LMode)
                    {
                        // This branch sends DFlash as code 1 and records Static as the current
                        // mode.
                        case Peripheral_LedMode.DFlash:
                            PphData.Mode_Sel = 1;
                            curMode = Peripheral_LedMode.Static;
                            break;
                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = 6;
                            break;
                        case Peripheral_LedMode.Breath_Wave_V2:
                            PphData.Mode_Sel = 6;
                            isBreathWaveV2 = true;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = 5;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = 7;
                            break;

                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
            }

            // The colour changes only when all three components are given; a single -1 keeps
            // curColor whole. Color.FromArgb throws ArgumentException for a component outside 0 to
            // 255.
            if ((R != -1) && (G != -1) && (B != -1))
                curColor = Color.FromArgb(R, G, B);
            // ToArgb packs 0xAARRGGBB and the mask drops alpha, so (255, 128, 0) becomes
            // 0x00FF8000.
            PphData.dwColor0 = (uint)(curColor.ToArgb() & 0x00FFFFFF);
            // dwColor1 is copied only when Ripple_Mono is the requested mode. A later
            // KeepCurrentMode call updates dwColor0 but leaves dwColor1 at the older colour.
            if (_LMode == Peripheral_LedMode.Ripple_Mono)
                PphData.dwColor1 = PphData.dwColor0;
            if (_Brig != -1)
            {
                // Only the upper bound is clamped, so 12 becomes 9. A -1 skips the whole block and
                // keeps both the stored level and MaxBrightness.
                if (_Brig > 9) _Brig = 9;
                curBrightness = _Brig;
                PphData.MaxBrightness = LEDTiming.LedBrightness[curBrightness];
            }

            if (_Speed != -1)
            {
                // curSpeed indexes the rows of the LEDTiming tables below, so 9 is the highest row
                // ever read.
                if (_Speed > 9) _Speed = 9;
                curSpeed = _Speed;
            }

            // The case is chosen by the code value cast back to the enum. A code that matches no
            // case leaves every timing field as the last call set it.
            switch ((Peripheral_LedMode)PphData.Mode_Sel)
            {
                case Peripheral_LedMode.Static:
                    PphData.wTime_base0 = 0;
                    PphData.wTime_base1 = 0;
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;
                    PphData.CtrlVal0 = 0;
                    PphData.CtrlVal1 = 0x00;

                    break;

                case Peripheral_LedMode.Pulse:      // 改成模拟华硕的呼吸效果
                    ushort Temp_TimeBase0;
                    ushort Temp_TimeBase1;
                    // Worked example with table values 1000 and 1500 at this speed: Temp_TimeBase0
                    // = 1000 - 500 = 500 and Temp_TimeBase1 = 1500 - 500 = 1000. For an odd first
                    // value the halving rounds the result up, so 1001 gives 501.
                    Temp_TimeBase0 = (ushort)(LEDTiming.DDR_PluseTiming[curSpeed, 0] - (LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2));
                    Temp_TimeBase1 = (ushort)(LEDTiming.DDR_PluseTiming[curSpeed, 1] - (LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2));

                    ushort Adj_Time = 0;

                    // Speeds 0 to 7 all subtract 220 and use floor brightness 0. Speed 8 subtracts
                    // 120 and the default, speed 9, subtracts 100, both with floor 1. The ushort
                    // cast is unchecked, so this assumes Temp_TimeBase0 is at least the amount
                    // taken off.
                    switch (curSpeed)
                    {
                        // Continuing the example at speed 0: Adj_Time = 500 - 220 = 280. The block
                        // after the switch then gives base0 = 500, base1 = 1000 - 280 = 720 and
                        // base2 = 500 + 280 / 2 = 640.
                        case 0:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 1:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 2:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 3:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 4:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 5:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 6:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 7:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 8:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 120); PphData.MinBrightness = 1; break;

                        default:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 100); PphData.MinBrightness = 1; break;
                    }
                    { PphData.wTime_base0 = Temp_TimeBase0; PphData.wTime_base1 = (ushort)(Temp_TimeBase1 - Adj_Time); PphData.wTime_base2 = (ushort)(Temp_TimeBase0 + (Adj_Time / 2)); PphData.wTime_base3 = 0; PphData.CtrlVal0 = 0; PphData.CtrlVal1 = 0; }
                    tempDelayTime = (PphData.wTime_base0 + PphData.wTime_base1 + PphData.wTime_base2 * 2) * 8;
                    // End of 模拟华硕的呼吸效果

                    break;

                case Peripheral_LedMode.Flash:
                    // Firmware 19 and later send three time bases and set CtrlOem0. Older firmware
                    // sends two and does not write CtrlOem0, which keeps whatever an earlier call
                    // left.
                    if (iFwVerOnMcu >= 19)
                    {
                        if (bDFlash)
                        {
                            PphData.wTime_base0 = (ushort)LEDTiming.DDR_DFlashTiming[curSpeed, 0];
                            // Example with table columns 100, 300 and 2000 at this speed: base0 =
                            // 100, base1 = 300 - 100 = 200 and base2 = 2000.
                            PphData.wTime_base1 = (ushort)(LEDTiming.DDR_DFlashTiming[curSpeed, 1] - LEDTiming.DDR_DFlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (ushort)LEDTiming.DDR_DFlashTiming[curSpeed, 2];
                            PphData.wTime_base3 = 0x00;
                            PphData.CtrlVal0 = 0x00;
                            PphData.CtrlVal1 = 0x01;
                            PphData.CtrlOem0 = 0x02;
                        }
                        else
                        {
                            PphData.wTime_base0 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 0];
                            PphData.wTime_base1 = (ushort)(LEDTiming.DDR_FlashTiming[curSpeed, 1] - LEDTiming.DDR_FlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 2];
                            PphData.wTime_base3 = 0x00;
                            PphData.CtrlVal0 = 0x00;
                            PphData.CtrlVal1 = 0x01;
                            PphData.CtrlOem0 = 0x01;
                        }
                        tempDelayTime = PphData.wTime_base2 * 8;
                    }
                    else
                    {
                        // Older firmware puts column 2 directly into base1 and leaves base2 at 0,
                        // so the example columns give base0 = 100 and base1 = 2000.
                        PphData.wTime_base0 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 0];
                        PphData.wTime_base1 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 2];
                        PphData.wTime_base2 = 0x00;
                        PphData.wTime_base3 = 0x00;
                        PphData.CtrlVal0 = 0x00;
                        PphData.CtrlVal1 = 0x01;
                        tempDelayTime = PphData.wTime_base1 * 8;
                    }

                    break;

                case Peripheral_LedMode.ColorCycle:
                    // Both time bases take the same table entry. CtrlVal1 and CtrlOem0 are not
                    // written in this case and keep what the previous mode left.
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_CycleTiming[curSpeed];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_CycleTiming[curSpeed];
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;
                    PphData.CtrlVal0 = 0x07;
                    tempDelayTime = PphData.wTime_base0 * 7 * 8;
                    break;

                case Peripheral_LedMode.Wave:
                    // Modules with a zone count other than 12 always get one shared Wave record
                    // here.
                    if (!isNewSelteviaDDR2)
                    {
                        PphData.wTime_base0 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 0];
                        PphData.wTime_base1 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 1];
                        PphData.wTime_base2 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 2];
                        PphData.wTime_base3 = 0x00;
                        PphData.CtrlVal0 = 0x07;
                        // CtrlVal1 is 0 only for a direct Wave request or a KeepCurrentMode resend
                        // while curMode is Wave. Any other mode whose code lands in this case gets
                        // 1.
                        if ((_LMode == Peripheral_LedMode.Wave) || ((_LMode == Peripheral_LedMode.KeepCurrentMode) && (curMode == Peripheral_LedMode.Wave)))    // 這樣做是為了,當其他顏色LED效果+lock,換呼吸灯+unlock仍正常一起變換
                            PphData.CtrlVal1 = 0x00;
                        else
                            PphData.CtrlVal1 = 0x01;
                        tempDelayTime = 8000;
                    }
                    else if (isNewSelteviaDDR2)        //20180823 目前NewSeltevia-DDR有12颗灯
                    {
                        // Breath_Wave_V2 on a 12-zone module first writes 0x01 to register 0x2C;
                        // ResetAllController later writes 0x00 there.
                        // NewEffect_ControlEachDimm_Wave then writes its own record to each module
                        // register and sets isSetOneDimmFlag, so the write and Apply at the end of
                        // this method are skipped.
                        if (isBreathWaveV2)
                        {
                            // turn off light first
                            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
                            {
                                // On the two-controller path the same command goes to controller 0
                                // and then controller 1, with a 200 microsecond pause before each.
                                for (byte controler = 0; controler < 2; controler++)
                                {
                                    InvkSMBCtrl.DelayMicroSeconds(200);
                                    SetLed = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x2C, 0x01, ref pNull, 0x00);
                                }
                            }
                            else
                            {
                                SetLed = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x2C, 0x01, ref pNull, 0x00);
                            }
                            Thread.Sleep(10);

                            // Builds, writes and commits its own four records. It overwrites the
                            // mode code, timings, control values and MaxBrightness in PphData.
                            NewEffect_ControlEachDimm_Wave(_LMode);
                        }
                        else
                        {
                            // A 12-zone module without V2 gets the same shared record as the
                            // branch above.
                            PphData.wTime_base0 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 0];
                            PphData.wTime_base1 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 1];
                            PphData.wTime_base2 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 2];
                            PphData.wTime_base3 = 0x00;
                            PphData.CtrlVal0 = 0x07;
                            if ((_LMode == Peripheral_LedMode.Wave) || ((_LMode == Peripheral_LedMode.KeepCurrentMode) && (curMode == Peripheral_LedMode.Wave)))    // 這樣做是為了,當其他顏色LED效果+lock,換呼吸灯+unlock仍正常一起變換
                                PphData.CtrlVal1 = 0x00;
                            else
                                PphData.CtrlVal1 = 0x01;
                            tempDelayTime = 8000;
                        }
                    }
                    break;

                case Peripheral_LedMode.Meteor:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 0];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 1];
                    PphData.wTime_base2 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 2];
                    PphData.wTime_base3 = 0x00;
                    // CtrlVal0 is 7 only when Meteor itself is requested. A KeepCurrentMode
                    // resend, or any other mode mapped to this code, sets 0 here, while the
                    // seven-argument overload keeps CtrlVal0 on a resend.
                    if (_LMode == Peripheral_LedMode.Meteor)
                        PphData.CtrlVal0 = 0x07;
                    else
                        PphData.CtrlVal0 = 0x00;
                    tempDelayTime = 8000;
                    break;

                case Peripheral_LedMode.Ripple:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 0];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 1];
                    PphData.wTime_base2 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 2];
                    PphData.wTime_base3 = 0x00;
                    // Same rule as Meteor: only a direct Ripple request gets 7, and everything
                    // else that lands here gets 0.
                    if (_LMode == Peripheral_LedMode.Ripple)
                        PphData.CtrlVal0 = 0x07;
                    else
                        PphData.CtrlVal0 = 0x00;
                    tempDelayTime = 8000;
                    break;
            }

            // While a per-module effect is active nothing is sent, KeepCurrentMode resends
            // included. Otherwise the returned code is Apply's when bApply is true, else
            // WriteToMCU's.
            if (!isSetOneDimmFlag)
            {
                SetLed = WriteToMCU();
                if (bApply)
                    SetLed = Apply();
            }
            return SetLed;
        }//public uint SetLedEffect(Peripheral_LedMode _LMode, int R, int G, int B, int _Brig, int _Speed, bool bSync1, bool bApply)

        /// <summary>
        /// Chosen for every seven-argument call, TurnOffLed and the timer tick among them. Modes
        /// are mapped and timings filled as in the eight-argument overload, with these differences:
        /// there is no per-module Wave path, the record is always written and applied even while
        /// isSetOneDimmFlag is set, bSyncLED is not touched, and a KeepCurrentMode resend leaves
        /// the Meteor and Ripple CtrlVal0 as they were.
        /// </summary>
        public uint SetLedEffect(Peripheral_LedMode _LMode, int R, int G, int B, int _Brig, int _Speed, bool bApply = true)
        {
            uint SetLed = 0;

            int tempDelayTime = 0;
            ushort Temp_TimeBase0 = 0;
            ushort Temp_TimeBase1 = 0;
            ushort Temp_TimeBase2 = 0;
            ushort Temp_TimeBase3 = 0;
            isBreathWaveV2 = false;

            if (pphSyncTimer.Enabled)
                pphSyncTimer.Stop();

            // 填入参数
            if (_LMode != Peripheral_LedMode.KeepCurrentMode)
            {
                bDFlash = false;
                curMode = _LMode;
                // Same reset as the eight-argument overload: a real mode after a per-module effect
                // restores the shared record first, and curColor becomes Green.
                if (isSetOneDimmFlag && isNewSelteviaDDR2)
                    ResetAllController();
                if (iFwVerOnMcu >= 19)
                {
                    switch (_LMode)
                    {
                        case Peripheral_LedMode.DFlash:
                            bDFlash = true;
                            PphData.Mode_Sel = 3;
                            break;

                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = 6;
                            break;
                        case Peripheral_LedMode.Breath_Wave_V2:
                            PphData.Mode_Sel = 6;
                            isBreathWaveV2 = true;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = 5;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = 7;
                            break;

                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
                else  //  17 <= iFwVerOnMcu < 19
                {
                    switch (_LMode)
                    {
                        case Peripheral_LedMode.DFlash:
                            PphData.Mode_Sel = 1;
                            curMode = Peripheral_LedMode.Static;
                            break;
                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = 6;
                            break;
                        case Peripheral_LedMode.Breath_Wave_V2:
                            PphData.Mode_Sel = 6;
                            isBreathWaveV2 = true;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = 5;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = 7;
                            break;

                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
            }

            if ((R != -1) && (G != -1) && (B != -1))
                curColor = Color.FromArgb(R, G, B);
            PphData.dwColor0 = (uint)(curColor.ToArgb() & 0x00FFFFFF);
            if (_LMode == Peripheral_LedMode.Ripple_Mono)
                PphData.dwColor1 = PphData.dwColor0;
            if (_Brig != -1)
            {
                if (_Brig > 9) _Brig = 9;
                curBrightness = _Brig;
                PphData.MaxBrightness = LEDTiming.LedBrightness[curBrightness];
            }

            if (_Speed != -1)
            {
                if (_Speed > 9) _Speed = 9;
                curSpeed = _Speed;
            }

            // The timing cases match the eight-argument overload except Wave, Meteor and Ripple.
            switch ((Peripheral_LedMode)PphData.Mode_Sel)
            {
                case Peripheral_LedMode.Static:
                    PphData.wTime_base0 = 0;
                    PphData.wTime_base1 = 0;
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;
                    PphData.CtrlVal0 = 0;
                    PphData.CtrlVal1 = 0x00;
                    break;

                case Peripheral_LedMode.Pulse:      // 改成模拟华硕的呼吸效果
                    Temp_TimeBase0 = (ushort)(LEDTiming.DDR_PluseTiming[curSpeed, 0] - (LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2));
                    Temp_TimeBase1 = (ushort)(LEDTiming.DDR_PluseTiming[curSpeed, 1] - (LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2));

                    ushort Adj_Time = 0;

                    switch (curSpeed)
                    {
                        case 0:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 1:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 2:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 3:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 4:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 5:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 6:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 7:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 220); PphData.MinBrightness = 0; break;

                        case 8:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 120); PphData.MinBrightness = 1; break;

                        default:
                            Adj_Time = (ushort)(Temp_TimeBase0 - 100); PphData.MinBrightness = 1; break;
                    }
                    { PphData.wTime_base0 = Temp_TimeBase0; PphData.wTime_base1 = (ushort)(Temp_TimeBase1 - Adj_Time); PphData.wTime_base2 = (ushort)(Temp_TimeBase0 + (Adj_Time / 2)); PphData.wTime_base3 = 0; PphData.CtrlVal0 = 0; PphData.CtrlVal1 = 0; }
                    tempDelayTime = (PphData.wTime_base0 + PphData.wTime_base1 + PphData.wTime_base2 * 2) * 8;
                    // End of 模拟华硕的呼吸效果
                    break;

                case Peripheral_LedMode.Flash:
                    if (iFwVerOnMcu >= 19)
                    {
                        if (bDFlash)
                        {
                            PphData.wTime_base0 = (ushort)LEDTiming.DDR_DFlashTiming[curSpeed, 0];
                            PphData.wTime_base1 = (ushort)(LEDTiming.DDR_DFlashTiming[curSpeed, 1] - LEDTiming.DDR_DFlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (ushort)LEDTiming.DDR_DFlashTiming[curSpeed, 2];
                            PphData.wTime_base3 = 0x00;
                            PphData.CtrlVal0 = 0x00;
                            PphData.CtrlVal1 = 0x01;
                            PphData.CtrlOem0 = 0x02;
                        }
                        else
                        {
                            PphData.wTime_base0 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 0];
                            PphData.wTime_base1 = (ushort)(LEDTiming.DDR_FlashTiming[curSpeed, 1] - LEDTiming.DDR_FlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 2];
                            PphData.wTime_base3 = 0x00;
                            PphData.CtrlVal0 = 0x00;
                            PphData.CtrlVal1 = 0x01;
                            PphData.CtrlOem0 = 0x01;
                        }
                        tempDelayTime = PphData.wTime_base2 * 8;
                    }
                    else
                    {
                        PphData.wTime_base0 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 0];
                        PphData.wTime_base1 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 2];
                        PphData.wTime_base2 = 0x00;
                        PphData.wTime_base3 = 0x00;
                        PphData.CtrlVal0 = 0x00;
                        PphData.CtrlVal1 = 0x01;
                        tempDelayTime = PphData.wTime_base1 * 8;
                    }

                    break;

                case Peripheral_LedMode.ColorCycle:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_CycleTiming[curSpeed];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_CycleTiming[curSpeed];
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;
                    PphData.CtrlVal0 = 0x07;
                    tempDelayTime = PphData.wTime_base0 * 7 * 8;
                    break;

                // isBreathWaveV2 is set by the mapping but not read in this overload, so every
                // code that reaches this case is sent as one shared record, even on a 12-zone
                // module.
                case Peripheral_LedMode.Wave:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 0];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 1];
                    PphData.wTime_base2 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 2];
                    PphData.wTime_base3 = 0x00;
                    PphData.CtrlVal0 = 0x07;
                    if ((_LMode == Peripheral_LedMode.Wave) || ((_LMode == Peripheral_LedMode.KeepCurrentMode) && (curMode == Peripheral_LedMode.Wave)))    // 這樣做是為了,當其他顏色LED效果+lock,換呼吸灯+unlock仍正常一起變換
                        PphData.CtrlVal1 = 0x00;
                    else
                        PphData.CtrlVal1 = 0x01;
                    tempDelayTime = 8000;
                    break;

                case Peripheral_LedMode.Meteor:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 0];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 1];
                    PphData.wTime_base2 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 2];
                    PphData.wTime_base3 = 0x00;
                    // On a KeepCurrentMode resend CtrlVal0 keeps its earlier value, so the
                    // difference between Meteor and Meteor_Mono survives a timer tick.
                    if (_LMode != Peripheral_LedMode.KeepCurrentMode)
                    {
                        if (_LMode == Peripheral_LedMode.Meteor)
                            PphData.CtrlVal0 = 0x07;
                        else
                            PphData.CtrlVal0 = 0x00;
                    }
                    tempDelayTime = 8000;
                    break;

                case Peripheral_LedMode.Ripple:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 0];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 1];
                    PphData.wTime_base2 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 2];
                    PphData.wTime_base3 = 0x00;
                    if (_LMode != Peripheral_LedMode.KeepCurrentMode)
                    {
                        if (_LMode == Peripheral_LedMode.Ripple)
                            PphData.CtrlVal0 = 0x07;
                        else
                            PphData.CtrlVal0 = 0x00;
                    }
                    tempDelayTime = 8000;
                    break;
            }

            // Written and applied without condition. A seven-argument KeepCurrentMode call during
            // a per-module effect therefore sends the shared record and commits 0x0F to all slots.
            SetLed = WriteToMCU();

            if (bApply)
                SetLed = Apply();

            return SetLed;
        }//public uint SetLedEffect(Peripheral_LedMode _LMode, int R, int G, int B, int _Brig, int _Speed, bool bApply)

        /// <summary>
        /// 设为LED关闭(暗)
        /// </summary>
        /// <returns></returns>
        public uint TurnOffLed()
        {
            uint rtnVal = 0;
            // Seven arguments bind to the overload without bSync1, so the trailing true is bApply.
            // Black Static is written and applied, and brightness and speed stay as stored.
            // curColor becomes black, so later calls with -1 colours stay dark.
            rtnVal = SetLedEffect(Peripheral_LedMode.Static, 0, 0, 0, -1, -1, true);

            return rtnVal;
        }

        /// <summary>
        /// Overrides any version read by GetFwVersoin. A value of 19 or more enables the newer mode
        /// mapping in SetLedEffect.
        /// </summary>
        public void GetMcuOnMBFwVer(uint _uFwVer)
        {
            uMcuOnMBFwVer = _uFwVer;
            iFwVerOnMcu = (int)uMcuOnMBFwVer;
        }

        /// <summary>
        /// Commits the record by writing 0x0F to register 0x28; 0x0F is the union of the slot bits
        /// 1, 2, 4 and 8 that the per-module methods write one at a time. On the two-controller
        /// path each controller gets the write after a 10 ms wait, and only controller 1's code is
        /// returned.
        /// </summary>
        public uint Apply()
        {
            uint writeRslt = 0;

            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))  // For DDR/SSD/VGA using Skx platform. 2018/4/26
            {
                for (byte controler = 0; controler < 2; controler++)
                {
                    // 將LED RAM Data與內部變數同步
                    InvkSMBCtrl.DelayMicroSeconds(10000);
                    writeRslt = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x28, 0x0F, ref pNull, 0);
                }
            }
            else
            {
                writeRslt = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x0F, ref pNull, 0x00);
            }
            return writeRslt;
        }

        /// <summary>
        /// Sends 0x5E to controller 0 and then controller 1 on the two-controller path, without the
        /// waits Apply uses; only controller 1's code is returned.
        /// </summary>
        public uint SaveSetting()
        {
            uint writeRslt = 0;

            // 将Lighter值储存到EEPROM，重插内存或Reset后保留
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule)) // For DDR/SSD/VGA using Skx platform. 2018/4/26
            {
                writeRslt = InvkSMBCtrl.Skx_SMB_ByteRW(0, (byte)phDevice, 0x5E, 0x00, ref pNull, 0x00);
                writeRslt = InvkSMBCtrl.Skx_SMB_ByteRW(1, (byte)phDevice, 0x5E, 0x00, ref pNull, 0x00);
            }
            else
                writeRslt = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x5E, 0x00, ref pNull, 0x00);
            return writeRslt;
        }

        /// Set one dimm for aroaus-ddr2 memory only
        public uint SetOneDimmLight4Seltevia2(int dimm)
        {
            // dimm is a slot bit (1, 2, 4 or 8), and SetOneDimmLight lights that slot red. Without
            // a 12-zone module nothing is sent and ERROR_INVALID_OPERATION is returned.
            uint rtn = ERROR_INVALID_OPERATION;
            if (isNewSelteviaDDR2)
            {
                rtn = SetOneDimmLight(dimm);
            }
            return rtn;
        }

        /// Setting order of dimm reflect
        /// _dimms = 0, 1, 2, 4, 8
        public uint SetDimmOrder4Seltevia2(List<uint> order)
        {
            // Stores the caller's list itself, so later changes the caller makes to it change the
            // order NewEffect_ControlEachDimm_WaveEx uses. A null list makes that method's foreach
            // throw NullReferenceException.
            uint rtn = ERROR_INVALID_OPERATION;
            if (isNewSelteviaDDR2)
            {
                iSeltevia2DimmOrder = order;
                rtn = ERROR_SUCCESS;
            }
            return rtn;
        }

        /// <summary>
        /// Lets a caller end a per-module effect without choosing a new mode. It does nothing
        /// unless a per-module effect is active on a 12-zone module.
        /// </summary>
        public void ResetOneDimeController()
        {
            if (isSetOneDimmFlag && isNewSelteviaDDR2)
                ResetAllController();
        }

        #endregion public function

        #region private function

        /// <summary>查询MCU Firmware版本</summary>
        private void GetFwVersoin()
        {
            // Reads one version word: register 0xEC on the two-controller path, 0xEB on the block
            // path. A failed read is logged and a zero word is ignored, and in both cases
            // iFwVerOnMcu keeps its earlier value.
            uint tempVal = 0;
            byte dataLength = 4;
            byte mcu_on_mb_ver = 0;
            byte[] pDataTemp = new Byte[dataLength];
            ushort tempVal2 = 0;
            // Controller 0 is read and then controller 1, each after 200 ms. The second read
            // replaces the first's status, so only controller 1's status is checked.
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule)) // For DDR/SSD/VGA using Skx platform. 2018/4/26
            {
                Thread.Sleep(200);
                tempVal = InvkSMBCtrl.Skx_SMB_WordRW(0, (byte)phDevice, 0xEC, 0, ref tempVal2, 0x01);

                Thread.Sleep(200);
                tempVal = InvkSMBCtrl.Skx_SMB_WordRW(1, (byte)phDevice, 0xEC, 0, ref tempVal2, 0x01);
            }
            else
            {
                tempVal = InvkSMBCtrl.SMB_Word_RW((byte)phDevice, 0xEB, 0x1, 0, ref tempVal2);
            }

            if (tempVal != 0)
            {
                LogFile.wrLog("[err_152]: Peripherals_UseIT8295.GetFwVersoin() fail.", true);
            }
            else if (tempVal2 != 0)
            {
                // The low byte counts tens and the high byte adds units: 0x0901 gives 1 * 10 + 9 =
                // 19, enough for the newer mapping.
                mcu_on_mb_ver = (byte)(tempVal2 >> 8);
                iFwVerOnMcu = ((tempVal2 & 0xFF) * 10) + mcu_on_mb_ver;
            }
        }

        private bool FindIT8295()
        {
            // Reads the chip id word from register 0xED and accepts either of two id values. On a
            // match it also reads the firmware version, so iFwVerOnMcu is set through this path
            // only when the id matches.
            bool bRtn = false;
            uint tempVal = 0;
            byte pData = 0;
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule)) // For DDR/SSD/VGA using Skx platform. 2018/4/26
            {
                Thread.Sleep(500);
                tempVal = InvkSMBCtrl.Skx_SMB_WordRW(0, (byte)phDevice, 0xED, 0, ref uIT8295_ChipId, 0x01);

                Thread.Sleep(500);
                tempVal = InvkSMBCtrl.Skx_SMB_WordRW(1, (byte)phDevice, 0xED, 0, ref uIT8295_ChipId, 0x01);

                // After the two reads the id is forced to the first accepted value, so on this
                // path detection depends only on the status of controller 1's read.
                uIT8295_ChipId = 0x9582;
            }
            else
            {
                tempVal = InvkSMBCtrl.SMB_Word_RW((byte)phDevice, 0xED, 0x1, 0, ref uIT8295_ChipId);
            }

            if (tempVal == 0)        // SMB commuicate normal
            {
                bRtn = (uIT8295_ChipId == 0x9582) ? true : false;
                if (!bRtn)
                    bRtn = (uIT8295_ChipId == 0x3282) ? true : false;
                if (bRtn)
                    GetFwVersoin();
            }
            else
                bRtn = false;
            return bRtn;
        }

        private uint ActionSelect()
        {
            // Sends command 0xE1 to the device address. If the address does not answer and the
            // manufacturer is Peripheral_Manufacturer.VColor, it tries address 0xCC instead.
            // Success there switches phDevice to PCIe_SSD_Card and sets bIsWrongVColorModule, so
            // every later call uses the new address and, on this platform, the two-controller
            // path.
            uint retVal = InvkSMBCtrl.StatusSuccess;
            if (bUseSkxCpu && phDevice == Peripheral_Device.DDR)  // skx - DDR
            {
                retVal = InvkSMBCtrl.Skx_SMB_ByteRW(0, (byte)phDevice, 0xE1, 0, ref pNull, 0);
                // Controller 1 is tried only after controller 0 succeeds. A controller 1 failure
                // is returned but leaves bInitSucc true and starts no fallback.
                if (retVal == InvkSMBCtrl.StatusSuccess)
                    retVal = InvkSMBCtrl.Skx_SMB_ByteRW(1, (byte)phDevice, 0xE1, 0, ref pNull, 0);//DDR有两个湾板到MC通道,故须判断两个湾板
                else
                {
                    // 以下二个判断 DDR 或 PCIE-SSD的 VColor模组
                    if (phManufacturer == Peripheral_Manufacturer.VColor)
                    {
                        // The fallback address is tried on both controllers in the same order as
                        // the device address.
                        retVal = InvkSMBCtrl.Skx_SMB_ByteRW(0, 0xCC, 0xE1, 0, ref pNull, 0);

                        if (retVal == InvkSMBCtrl.StatusSuccess)
                        {
                            retVal = InvkSMBCtrl.Skx_SMB_ByteRW(1, 0xCC, 0xE1, 0, ref pNull, 0);

                            bIsWrongVColorModule = true;
                            bInitSucc = true;
                            phDevice = Peripheral_Device.PCIe_SSD_Card;
                        }
                        else
                            bInitSucc = false;
                    }
                    else
                        bInitSucc = false;
                }
            }
            else
            {
                retVal = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0xE1, 0x01, ref pNull, 0x00);
                // On this path only a DDR device from Peripheral_Manufacturer.VColor gets the
                // fallback; any other device that fails just clears bInitSucc.
                if (retVal != InvkSMBCtrl.StatusSuccess)       //if not DDR/ssd/vga or others...
                {
                    if (phDevice == Peripheral_Device.DDR && phManufacturer == Peripheral_Manufacturer.VColor)
                    {
                        retVal = InvkSMBCtrl.MCU_Rw(0xCC, 0xE1, 0x01, ref pNull, 0x00);
                        if (retVal == InvkSMBCtrl.StatusSuccess)
                        {
                            bIsWrongVColorModule = true;
                            bInitSucc = true;
                            phDevice = Peripheral_Device.PCIe_SSD_Card;
                        }
                        else
                            bInitSucc = false;
                    }
                    else
                        bInitSucc = false;
                }
            }

            return retVal;
        }

        private uint WriteToMCU()
        {
            // Sends the whole PphData record without committing it; SetLedEffect follows it with
            // Apply when bApply is true. StructureToPtr writes the structure's full marshalled
            // size into the 32-byte buffer, so the record must fit in 32 bytes.
            uint rtnVal = 0;
            byte dataLength = 32;
            byte[] bytes = new byte[dataLength];
            byte[] RegIdxs = { 0x20, 0x21, 0x22 };      // 需要writeblock会用到的地址, InitMcuCmdAddress() 亦会用到

            // 将结构体转换为byte数组
            IntPtr intptr = Marshal.AllocHGlobal(dataLength);
            Marshal.StructureToPtr(PphData, intptr, true);
            Marshal.Copy(intptr, bytes, 0, dataLength);
            Marshal.FreeHGlobal(intptr);

            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule)) //if use skx platform. 2018/6/26
            {
                for (byte controler = 0; controler < 2; controler++)
                {
                    // A 0 goes to register 0x29 first. The first data word then goes to 0x2A and
                    // the remaining fifteen to 0x2B, and the first data write's status replaces
                    // the 0x29 status.
                    rtnVal = InvkSMBCtrl.Skx_SMB_WordRW(controler, (byte)phDevice, 0x29, 0, ref uNull, 0x00);
                    for (int i = 0; i < 32; i += 2)
                    {
                        ushort valbuf = 0;
                        // Bytes pair high byte first: 0x12, 0x34 form the word 0x1234, so 32 bytes
                        // make 16 words, sent 500 microseconds apart.
                        valbuf = bytes[i];
                        valbuf <<= 8;
                        valbuf += bytes[i + 1];
                        InvkSMBCtrl.DelayMicroSeconds(500);
                        if (i == 0)
                        {
                            rtnVal = InvkSMBCtrl.Skx_SMB_WordRW(controler, (byte)phDevice, (0x2A), valbuf, ref uNull, 0x00);
                            if (rtnVal != InvkSMBCtrl.StatusSuccess)
                            {
                                LogFile.wrLog("[err_736]: WriteToMCU(), SMB_Word_RW fail.", true);
                                // The break ends this controller's words only. The outer loop
                                // still runs controller 1, and its status replaces a controller 0
                                // failure in rtnVal.
                                break;
                            }
                        }
                        else
                        {
                            rtnVal = InvkSMBCtrl.Skx_SMB_WordRW(controler, (byte)phDevice, (byte)(0x2B), valbuf, ref uNull, 0x00);//20150828
                            if (rtnVal != InvkSMBCtrl.StatusSuccess)
                            {
                                LogFile.wrLog("[err_737]: WriteToMCU(), SMB_Word_RW fail.", true);
                                break;
                            }
                        }
                    }
                }
            }
            else
                rtnVal = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, RegIdxs[0], ref dataLength, bytes, 0x00);

            return rtnVal;
        }

        private uint WriteToMCU4IT8232(int dimm, PeripheralsUseIT8295_DataFormat pphData)
        {
            // Writes the record into one numbered slot. On the two-controller path each data word
            // is preceded by an index word in register 0x29, with the slot in the high byte and
            // the byte offset in the low byte; slot 3 at offset 4 gives 0x0304. The data word then
            // goes to 0x2A. The block path ignores dimm and always writes register 0x20.
            uint rtnVal = 0;
            byte dataLength = 32;
            byte[] bytes = new byte[dataLength];

            // 将结构体转换为byte数组
            IntPtr intptr = Marshal.AllocHGlobal(dataLength);
            Marshal.StructureToPtr(pphData, intptr, true);
            Marshal.Copy(intptr, bytes, 0, dataLength);
            Marshal.FreeHGlobal(intptr);

            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule)) //if use skx platform. 2018/6/26
            {
                for (byte controler = 0; controler < 2; controler++)
                {
                    for (int i = 0; i < 32; i += 2)
                    {
                        ushort valbuf = 0;
                        valbuf = (ushort)dimm;
                        valbuf <<= 8;
                        valbuf += (ushort)i;
                        rtnVal = InvkSMBCtrl.Skx_SMB_WordRW(controler, (byte)phDevice, 0x29, valbuf, ref uNull, 0x00);
                        if (rtnVal != InvkSMBCtrl.StatusSuccess)
                        {
                            LogFile.wrLog("[err_736]: WriteToMCU4IT8232(), SMB_Word_RW fail.", true);
                            break;
                        }

                        InvkSMBCtrl.DelayMicroSeconds(100);
                        valbuf = 0;
                        valbuf = bytes[i];
                        valbuf <<= 8;
                        valbuf += bytes[i + 1];
                        rtnVal = InvkSMBCtrl.Skx_SMB_WordRW(controler, (byte)phDevice, (0x2A), valbuf, ref uNull, 0x00);
                        if (rtnVal != InvkSMBCtrl.StatusSuccess)
                        {
                            LogFile.wrLog("[err_736]: WriteToMCU4IT8232(), SMB_Word_RW fail.", true);
                            break;
                        }
                    }
                }
            }
            else
                rtnVal = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x20, ref dataLength, bytes, 0x00);

            return rtnVal;
        }

        private uint PphApply()
        {
            // Combines WriteToMCU with a commit of 0x01 to register 0x28, so only slot bit 1 is
            // committed, unlike Apply's 0x0F. The commit is skipped and logged when the write
            // fails.
            uint rtnVal = 0;
            byte dataLength = 32;
            byte[] bytes = new byte[dataLength];
            byte[] RegIdxs = { 0x20, 0x21, 0x22 };      // 需要writeblock会用到的地址, InitMcuCmdAddress() 亦会用到

            // 将结构体转换为byte数组
            IntPtr intptr = Marshal.AllocHGlobal(dataLength);
            Marshal.StructureToPtr(PphData, intptr, true);
            Marshal.Copy(intptr, bytes, 0, dataLength);
            Marshal.FreeHGlobal(intptr);

            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule)) //if use skx platform. 2018/6/26
            {
                for (byte controler = 0; controler < 2; controler++)
                {
                    rtnVal = InvkSMBCtrl.Skx_SMB_WordRW(controler, (byte)phDevice, 0x29, 0, ref uNull, 0x00);
                    for (int i = 0; i < 32; i += 2)
                    {
                        ushort valbuf = 0;
                        valbuf = bytes[i];
                        valbuf <<= 8;
                        valbuf += bytes[i + 1];
                        InvkSMBCtrl.DelayMicroSeconds(500);
                        if (i == 0)
                        {
                            rtnVal = InvkSMBCtrl.Skx_SMB_WordRW(controler, (byte)phDevice, (0x2A), valbuf, ref uNull, 0x00);
                            if (rtnVal != InvkSMBCtrl.StatusSuccess)
                            {
                                LogFile.wrLog("[err_716]: PphApply(), SMB_Word_RW fail.", true);
                                break;
                            }
                        }
                        else
                        {
                            rtnVal = InvkSMBCtrl.Skx_SMB_WordRW(controler, (byte)phDevice, (byte)(0x2B), valbuf, ref uNull, 0x00);//20150828
                            if (rtnVal != InvkSMBCtrl.StatusSuccess)
                            {
                                LogFile.wrLog("[err_717]: PphApply(), SMB_Word_RW fail.", true);
                                break;
                            }
                        }
                    }
                    // Each failure breaks out at once, so a success status here means every word
                    // for this controller went through, and only then is the commit sent.
                    if (rtnVal == InvkSMBCtrl.StatusSuccess)
                    {
                        InvkSMBCtrl.DelayMicroSeconds(200);
                        rtnVal = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x28, 0x01, ref pNull, 0x00);
                    }
                    else
                        LogFile.wrLog("[err_126]: PphApply() fail.", true);
                }

            }
            else
            {
                // Block path: the commit follows only a successful block write.
                rtnVal = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, RegIdxs[0], ref dataLength, bytes, 0x00);
                if (rtnVal == InvkSMBCtrl.StatusSuccess)
                {
                    rtnVal = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x01, ref pNull, 0x00);
                }
                else
                    LogFile.wrLog("[err_127]: PphApply() fail.", true);
            }

            return rtnVal;
        }

        /// <summary>用于保持多次操作的同步性，主要是指Windows产生的误差</summary>
        private void pphSyncTimer_Tick(object sender, EventArgs e)
        {
            // Resends the current record. Seven arguments bind to the overload without bSync1, so
            // KeepCurrentMode with all -1 values rebuilds the timings from the stored mode,
            // colour, brightness and speed, then writes and applies them. That call also stops
            // this timer.
            uint setResult = SetLedEffect(Peripheral_LedMode.KeepCurrentMode, -1, -1, -1, -1, -1, true);
            LogFile.wrLog("[msg_844]: pphSyncTimer_Tick() is called.", false);
        }

        private void NewEffect_ControlEachDimm_Wave(Peripheral_LedMode _LMode)
        {
            // Turns one Wave record into four staggered copies. base0 is fixed at 400 and base3
            // holds each copy's start offset: register 0x20 gets 0, 0x21 gets 800, 0x22 gets 400
            // and 0x23 gets 1200. MaxBrightness is forced to 100 and keeps that value until a
            // later SetLedEffect call passes a brightness.
            uint SetLed = 0;
            byte dataLength = 32;
            byte[] bytes = new byte[dataLength];

            PphData.Mode_Sel = 6;//0xE1=0X06
            PphData.wTime_base0 = 400;
            PphData.wTime_base1 = 0;
            PphData.wTime_base2 = 0;
            PphData.wTime_base3 = 0;
            PphData.CtrlVal0 = 7;
            PphData.MaxBrightness = 100;
            PphData.CtrlVal1 = 0x00;//0x32=0x00
            PphData.CtrlOem0 = 0;//0x38=0x00
            PphData.CtrlOem1 = 0;//0x39=0x00

            // 将结构体转换为byte数组
            IntPtr intptr = Marshal.AllocHGlobal(dataLength);
            // The first copy goes out with base3 still 0.
            Marshal.StructureToPtr(PphData, intptr, true);
            Marshal.Copy(intptr, bytes, 0, dataLength);

            // On the two-controller path each copy goes through WriteToMCU4IT8232, with slot
            // numbers 1, 3, 0 and 2 in step with registers 0x20 to 0x23 of the block path. The
            // bytes array is only sent on the block path.
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
                WriteToMCU4IT8232(1, PphData);
            else
                SetLed = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x20, ref dataLength, bytes, 0x00);

            // base3 = 2 * 400 = 800 for register 0x21 (slot 3).
            PphData.wTime_base3 = (ushort)(PphData.wTime_base0 * 2);
            // 将结构体转换为byte数组
            Marshal.StructureToPtr(PphData, intptr, true);
            Marshal.Copy(intptr, bytes, 0, dataLength);
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
                WriteToMCU4IT8232(3, PphData);
            else
                SetLed = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x21, ref dataLength, bytes, 0x00);

            // base3 = 400 for register 0x22 (slot 0).
            PphData.wTime_base3 = PphData.wTime_base0;
            // 将结构体转换为byte数组
            Marshal.StructureToPtr(PphData, intptr, true);
            Marshal.Copy(intptr, bytes, 0, dataLength);
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
                WriteToMCU4IT8232(0, PphData);
            else
                SetLed = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x22, ref dataLength, bytes, 0x00);

            // base3 = 3 * 400 = 1200 for register 0x23 (slot 2).
            PphData.wTime_base3 = (ushort)(PphData.wTime_base0 * 3);
            // 将结构体转换为byte数组
            Marshal.StructureToPtr(PphData, intptr, true);
            Marshal.Copy(intptr, bytes, 0, dataLength);
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
                WriteToMCU4IT8232(2, PphData);
            else
                SetLed = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x23, ref dataLength, bytes, 0x00);

            // Freed only after the fourth conversion, because all four reuse the same buffer.
            Marshal.FreeHGlobal(intptr);

            // Commits the slots one bit at a time, 1, 2, 4 and then 8, 10 ms apart, instead of the
            // single 0x0F write Apply uses.
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
            {
                for (byte controler = 0; controler < 2; controler++)
                {
                    SetLed = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x28, 0x01, ref pNull, 0x00);
                    InvkSMBCtrl.DelayMicroSeconds(10000);
                    SetLed = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x28, 0x02, ref pNull, 0x00);
                    InvkSMBCtrl.DelayMicroSeconds(10000);
                    SetLed = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x28, 0x04, ref pNull, 0x00);
                    InvkSMBCtrl.DelayMicroSeconds(10000);
                    SetLed = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x28, 0x08, ref pNull, 0x00);
                    InvkSMBCtrl.DelayMicroSeconds(10000);
                }
            }
            else
            {
                SetLed = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x01, ref pNull, 0x00);
                Thread.Sleep(10);
                SetLed = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x02, ref pNull, 0x00);
                Thread.Sleep(10);
                SetLed = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x04, ref pNull, 0x00);
                Thread.Sleep(10);
                SetLed = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x08, ref pNull, 0x00);
            }
            isSetOneDimmFlag = true;
        }

        /// <summary>
        /// Like NewEffect_ControlEachDimm_Wave, but the slot order comes from iSeltevia2DimmOrder.
        /// Slot 1 starts at 0, 2 at base0, 4 at 2 * base0 and 8 at 3 * base0. Duplicate entries
        /// rewrite the same slot, and slots not in the list are not written.
        /// </summary>
        private void NewEffect_ControlEachDimm_WaveEx(Peripheral_LedMode _LMode)
        {
            // Unlike NewEffect_ControlEachDimm_Wave it has no two-controller branch, and it
            // commits all four slot bits even when the list names fewer. An empty list writes no
            // record but still commits and sets isSetOneDimmFlag.
            uint SetLed = 0;
            byte dataLength = 32;
            byte[] bytes = new byte[dataLength];

            PphData.Mode_Sel = 6;//0xE1=0X06
            PphData.wTime_base0 = 400;
            PphData.wTime_base1 = 0;
            PphData.wTime_base2 = 0;
            PphData.wTime_base3 = 0;
            PphData.CtrlVal0 = 7;
            PphData.MaxBrightness = 100;
            PphData.CtrlVal1 = 0x00;//0x32=0x00
            PphData.CtrlOem0 = 0;//0x38=0x00
            PphData.CtrlOem1 = 0;//0x39=0x00

            // 将结构体转换为byte数组
            IntPtr intptr = Marshal.AllocHGlobal(dataLength);

            // base3 is set just before each conversion, so the offset a register gets does not
            // depend on where its entry sits in the list.
            foreach (uint item in iSeltevia2DimmOrder)
            {
                switch (item)
                {
                    case 1:
                        PphData.wTime_base3 = 0;
                        // 将结构体转换为byte数组
                        Marshal.StructureToPtr(PphData, intptr, true);
                        Marshal.Copy(intptr, bytes, 0, dataLength);

                        SetLed = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x20, ref dataLength, bytes, 0x00);
                        break;
                    case 2:
                        PphData.wTime_base3 = PphData.wTime_base0;
                        // 将结构体转换为byte数组
                        Marshal.StructureToPtr(PphData, intptr, true);
                        Marshal.Copy(intptr, bytes, 0, dataLength);

                        SetLed = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x21, ref dataLength, bytes, 0x00);
                        break;
                    case 4:
                        PphData.wTime_base3 = (ushort)(PphData.wTime_base0 * 2);
                        // 将结构体转换为byte数组
                        Marshal.StructureToPtr(PphData, intptr, true);
                        Marshal.Copy(intptr, bytes, 0, dataLength);

                        SetLed = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x22, ref dataLength, bytes, 0x00);
                        break;
                    case 8:
                        PphData.wTime_base3 = (ushort)(PphData.wTime_base0 * 3);
                        // 将结构体转换为byte数组
                        Marshal.StructureToPtr(PphData, intptr, true);
                        Marshal.Copy(intptr, bytes, 0, dataLength);

                        SetLed = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x23, ref dataLength, bytes, 0x00);
                        break;
                    //防呆
                    default:
                        break;
                }
            }
            Marshal.FreeHGlobal(intptr);

            // turn on
            SetLed = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x01, ref pNull, 0x00);
            Thread.Sleep(10);
            SetLed = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x02, ref pNull, 0x00);
            Thread.Sleep(10);
            SetLed = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x04, ref pNull, 0x00);
            Thread.Sleep(10);
            SetLed = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x08, ref pNull, 0x00);
            isSetOneDimmFlag = true;
        }

        private void ResetAllController()
        {
            // Undoes a per-module effect. Register 0x2C goes back to 0x00, where the per-module
            // paths write 0x01. Then a green record with code 1, the code the older-firmware
            // mapping sends when it records Static, is written, and all four slot bits are
            // committed with 0x0F.
            uint rtnVal = 0;
            byte dataLength = 32;
            byte[] bytes = new byte[dataLength];

            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))//if use skx platform. 2018/6/26
            {
                for (byte controler = 0; controler < 2; controler++)
                {
                    InvkSMBCtrl.DelayMicroSeconds(10);
                    rtnVal = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x2C, 0x00, ref pNull, 0x00);
                }
            }
            else
            {
                rtnVal = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x2C, 0x00, ref pNull, 0x00);
            }

            // Load last settings, because last effect may be Breath_Wave_V2
            PphData.Mode_Sel = 0x01;
            // Brightness fields, CtrlOem0, CtrlOem1 and dwColor1 are not reset here and keep their
            // per-module values, such as MaxBrightness 100 after NewEffect_ControlEachDimm_Wave.
            PphData.wTime_base0 = 0;
            PphData.wTime_base1 = 0;
            PphData.wTime_base2 = 0;
            PphData.wTime_base3 = 0;
            PphData.CtrlVal0 = 0x00;
            PphData.CtrlVal1 = 0x00;
            curColor = Color.Green;
            PphData.dwColor0 = (uint)(curColor.ToArgb() & 0x00FFFFFF);

            // 将结构体转换为byte数组
            IntPtr intptr = Marshal.AllocHGlobal(dataLength);
            Marshal.StructureToPtr(PphData, intptr, true);
            Marshal.Copy(intptr, bytes, 0, dataLength);
            Marshal.FreeHGlobal(intptr);

            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
            {
                // On the two-controller path the record goes to slot 0 on both controllers, and
                // each controller then gets the 0x0F commit after a 1 ms wait.
                rtnVal = WriteToMCU4IT8232(0, PphData);
                for (byte controler = 0; controler < 2; controler++)
                {
                    InvkSMBCtrl.DelayMicroSeconds(1000);
                    rtnVal = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x28, 0x0F, ref pNull, 0x00);
                }
            }
            else
            {
                rtnVal = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x20, ref dataLength, bytes, 0x00);
                rtnVal = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x0F, ref pNull, 0x00);
            }
            isSetOneDimmFlag = false;
        }

        private uint SetOneDimmLight(int dimm)
        {
            // Lights one slot red. TurnOffLed first writes and applies black and resets any
            // per-module effect still active. Register 0x2C then gets 0x01, the red code-1 record
            // goes to the chosen register, and only that slot bit is committed. Any dimm other
            // than 1, 2, 4 or 8 writes no record, returns the 0x2C status and still sets
            // isSetOneDimmFlag.
            uint rtn = ERROR_INVALID_OPERATION;
            byte dataLength = 32;
            byte[] bytes = new byte[dataLength];

            // A seven-argument call, so it always writes and applies. It also sets curColor to
            // black and curMode to Static.
            TurnOffLed();
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
            {
                for (byte controler = 0; controler < 2; controler++)
                    rtn = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x2C, 0x01, ref pNull, 0x00);
            }
            else
                rtn = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x2C, 0x01, ref pNull, 0x00);

            // Only the mode code and colour change here. The timings are the zeros TurnOffLed left
            // for Static.
            PphData.Mode_Sel = 0x01;
            PphData.dwColor0 = (uint)(Color.Red.ToArgb() & 0x00FFFFFF);
            // 将结构体转换为byte数组
            IntPtr intptr = Marshal.AllocHGlobal(dataLength);
            Marshal.StructureToPtr(PphData, intptr, true);
            Marshal.Copy(intptr, bytes, 0, dataLength);
            Marshal.FreeHGlobal(intptr);

            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
            {
                // Slots pair with registers 0x20 to 0x23 as in NewEffect_ControlEachDimm_Wave.
                int slot = (dimm == 1) ? 1 : (dimm == 2) ? 3 : (dimm == 4) ? 0 : (dimm == 8) ? 2 : -1;
                // Example: dimm 4 maps to slot 0 and is committed with 0x04 on both controllers,
                // 200 microseconds apart; dimm 3 maps to -1 and writes nothing.
                if (slot >= 0)
                {
                    rtn = WriteToMCU4IT8232(slot, PphData);
                    for (byte controler = 0; controler < 2; controler++)
                    {
                        InvkSMBCtrl.DelayMicroSeconds(200);
                        rtn = InvkSMBCtrl.Skx_SMB_ByteRW(controler, (byte)phDevice, 0x28, (byte)dimm, ref pNull, 0x00);
                    }
                }
            }
            else
            switch (dimm)
            {
                // Each slot bit pairs with one register: 1 with 0x20, 2 with 0x21, 4 with 0x22 and
                // 8 with 0x23. The commit value equals the bit.
                case 1:
                    rtn = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x20, ref dataLength, bytes, 0x00);
                    rtn = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x01, ref pNull, 0x00);
                    break;
                case 2:
                    rtn = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x21, ref dataLength, bytes, 0x00);
                    rtn = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x02, ref pNull, 0x00);
                    break;
                case 4:
                    rtn = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x22, ref dataLength, bytes, 0x00);
                    rtn = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x04, ref pNull, 0x00);
                    break;
                case 8:
                    rtn = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, (byte)0x23, ref dataLength, bytes, 0x00);
                    rtn = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 0x08, ref pNull, 0x00);
                    break;
                //防呆
                default:
                    break;
            }
            // Set even when dimm matched nothing, so the next real mode in SetLedEffect still runs
            // ResetAllController.
            isSetOneDimmFlag = true;
            return rtn;
        }
        #endregion private function
    }//public class Peripherals_UseIT8295
}//namespace Norrano.ULightingEffects.Devices.UseIT8295
