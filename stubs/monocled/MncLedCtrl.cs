// Stand-in for the mono-LED controller driver (monocled.MncLedCtrl), not the real driver. The LED
// engine drives mono and IT8688 boards through it over I2C/GPIO; here it keeps the mode, colour and
// GPIO levels it was last given, which the run or test reads back.
namespace monocled
{
    public class MncLedCtrl
    {
        public const uint S_OK = 0;

        public int iManufacter;
        public uint uPid;
        public uint uChipId;
        public uint GpioPinConfigType;
        public int iGpioType;

        public int Mode = -1;
        public int Division = -1;
        public int Color;
        public int[] Gpio = new int[3];

        public uint SetMonoLedMode(int mode)
        {
            Mode = mode;
            return S_OK;
        }

        public uint SetLedMode_1(int division, int mode, int color)
        {
            Division = division;
            Mode = mode;
            Color = color;
            return S_OK;
        }

        public uint GPIO_Ctrl(int pin0, int pin1, int pin2)
        {
            Gpio = new[] { pin0, pin1, pin2 };
            return S_OK;
        }
    }
}
