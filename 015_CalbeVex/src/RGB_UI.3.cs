/*
 * Turns the colour wheel, the R/G/B/hex text boxes and the palette buttons into one selected
 * colour, and manages the user's profiles, the device buttons, a step-by-step LED calibration flow
 * and the advanced per-area patterns. Mouse and key input feed Color_wheel_Obj.Selected_Color.
 * On_Sel_Color then copies that colour into Led_Fun.Current_Easy_Color and into the area or device
 * pattern being edited. The handlers share Area_info, ExtArea_info, Area_index_num,
 * Select_adv_devcie and Led_Fun.Step_Index. Code that fills or clears Profile_Comb or
 * Cal_Area_Comb detaches the SelectionChanged handler first, so that filling or clearing a combo
 * does not run the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;


using System.Xml.Linq;
using System.Windows.Controls.Primitives;

using LedLib2;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using UIEffect;

using HardwareHelperLib;

namespace CalbeVex
{
    /// <summary>
    /// RGB_UI.xaml 的互動邏輯
    /// </summary>
    public partial class RGB_UI : UserControl
    {
        #region <<<  method  >>>

        #region A. 顏色轉換和設定

        /// <summary>
        /// Only a drag with the left button held moves the cursor. The point is taken relative to
        /// the wheel image, the same coordinates Color_wheel_Obj expects.
        /// </summary>
        private void Color_Wheel_image_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                //使用滑鼠拖拉色環令色環游標跟著移動
                Get_Sel_Color(e.GetPosition(Color_Wheel_image), true);
            }
        }

        /// <summary>
        /// Picking happens live on press and drag, but the colour is applied to the LEDs and
        /// patterns only once, when the button is released.
        /// </summary>
        private void Color_Wheel_image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            On_Sel_Color();
        }

        private void Get_Sel_Color(Point mouse_point, bool Show_Text)
        {
            // Color_wheel_Obj decides whether the point lies on the wheel. In both branches the
            // ellipse is moved to the pointer; off the wheel it is just hidden, so the last
            // selected colour stays unchanged.
            if (Color_wheel_Obj.Get_Sel_Color(mouse_point, Color_Wheel_image.Width, Color_Wheel_image.Height))
            {
                Set_Sel_Ellipse_Pos(mouse_point, System.Windows.Visibility.Visible);
                if (Show_Text) Show_Color_HEX();
            }
            else
            {
                Set_Sel_Ellipse_Pos(mouse_point, System.Windows.Visibility.Hidden);
            }
        }

        /// <summary>
        /// 使用新的顏色編碼系統將以Color為基礎的Hue值利用Set_Sel_Ellipse_Pos表示出來
        /// 由於與HSL系統的Hue不相同,不能使用位於WPF_Color_wheel的class HSLColor來表示
        /// </summary>
        /// <param name="Sel_Color"></param>
        private void Set_SEL_Color(Color Sel_Color, bool Show_text = true)
        {
            //不可將下方的 Sel_Color 改為型態為Color,會出現隱式轉換錯誤訊息
            System.Drawing.Color selectColor = System.Drawing.Color.FromArgb(Sel_Color.A, Sel_Color.R, Sel_Color.G, Sel_Color.B);
            // Runs only when the colour differs from the one already selected. A repeated colour
            // therefore neither moves the cursor nor refreshes the text boxes.
            if (Color_wheel_Obj.Selected_Color.Color != selectColor)
            {
                // Converts the colour to a point on the wheel sized like the image and places the
                // visible cursor there.
                Set_Sel_Ellipse_Pos(Color_wheel_Obj.Get_Color_Point(new WPF_Color_wheel.HSLColor(selectColor), Color_Wheel_image.Width, Color_Wheel_image.Height), System.Windows.Visibility.Visible);
                if (Show_text) Show_Color_HEX();
            }
        }

        /// <summary>
        ///  移動選色點
        /// </summary>
        /// <param name="Mouse_point"></param>
        private void Set_Sel_Ellipse_Pos(Point Mouse_point, Visibility Vis)
        {
            // Canvas offsets are for the top-left corner, so half the ellipse size is subtracted
            // to centre it on the point. For example, a point (100, 50) with a 10×10 ellipse gives
            // Left 95 and Top 45.
            Canvas.SetLeft(Sel_Ellipse, Mouse_point.X - Sel_Ellipse.Width / 2);
            Canvas.SetTop(Sel_Ellipse, Mouse_point.Y - Sel_Ellipse.Height / 2);
            // Visibility is written only when it changes, which avoids needless layout work on
            // every mouse move.
            if (Sel_Ellipse.Visibility != Vis) Sel_Ellipse.Visibility = Vis;
        }




        private void Color_Wheel_image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Picks on press as well, so a single click without dragging still moves the cursor
            // and updates the text.
            Get_Sel_Color(e.GetPosition(Color_Wheel_image), true);

        }

        private void Show_Color_HEX()
        {
            // RGB (2,2,2) is the same colour F_Color_Click and F_Color_Click2 produce for a
            // palette button with content. For that colour the value grid is hidden rather than
            // showing those numbers.
            if (Color_wheel_Obj.Selected_Color.Color.R == 2 && Color_wheel_Obj.Selected_Color.Color.G == 2 && Color_wheel_Obj.Selected_Color.Color.B == 2)
            {
                if (ColorValue_Grid.Visibility == System.Windows.Visibility.Visible) ColorValue_Grid.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                if (ColorValue_Grid.Visibility != System.Windows.Visibility.Visible) ColorValue_Grid.Visibility = System.Windows.Visibility.Visible;
            }
            // The boxes are refreshed even while hidden, so they hold the current colour when the
            // grid is shown again.
            R_value.Text = Color_wheel_Obj.Selected_Color.Color.R.ToString();
            G_value.Text = Color_wheel_Obj.Selected_Color.Color.G.ToString();
            B_value.Text = Color_wheel_Obj.Selected_Color.Color.B.ToString();
            // Each channel becomes two uppercase hex digits. For example, R=255, G=16, B=0 gives
            // "FF1000".
            HEX_value.Text = string.Format("{0:X2}{1:X2}{2:X2}", Color_wheel_Obj.Selected_Color.Color.R, Color_wheel_Obj.Selected_Color.Color.G, Color_wheel_Obj.Selected_Color.Color.B);

        }

        /// <summary>
        /// Shared key handler for several text boxes. The box's Uid picks the rule: 4, 5 and 6 have
        /// their own ranges and Enter calls Set_KB_Args, while any other number is a 0–255 channel
        /// where Enter applies the colour. A Uid that is not a number is ignored.
        /// </summary>
        private void RGB_Input(object sender, KeyEventArgs e)
        {
            TextBox temp = (TextBox)sender;
            int number = 0, Code = 0;
            // The range checks below test the box's current text, which is the value before this
            // key's step is applied.
            if (int.TryParse(temp.Uid, out Code))
            {
                switch (Code)
                {
                    case 4: // Degree
                        if (int.TryParse(temp.Text, out number))
                        {
                            // Code 4 accepts 1–360. For example, text "360" with Up stays "360",
                            // and "1" with Down becomes "0". Any text outside the range, including
                            // that "0", is reset to "0" on the next key.
                            if (number > 0 && number < 361)
                            {
                                if (e.Key == Key.Return)
                                {
                                    // Enter with a value in range hands the settings to
                                    // Set_KB_Args, and no step is applied afterwards.
                                    Set_KB_Args();
                                    return;
                                }
                                if (int.TryParse(temp.Text, out number))
                                {

                                    if (e.Key == Key.Up)
                                    {
                                        if (number < 360)
                                        {
                                            number++;
                                            temp.Text = number.ToString();
                                        }
                                        else
                                        {
                                            temp.Text = "360";
                                        }


                                    }
                                    if (e.Key == Key.Down)
                                    {
                                        if (number > 0)
                                        {
                                            number--;
                                            temp.Text = number.ToString();
                                        }
                                        else
                                        {
                                            temp.Text = "0";
                                        }
                                    }

                                }

                            }
                            else
                            {
                                temp.Text = "0";
                            }

                        }
                        break;
                    case 5:// Red
                        if (int.TryParse(temp.Text, out number))
                        {
                            // Code 5 accepts 1–9. Text outside that range is reset to "1" on any
                            // key.
                            if (number > 0 && number < 10)
                            {
                                if (e.Key == Key.Return)
                                {
                                    Set_KB_Args();
                                    return;
                                }
                                if (int.TryParse(temp.Text, out number))
                                {

                                    if (e.Key == Key.Up)
                                    {
                                        if (number < 10)
                                        {
                                            number++;
                                            temp.Text = number.ToString();
                                        }
                                        else
                                        {
                                            temp.Text = "9";
                                        }


                                    }
                                    if (e.Key == Key.Down)
                                    {
                                        if (number > 0)
                                        {
                                            number--;
                                            temp.Text = number.ToString();
                                        }
                                        else
                                        {
                                            temp.Text = "1";
                                        }
                                    }

                                }

                            }
                            else
                            {
                                temp.Text = "1";
                            }

                        }
                        break;
                    case 6: // Blue
                        if (int.TryParse(temp.Text, out number))
                        {
                            // Code 6 accepts 1–8. Text outside that range is reset to "1" on any
                            // key.
                            if (number > 0 && number < 9)
                            {
                                if (e.Key == Key.Return)
                                {
                                    Set_KB_Args();
                                    return;
                                }
                                if (int.TryParse(temp.Text, out number))
                                {

                                    if (e.Key == Key.Up)
                                    {
                                        if (number < 9)
                                        {
                                            number++;
                                            temp.Text = number.ToString();
                                        }
                                        else
                                        {
                                            temp.Text = "8";
                                        }


                                    }
                                    if (e.Key == Key.Down)
                                    {
                                        if (number > 0)
                                        {
                                            number--;
                                            temp.Text = number.ToString();
                                        }
                                        else
                                        {
                                            temp.Text = "1";
                                        }
                                    }

                                }

                            }
                            else
                            {
                                temp.Text = "1";
                            }

                        }
                        break;
                    default:
                        // For the channel boxes, Enter applies whatever is typed in all three
                        // boxes, not only in this one.
                        if (e.Key == Key.Return)
                        {
                            Set_Color_From_Text();
                            return;
                        }
                        if (int.TryParse(temp.Text, out number))
                        {

                            // Up and Down step the value by one and stop at 255 and 0. For
                            // example, "255" with Up stays "255".
                            if (e.Key == Key.Up)
                            {
                                if (number < 255)
                                {
                                    number++;
                                    temp.Text = number.ToString();
                                }
                                else
                                {
                                    temp.Text = "255";
                                }


                            }
                            else if (e.Key == Key.Down)
                            {
                                if (number > 0)
                                {
                                    number--;
                                    temp.Text = number.ToString();
                                }
                                else
                                {
                                    temp.Text = "0";
                                }
                            }
                            else
                            {
                                // For any other key, a typed number is clamped to 0–255, so "300"
                                // becomes "255". Text that is not a number is left as typed.
                                if (number > 255) temp.Text = "255";
                                if (number < 0) temp.Text = "0";
                            }
                        }

                        break;
                }
            }




        }

        private void Set_Color_From_Text()
        {
            try
            {
                int R, G, B;
                // All three boxes must parse. If any of them does not, nothing is applied.
                if (int.TryParse(R_value.Text, out R) && int.TryParse(G_value.Text, out G) && int.TryParse(B_value.Text, out B))
                {
                    // Only the upper bound is checked here before the values are cast to byte.
                    if (R < 256 && G < 256 && B < 256)
                    {
                        Color Sel_Color = System.Windows.Media.Color.FromRgb((byte)R, (byte)G, (byte)B);
                        // The hex box is rebuilt from the typed values, so it matches the R/G/B
                        // boxes even though Show_Color_HEX is skipped on the next line.
                        HEX_value.Text = string.Format("{0:X2}{1:X2}{2:X2}", R, G, B);
                        // Passes false so Show_Color_HEX does not overwrite the boxes the user
                        // just typed into, and then applies the colour.
                        Set_SEL_Color(Sel_Color, false);
                        On_Sel_Color();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region B. 事故呼叫

        /// <summary>
        /// Palette button handler. A button without content gives its own background colour. A
        /// button with content keeps the current easy colour in Music_Sel_Color and selects the
        /// (2,2,2) colour instead.
        /// </summary>
        private void F_Color_Click(object sender, RoutedEventArgs e)
        {
            //如正常色盤,取得button值,非正常色盤,取得current值
            SolidColorBrush Color_Brush;
            Button temp = (Button)sender;
            if (temp.Content == null)
            {
                // The background must be a SolidColorBrush, or this cast throws.
                Color_Brush = (SolidColorBrush)temp.Background;
            }
            else
            {
                Music_Sel_Color = Led_Fun.Current_Easy_Color;
                Color_Brush = new SolidColorBrush(Color.FromRgb(2, 2, 2));

            }

            Color Sel_Color = Color_Brush.Color;
            Set_SEL_Color(Sel_Color, true);
            On_Sel_Color();
        }

        /// <summary>
        /// Same as F_Color_Click, with one difference. While custom colours are being edited, a
        /// click only selects that button's slot for editing; otherwise it also records the
        /// button's slot index.
        /// </summary>
        private void F_Color_Click2(object sender, RoutedEventArgs e)
        {
            //如正常色盤,取得button值,非正常色盤,取得current值
            SolidColorBrush Color_Brush;
            Button temp = (Button)sender;

            // In custom-edit mode the click does not change the colour. The method returns after
            // switching the slot into edit mode.
            if (Set_Custom_Flag)
            {
                //設定Cutsom 參數,並轉換模式
                if (int.TryParse(temp.Uid, out Custom_Color_index))
                {
                    Set_Custom_Color_to_Edit_mode();
                }
                else
                {
                    // An unparsable Uid falls back to slot 0.
                    Custom_Color_index = 0;
                }
                return;
            }

            //以下只是改變所用color值,將所用按鈕index記錄下來
            //如正常色盤,取得按鈕Uid,非正常色盤,取得current值
            int.TryParse(temp.Uid, out Custom_Color_index);
            if (temp.Content == null)
            {
                Color_Brush = (SolidColorBrush)temp.Background;
            }
            else
            {
                Music_Sel_Color = Led_Fun.Current_Easy_Color;
                Color_Brush = new SolidColorBrush(Color.FromRgb(2, 2, 2));

            }

            Color Sel_Color = Color_Brush.Color;
            Set_SEL_Color(Sel_Color, true);
            On_Sel_Color();
        }



        /// <summary>
        /// Imports a profile from one chosen XML file and loads it into advanced mode, together
        /// with its "Ext"-prefixed companion file from the same folder when one exists.
        /// </summary>
        private void But_Inp_Click(object sender, RoutedEventArgs e)
        {
            List<string> FileNameList = new List<string>();
            picker.filePicker Openfile = new picker.filePicker();
            Openfile.textmode = "true";
            Openfile.SeletMode = SelectionMode.Single;

            Openfile.DefaultPath = System.Environment.CurrentDirectory;
            Openfile.FileFilter = "*.xml";
            if (Openfile.ShowDialog() == true)
            {
                FileNameList = Openfile.GetSelectedItems();
                if (FileNameList.Count != 0)
                {
                    // First tries the file as a main profile. If that fails, it tries the same
                    // file as an extension profile on its own.
                    if (Ini_Area(FileNameList[0]))
                    {
                        //When Import normal xml, try to find extend xml too
                        string CU_FilePath = Openfile.SelectFolder;
                        // The companion path is the folder, then "\Ext", then the selected file
                        // name. For example, folder "D:\Prof" and file "Night.xml" give
                        // "D:\Prof\ExtNight.xml".
                        CU_FilePath = CU_FilePath + "\\Ext" + Openfile.SelectedFiles;
                        if (Ini_Ext_Led(CU_FilePath))
                        {
                            // Both lists are merged into fresh Area_class objects, main areas
                            // first and extension areas after. Each keeps its area index, button
                            // style and Ext_Area_id.
                            List<CommUI.Area_class> All_Area_info_in_Profile = new List<CommUI.Area_class>();
                            //Combine two xmls from tow files
                            foreach (CommUI.Area_class Org_Area in Area_info)
                            {
                                CommUI.Area_class Temp_Area = new CommUI.Area_class(new CommUI.Pattern_Comb_Item(Org_Area.Pattern_info), Org_Area.Area_index, Org_Area.But_Style);
                                Temp_Area.Ext_Area_id = Org_Area.Ext_Area_id;
                                All_Area_info_in_Profile.Add(Temp_Area);
                            }
                            foreach (CommUI.Area_class Org_Ext_Area in ExtArea_info)
                            {
                                CommUI.Area_class Temp_Ext_Area = new CommUI.Area_class(new CommUI.Pattern_Comb_Item(Org_Ext_Area.Pattern_info), Org_Ext_Area.Area_index, Org_Ext_Area.But_Style);
                                Temp_Ext_Area.Ext_Area_id = Org_Ext_Area.Ext_Area_id;
                                All_Area_info_in_Profile.Add(Temp_Ext_Area);
                            }
                            Led_Fun.Set_Adv_mode(All_Area_info_in_Profile, false);
                        }
                        else
                        {
                            Led_Fun.Set_Adv_mode(Area_info, false);
                        }
                    }
                    else if (Ini_Ext_Led(FileNameList[0]))
                    {
                        Led_Fun.Set_Adv_mode(ExtArea_info, false);
                    }
                    // The layout is rebuilt and the profile marked unsaved even when neither file
                    // could be read.
                    Set_Adv_Layout();
                    Set_Need_Save(true);
                }
            }
        }


        /// <summary>
        /// Exports the main areas and the extension areas to two files side by side. The second
        /// file's name is the first one's with "Ext" in front, which is the pairing But_Inp_Click
        /// looks for on import.
        /// </summary>
        private void But_Exp_Click(object sender, RoutedEventArgs e)
        {
            picker.filePicker Openfile = new picker.filePicker();
            Openfile.textmode = "false";
            Openfile.SeletMode = SelectionMode.Single;
            Openfile.DefaultPath = System.Environment.CurrentDirectory;
            Openfile.FileFilter = "*.xml";

            if (Openfile.ShowDialog() == true)
            {
                // ".xml" is appended only when the typed name does not already contain it. For
                // example, "Night" gives "Night.xml" and "ExtNight.xml".
                if (Openfile.SelectedFiles.IndexOf(".xml") != -1)
                {
                    string FilePath = Openfile.SelectFolder + "\\" + Openfile.SelectedFiles;
                    CommUI.Export_to_xml(Area_info, FilePath, Current_Profile.Profile_Name);
                    FilePath = Openfile.SelectFolder + "\\Ext" + Openfile.SelectedFiles;
                    CommUI.Export_to_xml(ExtArea_info, FilePath, Current_Profile.Profile_Name);

                }
                else
                {
                    string FilePath = Openfile.SelectFolder + "\\" + Openfile.SelectedFiles + ".xml";
                    CommUI.Export_to_xml(Area_info, FilePath, Current_Profile.Profile_Name);
                    FilePath = Openfile.SelectFolder + "\\Ext" + Openfile.SelectedFiles + ".xml";
                    CommUI.Export_to_xml(ExtArea_info, FilePath, Current_Profile.Profile_Name);
                }
            }
        }



        private void But_CombRemove_Click(object sender, RoutedEventArgs e)
        {
            // Deletion runs only when the combo holds more than two entries.
            if (Profile_Comb.Items.Count > 2)
            {
                // Detached so that removing an item and resetting the selection do not trigger
                // Profile_Comb_SelectionChanged while the list is being changed.
                Profile_Comb.SelectionChanged -= Profile_Comb_SelectionChanged;
                string Del_Profile_name = ((Button)sender).Content.ToString();
                for (int i = 0; i < Profile_Comb.Items.Count; i++)
                {
                    Profile_Comb_Class Temp_Profile_Comb = (Profile_Comb_Class)Profile_Comb.Items[i];
                    // The profile is found by matching its Profile_Name against the text of the
                    // clicked button. Only the first match is deleted.
                    if (Temp_Profile_Comb.Profile_Name.CompareTo(Del_Profile_name) == 0)
                    {
                        Temp_Profile_Comb.Delete_Profile();
                        Profile_Comb.Items.RemoveAt(i);
                        // After deletion the first profile becomes current and the advanced view
                        // is reloaded for the selected device.
                        Profile_Comb.SelectedIndex = 0;
                        Led_Fun.Current_Profile = ((Profile_Comb_Class)Profile_Comb.Items[Profile_Comb.SelectedIndex]).Profile_Index;
                        Switch_Mode(1, Device_But_Array[Select_adv_devcie].Device_name, true);
                        break;

                    }

                }
                Profile_Comb.SelectionChanged += Profile_Comb_SelectionChanged;
            }
        }
        private void Change_Profile_name(ref Profile_Comb_Class Org_Profile_comb)
        {
            // Profile_Index 999 marks the entry used to add a new profile, which shows Add_desp.
            // Other entries show Profile_name_desp followed by the name without its first seven
            // characters. For example, "Profile3" becomes Profile_name_desp + "3".
            if (Org_Profile_comb.Profile_Index != 999)
            {
                // Remove(0, 7) throws for a name shorter than seven characters.
                string Temp_Str = Profile_name_desp + Org_Profile_comb.Profile_Name.Remove(0, 7);
                Org_Profile_comb.Profile_show_name = Temp_Str;
            }
            else
            {
                Org_Profile_comb.Profile_show_name = Add_desp;
            }
        }
        private void Add_Profile_Comb_Item()
        {
            // Rebuilds the combo from the stored profile list, giving each entry its display name.
            List<Profile_Comb_Class> Temp_Array = CommUI.Get_Profile_List();
            Profile_Comb.Items.Clear();
            for (int i = 0; i < Temp_Array.Count; i++)
            {
                Profile_Comb_Class Temp_Profile_Comb = Temp_Array[i];
                Change_Profile_name(ref Temp_Profile_Comb);
                Profile_Comb.Items.Add(Temp_Profile_Comb);
                if (Current_Profile.Profile_Name.CompareTo(Temp_Profile_Comb.Profile_Name) == 0)
                {
                    // Selects by the entry's Index, which assumes Index equals the entry's
                    // position in the list.
                    Profile_Comb.SelectedIndex = Temp_Profile_Comb.Index;
                }
            }

        }
        private void Ini_Profile_Comb()
        {
            //Add Profile_detail
            Profile_Comb.SelectionChanged -= Profile_Comb_SelectionChanged;

            // Entries show their Profile_show_name, which Change_Profile_name fills in.
            Profile_Comb.DisplayMemberPath = "Profile_show_name";
            Add_Profile_Comb_Item();

            Profile_Comb.SelectionChanged += Profile_Comb_SelectionChanged;

        }
        private void Profile_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Detached because the code below rebuilds the list and changes the selection, which
            // would otherwise re-enter this handler.
            Profile_Comb.SelectionChanged -= Profile_Comb_SelectionChanged;
            if (Profile_Comb.SelectedItem != null)
            {
                // Picking the 999 "add" entry creates a new profile numbered one above the entry
                // before it. For example, a previous Profile_Index of 4 makes 5 current. The list
                // is then rebuilt so the new profile appears.
                if (((Profile_Comb_Class)Profile_Comb.SelectedItem).Profile_Index == 999)
                {
                    int Max_index = ((Profile_Comb_Class)Profile_Comb.Items[Profile_Comb.SelectedIndex - 1]).Profile_Index;
                    Led_Fun.Current_Profile = Max_index + 1;

                    Add_Profile_Comb_Item();
                }
                else
                {
                    Led_Fun.Current_Profile = ((Profile_Comb_Class)Profile_Comb.Items[Profile_Comb.SelectedIndex]).Profile_Index;
                }
                // Either way, the advanced view is reloaded for the currently selected device with
                // the new current profile.
                Switch_Mode(1, Device_But_Array[Select_adv_devcie].Device_name, true);
                Profile_Comb.SelectionChanged += Profile_Comb_SelectionChanged;

            }
        }

        /// <summary>
        /// The button's Uid must be a number. The third comma-separated field of its Tag, when
        /// numeric, becomes the selected device index, so the Tag needs at least three fields.
        /// </summary>
        private void But_Device_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            int temp_index = 0;
            int ext_index = -1;
            string[] tag_array = btn.Tag.ToString().Split(',');
            if (int.TryParse(btn.Uid, out temp_index))
            {
                if (int.TryParse(tag_array[2].ToString(), out ext_index)) Select_adv_devcie = ext_index;
                // When not in mode 0 and nothing is unsaved, Switch_Mode gets false in its last
                // argument. Otherwise it gets true.
                if (Led_Fun.Current_Mode != 0 && !bneedSave)
                {
                    Switch_Mode(1, btn.Content.ToString(), false);
                }
                else
                {
                    Switch_Mode(1, btn.Content.ToString(), true);
                }

            }

        }
        #endregion

        #region C. Calibration Function
        /// <summary>
        /// Collects the calibratable zones of one area canvas into Calibration_info_array. It
        /// returns true in every case, including when no canvas is found.
        /// </summary>
        private Boolean Get_Calibration_Area()
        {
            Boolean Result = true;
            Canvas Sel_Canvas = null;
            Calibration_info_array.Clear();
            // Platforms 1 to 4 choose the canvas by Led_Fun.Area_ID, and other platforms by the
            // number of areas. For example, Area_ID 2 looks up "Area2_Canvsa".
            if (Led_Fun.LEd_Layout.Platform_ID == 1 || Led_Fun.LEd_Layout.Platform_ID == 2 || Led_Fun.LEd_Layout.Platform_ID == 3 || Led_Fun.LEd_Layout.Platform_ID == 4)
            {
                Sel_Canvas = (Canvas)FindName("Area" + Led_Fun.Area_ID.ToString() + "_Canvsa");
            }
            else
            {
                Sel_Canvas = (Canvas)FindName("Area" + Area_info.Count.ToString() + "_Canvsa");
            }
            if (Sel_Canvas != null)
            {
                foreach (var child in Sel_Canvas.Children)
                {
                    try
                    {
                        if (child.GetType().Equals(typeof(Button)))
                        {
                            Button btn = child as Button;
                            // Hidden buttons and the "HOR" and "VER" buttons are not zones. Only
                            // buttons with a numeric Uid are taken, and only the first button for
                            // each Uid.
                            if (btn.Visibility == System.Windows.Visibility.Visible && btn.Content.ToString().CompareTo("HOR") != 0 && btn.Content.ToString().CompareTo("VER") != 0)
                            {
                                int zone = -1;
                                if (int.TryParse(btn.Uid, out zone))
                                {
                                    if (Check_ADD(zone))
                                    {
                                        Calibration_info_class info = new Calibration_info_class();
                                        info.But_name = btn.Name;
                                        info.Calibration_name = btn.Content.ToString();
                                        info.Uid = zone;
                                        Calibration_info_array.Add(info);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }


            return Result;
        }
        /// <summary>
        /// Linear search, so a Uid already in the list returns false and the duplicate is not
        /// added.
        /// </summary>
        private Boolean Check_ADD(int Uid)
        {
            foreach (Calibration_info_class Temp in Calibration_info_array)
            {
                if (Temp.Uid == Uid) return false;
            }
            return true;
        }
        /// <summary>
        /// Fills the calibration area combo from the current canvas. When an entry's Uid equals
        /// Select_index, that entry is selected and calibration starts at once. The default of -1
        /// just fills the list.
        /// </summary>
        private void StartCalibration_ALL_area(int Select_index = -1)
        {
            // The colour step buttons stay disabled until StartCalibration enables them.
            Cal_Red.IsEnabled = false;
            Cal_Green.IsEnabled = false;
            Cal_Blue.IsEnabled = false;

            Set_Need_Save(true);
            // Detached so that clearing and filling the combo does not run
            // Cal_Area_Comb_SelectionChanged with a null or partial selection.
            Cal_Area_Comb.SelectionChanged -= Cal_Area_Comb_SelectionChanged;
            Cal_Area_Comb.Items.Clear();

            Get_Calibration_Area();
            for (int i = 0; i < Calibration_info_array.Count; i++)
            {
                Calibration_info_class Temp = Calibration_info_array[i];
                Profile_Comb_Class Temp_Profile_Comb = new Profile_Comb_Class(Temp.Calibration_name, System.Windows.Visibility.Hidden, Temp.Uid, Temp.But_name);
                Cal_Area_Comb.Items.Add(Temp_Profile_Comb);
                if (Temp.Uid == Select_index)
                {
                    Cal_Area_Comb.SelectedIndex = i;
                    StartCalibration();
                    // Stops at the matched entry, so zones after it are not added to the combo.
                    break;
                }
            }
            Cal_Area_Comb.SelectionChanged += Cal_Area_Comb_SelectionChanged;
            if (Cal_grid.Visibility == System.Windows.Visibility.Hidden) Cal_grid.Visibility = System.Windows.Visibility.Visible;
        }
        private void Cal_Area_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected entry's Index becomes the zone to calibrate, and the steps restart from
            // step 1.
            Profile_Comb_Class temp_Profile = (Profile_Comb_Class)Cal_Area_Comb.SelectedItem;
            Area_index_num = temp_Profile.Index;
            StartCalibration();
        }
        private void but_cal_Click(object sender, RoutedEventArgs e)
        {
            if (Select_adv_devcie != -1 && Device_But_Array.Count > 0)
            {
                // Devices whose Item_Number is 8 skip the area list. The combo is cleared, with
                // its handler left detached, and calibration starts directly.
                if (Device_But_Array[Select_adv_devcie].Item_Number == 8)
                {
                    Cal_Area_Comb.SelectionChanged -= Cal_Area_Comb_SelectionChanged;
                    Cal_Area_Comb.Items.Clear();
                    StartCalibration();
                    return;
                }
            }
            //設定為顯示所有圖層
            StartCalibration_ALL_area(Area_index_num);
        }

        private void StartCalibration()
        {
            if (Select_adv_devcie != -1 && Device_But_Array.Count > 0)
            {
                if (Device_But_Array[Select_adv_devcie].Item_Number == 8)
                {
                    // For Item_Number 8, the zone is chosen by how far the extension area index
                    // lies from Led_Fun.Fanbox_index: more than 11 adds 12, more than 7 adds 8,
                    // and otherwise no offset. For example, Fanbox_index 20 and area index 30 give
                    // an offset of 10, so the zone is 28.
                    if ((ExtArea_info[Ext_Area_index_num].Area_index - Led_Fun.Fanbox_index) > 11)
                    {
                        Led_Fun.Calibration_Zone = Led_Fun.Fanbox_index + 12;
                    }
                    else if ((ExtArea_info[Ext_Area_index_num].Area_index - Led_Fun.Fanbox_index) > 7)
                    {
                        Led_Fun.Calibration_Zone = Led_Fun.Fanbox_index + 8;
                    }
                    else
                    {
                        Led_Fun.Calibration_Zone = Led_Fun.Fanbox_index;
                    }
                }
                else
                {
                    Led_Fun.Calibration_Zone = Area_index_num;
                }
            }
            else
            {
                Led_Fun.Calibration_Zone = Area_index_num;
            }

            // Every calibration starts at step 1 with all five colour buttons enabled again.
            Led_Fun.Step_Index = 1;

            Cal_Red.IsEnabled = true;
            Cal_Green.IsEnabled = true;
            Cal_Blue.IsEnabled = true;
            Cal_White.IsEnabled = true;
            Cal_Black.IsEnabled = true;
            Show_Cal_Steps();
        }
        private void But_Cal_Color_Click(object sender, RoutedEventArgs e)
        {
            int emValue = 0;
            Button temp = (Button)sender;
            if (int.TryParse(temp.Uid, out emValue))
            {
                // Uid 4 sets White_Support to 1 and Uid 5 sets it to 0 before the value is passed
                // to Set_Calibration_Value.
                if (emValue == 4)
                {
                    Led_Fun.LEd_Layout.White_Support = 1;
                }
                else if (emValue == 5)
                {
                    Led_Fun.LEd_Layout.White_Support = 0;
                }
                Led_Fun.Set_Calibration_Value(emValue);
                // The clicked button is disabled, so each colour can be chosen once per
                // calibration.
                temp.IsEnabled = false;

                // From step 3, a click runs step 4 directly: it drives the LEDs, records value 5
                // and jumps to step 5. Show_Cal_Steps then ends the flow.
                if (Led_Fun.Step_Index == 3)
                {
                    Led_Fun.Step_Index = 4;
                    Led_Fun.Calibration_LED();

                    Led_Fun.Set_Calibration_Value(5);

                    Led_Fun.Step_Index = 5;
                }
                else
                {
                    Led_Fun.Step_Index++;
                }

                Show_Cal_Steps();
            }
        }
        private void Show_Cal_Steps()
        {
            // Steps below 5 keep the calibration panel open, and step 5 or higher finishes.
            if (Led_Fun.Step_Index < 5)
            {

                if (Cal_grid.Visibility == System.Windows.Visibility.Hidden)
                {
                    But_Grid.Visibility = System.Windows.Visibility.Collapsed;
                    Setting_Grid.Visibility = System.Windows.Visibility.Collapsed;
                    Cal_grid.Visibility = System.Windows.Visibility.Visible;
                }

                // Step 4 shows only White and Black, while every other step below 5 shows Red,
                // Green and Blue.
                if (Led_Fun.Step_Index != 4)
                {
                    Cal_Red.Visibility = System.Windows.Visibility.Visible;
                    Cal_Green.Visibility = System.Windows.Visibility.Visible;
                    Cal_Blue.Visibility = System.Windows.Visibility.Visible;
                    Cal_White.Visibility = System.Windows.Visibility.Collapsed;
                    Cal_Black.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    Cal_Red.Visibility = System.Windows.Visibility.Collapsed;
                    Cal_Green.Visibility = System.Windows.Visibility.Collapsed;
                    Cal_Blue.Visibility = System.Windows.Visibility.Collapsed;
                    Cal_White.Visibility = System.Windows.Visibility.Visible;
                    Cal_Black.Visibility = System.Windows.Visibility.Visible;
                }

                // Drives the LEDs for the current step before updating the step label and the
                // description.
                Led_Fun.Calibration_LED();
                Cal_Label.Content = Step_Desp + Led_Fun.Step_Index.ToString();
                Cal_Desp.Text = Calibration_Desp;
            }
            else
            {
                // Finishing clears the unsaved flag, closes the panel and resets the step and area
                // index. It then reloads the current mode for the first device in
                // Device_But_Array, whichever device was selected.
                Set_Need_Save(false);
                Cal_grid.Visibility = System.Windows.Visibility.Collapsed;
                But_Grid.Visibility = System.Windows.Visibility.Visible;

                Led_Fun.Step_Index = 1;
                Area_index_num = -1;
                CommUI.Set_Easy_Pattern_color_Key(Led_Fun);
                Switch_Mode(Led_Fun.Current_Mode, Device_But_Array[0].Device_name, true);
            }
        }
        #endregion
        #region D.進階設定panel的圖層重新呼叫
        /// <summary>
        /// Builds new areas carrying Set_Pattern for every area in Org_Area_Array whose index is in
        /// Sel_Area_Array. Each keeps its own index, button style and Ext_Area_id. Results follow
        /// the order of Org_Area_Array, and a repeated selected index produces a repeated area.
        /// </summary>
        private List<CommUI.Area_class> Create_Apply_Area_List(List<int> Sel_Area_Array, List<CommUI.Area_class> Org_Area_Array, CommUI.Pattern_Comb_Item Set_Pattern)
        {
            Display_Msg(2);

            CommUI.Area_class Temp_Area = null;
            List<CommUI.Area_class> Return_Area = new List<CommUI.Area_class>();
            try
            {
                foreach (CommUI.Area_class Org_Area_Temp in Org_Area_Array)
                {
                    foreach (int Area_index_debug in Sel_Area_Array)
                    {
                        if (Org_Area_Temp.Area_index == Area_index_debug)
                        {
                            Temp_Area = new CommUI.Area_class(new CommUI.Pattern_Comb_Item(Set_Pattern), Org_Area_Temp.Area_index, Org_Area_Temp.But_Style);
                            Temp_Area.Ext_Area_id = Org_Area_Temp.Ext_Area_id;
                            Return_Area.Add(Temp_Area);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On an exception the areas built so far are returned.
                return Return_Area;
            }
            return Return_Area;
        }
        /// <summary>
        /// Returns the position of the extension area with the given Area_index. When none matches,
        /// the loop ends with index equal to ExtArea_info.Count, which is returned. For example,
        /// three entries with no match return 3.
        /// </summary>
        private int Get_ExtIndex(int Org_index)
        {
            int index = -1;
            for (index = 0; index < ExtArea_info.Count; index++)
            {
                if (ExtArea_info[index].Area_index == Org_index)
                {
                    return index;
                }

            }
            return index;
        }
        private void but_white_Click(object sender, RoutedEventArgs e)
        {
            // Toggles white for the current area: 0 or -1 turn it on and call Set_White_X299 with
            // true, and any other value turns it off. Area_index_num must be a valid index into
            // Area_info.
            if (Area_info[Area_index_num].Pattern_info.Enabled_White == 0 || Area_info[Area_index_num].Pattern_info.Enabled_White == -1)
            {
                Area_info[Area_index_num].Pattern_info.Enabled_White = 1;
                Led_Fun.Set_White_X299(Area_index_num, true);

            }
            else
            {
                Area_info[Area_index_num].Pattern_info.Enabled_White = 0;
                Led_Fun.Set_White_X299(Area_index_num, false);
            }
        }

        private void But_Apply(object sender, RoutedEventArgs e)
        {
            // Writes both area lists to the profile's own paths before making it current, so the
            // reload below reads the saved state.
            CommUI.Export_to_xml(Area_info, Current_Profile.Profile_Path, Current_Profile.Profile_Name);
            CommUI.Export_to_xml(ExtArea_info, Current_Profile.Ext_Profile_Path, Current_Profile.Profile_Name);

            Led_Fun.Current_Profile = Current_Profile.Profile_Index;
            CommUI.Set_Easy_Pattern_color_Key(Led_Fun);
            Save_ADV_AIO_Panel();
            // Reloads the advanced view for the selected device after saving.
            Switch_Mode(1, Device_But_Array[Select_adv_devcie].Device_name, true);

        }

        private void But_Reset(object sender, RoutedEventArgs e)
        {
            // Calls the same reload as the last step of But_Apply, without writing the area lists
            // first.
            Switch_Mode(1, Device_But_Array[Select_adv_devcie].Device_name, true);

        }
        #endregion E.進階設定panel的圖層重新呼叫

        #region F.Adv. Pattern_Comb的相關操作
        private void Create_Adv_Pattern_Comb()
        {
            Adv_pattern_Comb.Show_Pattern();
        }

        private void Adv_pattern_Comb_On_Pattern_Change(CommUI.Pattern_Comb_Item sampleParam)
        {
        }


        /// <summary>
        /// Filters ExtArea_info before it is applied. Areas with one of the seven XDG ids are kept
        /// only if every other area with the same id and a different index has the same pattern
        /// type and solid background colour. All other areas are always kept.
        /// </summary>
        private List<CommUI.Area_class> Check_K7()
        {
            Boolean Need_Del = false;
            List<CommUI.Area_class> Return_ExtArea_info = new List<CommUI.Area_class>();
            foreach (CommUI.Area_class Temp_area_class in ExtArea_info)
            {
                if (Temp_area_class.Ext_Area_id == ExtLedDev.XDG_REAR ||
                    Temp_area_class.Ext_Area_id == ExtLedDev.XDG_SIDE ||
                    Temp_area_class.Ext_Area_id == ExtLedDev.XDG_TOP ||
                    Temp_area_class.Ext_Area_id == ExtLedDev.XDG_FRONT ||
                    Temp_area_class.Ext_Area_id == ExtLedDev.XDG_REMAIN ||
                    Temp_area_class.Ext_Area_id == ExtLedDev.XDG_BOARD ||
                    Temp_area_class.Ext_Area_id == ExtLedDev.XDG_BOARD_2
                     )
                {
                    Need_Del = false;
                    foreach (CommUI.Area_class compare_area_detail in ExtArea_info)
                    {
                        // For example, XDG_TOP areas 5 and 6 with the same type but red and blue
                        // backgrounds are both dropped, while matching ones are both kept.
                        if (Temp_area_class.Ext_Area_id == compare_area_detail.Ext_Area_id && Temp_area_class.Area_index != compare_area_detail.Area_index)
                        {
                            if (Temp_area_class.Pattern_info.Type != compare_area_detail.Pattern_info.Type) Need_Del = true;
                            if (Temp_area_class.Pattern_info.Bg_Brush_Solid.Color != compare_area_detail.Pattern_info.Bg_Brush_Solid.Color) Need_Del = true;
                        }
                    }

                    if (!Need_Del) Return_ExtArea_info.Add(Temp_area_class);
                }
                else
                {
                    Return_ExtArea_info.Add(Temp_area_class);
                }
            }

            return Return_ExtArea_info;
        }

        private void Advmode_Fun()
        {
            // Applies the main areas together with the filtered extension areas, then refreshes
            // the easy colour key from the new state.
            Led_Fun.Adv_mode_Apply(Area_info, Check_K7());
            CommUI.Set_Easy_Pattern_color_Key(Led_Fun);

        }

        #endregion


        #endregion
        private void On_Sel_Color()
        {
            // The wheel's selection becomes the shared easy colour used by the branches below and
            // by the palette handlers.
            Led_Fun.Current_Easy_Color = System.Windows.Media.Color.FromRgb(Color_wheel_Obj.Selected_Color.Color.R, Color_wheel_Obj.Selected_Color.Color.G, Color_wheel_Obj.Selected_Color.Color.B);
            // While the custom colours are edited, the colour also goes into the slot being edited and is saved.
            if (Set_Custom_Flag)
            {
                Set_Custom_Color(Led_Fun.Current_Easy_Color);
                Save_Custome_Color();
            }
            // In mode 1 the colour goes into the pattern being edited. Any other mode calls
            // Switch_Mode(0).
            switch ( Led_Fun.Current_Mode )
            {
                case 1:
                    int Item_num = Device_But_Array[Select_adv_devcie].Item_Number;
                    // Item_Number 999 edits the selected area's pattern in Area_info and redraws
                    // the area buttons. Other devices edit the device's own advanced pattern.
                    if (Item_num == 999)
                    {
                        Area_info[Area_index_num].Pattern_info.Bg_Brush_Solid = new SolidColorBrush(Led_Fun.Current_Easy_Color);
                        Area_info[Area_index_num].Pattern_info.But_Args[0].Color = CommUI.Color_To_Int(Led_Fun.Current_Easy_Color);
                        // When Color_To_Int returns uint.MaxValue, the fixed value 0xFFF0F0F0 is
                        // stored instead.
                        if (Area_info[Area_index_num].Pattern_info.But_Args[0].Color == uint.MaxValue)
                        {
                            Area_info[Area_index_num].Pattern_info.But_Args[0].Color = 0xFFF0F0F0u;
                        }
                        Reset_Area_But(false);
                        break;
                    }
                    Device_But_Array[Select_adv_devcie].Adv_Pattern.Bg_Brush_Solid = new SolidColorBrush(Led_Fun.Current_Easy_Color);
                    Device_But_Array[Select_adv_devcie].Adv_Pattern.But_Args[0].Color = CommUI.Color_To_Int(Led_Fun.Current_Easy_Color);
                    if (Device_But_Array[Select_adv_devcie].Adv_Pattern.But_Args[0].Color == uint.MaxValue)
                    {
                        Device_But_Array[Select_adv_devcie].Adv_Pattern.But_Args[0].Color = 0xFFF0F0F0u;
                    }
                    // Shows the new colour on Show_But and marks the profile unsaved. The area
                    // branch above does neither.
                    Show_But.Foreground = Device_But_Array[Select_adv_devcie].Adv_Pattern.Bg_Brush_Solid;
                    Set_Need_Save(true);
                    break;
                default:
                    Switch_Mode(0);
                    break;
            }
        }
    }
}
