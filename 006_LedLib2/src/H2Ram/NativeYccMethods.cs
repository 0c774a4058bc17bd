/*
 * Declares static P/Invoke entry points into the native ycc.dll module for mapping and unmapping
 * memory ranges, calling SMICmd with seven register values, reading and writing by index through
 * ReadMSR and WriteMSR, and reading and writing ports at byte, word and doubleword width. Callers
 * use them directly on the type, with no instance. By signature, MapMem pairs with UnMapMem
 * through an IntPtr, and MapMemEx pairs with UnMapMemEx through a UInt64.
 */
namespace LedLib2.H2Ram
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// SuppressUnmanagedCodeSecurity skips the runtime's unmanaged-code permission stack walk on
    /// each call into these methods.
    /// </summary>
    [Serializable, SuppressUnmanagedCodeSecurity]
    public class NativeYccMethods
    {
        /// <summary>
        /// The DllImport attributes repeat the literal module name instead of using this constant,
        /// so renaming the DLL means changing every attribute as well.
        /// </summary>
        [NonSerialized]
        public const string ModuleName = "ycc.dll";

        #region System

        /// <summary>
        /// Cdecl must match the native exports, because the caller clears the stack; a mismatch
        /// corrupts it.
        /// </summary>
        [DllImport("ycc.dll", EntryPoint = "MapMem", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr MapMem(long Address, UInt64 Length);
        
        /// <summary>
        /// The pointer is passed by reference, so the native side gets the caller's variable and
        /// may overwrite it.
        /// </summary>
        [DllImport("ycc.dll", EntryPoint = "UnMapMem", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool UnMapMem(ref IntPtr ptr);

        [DllImport("ycc.dll", EntryPoint = "MapMemEx", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt64 MapMemEx(long Address, UInt64 Length);
        
        [DllImport("ycc.dll", EntryPoint = "UnMapMemEx", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool UnMapMemEx(UInt64 ptr);
        
        /// <summary>
        /// Every register value is passed by reference, so the caller reads the values left by the
        /// native call from the same variables afterwards.
        /// </summary>
        [DllImport("ycc.dll", EntryPoint = "SMICmd", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SMICmd(ref UInt32 eax, ref UInt32 ebx, ref UInt32 ecx, 
                    ref UInt32 edx, ref UInt32 esi, ref UInt32 edi, ref UInt32 flag);
        
        /// <summary>
        /// The UInt64 result comes back through data, separate from the UInt32 return value.
        /// </summary>
        [DllImport("ycc.dll", EntryPoint = "ReadMSR", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ReadMSR(UInt32 idx, out UInt64 data);

        [DllImport("ycc.dll", EntryPoint = "WriteMSR", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 WriteMSR(UInt32 idx, ref UInt64 data);
        
        /// <summary>
        /// The port I/O functions differ only in data width.
        /// </summary>
        [DllImport("ycc.dll", EntryPoint = "gb_outp", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gb_outp(UInt32 Port, byte DataValue);

        [DllImport("ycc.dll", EntryPoint = "gb_outpw", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gb_outpw(UInt32 Port, UInt16 DataValue);

        [DllImport("ycc.dll", EntryPoint = "gb_outpd", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gb_outpd(UInt32 Port, UInt64 DataValue);

        [DllImport("ycc.dll", EntryPoint = "gb_inp", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern byte gb_inp(UInt32 Port);
        
        [DllImport("ycc.dll", EntryPoint = "gb_inpw", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt16 gb_inpw(UInt32 Port);
        
        [DllImport("ycc.dll", EntryPoint = "gb_inpd", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 gb_inpd(UInt32 Port);

        #endregion
    }
}
