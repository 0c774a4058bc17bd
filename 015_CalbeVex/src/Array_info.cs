/*
 * Holds the settings for an LED array display and turns them into library values. Convert_To_Lib
 * casts the stored pattern and picture numbers to LedLib2 enums, maps the speed step to a Timer
 * value and scales both packed colours by a brightness factor. Get_Array_Data loads the text lines
 * of the picture chosen by an ArrayPattern from an embedded resource into Array_str and reads the
 * grid height and width from its header line. Neither method reads what the other one produces, so
 * they can run in either order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CalbeVex
{
    public class Array_info
    {
        /// <summary>
        /// Lines of the last picture loaded by Get_Array_Data; the list is cleared only once the
        /// resource has opened, so a failed load keeps the previous picture.
        /// </summary>
        public List<string> Array_str = new List<string>();
        /// <summary>
        /// Col and Row come from the W= and H= values of a picture header. They keep their old
        /// values when no header line is found and become 0 when the two characters after the key
        /// are not a number.
        /// </summary>
        public int Col;
        public int Row;
        /// <summary>
        /// FR and BR are packed ARGB colours; Convert_To_Lib expands them into ForeGround and
        /// BackGround.
        /// </summary>
        public uint FR;
        public uint BR;
        /// <summary>
        /// Converted through byte to an ArrayPattern in Convert_To_Lib, so only its low 8 bits
        /// count.
        /// </summary>
        public int Current_Array_Pic = 0;
        public bool Array_Support = false;
        public int Array_Pattern;
        /// <summary>
        /// Array_Bri and Array_Spd are steps from 0 to 9 and both default to 8. Any value outside 0
        /// to 9 takes the default branch of its switch in Convert_To_Lib.
        /// </summary>
        public int Array_Bri = 8;
        public int Array_Spd = 8;
        public LedLib2.LedArrayMode LedArrayMode;
        public LedLib2.IT8295.ArrayPattern ArrayPattern;
        public System.Drawing.Color ForeGround;
        public System.Drawing.Color BackGround;
        /// <summary>
        /// Set from Array_Spd by Convert_To_Lib; it stays at 10000 until that method runs.
        /// </summary>
        public int Timer = 10000;
        /// <summary>
        /// Recomputes LedArrayMode, ArrayPattern, Timer, ForeGround and BackGround from the public
        /// fields each time, so call it after those fields are set.
        /// </summary>
        public void Convert_To_Lib()
        {
            LedArrayMode = (LedLib2.LedArrayMode)Array_Pattern;
            ArrayPattern = (LedLib2.IT8295.ArrayPattern)((byte)Current_Array_Pic);
            ForeGround = System.Drawing.Color.FromArgb((int)FR);
            // Each speed step lowers Timer by 1000, from 10000 at step 0 to 1000 at step 9; the
            // default step 8 gives 2000. An out-of-range step gives 10000, the same as step 0.
            switch (Array_Spd)
            {
                case 0:
                    Timer = 10000;
                    break;
                case 1:
                    Timer = 9000;
                    break;
                case 2:
                    Timer = 8000;
                    break;
                case 3:
                    Timer = 7000;
                    break;
                case 4:
                    Timer = 6000;
                    break;
                case 5:
                    Timer = 5000;
                    break;
                case 6:
                    Timer = 4000;
                    break;
                case 7:
                    Timer = 3000;
                    break;
                case 8:
                    Timer = 2000;
                    break;
                case 9:
                    Timer = 1000;
                    break;
                default:
                    Timer = 10000;
                    break;
            }
            double T_value;
            // Brightness step n gives a factor of (n + 1) / 100, so step 0 is 1% and step 9 is
            // 10%. Any other value gives 20%, which is brighter than every listed step.
            switch (Array_Bri)
            {
                case 0:
                    T_value = 0.01;
                    break;
                case 1:
                    T_value = 0.02;
                    break;
                case 2:
                    T_value = 0.03;
                    break;
                case 3:
                    T_value = 0.04;
                    break;
                case 4:
                    T_value = 0.05;
                    break;
                case 5:
                    T_value = 0.06;
                    break;
                case 6:
                    T_value = 0.07;
                    break;
                case 7:
                    T_value = 0.08;
                    break;
                case 8:
                    T_value = 0.09;
                    break;
                case 9:
                    T_value = 0.1;
                    break;
                default:
                    T_value = 0.2;
                    break;
            }
            // Each channel is multiplied by the factor and truncated toward zero; for example, R
            // 150, G 50, B 10 at step 4 (0.05) becomes 7, 2, 0.
            double R, G, B;

            R = ForeGround.R * T_value;
            G = ForeGround.G * T_value;
            B = ForeGround.B * T_value;
            int r, g, b;
            r = (int)R;
            g = (int)G;
            b = (int)B;
            // The three-argument FromArgb sets alpha to 255, so the alpha byte of FR is dropped.
            ForeGround = System.Drawing.Color.FromArgb(r, g, b);

            // The background is scaled the same way, with the same factor.
            BackGround = System.Drawing.Color.FromArgb((int)BR);
            R = BackGround.R * T_value;
            G = BackGround.G * T_value;
            B = BackGround.B * T_value;
            r = (int)R;
            g = (int)G;
            b = (int)B;
            BackGround = System.Drawing.Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Returns this instance so the call can be chained. Any exception is swallowed, and the
        /// fields keep whatever was read before it.
        /// </summary>
        public Array_info Get_Array_Data(LedLib2.IT8295.ArrayPattern Pic_Pattern)
        {
            string PIC_data;
            string IsEnd = "";
            try
            {
                // Pattern_1 to Pattern_6 select a1.txt to a6.txt; any other value falls back to
                // a0.txt.
                switch (Pic_Pattern)
                {
                    case LedLib2.IT8295.ArrayPattern.Pattern_1:
                        PIC_data = "a1.txt";
                        break;
                    case LedLib2.IT8295.ArrayPattern.Pattern_2:
                        PIC_data = "a2.txt";
                        break;
                    case LedLib2.IT8295.ArrayPattern.Pattern_3:
                        PIC_data = "a3.txt";
                        break;
                    case LedLib2.IT8295.ArrayPattern.Pattern_4:
                        PIC_data = "a4.txt";
                        break;
                    case LedLib2.IT8295.ArrayPattern.Pattern_5:
                        PIC_data = "a5.txt";
                        break;
                    case LedLib2.IT8295.ArrayPattern.Pattern_6:
                        PIC_data = "a6.txt";
                        break;
                    default:
                        PIC_data = "a0.txt";
                        break;
                }
                // The resource name joins the namespace, the Arraydata folder and the file name
                // with dots. A missing resource gives a null stream, the StreamReader constructor
                // throws, and the catch below hides the error.
                var stream = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("CalbeVex.Arraydata." + PIC_data));
                Array_str.Clear();
                while (stream.Peek() != -1)
                {
                    Array_str.Add(stream.ReadLine());
                    IsEnd = (Array_str.Last());
                    // A line holding the header marker carries the size: exactly two characters
                    // after H= become Row and two after W= become Col, so H=16 W=32 gives Row 16
                    // and Col 32. The header line itself also stays in Array_str.
                    if (IsEnd.IndexOf("[KUSO ANSI EDITOR") != -1)
                    {
                        int T1_index = IsEnd.IndexOf("H=");
                        int T2_index = IsEnd.IndexOf("W=");
                        string Row_str = IsEnd.Substring(T1_index + 2, 2);
                        string Col_str = IsEnd.Substring(T2_index + 2, 2);
                        int.TryParse(Row_str, out Row);
                        int.TryParse(Col_str, out Col);
                    }
                }
            }
            catch (System.Exception)
            {

            }
            return this;
        }
    }
}
