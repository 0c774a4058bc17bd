/*
 * Runs the LED calibration wizard and chooses the per-area pattern setting panels in the main
 * window. StartCalibration copies the selected area (Area_index_num) and step 1 into Led_Fun, then
 * calls Show_Cal_Steps. Show_Cal_Steps shows the current step and drives the LEDs through Led_Fun.
 * Once the step index passes 4, it closes the panel, resets the step and area selection, and calls
 * Write_Reg and Ini_Area. Set_Color_Panel chooses the color, brightness, speed and sensor panels
 * from an area button's name and pattern type; the other helpers toggle pattern buttons.
 */
namespace SelLedV2
{
    using CalbeVex;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;

    public partial class MainWindow : Window, IComponentConnector
    {
        /// <summary>
        /// Steps 1 to 4 are shown while Step_Index is below 5. This method never advances
        /// Step_Index in that range, so each call shows the current step again.
        /// </summary>
        private void Show_Cal_Steps()
        {
            if (this.Led_Fun.Step_Index < 5)
            {
                // The fade-in runs only when the panel is hidden, so later steps do not restart
                // it. Color_Pattern_Grid is made Visible but faded from opacity 1 to 0, so it
                // stays in the layout while the calibration panel appears.
                if (this.Cal_grid.Visibility == Visibility.Hidden)
                {
                    CommUI.Animation_Panel_Visibility(
                        this.Cal_grid,
                        Visibility.Visible,
                        new TimeSpan(0, 0, 0, 0, 100));
                    CommUI.Animation_Panel_OPacity(0.0, 1.0, this.Cal_grid);
                    CommUI.Animation_Panel_Visibility(
                        this.Color_Pattern_Grid,
                        Visibility.Visible,
                        new TimeSpan(0, 0, 0, 0, 100));
                    CommUI.Animation_Panel_OPacity(1.0, 0.0, this.Color_Pattern_Grid);
                }

                // Steps 1 to 3 offer red, green and blue answers; step 4 offers only white and
                // black.
                if (this.Led_Fun.Step_Index != 4)
                {
                    this.Cal_Red.Visibility = Visibility.Visible;
                    this.Cal_Green.Visibility = Visibility.Visible;
                    this.Cal_Blue.Visibility = Visibility.Visible;
                    this.Cal_White.Visibility = Visibility.Hidden;
                    this.Cal_Black.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.Cal_Red.Visibility = Visibility.Hidden;
                    this.Cal_Green.Visibility = Visibility.Hidden;
                    this.Cal_Blue.Visibility = Visibility.Hidden;
                    this.Cal_White.Visibility = Visibility.Visible;
                    this.Cal_Black.Visibility = Visibility.Visible;
                }

                // Calibration_LED runs on every step with Led_Fun's current Step_Index and
                // Calibration_Zone. The label is built from the same values, so Step_Index 3 in
                // zone 2 reads "Step3(2)".
                this.Led_Fun.Calibration_LED();
                this.Cal_Label.Content = "Step" + this.Led_Fun.Step_Index + "(" + this.Led_Fun.Calibration_Zone + ")";
                this.Cal_Desp.Text =
                    "The RGB Header LED Strip Should Light Up.\nEnsure that you are using an RGB LED Strip and that it is Properly connected.\nPlease Select Color you see!";
            }
            else
            {
                // The wizard closes once Step_Index reaches 5 or more.
                this.Display_Msg(1);
                CommUI.Animation_Panel_Visibility(
                    this.Cal_grid,
                    Visibility.Hidden,
                    new TimeSpan(0, 0, 0, 0, 100));
                CommUI.Animation_Panel_OPacity(1.0, 0.0, this.Cal_grid);
                // Step_Index goes back to 1 so the next run starts fresh, and Area_index_num
                // becomes -1 so no area is selected. Both resets happen before Write_Reg and
                // Ini_Area run.
                this.Led_Fun.Step_Index = 1;
                this.Area_index_num = -1;
                this.Write_Reg();
                this.Ini_Area();
            }
        }

        /// <summary>
        /// Area_index_num must already hold the area being calibrated, because it becomes the zone
        /// that Calibration_LED and the step label use.
        /// </summary>
        private void StartCalibration()
        {
            this.Led_Fun.Calibration_Zone = this.Area_index_num;
            this.Led_Fun.Step_Index = 1;
            // All five answer buttons are enabled before the first step, whatever state they were
            // left in.
            this.Cal_Red.IsEnabled = true;
            this.Cal_Green.IsEnabled = true;
            this.Cal_Blue.IsEnabled = true;
            this.Cal_White.IsEnabled = true;
            this.Cal_Black.IsEnabled = true;
            // Step_Index is 1 here, so Show_Cal_Steps always opens on the red, green and blue
            // step.
            this.Show_Cal_Steps();
        }

