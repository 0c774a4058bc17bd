/*
 * Byte-backed effect codes and device ids for LED devices on IT8232, plus a parameter block whose
 * fields match DataFormat_8297 one for one, 32 bytes in all.
 */
using System;


namespace LedLib2.LedDevsUseIT8232
{
    public enum IT8232_LedMode : byte
    {
        Null = 0,
        Static,
        Pulse,
        Flash,
        ColorCycle,
        Meteor,
        Wave,
        Ripple,
        /// <summary>
        /// After DFlash = 100 the members count on: Pulse_ColorCycle is 101 through Ripple_Mono at
        /// 103.
        /// </summary>
        DFlash = 100, Pulse_ColorCycle,
        Meteor_Mono, Ripple_Mono,
        KeepCurrentMode = 255
    }

    public enum LedDevsUseIT8232 : byte
    {
        Unknown_Device = 0,
        MDot2_SSD = 202,
        PCIe_SSD = 204
    }
    public struct DataFormat_8232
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
}
