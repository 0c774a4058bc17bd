/*
 * Drives the LED effect of one device through InvkSMBCtrl calls. Those calls take one of two
 * routes: a two-channel word and byte route, used on the Skx platform with a DDR target or when a
 * VColor module was found at the alternate address, or a single MCU_Rw, SMB_Word_RW or block call.
 * The constructor first probes the device with ActionSelect, which may retarget phDevice. Off the
 * Skx platform it then checks the chip id and reads the firmware version, and that version later
 * decides how requested modes map to device modes. SetLedEffect turns a mode, color, brightness
 * and speed into the PphData record, using timings from the LEDTiming tables. WriteToMCU marshals
 * that record to 32 bytes and sends it, and Apply follows when bApply is true. The record and the
 * last color, brightness, speed and mode persist between calls, so -1 arguments and
 * KeepCurrentMode reuse earlier values.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Drawing;
using LedLib2.IT8295;
using LedLib2.LED_V4;

using Norrano.ULightingEffects.Devices;
using Peripheral_Device = Norrano.ULightingEffects.Devices.UseIT8295.Peripheral_Device;
using Peripheral_Manufacturer = Norrano.ULightingEffects.Devices.UseIT8295.Peripheral_Manufacturer;

namespace LedLib2
{
    /// <summary>
    /// Holds one device's LED state between calls: the effect record, last color, brightness, speed
    /// and mode. Every public call depends on the constructor having run ActionSelect first,
    /// because phDevice and bIsWrongVColorModule, which it may change, pick the address and route
    /// of every later transfer.
    /// </summary>
    public class Peripherals_UseIT8295
    {
        #region Constants ..
        /// <summary>
        /// Status values follow Win32 error code numbering; only ERROR_SUCCESS is tested in this
        /// class, as the success result of InvkSMBCtrl calls.
        /// </summary>
        public const uint ERROR_INVALID_OPERATION = 0x10DD;
        public const uint ERROR_NOT_SUPPORTED = 0x32;
        public const uint ERROR_SUCCESS = 0;
        #endregion

        #region Variables ..
        /// <summary>
        /// Scratch targets for the ref parameter of write calls; whatever the call stores in them
        /// is not read back here.
        /// </summary>
        private byte pNull;
        private UInt16 uNull;
        private UInt32 uMcuOnMBFwVer;
        /// <summary>
        /// Decimal firmware version built in GetFwVersoin from the version word. It stays 0 when
        /// the probe is skipped or fails, which sends SetLedEffect down its pre-19 mode mapping.
        /// </summary>
        private int iFwVerOnMcu;

        private bool bUseSkxCpu;
        /// <summary>
        /// Set only when DFlash is requested on firmware 19 or later, where DFlash and Flash share
        /// the Flash mode byte; it picks the double-flash timing table and CtrlOem0 value. Each
        /// explicit mode clears it, KeepCurrentMode keeps it.
        /// </summary>
        private bool bDFlash;
        private bool bSyncLED;

        /// <summary>
        /// Start values used until a call passes a brightness or speed other than -1; both are row
        /// indexes into tables with rows 0 to 9.
        /// </summary>
        private Int32 curBrightness = 9;
        private Int32 curSpeed = 6;

        private UInt16 uIT8295_ChipId;
        /// <summary>
        /// Effect record sent to the device. WriteToMCU marshals it into 32 bytes, so its layout
        /// must fit that size. Fields the current mode does not set keep whatever an earlier call
        /// left in them.
        /// </summary>
        private PeripheralsUseIT8295_DataFormat PphData;
        private string currentPath5 = "";

        private Color curColor = Color.Red;

        /// <summary>
        /// Elapsed is wired to pphSyncTimer_Tick in the constructor; SetLedEffect stops the timer
        /// on entry so no tick runs while the record is rebuilt.
        /// </summary>
        private System.Timers.Timer pphSyncTimer = new System.Timers.Timer();
        #endregion

        #region Properties ..

        /// <summary>
        /// Get/Set firmware version which had be written in SPD of the DRAM module that being used.
        /// </summary>
        public UInt32 uFwVerOnSPD { get; set; }


        /// <summary>
        /// Indicate whether DRAM module being used is with IT8295, true. Else, false.
        /// </summary>
        public bool bIT8295Exist { get; private set; }


        /// <summary>
        /// Indicate whether DRAM module being used is in exclusive mode, true. Else, false.
        /// </summary>
        public bool bInAdvMode { get; set; }


        /// <summary>
        /// Indicate whether a VColor module was detected at the 2ep ssd address instead of the DRAM one. True, if yes.
        /// </summary>
        public bool bIsWrongVColorModule { get; private set; }


        /// <summary>
        /// True, if object is well initialized. Else, asseted in false.
        /// </summary>
        public bool bInitSucc { get; private set; }


        /// <summary>
        /// Device to be tune its LED.
        /// </summary>
        public Peripheral_Device phDevice { get; set; }


        /// <summary>
        /// DRAM module manufacturer.
        /// </summary>
        public Peripheral_Manufacturer phManufacturer { get; set; }


        /// <summary>
        /// Current LED mode in use.
        /// </summary>
        public Peripheral_LedMode curMode { get; private set; }


        #endregion

        /// <summary>
        /// Order matters: ActionSelect runs first and may switch phDevice to the SSD card value and
        /// set bIsWrongVColorModule, so the chip probe and every later write go to whichever
        /// address answered. Results are reported through bInitSucc and bIT8295Exist rather than
        /// exceptions; ActionSelect's status code is discarded.
        /// </summary>
        public Peripherals_UseIT8295(Peripheral_Device _dev, Peripheral_Manufacturer _mft, int LED_Zone, bool _bSkxPlatf, string _curPath)
        {
            uFwVerOnSPD = 0;
            phDevice = _dev;
            phManufacturer = _mft;
            bUseSkxCpu = _bSkxPlatf;
            bIT8295Exist = false;
            bInAdvMode = false;
            bIsWrongVColorModule = false;
            // Starts true and is cleared only inside ActionSelect, when neither the requested
            // address nor the VColor fallback answers.
            bInitSucc = true;
            currentPath5 = _curPath;

            curMode = Peripheral_LedMode.Static;
            // One bit per LED zone, built from a double and cast to uint: LED_Zone = 5 gives 2^5 −
            // 1 = 31, binary 11111; LED_Zone = 0 gives 0.
            uint uColor = (uint)((Math.Pow(2, LED_Zone) - 1));
            PphData = new PeripheralsUseIT8295_DataFormat(uColor, 0, 1, 0x32, 0, Convert.ToUInt32(0xff0000), 0, 0, 0, 0, 0, 0, 0, 0, 0);
            
            ActionSelect();

            // On the Skx platform the chip probe is skipped, so bIT8295Exist stays false and
            // iFwVerOnMcu stays 0.
            if (!_bSkxPlatf)
            {
                bIT8295Exist = FindIT8295();
            }
            // System.Timers.Timer raises Elapsed on a thread pool thread unless
            // SynchronizingObject is set, so the handler's SetLedEffect call runs off the caller's
            // thread.
            pphSyncTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.pphSyncTimer_Tick);
        }


        #region API ..

        /// <summary>
        /// Set LED effect type for DRAM module. Ex. wave, meteor ... etc.
        /// </summary>
        /// <param name="_LMode">Effect type to be set.</param>
        /// <param name="R">Red color element.</param>
        /// <param name="G">Green color element.</param>
        /// <param name="B">Blue color element.</param>
        /// <param name="_Brig">Value for brightness, in range of 0~9.</param>
        /// <param name="_Speed">Value for speed/time unit, in range of 0~9.</param>
        /// <param name="bSync1">Sync state to be remembered.</param>
        /// <param name="bApply">If true, selected effet will immidiatly apply to DRAM module.</param>
        /// <returns></returns>
        public UInt32 SetLedEffect(Peripheral_LedMode _LMode, int R, int G, int B, int _Brig, int _Speed, bool bSync1, bool bApply = true)
        {
            // Each call rebuilds PphData from the stored state plus the given arguments, then
            // sends it with WriteToMCU. With exactly seven arguments C# binds to the other
            // overload, because it prefers the candidate that needs no default argument filled in.
            // This overload is chosen only when eight arguments are passed or bSync1 is named.
            UInt32 uRet = ERROR_SUCCESS;

            // Reupdate timer if necessary
            if (pphSyncTimer.Enabled) pphSyncTimer.Stop();

            bSyncLED = bSync1;

            // KeepCurrentMode leaves Mode_Sel, curMode and bDFlash as they were, so only color,
            // brightness and speed can change; pphSyncTimer_Tick passes it with every other
            // argument -1.
            if (_LMode != Peripheral_LedMode.KeepCurrentMode)
            {
                bDFlash = false;
                curMode = _LMode;

                // curMode keeps the requested mode, while Mode_Sel holds the byte sent to the
                // device, which is a different mode for some requests. For example, Breath_Wave is
                // stored in curMode but sent as Breath_Mono.
                if (iFwVerOnMcu >= 19)
                {
                    switch (_LMode)
                    {
                        // From firmware 19 on, DFlash is sent as Flash with bDFlash set, and the
                        // Flash timing branch below then picks the double-flash table.
                        case Peripheral_LedMode.DFlash:
                            bDFlash = true;
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Flash;
                            break;
                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Breath_Mono;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Meteor_CyclingMono;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Ripple_Cycling;
                            break;
                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
                else
                {
                    // Before firmware 19, DFlash falls back to Pulse on the device and curMode
                    // reports Static rather than DFlash; the other three substitutions match the
                    // newer branch.
                    switch (_LMode)
                    {
                        case Peripheral_LedMode.DFlash:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Pulse;
                            curMode = Peripheral_LedMode.Static;
                            break;
                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Breath_Mono;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Meteor_CyclingMono;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Ripple_Cycling;
                            break;
                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
            }

            // All three components must differ from -1 for the color to change; a single -1 keeps
            // the previous color. Color.FromArgb throws ArgumentException for a component outside
            // 0 to 255.
            if (R != -1 && G != -1 && B != -1)
                curColor = Color.FromArgb(R, G, B);

            // Convert current color to not included Alpha channel.
            PphData.dwColor0 = (uint)(curColor.ToArgb() & 0x00FFFFFF);

            // Only an explicit Ripple_Mono request copies the primary color into dwColor1;
            // KeepCurrentMode leaves dwColor1 as the last call set it. Color example: R = 255, G =
            // 128, B = 0 gives ToArgb 0xFFFF8000, masked to 0x00FF8000 in dwColor0.
            if (_LMode == Peripheral_LedMode.Ripple_Mono)
            {
                PphData.dwColor1 = PphData.dwColor0;
            }
            // Only the upper bound is clamped, so callers must pass 0 to 9 or -1. The value
            // indexes MCU_8295.LedBrightness and is kept for later calls that pass -1.
            if (_Brig != -1)
            {
                if (_Brig > 9) _Brig = 9;

                curBrightness = _Brig;
                PphData.MaxBrightness = MCU_8295.LedBrightness[curBrightness];
            }

            // Same rule for speed: 12 becomes 9, and -1 keeps the stored speed, which selects the
            // row of every LEDTiming table below.
            if (_Speed != -1)
                curSpeed = ((_Speed > 9) ? 9 : _Speed);
    
            // Switched on the device mode byte, not the requested mode, so substituted modes get
            // their target's timings. Modes with no case here, such as Off or Breath_Mono, resend
            // the timing and control fields left by the previous call.
            switch ((Peripheral_LedMode)PphData.Mode_Sel)
            {
                // Static clears all four time bases and both control values.
                case Peripheral_LedMode.Static:

                    PphData.wTime_base0 = 0;
                    PphData.wTime_base1 = 0;
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;

                    PphData.CtrlVal0 = 0;
                    PphData.CtrlVal1 = 0;

                    break;
                case Peripheral_LedMode.Pulse:

                     // Pulse timing halves column 0 of the speed row and takes that half off both
                     // columns. For a row holding 1000 and 3000: bri_t0 = 1000 − 500 = 500 and
                     // bri_t1 = 3000 − 500 = 2500.
                     UInt16 bri_t0 = (UInt16)(LEDTiming.DDR_PluseTiming[curSpeed, 0] - (LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2));
                     UInt16 bri_t1 = (UInt16)(LEDTiming.DDR_PluseTiming[curSpeed, 1] - (LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2));
                     UInt16 bri_t2 = 0;

                     // Speeds 0 to 7 take 220 off bri_t0 and use minimum brightness 0; speed 8
                     // takes 120 and speed 9 takes 100, both with minimum brightness 1. The UInt16
                     // casts are unchecked by default, so bri_t0 must be at least the amount
                     // subtracted for the result to stay meaningful.
                     switch (curSpeed)
                     {
                         case 0:
                             bri_t2 = (UInt16)(bri_t0 - 220);
                             PphData.MinBrightness = 0;
                             break;
                         case 1:
                             bri_t2 = (UInt16)(bri_t0 - 220);
                             PphData.MinBrightness = 0;
                             break;
                         case 2:
                             bri_t2 = (UInt16)(bri_t0 - 220);
                             PphData.MinBrightness = 0;
                             break;
                         case 3:
                             bri_t2 = (UInt16)(bri_t0 - 220);
                             PphData.MinBrightness = 0;
                             break;
                         case 4:
                             bri_t2 = (UInt16)(bri_t0 - 220);
                             PphData.MinBrightness = 0;
                             break;
                         case 5:
                             bri_t2 = (UInt16)(bri_t0 - 220);
                             PphData.MinBrightness = 0;
                             break;
                         case 6:
                             bri_t2 = (UInt16)(bri_t0 - 220);
                             PphData.MinBrightness = 0;
                             break;
                         case 7:
                             bri_t2 = (UInt16)(bri_t0 - 220);
                             PphData.MinBrightness = 0;
                             break;
                         case 8:
                             bri_t2 = (UInt16)(bri_t0 - 120);
                             PphData.MinBrightness = 1;
                             break;
                         default:
                             bri_t2 = (UInt16)(bri_t0 - 100);
                             PphData.MinBrightness = 1;
                             break;
                     }

                     // Continuing the example at speed 0: bri_t2 = 500 − 220 = 280, so the bases
                     // become 500, 2500 − 280 = 2220 and 500 + 140 = 640, with base 3 at 0.
                     PphData.wTime_base0 = bri_t0;
                     PphData.wTime_base1 = (UInt16)(bri_t1 - bri_t2);
                     PphData.wTime_base2 = (UInt16)(bri_t0 + (bri_t2 / 2));
                     PphData.wTime_base3 = 0;

                     PphData.CtrlVal0 = 0;
                     PphData.CtrlVal1 = 0;

                    break;
                case Peripheral_LedMode.Flash:
                    // Firmware 19 and later send three time bases, the second as the gap between
                    // columns 1 and 0, and set CtrlOem0. Older firmware sends columns 0 and 2 only
                    // and leaves CtrlOem0 as it was.
                    if (iFwVerOnMcu >= 19)
                    {
                        if (bDFlash)
                        {
                            PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_DFlashTiming[curSpeed, 0]);
                            // For a row holding 100, 400 and 900, this gives bases 100, 300 and
                            // 900.
                            PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_DFlashTiming[curSpeed, 1] - LEDTiming.DDR_DFlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (UInt16)(LEDTiming.DDR_DFlashTiming[curSpeed, 2]);
                            PphData.wTime_base3 = 0;

                            // Control double flashing mode.
                            PphData.CtrlVal0 = 0;
                            PphData.CtrlVal1 = 1; 
                            // Both flash variants send the same Flash mode byte, so the DFlash
                            // table and CtrlOem0 = 2, against 1 for single flash, are what
                            // separate them on the device.
                            PphData.CtrlOem0 = 2;
                        }
                        else
                        {
                            PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_FlashTiming[curSpeed, 0]);
                            PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_FlashTiming[curSpeed, 1] - LEDTiming.DDR_FlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (UInt16)(LEDTiming.DDR_FlashTiming[curSpeed, 2]);
                            PphData.wTime_base3 = 0;

                            // Control flashing.
                            PphData.CtrlVal0 = 0;
                            PphData.CtrlVal1 = 1; 
                            PphData.CtrlOem0 = 1;
                        }
                    }
                    else
                    {
                        // Older firmware path: base 1 takes column 2 directly rather than a
                        // difference, and base 2 is zero.
                        PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_FlashTiming[curSpeed, 0]);
                        PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_FlashTiming[curSpeed, 2]);
                        PphData.wTime_base2 = 0;
                        PphData.wTime_base3 = 0;

                        // Control flashing.
                        PphData.CtrlVal0 = 0;
                        PphData.CtrlVal1 = 1;
                    }
                    break;
                case Peripheral_LedMode.ColorCycle:
                    // Color cycle uses one table value for both first bases; only CtrlVal0 is
                    // written, so CtrlVal1 keeps its previous value.
                    PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_CycleTiming[curSpeed]);
                    PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_CycleTiming[curSpeed]);
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;

                    // Control cycling transition.
                    PphData.CtrlVal0 = 7;
                    break;
                case Peripheral_LedMode.Wave:

                    PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_WaveTiming [curSpeed, 0]);
                    PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_WaveTiming [curSpeed, 1]);
                    PphData.wTime_base2 = (UInt16)(LEDTiming.DDR_WaveTiming [curSpeed, 2]);
                    PphData.wTime_base3 = 0;

                    // Control forward/backward wave.
                    PphData.CtrlVal0 = 7;

                    // With KeepCurrentMode the direction follows curMode, which still holds the
                    // last explicit mode; any other request that lands in this case gets the
                    // backward value 1.
                    if (_LMode == Peripheral_LedMode.Wave
                        || (_LMode == Peripheral_LedMode.KeepCurrentMode
                        && curMode == Peripheral_LedMode.Wave))
                        PphData.CtrlVal1 = 0;   // Forward wave.
                    else
                        PphData.CtrlVal1 = 1;   // Backward wave.
                    break;
                case Peripheral_LedMode.Meteor:

                    // Meteor and Ripple read three columns of their speed row. CtrlVal0 carries
                    // the direction: 7 for the plain mode and 0 for any other explicit request
                    // that maps here.
                    PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_MeteorTiming[curSpeed, 0]);
                    PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_MeteorTiming[curSpeed, 1]);
                    PphData.wTime_base2 = (UInt16)(LEDTiming.DDR_MeteorTiming[curSpeed, 2]);
                    PphData.wTime_base3 = 0;

                    // KeepCurrentMode keeps the previous direction, as in the other overload.
                    if (_LMode == Peripheral_LedMode.Meteor)
                        PphData.CtrlVal0 = 7;   // Forward direction.
                    else if (_LMode != Peripheral_LedMode.KeepCurrentMode)
                        PphData.CtrlVal0 = 0;   // Backward direction.
                    break;
                case Peripheral_LedMode.Ripple:

                    PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_RippleTiming[curSpeed, 0]);
                    PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_RippleTiming[curSpeed, 1]);
                    PphData.wTime_base2 = (UInt16)(LEDTiming.DDR_RippleTiming[curSpeed, 2]);
                    PphData.wTime_base3 = 0;

                    // Same direction rule as Meteor: a KeepCurrentMode call writes no value, so
                    // CtrlVal0 keeps the direction from the last explicit call.
                    if (_LMode == Peripheral_LedMode.Ripple)
                        PphData.CtrlVal0 = 7;   // Forward direction.
                    else if (_LMode != Peripheral_LedMode.KeepCurrentMode)
                        PphData.CtrlVal0 = 0;   // Backward direction.
                    break;
            }

            // When bApply is true, the returned status is Apply's alone and WriteToMCU's result is
            // replaced. Otherwise the write status is returned and the device gets the record
            // without the 0x28 call.
            uRet = WriteToMCU();

            if (bApply)
                uRet = Apply();

            return uRet;
        }


        /// <summary>
        /// Set LED effect type for DRAM module. Ex. wave, meteor ... etc.
        /// </summary>
        /// <param name="_LMode">Effect type to be set.</param>
        /// <param name="R">Red color element.</param>
        /// <param name="G">Green color element.</param>
        /// <param name="B">Blue color element.</param>
        /// <param name="_Brig">Value for brightness, in range of 0~9.</param>
        /// <param name="_Speed">Value for speed/time unit, in range of 0~9.</param>
        /// <param name="bApply">If true, selected effet will immidiatly apply to DRAM module.</param>
        /// <returns></returns>
        public UInt32 SetLedEffect(Peripheral_LedMode _LMode, int R, int G, int B, int _Brig, int _Speed, bool bApply = true)
        {
            // TurnOffLed and pphSyncTimer_Tick pass seven arguments and so reach this overload.
            UInt32 uRet = ERROR_SUCCESS;

            // Reupdate timer if necessary
            if (pphSyncTimer.Enabled) pphSyncTimer.Stop();

            // This overload does not touch bSyncLED. Otherwise it matches the overload above.
            if (_LMode != Peripheral_LedMode.KeepCurrentMode)
            {
                bDFlash = false;
                curMode = _LMode;

                if (iFwVerOnMcu >= 19)
                {
                    switch (_LMode)
                    {
                        case Peripheral_LedMode.DFlash:
                            bDFlash = true;
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Flash;
                            break;
                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Breath_Mono;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Meteor_CyclingMono;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Ripple_Cycling;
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
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Pulse;
                            curMode = Peripheral_LedMode.Static;
                            break;
                        case Peripheral_LedMode.Breath_Wave:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Breath_Mono;
                            break;
                        case Peripheral_LedMode.Meteor_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Meteor_CyclingMono;
                            break;
                        case Peripheral_LedMode.Ripple_Mono:
                            PphData.Mode_Sel = (byte)Peripheral_LedMode.Ripple_Cycling;
                            break;
                        default:
                            PphData.Mode_Sel = (byte)_LMode;
                            break;
                    }
                }
            }

            if (R != -1 && G != -1 && B != -1)
                curColor = Color.FromArgb(R, G, B);

            // Convert current color to not included Alpha channel.
            PphData.dwColor0 = (uint)(curColor.ToArgb() & 0x00FFFFFF);

            if (_LMode == Peripheral_LedMode.Ripple_Mono)
            {
                PphData.dwColor1 = PphData.dwColor0;
            }
            if (_Brig != -1)
            {
                if (_Brig > 9) _Brig = 9;

                curBrightness = _Brig;
                PphData.MaxBrightness = MCU_8295.LedBrightness[curBrightness];
            }

            if (_Speed != -1)
                curSpeed = ((_Speed > 9) ? 9 : _Speed);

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

                    UInt16 bri_t0 = (UInt16)((int)LEDTiming.DDR_PluseTiming[curSpeed, 0] - ((int)LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2));
                    UInt16 bri_t1 = (UInt16)((int)LEDTiming.DDR_PluseTiming[curSpeed, 1] - ((int)LEDTiming.DDR_PluseTiming[curSpeed, 0] / 2));
                    UInt16 bri_t2 = 0;

                    switch (curSpeed)
                    {
                        case 0:
                            bri_t2 = (UInt16)(bri_t0 - 220);
                            PphData.MinBrightness = 0;
                            break;
                        case 1:
                            bri_t2 = (UInt16)(bri_t0 - 220);
                            PphData.MinBrightness = 0;
                            break;
                        case 2:
                            bri_t2 = (UInt16)(bri_t0 - 220);
                            PphData.MinBrightness = 0;
                            break;
                        case 3:
                            bri_t2 = (UInt16)(bri_t0 - 220);
                            PphData.MinBrightness = 0;
                            break;
                        case 4:
                            bri_t2 = (UInt16)(bri_t0 - 220);
                            PphData.MinBrightness = 0;
                            break;
                        case 5:
                            bri_t2 = (UInt16)(bri_t0 - 220);
                            PphData.MinBrightness = 0;
                            break;
                        case 6:
                            bri_t2 = (UInt16)(bri_t0 - 220);
                            PphData.MinBrightness = 0;
                            break;
                        case 7:
                            bri_t2 = (UInt16)(bri_t0 - 220);
                            PphData.MinBrightness = 0;
                            break;
                        case 8:
                            bri_t2 = (UInt16)(bri_t0 - 120);
                            PphData.MinBrightness = 1;
                            break;
                        default:
                            bri_t2 = (UInt16)(bri_t0 - 100);
                            PphData.MinBrightness = 1;
                            break;
                    }

                    PphData.wTime_base0 = bri_t0;
                    PphData.wTime_base1 = (UInt16)(bri_t1 - bri_t2);
                    PphData.wTime_base2 = (UInt16)(bri_t0 + (bri_t2 / 2));
                    PphData.wTime_base3 = 0;

                    PphData.CtrlVal0 = 0;
                    PphData.CtrlVal1 = 0;

                break;
                case Peripheral_LedMode.Flash:

                    if (iFwVerOnMcu >= 19)
                    {
                        if (bDFlash)
                        {
                            PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_DFlashTiming[curSpeed, 0]);
                            PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_DFlashTiming[curSpeed, 1] - LEDTiming.DDR_DFlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (UInt16)(LEDTiming.DDR_DFlashTiming[curSpeed, 2]);
                            PphData.wTime_base3 = 0;

                            // Control double flashing mode.
                            PphData.CtrlVal0 = 0;
                            PphData.CtrlVal1 = 1; 
                            PphData.CtrlOem0 = 2;
                        }
                        else
                        {
                            PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_FlashTiming[curSpeed, 0]);
                            PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_FlashTiming[curSpeed, 1] - LEDTiming.DDR_FlashTiming[curSpeed, 0]);
                            PphData.wTime_base2 = (UInt16)(LEDTiming.DDR_FlashTiming[curSpeed, 2]);
                            PphData.wTime_base3 = 0;

                            // Control flashing.
                            PphData.CtrlVal0 = 0;
                            PphData.CtrlVal1 = 1; 
                            PphData.CtrlOem0 = 1;
                        }
                    }
                    else
                    {
                        PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_FlashTiming[curSpeed, 0]);
                        PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_FlashTiming[curSpeed, 2]);
                        PphData.wTime_base2 = 0;
                        PphData.wTime_base3 = 0;

                        // Control flashing.
                        PphData.CtrlVal0 = 0;
                        PphData.CtrlVal1 = 1; 
                    }
                break;
                case Peripheral_LedMode.ColorCycle:

                    PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_CycleTiming[curSpeed]);
                    PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_CycleTiming[curSpeed]);
                    PphData.wTime_base2 = 0;
                    PphData.wTime_base3 = 0;

                    // Control cycling transition.
                    PphData.CtrlVal0 = 7;
                break;
                case Peripheral_LedMode.Wave:

                    PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_WaveTiming [curSpeed, 0]);
                    PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_WaveTiming [curSpeed, 1]);
                    PphData.wTime_base2 = (UInt16)(LEDTiming.DDR_WaveTiming [curSpeed, 2]);
                    PphData.wTime_base3 = 0;

                    // Control forward/backward wave.
                    PphData.CtrlVal0 = 7;

                    if (_LMode == Peripheral_LedMode.Wave
                        || (_LMode == Peripheral_LedMode.KeepCurrentMode
                        && curMode == Peripheral_LedMode.Wave))
                        PphData.CtrlVal1 = 0;   // Forward wave.
                    else
                        PphData.CtrlVal1 = 1;   // Backward wave.
                break;
                case Peripheral_LedMode.Meteor:

                    PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_MeteorTiming[curSpeed, 0]);
                    PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_MeteorTiming[curSpeed, 1]);
                    PphData.wTime_base2 = (UInt16)(LEDTiming.DDR_MeteorTiming[curSpeed, 2]);
                    PphData.wTime_base3 = 0;

                    // Written as a nested test but with the same outcome as the overload above:
                    // KeepCurrentMode leaves CtrlVal0, and so the meteor direction, untouched.
                    if (_LMode != Peripheral_LedMode.KeepCurrentMode)
                    {
                        if (_LMode == Peripheral_LedMode.Meteor)
                            PphData.CtrlVal0 = 7;   // Forward direction.
                        else
                            PphData.CtrlVal0 = 0;   // Backward direction.
                    }
                    break;
                case Peripheral_LedMode.Ripple:

                    PphData.wTime_base0 = (UInt16)(LEDTiming.DDR_RippleTiming[curSpeed, 0]);
                    PphData.wTime_base1 = (UInt16)(LEDTiming.DDR_RippleTiming[curSpeed, 1]);
                    PphData.wTime_base2 = (UInt16)(LEDTiming.DDR_RippleTiming[curSpeed, 2]);
                    PphData.wTime_base3 = 0;

                    if (_LMode != Peripheral_LedMode.KeepCurrentMode)
                    {
                        if (_LMode == Peripheral_LedMode.Ripple)
                            PphData.CtrlVal0 = 7;   // Forward direction.
                        else
                            PphData.CtrlVal0 = 0;   // Backward direction.
                    }
                break;
            }

            uRet = WriteToMCU();

            if (bApply)
                uRet = Apply();

            return uRet;
        }


        /// <summary>
        /// Turn off the LED.
        /// </summary>
        /// <returns></returns>
        public UInt32 TurnOffLed()
        {
            // Seven arguments bind to the overload without bSync1, and the final true acts as
            // bApply, so the off mode is applied at once. Color 0, 0, 0 becomes curColor, so later
            // calls passing -1 components keep black; brightness and speed stay unchanged.
            return SetLedEffect(Peripheral_LedMode.Off, 0, 0, 0, -1, -1, true);
        }


        /// <summary>
        /// Only stores the given version in uMcuOnMBFwVer; nothing is read from the device.
        /// </summary>
        public void GetMcuOnMBFwVer(UInt32 _uFwVer)
        {
            uMcuOnMBFwVer = _uFwVer;
        }

        /// <summary>
        /// Apply all settings in MCU to DRAM module.
        /// </summary>
        /// <returns></returns>
        public UInt32 Apply()
        {
            UInt32 uRet = ERROR_SUCCESS;

            // On the Skx platform with a DDR target, or with a VColor module found by
            // ActionSelect, the call goes to channels 0 and 1 with a 200 microsecond pause before
            // each. Every other case sends one MCU_Rw.
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
            {
                for (byte cha = 0; cha < 2; cha++)
                {
                    InvkSMBCtrl.DelayMicroSeconds(200);
                    // Each pass overwrites uRet, so the result reflects channel 1 only.
                    uRet = InvkSMBCtrl.Skx_SMB_ByteRW(cha, (byte)phDevice, 0x28, 1, ref pNull, 0);
                }
            }
            else
            {
                uRet = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 1, ref pNull, 0);
            }

            return uRet;
        }

        public UInt32 SaveSetting()
        {
            UInt32 uRet = ERROR_SUCCESS;

            // Same routing rule as Apply, sending 0x5E with value 0: channel 0 then channel 1 with
            // no pause between, and channel 1's status replaces channel 0's.
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
            {
                uRet = InvkSMBCtrl.Skx_SMB_ByteRW(0, (byte)phDevice, 0x5E, 0, ref pNull, 0);
                uRet = InvkSMBCtrl.Skx_SMB_ByteRW(1, (byte)phDevice, 0x5E, 0, ref pNull, 0);
            }
            else
            {
                uRet = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x5E, 0, ref pNull, 0);
            }

            return uRet;
        }

        #endregion

        #region Private Methods ..

        /// <summary>
        /// Reads the firmware version word and turns it into the decimal iFwVerOnMcu; it is called
        /// only from FindIT8295 after the chip id matched.
        /// </summary>
        private void GetFwVersoin()
        {
            UInt32 u32Ret = ERROR_SUCCESS;
            byte u8Tmp = 0;

            UInt16 u16fwVer = 0;

            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
            {
                Thread.Sleep(200);
                u32Ret = InvkSMBCtrl.Skx_SMB_WordRW(0, (byte)phDevice, 0xEC, 0, ref u16fwVer, 1);

                Thread.Sleep(200);
                u32Ret = InvkSMBCtrl.Skx_SMB_WordRW(1, (byte)phDevice, 0xEC, 0, ref u16fwVer, 1);
            }
            else
            {
                // Off the two-channel route, the version word is read with a single SMB_Word_RW at
                // 0xEB.
                u32Ret = InvkSMBCtrl.SMB_Word_RW((byte)phDevice, 0xEB, 1, 0, ref u16fwVer);
            }

            // On a failed read iFwVerOnMcu is left unchanged, 0 if nothing has set it, and the
            // error is only logged.
            if (u32Ret != ERROR_SUCCESS)
            {
                LogFile.wrLog("[err_152]: Peripherals_UseIT8295.GetFwVersoin() fail.", true);
                return;
            }


            // The high byte is the units digit and the low byte the tens: a word of 0x0901 gives 1
            // × 10 + 9 = 19, the lowest version that takes the newer mode mapping.
            u8Tmp = (byte)(u16fwVer >> 8);
            Int32 _B7 = (Int32)(u16fwVer & 0xff);
            iFwVerOnMcu = _B7 * 10 + (Int32)u8Tmp;
        }

        /// <summary>
        /// Reports whether the device at phDevice returns the expected chip id; the constructor
        /// stores the result in bIT8295Exist.
        /// </summary>
        private bool FindIT8295()
        {
            bool Ret = false;
            UInt32 u32Ret = ERROR_SUCCESS;

            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
            {
                Thread.Sleep(500);
                u32Ret = InvkSMBCtrl.Skx_SMB_WordRW(0, (byte)phDevice, 0xED, 0, ref uIT8295_ChipId, 1);

                Thread.Sleep(500);
                u32Ret = InvkSMBCtrl.Skx_SMB_WordRW(1, (byte)phDevice, 0xED, 0, ref uIT8295_ChipId, 1);

                uIT8295_ChipId = 0x9582;
            }
            else
            {
                // Reads the chip id word at 0xED into uIT8295_ChipId.
                u32Ret = InvkSMBCtrl.SMB_Word_RW((byte)phDevice, 0xED, 1, 0, ref uIT8295_ChipId);
            }

            // A failed read returns false without comparing the id.
            if (u32Ret == ERROR_SUCCESS)
            {
                Ret = uIT8295_ChipId == 0x9582 ? true : false;
                // Only a matching chip id counts as a controller, and then the firmware version is
                // read.

                if (Ret == true)
                {
                    // This is the only caller of GetFwVersoin, so iFwVerOnMcu is set only after a
                    // successful probe.
                    GetFwVersoin();
                }
            }
            else
                Ret = false;

            return Ret;
        }

        private UInt32 ActionSelect()
        {
            UInt32 uRet = ERROR_SUCCESS;

            // Tested against DDR alone because bIsWrongVColorModule is set by this method itself.
            // Channel 0 is tried at the DDR address first, and channel 1 only if channel 0
            // answered.
            if (bUseSkxCpu && phDevice == Peripheral_Device.DDR)
            {
                uRet = InvkSMBCtrl.Skx_SMB_ByteRW(0, (byte)phDevice, 0xE1, 0, ref pNull, 0);

                if (uRet == ERROR_SUCCESS)
                {
                    uRet = InvkSMBCtrl.Skx_SMB_ByteRW(1, (byte)phDevice, 0xE1, 0, ref pNull, 0);
                }
                else if (phManufacturer == Peripheral_Manufacturer.VColor)
                {
                    // When channel 0 fails and the manufacturer is VColor, the same sequence is
                    // tried at the PCIe_SSD_Card address. A success there retargets phDevice, so
                    // every later call, including FindIT8295, uses that device value.
                    uRet = InvkSMBCtrl.Skx_SMB_ByteRW(0, (byte)Peripheral_Device.PCIe_SSD_Card, 0xE1, 0, ref pNull, 0);

                    if (uRet == ERROR_SUCCESS)
                    {
                        uRet = InvkSMBCtrl.Skx_SMB_ByteRW(1, (byte)Peripheral_Device.PCIe_SSD_Card, 0xE1, 0, ref pNull, 0);
                        // Setting this flag keeps later calls on the two-channel route even though
                        // phDevice is no longer DDR.
                        bIsWrongVColorModule = true;
                        bInitSucc = true;                       // Object is well initialized.
                        phDevice = Peripheral_Device.PCIe_SSD_Card;
                    }
                    else
                    {
                        bInitSucc = false;                      // Object is NOT well initialized.
                    }
                }
                else
                {
                    bInitSucc = false;                      // Object is NOT well initialized.
                }
            }
            else
            {
                // Non-Skx path: one MCU_Rw at phDevice. On failure, a DDR request from VColor gets
                // a second try at the fixed address 0xCC before bInitSucc is cleared.
                uRet = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0xE1, 1, ref pNull, 0);

                if (uRet != ERROR_SUCCESS)
                {
                    if (phDevice == Peripheral_Device.DDR && phManufacturer == Peripheral_Manufacturer.VColor)
                    {
                        // No cpu platform could be vcolor 2ep ssd. So we check the 2ep ssd address.
                        uRet = InvkSMBCtrl.MCU_Rw(0xCC, 0xE1, 1, ref pNull, 0);

                        if(uRet == ERROR_SUCCESS)
                        {
                            // This is the case that 2ep ssd is vcolor.
                            bIsWrongVColorModule = true;
                            bInitSucc = true;                       // Object is well initialized.
                            phDevice = Peripheral_Device.PCIe_SSD_Card;
                        }
                        else
                        {
                            bInitSucc = false;                      // Object is NOT well initialized.
                        }
                    }
                    else
                    {
                        bInitSucc = false;                      // Object is NOT well initialized.
                    }
                }
            }


            // The status is that of the last call made; the constructor ignores it and relies on
            // bInitSucc instead.
            return uRet;
        }


        /// <summary>
        /// Marshals PphData and sends it without the 0x28 call; SetLedEffect follows it with Apply
        /// when asked, so the device gets the record first and the 0x28 call second.
        /// </summary>
        private UInt32 WriteToMCU()
        {
            UInt32 uRet = ERROR_SUCCESS;
            // Record size in bytes. StructureToPtr writes Marshal.SizeOf of the record into a
            // buffer of this size, so the record must marshal to at most 32 bytes, and Copy reads
            // exactly 32 back.
            byte lenInBtye = 0x20;

            byte[] u8Buff = new byte[lenInBtye];

            IntPtr buffer = Marshal.AllocHGlobal(lenInBtye);

            Marshal.StructureToPtr(PphData, buffer, true);
            Marshal.Copy(buffer, u8Buff, 0, lenInBtye);

            Marshal.FreeHGlobal(buffer);

            // Two-channel route: for each channel a word write at 0x29 comes first, then the 32
            // bytes as 16 words.
            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
            {
                for (byte curCh = 0; curCh < 2; curCh++)
                {
                    uRet = InvkSMBCtrl.Skx_SMB_WordRW(curCh, (byte)phDevice, 0x29, 0, ref uNull, 0);

                    for (int i = 0; i < lenInBtye; i += 2)
                    {
                        UInt16 datum = 0;
                        // Bytes are packed high byte first: buffer bytes 0x12 then 0x34 become the
                        // word 0x1234, whatever the host byte order.
                        datum = (UInt16)u8Buff[i];
                        datum <<= 8;    // It depends: Intel or not.
                        datum += (UInt16)u8Buff[i + 1];

                        InvkSMBCtrl.DelayMicroSeconds(500);
                        // The first word goes to 42 (0x2A) and the remaining 15 to 43 (0x2B), each
                        // after a 500 microsecond pause.
                        if (i == 0)
                        {
                            uRet = InvkSMBCtrl.Skx_SMB_WordRW(curCh, (byte)phDevice, 42, datum, ref uNull, 0);

                            if (uRet != ERROR_SUCCESS)
                            {
                                LogFile.wrLog("[err_736]: WriteToMCU(), SMB_Word_RW fail.", true);
                                // A failed word stops the rest of that channel, but the outer loop
                                // still moves on to channel 1, whose status then becomes the
                                // result.
                                break;
                            }
                        }
                        else
                        {
                            uRet = InvkSMBCtrl.Skx_SMB_WordRW(curCh, (byte)phDevice, 43, datum, ref uNull, 0);

                            if (uRet != ERROR_SUCCESS)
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
                // Single route: the whole 32-byte buffer goes in one IT8295_Block_RW call at 0x20,
                // with lenInBtye passed by reference.
                uRet = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x20, ref lenInBtye, u8Buff, 0, ERROR_SUCCESS);
                
            }

            return uRet;
        }


        private UInt32 PphApply()
        {
            UInt32 uRet = ERROR_SUCCESS;
            byte lenInBtye = 0x20;

            byte[] u8Buff = new byte[lenInBtye];

            IntPtr buffer = Marshal.AllocHGlobal(lenInBtye);

            Marshal.StructureToPtr(PphData, buffer, true);
            Marshal.Copy(buffer, u8Buff, 0, lenInBtye);

            Marshal.FreeHGlobal(buffer);

            if (bUseSkxCpu && (phDevice == Peripheral_Device.DDR || bIsWrongVColorModule))
            {
                for (byte curCh = 0; curCh < 2; curCh++)
                {
                    uRet = InvkSMBCtrl.Skx_SMB_WordRW(curCh, (byte)phDevice, 0x29, 0, ref uNull, 0);

                    for (int i = 0; i < lenInBtye; i += 2)
                    {
                        UInt16 datum = 0;
                        datum = (UInt16)u8Buff[i];
                        datum <<= 8;    // It depends: Intel or not.
                        datum += (UInt16)u8Buff[i + 1];


                        InvkSMBCtrl.DelayMicroSeconds(500);
                        if (i == 0)
                        {
                            uRet = InvkSMBCtrl.Skx_SMB_WordRW(curCh, (byte)phDevice, 42, datum, ref uNull, 0);

                            if (uRet != ERROR_SUCCESS)
                            {
                                LogFile.wrLog("[err_716]: PphApply(), SMB_Word_RW fail.", true);
                                break;
                            }
                        }
                        else
                        {
                            uRet = InvkSMBCtrl.Skx_SMB_WordRW(curCh, (byte)phDevice, 43, datum, ref uNull, 0);

                            if (uRet != ERROR_SUCCESS)
                            {
                                LogFile.wrLog("[err_717]: PphApply(), SMB_Word_RW fail.", true);
                                break;
                            }
                        }
                    }

                    if (uRet == ERROR_SUCCESS)
                    {
                        InvkSMBCtrl.DelayMicroSeconds(200);
                        uRet = InvkSMBCtrl.Skx_SMB_ByteRW(curCh, (byte)phDevice, 0x28, 1, ref pNull, 0);
                    }
                    else
                    {
                        LogFile.wrLog("[err_126]: PphApply() fail.", true);
                        continue;
                    }
                }
            }
            else
            {
                uRet = InvkSMBCtrl.IT8295_Block_RW((byte)phDevice, 0x20, ref lenInBtye, u8Buff, 0, ERROR_SUCCESS);
                
                if (uRet == ERROR_SUCCESS)
                {
                    uRet = InvkSMBCtrl.MCU_Rw((byte)phDevice, 0x28, 1, ref pNull, 0);
                }
                else
                {
                    LogFile.wrLog("[err_127]: PphApply() fail.", true);
                }   
            }

            return uRet;
        }

        /// <summary>
        /// Reapply the current LED effect.
        /// </summary>
        private void pphSyncTimer_Tick(Object sender, EventArgs e)
        {
            // Seven arguments select the overload without bSync1, so mode, color, brightness and
            // speed are all kept and the rebuilt record is written and applied again. Because
            // SetLedEffect stops the timer on entry, no further tick follows unless the timer is
            // started again.
            SetLedEffect(Peripheral_LedMode.KeepCurrentMode, -1, -1, -1, -1, -1, true);

            LogFile.wrLog("[msg_844]: pphSyncTimer_Tick() is called.", false);
            return;
        }
        #endregion

    }


}
