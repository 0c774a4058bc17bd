using System;

using Norrano.ULightingEffects.Utilities;
using System.Collections.Generic;

namespace Norrano.ULightingEffects.Devices.Apacer.MemoryModule
{
    /// <summary>
    /// Apacer Ram Module class implementing the IUleDevice interface.
    /// </summary>
    internal class ApacerMemoryDevice : IUleDevice
    {
        #region Public Variable
        /// <summary>
        /// Get/Set value of whether mothoerBoard is supported
        /// </summary>
        public bool IsSupported { get; set; }

        /// <summary>
        /// Get/Set value of MemoryModule's vendor
        /// </summary>
        public UleMemDeviceVendor Vendor { get; set; }

        /// <summary>
        /// Get/Set value of Program type.
        /// </summary>
        public UleDeviceTypes Type { get; set; }

        /// <summary>
        /// Get/Set value of MemoryModule's manufacturer
        /// </summary>
        public string Manufacturer { get; set; }
        #endregion

        #region Private Variable
        /// <summary>
        /// Indicate 'active' color for Apacer RAM object.
        /// </summary>
        private byte Color_R { get; set; }

        /// <summary>
        /// Indicate 'active' color for Apacer RAM object.
        /// </summary>
        private byte Color_G { get; set; }

        /// <summary>
        /// Indicate 'active' color for Apacer RAM object.
        /// </summary>
        private byte Color_B { get; set; }

        /// <summary>
        /// Indicate 'speed' for Apacer RAM object.
        /// </summary>
        private byte Speed_Value { get; set; }

        /// <summary>
        /// Indicate whether the CPU is an SKX CPU.
        /// </summary>
        private bool bIsSkxCpu { get; set; }
        private ApacerLedMode CurrentLedMode { get; set; }
        #endregion

