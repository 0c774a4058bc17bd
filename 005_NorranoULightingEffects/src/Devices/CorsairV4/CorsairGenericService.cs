/*
 * Checks for Corsair devices through the shared CorsairV4DeviceProvider and runs lighting effects
 * on all of its non-memory devices. The constructor decides IsSupported from whether the provider
 * initializes and reports any device. SetLedEffect stops any running effect thread first. It then
 * either writes one static color or starts a background thread (breath, flash or rainbow) that
 * loops forever, pushing colors through CorsairSetColor. The running thread is kept in
 * ThreadEffectConfig.gModeLedEffThd. It is stopped by StopLedEffectThread before a new effect
 * starts, on DarkOff and on Dispose. Dispose also releases the provider instance once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Timers;
using Norrano.ULightingEffects.Utilities;
using Norrano.ULightingEffects.Devices.CorsairV4.Native;
namespace Norrano.ULightingEffects.Devices.CorsairV4
{
    // ----------------- CorsairGenericRGBDevice -----------------

    /// <summary>
    /// Represents a specialized version of an RGB device for any general Corsair device.
    /// </summary>
    internal class CorsairGenericRGBDevice : CorsairV4RGBDevice<CorsairV4GenericRGBDeviceInfo>
    {
        /// <summary>
        /// Adds nothing to the base class; the device info passed in is handed straight to
        /// CorsairV4RGBDevice.
        /// </summary>
        public CorsairGenericRGBDevice(CorsairV4GenericRGBDeviceInfo deviceInfo)
            : base(deviceInfo)
        {
        }
    }

    // ----------------- CorsairV4GenericRGBDeviceInfo -----------------

    /// <summary>
    /// Contains information about a Generic Corsair device.
    /// </summary>
    public class CorsairV4GenericRGBDeviceInfo : CorsairV4RGBDeviceInfo
    {
        #region Constructors

        /// <summary>
        /// Builds generic device info from the native info, the device's LED count and the offset
        /// of its first LED.
        /// </summary>
        internal CorsairV4GenericRGBDeviceInfo(NmCorsairDeviceInfo nativeInfo, int ledCount, int ledOffset)
            : base(nativeInfo, ledCount, ledOffset)
        { }


        /// <summary>
        /// Same as the constructor above, but also passes an explicit model name to the base class.
        /// </summary>
        internal CorsairV4GenericRGBDeviceInfo(NmCorsairDeviceInfo nativeInfo, int ledCount, int ledOffset, string modelName)
            : base(nativeInfo, ledCount, ledOffset, modelName)
        { }

        #endregion
    }
    // ----------------- CorsairGenericService -----------------

    /// <summary>
    /// Provides the generic Corsair device surface.
    /// </summary>
    public class CorsairV4GenericService : IUleDevice, IDisposable
    {
        #region Public Variable
        /// <summary>
        /// Backing variable of IsSupported
        /// </summary>
        private bool bIsSupported;
        /// <summary>
        /// Get/Set the value of whether motherboard supports Corsair generic service
        /// </summary>
        public bool IsSupported { get { return bIsSupported; } set { bIsSupported = value; } }   

        /// <summary>
        /// Backing variable of Vendor
        /// </summary>
        private UleMemDeviceVendor enumVendor;
        /// <summary>
        /// Get/Set the value of Memory Module Vendor
        /// </summary>
        public UleMemDeviceVendor Vendor { get { return enumVendor; } set { enumVendor = value; } }

        /// <summary>
        /// Backing variable of Type.
        /// </summary>
        private UleDeviceTypes enumType;
        /// <summary>
        /// Get/Set value of Program type.
        /// </summary>
        public UleDeviceTypes Type { get { return enumType; } set { enumType = value; } }

        /// <summary>
        /// Backing variable of Manufacturer
        /// </summary>
        private string strManufacturer;
        /// <summary>
        /// Get/Set value of Memory manufacturer
        /// </summary>
        public string Manufacturer { get { return strManufacturer; } set { strManufacturer = value; } }

        /// <summary>
        /// Configuration of the running effect thread.
        /// </summary>
        public UleThreadEffectConfig ThreadEffectConfig { get; protected set; }
        /// <summary>
        /// Whether this object has been disposed.
        /// </summary>
        public bool IsDisposed { get; protected set; }
        #endregion Public Variable

        #region Constructor/Destructor
        /// <summary>
        /// Initializes All Essential Objects.
        /// </summary>
        public CorsairV4GenericService()
        {
            // Takes the shared provider instance; Dispose later hands it back through
            // ReleaseInstance, so the two calls pair up per service object.
            var provider = CorsairV4DeviceProvider.Instance;
            CorsairDeviceType iDevType = CorsairDeviceType.All;
            // These defaults describe an unsupported device and stay in place if initialization
            // fails or finds no devices.
            IsSupported = false;
            Vendor = UleMemDeviceVendor.Unknown;
            Type = UleDeviceTypes.None;
            Manufacturer = string.Empty;
            this.ThreadEffectConfig = new UleThreadEffectConfig();
            this.IsDisposed = false;

            // If the provider cannot initialize, the constructor returns early and the service
            // stays unsupported, so later calls return status 4317.
            if (provider.Initialize(iDevType, false) == false)
            {
                return;
            }

            // A single detected device of any type is enough to mark the service as supported.
            if (provider.Devices.Count() > 0)
            {
                this.IsSupported = true;
                this.Vendor = UleMemDeviceVendor.CorsairV2;
                this.Type = UleDeviceTypes.Generic;
                this.Manufacturer = "Corsair Generic";
            }
        }
        #endregion Constructor/Destructor

        #region Corsair utilities interface (Should be using IDevice.)
        /// <summary>
        /// Implement IUleDevice interface function.
        /// </summary>
        /// <param name="effectMode">The memory lighting effect mode.</param>
        /// <param name="newColor">New lighting color with ARGB format ( Alpah--Red--Green--Blue ).</param>
        /// <param name="newBrightness">Brightness (0 ~ 100).</param>
        /// <param name="newSpeed">Speed (1 ~ 5).</param>
        public uint SetLedEffect( UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed )
        {
            uint iStatus = 0;
            Color newLedColor = Color.FromArgb( newColor );
            UleLedEffectConfig newLedEffectConfig = new UleLedEffectConfig( 0, newLedColor, 0 );

            // Unsupported services return the nonzero status 4317 without touching the thread or
            // any device.
            if( this.IsSupported == false )
            {
                iStatus = 4317u;
                return iStatus;
            }

            // A speed of -1 means keep the previous level, so ThreadEffectConfig.spLevel is only
            // overwritten by an explicit speed.
            if( newSpeed != -1 )
            {
                this.ThreadEffectConfig.spLevel = newSpeed;
            }

            // The old effect thread must be stopped before a new one starts, or two loops would
            // write colors to the same LEDs at once.
            this.StopLedEffectThread();

            // The flash thread reads IsDoubleFlash from the shared config, so it must be set
            // before that thread starts.
            if( effectMode == UleLightingEffectModes.DFlash )
            {
                this.ThreadEffectConfig.IsDoubleFlash = true;
            }
            else // other effect mode.
            {
                this.ThreadEffectConfig.IsDoubleFlash = false;
            }

            // Copies the red, green and blue bytes of the ARGB input into the effect config; the
            // alpha byte is not carried over.
            if( ( newLedColor.R >= 0 ) && ( newLedColor.G >= 0 ) && ( newLedColor.B >= 0 ) )
            {
                newLedEffectConfig.LedColor.Red = newLedColor.R;
                newLedEffectConfig.LedColor.Green = newLedColor.G;
                newLedEffectConfig.LedColor.Blue = newLedColor.B;
            }

            newLedEffectConfig.Brightness = newBrightness;

            switch( effectMode )
            {
                case UleLightingEffectModes.Breath:
                    // Resolves -1 to the stored level and clamps other negative values to 0, then
                    // UleBreathTiming.To turns the level into the Speed value used by the breath
                    // thread.
                    newSpeed = ( newSpeed == -1 ) ? this.ThreadEffectConfig.spLevel : ( ( newSpeed < 0 ) ? 0 : newSpeed );
                    newLedEffectConfig.Speed = UleBreathTiming.To(newSpeed);
                    // The lambda captures this config object, so the thread keeps its own settings
                    // even after later calls build new configs.
                    this.ThreadEffectConfig.gModeLedEffThd = new Thread( o => this.LedEffBreathThd(newLedEffectConfig) );
                    // A background thread does not keep the process alive when the application
                    // exits.
                    this.ThreadEffectConfig.gModeLedEffThd.IsBackground = true;
                    this.ThreadEffectConfig.gModeLedEffThd.Start();
                    break;
                case UleLightingEffectModes.Cycle:
                case UleLightingEffectModes.Rainbow:
                    // After the -1 and negative handling below, the level is doubled and capped at
                    // 9. For example, 3 becomes 6, and 5 becomes 10 and is capped to 9.
                    newSpeed = ( newSpeed == -1 ) ? this.ThreadEffectConfig.spLevel : ( ( newSpeed >= 0 ) ? newSpeed : 0 );
                    // Correct Rainbow speed mapping problem.
                    newSpeed = newSpeed * 2;
                    newLedEffectConfig.Speed = ( newSpeed <= 9 ) ? newSpeed : 9;
                    this.ThreadEffectConfig.gModeLedEffThd = new Thread( o => this.LedEffRainbowThd( newLedEffectConfig ) );
                    this.ThreadEffectConfig.gModeLedEffThd.IsBackground = true;
                    this.ThreadEffectConfig.gModeLedEffThd.Start();
                    break;
                case UleLightingEffectModes.Off:
                    // Off sets a black static color; no thread is started, and the old one was
                    // already stopped above.
                    CorsairSetColor( Color.Black );
                    break;
                case UleLightingEffectModes.Flash:
                case UleLightingEffectModes.DFlash:
                    // Flash speed is clamped into 0..9 here, but the flash thread takes its timing
                    // rows from ThreadEffectConfig.spLevel.
                    newSpeed = ( newSpeed >= 0 ) ? newSpeed : 0;
                    newLedEffectConfig.Speed = ( newSpeed <= 9 ) ? newSpeed : 9;
                    this.ThreadEffectConfig.gModeLedEffThd = new Thread( o => this.LedEffFlashThd( newLedEffectConfig ) );
                    this.ThreadEffectConfig.gModeLedEffThd.IsBackground = true;
                    this.ThreadEffectConfig.gModeLedEffThd.Start();
                    break;
                default:
                    int iColor = newLedColor.ToArgb();
                    // Rebuilds the color with alpha forced to 255 and the same low 24 bits. For
                    // example, 0x00FF8000 becomes 0xFFFF8000.
                    newLedColor = Color.FromArgb(0xff, (byte)((iColor >> 0x10) & 0xFF), (byte)((iColor >> 8) & 0xFF), (byte)(iColor & 0xFF));
                    this.CorsairSetColor(newLedColor);
                    break;
            }

            return iStatus;
        }

        /// <summary>
        /// Re-Initial for Memeory object.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// Turn off RGB in dark mode.
        /// </summary>
        /// <returns></returns>
        public uint DarkOff()
        {
            Int32 iStats = 0;
            // Stops the effect thread first; otherwise a running loop would overwrite the black
            // color on its next step.
            this.StopLedEffectThread();
            this.CorsairSetColor(Color.Black);

            return (UInt32)iStats;
        }
        #endregion

        #region Corsair utilities interface
        /// <summary>
        /// Releases the Corsair device provider.
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed because Dispose(true) has already released the provider.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the Corsair device provider once.
        /// </summary>
        /// <param name="bDisposing">True when called from Dispose().</param>
        protected virtual void Dispose(bool bDisposing)
        {
            // IsDisposed guards against releasing the shared provider twice when Dispose is called
            // more than once.
            if (!this.IsDisposed)
            {
                this.StopLedEffectThread();
                CorsairV4DeviceProvider.ReleaseInstance();
                this.IsDisposed = true;
            }
        }
        #endregion Corsair utilities interface

        #region Private Methods

        /// <summary>
        /// Writes one ARGB color to every LED of every provider device except memory modules, then
        /// pushes it with one Update per device. All effect threads go through this method.
        /// </summary>
        private void CorsairSetColor( Color newColor )
        {
            var subProvider = CorsairV4DeviceProvider.Instance;
           
            // Returns without doing anything if the provider is not initialized, so effect threads
            // keep looping without error.
            if( subProvider.IsInitialized == false )
            {
                return;
            }

            try
            {
                int iColor = newColor.ToArgb();

                foreach( var device in subProvider.Devices )
                {
                    if( device.DeviceType != CorsairDeviceType.MemoryModule )
                    {
                        var ledCount = device.Leds.Count;
                        for (var i = 0; i < ledCount; i++)
                        {
                            device.Leds[i].Color = iColor;
                        }
                        // The colors set on the LEDs are sent to the device in one Update after
                        // the whole loop.
                        device.Update();
                    }
                }
            }
            catch( Exception ex )
            {
                // Exceptions are logged and swallowed so that a failed write does not end a
                // running effect thread.
                LogFile.wrLog( "CorsairSetColor: Exception, " + ex.Message, true );
            }
        }

        /// <summary>
        /// Thread function of LedEffBreath.
        /// </summary>
        /// <param name="newLedEffectConfig"></param>
        private void LedEffBreathThd(UleLedEffectConfig newLedEffectConfig)
        {
            bool bIsOffToLightned = true;
            // One fade in either direction takes 25 steps. At 0.02 lightness per step, 25 steps
            // span the 0.5 change in HSL lightness.
            int iRangeSum = 25; // Mapping to maxlevel of backlight ( DeviceBrightnessValue ).
            int iBreatheTime = 0;
            int iTimeConter = 0;
            int iInnerTiming = 0;
            // spLevel indexes this table and is held within 0..5; every level currently idles
            // 300 ms.
            int[] iIdleTimeTable = { 300, 300, 300, 300,300,300 };
            double iHue = 0;
            double iSaturation = 0;
            double iLuminosity = 0;
            // The fade always starts from lightness 0.5, not from the color's own luminosity; only
            // hue and saturation are kept from the input color.
            double dLightness = 0.5;
            double dLightnessStep = 0.02;
            Color ledColor = Color.FromArgb(0, 0, 0);
            ledColor = Color.FromArgb( (int)Convert.ToUInt32( newLedEffectConfig.LedColor ) );
            ColorUtil.RGB2HSL(ledColor, out iHue, out iSaturation, out iLuminosity );
            // Half of Speed is spread over the 25 steps, and the rest of each half is idle time.
            // For example, if Speed were 3000, each step would sleep 1500 / 25 = 60 ms, and
            // iInnerTiming would be 1500 - 300 = 1200 ms.
            iBreatheTime = (newLedEffectConfig.Speed / 2) / iRangeSum;
            // Clamps spLevel into the table range, so values outside 0..5 use the first or last
            // entry.
            iInnerTiming = (newLedEffectConfig.Speed / 2 ) - iIdleTimeTable[ Math.Min( Math.Max( this.ThreadEffectConfig.spLevel, 0 ), iIdleTimeTable.Length - 1 ) ];
            CorsairSetColor( ledColor );

            #region Step 5 - Set whole effect speed. (Timing Time)
            // Holds the original color for the idle time before the first fade begins.
            if ( iInnerTiming > 0)
            {
                Thread.Sleep(iInnerTiming);
    }
            #endregion

           
            // Loops until the thread is aborted by StopLedEffectThread, alternating a fade to dark
            // with a fade back up.
            while ( true )
            {
                #region Step 1. Run fade In Light break
                if (bIsOffToLightned)
                {
                    // Lowers lightness from 0.5 toward 0 over 25 steps: 0.48, 0.46 and so on down
                    // to about 0.
                    for (iTimeConter = iRangeSum - 1; iTimeConter > -1; iTimeConter--)
                    {
                        dLightness = dLightness - dLightnessStep;
                        ledColor = ColorUtil.HSL2RGB(iHue, iSaturation, dLightness);
                        #region Step 2. Call main control function to set gray scale.
                        CorsairSetColor(ledColor);
                        #endregion Step 2

                        #region Step 3. To assign transition time.
                        Thread.Sleep(iBreatheTime);
                        #endregion Step 3
                    }

                    bIsOffToLightned = false;

                    #region Step 4 - Set whole effect speed. (Timing Time)
                    if ( iInnerTiming > 0)
                    {
                        Thread.Sleep(iInnerTiming);
                    }
                    #endregion
                }
                #endregion Step 1

                #region Step 6. Run fade Out Light break
                else
                {
                    // Raises lightness back from about 0 toward 0.5 over 25 steps, ending near the
                    // starting brightness.
                    for (iTimeConter = 1; iTimeConter < iRangeSum + 1; iTimeConter++)
                    {
                        CancellationTokenSource iCancleTask = new CancellationTokenSource();
                        CancellationToken iCancleToken = iCancleTask.Token;
                        dLightness = dLightness + dLightnessStep;
                        ledColor = ColorUtil.HSL2RGB(iHue, iSaturation, dLightness);

                        #region Step 7. Call main control function to set gray scale.
                        CorsairSetColor(ledColor);
                        #endregion Step 7
                        
                        #region Step 8 - To assign transition time.
                        Thread.Sleep(iBreatheTime);
                        #endregion Step 8
                    }

                    bIsOffToLightned = true;

                    #region Step 9. Set whole effect speed. (Timing Time)
                    if (iInnerTiming > 0)
                    {
                        Thread.Sleep(iInnerTiming);
                    }
                    #endregion
                }
                #endregion Step 6
            }
        }

        /// <summary>
        /// Thread function for LedEffFlash, LEDEff_DFlash.
        /// </summary>
        /// <param name="newLedEffectConfig">Led effect configuration parameters.</param>
        private void LedEffFlashThd(UleLedEffectConfig newLedEffectConfig)
        {
            int iFlashONTime, iFlashOFFTime, iFlashCylceTime = 0;
            int iFOnDelayTimeing = 0;
            int iFOffDelayTimeing = 0;
            int iInnerTiming = 0;
            int iFlshingTime = 1;
            Color FlashColor = Color.Black;

            Int32 iTimingSP = newLedEffectConfig.Speed;
            // spLevel is clamped to the rows of FlashTiming and also picks the DFlashTiming row
            // below.
            int spLevel = Math.Max( 0, Math.Min( this.ThreadEffectConfig.spLevel, LEDTiming.FlashTiming.GetLength( 0 ) - 1 ) );

            if (!ThreadEffectConfig.IsDoubleFlash)
            {
                // Column 0 is the on time, column 1 is the on-plus-off slot and column 2 is the
                // whole cycle, in the units passed to Thread.Sleep.
                iFlshingTime = 1;
                // spLevel selects a row of on, off and cycle times and is held within both
                // tables' rows.
                iFlashONTime = LEDTiming.FlashTiming[spLevel, 0];
                iFlashOFFTime = LEDTiming.FlashTiming[spLevel, 1];
                iFlashCylceTime = LEDTiming.FlashTiming[spLevel, 2];
            }
            else
            {
                iFlshingTime = 2;
                iFlashONTime = LEDTiming.DFlashTiming[spLevel, 0];
                iFlashOFFTime = LEDTiming.DFlashTiming[spLevel, 1];
                iFlashCylceTime = LEDTiming.DFlashTiming[spLevel, 2];
            }
            // The dark gap after each flash is the slot length minus the on time. For example,
            // with on 100 and slot 300, the gap is 200 ms.
            iFOnDelayTimeing = iFlashOFFTime - iFlashONTime;
            // Whatever is left of the cycle after all slots becomes the trailing pause. With cycle
            // 1000 and slot 300, that is 700 ms for one flash or 400 ms for two.
            iFOffDelayTimeing = iFlashCylceTime - iFlashOFFTime * iFlshingTime;
            FlashColor = Color.FromArgb(newLedEffectConfig.LedColor.Red,
                                        newLedEffectConfig.LedColor.Green,
                                        newLedEffectConfig.LedColor.Blue);

            while (true)
            {
                // Runs the on/off slot once for a normal flash and twice for a double flash.
                for (int index = 0; index < iFlshingTime; index++)
                {
                    #region Step 1. Call main control function to set gray scale.V4 -start
                    CorsairSetColor(FlashColor);
                    #endregion Step 1 - End.

                    #region Step 2. To assign transition time
                    System.Threading.Thread.Sleep(iFlashONTime);
                    #endregion Step 2 - End
                    #region Step 3. Call main control function to set gray scale.V4 -start
                    CorsairSetColor(Color.Black);
                    #endregion Step 3 - End.

                    #region Step 4. To assign transition time
                    System.Threading.Thread.Sleep(iFOnDelayTimeing);
                    #endregion Step 4 - End.
                }

                #region Step 6 - Delay InnerTiming.
                // The trailing pause is skipped when the slots fill the whole cycle.
                if (iFOffDelayTimeing > 0)
                {
                    System.Threading.Thread.Sleep(iFOffDelayTimeing);
                }
                #endregion Step 6 -End.
            }
        }

        /// <summary>
        /// Thread function for LedEffCycle, LedEffRainbow.
        /// </summary>
        /// <param name="newLedEffectConfig">Led effect configure values.</param>
        private void LedEffRainbowThd(UleLedEffectConfig newLedEffectConfig)
        {
            int iRBIndex = 0;
            int iLimitDelay = 0;
            int iEffectConLED = 3;
            // Each step advances the hue index by 3, so one 30-index band takes 10 steps.
            int iEffectConStep = 30 / iEffectConLED;
            int iLightChangedCCount = 0;
            Color rgbLedColor = Color.Black;

            int iTimeingLevelIdx = 0;

            // Clamps Speed into the 0..9 rows of Mem_CycleTiming.
            if(newLedEffectConfig.Speed <= 0)
            {
                iTimeingLevelIdx = 0;
            }
            else if(newLedEffectConfig.Speed >= 9)
            {
                iTimeingLevelIdx = 9;
            }
            else
            {
                iTimeingLevelIdx = newLedEffectConfig.Speed;
            }

            iEffectConStep = 30 / iEffectConLED;
            // Column 1 of the timing row is split across the 10 steps of a band to get the
            // per-step delay.
            iLimitDelay = LEDTiming.Mem_CycleTiming[iTimeingLevelIdx, 1] / iEffectConStep;
            // The longer pause at each band boundary is column 0 minus column 1 of the same row.
            iLightChangedCCount = LEDTiming.Mem_CycleTiming[iTimeingLevelIdx, 0] - LEDTiming.Mem_CycleTiming[iTimeingLevelIdx, 1];
            global::Norrano.ULightingEffects.Drawing.HSLObject HSLColorObj = new global::Norrano.ULightingEffects.Drawing.HSLObject();
           
            HSLColorObj.Init_Obj(0, 9, iEffectConLED);

            while ( true )
            {
                // Each pass takes its color from HSLColorObj and writes it to all non-memory LEDs.
                rgbLedColor = HSLColorObj.GetColor();

                #region Step 1. Call main control function to set gray scale.
                CorsairSetColor( rgbLedColor );
                #endregion Step 1

                #region Step 2 - Delay - Get more smooth cycling effect.
                // At index 0, 30, 60 and so on (every 10th step), the loop sleeps the longer band
                // pause instead of the per-step delay.
                if( iRBIndex % 30 != 0 )
                {
                    Thread.Sleep( iLimitDelay );
                }
                else
                {
                    Thread.Sleep( iLightChangedCCount );
                }
                #endregion Step 2

                #region Step 3. R -> O -> Y -> L -> G -> T -> C -> LB -> Blue -> Purple -> Pink.
                iRBIndex = iRBIndex + iEffectConLED;

                // The index climbs in steps of 3, so it lands exactly on 360 after 120 steps and
                // wraps to 0, restarting the band timing.
                if( iRBIndex == 360 )
                {
                    iRBIndex = 0;
                }
                #endregion Step 3
            }
        }


        private void GalaxModeLedEffAuroraThd( UleLedEffectConfig newLedEffectConfig )
        {
           
        }

        /// <summary>
        /// Stops the running led effect thread.
        /// </summary>
        private void StopLedEffectThread()
        {
            // Only a live thread is aborted. Clearing the reference lets the next call start a new
            // thread and makes repeated calls do nothing.
            if (( this.ThreadEffectConfig.gModeLedEffThd != null ) && this.ThreadEffectConfig.gModeLedEffThd.IsAlive )
            {
                this.ThreadEffectConfig.gModeLedEffThd.Abort();
                this.ThreadEffectConfig.gModeLedEffThd = null;
            }
        }
        #endregion
    }
}
