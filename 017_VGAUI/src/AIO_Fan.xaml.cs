/*
 * Keeps the control's lighting preview and the mouse selection on three device areas in step with
 * user input. When the mode combo box changes, Set_stroke picks Set_storke_V1 or Set_storke_V2 by
 * Sel_Device, and these swap the preview picture, show or hide the three colour buttons and paint
 * mode_stroke with a solid or gradient brush built from the buttons' background colours;
 * Send_to_UI is then called. For areas 9, 10 and 11 the mouse handlers share the fields
 * Start_point and Select_Area. A left-button press anchors a zero-size rectangle, moving with the
 * button held grows it, and a release or leaving the area copies its geometry into Select_Area and
 * collapses it; a release also invokes ButClick_Fun when one is set. Select_But_by_Devision maps
 * selected areas to group numbers held in their buttons' Uid and then reselects every area of each
 * group.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DControls = System.Windows.Controls;
using Microsoft.Win32;

namespace VGAUI
{
    public partial class VGA_Fan : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Builds the preview for the LIQUID device from mode_comb.SelectedIndex, taking colours
        /// from the three colour buttons, so each button's Background must be a SolidColorBrush or
        /// the cast throws InvalidCastException. An index outside 0–6, including -1 when nothing is
        /// selected, matches no case: picture, buttons and shape stay as they were, and only
        /// AIO_Stroke is replaced by an empty brush.
        /// </summary>
        private void Set_storke_V1()
        {
            Color FColor = ((SolidColorBrush)but_color1.Background).Color;
            Color TColor = ((SolidColorBrush)but_color2.Background).Color;
            Color BColor = ((SolidColorBrush)but_color3.Background).Color;

            // A new brush on every call keeps gradient stops from piling up across calls; relative
            // points (0,1) to (1,0) run the gradient from the bottom-left corner to the top-right
            // corner.
            AIO_Stroke = new LinearGradientBrush();
            AIO_Stroke.StartPoint = new Point(0, 1);
            AIO_Stroke.EndPoint = new Point(1, 0);
            
            switch (mode_comb.SelectedIndex)
            {
                case 0:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/AIO-M1.png");
                    // Only this case sets the thickness; every other case keeps whatever thickness
                    // mode_stroke already had from an earlier call.
                    mode_stroke.StrokeThickness = 10;
                     
                    // Hidden, unlike Collapsed, keeps the layout space of the hidden buttons, so
                    // the visible ones do not move when the mode changes.
                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;
                    mode_stroke.Stroke = new SolidColorBrush(FColor);
                    mode_stroke.Fill = new SolidColorBrush(Colors.White);
                    break;
                case 1:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/AIO-M2.png");

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Visible;
                    but_color3.Visibility = Visibility.Hidden;

                    // Five stops: FColor is solid from 0 to 0.3, blends to white at the midpoint
                    // 0.5, and TColor is solid from 0.7 to 1. With red and blue this gives red, a
                    // red-to-white band, a white-to-blue band, then blue along the diagonal.
                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.0));
                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.3));
                    AIO_Stroke.GradientStops.Add(new GradientStop(Colors.White, 0.5));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 0.7));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 1.0));

                    // One brush object serves as both outline and interior, so the shape shows a
                    // single continuous blend.
                    mode_stroke.Stroke = AIO_Stroke;
                    mode_stroke.Fill = AIO_Stroke;
                    break;
                case 2:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/AIO-M3.png");

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Visible;
                    but_color3.Visibility = Visibility.Hidden;

                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.0));
                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.3));
                    AIO_Stroke.GradientStops.Add(new GradientStop(Colors.White, 0.5));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 0.7));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 1.0));

                    mode_stroke.Stroke = AIO_Stroke;
                    mode_stroke.Fill = AIO_Stroke;
                    break;
                case 3:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/AIO-M4.png");

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;

                    mode_stroke.Stroke = new SolidColorBrush(FColor);
                    mode_stroke.Fill = new SolidColorBrush(Colors.White);
                    break;
                case 4:
                    // Get_Pciture sets mode_stroke.Fill itself when its registry key exists and
                    // returns true only when a picture path was loaded, which picks the first
                    // image. Stroke is not set in this case, so the outline from the previous mode
                    // remains.
                    if (Get_Pciture())
                        mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/AIO-M5.png");
                    else
                        mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/AIO-M6.png");

                    // With all three colour buttons hidden, this mode takes no user colours.
                    but_color1.Visibility = Visibility.Hidden;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;
                    break;
                case 5:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/AIO-M4.png");

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Visible;
                    but_color3.Visibility = Visibility.Hidden;

                    // Same five-stop blend as cases 1 and 2, but only the outline carries it; the
                    // interior is solid black.
                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.0));
                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.3));
                    AIO_Stroke.GradientStops.Add(new GradientStop(Colors.White, 0.5));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 0.7));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 1.0));

                    mode_stroke.Stroke = AIO_Stroke;
                    mode_stroke.Fill = new SolidColorBrush(Colors.Black);
                    break;
                case 6:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/AIO-M4.png");

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;  

                    // Outline and interior both use the first colour, so the shape appears as one
                    // solid block.
                    mode_stroke.Stroke = new SolidColorBrush(FColor);
                    mode_stroke.Fill = new SolidColorBrush(FColor);
                    break;
            }
        }

        /// <summary>
        /// Does the same job for the LIQUID_V2 and AIOV2EX devices, but the case comes from
        /// Sel_index (the device mode minus one, passed by Set_stroke) and disp_index is a flag
        /// word read only by case 3. Thickness is reset to 10 before the switch, so the value 40
        /// set by cases 0, 5 and 11 never carries into a later mode.
        /// </summary>
        private void Set_storke_V2(int Sel_index, int disp_index)
        {
            Color FColor = ((SolidColorBrush)but_color1.Background).Color;
            Color TColor = ((SolidColorBrush)but_color2.Background).Color;
            Color BColor = ((SolidColorBrush)but_color3.Background).Color;
            int am_of_custom_pattern = 0; 

            // Unlike the first variant, this gradient runs from the top-left corner (0,0) to the
            // bottom-right corner (1,1).
            AIO_Stroke = new LinearGradientBrush();
            AIO_Stroke.StartPoint = new System.Windows.Point(0, 0);
            AIO_Stroke.EndPoint = new System.Windows.Point(1, 1);
            mode_stroke.StrokeThickness = 10;

            switch (Sel_index)
            {
                case 0:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-01.png");
                    mode_stroke.StrokeThickness = 40;

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;
                    mode_stroke.Stroke = new SolidColorBrush(FColor);
                    mode_stroke.Fill = new SolidColorBrush(Colors.White);
                    break;
                case 1:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-02.png");

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Visible;
                    but_color3.Visibility = Visibility.Hidden;

                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.0));
                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.3));
                    AIO_Stroke.GradientStops.Add(new GradientStop(Colors.White, 0.5));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 0.7));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 1.0));

                    mode_stroke.Stroke = AIO_Stroke;
                    mode_stroke.Fill = AIO_Stroke;
                    break;
                case 2:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-03.png");

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Visible;
                    but_color3.Visibility = Visibility.Hidden;

                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.0));
                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.3));
                    AIO_Stroke.GradientStops.Add(new GradientStop(Colors.White, 0.5));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 0.7));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 1.0));

                    mode_stroke.Stroke = AIO_Stroke;
                    mode_stroke.Fill = AIO_Stroke;
                    break;
                case 3:
                    // Counts how many of three flag bits are set in disp_index, giving 0 to 3.
                    // Example: a disp_index holding PatternType_TEMPB and 0x80 counts 2 and takes
                    // the two-colour branch; a disp_index holding only one of them counts 1 and
                    // takes the single-colour branch.
                    if ((disp_index & PatternType_Digital_Recover) == PatternType_Digital_Recover)
                        am_of_custom_pattern += 1;
                    if ((disp_index & PatternType_TEMPB) == PatternType_TEMPB)
                        am_of_custom_pattern += 1;
                    if ((disp_index & 0x80) == 0x80) 
                        am_of_custom_pattern += 1;


                    // Two or more flags: two colour buttons and a four-stop gradient with no white
                    // band, FColor solid up to 0.3 and blending straight into TColor from 0.7.
                    if (am_of_custom_pattern >= 2)
                    {
                        mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-05.png");

                        but_color1.Visibility = Visibility.Visible;
                        but_color2.Visibility = Visibility.Visible;
                        but_color3.Visibility = Visibility.Hidden;

                        AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.0));
                        AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.3));
                        AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 0.7));
                        AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 1.0));
                    }
                    else
                    {
                        mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-04.png");

                        but_color1.Visibility = Visibility.Visible;
                        but_color2.Visibility = Visibility.Hidden;
                        but_color3.Visibility = Visibility.Hidden;

                        // Two stops of the same colour make the brush a solid FColor while keeping
                        // it a gradient, so the Stroke and Fill assignment after the branch serves
                        // both paths.
                        AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.0));
                        AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 1.0));
                    }

                    mode_stroke.Stroke = AIO_Stroke;
                    mode_stroke.Fill = AIO_Stroke;
                    break;
                case 4:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-07.png");

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Visible;
                    but_color3.Visibility = Visibility.Hidden;

                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.0));
                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.3));
                    AIO_Stroke.GradientStops.Add(new GradientStop(Colors.White, 0.5));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 0.7));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 1.0));

                    mode_stroke.Stroke = AIO_Stroke;
                    mode_stroke.Fill = AIO_Stroke;
                    break;
                case 5:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-08.png");
                    mode_stroke.StrokeThickness = 40;

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;

                    mode_stroke.Stroke = new SolidColorBrush(FColor);
                    mode_stroke.Fill = new SolidColorBrush(Colors.White);
                    break;
                case 6:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-09.png");

                    but_color1.Visibility = Visibility.Visible;
                    but_color2.Visibility = Visibility.Visible;
                    but_color3.Visibility = Visibility.Hidden;

                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.0));
                    AIO_Stroke.GradientStops.Add(new GradientStop(FColor, 0.3));
                    AIO_Stroke.GradientStops.Add(new GradientStop(Colors.White, 0.5));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 0.7));
                    AIO_Stroke.GradientStops.Add(new GradientStop(TColor, 1.0));

                    mode_stroke.Stroke = AIO_Stroke;
                    mode_stroke.Fill = AIO_Stroke;
                    break;
                case 7:
                    // Cases 7, 8 and 9 differ only in the subfolder (static, animation, video) of
                    // the __cur__.bmp shown in show_pic; the path is joined by plain concatenation
                    // onto the 32-bit Program Files folder.
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-00.png");
					string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    show_pic.Source = doGetImageSourceFromFile(folderPath + "\\NORRANO\\SELTEVIA AIO Panel Setting\\assets\\static\\__cur__.bmp");

                    but_color1.Visibility = Visibility.Hidden;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;
                    // Alpha 0 makes the interior fully transparent, so it does not paint over the
                    // bitmap; Stroke is left as the previous mode set it.
                    mode_stroke.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                    break;
                case 8:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-00.png");
					string Folderpath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    show_pic.Source = doGetImageSourceFromFile(Folderpath+ "\\NORRANO\\SELTEVIA AIO Panel Setting\\assets\\animation\\__cur__.bmp");

                    but_color1.Visibility = Visibility.Hidden;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;
                    mode_stroke.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                    break;
                case 9:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-00.png");
					string fold = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    show_pic.Source = doGetImageSourceFromFile(fold+ "\\NORRANO\\SELTEVIA AIO Panel Setting\\assets\\video\\__cur__.bmp");

                    but_color1.Visibility = Visibility.Hidden;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;
                    mode_stroke.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                    break;
                case 10:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-11.png");
                    // Clearing show_pic removes a bitmap left by cases 7–9 or the default, since
                    // cases 0–6 and 11 never touch show_pic.
                    show_pic.Source = null;

                    but_color1.Visibility = Visibility.Hidden;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;
                    mode_stroke.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                    break;
                case 11:
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-01.png");
                    mode_stroke.StrokeThickness = 40;

                    but_color1.Visibility = Visibility.Hidden;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;
                    // A fixed black outline with all colour buttons hidden, so this mode ignores
                    // the user colours.
                    mode_stroke.Stroke = new SolidColorBrush(Colors.Black);
                    mode_stroke.Fill = new SolidColorBrush(Colors.White);
                    break;
                default:
                    // Any other index lands here, for example -1 when the device mode is 0, and
                    // shows default.bmp from the video folder.
                    mode_pic.Source = doGetImageSourceFromResource("VGAUI", "image/SELTEVIA_WATERFORCE_X-00.png");
					string folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    show_pic.Source = doGetImageSourceFromFile(folder+ "\\NORRANO\\SELTEVIA AIO Panel Setting\\assets\\video\\default.bmp");

                    but_color1.Visibility = Visibility.Hidden;
                    but_color2.Visibility = Visibility.Hidden;
                    but_color3.Visibility = Visibility.Hidden;
                    mode_stroke.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                    break;
            }
        }

        /// <summary>
        /// Routes the preview refresh by Sel_Device. For the two newer device kinds Org_Struct.mode
        /// is taken as one-based, so mode 1 selects case 0 of Set_storke_V2 and mode 12 selects
        /// case 11. Any other device value changes nothing.
        /// </summary>
        private void Set_stroke()
        {
            switch (Sel_Device)
            {
                case Click_selection.LIQUID: 
                    Set_storke_V1();
                    break;
                case Click_selection.LIQUID_V2:
					Set_storke_V2(Org_Struct.mode - 1, Org_Struct.disp_mode);
					break;
				case Click_selection.AIOV2EX:
					Set_storke_V2(Org_Struct.mode - 1, Org_Struct.disp_mode);
					break;
            }
        }

        /// <summary>
        /// Reads the PicturePath value from a subkey of HKEY_LOCAL_MACHINE through the 32-bit
        /// registry view, which on 64-bit Windows means the WOW6432Node branch. Three outcomes:
        /// non-empty path gives an image fill and true; empty or absent value gives a white fill
        /// and false; missing key gives false with Fill left untouched.
        /// </summary>
        private Boolean Get_Pciture()
        {
            string img_path = "";

            RegistryKey path_key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion");
            if (path_key != null)
            {
                // The default "" makes a missing value behave like an empty one; a value stored as
                // a non-string type would fail the string cast.
                img_path = (string)path_key.GetValue("PicturePath", "");

                if (img_path.Length > 0)
                {
                    // new Uri needs an absolute path or URI, so a relative path throws
                    // UriFormatException; Stretch.Fill scales the picture to the shape's bounds
                    // without keeping its aspect ratio.
                    ImageBrush brush = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new Uri(img_path)));
                    brush.Stretch = Stretch.Fill;
                    mode_stroke.Fill = brush;
                    return true;
                }
                else
                {
                    mode_stroke.Fill = new SolidColorBrush(Colors.White);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Both combo box handlers refresh the preview first and only then call Send_to_UI(null,
        /// 1), so the brush and button visibility are already updated when it runs.
        /// </summary>
        private void mode_comb_1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Set_stroke();
            Send_to_UI(null, 1);
        }

        private void mode_comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Set_stroke();
            Send_to_UI(null, 1);
        }

        /// <summary>
        /// Positions are taken relative to VGA_Device_Area_9. While the left button is held the
        /// rectangle grows; otherwise the hover test over the "Area9_" buttons sets a hand or arrow
        /// cursor.
        /// </summary>
        private void Device_Area_MouseMove_9(object sender, MouseEventArgs e)
        {
            Point Cpoint;
            if (Is_SelectedAbled() == true)
            {
                Cpoint = e.GetPosition(VGA_Device_Area_9);

                // Comparing with Start_point skips moves that have not left the press point, so a
                // press without motion never starts growing a rectangle.
                if ((e.LeftButton == MouseButtonState.Pressed) && (Cpoint != Start_point))
                {
                    Select_Area_Mouse_Move(Cpoint, "Area9_", Mouse_area_9, false);
                }
                else
                {
                    if (Check_Mouse_Area("Area9_", Cpoint, false) == true)
                    {
                        Cursor = Cursors.Hand;
                    }
                    else
                    {
                        Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        private void Device_Area_MouseLeftButtonDown_9(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == false)
                return;

            // Anchors a zero-size rectangle at the pointer. Start_point is one field shared by
            // areas 9, 10 and 11, so the latest press in any area is the reference for the next
            // drag.
            Start_point = e.GetPosition(VGA_Device_Area_9);
            Canvas.SetLeft(Mouse_area_9, Start_point.X);
            Canvas.SetTop(Mouse_area_9, Start_point.Y);
            Mouse_area_9.Height = 0;
            Mouse_area_9.Width = 0;
        }

        private void Device_Area_MouseLeftButtonUp_9(object sender, MouseButtonEventArgs e)
        {
            // Line_empty is set only on the path where a plain click found nothing selected and
            // selected the whole area; the AIOV2H check below uses it.
            Boolean Line_empty = false;

            if (Is_SelectedAbled() == true)
            {
                Select_Area.X = Canvas.GetLeft(Mouse_area_9);
                Select_Area.Y = Canvas.GetTop(Mouse_area_9);
                Select_Area.Width = Mouse_area_9.Width;
                Select_Area.Height = Mouse_area_9.Height;

                // Width and height both zero means a click rather than a drag: Set_select_but runs
                // for the "Area9_" buttons, and when Have_Select is false afterwards Set_Area_Info
                // marks every area.
                if ((Select_Area.Width <= 0) &&
                    (Select_Area.Height <= 0))
                {
                    Set_select_but("Area9_", false, false);

                    if (Have_Select == false)
                    {
                        Set_Area_Info(Set_info_selection.all, "Area9_", true);
                        Line_empty = true;
                    }
                }
                // Collapsing the rectangle makes the next press start from zero size.
                Mouse_area_9.Width = 0;
                Mouse_area_9.Height = 0;
            }

            // This block sits outside the Is_SelectedAbled check, so the callback still runs while
            // selection is disabled, unlike in the release handlers of areas 10 and 11.
            if (ButClick_Fun != null)
            {
                IsSelect_Panel = false;
                // On AIOV2H, IsSelect_Panel ends true only when Area_List entry 8 is selected and
                // this release was not the click that selected everything; Area_List needs at
                // least nine entries here. On other devices the three colour buttons are made
                // fully opaque.
                if (Sel_Device == Click_selection.AIOV2H)
                {
					if (Area_List[8].Selected == true)
					{
						if (Line_empty == false)
						{
							IsSelect_Panel = true;
						}
					}
                }
                else
                {
					but_color1.Opacity = 1.0;
					but_color2.Opacity = 1.0;
					but_color3.Opacity = 1.0;
                }
                // The callback receives the device kind as its integer value.
                ButClick_Fun(sender, (int)Sel_Device);
            }
        }

        /// <summary>
        /// Leaving the area copies the rectangle into Select_Area and collapses it, without any
        /// selection call or callback, so the drag is not applied here.
        /// </summary>
        private void Device_Area_MouseLeave_9(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled() == false)
                return;
         
            Select_Area.X = Canvas.GetLeft(Mouse_area_9);
            Select_Area.Y = Canvas.GetTop(Mouse_area_9);
            Select_Area.Width = Mouse_area_9.Width;
            Select_Area.Height = Mouse_area_9.Height;

            Mouse_area_9.Width = 0;
            Mouse_area_9.Height = 0;
        }

        /// <summary>
        /// Area 10 follows the area 9 handlers, using VGA_Device_Area_10, Mouse_area_10 and the
        /// "Area10_" prefix.
        /// </summary>
        private void Device_Area_MouseMove_10(object sender, MouseEventArgs e)
        {
            Point Cpoint;
            if (Is_SelectedAbled() == true)
            {
                Cpoint = e.GetPosition(VGA_Device_Area_10);

                if ((e.LeftButton == MouseButtonState.Pressed) && (Cpoint != Start_point))
                {
                    Select_Area_Mouse_Move(Cpoint, "Area10_", Mouse_area_10, false);
                }
                else
                {
                    if (Check_Mouse_Area("Area10_", Cpoint, false) == true)
                    {
                        Cursor = Cursors.Hand;
                    }
                    else
                    {
                        Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        private void Device_Area_MouseLeftButtonDown_10(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == false)
                return;

            Start_point = e.GetPosition(VGA_Device_Area_10);
            Canvas.SetLeft(Mouse_area_10, Start_point.X);
            Canvas.SetTop(Mouse_area_10, Start_point.Y);
            Mouse_area_10.Height = 0;
            Mouse_area_10.Width = 0;
        }

        /// <summary>
        /// Unlike area 9, nothing here runs while selection is disabled, so there is no callback
        /// either.
        /// </summary>
        private void Device_Area_MouseLeftButtonUp_10(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == false)
                return;

            Select_Area.X = Canvas.GetLeft(Mouse_area_10);
            Select_Area.Y = Canvas.GetTop(Mouse_area_10);
            Select_Area.Width = Mouse_area_10.Width;
            Select_Area.Height = Mouse_area_10.Height;

            if ((Select_Area.Width <= 0) &&
                (Select_Area.Height <= 0))
            {
                Set_select_but("Area10_", false, false);

                if (Have_Select == false)
                {
                    Set_Area_Info(Set_info_selection.all, "Area10_", true);
                }
            }
            Mouse_area_10.Width = 0;
            Mouse_area_10.Height = 0;
            // Area 10 reports PatternType_DFlash to the callback instead of the device value.
            if (ButClick_Fun != null)
                ButClick_Fun(sender, PatternType_DFlash);
        }

        private void Device_Area_MouseLeave_10(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled() == false)
                return;

            Select_Area.X = Canvas.GetLeft(Mouse_area_10);
            Select_Area.Y = Canvas.GetTop(Mouse_area_10);
            Select_Area.Width = Mouse_area_10.Width;
            Select_Area.Height = Mouse_area_10.Height;

            Mouse_area_10.Width = 0;
            Mouse_area_10.Height = 0;
        }

        /// <summary>
        /// Area 11 follows the same pattern with VGA_Device_Area_11, Mouse_area_11 and the
        /// "Area11_" prefix.
        /// </summary>
        private void Device_Area_MouseMove_11(object sender, MouseEventArgs e)
        {
            Point Cpoint;
            if (Is_SelectedAbled() == true)
            {
                Cpoint = e.GetPosition(VGA_Device_Area_11);

                if ((e.LeftButton == MouseButtonState.Pressed) && (Cpoint != Start_point))
                {
                    Select_Area_Mouse_Move(Cpoint, "Area11_", Mouse_area_11, false);
                }
                else
                {
                    if (Check_Mouse_Area("Area11_", Cpoint, false) == true)
                    {
                        Cursor = Cursors.Hand;
                    }
                    else
                    {
                        Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        private void Device_Area_MouseLeftButtonDown_11(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == false)
                return;

            Start_point = e.GetPosition(VGA_Device_Area_11);
            Canvas.SetLeft(Mouse_area_11, Start_point.X);
            Canvas.SetTop(Mouse_area_11, Start_point.Y);
            Mouse_area_11.Height = 0;
            Mouse_area_11.Width = 0;
        }

        /// <summary>
        /// Returns early like area 10 while selection is disabled; a plain click selects the whole
        /// "Area11_" set when Have_Select is false.
        /// </summary>
        private void Device_Area_MouseLeftButtonUp_11(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == false)
                return;

            Select_Area.X = Canvas.GetLeft(Mouse_area_11);
            Select_Area.Y = Canvas.GetTop(Mouse_area_11);
            Select_Area.Width = Mouse_area_11.Width;
            Select_Area.Height = Mouse_area_11.Height;

            if ((Select_Area.Width <= 0) &&
                (Select_Area.Height <= 0))
            {
                Set_select_but("Area11_", false, false);

                if (Have_Select == false)
                {
                    Set_Area_Info(Set_info_selection.all, "Area11_", true);
                }
            }
            Mouse_area_11.Width = 0;
            Mouse_area_11.Height = 0;
            // Area 11 reports the device value, as area 9 does.
            if (ButClick_Fun != null)
                ButClick_Fun(sender, (int)Sel_Device);
        }

        /// <summary>
        /// Select button by devision.
        /// </summary>
        public void Select_But_by_Devision(string Area_Name, Boolean Check_Pattern = true)
        {
            // Collects the distinct group numbers stored as text in the Uid of each selected
            // area's button, named Area_Name plus its index. With Check_Pattern true only areas
            // whose Patterm is in the listed set count; with false every selected area counts.
            // Each group is then expanded into its fixed list of area indices.
            var Div_list = new List<int>();

            for (var i = 0; i < Area_List.Count; i++)
            {
                var Dev = 0;

                // FindName gives null when no element has that name, and such areas are skipped
                // below; an element with that name that is not a Button would fail the cast.
                var V1 = (DControls.Button)FindName(Area_Name + i);

                if (Area_List[i].Selected == true)
                {
                    if (Check_Pattern == true)
                    switch (Area_List[i].Patterm)
                    {
                        // The switch has no default, so a selected area with a pattern outside
                        // this list adds no group.
                        case 9:
                        case 38:
                        case 39:
                        case 40:
                        case 41:
                        case 42:
                        case 43:
                        case 44:
                        case 48:
                        case 56:
                        case 57:
                            // TryParse fails for a Uid that is not integer text, which skips the
                            // button; the IndexOf check keeps each group once even when many of
                            // its areas are selected.
                            if ((V1 != null) && (int.TryParse(V1.Uid, out Dev) == true))
                            {
                                if (Div_list.IndexOf(Dev) == -1)
                                {
                                    Div_list.Add(Dev);
                                }
                            }
                            break;
                    }
                    else
                    {
                        if ((V1 != null) && (int.TryParse(V1.Uid, out Dev) == true))
                        {
                            if (Div_list.IndexOf(Dev) == -1)
                            {
                                Div_list.Add(Dev);
                            }
                        }
                    }
                }
            }

            //restore
            foreach (var v in Div_list)
            {
                switch(v)
                {
                    // Group 0 selects indices 0–3, group 1 indices 4–6, and group 2 indices 7–9
                    // plus PatternType_other and PatternType_DFlash; any other group number is
                    // ignored. Example: selected buttons with Uids "0" and "2" reselect 0–3, 7–9
                    // and the two pattern-typed indices, leaving 4–6 as they were.
                    case 0:
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, 0, true);
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, 1, true);
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, 2, true);
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, 3, true);
                        break;
                    case 1:
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, 4, true);
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, 5, true);
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, 6, true);
                        break;
                    case 2:
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, 7, true);
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, 8, true);
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, 9, true);
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, PatternType_other, true);
                        Set_Area_Info_Selected(Set_info_selection.all, Area_Name, PatternType_DFlash, true);
                        break;
                }
            }
        }
    }
}
