/*
 * Drives the memory-module LEDs through MODAPI and Ddr4EneGen2 in two steps. SetLedEffect and
 * DarkOff only turn a request into stored state (Mode, Set_Color and CurrentLedMode) through
 * SetPattern_Color. Set_To_DDR then writes that state to the selected modules, so a change reaches
 * the hardware only when Set_To_DDR is called afterwards. PollingLedEffect is a separate path for
 * streaming colors: it forces user-pattern mode and writes the color on every call. It sends the
 * Still pattern only once, until the next SetPattern_Color clears IsPollingFlag. OrgMode is shared
 * by both write paths so that a pattern mode the modules already have is not written again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Norrano.ULightingEffects.Devices.Ballistix.MemoryModule;
using Norrano.ULightingEffects.Utilities;
using MODAPI;
using MODAPI.Leds;

namespace Norrano.ULightingEffects.Devices.Ballistix.MemoryModule
{
    /// <summary>
    /// Byte codes that SetPattern_Color stores in CurrentLedMode and Set_To_DDR sends to the
    /// modules. Unspecified is only the starting value in SetLedEffect and matches no case in
    /// SetPattern_Color.
    /// </summary>
    internal enum BallistixLedMode
    {
        OFF = 0x00, // Turn Off the LED
        Still = 0xC7, // Still Light
        Breath = 0x67, // Breath light
        Flash = 0xB7, //Flash 
        Auto = 0x10, // auto
        Default = 0x90, //Default
        Unspecified = 0xFF,
    }

    public class BallistixMemoryDevice : IUleDevice
    {
        #region Property
        /// <summary>
        /// Starts as an empty list and takes MODAPI's module list when the motherboard reports at
        /// least one module; every Ddr4EneGen2 call is given this list.
        /// </summary>
        List<Module> selectedModules { get; set; }

        /// <summary>
		/// Led Pattern Mode: Standard/User;
		/// </summary>
		PatternMode Mode { get; set; }

        /// <summary>
		/// in case of Led_Polling, Color has been updated already, 
		/// but we need to update the application information every time we switch to MODAPI.PatternMode.USERPATTERN 
        /// IsPollingFlag is for controlling the maximate update frequence in Led_Polling to make the performance better.
		/// </summary>
        bool IsPollingFlag { get; set; }

        /// <summary>
        /// Pattern mode last written to the modules. It is compared with Mode in Set_To_DDR, and
        /// with USERPATTERN in PollingLedEffect, so that SetPatternMode is sent only when the mode
        /// changes.
        /// </summary>
        PatternMode OrgMode { get; set; }

        /// <summary>
        /// Raw BallistixLedMode byte chosen by SetPattern_Color; Set_To_DDR sends it as the user or
        /// standard pattern and also switches on it for speed and timing writes.
        /// </summary>
        byte CurrentLedMode { get; set; }

        /// <summary>
        /// Color that Set_To_DDR sends in user-pattern mode; it is black for Off, Auto and Default.
        /// </summary>
        Color Set_Color { get; set; }

        /// <summary>
        /// Stays -1 until the first Set_To_DDR, which writes the pattern mode unconditionally once
        /// before relying on OrgMode.
        /// </summary>
        int Ini_Mode { get; set; }
        #endregion

        /// <summary>
        /// The device is supported only when MODAPI lists at least one module and every listed
        /// module reports HasLeds. Any exception leaves it unsupported after being logged.
        /// </summary>
        public BallistixMemoryDevice()
        {
            Ini_Mode = -1;

            IsPollingFlag = false;
            IsSupported = false;
            selectedModules = new List<Module>();
            Mode = PatternMode.STANDARD_PATTERNS;
            try
            {
                if (MODAPI.Motherboard.Instance.Modules.Count > 0)
                {
                    IsSupported = true;
                    selectedModules = MODAPI.Motherboard.Instance.Modules;
                    foreach (Module ram in selectedModules)
                    {
                        if (ram.HasLeds == false)
                        {
                            IsSupported = false;
                            break;
                        }
                    }//End Of's for Loop
                }
                else
                    IsSupported = false;

            }
            catch (Exception ex)
            {
                IsSupported = false;
                LogFile.wrLog("Ballistix get exception:" + ex.Message, true);
            }

            if (IsSupported)
            {
                // Vendor, Type and Manufacturer are assigned only for a supported device and
                // otherwise keep their defaults.
                Vendor = UleMemDeviceVendor.Ballistix;

                Type = UleDeviceTypes.MemoryModule;
                Manufacturer = "Ballistix DDR";
            }

        }

        #region IUleDevice
        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }

        /// <summary>
        /// SetLedEffect(UleLightingEffectModes.Still, 0x00FF00)
        /// </summary>
        public UInt32 SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            // Returns 4317 when the device is unsupported, otherwise the result of
            // SetPattern_Color, which only records state.
            BallistixLedMode iPattern = BallistixLedMode.Unspecified;
            int iR = 0;
            int iG = 0;
            int iB = 0;

            if (!this.IsSupported)
                return 4317;


            iPattern = this.ConvertToBallistix_LedMode(effectMode);
            // The color is read as 0xRRGGBB, and bits above the low 24 are masked away. For
            // example, 0x00FF8040 gives R 255, G 128 and B 64.
            iR = (newColor >> 16) & 0xFF;
            iG = (newColor >> 8) & 0xFF;
            iB = newColor & 0xFF;

            return this.SetPattern_Color(iPattern, iR, iG, iB);
        }

        public void Reset()
        {

        }

        public UInt32 DarkOff()
        {
            // Records Off with black in user-pattern mode; the modules are not touched until
            // Set_To_DDR runs.
            return this.SetPattern_Color(BallistixLedMode.OFF, 0, 0, 0);
        }
		
        #endregion


        /// <summary>
        /// Set the Ballistix to DDR.
        /// </summary>
        public void Set_To_DDR()
        {
            try
            {
                // The first call writes the pattern mode and seeds OrgMode. Later calls write it
                // only when Mode differs from OrgMode, which PollingLedEffect may have moved to
                // USERPATTERN.
                if (Ini_Mode == -1)
                {
                    Ini_Mode = 1;

                    OrgMode = Mode;

                    Ddr4EneGen2.SetPatternMode(selectedModules, Mode);
                }
                else
                {
                    if (this.OrgMode != this.Mode)
                    {
                        this.OrgMode = this.Mode;
                        Ddr4EneGen2.SetPatternMode(selectedModules, Mode);
                    }
                }

                // User mode sends Set_Color first and then the pattern byte, both with 0xFF.
                // Standard mode sends only the pattern byte.
                if (Mode == PatternMode.USERPATTERN)
                {
                    Ddr4EneGen2.SetColor(selectedModules, 0xFF, Set_Color);
                    Ddr4EneGen2.SetUserPattern(selectedModules, 0xFF, this.CurrentLedMode);
                }
                else
                { 
                    Ddr4EneGen2.SetStandardPattern(selectedModules, this.CurrentLedMode);
                }

                // Breath, Flash, Default and Auto each get one extra speed or timing write after
                // the pattern; Still and Off get none.
                switch (this.CurrentLedMode)
                {
                    case 0x67:  
                        Ddr4EneGen2.SetSpeed(selectedModules, 0xFF, 2, true);

                        break;
                    case 0xB7: 
                        Ddr4EneGen2.SetTiming(selectedModules, 0xFF, 600, 600);
                        break;
                    case 0x90:
                        Ddr4EneGen2.SetSpeed(selectedModules, 0xFF, 16, true);
                        break;
                    case 0x10:
                        Ddr4EneGen2.SetSpeed(selectedModules, 0xFF, 16, true);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown. OrgMode may already have been updated when a
                // later write throws.
                LogFile.wrLog("Ballisitix.Set_To_DDR - Error:" + ex.Message, true);
            }


        }

        /// <summary>
        /// Polling for Ballistix ram
        /// </summary>
        /// <param name="_c"></param>
        public void PollingLedEffect(Color _c)
        {
            if (!this.IsSupported)
                return;

            try
            {


                // After polling, OrgMode is USERPATTERN, so a Set_To_DDR with a standard Mode sees
                // the difference and rewrites the pattern mode.
                if (this.OrgMode != PatternMode.USERPATTERN)
                {
                    this.OrgMode = PatternMode.USERPATTERN;
                    Ddr4EneGen2.SetPatternMode(selectedModules, OrgMode);
                }


                // polling color every time
                Ddr4EneGen2.SetColor(selectedModules, 0xFF, _c);

                // polling the pattern command one time only
                if (!this.IsPollingFlag)
                {
                    // Sent once per polling run. SetPattern_Color clears IsPollingFlag, so the
                    // first poll after any effect change resends the Still pattern.
                    Ddr4EneGen2.SetUserPattern(selectedModules, 0xFF, (byte)0xC7);
                    this.IsPollingFlag = true;
                }

            }
            catch (Exception ex)
            {
                LogFile.wrLog("Ballisitix.PollingLedEffect - Error:" + ex.Message, true);
            }





        }

        /// <summary>
        /// Maps the shared effect modes onto Ballistix codes. Cycle becomes Auto, and any mode
        /// without a case falls back to Still, so Default and Unspecified never come out of this
        /// method.
        /// </summary>
        BallistixLedMode ConvertToBallistix_LedMode(UleLightingEffectModes iPattern)
        {
            switch (iPattern)
            {
                case UleLightingEffectModes.Off:
                    return BallistixLedMode.OFF;
                case UleLightingEffectModes.Still:
                    return BallistixLedMode.Still;
                case UleLightingEffectModes.Breath:
                    return BallistixLedMode.Breath;
                case UleLightingEffectModes.Flash:
                    return BallistixLedMode.Flash;
                case UleLightingEffectModes.Cycle:
                    return BallistixLedMode.Auto;
                default:
                    return BallistixLedMode.Still;
            }
        }

        /// <summary>
        /// Only updates fields, returning 0 when supported and 4317 otherwise. Off, Still, Breath
        /// and Flash use user-pattern mode with a color, while Auto and Default use standard
        /// patterns with black.
        /// </summary>
        UInt32 SetPattern_Color(BallistixLedMode iPattn, int R, int G, int B)
        {
            UInt32 iRst = 0x00;

            if (!this.IsSupported)
            {
                iRst = 4317;
                return iRst;
            }

            // Clearing the flag here makes the next PollingLedEffect send its pattern byte again.
            this.IsPollingFlag = false;

            switch (iPattn)
            {
                case BallistixLedMode.OFF:
                    this.Mode = PatternMode.USERPATTERN;
                    this.Set_Color = Color.FromArgb(0, 0, 0);
                    this.CurrentLedMode = 0x00;

                    break;
                case BallistixLedMode.Still:
                    this.Mode = PatternMode.USERPATTERN;
                    this.Set_Color = Color.FromArgb(R, G, B);
                    this.CurrentLedMode = 0xC7;

                    break;
                case BallistixLedMode.Breath:
                    this.Mode = PatternMode.USERPATTERN;
                    this.Set_Color = Color.FromArgb(R, G, B);
                    this.CurrentLedMode = 0x67;

                    break;
                case BallistixLedMode.Flash:
                    this.Mode = PatternMode.USERPATTERN;
                    this.Set_Color = Color.FromArgb(R, G, B);
                    this.CurrentLedMode = 0xB7;
                    break;
                case BallistixLedMode.Auto:
                    this.Mode = PatternMode.STANDARD_PATTERNS;
                    this.Set_Color = Color.FromArgb(0, 0, 0);
                    this.CurrentLedMode = 0x10;

                    break;
                case BallistixLedMode.Default:
                    this.Mode = PatternMode.STANDARD_PATTERNS;
                    this.Set_Color = Color.FromArgb(0, 0, 0);
                    this.CurrentLedMode = 0x90;
                    break;


                // Unspecified leaves Mode, Set_Color and CurrentLedMode as they were.
                default:

                    break;
            }
            return iRst;
        }
    }
}
