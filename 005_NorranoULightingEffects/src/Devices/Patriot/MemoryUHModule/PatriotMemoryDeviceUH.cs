using System;
using System.Collections.Generic;
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices.Patriot.MemoryUHModule
{
    /// <summary>
    /// Patriot memory with the UH controller, through MSIO32_UH.dll; supported when the library
    /// starts and its SPD check finds the modules.
    /// </summary>
    public class PatriotMemoryDeviceUH : SmbMemoryDevice
    {
        public PatriotMemoryDeviceUH(List<UleRamModuleInformation> lstRamInfos)
            : base(() => PatriotNativeMethodsUH.InitializeSMB(IntPtr.Zero) && PatriotNativeMethodsUH.CheckSPD() != 0, UleMemDeviceVendor.Patriot_UH, "Patriot UH DDR")
        {
        }

        public override uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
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
            return SendGAEffect(PatriotNativeMethodsUH.SetGAEffect, (byte)mode, newColor, newBrightness, newSpeed, LEDTiming.DDR_FlashTiming);
        }
    }
}
