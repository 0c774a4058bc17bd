namespace Norrano.ULightingEffects.Devices.NuvoTon.MemoryModule
{
    /// <summary>
    /// Real effects run from 0 to 11 in declaration order. Off and Unspecified sit at the top of
    /// the byte range, so adding an effect must not reorder the list.
    /// </summary>
    internal enum NuvotonLedMode
    {
        Static,
        Breathing,
        Strobe,
        Cycling,
        Random,
        Wave,
        Spring,
        Breathing_Rainbow,
        Strobe_Rainbow,
        Water,
        Rainbow,
        Double_Strobe,
        Off = 254,
        Unspecified = 255,
    }
}
