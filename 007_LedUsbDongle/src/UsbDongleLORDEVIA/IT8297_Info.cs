using System;
using System.Runtime.InteropServices;

namespace LedUsbDongle.UsbDongleLORDEVIA
{
    /// <summary>
    /// Packed sequential fields sit at the byte positions of the info report (offsets in the
    /// comments), so the struct has to match the device's layout exactly. Sequential rather than
    /// explicit layout lets the array field sit at offset 12 in a 64-bit process too.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IT8297_Info
    {
        public Byte ReportId; // 0x00
        public Byte Product; // 0x01
        public Byte DeviceNum; // 0x02
        public Byte TotalLED; // 0x03
        public UInt32 FW_Ver; // 0x04
        public UInt32 Strip_Ctrl_Length0; // 0x08
        /// <summary>
        /// Offsets 12 through 43 hold a fixed 32-byte product string, which is why the next field
        /// starts at 44.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)] public Byte[] ProductString; // 12
        public UInt32 CalStrip0; // 44
        public UInt32 CalStrip1; // 48
        public UInt32 CalStrip2; // 52
        public UInt32 Reserve0; // 56
        public UInt32 Reserve1; // 60
    }
}
