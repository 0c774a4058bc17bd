/*
 * Holds one color as three bytes, writing red, green and blue to the array positions named by
 * R_Cal, G_Cal and B_Cal. These default to green-red-blue order, and an RGBCalibration can
 * override them. The R, G, B and RGB_Val getters read back through the same indexes, so they
 * report logical channels, while GetArray hands out the array itself in device order. Brightness
 * scales each channel by the Bright_Percentage entry for a level from 0 to 9. myColorObj_Old works
 * the same way but keeps its indexes in public static fields and takes no calibration.
 */
using System;
using System.Drawing;

namespace LedUsbDongle
{
    public class myColorObj
    {


        /// <summary>
        /// G_Index;
        /// </summary>
        private Int32 G_Cal = 0;

        /// <summary>
        /// Example with the default indexes: after Set with (255,128,0) the array is {128,255,0}, R
        /// returns 255 and RGB_Val is 0xFF8000.
        /// </summary>
        public Byte R
        {
            get { return  RGB_Array[R_Cal]; }
        }

        public Byte G
        {
            get { return  RGB_Array[G_Cal]; }
        }

        public Byte B
        {
            get { return  RGB_Array[B_Cal]; }
        }

        public int RGB_Val
        {
            get { return RGB_Array[R_Cal] << 16 | RGB_Array[G_Cal] << 8 | RGB_Array[B_Cal]; } 
        }

        /// <summary>
        /// R_Index;
        /// </summary>
        private Int32 R_Cal = 1;

        /// <summary>
        /// B_Index;
        /// </summary>
        private Int32 B_Cal = 2;

        /// <summary>
        /// Indexes must be 0..2 and distinct. An index above 2 throws IndexOutOfRangeException, and
        /// two equal indexes make the later write replace the earlier channel.
        /// </summary>
        private Byte[] RGB_Array = new byte[3];
        /// <summary>
        /// Level 0 scales to 5% and level 9 to 100%.
        /// </summary>
        private Double[] Bright_Percentage = new Double[] {0.05, 0.1, 0.2, 0.3, 0.40, 0.6, 0.7, 0.8, 0.9, 1.00};


     

        /// <summary>
        /// Keeps the default indexes 1, 0, 2 and an all-zero color.
        /// </summary>
        public myColorObj()
        {

        }

        public myColorObj(byte _R, byte _G, byte _B, Int32 bri_Lv, RGBCalibration _Cal)
        {

            R_Cal = _Cal.R;
            G_Cal = _Cal.G;
            B_Cal = _Cal.B;


            // Out-of-range levels fall back to 9, which is full brightness. For example, _R = 200
            // at level 4 stores 200 × 0.4 = 80, truncated by the byte cast.
            if (bri_Lv < 0 || bri_Lv > 9)
            {
                bri_Lv = 9;

            }
            if (_R != 0)
            {
                var R = _R*Bright_Percentage[bri_Lv];
                RGB_Array[R_Cal] = (byte) R;
            }
            else
            {
                RGB_Array[R_Cal] = 0;
            }

            if (_G != 0)
            {
                var G = _G*Bright_Percentage[bri_Lv];
                RGB_Array[G_Cal] = (byte) G;
            }
            else
            {
                RGB_Array[G_Cal] = 0;
            }
            if (_B != 0)
            {
                var B = _B*Bright_Percentage[bri_Lv];
                RGB_Array[B_Cal] = (byte) B;
            }
            else
            {
                RGB_Array[B_Cal] = 0;
            }
        }

        /// <summary>
        /// The indexes are copied first so that Set writes to the calibrated positions.
        /// </summary>
        public myColorObj(System.Drawing.Color _color, RGBCalibration _Cal)
        {
            R_Cal = _Cal.R;
            G_Cal = _Cal.G;
            B_Cal = _Cal.B;


            Set(_color);
        }

        /// <summary>
        /// Leaves the color at zero; HSLObject fills it in later with Set.
        /// </summary>
        public myColorObj(RGBCalibration _Cal)
        {
            R_Cal = _Cal.R;
            G_Cal = _Cal.G;
            B_Cal = _Cal.B;
        }


        /// <summary>
        /// The caller gets the live buffer, so a later Set or SetBrightness changes the array it
        /// holds.
        /// </summary>
        public Byte[] GetArray()
        {
            return RGB_Array;
        }

