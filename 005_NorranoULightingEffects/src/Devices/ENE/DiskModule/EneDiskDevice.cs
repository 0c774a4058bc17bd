/*
 * Drives the LEDs of an M.2 SSD module through native calls in EneNativeMethods. The constructor
 * rewrites COM ThreadingModel registry values, then probes the module and records whether it is
 * supported and which disk vendor it reports. SetLedEffect sends each effect to the module as a
 * single native mode call. SetLedEffec_ORG instead stops any running effect thread and stores the
 * speed level in sp_level and the double-flash flag, then starts a background thread that animates
 * breath, flash or cycle by repeatedly setting a still colour. StopLedEffectThread, used by
 * SetLedEffec_ORG and DarkOff, aborts that thread so a new effect does not compete with an old
 * one.
 */
using System;
using System.Drawing;
using System.Threading;
using Norrano.ULightingEffects.Drawing;
using Norrano.ULightingEffects.Utilities;
using Microsoft.Win32;

namespace Norrano.ULightingEffects.Devices.ENE.DiskModule
{
    /// <summary>
    /// IsSupported gates both effect setters: while it is false they return 4317 and make no native
    /// call.
    /// </summary>
    public class EneDiskDevice : IUleDevice
    {
        /// <summary>
        /// Writes the registry values before the first native call; any exception from either step
        /// is printed to the console and leaves IsSupported false.
        /// </summary>
        public EneDiskDevice()
        {
            IsDoubleFlash = false;

            IsSupported = false;

            // Starting value only; SetLedEffec_ORG overwrites it, and the breath thread clamps any
            // level of 6 or more to fixTiming index 5.
            sp_level = 6;
            try
            {
                SetCOMRegister();
                // A return of -1 means no supported module. 1 selects ENE and 2 selects Patriot,
                // while any other value still marks the device supported but leaves Vendor4Disk at
                // its default.
                int ret = EneNativeMethods.AAC_SSD_Fun(6);
                if (ret != -1)
                {
                    IsSupported = true;

                    this.Vendor = UleMemDeviceVendor.ENE;

                    if (ret == 1)
                        this.Vendor4Disk = UleDiskDeviceVendor.ENE;
                    else if (ret == 2)
                        this.Vendor4Disk = UleDiskDeviceVendor.Patriot;

                    this.Type = UleDeviceTypes.SSDModuleM2;
                }
                else
                {
                    IsSupported = false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                IsSupported = false;
            }
        }

        #region Interface IUleDevice Members
        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }

        public UleDeviceTypes Type { get; set; }

        public string Manufacturer { get; set; }

        /// <summary>
        /// EneModeLedEffWaveThd reads this to choose between raw modes 0xFF and 5.
        /// </summary>
        public UleDiskDeviceVendor Vendor4Disk { get; set; }

        /// <summary>
        /// Set SSD led effect (EneSDK.dll AAC_SSD_SetMode).
        /// </summary>
        /// <param name="effectMode">LED mode.</param>
        /// <param name="newColor">Led color.</param>
        /// <param name="newBrightness">Led brightness.</param>
        /// <param name="newSpeed">Led flash and color cycle speed.</param>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            // Returns 4317 when unsupported and 0 otherwise. Unlike SetLedEffec_ORG, it leaves any
            // running effect thread and sp_level as they are.
            uint result = 0x0;
            // FromArgb(int) takes R, G and B from the low three bytes, so 0xFF0080 gives R=255,
            // G=0, B=128.
            Color newColorValue = Color.FromArgb(newColor);
            EneLedMode enemode = EneLedMode.Unspecified;

            int llevel = 0;
            if (this.IsSupported == false)
            {
                result = 4317;
                return result;
            }

            // Maps speeds 0 to 5 to levels 2, 1, 0, 0, -1 and -2, so a faster setting gives a
            // lower level; any other value gives 0, and -1 keeps 0. For example, newSpeed 4 sends
            // -1.
            if (newSpeed != -1)
            {
                switch (newSpeed)
                {
                    case 0:
                        llevel = 2;
                        break;
                    case 1:
                        llevel = 1;
                        break;
                    case 2:
                        llevel = 0;
                        break;
                    case 3:
                        llevel = 0;
                        break;
                    case 4:
                        llevel = -1;
                        break;
                    case 5:
                        llevel = -2;
                        break;
                    default:
                        llevel = 0;
                        break;
                }
            }


