using System;
using System.Drawing;
using System.Collections.Generic;


namespace LedUsbDongle
{
    /// <summary>
    /// Class WaveObject
    /// </summary>
    public class WaveObject
    {
        /// <summary>
        /// Gets the direct. 0 : left-->right , 1 : right--> left
        /// </summary>
        /// <value>The direct.</value>
        public Int32 iDirect { get; private set; } //0 : left-->right , 1 : right--> left

        /// <summary>
        /// w Step
        /// </summary>
        public Int32 wStep { get; private set; } 
        /// <summary>
        /// The ary
        /// </summary>
        Byte[] ary = new byte[36];

        /// <summary>
        /// The lst wav color
        /// </summary>
        List<HSLObject> lstWavColor = new List<HSLObject>(12);

        /// <summary>
        /// Inits the data.
        /// </summary>
        /// <param name="Brightness_Lv">The brightness_ lv.</param>
        /// <param name="sp_lv">The sp_lv.</param>
        /// <param name="Direction">The direction.</param>
        /// <param name="_rgbCal"></param>
        public void Init_Data(Int32 Brightness_Lv, Int32 sp_lv, Int32 Direction, RGBCalibration _rgbCal)
        {
            // A direction of 0 runs left to right; any other value reverses the output.
            iDirect = Direction;
            // For speeds outside 0..5, wStep keeps its earlier value, which is 0 on a new object.
            switch (sp_lv)
            {
                case 0:
                case 1:
                    wStep = 1;
                    break;
                case 2:
                case 3:
                    wStep = 3;
                    break;
                case 4:
                case 5:
                    wStep = 5;
                    break;
            }
            if (lstWavColor.Count > 0)
                lstWavColor.Clear();
            int i = 0, hue = 0;
            // This builds twelve LEDs spaced 30 degrees apart in hue, which covers the whole
            // colour wheel once.
            while (i < 12)
            {
                var color = new HSLObject();
                color.Init_Obj(hue, (UInt32) Brightness_Lv, wStep, _rgbCal);

                lstWavColor.Add(color);
                i++;
                hue += 30;
            }
        }
        /// <summary>
        /// Gets the wave data.
        /// </summary>
        /// <returns>Byte[].</returns>
        public Byte[] GetWaveData()
        {
            for (int i = 0; i < 12; i++)
            {
                // Each LED takes three bytes, so 12 LEDs fill the 36-byte ary. Each call moves
                // every hue forward by wStep.
                Array.Copy(lstWavColor[i].GetColorArray(), 0, ary, i*3, 3);
            }

            if (iDirect != 0)
            {
                // Reversing all 36 bytes also reverses the byte order inside each LED, which is
                // unlike GetWaveData1, where each LED's bytes stay in order.
                Array.Reverse(ary);
            }
            return ary;
        }

        /// <summary>
        /// Gets the wave data1.
        /// </summary>
        /// <returns>Byte[].</returns>
        public Byte[] GetWaveData1()
        {
            if (iDirect == 0)
            {
                int indip = 0;
                for (int i = 0; indip < 12; indip++)
                {
                    var Data1 = lstWavColor[indip].GetColorArray();
                    Array.Copy(Data1, 0, ary, indip*3, 3);
                }
            }
            else
            {
                int indip = 11;
                // Here the LEDs are taken in reverse order, but the three bytes inside each LED
                // keep their order.
                for (int i = 0; i < 12; i++)
                {
                    var Data1 = lstWavColor[indip].GetColorArray();
                    Array.Copy(Data1, 0, ary, i*3, 3);
                    indip--;
                }
            }

            // The same array is returned on every call, so it is overwritten by the next call.
            return ary;
        }

        /// <summary>
        /// Gets the color array.
        /// </summary>
        /// <param name="color_count">The color_count.</param>
        /// <param name="cArray">The c array.</param>
        public void GetColorArray(Int32 color_count, ref Color[] cArray)
        {
            // color_count must not be more than 12 or than the length of cArray.
            for (int i = 0; i < color_count; i++)
            {
                cArray[i] = lstWavColor[i].GetColor(false);
            }
            if (iDirect == 1)
            {
                // This reverses the whole array, so if color_count is smaller than the array
                // length, the filled entries end up at the back.
                Array.Reverse(cArray);
            }
        }


    }
}
