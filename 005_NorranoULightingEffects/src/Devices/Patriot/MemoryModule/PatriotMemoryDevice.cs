using System;
using System.Drawing;
using Norrano.ULightingEffects.Metadata.SPD;

namespace Norrano.ULightingEffects.Devices.Patriot.MemoryModule
{
    /// <summary>
    /// Patriot memory lighting through the Patriot SMBus library (MSIO32_Patriot.dll).
    /// </summary>
    public class PatriotMemoryDevice : SmbMemoryDevice
    {
        private const byte CHANNEL_COUNT = 5;

        public PatriotMemoryDevice(MemorySPDDumpFile spdDumpInfos)
            : base(() => PatriotNativeMethods.InitializeSMB(IntPtr.Zero), UleMemDeviceVendor.Patriot, "Patriot DDR")
        {
        }

        public override uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            if (!IsSupported)
                return ERROR_INVALID_OPERATION;

            PatriotLedMode mode;
            switch (effectMode)
            {
                case UleLightingEffectModes.Off: PatriotNativeMethods.SetPattern((byte)PatriotLedMode.DarkOff, 0); return 0;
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
    }
}
