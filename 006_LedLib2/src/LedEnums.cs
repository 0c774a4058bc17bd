// Enums of the LED engine, with the members its callers use.
namespace LedLib2
{
    /// <summary>
    /// Lighting modes; names for one mode share its value. Off..AutoMode are the RAM pattern numbers (005's
    /// RAM_LedMode: Off 0, Still 1, Breath 2, Flash 3, DFlash 4, Cycle 5) that LedObject hands on as (int)mode.
    /// The EM_* names are the easy control's (led_control_easy), each the mode of the button that sends it:
    /// EM_Off still, EM_Sta beat, EM_DFlash random, EM_Random wave, EM_Rear off, EM_DFlashM auto, EM_Sleep
    /// day-time ("other"), EM_Other double flash.
    /// </summary>
    public enum LedMode
    {
        Off = 0,
        EM_Rear = 0,
        StillMode = 1,
        MODE_STATIC = 1,
        EM_Off = 1,
        BreathMode = 2,
        EM_Breath = 2,
        FlashMode = 3,
        EM_Flash = 3,
        DFlashMode = 4,
        EM_Other = 4,
        AutoMode = 5,
        EM_DFlashM = 5,
        BeatMode = 6,
        EM_Sta = 6,
        RandomMode = 7,
        EM_DFlash = 7,
        WaveMode = 8,
        EM_Random = 8,
        Wave1 = 9,
        ConditionMode = 10,
        EM_Sleep = 10,
        DarkOff = 12,
        RandomByIT8297 = 13,
        Wave2 = 14,
        SWaveMode1 = 15,
        // Sharedmemory_Class.Old.cs's names (out of the build) for the numbers Sharedmemory_Class.cs casts.
        LED_MODE_FIREFLY = 0,
        LED_MODE_BREATH = 2,
        LED_MODE_FLASH = 3,
        LED_MODE_WAVE = 4,
        LED_MODE_RAINBOW = 5,
        LED_MODE_MUSIC = 6,
        LED_MODE_CYCLE = 7,
        LED_MODE_COLORMIX = 8,
        LED_MODE_DAYTIME = 10,
        LED_MODE_STATIC = 11,
        Unknown = 0xFF
    }

