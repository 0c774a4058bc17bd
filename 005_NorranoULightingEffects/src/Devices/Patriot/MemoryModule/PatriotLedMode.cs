namespace Norrano.ULightingEffects.Devices.Patriot.MemoryModule
{
    /// <summary>
    /// Modes 0 to 10 are sequential, while DarkOff and McuSlefControl are pinned to 100 and 250 and
    /// stay fixed when modes are added.
    /// </summary>
    internal enum PatriotLedMode
    {
        Clean,
        Breath,
        Viper,
        Heartbeat,
        Marquee,
        Raindrop,
        Aurora,
        Static,
        ColorCycle,
        Flash,
        DFlash,
        DarkOff = 100,
        McuSlefControl = 250,
    }
}
