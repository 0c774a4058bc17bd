// Enums of LedLib2.CreativeLedDevice with the members its callers use.
namespace LedLib2.CreativeLedDevice
{
    /// <summary>
    /// Keyboard/mouse devices.
    /// </summary>
    public enum CR_LED_Device
    {
        DEV_K08,
        DEV_M04
    }

    /// <summary>
    /// Keyboard/mouse LED modes.
    /// </summary>
    public enum CR_LED_Mode
    {
        Still,
        Pulse,
        Unknown
    }
}
