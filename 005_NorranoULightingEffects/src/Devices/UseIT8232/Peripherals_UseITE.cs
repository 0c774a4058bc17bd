/*
 * Drives an LED effect controller through the InvkSMBCtrl bus calls. SetLedEffect turns a
 * requested mode, colour, brightness and speed into timing fields in the shared PphData record,
 * marshals that record to 32 bytes and sends it, and Apply then tells the device to use it. The
 * constructor probes the device first (ActionSelect, then FindIT8295 and its firmware read); those
 * probes may switch phDevice and set bIsWrongVColorModule, and every later call reads both to
 * choose between two transports. The Skx transport sends each record as 16-bit words for
 * first-argument values 0 and 1; the other sends one block write plus MCU_Rw commands. The
 * per-slot effects (staggered wave, single-slot light) write slot blocks one by one and set
 * isSetOneDimmFlag, which later calls check to reset the controller or to hold back a broadcast
 * write.
 */
using System;
using System.Runtime.InteropServices;
using Norrano.ULightingEffects.LED_V4;
using Norrano.ULightingEffects.Utilities;
using System.Drawing;
using System.Threading;
using System.Collections.Generic;
using System.Timers;

namespace Norrano.ULightingEffects.Devices
{
    /// <summary>
    /// Each instance owns one device's effect state in PphData and the cur* fields. Every public
    /// setter reads and updates that state, so each call builds on the one before it.
    /// </summary>
    public class Peripherals_UseITE
    {
        /// <summary>
        /// Win32 error code values, returned by the per-slot public methods; the other methods
        /// return the raw status of the last InvkSMBCtrl call they made.
        /// </summary>
        public const uint ERROR_INVALID_OPERATION = 4317;
        public const uint ERROR_NOT_SUPPORTED = 50;
        public const uint ERROR_SUCCESS = 0x00;
        /// <summary>
        /// Only ever set to 0 in this class. The version gate in SetLedEffect reads the private
        /// iFwVerOnSPD instead, which SetMcuFwVerOnSPD sets.
        /// </summary>
        public uint uFwVerOnSPD { get; set; } = 0;
        /// <summary>
        /// True only when the constructor's FindIT8295 probe, which runs only off the Skx platform,
        /// read one of the accepted chip IDs with a successful status.
        /// </summary>
        public bool bIT8295Exist { get; private set; } = false;
        public bool bInAdvMode { get; set; } = false;
        /// <summary>
        /// Set by ActionSelect when the DDR probe fails but the fallback address answers. From then
        /// on it keeps the Skx word path selected even though phDevice is no longer DDR.
        /// </summary>
        public bool bIsWrongVColorModule { get; private set; } = false;
        /// <summary>
        /// Starts true and only ActionSelect clears it, when the normal probe and any fallback
        /// probe both fail.
        /// </summary>
        public bool bInitSucc { get; private set; } = true;
        public Peripheral_Device phDevice { get; set; }
        public Peripheral_Manufacturer phManufacturer { get; set; }
        /// <summary>
        /// Holds the mode as the caller asked for it (for example Breath_Wave), not the base mode
        /// written to Mode_Sel. DFlash on firmware below 19 is stored as Static.
        /// </summary>
        public Peripheral_LedMode curMode { get; private set; }

        /// <summary>
        /// True after a per-slot write (staggered wave or single-slot light); only
        /// ResetAllController clears it. While it is set, the first SetLedEffect overload skips its
        /// broadcast write.
        /// </summary>
        private bool isSetOneDimmFlag { get; set; }
        /// <summary>
        /// True only when the constructor got LED_Zone 12. It gates the per-slot public methods and
        /// the reset that runs before a mode change.
        /// </summary>
        private bool isNewSelteviaDDR2 { get; set; }
        /// <summary>
        /// Recomputed on every SetLedEffect call; only a Breath_Wave_V2 request sets it. In the
        /// first overload it selects the per-slot wave.
        /// </summary>
        private bool isBreathWaveV2 { get; set; }
        /// <summary>
        /// Slot bits in write order for NewEffect_ControlEachDimm_WaveEx. The default order is 1,
        /// 2, 4, 8.
        /// </summary>
        private List<uint> iSeltevia2DimmOrder { get; set; }

        /// <summary>
        /// Swaps which of the 0x21 and 0x22 block targets receive the 800 and 400 delays in
        /// NewEffect_ControlEachDimm_Wave.
        /// </summary>
        private bool isAmdTrx40{ get; set; }

        /// <summary>
        /// Dummy ref targets for bus calls whose read-back value is not used here. Any call may
        /// overwrite them.
        /// </summary>
        private byte pNull = 0;
        private ushort uNull = 0;
        private uint uMcuOnMBFwVer = 0;
        /// <summary>
        /// Index into LEDTiming.LedBrightness. SetLedEffect caps values above 9, so the range is 0
        /// to 9 when callers pass non-negative values.
        /// </summary>
        private int curBrightness = 9;
        /// <summary>
        /// Row index into the LEDTiming speed tables, capped at 9. It is kept between calls, so a
        /// speed of -1 reuses the last value.
        /// </summary>
        private int curSpeed = 6;
        /// <summary>
        /// Decoded by GetFwVersoin as the low byte times ten plus the high byte. It is only exposed
        /// through GetFwVerOnMcu.
        /// </summary>
        private int iFwVerOnMcu { get; set; } = 0;
        /// <summary>
        /// Compared against 19 in SetLedEffect to decide DFlash support and the Flash timing
        /// layout. It stays 0 until SetMcuFwVerOnSPD is called, so the below-19 paths apply until
        /// then.
        /// </summary>
        private int iFwVerOnSPD { get; set; } = 0;
        /// <summary>
        /// Set from the constructor argument. Together with the device checks, it selects the Skx
        /// word-by-word transport in every bus method.
        /// </summary>
        private bool bUseSkxCpu = false;
        /// <summary>
        /// Set only when DFlash is requested on firmware 19 or later. It selects the DFlash timing
        /// table in the Flash branch.
        /// </summary>
        private bool bDFlash = false;
        private bool bSyncLED = false;
        private string currentPath5 = "";
        /// <summary>
        /// Chip ID read by FindIT8295 and compared against two accepted values.
        /// </summary>
        private ushort uIT8295_ChipId = 0;
        /// <summary>
        /// Kept between calls, so an R, G or B of -1 reuses this colour. TurnOffLed sets it to
        /// black and ResetAllController sets it to green.
        /// </summary>
        private Color curColor = Color.Red;
        /// <summary>
        /// Shared effect record. Every write path marshals it to 32 bytes, so whatever fields were
        /// set last before a write are what the device receives.
        /// </summary>
        private PeripheralsUseIT8295_DataFormat PphData;
        /// <summary>
        /// Its Elapsed handler re-sends the current effect through pphSyncTimer_Tick. SetLedEffect
        /// stops the timer when it is enabled.
        /// </summary>
        private System.Timers.Timer pphSyncTimer = new System.Timers.Timer();