            enemode = this.ConvertToEne_LedMode(effectMode);
            switch (enemode)
            {
                // Off is sent as two zero-colour calls, for modes 0x00 and 0x01, with level 0.
                case EneLedMode.OFF:
                    EneNativeMethods.AAC_SSD_SetMode(0x00, 0, 0, 0, 0, newBrightness);
                    EneNativeMethods.AAC_SSD_SetMode(0x01, 0, 0, 0, 0, newBrightness);
                    break;
                case EneLedMode.Still:
                case EneLedMode.Breath:
                case EneLedMode.Flash:
                case EneLedMode.DoubleFlash:
                // These modes pass their EneLedMode value as the mode number, and the module runs
                // the animation itself.
                case EneLedMode.Auto:
                    EneNativeMethods.AAC_SSD_SetMode((int)enemode, newColorValue.R, newColorValue.G, newColorValue.B, llevel, newBrightness);
                    break;
                // Wave (from Rainbow) and any other mode go out as raw mode 5, the same value
                // EneModeLedEffWaveThd sends for a non-Patriot vendor.
                default:
                    EneNativeMethods.AAC_SSD_SetMode(5, newColorValue.R, newColorValue.G, newColorValue.B, llevel, newBrightness);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Software-driven variant. Still, Off and Wave are single native calls. Breath, Flash,
        /// DoubleFlash and Cycle each start a background thread that loops until
        /// StopLedEffectThread aborts it. It returns 4317 when unsupported and 0 otherwise.
        /// </summary>
        public uint SetLedEffec_ORG(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            UInt32 result = 0x0;
            Color newColorValue = Color.FromArgb(newColor);
            EneLedMode enemode = EneLedMode.Unspecified;

            // effectCfg carries colour, brightness and speed into the effect thread; its Speed is
            // reset below for each mode.
            UleLedEffectConfig effectCfg = new UleLedEffectConfig(0, (Color)newColorValue, 0);

            int llevel = 0;
            if (this.IsSupported == false)
            {
                result = 4317;
                return result;
            }


            if (newSpeed != -1)
            {
                switch (newSpeed)
                {
                    case 0:
                        llevel = 2;
                        break;
                    case 1:
                        llevel = 1;
                        break;
                    case 2:
                        llevel = 0;
                        break;
                    case 3:
                        llevel = 0;
                        break;
                    case 4:
                        llevel = -1;
                        break;
                    case 5:
                        llevel = -2;
                        break;
                    default:
                        llevel = 0;
                        break;
                }
            }

            // Must be set before any thread starts, because the breath, flash and Patriot wave
            // paths read sp_level rather than a parameter.
            sp_level = llevel;
            effectCfg.Speed = llevel;

            // Stops the previous effect thread before the mode is sent, so two threads never write
            // colours at the same time.
            this.StopLedEffectThread();

            enemode = this.ConvertToEne_LedMode(effectMode);

            // The flash thread reads this flag to choose between one and two pulses per cycle, so
            // it is set before that thread starts.
            if (enemode == EneLedMode.DoubleFlash)
                this.IsDoubleFlash = true;
            else
                this.IsDoubleFlash = false;

            if (newColorValue.R >= 0 && newColorValue.G >= 0 && newColorValue.B >= 0)
            {
                effectCfg.LedColor.Red = newColorValue.R;
                effectCfg.LedColor.Green = newColorValue.G;
                effectCfg.LedColor.Blue = newColorValue.B;
            }
            effectCfg.Brightness = newBrightness;

            switch (enemode)
            {
                case EneLedMode.OFF:
                    EneNativeMethods.AAC_SSD_SetMode((int)EneLedMode.OFF, 0, 0, 0, 0, newBrightness);
                    break;
                case EneLedMode.Still:
                    // Still passes the raw newSpeed, not the mapped level.
                    EneNativeMethods.AAC_SSD_SetMode((int)enemode, effectCfg.LedColor.Red, effectCfg.LedColor.Green, effectCfg.LedColor.Blue, (int)newSpeed, newBrightness);
                    break;
                case EneLedMode.Breath:
                    // A negative speed becomes 0 before UleBreathTiming.To turns it into the
                    // breath period in milliseconds that the thread splits into its fade steps.
                    newSpeed = newSpeed < 0 ? 0 : newSpeed;
                    effectCfg.Speed = UleBreathTiming.To(newSpeed);

                    // A background thread does not keep the process alive. The lambda ignores its
                    // argument and captures effectCfg.
                    gModeLedEffThd = new Thread(new ParameterizedThreadStart((o) => { this.EneModeLedEffBreathThd(effectCfg); }));
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;
                case EneLedMode.Flash:
                case EneLedMode.DoubleFlash:
                    // Clamps to the range 0 to 9, so 12 becomes 9 and -1 becomes 0. The flash
                    // thread itself takes its timing from sp_level.
                    newSpeed = newSpeed >= 0 ? newSpeed : 0;
                    effectCfg.Speed = (newSpeed <= 9) ? newSpeed : 9;

                    gModeLedEffThd = new Thread(new ParameterizedThreadStart((o) => { this.EneModeLedEffFlashThd(effectCfg); }));
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;
                case EneLedMode.Auto:
                    // Same clamp to 0 to 9; the cycle thread picks its timing row from this Speed.
                    newSpeed = newSpeed >= 0 ? newSpeed : 0;
                    effectCfg.Speed = (newSpeed <= 9) ? newSpeed : 9;

                    gModeLedEffThd = new Thread(new ParameterizedThreadStart((o) => { this.EneModeLedEffAutoThd(effectCfg); }));
                    gModeLedEffThd.IsBackground = true;
                    gModeLedEffThd.Start();
                    break;
                case EneLedMode.Wave:
                    // Wave runs on the caller's thread as one native call; no thread is started.
                    this.EneModeLedEffWaveThd(effectCfg);
                    break;
                case EneLedMode.Unspecified:
                    break;
                default:
                    EneNativeMethods.AAC_SSD_SetMode((int)EneLedMode.Still, effectCfg.LedColor.Red, effectCfg.LedColor.Green, effectCfg.LedColor.Blue, (int)newSpeed, newBrightness);
                    break;
            }
            return result;
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Stops the effect thread first so it cannot overwrite the dark state, then sends mode 1
        /// with zero colour and zero brightness. Always returns 0.
        /// </summary>
        public uint DarkOff()
        {
            int result = 0;
            this.StopLedEffectThread();
            EneNativeMethods.AAC_SSD_SetMode(1, 0, 0, 0, 0, 0);
            return (UInt32)result;
        }
        #endregion

        #region Property members
        private bool IsDoubleFlash { get; set; }

        /// <summary>
        /// The current effect thread, or null when no thread has been started or it was aborted.
        /// </summary>
        private Thread gModeLedEffThd { get; set; }

        /// <summary>
        /// Speed level from -2 to 2 after SetLedEffec_ORG runs, and 6 before that.
        /// </summary>
        private int sp_level { get; set; }
        #endregion

        /// <summary>
        /// For each of three CLSID InprocServer32 keys under the 32-bit registry view of HKLM, sets
        /// ThreadingModel to "Both". A missing key is skipped. Opening a key with write access can
        /// throw when rights are lacking, and the constructor's catch handles that.
        /// </summary>
        private void SetCOMRegister()
        {
            string subKey = @"SOFTWARE\Classes\Wow6432Node\CLSID\{406AD147-D56D-4818-9E37-9D91F07DF7B5}\InprocServer32";
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (registryKey != null)
            {
                registryKey.SetValue("ThreadingModel", "Both", RegistryValueKind.String);
                registryKey.Flush();
                registryKey.Close();
                registryKey = null;
            }

            subKey = @"SOFTWARE\Classes\Wow6432Node\CLSID\{D1545328-2417-4E4A-801A-A7CED274AAE5}\InprocServer32";
            registryKey = Registry.LocalMachine.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (registryKey != null)
            {
                registryKey.SetValue("ThreadingModel", "Both", RegistryValueKind.String);
                registryKey.Flush();
                registryKey.Close();
                registryKey = null;
            }

            subKey = @"SOFTWARE\Classes\Wow6432Node\CLSID\{DF392B70-BBFC-4A99-A269-C0B56CDA7757}\InprocServer32";
            registryKey = Registry.LocalMachine.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (registryKey != null)
            {
                registryKey.SetValue("ThreadingModel", "Both", RegistryValueKind.String);
                registryKey.Flush();
                registryKey.Close();
                registryKey = null;
            }
        }

        /// <summary>
        /// Cycle maps to Auto and Rainbow to Wave, and any unlisted mode falls back to Still.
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

        #region  Led Effect Thread Fun

        /// <summary>
        /// Breath loop: it holds the colour, fades luminance from 0.5 down to 0 in 25 steps, holds,
        /// fades back up to 0.5 in 25 steps, holds again, and repeats until aborted.
        /// </summary>
        private void EneModeLedEffBreathThd(UleLedEffectConfig newLedEffectConfig)
        {
            Boolean bStatus = true;
            int j = 0;
            int div = 25;
            int tlen = 0;
            int tInter = 100;
            double h = 0, s = 0, l = 0, lum = 0.5;
            double ltemp = 0.02;
            Color newColor = Color.FromArgb(0, 0, 0);

            newColor = Color.FromArgb((int)Convert.ToUInt32(newLedEffectConfig.LedColor));
            // Only hue and saturation are kept from the base colour; the fade uses its own lum,
            // starting at 0.5.
            ColorUtil.RGB2HSL(newColor, out h, out s, out l);

            ushort[] fixTiming = { 300, 300, 300, 300, 300, 300 };
            // Half the period is spread over 25 steps. For a Speed of 2000, tlen = 1000 / 25 = 40
            // ms per step.
            tlen = (newLedEffectConfig.Speed / 2) / div;

            // sp_level is clamped to the range 0 to 5. Every fixTiming entry is 300, so the index
            // chosen does not change tInter.
            int timingIndex = sp_level < 0 ? 0 : sp_level;
            if (sp_level >= 6)
                timingIndex = 5;

            // The hold at each end is half the period minus 300 ms. For Speed 2000 that is 1000 -
            // 300 = 700 ms, and a result of 0 or less skips the hold.
            tInter = (newLedEffectConfig.Speed / 2) - fixTiming[timingIndex];

            EneNativeMethods.AAC_SSD_SetMode((int)EneLedMode.Still, newColor.R, newColor.G, newColor.B, 0, newLedEffectConfig.Brightness);

            if (tInter > 0)
                Thread.Sleep(tInter);

            while (true)
            {
                if (bStatus)//to black
                {
                    // j runs from 24 down to 0, giving 25 steps of -0.02, which take lum from 0.5
                    // to about 0.
                    j = div - 1;
                    while (j > -1)
                    {
                        lum -= ltemp;
                        newColor = ColorUtil.HSL2RGB(h, s, lum);
                        EneNativeMethods.AAC_SSD_SetMode((int)EneLedMode.Still, newColor.R, newColor.G, newColor.B, 0, newLedEffectConfig.Brightness);
                        Thread.Sleep(tlen);
                        j--;
                    }
                    bStatus = false;

                    if (tInter > 0)
                        Thread.Sleep(tInter);
                }
                else//to white
                {
                    // j runs from 1 to 25, giving 25 steps of +0.02, which bring lum back to about
                    // 0.5.
                    j = 1;
                    while (j < div + 1)
                    {
                        CancellationTokenSource cts = new CancellationTokenSource();
                        CancellationToken ct = cts.Token;
                        lum += ltemp;
                        newColor = ColorUtil.HSL2RGB(h, s, lum);
                        EneNativeMethods.AAC_SSD_SetMode((int)EneLedMode.Still, newColor.R, newColor.G, newColor.B, 0, newLedEffectConfig.Brightness);
                        Thread.Sleep(tlen);
                        j++;
                    }
                    bStatus = true;

                    if (tInter > 0)
                        Thread.Sleep(tInter);
                }
            }
        }

        /// <summary>
        /// Flash loop: it lights the colour, turns it off, repeats once more for double flash, then
        /// waits out the rest of the cycle until aborted.
        /// </summary>
        private void EneModeLedEffFlashThd(UleLedEffectConfig newLedEffectConfig)
        {
            int j = 0, tlon = 0, tloff = 0, tdelay = 0;
            int row = 0;
            // sp_level is used as the table row, with negative levels clamped to 0.
            int lvl = sp_level < 0 ? 0 : sp_level;
            tlon = 0;
            tloff = 0;
            tdelay = 0;

            int tpattern = 1;
            if (this.IsDoubleFlash == false)
            {
                tpattern = 1;
                // Column 0 gives the on time, column 1 the end of the off phase and column 2 the
                // full cycle; row stays 0, so column 0 is always read.
                tlon = LEDTiming.DDR_FlashTiming[lvl, row];
                tloff = LEDTiming.DDR_FlashTiming[lvl, 1];
                tdelay = LEDTiming.DDR_FlashTiming[lvl, 2];
            }
            else
            {
                tpattern = 2;
                tlon = LEDTiming.DDR_DFlashTiming[lvl, row];
                tloff = LEDTiming.DDR_DFlashTiming[lvl, 1];
                tdelay = LEDTiming.DDR_DFlashTiming[lvl, 2];
            }

            // Turns the table's end points into durations. For a row of 100, 300 and 1000 with one
            // pulse, tloff = 200 and tdelay = 1000 - 300 = 700.
            tloff = tloff - tlon;
            tdelay = tdelay - (tloff + tlon) * tpattern;

            while (true)
            {
                j = 0;
                while (j < tpattern)//pattens.
                {
                    EneNativeMethods.AAC_SSD_SetMode((int)EneLedMode.Still, newLedEffectConfig.LedColor.Red, newLedEffectConfig.LedColor.Green, newLedEffectConfig.LedColor.Blue, 0, newLedEffectConfig.Brightness);
                    Thread.Sleep(tlon);

                    EneNativeMethods.AAC_SSD_SetMode((int)EneLedMode.OFF, 0, 0, 0, 0, newLedEffectConfig.Brightness);
                    Thread.Sleep(tloff);
                    j++;
                }//pattens.

                if (tdelay > 0)
                    Thread.Sleep(tdelay);
            }
        }

        /// <summary>
        /// Cycle loop: it reads colours from an HSLObject and sends each as a still colour with a
        /// short pause, plus a longer pause every tenth step, until aborted.
        /// </summary>
        private void EneModeLedEffAutoThd(UleLedEffectConfig newLedEffectConfig)
        {
            int i = 0, chval = 0, tinter = 0, tinter2 = 0, tt = 0;
            int tlevel = 0;
            Color tRgbcolor = Color.FromArgb(0, 0, 0);

            // Only a Speed of 9 or more selects row 9; every other value leaves row 0.
            if (newLedEffectConfig.Speed <= 0)
                tlevel = 0;
            else if (newLedEffectConfig.Speed >= 9)
                tlevel = 9;

            // tt = 30 / 3 = 10, so column 1 of the row is split into ten short pauses, and tinter2
            // is column 0 minus column 1.
            chval = 3;
            tt = 30;
            tt = tt / chval;
            tinter = LEDTiming.Mem_CycleTiming[tlevel, 1];
            tinter = tinter / tt;
            tinter2 = LEDTiming.Mem_CycleTiming[tlevel, 0] - LEDTiming.Mem_CycleTiming[tlevel, 1];

            HSLObject hls = new HSLObject();
            hls.Init_Obj(0, 9u, chval);
            while (true)
            {
                // Splits the ARGB value into bytes and rebuilds the same colour; only R, G and B
                // are sent.
                int argb = hls.GetColor().ToArgb();
                tRgbcolor = Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
                EneNativeMethods.AAC_SSD_SetMode((int)EneLedMode.Still, tRgbcolor.R, tRgbcolor.G, tRgbcolor.B, 0, (int)newLedEffectConfig.Brightness);

                // i grows by 3 per step and wraps at 360, which gives 120 steps per round. At i =
                // 0, 30, 60 and so on, every tenth step, the longer tinter2 pause is used.
                if (i % 30 != 0)
                {
                    Thread.Sleep(tinter);
                }
                else
                {
                    Thread.Sleep(tinter2);
                }

                i += chval;

                if (i == 360)
                    i = 0;
            }
        }

        /// <summary>
        /// Patriot drives get mode 0xFF with sp_level; other drives get mode 5 with the config
        /// Speed.
        /// </summary>
        private void EneModeLedEffWaveThd(UleLedEffectConfig newLedEffectConfig)
        {
            if (this.Vendor4Disk == UleDiskDeviceVendor.Patriot)
            {
                EneNativeMethods.AAC_SSD_SetMode(0xFF, newLedEffectConfig.LedColor.Red, newLedEffectConfig.LedColor.Green, newLedEffectConfig.LedColor.Blue, sp_level, newLedEffectConfig.Brightness);
            }
            else
            {
                EneNativeMethods.AAC_SSD_SetMode(5, newLedEffectConfig.LedColor.Red, newLedEffectConfig.LedColor.Green, newLedEffectConfig.LedColor.Blue, (int)newLedEffectConfig.Speed, newLedEffectConfig.Brightness);
            }
        }

        /// <summary>
        /// Aborts only a live thread and then clears the reference; a thread that has already
        /// finished stays referenced.
        /// </summary>
        private void StopLedEffectThread()
        {
            if (gModeLedEffThd != null && gModeLedEffThd.IsAlive)
            {
                gModeLedEffThd.Abort();
                gModeLedEffThd = null;
            }
        }
        #endregion
    }
}
