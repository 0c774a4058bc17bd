using System;
using System.Drawing;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices.Patriot.MemoryModule
{
    /// <summary>
    /// Patriot memory lighting through the Patriot SMBus library (MSIO32_Patriot.dll).
    /// </summary>
    public class PatriotMemoryDevice : IUleDevice
    {
        private const uint ERROR_INVALID_OPERATION = 4317;
        private const byte CHANNEL_COUNT = 5;

        public PatriotMemoryDevice(MemorySPDDumpFile spdDumpInfos)
        {
            try
            {
                IsSupported = PatriotNativeMethods.InitializeSMB(IntPtr.Zero);
            }
            catch (Exception e)
            {
                IsSupported = false;
                LogFile.wrLog("PatriotMemoryDevice: " + e.Message, true);
            }
            if (IsSupported)
            {
                Vendor = UleMemDeviceVendor.Patriot;
                Type = UleDeviceTypes.MemoryModule;
                Manufacturer = "Patriot DDR";
            }
        }

        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }

        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            if (!IsSupported)
                return ERROR_INVALID_OPERATION;

            PatriotLedMode mode;
            switch (effectMode)
            {
                case UleLightingEffectModes.Off: return DarkOff();
                case UleLightingEffectModes.Still: mode = PatriotLedMode.Static; break;
                case UleLightingEffectModes.Breath: mode = PatriotLedMode.Breath; break;
                case UleLightingEffectModes.Flash: mode = PatriotLedMode.Flash; break;
                case UleLightingEffectModes.DFlash: mode = PatriotLedMode.DFlash; break;
                case UleLightingEffectModes.Cycle: mode = PatriotLedMode.ColorCycle; break;
                case UleLightingEffectModes.Rainbow: mode = PatriotLedMode.Aurora; break;
                default: return ERROR_INVALID_OPERATION;
            }

            if (newColor != -1)
            {
                Color color = Color.FromArgb(newColor);
                for (byte channel = 0; channel < CHANNEL_COUNT; channel++)
                    PatriotNativeMethods.SetRGB(channel, color.R, color.G, color.B);
            }
            PatriotNativeMethods.SetPattern((byte)mode, (byte)Math.Max(0, 9 - newSpeed));
            return 0;
        }

        public void Reset()
        {
        }

        public uint DarkOff()
        {
            if (!IsSupported)
                return ERROR_INVALID_OPERATION;
            PatriotNativeMethods.SetPattern((byte)PatriotLedMode.DarkOff, 0);
            return 0;
        }
    }
}
