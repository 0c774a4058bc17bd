using System.Drawing;

namespace Norrano.ULightingEffects.Utilities
{
    /// <summary>
    /// LedUsbDongle's colour conversions and event log, under the names this library uses.
    /// </summary>
    public static class ColorUtil
    {
        public static void RGB2HSL(Color rgb, out double h, out double s, out double l) => global::LedUsbDongle.ColorUtil.RGB2HSL(rgb, out h, out s, out l);

        public static Color HSL2RGB(double hue, double sat, double light) => global::LedUsbDongle.ColorUtil.HSL2RGB(hue, sat, light);
    }

    public static class LogFile
    {
        /// <summary>
        /// Entries of this library are written under its own event source.
        /// </summary>
        public static void IntialFileName() => global::LedUsbDongle.LogFile.m_Name = "Norrano.ULightingEffects";

        public static void wrLog(string log, bool bShowMsg = true) => global::LedUsbDongle.LogFile.wrLog(log, bShowMsg);
    }
}
