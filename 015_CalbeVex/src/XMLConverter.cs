/*
 * Holds a helper that captures the UI SynchronizationContext, plus WPF binding converters that
 * turn bound values into image paths, brushes, flags or opacity. Most converters cast the value to
 * string and parse it as an int. Unparsable text gives "", and a number not in the switch gives
 * that converter's default path. Dev_Pattern_Bg_Convert also uses ConverterParameter to choose a
 * file-name suffix. ConvertBack methods ignore their input and return fixed values, so these
 * bindings work one way only.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;

namespace CalbeVex
{
    public static class Adapter
    {
        /// <summary>
        /// Context captured by the first Initialize call that finds it set; Invoke and BeginInvoke
        /// use it, so Initialize must run on the UI thread before either is called.
        /// </summary>
        public static System.Threading.SynchronizationContext Dispacher { get; private set; }

        public static void Initialize()
        {
            // Only the first non-null capture is kept; later calls, even from other threads, do
            // not replace it.
            if (Dispacher == null)
            {
                Dispacher = System.Threading.SynchronizationContext.Current;
            }
        }

        /// <summary>
        /// Send runs the callback on the captured context and blocks until it finishes.
        /// </summary>
        public static void Invoke(System.Threading.SendOrPostCallback d, object state)
        {
            Dispacher.Send(d, state);
        }

        /// <summary>
        /// Post queues the callback on the captured context and returns at once.
        /// </summary>
        public static void BeginInvoke(System.Threading.SendOrPostCallback d, object state)
        {
            Dispacher.Post(d, state);
        }
    }

    public class EznodeBut_Content_Convert : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Maps an easy-mode number to an icon path, e.g. "3" gives "Images/EZico3.png". Some
        /// numbers reuse or skip icons: 6 gives EZico11, 19 gives EZico10, 28 gives EZico7. A
        /// non-string value fails the cast and throws, while null parses as nothing and returns "".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String Content_name = "";
            int mode = -1;
            if( int.TryParse((String)value,out mode)== true)
            {
                switch(mode)
                {
                    case 0:
                        Content_name = "Images/EZico0.png";//EZico0
                        break;
                    case 1:
                        Content_name = "Images/EZico1.png";//EZico1
                        break;
                    case 2:
                        Content_name = "Images/EZico2.png";//EZico2
                        break;
                    case 3:
                        Content_name = "Images/EZico3.png";//EZico3
                        break;
                    case 4:
                        Content_name = "Images/EZico4.png";//EZico4
                        break;
                    case 5:
                        Content_name = "Images/EZico5.png";//EZico5
                        break;
                    case 6:
                        Content_name = "Images/EZico11.png";//EZico11
                        break;
                    case 7:
                        Content_name = "Images/EZico7.png";//EZico7
                        break;
                    case 8:
                        Content_name = "Images/EZico8.png";//EZico8
                        break;
                    case 9:
                        Content_name = "Images/EZico9.png";//EZico9
                        break;
                    case 19:
                        Content_name = "Images/EZico10.png";//EZico10
                        break;
                    case 22:
                        Content_name = "Images/VDefault2.png";
                        break;
                    case 23:
                        Content_name = "Images/ColorStrobe.png";
                        break;
                    case 24:
                        Content_name = "Images/Droplet.png";
                        break;
                    case 25:
                        Content_name = "Images/ColorDroplet.png";
                        break;
                    case 26:
                        Content_name = "Images/Cascade.png";
                        break;
                    case 27:
                        Content_name = "Images/ColorCascade.png";
                        break;
                    case 28:
                        Content_name = "Images/EZico7.png";
                        break;
                    default:
                         Content_name = "Image/EZico1.png";
                        break;
                }
            }
            return Content_name;
        }

        /// <summary>
        /// Returns "" whatever is passed in; the binding is not meant to write back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String Content_name = "";
            return Content_name;
        }
    }

    public class Pattern_But_bg_Convert : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Maps a pattern number to a button icon: 1–9 use EZico with the same number, 10 uses
        /// EZico12. Anything else, including 0, uses the default.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String Img_name = "";
            int mode = -1;
            if (int.TryParse((String)value, out mode) == true)
            {
                switch (mode)
                {
                    case 1:
                        Img_name = "Images/EZico1.png";
                        break;
                    case 2:
                        Img_name = "Images/EZico2.png";
                        break;
                    case 3:
                        Img_name = "Images/EZico3.png";
                        break;
                    case 4:
                        Img_name = "Images/EZico4.png";
                        break;
                    case 5:
                        Img_name = "Images/EZico5.png";
                        break;
                    case 6:
                        Img_name = "Images/EZico6.png";
                        break;
                    case 7:
                        Img_name = "Images/EZico7.png";
                        break;
                    case 8:
                        Img_name = "Images/EZico8.png";
                        break;
                    case 9:
                        Img_name = "Images/EZico9.png";
                        break;
                    case 10:
                        Img_name = "Images/EZico12.png";
                        break;
                    default:
                        Img_name = "Image/EZico1.png";
                        break;
                }
            }
            return Img_name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String Content_name = "";
            return Content_name;
        }
    }
    public class EznodeBut_bg_Convert : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Maps a light-effect number 0–9 to its image; any other integer gives the Still image and
        /// non-numeric text gives "".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String Content_name = "";
            int mode = -1;
            if (int.TryParse((String)value, out mode) == true)
            {
                switch (mode)
                {
                    case 0:
                        Content_name = "Image/Light_Off.png";
                        break;
                    case 1:
                        Content_name = "Image/Light_Breath.png";
                        break;
                    case 2:
                        Content_name = "Image/Light_Beat.png";
                        break;
                    case 3:
                        Content_name = "Image/Light_Auto.png";
                        break;
                    case 4:
                        Content_name = "Image/Light_Still.png";
                        break;
                    case 5:
                        Content_name = "Image/Light_Flash.png";
                        break;
                    case 6:
                        Content_name = "Image/Light_Random Still.png";
                        break;
                    case 7:
                        Content_name = "Image/Light_Wave.png";
                        break;
                    case 8:
                        Content_name = "Image/Light_other.png";
                        break;
                    case 9:
                        Content_name = "Image/dflash.png";
                        break;
                    default:
                        Content_name = "Image/Light_Still.png";
                        break;
                }
            }
            return Content_name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String Content_name = "";
            return Content_name;
        }
    }
    
    public class Fill_Convert : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// The value must be a boxed double, since unboxing an int or string throws. Exactly 1.0
        /// gives a red brush; anything else gives null, so no fill is drawn.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SolidColorBrush Current_Effect = null;
            double mode = (double)value;
            
            if (mode == 1)
                Current_Effect=new SolidColorBrush(Colors.Red);
            return Current_Effect;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SolidColorBrush Current_Effect = null;

            Current_Effect = new SolidColorBrush(Colors.Red);
            return Current_Effect;
        }
    }
    public class Enabled_Convert : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Visible gives true; Hidden and Collapsed give false. A value that is not a Visibility
        /// throws on unboxing.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Boolean flag = false;
            Visibility Current_Effect =(Visibility)value;
            if(Current_Effect == System.Windows.Visibility.Visible)
                flag = true;
            return flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Boolean flag = false;
            return flag;
        }
    }


    public class Ext_Led_But_Convert : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// value[0] is a mode number and value[1] a boolean flag, both read through ToString. A
        /// true flag gives 0.5; a false flag with mode 1 gives 1; anything else gives 0.2. For
        /// example ("1","False") gives 1, ("1","True") gives 0.5, and ("0","False") gives 0.2.
        /// </summary>
        public object Convert(object[] value,Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Boolean flag = false;
            int mode = 0;
            double Current_Opacity = 0.2;
            try
            {
                if (Boolean.TryParse(value[1].ToString(), out flag) == true && int.TryParse(value[0].ToString(), out mode) == true)
                {
                    if (flag == true)
                        Current_Opacity = 0.5;
                    else if (mode == 1)
                    {
                        Current_Opacity = 1;
                    }
                }
            }
            catch (Exception )
            {

                // Covers a null entry, a null array or an array shorter than two, all of which
                // throw on indexing or ToString.
                Current_Opacity = 0.2;
            }
              
            return Current_Opacity;
        }
        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns two null entries, so nothing is written back to either source.
            object[] Test=new object[2];         
            return Test;
        }
    }


    public class Dev_But_Bg_Convert : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Maps a device-type number to a product picture; 9 reuses the cooler image of 2, and 8 or
        /// any unlisted number shows the motherboard image.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String Content_name = "";
            int mode = -1;
            if (int.TryParse((String)value, out mode) == true)
            {
                switch (mode)
                {
                    case 0:
                        Content_name = "Image/product_vga.png";
                        break;
                    case 1:
                        Content_name = "Image/product_dram.png";
                        break;
                    case 2:
                        Content_name = "Image/product_cooler.png";
                        break;
                    case 3:
                        Content_name = "Image/product_case.png";
                        break;
                    case 4:
                        Content_name = "Image/product_keyboard.png";
                        break;
                    case 5:
                        Content_name = "Image/product_mouse.png";
                        break;
                    case 6:
                        Content_name = "Image/product_headset.png";
                        break;
                    case 7:
                        Content_name = "Image/product_pad.png";
                        break;
                    case 9:
                        Content_name = "Image/product_cooler.png";
                        break;
                    default:
                        Content_name = "Image/product_mb.png";
                        break;
                }
            }
            return Content_name;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String Content_name = "";
            return Content_name;
        }
    }

    public class Dev_Pattern_Bg_Convert : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Builds the path in two steps: a base name from the bound number, then a suffix chosen by
        /// the integer in ConverterParameter. For example value "5" with parameter "1" gives
        /// "Image/rgb_icon_9-3.png". A parameter that is not an integer adds no suffix, leaving a
        /// name without ".png". ConverterParameter must be set, because a null parameter throws on
        /// ToString.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String Content_name = "";
            int mode = -1;
            if (int.TryParse((String)value, out mode) == true)
            {
                switch (mode)
                {
                    case 1:
                        Content_name = "Image/rgb_icon_5";
                        break;
                    case 2:
                        Content_name = "Image/rgb_icon_8";
                        break;
                    case 4:
                        Content_name = "Image/rgb_icon_3";
                        break;
                    case 5:
                        Content_name = "Image/rgb_icon_9";
                        break;
                    case 6:
                        Content_name = "Image/rgb_icon_10";
                        break;
                    case 7:
                        Content_name = "Image/rgb_icon_2";
                        break;
                    case 8:
                        Content_name = "Image/rgb_icon_14";
                        break;
                    case 9:
                        Content_name = "Image/rgb_icon_6";
                        break;
                    case 10:
                        Content_name = "Image/rgb_icon_13";
                        break;
                    case 11:
                        Content_name = "Image/rgb_icon_4";
                        break;
                    case 22://default
                        Content_name = "Image/rgb_icon_1";
                        break;
                    case 30:
                        Content_name = "Image/rgb_icon_11";
                        break;
                    case 31:
                        Content_name = "Image/rgb_icon_12";
                        break;
                    case 32:
                        Content_name = "Image/rgb_icon_7";
                        break;
                    case 24:
                        Content_name = "Image/ColorStrobe";
                        break;
                    case 25:
                        Content_name = "Image/Droplet";
                        break;
                    case 26:
                        Content_name = "Image/ColorDroplet";
                        break;
                    case 27:
                        Content_name = "Image/Cascade";
                        break;
                    case 28:
                        Content_name = "Image/ColorCascade";
                        break;
                    case 33:
                        Content_name = "Image/rgb_icon_10";
                        break;

                    default:
                        Content_name = "Image/rgb_icon_2";
                        break;

                }
                // Suffix choice: 0 gives -2, 1 gives -3, 2 gives -1, 3 gives -4, and any other
                // integer gives the plain ".png" file.
                int ZDirect = 0;
                if(int.TryParse(parameter.ToString(),out ZDirect) == true)
                {
                    switch (ZDirect)
                    {
                        case 0:
                            Content_name += "-2.png";
                            break;
                        case 1:
                            Content_name += "-3.png";
                            break;
                        case 2:
                            Content_name += "-1.png";
                            break;
                        case 3:
                            Content_name += "-4.png";
                            break;
                        default:
                            Content_name += ".png";
                            break;
                    }
                }
                   
            }
            // Non-numeric values skip both steps and return "".
            return Content_name;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String Content_name = "";
            return Content_name;
        }
    }
}
