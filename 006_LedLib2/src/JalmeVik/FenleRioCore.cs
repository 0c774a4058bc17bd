using System;
using System.Collections.Generic;
using LedLib2.LED_V4;

namespace LedLib2.JalmeVik
{
    /// <summary>
    /// Common peripheral setting: mode, colour, the three time bases, brightness, sync flag.
    /// </summary>
    public struct GVLED_CFG_V1
    {
        public int nType;
        public int nSpeed;
        public uint dwColor;
        public uint dwTime1;
        public uint dwTime2;
        public uint dwTime3;
        public int nMaxBright;
        public int nSync;

        public GVLED_CFG_V1(int type, uint time1, uint time2, uint time3, int maxBright, uint color)
        {
            nType = type;
            dwTime1 = time1;
            dwTime2 = time2;
            dwTime3 = time3;
            nMaxBright = maxBright;
            dwColor = color;
            nSync = 0;
            nSpeed = 0;
        }
    }

    /// <summary>
    /// One N30 area (all, side, back, front 1..3, panel): mode, speed, brightness, direction and colours.
    /// </summary>
    public struct GVLED_N30_CFG
    {
        public int nType;
        public int nSpeed;
        public int nBright;
        public int nDir;
        public int nClrCount;
        public uint[] lClrArr;

        public GVLED_N30_CFG(int type, int speed, int bright, int dir, uint color, int clrCount)
        {
            nType = type;
            nSpeed = speed;
            nBright = bright;
            nDir = dir;
            nClrCount = clrCount;
            lClrArr = new uint[8];
            lClrArr[0] = color;
        }
    }

    /// <summary>
    /// N30 graphics card: all areas controlled together (nAllControl = 1) or one by one.
    /// </summary>
    public struct VCFG_N30_LED_CFG
    {
        public int nAllControl;
        public GVLED_N30_CFG AllCfg;
        public GVLED_N30_CFG SideCfg;
        public GVLED_N30_CFG BackCfg;
        public GVLED_N30_CFG Front1Cfg;
        public GVLED_N30_CFG Front2Cfg;
        public GVLED_N30_CFG Front3Cfg;

        public VCFG_N30_LED_CFG(int allControl)
        {
            nAllControl = allControl;
            AllCfg = new GVLED_N30_CFG(1, 0, 100, 0, 0, 1);
            SideCfg = new GVLED_N30_CFG(1, 0, 100, 0, 0, 1);
            BackCfg = new GVLED_N30_CFG(1, 0, 100, 0, 0, 1);
            Front1Cfg = new GVLED_N30_CFG(1, 0, 100, 0, 0, 1);
            Front2Cfg = new GVLED_N30_CFG(1, 0, 100, 0, 0, 1);
            Front3Cfg = new GVLED_N30_CFG(1, 0, 100, 0, 0, 1);
        }
    }

    /// <summary>
    /// N20 graphics card: mode, speed, brightness, colour count, global colour and the fan colours.
    /// </summary>
    public struct GVLED_VCFG_N20
    {
        public int nType;
        public int nSpeed;
        public int nBright;
        public int nClrIndex;
        public int nGlobalClr;
        public uint lGlobalClr;
        public uint[] lFan1Clr;
        public uint[] lFan2Clr;
        public uint[] lFan3Clr;

        public GVLED_VCFG_N20(int type, int speed, int bright, int clrIndex, int globalFlag, uint globalColor, uint fan1Color, uint fan2Color, uint fan3Color)
        {
            nType = type;
            nSpeed = speed;
            nBright = bright;
            nClrIndex = clrIndex;
            nGlobalClr = globalFlag;
            lGlobalClr = globalColor;
            lFan1Clr = new uint[8];
            lFan2Clr = new uint[8];
            lFan3Clr = new uint[8];
            lFan1Clr[0] = fan1Color;
            lFan2Clr[0] = fan2Color;
            lFan3Clr[0] = fan3Color;
        }
    }

