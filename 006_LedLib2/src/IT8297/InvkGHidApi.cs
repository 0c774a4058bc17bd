/*
 * Declares P/Invoke bindings to the exports of GHidApi.dll, all using the cdecl calling
 * convention. A device is chosen by its vendor ID and product ID, and the calls that take a
 * DeviceNum also use that number. Each call returns an int from the native side.
 */
using System.Runtime.InteropServices;

namespace LedLib2.IT8297
{
    public class InvkGHidApi
    {
        /// <summary>
        /// The name is resolved through the normal DLL search path when one of these methods is
        /// first called.
        /// </summary>
        const string ModuleName = "GHidApi.dll";

        /// <summary>
        /// With ExactSpelling set, the runtime looks for exactly this export name and tries no A or
        /// W suffixed forms. The caller allocates LengthInfo, and the native side fills it.
        /// </summary>
        [DllImport(ModuleName, EntryPoint = "dllexp_ConnectDevice", CharSet = CharSet.Unicode, ExactSpelling = true,
           CallingConvention = CallingConvention.Cdecl)]
        public static extern int ConnectDevice(ushort VendorID, ushort ProductID, ushort CustomDeviceUP, ushort CustomDeviceP, [Out] HID_ReportByteLengt[] LengthInfo);

        [DllImport(ModuleName, EntryPoint = "dllexp_DisconnectDevice", CharSet = CharSet.Unicode, ExactSpelling = true,
           CallingConvention = CallingConvention.Cdecl)]
        public static extern int DisconnectDevice(ushort VendorID, ushort ProductID, byte DeviceNum);

        [DllImport(ModuleName, EntryPoint = "dllexp_GetConnectedList", CharSet = CharSet.Unicode, ExactSpelling = true,
           CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetConnectedList(ushort VendorID, ushort ProductID, [Out] Connected_Devices[] devList);

        /// <summary>
        /// DataSize is a byte, so one call can pass at most 255 bytes.
        /// </summary>
        [DllImport(ModuleName, EntryPoint = "dllexp_WriteDataToDevice", CharSet = CharSet.Unicode, ExactSpelling = true,
           CallingConvention = CallingConvention.Cdecl)]
        public static extern int WriteDataToDevice(ushort VendorID, ushort ProductID, byte DeviceNum, byte[] Data, byte DataSize);

        /// <summary>
        /// A byte[] is pinned rather than copied, so the bytes the native side writes appear in
        /// Data.
        /// </summary>
        [DllImport(ModuleName, EntryPoint = "dllexp_ReadDataFromDevice", CharSet = CharSet.Unicode, ExactSpelling = true,
           CallingConvention = CallingConvention.Cdecl)]
        public static extern int ReadDataFromDevice(ushort VendorID, ushort ProductID, byte DeviceNum, byte[] Data, byte DataSize);
    }
}
