namespace Norrano.ULightingEffects.Devices.Patriot.MemoryUHModule
{
    /// <summary>
    /// OFF is 0 and the other modes follow in order, so their numbers depend on this declaration
    /// order.
    /// </summary>
    internal enum PatriotLedModeUH
    {
        OFF = 0,
        Pulse,
        Music,
        ColorCycle,
        Static,
        Flash,
        DFlash
    }
}
