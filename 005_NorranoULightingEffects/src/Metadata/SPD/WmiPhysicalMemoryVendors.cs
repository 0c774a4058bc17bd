namespace Norrano.ULightingEffects.Metadata.SPD
{
    /// <summary>
    /// Kingston is fixed at 0x98 and None is 0; any other code read has no named member.
    /// </summary>
    public enum WmiPhysicalMemoryVendors
    {
        None = 0x00,
        Kingston = 0x98,
    }
}
