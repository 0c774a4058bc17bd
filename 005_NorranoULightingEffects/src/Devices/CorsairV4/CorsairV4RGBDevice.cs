namespace Norrano.ULightingEffects.Devices.CorsairV4
{
    using System;
    using System.Collections.Generic;
    using global::Norrano.ULightingEffects.Devices.CorsairV4.Native;

    public interface ICorsairV4DeviceProvider
    {
        bool IsInitialized { get; }
        IEnumerable<ICorsairV4RGBDevice> Devices { get; }
        bool Initialize(CorsairDeviceType deviceTypeMask = CorsairDeviceType.All, bool throwExceptions = false);
    }

    public interface ICorsairV4RGBDevice
    {
        CorsairDeviceType DeviceType { get; }
        IList<CorsairV4Led> Leds { get; }
        void Update();
    }

    public class CorsairV4SessionDetails
    {
        public CorsairV4SessionDetails()
        {
            ServerHostVersion = "0.0.0";
        }

        public CorsairV4SessionDetails(NmCorsairSessionDetails nativeDetails)
        {
            ServerHostVersion = nativeDetails.serverHostVersion.ToString();
        }

        public string ServerHostVersion { get; }
    }

    /// <summary>
    /// One device (or one channel device) of the service: its id and its span of LEDs.
    /// </summary>
    public class CorsairV4RGBDeviceInfo
    {
        public CorsairV4RGBDeviceInfo(NmCorsairDeviceInfo nativeInfo, int ledCount, int ledOffset)
            : this(nativeInfo, ledCount, ledOffset, nativeInfo.model)
        {
        }

        public CorsairV4RGBDeviceInfo(NmCorsairDeviceInfo nativeInfo, int ledCount, int ledOffset, string modelName)
        {
            DeviceId = nativeInfo.id;
            DeviceType = nativeInfo.type;
            LedCount = ledCount;
            LedOffset = ledOffset;
            Model = modelName;
        }

        public string DeviceId { get; }
        public CorsairDeviceType DeviceType { get; }
        public int LedCount { get; }
        public int LedOffset { get; }
        public string Model { get; }
    }

    /// <summary>
    /// A device whose LED colours are set in Leds and sent by Update.
    /// </summary>
    public class CorsairV4RGBDevice<TDeviceInfo> : ICorsairV4RGBDevice where TDeviceInfo : CorsairV4RGBDeviceInfo
    {
        public CorsairV4RGBDevice(TDeviceInfo deviceInfo)
        {
            DeviceInfo = deviceInfo;
            uint[] ids = CUESDK.CorsairGetLedIds(deviceInfo.DeviceId, deviceInfo.LedOffset + deviceInfo.LedCount);
            for (int i = deviceInfo.LedOffset; i < ids.Length; i++)
                Leds.Add(new CorsairV4Led { Id = ids[i] });
        }

        public TDeviceInfo DeviceInfo { get; }
        public CorsairDeviceType DeviceType => DeviceInfo.DeviceType;
        public IList<CorsairV4Led> Leds { get; } = new List<CorsairV4Led>();

        public void Update()
        {
            NmCorsairLedColor[] colors = new NmCorsairLedColor[Leds.Count];
            for (int i = 0; i < colors.Length; i++)
            {
                int color = Leds[i].Color;
                colors[i] = new NmCorsairLedColor { id = Leds[i].Id, r = (byte)(color >> 16), g = (byte)(color >> 8), b = (byte)color, a = 0xFF };
            }
            CUESDK.CorsairSetLedColors(DeviceInfo.DeviceId, colors);
        }
    }
}
