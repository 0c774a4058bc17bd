/*
 * Plain data carriers: an event argument that reports the end of a peripheral scan, and value
 * structs that group related fields. They hold an external device with its division counts, a
 * per-division mode, colour and action mode, and a memory module's maker and part number. Others
 * hold a scene entry, an LED setting, a hue/saturation/lightness triple and four time words. None
 * has logic beyond constructors that copy their arguments into fields, so each struct is copied by
 * value when it is passed or assigned.
 */
using System;
using System.Drawing;

namespace LedLib2
{
    #region ScanPeripheralEventArgs
    public class ScanPeripheralEventArgs: EventArgs
    {
        /// <summary>
        /// ScanPeripheralsTask sets this to true when it raises the scan notification at the end of
        /// its run.
        /// </summary>
        public bool bScanDone { get; set; }

        public ScanPeripheralEventArgs() : base() { }
    }
    #endregion

    #region ExtLedDevInfo
    public struct ExtLedDevInfo
    {
        public int DivsNum;
        public int randomDivis;
        public ExtLedDev extLDev;
        public ExtLedDevCategory extLDevCate;

        /// <summary>
        /// The three-argument form leaves randomDivis at -1 rather than the default 0; the
        /// four-argument form below sets it explicitly.
        /// </summary>
        public ExtLedDevInfo(int Divis, ExtLedDev eLdev, ExtLedDevCategory DevCat)
        {
            DivsNum = Divis;
            randomDivis = -1;
            extLDev = eLdev;
            extLDevCate = DevCat;
        }
        public ExtLedDevInfo(int Divis, int randDivis, ExtLedDev eLdev, ExtLedDevCategory DevCat)
        {
            DivsNum = Divis;
            randomDivis = randDivis;
            extLDev = eLdev;
            extLDevCate = DevCat;
        }
    };
    #endregion

    #region DivisState
    //For HD LED
    public struct DivisState
    {
        public LedMode DivMode;
        public Color DivColor;
        public McuActMode ActMode;

        public DivisState(LedMode _m, Color _c, McuActMode _act)
        {
            DivMode = _m;
            DivColor = _c;
            ActMode = _act;
        }

        /// <summary>
        /// Copies the three fields one by one; since DivisState is a struct, plain assignment gives
        /// the same copy.
        /// </summary>
        public DivisState(DivisState _ds)
        {
            DivMode = _ds.DivMode;
            DivColor = _ds.DivColor;
            ActMode = _ds.ActMode;
        }
    }
    #endregion

    #region RamModuleInfo
    /// <summary>
    /// Marked serializable so it can go through .NET serialization; the default struct value leaves
    /// both strings null.
    /// </summary>
    [Serializable]
    public struct RamModuleInfo
    {
        public string mManufacture;
        public string mPartNumber;

        public RamModuleInfo(string mf, string parNum)
        {
            mManufacture = mf;
            mPartNumber = parNum;
        }
    };
    #endregion

    #region ScenesData
    public struct ScenesData
    {
        public Color sColor;
        public SceneType sType;
        public ushort sTime;
        public int iSpeed;
        public int iBrightenss;

        /// <summary>
        /// Stores the five arguments in declaration order; sTime is a 16-bit value, so it ranges
        /// from 0 to 65535.
        /// </summary>
        public ScenesData(Color _c, SceneType _sm, ushort _st, int _sp, int _bri)
        {
            sColor = _c;
            sType = _sm;
            sTime = _st;
            iSpeed = _sp;
            iBrightenss = _bri;
        }
    };
    #endregion

    #region LED_SETTING
    public struct LED_SETTING
    {
        public LedMode lMode;
        public int lColor;
        public int Speed_Lv;
        public int Brightness;
        public bool bSyncMB;

        public LED_SETTING(LedMode m, int _color, int sp_lv, int _bri, bool _bSyncMb)
        {
            lMode = m;
            lColor = _color;
            Speed_Lv = sp_lv;
            Brightness = _bri;
            bSyncMB = _bSyncMb;
        }
    };
    #endregion

    #region HSL_Data
    public struct HSL_Data
    {
        public double Hue;
        public double Sat;
        public double Light;

        public HSL_Data(double _hue, double _sat, double _light)
        {
            Hue = _hue;
            Sat = _sat;
            Light = _light;
        }
    };
    #endregion

    #region LEDTime
    /// <summary>
    /// Four independent 16-bit words; the constructor stores t0 to t3 into wTime0 to wTime3 in that
    /// order.
    /// </summary>
    public struct LEDTime
    {
        public ushort wTime0;
        public ushort wTime1;
        public ushort wTime2;
        public ushort wTime3;

        public LEDTime(ushort t0,ushort t1, ushort t2, ushort t3)
        {
            wTime0 = t0;
            wTime1 = t1;
            wTime2 = t2;
            wTime3 = t3;
        }
    }
    #endregion
}
