using System;
using Norrano.ULightingEffects.Metadata.SPD;

namespace Norrano.ULightingEffects.Devices.Kingston.MemoryModule
{
    /// <summary>
    /// Kingston memory lighting: the DDR5 MCU protocol (V5) or the DDR4 one (V4SE).
    /// </summary>
    public class KingstonMemoryDevice : IUleDevice
    {
        private readonly IUleDevice device;

        public KingstonMemoryDevice(MemorySPDDumpFile spdDumpInfos, UleMcuTypes mom, uint uMcuOnMBFwVer, bool bIsSkx, bool bIsDdr5)
        {
            if (bIsDdr5)
                device = new KingstonMemoryDeviceV5(spdDumpInfos, mom, uMcuOnMBFwVer, bIsSkx);
            else
                device = new KingstonMemoryDeviceV4SE(spdDumpInfos, mom, uMcuOnMBFwVer, bIsSkx);
        }

        public bool IsSupported { get => device.IsSupported; set => device.IsSupported = value; }
        public UleMemDeviceVendor Vendor { get => device.Vendor; set => device.Vendor = value; }
        public UleDeviceTypes Type { get => device.Type; set => device.Type = value; }
        public string Manufacturer { get => device.Manufacturer; set => device.Manufacturer = value; }

        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
            => device.SetLedEffect(effectMode, newColor, newBrightness, newSpeed);

        public void Reset() => device.Reset();

        public uint DarkOff() => device.DarkOff();
    }
}
