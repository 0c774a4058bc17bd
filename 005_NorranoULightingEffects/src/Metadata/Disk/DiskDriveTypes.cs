namespace Norrano.ULightingEffects.Metadata.Disk
{
    /// <summary>
    /// The values are the single bits 0x80 and 0x100, so the type needs more than a byte.
    /// </summary>
    public enum DiskDriveTypes
    {
        None = 0,
        SSDModuleM2 = 0x80, // 128
        PCIeSSDModule = 0x100, // 256
    }
}
