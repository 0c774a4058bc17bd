namespace CalbeVex
{
    /// <summary>
    /// Easy-mode command numbers that the icon converters switch on (values as XMLConverter.cs
    /// writes them as literals).
    /// </summary>
    public enum EZcmd
    {
        Off = 0, Breath = 1, Beat = 2, Auto = 3, Still = 4, Flash = 5, RandomStill = 6, Wave = 7, Other = 8,
        Dynamic = 9, TM_Buzy = 19, SetDef_Pattern = 22, ColorStrobe = 23, Droplet = 24, ColorDroplet = 25,
        Cascade = 26, ColorCascade = 27, LoadPattern = 28
    }

    public static class Sdk
    {
        /// <summary>Device type numbers of the device button converter (0..7 as XMLConverter.cs writes them; 18 and -1 are taken):
        /// the LedLib2.ExtLedDevCategory numbers the device buttons carry (8 is the fan box, RGB_UI.3.cs).</summary>
        public enum DeviceIndex
        {
            VGA = 0, DRAM = 1, Cooler = 2, Case = 3, Keyboard = 4, Mouse = 5, Headset = 6, Pad = 7, Fanbox = 8,
            Monitor = 9, GB = 10, VGASLI = 11, M2SSD = 12, PCIESSD = 13, USBModule = 14, VGA2FanHeaderMB = 15,
            ALLINON = 16, Power = 17
        }

        /// <summary>PCIe SSD models the device button converter tells apart: the button's model field is (int)extLDev.</summary>
        public enum HWPID
        {
            PciessdPID_Adata = 1, PciessdPID_Jmicron = (int)LedLib2.ExtLedDev.JMICRON, PciessdPID_Flexm = (int)LedLib2.ExtLedDev.FLEXM
        }
    }

    /// <summary>
    /// Pattern types of the default pattern lists (Pattern_Comb); the numbers are the literal types
    /// of Pattern_Comb.Old.cs and CommUI's PatternType_* constants of the same name.
    /// </summary>
    public enum Pattern
    {
        LIGHTING_PATTERN_STILL_C = 0, LIGHTING_PATTERN_BREATH = 1, LIGHTING_PATTERN_BEAT = 2, LIGHTING_PATTERN_FLASH = 4,
        PatternType_Digital_Wave = 6, LIGHTING_PATTERN_SCENES = 7, LIGHTING_PATTERN_OFF = 8, LIGHTING_PATTERN_AUTO = 9,
        PatternType_Other = 10, LIGHTING_PATTERN_DFLASH = 11, PatternType_Digital_Star = 12, PatternType_Digital_Metro = 13,
        PatternType_Digital_Shaking = 14, PatternType_Digital_Explode = 15, PatternType_Digital_Recover = 16,
        PatternType_Digital_DMeteor = 17, PatternType_Digital_ColorStack = 18, PatternType_Digital_Colorrain = 19,
        PatternType_Digital_ColorStack_PC = 20, PatternType_Digital_Colorrain_PC = 21,
        LIGHTING_PATTERN_COLOR_CYCLE = 23, LIGHTING_PATTERN_COLOR_CYCLE_16b = 23,
        PatternType_DDR1 = 24, PatternType_DDR2 = 25, PatternType_DDR3 = 26, PatternType_DDR4 = 27, PatternType_DDR5 = 28,
        PatternType_Keyboard1 = 30, PatternType_Keyboard2 = 31, PatternType_Digital_Wave_D = 33,
        PatternType_Wave = 36, LIGHTING_PATTERN_WAVE2 = 37,
        PatternType_VGA_GRADIENT = 38, PatternType_VGA_COLOR_SHIFT = 39, PatternType_VGA_CLAWS = 40,
        PatternType_VGA_RAINBOW_LOOP = 41, PatternType_VGA_THREE_COLOR_CYCLING = 42, PatternType_VGA_WAVE = 43,
        PatternType_VGA_COOL_CYCLE = 44, PatternType_Monitor_0 = 45, PatternType_Monitor_1 = 46, PatternType_Monitor_2 = 47,
        PatternType_VGA_RADIATE_16b = 48, PatternType_VGA_THREE_COLOR_CYCLING_16b = 50, GRADIENT_16b = 51,
        PatternType_VGA_GRADIENT_16b = 52, PatternType_Wave_CTL_8b = 53, PatternType_Wave_16b = 54,
        PACMAN_BITMAP = 55, SPIN = 56, SWITCH = 57, DAZZLE = 58, CYCLE_2cr = 59, OVER = 60, LEGO = 61, AURORA = 62,
        CPU_TEMP_A = 63, CPU_TEMP_B = 64, COUNTER_CLOCK_WISE = 65, CYCLE_3cr = 66, V2_LIGHTING_PATTERN_COMMON = 69,
        LEGO_8b = 611
    }

    /// <summary>What Comm_LED_Fun.Set_Current_SP_Bri sends (the lighting window passes 1 for speed, 0 for brightness).</summary>
    public enum Set_Ctrl
    {
        Bri = 0, Speed = 1
    }

    /// <summary>A calibration zone button of the board picture: its name, label and zone number.</summary>
    public class Calibration_info_class
    {
        public string But_name;
        public string Calibration_name;
        public int Uid;
    }

    public partial class CommUI
    {
        /// <summary>Preview animation modes; the numbers are RGBAni.Ani_Pattern_Class.Ani_Fun's cases.</summary>
        public enum UI_Pattern
        {
            pluse = 1, flash = 4, color_cycle = 9, d_flash = 11
        }

        /// <summary>But_class.PatternType values that the colour panel tells apart.</summary>
        public static class CLed_Display
        {
            public const int LED_CHANDELIER = PatternType_MixColor;
            public const int SCENES = PatternType_Scenes;
        }
    }
}
