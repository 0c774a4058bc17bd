namespace Norrano.ULightingEffects.Devices.Kingston.MemoryModule
{
    internal enum KingstonLedModeV5
    {
        /// <summary>
        /// Values are explicit and 14, 15 and 18 are not defined, so casting those numbers to this
        /// type yields unnamed values.
        /// </summary>
        Unknown = -1,
        Static = 0,
        Rainbow = 1,
        Rhythm = 2,
        Breath = 3,
        Dynamic = 4,
        Wind = 5,
        Rain = 6,
        Voltage = 7,
        Countdown = 8,
        Flame = 9,
        Off = 10,
        Flash = 11,
        DFlash = 12,
        RacingCar = 13,
        Static_Independence = 16,
        Prism = 17,
        Breath_Independence = 19,
    }
}
