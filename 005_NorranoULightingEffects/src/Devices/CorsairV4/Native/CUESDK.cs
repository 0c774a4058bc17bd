using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Norrano.ULightingEffects.Devices.CorsairV4.Native
{
    public enum CorsairError
    {
        CE_Success = 0, CE_NotConnected, CE_NoControl, CE_IncompatibleProtocol, CE_InvalidArguments,
        CE_InvalidOperation, CE_DeviceNotFound, CE_NotAllowed,
    }

    public enum CorsairSessionState
    {
        Invalid = 0, Closed, Connecting, Timeout, ConnectionRefused, ConnectionLost, Connected,
    }

    public enum CorsairAccessLevel
    {
        Shared = 0, Exclusive, ExclusiveKeyEventsListening, ExclusiveLightingControlAndKeyEventsListening,
    }

    [Flags]
    public enum CorsairDeviceType : uint
    {
        Unknown = 0x0000, Keyboard = 0x0001, Mouse = 0x0002, Mousemat = 0x0004, Headset = 0x0008,
        HeadsetStand = 0x0010, FanLedController = 0x0020, LedController = 0x0040, MemoryModule = 0x0080,
        Cooler = 0x0100, Motherboard = 0x0200, GraphicsCard = 0x0400, Touchbar = 0x0800, All = 0xFFFFFFFF,
    }

    public enum CorsairDevicePropertyId
    {
        Invalid = 0, ChannelLedCount = 10, ChannelDeviceCount = 11, ChannelDeviceLedCountArray = 12, ChannelDeviceTypeArray = 13,
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class NmCorsairDeviceInfo
    {
        public CorsairDeviceType type;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string id;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string serial;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string model;
        public int ledCount;
        public int channelCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NmCorsairVersion
    {
        public int major, minor, patch;

        public override string ToString() => string.Format("{0}.{1}.{2}", major, minor, patch);
    }

    [StructLayout(LayoutKind.Sequential)]
    public class NmCorsairSessionDetails
    {
        public NmCorsairVersion clientVersion;
        public NmCorsairVersion serverVersion;
        public NmCorsairVersion serverHostVersion;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class NmCorsairDeviceFilter
    {
        public CorsairDeviceType deviceTypeMask;

        public NmCorsairDeviceFilter(CorsairDeviceType mask) { deviceTypeMask = mask; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NmCorsairLedColor
    {
        public uint id;
        public byte r, g, b, a;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NmCorsairLedPosition
    {
        public uint id;
        public double cx, cy;
    }

    /// <summary>
    /// The lighting SDK v4 of the memory maker's service (iCUESDK.x64_2019.dll); it needs that
    /// service running.
    /// </summary>
    public static class CUESDK
    {
        private const string DLL_NAME = "iCUESDK.x64_2019.dll";

        [StructLayout(LayoutKind.Sequential)]
        private struct NmSessionStateChanged
        {
            public CorsairSessionState state;
            public NmCorsairVersion clientVersion, serverVersion, serverHostVersion;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NmProperty
        {
            public int type;
            public IntPtr value;
            public int count;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void SessionStateChangedHandler(IntPtr context, ref NmSessionStateChanged eventData);

        [DllImport(DLL_NAME, EntryPoint = "CorsairConnect", CallingConvention = CallingConvention.Cdecl)]
        private static extern CorsairError NativeConnect(SessionStateChangedHandler onStateChanged, IntPtr context);

        [DllImport(DLL_NAME, EntryPoint = "CorsairGetSessionDetails", CallingConvention = CallingConvention.Cdecl)]
        private static extern CorsairError NativeGetSessionDetails([Out] NmCorsairSessionDetails details);

        [DllImport(DLL_NAME, EntryPoint = "CorsairDisconnect", CallingConvention = CallingConvention.Cdecl)]
        private static extern CorsairError NativeDisconnect();

        [DllImport(DLL_NAME, EntryPoint = "CorsairGetDevices", CallingConvention = CallingConvention.Cdecl)]
        private static extern CorsairError NativeGetDevices([In] NmCorsairDeviceFilter filter, int sizeMax, IntPtr devices, out int size);

        [DllImport(DLL_NAME, EntryPoint = "CorsairRequestControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern CorsairError NativeRequestControl(string deviceId, CorsairAccessLevel accessLevel);

        [DllImport(DLL_NAME, EntryPoint = "CorsairReadDeviceProperty", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern CorsairError NativeReadDeviceProperty(string deviceId, CorsairDevicePropertyId propertyId, uint index, out NmProperty property);

        [DllImport(DLL_NAME, EntryPoint = "CorsairGetLedPositions", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern CorsairError NativeGetLedPositions(string deviceId, int sizeMax, [Out] NmCorsairLedPosition[] positions, out int size);

        [DllImport(DLL_NAME, EntryPoint = "CorsairSetLedColors", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern CorsairError NativeSetLedColors(string deviceId, int size, [In] NmCorsairLedColor[] ledColors);

        private const int DEVICE_COUNT_MAX = 64;
        private static readonly SessionStateChangedHandler stateHandler = OnSessionStateChanged;

        public static event EventHandler<CorsairSessionState> SessionStateChanged;

        public static CorsairSessionState SesionState { get; private set; }

        private static void OnSessionStateChanged(IntPtr context, ref NmSessionStateChanged eventData)
        {
            SesionState = eventData.state;
            SessionStateChanged?.Invoke(null, eventData.state);
        }

        public static CorsairError CorsairConnect() => NativeConnect(stateHandler, IntPtr.Zero);

        public static CorsairError CorsairDisconnect() => NativeDisconnect();

        public static CorsairError CorsairGetSessionDetails(out NmCorsairSessionDetails details)
        {
            details = new NmCorsairSessionDetails();
            return NativeGetSessionDetails(details);
        }

        public static CorsairError CorsairGetDevices(NmCorsairDeviceFilter filter, ref List<NmCorsairDeviceInfo> devices)
        {
            int itemSize = Marshal.SizeOf(typeof(NmCorsairDeviceInfo));
            IntPtr buffer = Marshal.AllocHGlobal(itemSize * DEVICE_COUNT_MAX);
            try
            {
                CorsairError error = NativeGetDevices(filter, DEVICE_COUNT_MAX, buffer, out int size);
                for (int i = 0; error == CorsairError.CE_Success && i < size; i++)
                    devices.Add((NmCorsairDeviceInfo)Marshal.PtrToStructure(buffer + i * itemSize, typeof(NmCorsairDeviceInfo)));
                return error;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public static CorsairError CorsairRequestControl(string deviceId, CorsairAccessLevel accessLevel) => NativeRequestControl(deviceId, accessLevel);

        public static int ReadDevicePropertySimpleInt32(string deviceId, CorsairDevicePropertyId propertyId, uint index)
        {
            return NativeReadDeviceProperty(deviceId, propertyId, index, out NmProperty property) == CorsairError.CE_Success ? (int)property.value : 0;
        }

        public static int[] ReadDevicePropertySimpleInt32Array(string deviceId, CorsairDevicePropertyId propertyId, uint index)
        {
            if (NativeReadDeviceProperty(deviceId, propertyId, index, out NmProperty property) != CorsairError.CE_Success || property.value == IntPtr.Zero)
                return new int[0];
            int[] values = new int[property.count];
            Marshal.Copy(property.value, values, 0, property.count);
            return values;
        }

        public static uint[] CorsairGetLedIds(string deviceId, int ledCount)
        {
            NmCorsairLedPosition[] positions = new NmCorsairLedPosition[ledCount];
            if (NativeGetLedPositions(deviceId, ledCount, positions, out int size) != CorsairError.CE_Success)
                size = 0;
            uint[] ids = new uint[Math.Min(size, ledCount)];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = positions[i].id;
            return ids;
        }

        public static CorsairError CorsairSetLedColors(string deviceId, NmCorsairLedColor[] ledColors) => NativeSetLedColors(deviceId, ledColors.Length, ledColors);
    }
}
