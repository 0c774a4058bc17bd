namespace Norrano.ULightingEffects.Devices
{
    /// <summary>
    /// Values stored in Vendor4PCIe; ENE is set when the probe succeeds.
    /// </summary>
    public enum UlePCIeDeviceVendor
    {
        Unknown = 0x0000,   // PCIe device vendor Unknown.
        ENE = 0x0001,      // PCIe device vendor ENE.
    }
}
