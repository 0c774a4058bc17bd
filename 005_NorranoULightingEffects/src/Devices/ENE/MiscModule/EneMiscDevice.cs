using System;
using System.Collections.Generic;
using Norrano.ULightingEffects.Devices.ENE.PCIeModule;

namespace Norrano.ULightingEffects.Devices.ENE.MiscModule
{
    /// <summary>
    /// The ENE-controlled miscellaneous devices; the ENE library exposes one, the PCIe SSD.
    /// DeviceList holds one vendor entry per device, in device-index order.
    /// </summary>
    public class EneMiscDevice : IUleDevice
    {
        private readonly List<EnePCIeDevice> devices = new List<EnePCIeDevice>();

        public EneMiscDevice()
        {
            EnePCIeDevice pcie = new EnePCIeDevice();
            if (pcie.IsSupported)
            {
                devices.Add(pcie);
                DeviceList.Add(UleMiscDeviceVendor.ENE_PCIE_SSD);
                IsSupported = true;
                Vendor = pcie.Vendor;
                Vendor4Misc = UleMiscDeviceVendor.Ene;
                Type = pcie.Type;
                Manufacturer = pcie.Manufacturer;
            }
        }

        public List<UleMiscDeviceVendor> DeviceList { get; } = new List<UleMiscDeviceVendor>();
        public UleMiscDeviceVendor Vendor4Misc { get; set; }
        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }

        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            uint status = 0;
            foreach (EnePCIeDevice device in devices)
                status |= device.SetLedEffect(effectMode, newColor, newBrightness, newSpeed);
            return status;
        }

        public uint SetSingleDeviceLedEffect(int deviceIdx, UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            if (deviceIdx < 0 || deviceIdx >= devices.Count)
                return 4317;
            return devices[deviceIdx].SetLedEffect(effectMode, newColor, newBrightness, newSpeed);
        }

        public void Reset()
        {
            foreach (EnePCIeDevice device in devices)
                device.Reset();
        }

        public uint DarkOff()
        {
            uint status = 0;
            foreach (EnePCIeDevice device in devices)
                status |= device.DarkOff();
            return status;
        }
    }
}
