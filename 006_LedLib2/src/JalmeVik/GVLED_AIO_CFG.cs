/*
 * Holds one LED configuration in a struct whose fields are laid out for marshalling through
 * InteropServices: mode, speed, brightness, colour index, a global-colour flag, area, four 32-bit
 * area colours and three fixed eight-entry per-fan colour arrays. The constructor fills everything
 * except the area, which it zeroes, and allocates the arrays; each SetFan method then paints one
 * fan's eight slots with a single colour.
 */
using System.Runtime.InteropServices;
using static System.Runtime.InteropServices.Marshal;
namespace LedLib2.JalmeVik
{
    public struct GVLED_AIO_CFG {
        public int nType ;
        public int nSpeed ;
        public int nBright ;
        public int nClrIndex;
        public int nGlobalClr;
        public int nArea;
        public uint lGlobalClr;
        public uint lFrontClr;
        public uint lSideClr;
        public uint lBackClr;
        /// <summary>
        /// ByValArray with SizeConst 8 marshals each fan array inline as exactly eight uints,
        /// matching the length the constructor allocates.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public uint[] lFan1Clr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public uint[] lFan2Clr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public uint[] lFan3Clr;
        public GVLED_AIO_CFG(int pattern,int sp,int bri,int cololr_idx,int glob_flag,uint glob_color,uint front_color,uint side_color,uint bg_color) {
            nType = pattern;
            nSpeed = sp;
            nBright = bri;
            nClrIndex = cololr_idx;
            nGlobalClr = glob_flag;
            nArea = 0;
            lGlobalClr = glob_color;
            lFrontClr  = front_color;
            lSideClr   = side_color;
            lBackClr   = bg_color  ;
            lFan1Clr = new uint[8];
            lFan2Clr = new uint[8];
            lFan3Clr = new uint[8];
        }
        public void SetFan1Color(uint _c)
        {
            // A default-initialised struct has null arrays, so the call silently does nothing
            // instead of throwing.
            if(lFan1Clr == null) { return; }
            lFan1Clr[0] = _c;
            lFan1Clr[1] = _c;
            lFan1Clr[2] = _c;
            lFan1Clr[3] = _c;
            lFan1Clr[4] = _c;
            lFan1Clr[5] = _c;
            lFan1Clr[6] = _c;
            lFan1Clr[7] = _c;
        }
        public void SetFan2Color(uint _c)
        {
            if (lFan2Clr == null) { return; }
            lFan2Clr[0] = _c;
            lFan2Clr[1] = _c;
            lFan2Clr[2] = _c;
            lFan2Clr[3] = _c;
            lFan2Clr[4] = _c;
            lFan2Clr[5] = _c;
            lFan2Clr[6] = _c;
            lFan2Clr[7] = _c;
        }
        /// <summary>
        /// Same fill as the other fans, writing only the third array.
        /// </summary>
        public void SetFan3Color(uint _c)
        {
            if (lFan3Clr == null) { return; }
            lFan3Clr[0] = _c;
            lFan3Clr[1] = _c;
            lFan3Clr[2] = _c;
            lFan3Clr[3] = _c;
            lFan3Clr[4] = _c;
            lFan3Clr[5] = _c;
            lFan3Clr[6] = _c;
            lFan3Clr[7] = _c;
        }
    }
}
