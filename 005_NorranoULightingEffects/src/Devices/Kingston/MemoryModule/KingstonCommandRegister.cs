namespace Norrano.ULightingEffects.Devices.Kingston.MemoryModule
{
    /// <summary>
    /// The underlying type is byte, so each value is sent as a one-byte register index. Values are
    /// explicit and leave gaps (10, 15–17, 30–31, 79), so members must not be renumbered or
    /// reordered.
    /// </summary>
    internal enum KingstonCommandRegister : byte
    {
        /// <summary>
        /// 255 lies above every real register index in this enum, so it can serve as a "not set"
        /// value without colliding with one.
        /// </summary>
        KCR_UNKNOWN = 255,
        KCR_SM_BUS_SETUP_CMD = 8,
        KCR_LIGHT_EFFECT_SELECTION = 9,
        KCR_MASTER_SLAVE_ROLE = 11,
        KCR_DIRECTION = 12,
        KCR_IR_DELAY_TIME = 13,
        KCR_SPEED = 14,
        /// <summary>
        /// The MSB/LSB pairs together hold one 16-bit timer value: MSB 0x01 and LSB 0x2C give
        /// 0x012C = 300.
        /// </summary>
        KCR_COLOR_HOLDER_TIMER_MSB = 18,
        KCR_COLOR_HOLDER_TIMER_LSB = 19,
        KCR_COLOR_CHANGE_TIMER_MSB = 20,
        KCR_COLOR_CHANGE_TIMER_LSB = 21,
        KCR_BREATH_UP_MID_TIMER = 22,
        KCR_BREATH_UP_MAX_TIMER = 23,
        KCR_BREATH_DOWN_MID_TIMER = 24,
        KCR_BREATH_DOWN_MIN_TIMER = 25,
        KCR_BREATH_DOWN_PAUSE_TIMER = 26,
        KCR_BREATH_MAX_BRIGHTNESS = 27,
        KCR_BREATH_MID_BRIGHTNESS = 28,
        KCR_BREATH_MIN_BRIGHTNESS = 29,
        KCR_ALL_MODULE_LED_BRIGHTNESS = 32,
        KCR_BG_COLOR_RED = 35,
        KCR_BG_COLOR_GREEN = 36,
        KCR_BG_COLOR_BLUE = 37,
        KCR_NUMBER_OF_LEDS = 38,
        KCR_NUMBER_OF_DIMMS = 39,
        KCR_RED_OFFSET = 45,
        KCR_GREEN_OFFSET = 46,
        KCR_BLUE_OFFSET = 47,
        KCR_NUMBER_OF_COLORS = 48,
        /// <summary>
        /// Palette registers step by three, with COLORn_RED = 49 + 3n, so color 9 red is 76 and its
        /// blue is 78.
        /// </summary>
        KCR_COLOR0_RED = 49,
        KCR_COLOR0_GREEN = 50,
        KCR_COLOR0_BLUE = 51,
        KCR_COLOR1_RED = 52,
        KCR_COLOR1_GREEN = 53,
        KCR_COLOR1_BLUE = 54,
        KCR_COLOR2_RED = 55,
        KCR_COLOR2_GREEN = 56,
        KCR_COLOR2_BLUE = 57,
        KCR_COLOR3_RED = 58,
        KCR_COLOR3_GREEN = 59,
        KCR_COLOR3_BLUE = 60,
        KCR_COLOR4_RED = 61,
        KCR_COLOR4_GREEN = 62,
        KCR_COLOR4_BLUE = 63,
        KCR_COLOR5_RED = 64,
        KCR_COLOR5_GREEN = 65,
        KCR_COLOR5_BLUE = 66,
        KCR_COLOR6_RED = 67,
        KCR_COLOR6_GREEN = 68,
        KCR_COLOR6_BLUE = 69,
        KCR_COLOR7_RED = 70,
        KCR_COLOR7_GREEN = 71,
        KCR_COLOR7_BLUE = 72,
        KCR_COLOR8_RED = 73,
        KCR_COLOR8_GREEN = 74,
        KCR_COLOR8_BLUE = 75,
        KCR_COLOR9_RED = 76,
        KCR_COLOR9_GREEN = 77,
        KCR_COLOR9_BLUE = 78,
        /// <summary>
        /// Per-LED registers follow the same stride, with LEDn_RED = 80 + 3n, so LED 11 red is 113
        /// and the last register is 115.
        /// </summary>
        KCR_LED0_RED = 80,
        KCR_LED0_GREEN = 81,
        KCR_LED0_BLUE = 82,
        KCR_LED1_RED = 83,
        KCR_LED1_GREEN = 84,
        KCR_LED1_BLUE = 85,
        KCR_LED2_RED = 86,
        KCR_LED2_GREEN = 87,
        KCR_LED2_BLUE = 88,
        KCR_LED3_RED = 89,
        KCR_LED3_GREEN = 90,
        KCR_LED3_BLUE = 91,
        KCR_LED4_RED = 92,
        KCR_LED4_GREEN = 93,
        KCR_LED4_BLUE = 94,
        KCR_LED5_RED = 95,
        KCR_LED5_GREEN = 96,
        KCR_LED5_BLUE = 97,
        KCR_LED6_RED = 98,
        KCR_LED6_GREEN = 99,
        KCR_LED6_BLUE = 100,
        KCR_LED7_RED = 101,
        KCR_LED7_GREEN = 102,
        KCR_LED7_BLUE = 103,
        KCR_LED8_RED = 104,
        KCR_LED8_GREEN = 105,
        KCR_LED8_BLUE = 106,
        KCR_LED9_RED = 107,
        KCR_LED9_GREEN = 108,
        KCR_LED9_BLUE = 109,
        KCR_LED10_RED = 110,
        KCR_LED10_GREEN = 111,
        KCR_LED10_BLUE = 112,
        KCR_LED11_RED = 113,
        KCR_LED11_GREEN = 114,
        KCR_LED11_BLUE = 115,
    }
}
