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
    public static class NativeYccX64Methods
    {
        /// <summary>
        /// The name of the YcV3 library.
        /// </summary>
        [NonSerialized]
        public const string ModuleName = "YccDrvv3.dll";

        /// <remarks>
        /// PInvoke signature for <c>YccDrvv3.MapMem</c>.
        /// </remarks>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr MapMem(
            UInt32 phyAddr,
            UInt32 memSize);

        /// <remarks>
        /// PInvoke signature for <c>YccDrvv3.UnMapMem</c>.
        /// </remarks>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void UnMapMem(
            IntPtr pVirAddr,
            UInt32 memSize);


        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This method is obsolete. Call MapMem instead.", true)]
        public static extern IntPtr MapMemEx(
            UInt64 Address,
            UInt64 Length);

        /// <summary>
        /// Calling this is likewise a compile error; it has a bool return, where UnMapMem returns
        /// void.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This method is obsolete. Call UnMapMem instead.", true)]
        public static extern bool UnMapMemEx(IntPtr ptr);

        /// <summary>
        /// All registers are passed by ref, so the native side can write results back into the
        /// caller's variables. The bool is a 4-byte BOOL.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SMICmd(
            ref UInt64 eax,
            ref UInt64 ebx,
            ref UInt64 ecx,
            ref UInt64 edx,
            ref UInt64 esi,
            ref UInt64 edi,
            ref UInt64 flag);

        /// <summary>
        /// Same by-ref register contract as SMICmd, with the same 64-bit slot for each register.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SMICmd64(
            ref UInt64 eax,
            ref UInt64 ebx,
            ref UInt64 ecx,
            ref UInt64 edx,
            ref UInt64 esi,
            ref UInt64 edi,
            ref UInt64 flag);

        /// <summary>
        /// data is an out parameter and is filled by the native call; the UInt32 result is returned
        /// unchanged.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ReadMSR(
            UInt32 idx,
            out UInt64 data);

        /// <summary>
        /// Unlike ReadMSR, data is a raw pointer, so the caller must supply writable memory that
        /// stays valid for the whole call.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 ReadMSR64(
          UInt64 idx,
          IntPtr data);

        /// <summary>
        /// data is passed by ref, so the native side receives the caller variable's address.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 WriteMSR(
            UInt32 idx,
            ref UInt64 data);

        /// <summary>
        /// The value is read through a pointer the caller must keep valid until the call returns.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 WriteMSR64(
            UInt64 idx,
            IntPtr data);

        /// <summary>
        /// The outp, outpw and outpd variants write 8, 16 and 32 bits to Port, matching the Byte,
        /// UInt16 and UInt32 data types.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gb_outp(
            UInt32 Port,
            Byte DataValue);

        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gb_outpw(
            UInt32 Port,
            UInt16 DataValue);

        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void gb_outpd(
            UInt32 Port,
            UInt32 DataValue);

        /// <summary>
        /// The inp family mirrors the output widths: Byte, UInt16 and UInt32 reads.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern Byte gb_inp(
            UInt32 Port);

        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt16 gb_inpw(
            UInt32 Port);

        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 gb_inpd(
            UInt32 Port);

        /// <summary>
        /// ptPageAddr is a raw pointer owned by the caller; the UInt32 result is returned as the
        /// native side gives it.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 YCC_Alloc_Kernel_PhysMem(
            UInt32 dwSize,
            IntPtr ptPageAddr);

        /// <summary>
        /// Takes the handle as UInt64.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 YCC_Free_Kernel_PhysMem(
            UInt64 dwHandle);

        /// <summary>
        /// The physical address is written back through pPhysAddr.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool YCC_TranslateLinsToPhys(
            UInt64 dwHandle,
            ref UInt64 pPhysAddr);

        /// <summary>
        /// Source and destination are passed as 64-bit numbers rather than pointers, and size
        /// counts bytes.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool YCC_MapMem_Copy_Userbuf_To_Phys(
            UInt64 dwSrc,
            UInt64 Dest,
            UInt32 size);

        /// <summary>
        /// outData is by ref so the native side can return the value read; op and data_len are
        /// passed through unchanged.
        /// </summary>
        [DllImport("YccDrvv3.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool access_io_port(
            UInt16 port,
            UInt32 inData,
            ref UInt32 outData,
            UInt16 op,
            UInt16 data_len);
    }
}
