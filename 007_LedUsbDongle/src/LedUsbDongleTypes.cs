/*
 * Holds the value types shared by the dongle code: a settings record of zones, mode, brightness,
 * colors and timing, plus enums for device kinds, effect modes, speeds, scenes, strips and MCU
 * action modes.
 */
using System;

namespace LedUsbDongle
{
    public struct DataFormat8297
    {
        public UInt32 Zone_Sel0;
        public UInt32 Zone_Sel1;
        public Byte Reserve0;
        public Byte Mode_Sel;
        public Byte MaxBrightness;
        public Byte MinBrightness;
        public UInt32 dwColor0;
        public UInt32 dwColor1;
        public UInt16 wTime_base0;
        public UInt16 wTime_base1;
        public UInt16 wTime_base2;
        public UInt16 wTime_base3;
        public Byte CtrlVal0;
        public Byte CtrlVal1;
        public Byte CtrlOem0;
        public Byte CtrlOem1;
    }

    /// <summary>
    /// Byte-backed so it matches the device field of Connected_Devices; UnknwonDevices stands apart
    /// at 100 from the sequential values 0 to 5.
    /// </summary>
    public enum McuDeviceType : byte
    {
        Demo = 0,
        Motherboard = 1,
        LEDBox = 2,
        Monitor = 3,
        Others = 4,
        UsbDongle = 5,
        UnknwonDevices = 100
    }

    public enum LedUsbDongleMode
    {
        /// <summary>
        /// Only Unknown has an explicit value and the rest count up from it, so Off is 0, StillMode
        /// is 2 and Wave2 is 21.
        /// </summary>
        Unknown = -1,
        Off,
        DarkOff,
        StillMode,
        BreathMode,
        BeatMode,
        AutoMode,
        FlashMode,
        RandomMode,
        WaveMode,
        SceneMode,
        ConditionMode,
        DFlashMode,
        StartSlideMode,
        MeteorMode,
        ShakingMode,
        ExpiosionMode,
        RecoverMode,
        DoubleMeteorMode,
        SWaveMode1,
        RandomByIT8297,
        Wave1,
        Wave2
    }

    /// <summary>
    /// Byte-backed, with every value written out in three ranges (1 to 12, 50 to 56, 100 to 120)
    /// and Null at 0, so adding a member shifts no existing value.
    /// </summary>
    public enum LedUsbDongleMode_8297 : byte
    {
        Null = 0,
        Static = 1,
        Pulse = 2,
        Flash = 3,
        ColorCycle = 4,
        Meteor = 5,
        Wave = 6,
        Ripple = 7,
        Random = 8,
        Wava1 = 9,
        Wave2 = 10,
        Wave3 = 11,
        Wave4 = 12,
        Off = 50,
        DFlash = 51,
        Transition = 52,
        Demo = 53,
        FlashUseBeatMode = 54,
        DFlashUseBeatMode = 55,
        Beat = 56,
        SWave = 100,
        StarSlide = 101,
        SMeteor = 102,
        Shaking = 103,
        Explode = 104,
        Recover = 105,
        DoubleMeteor = 106,
        ColorStack = 107,
        ColorStack_Mono = 108,
        ColorRain = 109,
        ColorRain_Mono = 110,
        DWave1 = 111,
        SWaveMode1 = 112,
        DG_Static = 113,
        DG_Pulse = 114,
        DG_Flash = 115,
        DG_DFlash = 116,
        DG_ColorCycle = 117,
        Monitor_Mode0 = 118,
        Monitor_Mode1 = 119,
        Monitor_Mode2 = 120
    }

    public enum LED_SPEED_TYPE
    {
        Fast = 0,
        Normal = 1,
        Slow = 2,
        /// <summary>
        /// Unknown sits at 101, outside the 0 to 2 speed range.
        /// </summary>
        Unknown = 101
    }

    public enum Scene_Type
    {
        /// <summary>
        /// No at -1 marks the absence of a scene; the others run 0 to 15.
        /// </summary>
        No = -1,
        Still = 0,
        Breath = 1,
        Beat = 2,
        MixColor = 3,
        Flash = 4,
        Off = 5,
        DFlash = 6,
        Wave = 7,
        StarSlide = 8,
        Meteor = 9,
        Shaking = 10,
        Explode = 11,
        Recover = 12,
        DoubleMeteor = 13,
        ColorStack = 14,
        ColorRain = 15
    }

    public enum LEDStrip : byte
    {
        /// <summary>
        /// The two strip values are adjacent bytes, so Strip_1 is Strip_0 plus one.
        /// </summary>
        Strip_0 = 0x58,
        Strip_1 = 0x59
    }

    public enum Mcu_Act_Mode
    {
        Normal = 0,
        Demo = 1,
        Beat = 2
    };
}
