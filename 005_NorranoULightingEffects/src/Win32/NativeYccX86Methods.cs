using System;
using System.Runtime.InteropServices;
using System.Security;

#pragma warning disable CS0618 // Type or member is obsolete

namespace Norrano.ULightingEffects.Win32
{
    /// <summary>
    /// Provides low-level routines as defined by the external YcV3 library.
    /// </summary>
    [Serializable]
    [SuppressUnmanagedCodeSecurity]
    public static class NativeYccX86Methods
    {
        /// <summary>
        /// The name of the YcV3 library.
        /// </summary>
        [NonSerialized]
        public const string ModuleName = "yccV3.dll";

        /// <remarks>
        /// PInvoke signature for <c>yccV3.MapMem</c>.
        /// </remarks>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr MapMem(
            UInt32 phyAddr,
            UInt32 memSize);

        /// <remarks>
        /// PInvoke signature for <c>yccV3.UnMapMem</c>.
        /// </remarks>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void UnMapMem(
            IntPtr pVirAddr,
            UInt32 memSize);


        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This method is obsolete. Call MapMem instead.", true)]
        public static extern IntPtr MapMemEx(
            UInt64 Address,
            UInt64 Length);

        /// <summary>
        /// Any call here is also a compile error.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This method is obsolete. Call UnMapMem instead.", true)]
        public static extern bool UnMapMemEx(IntPtr ptr);

        /// <summary>
        /// Registers are passed by ref as 64-bit values, so the native code can return results
        /// through them.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SMICmd(
            ref UInt64 eax,
            ref UInt64 ebx,
            ref UInt64 ecx,
            ref UInt64 edx,
            ref UInt64 esi,
            ref UInt64 edi,
            ref UInt64 flag);

        /// <summary>
        /// Shares SMICmd's by-ref register layout.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SMICmd64(
            ref UInt64 eax,
            ref UInt64 ebx,
            ref UInt64 ecx,
            ref UInt64 edx,
            ref UInt64 esi,
            ref UInt64 edi,
            ref UInt64 flag);

        /// <summary>
        /// data is filled on return as an out parameter.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ReadMSR(
            UInt32 idx,
            out UInt64 data);

        /// <summary>
        /// The caller must pass a valid writable buffer for data.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ReadMSR64(
          UInt64 idx,
          IntPtr data);

        /// <summary>
        /// data is passed by reference to the native routine.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 WriteMSR(
            UInt32 idx,
            ref UInt64 data);

        /// <summary>
        /// The pointer must remain valid for the duration of the call.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 WriteMSR64(
            UInt64 idx,
            IntPtr data);

        /// <summary>
        /// Port writes come in 8, 16 and 32 bit widths through the outp, outpw and outpd variants.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gb_outp(
            UInt32 Port,
            Byte DataValue);

        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gb_outpw(
            UInt32 Port,
            UInt16 DataValue);

        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gb_outpd(
            UInt32 Port,
            UInt32 DataValue);

        /// <summary>
        /// Port reads return Byte, UInt16 or UInt32 to match the width of the call.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Byte gb_inp(
            UInt32 Port);

        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt16 gb_inpw(
            UInt32 Port);

        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 gb_inpd(
            UInt32 Port);

        /// <summary>
        /// The caller owns ptPageAddr and must keep it valid during the call.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 YCC_Alloc_Kernel_PhysMem(
            UInt32 dwSize,
            IntPtr ptPageAddr);

        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 YCC_Free_Kernel_PhysMem(
            UInt64 dwHandle);

        /// <summary>
        /// On return, the result is placed in pPhysAddr.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool YCC_TranslateLinsToPhys(
            UInt64 dwHandle,
            ref UInt64 pPhysAddr);

        /// <summary>
        /// Both addresses are plain 64-bit numbers, and size is a byte count.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool YCC_MapMem_Copy_Userbuf_To_Phys(
            UInt64 dwSrc,
            UInt64 Dest,
            UInt32 size);

        /// <summary>
        /// outData receives the result by reference; op and data_len are forwarded as given.
        /// </summary>
        [DllImport("yccV3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool access_io_port(
            UInt16 port,
            UInt32 inData,
            ref UInt32 outData,
            UInt16 op,
            UInt16 data_len);
    }
}
