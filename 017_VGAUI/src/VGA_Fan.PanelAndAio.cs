/*
 * Part of a WPF panel for fans and all-in-one coolers: it reacts to the hardware checkbox, drags a
 * selection rectangle over device area 8, lays out the fan selectors, and keeps the mode combo and
 * three color buttons in step with the host. The host pushes state in through Set_Panel_Args,
 * Set_AIO_Fan and Set_Fan_Comb. User actions are reported back through the ButClick_Fun callback
 * with an integer code. Send_to_UI rebuilds an AIO_Panel_struct from the controls and reads
 * disp_mode from Org_Struct, so it reflects the last Set_Panel_Args call. Sel_BG_But, which
 * color_click sets, decides which button Set_Panel_color repaints.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace VGAUI
{
    /// <summary>
    /// Interaction logic for VGA_Fan.xaml
    /// </summary>
    public partial class VGA_Fan : UserControl
    {
        #region 設定 HW 啟動
        /// <summary>
        /// The handler rereads IsChecked instead of assuming the box is checked. IsChecked is a
        /// nullable bool, so an indeterminate (null) state counts as off and sends 0x00.
        /// </summary>
        private void HW_check_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            if (HW_check_checkbox.IsChecked == true)
            {
                Set_HW_Check(0x01);
            }
            else
            {
                Set_HW_Check(0x00);
            }

            // The host is told after the value is stored, with HW_Check as the argument and code
            // 7. If no callback is registered, the null-conditional call does nothing.
            ButClick_Fun?.Invoke(HW_Check, 7);
        }
        #endregion
        #region 定義 Device 區選單
        /// <summary>
        /// There are two behaviours. While the left button is held and the pointer has left
        /// Start_point, the rubber-band rectangle Mouse_area_8 is resized through
        /// Select_Area_Mouse_Move. Otherwise this is only hover, and the cursor becomes a hand over
        /// a selectable Area8_ element. Nothing happens while Is_SelectedAbled is false.
        /// </summary>
        private void Device_Area_MouseMove_8(object sender, MouseEventArgs e)
        {
            if (!Is_SelectedAbled())
                return;

            Point point = e.GetPosition(VGA_Device_Area_8);

            // Comparing against Start_point means a press without movement does not start a drag.
            // Such a press then reaches the button-up handler with a zero-size rectangle and is
            // treated as a click.
            if (e.LeftButton == MouseButtonState.Pressed && point != Start_point)
            {
                Select_Area_Mouse_Move(point, "Area8_", Mouse_area_8, false);
            }
            else
            {
                if (Check_Mouse_Area("Area8_", point, false))
                    this.Cursor = Cursors.Hand;
                else
                    this.Cursor = Cursors.Arrow;
            }
        }
        /// <summary>
        /// Devices Area
        /// </summary>

        private void Device_Area_MouseLeftButtonDown_8(object sender, MouseButtonEventArgs e)
        {
            if (!Is_SelectedAbled())
                return;

            // The rectangle is anchored at the press point with zero size. Start_point is also
            // what MouseMove compares against to tell a drag from a still press.
            Start_point = e.GetPosition(VGA_Device_Area_8);
            Canvas.SetLeft(Mouse_area_8, Start_point.X);
            Canvas.SetTop(Mouse_area_8, Start_point.Y);
            Mouse_area_8.Width = 0;
            Mouse_area_8.Height = 0;

        }

        private void Device_Area_MouseLeftButtonUp_8(object sender, MouseButtonEventArgs e)
        {
            if (!Is_SelectedAbled())
                return;

            // The rectangle's bounds are copied into Select_Area before the lines below shrink it
            // to zero.
            Select_Area.X = Canvas.GetLeft(Mouse_area_8);
            Select_Area.Y = Canvas.GetTop(Mouse_area_8);
            Select_Area.Width = Mouse_area_8.Width;
            Select_Area.Height = Mouse_area_8.Height;

            // Zero width and zero height mean a click without a drag. Set_select_but is called on
            // Area8_ with both flags false. When Have_Select is false, Set_Area_Info is also
            // applied to all Area8_ entries.
            if (Select_Area.Width == 0 && Select_Area.Height == 0)
            {
                Set_select_but("Area8_", false, false);
                if(!Have_Select)
                    Set_Area_Info(Set_info_selection.all, "Area8_", true);
            }

            // The rectangle shrinks back to zero so it disappears and the next press starts clean.
            Mouse_area_8.Width = 0;
            Mouse_area_8.Height = 0;
            // Code 9 is sent for both clicks and drags, with the original sender.
            if (ButClick_Fun != null)
            {
                ButClick_Fun(sender, 9);
            }
        }

        /// <summary>
        /// Leaving the area stores the rectangle's last bounds in Select_Area and shrinks it, like
        /// a button release. It does not run the click handling, and it does not notify the host.
        /// </summary>
        private void Device_Area_MouseLeave_8(object sender, MouseEventArgs e)
        {
            if (!Is_SelectedAbled())
                return;

            Select_Area.X = Canvas.GetLeft(Mouse_area_8);
            Select_Area.Y = Canvas.GetTop(Mouse_area_8);
            Select_Area.Width = Mouse_area_8.Width;
            Select_Area.Height = Mouse_area_8.Height;

            Mouse_area_8.Width = 0;
            Mouse_area_8.Height = 0;
        }

        #endregion

        #region Set Cmd

        /// <summary>
        /// Rebuilds the fan-count combo with the entries "1" to "8". The handler is detached around
        /// Clear and the SelectedIndex assignment, so the rebuild does not fire
        /// Fan_Number_Comb_SelectionChanged and echo a change back to the host. Select_index is
        /// zero-based: a Fan_Count of 3 passed as 2 shows "3".
        /// </summary>
        public void Set_Fan_Comb(int Select_index)
        {
            Fan_Number_Comb.SelectionChanged -= Fan_Number_Comb_SelectionChanged;
            Fan_Number_Comb.Items.Clear();
            Fan_Number_Comb.Items.Add("1");
            Fan_Number_Comb.Items.Add("2");
            Fan_Number_Comb.Items.Add("3");
            Fan_Number_Comb.Items.Add("4");
            Fan_Number_Comb.Items.Add("5");
            Fan_Number_Comb.Items.Add("6");
            Fan_Number_Comb.Items.Add("7");
            Fan_Number_Comb.Items.Add("8");
            Fan_Number_Comb.SelectedIndex = Select_index;
            Fan_Number_Comb.SelectionChanged += Fan_Number_Comb_SelectionChanged;
        }

        /// <summary>
        /// Reports the one-based fan count (SelectedIndex + 1) with a pattern-type code that
        /// depends on Sel_Device. For example, choosing the first entry on AIOV2EX calls
        /// ButClick_Fun(1, PatternType_DDR4). Any other Sel_Device value sends nothing.
        /// </summary>
        private void Fan_Number_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ButClick_Fun != null)
            {
                switch (Sel_Device)
                {
                    case Click_selection.AIOV2H:
                        ButClick_Fun(Fan_Number_Comb.SelectedIndex + 1,PatternType_DDR1);
                        break;
                    case Click_selection.AIOV2EX:
                        ButClick_Fun(Fan_Number_Comb.SelectedIndex + 1, PatternType_DDR4);
                        break;
                    case Click_selection.LIQUID_V2:
                        ButClick_Fun(Fan_Number_Comb.SelectedIndex + 1, PatternType_DDR2);
                        break;
                }
            }

        }
        /// <summary>
        /// Loads a panel state from the host. All three color buttons return to full opacity, and
        /// the buttons are painted from c1 to c3. The one-based mode is converted to a combo index,
        /// and the struct is stored in Org_Struct before strokes and layout are refreshed.
        /// </summary>
        public void Set_Panel_Args(AIO_Panel_struct Set_Args)
        {
            but_color1.Opacity = 1.0;
            but_color2.Opacity = 1.0;
            but_color3.Opacity = 1.0;

            if (Sel_Device == Click_selection.LIQUID)
            {
                but_color1.Background = new SolidColorBrush(Set_Args.c1);
                but_color2.Background = new SolidColorBrush(Set_Args.c2);
                but_color3.Background = new SolidColorBrush(Set_Args.c3);
                // The handler is detached so that this programmatic selection does not run
                // mode_comb_SelectionChanged.
                mode_comb.SelectionChanged -= mode_comb_SelectionChanged;
                mode_comb.SelectedIndex = Set_Args.mode - 1;
                mode_comb.SelectionChanged += mode_comb_SelectionChanged;
            }
            else
            {
                // For non-LIQUID devices in mode 4, c1 and c2 are shown swapped, and Send_to_UI
                // swaps them back. Example: mode 4 with c1 red and c2 blue paints button 1 blue
                // and button 2 red. Send_to_UI then reads button 2 (red) into c1, so the values
                // survive the round trip.
                if (Set_Args.mode == 4)
                {
                    but_color1.Background = new SolidColorBrush(Set_Args.c2);
                    but_color2.Background = new SolidColorBrush(Set_Args.c1);
                    but_color3.Background = new SolidColorBrush(Set_Args.c3);
                }
                else
                {
                    but_color1.Background = new SolidColorBrush(Set_Args.c1);
                    but_color2.Background = new SolidColorBrush(Set_Args.c2);
                    but_color3.Background = new SolidColorBrush(Set_Args.c3);
                }
                mode_comb.SelectionChanged -= mode_comb_SelectionChanged;
                mode_comb.SelectedIndex = Set_Args.mode - 1;
                mode_comb.SelectionChanged += mode_comb_SelectionChanged;
            }
            // Org_Struct must be stored here, because Send_to_UI later copies disp_mode from it.
            Org_Struct = Set_Args;
            Set_stroke();
            // The layout receives the zero-based mode, the same index just given to the combo,
            // together with disp_mode.
            Set_Panel_Layout(Set_Args.mode - 1, Set_Args.disp_mode);
        }
        /// <summary>
        /// Repaints the color button last clicked, held in Sel_BG_But by color_click, so a button
        /// must have been chosen first. The state is then sent with Fun_Sel 2 and a null sender, so
        /// Sel_Color falls back to c1.
        /// </summary>
        public void Set_Panel_color(Color C1)
        {
            Sel_BG_But.Background = new SolidColorBrush(C1);
            Set_stroke();
            Send_to_UI(null, 2);
        }
        /// <summary>
        /// Places the eight Area9 selectors and their LED markers for a fan layout. Fan_number 2, 4
        /// and 6 share one coordinate set, the aio_2_Fans image and collapsed per-LED markers.
        /// Fan_number 3, 5 and 7 share another set, the aio_3_Fans image and visible markers.
        /// Vga_Grid_9 is shown only for 2 and 3, and Area9_8 only for 4 and 5. Fan_Count is
        /// one-based and becomes the combo index.
        /// </summary>
        public void Set_AIO_Fan(int Fan_number,int Fan_Count)
        {
            switch (Fan_number)
            {
                case 2:
                    Canvas.SetLeft(Area9_0, 163);
                    Canvas.SetLeft(Area9_1, 134);
                    Canvas.SetLeft(Area9_2, 87);
                    Canvas.SetLeft(Area9_3, 54);
                    Canvas.SetLeft(Area9_4, 52);
                    Canvas.SetLeft(Area9_5, 83);
                    Canvas.SetLeft(Area9_6, 130);
                    Canvas.SetLeft(Area9_7, 164);

                    Canvas.SetLeft(Area9_0_LED, 339);
                    Canvas.SetLeft(Area9_1_LED, 311);
                    Canvas.SetLeft(Area9_2_LED, 264);
                    Canvas.SetLeft(Area9_3_LED, 230);
                    Canvas.SetLeft(Area9_4_LED, 227);
                    Canvas.SetLeft(Area9_5_LED, 261);
                    Canvas.SetLeft(Area9_6_LED, 307);
                    Canvas.SetLeft(Area9_7_LED, 340);

                    Area9_0_LED_0.Visibility = Visibility.Collapsed;
                    Area9_1_LED_1.Visibility = Visibility.Collapsed;
                    Area9_2_LED_2.Visibility = Visibility.Collapsed;
                    Area9_3_LED_3.Visibility = Visibility.Collapsed;
                    Area9_4_LED_4.Visibility = Visibility.Collapsed;
                    Area9_5_LED_5.Visibility = Visibility.Collapsed;
                    Area9_6_LED_6.Visibility = Visibility.Collapsed;
                    Area9_7_LED_7.Visibility = Visibility.Collapsed;

                    AIO_Fan_image.Source = doGetImageSourceFromResource("VGAUI", "image/aio_2_Fans.png");
                    Vga_Grid_9.Visibility = Visibility.Visible;
                    Vga_Grid_9_1.Visibility = Visibility.Visible;
                    // Set_Fan_Comb runs after the layout and refills the combo without firing its
                    // handler. For example, Fan_Count 2 selects index 1, which shows "2".
                    Set_Fan_Comb(Fan_Count - 1);
                    Area9_8.Visibility = Visibility.Collapsed;
                    break;
                // The three-fan layout shifts every selector left, for example Area9_0 from 163 to
                // 117. It also shows the individual LED markers that the two-fan layout collapses.
                case 3:
                    Canvas.SetLeft(Area9_0, 117);
                    Canvas.SetLeft(Area9_1, 85);
                    Canvas.SetLeft(Area9_2, 39);
                    Canvas.SetLeft(Area9_3, 6);
                    Canvas.SetLeft(Area9_4, 3);
                    Canvas.SetLeft(Area9_5, 34);
                    Canvas.SetLeft(Area9_6, 82);
                    Canvas.SetLeft(Area9_7, 116);

                    Canvas.SetLeft(Area9_0_LED, 252);
                    Canvas.SetLeft(Area9_1_LED, 221);
                    Canvas.SetLeft(Area9_2_LED, 174);
                    Canvas.SetLeft(Area9_3_LED, 140);
                    Canvas.SetLeft(Area9_4_LED, 140);
                    Canvas.SetLeft(Area9_5_LED, 172);
                    Canvas.SetLeft(Area9_6_LED, 217);
                    Canvas.SetLeft(Area9_7_LED, 251);


                    Area9_0_LED_0.Visibility = Visibility.Visible;
                    Area9_1_LED_1.Visibility = Visibility.Visible;
                    Area9_2_LED_2.Visibility = Visibility.Visible;
                    Area9_3_LED_3.Visibility = Visibility.Visible;
                    Area9_4_LED_4.Visibility = Visibility.Visible;
                    Area9_5_LED_5.Visibility = Visibility.Visible;
                    Area9_6_LED_6.Visibility = Visibility.Visible;
                    Area9_7_LED_7.Visibility = Visibility.Visible;

                    AIO_Fan_image.Source = doGetImageSourceFromResource("VGAUI", "image/aio_3_Fans.png");
                    Vga_Grid_9.Visibility = Visibility.Visible;
                    Vga_Grid_9_1.Visibility = Visibility.Visible;
                    Set_Fan_Comb(Fan_Count - 1);
                    Area9_8.Visibility = Visibility.Collapsed;
                    break;
                // Same positions and image as case 2, but Vga_Grid_9 is collapsed and Area9_8 is
                // made visible.
                case 4:
                    Canvas.SetLeft(Area9_0, 163);
                    Canvas.SetLeft(Area9_1, 134);
                    Canvas.SetLeft(Area9_2, 87);
                    Canvas.SetLeft(Area9_3, 54);
                    Canvas.SetLeft(Area9_4, 52);
                    Canvas.SetLeft(Area9_5, 83);
                    Canvas.SetLeft(Area9_6, 130);
                    Canvas.SetLeft(Area9_7, 164);

                    Canvas.SetLeft(Area9_0_LED, 339);
                    Canvas.SetLeft(Area9_1_LED, 311);
                    Canvas.SetLeft(Area9_2_LED, 264);
                    Canvas.SetLeft(Area9_3_LED, 230);
                    Canvas.SetLeft(Area9_4_LED, 227);
                    Canvas.SetLeft(Area9_5_LED, 261);
                    Canvas.SetLeft(Area9_6_LED, 307);
                    Canvas.SetLeft(Area9_7_LED, 340);

                    Area9_0_LED_0.Visibility = Visibility.Collapsed;
                    Area9_1_LED_1.Visibility = Visibility.Collapsed;
                    Area9_2_LED_2.Visibility = Visibility.Collapsed;
                    Area9_3_LED_3.Visibility = Visibility.Collapsed;
                    Area9_4_LED_4.Visibility = Visibility.Collapsed;
                    Area9_5_LED_5.Visibility = Visibility.Collapsed;
                    Area9_6_LED_6.Visibility = Visibility.Collapsed;
                    Area9_7_LED_7.Visibility = Visibility.Collapsed;

                    AIO_Fan_image.Source = doGetImageSourceFromResource("VGAUI", "image/aio_2_Fans.png");
                    Vga_Grid_9.Visibility = Visibility.Collapsed;
                    Vga_Grid_9_1.Visibility = Visibility.Visible;
                    Set_Fan_Comb(Fan_Count - 1);
                    Area9_8.Visibility = Visibility.Visible;
                    break;
                // Same positions and image as case 3, but Vga_Grid_9 is collapsed and Area9_8 is
                // made visible.
                case 5:
                    Canvas.SetLeft(Area9_0, 117);
                    Canvas.SetLeft(Area9_1, 85);
                    Canvas.SetLeft(Area9_2, 39);
                    Canvas.SetLeft(Area9_3, 6);
                    Canvas.SetLeft(Area9_4, 3);
                    Canvas.SetLeft(Area9_5, 34);
                    Canvas.SetLeft(Area9_6, 82);
                    Canvas.SetLeft(Area9_7, 116);

                    Canvas.SetLeft(Area9_0_LED, 252);
                    Canvas.SetLeft(Area9_1_LED, 221);
                    Canvas.SetLeft(Area9_2_LED, 174);
                    Canvas.SetLeft(Area9_3_LED, 140);
                    Canvas.SetLeft(Area9_4_LED, 140);
                    Canvas.SetLeft(Area9_5_LED, 172);
                    Canvas.SetLeft(Area9_6_LED, 217);
                    Canvas.SetLeft(Area9_7_LED, 251);

                    Area9_0_LED_0.Visibility = Visibility.Visible;
                    Area9_1_LED_1.Visibility = Visibility.Visible;
                    Area9_2_LED_2.Visibility = Visibility.Visible;
                    Area9_3_LED_3.Visibility = Visibility.Visible;
                    Area9_4_LED_4.Visibility = Visibility.Visible;
                    Area9_5_LED_5.Visibility = Visibility.Visible;
                    Area9_6_LED_6.Visibility = Visibility.Visible;
                    Area9_7_LED_7.Visibility = Visibility.Visible;

                    AIO_Fan_image.Source = doGetImageSourceFromResource("VGAUI", "image/aio_3_Fans.png");
                    Vga_Grid_9.Visibility = Visibility.Collapsed;
                    Vga_Grid_9_1.Visibility = Visibility.Visible;
                    Set_Fan_Comb(Fan_Count - 1);
                    Area9_8.Visibility = Visibility.Visible;
                    break;
                // Matches case 4 except that Area9_8 stays collapsed.
                case 6:
                    Canvas.SetLeft(Area9_0, 163);
                    Canvas.SetLeft(Area9_1, 134);
                    Canvas.SetLeft(Area9_2, 87);
                    Canvas.SetLeft(Area9_3, 54);
                    Canvas.SetLeft(Area9_4, 52);
                    Canvas.SetLeft(Area9_5, 83);
                    Canvas.SetLeft(Area9_6, 130);
                    Canvas.SetLeft(Area9_7, 164);

                    Canvas.SetLeft(Area9_0_LED, 339);
                    Canvas.SetLeft(Area9_1_LED, 311);
                    Canvas.SetLeft(Area9_2_LED, 264);
                    Canvas.SetLeft(Area9_3_LED, 230);
                    Canvas.SetLeft(Area9_4_LED, 227);
                    Canvas.SetLeft(Area9_5_LED, 261);
                    Canvas.SetLeft(Area9_6_LED, 307);
                    Canvas.SetLeft(Area9_7_LED, 340);

                    Area9_0_LED_0.Visibility = Visibility.Collapsed;
                    Area9_1_LED_1.Visibility = Visibility.Collapsed;
                    Area9_2_LED_2.Visibility = Visibility.Collapsed;
                    Area9_3_LED_3.Visibility = Visibility.Collapsed;
                    Area9_4_LED_4.Visibility = Visibility.Collapsed;
                    Area9_5_LED_5.Visibility = Visibility.Collapsed;
                    Area9_6_LED_6.Visibility = Visibility.Collapsed;
                    Area9_7_LED_7.Visibility = Visibility.Collapsed;

                    AIO_Fan_image.Source = doGetImageSourceFromResource("VGAUI", "image/aio_2_Fans.png");
                    Vga_Grid_9.Visibility = Visibility.Collapsed;
                    Vga_Grid_9_1.Visibility = Visibility.Visible;
                    Set_Fan_Comb(Fan_Count - 1);
                    Area9_8.Visibility = Visibility.Collapsed;
                    break;
                // Matches case 5 except that Area9_8 stays collapsed.
                case 7:
                    Canvas.SetLeft(Area9_0, 117);
                    Canvas.SetLeft(Area9_1, 85);
                    Canvas.SetLeft(Area9_2, 39);
                    Canvas.SetLeft(Area9_3, 6);
                    Canvas.SetLeft(Area9_4, 3);
                    Canvas.SetLeft(Area9_5, 34);
                    Canvas.SetLeft(Area9_6, 82);
                    Canvas.SetLeft(Area9_7, 116);

                    Canvas.SetLeft(Area9_0_LED, 252);
                    Canvas.SetLeft(Area9_1_LED, 221);
                    Canvas.SetLeft(Area9_2_LED, 174);
                    Canvas.SetLeft(Area9_3_LED, 140);
                    Canvas.SetLeft(Area9_4_LED, 140);
                    Canvas.SetLeft(Area9_5_LED, 172);
                    Canvas.SetLeft(Area9_6_LED, 217);
                    Canvas.SetLeft(Area9_7_LED, 251);


                    Area9_0_LED_0.Visibility = Visibility.Visible;
                    Area9_1_LED_1.Visibility = Visibility.Visible;
                    Area9_2_LED_2.Visibility = Visibility.Visible;
                    Area9_3_LED_3.Visibility = Visibility.Visible;
                    Area9_4_LED_4.Visibility = Visibility.Visible;
                    Area9_5_LED_5.Visibility = Visibility.Visible;
                    Area9_6_LED_6.Visibility = Visibility.Visible;
                    Area9_7_LED_7.Visibility = Visibility.Visible;

                    AIO_Fan_image.Source = doGetImageSourceFromResource("VGAUI", "image/aio_3_Fans.png");
                    Vga_Grid_9.Visibility = Visibility.Collapsed;
                    Vga_Grid_9_1.Visibility = Visibility.Visible;
                    Set_Fan_Comb(Fan_Count - 1);
                    Area9_8.Visibility = Visibility.Collapsed;
                    break;
                // Any other Fan_number leaves positions, images and the fan combo unchanged.
                default:
                    return;
            }
        }
        #endregion
        /// <summary>
        /// Fills the mode combo for the current device and clears IsSelect_Panel. LIQUID gets seven
        /// entries, with the combo visible and Display_but_3 collapsed. Other devices get nine
        /// entries, with the combo Hidden (it keeps its layout space) and Display_but_3 visible.
        /// The meaning of an index depends on the device. For LIQUID, index 3 is Function Mode;
        /// elsewhere index 3 is Enthusiast Mode 4 and index 7 is Function Mode. Mode numbers given
        /// to Set_Panel_Args must therefore match this list.
        /// </summary>
        void Ini_AIO_Args()
        {
            IsSelect_Panel = false;

            if (Sel_Device == Click_selection.LIQUID)
            {
                Display_but_3.Visibility = Visibility.Collapsed;
                // Clear changes the selection, so the handler is detached until the list is
                // rebuilt.
                mode_comb.SelectionChanged -= mode_comb_SelectionChanged;
                mode_comb.Items.Clear();
                mode_comb.Visibility = Visibility.Visible;
                // Each entry passes Get_Lang_Resource a resource key and an English string.
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb1", "Enthusiast Mode 1"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb2", "Enthusiast Mode 2"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb3", "Enthusiast Mode 3"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb4", "Function Mode"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb5", "Custom Image Mode"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb6", "Custom Text Mode 1"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb7", "Custom Text Mode 2"));
                mode_comb.SelectionChanged += mode_comb_SelectionChanged;
            }
            else
            {
                Display_but_3.Visibility = Visibility.Visible;
                mode_comb.SelectionChanged -= mode_comb_SelectionChanged;
                mode_comb.Items.Clear();
                mode_comb.Visibility = Visibility.Hidden;
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb1", "Enthusiast Mode 1"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb2", "Enthusiast Mode 2"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb3", "Enthusiast Mode 3"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb8", "Enthusiast Mode 4"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb9", "Enthusiast Mode 5"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb10", "Enthusiast Mode 6"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb11", "Enthusiast Mode 7"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb4", "Function Mode"));
                mode_comb.Items.Add(Get_Lang_Resource("AIO_Comb6", "Custom Text Mode 1"));
                mode_comb.SelectionChanged += mode_comb_SelectionChanged;
            }
            // The labels are set for both device kinds. Both color labels use the same key, with "
            // 1" or " 2" appended.
            L1.Text = Get_Lang_Resource("Pattern_Sel_Label", "Mode");
            L2.Text = Get_Lang_Resource("Color","Color") + " 1";
            L3.Text = Get_Lang_Resource("Color", "Color") + " 2";
        }
        /// <summary>
        /// Builds a new AIO_Panel_struct from the controls and passes it to ButClick_Fun, with
        /// Sel_Device cast to int as the code. mode is SelectedIndex + 1, Bri and Sp are always 0,
        /// and disp_mode is copied from Org_Struct. Without a callback the method does nothing at
        /// all, so IsSelect_Panel is not set either.
        /// </summary>
        void Send_to_UI(object Sender, int Fun_Sel)
        {
            if (ButClick_Fun != null)
            {
                Send_Struct = new AIO_Panel_struct();
                Send_Struct.Fun_Sel = Fun_Sel;
                Send_Struct.mode = mode_comb.SelectedIndex + 1;
                Send_Struct.disp_mode = Org_Struct.disp_mode;
                Send_Struct.Bri = 0;
                Send_Struct.Sp = 0;
                // This reverses the mode-4 swap made in Set_Panel_Args, so the host receives c1
                // and c2 in their original order.
                if (Send_Struct.mode == 4 && Sel_Device != Click_selection.LIQUID)
                {
                    // The casts expect SolidColorBrush backgrounds, which is what Set_Panel_Args
                    // and Set_Panel_color assign.
                    Send_Struct.c1 = ((SolidColorBrush)but_color2.Background).Color;
                    Send_Struct.c2 = ((SolidColorBrush)but_color1.Background).Color;
                    Send_Struct.c3 = ((SolidColorBrush)but_color3.Background).Color;
                }
                else
                {
                    Send_Struct.c1 = ((SolidColorBrush)but_color1.Background).Color;
                    Send_Struct.c2 = ((SolidColorBrush)but_color2.Background).Color;
                    Send_Struct.c3 = ((SolidColorBrush)but_color3.Background).Color;
                }
                // A clicked button supplies its own color as Sel_Color. A null sender, as from
                // Set_Panel_color, uses c1.
                if (Sender != null)
                {
                    Send_Struct.Sel_Color = ((SolidColorBrush)((Button)Sender).Background).Color;
                }
                else
                {
                    Send_Struct.Sel_Color = Send_Struct.c1;
                }
                // The panel is marked selected, and Diselect_but is called for Area9_ before the
                // host is notified.
                IsSelect_Panel = true;
                Diselect_but("Area9_", false);

                ButClick_Fun?.Invoke(Send_Struct, (int)Sel_Device);
            }
        }

        #region 設定燈色

        /// <summary>
        /// Stores the clicked button in Sel_BG_But so Set_Panel_color can repaint it later. The
        /// button is highlighted by its Uid: for example, Uid "2" sets button 2 to opacity 1.0 and
        /// the others to 0.5. A Uid that is not an integer, or lies outside 1 to 3, leaves the
        /// opacities unchanged, but the state is still sent.
        /// </summary>
        private void color_click(object sender, RoutedEventArgs e)
        {
            int index = -1;
            Sel_BG_But = (Button)sender;
            if (int.TryParse(Sel_BG_But.Uid, out index))
            {
                switch (index)
                {
                    case 1:
                        but_color1.Opacity = 1.0;
                        but_color2.Opacity = 0.5;
                        but_color3.Opacity = 0.5;
                        break;
                    case 2:
                        but_color1.Opacity = 0.5;
                        but_color2.Opacity = 1.0;
                        but_color3.Opacity = 0.5;
                        break;
                    case 3:
                        but_color1.Opacity = 0.5;
                        but_color2.Opacity = 0.5;
                        but_color3.Opacity = 1.0;
                        break;
                    default:
                        break;
                }
            }
            
            // The clicked button is passed as the sender, so Sel_Color becomes its color, and
            // Fun_Sel is 0.
            Send_to_UI(sender, 0);

        }
        #endregion
    }
}
