/*
 * Serializable holder for the feature, input and output HID report lengths.
 */
using System;

namespace Norrano.ULightingEffects.IT8297
{
    [Serializable]
    public struct HID_ReportByteLengt
    {
        public ushort FeatureLength;
        public ushort InputReportLength;
        public ushort OutputReportLength;
    }
}
