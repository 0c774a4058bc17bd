// A stand-in for the outside UIEffect UI helper library (not the real library): the colour wheel
// that the lighting UIs draw and pick colours from. Hue runs round the wheel, the rim is the full
// colour and the centre is white.
using System;

namespace UIEffect
{
    public class WPF_Color_wheel
    {
        /// <summary>Hue in degrees (0..360), saturation and lightness in 0..1.</summary>
        public struct HSLColor
        {
            public double Hue;
            public double Saturation;
            public double Lightness;
            public byte Alpha;

            public HSLColor(System.Drawing.Color c)
            {
                Hue = c.GetHue();
                Saturation = c.GetSaturation();
                Lightness = c.GetBrightness();
                Alpha = c.A;
            }

            public HSLColor(double hue, double saturation, double lightness)
            {
                Hue = hue;
                Saturation = saturation;
                Lightness = lightness;
                Alpha = 255;
            }

            public System.Drawing.Color Color
            {
                get
                {
                    double q = Lightness < 0.5 ? Lightness * (1 + Saturation) : Lightness + Saturation - Lightness * Saturation;
                    double p = 2 * Lightness - q;
                    double h = (((Hue % 360) + 360) % 360) / 360.0;
                    return System.Drawing.Color.FromArgb(Alpha, Channel(p, q, h + 1.0 / 3), Channel(p, q, h), Channel(p, q, h - 1.0 / 3));
                }
            }

            static int Channel(double p, double q, double t)
            {
                if (t < 0) t += 1;
                if (t > 1) t -= 1;
                double v = t < 1.0 / 6 ? p + (q - p) * 6 * t : t < 0.5 ? q : t < 2.0 / 3 ? p + (q - p) * (2.0 / 3 - t) * 6 : p;
                return (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
            }
        }

        public System.Drawing.Bitmap Whelle_Bmp { get; private set; }

        public HSLColor Selected_Color = new HSLColor(System.Drawing.Color.White);

        public WPF_Color_wheel(int width, int height)
        {
            Whelle_Bmp = new System.Drawing.Bitmap(width, height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    HSLColor c;
                    Whelle_Bmp.SetPixel(x, y, Color_At(x + 0.5, y + 0.5, width, height, out c) ? c.Color : System.Drawing.Color.Transparent);
                }
        }

        /// <summary>The colour under point (x, y) of a wheel drawn w by h; false outside the wheel.</summary>
        static bool Color_At(double x, double y, double w, double h, out HSLColor c)
        {
            double r = Math.Min(w, h) / 2, dx = x - w / 2, dy = y - h / 2;
            double d = Math.Sqrt(dx * dx + dy * dy) / r;
            double hue = Math.Atan2(-dy, dx) * 180 / Math.PI;
            c = new HSLColor(hue < 0 ? hue + 360 : hue, 1, 1 - d / 2);
            return d <= 1;
        }

        /// <summary>Picks the colour under the point of the wheel shown w by h; false (no change) outside the wheel.</summary>
        public bool Get_Sel_Color(System.Windows.Point p, double w, double h)
        {
            HSLColor c;
            if (!Color_At(p.X, p.Y, w, h, out c))
                return false;
            Selected_Color = c;
            return true;
        }

        /// <summary>Where colour c sits on the wheel shown w by h; it becomes the selected colour.</summary>
        public System.Windows.Point Get_Color_Point(HSLColor c, double w, double h)
        {
            Selected_Color = c;
            double r = Math.Min(w, h) / 2 * Math.Min(1, Math.Max(0, 2 * (1 - c.Lightness)));
            if (c.Saturation == 0) r = 0;
            double a = c.Hue * Math.PI / 180;
            return new System.Windows.Point(w / 2 + r * Math.Cos(a), h / 2 - r * Math.Sin(a));
        }
    }
}
