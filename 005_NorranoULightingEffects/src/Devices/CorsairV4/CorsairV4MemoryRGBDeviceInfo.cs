/*
 * Carries a memory module's info by passing the native info, LED count and LED offset, optionally
 * with a model name, to CorsairV4RGBDeviceInfo.
 */
namespace Norrano.ULightingEffects.Devices.CorsairV4
{
    using global::Norrano.ULightingEffects.Devices.CorsairV4.Native;

    /// <summary>
    /// Represents a basic information of a corsair USB-Device.
    /// </summary>
    public class CorsairV4MemoryRGBDeviceInfo : CorsairV4RGBDeviceInfo
    {
        #region Constructors

        #region initialization
        internal CorsairV4MemoryRGBDeviceInfo(NmCorsairDeviceInfo nativeInfo, int ledCount, int ledOffset)
            : base(nativeInfo, ledCount, ledOffset)
        { }

        /// <summary>
        /// The provider uses this form with "DRAM" for channel sub-devices and the shorter form for
        /// modules it finds directly.
        /// </summary>
        internal CorsairV4MemoryRGBDeviceInfo(NmCorsairDeviceInfo nativeInfo, int ledCount, int ledOffset, string modelName)
            : base(nativeInfo, ledCount, ledOffset, modelName)
        { }
        #endregion initialization
        #endregion
    }
}
