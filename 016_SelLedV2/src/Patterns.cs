namespace CalbeVex.PatternforCombo
{
    /// <summary>
    /// Pattern_Comb_Item.Type values that Pattern_Comb_Control_On_Pattern_Change switches on. Still,
    /// breath, flash, random, wave, scenes and double flash are the CommUI.PatternType_* numbers
    /// (On_Sel_Color also reads 7 as the scene effect); the effects with no such number get
    /// numbers from 100 up.
    /// </summary>
    public static class LED_PATTERNS
    {
        public const int CUSTOM_COLOR = CommUI.PatternType_Still, SINGLE_COLOR_BREATHE = CommUI.PatternType_Breath,
            SINGLE_COLOR_BLINK = CommUI.PatternType_Flash, RAINBOW_VAWAVE = CommUI.PatternType_Wave,
            RANDOM = CommUI.PatternType_Random, Script = CommUI.PatternType_Scenes, DOUBLE_FLASH = CommUI.PatternType_DFlash,
            DREAM_COLOR_V2 = 100, NEON = 101, LOVE = 103, HEART_BEAT = 104, RAINBOW_BREATHE = 105,
            SMOOTH_LIGH_CHASING = 106, WARNING_LIGH_FLASH = 107, WaterFall = 108, ORANGE_BREATHE = 109,
            Tornado = 110, Climbing = 111, RAINBOW_BREATHE_Seamless = 112, COLORFUL = 113,
            FULL_Color_HEART_BEAT = 114, FULL_Color_COLOR_BREATHE = 115, FULL_Color_RAINBOW_VAWAVE = 116,
            FULL_Color_SMOOTH_LIGH_CHASING = 117;
    }
}

namespace SelLedV2
{
    /// <summary>
    /// Zone effect types (Pattern_info.Type) that pick a zone button's icon in Get_But_image.
    /// Static, Breath, Sounds, Blink, Off and Game are the CommUI.PatternType_* numbers of still,
    /// breath, beat, flash, off and game.
    /// </summary>
    public enum Machine_Default_Status
    {
        C_Mode_Static = CalbeVex.CommUI.PatternType_Still, C_Mode_Breath = CalbeVex.CommUI.PatternType_Breath,
        C_Mode_Sounds = CalbeVex.CommUI.PatternType_Beat, C_Mode_SmoothBlink = 3, C_Mode_Blink = CalbeVex.CommUI.PatternType_Flash,
        C_Music = 5, C_Dynamic = 6, C_Mode_Off = CalbeVex.CommUI.PatternType_off, C_Game = CalbeVex.CommUI.PatternType_Game,
        C_Scene_Battle = 20, C_Scene_Boss, C_Scene_Monster, C_Scene_Painful, C_Scene_Shooting, C_Scene_Supper,
        C_Scene_Support, Reserved_SHOOTING, Reserved_Spray, Reserved_Dynamic_Ripple
    }

    /// <summary>
    /// Zone effect types (Pattern_info.Type) that pick a solid or gradient border in
    /// Set_area_but_X299.
    /// </summary>
    public enum Pattern_index
    {
        pattern_all_on = 0, pattern_breathing = 1, pattern_single = 2, pattern_running = 3, pattern_flash = 4,
        pattern_spring = 5, pattern_rainbow = 6, pattern_clockwise = 7, pattern_off = 8, pattern_Color_cycle = 9,
        pattern_chase = 10, pattern_Double_flash = 11, pattern_sky_star = 12, pattern_meteor = 13,
        pattern_deter = 14, pattern_meteor_conti = 15
    }

    /// <summary>
    /// Board LED function types (LEd_Layout.LedFuncType) that Arae_But_Click tells apart.
    /// </summary>
    public enum enum_LedFunc : uint
    {
        Music_Single_Only_LED_RGB = 1, LED_Only_RGB_2zone = 2, LED_Only_RGB_1zone = 3, LED_Only_RGB_3zone = 7
    }
}

namespace SelLedV2
{
    /// <summary>
    /// White LED state of a zone, as Set_White_Status_X299 receives it.
    /// </summary>
    public static class UI_Command_class
    {
        public enum LED_White_Status
        {
            Disable = 0,
            Enable = 1
        }
    }
}