        /// <summary>
        /// Scales the stored values in place, so calls compound: level 4 applied twice turns 200
        /// into 80 and then 32. Unlike the constructor, an out-of-range level leaves the color
        /// unchanged.
        /// </summary>
        public void SetBrightness(Int32 bright_level)
        {
            if (bright_level < 0 || bright_level > 9)
                return;
            var R = RGB_Array[R_Cal];
            if (R != 0)
            {
                var _R = R*Bright_Percentage[bright_level];

                RGB_Array[R_Cal] = (byte) _R;
            }

            var _G = RGB_Array[G_Cal];
            if (_G != 0)
            {

                var G = _G*Bright_Percentage[bright_level];
                RGB_Array[G_Cal] = (byte) G;
            }

            var _B = RGB_Array[B_Cal];
            if (_B != 0)
            {
                var B = _B*Bright_Percentage[bright_level];
                RGB_Array[B_Cal] = (byte) B;
            }
        }

        /// <summary>
        /// Copies the channels unscaled; brightness is applied only by the constructor or
        /// SetBrightness.
        /// </summary>
        public void Set(System.Drawing.Color _color)
        {
            RGB_Array[R_Cal] = _color.R;
            RGB_Array[G_Cal] = _color.G;
            RGB_Array[B_Cal] = _color.B;
        }
    }




    /// <summary>
    /// Class myColorObj_Old
    /// </summary>
    public class myColorObj_Old
    {
        /// <summary>
        /// G_Index;
        /// </summary>
        public static Int32 G_Cal = 0;

        /// <summary>
        /// The indexes are static, so changing them affects every myColorObj_Old instance at once,
        /// including what these getters return for colors already stored.
        /// </summary>
        public Byte R
        {
            get { return  RGB_Array[R_Cal]; }
        }

        public Byte G
        {
            get { return  RGB_Array[G_Cal]; }
        }

        public Byte B
        {
            get { return  RGB_Array[B_Cal]; }
        }

        public int RGB_Val
        {
            get { return RGB_Array[R_Cal] << 16 | RGB_Array[G_Cal] << 8 | RGB_Array[B_Cal]; } 
        }

        /// <summary>
        /// R_Index;
        /// </summary>
        public static Int32 R_Cal = 1;

        /// <summary>
        /// B_Index;
        /// </summary>
        public static Int32 B_Cal = 2;

        private Byte[] RGB_Array = new byte[3];
        private Double[] Bright_Percentage = new Double[] {0.05, 0.1, 0.2, 0.3, 0.40, 0.6, 0.7, 0.8, 0.9, 1.00};

        public myColorObj_Old()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="myColorObj_Old"/> class.
        /// </summary>
        public myColorObj_Old(byte _R, byte _G, byte _B, Int32 bri)
        {
            // Uses the same clamping and scaling as the calibrated constructor, but with the
            // shared static indexes.
            if (bri < 0 || bri > 9)
            {
                bri = 9;

            }
            if (_R != 0)
            {
                var R = _R*Bright_Percentage[bri];
                RGB_Array[R_Cal] = (byte) R;
            }
            else
            {
                RGB_Array[R_Cal] = 0;
            }

            if (_G != 0)
            {
                var G = _G*Bright_Percentage[bri];
                RGB_Array[G_Cal] = (byte) G;
            }
            else
            {
                RGB_Array[G_Cal] = 0;
            }
            if (_B != 0)
            {
                var B = _B*Bright_Percentage[bri];
                RGB_Array[B_Cal] = (byte) B;
            }
            else
            {
                RGB_Array[B_Cal] = 0;
            }
        }

        public myColorObj_Old(System.Drawing.Color _color)
        {
            Set(_color);
        }
        /// <summary>
        /// Gets the array.
        /// </summary>
        /// <returns>System.Byte[].</returns>
        public Byte[] GetArray()
        {
            return RGB_Array;
        }

        /// <summary>
        /// Sets the brightness.
        /// </summary>
        /// <param name="bright_level">The bright_level.</param>
        public void SetBrightness(Int32 bright_level)
        {
            if (bright_level < 0 || bright_level > 9)
                return;
            var R = RGB_Array[R_Cal];
            if (R != 0)
            {
                var _R = R*Bright_Percentage[bright_level];

                RGB_Array[R_Cal] = (byte) _R;
            }

            var _G = RGB_Array[G_Cal];
            if (_G != 0)
            {

                var G = _G*Bright_Percentage[bright_level];
                RGB_Array[G_Cal] = (byte) G;
            }

            var _B = RGB_Array[B_Cal];
            if (_B != 0)
            {
                var B = _B*Bright_Percentage[bright_level];
                RGB_Array[B_Cal] = (byte) B;
            }
        }

        /// <summary>
        /// Sets the specified _color.
        /// </summary>
        /// <param name="_color">The _color.</param>
        public void Set(System.Drawing.Color _color)
        {
            RGB_Array[R_Cal] = _color.R;
            RGB_Array[G_Cal] = _color.G;
            RGB_Array[B_Cal] = _color.B;
        }
    }



}
