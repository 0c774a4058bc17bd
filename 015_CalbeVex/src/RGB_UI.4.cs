/*
 * Builds and refreshes the advanced lighting view: it loads per-area and external-LED profiles
 * from XML into Area_info and ExtArea_info, paints motherboard area buttons, fan-box LED buttons
 * and a device preview button with each pattern's solid or linear brush, and handles the clicks
 * that select an area or fan LED. These methods share Area_info, ExtArea_info, Device_But_Array,
 * Area_But_Array, Area_index_num, Ext_Area_index_num and Setting_Grid. The layout builders leave
 * Setting_Grid dimmed and disabled, and the first selection click enables it. The easy-mode
 * handlers store the chosen pattern and color in Led_Fun, then apply a generated demo profile,
 * start game mode, or push a static color to graphics-card LED areas. Set_Need_Save keeps the
 * apply and reset buttons in step with a dirty flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UIEffect;
using LedLib2;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Management;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using HardwareHelperLib;
using static CalbeVex.CommUI;


namespace CalbeVex
{
    public partial class RGB_UI : UserControl
    {
        #region "Adv ui setting"

        /// <summary>
        /// Paints one area button from its area's pattern. Tag receives the pattern type name.
        /// Linear-family patterns and Customized get a gradient border built from the pattern's
        /// Bg_Brush_Linear stops, and every other type gets Bg_Brush_Solid. Afterwards the LED
        /// sub-buttons named after this button take the same Tag and brush, so a strip and its
        /// segments always show the same pattern.
        /// </summary>
        private void Set_Area_Button(Button Target_Button, Area_class Temp_Area)
        {        
            // The loop below runs i = 1 to 5, so at most five sub-buttons are looked up, e.g.
            // "Area2_0_1_LED" through "Area2_0_5_LED" for a button named "Area2_0".
            int but_index = 6;

            Target_Button.Tag = Temp_Area.Pattern_info.Type.ToString();
            switch (Temp_Area.Pattern_info.Type)
            {
                // These types share one branch: two fresh brushes take the pattern's gradient
                // stops but set their own axis. The horizontal brush runs from (0, 0.5) to (1,
                // 0.5) and the vertical one from (0.5, 0) to (0.5, 1).
                case Pattern_type.Wave:
                case Pattern_type.WaveLinear:
                case Pattern_type.ColorCycleLinear:
                case Pattern_type.WaveBackforeward:
                case Pattern_type.BreathingLinear:
                case Pattern_type.DoubleMeteor:
                case Pattern_type.PowerOn:
                    {
                        LinearGradientBrush Ledbar_Hor = new LinearGradientBrush();
                        LinearGradientBrush Ledbar_Ver = new LinearGradientBrush();

                        Ledbar_Hor.GradientStops = Temp_Area.Pattern_info.Bg_Brush_Linear.GradientStops;
                        Ledbar_Hor.StartPoint = new System.Windows.Point(0.0, 0.5);
                        Ledbar_Hor.EndPoint = new System.Windows.Point(1.0, 0.5);

                        Ledbar_Ver.GradientStops = Temp_Area.Pattern_info.Bg_Brush_Linear.GradientStops;
                        Ledbar_Ver.StartPoint = new System.Windows.Point(0.5, 0);
                        Ledbar_Ver.EndPoint = new System.Windows.Point(0.5, 1);

                        // Orientation comes from the button's content text: only content equal to
                        // "VER" gets the top-to-bottom gradient, and anything else runs left to
                        // right.
                        if (Target_Button.Content.ToString().CompareTo("VER") == 0)
                        {
                            Target_Button.BorderBrush = Ledbar_Ver;
                        }
                        else
                        {
                            Target_Button.BorderBrush = Ledbar_Hor;
                        }

                    }

                    break;
                // Customized patterns are drawn exactly like the linear family above, from the
                // same Bg_Brush_Linear stops.
                case Pattern_type.Customized:
                    {
                        LinearGradientBrush Ledbar_Hor = new LinearGradientBrush();
                        LinearGradientBrush Ledbar_Ver = new LinearGradientBrush();

                        Ledbar_Hor.GradientStops = Temp_Area.Pattern_info.Bg_Brush_Linear.GradientStops;
                        Ledbar_Hor.StartPoint = new System.Windows.Point(0.0, 0.5);
                        Ledbar_Hor.EndPoint = new System.Windows.Point(1.0, 0.5);

                        Ledbar_Ver.GradientStops = Temp_Area.Pattern_info.Bg_Brush_Linear.GradientStops;
                        Ledbar_Ver.StartPoint = new System.Windows.Point(0.5, 0);
                        Ledbar_Ver.EndPoint = new System.Windows.Point(0.5, 1);

                        if (Target_Button.Content.ToString().CompareTo("VER") == 0)
                        {
                            Target_Button.BorderBrush = Ledbar_Ver;
                        }
                        else
                        {
                            Target_Button.BorderBrush = Ledbar_Hor;
                        }
                    }
                    break;
                // Solid-style patterns, and any type not listed in the earlier cases, fall through
                // to the default and use the single solid brush.
                case Pattern_type.Static:
                case Pattern_type.Pulse:
                case Pattern_type.Flash:
                case Pattern_type.ColorCycle:
                case Pattern_type.Reactive:
                case Pattern_type.RF:
                case Pattern_type.Off:
                default:
                    Target_Button.BorderBrush = Temp_Area.Pattern_info.Bg_Brush_Solid;
                    break;
            }

            for (int i = 1; i < but_index; i++)
            {
                string but_name = Target_Button.Name + "_" + i.ToString() + "_LED";

                // FindName returns null when no element has that name, so the null check skips
                // sub-buttons a layout does not define.
                Button Temp_But = (Button)this.FindName(but_name);

                if (Temp_But != null)
                {
                    Temp_But.Tag = Target_Button.Tag;
                    Temp_But.BorderBrush = Target_Button.BorderBrush;
                }
            }
        }

        #endregion



        /// <summary>
        /// Links each device button's Adv_Pattern to the pattern it represents. A device with an
        /// Ext_Area_number uses that ExtArea_info entry. Ext_Area_number -1 marks a device with no
        /// external area, and it takes the first motherboard area's pattern instead. An
        /// out-of-range index or an empty Area_info leaves that device's Adv_Pattern as it was.
        /// </summary>
        private void Set_Adv_Device_Button()
        {

            int i = 0;
            int Led_index = 0;

            for (i = 0; i < Device_But_Array.Count; i++)
            {
                if (Device_But_Array[i].Ext_Area_number != -1)
                {
                    Led_index = Device_But_Array[i].Ext_Area_number;

                    if (Led_index < ExtArea_info.Count)
                    {
                        Device_But_Array[i].Adv_Pattern = ExtArea_info[Led_index].Pattern_info;
                    }
                }
                else
                {
                    if (Area_info.Count != 0)
                    {
                        Device_But_Array[i].Adv_Pattern = Area_info[0].Pattern_info;
                    }
                }
            }
        }

        /// <summary>
        /// Loads an external-LED profile from the given path. It returns false if the file is
        /// absent or the imported list's length differs from the current ExtArea_info. ExtArea_info
        /// is replaced only when the counts match, so a profile built for a different set of
        /// external devices is not applied.
        /// </summary>
        private bool Ini_Ext_Led(string Profile_file_path)
        {
            bool result = true;

            Style item_style = this.FindResource("CmbxItmStyle") as Style;

            Color Red_color = CommUI.Int_To_Color((uint)CommUI.Get_Default_Color_from_Appcenter());

            if (!File.Exists(Profile_file_path))
            {
                result = false;
            }

            List<Area_class> Temp_Profile = CommUI.Inport_from_xml(Profile_file_path, item_style);

            if (ExtArea_info.Count != Temp_Profile.Count)
            {
                result = false;
            }
            else
            {
                ExtArea_info = Temp_Profile;
            }

            return result;
        }




        /// <summary>
        /// Merges a saved external profile into a freshly generated one. The result keeps the new
        /// list's order and entries, but any entry whose Ext_Area_id also appears in Org_ExtArea
        /// takes a new Pattern_Comb_Item built from that saved pattern. Example: saved [A red, B
        /// blue], new [B default, C default] gives [B blue, C default]. The removal below also
        /// mutates the caller's list, leaving it as [A].
        /// </summary>
        List<Area_class> ReImport_Extinfo(List<Area_class> Org_ExtArea, List<Area_class> New_ExtArea)
        {
            int i = 0;
            List<Area_class> Result_info = new List<Area_class>();

            foreach (Area_class By_newItm in New_ExtArea)
            {
                for (i = 0; i < Org_ExtArea.Count; i++)
                {
                    if (By_newItm.Ext_Area_id == Org_ExtArea[i].Ext_Area_id)
                    {
                        By_newItm.Pattern_info = new Pattern_Comb_Item(Org_ExtArea[i].Pattern_info);
                        // Removing the matched original means each saved entry is used at most
                        // once. A second new entry with the same id takes the next saved match, or
                        // keeps its own pattern if there is none.
                        Org_ExtArea.RemoveAt(i);
                        break;
                    }
                }

                Result_info.Add(By_newItm);
            }

            return Result_info;
        }

        /// <summary>
        /// Builds ExtArea_info for the current profile slot. With Pro_index 2 the saved file is
        /// ExtPro2.xml in the application folder under Program Files (x86). If the file is missing,
        /// a default profile is generated from the current layout's Ext_Led_Array with the default
        /// color, then imported. Otherwise a default is written to a temporary file and merged with
        /// the saved one through ReImport_Extinfo, so saved patterns survive for devices still
        /// present, new devices get defaults, and devices no longer in the layout drop out. The
        /// temporary file is deleted afterwards.
        /// </summary>
        private void Ini_Ext_Led()
        {
            Style item_style = this.FindResource("CmbxItmStyle") as Style;         
            string Program_profile_dir_Path = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion\ExtPro" + Pro_index.ToString() + ".xml";
            string Program_profile_path = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion\TempP.xml";

            Color Red_color = CommUI.Int_To_Color((uint)CommUI.Get_Default_Color_from_Appcenter());

            if (!File.Exists(Program_profile_dir_Path))
            {
                CommUI.Creative_Profile_Ext(Program_profile_dir_Path, Led_Fun.LEd_Layout.Ext_Led_Array, Red_color, "ExProfile " + Pro_index.ToString());
                ExtArea_info = CommUI.Inport_from_xml(Program_profile_dir_Path, item_style);

            }
            else
            {
                CommUI.Creative_Profile_Ext(Program_profile_path, Led_Fun.LEd_Layout.Ext_Led_Array, Red_color, "ExProfile " + Pro_index.ToString());
                ExtArea_info = ReImport_Extinfo(CommUI.Inport_from_xml(Program_profile_dir_Path, item_style), CommUI.Inport_from_xml(Program_profile_path, item_style));

                File.Delete(Program_profile_path);
            }
        }
        /// <summary>
        /// Same check as the external-LED loader: the result is false if the file is missing or the
        /// area count differs. Here Area_info is cleared and refilled in place instead of
        /// reassigned, so any other holder of the same list object sees the new contents.
        /// </summary>
        private bool Ini_Area(string Profile_file_path)
        {           
            bool result = true;          
            Style item_style = this.FindResource("CmbxItmStyle") as Style;

            Color Red_color = CommUI.Int_To_Color((uint)CommUI.Get_Default_Color_from_Appcenter());

            if (!File.Exists(Profile_file_path))
            {
                result = false;
            }

            List<Area_class> Temp_Profile = CommUI.Inport_from_xml(Profile_file_path, item_style);

            if (Area_info.Count != Temp_Profile.Count)
            {
                result = false;
            }
            else
            {
                Area_info.Clear();
                               
                foreach (Area_class temp_area in Temp_Profile)
                {
                    Area_info.Add(temp_area);
                }
            }

            return result;          
        }

        /// <summary>
        /// Loads the motherboard area profile Pro{Pro_index}.xml through Load_Profile, sized by
        /// Area_num_Pub, with the default color for any areas it creates. It then records the slot
        /// as Current_Profile named "Profile n". Change_Profile_name receives it by reference, so
        /// it may replace that object.
        /// </summary>
        private void Ini_Area()
        {
            Style item_style = this.FindResource("CmbxItmStyle") as Style;

            string Program_profile_path = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion\Pro" + Pro_index.ToString() + ".xml";

            Color Red_color = CommUI.Int_To_Color((uint)CommUI.Get_Default_Color_from_Appcenter());

            Area_info = CommUI.Load_Profile(Program_profile_path, Area_num_Pub, Red_color, item_style, "Profile " + Pro_index.ToString());

            Current_Profile = new Profile_Comb_Class("Profile " + Pro_index.ToString(), Visibility.Visible, Pro_index, Program_profile_path);

            Change_Profile_name(ref Current_Profile);


        }

        /// <summary>
        /// Points mb_Image at an image resource compiled into the application, addressed by a pack
        /// URI. Any exception is swallowed, so a bad name leaves the previous image in place.
        /// </summary>
        private void Set_MB_Image(string Image_uri)
        {
            try
            {
                string image_path = "pack://application:,,,/CalbeVex;component/Image/" + Image_uri;
                mb_Image.Source = new BitmapImage(new Uri(image_path, UriKind.RelativeOrAbsolute));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lays out the 16 fan-box LED buttons. The first loop finds the first ExtArea_info entry
        /// whose Area_index equals Fanbox_index, and Fan_0..Fan_15 map to the 16 consecutive
        /// entries from there. Example: a match at i = 3 maps Fan_0 to entry 3 and Fan_15 to entry
        /// 18, with Uids "3" to "18".
        /// </summary>
        private void Set_Adv_Fanbox_Layout()
        {
            int i = 0;
            int led_index = 0;
            Button Temp_But = null;

            for (i = 0; i < ExtArea_info.Count; i++)
            {
                if (ExtArea_info[i].Area_index == Led_Fun.Fanbox_index)
                {
                    break;
                }
            }
          
            for (led_index = 0; led_index < 16; led_index++)
            {
                Temp_But = (Button)this.FindName("Fan_" + led_index.ToString());

                if (Temp_But != null)
                {
                    // Requires entries i through i + 15 to exist in ExtArea_info. Off shows the
                    // fixed Dark_Color, the listed linear types show their gradient, and
                    // everything else shows the solid brush.
                    switch (ExtArea_info[i + led_index].Pattern_info.Type)
                    {
                        case Pattern_type.Off:
                            Temp_But.BorderBrush = new SolidColorBrush(CommUI.Int_To_Color(Dark_Color));
                            break;
                        case Pattern_type.Wave:
                        case Pattern_type.WaveLinear:
                        case Pattern_type.ColorCycleLinear:
                        case Pattern_type.WaveBackforeward:
                        case Pattern_type.BreathingLinear:
                        case Pattern_type.DoubleMeteor:
                        case Pattern_type.PowerOn:
                            Temp_But.BorderBrush = ExtArea_info[i + led_index].Pattern_info.Bg_Brush_Linear;
                            break;
                        default:
                            Temp_But.BorderBrush = ExtArea_info[i + led_index].Pattern_info.Bg_Brush_Solid;
                            break;
                    }
                    Temp_But.Tag = ExtArea_info[i + led_index].Pattern_info.Type.ToString();
                    // The Uid stores the absolute ExtArea_info index. But_FanArea_Click and
                    // Reset_Fanbox_Area_But parse it back to find the entry.
                    Temp_But.Uid = (i + led_index).ToString();

                }
            }

            // The settings panel follows this control's visibility but stays half transparent and
            // disabled until a fan button is clicked.
            Setting_Grid.Visibility = this.Visibility;
            Setting_Grid.Opacity = 0.5;
            Setting_Grid.IsEnabled = false;

        }

        /// <summary>
        /// Shows the selected external device (Select_adv_devcie) in the enlarged preview button.
        /// The device's Adv_Pattern is refreshed from its ExtArea_info entry. Show_But copies the
        /// device's pattern-button content, Uid, Tag and Style, is sized 360x300, and is disabled
        /// so it only displays. The settings panel is then enabled and the pattern buttons are
        /// rebuilt.
        /// </summary>
        private void Set_Adv_Ext_Layout()
        {
            Device_But_Array[Select_adv_devcie].Adv_Pattern = ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Pattern_info;

            Show_But.Content = Device_But_Array[Select_adv_devcie].Pattern_Button_Obj.Content;
            Show_But.Uid = Device_But_Array[Select_adv_devcie].Pattern_Button_Obj.Uid;
            Show_But.Tag = Device_But_Array[Select_adv_devcie].Pattern_Button_Obj.Tag;
            Show_But.Style = Device_But_Array[Select_adv_devcie].Pattern_Button_Obj.Style;
            Show_But.Width = 360;
            Show_But.Height = 300;
            Show_But.IsEnabled = false;

            // Devices with Model_Number 89 also load their pattern into the color selector through
            // Set_VGA_Sel_Color.
            if (Device_But_Array[Select_adv_devcie].Model_Number == 89)
            {
                Set_VGA_Sel_Color(ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Pattern_info);
            }

            // This gradient list differs from Set_Area_Button's: it adds JetStream, Meteor, Ripple
            // and others and omits plain Wave, so a Wave device preview uses the solid brush here.
            switch (ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Pattern_info.Type)
            {
                case Pattern_type.WaveLinear:
                case Pattern_type.ColorCycleLinear:
                case Pattern_type.WaveBackforeward:
                case Pattern_type.BreathingLinear:
                case Pattern_type.DoubleMeteor:
                case Pattern_type.PowerOn:
                case Pattern_type.JetStream:
                case Pattern_type.Meteor:
                case Pattern_type.Ripple:
                case Pattern_type.Marquee:
                case Pattern_type.Twinkle:
                case Pattern_type.TriRGB:
                case Pattern_type.WaveLinear2:
                case Pattern_type.WaveDouble:
                case Pattern_type.WaveLinear3:
                case Pattern_type.WaveDouble2:
                    Show_But.Foreground = ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Pattern_info.Bg_Brush_Linear;
                    break;                       
                default:
                    Show_But.Foreground = ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Pattern_info.Bg_Brush_Solid;
                    break;
            }

            if (!Setting_Grid.IsEnabled)
            {
                Setting_Grid.Opacity = 1;
                Setting_Grid.IsEnabled = true;
            }
            
            Create_Adv_Pattern_Button(false);
        }

        /// <summary>
        /// Rebuilds Area_But_Array from the motherboard areas and shows the matching canvas.
        /// Platform IDs 1 to 4 choose the canvas and button names from Led_Fun.Area_ID. Other
        /// platforms choose them from the number of areas. The board image is then chosen by
        /// MB_Layout, Patch_Ledbar hides unused strip segments, and the settings panel is left
        /// dimmed and disabled.
        /// </summary>
        private void Set_Adv_MB_Layout()
        {
            Area_But_Array.Clear();

            if ((Led_Fun.LEd_Layout.Platform_ID == 1) || (Led_Fun.LEd_Layout.Platform_ID == 2) || (Led_Fun.LEd_Layout.Platform_ID == 3) || (Led_Fun.LEd_Layout.Platform_ID == 4))
            {
                // Names follow "Area{Area_ID}_Canvsa" for the canvas and
                // "Area{Area_ID}_{Area_index}" for each button; e.g. Area_ID 5 and area 2 give
                // "Area5_2".
                Canvas Target_canvas = (Canvas)this.FindName("Area" + Led_Fun.Area_ID.ToString() + "_Canvsa");

                if (Target_canvas != null)
                {
                    Target_canvas.Visibility = Visibility.Visible;

                    foreach (Area_class itm in Area_info)
                    {
                        string But_name = "";
                        But_name = "Area" + Led_Fun.Area_ID.ToString() + "_" + itm.Area_index.ToString();

                        Button Target_But = (Button)this.FindName(But_name);

                        if (Target_But != null)
                        {
                            Target_But.Opacity = 1;
                            Area_But_Array.Add(Target_But);

                            // A Customized area also loads its pattern into the customized-pattern
                            // editor, the color selector and the three-color selector. This reads
                            // But_Args[0], so a customized pattern needs at least one argument.
                            if (itm.Pattern_info.Type == Pattern_type.Customized)
                            {
                                Set_New_Custimized_Pattern(itm.Pattern_info);
                                Set_VGA_Sel_Color(itm.Pattern_info);
                                Customized_Pattern = itm.Pattern_info;
                                Set_VGA_Three_Comb(itm.Pattern_info.But_Args[0].Colorindex, (int)Pattern_type.Customized);
                            }

                            Set_Area_Button(Target_But, itm);
                        }
                        else
                        {
                            // A missing button is replaced by an unnamed placeholder, so on these
                            // platforms Area_But_Array keeps one entry per Area_info item in the
                            // same order.
                            Target_But = new Button();
                            Area_But_Array.Add(Target_But);
                        }
                    }
                }
            }
            else
            {
                Canvas Target_canvas = (Canvas)this.FindName("Area" + Area_info.Count.ToString() + "_Canvsa");
                if (Target_canvas != null)
                {
                    Target_canvas.Visibility = Visibility.Visible;

                    foreach (Area_class itm in Area_info)
                    {
                        string But_name = "";
                        // Several counts share one canvas prefix: 10 or 11 areas use Area10, 8 or
                        // 9 use Area8, and 2 or 3 use Area2. Counts not listed leave But_name
                        // empty. Unlike the branch above, missing buttons are not padded here.
                        switch (Area_info.Count)
                        {
                            case 10:
                            case 11:
                                But_name = "Area10" + "_" + itm.Area_index.ToString();
                                break;
                            case 8:
                            case 9:
                                But_name = "Area8" + "_" + itm.Area_index.ToString();

                                break;
                            case 5:
                                But_name = "Area5" + "_" + itm.Area_index.ToString();
                                break;
                            case 4:
                                But_name = "Area4" + "_" + itm.Area_index.ToString();
                                break;
                            case 2:
                            case 3:
                                But_name = "Area2" + "_" + itm.Area_index.ToString();
                                break;
                            case 1:
                                But_name = "Area1" + "_" + itm.Area_index.ToString();
                                break;
                        }

                        Button Target_But = (Button)this.FindName(But_name);

                        if (Target_But != null)
                        {
                            Target_But.Opacity = 1;
                            Area_But_Array.Add(Target_But);
                            Set_Area_Button(Target_But, itm);

                        }
                    }
                }
            }

            // MB_Layout 1 and 2 use their own board images with a top margin of 40. Layouts 0 and
            // 3 share the third image with a margin of 100 and a board-specific adjustment. Other
            // values leave the image and margin unchanged.
            switch (Led_Fun.LEd_Layout.MB_Layout)
            {
                case 1:
                    {
                        mb_Image.Margin = new Thickness(80, 40, 0, 0);
                        Set_MB_Image("product_mb_1.png");
                    }
                    break;
                case 2:
                    {
                        mb_Image.Margin = new Thickness(80, 40, 0, 0);
                        Set_MB_Image("product_mb_2.png");
                    }
                    break;
                case 0:
                case 3:
                    {
                        mb_Image.Margin = new Thickness(80, 100, 0, 0);
                        Set_MB_Image("product_mb_3.png");

                        Path_Ext_LED_Area(Led_Fun.LEd_Layout.MB_ID);
                    }
                    break;
            }

            Patch_Ledbar();

            Setting_Grid.Visibility = this.Visibility;
            Setting_Grid.Opacity = 0.5;
            Setting_Grid.IsEnabled = false;
        }

        /// <summary>
        /// For one MBIdentify value only, moves the area buttons Area672_4 and Area672_6 to Canvas
        /// top 50.
        /// </summary>
        void Path_Ext_LED_Area(LedLib2.MBIdentify MB_index)
        {
            if (MB_index == LedLib2.MBIdentify.TUF_Z370_PLUS_GAMING_WIFI)
            {
                Area672_4.SetValue(Canvas.TopProperty, 50.0);
                Area672_6.SetValue(Canvas.TopProperty, 50.0);
            }
        }

        /// <summary>
        /// Applies only to two-area layouts (Area_num_Pub == 2). The upper-cased product name is
        /// searched for model substrings in the order written. The first match hides its own set of
        /// strip segment buttons, and sometimes the Area2_0 button, then returns, so an earlier
        /// entry wins when a name contains several substrings. A name that matches none hides
        /// Area2_0 and its LED segments 1 to 4.
        /// </summary>
        private void Patch_Ledbar()
        {      
            string Pid = Led_Fun.Product_Name.ToUpper();

            if (Area_num_Pub == 2)
            {
                if (Pid.IndexOf("Z270X-GAMING SOC") != -1)
                {
                    Area2_0.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_1_LED.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                else if (Pid.IndexOf("GAMING B8") != -1)
                {
                    Area2_0_1_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                else if (Pid.IndexOf("GAMING M8") != -1)
                {
                    Area2_0_1_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                else if (Pid.IndexOf("B250M-GAMING5") != -1)
                {
                    Area2_0_1_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                else if (Pid.IndexOf("Z270N-GAMING 5") != -1)
                {
                    Area2_0_1_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_2_LED.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                else if (Pid.IndexOf("AB350-GAMING 3") != -1)
                {
                    Area2_0.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_1_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                else if (Pid.IndexOf("AB350N-GAMING WIFI") != -1)
                {
                    Area2_0.Visibility = System.Windows.Visibility.Collapsed;

                    Area2_0_1_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_2_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_5_LED.Visibility = System.Windows.Visibility.Collapsed;

                    Area2_1.Visibility = System.Windows.Visibility.Collapsed;

                    return;
                }
                else
                {
                    Area2_0.Visibility = System.Windows.Visibility.Collapsed;

                    Area2_0_1_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_2_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_3_LED.Visibility = System.Windows.Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

        }

        /// <summary>
        /// Selects one fan-box LED. All 16 fan buttons are scanned: the one whose Uid equals the
        /// sender's becomes fully opaque, and the rest are set to half opacity. Its Uid is shown in
        /// Sel_Fan_Index and parsed as the ExtArea_info index assigned by Set_Adv_Fanbox_Layout.
        /// That entry's type, speed, brightness and solid color load into the settings controls,
        /// and the pattern buttons are rebuilt. A non-numeric Uid leaves Ext_Area_index_num and the
        /// controls unchanged.
        /// </summary>
        private void But_FanArea_Click(object sender, RoutedEventArgs e)
        {
            int led_index;
            Button Target_But = null;

            if (!Setting_Grid.IsEnabled)
            {
                Setting_Grid.Opacity = 1;
                Setting_Grid.IsEnabled = true;
            }

            // The calibration panel is hidden so the settings panel is not covered while an LED is
            // selected.
            if (Cal_grid.Visibility == Visibility.Visible)
            {
                Cal_grid.Visibility = Visibility.Hidden;
            }

            for (int i = 0; i < 16; i++)
            {
                Target_But = (Button)this.FindName("Fan_" + i.ToString());
                if (Target_But != null)
                {
                    if (Target_But.Uid.CompareTo(((Button)sender).Uid) == 0)
                    {
                        Target_But.Opacity = 1;

                        Sel_Fan_Index.Text = Target_But.Uid;

                        if ((int.TryParse(Target_But.Uid, out led_index)))
                        {
                            Ext_Area_index_num = led_index;

                            Set_Color_SP_Bri_Grid(ExtArea_info[Ext_Area_index_num].Pattern_info.Type, ExtArea_info[Ext_Area_index_num].Pattern_info.Speed, ExtArea_info[Ext_Area_index_num].Pattern_info.Bri, ExtArea_info[Ext_Area_index_num].Pattern_info.Bg_Brush_Solid.Color);

                            Create_Adv_Pattern_Button(false);
                        }
                    }
                    else
                    {
                        Target_But.Opacity = 0.5;
                    }
                }
            }
        }

        /// <summary>
        /// Same first steps as the fan-box click: enable the settings panel and hide calibration.
        /// The area selection itself happens in Set_Area_But_Status.
        /// </summary>
        private void But_Area_Click(object sender, RoutedEventArgs e)
        {
            if (!Setting_Grid.IsEnabled)
            {
                Setting_Grid.Opacity = 1;
                Setting_Grid.IsEnabled = true;
            }

            if (Cal_grid.Visibility == Visibility.Visible)
            {
                Cal_grid.Visibility = Visibility.Hidden;
            }

            Set_Area_But_Status((Button)sender);
        }

        /// <summary>
        /// Highlights the area button whose Uid matches and dims the rest to 0.5. The matching Uid
        /// is parsed straight into Area_index_num. A non-numeric Uid sets it to -1 and skips
        /// rebuilding the pattern buttons.
        /// </summary>
        private void Set_Area_But_Status(Button Area_But)
        {
            foreach (Button itm in Area_But_Array)
            {
                if (itm.Uid.CompareTo(Area_But.Uid) == 0)
                {
                    itm.Opacity = 1;

                    if ((int.TryParse(itm.Uid, out Area_index_num)))
                    {
                        Create_Adv_Pattern_Button(false);
                    }
                    else
                    {
                        Area_index_num = -1;
                    }
                }
                else
                {
                    itm.Opacity = 0.5;
                }
            }
        }


        private void But_SubDevice_Click(object sender, RoutedEventArgs e)
        {
            int model_num = 0;

            if ((int.TryParse(((Button)sender).Uid, out model_num)))
            {

            }
        }

        /// <summary>
        /// The button's Uid carries the easy-mode pattern number. The color wheel's selection is
        /// stored in Led_Fun as RGB only, because FromRgb makes it fully opaque. The view then
        /// switches to mode 0. A non-numeric Uid does nothing.
        /// </summary>
        private void But_EzmodePattern_Click(object sender, RoutedEventArgs e)
        {
            int model_num = 0;

            if ((int.TryParse(((Button)sender).Uid, out model_num)))
            {
                Led_Fun.Current_Easy_Color = System.Windows.Media.Color.FromRgb(this.Color_wheel_Obj.Selected_Color.Color.R, this.Color_wheel_Obj.Selected_Color.Color.G, this.Color_wheel_Obj.Selected_Color.Color.B);
                Led_Fun.Current_Pattern = model_num;

                Switch_Mode(0, "RGB FUSION", true);
            }
        }

        /// <summary>
        /// Applies an easy-mode pattern after storing it and its color key in Led_Fun. Pattern 22
        /// writes a demo profile to Demo.xml, using one generator for platform 1 and another for
        /// every other platform, then imports it and applies it through Adv_mode_Apply. Unlike the
        /// other branches, it does not call Set_Current_Ezmode. Pattern 32 starts game mode. Every
        /// other pattern first runs the graphics-card patch.
        /// </summary>
        void Ezmode_Fun(int Sel)
        {
            Led_Fun.Current_Pattern = Sel;
            CommUI.Set_Easy_Pattern_color_Key(Led_Fun);

            switch (Led_Fun.Current_Pattern)
            {
                case 22:
                    List<Area_class> Temp_area_info = new List<Area_class>();
                    string file_path = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion\Demo.xml";

                    if (Led_Fun.LEd_Layout.Platform_ID == 1)
                    {
                        CommUI.Creative_DemoProfile_X299(file_path);
                    }
                    else
                    {
                        CommUI.Creative_DemoProfile_Z370(file_path);
                    }
                    Style item_style = this.FindResource("CmbxItmStyle") as Style;
                    Temp_area_info = CommUI.Inport_from_xml(file_path, item_style);

                    Led_Fun.Adv_mode_Apply(Temp_area_info, null);
                    break;
                case 32:
                    this.Game_Obj.Start_Game_mode();
                    Led_Fun.Set_Current_Ezmode(true);
                    break;
                default:
                    Patch_N3080_Sync_mode();
                    Led_Fun.Set_Current_Ezmode(true);
                    break;
            }
        }

        /// <summary>
        /// Only for the patterns labelled Static, Breathing and Power On, builds an extra
        /// external-area list for graphics cards that Led_Fun has located. It starts from comb
        /// pattern 0, sets the first argument's color to the easy-mode color with brightness 9 and
        /// speed 0, and rebuilds the brushes. Each located card adds four areas: N30 cards at base
        /// + 5 to + 8, N3070 cards at base + 4 to + 7. E.g. VGA_N30_index 10 gives areas 15, 16, 17
        /// and 18.
        /// </summary>
        private void Patch_N3080_Sync_mode()
        {
            List<Area_class> temp_area_info;
            Pattern_Comb_Item temp_pattern;

            switch (Led_Fun.Current_Pattern)
            {
                case 1://Static
                case 4://Breathing
                case 11://Power On

                    temp_area_info = new List<Area_class>();
                    temp_pattern = Get_Comb_Pattern_Index(0);

                    temp_pattern.But_Args.First().Color = CommUI.Color_To_Int(Led_Fun.Current_Easy_Color);
                    temp_pattern.But_Args.First().Bri = 9;
                    temp_pattern.But_Args.First().Speed = 0;
                    CommUI.set_brush(ref temp_pattern, false);

                    if (Led_Fun.VGA_N30_index != -1)
                    {
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N30_index + 5, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N30_index + 6, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N30_index + 7, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N30_index + 8, null, ""));
                    }

                    if (Led_Fun.VGA_N30_index2 != -1)
                    {
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N30_index2 + 5, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N30_index2 + 6, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N30_index2 + 7, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N30_index2 + 8, null, ""));
                    }

                    if (Led_Fun.VGA_N3070_index != -1)
                    {
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index + 4, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index + 5, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index + 6, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index + 7, null, ""));
                    }

                    if (Led_Fun.VGA_N3070_index2 != -1)
                    {
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index2 + 4, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index2 + 5, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index2 + 6, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index2 + 7, null, ""));
                    }

                    if (Led_Fun.VGA_N3070_index3 != -1)
                    {
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index3 + 4, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index3 + 5, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index3 + 6, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index3 + 7, null, ""));
                    }

                    if (Led_Fun.VGA_N3070_index4 != -1)
                    {
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index4 + 4, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index4 + 5, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index4 + 6, null, ""));
                        temp_area_info.Add(new Area_class(temp_pattern, Led_Fun.VGA_N3070_index4 + 7, null, ""));
                    }

                    foreach (var ext_item in temp_area_info)
                    {
                        // The device id is decided once for the whole list: if any N30 index is
                        // set, every entry, including those from N3070 bases, is tagged N30_LED.
                        // The N3070 id is used only when no N30 card was found.
                        if ((Led_Fun.VGA_N30_index != -1) || (Led_Fun.VGA_N30_index2 != -1))
                        {
                            ext_item.Ext_Area_id = ExtLedDev.N30_LED;
                        }
                        else if((Led_Fun.VGA_N3070_index != -1) || (Led_Fun.VGA_N3070_index2 != -1)||(Led_Fun.VGA_N3070_index3 != -1) || (Led_Fun.VGA_N3070_index4 != -1))
                        {
                            ext_item.Ext_Area_id = ExtLedDev.N3070_LED;
                        }
                    }
                    // If no card index is set, an empty list is passed.
                    Led_Fun.Set_Adv_mode(temp_area_info, true);

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Changes the apply and reset buttons only when bneedSave actually flips, so repeated
        /// calls with the same value have no effect.
        /// </summary>
        private void Set_Need_Save(bool Save_flag)
        {
            if (Save_flag)
            {
                if (!bneedSave)
                {
                    but_apply.IsEnabled = true;
                    but_reset.IsEnabled = true;
                    bneedSave = true;
                }
            }
            else
            {
                if (bneedSave)
                {
                    but_apply.IsEnabled = false;
                    but_reset.IsEnabled = false;
                    bneedSave = false;
                }
            }
        }

        /// <summary>
        /// Repaints the fan button for the currently selected LED (Ext_Area_index_num) after its
        /// pattern has changed. It uses the same brush rules as Set_Adv_Fanbox_Layout, refreshes
        /// the pattern status display and marks the profile as unsaved. It stops at the first
        /// button whose Uid matches. If no button matches, nothing changes, and the save flag is
        /// not set.
        /// </summary>
        private void Reset_Fanbox_Area_But()
        {
            int led_index;
            Button Target_But = null;

            for (int i = 0; i < 16; i++)
            {
                Target_But = (Button)this.FindName("Fan_" + i.ToString());
                if ((Target_But != null) && (int.TryParse(Target_But.Uid, out led_index)) && (led_index == Ext_Area_index_num))
                {
                    Target_But.Tag = ExtArea_info[Ext_Area_index_num].Pattern_info.Type.ToString();

                    switch (ExtArea_info[Ext_Area_index_num].Pattern_info.Type)
                    {
                        case Pattern_type.Off:
                            Target_But.BorderBrush = new SolidColorBrush(CommUI.Int_To_Color(Dark_Color));
                            break;
                        case Pattern_type.Wave:
                        case Pattern_type.WaveLinear:
                        case Pattern_type.ColorCycleLinear:
                        case Pattern_type.WaveBackforeward:
                        case Pattern_type.BreathingLinear:
                        case Pattern_type.DoubleMeteor:
                        case Pattern_type.PowerOn:

                            Target_But.BorderBrush = ExtArea_info[Ext_Area_index_num].Pattern_info.Bg_Brush_Linear;
                            break;
                        default:
                            Target_But.BorderBrush = ExtArea_info[Ext_Area_index_num].Pattern_info.Bg_Brush_Solid;
                            break;
                    }

                    Set_Adv_Pattern_Status(ExtArea_info[Ext_Area_index_num].Pattern_info, false);
                    Set_Need_Save(true);
                    break;
                }
            }
        }

    }
}
