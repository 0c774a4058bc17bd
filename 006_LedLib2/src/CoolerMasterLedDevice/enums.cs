// Enums of LedLib2.CoolerMasterLedDevice with the members its callers use.
namespace LedLib2.CoolerMasterLedDevice
{
    /// <summary>
    /// Device slots 0..9 of the keyboard/mouse SDK.
    /// </summary>
    public enum CM_LED_Device
    {
        DEV_MKeys_L,
        DEV_MKeys_S,
        DEV_MKeys_L_White,
        DEV_MKeys_M_White,
        DEV_MMouse_L,
        DEV_MMouse_S,
        DEV_MKeys_M,
        DEV_MKeys_S_White,
        DEV_MM520,
        DEV_MM530
    }

    /// <summary>
    /// Keyboard/mouse LED modes.
    /// </summary>
    public enum CM_LED_Mode
    {
        Still,
        Cycle
    }

    /// <summary>
    /// SDK effect index.
    /// </summary>
    public enum EFF_INDEX
    {
        EFF_BREATH_CYCLE = 2
    }
}
