/*
 * Holds the settings of one lighting command as a plain value: two zone selectors, a mode, a
 * brightness range, two colors, four time values and four control bytes. The constructor copies
 * each argument into its field.
 */
using System;

namespace Norrano.ULightingEffects.Devices.UseIT8295
{
    public struct PeripheralsUseIT8295_DataFormat
    {
        public uint Zone_Sel0;
        public uint Zone_Sel1;
        /// <summary>
        /// The constructor has no parameter for this byte and always writes zero to it, though
        /// callers can still assign it directly.
        /// </summary>
        public Byte Reserve0;
        public Byte Mode_Sel;
        public Byte MaxBrightness;
        public Byte MinBrightness;
        public uint dwColor0;
        public uint dwColor1;
        public ushort wTime_base0;
        public ushort wTime_base1;
        public ushort wTime_base2;
        public ushort wTime_base3;
        public Byte CtrlVal0;
        public Byte CtrlVal1;
        public Byte CtrlOem0;
        public Byte CtrlOem1;

        /// <summary>
        /// The parameters map one to one onto the fields in declaration order, skipping Reserve0.
        /// </summary>
        public PeripheralsUseIT8295_DataFormat(uint znSel0, uint znSel1, Byte mode, Byte maxBri, Byte minBri, uint uColor0, uint uColor1, ushort wt0, ushort wt1, ushort wt2, ushort wt3, Byte cv0, Byte cv1, Byte cOem0, Byte cOem1)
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
