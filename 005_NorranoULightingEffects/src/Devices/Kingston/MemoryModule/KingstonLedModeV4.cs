namespace Norrano.ULightingEffects.Devices.Kingston.MemoryModule
{
    internal enum KingstonLedModeV4
    {
        /// <summary>
        /// With -1 first, KeepCurrentMode gets 0 and each following mode goes up by one, so
        /// inserting a member shifts every later value.
        /// </summary>
        Unknown = -1,
        KeepCurrentMode,
        Off,
        Running,
        Breath,
        ColorCycle,
        Rainbow,
        Blink,
        DBlink,
        Meteor,
        Static,
    }
}
