/*
 * Applies language strings, theme colors and images, selection-swatch brushes and wait-screen
 * visibility to the RGB_UI control. Get_Lang creates or reloads Lang_Obj and then pushes its
 * strings into labels, buttons, description fields and the VGA3FAN child through Set_UI_Lang.
 * Set_UI_Color picks resource brushes and image names from AppCenter_Obj.Color_Number and loads
 * pack-URI bitmaps through Set_Home_Image and Set_UI_Image. Set_DeviceButton_Color fills
 * Ani_Col_Sel with a solid or gradient brush for the given mode. Display_Msg swaps the operation
 * grid for the wait grid, and Ami_Cmp applies the visibility an animation reports when it
 * completes.
 */
namespace CalbeVex
{
    using System;
    using System.Collections.Generic;
    using System.Media;
    using System.ServiceProcess;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using System.Drawing;
    using UIEffect;

    public partial class RGB_UI : UserControl
    {
        /// <summary>
        /// The first call constructs Lang_Obj, and later calls reload its resource file on the same
        /// object. Either way Set_UI_Lang runs afterwards, so the controls always reflect the
        /// current resource.
        /// </summary>
        private void Get_Lang()
        {
            if (Lang_Obj == null)
            {
                Lang_Obj = new Lang();
            }
            else
            {
                Lang_Obj.Get_Lang_Resource_File();
            }

            Set_UI_Lang();
        }

        private void Set_UI_Lang()
        {
            // Every assignment sits in one try block, so the first lookup or assignment that
            // throws silently skips all the ones after it while earlier ones stay applied. If
            // Lang_Obj were null, nothing would change.
            try
            {
                Speed_Label.Content = Lang_Obj.Get_Lang_Resource("Speed");
                Bri_Label.Content = Lang_Obj.Get_Lang_Resource("Brightness");
                wait_msg.Content = Lang_Obj.Get_Lang_Resource("Wait_msg");
                but_cal.Content = Lang_Obj.Get_Lang_Resource("But_Cal");
                but_white.Content = Lang_Obj.Get_Lang_Resource("But_White");
                but_apply.Content = Lang_Obj.Get_Lang_Resource("But_Apply");
                but_reset.Content = Lang_Obj.Get_Lang_Resource("but_reset");
                HW_Label1.Content = Lang_Obj.Get_Lang_Resource("HW_Label1");
                // VGA3FAN receives the whole resource table rather than single strings, so it can
                // do its own lookups.
                VGA3FAN.Lang_Resource = Lang_Obj.Lang_Resource;
                // These four strings go into fields rather than controls, so they only show up
                // where those fields are read later.
                Profile_name_desp = Lang_Obj.Get_Lang_Resource("Profile");
                Add_desp = Lang_Obj.Get_Lang_Resource("ADD");
                Calibration_Desp = Lang_Obj.Get_Lang_Resource("Calibration");
                Step_Desp = Lang_Obj.Get_Lang_Resource("Step");
                but_home.Content = Lang_Obj.Get_Lang_Resource("SYNCMODE");
                VGA_Dir_Labe.Content = Lang_Obj.Get_Lang_Resource("Direction");
                Add_F_Color_But.ToolTip = Lang_Obj.Get_Lang_Resource("Custom_Color");
                Fav_Label.Text = Lang_Obj.Get_Lang_Resource("Favorite Color");
                // Set_VGA_UI_Lang receives its text as a list, and here it holds exactly one
                // entry, the LCD display setting caption.
                List<String> input = new List<String>();
                input.Add(Lang_Obj.Get_Lang_Resource("LCD DISPLAY SETTING"));
                VGA3FAN.Set_VGA_UI_Lang(input);
            }
            catch (Exception) { }
        }