    /// <summary>
    /// External LED devices found by the peripheral scan; names for one device share its value.
    /// </summary>
    public enum ExtLedDev
    {
        None = -1,
        // Numbered as the lighting UI compares them (RGB_UI.DeviceButtons.cs, RGB_UI.5.xaml.cs,
        // RGB_UI.ColorSpeedBrightness.cs: zone counts the engine reserves, layouts, the ATC-700 and
        // GameBox notes); cards 2-4 are the _2.._4 names.
        Keyboard_SELTEVIA_K7_104K = 9,
        Keyboard_SELTEVIA_K7_105K = 10,
        Keyboard_SELTEVIA_K9_104K = 14,
        Keyboard_SELTEVIA_K9_105K = 15,
        Mouse_SELTEVIA_M5 = 19,
        GB_FanBox = 49,
        VGA_N20_FAN = 50,
        VGA_N20_FAN_NO_BK = 51,
        VGA_N20_WO = 52,
        VGA_N20_WC = 53,
        CpuCooler_ATC800 = 56,
        SELTEVIA_Monitor_Model_0 = 57,
        SELTEVIA_Ene_RAM = 60,
        VGA_N166 = 63,
        Mouse_SELTEVIA_M4 = 66,
        GB_AIO = 68,
        SELTEVIA_Monitor_25 = 69,
        SELTEVIA_CurvMonitor_27 = 70,
        GB_208TIXEB = 72,
        VGA_N208SAORUSX = 74,
        GB_VGACard_WO = 75,
        VGA_N20_FAN_2 = 78,
        VGA_N20_FAN_NO_BK_2 = 79,
        VGA_N20_WO_2 = 80,
        VGA_N20_WC_2 = 81,
        VGA_N166_2 = 82,
        VGA_N208SAORUSX_2 = 84,
        GB_VGACard_WO_2 = 85,
        Keyboard_SELTEVIA_K1_104K = 86,
        Keyboard_SELTEVIA_K1_105K = 87,
        CpuCooler_ATC700 = 89,
        VGA_N30 = 90,
        VGA_N30_2 = 91,
        VGA_N30_GAMING = 92,
        VGA_N30_GAMING_2 = 93,
        VGA_N30_WO = 94,
        VGA_N30_WO_2 = 95,
        VGA_N30_WC = 96,
        VGA_N30_WC_2 = 97,
        SELTEVIA_Monitor_32 = 98,
        VGA_N307_SELTEVIA = 99,
        VGA_N307_SELTEVIA_2 = 100,
        GB_AIO_V2 = 106,
        Ene_Tech = 107,
        VGA_3RING = 109,
        VGA_3RING_2 = 110,
        VGA_N20_FAN_3 = 114,
        VGA_N20_FAN_NO_BK_3 = 115,
        VGA_N20_WC_3 = 116,
        VGA_N20_WO_3 = 117,
        VGA_N166_3 = 118,
        VGA_N208SAORUSX_3 = 120,
        GB_VGACard_WO_3 = 121,
        VGA_N30_3 = 122,
        VGA_N30_GAMING_3 = 123,
        VGA_N30_WO_3 = 124,
        VGA_N30_WC_3 = 125,
        VGA_N307_SELTEVIA_3 = 126,
        VGA_3RING_3 = 127,
        VGA_N20_FAN_4 = 129,
        VGA_N20_FAN_NO_BK_4 = 130,
        VGA_N20_WC_4 = 131,
        VGA_N20_WO_4 = 132,
        VGA_N166_4 = 133,
        VGA_N208SAORUSX_4 = 135,
        GB_VGACard_WO_4 = 136,
        VGA_N30_4 = 137,
        VGA_N30_GAMING_4 = 138,
        VGA_N30_WO_4 = 139,
        VGA_N30_WC_4 = 140,
        VGA_N307_SELTEVIA_4 = 141,
        VGA_3RING_4 = 142,
        GB_P1200W = 143,
        GB_AIO_V2H = 144,
        GB_AIO_V2EX = 146,
        // No caller gives these a number.
        Apacer_RAM = 150,
        Ballistix_RAM,
        Case_AC300LITE,
        Case_AC300W,
        Case_AC700G,
        Case_XC300W,
        Case_XC700W,
        CoolerMaster_DEV_MKeys_L,
        CoolerMaster_DEV_MKeys_L_White,
        CoolerMaster_DEV_MKeys_M,
        CoolerMaster_DEV_MKeys_M_White,
        CoolerMaster_DEV_MKeys_S,
        CoolerMaster_DEV_MKeys_S_White,
        CoolerMaster_DEV_MM520,
        CoolerMaster_DEV_MM530,
        CoolerMaster_DEV_MMouse_L,
        CoolerMaster_DEV_MMouse_S,
        Corsair_RAM,
        Corsair_RAM_V2,
        CpuCooler_XTC700,
        Creative_K08,
        Creative_M04,
        DATABYTE,
        DDR_USE_IT8295,
        EC_MousePad,
        Ene_Tech_PCIe_SSD,
        FLEXM,
        GB_1070IXEB,
        GB_1080IXEB,
        GB_AIO_NO_LED,
        GB_GamingBox,
        GB_LedDongle,
        GB_VGACard,
        GB_VGACard2Fan,
        GB_VGACard2Fan_2,
        GB_VGACard2Fan_3,
        GB_VGACard2Fan_4,
        GB_VGACard_2,
        GB_VGACard_3,
        GB_VGACard_4,
        GSK_KM780,
        GSK_MX780,
        Galax_RAM,
        Headphone_SELTEVIA_H5,
        Headphone_XH300,
        JMICRON,
        KINGSTOM_D5_RAM,
        KLEVV_MDot2_SSD,
        Keyboard_SELTEVIA_K7,
        Keyboard_SELTEVIA_K7_106K,
        Keyboard_SELTEVIA_K7_109K,
        Keyboard_SELTEVIA_K9,
        Keyboard_XK700,
        Kingston_RAM,
        LedPad_P7,
        LiteOn_PCIeSSD,
        Micron_RAM,
        Mouse_SELTEVIA_M2,
        Mouse_SELTEVIA_M3,
        Mouse_XM300,
        NUVOTON_D5_RAM,
        Patriot_RAM,
        Patriot_UH_RAM,
        SELTEVIA_DDR_USE_IT8295,
        SELTEVIA_DDR_V2,
        SELTEVIA_MDot2_SSD,
        SELTEVIA_PCIe_SSD,
        SELTEVIA_RAM_MIXED,
        SureFire,
        VCOLOR_RAM,
        VGA_NVLINK,
        VGA_SLI_BRIDGE,
        WD_AN1500,
        WD_D50,
        CPU_spot1,
        CPU_spot2,
        CPU_spot3,
        CPU_spot4,
        CorB,
        CoreBIOS,
        Cory,
        DEV_HEADERLED1,
        DEV_HEADERLED2,
        DEV_HEADERLED3,
        DEV_HEADERLED4,
        DEV_MCUHEADER1,
        DEV_MCUHEADER2,
        DEV_MCUHEADER3,
        DEV_MCUHEADER4,
        DEV_MCUHEADER5,
        DEV_MCUONBOARD1,
        DEV_MONITOR1,
        DEV_MONITOR2,
        DEV_MONITOR3,
        DEV_MONITOR4,
        Keyboard_ALL_RGB,
        Keyboard_ALL_RGB_R17,
        Keyboard_ALL_RGB_R20,
        Keyboard_TKL_RGB,
        MB,
        Mouse_RGB,
        Mouse_RGB_R15_R16,
        Mouse_RGB_R17,
        Mouse_RGB_R20,
        N3070_LED,
        N30_LED,
        SYNCX,
        Sidepot,
        TRIDENT_Z3,
        VGA,
        Viper,
        WS2805,
        WS8205,
        XDG_BOARD,
        XDG_BOARD_2,
        XDG_FRONT,
        XDG_REAR,
        XDG_REMAIN,
        XDG_SIDE,
        XDG_TOP,
        cRNC,
        dG,
        dG2,
        dG3,
        dG3Pro,
        dG3_88,
        dG4,
        dG4Pro,
        dL,
        dL2,
        dLR,
        dPro,
        dPro2,
        dPro3,
        dPro3Pro,
        dPro4Pro,
        dPro4_OBSOLETE,
        eRNC,
        reAIDA64,
        sRNC,
        Unknown = None,
        NORRANO_KM780 = GSK_KM780,
        NORRANO_MX780 = GSK_MX780,
        NORRANO_XC300 = Case_XC300W,
        NORRANO_XC700 = Case_XC700W,
        NORRANO_XH300 = Headphone_XH300,
        NORRANO_XK700 = Keyboard_XK700,
        NORRANO_XM300 = Mouse_XM300,
        NORRANO_XTC700 = CpuCooler_XTC700,
        NORRANO_VGA = GB_VGACard,
        Corsair_DDR4 = Corsair_RAM,
        Kingsten_DDR4 = Kingston_RAM,
        Apacer_DDR4 = Apacer_RAM,
        Crucial_DDR4 = Ballistix_RAM
    }

