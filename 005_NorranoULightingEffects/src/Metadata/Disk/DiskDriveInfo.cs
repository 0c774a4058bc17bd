using System;

namespace Norrano.ULightingEffects.Metadata.Disk
{
    /// <summary>
    /// Lighting-controller makers of a disk; a flag set, so one search can ask for several.
    /// </summary>
    [Flags]
    public enum McuVendors
    {
        Unknown = 0,
        ENE = 1,
        Patriot = 2,
        Phison = 4,
    }

    /// <summary>
    /// One Win32_DiskDrive entry.
    /// </summary>
    public class DiskDriveInfo
    {
        public string DeviceID { get; set; }
        public string FirmwareRevision { get; set; }
        public int Index { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string Size { get; set; }
        public string Status { get; set; }
    }
}
