using System.Runtime.InteropServices;

namespace Norrano.ULightingEffects.IT8297
{
    /// <summary>
    /// Explicit offsets fix a 64-byte report layout, so a field cannot move without breaking how
    /// the report is read.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct IT8297_Info
    {
        [FieldOffset(0)]
        public byte ReportId;

        [FieldOffset(1)]
        public byte Product; // a.k.a MCU ID

        [FieldOffset(2)]
        public byte DeviceNum; // a.k.a Device ID

        [FieldOffset(3)]
        public byte TotalLED; // How many LED?

        [FieldOffset(4)]
        public uint FW_Ver;

        /// <summary>
        /// A length of 0 makes the device ignore speed control for strip 0.
        /// </summary>
        [FieldOffset(8)]
        public ushort Strip_Ctrl_Length0; // when the length is 0, the speed control for Strip #0 will be ignored;

        [FieldOffset(10)]
        public ushort Reserve0;

        /// <summary>
        /// Fixed 32-byte buffer at 12..43, so the next field starts at 44.
        /// </summary>
        [FieldOffset(12)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] ProductString;

        // for future use, reserved initially.
        [FieldOffset(44)]
        public uint CalStrip0;

        [FieldOffset(48)]
        public uint CalStrip1;

        [FieldOffset(52)]
        public uint CalStrip2;

        [FieldOffset(56)]
        public uint ChipId;

        [FieldOffset(60)]
        public uint Reserve1;
        
    };
}
