/*
 * Defines a fixed 32-byte lighting command record: two 32-bit zone selections, a reserved byte, a
 * mode byte and brightness limits, two packed colours, four 16-bit time bases and four control
 * bytes. The constructor fills every field from its arguments except the reserved byte, which it
 * sets to zero.
 */
using System.Runtime.InteropServices;
using Norrano.ULightingEffects.Devices;
using Norrano.ULightingEffects.Sdk;

namespace Norrano.ULightingEffects.Devices.UseIT8232
{
    /// <summary>
    /// Sequential layout with Pack = 1 places fields in declaration order with no padding, e.g.
    /// Mode_Sel at offset 9, dwColor0 at 12, wTime_base0 at 20 and CtrlVal0 at 28. Reordering or
    /// retyping a field changes the marshalled bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PeripheralsUseIT8295_DataFormat
    {
        public uint Zone_Sel0;
        public uint Zone_Sel1;
        public byte Reserve0;
        public byte Mode_Sel;
        public byte MaxBrightness;
        public byte MinBrightness;
        public uint dwColor0;
        public uint dwColor1;
        public ushort wTime_base0;
        public ushort wTime_base1;
        public ushort wTime_base2;
        public ushort wTime_base3;
        public byte CtrlVal0;
        public byte CtrlVal1;
        public byte CtrlOem0;
        public byte CtrlOem1;

        public PeripheralsUseIT8295_DataFormat(uint znSel0, uint znSel1, byte mode, byte maxBri, byte minBri, uint uColor0, uint uColor1, ushort wt0, ushort wt1, ushort wt2, ushort wt3, byte cv0, byte cv1, byte cOem0, byte cOem1)
        {
            Zone_Sel0 = znSel0;
            Zone_Sel1 = znSel1;
            Reserve0 = 0x00;
            Mode_Sel = mode;
            MaxBrightness = maxBri;
            MinBrightness = minBri;
            dwColor0 = uColor0;
            dwColor1 = uColor1;
            wTime_base0 = wt0;
            wTime_base1 = wt1;
            wTime_base2 = wt2;
            wTime_base3 = wt3;
            CtrlVal0 = cv0;
            CtrlVal1 = cv1;
            CtrlOem0 = cOem0;
            CtrlOem1 = cOem1;
        }
    }
}
