/*
 * Holds one lighting command record for the IT8295 peripheral path: two zone selections, a mode,
 * brightness bounds, two colors, four time bases and four control bytes.
 */
using Norrano.ULightingEffects.Utilities;

namespace Norrano.ULightingEffects.Devices
{
    /// <summary>
    /// Without a StructLayout attribute the struct is sequential. With natural alignment the fields
    /// take 32 bytes with no padding: the uints end at 8, the bytes at 12, the colors at 20, the
    /// ushorts at 28 and the last bytes at 32.
    /// </summary>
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

        /// <summary>
        /// Takes a value for every field except Reserve0, which is always written as 0.
        /// </summary>
        public PeripheralsUseIT8295_DataFormat(uint znSel0, uint znSel1, byte mode, byte maxBri, byte minBri, uint uColor0,
                                     uint uColor1, ushort wt0, ushort wt1, ushort wt2, ushort wt3, byte cv0,
                                     byte cv1, byte cOem0, byte cOem1)
        {
            Zone_Sel0 = znSel0;
            Zone_Sel1 = znSel1;
            Reserve0  = 0x00;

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
