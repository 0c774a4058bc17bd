using System;
using System.Collections.Generic;
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices.Patriot.MemoryUHModule
{
    /// <summary>
    /// Patriot memory with the UH controller, through MSIO32_UH.dll; supported when the library
    /// starts and its SPD check finds the modules.
    /// </summary>
    public class PatriotMemoryDeviceUH : IUleDevice
    {
        private const uint ERROR_INVALID_OPERATION = 4317;
        private uint lastColor = 0xFF0000;

        public PatriotMemoryDeviceUH(List<UleRamModuleInformation> lstRamInfos)
        {
            try
            {
                IsSupported = PatriotNativeMethodsUH.InitializeSMB(IntPtr.Zero) && PatriotNativeMethodsUH.CheckSPD() != 0;
            }
            catch (Exception e)
            {
                IsSupported = false;
                LogFile.wrLog("PatriotMemoryDeviceUH: " + e.Message, true);
            }
            if (IsSupported)
            {
                Vendor = UleMemDeviceVendor.Patriot_UH;
                Type = UleDeviceTypes.MemoryModule;
                Manufacturer = "Patriot UH DDR";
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

            PatriotLedModeUH mode;
            switch (effectMode)
            {
                case UleLightingEffectModes.Off: mode = PatriotLedModeUH.OFF; break;
                case UleLightingEffectModes.Still: mode = PatriotLedModeUH.Static; break;
                case UleLightingEffectModes.Breath: mode = PatriotLedModeUH.Pulse; break;
                case UleLightingEffectModes.Flash: mode = PatriotLedModeUH.Flash; break;
                case UleLightingEffectModes.DFlash: mode = PatriotLedModeUH.DFlash; break;
                case UleLightingEffectModes.Cycle: mode = PatriotLedModeUH.ColorCycle; break;
                default: return ERROR_INVALID_OPERATION;
            }
            if (newColor != -1)
                lastColor = (uint)newColor & 0xFFFFFF;
            int speed = Math.Min(Math.Max(newSpeed, 0), 9);
            int brightness = Math.Min(Math.Max(newBrightness, 0), 9);
            PatriotNativeMethodsUH.SetGAEffect(0, (byte)mode, LEDTiming.LedBrightness[brightness], 0, lastColor,
                (ushort)LEDTiming.DDR_FlashTiming[speed, 0], (ushort)LEDTiming.DDR_FlashTiming[speed, 1], (ushort)LEDTiming.DDR_FlashTiming[speed, 2], 0, 0);
            return 0;
        }

        public void Reset()
        {
        }

        public uint DarkOff() => SetLedEffect(UleLightingEffectModes.Off, -1, 0, 0);
    }
}
