/*
 * Produces fully saturated colors whose hue moves by a fixed step after each call, for
 * color-cycling effects. Init_Obj sets the start hue, a brightness level clamped to 9 and the
 * step. GetColor and GetColorArray return the current hue's color, then add the step and wrap at
 * 360. GetColorArray needs the cobj created by the four-argument Init_Obj.
 */
using System;
using System.Drawing;

namespace LedUsbDongle
{
    public class HSLObject
    {
        /// <summary>
        /// Lightness is half the entry, so level 9 gives 0.5, the brightest fully saturated color,
        /// and level 0 gives 0.05.
        /// </summary>
        static Double[] Brightness = new double[] {0.1, 0.2, 0.30, 0.40, 0.50, 0.60, 0.70, 0.80, 0.9, 1.0};

        /// <summary>
        /// light2 and step2 serve only GetColor(true); a Step of 5 gives step2 = 0.05.
        /// </summary>
        double light2 = 0.5;
        double step2  = 1.0;

        /// <summary>
        /// Gets the i step.
        /// </summary>
        /// <value>The i step.</value>
        private Int32 iStep { get; set; }

        /// <summary>
        /// Gets the i lightness.
        /// </summary>
        /// <value>The i lightness.</value>
        private Double Lightness { get; set; }

        /// <summary>
        /// Gets the i hue.
        /// </summary>
        /// <value>The i hue.</value>
        private Double Hue { get; set; }

        private UInt32 bri_lv { get; set; }

        myColorObj cobj;

        /// <summary>
        /// Initializes a new instance of the <see cref="HSLObject"/> class.
        /// </summary>
        /// <param name="start_hue">The start_hue.</param>
        /// <param name="Bri_Lv">The bri_ lv.</param>
        /// <param name="Step">The step.</param>
        /// <param name="_rgbCal"></param>
        public void Init_Obj(Double start_hue, UInt32 Bri_Lv, Int32 Step, RGBCalibration _rgbCal)
        {
            cobj = new myColorObj(_rgbCal);
            Hue = start_hue;
            if (Bri_Lv > 9)
                Bri_Lv = 9;
            bri_lv = Bri_Lv;
            Lightness = 0.5*Brightness[Bri_Lv];
            iStep = Step;
            step2 = 0.01*Step;
        }

        /// <summary>
        /// This overload leaves cobj as it was, so GetColorArray returns three zero bytes unless
        /// the other overload has run on this instance.
        /// </summary>
        public void Init_Obj(Double start_hue, UInt32 Bri_Lv, Int32 Step)
        {
            Hue = start_hue;
            if (Bri_Lv > 9)
                Bri_Lv = 9;
            bri_lv = Bri_Lv;
            Lightness = 0.5*Brightness[Bri_Lv];
            iStep = Step;
            step2 = 0.01*Step;
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <returns>Color.</returns>
        public Color GetColor()
        {


            Double Lit = 0.0;

            // Blue hues get a factor above 0.5: 0.55 × 1.0 at level 9, and 0.65 × 0.3 = 0.195
            // instead of 0.15 at level 2.
            if (Hue > 220 && Hue < 261)
            {
                if (bri_lv < 4)
                    Lit = 0.65*Brightness[bri_lv];
                else if (bri_lv > 3 && bri_lv < 7)
                    Lit = 0.60*Brightness[bri_lv];
                else
                    Lit = 0.55*Brightness[bri_lv];
            }
            else
            {
                Lit = Lightness;
            }

            var _color = ColorUtil.HSL2RGB(Hue, 1.0, Lit);
            Hue += iStep;
            // Hue wraps back below 360 once it reaches or passes 360.
            if (Hue >= 360)
                Hue %= 360;
            return _color;
        }

        /// <summary>
        /// A call written as GetColor() binds to the parameterless overload, so this one runs only
        /// when an argument is given.
        /// </summary>
        public Color GetColor(bool bPatchBlue = false)
        {


            Double Lit = 0.0;

            if (bPatchBlue)
            {
                if (Hue > 219 && Hue < 241)
                {
                    // light2 carries over between calls. With step2 at 0.05 it gives 0.55, then
                    // 0.6 and so on while the hue stays in this band; it falls in the next band
                    // and is reset to 0.5 outside both.
                    Lit = light2 += step2;

                }
                else if (Hue > 240 && Hue < 261)
                {
                    Lit = light2 -= step2;
                }
                else
                {
                    Lit = Lightness;
                    light2 = 0.5;
                }
            }
            else
            {
                Lit = Lightness;
            }

            var _color = ColorUtil.HSL2RGB(Hue, 1.0, Lit);
            Hue += iStep;
            if (Hue >= 360)
                Hue %= 360;
            return _color;
        }

        /// <summary>
        /// Gets the color array.
        /// </summary>
        /// <returns>System.Byte[].</returns>
        public byte[] GetColorArray()
        {
            if (cobj != null)
            {
                var _color = ColorUtil.HSL2RGB(Hue, 1.0, Lightness);

                // The returned array is cobj's own buffer, laid out by the calibration indexes and
                // rewritten by the next call.
                cobj.Set(_color);

                var rary = cobj.GetArray();
                Hue += iStep;
                if (Hue >= 360)
                    Hue %= 360;
                return rary;
            }
            else
                return new byte[3];
        }
    }
}
