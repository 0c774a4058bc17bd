using System;
using System.Runtime.InteropServices;
using Norrano.ULightingEffects.Metadata.SPD;
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices.Galax.MemoryModule
{
    /// <summary>
    /// Galax memory lighting through the Galax SMBus library (MsIo32_Galax.dll).
    /// </summary>
    public class GalaxMemoryDevice : IUleDevice
    {
        private const uint ERROR_INVALID_OPERATION = 4317;
        private uint lastColor = 0xFF0000;

        [DllImport("MsIo32_Galax.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool InitializeSMB(IntPtr hwnd);

        [DllImport("MsIo32_Galax.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void SetGAEffect(byte Reserve0, byte LedMode, byte MaxBrightness, byte MinBrightness, uint dwColor, ushort wTime0, ushort wTime1, ushort wTime2, byte CtrlVal0, byte CtrlVal1);

        public GalaxMemoryDevice(MemorySPDDumpFile spdDumpInfos)
        {
            try
            {
                IsSupported = InitializeSMB(IntPtr.Zero);
            }
            catch (Exception e)
            {
                IsSupported = false;
                LogFile.wrLog("GalaxMemoryDevice: " + e.Message, true);
            }
            if (IsSupported)
            {
                Vendor = UleMemDeviceVendor.Galax;
                Type = UleDeviceTypes.MemoryModule;
                Manufacturer = "Galax DDR";
            }
        }

        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }

        /// <summary>
        /// Sends one controller record: the mode numbers are Peripheral_LedMode's.
        /// </summary>
        public uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed)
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
            if (newColor != -1)
                lastColor = (uint)newColor & 0xFFFFFF;
            int speed = Math.Min(Math.Max(newSpeed, 0), 9);
            int brightness = Math.Min(Math.Max(newBrightness, 0), 9);
            SetGAEffect(0, (byte)mode, LEDTiming.LedBrightness[brightness], 0, lastColor,
                (ushort)timing[speed, 0], (ushort)timing[speed, 1], (ushort)timing[speed, 2], 0, 0);
            return 0;
        }

        public void Reset()
        {
        }

        public uint DarkOff() => SetLedEffect(UleLightingEffectModes.Off, -1, 0, 0);
    }
}
