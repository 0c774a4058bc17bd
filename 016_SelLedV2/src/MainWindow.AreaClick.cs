/*
 * Handles the clicks on the LED area buttons. Arae_But_Click stores the chosen index in
 * Area_index_num and resets the pattern buttons to a baseline. It then matches the clicked
 * button's Name against fixed lists of area names, together with the layout's LedFuncType,
 * Platform_ID and bDFlashSupport, to decide which pattern buttons are shown or enabled, and it
 * dims every other area button. After that it refreshes the pattern combo and calls
 * Set_Color_Panel, which picks the colour, brightness, speed and extended-setting panels from the
 * area name and its Pattern_info.Type. Display_Msg fades the wait message in or out, and the call
 * ends by passing the area's settings to Led_Fun.Adv_mode_Apply. The shared state is
 * Area_index_num, Area_info, Area_But_Array and Led_Fun.Calibration_Zone, which several of these
 * methods read or set.
 */
using System;
using System.Drawing;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;




using System.Windows.Media.Animation;
using CalbeVex;
using UIEffect;
using System.Windows.Threading;
using System.Windows.Markup;



using System.Net.NetworkInformation;
using System.Net.Sockets;

/***********************/
using LedLib2;
using picker;



namespace SelLedV2
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Starts calibration on the area in Area_index_num, which Arae_But_Click sets. Before any
        /// area click the field still holds its starting value. The zone and a step index of 1 are
        /// set first, then the five calibration colour buttons are enabled, and Show_Cal_Steps is
        /// called last.
        /// </summary>
        private void StartCalibration()
        {
            Led_Fun.Calibration_Zone = Area_index_num;
            Led_Fun.Step_Index = 1;
            Cal_Red.IsEnabled = true;
            Cal_Green.IsEnabled = true;
            Cal_Blue.IsEnabled = true;

            Cal_White.IsEnabled = true;
            Cal_Black.IsEnabled = true;

            Show_Cal_Steps();
        }

        /// <summary>
        /// Chooses the add and decrease buttons from the number of entries in
        /// Sel_Pattern_Item.But_Args. A count of exactly 7 shows only decrease, and a count of
        /// exactly 3 shows only add. Every other count, including counts below 3 or above 7, shows
        /// both buttons.
        /// </summary>
        private void Show_Add_Dec_But()
        {

            if (Sel_Pattern_Item.But_Args.Count ==7)
            {
                Scr_Add.Visibility = Visibility.Hidden;
                Scr_Dec.Visibility = Visibility.Visible;
            }
            else if (Sel_Pattern_Item.But_Args.Count == 3)
            {
                Scr_Add.Visibility = Visibility.Visible;
                Scr_Dec.Visibility = Visibility.Hidden;
            }
            else
            {
                Scr_Add.Visibility = Visibility.Visible;
                Scr_Dec.Visibility = Visibility.Visible;

            }
                

        }

        /// <summary>
        /// Highlights the pattern button at Sel_Index and greys the others. Each button is looked
        /// up by its built name, so "but_pattern_" plus 5 gives but_pattern_5. A name that FindName
        /// cannot resolve returns null and is skipped. The colours come from the Text_Color and
        /// uiBorderBrush resources, read with FindResource.
        /// </summary>
        private void Set_Pattern_Button_Status(int Sel_Index)
        {
            SolidColorBrush text_color = (SolidColorBrush)this.TryFindResource("Text_Color");
            SolidColorBrush NOText = (SolidColorBrush)this.TryFindResource("uiBorderBrush");
            System.Windows.Controls.Button But;
            // The bound of 28 covers but_pattern_0 through but_pattern_27. An index of 28 or more
            // matches no button, so every button is greyed.
            for (int i = 0; i < 28; i++)
            {
                But = (System.Windows.Controls.Button)this.FindName("but_pattern_" + i.ToString());
                if(But !=null)
                {
                    if(i == Sel_Index )
                        But.Foreground = (System.Windows.Media.Brush)this.FindResource("Text_Color");
                    else
                        But.Foreground = (System.Windows.Media.Brush)this.FindResource("uiBorderBrush");

                }
            }
            // Any index above 7 also lights but_pattern_17. For example, Sel_Index 12 leaves both
            // but_pattern_12 and but_pattern_17 highlighted. An index of 0 to 7 leaves
            // but_pattern_17 grey.
            if (Sel_Index > 7)
            {
                but_pattern_17.Foreground = (System.Windows.Media.Brush)this.FindResource("Text_Color");
            }

        }

        /// <summary>
        /// Makes only the visibility of buttons 8 to 17 visible and leaves their IsEnabled
        /// unchanged. Callers set the enabled state of each button right after calling this.
        /// </summary>
        private void Show_Digital_Pattern()
        {
            but_pattern_8.Visibility = System.Windows.Visibility.Visible;     // SENSOR
            but_pattern_9.Visibility = System.Windows.Visibility.Visible;     // VIDEOWALL
            but_pattern_10.Visibility = System.Windows.Visibility.Visible;    // VIDEOWALL_PARTITIONS
            but_pattern_11.Visibility = System.Windows.Visibility.Visible;    // VIDEOWALL_PATTERN
            but_pattern_12.Visibility = System.Windows.Visibility.Visible;    // UDP 
            but_pattern_13.Visibility = System.Windows.Visibility.Visible;    // Music
            but_pattern_14.Visibility = System.Windows.Visibility.Visible;    // Game
            but_pattern_15.Visibility = System.Windows.Visibility.Visible;    // PC Env-Ligt
            but_pattern_16.Visibility = System.Windows.Visibility.Visible;    // Customer
            but_pattern_17.Visibility = System.Windows.Visibility.Visible;    // Demo
        }

        /// <summary>
        /// Hides buttons 8 to 17. Hidden keeps the space they take in the layout, unlike Collapsed.
        /// Arae_But_Click calls this on every click, so these buttons come back only for the area
        /// names that call Show_Digital_Pattern.
        /// </summary>
        private void Hidden_Digital_Pattern()
        {
            but_pattern_8.Visibility = System.Windows.Visibility.Hidden;     // SENSOR
            but_pattern_9.Visibility = System.Windows.Visibility.Hidden;     // VIDEOWALL
            but_pattern_10.Visibility = System.Windows.Visibility.Hidden;    // VIDEOWALL_PARTITIONS
            but_pattern_11.Visibility = System.Windows.Visibility.Hidden;    // VIDEOWALL_PATTERN
            but_pattern_12.Visibility = System.Windows.Visibility.Hidden;    // UDP
            but_pattern_13.Visibility = System.Windows.Visibility.Hidden;    // Music
            but_pattern_14.Visibility = System.Windows.Visibility.Hidden;    // Game
            but_pattern_15.Visibility = System.Windows.Visibility.Hidden;    // PC Env-Ligt
            but_pattern_16.Visibility = System.Windows.Visibility.Hidden;    // Customer
            but_pattern_17.Visibility = System.Windows.Visibility.Hidden;    // Demo
        }

        /// <summary>
        /// Picks the colour, brightness (Bri_Grid) and speed (SP_Grid) panels for the area at
        /// Area_index. The area button's name is checked first, and only the final branch looks at
        /// the pattern Type alone. Every named branch disables Color_Sel_Canvas, calls Set_F_Color
        /// and hides both the brightness and speed grids. The named branches differ only in whether
        /// Color_Grid is shown.
        /// </summary>
        private void Set_Color_Panel(int Area_index)
        {
            // A CompareTo result of 0 counts as a name match here and in the rest of this file.
            // Area21_0 and Area22_0 never show the colour grid, whatever their pattern type.
            if (Area_But_Array[Area_index].Name.CompareTo("Area21_0") == 0 || Area_But_Array[Area_index].Name.CompareTo("Area22_0") == 0)
            {
                Color_Grid.Visibility = System.Windows.Visibility.Hidden;
                Color_Sel_Canvas.IsEnabled = false;

                Set_F_Color();

                Bri_Grid.Visibility = System.Windows.Visibility.Hidden;
                SP_Grid.Visibility = System.Windows.Visibility.Hidden;

            }
            else if (Area_But_Array[Area_index].Name.CompareTo("Area21_1") == 0 || Area_But_Array[Area_index].Name.CompareTo("Area23_1") == 0)
            {
                // For Area21_1 and Area23_1, the colour grid is shown only when the pattern Type
                // is 0. Any other type hides it.
                if (Area_info[Area_index].Pattern_info.Type == 0)
                {
                    Color_Grid.Visibility = System.Windows.Visibility.Visible;
                    Color_Sel_Canvas.IsEnabled = false;

                    Set_F_Color();

                    Bri_Grid.Visibility = System.Windows.Visibility.Hidden;
                    SP_Grid.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    Color_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Color_Sel_Canvas.IsEnabled = false;

                    Set_F_Color();

                    Bri_Grid.Visibility = System.Windows.Visibility.Hidden;
                    SP_Grid.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (Area_But_Array[Area_index].Name.CompareTo("Area2_0") == 0)
            {
                // For Area2_0 the panels change only when Check_No_Mcu_LED returns true. When it
                // returns false, nothing in this method runs for Area2_0, and the panels keep the
                // state from the previous selection.
                if (Led_Fun.Check_No_Mcu_LED())
                {
                    Color_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Color_Sel_Canvas.IsEnabled = false;

                    Set_F_Color();

                    Bri_Grid.Visibility = System.Windows.Visibility.Hidden;
                    SP_Grid.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (Area_But_Array[Area_index].Name.CompareTo("Area2_1") == 0)
            {
                // Area2_1 follows the same rule as Area21_1 (colour grid only for Type 0), but
                // only when Check_No_Mcu_LED returns true. Otherwise the panels are left as they
                // were.
                if (Led_Fun.Check_No_Mcu_LED())
                {
                    if (Area_info[Area_index].Pattern_info.Type == 0)
                    {
                        Color_Grid.Visibility = System.Windows.Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = false;

                        Set_F_Color();

                        Bri_Grid.Visibility = System.Windows.Visibility.Hidden;
                        SP_Grid.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        Color_Grid.Visibility = System.Windows.Visibility.Hidden;
                        Color_Sel_Canvas.IsEnabled = false;

                        Set_F_Color();

                        Bri_Grid.Visibility = System.Windows.Visibility.Hidden;
                        SP_Grid.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            else
            {
                // Type 7 shows the sensor pattern grid, hides the extended settings, and returns
                // at once. Because of this early return, the speed and brightness sliders below
                // are not refreshed for Type 7.
                if (Area_info[Area_index].Pattern_info.Type == 7)
                {
                    CalbeVex.CommUI.Animation_Panel_Visibility(ExtSettingGrid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    CalbeVex.CommUI.Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    return;
                }
                else if (Area_info[Area_index].Pattern_info.Type == 0 || Area_info[Area_index].Pattern_info.Type == 1 || Area_info[Area_index].Pattern_info.Type == 4 ||
                     Area_info[Area_index].Pattern_info.Type == 11 || 
                    Area_info[Area_index].Pattern_info.Type == 15 || Area_info[Area_index].Pattern_info.Type == 15 || Area_info[Area_index].Pattern_info.Type == 15 ||
                    Area_info[Area_index].Pattern_info.Type == 13 || Area_info[Area_index].Pattern_info.Type == 14 || Area_info[Area_index].Pattern_info.Type == 12 ||
                    Area_info[Area_index].Pattern_info.Type == 6 || Area_info[Area_index].Pattern_info.Type == 17 || 
                    Area_info[Area_index].Pattern_info.Type == 16 || Area_info[Area_index].Pattern_info.Type == 18 || Area_info[Area_index].Pattern_info.Type == 19 ||
                    Area_info[Area_index].Pattern_info.Type == 20 || Area_info[Area_index].Pattern_info.Type == 21)
                {
                    // Types that reach this branch are 0, 1, 4, 6, 11, 12, 13, 14, 15, 16, 17, 18,
                    // 19, 20 and 21. For these the extended settings are faded in and the sensor
                    // grid is faded out over 100 milliseconds.
                    CalbeVex.CommUI.Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    CalbeVex.CommUI.Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));

                    // Type 1 shows only speed, and Type 0 shows only brightness. Every other type
                    // in the list shows both, so Type 4 gets both the speed and brightness grids.
                    if (Area_info[Area_index].Pattern_info.Type == 1)
                    {
                        SP_Grid.Visibility = System.Windows.Visibility.Visible;
                        Bri_Grid.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else if (Area_info[Area_index].Pattern_info.Type == 0)
                    {
                        SP_Grid.Visibility = System.Windows.Visibility.Hidden;
                        Bri_Grid.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        SP_Grid.Visibility = System.Windows.Visibility.Visible;
                        Bri_Grid.Visibility = System.Windows.Visibility.Visible ;
                    }

                }
                else
                {
                    // Types in neither list, such as 2 or 3, hide both the extended settings and
                    // the sensor grid.
                    CalbeVex.CommUI.Animation_Panel_Visibility(ExtSettingGrid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    CalbeVex.CommUI.Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                }

                // The sliders read Area_index_num rather than the Area_index parameter. When
                // called from Arae_But_Click both hold the same value, because that method sets
                // Area_index_num first.
                Sp_Slider.Value = Area_info[Area_index_num].Pattern_info.Speed;
                Bri_Slider.Value = Area_info[Area_index_num].Pattern_info.Bri;
            }

        }


        /// <summary>
        /// Runs when an area button is clicked. It applies the baseline button state first, then
        /// the per-name rules for the selected button, then refreshes the panels and pushes the
        /// settings to the device. Later rules overwrite earlier ones, so the order of the blocks
        /// inside the loop decides the final enabled state of each pattern button. Area_count and
        /// Click_But are not read here.
        /// </summary>
        private void Arae_But_Click(int Area_index, int Area_count, Button Click_But)
        {
            // The selection is stored before anything else, because Set_Color_Panel and the final
            // Adv_mode_Apply call read Area_index_num rather than the parameter.
            Area_index_num = Area_index;

            // Baseline for every click: patterns 0, 1, 5, 6 and 7 are enabled, pattern 6 is shown,
            // and pattern 2 is disabled and hidden. The name rules below only switch individual
            // buttons away from this state.
            but_pattern_0.IsEnabled = true;
            but_pattern_1.IsEnabled = true;
            but_pattern_5.IsEnabled = true;
            but_pattern_6.IsEnabled = true;
            but_pattern_2.IsEnabled = false;
            
            but_pattern_2.Visibility = System.Windows.Visibility.Hidden;
            but_pattern_6.Visibility = System.Windows.Visibility.Visible;
            


            but_pattern_7.IsEnabled = true;
            // Buttons 23 to 27 are hidden on every click, and nothing in this method shows them
            // again.
            but_pattern_23.Visibility = System.Windows.Visibility.Hidden;
            but_pattern_24.Visibility = System.Windows.Visibility.Hidden;
            but_pattern_25.Visibility = System.Windows.Visibility.Hidden;
            but_pattern_26.Visibility = System.Windows.Visibility.Hidden;
            but_pattern_27.Visibility = System.Windows.Visibility.Hidden;
            but_reset.IsEnabled = true;


            // The digital buttons and the strip grid start hidden. Only the name lists further
            // down bring them back, so an area that matches none of those lists leaves them
            // hidden.
            Hidden_Digital_Pattern();
            Strip_Set_Grid.Visibility = System.Windows.Visibility.Hidden;

            // Pattern 3 is enabled only when Platform_ID is non-zero. The Area21_1/Area23_1 rules
            // and the Area2_1 rule for LedFuncType 9 can enable it again on a zero platform, while
            // other rules can disable it.
            if (Led_Fun.LEd_Layout.Platform_ID != 0)
            {
                but_pattern_3.IsEnabled = true;
            }
            else
                but_pattern_3.IsEnabled = false;
            
            // Visits every area button. Only the one at Area_index gets the name rules and full
            // opacity, and every other non-null button drops to 0.5 opacity. Null entries are
            // skipped. If Area_index matches no non-null entry, the name rules are skipped and no
            // area button is set to full opacity.
            for (int I=0;I<Area_But_Array.Count;I++)
            {
                if (Area_But_Array[I] != null)
                {
                    if (I == Area_index)
                    {
                        // Area21_0 and Area22_0 always lose pattern 0. The later pattern 0 rule
                        // excludes these two names, so it stays off. The LED-only layouts then
                        // disable more buttons: the music single and 3-zone types disable 1, 3, 5,
                        // 6 and 7, while the 2-zone and 1-zone types keep 1 enabled.
                        if (Area_But_Array[I].Name.CompareTo("Area21_0") == 0 || Area_But_Array[I].Name.CompareTo("Area22_0") == 0)
                        {
                            but_pattern_0.IsEnabled = false;

                            switch(Led_Fun.LEd_Layout.LedFuncType)
                            {
                                case (uint)enum_LedFunc.Music_Single_Only_LED_RGB:
                                case (uint)enum_LedFunc.LED_Only_RGB_3zone:
                                    but_pattern_1.IsEnabled = false;
                                    but_pattern_3.IsEnabled = false;
                                    but_pattern_5.IsEnabled = false;
                                    but_pattern_6.IsEnabled = false;
                                    but_pattern_7.IsEnabled = false;
                                    break;
                                case (uint)enum_LedFunc.LED_Only_RGB_2zone:
                                case (uint)enum_LedFunc.LED_Only_RGB_1zone:
                                    but_pattern_3.IsEnabled = false;
                                    but_pattern_5.IsEnabled = false;
                                    but_pattern_6.IsEnabled = false;
                                    but_pattern_7.IsEnabled = false;
                                    break;
                                default:
                                    break;
                            }

                            



                        }
                        // For Area21_1 and Area23_1 this area becomes the calibration zone, the
                        // strip settings are shown and the white button is hidden. On the four
                        // LED-only layout types, pattern 3 is enabled and patterns 1, 5, 6 and 7
                        // are disabled.
                        if (Area_But_Array[I].Name.CompareTo("Area21_1") == 0 || Area_But_Array[I].Name.CompareTo("Area23_1") == 0 )
                        {
                            Led_Fun.Calibration_Zone= Area_index;
                            Strip_Set_Grid.Visibility = System.Windows.Visibility.Visible;
                            But_White.Visibility = System.Windows.Visibility.Hidden;



                            switch (Led_Fun.LEd_Layout.LedFuncType)
                            {
                                case (uint)enum_LedFunc.Music_Single_Only_LED_RGB:
                                case (uint)enum_LedFunc.LED_Only_RGB_3zone:
                                case (uint)enum_LedFunc.LED_Only_RGB_2zone:
                                case (uint)enum_LedFunc.LED_Only_RGB_1zone:
                                    but_pattern_3.IsEnabled = true;
                                    but_pattern_1.IsEnabled = false;
                                    but_pattern_5.IsEnabled = false;
                                    but_pattern_6.IsEnabled = false;
                                    but_pattern_7.IsEnabled = false;
                                    break;
                                default:
                                    break;
                            }


                        }
                        // Every name in this list shows the strip settings and makes this area the
                        // calibration zone. The white button's background follows the area's
                        // Enabled_White flag. The sub-branches below then decide whether the white
                        // button stays visible and whether the digital pattern buttons appear.
                        if (Area_But_Array[I].Name.CompareTo("Area2_1") == 0 || Area_But_Array[I].Name.CompareTo("Area4_1") == 0 || Area_But_Array[I].Name.CompareTo("Area10_8") == 0 
                            || Area_But_Array[I].Name.CompareTo("Area10_9") == 0 || Area_But_Array[I].Name.CompareTo("Area8_4") == 0 || Area_But_Array[I].Name.CompareTo("Area8_5") == 0
                            || Area_But_Array[I].Name.CompareTo("Area8_7") == 0 
                            || Area_But_Array[I].Name.CompareTo("Area7_4") == 0 || Area_But_Array[I].Name.CompareTo("Area7_5") == 0 || Area_But_Array[I].Name.CompareTo("Area7_7") == 0
                            || Area_But_Array[I].Name.CompareTo("Area81_4") == 0 || Area_But_Array[I].Name.CompareTo("Area81_5") == 0 || Area_But_Array[I].Name.CompareTo("Area81_7") == 0
                            || Area_But_Array[I].Name.CompareTo("Area5_7") == 0



                            || Area_But_Array[I].Name.CompareTo("Area5_4") == 0 || Area_But_Array[I].Name.CompareTo("Area5_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area51_7") == 0 || Area_But_Array[I].Name.CompareTo("Area51_4") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area51_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area52_7") == 0 || Area_But_Array[I].Name.CompareTo("Area52_4") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area52_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area6_7") == 0 || Area_But_Array[I].Name.CompareTo("Area6_4") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area6_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area3_7") == 0 || Area_But_Array[I].Name.CompareTo("Area3_4") == 0 || 
                            Area_But_Array[I].Name.CompareTo("Area3_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area31_7") == 0 || Area_But_Array[I].Name.CompareTo("Area31_4") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area31_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area94_4") == 0 || Area_But_Array[I].Name.CompareTo("Area94_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area94_7") == 0 || Area_But_Array[I].Name.CompareTo("Area94_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area941_4") == 0 || Area_But_Array[I].Name.CompareTo("Area941_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area941_7") == 0 || Area_But_Array[I].Name.CompareTo("Area941_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area942_4") == 0 || Area_But_Array[I].Name.CompareTo("Area942_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area942_7") == 0 || Area_But_Array[I].Name.CompareTo("Area942_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area943_4") == 0 || Area_But_Array[I].Name.CompareTo("Area943_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area943_7") == 0 || Area_But_Array[I].Name.CompareTo("Area943_8") == 0 ||

                            Area_But_Array[I].Name.CompareTo("Area95_4") == 0 || Area_But_Array[I].Name.CompareTo("Area95_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area95_7") == 0 || Area_But_Array[I].Name.CompareTo("Area95_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area951_4") == 0 || Area_But_Array[I].Name.CompareTo("Area951_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area951_7") == 0 || Area_But_Array[I].Name.CompareTo("Area951_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area96_4") == 0 || Area_But_Array[I].Name.CompareTo("Area96_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area96_7") == 0 || Area_But_Array[I].Name.CompareTo("Area96_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area97_4") == 0 || Area_But_Array[I].Name.CompareTo("Area97_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area97_7") == 0 || Area_But_Array[I].Name.CompareTo("Area97_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area971_4") == 0 || Area_But_Array[I].Name.CompareTo("Area971_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area971_7") == 0 || Area_But_Array[I].Name.CompareTo("Area971_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area98_4") == 0 || Area_But_Array[I].Name.CompareTo("Area98_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area98_7") == 0 || Area_But_Array[I].Name.CompareTo("Area98_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area981_4") == 0 || Area_But_Array[I].Name.CompareTo("Area981_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area981_7") == 0 || Area_But_Array[I].Name.CompareTo("Area981_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area99_4") == 0 || Area_But_Array[I].Name.CompareTo("Area99_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area99_7") == 0 || Area_But_Array[I].Name.CompareTo("Area99_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area991_4") == 0 || Area_But_Array[I].Name.CompareTo("Area991_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area991_7") == 0 || Area_But_Array[I].Name.CompareTo("Area991_8") == 0 || 

                            Area_But_Array[I].Name.CompareTo("Area61_4") == 0 || Area_But_Array[I].Name.CompareTo("Area61_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area61_7") == 0 || Area_But_Array[I].Name.CompareTo("Area61_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area41_4") == 0 || Area_But_Array[I].Name.CompareTo("Area41_4_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area41_7") == 0 || Area_But_Array[I].Name.CompareTo("Area41_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area42_4") == 0 || Area_But_Array[I].Name.CompareTo("Area42_7") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area71_4") == 0 || Area_But_Array[I].Name.CompareTo("Area71_7") == 0 || Area_But_Array[I].Name.CompareTo("Area71_8") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area62_4") == 0 || Area_But_Array[I].Name.CompareTo("Area62_7") == 0 || Area_But_Array[I].Name.CompareTo("Area62_8") == 0 || 
                            Area_But_Array[I].Name.CompareTo("Area63_4") == 0 || Area_But_Array[I].Name.CompareTo("Area63_7") == 0 || Area_But_Array[I].Name.CompareTo("Area63_8") == 0 || 
                            Area_But_Array[I].Name.CompareTo("Area101_8") == 0 || Area_But_Array[I].Name.CompareTo("Area101_8_1_LED") == 0 || 
                            Area_But_Array[I].Name.CompareTo("Area65_4") == 0 || Area_But_Array[I].Name.CompareTo("Area65_4_1_LED") == 0 || 
                            Area_But_Array[I].Name.CompareTo("Area65_5") == 0 || Area_But_Array[I].Name.CompareTo("Area65_5_1_LED") == 0 || 
                            Area_But_Array[I].Name.CompareTo("Area101_4") == 0 || Area_But_Array[I].Name.CompareTo("Area101_4_1_LED") == 0
                            )
                        {
                            Led_Fun.Calibration_Zone = Area_index;
                            Strip_Set_Grid.Visibility = System.Windows.Visibility.Visible;
                            Set_White_but_BG(Area_info[I].Pattern_info.Enabled_White);



                            // Digital strip areas (mostly names ending in _7 or _8, plus Area65_5
                            // and the _1_LED variants listed) show buttons 8 to 17 and also set
                            // buttons 18 to 20. UDP and sensor colour match are disabled for them,
                            // and the white button is hidden.
                            if (Area_But_Array[I].Name.CompareTo("Area8_7") == 0 || Area_But_Array[I].Name.CompareTo("Area7_7") == 0 || Area_But_Array[I].Name.CompareTo("Area81_7") == 0 || Area_But_Array[I].Name.CompareTo("Area5_7") == 0 ||
                                Area_But_Array[I].Name.CompareTo("Area51_7") == 0 || Area_But_Array[I].Name.CompareTo("Area52_7") == 0 || Area_But_Array[I].Name.CompareTo("Area6_7") == 0 ||
                                Area_But_Array[I].Name.CompareTo("Area3_7") == 0 || Area_But_Array[I].Name.CompareTo("Area31_7") == 0 ||Area_But_Array[I].Name.CompareTo("Area94_7") == 0 || Area_But_Array[I].Name.CompareTo("Area94_8") == 0 ||
                                Area_But_Array[I].Name.CompareTo("Area941_7") == 0 || Area_But_Array[I].Name.CompareTo("Area941_8") == 0 || Area_But_Array[I].Name.CompareTo("Area942_7") == 0 || Area_But_Array[I].Name.CompareTo("Area942_8") == 0 ||
                                Area_But_Array[I].Name.CompareTo("Area943_7") == 0 || Area_But_Array[I].Name.CompareTo("Area943_8") == 0 || 
                                Area_But_Array[I].Name.CompareTo("Area95_7") == 0 || Area_But_Array[I].Name.CompareTo("Area95_8") == 0 || Area_But_Array[I].Name.CompareTo("Area951_7") == 0 || Area_But_Array[I].Name.CompareTo("Area951_8") == 0 ||
                                Area_But_Array[I].Name.CompareTo("Area96_7") == 0 || Area_But_Array[I].Name.CompareTo("Area96_8") == 0 || Area_But_Array[I].Name.CompareTo("Area97_7") == 0 ||Area_But_Array[I].Name.CompareTo("Area97_8") == 0 ||
                                Area_But_Array[I].Name.CompareTo("Area971_7") == 0 || Area_But_Array[I].Name.CompareTo("Area971_8") == 0 || Area_But_Array[I].Name.CompareTo("Area98_7") == 0 || Area_But_Array[I].Name.CompareTo("Area98_8") == 0 ||
                                Area_But_Array[I].Name.CompareTo("Area981_7") == 0 || Area_But_Array[I].Name.CompareTo("Area981_8") == 0 || Area_But_Array[I].Name.CompareTo("Area99_7") == 0 || Area_But_Array[I].Name.CompareTo("Area99_8") == 0 ||
                                Area_But_Array[I].Name.CompareTo("Area991_7") == 0 || Area_But_Array[I].Name.CompareTo("Area991_8") == 0 || 
                                Area_But_Array[I].Name.CompareTo("Area61_7") == 0 || Area_But_Array[I].Name.CompareTo("Area61_8") == 0 ||
                                Area_But_Array[I].Name.CompareTo("Area41_7") == 0 || Area_But_Array[I].Name.CompareTo("Area41_8") == 0 || Area_But_Array[I].Name.CompareTo("Area42_7") == 0 || 
                                Area_But_Array[I].Name.CompareTo("Area71_8") == 0 || 
                                Area_But_Array[I].Name.CompareTo("Area62_7") == 0 || Area_But_Array[I].Name.CompareTo("Area62_8") == 0 || 
                                Area_But_Array[I].Name.CompareTo("Area63_7") == 0 || Area_But_Array[I].Name.CompareTo("Area63_8") == 0 || 
                                Area_But_Array[I].Name.CompareTo("Area65_5") == 0 || Area_But_Array[I].Name.CompareTo("Area65_5_1_LED") == 0 ||  
                                Area_But_Array[I].Name.CompareTo("Area101_8") == 0 || Area_But_Array[I].Name.CompareTo("Area101_8_1_LED") == 0)
                            {
                                Show_Digital_Pattern();
                                
                                but_pattern_8.IsEnabled = true;     // SENSOR
                                but_pattern_9.IsEnabled = true;     // VIDEOWALL
                                but_pattern_10.IsEnabled = true;    // VIDEOWALL_PARTITIONS
                                but_pattern_11.IsEnabled = true;    // VIDEOWALL_PATTERN
                                but_pattern_12.IsEnabled = false;    // UDP
                                but_pattern_13.IsEnabled = true;    // Music
                                but_pattern_14.IsEnabled = true;    // Game
                                but_pattern_15.IsEnabled = true;    // PC Env-Ligt
                                but_pattern_16.IsEnabled = true;    // Customer
                                but_pattern_17.IsEnabled = true;    // Demo

                                but_pattern_18.IsEnabled = true;    // Power
                                but_pattern_19.IsEnabled = true;    // Rotate

                                but_pattern_20.IsEnabled = false;    // sen color match

                                Strip_Set_Grid.Visibility = System.Windows.Visibility.Visible;
                                But_White.Visibility = System.Windows.Visibility.Hidden;


                            } else if (Area_But_Array[I].Name.CompareTo("Area2_1") == 0) {
                                // For Area2_1 with LedFuncType 9, the white button is collapsed,
                                // so it gives up its layout space. Pattern 3 is enabled and
                                // patterns 1, 5, 6 and 7 are disabled. With any other LedFuncType
                                // this branch changes nothing, so But_White keeps whatever
                                // visibility it had from the previous click.
                                switch(Led_Fun.LEd_Layout.LedFuncType)
                                {
                                    case 9:
                                        But_White.Visibility = System.Windows.Visibility.Collapsed;

                                        but_pattern_1.IsEnabled = false;
                                        but_pattern_3.IsEnabled = true;
                                        but_pattern_5.IsEnabled = false;
                                        but_pattern_6.IsEnabled = false;
                                        but_pattern_7.IsEnabled = false;
                                        break;
                                    default :
                                        
                                        break;
                                }
                            } else if (Area_But_Array[I].Name.CompareTo("Area71_7") == 0 ) {
                                // Area71_7 is in the outer list but not in the list above, and it
                                // gets the same digital button setup here.
                                Show_Digital_Pattern();

                                but_pattern_8.IsEnabled = true;     // SENSOR
                                but_pattern_9.IsEnabled = true;     // VIDEOWALL
                                but_pattern_10.IsEnabled = true;    // VIDEOWALL_PARTITIONS
                                but_pattern_11.IsEnabled = true;    // VIDEOWALL_PATTERN
                                but_pattern_12.IsEnabled = false;    // UDP
                                but_pattern_13.IsEnabled = true;    // Music
                                but_pattern_14.IsEnabled = true;    // Game
                                but_pattern_15.IsEnabled = true;    // PC Env-Ligt
                                but_pattern_16.IsEnabled = true;    // Customer
                                but_pattern_17.IsEnabled = true;    // Demo

                                but_pattern_18.IsEnabled = true;    // Power
                                but_pattern_19.IsEnabled = true;    // Rotate

                                but_pattern_20.IsEnabled = false;    // sen color match

                                Strip_Set_Grid.Visibility = System.Windows.Visibility.Visible;
                                But_White.Visibility = System.Windows.Visibility.Hidden;
                            } else {
                                // The remaining names in the outer list keep a visible white
                                // button. Its background was already set from Enabled_White above.
                                But_White.Visibility = System.Windows.Visibility.Visible;



                            }
                                
                        }
                        // Area8_6, Area7_6 and Area81_6 show the digital buttons with a narrower
                        // set enabled: sensor, videowall, UDP and Demo only. These names are not
                        // in the earlier list, so the strip grid stays hidden and Calibration_Zone
                        // is not changed for them.
                        if (Area_But_Array[I].Name.CompareTo("Area8_6") == 0 || Area_But_Array[I].Name.CompareTo("Area7_6") == 0 || Area_But_Array[I].Name.CompareTo("Area81_6") == 0)
                        {
                            Show_Digital_Pattern();

                            but_pattern_8.IsEnabled = true;     // SENSOR
                            but_pattern_9.IsEnabled = true;     // VIDEOWALL
                            but_pattern_10.IsEnabled = false;   // VIDEOWALL_PARTITIONS
                            but_pattern_11.IsEnabled = false;   // VIDEOWALL_PATTERN
                            but_pattern_12.IsEnabled = true;    // UDP
                            but_pattern_13.IsEnabled = false;   // Music
                            but_pattern_14.IsEnabled = false;   // Game

                            but_pattern_15.IsEnabled = false;    // PC Env-Ligt
                            but_pattern_16.IsEnabled = false;    // Customer
                            but_pattern_17.IsEnabled = true;    // Demo

                            but_pattern_18.IsEnabled = false;    // Power
                            but_pattern_19.IsEnabled = false;    // Rotate

                            but_pattern_20.IsEnabled = false;    // sen color match
                        }

                        



                        // The Area4_0 and Area2_0 families start with pattern 0 disabled. When
                        // Check_No_Mcu_LED returns true, pattern 0 is turned back on and patterns
                        // 1, 3, 5, 6 and 7 are turned off. Pattern 7 is set again just below.
                        if (Area_But_Array[I].Name.CompareTo("Area4_0") == 0 || Area_But_Array[I].Name.CompareTo("Area4_0_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area4_0_2_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area4_0_3_LED") == 0 ||
                            Area_But_Array[I].Name.CompareTo("Area2_0") == 0 || Area_But_Array[I].Name.CompareTo("Area2_0_1_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area2_0_2_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area2_0_3_LED") == 0 || 
                            Area_But_Array[I].Name.CompareTo("Area2_0_4_LED") == 0 || Area_But_Array[I].Name.CompareTo("Area2_0_5_LED") == 0
                            )
                        {
                            but_pattern_0.IsEnabled = false;
                            if (Led_Fun.Check_No_Mcu_LED())
                            {
                                but_pattern_0.IsEnabled = true;
                                but_pattern_1.IsEnabled = false;
                                but_pattern_3.IsEnabled = false;
                                but_pattern_5.IsEnabled = false;
                                but_pattern_6.IsEnabled = false;
                                but_pattern_7.IsEnabled = false;


                            }
                        }
                        else if (Area_But_Array[I].Name.CompareTo("Area21_0") != 0 && Area_But_Array[I].Name.CompareTo("Area22_0") != 0)
                        {
                            but_pattern_0.IsEnabled = true;
                        }

                        // Pattern 7's final state is always decided here by flash support, which
                        // overrides every earlier setting of it in this pass. For example,
                        // Area21_0 on the LED-only 3-zone layout disables pattern 7 above, but it
                        // is enabled again here when bDFlashSupport is true.
                        if (Led_Fun.LEd_Layout.bDFlashSupport)
                        {
                            but_pattern_7.IsEnabled = true;
                        }
                        else
                        {
                            but_pattern_7.IsEnabled = false;
                        }


                        // Only the selected button is restored to full opacity. The others were
                        // dimmed to 0.5 in the else branch.
                        Area_But_Array[I].Opacity = 1.0;


                    }
                    else
                        Area_But_Array[I].Opacity = 0.5;
                }

            }

            // The pattern combo is refreshed twice: once with no argument, then, after
            // Patch_Pattern_Color, with the area's stored Pattern_info. The index selected after
            // the second call is kept in Org_Pattern_index.
            Pattern_Comb_Control.Show_Pattern();
            Patch_Pattern_Color();
            Pattern_Comb_Control.Show_Pattern(Area_info[Area_index].Pattern_info);
            Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;

            // The panel choice runs after the button rules and reads the area's current
            // Pattern_info.Type.
            Set_Color_Panel(Area_index);

            Show_Adv_Color_Panel();

            // Fades the wait message in. If it is already visible, Display_Msg does nothing.
            Display_Msg(1);

            // Sends the selected area's settings, built by Create_Apply_Info from Area_info, to
            // Led_Fun.Adv_mode_Apply. Area_index_num equals Area_index at this point.
            Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]));

            
        }




        /// <summary>
        /// A Sel of 0 fades Waitmsg_Grid out over a duration argument of 500 and ends at Hidden.
        /// Any other value fades it in over 100 and ends at Visible. Both pass Ami_Cmp to the
        /// animation.
        /// </summary>
        private void Display_Msg(int Sel)
        {
            
            // Each direction starts only when the grid is not already in its target state, so
            // repeated calls do not restart the fade. A Collapsed grid is not equal to Hidden, so
            // Sel 0 still animates it.
            if (Sel == 0)
            {
                if(Waitmsg_Grid.Visibility != Visibility.Hidden)
                    UIeffect_Obj.Animation_Opacity(Waitmsg_Grid, 500, 1.0, 0.0, Visibility.Hidden, Ami_Cmp);
            }
            else
            {

                if(Waitmsg_Grid.Visibility != Visibility.Visible)
                    UIeffect_Obj.Animation_Opacity(Waitmsg_Grid, 100, 0.0, 1.0, Visibility.Visible, Ami_Cmp);
                
            }

        }
    }
}
