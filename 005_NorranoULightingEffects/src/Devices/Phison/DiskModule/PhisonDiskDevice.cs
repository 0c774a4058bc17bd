using System;

namespace Norrano.ULightingEffects.Devices.Phison.DiskModule
{
    /// <summary>
    /// Phison-controlled RGB disks. This suite carries no Phison lighting library, so no disk is
    /// ever reported as supported and the output calls return the error code.
    /// </summary>
    public class PhisonDiskDevice : IUleDevice
    {
        private const uint ERROR_INVALID_OPERATION = 4317;

        public PhisonDiskDevice()
        {
            IsSupported = false;
            Vendor = UleMemDeviceVendor.Unknown;
            Vendor4Disk = UleDiskDeviceVendor.Phison;
            Type = UleDeviceTypes.SSDModuleM2;
        }

        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDiskDeviceVendor Vendor4Disk { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }

        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed) => ERROR_INVALID_OPERATION;

        public void Reset()
        {
        }

        public uint DarkOff() => ERROR_INVALID_OPERATION;
    }
}
