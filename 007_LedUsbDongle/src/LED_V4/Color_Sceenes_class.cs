using System;

namespace LedUsbDongle.LED_V4
{
    /// <summary>
    /// One colour scene of an advanced effect: colour, speed and brightness (the same shape as
    /// LedLib2.LED_V4.Color_Sceenes_class, which this part cannot reference).
    /// </summary>
    public class Color_Sceenes_class
    {
        public UInt32 Color;
        public int Bri;
        public int Speed;
    }
}