        #region Constructor / Destructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ApacerMemoryDevice(System.Collections.Generic.List<UleRamModuleInformation> lstRamInfos,bool bIsSkx = false)
        {
            // The list and SKX flag arguments are not read here, so a new instance reports
            // unsupported and starts with black as its colour.
            this.IsSupported = false;
            bIsSkxCpu = false;
            this.Color_R = this.Color_G = this.Color_B = 0;
        }
        #endregion
        #region Implement IUleDevice interface
        /// <summary>
        /// Implement IUleDevice interface function.
        /// </summary>
        /// <param name="effectMode">The memory lighting effect mode.</param>
        /// <param name="newColor">New lighting color with ARGB format ( Alpah--Red--Green--Blue ).</param>
        /// <param name="newBrightness">Brightness (0 ~ 100).</param>
        /// <param name="newSpeed">Speed (1 ~ 5).</param>
        public uint SetLedEffect( UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed )
        {
            // Status 0 means success; 4317 is the code every device in this file returns when the
            // hardware is not supported.
            UInt32 iStatus = 0;

            if ( !this.IsSupported )
            {
                iStatus = 4317u;
                return iStatus;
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
            // Pattern 0 is cast against UleLightingEffectModes in SetPattern, so this works only
            // while Off keeps that numeric value.
            return this.SetPattern(0);
        }
        #endregion

        #region To be implement public method
        /// <summary>
        /// To setup new shinning pattern.
        /// </summary>
        /// <param name="iPattn">New shining pattern ID.</param>
        public uint SetPattern( int iPattn )
        {
            uint iStatus = 0;
            Byte LedMode = 0;

            if( !this.IsSupported )
            {
                iStatus = 4317u;
            }
            else
            {
                // Flash and DFlash both map to the same Apacer mode. A pattern with no case keeps
                // the previous CurrentLedMode, which is then sent again.
                switch( iPattn )
                {
                    case (int) UleLightingEffectModes.Off:
                        CurrentLedMode = ApacerLedMode.Close;
                        break;
                    case (int) UleLightingEffectModes.Still:
                        CurrentLedMode = ApacerLedMode.Static;
                        break;
                    case (int) UleLightingEffectModes.Breath:
                        CurrentLedMode = ApacerLedMode.Breah;
                        break;
                    case (int) UleLightingEffectModes.Flash:
                        CurrentLedMode = ApacerLedMode.Flash;
                        break;
                    case (int) UleLightingEffectModes.DFlash:
                        CurrentLedMode = ApacerLedMode.Flash;
                        break;
                    case (int) UleLightingEffectModes.Rainbow:
                        CurrentLedMode = ApacerLedMode.Spectrum;
                        break;
                    case (int) UleLightingEffectModes.Northern_Light:
                        CurrentLedMode = ApacerLedMode.Meteor;
                        break;
                    case (int) UleLightingEffectModes.Continue:
                        CurrentLedMode = ApacerLedMode.Default;
                        break;
                    case (int) UleLightingEffectModes.Dizzy:
                        CurrentLedMode = ApacerLedMode.Domino;
                        break;
                    case (int) UleLightingEffectModes.Shuttle:
                        CurrentLedMode = ApacerLedMode.Twinking;
                        break;
                }
                LedMode = (Byte)this.CurrentLedMode;

                // Command 1 applies mode, speed and colour together, so the stored colour and
                // speed are resent with every pattern change. The native result is not reflected
                // in iStatus.
                UInt32 result = ApacerNativeMethods.Apacer_DLL_function( 1, LedMode, this.Speed_Value, this.Color_R, this.Color_G, this.Color_B );
            }

            return iStatus;
        }
        /// <summary>
        /// To setup all LED in same color.
        /// </summary>
        /// <param name="R">Red.</param>
        /// <param name="G">Green.</param>
        /// <param name="B">Blue.</param>
        public uint SetColor( int R, int G, int B )
        {
            uint iStatus = 0;
            Byte LedMode = 0;

            if( !this.IsSupported )
            {
                iStatus = 4317u;
            }
            else
            {
                // The byte casts keep only the low 8 bits, so callers must pass 0..255; for
                // example, 256 becomes 0.
                this.Color_R = ( byte )R;
                this.Color_G = ( byte )G;
                this.Color_B = ( byte )B;
                // The current mode is resent with the new colour because the native call always
                // needs the full mode, speed and colour set.
                LedMode = (Byte)this.CurrentLedMode;
                UInt32 result = ApacerNativeMethods.Apacer_DLL_function(1, LedMode, this.Speed_Value, this.Color_R, this.Color_G, this.Color_B);
            }

            return iStatus;
        }
        /// <summary>
        /// Set Speed Level.
        /// </summary>
        /// <param name="SP_Org_value"></param>
        public uint SetSpeed(int SP_Org_value)
        {
            uint iStatus = 0;
            Byte LedMode = 0;

            if (!this.IsSupported)
            {
                iStatus = 4317u;
            }
            else
            {                
                // The UI level maps to (level + 1) * 10; for example, 0 becomes 10 and 4 becomes
                // 50. Levels above 24 overflow the byte cast and wrap, so 25 becomes 260 - 256 =
                // 4.
                this.Speed_Value = ((byte)((SP_Org_value + 1) * 10));
                LedMode = (Byte)this.CurrentLedMode;
                UInt32 result = ApacerNativeMethods.Apacer_DLL_function(1, LedMode, this.Speed_Value, this.Color_R, this.Color_G, this.Color_B);
            }
            return iStatus;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Check whether mainboard is Apacer dual-end LED ram or not.
        /// </summary>
        /// <returns>Status returned by the detection call, 0 on exception.</returns>
        private UInt32 Check_Apacer_DDR()
        {
            UInt32 iStatus = 0;
            try
            {
                // Command 0 with all-zero arguments is the detection call; its raw return value is
                // passed back unchanged.
                iStatus = ApacerNativeMethods.Apacer_DLL_function( 0, 0, 0, 0, 0, 0 );
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 0;
            }

            return iStatus;
        }
        #endregion
    }
}
