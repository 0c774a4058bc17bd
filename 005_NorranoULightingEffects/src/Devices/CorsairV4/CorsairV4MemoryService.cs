/*
 * Drives lighting effects on Corsair memory modules through the shared CorsairV4DeviceProvider.
 * The constructor initializes the provider for all device types and marks the service supported
 * only if a memory module was found. SetLedEffect stops any running effect thread, then either
 * paints a static colour once or starts a background thread that loops forever, repainting all
 * memory-module LEDs through CorsairSetColor until StopLedEffectThread aborts it.
 * ThreadEffectConfig carries the speed level, the double-flash flag and the running thread between
 * SetLedEffect and the effect threads. Dispose stops the effect and releases the provider
 * singleton.
 */
namespace Norrano.ULightingEffects.Devices.CorsairV4
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using global::Norrano.ULightingEffects;
    using global::Norrano.ULightingEffects.Devices.CorsairV4.Native;
    using global::Norrano.ULightingEffects.Drawing;
    using global::Norrano.ULightingEffects.Utilities;

    public class CorsairV4MemoryService : IUleDevice, IDisposable
    {
        public CorsairV4MemoryService()
        {
            CorsairV4DeviceProvider provider = null;
            // CorsairDeviceType所有組建類型
            CorsairDeviceType DeviceFilter = CorsairDeviceType.All;

            this.IsSupported = false;
            this.Vendor = UleMemDeviceVendor.Unknown;
            this.Type = UleDeviceTypes.None;
            this.Manufacturer = string.Empty;
            this.ThreadEffectConfig = new UleThreadEffectConfig();
            this.IsDisposed = false;

            provider = CorsairV4DeviceProvider.Instance;
            // Errors are reported with throwExceptions set to false, and a false result returns
            // with the defaults set above.
            if (!provider.Initialize(DeviceFilter, false))
            {
                return;
            }

            // Supported only when initialization found at least one memory module; with none,
            // the fields keep the Unknown/None/empty defaults set
            // above.
            if (provider.Devices.Count(d => d.DeviceType == CorsairDeviceType.MemoryModule) > 0)
            {
                this.IsSupported = true;
                this.Vendor = UleMemDeviceVendor.Corsair;
                this.Type = UleDeviceTypes.MemoryModule;
                this.Manufacturer = "Corsair DDR";
            }
        }

        public bool IsSupported { get; set; }

        public UleMemDeviceVendor Vendor { get; set; }

        public UleDeviceTypes Type { get; set; }

        public string Manufacturer { get; set; }

        /// <summary>
        /// Shared with the effect threads: they read spLevel and IsDoubleFlash from it, and
        /// gModeLedEffThd holds the thread that StopLedEffectThread aborts.
        /// </summary>
        public UleThreadEffectConfig ThreadEffectConfig { get; protected set; }

        public bool IsDisposed { get; protected set; }
        /// <summary>
        /// Returns 0 once an effect is applied or started, and 4317 when no memory module was
        /// found. newColor is read as ARGB; a newSpeed of -1 keeps the stored speed level, and any
        /// other value replaces it.
        /// </summary>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            uint result = 0;
            var color = Color.FromArgb(newColor);
            UleLedEffectConfig effectCfg = new UleLedEffectConfig(0, color, 0);

            int A = 0;
            int R = 0;
            int G = 0;
            int B = 0;

            if (IsSupported == false)
            {
                result = 4317;
                return result;
            }

            if (newSpeed != -1)
            {
                ThreadEffectConfig.spLevel = newSpeed;
            }

            // The running effect is stopped before anything changes, so the old effect ends before
            // a new one starts or a static colour is set.
            StopLedEffectThread();

            // The flash thread reads this flag to choose between the single and double flash
            // timing tables.
            if (effectMode == UleLightingEffectModes.DFlash)
            {
                ThreadEffectConfig.IsDoubleFlash = true;
            }
            else
            {
                ThreadEffectConfig.IsDoubleFlash = false;
            }

            if ((color.R >= 0) && (color.G >= 0) && (color.B >= 0))
            {
                effectCfg.LedColor.Red = color.R;
                effectCfg.LedColor.Green = color.G;
                effectCfg.LedColor.Blue = color.B;
            }

            effectCfg.Brightness = newBrightness;

            switch (effectMode)
            {
                case UleLightingEffectModes.Breath:
                    // A speed of -1 reuses the previous level; other negative speeds are clamped
                    // to 0 before conversion to a breath period.
                    newSpeed = newSpeed == -1 ? ThreadEffectConfig.spLevel : (newSpeed < 0 ? 0 : newSpeed);
                    effectCfg.Speed = UleBreathTiming.To(newSpeed);
                    ThreadEffectConfig.gModeLedEffThd = new Thread((o) => LedEffBreathThd(effectCfg));
                    ThreadEffectConfig.gModeLedEffThd.IsBackground = true;
                    ThreadEffectConfig.gModeLedEffThd.Start();
                    break;

                case UleLightingEffectModes.Cycle:
                case UleLightingEffectModes.Rainbow:
                    // Cycle and Rainbow double the level and cap it at 9. For example, level 3
                    // gives 6, and level 5 gives 10, which is capped to 9; the rainbow thread
                    // clamps it to 0 to 9 again.
                    newSpeed = newSpeed == -1 ? ThreadEffectConfig.spLevel : (newSpeed >= 0 ? newSpeed : 0);
                    newSpeed *= 2;
                    effectCfg.Speed = (newSpeed <= 9) ? newSpeed : 9;
                    ThreadEffectConfig.gModeLedEffThd = new Thread((o) => LedEffRainbowThd(effectCfg));
                    ThreadEffectConfig.gModeLedEffThd.IsBackground = true;
                    ThreadEffectConfig.gModeLedEffThd.Start();
                    break;

                case UleLightingEffectModes.Off:
                    // Off paints black, then paints opaque black (alpha 255) once more; no thread
                    // is started.
                    CorsairSetColor(Color.Black);
                    LogFile.wrLog("Cosrair Off Mode", true);

                    A = 255;
                    R = 0x00;
                    G = 0x00;
                    B = 0x00;

                    color = Color.FromArgb(A, R, G, B);
                    CorsairSetColor(color);
                    break;

                case UleLightingEffectModes.Flash:
                case UleLightingEffectModes.DFlash:
                    // For the flash modes Speed is stored, but the flash thread takes its timing
                    // from the stored spLevel instead.
                    newSpeed = newSpeed >= 0 ? newSpeed : 0;
                    effectCfg.Speed = (newSpeed <= 9) ? newSpeed : 9;
                    ThreadEffectConfig.gModeLedEffThd = new Thread((o) => LedEffFlashThd(effectCfg));
                    ThreadEffectConfig.gModeLedEffThd.IsBackground = true;
                    ThreadEffectConfig.gModeLedEffThd.Start();
                    break;

                default:
                    // Any other mode sets a static colour with alpha forced to 255. For example,
                    // 0x00FF8000 becomes A 255, R 255, G 128, B 0.
                    int cVal = color.ToArgb();
                    A = 255;
                    R = (byte)(cVal >> 0x10);
                    G = (byte)(cVal >> 8);
                    B = (byte)cVal;


                    color = Color.FromArgb(A, R, G, B);
                    CorsairSetColor(color);
                    break;
            }


            return result;
        }

        public void Reset()
        {

        }

        /// <summary>
        /// Turns the memory LEDs dark.
        /// </summary>
        /// <returns>Function Result(Int32)</returns>
        public uint DarkOff()
        {
            int bRet = 0;

            // Stopping the thread first keeps a running effect from painting over the black. The
            // result is always 0.
            this.StopLedEffectThread();
            this.CorsairSetColor(Color.Black);

            return (uint)bRet;
        }



        #region Implement IDisposable

        /// <summary>
        /// Releases the device provider.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the device provider once.
        /// </summary>
        /// <param name="bDisposing">Whether called from Dispose.</param>
        protected virtual void Dispose(bool bDisposing)
        {
            // Runs once. Releasing the singleton disposes it, which disconnects the SDK session
            // for every other user of CorsairV4DeviceProvider.Instance too.
            if (this.IsDisposed == false)
            {
                this.StopLedEffectThread();

                CorsairV4DeviceProvider.ReleaseInstance();
                this.IsDisposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Sets all LEDs of the memory modules to the given color.
        /// </summary>
        /// <param name="newColor">New LED color.</param>
        private void CorsairSetColor(Color newColor)
        {
            CorsairV4DeviceProvider provider = null;

            int iLedCount = 0;
            int iNewColor = 0;

            provider = CorsairV4DeviceProvider.Instance;
            // Does nothing until the shared provider is initialized; after Dispose, Instance hands
            // back a new provider that is not initialized, so no colour is sent.
            if (!provider.IsInitialized)
            {
                return;
            }

            try
            {
                iNewColor = newColor.ToArgb();

                // Every LED of every memory-module device gets the same ARGB value, and Update is
                // called once per device after its LEDs are set.
                foreach (var device in provider.Devices)
                {
                    if (device.DeviceType == CorsairDeviceType.MemoryModule)
                        {
                            iLedCount = device.Leds.Count();

                            for (int i = 0; i < iLedCount; i++)
                            {
                                device.Leds[i].Color = iNewColor;
                            }

                            device.Update();

                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so the effect threads keep looping.
                LogFile.wrLog(String.Format("CorsairSetColor: Exception, {0}", ex.Message), true);
            }

        }

        #region LED Private Methods

        /// <summary>
        /// LED Mode : Breath Effect Thread.
        /// </summary>
        /// <param name="newLedEffectConfig">New COLORFUL LedEffectObject Value.</param>
        private void LedEffBreathThd(UleLedEffectConfig newLedEffectConfig)
        {
            bool dirFlag = true;
            int i = 0;
            int loop = 25;
            int loopDelay = 0;
            int normalDelay = 0;
            int[] nDelay = { 300, 300, 300, 300, 300, 300 };

            double h = 0.0D;
            double s = 0.0D;
            double lColor = 0.0D;
            double l = 0.5;
            double lStep = 0.02;

            System.Drawing.Color color = System.Drawing.Color.FromArgb(0, 0, 0);

            color = System.Drawing.Color.FromArgb((int)Convert.ToUInt32(newLedEffectConfig.LedColor));

            // Only hue and saturation are kept; the ramp below moves lightness from 0.5 down and
            // back instead of from lColor.
            ColorUtil.RGB2HSL(color, out h, out s, out lColor);

            // Each half of the breath takes 25 steps. For example, a Speed of 3000 gives 3000 / 2
            // / 25 = 60 ms per step, or 1500 ms per half.
            loopDelay = newLedEffectConfig.Speed / 2 / loop;
            // The end pause is half the period minus the spLevel table entry; for example 1500 -
            // 300 = 1200 ms. spLevel is held within 0 to 5 for this table.
            normalDelay = (newLedEffectConfig.Speed / 2) - nDelay[Math.Min(Math.Max(ThreadEffectConfig.spLevel, 0), nDelay.Length - 1)];

            // The first frame shows the original colour before the first pause.
            this.CorsairSetColor(color);

            if (normalDelay > 0)
            {
                Thread.Sleep(normalDelay);
            }

            while (true)
            {
                if (dirFlag)
                {
                    // Dimming: 25 steps of 0.02 take lightness from 0.5 down to about 0.
                    for (i = loop - 1; i > -1; i--)
                    {
                        l -= lStep;
                        color = ColorUtil.HSL2RGB(h, s, l);
                        this.CorsairSetColor(color);
                        Thread.Sleep(loopDelay);
                    }

                    dirFlag = false;

                    if (normalDelay > 0)
                    {
                        Thread.Sleep(normalDelay);
                    }
                }
                else
                {
                    // Brightening: the same 25 steps bring lightness back to about 0.5.
                    for (i = 1; i < loop + 1; i++)
                    {
                        l += lStep;
                        color = ColorUtil.HSL2RGB(h, s, l);
                        this.CorsairSetColor(color);
                        Thread.Sleep(loopDelay);
                    }


                    dirFlag = true;

                    if (normalDelay > 0)
                    {
                        Thread.Sleep(normalDelay);
                    }
                }
            }

        }

        private void LedEffFlashThd(UleLedEffectConfig newLedEffectConfig)
        {
            int Flash_OnTiming = 0;
            int Flash_DurTiming = 0;
            int Flash_OffTiming = 0;

            int Flash_LightTiming = 0;
            int Flash_DarkTiming = 0;
            int FlashCount = 0;

            int i = 0;

            Flash_OnTiming = 0;
            Flash_DurTiming = 0;
            Flash_OffTiming = 0;

            Flash_LightTiming = 0;
            Flash_DarkTiming = 0;
            FlashCount = 1;

            Color color = Color.Black;
            // Flash timing comes from the stored spLevel, clamped to the table's rows, not from
            // the config's Speed.
            int spLevel = Math.Max(0, Math.Min(ThreadEffectConfig.spLevel, LEDTiming.FlashTiming.GetLength(0) - 1));

            if (ThreadEffectConfig.IsDoubleFlash == false)
            {
                // Single Flash Mode
                FlashCount = 1;
                Flash_OnTiming = LEDTiming.FlashTiming[spLevel, 0];
                Flash_DurTiming = LEDTiming.FlashTiming[spLevel, 1];
                Flash_OffTiming = LEDTiming.FlashTiming[spLevel, 2];
            }
            else
            {
                // Double Flash Mode
                FlashCount = 2;
                Flash_OnTiming = LEDTiming.DFlashTiming[spLevel, 0];
                Flash_DurTiming = LEDTiming.DFlashTiming[spLevel, 1];
                Flash_OffTiming = LEDTiming.DFlashTiming[spLevel, 2];
            }

            // Each flash shows the colour for the on time, then black for the duration minus the
            // on time. After FlashCount flashes, the rest of the off period (the off time minus
            // the duration for each flash) is spent dark if it is positive.
            Flash_LightTiming = Flash_DurTiming - Flash_OnTiming;
            Flash_DarkTiming = Flash_OffTiming - (Flash_DurTiming * FlashCount);

            // The colour is built from RGB only, so it is fully opaque.
            color = Color.FromArgb(newLedEffectConfig.LedColor.Red, newLedEffectConfig.LedColor.Green, newLedEffectConfig.LedColor.Blue);

            while (true)
            {
                for (i = 0; i < FlashCount; i++)
                {
                    this.CorsairSetColor(color);

                    Thread.Sleep(Flash_OnTiming);
                    this.CorsairSetColor(Color.Black);

                    Thread.Sleep(Flash_LightTiming);
                }

                if (Flash_DarkTiming > 0)
                {
                    Thread.Sleep(Flash_DarkTiming);
                }
            }
        }

        /// <summary>
        /// LED Mode : Rainbow Effect Thread
        /// </summary>
        /// <param name="newLedEffectConfig">object value ; newLedEffectConfig</param>
        private void LedEffRainbowThd(UleLedEffectConfig newLedEffectConfig)
        {
            int cycle = 0;
            int changeTiming = 0;
            int normalTiming = 0;

            int n2 = 0;
            int hueCh = 0;
            int jUpBound = 0;

            int nLevel = 0;

            Color color = Color.Black;

            // The level is clamped to 0 to 9 because it indexes the rows of Mem_CycleTiming.
            if (newLedEffectConfig.Speed <= 0)
            {
                nLevel = 0;
            }
            else if (newLedEffectConfig.Speed >= 9)
            {
                nLevel = 9;
            }
            else
            {
                nLevel = newLedEffectConfig.Speed;
            }

            //Change steps per cycle
            hueCh = 3;

            // jUpBound is 30 / 3 = 10. changeTiming spreads column 1 of the row over those 10
            // frames, and normalTiming is column 0 minus column 1.
            jUpBound = 30 / hueCh;
            changeTiming = LEDTiming.Mem_CycleTiming[nLevel, 1] / jUpBound;
            normalTiming = LEDTiming.Mem_CycleTiming[nLevel, 0] - LEDTiming.Mem_CycleTiming[nLevel, 1];

            HSLObject objHSL = new HSLObject();
            objHSL.Init_Obj(0, 9, hueCh);

            while (true)
            {
                n2 = objHSL.GetColor().ToArgb();

                color = Color.FromArgb((byte)(n2 >> 0x18), (byte)(n2 >> 0x10), (byte)(n2 >> 8), (byte)n2);

                this.CorsairSetColor(color);

                // When cycle is a multiple of 30 (every tenth frame, starting with the first) the
                // thread waits normalTiming; on other frames it waits changeTiming.
                if ((cycle % 30) != 0)
                {
                    Thread.Sleep(changeTiming);
                }
                else
                {
                    Thread.Sleep(normalTiming);
                }


                // cycle advances by 3 and wraps at 360, so the pause pattern repeats every 120
                // frames.
                cycle += hueCh;
                if (cycle == 360)
                {
                    cycle = 0;
                }
            }
        }


        /// <summary>
        /// LED Mode : Aurora Effect Thread
        /// </summary>
        /// <param name="newLedEffectConfig">object value ; newLedEffectConfig</param>
        private void GalaxModeLedEffAuroraThd(UleLedEffectConfig newLedEffectConfig)
        {
        }

        /// <summary>
        /// Aborts the effect thread only while it is alive, then clears the reference so
        /// SetLedEffect can store the next one.
        /// </summary>
        private void StopLedEffectThread()
        {
            if ((ThreadEffectConfig.gModeLedEffThd != null) && (ThreadEffectConfig.gModeLedEffThd.IsAlive))
            {
                ThreadEffectConfig.gModeLedEffThd.Abort();
                ThreadEffectConfig.gModeLedEffThd = null;
            }
        }

        #endregion LED Private Methods
    }
}
