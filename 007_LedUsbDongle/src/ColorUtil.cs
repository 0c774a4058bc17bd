/*
 * Converts between System.Drawing colors and HSL, with hue in degrees and saturation and lightness
 * as fractions. HSL2RGB gets each channel from the private QqhToRgb curve, sampled at three hues
 * 120 degrees apart.
 */
using System;
using System.Drawing;

namespace LedUsbDongle
{
    public static class ColorUtil
    {

        /// <summary>
        /// RGB -> HSL color space conversion
        /// </summary>
        /// <param name="_rgb">The rgb.</param>
        /// <param name="_h">The _h.</param>
        /// <param name="_s">The _s.</param>
        /// <param name="_l">The _l.</param>
        public static void RGB2HSL(Color _rgb, out double _h, out double _s, out double _l)
        {


            double R = _rgb.R / 255.0;
            double G = _rgb.G / 255.0;
            double B = _rgb.B / 255.0;
            double max = R;
            if (max < G) max = G;
            if (max < B) max = B;
            double min = R;
            if (min > G) min = G;
            if (min > B) min = B;
            double delta = max - min;

            _l = (max + min) / 2;
            // A gray has delta 0, so hue and saturation are set to 0, which also skips the
            // divisions by delta below.
            if (Math.Abs(delta) < 0.00001)
            {
                _s = 0;
                _h = 0;
            }
            else
            {
                #region _s
                if (_l < 0.5)
                    _s = (delta / (max + min));
                else
                    _s = (delta / (2 - max - min));
                #endregion
                #region _h
                double del_R = (max - R) / delta;
                double del_G = (max - G) / delta;
                double del_B = (max - B) / delta;
                // Hue comes from whichever channel is largest. For example, (0,0,255) gives 4 + 1
                // - 1 = 4, times 60 = 240, while magenta gives -60, which is shifted to 300.
                if (R == max)
                    _h = del_B - del_G;
                else if (G == max)
                    _h = 2 + del_R - del_B;
                else
                    _h = 4 + del_G - del_R;
                _h = _h * 60;
                if (_h < 0)
                    _h = _h + 360;
                #endregion
            }
        }

        public static System.Drawing.Color HSL2RGB(double _Hue, double _Sat, double _Light)
        {
            double temp1;
            // temp1 and temp2 are the largest and smallest channel values; L = 0.5 with S = 1
            // gives 1 and 0.
            if (_Light <= 0.5)
            {
                temp1 = _Light*(1 + _Sat);
            }
            else
            {
                temp1 = _Light + _Sat - _Light*_Sat;
            }
            double temp2 = 2*_Light - temp1;

            double temp3 = 120;
            var temp_t = new double[3];
            temp_t[0] = _Hue + temp3;
            temp_t[2] = _Hue - temp3;
            double t;
            double r, g, b;
            if (_Sat == 0)
            {
                r = g = b = _Light;
            }
            else
            {
                // Example: hue 30, S 1, L 0.5. Red sampled at 150 gives 1, green at 30 gives 0.5
                // and blue at -90 (wrapped to 270) gives 0, so the result is (255, 127, 0) after
                // truncation.
                t = QqhToRgb(temp2, temp1, temp_t[0]);
                r = t;

                t = QqhToRgb(temp2, temp1, _Hue);
                g = t;

                t = QqhToRgb(temp2, temp1, temp_t[2]);
                b = t;
            }

            var R = (int)(r * 255);
            var G = (int)(g * 255);
            var B = (int)(b * 255);

            return System.Drawing.Color.FromArgb(R, G, B);
        }

        /// <summary>
        /// The result ramps from q1 up to q2 over 0..60 degrees, holds q2 until 180, ramps back
        /// down until 240 and stays at q1 up to 360.
        /// </summary>
        private static double QqhToRgb(double q1, double q2, double hue)
        {
            if (hue > 360)
                hue -= 360;
            else if (hue < 0)
                hue += 360;


            if (hue < 60)
                return q1 + (q2 - q1)*hue/60;
            if (hue < 180)
                return q2;
            if (hue < 240)
                return (q1 + (q2 - q1)*(240 - (hue))/60.0);
            return q1;
        }


    }
}
