/*
 * Drives drag-rectangle selection on two device canvases, 17 and 18, switches the power-panel
 * preview between modes, and looks up localized strings. Each canvas runs the same cycle:
 * left-button down anchors Start_point and collapses its Mouse_area rectangle, mouse move either
 * grows it through Select_Area_Mouse_Move or sets a hand or arrow cursor from Check_Mouse_Area,
 * and button up or leave copies the rectangle into the shared Select_Area before collapsing it.
 * Start_point and Select_Area are shared by both canvases. Every mouse handler returns at once
 * when Is_SelectedAbled reports false, and button up on either canvas then reports through
 * ButClick_Fun when one is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VGAUI
{
    public partial class VGA_Fan : UserControl
    {
        private void Device_Area_MouseMove_17(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled() == false)
            {
                return;
            }

            // Positions are taken relative to VGA_Device_Area_17, the same frame the button-down
            // handler uses for Start_point, so the comparison below is made in one coordinate
            // space.
            System.Windows.Point Mouse_point = e.GetPosition(VGA_Device_Area_17);
            // A drag needs the left button held and the pointer moved away from Start_point; a
            // press with no movement falls through to the hover branch, which only changes the
            // cursor.
            if (e.LeftButton == MouseButtonState.Pressed && (Mouse_point != Start_point))
            {
                Select_Area_Mouse_Move(Mouse_point, "Area17_", Mouse_area_17, false);
            }
            else
            {
                if (Check_Mouse_Area("Area17_", Mouse_point, false))
                {
                    this.Cursor = System.Windows.Input.Cursors.Hand;
                }
                else
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                }
            }
            
        }

        private void Device_Area_MouseLeftButtonDown_17(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == false)
            {
                return;
            }

            // Anchors the drag at the press point and collapses Mouse_area_17 there, so a click
            // with no drag leaves width and height at 0 for the button-up check.
            Start_point = e.GetPosition(VGA_Device_Area_17);
            Canvas.SetLeft(Mouse_area_17, Start_point.X);
            Canvas.SetTop(Mouse_area_17, Start_point.Y);
            Mouse_area_17.Width = 0;
            Mouse_area_17.Height = 0;
        }

        private void Device_Area_MouseLeftButtonUp_17(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == false)
            {
                return;
            }

            // Copies the rectangle into Select_Area before the reset below; reversing the order
            // would always read a zero size.
            Select_Area.X = Canvas.GetLeft(Mouse_area_17);
            Select_Area.Y = Canvas.GetTop(Mouse_area_17);
            Select_Area.Width = Mouse_area_17.Width;
            Select_Area.Height = Mouse_area_17.Height;

            // Zero width and height means a plain click rather than a drag: the Area17_ buttons go
            // through Set_select_but, and when Have_Select is false Set_Area_Info is applied to
            // all of Area17_.
            if ((Select_Area.Width == 0) && (Select_Area.Height == 0))
            {
                Set_select_but("Area17_", false, false);
                if (Have_Select == false)
                {
                    Set_Area_Info(Set_info_selection.all, "Area17_", true);
                }
            }

            Mouse_area_17.Width = 0;
            Mouse_area_17.Height = 0;

            // The callback runs only when a handler is attached, and this canvas passes
            // PatternType_Digital_Colorrain.
            if (ButClick_Fun != null)
            {
                ButClick_Fun(sender, PatternType_Digital_Colorrain);
            }
        }

        private void Device_Area_MouseLeave_17(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled() == false)
            {
                return;
            }

            // Leaving mid-drag keeps the rectangle reached so far in Select_Area and hides the
            // drag rectangle, but raises no callback, unlike button up.
            Select_Area.X = Canvas.GetLeft(Mouse_area_17);
            Select_Area.Y = Canvas.GetTop(Mouse_area_17);
            Select_Area.Width = Mouse_area_17.Width;
            Select_Area.Height = Mouse_area_17.Height;

            Mouse_area_17.Width = 0;
            Mouse_area_17.Height = 0;
        }


        /// <summary>
        /// Stores Mode in P1200_Panel_Mode, which the canvas 18 button-up handler reads, then
        /// resets to the image view with Area18_1 hidden and sized 0 by 0. Modes 1, 2, 5, 6 and 7
        /// load their own bitmap; mode 3 hides the image and shows Area18_1 at 227 by 90; any other
        /// value, such as 0 or 4, loads static.bmp.
        /// </summary>
        private void Set_1200POWER_Panel(int Mode)
        {
            P1200_Panel_Mode = Mode;
            Area18_1_BG.Visibility = System.Windows.Visibility.Hidden;
            Area18_1.Width = 0;
            Area18_1.Height = 0;
            Power_Panel_Image.Visibility = System.Windows.Visibility.Visible;


            Area18_1_img.Visibility = System.Windows.Visibility.Hidden;
            switch (Mode)
            {
                default:
                    // The path is built on the 32-bit program files folder reported by the system,
                    // so it follows that folder wherever it is installed.
                    Power_Panel_Image.Source = doGetImageSourceFromFile(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\SELTEVIA Power Panel Setting\\assets\\power\\static.bmp");
                    break;
                case 1:
                    Power_Panel_Image.Source = doGetImageSourceFromFile(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\SELTEVIA Power Panel Setting\\assets\\power\\Faith1.bmp");
                    break;
                case 2:
                    Power_Panel_Image.Source = doGetImageSourceFromFile(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\SELTEVIA Power Panel Setting\\assets\\power\\Faith2.bmp");
                    break;
                case 3:
                    Area18_1_img.Visibility = System.Windows.Visibility.Visible;
                    Power_Panel_Image.Visibility = System.Windows.Visibility.Hidden;

                    Area18_1_BG.Visibility = System.Windows.Visibility.Visible;
                    Area18_1.Width = 227;
                    Area18_1.Height = 90;
                    break;
                case 5:
                    Power_Panel_Image.Source = doGetImageSourceFromFile(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\SELTEVIA Power Panel Setting\\assets\\power\\animation.bmp");
                    break;
                case 6:
                    Power_Panel_Image.Source = doGetImageSourceFromFile(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\SELTEVIA Power Panel Setting\\assets\\power\\video.bmp");
                    break;
                case 7:
                    Power_Panel_Image.Source = doGetImageSourceFromFile(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\SELTEVIA Power Panel Setting\\assets\\power\\loop.bmp");
                    break;
            }

            // Called last, after the Area18_ elements have their size and visibility for the
            // chosen mode.
            Get_But_Rect("Area18_");
        }



        private void Device_Area_MouseMove_18(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled() == false)
            {
                return;
            }

            // Same coordinate frame as Start_point from the canvas 18 button-down handler.
            System.Windows.Point Mouse_point = e.GetPosition(VGA_Device_Area_18);
            if (e.LeftButton == MouseButtonState.Pressed && (Mouse_point != Start_point))
            {
                Select_Area_Mouse_Move(Mouse_point, "Area18_", Mouse_area_18, false);
            }
            else
            {
                if (Check_Mouse_Area("Area18_", Mouse_point, false))
                {
                    this.Cursor = System.Windows.Input.Cursors.Hand;
                }
                else
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                }
            }
        }

        private void Device_Area_MouseLeftButtonDown_18(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == false)
            {
                return;
            }

            Start_point = e.GetPosition(VGA_Device_Area_18);
            Canvas.SetLeft(Mouse_area_18, Start_point.X);
            Canvas.SetTop(Mouse_area_18, Start_point.Y);
            Mouse_area_18.Width = 0;
            Mouse_area_18.Height = 0;
        }

        private void Device_Area_MouseLeftButtonUp_18(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == false)
            {
                return;
            }

            Select_Area.X = Canvas.GetLeft(Mouse_area_18);
            Select_Area.Y = Canvas.GetTop(Mouse_area_18);
            Select_Area.Width = Mouse_area_18.Width;
            Select_Area.Height = Mouse_area_18.Height;

            if ((Select_Area.Width == 0) && (Select_Area.Height == 0))
            {
                Set_select_but("Area18_", false, false);
                if (Have_Select == false)
                {
                    Set_Area_Info(Set_info_selection.all, "Area18_", true);

                    // Outside mode 3 a click with nothing selected forces Area_List[1] off and
                    // makes Area_List[0] the Selected_Area; for example in mode 1 the click leaves
                    // area 0 as the selected area and area 1 unselected.
                    if (P1200_Panel_Mode != 3)
                    {
                        Area_List[1].Selected = false;
                        Selected_Area = Area_List[0];
                    }
                }
            }

            Mouse_area_18.Width = 0;
            Mouse_area_18.Height = 0;

            if (ButClick_Fun != null)
            {
                // IsSelect_Panel is recomputed before every callback: it ends true only when
                // Area_List[1] is selected and Area_List[0] is not, with Get_Select_Count run in
                // between.
                IsSelect_Panel = false;
                Get_Select_Count();
                if ((Area_List[1].Selected) && (!Area_List[0].Selected))
                {
                    IsSelect_Panel = true;
                }

                // This canvas reports PatternType_Demo, unlike canvas 17.
                ButClick_Fun(sender, PatternType_Demo);
            }
        }

        private void Device_Area_MouseLeave_18(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled() == false)
            {
                return;
            }

            Select_Area.X = Canvas.GetLeft(Mouse_area_18);
            Select_Area.Y = Canvas.GetTop(Mouse_area_18);
            Select_Area.Width = Mouse_area_18.Width;
            Select_Area.Height = Mouse_area_18.Height;

            Mouse_area_18.Width = 0;
            Mouse_area_18.Height = 0;
        }


        /// <summary>
        /// Looks up Key_name in Lang_Resource and turns the literal two-character sequences
        /// backslash-r and backslash-n into a real carriage return and line feed. A missing key or
        /// any exception yields Default_string, but a null Lang_Resource yields an empty string,
        /// not the default.
        /// </summary>
        private string Get_Lang_Resource(string Key_name, string Default_string = "")
        {
            string Lang_String = "";

            try
            {
                if (Lang_Resource != null)
                {
                    if (Lang_Resource[Key_name] != null)
                    {
                        Lang_String = Lang_Resource[Key_name].ToString();
                        // For example a stored text reading Line1, backslash, n, Line2 comes back
                        // as two lines.
                        Lang_String = Lang_String.Replace(@"\r", "\r");
                        Lang_String = Lang_String.Replace(@"\n", "\n");
                    }
                    else
                    {
                        Lang_String = Default_string;
                    }
                }
            }
            catch (Exception)
            {
                Lang_String = Default_string;
            }

            return Lang_String;
        }




    }
}
