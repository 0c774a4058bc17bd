
/*
 * Lists the numeric ids of lighting peripherals and the result, mode and pattern codes used with
 * them. Ids in GB_LED_PERIPHERALS share their top hex digit by name prefix: 0x1 for DEVICE_VGA
 * entries, 0x2 for DEVICE_K, 0x3 for DEVICE_M, 0x4 for DEVICE_X and 0x5 for DEVICE_MB. The pattern
 * enums are numbered per device line, so the same number can name different effects in different
 * enums.
 */
namespace LedLib2.JalmeVik
{
    public enum GB_LED_PERIPHERALS
    {
        /// <summary>
        /// DEVICE_ALL is -1 and DEVICE_UNKNOWN 0, so neither can clash with a real id.
        /// </summary>
        DEVICE_ALL = -1,
        DEVICE_UNKNOWN = 0x0000,
        DEVICE_VGA = 0x1001,
        DEVICE_VGA_N20_FAN = 0x1002,
        DEVICE_VGA_N20_WO = 0x1003,
        DEVICE_VGA_N20_WC = 0x1004,
        DEVICE_VGA_NVLINK = 0x1005,
        DEVICE_VGA_N20_FAN_NO_BK = 0x1006,
        DEVICE_VGA_N166 = 0x1007,
        DEVICE_VGA_2FAN = 0x1008,
        DEVICE_VGA_N208SAORUSX = 0x1009,
        DEVICE_VGA_SLI_BRIDGE = 0x100A,
        DEVICE_VGA_WO = 0x100B,
        DEVICE_VGA_N30 = 0x100C,
        DEVICE_VGA_N30_GAMING = 0x100D,
        DEVICE_VGA_N30_WO = 0x100E,
        DEVICE_VGA_N30_WC = 0x100F,
        DEVICE_VGA_N307_SELTEVIA = 0x1010,
        DEVICE_VGA_3RING = 0x1012,
        /// <summary>
        /// Each _2, _3 and _4 entry is its base entry plus 0x100, 0x200 or 0x300: DEVICE_VGA_N30 at
        /// 0x100C gives 0x110C, 0x120C and 0x130C. NVLINK and SLI_BRIDGE have no such copies.
        /// </summary>
        DEVICE_VGA_2 = 0x1101,
        DEVICE_VGA_N20_FAN_2 = 0x1102,
        DEVICE_VGA_N20_WO_2 = 0x1103,
        DEVICE_VGA_N20_WC_2 = 0x1104,
        DEVICE_VGA_N20_FAN_NO_BK_2 = 0x1106,
        DEVICE_VGA_N166_2 = 0x1107,
        DEVICE_VGA_2FAN_2 = 0x1108,
        DEVICE_VGA_N208SAORUSX_2 = 0x1109,
        DEVICE_VGA_WO_2 = 0x110B,
        DEVICE_VGA_N30_2 = 0x110C,
        DEVICE_VGA_N30_GAMING_2 = 0x110D,
        DEVICE_VGA_N30_WO_2 = 0x110E,
        DEVICE_VGA_N30_WC_2 = 0x110F,
        DEVICE_VGA_N307_SELTEVIA_2 = 0x1110,
        DEVICE_VGA_3RING_2 = 0x1112,
        DEVICE_VGA_3 = 0x1201,
        DEVICE_VGA_N20_FAN_3 = 0x1202,
        DEVICE_VGA_N20_WO_3 = 0x1203,
        DEVICE_VGA_N20_WC_3 = 0x1204,
        DEVICE_VGA_N20_FAN_NO_BK_3 = 0x1206,
        DEVICE_VGA_N166_3 = 0x1207,
        DEVICE_VGA_2FAN_3 = 0x1208,
        DEVICE_VGA_N208SAORUSX_3 = 0x1209,
        DEVICE_VGA_WO_3 = 0x120B,
        DEVICE_VGA_N30_3 = 0x120C,
        DEVICE_VGA_N30_GAMING_3 = 0x120D,
        DEVICE_VGA_N30_WO_3 = 0x120E,
        DEVICE_VGA_N30_WC_3 = 0x120F,
        DEVICE_VGA_N307_SELTEVIA_3 = 0x1210,
        DEVICE_VGA_3RING_3 = 0x1212,
        DEVICE_VGA_4 = 0x1301,
        DEVICE_VGA_N20_FAN_4 = 0x1302,
        DEVICE_VGA_N20_WO_4 = 0x1303,
        DEVICE_VGA_N20_WC_4 = 0x1304,
        DEVICE_VGA_N20_FAN_NO_BK_4 = 0x1306,
        DEVICE_VGA_N166_4 = 0x1307,
        DEVICE_VGA_2FAN_4 = 0x1308,
        DEVICE_VGA_N208SAORUSX_4 = 0x1309,
        DEVICE_VGA_WO_4 = 0x130B,
        DEVICE_VGA_N30_4 = 0x130C,
        DEVICE_VGA_N30_GAMING_4 = 0x130D,
        DEVICE_VGA_N30_WO_4 = 0x130E,
        DEVICE_VGA_N30_WC_4 = 0x130F,
        DEVICE_VGA_N307_SELTEVIA_4 = 0x1310,
        DEVICE_VGA_3RING_4 = 0x1312,
        /// <summary>
        /// Keyboard ids use the third hex digit for the series (XK700 0, K7 1, K9 2, K1 3) and the
        /// last digit for the layout variant, 1 for 104K through 4 for 109K.
        /// </summary>
        DEVICE_K_XK700_104K = 0x2001,
        DEVICE_K_XK700_105K = 0x2002,
        DEVICE_K_XK700_106K = 0x2003,
        DEVICE_K_XK700_109K = 0x2004,
        DEVICE_K_K7_104K = 0x2011,
        DEVICE_K_K7_105K = 0x2012,
        DEVICE_K_K7_106K = 0x2013,
        DEVICE_K_K7_109K = 0x2014,
        DEVICE_K_K9_104K = 0x2021,
        DEVICE_K_K9_105K = 0x2022,
        DEVICE_K_K1_104K = 0x2031,
        DEVICE_K_K1_105K = 0x2032,
        DEVICE_M_XM300 = 0x3001,
        DEVICE_M_M3 = 0x3002,
        DEVICE_M_M5 = 0x3003,
        DEVICE_M_M2 = 0x3004,
        DEVICE_M_M4 = 0x3005,
        /// <summary>
        /// DEVICE_X ids run from 0x4001 to 0x401A; 0x400F has no name.
        /// </summary>
        DEVICE_X_1070IXEB = 0x4001,
        DEVICE_X_1080IXEB = 0x4002,
        DEVICE_X_XTC700 = 0x4003,
        DEVICE_X_XC300W = 0x4004,
        DEVICE_X_XC700W = 0x4005,
        DEVICE_X_XH300 = 0x4006,
        DEVICE_X_H5 = 0x4007,
        DEVICE_X_AC300W = 0x4008,
        DEVICE_X_ATC700 = 0x4009,
        DEVICE_X_P7 = 0x400A,
        DEVICE_X_AC300W_LITE = 0x400B,
        DEVICE_X_ATC800 = 0x400C,
        DEVICE_X_GAMINGBOX = 0x400D,
        DEVICE_X_AIO = 0x400E,
        DEVICE_X_208TIXEB = 0x4010,
        DEVICE_X_AC700G = 0x4011,
        DEVICE_X_AIOV2 = 0x4012,
        DEVICE_X_AIO_NO_LED = 0x4013,
        DEVICE_X_P1200W = 0x4014,
        DEVICE_X_AIOV2H = 0x4015,
        DEVICE_X_AIOV2EX = 0x4016,
        DEVICE_X_XTC700LC = 0x4017,
        DEVICE_X_360AIO_EX = 0x4018,
        DEVICE_X_640AIO = 0x4019,
        DEVICE_X_640AIO_H = 0x401A,
        /// <summary>
        /// These three sit in the 0x13xx block with the _4 entries but use low bytes 0x20 to 0x22,
        /// which no other entry takes.
        /// </summary>
        DEVICE_INNER_VGA = 0x1320,
        DEVICE_VGA_N20_BK = 0x1321,
        DEVICE_VGA_N20_FAN_BK = 0x1322,
        DEVICE_MB = 0x5001
    }

