/*
 * Handles the LED control window's buttons, sliders and combo boxes, and forwards each choice to
 * the Led_Fun object or to the On_Sel_* and Switch_mode routines. Profile buttons load, save and
 * switch numbered profiles; each profile is a pair of XML files, one from Area_info and one from
 * ExtArea_info, and the needSaved flag decides whether a switch first asks to save. The start and
 * end time combo boxes and the "other" buttons share one validation path that writes S_Date,
 * E_Date and Other_Mode and then selects pattern 8. An off switch stores and restores the current
 * mode and pattern through Off_Switch_Flag, and a calibration sequence steps Led_Fun.Step_Index
 * until it reaches 5. Theme colours and switch images are picked from AppCenter_Obj's colour and
 * type numbers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using CalbeVex;
using picker;
using Microsoft.Win32;

namespace SelLedV2
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// A new start time re-runs Apply_Other_Moder with 8, which checks the start/end pair and
        /// re-selects pattern 8. Set_SDay_Time_ComboBox detaches this handler while it refills the
        /// list, so a rebuild does not re-enter here.
        /// </summary>
        private void Day_s_time_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Apply_Other_Moder(8);

        }
        /// <summary>
        /// Same path as the start-time handler. Set_EDay_Time_ComboBox detaches this handler during
        /// its rebuild for the same reason.
        /// </summary>
        private void Day_e_time_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Apply_Other_Moder(8);
        }
        /// <summary>
        /// Dispatches on the clicked button's Uid. 1–3 pick a profile, 4 discards edits, 5 saves, 6
        /// saves a copy elsewhere and 7 loads a chosen file. A Uid that is not a number does
        /// nothing.
        /// </summary>
        private void Fun_But_Click(object sender, RoutedEventArgs e)
        {
            string Temp_Str = "";
            filePicker FPW = new filePicker();
            List<string> Folder = new List<string>();
            System.Int32 But_Num = 0;
            System.Boolean nResult = System.Int32.TryParse((sender as System.Windows.Controls.Button).Uid, out But_Num);
            if (nResult)
            {
                switch (But_Num)
                {
                    // Uids 1 to 3 are profile numbers and become Pro_index. That index picks the
                    // Pro<n>.xml and ExtPro<n>.xml pair used when saving.
                    case 1:
                    case 2:
                    case 3:
                        {
                            // With no unsaved edits, the profile switches at once without a
                            // prompt.
                            if (needSaved == false)
                            {
                                Pro_index = But_Num;
                                Ini_Area();
                            }
                            else
                            {

                                // A true answer writes the edits under the old Pro_index before
                                // the switch. A false answer skips the write, but the switch below
                                // still happens.
                                if (CommUI.Message_Box(Err_msg_save, 1, this, Lang_Obj.Right_To_Left) == true)
                                {
                                    Area_index_num = -1;
                                    Ext_Area_index_num = -1;
                                    CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
                                    // Pro_index still names the profile being left, so the unsaved
                                    // edits are written to that profile's files before the switch
                                    // below.
                                    Temp_Str = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion" + "\\" + "Pro" + Pro_index.ToString() + ".xml";
                                    CommUI.Export_to_xml(Area_info, Temp_Str);
                                    Temp_Str = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion" + "\\" + "ExtPro" + Pro_index.ToString() + ".xml";
                                    CommUI.Export_to_xml(ExtArea_info, Temp_Str);
                                    needSaved = false;
                                    but_reset.IsEnabled = false;
                                    but_save.IsEnabled = false;

                                }

                                // Reached after either answer. When the prompt was declined,
                                // nothing was written before the new profile is loaded.
                                Pro_index = But_Num;
                                Ini_Area();
                            }
                       
                        }
                        break;
                    // Discard: clears the dirty flag and disables reset/save without writing any
                    // file, then reloads the layout and areas from the current profile.
                    case 4:
                        {
                            CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
                            needSaved = false;
                            but_reset.IsEnabled = false;
                            but_save.IsEnabled = false;
                            Switch_LED_Layout(0);
                            Ini_Area();
                            // These are cleared after Ini_Area and mark that no area is selected.
                            // But_White_Click indexes Area_info with Area_index_num, so it needs
                            // an area to be selected again first.
                            Area_index_num = -1;
                            Ext_Area_index_num = -1;
                        }
                        break;
                    case 5: //Save to BIOS
                        {

                            CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
                            // Writes to the same Pro<n>.xml / ExtPro<n>.xml names the
                            // profile-switch prompt uses. The current Pro_index decides which
                            // profile is overwritten.
                            Temp_Str = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion" + "\\" + "Pro" + Pro_index.ToString() + ".xml";
                            CommUI.Export_to_xml(Area_info, Temp_Str);
                            // Write_Reg runs between the two file exports, after Area_info is on
                            // disk and before ExtArea_info is.
                            Write_Reg();
                            Temp_Str = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion" + "\\" + "ExtPro" + Pro_index.ToString() + ".xml";
                            CommUI.Export_to_xml(ExtArea_info, Temp_Str);
                            needSaved = false;
                            but_reset.IsEnabled = false;
                            but_save.IsEnabled = false;
                            // After saving, the window resets exactly as in the discard case:
                            // layout 0, areas reloaded, no area selected.
                            Switch_LED_Layout(0);
                            Ini_Area();
                            Area_index_num = -1;
                            Ext_Area_index_num = -1;
                        }
                        break;
                    case 6: //Save as
                        {
                            FPW.textmode = "false";
                            FPW.SeletMode = System.Windows.Controls.SelectionMode.Single;
                            FPW.DefaultPath = System.Environment.CurrentDirectory;
                            FPW.FileFilter = "*.xml";
                            if (FPW.ShowDialog() == true)
                            {
                                // Save-as writes two files in the chosen folder, with the Ext copy
                                // prefixed. For example, the name Game gives Game.xml from
                                // Area_info and ExtGame.xml from ExtArea_info.
                                Temp_Str = FPW.SelectFolder + "\\" + FPW.SelectedFiles + ".xml";
                                CommUI.Export_to_xml(Area_info, Temp_Str);                            
                                Temp_Str = FPW.SelectFolder + "\\Ext" + FPW.SelectedFiles + ".xml";
                                CommUI.Export_to_xml(ExtArea_info, Temp_Str);
                            }
                        }
                        break;
                    case 7: //Read file
                        {
                            FPW.textmode = "true";
                            FPW.SeletMode = System.Windows.Controls.SelectionMode.Single;
                            FPW.DefaultPath = System.Environment.CurrentDirectory;
                            FPW.FileFilter = "*.xml";
                            if (FPW.ShowDialog() == true)
                            {
                                // Only the first selected item is loaded. An empty selection
                                // leaves the current areas untouched.
                                Folder = FPW.GetSelectedItems();
                                // The Ext path prefixes "Ext" to SelectedFiles and, unlike
                                // save-as, adds no ".xml" here.
                                Temp_Str = FPW.SelectFolder + "\\" + "Ext" + FPW.SelectedFiles;
                                if (Folder.Count != 0)
                                    Ini_Area(Folder[0], Temp_Str);                              
                            }
                        }
                        break;


                }

            }

        }
        /// <summary>
        /// The Uid of an "other" button goes straight to Apply_Other_Moder. That method only keeps
        /// it if the chosen start time is earlier than the end time.
        /// </summary>
        private void but_other_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button but = (Button)sender;
            int But_num = 0;
            if (int.TryParse(but.Uid, out But_num))
            {
                Apply_Other_Moder(But_num);
            }
        }
        /// <summary>
        /// Uses the clicked swatch's own background as the colour to apply. The explicit cast needs
        /// that background to be a SolidColorBrush.
        /// </summary>
        private void  F_Color_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button but = (Button)sender;
            System.Windows.Media.SolidColorBrush brush = (SolidColorBrush)but.Background;
            System.Windows.Media.Color SelColor;
            SelColor = brush.Color;
            // Set_SEL_Color records the colour first, then On_Sel_Color applies it.
            Set_SEL_Color(SelColor, true);
            On_Sel_Color();
        }

        private void But_mouse_Enter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private void But_mouse_Leave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// The button's Uid is the pattern number passed to On_Sel_Pattern. A non-numeric Uid is
        /// ignored.
        /// </summary>
        private void Ezmode_But_Click(object sender, RoutedEventArgs e)
        {
            System.Int32 But_Num = 0;
            System.Boolean nResult = System.Int32.TryParse((sender as System.Windows.Controls.Button).Uid, out But_Num);
            if (nResult)
            {
                On_Sel_Pattern(But_Num);
            }
        }

        /// <summary>
        /// Fires on mouse release rather than on every value change, so one speed is sent per drag.
        /// </summary>
        private void Sp_Slider_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Controls.Slider Slider = (Slider)sender;

            System.Int32 index = 5;

            // The value is forwarded only if its text parses as a whole number. A value of 7 gives
            // "7" and calls On_Sel_Speed(7); a value of 7.5 fails to parse and nothing is sent.
            if (int.TryParse(Slider.Value.ToString(), out index))
            {
                On_Sel_Speed(index);
            }
        }

        /// <summary>
        /// Same release-only, whole-number rule as the speed slider, but the value goes to
        /// On_Sel_Bri.
        /// </summary>
        private void Bri_Slider_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Controls.Slider Slider = (Slider)sender;

            System.Int32 index = 5;

            if (int.TryParse(Slider.Value.ToString(), out index))
            {
                On_Sel_Bri(index);
            }
        }

        private void But_config_Click(object sender, RoutedEventArgs e)
        {
            // Re-reads the BIOS-off setting from Led_Fun before the dialog opens, so the dialog
            // starts from that current value.
            Led_Fun.Config_Obj.BIOS_OFF_Check = Led_Fun.Get_BIOS_OFF_Check();
            CalbeVex.CommUI.RGBConfig_class  New_Config;
            // The dialog gets mode 5 when no password is set and mode 6 when one exists. The
            // existing password and error text are passed in either case.
            if (Led_Fun.Password_Str.Length == 0)
            {
                 New_Config = CalbeVex.CommUI.Show_Config_Dlg(Lang_Obj.Get_Lang_Resource("Pwd_Title_Desp"), this, Lang_Obj.Right_To_Left, 5, Led_Fun.Password_Str, Lang_Obj.Get_Lang_Resource("Pwd_Err"), "Disabled LED on S3/S4/S5", Led_Fun.Config_Obj, null);
            }else {
                New_Config = CalbeVex.CommUI.Show_Config_Dlg(Lang_Obj.Get_Lang_Resource("Pwd_Title_Desp"), this, Lang_Obj.Right_To_Left, 6, Led_Fun.Password_Str, Lang_Obj.Get_Lang_Resource("Pwd_Err"), "Disabled LED on S3/S4/S5", Led_Fun.Config_Obj, null);
            }
            // A null Password_Str in the returned config leaves the current configuration
            // untouched. Any other result replaces Config_Obj.
            if (New_Config.Password_Str != null)
            {
                Led_Fun.Config_Obj = New_Config;
                Led_Fun.Password_Str = Led_Fun.Config_Obj.Password_Str;
                // The new config is stored first, then its password, colour key, BIOS-off and
                // digital-strip settings are pushed to Led_Fun in that order.
                CalbeVex.CommUI.Set_Easy_Pattern_color_Key(Led_Fun);
                Led_Fun.Set_BIOS_OFF_Check(Led_Fun.Config_Obj.BIOS_OFF_Check);
                Led_Fun.Off_Digital_Strip(Led_Fun.Config_Obj.Dlight_Check);
            }

        }
        private void But_exit_Click(object sender, RoutedEventArgs e)
        {
            switch (Led_Fun.Current_Mode)
            {
                case 1:
                    {
                        // Leaving while Current_Mode is 1 sets noShow_adv_msg to 1. Other modes
                        // leave it as it is.
                        Led_Fun.noShow_adv_msg = 1;
                    }
                    break;
                case 0: //Easy Mode
                    break;
                default:
                    break;
            }

            // The window is collapsed, not closed, before Reboot_Setting(false, true) runs.
            this.Visibility = Visibility.Collapsed;
            Led_Fun.Reboot_Setting(false, true);
        }
        private void on_Scenes_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button but = (Button)sender;
            // The scene is chosen by the clicked button's Name, so button names must match what
            // Set_Scenes expects.
            Script_Bar_Control.Set_Scenes(but.Name);

        }
        
        private void Show_Time_Silder_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value label may not exist yet while the XAML is loading and the slider's first
            // value is set. This check skips that call.
            if (ShowTime_value != null)
            {
                // While the slider moves, the value goes out with false. The mouse-up handler
                // below sends it again with true once the drag ends.
                Script_Bar_Control.Set_Show_Time((int)Show_Time_Silder.Value,false);
                ShowTime_value.Content = ((int)Show_Time_Silder.Value).ToString() +"s";
            }
        }
        private void TransitionsTeime_Silder_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (TransitionsTeime_value != null)
            {
                // Same as the show-time slider: false while moving, with the label showing whole
                // seconds.
                Script_Bar_Control.Set_TransitionsTeime((int)TransitionsTeime_Silder.Value,false);
                TransitionsTeime_value.Content = ((int)TransitionsTeime_Silder.Value).ToString() +"s";
            }
        }



        private void Show_Time_Silder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // On release, the final whole-second value is sent with true.
            if (Script_Bar_Control!=null)
                 Script_Bar_Control.Set_Show_Time((int)Show_Time_Silder.Value, true);
        }

        private void TransitionsTeime_Silder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Script_Bar_Control != null)
                Script_Bar_Control.Set_TransitionsTeime((int)TransitionsTeime_Silder.Value, true);
        }

        private void But_Cal_Click(object sender, RoutedEventArgs e)
        {
            // StartCalibration begins the sequence that this button handler and Show_Cal_Steps
            // advance.
            StartCalibration();
        }
        /// <summary>
        /// Handles a colour pick during calibration. It records the choice, disables that button,
        /// advances Led_Fun.Step_Index and redraws through Show_Cal_Steps.
        /// </summary>
        private void But_Cal_Color_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button but = (Button)sender;
            System.Int32 But_Num = 0;
            System.Boolean nResult = System.Int32.TryParse(but.Uid, out But_Num);
            if (nResult)
            {

                // Uid 4 (white) sets White_Support to 1 and Uid 5 (black) sets it to 0 before the
                // value is recorded. Other Uids leave White_Support alone.
                if (But_Num == 4) //White
                {
                    Led_Fun.LEd_Layout.White_Support = 1;

                }
                else if (But_Num == 5) //Black
                    {
                        Led_Fun.LEd_Layout.White_Support = 0;
                    }
                Led_Fun.Set_Calibration_Value(But_Num);
                // The pressed button stays disabled, so the same choice cannot be entered twice.
                but.IsEnabled = false;
                // Areas 7 and 8, and boards where Check_No_Mcu_LED is true, skip the white/black
                // step.
                if (Area_index_num == 7 || Area_index_num == 8 || Led_Fun.Check_No_Mcu_LED() == true)
                {
                    // For example, finishing step 3 on area 7 moves through step 4, lights the
                    // LEDs and records value 5 automatically, then sets step 5. Show_Cal_Steps
                    // then takes its completion branch.
                    if (Led_Fun.Step_Index == 3)
                    {
                        Led_Fun.Step_Index = 4;
                        Led_Fun.Calibration_LED();
                        Led_Fun.Set_Calibration_Value(5);
                        Led_Fun.Step_Index = 5;
                    }
                    else
                    {
                        Led_Fun.Step_Index += 1;
                    }

                }
                else {
                    Led_Fun.Step_Index += 1;
                }
                Show_Cal_Steps();
            }
        }
        /// <summary>
        /// Toggles white output for the selected area, marks the profile as needing a save and
        /// enables the reset and save buttons. Area_index_num must name a valid entry of Area_info.
        /// </summary>
        private void But_White_Click(object sender, RoutedEventArgs e)
        {

            needSaved = true;
            but_reset.IsEnabled = true;
            but_save.IsEnabled = true;
            Write_Reg();
            // Both 0 and -1 count as off, so either one turns white on. Any other value turns it
            // off.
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
            // The switch image follows the stored value: 1 shows the themed "on" image and
            // anything else shows "off".
            Set_White_but_BG(Area_info[Area_index_num].Pattern_info.Enabled_White);
        }
        private void But_Off_Click(object sender, RoutedEventArgs e)
        {
            //check Status
            if (Off_Switch_Flag == 0)
            {
                // A flag of 0 means the LEDs are off, so this branch turns them back on from the
                // mode and pattern saved when they were switched off.
                Off_Switch_Flag = 1;
                Led_Fun.Current_Pattern = Led_Fun.Restart_Pattern;
                // Pattern 8 is what the off branch stores as Current_Pattern. A remembered 8 would
                // restore the off state, so it falls back to pattern 0.
                if (Led_Fun.Current_Pattern == 8)
                    Led_Fun.Current_Pattern = 0;
                // Reset_Mode numbers are not Switch_mode numbers: stored mode 1 goes to
                // Switch_mode(2) and stored mode 2 to Switch_mode(3). Any other stored mode
                // switches nothing.
                switch (Led_Fun.Reset_Mode)
                {
                    case 1: //Rainbow mode
                        {
                            Switch_mode(2); //To Rainbow mode
                        }
                        break;
                    case 2: //SBP Mode
                        {
                            Switch_mode(3); //To SBP Mode
                        }
                        break;
                    case 0:
                        { //Easy Mode
                            // In easy mode, pattern 10 is restored through mode 1 and every other
                            // pattern through mode 0.
                            if (Led_Fun.Current_Pattern != 10)
                                Switch_mode(0); //To Easy Mode
                            else
                                Switch_mode(1); //To basic Mode

                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Turning off saves Current_Mode and Current_Pattern, so the next press can return
                // to them. The LEDs then show pattern 8 in mode 0.
                Off_Switch_Flag = 0;
                Led_Fun.Reset_Mode = Led_Fun.Current_Mode;
                Led_Fun.Restart_Pattern = Led_Fun.Current_Pattern;
                Led_Fun.Current_Pattern = 8;
                Switch_mode(0); //To Easy Mode
            }
            //set Off Switch BG
            Set_OffSwitch_but_BG(Off_Switch_Flag);

        }
        /// <summary>
        /// Returns the index of the item whose text equals Sel_Time as "HH:mm". If no item matches,
        /// it returns the caller's Index unchanged.
        /// </summary>
        private int Get_Reg_Time(ComboBox Time_Obj, DateTime Sel_Time, int Index)
        {
            String Date_Str = "",
                Item_Str = "";
            Date_Str = Sel_Time.ToString("HH:mm");
            for (int i = 0; i < Time_Obj.Items.Count; i++)
            {
                Item_Str = ((System.Windows.Controls.ComboBoxItem)Time_Obj.Items[i]).Content.ToString();
                // An exact text match is needed. A stored 07:15 matches no item and gets the
                // caller's fallback index.
                if (Item_Str.CompareTo(Date_Str) == 0)
                {
                    Index = i;
                    break;
                }
            }
            return Index;
        }

        private void Set_SDay_Time_ComboBox()
        {
            // The handler is detached first, because clearing the items and setting SelectedIndex
            // would otherwise run Apply_Other_Moder during the rebuild.
            Day_s_time.SelectionChanged -= Day_s_time_SelectionChanged;
            int H = 0, M = 0;
            string T = "";
            System.Windows.Controls.ComboBoxItem item;
            Day_s_time.Items.Clear();
            // The H/M stepping yields 47 items: 00:00, 01:00, 01:30, 02:00, 02:30 … 23:30. Odd i
            // gives (i+1)/2:00 and even i ≥ 2 gives i/2:30, so 07:00 is index 13 and 18:00 is
            // index 35.
            for (int i = 0; i < 47; i++)
            {
                T = String.Format("{0:d2}:{1:d2}", H, M);
                item = new System.Windows.Controls.ComboBoxItem();
                item.Content = T;
                // The Uid keeps an unpadded "H:M" form, e.g. "7:30". Get_Time_From_Comb parses
                // that form, while Get_Reg_Time matches the padded Content.
                item.Uid = String.Format("{0:d}:{1:d}", H, M);
                item.Foreground = (FindResource("Text_Color") as System.Windows.Media.SolidColorBrush);
                item.Background = (FindResource("uiBorderBrush") as System.Windows.Media.SolidColorBrush);
                Day_s_time.Items.Add(item);
                if (i % 2 == 0)
                {
                    M = 0;
                    H = H + 1;
                }
                else
                {
                    M = 30;
                }

            }
            // Selects the item matching Led_Fun.S_Date, falling back to index 14, and only then
            // reattaches the handler.
            Day_s_time.SelectedIndex = Get_Reg_Time(Day_s_time, Led_Fun.S_Date, 14);
            Day_s_time.SelectionChanged += Day_s_time_SelectionChanged;

        }

        /// <summary>
        /// Builds the same 47-item list as the start combo box. It matches against Led_Fun.E_Date
        /// with a fallback index of 0.
        /// </summary>
        private void Set_EDay_Time_ComboBox()
        {
            Day_e_time.SelectionChanged -= Day_e_time_SelectionChanged;
            int H = 0, M = 0;
            string T = "";
            System.Windows.Controls.ComboBoxItem item;
            Day_e_time.Items.Clear();
            for (int i = 0; i < 47; i++)
            {
                T = String.Format("{0:d2}:{1:d2}", H, M);
                item = new System.Windows.Controls.ComboBoxItem();
                item.Uid = String.Format("{0:d}:{1:d}", H, M);
                item.Content = T;
                item.Foreground = (FindResource("Text_Color") as System.Windows.Media.SolidColorBrush);
                item.Background = (FindResource("uiBorderBrush") as System.Windows.Media.SolidColorBrush);
                Day_e_time.Items.Add(item);
                if (i % 2 == 0)
                {
                    M = 0;
                    H = H + 1;
                }
                else
                {
                    M = 30;
                }


            }
            Day_e_time.SelectedIndex = Get_Reg_Time(Day_e_time, Led_Fun.E_Date, 0);
            Day_e_time.SelectionChanged += Day_e_time_SelectionChanged;

        }
        /// <summary>
        /// Turns an "H:M" Uid into a DateTime on the current date. If either part is not an
        /// integer, it returns DateTime.Now.
        /// </summary>
        private System.DateTime Get_Time_From_Comb(String Date_Value)
        {
            System.DateTime Temp_Time = System.DateTime.Now;
            Int32 t_h, t_m;
            String[] tem_Str_array;
            tem_Str_array = Date_Value.Split(':');
            // Both sides of the colon must parse as integers before DateTime.Parse is tried. For
            // example, "7:30" gives today at 07:30.
            if (int.TryParse(tem_Str_array[0], out t_h) && int.TryParse(tem_Str_array[1], out t_m))
            {
                Temp_Time = DateTime.Parse(Date_Value);
            }
            return Temp_Time;

        }
        /// <summary>
        /// Validates the two selected times, and only a valid pair stores Other_Mode, the
        /// highlighted button and the new times. Pattern 8 is re-selected in every case.
        /// </summary>
        private void Apply_Other_Moder(int Other_Value)
        {
            System.DateTime Temp_Val_S, Temp_Val_E;
            Temp_Val_S = Get_Time_From_Comb(((System.Windows.Controls.ComboBoxItem)Day_s_time.SelectedItem).Uid);
            Temp_Val_E = Get_Time_From_Comb(((System.Windows.Controls.ComboBoxItem)Day_e_time.SelectedItem).Uid);
            // Both values share today's date, so this compares times of day. Equal times, such as
            // 08:00 and 08:00, fall into the reset branch.
            if (Temp_Val_S < Temp_Val_E)
            {
                Led_Fun.Other_Mode = Other_Value;
                Set_Other_But(Other_Value);
                Led_Fun.S_Date = Temp_Val_S;
                Led_Fun.E_Date = Temp_Val_E;
            }
            else
            {
                // An invalid range resets the window to 07:00–18:00 and rebuilds both lists, which
                // then select indices 13 and 35. Other_Mode is left unchanged in this branch.
                Led_Fun.S_Date = DateTime.Parse("07:00");
                Led_Fun.E_Date = DateTime.Parse("18:00");
                Set_SDay_Time_ComboBox();
                Set_EDay_Time_ComboBox();
            }
            On_Sel_Pattern(8);
        }
        private void Set_Other_But(int But_Uid)
        {
            // Looks buttons up by the names but_other_0 to but_other_8 but compares their Uid, not
            // the loop index, with the requested value.
            for (int i = 0; i < 9; i++)
            {
                System.Windows.Controls.Button but = ((Button)this.FindName("but_other_" + i.ToString()));
              
                if (but != null)
                {
                    // Every button found is re-enabled first, so only the one matching But_Uid
                    // ends up disabled.
                    but.IsEnabled = true;
                    int Uid_Num = -1;
                    if (int.TryParse(but.Uid, out  Uid_Num))
                        if (But_Uid == Uid_Num)
                        {
                            String Temp_Str = "";
                            but.IsEnabled = false;
                            // All four descriptions are cleared first. A Uid with no case below,
                            // such as 7, leaves them empty and the three value texts unchanged.
                            Other_Desp1.Text = "";
                            Other_Desp2.Text = "";
                            Other_Desp3.Text = "";
                            Other_Desp4.Text = "";
                            switch (But_Uid)
                            {
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                    {
                                        // Resource keys are built from the button's Name. A button
                                        // named but_other_2 reads but_other_2_Desp1 through
                                        // but_other_2_Desp3.
                                        Temp_Str = but.Name + "_Desp1";
                                        Other_Desp1.Text = Lang_Obj.Get_Lang_Resource(Temp_Str);
                                        Temp_Str = but.Name + "_Desp2";
                                        Other_Desp2.Text = Lang_Obj.Get_Lang_Resource(Temp_Str);
                                        Temp_Str = but.Name + "_Desp3";
                                        Other_Desp3.Text = Lang_Obj.Get_Lang_Resource(Temp_Str);
                                        Other_Desp_value1.Text = Lang_Obj.Get_Lang_Resource("Green");
                                        Other_Desp_value2.Text = Lang_Obj.Get_Lang_Resource("Yellow");
                                        Other_Desp_value3.Text = Lang_Obj.Get_Lang_Resource("Orange");
                                    }
                                    break;
                                case 5:
                                    {
                                        Temp_Str = but.Name + "_Desp1";
                                        Other_Desp1.Text = Lang_Obj.Get_Lang_Resource(Temp_Str);
                                        Temp_Str = but.Name + "_Desp2";
                                        Other_Desp2.Text = Lang_Obj.Get_Lang_Resource(Temp_Str);
                                        Temp_Str = but.Name + "_Desp3";
                                        Other_Desp3.Text = Lang_Obj.Get_Lang_Resource(Temp_Str);
                                        Other_Desp_value1.Text = Lang_Obj.Get_Lang_Resource("Off");
                                        Other_Desp_value2.Text = Lang_Obj.Get_Lang_Resource("Green");
                                        Other_Desp_value3.Text = Lang_Obj.Get_Lang_Resource("Orange");
                                    }
                                    break;
                                case 8:
                                    {
                                        Other_Desp_value1.Text = "";
                                        Other_Desp_value2.Text = "";
                                        Other_Desp_value3.Text = "";
                                        Temp_Str = but.Name + "_Desp4";
                                        Other_Desp4.Text = Lang_Obj.Get_Lang_Resource(Temp_Str);
                                    }
                                    break;
                                case 6:
                                    {
                                        Other_Desp_value1.Text = "";
                                        Other_Desp_value2.Text = "";
                                        Other_Desp_value3.Text = "";
                                    }
                                    break;
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Applies the theme. Colour_Number picks the images and brushes, Type_number picks how the
        /// menu buttons and logo use them, and the shared controls are set at the end.
        /// </summary>
        private void Set_Color()
        {
            System.Windows.Media.ImageSource temp_img, Main_img, But_img,Logo_img;
            System.Windows.Media.SolidColorBrush Select_uiColor, BGColor,BorderColor,TR_Color;
            // The brush resource suffixes do not follow the case numbers. Orange (1) uses the _3
            // brushes and red (3) uses the _1 background brushes. Unknown numbers use the blue
            // set.
            switch (AppCenter_Obj.Color_Number)
            {
                case 0: //Blue
                    {
                        Logo_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\mbut_b.png");
                        Main_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\BGB.png");
                        temp_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RBGB.png");
                        But_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RGBLB.png");
                        Select_uiColor = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_0");
                        BGColor = (System.Windows.Media.SolidColorBrush)this.FindResource("BGuicolor_0");
                        BorderColor = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_Border_0");
                    }
                    break;
                case 1: //Orange
                    {
                        Logo_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\mbut_o.png");
                        Main_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\BGO.png");
                        temp_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RBGO.png");
                        But_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RGBLO.png");
                        Select_uiColor = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_3");
                        BGColor = (System.Windows.Media.SolidColorBrush)this.FindResource("BGuicolor_3");
                        BorderColor = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_Border_3");
                    }
                    break;
                case 2: //GREEN
                    {
                        Logo_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\mbut_g.png");
                        Main_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\BGG.png");
                        temp_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RBGG.png");
                        But_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RGBLG.png");
                        Select_uiColor = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_2");
                        BGColor = (System.Windows.Media.SolidColorBrush)this.FindResource("BGuicolor_2");
                        BorderColor = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_Border_2");
                    }
                    break;
                case 3: //RED
                    {
                        Logo_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\mbut_r.png");
                        Main_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\BGR.png");
                        temp_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RBGR.png");
                        But_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RGBLR.png");
                        Select_uiColor = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_1");
                        BGColor = (System.Windows.Media.SolidColorBrush)this.FindResource("BGuicolor_1");
                        BorderColor = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_Border_2");
                    }
                    break;
                default:
                    {
                        Logo_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\mbut_b.png");
                        Main_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\BGB.png");
                        temp_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RBGB.png");
                        But_img = CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RGBLB.png");
                        Select_uiColor = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_0");
                        BGColor = (System.Windows.Media.SolidColorBrush)this.FindResource("BGuicolor_0");
                        BorderColor = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_Border_0");
                    }
                    break;
            }
            // Types 0, 1 and any unknown type give the menu buttons image backgrounds and differ
            // only in the logo. Type 2 uses solid brushes and a 50-unit button height instead.
            switch (AppCenter_Obj.Type_number)
            {
                case 0:
                default:
                    {
                        TR_Color = (System.Windows.Media.SolidColorBrush)this.FindResource("TR_Color");
                        LED_Logo.Source = CalbeVex.CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\SELTEVIA.png");                        
                        Menu_But_0.Background = new ImageBrush(Logo_img);
                        Menu_But_1.Background = new ImageBrush(Logo_img);
                        Menu_But_2.Background = new ImageBrush(Logo_img);
                        Menu_But_3.Background = new ImageBrush(Logo_img);
                        Pattern_BG_Grid.Background = new ImageBrush(Main_img);
                    }
                    break;
                case 1:
                    {
                        TR_Color  = (System.Windows.Media.SolidColorBrush) this.FindResource("TR_Color");
                        LED_Logo.Source = CalbeVex.CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\LOGOGBT.png");                       
                        Menu_But_0.Background = new ImageBrush(Logo_img);
                        Menu_But_1.Background = new ImageBrush(Logo_img);
                        Menu_But_2.Background = new ImageBrush(Logo_img);
                        Menu_But_3.Background = new ImageBrush(Logo_img);
                        Pattern_BG_Grid.Background = new ImageBrush(Main_img);
                    }
                    break;
                case 2: //APP CENTER
                    {
                        TR_Color = (System.Windows.Media.SolidColorBrush)this.FindResource("BGTR_Color");
                        LED_Logo.Source = CalbeVex.CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\LOGOGBT.png");
                        // Type 2 replaces the colour-specific RGB logo chosen above with a single
                        // white image.
                        But_img = CalbeVex.CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\RGBLW.png");

                        Menu_But_0.Background = Select_uiColor;
                        Menu_But_0.Height = 50;
                        Menu_But_1.Background = Select_uiColor;
                        Menu_But_1.Height = 50;
                        Menu_But_2.Background = Select_uiColor;
                        Menu_But_2.Height = 50;
                        Menu_But_3.Background = Select_uiColor;
                        Menu_But_3.Height = 50;
                        Pattern_BG_Grid.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("TR_Color");
                        Pattern_UI_Grid.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("UD_BGColor");
                        Main_Border.BorderBrush = (System.Windows.Media.SolidColorBrush)this.FindResource("UD_BorderColor");
                       
                    }
                    break;
            }
            // These assignments combine values from both switches, so each case above must set
            // every local it uses.
            Color_BG_Grid.Background = new ImageBrush(temp_img);
            RGB_Logo.Source = But_img;

            Color_But.Foreground = Select_uiColor;
            Color_But.Background = BGColor;
            Color_But.BorderBrush = BGColor;
            Title_Border.Background = TR_Color;
            // When the LEDs are on, the off-switch image is reloaded so its "on" picture takes the
            // new theme colour.
            if (Off_Switch_Flag == 1)
                Off_But_BG.ImageSource = CalbeVex.CommUI.doGetImageSourceFromResource("SelLedV2", Get_SW_PIC());
        }
        /// <summary>
        /// Maps Colour_Number to the matching "on" switch image, using blue for unknown numbers.
        /// The off and white switch images both use it.
        /// </summary>
        private string Get_SW_PIC()
        {
            string Pic_Str = "";
            switch (AppCenter_Obj.Color_Number)
            {
                case 0: //Blue
                    {
                        Pic_Str = "Images\\sw_on_b.png";
                    }
                    break;
                case 1: //Orange
                    {
                        Pic_Str = "Images\\sw_on_o.png";
                    }
                    break;
                case 2: //GREEN
                    {
                        Pic_Str = "Images\\sw_on_g.png";
                    }
                    break;
                case 3: //RED
                    {
                        Pic_Str = "Images\\sw_on_r.png";
                    }
                    break;
                default:
                    {
                        Pic_Str = "Images\\sw_on_b.png";
                    }
                    break;
            }
            return Pic_Str;
        }
        


        private void Set_OffSwitch_but_BG(int Ststus)
        {
            // A status of 1 shows the themed "on" picture; any other value shows the shared off
            // picture.
            if (Ststus == 1)
            {
                Off_But_BG.ImageSource = CalbeVex.CommUI.doGetImageSourceFromResource("SelLedV2", Get_SW_PIC());
            }
            else
            {
                Off_But_BG.ImageSource = CalbeVex.CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\sw_off.png");

            }
        }
        private void Set_White_but_BG(int Status)
        {
            // The off image is set first and replaced only for status 1, so 0 and -1 both show
            // off.
            W_But_BG.ImageSource = CalbeVex.CommUI.doGetImageSourceFromResource("SelLedV2", "Images\\sw_off.png");
            if (Status == 1)
            {
                W_But_BG.ImageSource = CalbeVex.CommUI.doGetImageSourceFromResource("SelLedV2", Get_SW_PIC());
            }
        }
        /// <summary>
        /// Shows the current calibration step while Step_Index is below 5. At 5 it ends calibration
        /// and restores the normal view.
        /// </summary>
        private void Show_Cal_Steps()
        {
            if (Led_Fun.Step_Index < 5)
            {               
                // The panel fade runs only when the calibration grid is hidden, so it plays once
                // at the start and not on every step.
                if (Cal_grid.Visibility == Visibility.Hidden)
                {
                    CommUI.Animation_Panel_Visibility(Cal_grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    CommUI.Animation_Panel_OPacity(0, 1, Cal_grid);
                    CommUI.Animation_Panel_Visibility(Color_Pattern_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    CommUI.Animation_Panel_OPacity(1, 0, Color_Pattern_Grid);
                }
                // Every step except 4 offers red, green and blue. Step 4 offers only white and
                // black.
                if (Led_Fun.Step_Index != 4)
                {
                    Cal_Red.Visibility = Visibility.Visible;
                    Cal_Green.Visibility = Visibility.Visible;
                    Cal_Blue.Visibility = Visibility.Visible;
                    Cal_White.Visibility = Visibility.Hidden;
                    Cal_Black.Visibility = Visibility.Hidden;
                }
                else
                {
                    Cal_Red.Visibility = Visibility.Hidden;
                    Cal_Green.Visibility = Visibility.Hidden;
                    Cal_Blue.Visibility = Visibility.Hidden;
                    Cal_White.Visibility = Visibility.Visible;
                    Cal_Black.Visibility = Visibility.Visible;
                }
                // The LEDs are lit for the current step before the label shows the step number and
                // Calibration_Zone.
                Led_Fun.Calibration_LED();
                Cal_Label.Content = "Step"+Led_Fun.Step_Index.ToString() +"("+ Led_Fun.Calibration_Zone + ")";
                Cal_Desp.Text = "The RGB Header LED Strip Should Light Up.\nEnsure that you are using an RGB LED Strip and that it is Properly connected.\nPlease Select Color you see!";
            }
            else
            {
                // Completion: shows message 1 and hides the calibration grid. It then resets
                // Step_Index to 1 for the next run, clears the area selection, writes the registry
                // and reloads the areas.
                Display_Msg(1);
                CommUI.Animation_Panel_Visibility(Cal_grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                   CommUI.Animation_Panel_OPacity(1, 0, Cal_grid);
                Led_Fun.Step_Index = 1;
                Area_index_num = -1;
                Write_Reg();
                Ini_Area();
            }
        }
    }

}