        private void Set_Home_Image(string Image_uri)
        {
            try
            {
                // Pack URI into the CalbeVex assembly's Image folder. A missing file or bad
                // name is ignored and the brush keeps its previous image.
                string uri = "pack://application:,,,/CalbeVex;component/Image/" + Image_uri;
                Homr_BG.ImageSource = new BitmapImage(new Uri(uri));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Works the same way as Set_Home_Image but targets the brush the caller passes, for
        /// example F_Color_BG. Only its ImageSource is set, so the ref reference itself is never
        /// replaced. A failed load leaves the previous image.
        /// </summary>
        private void Set_UI_Image(string Image_uri, ref ImageBrush Image_Obj)
        {
            try
            {
                string uri = "pack://application:,,,/CalbeVex;component/Image/" + Image_uri;
                Image_Obj.ImageSource = new BitmapImage(new Uri(uri));
            }
            catch (Exception) { }
        }

        private void Set_UI_Color()
        {
            System.Windows.Media.SolidColorBrush defaultcolor = new System.Windows.Media.SolidColorBrush(CommUI.Int_To_Color((uint)CommUI.Get_Default_Color_from_Appcenter()));

            // Theme numbers do not match resource suffixes one to one. 0 uses suffix 0 with the B
            // image, 1 uses suffix 3 with O, 2 uses suffix 2 with G, and 3 uses suffix 1 with R.
            // FindResource throws if a key is missing, and the cast fails if the resource is not a
            // SolidColorBrush.
            switch (AppCenter_Obj.Color_Number)
            {
                case 0:
                    this.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_0");
                    Col_Sel.Foreground = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_0");
                    Col_Sel.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("BGuicolor_0");
                    Col_Sel.BorderBrush = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_Border_0");
                    Set_Home_Image("SyncModeButton_B.png");
                    Set_UI_Image("Edit-3.png", ref F_Color_BG);
                    // Only the file name is recorded here; nothing in this method loads it.
                    // F_Color_BG gets Edit-3.png in every case.
                    Edit_Bg_Uri = "Edit-b.png";
                    break;
                case 1:
                    this.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_3");
                    Col_Sel.Foreground = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_3");
                    Col_Sel.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("BGuicolor_3");
                    Col_Sel.BorderBrush = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_Border_3");
                    Set_Home_Image("SyncModeButton_O.png");
                    Set_UI_Image("Edit-3.png", ref F_Color_BG);
                    Edit_Bg_Uri = "Edit-o.png";
                    break;
                case 2:
                    this.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_2");
                    Col_Sel.Foreground = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_2");
                    Col_Sel.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("BGuicolor_2");
                    Col_Sel.BorderBrush = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_Border_2");
                    Set_Home_Image("SyncModeButton_G.png");
                    Set_UI_Image("Edit-3.png", ref F_Color_BG);
                    Edit_Bg_Uri = "Edit-g.png";
                    break;
                case 3:
                    this.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_1");
                    Col_Sel.Foreground = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_1");
                    Col_Sel.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("BGuicolor_1");
                    Col_Sel.BorderBrush = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_Border_1");
                    Set_Home_Image("SyncModeButton_R.png");
                    Set_UI_Image("Edit-3.png", ref F_Color_BG);
                    Edit_Bg_Uri = "Edit-r.png";
                    break;
                // Any other number, such as 7 or -1, falls back to the same theme as case 1.
                default:
                    this.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_3");
                    Col_Sel.Foreground = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_3");
                    Col_Sel.Background = (System.Windows.Media.SolidColorBrush)this.FindResource("BGuicolor_3");
                    Col_Sel.BorderBrush = (System.Windows.Media.SolidColorBrush)this.FindResource("uicolor_Border_3");
                    Set_Home_Image("SyncModeButton_O.png");
                    Set_UI_Image("Edit-3.png", ref F_Color_BG);
                    Edit_Bg_Uri = "Edit-o.png";
                    break;
            }
        }

        /// <summary>
        /// Sel 0 uses the current easy color, 2 uses Hi_Color and 3 builds a rainbow gradient.
        /// Every other value, including 1, shows Dark_Color.
        /// </summary>
        private void Set_DeviceButton_Color(int Sel)
        {
            System.Windows.Media.SolidColorBrush brush;
            switch (Sel)
            {
                case 0:
                    // Only R, G and B are copied, and FromRgb sets alpha to 255, so this swatch is
                    // always opaque.
                    brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(Led_Fun.Current_Easy_Color.R, Led_Fun.Current_Easy_Color.G, Led_Fun.Current_Easy_Color.B));
                    Ani_Col_Sel.Background = brush;
                    break;
                case 2:
                    brush = new System.Windows.Media.SolidColorBrush(CommUI.Int_To_Color(Hi_Color));
                    Ani_Col_Sel.Background = brush;
                    break;
                case 3:
                    // The gradient runs diagonally from (0.2, 0.2) to (0.9, 0.9) in relative
                    // coordinates, so the corners beyond those points show the end colors.
                    System.Windows.Media.LinearGradientBrush rgbLGB = new System.Windows.Media.LinearGradientBrush();
                    rgbLGB.StartPoint = new System.Windows.Point(0.2, 0.2);
                    rgbLGB.EndPoint = new System.Windows.Point(0.9, 0.9);

                    // Offsets are spread evenly from 0 to 1, which assumes mColors has at least
                    // two entries. With 7 colors, for example, the step is 1/6 ≈ 0.167, and the
                    // stops fall at 0, 0.167, … up to 6 × 0.167 = 1.0.
                    double colorArrayCount = 1.0 / (System.Double)(CommUI.mColors.Length - 1);
                    for (int i = 0; i < CommUI.mColors.Length; i++)
                    {
                        uint Col_Int1 = CommUI.mColors[i];
                        rgbLGB.GradientStops.Add(new System.Windows.Media.GradientStop(CommUI.Int_To_Color(Col_Int1), colorArrayCount * i));
                    }
                    Ani_Col_Sel.Background = rgbLGB;
                    break;
                default:
                    brush = new System.Windows.Media.SolidColorBrush(CommUI.Int_To_Color(Dark_Color));
                    Ani_Col_Sel.Background = brush;
                    break;
            }
        }

        /// <summary>
        /// Sel = 0 Full UI
        /// Sel = 1 Display wait message
        /// </summary>
        /// <param name="Sel"></param>
        private void Display_Msg(int Sel)
        {
            // Sel 2 also shows the wait grid, but it hides the message board and leaves Op_Grid as
            // it is. Any other Sel value changes nothing, not even the cursor.
            switch (Sel)
            {
                case 0:
                    this.Cursor = Cursors.Arrow;
                    // Visibility is only reassigned when it differs, so repeated calls with the
                    // same Sel leave the elements untouched.
                    if (Waitmsg_Grid.Visibility != System.Windows.Visibility.Hidden)
                        Waitmsg_Grid.Visibility = System.Windows.Visibility.Hidden;
                    if (Op_Grid.Visibility != System.Windows.Visibility.Visible)
                        Op_Grid.Visibility = System.Windows.Visibility.Visible;
                    break;
                case 1:
                    this.Cursor = Cursors.Wait;
                    if (Op_Grid.Visibility != System.Windows.Visibility.Hidden)
                        Op_Grid.Visibility = System.Windows.Visibility.Hidden;
                    // The board is set only when the grid was hidden. After Sel 1, a call with Sel
                    // 2 therefore keeps the board visible, because the grid is already showing.
                    if (Waitmsg_Grid.Visibility != System.Windows.Visibility.Visible)
                    {
                        Waitmsg_board.Visibility = System.Windows.Visibility.Visible;
                        Waitmsg_Grid.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;
                case 2:
                    this.Cursor = Cursors.Wait;
                    if (Waitmsg_Grid.Visibility != System.Windows.Visibility.Visible)
                    {
                        Waitmsg_board.Visibility = System.Windows.Visibility.Hidden;
                        Waitmsg_Grid.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;
            }
        }

        private void Ami_Cmp(Object sender, EventArgs e)
        {
            // This cast assumes the event args are always UI_Ani.AniEventArges and the sender is a
            // UIElement. Otherwise it throws InvalidCastException. The element's final visibility
            // is whatever the animation passed in Vis.
            UI_Ani.AniEventArges aniEventArges = (UI_Ani.AniEventArges)e;
            ((UIElement)sender).Visibility = aniEventArges.Vis;
        }
    }
}