    /*
     *enum for LED code 
     */
    public enum GVLED_RESULT : uint
    {
        /// <summary>
        /// The enum is uint-backed; an undefined value casts in without error and ToString prints
        /// it as a bare number.
        /// </summary>
        GV_LED_API_OK = 0,
        GV_LED_API_FAIL = 1,
        GV_LED_API_DEVICE_NOT_AVAILABLE = 2
    };

    public enum PERIPHERAL_LED_MODE
    {
        UNKNOWN_MODE,
        STATIC,
        PULSING,
        FLASH,
        DFLASH,
        COLOR_CYCLE,
        RIPPLE,
        REACTIVE,
        WAVE,
        RUNNING,
        MUSIC,
        /// <summary>
        /// REAL_TIME jumps to 20; 11 to 19 have no name.
        /// </summary>
        REAL_TIME = 20
    }

    public enum KB_K7_K9_Pattern
    {
        TYPE_UNKNOWN = 0,
        TYPE_CONSISTENT = 1,
        TYPE_PULSING = 2,
        TYPE_REACTIVE = 3,
        TYPE_RIPPLE = 4,
        TYPE_CYCLINGS = 5,
        TYPE_WAVE = 6,
    }

    public enum KB_STARTWAY
    {
        START_PRESS = 0,
        START_AUTO
    }

