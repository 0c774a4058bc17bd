/*
 * Declares the MCU's shared state and its SMBus register map: the per-instance address, running
 * and scene flags, and the two DivisState objects. It also holds speed tables that are static and
 * so shared by every MCU instance, plus the register, command and result constants the SMBus
 * methods use. LED2 registers sit 0x10 above their LED1 counterparts.
 */
namespace LedLib2.LED_V4
{
    public partial class MCU
    {
        public byte m_MCUAddr;
        public bool bWhiteLightSupported;
        public bool m_bRunning;
        public bool m_bLED1DT3R_Changed;
        public bool m_Scene_D0;
        public bool m_bLED2DT3R_Changed;
        public bool m_Scene_D1;

        public DivisState Divis_0;
        public DivisState Divis_1;

        /// <summary>
        /// Only ever passed as the ref byte in write calls.
        /// </summary>
        private byte pNull;
        private byte def_LEDDT3R_HB;
        private bool LED1DT3R_Changed;
        private bool LED2DT3R_Changed;
        private bool WLED1_On;
        private bool WLED2_On;

        /// <summary>
        /// Static, so all instances share these tables. They start as three zeros and are indexed
        /// by (int)m_LedSpeed, and a zero entry makes the matching speed setter fail.
        /// </summary>
        public static int[] BreathSpeed = new int[3];
        public static int[] FlashSpeed = new int[3];
        public static int[] AutoSpeed = new int[3];
        public static LED_SPEED m_LedSpeed = LED_SPEED.Normal;

        public static int[] BreathSpeedWithVga = new int[3];
        public static int[] FlashSpeedWithVga = new int[3];
        /// <summary>
        /// Fallback values, used only when the matching WithVga entry is 0.
        /// </summary>
        public static int[] def_BreathSpeedWithVga = { 0x7F, 0xFC, 0x178 };
        public static int[] def_FlashSpeedWithVga = { 0x1d4c, 0x31BA, 0x4628 };
        public static int AutoSpeedWithVga = 0x118;
        public static int DFlashSpeed = 0xD00;
        public static bool bWithVga = false;
        private int m_brightness;

        internal const byte HTSTS = 0x00;
        internal const byte HTCTL = 0x02;
        internal const byte HTCMD = 0x03;
        internal const byte TRSLV = 0x04;
        internal const byte DATA0 = 0x05;

        // LED1
        internal const byte LED1PN = 0x00;
        internal const byte LED1MN = 0x01;
        internal const byte LED1CR = 0x02;
        internal const byte LED1FE1R = 0x03;
        internal const byte LED1FE2R = 0x04;
        internal const byte LED1FE3R = 0x05;
        internal const byte LED1DT1R_HB= 0x06;
        internal const byte LED1DT1R_LB = 0x07;
        internal const byte LED1DT2R_HB = 0x08;
        internal const byte LED1DT2R_LB = 0x09;
        internal const byte LED1DT3R_HB = 0x0A;
        internal const byte LED1DT3R_LB = 0x0B;
        internal const byte LED1PD1R = 0x0C;
        internal const byte LED1PD2R = 0x0D;
        internal const byte LED1NR = 0x0E;

        // LED2
        internal const byte LED2PN = 0x10;
        internal const byte LED2MN = 0x11;
        internal const byte LED2FE1R = 0x13;
        internal const byte LED2FE2R = 0x14;
        internal const byte LED2DT1R_HB = 0x16;
        internal const byte LED2DT1R_LB = 0x17;
        internal const byte LED2DT2R_HB = 0x18;
        internal const byte LED2DT2R_LB = 0x19;
        internal const byte LED2DT3R_HB = 0x1A;
        internal const byte LED2DT3R_LB = 0x1B;
        internal const byte LED2PD1R = 0x1C;
        internal const byte LED2PD2R = 0x1D;
        internal const byte LED2NR = 0x1E;

        internal const byte FWVER1_HB = 0x20;
        internal const byte FWVER1_LB = 0x21;
        internal const byte FWVER2_HB = 0x22;
        internal const byte FWVER2_LB = 0x23;

        /// <summary>
        /// Selects the register page: 0 for the control registers, 1 for the colour slots and
        /// blending records written by the fill methods.
        /// </summary>
        internal const byte PAGE_REG = 0xF0;

        internal const byte LED_STOP = 0x00;
        internal const byte LED_START = 0x01;

        internal const byte LED_ALL_START = 0x09;

        internal const byte ENABLE_BREATH = 0x01;
        internal const byte ENABLE_FLASH = 0x02;
        internal const byte ENABLE_BLENDING = 0x04;
        internal const byte SYNCLEDPA = 0x08;
        // error code
        internal const uint ERROR_SUCCESS = 0;
        /// <summary>
        /// Returned by most failure paths; the advanced Still, Breath and Beat setters return 1 on
        /// an empty list instead.
        /// </summary>
        internal const uint ERROR_INVALID_OPERATION = 0x10DD;
    }
}
