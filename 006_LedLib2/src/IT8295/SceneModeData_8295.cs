/*
 * Plain data holders for an IT8295 lighting scene: a container pairing a division count with lists
 * of scene and transition entries, a fixed field layout for one lighting command, and a start and
 * end colour with a transition time.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace LedLib2.IT8295
{
    public class SceneModeData_8295
    {
        /// <summary>
        /// Starts at -1 until a caller assigns a real value.
        /// </summary>
        public int m_mcuDivs = -1;
        public List<ScenesData> m_lstSCD = new List<ScenesData>();
        public List<TransitionData_8295> m_lstTRD = new List<TransitionData_8295>();
    }

    // interface data of IT8295
    public struct DataFormat_8295
    {
        /// <summary>
        /// Reserve0 is forced to zero. The other arguments map one-to-one onto the fields in
        /// declaration order: tOn to wTime_base0, tIntev to wTime_base1 and ct to wTime_base2.
        /// </summary>
        public DataFormat_8295(byte mode, byte maxBri, byte minBri, UInt32 uColor, UInt16 tOn, UInt16 tIntev, UInt16 ct, byte cv0, byte cv1)
        {
            Reserve0 = 0;
            Mode_Sel = mode;
            MaxBrightness = maxBri;
            MinBrightness = minBri;
            dwColor = uColor;
            wTime_base0 = tOn;
            wTime_base1 = tIntev;
            wTime_base2 = ct;
            CtrlVal0 = cv0;
            CtrlVal1 = cv1;

        }
        public byte Reserve0;
        public byte Mode_Sel;
        public byte MaxBrightness;
        public byte MinBrightness;
        public UInt32 dwColor;
        public UInt16 wTime_base0;
        public UInt16 wTime_base1;
        public UInt16 wTime_base2;
        public byte CtrlVal0;
        public byte CtrlVal1;
    }

    public struct TransitionData_8295
    {
        public TransitionData_8295(Color _cs, Color _ce, UInt16 _ut)
        {
            cStart = _cs;
            cEnd = _ce;
            uTrTime = _ut;
        }
        public Color cStart;
        public Color cEnd;
        public UInt16 uTrTime;
    }
}
