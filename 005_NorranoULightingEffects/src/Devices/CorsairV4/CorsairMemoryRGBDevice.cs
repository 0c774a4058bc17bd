/*
 * Wraps the info of one memory module in the CorsairV4RGBDevice base. The provider creates one for
 * each module and each DRAM sub-device on a channel.
 */
namespace Norrano.ULightingEffects.Devices.CorsairV4
{
    /// <summary>
    /// Represents a Corsair-Memory-Device.
    /// </summary>
    internal class CorsairMemoryRGBDevice : CorsairV4RGBDevice<CorsairV4MemoryRGBDeviceInfo>
    {
        #region Constructors

        public CorsairMemoryRGBDevice(CorsairV4MemoryRGBDeviceInfo deviceInfo)
            : base(deviceInfo)
        { }
        #endregion
    }
}
