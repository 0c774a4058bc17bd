using System;
using System.Runtime.InteropServices;

namespace LedUsbDongle.UsbDongleLORDEVIA
{
    /// <summary>
    /// Explicit offsets pin each field to its byte position in the info report, so the struct has
    /// to match the device's layout exactly.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct IT8297_Info
    {
        [FieldOffset(0x00)] public Byte ReportId;
        [FieldOffset(0x01)] public Byte Product;
        [FieldOffset(0x02)] public Byte DeviceNum;
        [FieldOffset(0x03)] public Byte TotalLED;
        [FieldOffset(0x04)] public UInt32 FW_Ver;
        [FieldOffset(0x08)] public UInt32 Strip_Ctrl_Length0;
        /// <summary>
        /// Offsets 12 through 43 hold a fixed 32-byte product string, which is why the next field
        /// starts at 44.
        /// </summary>
        [FieldOffset(12)][MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)] public Byte[] ProductString;
        [FieldOffset(44)] public UInt32 CalStrip0;
        [FieldOffset(48)] public UInt32 CalStrip1;
        [FieldOffset(52)] public UInt32 CalStrip2;
        [FieldOffset(56)] public UInt32 Reserve0;
        [FieldOffset(60)] public UInt32 Reserve1;
    }
}
