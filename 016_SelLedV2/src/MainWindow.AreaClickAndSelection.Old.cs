/*
 * Handles what happens when the user picks an LED area and then changes speed, brightness or color
 * in the main window. Arae_But_Click stores the picked index in Area_index_num. It then sets which
 * pattern buttons are enabled or shown, based on the area button's name,
 * Led_Fun.LEd_Layout.LedFuncType, Platform_ID and bDFlashSupport. It dims the other area buttons,
 * shows the area's stored pattern and colors, and sends it through Led_Fun.Adv_mode_Apply.
 * On_Sel_Speed, On_Sel_Bri and On_Sel_Color branch on Led_Fun.Current_Mode. Mode 1 edits the
 * shared Sel_Pattern_Item and stores it into the main or extension area chosen by Sel_Led_Leyout;
 * the other modes write straight into Led_Fun. Before sending anything, each handler shows the
 * wait message through Display_Msg(1).
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalbeVex;
using System.IO.Ports;
using System.Windows.Threading;
using LedLib;
using LedFileMgr;
using Microsoft.Win32;
using UIEffect;
using LedUtility;
using System.Management;
using System.Windows.Controls.Primitives;
namespace SelLedV2
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>



    public partial class MainWindow : Window
    {
        /// <summary>
        /// Works in three layers. It first sets a baseline for every pattern button, then runs
        /// name-based rules for the clicked area only, and finally redraws the pattern list and
        /// pushes the area's settings to the device. Because each layer overwrites the one before,
        /// moving a rule earlier or later changes which buttons end up enabled.
        /// </summary>
        private void Arae_But_Click(int Area_index, int Area_count,System.Windows.Controls.Button Click_But)
        {

           

            // Area_index_num is the index the later speed, brightness and color handlers write
            // into, and it is also the index used for the apply call at the end of this method.
            Area_index_num = Area_index;

            // Baseline state before any zone rule runs. Patterns 0, 1, 5, 6 and 7 are enabled,
            // pattern 2 is disabled and hidden, and 23 to 27 are hidden. The name rules below only
            // switch buttons off or on from here.
            but_pattern_0.IsEnabled = true;
            but_pattern_1.IsEnabled = true;            
            but_pattern_5.IsEnabled = true;
            but_pattern_6.IsEnabled = true;
            but_pattern_2.IsEnabled = false;
            but_pattern_2.Visibility = Visibility.Hidden;
            but_pattern_6.Visibility = Visibility.Visible;
            but_pattern_7.IsEnabled = true;
            but_pattern_23.Visibility = Visibility.Hidden;
            but_pattern_24.Visibility = Visibility.Hidden;
            but_pattern_25.Visibility = Visibility.Hidden;
            but_pattern_26.Visibility = Visibility.Hidden;
            but_pattern_27.Visibility = Visibility.Hidden;
            but_reset.IsEnabled = true;

            // The digital pattern group and the strip settings grid start hidden. Only the name
            // branches below bring them back, so a zone that matches no branch keeps both hidden.
            Hidden_Digital_Pattern();
            Strip_Set_Grid.Visibility = Visibility.Hidden;
            // Pattern 3 depends on the platform: any nonzero Platform_ID enables it and 0 disables
            // it. Later zone rules may still override this.
            if (Led_Fun.LEd_Layout.Platform_ID != 0)
                but_pattern_3.IsEnabled = true;
            else
                but_pattern_3.IsEnabled = false;

            // Null entries in Area_But_Array are skipped. Only the entry whose index equals
            // Area_index goes through the name rules and gets full opacity; every other button is
            // dimmed to 0.5.
            for (int i = 0; i < Area_But_Array.Count; i++)
            {
                if (Area_But_Array[i] != null)
                {
                    if (i == Area_index)
                    {

                        // Area21_0 and Area22_0 never get pattern 0. LedFuncType 1 or 7 also
                        // disables patterns 1, 3, 5, 6 and 7. Types 2 and 3 leave pattern 1
                        // enabled, and any other type keeps the baseline. Pattern 7 is set again
                        // from bDFlashSupport further down, so its value here does not last.
                        if ((Area_But_Array[i].Name.CompareTo("Area21_0") == 0) || (Area_But_Array[i].Name.CompareTo("Area22_0") == 0))
                        {
                            but_pattern_0.IsEnabled = false;
                            switch (Led_Fun.LEd_Layout.LedFuncType)
                            {
                                case 1:
                                case 7:
                                    but_pattern_1.IsEnabled = false;
                                    but_pattern_3.IsEnabled = false;
                                    but_pattern_5.IsEnabled = false;
                                    but_pattern_6.IsEnabled = false;
                                    but_pattern_7.IsEnabled = false;
                                    break;

                                case 2:
                                case 3:
                                    but_pattern_3.IsEnabled = false;
                                    but_pattern_5.IsEnabled = false;
                                    but_pattern_6.IsEnabled = false;
                                    but_pattern_7.IsEnabled = false;
                                    break;
                            }
                        }

                        // Area21_1 and Area23_1 become the calibration zone, show the strip grid
                        // and hide the white button. For LedFuncType 1, 2, 3 or 7, pattern 3 is
                        // the only one left enabled among 1, 3, 5, 6 and 7.
                        if ((Area_But_Array[i].Name.CompareTo("Area21_1") == 0) || (Area_But_Array[i].Name.CompareTo("Area23_1") == 0))
                        {

                            Led_Fun.Calibration_Zone = Area_index;
                            Strip_Set_Grid.Visibility = Visibility.Visible;
                            But_White.Visibility = Visibility.Hidden;

                            switch (Led_Fun.LEd_Layout.LedFuncType)
                            {
                                case 2:
                                case 3:
                                case 7:
                                case 1:
                                    but_pattern_3.IsEnabled = true;
                                    but_pattern_1.IsEnabled = false;
                                    but_pattern_5.IsEnabled = false;
                                    but_pattern_6.IsEnabled = false;
                                    but_pattern_7.IsEnabled = false;
                                    break;

                            }


                            
                        }

                        // Strip-type zones. Each of these names marks the clicked index as
                        // Led_Fun.Calibration_Zone and shows the strip grid. The nested checks
                        // below then choose between the digital pattern group, the Area2_1 special
                        // case and the plain white button.
                        if ((Area_But_Array[i].Name.CompareTo("Area2_1") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area4_1") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area10_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area10_9") == 0) ||

                            (Area_But_Array[i].Name.CompareTo("Area8_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area8_5") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area8_7") == 0) ||

                            (Area_But_Array[i].Name.CompareTo("Area7_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area7_5") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area7_7") == 0) ||

                            (Area_But_Array[i].Name.CompareTo("Area81_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area81_5") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area81_7") == 0) ||

                            (Area_But_Array[i].Name.CompareTo("Area5_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area5_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area5_4_1_LED") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area51_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area51_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area51_4_1_LED") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area52_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area52_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area52_4_1_LED") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area6_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area6_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area6_4_1_LED") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area3_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area3_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area3_4_1_LED") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area31_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area31_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area31_4_1_LED") == 0) ||

                            (Area_But_Array[i].Name.CompareTo("Area94_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area94_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area94_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area94_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area941_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area941_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area941_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area941_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area942_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area942_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area942_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area942_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area943_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area943_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area943_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area943_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area95_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area95_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area95_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area95_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area951_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area951_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area951_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area951_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area96_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area96_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area96_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area96_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area97_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area97_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area97_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area97_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area971_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area971_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area971_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area971_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area98_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area98_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area98_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area98_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area981_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area981_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area981_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area981_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area99_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area99_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area99_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area99_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area991_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area991_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area991_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area991_8") == 0) ||

                            (Area_But_Array[i].Name.CompareTo("Area61_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area61_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area61_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area61_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area41_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area41_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area41_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area41_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area42_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area42_7") == 0) ||

                            (Area_But_Array[i].Name.CompareTo("Area71_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area71_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area71_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area62_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area62_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area62_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area63_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area63_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area63_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area101_8") == 0) || (Area_But_Array[i].Name.CompareTo("Area101_8_1_LED") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area65_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area65_4_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area65_5") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area65_5_1_LED") == 0) || (Area_But_Array[i].Name.CompareTo("Area101_4") == 0) || (Area_But_Array[i].Name.CompareTo("Area101_4_1_LED") == 0))
                        {
                            Led_Fun.Calibration_Zone = Area_index;
                            Strip_Set_Grid.Visibility = Visibility.Visible;
                            // Here i equals Area_index, so the white button's background reflects
                            // the Enabled_White flag stored in the clicked area's pattern.
                            Set_White_but_BG(Area_info[i].Pattern_info.Enabled_White);

                            // A subset of the strip zones, mostly names ending in _7 or _8, shows
                            // the digital pattern group. Patterns 8 to 11 and 13 to 19 are
                            // enabled, 12 and 20 are disabled, and the white button is hidden.
                            // Area71_7 is not in this list but gets the same treatment in its own
                            // branch below.
                            if ((Area_But_Array[i].Name.CompareTo("Area8_7") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area7_7") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area81_7") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area5_7") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area51_7") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area52_7") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area6_7") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area3_7") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area31_7") == 0) ||

                            (Area_But_Array[i].Name.CompareTo("Area94_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area94_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area941_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area941_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area942_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area942_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area943_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area943_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area95_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area95_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area951_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area951_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area96_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area96_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area97_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area97_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area971_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area971_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area98_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area98_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area981_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area981_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area99_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area99_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area991_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area991_8") == 0) ||

                            (Area_But_Array[i].Name.CompareTo("Area61_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area61_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area41_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area41_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area42_7") == 0) ||

                            (Area_But_Array[i].Name.CompareTo("Area71_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area62_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area62_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area63_7") == 0) || (Area_But_Array[i].Name.CompareTo("Area63_8") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area65_5") == 0) || (Area_But_Array[i].Name.CompareTo("Area65_5_1_LED") == 0) ||
                            (Area_But_Array[i].Name.CompareTo("Area101_8") == 0) || (Area_But_Array[i].Name.CompareTo("Area101_8_1_LED") == 0))
                            {
                                Show_Digital_Pattern();
                                but_pattern_8.IsEnabled = true;
                                but_pattern_9.IsEnabled = true;

                                but_pattern_10.IsEnabled = true;

                                but_pattern_11.IsEnabled = true;
                                but_pattern_12.IsEnabled = false;
                                but_pattern_13.IsEnabled = true;
                                but_pattern_14.IsEnabled = true;
                                but_pattern_15.IsEnabled = true;
                                but_pattern_16.IsEnabled = true;
                                but_pattern_17.IsEnabled = true;
                                but_pattern_18.IsEnabled = true;
                                but_pattern_19.IsEnabled = true;
                                but_pattern_20.IsEnabled = false;
                                Strip_Set_Grid.Visibility = Visibility.Visible;
                                But_White.Visibility = Visibility.Hidden;
                            }

                            else if (Area_But_Array[i].Name.CompareTo("Area2_1") == 0)
                            {
                                // For Area2_1, only LedFuncType 9 changes anything: it collapses
                                // the white button and leaves pattern 3 as the only one enabled
                                // among 1, 3, 5, 6 and 7. For any other type this branch does
                                // nothing, so But_White keeps whatever visibility it already had.
                                switch (Led_Fun.LEd_Layout.LedFuncType)
                                {
                                    case 9:

                                        But_White.Visibility = Visibility.Collapsed;
                                        but_pattern_1.IsEnabled = false;
                                        but_pattern_3.IsEnabled = true;
                                        but_pattern_5.IsEnabled = false;
                                        but_pattern_6.IsEnabled = false;
                                        but_pattern_7.IsEnabled = false;

                                        break;

                                }


                            }
                            else if (Area_But_Array[i].Name.CompareTo("Area71_7") == 0)
                            {
                                // Same button set as the digital branch above: 8 to 11 and 13 to
                                // 19 enabled, 12 and 20 disabled, and the white button hidden.
                                Show_Digital_Pattern();
                                but_pattern_8.IsEnabled = true;
                                but_pattern_9.IsEnabled = true;

                                but_pattern_10.IsEnabled = true;

                                but_pattern_11.IsEnabled = true;
                                but_pattern_12.IsEnabled = false;
                                but_pattern_13.IsEnabled = true;
                                but_pattern_14.IsEnabled = true;
                                but_pattern_15.IsEnabled = true;
                                but_pattern_16.IsEnabled = true;
                                but_pattern_17.IsEnabled = true;
                                but_pattern_18.IsEnabled = true;
                                but_pattern_19.IsEnabled = true;
                                but_pattern_20.IsEnabled = false;
                                Strip_Set_Grid.Visibility = Visibility.Visible;
                                But_White.Visibility = Visibility.Hidden;
                            }

                            else
                            {
                                // Every strip zone not caught by the digital list, Area2_1 or
                                // Area71_7 shows the white button.
                                But_White.Visibility = Visibility.Visible;
                            }

                        }

                        // The _6 zones show a narrower digital set, with only patterns 8, 9, 12
                        // and 17 enabled. These names are not in the strip list above, so the
                        // strip grid stays hidden as set at the start.
                        if ((Area_But_Array[i].Name.CompareTo("Area8_6") == 0) || (Area_But_Array[i].Name.CompareTo("Area7_6") == 0) || (Area_But_Array[i].Name.CompareTo("Area81_6") == 0))
                        {
                            Show_Digital_Pattern();
                            but_pattern_8.IsEnabled = true;
                            but_pattern_9.IsEnabled = true;
                            but_pattern_10.IsEnabled = false;
                            but_pattern_11.IsEnabled = false;
                            but_pattern_12.IsEnabled = true;
                            but_pattern_13.IsEnabled = false;
                            but_pattern_14.IsEnabled = false;
                            but_pattern_15.IsEnabled = false;
                            but_pattern_16.IsEnabled = false;
                            but_pattern_17.IsEnabled = true;
                            but_pattern_18.IsEnabled = false;
                            but_pattern_19.IsEnabled = false;
                            but_pattern_20.IsEnabled = false;
                        }

                        // On-board LED zones have pattern 0 switched off. When Check_No_Mcu_LED is
                        // true, pattern 0 is turned back on and becomes the only one enabled among
                        // patterns 0, 1, 3, 5, 6 and 7. All other zones except Area21_0 and
                        // Area22_0 get pattern 0 enabled here.
                        if ((Area_But_Array[i].Name.CompareTo("Area4_0") == 0) ||
                           (Area_But_Array[i].Name.CompareTo("Area4_0_1_LED") == 0) ||
                           (Area_But_Array[i].Name.CompareTo("Area4_0_2_LED") == 0) ||
                           (Area_But_Array[i].Name.CompareTo("Area4_0_3_LED") == 0) ||

                           (Area_But_Array[i].Name.CompareTo("Area2_0") == 0) ||
                           (Area_But_Array[i].Name.CompareTo("Area2_0_1_LED") == 0) ||
                           (Area_But_Array[i].Name.CompareTo("Area2_0_2_LED") == 0) ||
                           (Area_But_Array[i].Name.CompareTo("Area2_0_3_LED") == 0) ||
                           (Area_But_Array[i].Name.CompareTo("Area2_0_4_LED") == 0) ||
                           (Area_But_Array[i].Name.CompareTo("Area2_0_5_LED") == 0))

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
                        else if ((Area_But_Array[i].Name.CompareTo("Area21_0") != 0) && (Area_But_Array[i].Name.CompareTo("Area22_0") != 0))
                        {
                            but_pattern_0.IsEnabled = true;
                        }     
                      
                        // Pattern 7 follows the layout's flash-support flag. This overrides every
                        // earlier setting of pattern 7 for the clicked area, including those made
                        // by the LedFuncType switches.
                        if (Led_Fun.LEd_Layout.bDFlashSupport)
                        {
                            but_pattern_7.IsEnabled = true;
                        }
                        else
                        {
                            but_pattern_7.IsEnabled = false;
                        }
                        // Full opacity marks the selected area, while the else branch dims all the
                        // others.
                        Area_But_Array[i].Opacity = 1;
                    }
                    else
                    {
                        Area_But_Array[i].Opacity = 0.5;
                    }

                }

            }

            // The pattern list is shown first with no argument and then recolored by
            // Patch_Pattern_Color. Only after that is it shown with the area's stored pattern
            // info. Org_Pattern_index keeps the selection that results from this last call.
            Pattern_Comb_Control.Show_Pattern();
            Patch_Pattern_Color();

            Pattern_Comb_Control.Show_Pattern(Area_info[Area_index].Pattern_info);
            Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
            Set_Color_Panel(Area_index);
            Show_Adv_Color_Panel();
            // The wait message stays visible until Display_Msg(0) is called. If the grid is
            // already visible, this call does nothing.
            Display_Msg(1);
            // Sends the selected area's settings with no extension-area info. Area_index_num
            // equals Area_index here because it was assigned at the top.
            Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]),null);
        }
        /// <summary>
        /// Sel 0 fades Waitmsg_Grid out, from opacity 1 to 0, with a duration argument of 500, and
        /// ends as Hidden. Any other value fades it in, from 0 to 1, with a duration argument of
        /// 100, and ends as Visible. The visibility checks mean a repeated call with the same Sel
        /// does not restart the animation. Both calls pass Ami_Cmp as the completion argument.
        /// </summary>
        private void Display_Msg(int Sel)
        {

            if (Sel == 0)
            {
                if (Waitmsg_Grid.Visibility != Visibility.Hidden)
                {
                    UIeffect_Obj.Animation_Opacity(Waitmsg_Grid, 500, 1, 0, Visibility.Hidden, Ami_Cmp);
                }
            }
            else
            {
                if (Waitmsg_Grid.Visibility != Visibility.Visible)
                {
                    UIeffect_Obj.Animation_Opacity(Waitmsg_Grid, 100, 0, 1, Visibility.Visible, Ami_Cmp);

                }

            }

        }

        /// <summary>
        /// Set_Speed_Flag is raised before the mode switch, so it is set even when Current_Mode
        /// matches no case and nothing else changes.
        /// </summary>
        private void On_Sel_Speed(int Value)
        {
            Display_Msg(1);

            Led_Fun.Set_Speed_Flag = true;
            switch (Led_Fun.Current_Mode)
            {

                // Modes 0 and 2 share this path. Speed goes to Led_Fun.Speed, the easy-pattern
                // color key is rebuilt, and Set_Current_SP_Bri receives 1, while the brightness
                // handler passes 0.
                case 0://Easy Mode
                case 2:
                    Led_Fun.Speed = Value;
                    Led_Fun.Set_Easy_Pattern_color_Key();
                    Led_Fun.Set_Current_SP_Bri(1);
                    break;

                case 1://Adv Mode

                    // Both Sel_Pattern_Item.Speed and the first button argument get the value. The
                    // change is flagged as unsaved, and the reset and save buttons are enabled.
                    Sel_Pattern_Item.Speed = Value;
                    Sel_Pattern_Item.But_Args[0].Speed = Value;
                    needSaved = true;
                    but_reset.IsEnabled = true;
                    but_save.IsEnabled = true;
                    // Sel_Led_Leyout 0 targets the main area at Area_index_num. Any other value
                    // targets ExtArea_info at Ext_Area_index_num and applies with null main-area
                    // info.
                    if (Sel_Led_Leyout == 0)
                    {
                        Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                        Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
                    }
                    else
                    {
                        ExtArea_info[Ext_Area_index_num].Pattern_info = Sel_Pattern_Item;
                        Pattern_Comb_Control.Show_Pattern(ExtArea_info[Ext_Area_index_num].Pattern_info);
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(null), Create_Ext_Apply_Info(ExtArea_info[Ext_Area_index_num]));
                    }
                    break;


            }

        }

        /// <summary>
        /// Fills the seven color swatches with every mix of fully on or off red, green and blue
        /// except black, in the order blue, green, cyan, red, magenta, yellow, white.
        /// </summary>
        private void Set_F_Color()
        {

            F_Color_1.Background = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            F_Color_2.Background = new SolidColorBrush(Color.FromRgb(0, 255, 0));
            F_Color_3.Background = new SolidColorBrush(Color.FromRgb(0, 255, 255));
            F_Color_4.Background = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            F_Color_5.Background = new SolidColorBrush(Color.FromRgb(255, 0, 255));
            F_Color_6.Background = new SolidColorBrush(Color.FromRgb(255, 255, 0));
            F_Color_7.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }

        /// <summary>
        /// Follows the same pattern as On_Sel_Speed but sets Set_Brightness_Flag. Unlike speed,
        /// mode 2 has its own branch: it writes LED_array_Obj.Array_Bri and calls Array_mode_Apply
        /// instead of the easy-mode path.
        /// </summary>
        private void On_Sel_Bri(int Value)
        {
            Display_Msg(1);

            Led_Fun.Set_Brightness_Flag = true;

            switch (Led_Fun.Current_Mode)
            {

                case 0://Easy Mode
                    // Only mode 0 takes this path. Set_Current_SP_Bri gets 0 here, compared with 1
                    // in the speed handler.
                    Led_Fun.Brightness = Value;
                    Led_Fun.Set_Easy_Pattern_color_Key();
                    Led_Fun.Set_Current_SP_Bri(0);
                    break;

                case 1://Adv Mode
                    // Brightness is written to both Sel_Pattern_Item.Bri and the first button
                    // argument, and the item is then stored in the main or extension area chosen
                    // by Sel_Led_Leyout.
                    Sel_Pattern_Item.Bri = Value;
                    Sel_Pattern_Item.But_Args[0].Bri = Value;
                    needSaved = true;
                    but_reset.IsEnabled = true;
                    but_save.IsEnabled = true;
                    if (Sel_Led_Leyout == 0)
                    {
                        Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                        Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
                    }
                    else
                    {
                        ExtArea_info[Ext_Area_index_num].Pattern_info = Sel_Pattern_Item;
                        Pattern_Comb_Control.Show_Pattern(ExtArea_info[Ext_Area_index_num].Pattern_info);
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(null), Create_Ext_Apply_Info(ExtArea_info[Ext_Area_index_num]));
                    }
                    break;

                case 2:
                    Led_Fun.LED_array_Obj.Array_Bri = Value;
                    Led_Fun.Array_mode_Apply();
                    break;

            }

        }

        /// <summary>
        /// Runs only when Check_No_Mcu_LED is true. Every pattern item of Type 0 or 1 then gets
        /// yellow, both as the integer color in its first button argument and as its background
        /// brush. When the check is false the list is left unchanged. In Arae_But_Click this runs
        /// between the two Show_Pattern calls.
        /// </summary>
        private void Patch_Pattern_Color()
        {
            if (Led_Fun.Check_No_Mcu_LED()) {
                Color Color_Yellow = Colors.Yellow;
                foreach (var Item in Pattern_Comb_Control.Pattern_Items) {
                    if ((Item.Type == 0) ||(Item.Type==1))
                    {
                        Item.But_Args[0].Color = CommUI.Color_To_Int(Color_Yellow);
                        Item.Bg_Brush_Solid.Color = Color_Yellow;
                    }
                }
            }

        }

        /// <summary>
        /// The picked color is rebuilt from the wheel's R, G and B through Color.FromRgb, so any
        /// alpha in the wheel selection is replaced by full opacity. Each mode branch shows the
        /// wait message itself; a mode with no case does nothing.
        /// </summary>
        private void On_Sel_Color()
        {
            
            switch (Led_Fun.Current_Mode)
            {
                case 0://Easy Mode
                    Display_Msg(1);
                    // In mode 0 the color becomes Current_Easy_Color, the key is rebuilt, and
                    // Set_Current_Ezmode is called with false.
                    Led_Fun.Current_Easy_Color = Color.FromRgb(Color_wheel_Obj.Selected_Color.Color.R, Color_wheel_Obj.Selected_Color.Color.G, Color_wheel_Obj.Selected_Color.Color.B);
                    Led_Fun.Set_Easy_Pattern_color_Key();
                    Led_Fun.Set_Current_Ezmode(false);
                    break;

                case 1://Adv Mode
                    Display_Msg(1);
                    Color Sel_Color = Color.FromRgb(Color_wheel_Obj.Selected_Color.Color.R, Color_wheel_Obj.Selected_Color.Color.G, Color_wheel_Obj.Selected_Color.Color.B);
                    if (Sel_Led_Leyout == 0)
                    {
                        // Org_Pattern_index is captured before the pattern is redrawn, so it holds
                        // the list selection from before this color change.
                        Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
                        switch (Area_info[Area_index_num].Pattern_info.Type)
                        {
                            // Pattern type 7 stores the color as Adv_SceButParam.Start_Color and
                            // repaints the script bar. It does not write the color into the
                            // pattern's But_Args or brush, unlike every other type.
                            case 7:
                                Adv_SceButParam.Start_Color = Sel_Color;
                                Script_Bar_Control.RePaintBut(Adv_SceButParam);
                                Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                                Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                                // Platforms 1, 2 and 3 refresh the area buttons with
                                // Set_area_but_X299 and Led_Fun.Area_ID. Every other platform uses
                                // Set_area_but with the area count.
                                if ((Led_Fun.LEd_Layout.Platform_ID == 1) || (Led_Fun.LEd_Layout.Platform_ID == 2) || (Led_Fun.LEd_Layout.Platform_ID == 3))
                                    Set_area_but_X299(Area_index_num, Led_Fun.Area_ID);
                                else
                                    Set_area_but(Area_index_num, Area_info.Count);
                                break;

                            default:
                                Sel_Pattern_Item.But_Args[0].Color = CommUI.Color_To_Int(Sel_Color);
                                Sel_Pattern_Item.Bg_Brush_Solid.Color = Sel_Color;
                                Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                                Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                                if ((Led_Fun.LEd_Layout.Platform_ID == 1) || (Led_Fun.LEd_Layout.Platform_ID == 2) || (Led_Fun.LEd_Layout.Platform_ID == 3))
                                    Set_area_but_X299(Area_index_num, Led_Fun.Area_ID);
                                else
                                    Set_area_but(Area_index_num, Area_info.Count);
                                break;
                        }

                        needSaved = true;
                        but_reset.IsEnabled = true;
                        but_save.IsEnabled = true;
                        // Write_Reg runs before the apply call in both layout branches.
                        Write_Reg();
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
                    }
                    else
                    {
                        Org_Pattern_index = Pattern_Comb_Control.SelectedIndex ;
                        // For extension areas the color goes into the first button argument and
                        // the brush. The item is then stored in Led_Fun.LEd_Layout.Ext_Led_Array,
                        // where the speed and brightness handlers use ExtArea_info instead, and
                        // applied with null main-area info.
                        Sel_Pattern_Item.But_Args[0].Color = CommUI.Color_To_Int(Sel_Color);
                        Sel_Pattern_Item.Bg_Brush_Solid.Color =Sel_Color;
                        Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                        Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].Ext_Area.Pattern_info=Sel_Pattern_Item;
                        needSaved = true;
                        but_reset.IsEnabled = true;
                        but_save.IsEnabled = true;
                        Write_Reg();
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(null),  Create_Ext_Apply_Info(Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].Ext_Area));
                    }

                    break;

                case 2:

                    {
                       
                        Display_Msg(1);
                        System.Windows.Media.Color Sel_Color_Net = System.Windows.Media.Color.FromRgb(Color_wheel_Obj.Selected_Color.Color.R, Color_wheel_Obj.Selected_Color.Color.G, Color_wheel_Obj.Selected_Color.Color.B);
                        // In mode 2 the color goes to FR when Fr_But is checked, otherwise to BR
                        // when Br_But is checked, and the checked button's background shows it. If
                        // neither is checked, no value changes, but Array_mode_Apply still runs.
                        if (Fr_But.IsChecked == true)
                        {
                            Led_Fun.LED_array_Obj.FR = CommUI.Color_To_Int(Sel_Color_Net);                            
                            Fr_But.Background = new SolidColorBrush(Sel_Color_Net);
                        }
                        else if (Br_But.IsChecked == true)
                        {
                            Led_Fun.LED_array_Obj.BR = CommUI.Color_To_Int(Sel_Color_Net);
                            Br_But.Background = new SolidColorBrush(Sel_Color_Net);
                           
                        }
                      
                        Led_Fun.Array_mode_Apply();
                        
                    }

                    break;

            }

        }
    }
}