    /// <summary>
    /// Category of an external LED device; names for one category share its value. The lighting UI keeps
    /// (int)category as the device button's type number and switches on it: 0..7 as its older icon converter
    /// lists them, 8 the fan box (calibrated by FanBox_StartIdx), 16 the liquid coolers, 17 the power supply,
    /// 18 the external storage (Databyte icon).
    /// </summary>
    public enum ExtLedDevCategory
    {
        VgaCard = 0,
        Ram = 1,
        CpuCooler = 2,
        Case = 3,
        Keyboard = 4,
        Mouse = 5,
        Headphone = 6,
        LedPad = 7,
        FanBox = 8,
        Monitor = 9,
        GamingBox = 10,
        VGA_Bridge = 11,
        MDot2SSD = 12,
        PCIeSSD = 13,
        UsbDongle = 14,
        VgaCard2Fan = 15,
        WaterCoolingFan = 16,
        Power = 17,
        ExternalStorage = 18,
        CateChassis = Case,
        CateCooler = CpuCooler,
        CateGpu = VgaCard,
        CateHeadset = Headphone,
        CateKb = Keyboard,
        CateMem = Ram,
        CateMouse = Mouse
    }

    /// <summary>
    /// Boards with mono LED control. NONE..A_AM4_Mono (1..6) drive an RGB strip; IT7236 and the 8 after it reserve two LED indexes.
    /// </summary>
    public enum MonocPlatform
    {
        NONE,
        I_Z270_Mono,
        I_Z370_Mono,
        I_H370_Mono,
        I_B360_Mono,
        I_H310_Mono,
        A_AM4_Mono,
        I_B365_Mono,
        IT7236,
        I_X470,
        I_X470_1ST_THTest,
        I_X470_2ND_ETest,
        I_X470_2ND_FTest,
        I_B450_2ND_STest,
        I_B450_2ND_TTest,
        I_B365_AERO,
        A_B450_Mono,
        I_Z390_Mono,
        I_Z390_Mono_IT8688,
        I_Z390_Mono_PCH,
        I_Z490_Mono,
        I_Z590_Mono,
        I_Z590M_MONO,
        I_Z690_Mono,
        I_Z690M_MONO,
        I_Z690U_MONO,
        I_W580_MONO
    }

