/*
 * Handles the main LED window's button, slider and combo-box events, and keeps the window's theme
 * images in step with the current settings. Most handlers read an integer from the sender's Uid or
 * value and pass it to helpers such as Apply_Other_Moder, On_Sel_Pattern or the Led_Fun object,
 * which holds the shared LED state: modes, patterns, dates and the calibration step. Profile
 * handlers write Area_info and ExtArea_info to paired XML files and clear the needSaved flag along
 * with the reset and save buttons. The day start and end combo boxes are rebuilt with their
 * SelectionChanged handlers detached, so rebuilding them from inside Apply_Other_Moder does not
 * call it again. Set_Color chooses images and brushes from AppCenter_Obj's color and type numbers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalbeVex;
using System.Windows.Threading;
using System.Collections.Generic;
using System;
using System.Windows.Media.Animation;
using System.Resources;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
#pragma warning disable 1591


namespace SelLedV2
{
    public partial class MainWindow : Window
    {
        #region 自動產生,請勿更改
        /// <summary>
        /// Any change to the start time reapplies other mode 8 with the newly selected range;
        /// Apply_Other_Moder checks that the start comes before the end.
        /// </summary>
        private void Day_s_time_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Apply_Other_Moder(8);
        }

        /// <summary>
        /// A change to the end time reapplies mode 8 in the same way as a change to the start time.
        /// </summary>
        private void Day_e_time_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Apply_Other_Moder(8);
        }

        /// <summary>
        /// Dispatches on the button's Uid: 1 to 3 switch profile, 4 reloads defaults, 5 saves, 6
        /// exports and 7 imports. A non-numeric Uid or a value outside 1 to 7 does nothing. A
        /// profile is written as two files, one from Area_info and an Ext-prefixed one from
        /// ExtArea_info, and every path here writes both.
        /// </summary>
        private void Fun_But_Click(object sender, RoutedEventArgs e)
        {
            Button Fun_but = (Button)sender;
            string File_path;
            picker.filePicker filePicker = new picker.filePicker();
            List<string> SelectedFiles = new List<string>();

            int Fun_but_val = 0;
            if (Int32.TryParse(Fun_but.Uid, out Fun_but_val))
            {
                switch (Fun_but_val)
                {
                    case 1:
                    case 2:
                    case 3:
                        // With unsaved edits the user is asked first. On confirmation the current
                        // profile is written before Pro_index changes, and the area selection and
                        // settings panel are cleared. If the user declines, the profile still
                        // switches, nothing is written and needSaved stays true.
                        if (needSaved)
                        {
                            if (CommUI.Message_Box(Err_msg_save, 1, this, Lang_Obj.Right_To_Left))
                            {
                                Area_index_num = -1;
                                Ext_Area_index_num = -1;
                                CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));

                                // For profile 2 the files are Pro2.xml and then ExtPro2.xml, in
                                // the RGBFusion folder under the 32-bit Program Files directory.
                                File_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\ExampleVendor\\RGBFusion\\Pro" + Pro_index.ToString() + ".xml";
                                CommUI.Export_to_xml(Area_info, File_path, "");
                                File_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\ExampleVendor\\RGBFusion\\ExtPro" + Pro_index.ToString() + ".xml";
                                CommUI.Export_to_xml(ExtArea_info, File_path, "");
                                needSaved = false;
                                but_reset.IsEnabled = false;
                                but_save.IsEnabled = false;

                            }
                        }
                        // Pro_index takes the new profile number before Ini_Area runs.
                        Pro_index = Fun_but_val;
                        Ini_Area();


                        break;
                    // Drops unsaved edits without writing any file, switches to layout 0 and
                    // reinitializes the areas. The area indexes are cleared after Ini_Area.
                    case 4://Default
                        CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
                        needSaved = false;
                        but_reset.IsEnabled = false;
                        but_save.IsEnabled = false;

                        Switch_LED_Layout(0);
                        Ini_Area();
                        Area_index_num = -1;
                        Ext_Area_index_num = -1;
                        break;
                    case 5://Save
                        CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
                        File_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\ExampleVendor\\RGBFusion\\Pro" + Pro_index.ToString() + ".xml";
                        CommUI.Export_to_xml(Area_info, File_path, "");
                        // Write_Reg runs after the main area file is written and before the
                        // extension file is written.
                        Write_Reg();//直寫回去  
                        File_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\ExampleVendor\\RGBFusion\\ExtPro" + Pro_index.ToString() + ".xml";
                        CommUI.Export_to_xml(ExtArea_info, File_path, "");

                        needSaved = false;
                        but_reset.IsEnabled = false;
                        but_save.IsEnabled = false;

                        Switch_LED_Layout(0);
                        Ini_Area();
                        Area_index_num = -1;
                        Ext_Area_index_num = -1;
                        break;
                    case 6://Export
                        // Export asks for a single name and writes two files into the chosen
                        // folder. For example, "Desk" gives Desk.xml from Area_info and
                        // ExtDesk.xml from ExtArea_info.
                        filePicker.textmode = "false";
                        filePicker.SeletMode = SelectionMode.Single;
                        filePicker.DefaultPath = Environment.CurrentDirectory;
                        filePicker.FileFilter = "*.xml";
                        if (filePicker.ShowDialog() == true)
                        {
                            File_path = filePicker.SelectFolder + "\\" + filePicker.SelectedFiles + ".xml";
                            CommUI.Export_to_xml(Area_info, File_path, "");
                            File_path = filePicker.SelectFolder + "\\Ext" + filePicker.SelectedFiles + ".xml";
                            CommUI.Export_to_xml(ExtArea_info, File_path, "");
                        }
                        break;
                    case 7:
                        // Import uses textmode "true" where export uses "false". The first
                        // selected item and an Ext-prefixed path built from SelectedFiles are
                        // passed to Ini_Area. An empty selection loads nothing.
                        filePicker.textmode = "true";
                        filePicker.SeletMode = SelectionMode.Single;
                        filePicker.DefaultPath = Environment.CurrentDirectory;
                        filePicker.FileFilter = "*.xml";

                        if (filePicker.ShowDialog() == true)
                        {
                            SelectedFiles = filePicker.GetSelectedItems();
                            File_path = filePicker.SelectFolder + "\\Ext" + filePicker.SelectedFiles;
                            if (SelectedFiles.Count != 0)
                            {
                                Ini_Area(SelectedFiles[0], File_path);
                            }
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Each other-mode button's Uid is its mode number; a non-numeric Uid is ignored.
        /// </summary>
        private void but_other_Click(object sender, RoutedEventArgs e)
        {
            Button tBut = (Button)sender;
            int iTag = 0;
            if (Int32.TryParse(tBut.Uid, out iTag))
            {
                Apply_Other_Moder(iTag);
            }

        }

        /// <summary>
        /// The clicked swatch's own Background supplies the color, so every swatch must use a
        /// SolidColorBrush or the cast throws InvalidCastException.
        /// </summary>
        private void F_Color_Click(object sender, RoutedEventArgs e)
        {
            Button B1 = (Button)sender;

            System.Windows.Media.Color mycolor;
            SolidColorBrush SC1 = (SolidColorBrush)B1.Background;
            mycolor = SC1.Color;
            Set_SEL_Color(mycolor, true);
            On_Sel_Color();
        }

        private void But_mouse_Enter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private void But_mouse_Leave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// The easy-mode button's Uid is the pattern number sent to On_Sel_Pattern; a non-numeric
        /// Uid does nothing.
        /// </summary>
        private void Ezmode_But_Click(object sender, RoutedEventArgs e)
        {
            Button B1 = (Button)sender;
            int iTag;
            if (Int32.TryParse(B1.Uid, out iTag))
            {
                On_Sel_Pattern(iTag);
            }
        }

        /// <summary>
        /// Acts on mouse release rather than on every value change, so one speed value is sent per
        /// drag. Value.ToString() parses only for whole values: 3 gives "3" and is sent, while 3.5
        /// fails TryParse and nothing is sent.
        /// </summary>
        private void Sp_Slider_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Slider Sp_sl = (Slider)sender;
            int iTag = 5;
            if (Int32.TryParse(Sp_sl.Value.ToString(), out iTag))
            {
                On_Sel_Speed(iTag);
            }
        }

        /// <summary>
        /// Brightness follows the same rule as speed: it is sent once on release, and only when the
        /// slider value is whole.
        /// </summary>
        private void Bri_Slider_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Slider Sp_sl = (Slider)sender;
            int iTag = 5;
            if (Int32.TryParse(Sp_sl.Value.ToString(), out iTag))
            {
                On_Sel_Bri(iTag);
            }
        }

        /// <summary>
        /// BIOS_OFF_Check is refreshed from Led_Fun before the dialog opens, so the dialog shows
        /// the current state. The dialog gets 5 when no password is set and 6 when one exists. A
        /// null Password_Str in the result leaves everything unchanged. Otherwise the returned
        /// config replaces Config_Obj, and its password, key, BIOS-off and digital-strip settings
        /// are pushed to Led_Fun.
        /// </summary>
        private void But_config_Click(object sender, RoutedEventArgs e)
        {
            Led_Fun.Config_Obj.BIOS_OFF_Check = Led_Fun.Get_BIOS_OFF_Check();
            CommUI.RGBConfig_class Rtn_class;
            if (Led_Fun.Password_Str.Length == 0)
            {
                Rtn_class = CommUI.Show_Config_Dlg(Lang_Obj.Get_Lang_Resource("Pwd_Title_Desp"), this, Lang_Obj.Right_To_Left, 5, Led_Fun.Password_Str, Lang_Obj.Get_Lang_Resource("Pwd_Err"), "Disabled LED on S3/S4/S5", Led_Fun.Config_Obj);
            }
            else
            {
                Rtn_class = CommUI.Show_Config_Dlg(Lang_Obj.Get_Lang_Resource("Pwd_Title_Desp"), this, Lang_Obj.Right_To_Left, 6, Led_Fun.Password_Str, Lang_Obj.Get_Lang_Resource("Pwd_Err"), "Disabled LED on S3/S4/S5", Led_Fun.Config_Obj);
            }
            if (Rtn_class.Password_Str != null)
            {
                Led_Fun.Config_Obj = Rtn_class;
                Led_Fun.Password_Str = Led_Fun.Config_Obj.Password_Str;
                CommUI.Set_Easy_Pattern_color_Key(Led_Fun);
                Led_Fun.Set_BIOS_OFF_Check(Led_Fun.Config_Obj.BIOS_OFF_Check);
                Led_Fun.Off_Digital_Strip(Led_Fun.Config_Obj.Dlight_Check);
            }
        }

        /// <summary>
        /// Only mode 1 changes state before exit, by setting noShow_adv_msg to 1; modes 0, 2 and
        /// any other value change nothing. The window is collapsed rather than closed, and then
        /// Reboot_Setting(false) runs.
        /// </summary>
        private void But_exit_Click(object sender, RoutedEventArgs e)
        {
            switch (Led_Fun.Current_Mode)
            {
                case 1:
                    Led_Fun.noShow_adv_msg = 1;
                    break;
                case 0:
                    break;
                case 2:
                    break;
            }
            Visibility = Visibility.Collapsed;
            Led_Fun.Reboot_Setting(false);
        }

        /// <summary>
        /// A scene is identified by the clicked button's Name, not its Uid, so renaming a scene
        /// button changes what Set_Scenes receives.
        /// </summary>
        private void on_Scenes_Click(object sender, RoutedEventArgs e)
        {
            Button Scenes_But = (Button)sender;
            Script_Bar_Control.Set_Scenes(Scenes_But.Name);
        }
        #endregion

        /// <summary>
        /// The null check guards against ValueChanged firing while the XAML is still loading,
        /// before ShowTime_value exists. During a drag the value is sent with false and the label
        /// shows whole seconds; the cast truncates, so 12.7 becomes "12s".
        /// </summary>
        private void Show_Time_Silder_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (ShowTime_value != null)
            {
                Script_Bar_Control.Set_Show_Time((int)Show_Time_Silder.Value, false);
                ShowTime_value.Content = ((int)Show_Time_Silder.Value).ToString() + "s";
            }
        }

        private void TransitionsTeime_Silder_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (TransitionsTeime_value != null)
            {
                Script_Bar_Control.Set_TransitionsTeime((int)TransitionsTeime_Silder.Value, false);
                TransitionsTeime_value.Content = ((int)TransitionsTeime_Silder.Value).ToString() + "s";
            }
        }

        /// <summary>
        /// On release the same truncated value is sent again, this time with true, so each drag
        /// ends with a single true call.
        /// </summary>
        private void Show_Time_Silder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Script_Bar_Control != null)
            {
                Script_Bar_Control.Set_Show_Time((int)Show_Time_Silder.Value, true);
            }
        }

        /// <summary>
        /// The transition time slider follows the same pattern: false while dragging, then true
        /// once on release.
        /// </summary>
        private void TransitionsTeime_Silder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Script_Bar_Control != null)
            {
                Script_Bar_Control.Set_TransitionsTeime((int)TransitionsTeime_Silder.Value, true);
            }
        }

        private void But_Cal_Click(object sender, RoutedEventArgs e)
        {
            StartCalibration();
        }

        /// <summary>
        /// Uid 4 sets White_Support to 1 and Uid 5 sets it to 0 before Set_Calibration_Value runs;
        /// other Uids leave it alone. The button is then disabled so each calibration step is taken
        /// only once.
        /// </summary>
        private void But_Cal_Color_Click(object sender, RoutedEventArgs e)
        {
            Button But_Cal_Color = (Button)sender;
            int Uid_Num = 0;
            if (Int32.TryParse(But_Cal_Color.Uid, out Uid_Num))
            {
                if (Uid_Num == 4)
                {
                    Led_Fun.LEd_Layout.White_Support = 1;
                }
                else if (Uid_Num == 5)
                {
                    Led_Fun.LEd_Layout.White_Support = 0;
                }
                Led_Fun.Set_Calibration_Value(Uid_Num);
                But_Cal_Color.IsEnabled = false;
                // For areas 7 and 8, or when Check_No_Mcu_LED is true, step 3 jumps straight to 5.
                // Step 4 is set only for the Calibration_LED call, and then value 5 is applied. So
                // Step_Index 3 ends at 5; every other step, and every step in other areas,
                // advances by one.
                if (Area_index_num == 7 || Area_index_num == 8 || Led_Fun.Check_No_Mcu_LED() == true)
                {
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
                }
                else
                {
                    Led_Fun.Step_Index++;
                }
                Show_Cal_Steps();
            }
        }

        /// <summary>
        /// Marks the profile as changed and calls Write_Reg, then toggles Enabled_White for the
        /// selected area: 0 or -1 turn it on (1), and any other value turns it off (0).
        /// Area_index_num must point to an existing entry in Area_info, so an area has to be
        /// selected first.
        /// </summary>
        private void But_White_Click(object sender, RoutedEventArgs e)
        {
            needSaved = true;
            but_reset.IsEnabled = true;
            but_save.IsEnabled = true;
            Write_Reg();
            if (Area_info[Area_index_num].Pattern_info.Enabled_White == 0 || Area_info[Area_index_num].Pattern_info.Enabled_White == -1)
            {
                Area_info[Area_index_num].Pattern_info.Enabled_White = 1;
                Led_Fun.Set_White_X299(Area_index_num,true);
            }
            else
            {
                Area_info[Area_index_num].Pattern_info.Enabled_White = 0;
                Led_Fun.Set_White_X299(Area_index_num, false);
            }
            Set_White_but_BG(Area_info[Area_index_num].Pattern_info.Enabled_White);
        }

        /// <summary>
        /// Off_Switch_Flag 0 means the switch is about to turn back on and restore the saved state;
        /// 1 means it is about to store the current state and force pattern 8.
        /// </summary>
        private void But_Off_Click(object sender, RoutedEventArgs e)
        {
            if (Off_Switch_Flag == 0)
            {
                Off_Switch_Flag = 1;
                Led_Fun.Current_Pattern = Led_Fun.Restart_Pattern;
                // Pattern 8 is the value the switch stores when it turns off, so a saved 8 is
                // replaced with 0 rather than restored.
                if (Led_Fun.Current_Pattern == 8)
                {
                    Led_Fun.Current_Pattern = 0;
                }
                // Reset_Mode chooses the mode: 1 gives Switch_mode(2), 2 gives Switch_mode(3), and
                // 0 gives Switch_mode(0), or Switch_mode(1) when the pattern is 10. Any other
                // Reset_Mode calls no Switch_mode.
                switch (Led_Fun.Reset_Mode)
                {
                    case 1:                      
                        Switch_mode(2);                       
                        break;
                    case 2:
                 
                        Switch_mode(3);                      
                        break;
                    case 0:
                        if (Led_Fun.Current_Pattern != 10)
                        {                           
                            Switch_mode(0);                       
                        }
                        else
                        {
                            Switch_mode(1);                  
                        }                      
                        break;
                }            
            }
            else
            {
                // Stores the current mode and pattern so the next click can restore them, then
                // forces pattern 8 in mode 0.
                Off_Switch_Flag = 0;
                Led_Fun.Reset_Mode = Led_Fun.Current_Mode;
                Led_Fun.Restart_Pattern = Led_Fun.Current_Pattern;
                Led_Fun.Current_Pattern = 8;
                Switch_mode(0);
            }
            // The switch image follows the new flag value.
            Set_OffSwitch_but_BG(Off_Switch_Flag);
        }

        /// <summary>
        /// Finds the item whose Content equals the time formatted as "HH:mm", so 18:00 matches the
        /// "18:00" item. If no item matches, the caller's Index comes back unchanged and acts as
        /// the default selection.
        /// </summary>
        private int Get_Reg_Time(ComboBox Time_Obj,DateTime Sel_Time, int Index)
        {
            string Sel_Str = Sel_Time.ToString("HH:mm");
            for (int i = 0; i < Time_Obj.Items.Count; i++)
            {
                if (((ComboBoxItem)Time_Obj.Items[i]).Content.ToString().CompareTo(Sel_Str) == 0)
                {
                    Index = i;
                    break;
                }
            }
            return Index;
        }

        /// <summary>
        /// Rebuilds the start combo with 47 time items, the last being "23:30". Content is padded
        /// "HH:mm" and Uid is unpadded "H:m", for example "7:0". The SelectionChanged handler is
        /// detached while items are cleared and selected, so these changes do not call
        /// Apply_Other_Moder, and it is reattached at the end.
        /// </summary>
        private void Set_SDay_Time_ComboBox()
        {
            Day_s_time.SelectionChanged -= Day_s_time_SelectionChanged;
            int hrs_Num=0;
            int mins_Num=0;
            string Item_Str = "";
            Day_s_time.Items.Clear();

            for (int i = 0; i < 47; i++)
            {
                Item_Str = string.Format("{0:d2}:{1:d2}", hrs_Num, mins_Num);
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = Item_Str;
                cbi.Uid = string.Format("{0:d}:{1:d}", hrs_Num, mins_Num);
                cbi.Foreground = FindResource("Text_Color") as System.Windows.Media.SolidColorBrush;
                cbi.Background = FindResource("uiBorderBrush") as System.Windows.Media.SolidColorBrush;
                Day_s_time.Items.Add(cbi);

                // An even i moves to the next hour with minutes 0; an odd i sets minutes to 30 for
                // the next item.
                if (i % 2 == 0)
                {
                    mins_Num = 0;
                    hrs_Num += 1;
                }
                else
                {
                    mins_Num = 30;
                }
            }
            // Falls back to index 14 when S_Date's time has no matching item.
            Day_s_time.SelectedIndex = Get_Reg_Time(Day_s_time, Led_Fun.S_Date,14);
            Day_s_time.SelectionChanged += Day_s_time_SelectionChanged;
        }

        /// <summary>
        /// Mirrors the start combo for the end time, including detaching the handler during the
        /// rebuild.
        /// </summary>
        private void Set_EDay_Time_ComboBox()
        {
            Day_e_time.SelectionChanged -= Day_e_time_SelectionChanged;
            int hrs_Num = 0;
            int mins_Num = 0;
            string Item_Str = "";
            Day_e_time.Items.Clear();

            for (int i = 0; i < 47; i++)
            {
                Item_Str = string.Format("{0:d2}:{1:d2}", hrs_Num, mins_Num);
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Uid = string.Format("{0:d}:{1:d}", hrs_Num, mins_Num);
                cbi.Content = Item_Str;
                cbi.Foreground= FindResource("Text_Color") as System.Windows.Media.SolidColorBrush;
                cbi.Background = FindResource("uiBorderBrush") as System.Windows.Media.SolidColorBrush;
                Day_e_time.Items.Add(cbi);
                if (i % 2 == 0)
                {
                    mins_Num = 0;
                    hrs_Num += 1;
                }
                else
                {
                    mins_Num = 30;
                }

            }

            // Falls back to index 0 when E_Date's time has no matching item.
            Day_e_time.SelectedIndex = Get_Reg_Time(Day_e_time, Led_Fun.E_Date,0);
            Day_e_time.SelectionChanged += Day_e_time_SelectionChanged;
        }

        /// <summary>
        /// Parses an "H:m" Uid into today's date at that time, so "18:0" gives 18:00 today. If
        /// either part is not an integer, DateTime.Now is returned. The input needs at least one
        /// colon.
        /// </summary>
        private DateTime Get_Time_From_Comb(string Date_Value)
        {
            DateTime Temp_Date = System.DateTime.Now;
            int hrs_Num, mins_Num;
            string[] Mid_value = Date_Value.Split(':');
            if (Int32.TryParse(Mid_value[0], out hrs_Num) && Int32.TryParse(Mid_value[1], out mins_Num))
            {
                Temp_Date = DateTime.Parse(Date_Value);
            }

            return Temp_Date;
        }

        /// <summary>
        /// Applies the mode only if the start is earlier than the end. Both times fall on today's
        /// date, so a range that crosses midnight, such as 22:00 to 06:00, is rejected. A rejected
        /// range resets the times to 07:00 and 18:00 and rebuilds both combos without changing
        /// Other_Mode. On_Sel_Pattern(8) runs in either case.
        /// </summary>
        private void Apply_Other_Moder(int Other_Value)
        {
            DateTime F_Date;
            DateTime E_Date;
            F_Date = Get_Time_From_Comb(((ComboBoxItem)Day_s_time.SelectedItem).Uid);
            E_Date = Get_Time_From_Comb(((ComboBoxItem)Day_e_time.SelectedItem).Uid);

            if (F_Date < E_Date)
            {
                Led_Fun.Other_Mode = Other_Value;
                Set_Other_But(Other_Value);
                Led_Fun.S_Date = F_Date;
                Led_Fun.E_Date = E_Date;              
            }
            else
            {
                Led_Fun.S_Date = System.DateTime.Parse("07:00");
                Led_Fun.E_Date = System.DateTime.Parse("18:00");
                Set_SDay_Time_ComboBox();
                Set_EDay_Time_ComboBox();
            }
            On_Sel_Pattern(8);
        }
        /// <summary>
        /// Looks up but_other_0 through but_other_8 by name, enables them all and disables the one
        /// whose Uid equals But_Uid, so the disabled button marks the active mode. The description
        /// lines are cleared and then refilled from resource keys built from the button's Name plus
        /// _Desp1 to _Desp4.
        /// </summary>
        private void Set_Other_But(int But_Uid)
        {
            string Mod_Desp_Str;
            for (int i = 0; i < 9; i++)
            {
                Button Mod_but = (Button)this.FindName("but_other_" + i.ToString());
                if (Mod_but != null)
                {
                    Mod_but.IsEnabled = true;
                    int Temp_But_Uid = -1;
                    if (Int32.TryParse(Mod_but.Uid, out Temp_But_Uid))
                    {
                        if (But_Uid == Temp_But_Uid)
                        {
                            Mod_but.IsEnabled = false;
                            Other_Desp1.Text = "";
                            Other_Desp2.Text = "";
                            Other_Desp3.Text = "";
                            Other_Desp4.Text = "";
                            // Modes 1 to 4 and mode 5 each show three descriptions with value
                            // labels: Green, Yellow and Orange for 1 to 4, and Off, Green and
                            // Orange for 5. Mode 8 shows only the fourth description. Mode 6 and
                            // any other Uid leave the descriptions empty, and only modes 6 and 8
                            // clear the value labels.
                            switch (But_Uid)
                            {
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                    Mod_Desp_Str = Mod_but.Name + @"_Desp1";
                                    Other_Desp1.Text = Lang_Obj.Get_Lang_Resource(Mod_Desp_Str);
                                    Mod_Desp_Str = Mod_but.Name + @"_Desp2";
                                    Other_Desp2.Text = Lang_Obj.Get_Lang_Resource(Mod_Desp_Str);
                                    Mod_Desp_Str = Mod_but.Name + @"_Desp3";
                                    Other_Desp3.Text = Lang_Obj.Get_Lang_Resource(Mod_Desp_Str);
                                    Other_Desp_value1.Text = Lang_Obj.Get_Lang_Resource(@"Green");
                                    Other_Desp_value2.Text = Lang_Obj.Get_Lang_Resource(@"Yellow");
                                    Other_Desp_value3.Text = Lang_Obj.Get_Lang_Resource(@"Orange");
                                    break;
                                case 5:
                                    Mod_Desp_Str = Mod_but.Name + @"_Desp1";
                                    Other_Desp1.Text = Lang_Obj.Get_Lang_Resource(Mod_Desp_Str);
                                    Mod_Desp_Str = Mod_but.Name + @"_Desp2";
                                    Other_Desp2.Text = Lang_Obj.Get_Lang_Resource(Mod_Desp_Str);
                                    Mod_Desp_Str = Mod_but.Name + @"_Desp3";
                                    Other_Desp3.Text = Lang_Obj.Get_Lang_Resource(Mod_Desp_Str);
                                    Other_Desp_value1.Text = Lang_Obj.Get_Lang_Resource(@"Off");
                                    Other_Desp_value2.Text = Lang_Obj.Get_Lang_Resource(@"Green");
                                    Other_Desp_value3.Text = Lang_Obj.Get_Lang_Resource(@"Orange");
                                    break;
                                case 8:
                                    Other_Desp_value1.Text = "";
                                    Other_Desp_value2.Text = "";
                                    Other_Desp_value3.Text = "";
                                    Mod_Desp_Str = Mod_but.Name + @"_Desp4";
                                    Other_Desp4.Text = Lang_Obj.Get_Lang_Resource(Mod_Desp_Str);
                                    break;
                                case 6:
                                    Other_Desp_value1.Text = "";
                                    Other_Desp_value2.Text = "";
                                    Other_Desp_value3.Text = "";
                                    break;

                            }
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Works in two passes. Color_Number picks the image set and brushes, with unknown values
        /// using the set for 0. Type_number then decides how they are applied and may replace
        /// WP_col and LBG_Image.
        /// </summary>
        private void Set_Color()
        {
            ImageSource Menu_Image, BG_Image, RBG_Image, LBG_Image;
            System.Windows.Media.SolidColorBrush One_col, Pattern_col,WP_col;
            ImageBrush T0;

            switch (AppCenter_Obj.Color_Number)
            {
                case 0:
                    Menu_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\mbut_b.png");
                    BG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\BGB.png");
                    RBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RBGB.png");
                    LBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RGBLB.png");
                    One_col = (SolidColorBrush)FindResource("uicolor_0");
                    Pattern_col = (SolidColorBrush)FindResource("BGuicolor_0");
                    WP_col = (SolidColorBrush)FindResource("uicolor_Border_0");
                    break;
                case 1:
                    Menu_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\mbut_o.png");
                    BG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\BGO.png");
                    RBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RBGO.png");
                    LBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RGBLO.png");
                    One_col = (SolidColorBrush)FindResource("uicolor_3");
                    Pattern_col = (SolidColorBrush)FindResource("BGuicolor_3");
                    WP_col = (SolidColorBrush)FindResource("uicolor_Border_3");
                    break;
                case 2:
                    Menu_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\mbut_g.png");
                    BG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\BGG.png");
                    RBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RBGG.png");
                    LBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RGBLG.png");
                    One_col = (SolidColorBrush)FindResource("uicolor_2");
                    Pattern_col = (SolidColorBrush)FindResource("BGuicolor_2");
                    WP_col = (SolidColorBrush)FindResource("uicolor_Border_2");
                    break;
                case 3:
                    Menu_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\mbut_r.png");
                    BG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\BGR.png");
                    RBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RBGR.png");
                    LBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RGBLR.png");
                    One_col = (SolidColorBrush)FindResource("uicolor_1");
                    Pattern_col = (SolidColorBrush)FindResource("BGuicolor_1");
                    WP_col = (SolidColorBrush)FindResource("uicolor_Border_2");
                    break;
                default:
                    Menu_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\mbut_b.png");
                    BG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\BGB.png");
                    RBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RBGB.png");
                    LBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RGBLB.png");
                    One_col = (SolidColorBrush)FindResource("uicolor_0");
                    Pattern_col = (SolidColorBrush)FindResource("BGuicolor_0");
                    WP_col = (SolidColorBrush)FindResource("uicolor_Border_0");
                    break;

            }
            // Types 0 and 1, and any unknown type, use image-backed menu buttons and differ only
            // in the logo. Type 2 uses solid brushes, menu buttons 50 high, and its own grid and
            // border brushes.
            switch (AppCenter_Obj.Type_number)
            {             
                case 1:
                    WP_col = (SolidColorBrush)FindResource("TR_Color");
                    LED_Logo.Source = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\LOGOGBT.png");
                    T0 = new ImageBrush(Menu_Image);
                    Menu_But_0.Background = T0;
                    Menu_But_1.Background = T0;
                    Menu_But_2.Background = T0;
                    Menu_But_3.Background = T0;
                    Pattern_BG_Grid.Background = new ImageBrush(BG_Image);
                    break;
                case 2:
                    WP_col = (SolidColorBrush)FindResource("BGTR_Color");
                    LED_Logo.Source = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\LOGOGBT.png");
                    LBG_Image = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\RGBLW.png");
                    Menu_But_0.Background = One_col;
                    Menu_But_0.Height = 50;
                    Menu_But_1.Background = One_col;
                    Menu_But_1.Height = 50;
                    Menu_But_2.Background = One_col;
                    Menu_But_2.Height = 50;
                    Menu_But_3.Background = One_col;
                    Menu_But_3.Height = 50;
                    Pattern_BG_Grid.Background = FindResource("TR_Color") as System.Windows.Media.SolidColorBrush;
                    Pattern_UI_Grid.Background = FindResource("UD_BGColor") as System.Windows.Media.SolidColorBrush;
                    Main_Border.BorderBrush = FindResource("UD_BorderColor") as System.Windows.Media.SolidColorBrush;
                    break;
                case 0:
                default:
                    WP_col = (SolidColorBrush)FindResource("TR_Color");
                    LED_Logo.Source = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\SELTEVIA.png");
                    T0 = new ImageBrush(Menu_Image);
                    Menu_But_0.Background = T0;
                    Menu_But_1.Background = T0;
                    Menu_But_2.Background = T0;
                    Menu_But_3.Background = T0;
                    Pattern_BG_Grid.Background = new ImageBrush(BG_Image);
                    break;
            }
            // These assignments run for every type after the switch, so the LBG_Image set by type
            // 2 takes effect here.
            Color_BG_Grid.Background = new ImageBrush(RBG_Image);
            RGB_Logo.Source = LBG_Image;
            Color_But.Foreground = One_col;
            Color_But.Background = Pattern_col;
            Color_But.BorderBrush = Pattern_col;
            Title_Border.Background = WP_col;
            // Refreshes the on-switch image so it matches the new color; the off image is the same
            // for every color.
            if (Off_Switch_Flag == 1)
            {
                Off_But_BG.ImageSource = CommUI.doGetImageSourceFromResource("SelLedV2", Get_SW_PIC());
            }
        }

        /// <summary>
        /// Returns the on-switch image for the current color number, using case 0's image for
        /// unknown values.
        /// </summary>
        private string Get_SW_PIC()
        {
            string _str;
            switch (AppCenter_Obj.Color_Number)
            {
                case 0:
                    _str = @"Images\sw_on_b.png";
                    break;
                case 1:
                    _str = @"Images\sw_on_o.png";
                    break;
                case 2:
                    _str = @"Images\sw_on_g.png";
                    break;
                case 3:
                    _str = @"Images\sw_on_r.png";
                    break;
                default:
                    _str = @"Images\sw_on_b.png"; break;
            }
            return _str;
        }

        /// <summary>
        /// A status of 1 shows the themed on image, and any other value shows the off image.
        /// </summary>
        private void Set_OffSwitch_but_BG(int Ststus)
        {
            if (Ststus == 1)
            {
                Off_But_BG.ImageSource = CommUI.doGetImageSourceFromResource("SelLedV2", Get_SW_PIC());
            }
            else
            {
                Off_But_BG.ImageSource = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\sw_off.png");
            }
        }

        /// <summary>
        /// The white switch follows the same rule and shares the on image with the off switch.
        /// </summary>
        private void Set_White_but_BG(int Status)
        {
            if (Status == 1)
            {
                W_But_BG.ImageSource = CommUI.doGetImageSourceFromResource("SelLedV2", Get_SW_PIC());
            }
            else
            {
                W_But_BG.ImageSource = CommUI.doGetImageSourceFromResource("SelLedV2", @"Images\sw_off.png");
            }
        }
    }
}
