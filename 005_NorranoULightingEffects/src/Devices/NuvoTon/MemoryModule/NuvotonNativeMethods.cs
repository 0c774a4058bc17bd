using System;
using System.Runtime.InteropServices;
using System.Security;

using Norrano.ULightingEffects.Win32;

namespace Norrano.ULightingEffects.Devices.NuvoTon.MemoryModule
{
    /// <summary>
    /// The attribute skips the code-access security stack walk on each native call.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class NuvotonNativeMethods
    {
        /// <summary>
        /// Nothing links this constant to the DllImport strings below; renaming the library means
        /// changing every literal as well.
        /// </summary>
        [NonSerialized]
        public const string DDRModuleName = "AacHal_x64.dll";

        /// <summary>
        /// colors is a raw unmanaged pointer, so the caller must keep the buffer pinned or
        /// allocated for the whole call. numberOfColors gives the entry count the native side
        /// reads.
        /// </summary>
        [DllImport("AacHal_x64.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetEffect(
            int effectId,
            IntPtr colors,
            int numberOfColors);

        /// <summary>
        /// The int result is passed through unchanged; this layer attaches no meaning to its
        /// values.
        /// </summary>
        [DllImport("AacHal_x64.dll", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Init();

        [DllImport("AacHal_x64.dll", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Exit();

        /// <summary>
        /// No string parameters exist, so CharSet has no effect here; R, G, B and SP are passed as
        /// full ints with no range check.
        /// </summary>
        [DllImport("AacHal_x64.dll", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetEffect_RGB_SP(
            int effectId,
            int R,
            int G,
            int B,
            int SP);

        [DllImport("AacHal_x64.dll", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetOff();

        /// <summary>
        /// Same pointer and count rules as SetEffect apply to colors and numberOfColors.
        /// </summary>
        [DllImport("AacHal_x64.dll", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetEffect_block_offset(
            int effectId,
            IntPtr colors,
            int numberOfColors);
     }
}
