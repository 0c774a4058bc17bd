/*
 * Declares the native entry points of GHidApi.dll used to connect to, list, write to, read from
 * and disconnect HID devices chosen by vendor and product ID.
 */
using System;
using System.Runtime.InteropServices;

namespace LedUsbDongle.LORDEVIA
{
    public class InvkGHidApi
    {
        /// <summary>
        /// Every import below binds to this one module name, with cdecl calls and the exact dllexp_
        /// entry names.
        /// </summary>
        const string ModuleName = "GHidApi.dll";

        [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dllexp_ConnectDevice")]
        public static extern int ConnectDevice(UInt16 VendorID, UInt16 ProductID, UInt16 CustomDeviceUP, UInt16 CustomDeviceP, [Out] HID_ReportByteLengt[] LengthInfo);

        [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dllexp_DisconnectDevice")]
        public static extern int DisconnectDevice(UInt16 VendorID, UInt16 ProductID, byte DeviceNum);

        [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dllexp_GetConnectedList")]
        public static extern int GetConnectedList(UInt16 VendorID, UInt16 ProductID, [Out] Connected_Devices[] devList);

        [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dllexp_WriteDataToDevice")]
        public static extern int WriteDataToDevice(UInt16 VendorID, UInt16 ProductID, byte DeviceNum, byte[] Data, byte DataSize);

        [DllImport(ModuleName, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dllexp_ReadDataFromDevice")]
        public static extern int ReadDataFromDevice(UInt16 VendorID, UInt16 ProductID, byte DeviceNum, byte[] Data, byte DataSize);
    }
}
