/*
 * Drives the lighting of a PCIe SSD module through the native calls in EneNativeMethods, exposing
 * it as an IUleDevice. The constructor first marks a COM in-process server as usable from any
 * apartment, then probes the device and sets IsSupported, which SetLedEffect checks before doing
 * anything. SetLedEffect stops any running effect thread and maps the requested mode. It then
 * either writes a colour once or starts a background thread whose endless loop keeps calling
 * AAC_PCIeSSD_SetMode to breathe, flash or cycle colours. The thread reads the speed level and
 * double-flash flag from private properties, so both must be set before it starts.
 */
using System;
using Microsoft.Win32;
using System.Drawing;
using Norrano.ULightingEffects.Sdk;
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices.ENE.PCIeModule
{
    public class EnePCIeDevice : IUleDevice
    {
        /// <summary>
        /// Defaults: unsupported until the probe succeeds, no double flash, and speed level 6 for
        /// effects requested with speed -1 before any other speed was given.
        /// </summary>
        public EnePCIeDevice()
        {
            IsDoubleFlash = false;
            IsSupported = false;
            sp_level = 6;

            // set COM register
            try
            {
                // The registry change comes before the first native call; if it throws, for
                // example when the process cannot open the key for writing, the catch below leaves
                // the device unsupported without probing.
                SetCOMRegister();

                // Probe call: only a result of -1 counts as failure; any other value marks the
                // device supported and fills in its vendor and type.
                int status = EneNativeMethods.AAC_PCIeSSD_Fun(6);

                if (status == -1)
                {
                    IsSupported = false;
                }
                else
                {
                    IsSupported = true;
                    Vendor = UleMemDeviceVendor.ENE;
                    Vendor4PCIe = UlePCIeDeviceVendor.ENE;
                    Type = UleDeviceTypes.PCIeSSDModule;
                }
            }
            catch (Exception ex)
            {
                IsSupported = false;
            }
        }

        /// <summary>
        /// Set by the constructor; when false, SetLedEffect returns status 4317 without touching
        /// the device.
        /// </summary>
        public bool IsSupported
        {
            set;
            get;
        }

        public UleMemDeviceVendor Vendor
        {
            set;
            get;
        }

        public UleDeviceTypes Type
        {
            set;
            get;
        }

        public string Manufacturer
        {
            set;
            get;
        }

        public UlePCIeDeviceVendor Vendor4PCIe
        {
            set;
            get;
        }

        /// <summary>
        /// Applies one lighting effect. newColor is a packed ARGB int of which only R, G and B are
        /// used; newSpeed of -1 keeps the stored speed level. Returns success for any supported
        /// device, whatever the mode.
        /// </summary>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            uint status = UleStatusCode.SDK_SUCCESS;

            Color newUleColor = Color.FromArgb(newColor);
            EneLedMode newLedMode = EneLedMode.Unspecified;
            UleLedEffectConfig newLedEffectConfig = new UleLedEffectConfig(0, newUleColor, 0);

            if (IsSupported == false)
            {
                status = 4317;
                return status;
            }

            // -1 keeps the previous level; any other value, including other negatives or values
            // above 9, is stored as is and clamped later by the threads that read sp_level to pick
            // a timing-table row.
            if (newSpeed != -1)
            {
                sp_level = newSpeed;
            }

            // The running effect thread must stop before new values are written, otherwise its
            // loop would keep overwriting the new colour.
            StopLedEffectThread();

            newLedMode = ConvertToEne_LedMode(effectMode);
            // Flash and DoubleFlash share one thread routine; this flag tells it to use the
            // double-flash table and two flashes per period.
            if (newLedMode == EneLedMode.DoubleFlash)
                IsDoubleFlash = true;
            else
                IsDoubleFlash = false;
            // Only the colour channels are copied into the config; the alpha byte of newColor is
            // dropped.
            if (newUleColor.R >= 0 && newUleColor.G >= 0 && newUleColor.B >= 0)
            {
                newLedEffectConfig.LedColor.Red = newUleColor.R;
                newLedEffectConfig.LedColor.Green = newUleColor.G;
                newLedEffectConfig.LedColor.Blue = newUleColor.B;
            }
            newLedEffectConfig.Brightness = newBrightness;

            switch (newLedMode)
            {
                // Off is sent as mode 1 with black rather than as its own hardware mode; the
                // requested brightness is still passed.
                case EneLedMode.OFF:
                    EneNativeMethods.AAC_PCIeSSD_SetMode(1, 0, 0, 0, 0, (int)newBrightness);
                    break;
                case EneLedMode.Still:
                    EneNativeMethods.AAC_PCIeSSD_SetMode((int)newLedMode, (int)newLedEffectConfig.LedColor.Red, (int)newLedEffectConfig.LedColor.Green, (int)newLedEffectConfig.LedColor.Blue, (int)newSpeed, (int)newBrightness);
                    break;
                case EneLedMode.Breath:
                    // Negative speeds, including -1, become 0; the speed then indexes the pulse
                    // timing table, and that entry becomes the breath period in ms used by
                    // EneModeLedEffBreathThd.
                    newSpeed = (newSpeed < 0) ? 0 : newSpeed;
                    newLedEffectConfig.Speed = LEDTiming.ENE_PCIE_PluseTiming[newSpeed];
                    // Each effect runs on a new background thread so it cannot keep the process
                    // alive; the lambda captures this call's config.
                    gModeLedEffThd = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart((o) => EneModeLedEffBreathThd(newLedEffectConfig)));
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;
                case EneLedMode.Flash:
                case EneLedMode.DoubleFlash:
                    // Clamp to 0..9, e.g. -1 gives 0 and 12 gives 9; the flash thread itself takes
                    // its timing from sp_level.
                    newSpeed = (newSpeed >= 0) ? newSpeed : 0;
                    newLedEffectConfig.Speed = (newSpeed <= 9) ? newSpeed : 9;
                    gModeLedEffThd = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart((o) => EneModeLedEffFlashThd(newLedEffectConfig)));
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;
                case EneLedMode.Auto:
                    // Same 0..9 clamp; the auto thread uses this value as its row in the cycle
                    // timing table and, for 2 to 5, as its step size.
                    newSpeed = (newSpeed >= 0) ? newSpeed : 0;
                    newLedEffectConfig.Speed = (newSpeed <= 9) ? newSpeed : 9;
                    gModeLedEffThd = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart((o) => EneModeLedEffAutoThd(newLedEffectConfig)));
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;
                case EneLedMode.Wave:
                    // Only negative values are clamped here; the wave thread does not read Speed.
                    newLedEffectConfig.Speed = (newSpeed >= 0) ? newSpeed : 0;
                    gModeLedEffThd = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart((o) => EneModeLedEffWaveThd(newLedEffectConfig)));
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;
                // No thread is started, so after StopLedEffectThread the device keeps whatever was
                // last written.
                case EneLedMode.Unspecified:
                    break;
                default:
                    // Any other mode value falls back to a static colour through mode 1.
                    EneNativeMethods.AAC_PCIeSSD_SetMode(1, (int)newLedEffectConfig.LedColor.Red, (int)newLedEffectConfig.LedColor.Green, (int)newLedEffectConfig.LedColor.Blue, (int)newSpeed, (int)newBrightness);
                    break;
            }
            return status;
        }

        public void Reset()
        {
        }
        /// <summary>
        /// Stops any effect thread and writes mode 1 with black and zero brightness; unlike
        /// SetLedEffect it does not check IsSupported.
        /// </summary>
        public uint DarkOff()
        {
            uint status = UleStatusCode.SDK_SUCCESS;

            StopLedEffectThread();
            EneNativeMethods.AAC_PCIeSSD_SetMode(1, 0, 0, 0, 0, 0);

            return status;
        }

        /// <summary>
        /// Read once by EneModeLedEffFlashThd when it starts, so it has to be set before the thread
        /// is created, as SetLedEffect does.
        /// </summary>
        private bool IsDoubleFlash
        {
            set;
            get;
        }
        /// <summary>
        /// The effect thread started last, if any; replaced by SetLedEffect and cleared by
        /// StopLedEffectThread.
        /// </summary>
        private System.Threading.Thread gModeLedEffThd
        {
            get;
            set;
        }
        /// <summary>
        /// Last speed passed to SetLedEffect other than -1 (6 at construction); selects rows in the
        /// breath and flash timing tables.
        /// </summary>
        private int sp_level
        {
            get;
            set;
        }

        /// <summary>
        /// Sets ThreadingModel to Both on an in-process COM server registration under the 32-bit
        /// registry view, which in COM marks the server usable from both single- and multi-threaded
        /// apartments. Nothing is written when the key does not exist; opening it for writing
        /// throws when the process lacks the rights, and the constructor catches that.
        /// </summary>
        private void SetCOMRegister()
        {
            RegistryKey comReg = null;
            comReg = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Classes\\Wow6432Node\\CLSID\\{2FDB11F0-F1B9-47FE-A96F-1620D200F834}\\InprocServer32", RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (comReg != null)
            {
                comReg.SetValue("ThreadingModel", (string)"Both", RegistryValueKind.String);
                comReg.Flush();
                comReg.Close();
                comReg = null;
            }
        }

        /// <summary>
        /// Cycle becomes Auto and Rainbow becomes Wave; any mode not listed falls back to Still, so
        /// this never returns Unspecified.
        /// </summary>
        private EneLedMode ConvertToEne_LedMode(UleLightingEffectModes iPattern)
        {
            switch (iPattern)
            {
                case UleLightingEffectModes.Off:
                    return EneLedMode.OFF;
                case UleLightingEffectModes.Still:
                    return EneLedMode.Still;
                case UleLightingEffectModes.Breath:
                    return EneLedMode.Breath;
                case UleLightingEffectModes.Flash:
                    return EneLedMode.Flash;
                case UleLightingEffectModes.DFlash:
                    return EneLedMode.DoubleFlash;
                case UleLightingEffectModes.Cycle:
                    return EneLedMode.Auto;
                case UleLightingEffectModes.Rainbow:
                    return EneLedMode.Wave;
                default:
                    return EneLedMode.Still;
            }

        }

        /// <summary>
        /// Breathing effect: keeps the colour's hue and saturation and ramps HSL lightness from 0.5
        /// down to about 0 and back in 25 steps of 0.02, until the thread is aborted. With Speed
        /// 2500 each step waits 2500/2/25 = 50 ms, and each end of the ramp pauses 1250 - 300 = 950
        /// ms, the 300 coming from ModeInterval.
        /// </summary>
        private void EneModeLedEffBreathThd(UleLedEffectConfig newLedEffectConfig)
        {
            bool isStepUp = true;
            int s = 0;
            int Step = 25;
            int interval_ms = 0;
            int remainder_ms = 100;
            double L = 0, S = 0, H = 0;
            const double L_UpperLimit = 0.5;
            const double step_size = 0.02;
            double Brightness = L_UpperLimit;
            Color newUleColor = Color.FromArgb(0, 0, 0);

            // Starts from the configured colour; its lightness L is not reused, since the ramp
            // always starts at 0.5.
            newUleColor = Color.FromArgb((int)Convert.ToUInt32((object)newLedEffectConfig.LedColor));
            ColorUtil.RGB2HSL(newUleColor, out H, out S, out L);

            ushort[] ModeInterval = { 300, 300, 300, 300, 300, 300 };
            interval_ms = (newLedEffectConfig.Speed / 2 / Step);
            // All ModeInterval entries are 300; sp_level is clamped to 0..5 to stay in range, so
            // the default 6 uses index 5. A result of 0 or less skips the end pauses.
            remainder_ms = (newLedEffectConfig.Speed / 2) - ModeInterval[Math.Min(Math.Max(sp_level, 0), ModeInterval.Length - 1)];
            EneNativeMethods.AAC_PCIeSSD_SetMode(1, newUleColor.R, newUleColor.G, newUleColor.B, 0, newLedEffectConfig.Brightness);
            if (remainder_ms > 0) System.Threading.Thread.Sleep(remainder_ms);
            while (true)
            {
                #region Keep Loop

                if (isStepUp)
                {
                    // Down ramp: 25 decrements take lightness from 0.5 to about 0, which HSL maps
                    // to black.
                    for (s = Step - 1; s > -1; s--)
                    {
                        Brightness -= step_size;
                        newUleColor = ColorUtil.HSL2RGB(H, S, Brightness);
                        EneNativeMethods.AAC_PCIeSSD_SetMode(1, newUleColor.R, newUleColor.G, newUleColor.B, 0, newLedEffectConfig.Brightness);
                        System.Threading.Thread.Sleep(interval_ms);
                    }
                    isStepUp = false;
                    if (remainder_ms > 0) System.Threading.Thread.Sleep(remainder_ms);
                }
                else
                {
                    // Up ramp: 25 increments bring lightness back to about 0.5, the full colour
                    // again.
                    for (s = 1; s < Step + 1; s++)
                    {
                        System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
                        System.Threading.CancellationToken ct = cts.Token;
                        Brightness += step_size;
                        newUleColor = ColorUtil.HSL2RGB(H, S, Brightness);
                        EneNativeMethods.AAC_PCIeSSD_SetMode(1, newUleColor.R, newUleColor.G, newUleColor.B, 0, newLedEffectConfig.Brightness);
                        System.Threading.Thread.Sleep(interval_ms);
                    }
                    isStepUp = true;
                    if (remainder_ms > 0) System.Threading.Thread.Sleep(remainder_ms);
                }
                #endregion
            }
        }

        /// <summary>
        /// Flash effect: each period turns the colour on for the flashing interval and off for the
        /// rest of the dark interval, once for Flash or twice for DoubleFlash, then waits out the
        /// period. Timing comes from the table row at sp_level, not from the config's Speed.
        /// </summary>
        private void EneModeLedEffFlashThd(UleLedEffectConfig newLedEffectConfig)
        {
            int FlashingIntervalInMs, DarkIntervalInMs, FD_PeriodInMs, interval_ms, remainder_ms;
            int fd_speed = 0;
            int it_dFlash = 0;
            FlashingIntervalInMs = 0;
            DarkIntervalInMs = 0;
            FD_PeriodInMs = 0;
            interval_ms = 0;
            remainder_ms = 0;
            int dFlash_type = 1;

            if (newLedEffectConfig.Speed <= 0)
                it_dFlash = 0;
            else if (newLedEffectConfig.Speed >= 9)
                it_dFlash = 9;

            // Clamp sp_level to the rows of SSD_FlashTiming; the same row index is also used for
            // the double-flash table.
            int sp_lv = Math.Max(0, Math.Min(sp_level, LEDTiming.SSD_FlashTiming.GetLength(0) - 1));
            if (IsDoubleFlash == false)     // Flash
            {
                dFlash_type = 1;
                FlashingIntervalInMs = LEDTiming.SSD_FlashTiming[sp_lv, 0];
                DarkIntervalInMs = LEDTiming.SSD_FlashTiming[sp_lv, 1];
                FD_PeriodInMs = LEDTiming.SSD_FlashTiming[sp_lv, 2];
            }
            else    // DFlash
            {
                dFlash_type = 2;
                FlashingIntervalInMs = LEDTiming.DDR_DFlashTiming[sp_lv, 0];
                DarkIntervalInMs = LEDTiming.DDR_DFlashTiming[sp_lv, 1];
                FD_PeriodInMs = LEDTiming.DDR_DFlashTiming[sp_lv, 2];
            }

            // Columns are on time, on-plus-off time and whole period. With a row of 100, 300,
            // 1000, Flash gives on 100, off 200, then 1000 - 300 = 700 more. DoubleFlash repeats
            // on/off twice and waits 1000 - 600 = 400, so both periods last 1000 ms.
            interval_ms = DarkIntervalInMs - FlashingIntervalInMs;
            remainder_ms = FD_PeriodInMs - (DarkIntervalInMs * dFlash_type);
            while (true)
            {
                fd_speed = 0;
                for (; fd_speed < dFlash_type; fd_speed++)
                {
                    EneNativeMethods.AAC_PCIeSSD_SetMode(1, (int)newLedEffectConfig.LedColor.Red, (int)newLedEffectConfig.LedColor.Green, (int)newLedEffectConfig.LedColor.Blue, 0, (int)newLedEffectConfig.Brightness);
                    System.Threading.Thread.Sleep(FlashingIntervalInMs);
                    // Mode 0 with black turns the LED off between flashes.
                    EneNativeMethods.AAC_PCIeSSD_SetMode(0, 0, 0, 0, 0, (int)newLedEffectConfig.Brightness);

                    System.Threading.Thread.Sleep(interval_ms);
                }

                if (remainder_ms > 0) System.Threading.Thread.Sleep(remainder_ms);
            }
        }

        /// <summary>
        /// Colour-cycle effect: a counter j advances from 0 past 360 and wraps, while HSLObject
        /// supplies the colour written on each pass. Speed 2 to 5 is the step size and any other
        /// value uses step 1. Speed also picks the Mem_CycleTiming row, whose first column is split
        /// over 30/step passes, e.g. step 1 gives 30 passes and step 4 gives 7.
        /// </summary>
        private void EneModeLedEffAutoThd(UleLedEffectConfig newLedEffectConfig)
        {
            int spd_level = 0;
            int interval_ms = 0;
            int remainder_ms = 0;
            int i, j = 0;
            int speedline;
            Color newUleColor = Color.FromArgb(0, 0, 0);

            switch (newLedEffectConfig.Speed)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                    spd_level = newLedEffectConfig.Speed;
                    break;
                default:
                    spd_level = 1;
                    break;
            }
            speedline = newLedEffectConfig.Speed;

            int loop_cnt = 30 / spd_level;
            interval_ms = LEDTiming.Mem_CycleTiming[speedline, 0] / loop_cnt;
            remainder_ms = 0;

            Drawing.HSLObject newHslObj = new Drawing.HSLObject();
            newHslObj.Init_Obj((double)0, (UInt32)newLedEffectConfig.Brightness, spd_level);

            while (true)
            {
                i = newHslObj.GetColor().ToArgb();
                // Splits the ARGB value into its four bytes and rebuilds the colour from them.
                newUleColor = Color.FromArgb((int)(i >> 24 & (byte)0xFF), (int)(i >> 16 & (byte)0xFF), (int)(i >> 8 & (byte)0xFF), (int)(i & (byte)0xFF));
                EneNativeMethods.AAC_PCIeSSD_SetMode(1, (int)newUleColor.R, (int)newUleColor.G, (int)newUleColor.B, 0, (int)newLedEffectConfig.Brightness);

                // At each multiple of 30 the loop sleeps remainder_ms, which is 0, instead of
                // interval_ms.
                if (j % 30 != 0) { System.Threading.Thread.Sleep(interval_ms); }
                else { System.Threading.Thread.Sleep(remainder_ms); }

                int limitation_lvl = 180;
                int step_lvl = 0;
                // Up to 180 the counter moves by the base step; from there the step grows by 2, 4
                // or 5 for steps 1, 3 and 5 and stays the same for 2 and 4. For step 1, j reaches
                // 180 and jumps to 183, which equals 180 + 3, so HSLObject is re-initialised with
                // 184 and step 3.
                if (j < limitation_lvl) step_lvl = spd_level;
                else
                {
                    int reset_lvl = 0;
                    if (spd_level == 1) reset_lvl = 2;
                    else if (spd_level == 3) reset_lvl = 4;
                    else if (spd_level == 5) reset_lvl = 5;
                    step_lvl = spd_level + reset_lvl;
                }
                j += step_lvl;

                // Once j passes 360 it restarts at 0, e.g. 363 becomes 0, and the counter runs at
                // the base step again.
                if (j > 360) j = 0;
                if (j == (limitation_lvl + step_lvl)) { newHslObj.Init_Obj((limitation_lvl + step_lvl + 1), (UInt32)newLedEffectConfig.Brightness, step_lvl); }

            }
        }

        /// <summary>
        /// Alternative colour cycle with a fixed step of 3: j moves 0, 3, ..., 357 and wraps
        /// exactly at 360. Speed 9 or more selects row 9 of Mem_CycleTiming, any other value row 0.
        /// Each pass off a multiple of 30 waits column 1 divided by 10; each multiple of 30 waits
        /// column 0 minus column 1.
        /// </summary>
        private void EneModeLedEffAutoThdEx(UleLedEffectConfig newLedEffectConfig)
        {
            int spd_level = 0;
            int dly1_ms = 0;
            int dly2_ms = 0;
            int i, j = 0;
            int speedline;
            Color newUleColor = Color.FromArgb(0, 0, 0);

            speedline = 0;
            if (newLedEffectConfig.Speed <= 0)
                speedline = 0;
            else if (newLedEffectConfig.Speed >= 9)
                speedline = 9;

            spd_level = 3;

            int loop_cnt = 30 / spd_level;
            dly1_ms = LEDTiming.Mem_CycleTiming[speedline, 1] / loop_cnt;
            dly2_ms = LEDTiming.Mem_CycleTiming[speedline, 0] - LEDTiming.Mem_CycleTiming[speedline, 1];

            Drawing.HSLObject newHslObj = new Drawing.HSLObject();
            newHslObj.Init_Obj((double)0, (UInt32)9, spd_level);

            while (true)
            {
                i = newHslObj.GetColor().ToArgb();
                newUleColor = Color.FromArgb((int)(i >> 24 & (byte)0xFF), (int)(i >> 16 & (byte)0xFF), (int)(i >> 8 & (byte)0xFF), (int)(i & (byte)0xFF));
                EneNativeMethods.AAC_PCIeSSD_SetMode(1, (int)newUleColor.R, (int)newUleColor.G, (int)newUleColor.B, 0, (int)newLedEffectConfig.Brightness);

                if (j % 30 != 0) { System.Threading.Thread.Sleep(dly1_ms); }
                else { System.Threading.Thread.Sleep(dly2_ms); }

                j += spd_level;
                if (j == 360) j = 0;
            }
        }

        /// <summary>
        /// Waits 3.3 s, then sets hardware mode 5 once and the thread ends; if another effect is
        /// applied within that delay, StopLedEffectThread aborts this thread before it writes.
        /// </summary>
        private void EneModeLedEffWaveThd(UleLedEffectConfig newLedEffectConfig)
        {
            System.Threading.Thread.Sleep(3300);
            EneNativeMethods.AAC_PCIeSSD_SetMode(5, (int)newLedEffectConfig.LedColor.Red, (int)newLedEffectConfig.LedColor.Green, (int)newLedEffectConfig.LedColor.Blue, 0, (int)newLedEffectConfig.Brightness);
        }

        /// <summary>
        /// Aborts a thread only while it is still running; a finished thread, such as a Wave thread
        /// after its write, stays referenced until replaced. Every effect change and DarkOff go
        /// through here so an old loop stops writing before new settings are sent.
        /// </summary>
        private void StopLedEffectThread()
        {
            if (gModeLedEffThd != null && gModeLedEffThd.IsAlive == true)
            {
                gModeLedEffThd.Abort();
                gModeLedEffThd = null;
            }
        }
    }
}
