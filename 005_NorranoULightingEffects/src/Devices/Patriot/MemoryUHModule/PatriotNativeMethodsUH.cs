using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Norrano.ULightingEffects.Devices.Patriot.MemoryUHModule
{
    /// <summary>
    /// This uses StdCall like the other SMBus library, and the module name must match the DllImport
    /// literals.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class PatriotNativeMethodsUH
    {
        [NonSerialized]
        public const string ModuleName = "MSIO32_UH.dll";

        [DllImport("MSIO32_UH.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool InitializeSMB(
            IntPtr hwnd);

        [DllImport("MSIO32_UH.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void ShutdownSMB();

        /// <summary>
        /// dwColor packs the color into one uint; the three timers are ushort (0–65535) and every
        /// other argument is a byte.
        /// </summary>
        [DllImport("MSIO32_UH.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void SetGAEffect(
            byte Reserve0,
            byte LedMode,
            byte MaxBrightness,
            byte MinBrightness,
            uint dwColor,
            ushort wTime0,
            ushort wTime1,
            ushort wTime2,
            byte CtrlVal0,
            byte CtrlVal1);

        /// <summary>
        /// The byte result is returned raw with no translation here.
        /// </summary>
        [DllImport("MSIO32_UH.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern byte CheckSPD();
    }
}
