/*
 * Defines the codes and report layouts for IT8297-family MCU devices: device kinds, strip ids,
 * effect mode numbers, strip and access selectors, and structs that mirror 64-byte info reports
 * and a 32-byte effect parameter block. The structs carry fixed byte offsets, so no field can
 * change size or order without moving every field after it. Several enums are byte-backed, which
 * caps their values at 255.
 */
using System;
using System.Runtime.InteropServices;

namespace LedLib2.IT8297
{
    //***** enums ******
    public enum McuOnDevice : byte
    {
        Demo = 0,
        Motherboard = 1,
        LEDBox = 2,
        Monitor = 3,
        Others = 4,
        UsbDongle = 5,
        UnknwonDevices = 100
    };

    public enum McuType
    {
        IT8297 = 0,
        IT5702 = 1
    };

    public enum LED_Strip : byte
    {
        Strip_0 = 0x58,
        Strip_1 = 0x59
    }

    public enum LMode_8297 : byte
    {
        Null = 0,
        Static,
        Pulse,
        Flash,
        ColorCycle,
        Meteor,
        Wave,
        Ripple,
        Random,
        /// <summary>
        /// Wava1 is 9 and the implicit values run on, so WaveN equals N + 8 up to Wave26 = 34;
        /// values 35 to 49 have no name.
        /// </summary>
        Wava1,
        Wave2,
        Wave3,
        Wave4,
        Wave5,
        Wave6,
        Wave7,
        Wave8,
        Wave9,
        Wave10,
        Wave11,
        Wave12,
        Wave13,
        Wave14,
        Wave15,
        Wave16,
        Wave17,
        Wave18,
        Wave19,
        Wave20,
        Wave21,
        Wave22,
        Wave23,
        Wave24,
        Wave25,
        Wave26,
        Off = 50,
        /// <summary>
        /// These count on from Off: DFlash is 51 through Beat at 56.
        /// </summary>
        DFlash, Transition, Demo,
        FlashUseBeatMode,//Flash with Beat
        DFlashUseBeatMode,//DFlash with Beat
        Beat,//Beat
        /// <summary>
        /// Numbering restarts at 100 and counts on to SysPattern2_MCU1 = 125; SWave_R aliases
        /// DoubleMeteor, so the SWave to SWave_R run is 100 to 106, and with two names on 106
        /// Enum.ToString may return either. Inserting a member inside this run shifts every later
        /// value.
        /// </summary>
        SWave = 100,
        StarSlide, //special
        SMeteor, //special
        Shaking, //special
        Explode, //special
        Recover, //special
        DoubleMeteor, //special
        ColorStack,  //special
        ColorStack_Mono, //special
        ColorRain, //special
        ColorRain_Mono, //special
        DWave1,//special
        SWaveMode1,
        DG_Static,
        DG_Pulse,
        DG_Flash,
        DG_DFlash,
        DG_ColorCycle,
        // A55UF Monitor LED modes
        Monitor_Mode0,
        Monitor_Mode1,
        Monitor_Mode2,
        TriColor,
        SysPattern1,
        SysPattern2,
        SysPattern1_MCU1,
        SysPattern2_MCU1,
        /// <summary>
        /// Last of the strip scenes that start with SWave.
        /// </summary>
        SWave_R = DoubleMeteor,
    }

    public enum SeletStrip
    {
        dont_care = -1,
        strip0 = 0,
        strip1,
        strip2,
        strip3
    }

    public enum AccessBuffer
    {
        Read,
        Write
    }

    /// <summary>
    /// The field offsets must match the 64-byte report layout; ProductString takes up offsets 12
    /// to 39.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // sequential: the array at offset 12 loads in a 64-bit process too
    public struct IT8297_Info
    {
        public byte ReportId; // 0
        public byte Product; // 1
        public byte DeviceNum; // 2
        public byte StripDetect; // 3
        public uint FW_Ver; // 4
        public ushort Strip_Ctrl_Length0; // 8
        public ushort Reserve0; // 10
        /// <summary>
        /// SizeConst 28 fills offsets 12 to 39, so CalStrip3 lands at 40 and the six trailing uints
        /// end at 64; in a default-constructed struct this array is null until assigned or
        /// marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        public byte[] ProductString; // 12
        public uint CalStrip3; // 40
        public uint CalStrip0; // 44
        public uint CalStrip1; // 48
        public uint CalStrip2; // 52
        public uint ChipId; // 56
        public uint Reserve1; // 60
    };

    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct LEDBox_IT8297_Info
    {
        [FieldOffset(0)]
        public byte ReportId;
        [FieldOffset(1)]
        public byte Product;
        [FieldOffset(2)]
        public byte DeviceNum;
        [FieldOffset(3)]
        public byte TotalLED;
        [FieldOffset(4)]
        public uint FW_Ver;
        [FieldOffset(8)]
        public uint Reserve0;
        [FieldOffset(12)]
        public uint Reserve1;
        /// <summary>
        /// DataFormat_8297 marshals to 32 bytes, so it fills offsets 16 to 47 and CalStrip0 follows
        /// at 48.
        /// </summary>
        [FieldOffset(16)]
        public DataFormat_8297 Parameter;
        [FieldOffset(48)]
        public uint CalStrip0;
        [FieldOffset(52)]
        public uint CalStrip1;
        [FieldOffset(56)]
        public uint RGBCali;
        [FieldOffset(60)]
        public uint Reserve3;
    };


    /// <summary>
    /// Its fields are naturally aligned, so the default sequential layout adds no padding: 4 + 4 +
    /// 4×1 + 4 + 4 + 4×2 + 4×1 = 32 bytes.
    /// </summary>
    public struct DataFormat_8297
    {
        public uint Zone_Sel0;
        public uint Zone_Sel1;
        public byte Reserve0;
        public byte Mode_Sel;
        public byte MaxBrightness;
        public byte MinBrightness;
        public uint dwColor0;
        public uint dwColor1;
        public UInt16 wTime_base0, wTime_base1, wTime_base2, wTime_base3;//base 1ms.
        public byte CtrlVal0, CtrlVal1, CtrlOem0, CtrlOem1;
    }

    [Serializable]
    public struct HID_ReportByteLengt
    {
        public UInt16 FeatureLength;
        public UInt16 InputReportLength;
        public UInt16 OutputReportLength;
    }
    [Serializable]
    public struct Connected_Devices
    {
        public int devNum;
        public McuOnDevice device;
    }

    /// <summary>
    /// The opposite order from AccessBuffer, where Read is 0 and Write 1, so casting one to the
    /// other swaps read and write.
    /// </summary>
    public enum RW_Flag
    {
        Write = 0,
        Read = 1
    }

    /// <summary>
    /// Brightness levels of the IT8297 effects (0..9).
    /// </summary>
    public static class LED_LEVEL_8297
    {
        /// <summary>
        /// With levels 0 to 9, the number of levels is LEVEL_MAX + 1 = 10.
        /// </summary>
        public const int LEVEL_MAX = 9;
    }
}
