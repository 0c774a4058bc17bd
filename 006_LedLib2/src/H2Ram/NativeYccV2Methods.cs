/*
 * Declares cdecl P/Invoke entry points into yccV3.dll for mapping physical memory, issuing SMI
 * commands, reading and writing MSRs, and 8-, 16- and 32-bit port I/O. ExactSpelling makes the
 * runtime bind each export by its exact name, with no A or W suffix probing. The class keeps no
 * state; each unmap call takes the pointer its map call returned.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;

namespace LedLib2.H2Ram
{
    /// <summary>
    /// SuppressUnmanagedCodeSecurity makes the .NET Framework skip its per-call stack walk for
    /// unmanaged-code permission on these imports.
    /// </summary>
    [Serializable]
    [SuppressUnmanagedCodeSecurity]
    public static class NativeYccV2Methods
    {
        /// <summary>
        /// The attributes below repeat the file name as a literal, so editing this constant does
        /// not change which library loads.
        /// </summary>
        [NonSerialized]
        public const string ModuleName = "yccV3.dll";

        #region "*** IO Interface ***"

        /*
         * Map RAM
         */
        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern IntPtr MapMem(uint phyAddr, uint memSize);

        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void UnMapMem(IntPtr pVirAddr, uint memSize);

        /// <summary>
        /// Takes a 64-bit address and length, so it can reach memory beyond MapMem's 32-bit range.
        /// </summary>
        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern IntPtr MapMemEx(UInt64 Address, UInt64 Length);

        /// <summary>
        /// The bool return is marshaled from a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern bool UnMapMemEx(IntPtr ptr);

        /*
         * SMM command
         */
        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern bool SMICmd(ref UInt32 eax, ref UInt32 ebx, ref UInt32 ecx, ref UInt32 edx, ref UInt32 esi,
            ref UInt32 edi, ref UInt32 flag);

        /// <summary>
        /// Every register value goes by ref, so the native call can write results back into the
        /// caller's variables; this is the 64-bit-wide form of SMICmd.
        /// </summary>
        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern bool SMICmd64(ref UInt64 eax, ref UInt64 ebx, ref UInt64 ecx, ref UInt64 edx, ref UInt64 esi,
            ref UInt64 edi, ref UInt64 flag);

        /*
         * for MSR IO
         */
        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern uint ReadMSR(uint idx, out ulong data);

        /// <summary>
        /// ReadMSR64 and WriteMSR64 move the value through caller-allocated memory at the pointer,
        /// instead of the out or ref ulong the 32-bit-index calls use.
        /// </summary>
        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern uint ReadMSR64(ulong idx, IntPtr data);

        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern uint WriteMSR(uint idx, ref ulong data);

        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern uint WriteMSR64(ulong idx, IntPtr data);


        /*
         * outport methods
         */
        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void gb_outp(uint Port, byte DataValue);

        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void gb_outpw(uint Port, ushort DataValue);

        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void gb_outpd(uint Port, uint DataValue);

        /*
             * inport methods
             */
        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern byte gb_inp(uint Port);

        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern ushort gb_inpw(uint Port);

        /// <summary>
        /// The return type sets the read width: byte, ushort or uint, matching the gb_outp,
        /// gb_outpw and gb_outpd writes.
        /// </summary>
        [DllImport("yccV3.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern uint gb_inpd(uint Port);

        #endregion
    }
}
