namespace Norrano.ULightingEffects.Metadata.SPD
{
    /// <summary>
    /// Hex values follow the SMBIOS memory type codes and are not contiguous, so they must be
    /// compared by value.
    /// </summary>
    public enum SMBIOSMemoryTypes
    {
        Other = 0x01,
        Unknown = 0x02,
        DDR = 0x12,
        DDR2 = 0x13,
        DDR4 = 0x1A,
        LPDDR4 = 0x1E,
        DDR5 = 0x22,
        LPDDR5 = 0x23
    }
}
