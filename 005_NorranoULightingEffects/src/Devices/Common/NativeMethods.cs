using System;
using System.Runtime.InteropServices;

namespace Norrano.ULightingEffects.Devices
{
    /// <summary>
    /// The ENE lighting library (EneSDK.dll): memory modules, SSDs, PCIe cards and the capture
    /// devices. The *_Fun/Check* calls detect (-1 = none), the *SetMode calls take mode, colour,
    /// speed and brightness.
    /// </summary>
    public static class EneNativeMethods
    {
        private const string DLL_NAME = "EneSDK.dll";

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AACDDR_Fun(int Fun_Sel);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AACDDR_SetMode(int Mode_Sel, int R, int G, int B, int SP, int Br);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AACDDR_GetLedCapability(ref int dimmCount, ref int ledCount);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AAC_SSD_Fun(int Fun_Sel);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AAC_SSD_SetMode(int Mode_Sel, int R, int G, int B, int SP, int Br);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AAC_PCIeSSD_Fun(int Fun_Sel);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AAC_PCIeSSD_SetMode(int Mode_Sel, int R, int G, int B, int SP, int Br);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CheckAddonCardExist(int index);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int AddonCardSetMode(int Mode_Sel, int R, int G, int B, int SP, int Br);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CheckVideoCaptureBoxExist(int index);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int VideoCaptureBoxSetMode(int Mode_Sel, int R, int G, int B, int SP, int Br);
    }

    /// <summary>
    /// The keyboard lighting library (GvLedLib.dll).
    /// </summary>
    public static class InvkGvLedApi
    {
        private const string DLL_NAME = "GvLedLib.dll";

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall)]
        public static extern uint GvLedGetVersion(ref int majorVersion, ref int minorVersion);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall)]
        public static extern uint GvLedInitial(ref int deviceCount, IntPtr deviceIds, int reserved);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall)]
        public static extern uint GvKKBRealTimeLedStart(int deviceId);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall)]
        public static extern uint GvKKBRealTimeLedStop(int deviceId);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.StdCall)]
        public static extern uint GvKKBRealTimeLedMapping(int deviceId, int row, uint[] colors);
    }

    /// <summary>
    /// The Apacer memory lighting library.
    /// </summary>
    public static class ApacerNativeMethods
    {
        [DllImport("Apacer.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern uint Apacer_DLL_function(int command, byte ledMode, byte speed, byte red, byte green, byte blue);
    }
}

namespace Norrano.ULightingEffects.Devices.Rules
{
    using System.Management;

    public static class MotherboardSpecialCase
    {
        /// <summary>
        /// True on an AMD TRX40 board (Win32_BaseBoard product name).
        /// </summary>
        public static bool IsAMDTrx40()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Product FROM Win32_BaseBoard"))
                    foreach (ManagementObject board in searcher.Get())
                        if (Convert.ToString(board["Product"]).IndexOf("TRX40", StringComparison.OrdinalIgnoreCase) >= 0)
                            return true;
            }
            catch (Exception)
            {
                // No WMI: not a known special case.
            }
            return false;
        }
    }
}