    /// <summary>
    /// N20 setting with an area and a direction (208 SAX cards, N30 water and Seltevia cards).
    /// </summary>
    public struct GVLED_VCFG_N208SAX
    {
        public int nType;
        public int nSpeed;
        public int nBright;
        public int nClrIndex;
        public int nGlobalClr;
        public int nArea;
        public int nDirection;
        public uint lGlobalClr;
        public uint[] lFan1Clr;
        public uint[] lFan2Clr;
        public uint[] lFan3Clr;

        public GVLED_VCFG_N208SAX(int type, int speed, int bright, int clrIndex, int globalFlag, int area, int direction, uint globalColor, uint fan1Color, uint fan2Color, uint fan3Color)
        {
            nType = type;
            nSpeed = speed;
            nBright = bright;
            nClrIndex = clrIndex;
            nGlobalClr = globalFlag;
            nArea = area;
            nDirection = direction;
            lGlobalClr = globalColor;
            lFan1Clr = new uint[8];
            lFan2Clr = new uint[8];
            lFan3Clr = new uint[8];
            lFan1Clr[0] = fan1Color;
            lFan2Clr[0] = fan2Color;
            lFan3Clr[0] = fan3Color;
        }
    }

    /// <summary>
    /// N30 water-cooled and N30 Seltevia cards.
    /// </summary>
    public struct GVLED_N30WATER_CFG
    {
        public int nType;
        public int nSpeed;
        public int nBright;
        public int nClrIndex;
        public int nGlobalClr;
        public int nArea;
        public int nDirection;
        public uint lGlobalClr;
        public uint[] lFan1Clr;

        public GVLED_N30WATER_CFG(int type, int speed, int bright, uint globalColor, int globalFlag)
        {
            nType = type;
            nSpeed = speed;
            nBright = bright;
            nClrIndex = 0;
            nGlobalClr = globalFlag;
            nArea = 0;
            nDirection = 0;
            lGlobalClr = globalColor;
            lFan1Clr = new uint[16];
        }
    }

    /// <summary>
    /// ATC800 cooler: fan and top colours.
    /// </summary>
    public struct GVLED_ATC800CFG
    {
        public int nType;
        public int nSpeed;
        public int nBright;
        public int nClrIndex;
        public int nGlobalClr;
        public uint lGlobalClr;
        public uint lFrontClr;
        public uint[] lFan1Clr;
    }

    /// <summary>
    /// M5 mouse: mode, colour, brightness, speed, and the per-zone colours.
    /// </summary>
    public struct GVLED_M5CFG
    {
        public int nType;
        public uint lColor;
        public int nBright;
        public int nSpeed;
        public int nGlobalClr;
        public uint[] iEachKeyArr;

        public GVLED_M5CFG(int type, uint color, int bright, int speed, int globalFlag)
        {
            nType = type;
            lColor = color;
            nBright = bright;
            nSpeed = speed;
            nGlobalClr = globalFlag;
            iEachKeyArr = new uint[8];
        }
    }

    /// <summary>
    /// K1/K7/K9/XK700 keyboards.
    /// </summary>
    public struct GVLED_KKB_CFG
    {
        public int nType;
        public int nSpeed;
        public int nBright;
        public int nStartWay;
        public int nTimes;
        public int nWidht;
        public int nAngle;
        public int nCount;
        public int nGlobalClr;
        public uint[] clrArray;
        public uint[] iEachKeyArr;
    }

    /// <summary>
    /// AC700G case.
    /// </summary>
    public struct GVLED_AC700G_CFG
    {
        public int nType;
        public int nSpeed;
        public int nBright;
        public int nClrIndex;
        public uint lGlobalClr;
        public uint[] lClrArr;
    }

    /// <summary>
    /// Raised when the list of connected peripherals changes.
    /// </summary>
    public class GbLPeriphsConntNotifydEventArgs : EventArgs
    {
        public int iDevId { get; set; }
    }

