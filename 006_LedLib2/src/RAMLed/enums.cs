
/*
 * Names RAM module makers and each one's own LED mode codes, plus a shared RAM_LedMode set and an
 * SMBus success status. Every vendor enum numbers its modes its own way, so one effect has many
 * values: static is 0 for Corsair, 9 for Kingston, 2 for Micron, 8 for Apacer, 7 for Patriot and 1
 * for Galax.
 */
namespace LedLib2.RAMLed
{
    public enum RAM_Manufacturer
    {
        Unknown = 0,
        Kingston = 1,
        Corsair = 2,
        Apacer = 3,
        Micron = 4,
        DDR_Use_IT8295 = 5,
        ENE_TECH = 6,
        Patriot = 7,
        Ballistix = 8,
        SELTEVIA_DDR_Use_IT8295 = 9,
        Corsair_V2 = 10,
        Galax = 11,
        SELTEVIA_DDR_Use_IT8295_V2 = 12,
        DDR_Use_IT8232 = 13,
        Patriot_UH = 14,//mapping helper
        SELTEVIA_Mixed = 15,//K5/K7 Mixed mode 
        SELTEVIA_ENE = 16,
        Kingston_D5 = 17,
        NuvoTon = 18
    }

    public enum CorsairLedMode
    {
        Unknown = -1,
        Static = 0,
        Cycle = 1,
        Breath = 2,
        Breath_Cycle = 3
    }
    
    public enum KingstonLedMode
    {
        Unknown = -1,
        /// <summary>
        /// KeepCurrentMode takes 0 and Off 1 here, while RAM_LedMode puts Off at 0.
        /// </summary>
        KeepCurrentMode = 0,
        Off = 1,
        Running = 2,
        Breath = 3,
        ColorCycle = 4,
        Rainbow = 5,
        Blink = 6,
        DBlink = 7,
        Meteor = 8,
        Static = 9
    }

    public enum RAM_LedMode
    {
        Unknown = -1,
        Off = 0,
        Still = 1,
        Breath = 2,
        Flash = 3,
        DFlash = 4,
        Cycle = 5,
        Rainbow = 6,
        Seltevia_Breath_Wave = 7,
        Seltevia_Mono_Meteor = 8,
        Seltevia_Color_Meteor = 9,
        Seltevia_Mono_Ripple = 10,
        Seltevia_Color_Ripple = 11,
        Seltevia_Breath_Wave_V2 = 12,
        Seltevia_Rainbow = 13,
        Seltevia_Cold_Rainbow = 14
    }

    public enum MicronLedMode
    {
        Unknown = -1,
        Cycle = 0,
        Breah = 1,
        Static = 2,
        Alarm = 3,
        Vibrate = 4
    }

    /// <summary>
    /// Apacer leaves 10 to 15 unnamed; Twinking is 16 and Close is 255.
    /// </summary>
    public enum ApacerLedMode
    {
        Unknow = -1,
        Default = 1,
        Back_Forth = 2,
        Cycle = 3,
        Meteor = 4,
        Breah = 5,
        Flash = 6,
        Spectrum = 7,
        Static = 8,
        Domino = 9,
        Twinking = 16,
        Close = 255
    }

    public enum PatriotLedMode : byte
    {
        Clean = 0,
        Breath = 1,
        Viper = 2,
        Heartbeat = 3,
        Marquee = 4,
        Raindrop = 5,
        Aurora = 6,
        Static = 7,
        ColorCycle = 8,
        DarkOff = 100,
        McuSlefControl = 250
    }

    /// <summary>
    /// These codes are neither ordered nor contiguous, so range checks or comparisons with &lt; say
    /// nothing about them.
    /// </summary>
    public enum BallistixRamLedMode
    {
        PatternType_off = 0,
        PatternType_Still = 199,
        PatternType_Breath = 103,
        PatternType_Flash = 183,
        PatternType_Auto = 16,
        PatternType_default = 144
    }

    /// <summary>
    /// Byte-backed: Unspecified is 0xFF = 255, the top byte value, while the modes run from 0 to
    /// 10.
    /// </summary>
    public enum GalaxLedMode : byte
    {
        OFF = 0,
        Static,
        Breathing,
        Flash,
        DoubleFlash,
        Rainbow,
        Aurora,
        Meteor,
        Marquee,
        Twinkling,
        ColorCycle,
        Unspecified = 0xFF
    }
    

    /// <summary>
    /// Status of the SMBus calls.
    /// </summary>
    public static class C_EAPI
    {
        /// <summary>
        /// Status results are compared against this zero; the class names no other code.
        /// </summary>
        public const uint ERROR_SUCCESS = 0;
    }
}