        /// <summary>
        /// The order of steps matters. bUseSkxCpu and phDevice must be set before ActionSelect
        /// runs, and ActionSelect must run before FindIT8295, because it may switch phDevice to the
        /// PCIe SSD card and set bIsWrongVColorModule, which the probe then uses to choose its
        /// path.
        /// </summary>
        public Peripherals_UseITE(Peripheral_Device _dev, Peripheral_Manufacturer _mft, int LED_Zone, bool _bSkxPlatf, bool bIsAmdTrx40 = false)
        {
            uFwVerOnSPD = 0;
            phDevice = _dev;
            phManufacturer = _mft;
            bUseSkxCpu = _bSkxPlatf;
            bIT8295Exist = false;
            bInAdvMode = false;
            bIsWrongVColorModule = false;
            bInitSucc = true;
            curMode = Peripheral_LedMode.Static;
            isSetOneDimmFlag = false;
            isNewSelteviaDDR2 = false;
            isBreathWaveV2 = false;
            iSeltevia2DimmOrder = new List<uint> { 1, 2, 4, 8 };
            // Builds a bit mask with one bit per LED zone, 2^LED_Zone minus 1. For example, 5
            // zones give 0x1F (31) and 12 zones give 0xFFF (4095). A count of 0 gives 0. A
            // negative count gives 0 before the decrement, which then wraps to 0xFFFFFFFF.
            uint _unValid = (uint)Math.Pow(2, LED_Zone);
            _unValid--;

            // Builds the initial record holding the zone mask. Nothing is sent to the device here;
            // the first transfer happens on the first SetLedEffect call.
            PphData = new PeripheralsUseIT8295_DataFormat(_unValid, 0, 1, 50, 0, 0xFF0000, 0, 0, 0, 0, 0, 0, 0, 0, 0);
            // The return status is discarded; bInitSucc, bIsWrongVColorModule and phDevice record
            // the outcome. isAmdTrx40 is stored only afterwards, which ActionSelect does not need.
            ActionSelect();
            isAmdTrx40 = bIsAmdTrx40;
            if (!_bSkxPlatf)
            {
                // Runs off the Skx platform only. On Skx, bIT8295Exist stays false and the
                // firmware version is not read here.
                bIT8295Exist = FindIT8295();
            }
            // Attaches the handler that re-applies the current effect; see pphSyncTimer_Tick.
            pphSyncTimer.Elapsed += new ElapsedEventHandler(pphSyncTimer_Tick);
            // A count of 12 selects the per-slot layout and 5 clears it. Any other count keeps the
            // false value set above.
            if (LED_Zone == 12)
                isNewSelteviaDDR2 = true;
            else if (LED_Zone == 5)
                isNewSelteviaDDR2 = false;
        }