    /// <summary>
    /// Core of the peripheral LED object: the per-device settings, the device list reported by
    /// the driver (InvkGvLedApi) and what is connected.
    /// </summary>
    public partial class FenleRio
    {
        private GVLED_CFG_V1 curSetting = new GVLED_CFG_V1(1, 0, 0, 0, 10, 0xFF0000);
        private VCFG_N30_LED_CFG n30_card1_cfg = new VCFG_N30_LED_CFG(1);
        private VCFG_N30_LED_CFG n30_card2_cfg = new VCFG_N30_LED_CFG(1);
        private GVLED_VCFG_N208SAX n208sax_config = new GVLED_VCFG_N208SAX(1, 0, 100, 0, 1, 0, 0, 0xFF0000, 0, 0, 0);
        private GVLED_VCFG_N208SAX n208sax_config2 = new GVLED_VCFG_N208SAX(1, 0, 100, 0, 1, 0, 0, 0xFF0000, 0, 0, 0);
        private GVLED_VCFG_N20 n20_config = new GVLED_VCFG_N20(1, 0, 100, 0, 1, 0xFF0000, 0, 0, 0);
        private GVLED_VCFG_N20 n20_config2 = new GVLED_VCFG_N20(1, 0, 100, 0, 1, 0xFF0000, 0, 0, 0);
        private GVLED_VCFG_N20 n20_config3 = new GVLED_VCFG_N20(1, 0, 100, 0, 1, 0xFF0000, 0, 0, 0);
        private GVLED_VCFG_N20 n20_config4 = new GVLED_VCFG_N20(1, 0, 100, 0, 1, 0xFF0000, 0, 0, 0);
        private GVLED_AIO_CFG aio_config = new GVLED_AIO_CFG(1, 0, 100, 0, 1, 0xFF0000, 0, 0, 0);
        private GVLED_AIO_CFG aio_aor_config = new GVLED_AIO_CFG(1, 0, 100, 0, 1, 0xFF0000, 0, 0, 0);
        private GVLED_AIO_CFG _208tixeb_config = new GVLED_AIO_CFG(1, 0, 100, 0, 1, 0xFF0000, 0, 0, 0);
        private GVLED_AIO_CFG p1200w_lcd_cfg = new GVLED_AIO_CFG(1, 0, 100, 0, 1, 0xFF0000, 0, 0, 0);
        private GVLED_AIO_CFG p1200w_text_cfg = new GVLED_AIO_CFG(1, 0, 100, 0, 1, 0xFF0000, 0, 0, 0);
        private GVLED_AC700G_CFG ac700g_cfg = new GVLED_AC700G_CFG { nType = 1, nBright = 100, lGlobalClr = 0xFF0000, lClrArr = new uint[8] };
        private GVLED_KKB_CFG kcfg = new GVLED_KKB_CFG { nType = 1, nBright = 100, clrArray = new uint[10], iEachKeyArr = new uint[128] };
        private string graphics_name = "";
        private string graphics_name2 = "";
        private string graphics_name3 = "";
        private string graphics_name4 = "";
        private int iDevCount = 0;
        private int[] devList = new int[64];

        public event EventHandler<GbLPeriphsConntNotifydEventArgs> GbLPeriphsConntNotify;

        public bool bInitSucc { get; private set; }
        public GB_LED_PERIPHERALS GraphicsType { get; private set; }
        public GB_LED_PERIPHERALS Graphics2Type { get; private set; }
        public GB_LED_PERIPHERALS Graphics3Type { get; private set; }
        public GB_LED_PERIPHERALS Graphics4Type { get; private set; }
        public GB_LED_PERIPHERALS KeyboardType { get; private set; }
        public string GraphicsName { get { return graphics_name; } }
        public string GraphicsNameCard2 { get { return graphics_name2; } }
        public int VGA_FW_MAJOR_VER { get; private set; }
        public int VGA_FW_MINRO_VER { get; private set; }
        public int LDevsCount { get { return iDevCount; } }
        public bool bIsN20Vga { get; private set; }
        public bool bIsN20Vga2 { get; private set; }
        public bool bIsN20Vga3 { get; private set; }
        public bool bIsN20Vga4 { get; private set; }
        public bool bIsMdVga { get; private set; }
        public bool bIsMdVga2 { get; private set; }
        public bool bIsMdVga3 { get; private set; }
        public bool bIsMdVga4 { get; private set; }

