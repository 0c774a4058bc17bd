namespace Norrano.ULightingEffects.Devices.Phison
{
    /// <summary>
    /// OFF through DoubleFlash are 0 to 6 in order, while Unspecified is fixed at 255.
    /// </summary>
    internal enum PhisonLedMode
    {
        OFF,
        Still,
        Breath,
        Flash,
        Auto,
        Wave,
        DoubleFlash,
        Unspecified = 0x0FF,
    }
}