    /// <summary>
    /// N30 and N20 agree on 1 to 8 and 11, but 10 is PACMAN here and RAINBOW_LOOP in N20, and N30
    /// names neither 9 nor 13, so casting a pattern from one to the other by number gives a
    /// different or unnamed pattern for those.
    /// </summary>
    public enum N30_Pattern
    {
        TYPE_N30_CONSISTENT = 1,
        TYPE_N30_PULSING = 2,
        TYPE_N30_CYCLINGS = 3,
        TYPE_N30_FLASH = 4,
        TYPE_N30_GRADIENT = 5,
        TYPE_N30_COLOR_SHIFT = 6,
        TYPE_N30_WAVE = 7,
        TYPE_N30_DUAL_FLASH = 8,
        TYPE_N30_PACMAN = 10,
        TYPE_N30_3_COLOR_CYCLINGS = 11
    }

    public enum N20_Pattern
    {
        TYPE_N20_CONSISTENT = 1,
        TYPE_N20_PULSING = 2,
        TYPE_N20_CYCLINGS = 3,
        TYPE_N20_FLASH = 4,
        TYPE_N20_GRADIENT = 5,
        TYPE_N20_COLOR_SHIFT = 6,
        TYPE_N20_WAVE = 7,
        TYPE_N20_DUAL_FLASH = 8,
        TYPE_N20_CLAWS = 9,
        TYPE_N20_RAINBOW_LOOP = 10,
        TYPE_N20_3_COLOR_CYCLINGS = 11,
        TYPE_N20_COOL_CYCLE = 13,
    }

    public enum N30_Panel_Mode
    {
        TYPE_N30_MODE_1 = 1,
        TYPE_N30_MODE_2 = 2,
        TYPE_N30_MODE_3 = 3,
        TYPE_N30_MODE_PIC = 4,
        TYPE_N30_MODE_TEXT = 5,
        TYPE_N30_MODE_GIF = 6,
        TYPE_N30_MODE_CHICKEN = 7
    }

    /// <summary>
    /// Per-mode zones are mode × 16 + part, with LOGO 1, TITLE 2 and NUMBER 3: MODE2_TITLE is 2 ×
    /// 16 + 2 = 34. Values 1 to 7 match N30_Panel_Mode one for one.
    /// </summary>
    public enum N30_Panel_Setting_Zone
    {
        TYPE_N30_AREA_PANEL_MODE1_ALL = 1,
        TYPE_N30_AREA_PANEL_MODE2_ALL = 2,
        TYPE_N30_AREA_PANEL_MODE3_ALL = 3,
        TYPE_N30_AREA_PANEL_PIC = 4,
        TYPE_N30_AREA_PANEL_TEXT = 5,
        TYPE_N30_AREA_PANEL_GI = 6,
        TYPE_N30_AREA_PANEL_CHECKEN = 7,

        TYPE_N30_AREA_PANEL_MODE1_LOGO = 17,
        TYPE_N30_AREA_PANEL_MODE1_TITLE = 18,
        TYPE_N30_AREA_PANEL_MODE1_NUMBER = 19,

        TYPE_N30_AREA_PANEL_MODE2_LOGO = 33,
        TYPE_N30_AREA_PANEL_MODE2_TITLE = 34,
        TYPE_N30_AREA_PANEL_MODE2_NUMBER = 35,

        TYPE_N30_AREA_PANEL_MODE3_LOGO = 49,
        TYPE_N30_AREA_PANEL_MODE3_TITLE = 50,
        TYPE_N30_AREA_PANEL_MODE3_NUMBER = 51
    }

    /// <summary>
    /// Only the first three values line up with N20_Pattern; GRADIENT is 6 here against 5 there,
    /// and WAVE is 8 against 7.
    /// </summary>
    public enum P1200W_Pattern
    {
        TYPE_P1200W_CONSISTENT = 1,
        TYPE_P1200W_PULSING = 2,
        TYPE_P1200W_CYCLINGS = 3,
        TYPE_P1200W_GRADIENT = 6,
        TYPE_P1200W_WAVE = 8,
        TYPE_P1200W_3_COLOR_CYCLINGS = 11,
        TYPE_P1200W_2_COLOR_CYCLINGS = 19,
        TYPE_P1200W_7_COLOR_CYCLINGS = 20
    }
    
}
