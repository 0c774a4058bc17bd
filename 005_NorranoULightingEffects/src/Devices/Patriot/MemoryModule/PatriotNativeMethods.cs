using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Norrano.ULightingEffects.Devices.Patriot.MemoryModule
{
    /// <summary>
    /// This library is imported with StdCall, unlike the Cdecl imports used elsewhere; a mismatch
    /// would corrupt the stack.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class PatriotNativeMethods
    {
        [NonSerialized]
        public const string ModuleName = "MSIO32_Patriot.dll";

        /// <summary>
        /// The bool return is marshalled as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("MSIO32_Patriot.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool InitializeSMB(
            IntPtr hwnd);

        /// <summary>
        /// This call returns void, so a failure is not reported to the caller.
        /// </summary>
        [DllImport("MSIO32_Patriot.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void SetPattern(
            byte P_Sel,
            byte P_Intelval);

        /// <summary>
        /// Every argument is a byte, so channel count and color components are limited to 0–255.
        /// </summary>
        [DllImport("MSIO32_Patriot.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void SetRGB(
            byte Channel_Cnt,
            byte value_R,
            byte value_G,
            byte value_B);

        /// <summary>
        /// The four bytes are forwarded as given, with no interpretation in this layer.
        /// </summary>
        [DllImport("MSIO32_Patriot.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void RGBI2CMode(
            byte Data0,
            byte Data1,
            byte Data2,
            byte Data3);

        /// <summary>
        /// This call returns void and reports no status.
        /// </summary>
        [DllImport("MSIO32_Patriot.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void ShutdownSMB();
    }
}
