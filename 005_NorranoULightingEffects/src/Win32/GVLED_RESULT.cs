namespace Norrano.ULightingEffects.Win32
{
    /// <summary>
    /// Defines possible return codes: API call success, API call fail, LED device is unavailable.
    /// </summary>
    public enum GVLED_RESULT : uint
    {
        /// <summary>
        /// Zero means success, so code that treats any nonzero value as failure covers both FAIL
        /// and DEVICE_NOT_AVAILABLE.
        /// </summary>
        GV_LED_API_OK = 0x00000000,
        GV_LED_API_FAIL = 0x00000001,
        GV_LED_API_DEVICE_NOT_AVAILABLE = 0x00000002,
    }
}
