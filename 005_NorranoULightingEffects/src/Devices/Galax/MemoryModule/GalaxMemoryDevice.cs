using System;
using System.Runtime.InteropServices;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices.Galax.MemoryModule
{
    /// <summary>
    /// Galax memory lighting through the Galax SMBus library (MsIo32_Galax.dll).
    /// </summary>
    public class GalaxMemoryDevice : SmbMemoryDevice
    {
        [DllImport("MsIo32_Galax.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool InitializeSMB(IntPtr hwnd);

        [DllImport("MsIo32_Galax.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void SetGAEffect(byte Reserve0, byte LedMode, byte MaxBrightness, byte MinBrightness, uint dwColor, ushort wTime0, ushort wTime1, ushort wTime2, byte CtrlVal0, byte CtrlVal1);

        public GalaxMemoryDevice(MemorySPDDumpFile spdDumpInfos)
            : base(() => InitializeSMB(IntPtr.Zero), UleMemDeviceVendor.Galax, "Galax DDR")
        {
        }

        /// <summary>
        /// Sends one controller record: the mode numbers are Peripheral_LedMode's.
        /// </summary>
        public override uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
        {
            if (!IsSupported)
                return ERROR_INVALID_OPERATION;

            Peripheral_LedMode mode;
            int[,] timing = LEDTiming.DDR_FlashTiming;
            switch (effectMode)
            {
                case UleLightingEffectModes.Off: mode = Peripheral_LedMode.Null; break;
                case UleLightingEffectModes.Still: mode = Peripheral_LedMode.Static; break;
                case UleLightingEffectModes.Breath: mode = Peripheral_LedMode.Pulse; timing = LEDTiming.DDR_PluseTiming; break;
                case UleLightingEffectModes.Flash: mode = Peripheral_LedMode.Flash; break;
                case UleLightingEffectModes.DFlash: mode = Peripheral_LedMode.Flash; timing = LEDTiming.DDR_DFlashTiming; break;
                case UleLightingEffectModes.Cycle: mode = Peripheral_LedMode.ColorCycle; timing = LEDTiming.DDR_WaveTiming; break;
                default: return ERROR_INVALID_OPERATION;
            }
            return SendGAEffect(SetGAEffect, (byte)mode, newColor, newBrightness, newSpeed, timing);
        }
    }
}
