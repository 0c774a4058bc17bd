/*
 * WPF binding converters that turn bound values into image paths, a brush, a bool or an opacity.
 * Each Convert parses the bound value and picks a result in a switch, often keyed on the EZcmd,
 * Sdk.DeviceIndex or Sdk.HWPID numbers. Unmatched input falls to a default, while unparsable input
 * usually yields an empty string. Dev_Pattern_Bg_Convert builds its path in two steps: a base name
 * from the value, then a suffix chosen by the ConverterParameter and, for parameter 3, by
 * CommUI.Get_AppCenter_Color(). Every ConvertBack returns a fixed value and ignores its input, so
 * these bindings only carry data from source to target.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data; 
using System.Windows.Media.Effects;  
using System.Globalization;
using System.Management;

namespace CalbeVex
{
    /// <summary>
    /// Maps a mode number, bound as a string, to an icon path under Images. A value that is not a
    /// string makes the cast throw InvalidCastException, and a null value fails TryParse.
    /// </summary>
    public class EznodeBut_Content_Convert: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String command = "";
            int iCmd = -1;

            // When parsing fails the switch is skipped and "" is returned, whereas a parsed number
            // with no case takes the default path. For example, "abc" gives "" and "999" gives the
            // default image.
            if( int.TryParse((String)value, out iCmd))
            switch(iCmd)
            {
                #region EZcmd = Mode List
                // The labels are EZcmd members cast to int, so the bound string must hold the
                // member's numeric value, not its name.
                case (int)EZcmd.Off:
                    command = "Images/EZico0.png";
                    break;
                case (int)EZcmd.Breath:
                    command = "Images/EZico1.png";
                    break;
                case (int)EZcmd.Beat:
                    command = "Images/EZico2.png";
                    break;
                case (int)EZcmd.Auto:
                    command = "Images/EZico3.png";
                    break;
                case (int)EZcmd.Still:
                    command = "Images/EZico4.png";
                    break;
                case (int)EZcmd.Flash:
                    command = "Images/EZico5.png";
                    break;
                case (int)EZcmd.RandomStill:
                    command = "Images/EZico11.png";
                    break;
                case (int)EZcmd.Wave:
                    command = "Images/EZico7.png";
                    break;
                case (int)EZcmd.Other:
                    command = "Images/EZico8.png";
                    break;
                #region  extra Mode
                case (int)EZcmd.Dynamic:
                    command = "Images/EZico9.png";
                    break;
                #endregion
                #endregion  
                #region 2017/12/05 TM Label
                 case (int)EZcmd.TM_Buzy:
                    command = "Images/EZico10.png";
                    break;
                #endregion 
                #region EZcmd - mode Icon
                case (int)EZcmd.SetDef_Pattern:
                    command = "Images/VDefault2.png";
                    break;
                case (int)EZcmd.ColorStrobe:
                    command = "Images/ColorStrobe.png";
                    break;
                case (int)EZcmd.Droplet:
                    command = "Images/Droplet.png";
                    break;
                case (int)EZcmd.ColorDroplet:
                    command = "Images/ColorDroplet.png";
                    break;
                case (int)EZcmd.Cascade:
                    command = "Images/Cascade.png";
                    break;
                case (int)EZcmd.ColorCascade:
                    command = "Images/ColorCascade.png";
                    break;
                // LoadPattern reuses the same icon file as Wave.
                case (int)EZcmd.LoadPattern:
                    command = "Images/EZico7.png";
                    break;
                #endregion
                // Any parsed number that is not one of the EZcmd members above ends here.
                default:
                    command = "Image/EZico1.png";
                    break;
            }
            return command;
        }

        /// <summary>
        /// This ignores its input and returns "", so a two-way binding would write an empty string
        /// back to its source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ""; 
        }

        
    }//End class EznodeBut_Content_Convert

    /// <summary>
    /// Maps pattern numbers 1 to 10, written as literals rather than EZcmd members, to icon paths.
    /// Zero, negatives and numbers above 10 take the default. For example, "6" gives
    /// "Images/EZico6.png".
    /// </summary>
    public class Pattern_But_bg_Convert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String command = "";
            int iCmd = -1;

            if( int.TryParse((String)value, out iCmd))
            switch(iCmd)
            {                
                case 1:
                    command = "Images/EZico1.png";
                    break;
                case 2:
                    command = "Images/EZico2.png";
                    break;
                case 3:
                    command = "Images/EZico3.png";
                    break;
                case 4:
                    command = "Images/EZico4.png";
                    break;
                case 5:
                    command = "Images/EZico5.png";
                    break;
                case 6:
                    command = "Images/EZico6.png";
                    break;
                case 7:
                    command = "Images/EZico7.png";
                    break;
                case 8:
                    command = "Images/EZico8.png";
                    break;
                #region  extra Mode
                case 9:
                    command = "Images/EZico9.png";
                    break;
                #endregion
                
                #region 2017/12/05 Pattern label
                 // Number 10 maps to EZico12.png, not to an EZico10 file.
                 case 10:
                    command = "Images/EZico12.png";
                    break;
               #endregion 
                default:
                    command = "Image/EZico1.png";
                    break;
            }
            return command;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ""; 
        }

    }//End class Pattern_But_bg_Convert

    /// <summary>
    /// Uses the same EZcmd keys as EznodeBut_Content_Convert but returns Image/Light_* backgrounds.
    /// Only the mode-list members from Off to Dynamic are handled. TM_Buzy, SetDef_Pattern and the
    /// other icon-only modes fall to the Still background.
    /// </summary>
    public class EznodeBut_bg_Convert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String command = "";
            int iCmd = -1;

            if( int.TryParse((String)value, out iCmd))
            switch(iCmd)
            {               

                #region EZcmd = Mode List
                case (int)EZcmd.Off:
                    command = "Image/Light_Off.png";
                    break;
                case (int)EZcmd.Breath:
                    command = "Image/Light_Breath.png";
                    break;
                case (int)EZcmd.Beat:
                    command = "Image/Light_Beat.png";
                    break;
                case (int)EZcmd.Auto:
                    command = "Image/Light_Auto.png";
                    break;
                case (int)EZcmd.Still:
                    command = "Image/Light_Still.png";
                    break;
                case (int)EZcmd.Flash:
                    command = "Image/Light_Flash.png";
                    break;
                case (int)EZcmd.RandomStill:
                    // This file name contains a space, so the image file on disk must keep it.
                    command = "Image/Light_Random Still.png";
                    break;
                case (int)EZcmd.Wave:
                    command = "Image/Light_Wave.png";
                    break;
                case (int)EZcmd.Other:
                    command = "Image/Light_other.png";
                    break;
                #region  extra Mode
                case (int)EZcmd.Dynamic:
                    command = "Image/dflash.png";
                    break;
                #endregion
                #endregion  
                default:
                    command = "Image/Light_Still.png";
                    break;
            }
            return command;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ""; 
        }

    }//End class EznodeBut_bg_Convert

    /// <summary>
    /// Returns a red brush when the bound number equals exactly 1, and null for any other number,
    /// so the target gets no brush.
    /// </summary>
    public class Fill_Convert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush=null;
            // Unboxing needs a boxed double. A boxed int, a string or null throws here instead of
            // being converted.
            double data = (double)value ;

            if(data == 1)
            {
               brush = new SolidColorBrush(Colors.Red); 
            }
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This returns a new red brush whatever the target holds.
            return new SolidColorBrush(Colors.Red);
        }
    }

    /// <summary>
    /// Turns a Visibility into a bool: Visible gives true, while Hidden and Collapsed give false. A
    /// value that is not a boxed Visibility throws on the unboxing cast.
    /// </summary>
    public class Enabled_Convert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool tempBool=false;

            if((Visibility)value == Visibility.Visible)
            {
               tempBool = true;
            }
            return tempBool;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }

    //2017/09/25 added for extend light button status
    public class Ext_Led_But_Convert : IMultiValueConverter
    {
        /// <summary>
        /// Expects value[0] to be an integer state and value[1] a bool flag, both read through
        /// ToString(). A true flag gives 0.5 whatever the state. A false flag with state 1 gives 1.
        /// Everything else gives 0.2. For example, {"1", "False"} gives 1.0, {"1", "True"} gives
        /// 0.5 and {"0", "False"} gives 0.2.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            bool IsEzModeSyncLabel;
            int main_data;
            double retOpacity = 0.2;
            try
            {
                // The && evaluates the bool first, so the int is only parsed once the flag parsed.
                // If either parse fails, the 0.2 default stands.
                if (bool.TryParse(value[1].ToString(), out IsEzModeSyncLabel) && int.TryParse(value[0].ToString(), out main_data)) 
                {
                    if(IsEzModeSyncLabel)
                    {
                        retOpacity = 0.5;
                    }
                    else
                    {
                        if (main_data == 1)
                        {
                            retOpacity = 1;
                        }
                    }
                }
            }
            catch(Exception)
            {
                // Fewer than two values (IndexOutOfRangeException) or a null element
                // (NullReferenceException from ToString) both end here with the dim opacity.
                retOpacity = 0.2;
            }
            return retOpacity;
        }

        /// <summary>
        /// This returns an array of two nulls and ignores the target value.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            return new object[2];
        }
    }

    /// <summary>
    /// Reads a comma-separated string. Field 0 is the device index, field 1 is a sub-ID for some
    /// device kinds, and field 3 holds model text for VGA. Any exception is caught and returns
    /// whatever path was set so far, which is "" because each index access comes before its
    /// assignment.
    /// </summary>
    public class Dev_But_Bg_Convert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String DevTypestr = "";
            int DevType_int = -1;
            try
            {
                // A non-string value throws InvalidCastException here, and a null value makes
                // Split throw NullReferenceException. Both are caught below and give "".
                string[] array_str = ((string)value).Split(',');
                // If field 0 is not an integer, no case runs and "" is returned.
                if (int.TryParse(array_str[0], out DevType_int))
                {
                    // The textual order of case labels does not affect matching, so the default in
                    // the middle still applies only when no label matches. Each label must be a
                    // distinct constant, so a DeviceIndex value equal to 18 or -1 would not
                    // compile.
                    switch (DevType_int)
                    {
                        case 18:
                            DevTypestr = "Image/Databyte.png";
                            break;
                        case ((int)Sdk.DeviceIndex.Power):
                            DevTypestr = "Image/Power1200_icon.png";
                            break;
                        // -1 and GB share a branch that reads field 1, and 72 selects the
                        // alternate image. For example, "-1,72" gives gamingbox2.png and "-1,x"
                        // gives gamingbox.png. A bare "-1" has no field 1, so the
                        // IndexOutOfRangeException is caught and "" is returned.
                        case -1:
                        case ((int)Sdk.DeviceIndex.GB):
                            // DevType_int is reused for field 1. The switch has already chosen its
                            // case, so overwriting it here does not change the branch.
                            if (int.TryParse(array_str[1], out DevType_int))
                            {
                                if (DevType_int == 72)
                                {
                                    DevTypestr = "Image/gamingbox2.png";
                                }
                                else
                                {
                                    DevTypestr = "Image/gamingbox.png";
                                }
                            }
                            else
                            {
                                DevTypestr = "Image/gamingbox.png";
                            }
                            break;
                        default:
                            DevTypestr = "Image/product_mb.png";
                            break;
                         case ((int)Sdk.DeviceIndex.VGA):
                            // Field 3 is searched only when there are exactly four fields. The
                            // search is a culture-sensitive IndexOf for the listed model text, and
                            // a match selects the VGA_W image.
                            if(array_str.Length == 4)
                            {
                                if(array_str[3].IndexOf("GV-N3080GAMINGOC WB-10GD") != -1)
                                {
                                     DevTypestr = "Image/VGA_W.png";
                                }
                                else
                                {
                                     DevTypestr = "Image/product_vga.png";
                                }
                            }
                            else
                            {
                                DevTypestr = "Image/product_vga.png";
                            }
                            break;
                        case ((int)Sdk.DeviceIndex.VGASLI):
                            DevTypestr = "Image/SLI.png";
                            break;
                        case ((int)Sdk.DeviceIndex.Keyboard):
                            DevTypestr = "Image/product_keyboard.png";
                            break;
                        case ((int)Sdk.DeviceIndex.Mouse):
                            DevTypestr = "Image/product_mouse.png";
                            break;
                        case ((int)Sdk.DeviceIndex.DRAM):
                            DevTypestr = "Image/product_dram.png";
                            break;
                        case ((int)Sdk.DeviceIndex.Headset):
                            DevTypestr = "Image/product_headset.png";
                            break;
                        case ((int)Sdk.DeviceIndex.Case):
                            DevTypestr = "Image/product_case.png";
                            break;
                        case ((int)Sdk.DeviceIndex.Fanbox):
                            DevTypestr = "Image/product_fanbox.png";
                            break;
                        case ((int)Sdk.DeviceIndex.Cooler):
                            DevTypestr = "Image/product_cooler.png";
                            break;
                        case ((int)Sdk.DeviceIndex.Pad):
                            DevTypestr = "Image/product_pad.png";
                            break;
                        case ((int)Sdk.DeviceIndex.Monitor):
                            DevTypestr = "Image/Device_monitor.png";
                            break;
                        case ((int)Sdk.DeviceIndex.M2SSD):
                            // For M2SSD, a field 1 of 59 selects m2ssd.png. Any other number, or
                            // text that does not parse, selects m2ssd2.png. A missing field 1
                            // throws and gives "".
                            if (int.TryParse(array_str[1], out DevType_int))
                            {
                                if (DevType_int == 59)
                                {
                                    DevTypestr = "Image/m2ssd.png";
                                }
                                else
                                {
                                    DevTypestr = "Image/m2ssd2.png";
                                }
                            }
                            else
                            {
                                DevTypestr = "Image/m2ssd2.png";
                            }
                            break;
                        case ((int)Sdk.DeviceIndex.PCIESSD):
                            // For PCIESSD, field 1 is compared with three Sdk.HWPID values, and
                            // any other ID falls to pciessd2.png.
                            if (int.TryParse(array_str[1], out DevType_int))
                            {
                                switch(DevType_int)
                                {
                                    case (int)Sdk.HWPID.PciessdPID_Adata:
                                         DevTypestr = "Image/pciessd.png";
                                         break;
                                    case (int)Sdk.HWPID.PciessdPID_Jmicron:
                                         DevTypestr = "Image/JMICRON.png";
                                         break;
                                    case (int)Sdk.HWPID.PciessdPID_Flexm:
                                         DevTypestr = "Image/FLEXM.png";
                                         break;
                                    default:
                                         DevTypestr = "Image/pciessd2.png";
                                         break;
                                }
                            }
                            else
                            {
                                DevTypestr = "Image/pciessd2.png";
                            }
                            break;
                        case ((int)Sdk.DeviceIndex.USBModule):
                            DevTypestr = "Image/usbmodule.png";
                            break;
                        case ((int)Sdk.DeviceIndex.VGA2FanHeaderMB):
                            DevTypestr = "Image/vga2fan.png";
                            break;
                        case ((int)Sdk.DeviceIndex.ALLINON):
                            DevTypestr = "Image/waio.png";
                            break;
                    }                  
                }
            }
            catch (Exception)
            {
            }
            // Returns "" when field 0 does not parse, when the index matches no label (which
            // cannot happen because a default exists), or when an exception occurred before
            // assignment.
            return DevTypestr;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "";
        }

    }//End class Dev_But_Bg_Convert

    /// <summary>
    /// Builds a pattern image path in two steps: the value chooses an extension-less base name, and
    /// the ConverterParameter chooses a suffix that includes ".png". For example, value "6" with
    /// parameter 1 gives "Image/rgb_icon_10-3.png". A value that is not an integer gives "".
    /// </summary>
    public class Dev_Pattern_Bg_Convert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String DevPatheStr = "";
            String str_buf = "";
            int DevPathe_int = -1;
            if (int.TryParse((string)value, out DevPathe_int))
            {
                switch (DevPathe_int)
                {
                    case 1:
                        DevPatheStr = "Image/rgb_icon_5";
                        break;
                    case 2:
                        DevPatheStr = "Image/rgb_icon_8";
                        break;
                    case 4:
                        DevPatheStr = "Image/rgb_icon_3";
                        break;
                    case 5:
                        DevPatheStr = "Image/rgb_icon_9";
                        break;
                    // Several unrelated pattern numbers share the rgb_icon_10 base, so changing
                    // this file affects all six.
                    case 6:
                    case 33:
                    case 36:
                    case 37:
                    case 43:
                    case 60:
                        DevPatheStr = "Image/rgb_icon_10";
                        break;
                    case 8:
                        DevPatheStr = "Image/rgb_icon_14";
                        break;
                    case 9:
                        DevPatheStr = "Image/rgb_icon_6";
                        break;
                    case 10:
                        DevPatheStr = "Image/rgb_icon_13";
                        break;
                    case 11:
                        DevPatheStr = "Image/rgb_icon_4";
                        break;
                    case 22:
                        DevPatheStr = "Image/rgb_icon_1";
                        break;
                    case 30:
                        DevPatheStr = "Image/K2_icon";
                        break;
                    case 31:
                        DevPatheStr = "Image/K1_icon";
                        break;
                    case 32:
                        DevPatheStr = "Image/rgb_icon_7";
                        break;
                    case 24:
                        DevPatheStr = "Image/ColorStrobe";
                        break;
                    case 25:
                        DevPatheStr = "Image/Droplet";
                        break;
                    case 26:
                        DevPatheStr = "Image/ColorDroplet";
                        break;
                    case 27:
                        DevPatheStr = "Image/Cascade";
                        break;
                    case 28:
                        DevPatheStr = "Image/ColorCascade";
                        break;
                    case 40:
                        DevPatheStr = "Image/VGA1_icon";
                        break;
                    case 39:
                        DevPatheStr = "Image/VGA3_icon";
                        break;
                    case 44:
                        DevPatheStr = "Image/VGA4_icon";
                        break;
                    case 38:
                    case 51:
                        DevPatheStr = "Image/VGA5_icon";
                        break;
                    case 41:
                        DevPatheStr = "Image/VGA0_icon";
                        break;
                    case 45:
                        DevPatheStr = "Image/mode01_icon";
                        break;
                    case 46:
                        DevPatheStr = "Image/mode02_icon";
                        break;
                    #region  extra GB mode bg 
                    // 47, 48 and 49 reuse base names already used by 41, 40 and 10, so only the
                    // number differs.
                    case 47:
                        DevPatheStr = "Image/VGA0_icon";
                        break;
                    case 48:
                        DevPatheStr = "Image/VGA1_icon";
                        break;
                    case 49:
                        DevPatheStr = "Image/rgb_icon_13";
                        break;
                    case 55:
                        DevPatheStr = "Image/TraceIcon";
                        break;
                    #endregion 
                    
                    case 42:
                    case 50:
                    case 66:
                        DevPatheStr = "Image/VGA2_icon";
                        break;
                    // Any parsed number without a label, including 0, 3 and 7, uses rgb_icon_2.
                    default:
                        DevPatheStr = "Image/rgb_icon_2";
                        break;

                }
                // parameter - 0: NO , 1:LISTBOX select , 2: Arrow 
                int iparameter = -1;
                // parameter.ToString() is called with no null check or catch, so the binding must
                // supply a ConverterParameter. If the parameter is not an integer, the base name
                // is returned without suffix or extension.
                if (int.TryParse(parameter.ToString(), out iparameter))
                {
                    switch (iparameter)
                    {
                        case 0:
                            str_buf = "-2.png";
                            break;
                        case 1:
                            str_buf = "-3.png";
                            break;
                        case 2:
                            str_buf = "-1.png";
                            break;
                        // For parameter 3, pattern 8 takes "-1" and patterns 24 to 28 take "-4".
                        // All others take a suffix from the app-center color, where 0 to 3 map to
                        // -5, -4, -7 and -6. Any other color leaves str_buf empty, and the path
                        // has no extension. For example, value "45" with color 2 gives
                        // "Image/mode01_icon-7.png".
                        case 3:
                            if(DevPathe_int == 8 )
                            {
                                str_buf = "-1.png";
                            }
                            else if (DevPathe_int >= 24 && DevPathe_int <= 28)
                            {
                                str_buf = "-4.png";
                            }
                            else
                            {
                                switch(CommUI.Get_AppCenter_Color())
                                {
                                    case 0:
                                        str_buf = "-5.png";
                                        break;
                                    case 1:
                                         str_buf = "-4.png";
                                         break;
                                    case 2:
                                         str_buf = "-7.png";
                                         break;
                                    case 3:
                                         str_buf = "-6.png";
                                         break;                                        
                                }
                            }
                            break;
                        default:
                            // Integer parameters other than 0 to 3 get a plain ".png", with no
                            // variant suffix.
                            str_buf = ".png";
                            break;
                    }
                    // The suffix always carries the extension, so the base names above must never
                    // include one.
                    DevPatheStr = DevPatheStr + str_buf;
                }
            }
            return DevPatheStr;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "";
        }

    }//End class Dev_Pattern_Bg_Convert

}//End CalbeVex
