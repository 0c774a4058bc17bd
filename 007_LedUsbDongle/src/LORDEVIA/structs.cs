/*
 * Defines the element types of the arrays that the GHidApi.dll imports fill in with connected
 * devices and report lengths.
 */
using System;

namespace LedUsbDongle.LORDEVIA
{
    [Serializable]
    public struct Connected_Devices
    {
        public Int32 devNum;
        public McuDeviceType device;
    }

    [Serializable]
    public struct HID_ReportByteLengt
    {
        public UInt16 FeatureLength;
        public UInt16 InputReportLength;
        public UInt16 OutputReportLength;
    }
}