        /// <summary>
        /// This overload takes the extra bSync1 flag and has the per-slot Breath_Wave_V2 path. R,
        /// G, B, _Brig and _Speed of -1 keep their stored values, and KeepCurrentMode keeps
        /// Mode_Sel, so a call with all -1 re-sends the current effect with recomputed timings.
        /// Returns the status of the last bus call.
        /// </summary>
        public uint SetLedEffect(Peripheral_LedMode _LMode, int R, int G, int B, int _Brig, int _Speed, bool bSync1, bool bApply = true)
        {
            uint _status = 0;
            int _era = 0;
            // Cleared on each call; only a Breath_Wave_V2 request below sets it again.
            isBreathWaveV2 = false;

            // Stops the re-send timer. Nothing in this method starts it again.
            if (pphSyncTimer.Enabled)
                pphSyncTimer.Stop();
            bSyncLED = bSync1;
            if (_LMode != Peripheral_LedMode.KeepCurrentMode)
            {
                bDFlash = false;
                curMode = _LMode;
                // Leaving a per-slot effect: ResetAllController turns async mode off, writes a
                // static green record and clears isSetOneDimmFlag, so the broadcast write at the
                // end runs again. It also sets curColor to green, so a call with a colour of -1
                // then gets green.
                if (isSetOneDimmFlag == true && isNewSelteviaDDR2 == true)
                    ResetAllController();
                // Firmware 19 or later supports DFlash as a Flash variant; below 19, DFlash falls
                // back to Static and curMode records Static. In both cases the Mono, Breath and V2
                // modes map onto their base mode, and every other mode is written as its own enum
                // value.
                if (iFwVerOnSPD >= 19)
                {
                    switch (_LMode)
                    {
                        case Peripheral_LedMode.DFlash:
                            bDFlash = true;
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Flash;
                            break;
                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Wave;
                            break;
                        case Peripheral_LedMode.Breath_Wave_V2:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Wave;
                            isBreathWaveV2 = true;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Meteor;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Ripple;
                            break;
                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
                else
                {
                    switch (_LMode)
                    {
                        case Peripheral_LedMode.DFlash:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Static;
                            curMode = Peripheral_LedMode.Static;
                            break;
                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Wave;
                            break;
                        case Peripheral_LedMode.Breath_Wave_V2:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Wave;
                            isBreathWaveV2 = true;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Meteor;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Ripple;
                            break;
                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
            }

            // All three channels must be given to change the colour; a single -1 keeps curColor.
            // Color.FromArgb throws for values outside 0 to 255. ToArgb packs 0xAARRGGBB and the
            // mask drops the alpha byte, so (255, 128, 0) gives 0xFF8000.
            if (R != -1 && G != -1 && B != -1)
                curColor = Color.FromArgb(R, G, B);
            PphData.dwColor0 = (uint)(curColor.ToArgb() & 0x00FFFFFF);
            // Only Ripple_Mono copies the colour into dwColor1. For plain Ripple, dwColor1 keeps
            // whatever value it held before.
            if (_LMode == Peripheral_LedMode.Ripple_Mono)
                PphData.dwColor1 = PphData.dwColor0;
            // Values above 9 are capped to 9. Values below 0 other than -1 are not filtered here
            // and go straight into the table index.
            if (_Brig != -1)
            {
                if (_Brig > 9)
                    _Brig = 9;
                curBrightness = _Brig; // match to LedTiming.cs curBrightness
                PphData.MaxBrightness = LEDTiming.LedBrightness[curBrightness];
            }
            // Speed is capped at 9 the same way, and it selects the row of each timing table
            // below.
            if (_Speed != -1)
            {
                curSpeed = _Speed > 9 ? 9 : _Speed;
            }
            // The timing fields are chosen by the base mode now in Mode_Sel, so KeepCurrentMode
            // recomputes the kept mode. A mode with no case below leaves the timing fields from
            // the previous call.
            switch ((Peripheral_LedMode)PphData.Mode_Sel)
            {
                case Peripheral_LedMode.Static:
                    PphData.wTime_base0 = 0;
                    PphData.wTime_base1 = 0;
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;
                    PphData.CtrlVal0 = 0;
                    PphData.CtrlVal1 = 0;
                    break;
                case Peripheral_LedMode.Pulse:
                    // Both bases subtract half of the first table column. With a row of 1000 and
                    // 1600, _u32Base is 1000 minus 500, which is 500, and _u32Base1 is 1600 minus
                    // 500, which is 1100.
                    ushort _u32Base = (ushort)(LEDTiming.DDR_PluseTiming[curSpeed, 0] - LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2);
                    ushort _u32Base1 = (ushort)(LEDTiming.DDR_PluseTiming[curSpeed, 1] - LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2);
                    ushort _precentCC = 0;
                    // Speeds 0 to 7 subtract 220 from the base and allow brightness down to 0;
                    // speed 8 subtracts 120 and speed 9 subtracts 100, both with a floor of 1.
                    // Continuing the example at speed 6, _precentCC is 280. The ushort casts wrap
                    // if the base is smaller than the amount subtracted.
                    switch (curSpeed)
                    {
                        case 0:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 1:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 2:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 3:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 4:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 5:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 6:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 7:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 8:
                            _precentCC = ((ushort)(_u32Base - 120));
                            PphData.MinBrightness = 1;
                            break;
                        default:
                            _precentCC = ((ushort)(_u32Base - 100));
                            PphData.MinBrightness = 1;
                            break;
                    }
                    // Example result: wTime_base0 is 500, wTime_base1 is 1100 minus 280, which is
                    // 820, and wTime_base2 is 500 plus 140, which is 640.
                    PphData.wTime_base0 = _u32Base;
                    PphData.wTime_base1 = (ushort)(_u32Base1 - _precentCC);
                    PphData.wTime_base2 = (ushort)(_u32Base + _precentCC / 2);
                    PphData.wTime_base3 = 0;
                    PphData.CtrlVal0 = 0;
                    PphData.CtrlVal1 = 0;
                    _era = (PphData.wTime_base0 + PphData.wTime_base1 + PphData.wTime_base2 * 2) * 8;
                    break;
                case Peripheral_LedMode.Flash:
                    // From firmware 19, the record uses three fields, the second being the gap
                    // between the first two table columns; a row of 100, 300, 900 gives 100, 200,
                    // 900. CtrlOem0 is 1 for Flash and 2 for DFlash. Older firmware gets two
                    // fields, taken from column 0 and column 2.
                    if (iFwVerOnSPD >= 19)
                    {
                        if (bDFlash)
                        {
                            PphData.wTime_base0 = (ushort)LEDTiming.DDR_DFlashTiming[curSpeed, 0];
                            PphData.wTime_base1 = (ushort)(LEDTiming.DDR_DFlashTiming[curSpeed, 1] - LEDTiming.DDR_DFlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (ushort)LEDTiming.DDR_DFlashTiming[curSpeed, 2];
                            PphData.wTime_base3 = 0;
                            PphData.CtrlVal0 = 0;
                            PphData.CtrlVal1 = 1;
                            PphData.CtrlOem0 = 2;
                        }
                        else
                        {
                            PphData.wTime_base0 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 0];
                            PphData.wTime_base1 = (ushort)(LEDTiming.DDR_FlashTiming[curSpeed, 1] - LEDTiming.DDR_FlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 2];
                            PphData.wTime_base3 = 0;
                            PphData.CtrlVal0 = 0;
                            PphData.CtrlVal1 = 1;
                            PphData.CtrlOem0 = 1;
                        }
                        _era = ((PphData.wTime_base2) * 8);
                    }
                    else
                    {
                        PphData.wTime_base0 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 0];
                        PphData.wTime_base1 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 2];
                        PphData.wTime_base2 = 0;
                        PphData.wTime_base3 = 0;
                        PphData.CtrlVal0 = 0;
                        PphData.CtrlVal1 = 1;
                        _era = PphData.wTime_base1 * 8;
                    }
                    break;
                // Both bases take the same table value, and only CtrlVal0 is set among the control
                // fields.
                case Peripheral_LedMode.ColorCycle:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_CycleTiming[curSpeed];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_CycleTiming[curSpeed];
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;
                    PphData.CtrlVal0 = 7;
                    _era = ((PphData.wTime_base0 * 7) * 8);
                    break;
                case Peripheral_LedMode.Wave:
                    // Layouts other than the 12-zone one always get the table-driven wave.
                    if (isNewSelteviaDDR2 == false)
                    {
                        PphData.wTime_base0 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 0];
                        PphData.wTime_base1 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 1];
                        PphData.wTime_base2 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 2];
                        PphData.wTime_base3 = 0;
                        PphData.CtrlVal0 = 7;
                        // CtrlVal1 is 0 for plain Wave, whether requested or kept, and 1 for
                        // Breath_Wave and Breath_Wave_V2. A kept Breath_Wave still gives 1,
                        // because curMode holds Breath_Wave.
                        if (_LMode == Peripheral_LedMode.Wave || (_LMode == Peripheral_LedMode.KeepCurrentMode && curMode == Peripheral_LedMode.Wave))
                            PphData.CtrlVal1 = 0;
                        else
                            PphData.CtrlVal1 = 1;
                        _era = 8000;
                    }
                    else
                    {
                        // 12-zone Breath_Wave_V2 path: it turns async mode on (for both
                        // first-argument values on Skx), waits 10 ms, then writes each slot its
                        // own delayed wave. That sets isSetOneDimmFlag, so the broadcast write at
                        // the end is skipped and does not overwrite the per-slot data.
                        if (isBreathWaveV2 == true)
                        {
                            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
                            {
                                for (byte i = 0; i < 2; i++)
                                {
                                    InvkSMBCtrl.DelayMicroSeconds(200);
                                    _status = InvkSMBCtrl.Skx_SMB_ByteRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_ASYNC_LED_ENABLE, (byte)0x01, ref pNull, 0);
                                }
                            }
                            else
                            {
                                _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_ASYNC_LED_ENABLE, 0x01, ref pNull, 0, 0);
                            }
                            Thread.Sleep(10);
                            NewEffect_ControlEachDimm_Wave(_LMode);
                        }
                        else
                        {
                            PphData.wTime_base0 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 0];
                            PphData.wTime_base1 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 1];
                            PphData.wTime_base2 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 2];
                            PphData.wTime_base3 = 0;
                            PphData.CtrlVal0 = 7;
                            if (_LMode == Peripheral_LedMode.Wave || (_LMode == Peripheral_LedMode.KeepCurrentMode && curMode == Peripheral_LedMode.Wave))
                                PphData.CtrlVal1 = 0;
                            else
                                PphData.CtrlVal1 = 1;
                            _era = 8000;
                        }
                    }
                    break;
                case Peripheral_LedMode.Meteor:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 0];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 1];
                    PphData.wTime_base2 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 2];
                    PphData.wTime_base3 = 0;
                    // CtrlVal0 is 7 for Meteor and 0 for Meteor_Mono. KeepCurrentMode leaves it as
                    // the last request set it.
                    if (_LMode == Peripheral_LedMode.Meteor)
                        PphData.CtrlVal0 = 7;
                    else if (_LMode != Peripheral_LedMode.KeepCurrentMode)
                        PphData.CtrlVal0 = 0;
                    _era = 8000;
                    break;
                case Peripheral_LedMode.Ripple:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 0];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 1];
                    PphData.wTime_base2 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 2];
                    PphData.wTime_base3 = 0;
                    // Same rule as Meteor: 7 for Ripple, 0 for Ripple_Mono, and unchanged when the
                    // mode is kept.
                    if (_LMode == Peripheral_LedMode.Ripple)
                        PphData.CtrlVal0 = 7;
                    else if (_LMode != Peripheral_LedMode.KeepCurrentMode)
                        PphData.CtrlVal0 = 0;
                    _era = 8000;
                    break;
            }

            // Skipped while a per-slot effect is active, so the broadcast block does not replace
            // the slot data. With bApply false the record is written but the device is not told to
            // use it yet.
            if (isSetOneDimmFlag == false)// not set one dimm
            {
                _status = WriteToMCU();
                if (bApply)
                    _status = Apply();
            }
            

            return _status;
        }

        
        /// <summary>
        /// Uses the same mapping as the overload above but has no bSync1 and no per-slot wave.
        /// Breath_Wave_V2 still sets isBreathWaveV2 yet gets the table-driven wave, and the write
        /// at the end runs even when isSetOneDimmFlag is set. A call with seven arguments ending in
        /// a bool, like TurnOffLed and pphSyncTimer_Tick, binds here, because C# prefers the
        /// overload that needs no default argument filled in.
        /// </summary>
        public uint SetLedEffect(Peripheral_LedMode _LMode, int R, int G, int B, int _Brig, int _Speed, bool bApply = true)
        {
            uint _status = 0;
            int _era = 0;
            isBreathWaveV2 = false;

            if (pphSyncTimer.Enabled)
                pphSyncTimer.Stop();
            if (_LMode != Peripheral_LedMode.KeepCurrentMode)
            {
                bDFlash = false;
                curMode = _LMode;
                // Resets before a new mode, as in the other overload. This also sets curColor to
                // green.
                if(isSetOneDimmFlag == true && isNewSelteviaDDR2 == true)
                    ResetAllController();
                if (iFwVerOnSPD >= 19)
                {
                    switch (_LMode)
                    {
                        case Peripheral_LedMode.DFlash:
                            bDFlash = true;
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Flash;
                            break;
                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Wave;
                            break;
                        case Peripheral_LedMode.Breath_Wave_V2:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Wave;
                            isBreathWaveV2 = true;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Meteor;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Ripple;
                            break;
                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
                else
                {
                    switch (_LMode)
                    {
                        case Peripheral_LedMode.DFlash:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Static;
                            curMode = Peripheral_LedMode.Static;
                            break;
                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Wave;
                            break;
                        case Peripheral_LedMode.Breath_Wave_V2:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Wave;
                            isBreathWaveV2 = true;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Meteor;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Ripple;
                            break;
                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
            }

            // A single -1 among the three channels keeps the whole stored colour.
            if (R != -1 && G != -1 && B != -1)
                curColor = Color.FromArgb(R, G, B);
            PphData.dwColor0 = (uint)(curColor.ToArgb() & 0x00FFFFFF);
            if (_LMode == Peripheral_LedMode.Ripple_Mono)
                PphData.dwColor1 = PphData.dwColor0;
            if (_Brig != -1)
            {
                if (_Brig > 9)
                    _Brig = 9;
                curBrightness = _Brig; // match to LedTiming.cs curBrightness
                PphData.MaxBrightness = LEDTiming.LedBrightness[curBrightness];
            }
            if (_Speed != -1)
            {
                curSpeed = _Speed > 9 ? 9 : _Speed;
            }
            switch ((Peripheral_LedMode)PphData.Mode_Sel)
            {
                case Peripheral_LedMode.Static:
                    PphData.wTime_base0 = 0;
                    PphData.wTime_base1 = 0;
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;
                    PphData.CtrlVal0 = 0;
                    PphData.CtrlVal1 = 0;
                    break;
                case Peripheral_LedMode.Pulse:
                    ushort _u32Base = (ushort)(LEDTiming.DDR_PluseTiming[curSpeed, 0] - LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2);
                    ushort _u32Base1 = (ushort)(LEDTiming.DDR_PluseTiming[curSpeed, 1] - LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2);
                    ushort _precentCC = 0;
                    switch (curSpeed)
                    {
                        case 0:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 1:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 2:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 3:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 4:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 5:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 6:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 7:
                            _precentCC = ((ushort)(_u32Base - 220));
                            PphData.MinBrightness = 0;
                            break;
                        case 8:
                            _precentCC = ((ushort)(_u32Base - 120));
                            PphData.MinBrightness = 1;
                            break;
                        default:
                            _precentCC = ((ushort)(_u32Base - 100));
                            PphData.MinBrightness = 1;
                            break;
                    }
                    PphData.wTime_base0 = _u32Base;
                    PphData.wTime_base1 = (ushort)(_u32Base1 - _precentCC);
                    PphData.wTime_base2 = (ushort)(_u32Base + _precentCC / 2);
                    PphData.wTime_base3 = 0;
                    PphData.CtrlVal0 = 0;
                    PphData.CtrlVal1 = 0;
                    _era = (PphData.wTime_base0 + PphData.wTime_base1 + PphData.wTime_base2 * 2) * 8;
                    break;
                case Peripheral_LedMode.Flash:
                    if (iFwVerOnSPD >= 19)
                    {
                        if (bDFlash)
                        {
                            PphData.wTime_base0 = (ushort)LEDTiming.DDR_DFlashTiming[curSpeed, 0];
                            PphData.wTime_base1 = (ushort)(LEDTiming.DDR_DFlashTiming[curSpeed, 1] - LEDTiming.DDR_DFlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (ushort)LEDTiming.DDR_DFlashTiming[curSpeed, 2];
                            PphData.wTime_base3 = 0;
                            PphData.CtrlVal0 = 0;
                            PphData.CtrlVal1 = 1;
                            PphData.CtrlOem0 = 2;
                        }
                        else
                        {
                            PphData.wTime_base0 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 0];
                            PphData.wTime_base1 = (ushort)(LEDTiming.DDR_FlashTiming[curSpeed, 1] - LEDTiming.DDR_FlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 2];
                            PphData.wTime_base3 = 0;
                            PphData.CtrlVal0 = 0;
                            PphData.CtrlVal1 = 1;
                            PphData.CtrlOem0 = 1;
                        }
                        _era = ((PphData.wTime_base2) * 8);
                    }
                    else
                    {
                        PphData.wTime_base0 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 0];
                        PphData.wTime_base1 = (ushort)LEDTiming.DDR_FlashTiming[curSpeed, 2];
                        PphData.wTime_base2 = 0;
                        PphData.wTime_base3 = 0;
                        PphData.CtrlVal0 = 0;
                        PphData.CtrlVal1 = 1;
                        _era = PphData.wTime_base1 * 8;
                    }
                    break;
                case Peripheral_LedMode.ColorCycle:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_CycleTiming[curSpeed];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_CycleTiming[curSpeed];
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;
                    PphData.CtrlVal0 = 7;
                    _era = ((PphData.wTime_base0 * 7) * 8);
                    break;
                case Peripheral_LedMode.Wave:
                    
                     // Unlike the first overload, the 12-zone layout also gets this table-driven
                     // wave here.
                     PphData.wTime_base0 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 0];
                     PphData.wTime_base1 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 1];
                     PphData.wTime_base2 = (ushort)LEDTiming.DDR_WaveTiming[curSpeed, 2];
                     PphData.wTime_base3 = 0;
                     PphData.CtrlVal0 = 7;
                     if (_LMode == Peripheral_LedMode.Wave || (_LMode == Peripheral_LedMode.KeepCurrentMode && curMode == Peripheral_LedMode.Wave))
                         PphData.CtrlVal1 = 0;
                     else
                         PphData.CtrlVal1 = 1;
                     _era = 8000;
                    
                    break;
                case Peripheral_LedMode.Meteor:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 0];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 1];
                    PphData.wTime_base2 = (ushort)LEDTiming.DDR_MeteorTiming[curSpeed, 2];
                    PphData.wTime_base3 = 0;
                    // Gives the same result as the other overload's chained test: a kept mode
                    // leaves CtrlVal0 alone.
                    if (_LMode != Peripheral_LedMode.KeepCurrentMode)
                    {
                        if (_LMode == Peripheral_LedMode.Meteor)
                            PphData.CtrlVal0 = 7;
                        else
                            PphData.CtrlVal0 = 0;
                    }
                    _era = 8000;
                    break;
                case Peripheral_LedMode.Ripple:
                    PphData.wTime_base0 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 0];
                    PphData.wTime_base1 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 1];
                    PphData.wTime_base2 = (ushort)LEDTiming.DDR_RippleTiming[curSpeed, 2];
                    PphData.wTime_base3 = 0;
                    if (_LMode != Peripheral_LedMode.KeepCurrentMode)
                    {
                        if (_LMode == Peripheral_LedMode.Ripple)
                            PphData.CtrlVal0 = 7;
                        else
                            PphData.CtrlVal0 = 0;
                    }
                    _era = 8000;
                    break;
            }
            // Always writes, even with isSetOneDimmFlag set. A per-slot effect then stays flagged
            // although the device has received the broadcast block.
            _status = WriteToMCU();
            if (bApply)
                _status = Apply();
            return _status;
        }

        /// <summary>
        /// Sends a black static effect through the seven-argument overload with bApply true.
        /// Brightness and speed keep their stored values, and curColor becomes black, so a later
        /// call with a colour of -1 stays dark. On the 12-zone layout after a per-slot effect, the
        /// reset inside SetLedEffect runs first.
        /// </summary>
        public uint TurnOffLed()
        {
            uint _status = 0;

            _status = SetLedEffect(Peripheral_LedMode.Static, 0, 0, 0, -1, -1, true);

            return _status;
        }

        /// <summary>
        /// Returns the version decoded by GetFwVersoin. It is 0 if the probe failed, was skipped on
        /// Skx, or read 0.
        /// </summary>
        public int GetFwVerOnMcu()
        {
            return iFwVerOnMcu;
        }

        /// <summary>
        /// Feeds the firmware gate in SetLedEffect. The cast to int keeps the bits, so a value
        /// above int.MaxValue becomes negative and counts as below 19.
        /// </summary>
        public void SetMcuFwVerOnSPD(uint _uFwVer)
        {
            this.iFwVerOnSPD = (int)_uFwVer;
        }

        /// <summary>
        /// Mask 0x0F selects all four slots, the same bits 0x01, 0x02, 0x04 and 0x08 the per-slot
        /// methods use one at a time. The Skx path sends it for first-argument values 0 and 1 with
        /// a delay before each, and returns the second status.
        /// </summary>
        public uint Apply()
        {
            uint _status = 0;

            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
            {
                for (byte i = 0; i < 2; i++)
                {
                    InvkSMBCtrl.DelayMicroSeconds(10000);
                    _status = InvkSMBCtrl.Skx_SMB_ByteRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x0F, ref pNull, 0);
                }
            }
            else
            {
                _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, 0x0F, ref pNull, 0, 0);
            }
            

            return _status;
        }

        /// <summary>
        /// Sends the save command with argument 0. On the Skx path it is sent twice, for 0 and 1
        /// with no delay, and the second status is returned; otherwise it is sent once.
        /// </summary>
        public uint SaveSetting()
        {
            uint _status = 0;



            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
            {
                _status = InvkSMBCtrl.Skx_SMB_ByteRW(0, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_LED_SAVE_CONFIG, 0, ref pNull, 0);
                _status = InvkSMBCtrl.Skx_SMB_ByteRW(1, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_LED_SAVE_CONFIG, 0, ref pNull, 0);
            }
            else
                _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_LED_SAVE_CONFIG, (Byte)0x00, ref pNull, 0, 0);

            return _status;
        }

        /// <summary>
        /// Works only on the 12-zone layout. Elsewhere it returns ERROR_INVALID_OPERATION without
        /// touching the device.
        /// </summary>
        public uint SetOneDimmLight4Seltevia2(int dimm)
        {
            uint _status = ERROR_INVALID_OPERATION;
            if (isNewSelteviaDDR2 == true)
            {
                _status = SetOneDimmLight(dimm);
            }
            return _status;
        }

        /// <summary>
        /// Stores the caller's list object, not a copy, so later changes to that list change the
        /// order. Null is accepted here. Only NewEffect_ControlEachDimm_WaveEx reads the list.
        /// </summary>
        public uint SetDimmOrder4Seltevia2(List<uint> order)
        {
            uint _status = ERROR_INVALID_OPERATION;
            if (isNewSelteviaDDR2 == true)
            {
                iSeltevia2DimmOrder = order;
                _status = ERROR_SUCCESS;
            }
            return _status;
        }

        /// <summary>
        /// Public way to leave a per-slot effect. It does nothing unless a per-slot effect is
        /// active on the 12-zone layout.
        /// </summary>
        public void ResetOneDimeController()
        {
            if (isSetOneDimmFlag == true && isNewSelteviaDDR2 == true)
                ResetAllController();
        }

        /// <summary>
        /// Reads a 16-bit version word and decodes it into iFwVerOnMcu. On the Skx path both
        /// first-argument values read into the same variable, so the second read's value and status
        /// are the ones used.
        /// </summary>
        private void GetFwVersoin() // get SPD DDR module frm version
        {
            uint _status = 0;
            byte _dataLen = (byte)4;
            byte _fwSubVer = 0x00;
            byte[] _fwVer = new byte[_dataLen];
            ushort _fwVerInt = 0;

            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
            {
                Thread.Sleep(200);
                _status = InvkSMBCtrl.Skx_SMB_WordRW(0, (byte)phDevice, 0xEC, 0x00, ref _fwVerInt, 1);
                Thread.Sleep(200);
                _status = InvkSMBCtrl.Skx_SMB_WordRW(1, (byte)phDevice, 0xEC, 0x00, ref _fwVerInt, 1);
            }
            else
            {
                _status = InvkSMBCtrl.SMB_Word_RW((byte)phDevice, 0xEB, 1, 0, ref _fwVerInt);
            }

            // A failed read is logged and leaves iFwVerOnMcu unchanged.
            if (_status != 0)
            {
                LogFile.wrLog("[err_152]: Peripherals_UseIT8232.GetFwVersoin() fail.", true);
                return;
            }

            // Decodes the version as the low byte times ten plus the high byte, so 0x0302 gives 2
            // × 10 + 3 = 23. A word of 0 leaves the old value.
            if (_fwVerInt != 0)
            {
                _fwSubVer = (byte)(_fwVerInt >> 8);
                iFwVerOnMcu = (_fwVerInt & 0xFF) * 10 + _fwSubVer;
            }
        }

        /// <summary>
        /// Reads the chip ID and returns true only when the read succeeded and the ID is one of the
        /// two accepted values. On success it also reads the firmware version through GetFwVersoin.
        /// </summary>
        private bool FindIT8295()
        {
            bool _bGigaDevice = false;
            uint _status = 0;
            byte _fwSubVer = 0x00;

            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
            {
                
                Thread.Sleep(500);
                _status = InvkSMBCtrl.Skx_SMB_WordRW(0, (byte)phDevice, (byte)0xED, 0x00, ref uIT8295_ChipId, 1);
                Thread.Sleep(500);
                _status = InvkSMBCtrl.Skx_SMB_WordRW(1, (byte)phDevice, (byte)0xED, 0x00, ref uIT8295_ChipId, 1);
                uIT8295_ChipId = 0x9562;
            }
            else
            {
                _status = InvkSMBCtrl.SMB_Word_RW((byte)phDevice, 0xED, 1, 0, ref uIT8295_ChipId);
            }


            // A failed read gives false, whatever the ID variable holds.
            if (_status == 0)
            {
                _bGigaDevice = (uIT8295_ChipId == 0x9562);
                if (!_bGigaDevice)
                    _bGigaDevice = (uIT8295_ChipId == 0x3282);
                if (_bGigaDevice == true)
                    GetFwVersoin();
            }
            else
                _bGigaDevice = false;

            return _bGigaDevice;
        }

        /// <summary>
        /// Probes the device. When the probe fails for a DDR device with the manufacturer checked
        /// below, it retries at the PCIe SSD card address. If that retry succeeds, phDevice is
        /// switched and bIsWrongVColorModule is set, so every later command goes to the new address
        /// and, on Skx, stays on the word path. Returns the last probe status; bInitSucc records
        /// the outcome.
        /// </summary>
        private uint ActionSelect()
        {
            uint _status = 0;

            // Unlike the other methods, only DDR takes this branch, because bIsWrongVColorModule
            // is still false when the constructor calls this method.
            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR))
            {
                _status = InvkSMBCtrl.Skx_SMB_ByteRW(0, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_CHECK_ACTION, 0, ref pNull, 0);
                // The second index is probed only if the first answered. If the second fails,
                // bInitSucc stays true and its status is returned.
                if (_status == 0)
                    _status = InvkSMBCtrl.Skx_SMB_ByteRW(1, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_CHECK_ACTION, 0, ref pNull, 0);
                else
                {
                    if (phManufacturer == Peripheral_Manufacturer.VColor) // Solve the situation: Wrong HW design on VColor SSD Module Spring 2020.
                    {
                        _status = InvkSMBCtrl.Skx_SMB_ByteRW(0, (byte)Peripheral_Device.PCIe_SSD_Card, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_CHECK_ACTION, 0, ref pNull, 0);
                        if (_status == 0)
                        {
                            // The switch is decided by the first fallback probe; the second
                            // fallback probe's status is only returned.
                            _status = InvkSMBCtrl.Skx_SMB_ByteRW(1, (byte)Peripheral_Device.PCIe_SSD_Card, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_CHECK_ACTION, 0, ref pNull, 0);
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
                // The non-Skx probe sends 0xE1 with 1. A matching DDR device that does not answer
                // is retried at 0xCC, and success switches phDevice to PCIe_SSD_Card as above.
                _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0xE1, (Byte)0x01, ref pNull, 0, 0);
                if (_status != 0)
                {
                    if (phDevice == Peripheral_Device.DDR && phManufacturer == Peripheral_Manufacturer.VColor) // Solve the situation: Wrong HW design on VColor SSD Module Spring 2020.
                    {
                        _status = InvkSMBCtrl.MCU_Rw(0xCC, 0xE1, (Byte)0x01, ref pNull, 0, 0);
                        if (_status == 0)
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

            return _status;
        }

        /// <summary>
        /// Sends PphData as one 32-byte record, either word by word on the Skx path or as a single
        /// block.
        /// </summary>
        private uint WriteToMCU()
        {
            uint _status = 0;
            byte _dataLen = 32;
            byte[] _data32 = new byte[_dataLen];
            byte[] _regOffset32 = { 0x20, 0x21, 0x22 };
            // The unmanaged buffer is 32 bytes, so the marshalled layout of the record has to fit
            // in 32 bytes; Copy then always takes exactly 32.
            IntPtr _pb = Marshal.AllocHGlobal(_dataLen);

            Marshal.StructureToPtr(PphData, _pb, true);
            Marshal.Copy(_pb, _data32, 0, _dataLen);
            Marshal.FreeHGlobal(_pb);

            // Skx path: for first-argument values 0 and 1, SET_LED_INFO with 0 starts the record.
            // Then 16 words follow, each after a delay: the first sent with DATA_MIN and the other
            // 15 with DATA_MAX.
            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
            {
                for (byte i = 0; i < 2; i++)
                {
                    _status = InvkSMBCtrl.Skx_SMB_WordRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_SET_LED_INFO, 0x00, ref uNull, 0);
                    for (int j = 0; j < 32; j += 2)
                    {
                        // Pairs the bytes big-endian, so bytes 0x12 then 0x34 become the word
                        // 0x1234.
                        ushort _writeValue = 0;
                        _writeValue = _data32[j + 0];
                        _writeValue <<= 8;
                        _writeValue += _data32[j + 1];
                        InvkSMBCtrl.DelayMicroSeconds(500);
                        if (j == 0)
                        {
                            _status = InvkSMBCtrl.Skx_SMB_WordRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_SET_LED_DATA_MIN, _writeValue, ref uNull, 0);
                            if (_status != 0)
                            {
                                LogFile.wrLog("[err_736]: WriteToMCU(), SMB_Word_RW fail.", true);
                                // The break leaves only this index's word loop. The next index
                                // still runs, and the status returned is that of the last call
                                // made.
                                break;
                            }

                        }
                        else
                        {
                            _status = InvkSMBCtrl.Skx_SMB_WordRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_SET_LED_DATA_MAX, _writeValue, ref uNull, 0);
                            if (_status != 0)
                            {
                                LogFile.wrLog("[err_737]: WriteToMCU(), SMB_Word_RW fail.", true);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Other paths send all 32 bytes in one block call with 0x20, the target that
                // SetOneDimmLight pairs with slot mask 0x01.
                _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, _regOffset32[0], ref _dataLen, _data32, 0, 0);
            }

            return _status;
        }

        /// <summary>
        /// On the Skx path, writes a record to one slot by addressing each word. For every even
        /// byte offset j it sends SET_LED_INFO with (dimm &lt;&lt; 8) | j, then the data word with
        /// DATA_MIN; for example, slot 3 at offset 4 gives 0x0304.
        /// </summary>
        private uint WriteToMCU4IT8232(int dimm, PeripheralsUseIT8295_DataFormat pphData)
        {
            uint _status = 0;
            byte _dataLen = 32;
            byte[] _data32 = new byte[_dataLen];
            IntPtr _pb = Marshal.AllocHGlobal(_dataLen);
            ushort _writeValue = 0;

            Marshal.StructureToPtr(pphData, _pb, true);
            Marshal.Copy(_pb, _data32, 0, _dataLen);
            Marshal.FreeHGlobal(_pb);

            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
            {
                for (byte i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 32; j += 2)
                    {
                        _writeValue = 0;
                        _writeValue = (ushort)dimm;
                        _writeValue <<= 8;
                        _writeValue += (ushort)j;
                        _status = InvkSMBCtrl.Skx_SMB_WordRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_SET_LED_INFO, _writeValue, ref uNull, 0);
                        if (_status != 0)
                        {
                            LogFile.wrLog("[err_736]: WriteToMCU4IT8232(), SMB_Word_RW fail.", true);
                            // A failed step stops this index's loop. The next index still runs.
                            break;
                        }
                        InvkSMBCtrl.DelayMicroSeconds(100);
                        _writeValue = 0;
                        _writeValue = _data32[j + 0];
                        _writeValue <<= 8;
                        _writeValue += _data32[j + 1];
                        _status = InvkSMBCtrl.Skx_SMB_WordRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_SET_LED_DATA_MIN, _writeValue, ref uNull, 0);
                        if (_status != 0)
                        {
                            LogFile.wrLog("[err_736]: WriteToMCU4IT8232(), SMB_Word_RW fail.", true);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Off the Skx path, the record goes in one block with 0x20.
                _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x20, ref _dataLen, _data32, 0, 0);
            }

            return _status;
        }

        /// <summary>
        /// Writes and applies in one step: the same transfer as WriteToMCU, then the apply command
        /// with mask 0x01 only if the transfer succeeded; otherwise the failure is logged. On the
        /// Skx path, the status from index 0 is overwritten by the one from index 1.
        /// </summary>
        private uint PphApply()
        {
            uint _status = 0;
            byte _dataLen = 32;
            byte[] _data32 = new byte[_dataLen];
            byte[] _regOffset32 = { 0x20, 0x21, 0x22 };
            IntPtr _pb = Marshal.AllocHGlobal(_dataLen);

            Marshal.StructureToPtr(PphData, _pb, true);
            Marshal.Copy(_pb, _data32, 0, _dataLen);
            Marshal.FreeHGlobal(_pb);

            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
            {
                for (byte i = 0; i < 2; i++)
                {
                    _status = InvkSMBCtrl.Skx_SMB_WordRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_SET_LED_INFO, 0x00, ref uNull, 0);
                    for (int j = 0; j < 32; j += 2)
                    {
                        ushort _writeValue = 0;
                        _writeValue = _data32[j + 0];
                        _writeValue <<= 8;
                        _writeValue += _data32[j + 1];
                        InvkSMBCtrl.DelayMicroSeconds(500);
                        if (j == 0)
                        {
                            _status = InvkSMBCtrl.Skx_SMB_WordRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_SET_LED_DATA_MIN, _writeValue, ref uNull, 0);
                            if (_status != 0)
                            {
                                LogFile.wrLog("[err_716]: PphApply(), SMB_Word_RW fail.", true);
                                break;
                            }

                        }
                        else
                        {
                            _status = InvkSMBCtrl.Skx_SMB_WordRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_SET_LED_DATA_MAX, _writeValue, ref uNull, 0);
                            if (_status != 0)
                            {
                                LogFile.wrLog("[err_717]: PphApply(), SMB_Word_RW fail.", true);
                                break;
                            }
                        }
                    }
                    if (_status == 0)
                    {
                        InvkSMBCtrl.DelayMicroSeconds(200);
                        _status = InvkSMBCtrl.Skx_SMB_ByteRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x01, ref pNull, 0);
                    }
                    else
                        LogFile.wrLog("[err_126]: PphApply() fail.", true);
                }
            }
            else
            {
                _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x20, ref _dataLen, _data32, 0, 0);
                if (_status == 0)
                {
                    _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x01, ref pNull, 0, 0);
                }
                else
                    LogFile.wrLog("[err_127]: PphApply() fail.", true);
            }

            return _status;
        }

        /// <summary>
        /// Re-sends the current effect. KeepCurrentMode and the -1 values keep mode, colour,
        /// brightness and speed, and the final true binds to bApply in the seven-parameter
        /// overload, so the effect is also applied. The returned status is not checked.
        /// </summary>
        private void pphSyncTimer_Tick(Object source, ElapsedEventArgs e)
        {
            
            uint _status = SetLedEffect(Peripheral_LedMode.KeepCurrentMode, -1, -1, -1, -1, -1, true);
            LogFile.wrLog("[msg_844]: pphSyncTimer_Tick() is called.", false);
        }

        /// <summary>
        /// Writes the same wave to four slots, with a staggered start held in wTime_base3 as a
        /// multiple of the 400 base: 0, 800, 400 and 1200 in write order. It then applies each slot
        /// with masks 0x01, 0x02, 0x04 and 0x08 and sets isSetOneDimmFlag.
        /// </summary>
        private void NewEffect_ControlEachDimm_Wave(Peripheral_LedMode _LMode) // Only ControlMode Effect(Breath Wave Set) is effective.
        {
            uint _status = 0;
            byte _dataLen = 32;
            byte[] _data32 = new byte[_dataLen];

            // Fixed values replace the table timing, and MaxBrightness becomes 100. That value
            // stays in PphData until a later call passes a brightness.
            PphData.Mode_Sel = (byte)Peripheral_LedMode.Wave;
            PphData.wTime_base0 = 400;
            PphData.wTime_base1 = 0;
            PphData.wTime_base2 = 0;
            PphData.wTime_base3 = 0;
            PphData.CtrlVal0 = 7;
            PphData.MaxBrightness = 100;

            PphData.CtrlVal1 = 0;
            PphData.CtrlOem0 = 0;
            PphData.CtrlOem1 = 0;
            // One buffer serves all four records and is freed after the last one; _data32 is
            // refreshed from it before each block write.
            IntPtr _pb = Marshal.AllocHGlobal(_dataLen);
            Marshal.StructureToPtr(PphData, _pb, true);
            Marshal.Copy(_pb, _data32, 0, _dataLen);

            // First record, with delay 0, goes to Skx slot index 1 or to block target 0x20.
            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
                WriteToMCU4IT8232(1, PphData);
            else
                _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x20, ref _dataLen, _data32, 0, 0);
            
            // Delay 800 (400 × 2) goes to Skx slot 3, or to 0x21, or to 0x22 when isAmdTrx40 is
            // set.
            PphData.wTime_base3 = (ushort)(PphData.wTime_base0 * 2);

            Marshal.StructureToPtr(PphData, _pb, true);
            Marshal.Copy(_pb, _data32, 0, _dataLen);
            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
                WriteToMCU4IT8232(3, PphData);
            else
            {
                if (isAmdTrx40 == true)
                    _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x22, ref _dataLen, _data32, 0, 0);
                else
                    _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x21, ref _dataLen, _data32, 0, 0);
            }
            
            // Delay 400 goes to Skx slot 0, or to 0x22, or to 0x21 when isAmdTrx40 is set. The
            // 0x21 and 0x22 pair thus receives the opposite delays to the step above.
            PphData.wTime_base3 = PphData.wTime_base0;

            Marshal.StructureToPtr(PphData, _pb, true);
            Marshal.Copy(_pb, _data32, 0, _dataLen);
            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
                WriteToMCU4IT8232(0, PphData);
            else
            {
                if (isAmdTrx40 == true)
                    _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x21, ref _dataLen, _data32, 0, 0);
                else
                    _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x22, ref _dataLen, _data32, 0, 0);
            }

            // Delay 1200 (400 × 3) goes to Skx slot 2 or to block target 0x23.
            PphData.wTime_base3 = (ushort)(PphData.wTime_base0 * 3);
            Marshal.StructureToPtr(PphData, _pb, true);
            Marshal.Copy(_pb, _data32, 0, _dataLen);
            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
                WriteToMCU4IT8232(2, PphData);
            else
                _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x23, ref _dataLen, _data32, 0, 0);

            Marshal.FreeHGlobal(_pb);
            // Applies the slots one mask at a time, with a delay after each; the Skx path does
            // this for both first-argument values.
            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
            {
                for (byte i = 0; i < 2; i++)
                {
                    _status = InvkSMBCtrl.Skx_SMB_ByteRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x01, ref pNull, 0);
                    InvkSMBCtrl.DelayMicroSeconds(10000);
                    _status = InvkSMBCtrl.Skx_SMB_ByteRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x02, ref pNull, 0);
                    InvkSMBCtrl.DelayMicroSeconds(10000);
                    _status = InvkSMBCtrl.Skx_SMB_ByteRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x04, ref pNull, 0);
                    InvkSMBCtrl.DelayMicroSeconds(10000);
                    _status = InvkSMBCtrl.Skx_SMB_ByteRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x08, ref pNull, 0);
                    InvkSMBCtrl.DelayMicroSeconds(10000);
                }
               
            }
            else
            {
                _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x01, ref pNull, 0, 0);
                Thread.Sleep(10);
                _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x02, ref pNull, 0, 0);
                Thread.Sleep(10);
                _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x04, ref pNull, 0, 0);
                Thread.Sleep(10);
                _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x08, ref pNull, 0, 0);
            }
            

            // Marks the per-slot state, so the first SetLedEffect overload skips its broadcast
            // write and the next mode change resets the controller.
            isSetOneDimmFlag = true;
        }

        /// <summary>
        /// The same staggered wave, but slots are written in the order held in iSeltevia2DimmOrder.
        /// The delay depends on the slot bit, not on the list position: 1 gives 0, 2 gives 400, 4
        /// gives 800 and 8 gives 1200. Unknown values are skipped, and duplicates are written
        /// again. This method only uses the non-Skx block path.
        /// </summary>
        private void NewEffect_ControlEachDimm_WaveEx(Peripheral_LedMode _LMode) // Only ControlMode Effect(Breath Wave Set) is effective.
        {
            uint _status = 0;
            byte _dataLen = 32;
            byte[] _data32 = new byte[_dataLen];

            // Uses the same fixed wave record as NewEffect_ControlEachDimm_Wave, including
            // MaxBrightness 100.
            PphData.Mode_Sel = (byte)Peripheral_LedMode.Wave;
            PphData.wTime_base0 = 400;
            PphData.wTime_base1 = 0;
            PphData.wTime_base2 = 0;
            PphData.wTime_base3 = 0;
            PphData.CtrlVal0 = 7;
            PphData.MaxBrightness = 100;

            PphData.CtrlVal1 = 0;
            PphData.CtrlOem0 = 0;
            PphData.CtrlOem1 = 0;
            IntPtr _pb = Marshal.AllocHGlobal(_dataLen);

            // Each slot's record is marshalled just before its block write, because wTime_base3
            // changes per slot.
            foreach(uint dimm in iSeltevia2DimmOrder)
            {
                switch(dimm)
                {
                    case 1:
                        PphData.wTime_base3 = 0;
                        Marshal.StructureToPtr(PphData, _pb, true);
                        Marshal.Copy(_pb, _data32, 0, _dataLen);
                        _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x20, ref _dataLen, _data32, 0, 0);
                        break;
                    case 2:
                        PphData.wTime_base3 = (ushort)(PphData.wTime_base0);
                        Marshal.StructureToPtr(PphData, _pb, true);
                        Marshal.Copy(_pb, _data32, 0, _dataLen);
                        _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x21, ref _dataLen, _data32, 0, 0);
                        break;
                    case 4:
                        PphData.wTime_base3 = (ushort)(PphData.wTime_base0 * 2);
                        Marshal.StructureToPtr(PphData, _pb, true);
                        Marshal.Copy(_pb, _data32, 0, _dataLen);
                        _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x22, ref _dataLen, _data32, 0, 0);
                        break;
                    case 8:
                        PphData.wTime_base3 = (ushort)(PphData.wTime_base0 * 3);
                        Marshal.StructureToPtr(PphData, _pb, true);
                        Marshal.Copy(_pb, _data32, 0, _dataLen);
                        _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x23, ref _dataLen, _data32, 0, 0);
                        break;
                    default:
                        break;
                }
            }
            
            Marshal.FreeHGlobal(_pb);
            // The apply masks go out in the fixed order 0x01 to 0x08 whatever the list order is,
            // and an empty list still applies all four.
            _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x01, ref pNull, 0, 0);
            Thread.Sleep(10);
            _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x02, ref pNull, 0, 0);
            Thread.Sleep(10);
            _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x04, ref pNull, 0, 0);
            Thread.Sleep(10);
            _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x08, ref pNull, 0, 0);

            isSetOneDimmFlag = true;
        }

        /// <summary>
        /// Returns the controller to one shared static effect. It turns async mode off, writes a
        /// static green record (to slot 0 on Skx, otherwise through 0x20), applies all four slots
        /// with 0x0F and clears isSetOneDimmFlag. It changes curColor, so a caller that passes a
        /// colour of -1 afterwards gets green.
        /// </summary>
        private void ResetAllController()
        {
            uint _status = 0;
            byte _dataLen = 32;
            byte[] _data32 = new byte[_dataLen];

            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
            {
                for (byte i = 0; i < 2; i++)
                {
                    InvkSMBCtrl.DelayMicroSeconds(10);
                    _status = InvkSMBCtrl.Skx_SMB_ByteRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_ASYNC_LED_ENABLE, (byte)0x00, ref pNull, 0);
                }
            }
            else
            {
                _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_ASYNC_LED_ENABLE, 0x00, ref pNull, 0, 0);
            }
            
            PphData.Mode_Sel = (byte)Peripheral_LedMode.Static;
            PphData.wTime_base0 = 0;
            PphData.wTime_base1 = 0;
            PphData.wTime_base2 = 0;
            PphData.wTime_base3 = 0;
            PphData.CtrlVal0 = 0;
            PphData.CtrlVal1 = 0;
            curColor = Color.Green;
            PphData.dwColor0 = (uint)(curColor.ToArgb() & 0x00FFFFFF);
            IntPtr _pb = Marshal.AllocHGlobal(_dataLen);

            Marshal.StructureToPtr(PphData, _pb, true);
            Marshal.Copy(_pb, _data32, 0, _dataLen);
            Marshal.FreeHGlobal(_pb);

            if (bUseSkxCpu == true && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule == true))
            {
                _status = WriteToMCU4IT8232(0, PphData);

                for (byte i = 0; i < 2; i++)
                {
                    InvkSMBCtrl.DelayMicroSeconds(1000);
                    _status = InvkSMBCtrl.Skx_SMB_ByteRW(i, (byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x0F, ref pNull, 0);
                }
            }
            else
            {
                _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x20, ref _dataLen, _data32, 0, 0);
                // The non-Skx path applies with the raw command 0x28 and mask 0x0F.
                _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, (Byte)0x0F, ref pNull, 0, 0);
            }

            
            isSetOneDimmFlag = false;
        }

        /// <summary>
        /// Lights one slot red when given slot bit 1, 2, 4 or 8. It turns all LEDs off, turns async
        /// mode on, writes a static red record to that slot's block target and applies that slot's
        /// mask, using the MCU_Rw and block calls without a Skx branch. Any other value writes no
        /// slot, still sets isSetOneDimmFlag, and returns the async call's status.
        /// </summary>
        private uint SetOneDimmLight(int dimm) // Set the LED light of a single dimm
        {
            uint _status = ERROR_INVALID_OPERATION;
            byte _dataLen = 32;
            byte[] _data32 = new byte[_dataLen];

            // TurnOffLed runs the full SetLedEffect path first, including any reset, and leaves
            // curColor black; only dwColor0 is set to red below.
            TurnOffLed();
            _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_ASYNC_LED_ENABLE, (Byte)0x01, ref pNull, 0, 0);

            // Only Mode_Sel and the colour change here. The timing and control fields keep the
            // all-zero values from TurnOffLed's Static pass.
            PphData.Mode_Sel = (byte)Peripheral_LedMode.Static;
            PphData.dwColor0 = 0xFF0000;
            IntPtr _pb = Marshal.AllocHGlobal(_dataLen);

            Marshal.StructureToPtr(PphData, _pb, true);
            Marshal.Copy(_pb, _data32, 0, _dataLen);
            Marshal.FreeHGlobal(_pb);
            switch(dimm)
            {
                case 1:
                    {
                        _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x20, ref _dataLen, _data32, 0, 0);
                        _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x01, ref pNull, 0, 0);
                    }
                    break;
                case 2:
                    {
                        _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x21, ref _dataLen, _data32, 0, 0);
                        _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x02, ref pNull, 0, 0);
                    }
                    break;
                case 4:
                    {
                        _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x22, ref _dataLen, _data32, 0, 0);
                        _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x04, ref pNull, 0, 0);
                    }
                    break;
                case 8:
                    {
                        _status = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x23, ref _dataLen, _data32, 0, 0);
                        _status = InvkSMBCtrl.MCU_Rw((byte)phDevice, (byte)SkxDeviceCmd.GigaDevice_CMD_DEV_APPLY_LED_INFO, (Byte)0x08, ref pNull, 0, 0);
                    }
                    break;
                default:
                    break;
            }
            // Set for every input value, so the next mode change on the 12-zone layout resets the
            // controller.
            isSetOneDimmFlag = true;

            return _status;
        }

    }
}
