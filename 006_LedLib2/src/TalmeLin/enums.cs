// Enums of LedLib2.TalmeLin with the members its callers use.
namespace LedLib2.TalmeLin
{
    /// <summary>
    /// Peripherals driven through the GvLed library.
    /// </summary>
    public enum GB_LED_Device
    {
        Unknown_Device,
        XC300W_Case,
        XC700W_Case,
        XH300_Headphone,
        XTC700_CpuCooler,
        XK700_Keyboard,
        XM300_Mouse,
        AC300W_Case,
        ATC700_CpuCooler,
        LED_PAD_P7,
        SELTEVIA_H5_Headphone,
        SELTEVIA_K7_Keyboard,
        SELTEVIA_K9_Keyboard,
        SELTEVIA_M2_Mouse,
        SELTEVIA_M3_Mouse,
        SELTEVIA_M5_Mouse
    }
}
