using System;
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices
{
    /// <summary>
    /// A memory module lit through its maker's SMBus library: supported when the library starts.
    /// </summary>
    public abstract class SmbMemoryDevice : IUleDevice
    {
        protected const uint ERROR_INVALID_OPERATION = 4317;
        private uint lastColor = 0xFF0000;

        protected SmbMemoryDevice(Func<bool> initializeSMB, UleMemDeviceVendor vendor, string manufacturer)
        {
            try
            {
                IsSupported = initializeSMB();
            }
            catch (Exception e)
            {
                IsSupported = false;
                LogFile.wrLog(GetType().Name + ": " + e.Message, true);
            }
            if (IsSupported)
            {
                Vendor = vendor;
                Type = UleDeviceTypes.MemoryModule;
                Manufacturer = manufacturer;
            }
        }

        public bool IsSupported { get; set; }
        public UleMemDeviceVendor Vendor { get; set; }
        public UleDeviceTypes Type { get; set; }
        public string Manufacturer { get; set; }

        public abstract uint SetLedEffect(UleLightingEffectModes effectMode, int newColor, int newBrightness, int newSpeed);

        public void Reset()
        {
        }

        public uint DarkOff() => SetLedEffect(UleLightingEffectModes.Off, -1, 0, 0);

        protected delegate void GAEffect(byte Reserve0, byte LedMode, byte MaxBrightness, byte MinBrightness, uint dwColor, ushort wTime0, ushort wTime1, ushort wTime2, byte CtrlVal0, byte CtrlVal1);

        /// <summary>
        /// Sends one controller record: the last colour given, brightness and speed levels 0..9
        /// (clamped), and the speed's row of the timing table.
        /// </summary>
        protected uint SendGAEffect(GAEffect setGAEffect, byte mode, int newColor, int newBrightness, int newSpeed, int[,] timing)
        {
            if (newColor != -1)
                lastColor = (uint)newColor & 0xFFFFFF;
            int speed = Math.Min(Math.Max(newSpeed, 0), 9);
            int brightness = Math.Min(Math.Max(newBrightness, 0), 9);
            setGAEffect(0, mode, LEDTiming.LedBrightness[brightness], 0, lastColor,
                (ushort)timing[speed, 0], (ushort)timing[speed, 1], (ushort)timing[speed, 2], 0, 0);
            return 0;
        }
    }
}