        public bool bVGA_NVLINK_CanCtrl { get; private set; }
        public bool bVGA_SLI_BRIDGE_CanCtrl { get; private set; }
        public bool b1070IXEB_CanCtrl { get; private set; }
        public bool b1080IXEB_CanCtrl { get; private set; }
        public bool b208TIXEB_CanCtrl { get; private set; }
        public bool bK1_104K_CanCtrl { get; private set; }
        public bool bK1_105K_CanCtrl { get; private set; }
        public bool bK7_104K_CanCtrl { get; private set; }
        public bool bK7_105K_CanCtrl { get; private set; }
        public bool bK7_106K_CanCtrl { get; private set; }
        public bool bK7_109K_CanCtrl { get; private set; }
        public bool bK9_104K_CanCtrl { get; private set; }
        public bool bK9_105K_CanCtrl { get; private set; }
        public bool bXK700_CanCtrl { get; private set; }
        public bool bM2_CanCtrl { get; private set; }
        public bool bM3_CanCtrl { get; private set; }
        public bool bM4_CanCtrl { get; private set; }
        public bool bM5_CanCtrl { get; private set; }
        public bool bXM300_CanCtrl { get; private set; }
        public bool bXC300W_CanCtrl { get; private set; }
        public bool bXC700W_CanCtrl { get; private set; }
        public bool bXH300_CanCtrl { get; private set; }
        public bool bXTC700_CanCtrl { get; private set; }
        public bool bAC300W_CanCtrl { get; private set; }
        public bool bAC300W_LITE_CanCtrl { get; private set; }
        public bool bAC700G_CanCtrl { get; private set; }
        public bool bATC700_CanCtrl { get; private set; }
        public bool bATC800_CanCtrl { get; private set; }
        public bool bLEDPAD_CanCtrl { get; private set; }
        public bool bGamingBox_CanCtrl { get; private set; }
        public bool bH5_CanCtrl { get; private set; }
        public bool bAIO_CanCtrl { get; private set; }
        public bool bAIO_NO_LED_CanCtrl { get; private set; }
        public bool bAIOV2_CanCtrl { get; private set; }
        public bool bAIOV2H_CanCtrl { get; private set; }
        public bool bAIOV2EX_CanCtrl { get; private set; }
        public bool bP1200W_CanCtrl { get; private set; }

        /// <summary>
        /// Reads the connected devices from the driver; bInitSucc tells whether it answered.
        /// </summary>
        public FenleRio()
        {
            try
            {
                bInitSucc = InvkGvLedApi.GvLedGetDevicies(ref iDevCount, devList) == (int)GVLED_RESULT.GV_LED_API_OK;
                if (bInitSucc)
                {
                    UpdateConnectionState();
                }
            }
            catch (Exception ex)
            {
                bInitSucc = false;
                LogFile.wrLog("[ex480]: FenleRio(), " + ex.Message, true);
            }
        }

