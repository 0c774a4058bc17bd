/*
 * Turns a pattern code into a selection in Pattern_Comb_Control, a combo box on MainWindow. Most
 * codes select a fixed entry. Code 19 also animates ExtSettingGrid into view and Sen_Pat_Grid out
 * of view. It then sets which colour-related grids are visible according to Sel_Led_Leyout, and
 * takes the combo entry from the pattern type already stored for the current area. For that case
 * Area_info and Area_index_num, or ExtArea_info and Ext_Area_index_num, must be filled and in
 * range before the call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;

using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

using System.IO.Ports;

using System.Net.Sockets;



using SelLedCommon = CalbeVex.CommUI;

namespace SelLedV2
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// The method only writes SelectedIndex and panel visibility. Codes with no case, such as
        /// 7, 8, negatives or anything above 28, leave the combo box and the panels exactly as they
        /// were.
        /// </summary>
        private void Set_Adv_Color_Panel(int P_Sel)
        {
            switch (P_Sel)
            {
                // Codes 0 to 6 are not in combo order. Code 3 selects entry 0, 4 selects 1, 1
                // selects 2, 5 selects 4, 6 selects 5 and 0 selects 6.
                case 0:
                    Pattern_Comb_Control.SelectedIndex = 6;
                    break;

                case 1:
                    Pattern_Comb_Control.SelectedIndex = 2;
                    break;

                // Three codes share entry 3, so the code that was passed in cannot be recovered
                // from the selected index alone.
                case 2:
                case 22:
                case 28:
                    Pattern_Comb_Control.SelectedIndex = 3;
                    break;

                case 3:
                    Pattern_Comb_Control.SelectedIndex = 0;
                    break;

                case 4:
                    Pattern_Comb_Control.SelectedIndex = 1;
                    break;

                case 5:
                    Pattern_Comb_Control.SelectedIndex = 4;
                    break;

                case 6:
                    Pattern_Comb_Control.SelectedIndex = 5;
                    break;

                // Codes 9 to 18 follow a fixed offset of two. For example, code 13 selects entry
                // 11 and code 18 selects entry 16.
                case 9:
                    Pattern_Comb_Control.SelectedIndex = 7;
                    break;

                case 10:
                    Pattern_Comb_Control.SelectedIndex = 8;
                    break;

                case 11:
                    Pattern_Comb_Control.SelectedIndex = 9;
                    break;

                case 12:
                    Pattern_Comb_Control.SelectedIndex = 10;
                    break;

                case 13:
                    Pattern_Comb_Control.SelectedIndex = 11;
                    break;

                case 14:
                    Pattern_Comb_Control.SelectedIndex = 12;
                    break;

                case 15:
                    Pattern_Comb_Control.SelectedIndex = 13;
                    break;

                case 16:
                    Pattern_Comb_Control.SelectedIndex = 14;
                    break;

                case 17:
                    Pattern_Comb_Control.SelectedIndex = 15;
                    break;

                case 18:
                    Pattern_Comb_Control.SelectedIndex = 16;
                    break;

                case 19:

                    // Both transitions use a TimeSpan built from days, hours, minutes, seconds and
                    // milliseconds, so each runs for 100 milliseconds.
                    SelLedCommon.Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    SelLedCommon.Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));

                    // Layout 0 also shows Bri_Grid and SP_Grid. Any other layout value hides them.
                    // In both branches Color_Grid is shown and Color_Sel_Canvas is enabled.
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;

                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;

                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }

                    // For the custom effect the combo entry comes from the stored pattern type of
                    // the zone (layout 0) or of the selected device, not from P_Sel. Type 12 selects 9 and type 21 selects 18, an offset of
                    // three. Types 6 to 11 and any unlisted type, including values below 6, fall
                    // to 8.
                    switch( (Sel_Led_Leyout == 0 ? Area_info[Area_index_num] : ExtArea_info[Ext_Area_index_num]).Pattern_info.Type)
                    {
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        // The default label shares this block with types 6 to 11, so listing those
                        // types does not change the result.
                        default:
                            Pattern_Comb_Control.SelectedIndex = 8;
                            break;

                        case 12:
                            Pattern_Comb_Control.SelectedIndex = 9;
                            break;

                        case 13:
                            Pattern_Comb_Control.SelectedIndex = 10;
                            break;

                        case 14:
                            Pattern_Comb_Control.SelectedIndex = 11;
                            break;

                        case 15:
                            Pattern_Comb_Control.SelectedIndex = 12;
                            break;

                        case 16:
                            Pattern_Comb_Control.SelectedIndex = 13;
                            break;

                        case 17:
                            Pattern_Comb_Control.SelectedIndex = 14;
                            break;

                        case 18:
                            Pattern_Comb_Control.SelectedIndex = 15;
                            break;

                        case 19:
                            Pattern_Comb_Control.SelectedIndex = 16;
                            break;

                        case 20:
                            Pattern_Comb_Control.SelectedIndex = 17;
                            break;

                        case 21:
                            Pattern_Comb_Control.SelectedIndex = 18;
                            break;

                    }

                    // This is the only code whose combo entry depends on stored data rather than
                    // on P_Sel itself. The break ends the outer case after the inner switch.
                    break;

                // Codes 20 and 21 select entries 17 and 18. These are the same entries that stored
                // types 20 and 21 select under code 19.
                case 20:
                    Pattern_Comb_Control.SelectedIndex = 17;
                    break;

                case 21:
                    Pattern_Comb_Control.SelectedIndex = 18;
                    break;

                // Codes 23 to 27 follow an offset of four. For example, code 25 selects entry 21.
                // Entry 23, chosen by code 27, is the highest index this method ever sets.
                case 23:
                    Pattern_Comb_Control.SelectedIndex = 19;
                    break;

                case 24:
                    Pattern_Comb_Control.SelectedIndex = 20;
                    break;

                case 25:
                    Pattern_Comb_Control.SelectedIndex = 21;
                    break;

                case 26:
                    Pattern_Comb_Control.SelectedIndex = 22;
                    break;

                case 27:
                    Pattern_Comb_Control.SelectedIndex = 23;
                    break;


            }
        }

    }
}