    /// <summary>
    /// Which controller drives the board LEDs.
    /// </summary>
    public enum LED_CTRL_BY
    {
        Unknown,
        IT8297,
        IT5702,
        IT8688,
        CannonLake_PCH,
        IT8297_RGB_HEADER,
        IT8297_IO_PORT
    }

    /// <summary>
    /// Effect speed; Fast..Slow index the timing tables (fast the shortest period) and are stored as "LSpeed" 0..2.
    /// </summary>
    public enum LED_SPEED
    {
        Fast,
        Normal,
        Slow,
        Unknown
    }

    /// <summary>
    /// Mode of the IT8295 LED array.
    /// </summary>
    public enum LedArrayMode
    {
        Off,
        Still,
        Flash,
        Beat,
        PatternCycle,
        PatternCycleFlash,
        NoChange,
        UnknownMode
    }

    /// <summary>
    /// How an MCU runs its effect.
    /// </summary>
    public enum McuActMode
    {
        Normal,
        Beat
    }

    /// <summary>
    /// LED MCU found on the mainboard.
    /// </summary>
    public enum McuOnMB
    {
        Mcu_Unknown,
        Mcu_NonDetected,
        Mcu_IT7236,
        Mcu_IT8295,
        Mcu_IT8297
    }

    /// <summary>
    /// CPU vendor.
    /// </summary>
    public enum PLATFORM
    {
        Intel,
        AMD
    }

    /// <summary>
    /// Pattern of an advanced-mode area.
    /// </summary>
    public enum PatternType
    {
        Off,
        Still,
        Breath,
        Flash,
        DFlash,
        Auto,
        MixColor,
        Scenes,
        VGA_COLOR_SHIFT,
        VGA_GRADIENT,
        VGA_THREE_COLOR_CYCLING,
        VGA_WAVE
    }

    /// <summary>
    /// Scene of a scenes-mode area.
    /// </summary>
    public enum SceneType
    {
        Off,
        Still,
        Breath,
        Flash,
        DFlash,
        Wave,
        Beat,
        Meteor,
        DoubleMeteor,
        ColorRain,
        ColorStack,
        Explode,
        Shaking,
        StarSlide,
        Recover
    }

    /// <summary>
    /// Graphics-card LED type.
    /// </summary>
    public enum VLED_TYPE
    {
        NotSupported,
        RGB
    }

    /// <summary>
    /// Graphics-card LED style.
    /// </summary>
    public enum VLED_STYLE
    {
        Off,
        Still,
        Breath,
        Beat
    }

    /// <summary>
    /// Hardware-monitor value a condition mode follows.
    /// </summary>
    public enum HWMType
    {
        Cpu_Temp,
        Sys_Temp,
        Cpu_Fan
    }

    /// <summary>
    /// LED function of an IT8295 board.
    /// </summary>
    public enum LedFunction
    {
        LF_MONO_8295,
        LF_ALED_8295
    }

    /// <summary>
    /// Mainboard family as the board driver reports it: Intel from 1, AMD from 101, 0 unknown.
    /// </summary>
    public enum MBIdentify
    {
        UnknownMB = 0,
        I_200Ser = 1,
        I_X299,
        I_B360,
        I_Z370,
        I_H370,
        I_Z390,
        I_H310,
        I_B365,
        I_X299G,
        I_C621,
        I_Z490,
        I_H470,
        I_B460,
        I_H410,
        I_W480,
        I_B460_V2,
        I_H410_V2,
        I_Z590,
        I_H570,
        I_B560,
        I_H510,
        I_Z690,
        I_B660,
        TUF_Z370_PLUS_GAMING_WIFI,
        MB_210,
        A_AM4 = 101,
        A_AX370,
        A_X399,
        A_AX470,
        A_B450,
        A_X570,
        A_B550,
        A_A520,
        A_X570S,
        A_X670,
        A_B650,
        A_X599
    }

    /// <summary>
    /// Brightness argument of a static peripheral effect: Disable keeps the brightness, ChangeLevel_10 sets level 10.
    /// </summary>
    public static class STATIC_ADJUST_ULTIMATE
    {
        public const int Disable = 0;
        public const int ChangeLevel_10 = 10;
    }
}