        private bool Has(GB_LED_PERIPHERALS pph)
        {
            for (int i = 0; i < iDevCount && i < devList.Length; i++)
            {
                if (devList[i] == (int)pph) return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the connection flags, the graphics cards (0x10xx..0x13xx, one id block a card) and
        /// the keyboard from the device list, and tells the listeners.
        /// </summary>
        private void UpdateConnectionState()
        {
            GB_LED_PERIPHERALS[] cards = new GB_LED_PERIPHERALS[4];
            KeyboardType = GB_LED_PERIPHERALS.DEVICE_UNKNOWN;
            for (int i = 0; i < iDevCount && i < devList.Length; i++)
            {
                int id = devList[i];
                if ((id & 0xF000) == 0x1000 && ((id >> 8) & 0xF) < 4 && cards[(id >> 8) & 0xF] == 0)
                    cards[(id >> 8) & 0xF] = (GB_LED_PERIPHERALS)id;
                else if ((id & 0xF000) == 0x2000 && KeyboardType == GB_LED_PERIPHERALS.DEVICE_UNKNOWN)
                    KeyboardType = (GB_LED_PERIPHERALS)id;
            }
            GraphicsType = cards[0];
            Graphics2Type = cards[1];
            Graphics3Type = cards[2];
            Graphics4Type = cards[3];
            bIsN20Vga = IsN20(cards[0]); bIsN20Vga2 = IsN20(cards[1]); bIsN20Vga3 = IsN20(cards[2]); bIsN20Vga4 = IsN20(cards[3]);
            bIsMdVga = IsN30(cards[0]); bIsMdVga2 = IsN30(cards[1]); bIsMdVga3 = IsN30(cards[2]); bIsMdVga4 = IsN30(cards[3]);
            for (int c = 0; c < 4; c++)
            {
                if (cards[c] != 0) GetGraphicsName(c + 1);
            }

            bVGA_NVLINK_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_VGA_NVLINK);
            bVGA_SLI_BRIDGE_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_VGA_SLI_BRIDGE);
            b1070IXEB_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_1070IXEB);
            b1080IXEB_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_1080IXEB);
            b208TIXEB_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_208TIXEB);
            bK1_104K_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_K_K1_104K);
            bK1_105K_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_K_K1_105K);
            bK7_104K_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_K_K7_104K);
            bK7_105K_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_K_K7_105K);
            bK7_106K_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_K_K7_106K);
            bK7_109K_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_K_K7_109K);
            bK9_104K_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_K_K9_104K);
            bK9_105K_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_K_K9_105K);
            bXK700_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_K_XK700_104K);
            bM2_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_M_M2);
            bM3_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_M_M3);
            bM4_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_M_M4);
            bM5_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_M_M5);
            bXM300_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_M_XM300);
            bXC300W_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_XC300W);
            bXC700W_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_XC700W);
            bXH300_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_XH300);
            bXTC700_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_XTC700);
            bAC300W_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_AC300W);
            bAC300W_LITE_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_AC300W_LITE);
            bAC700G_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_AC700G);
            bATC700_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_ATC700);
            bATC800_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_ATC800);
            bLEDPAD_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_P7);
            bGamingBox_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_GAMINGBOX);
            bH5_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_H5);
            bAIO_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_AIO);
            bAIO_NO_LED_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_AIO_NO_LED);
            bAIOV2_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_AIOV2);
            bAIOV2H_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_AIOV2H);
            bAIOV2EX_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_AIOV2EX);
            bP1200W_CanCtrl = Has(GB_LED_PERIPHERALS.DEVICE_X_P1200W);

            GbLPeriphsConntNotify?.Invoke(this, new GbLPeriphsConntNotifydEventArgs { iDevId = iDevCount });
        }

        private static bool IsN20(GB_LED_PERIPHERALS card)
        {
            int model = (int)card & 0xFF;
            return card != 0 && (model == 0x02 || model == 0x03 || model == 0x04 || model == 0x06);
        }

        private static bool IsN30(GB_LED_PERIPHERALS card)
        {
            int model = (int)card & 0xFF;
            return card != 0 && model >= 0x0C && model <= 0x10;
        }

        /// <summary>
        /// Mode only: keeps the colour, timing and brightness of the current setting.
        /// </summary>
        public GVLED_RESULT SetPeriphsMode(GB_LED_PERIPHERALS pph, PERIPHERAL_LED_MODE mode)
        {
            return SetPphsEffect(pph, mode, curSetting.dwColor, -1, curSetting.nMaxBright - 1);
        }

        /// <summary>
        /// Speed level 0..9 (clamped) to the pulse time bases (ms).
        /// </summary>
        private void GetSpeedTiming(int sp, ref uint T1, ref uint T2, ref uint T3)
        {
            sp = Math.Max(0, Math.Min(9, sp));
            T1 = (uint)LEDTiming.PluseTiming[sp, 0];
            T2 = (uint)LEDTiming.PluseTiming[sp, 1];
            T3 = (uint)LEDTiming.PluseTiming[sp, 2];
        }

        /// <summary>
        /// The N30 panel shows no black: an off colour is sent as the darkest grey.
        /// </summary>
        private void PatchColorForN30Panel(ref uint color)
        {
            if ((color & 0xFFFFFF) == 0)
            {
                color = 0x010101;
            }
        }

        /// <summary>
        /// Area of a 208 SAX division: 0..3 fan 1, 4..6 fan 2, 7..11 fan 3.
        /// </summary>
        private int GetN208SAX_Area(int iDivision)
        {
            if (iDivision < 4) return 0;
            if (iDivision < 7) return 1;
            return 2;
        }

        /// <summary>
        /// Colour shift takes the scene colours in order (clrIndex their count); the other modes
        /// set the division's colour.
        /// </summary>
        private static void SetColors(bool colorShift, int iDivision, List<Color_Sceenes_class> lstCSData, uint[] colors, ref int clrIndex)
        {
            if (colorShift)
            {
                clrIndex = Math.Min(lstCSData.Count, colors.Length);
                for (int i = 0; i < clrIndex; i++) colors[i] = lstCSData[i].Color;
            }
            else if (iDivision >= 0 && iDivision < colors.Length)
            {
                colors[iDivision] = lstCSData[0].Color;
            }
        }

        private GVLED_RESULT inner_AdvdSetN20Mode(GB_LED_PERIPHERALS card, int iDivision, N20_Pattern mode, List<Color_Sceenes_class> lstCSData, ref GVLED_VCFG_N20 cfg)
        {
            cfg.nType = (int)mode;
            cfg.nSpeed = lstCSData[0].Speed;
            cfg.nBright = (lstCSData[0].Bri + 1) * 10;
            cfg.nGlobalClr = 0;
            SetColors(mode == N20_Pattern.TYPE_N20_COLOR_SHIFT, iDivision, lstCSData, cfg.lFan1Clr, ref cfg.nClrIndex);
            return (GVLED_RESULT)InvkGvLedApi.GvVGAN20LedSet((int)card, cfg);
        }

        private GVLED_RESULT inner_AdvSetN30WaterMode(GB_LED_PERIPHERALS card, int iDivision, N30_Pattern mode, List<Color_Sceenes_class> lstCSData, ref GVLED_N30WATER_CFG cfg)
        {
            cfg.nType = (int)mode;
            cfg.nSpeed = lstCSData[0].Speed;
            cfg.nBright = (lstCSData[0].Bri + 1) * 10;
            cfg.nGlobalClr = 0;
            cfg.nArea = iDivision;
            cfg.nDirection = lstCSData[0].Scenes_type;
            SetColors(mode == N30_Pattern.TYPE_N30_COLOR_SHIFT, iDivision, lstCSData, cfg.lFan1Clr, ref cfg.nClrIndex);
            GVLED_RESULT r = (GVLED_RESULT)InvkGvLedApi.GvN30WATERLedSet((int)card, cfg);
            if (r == GVLED_RESULT.GV_LED_API_OK)
            {
                r = (GVLED_RESULT)InvkGvLedApi.GvN30WATERLedApply((int)card, cfg);
            }
            return r;
        }
    }
}