        /// <summary>
        /// The add and remove buttons follow the entry count in But_Args. With 7 entries only
        /// remove is offered, with 3 only add. Any other count, including 0 or more than 7, shows
        /// both buttons.
        /// </summary>
        private void Show_Add_Dec_But()
        {
            if (this.Sel_Pattern_Item.But_Args.Count == 7)
            {
                this.Scr_Add.Visibility = Visibility.Hidden;
                this.Scr_Dec.Visibility = Visibility.Visible;
            }
            else if (this.Sel_Pattern_Item.But_Args.Count == 3)
            {
                this.Scr_Add.Visibility = Visibility.Visible;
                this.Scr_Dec.Visibility = Visibility.Hidden;
            }
            else
            {
                this.Scr_Add.Visibility = Visibility.Visible;
                this.Scr_Dec.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Highlights the pattern button at Sel_Index by looking up every name but_pattern_0 to
        /// but_pattern_27 at run time. Indices with no such element are skipped. Any index outside
        /// 0 to 27 leaves every found button in uiBorderBrush. FindResource throws if a brush key
        /// is missing.
        /// </summary>
        private void Set_Pattern_Button_Status(int Sel_Index)
        {
            _ = (SolidColorBrush)this.TryFindResource("Text_Color");
            _ = (SolidColorBrush)this.TryFindResource("uiBorderBrush");
            for (int i = 0; i < 28; i++)
            {
                Button button = (Button)this.FindName("but_pattern_" + i);
                if (button != null)
                {
                    if (i == Sel_Index)
                    {
                        // The selected button gets Text_Color and every other found button gets
                        // uiBorderBrush, so an earlier highlight is cleared.
                        button.Foreground = (Brush)this.FindResource("Text_Color");
                    }
                    else
                    {
                        button.Foreground = (Brush)this.FindResource("uiBorderBrush");
                    }
                }
            }

            // When Sel_Index is above 7, but_pattern_17 is also highlighted. For example,
            // Sel_Index 12 leaves both but_pattern_12 and but_pattern_17 in Text_Color.
            if (Sel_Index > 7)
            {
                this.but_pattern_17.Foreground = (Brush)this.FindResource("Text_Color");
            }
        }

        /// <summary>
        /// Shows buttons 8 to 17, the same ten that Hidden_Digital_Pattern hides.
        /// </summary>
        private void Show_Digital_Pattern()
        {
            this.but_pattern_8.Visibility = Visibility.Visible;
            this.but_pattern_9.Visibility = Visibility.Visible;
            this.but_pattern_10.Visibility = Visibility.Visible;
            this.but_pattern_11.Visibility = Visibility.Visible;
            this.but_pattern_12.Visibility = Visibility.Visible;
            this.but_pattern_13.Visibility = Visibility.Visible;
            this.but_pattern_14.Visibility = Visibility.Visible;
            this.but_pattern_15.Visibility = Visibility.Visible;
            this.but_pattern_16.Visibility = Visibility.Visible;
            this.but_pattern_17.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hidden keeps each button's layout space, so the remaining pattern buttons do not move.
        /// </summary>
        private void Hidden_Digital_Pattern()
        {
            this.but_pattern_8.Visibility = Visibility.Hidden;
            this.but_pattern_9.Visibility = Visibility.Hidden;
            this.but_pattern_10.Visibility = Visibility.Hidden;
            this.but_pattern_11.Visibility = Visibility.Hidden;
            this.but_pattern_12.Visibility = Visibility.Hidden;
            this.but_pattern_13.Visibility = Visibility.Hidden;
            this.but_pattern_14.Visibility = Visibility.Hidden;
            this.but_pattern_15.Visibility = Visibility.Hidden;
            this.but_pattern_16.Visibility = Visibility.Hidden;
            this.but_pattern_17.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Area_index indexes both Area_But_Array and Area_info, so it must be valid for both. The
        /// area button's Name is checked first, and the pattern Type is used only when no listed
        /// name matches.
        /// </summary>
        private void Set_Color_Panel(int Area_index)
        {
            // For these two areas the color picker, brightness and speed panels are all hidden.
            // Set_F_Color is still called.
            if (this.Area_But_Array[Area_index].Name.CompareTo("Area21_0") == 0
                || this.Area_But_Array[Area_index].Name.CompareTo("Area22_0") == 0)
            {
                this.Color_Grid.Visibility = Visibility.Hidden;
                this.Color_Sel_Canvas.IsEnabled = false;
                this.Set_F_Color();
                this.Bri_Grid.Visibility = Visibility.Hidden;
                this.SP_Grid.Visibility = Visibility.Hidden;
            }
            else if (this.Area_But_Array[Area_index].Name.CompareTo("Area21_1") == 0
                     || this.Area_But_Array[Area_index].Name.CompareTo("Area23_1") == 0)
            {
                if (this.Area_info[Area_index].Pattern_info.Type == 0)
                {
                    this.Color_Grid.Visibility = Visibility.Visible;
                    this.Color_Sel_Canvas.IsEnabled = false;
                    this.Set_F_Color();
                    this.Bri_Grid.Visibility = Visibility.Hidden;
                    this.SP_Grid.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.Color_Grid.Visibility = Visibility.Hidden;
                    this.Color_Sel_Canvas.IsEnabled = false;
                    this.Set_F_Color();
                    this.Bri_Grid.Visibility = Visibility.Hidden;
                    this.SP_Grid.Visibility = Visibility.Hidden;
                }
            }
            else if (this.Area_But_Array[Area_index].Name.CompareTo("Area2_0") == 0)
            {
                if (this.Led_Fun.Check_No_Mcu_LED())
                {
                    this.Color_Grid.Visibility = Visibility.Hidden;
                    this.Color_Sel_Canvas.IsEnabled = false;
                    this.Set_F_Color();
                    this.Bri_Grid.Visibility = Visibility.Hidden;
                    this.SP_Grid.Visibility = Visibility.Hidden;
                }
            }
            else if (this.Area_But_Array[Area_index].Name.CompareTo("Area2_1") == 0)
            {
                if (this.Led_Fun.Check_No_Mcu_LED())
                {
                    if (this.Area_info[Area_index].Pattern_info.Type == 0)
                    {
                        this.Color_Grid.Visibility = Visibility.Visible;
                        this.Color_Sel_Canvas.IsEnabled = false;
                        this.Set_F_Color();
                        this.Bri_Grid.Visibility = Visibility.Hidden;
                        this.SP_Grid.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Color_Grid.Visibility = Visibility.Hidden;
                        this.Color_Sel_Canvas.IsEnabled = false;
                        this.Set_F_Color();
                        this.Bri_Grid.Visibility = Visibility.Hidden;
                        this.SP_Grid.Visibility = Visibility.Hidden;
                    }
                }
            }
            else if (this.Area_info[Area_index].Pattern_info.Type == 7)
            {
                CommUI.Animation_Panel_Visibility(
                    this.ExtSettingGrid,
                    Visibility.Hidden,
                    new TimeSpan(0, 0, 0, 0, 100));
                CommUI.Animation_Panel_Visibility(
                    this.Sen_Pat_Grid,
                    Visibility.Visible,
                    new TimeSpan(0, 0, 0, 0, 100));
            }
            else
            {
                // Only the listed types open the extended settings. Any other type, such as 2, 3,
                // 5 or 8, hides both the extended and the sensor panels.
                if (this.Area_info[Area_index].Pattern_info.Type == 0
                    || this.Area_info[Area_index].Pattern_info.Type == 1
                    || this.Area_info[Area_index].Pattern_info.Type == 4
                    || this.Area_info[Area_index].Pattern_info.Type == 11
                    || this.Area_info[Area_index].Pattern_info.Type == 15
                    || this.Area_info[Area_index].Pattern_info.Type == 15
                    || this.Area_info[Area_index].Pattern_info.Type == 15
                    || this.Area_info[Area_index].Pattern_info.Type == 13
                    || this.Area_info[Area_index].Pattern_info.Type == 14
                    || this.Area_info[Area_index].Pattern_info.Type == 12 || this.Area_info[Area_index].Pattern_info.Type == 6
                    || this.Area_info[Area_index].Pattern_info.Type == 17
                    || this.Area_info[Area_index].Pattern_info.Type == 16
                    || this.Area_info[Area_index].Pattern_info.Type == 18
                    || this.Area_info[Area_index].Pattern_info.Type == 19
                    || this.Area_info[Area_index].Pattern_info.Type == 20
                    || this.Area_info[Area_index].Pattern_info.Type == 21)
                {
                    CommUI.Animation_Panel_Visibility(
                        this.ExtSettingGrid,
                        Visibility.Visible,
                        new TimeSpan(0, 0, 0, 0, 100));
                    CommUI.Animation_Panel_Visibility(
                        this.Sen_Pat_Grid,
                        Visibility.Hidden,
                        new TimeSpan(0, 0, 0, 0, 100));
                    // Type 1 shows only the speed panel and Type 0 shows only brightness. Every
                    // other listed type shows both.
                    if (this.Area_info[Area_index].Pattern_info.Type == 1)
                    {
                        this.SP_Grid.Visibility = Visibility.Visible;
                        this.Bri_Grid.Visibility = Visibility.Hidden;
                    }
                    else if (this.Area_info[Area_index].Pattern_info.Type == 0)
                    {
                        this.SP_Grid.Visibility = Visibility.Hidden;
                        this.Bri_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.SP_Grid.Visibility = Visibility.Visible;
                        this.Bri_Grid.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    CommUI.Animation_Panel_Visibility(
                        this.ExtSettingGrid,
                        Visibility.Hidden,
                        new TimeSpan(0, 0, 0, 0, 100));
                    CommUI.Animation_Panel_Visibility(
                        this.Sen_Pat_Grid,
                        Visibility.Hidden,
                        new TimeSpan(0, 0, 0, 0, 100));
                }

                // The sliders load from the entry at Area_index_num, not Area_index, so
                // Area_index_num must be a valid Area_info index when this branch runs. Only this
                // final branch sets the sliders.
                this.Sp_Slider.Value = this.Area_info[this.Area_index_num].Pattern_info.Speed;
                this.Bri_Slider.Value = this.Area_info[this.Area_index_num].Pattern_info.Bri;
            }
        }
    }
}
