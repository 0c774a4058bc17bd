/*
 * Colour picker control that draws a colour wheel bitmap sized for display scaling. The user picks
 * a colour by pressing or dragging on the wheel, clicking preset colour buttons, or typing R, G
 * and B values. Each path updates GSel_Color and refreshes the R/G/B text boxes and the hex label.
 * Show_Color_Panel must run before any confirm path, because Color_Sel_OK writes into the button
 * object it stores. Releasing the mouse on the wheel, pressing Enter in an RGB box, or the
 * SelectedColorChanged handler raises On_OKBut_Click with that updated button.
 */
namespace CalbeVex
{
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Media;

    public partial class Color_Sel : UserControl
    {
        public delegate void But_Click_Event(CommUI.But_class ButParam);
        public delegate void But_Click_Event2();
        /// <summary>
        /// Handlers receive the same Sel_But instance after Color_Sel_OK has written the chosen
        /// colour and scene settings into it.
        /// </summary>
        public event But_Click_Event On_OKBut_Click;
        public event But_Click_Event2 On_ExitBut_Click;

        private CommUI.But_class Sel_But;
        private System.Drawing.Color GSel_Color;
        /// <summary>
        /// -1 marks a non-scene pattern, and Color_Sel_OK then sets Show_time and TransitionsTeime
        /// to -1 as well.
        /// </summary>
        private int GSceneType;

        private UIEffect.WPF_Color_wheel Color_wheel_Obj;
        private System.Drawing.Bitmap Color_Wheel_BMP;

        public Color_Sel()
        {
            this.InitializeComponent();
            if (Color_wheel_Obj == null)
            {
                // The wheel bitmap is generated at the size returned by Get_Copy_Size for the
                // current DIP factor, then converted to an image source at the image element's own
                // Width and Height.
                System.Drawing.Size DIP_size = UIEffect.UI_Gdi.Get_Copy_Size(new System.Drawing.Size((int)Color_Wheel_image.Width, (int)Color_Wheel_image.Height), UIEffect.UI_Gdi.Get_DIP());
                Color_wheel_Obj = new UIEffect.WPF_Color_wheel(DIP_size.Width, DIP_size.Height);
                Color_Wheel_BMP = Color_wheel_Obj.Whelle_Bmp;
                Color_Wheel_image.Source = UIEffect.UI_Gdi.Bitmap_to_imagesource(Color_Wheel_BMP, (int)Color_Wheel_image.Width, (int)Color_Wheel_image.Height);
            }
        }

        public void Set_ColorValue_Grid_Visibility(System.Windows.Visibility Vis)
        {
            ColorValue_Grid.Visibility = Vis;
        }

        public void Show_Color_Panel(CommUI.But_class mSel_But)
        {
            Sel_But = mSel_But;
            // Only SCENES keeps the button's ScenesType; LED_CHANDELIER and every other pattern
            // type map to -1.
            switch (Sel_But.PatternType)
            {
                case CommUI.CLed_Display.LED_CHANDELIER:
                    GSceneType = -1;
                    break;
                case CommUI.CLed_Display.SCENES:
                    GSceneType = Sel_But.ScenesType;
                    break;
                default:
                    GSceneType = -1;
                    break;
            }
            // The marker moves only if this colour differs from the wheel's current selection.
            Set_SEL_Color(Sel_But.Start_Color);
        }

        private void cchooser_SelectedColorChanged_DragMove(object sender, System.EventArgs e)
        {
            Show_Color_HEX();
        }

        private void Show_Color_HEX()
        {
            // Reads the wheel's current selection, so any value just assigned to GSel_Color is
            // replaced by the wheel's colour.
            GSel_Color = Color_wheel_Obj.Selected_Color.Color;
            int R = GSel_Color.R;
            int G = GSel_Color.G;
            int B = GSel_Color.B;
            R_value.Text = R.ToString();
            G_value.Text = G.ToString();
            B_value.Text = B.ToString();
            // The hex text has no '#' and no alpha; for example R=255, G=128, B=0 gives "FF8000".
            HEX_value.Content = string.Format("{0:X2}{1:X2}{2:X2}", GSel_Color.R, GSel_Color.G, GSel_Color.B);
        }

        private void cchooser_SelectedColorChanged(object sender, System.EventArgs e)
        {
            Show_Color_HEX();
            if (On_OKBut_Click != null)
            {
                On_OKBut_Click(Color_Sel_OK());
            }
        }
        private void Set_SEL_Color(System.Windows.Media.Color Sel_Color)
        {
            // Converts the WPF colour to a System.Drawing colour, keeping alpha, so it can be
            // compared with the wheel's selection.
            System.Drawing.Color Trans_Sel_Color = System.Drawing.Color.FromArgb((int)Sel_Color.A, (int)Sel_Color.R, (int)Sel_Color.G, (int)Sel_Color.B);

            if (Color_wheel_Obj.Selected_Color.Color != Trans_Sel_Color)
            {
                // The wheel maps the colour's HSL value to a point in image coordinates, and the
                // marker is centred there.
                Set_Sel_Ellipse_Pos(Color_wheel_Obj.Get_Color_Point(new UIEffect.WPF_Color_wheel.HSLColor(Trans_Sel_Color), Color_Wheel_image.Width, Color_Wheel_image.Height), System.Windows.Visibility.Visible);
                GSel_Color = Trans_Sel_Color;
                Show_Color_HEX();
            }
        }

        private System.Windows.Media.Color Get_Sel_Color()
        {
            System.Windows.Media.Color Sel_Color = System.Windows.Media.Color.FromArgb(GSel_Color.A, GSel_Color.R, GSel_Color.G, GSel_Color.B);

            return Sel_Color;
        }

        public CommUI.But_class Color_Sel_OK()
        {
            // Changes and returns the stored button object itself, so the caller and this control
            // share the same instance.
            Sel_But.Start_Color = Get_Sel_Color();
            Sel_But.Selected = false;
            if (GSceneType == -1)
            {
                Sel_But.Show_time = -1;
                Sel_But.TransitionsTeime = -1;
                Sel_But.ScenesType = GSceneType;
            }
            else
            {
                Sel_But.ScenesType = GSceneType;
            }
            return Sel_But;
        }

        private void Color_Button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button tButton = (System.Windows.Controls.Button)sender;
            System.Windows.Media.SolidColorBrush tBrush = ((System.Windows.Media.SolidColorBrush)tButton.Background);
            Set_SEL_Color(tBrush.Color);
        }

        public void Set_Lang(Lang Lang_Obj)
        {
            if (Lang_Obj == null)
            {
                Lang_Obj = new Lang();
            }
        }

        private void cchooser_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void windowsFormsHost_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Enter applies all three boxes at once, while Up and Down step the focused box by one. A
        /// step is taken only if the result stays within 0 to 255, and other keys leave the text
        /// unchanged. With 300 typed, Up does nothing but Down gives 299.
        /// </summary>
        private void RGB_Input(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                Set_Color_From_Text();
            }
            else
            {
                System.Windows.Controls.TextBox tTextBox = (System.Windows.Controls.TextBox)sender;
                int Value = 0;
                if (int.TryParse(tTextBox.Text, out Value))
                {
                    if (e.Key == System.Windows.Input.Key.Up)
                    {
                        if (Value < 255)
                        {
                            Value++;
                            tTextBox.Text = Value.ToString();
                        }
                    }
                    else if (e.Key == System.Windows.Input.Key.Down)
                    {
                        if (Value > 0)
                        {
                            Value--;
                            tTextBox.Text = Value.ToString();
                        }
                    }
                }
            }
        }

        private void Set_Color_From_Text()
        {
            try
            {
                System.Windows.Media.Color tColor;
                int R_Value;
                int G_Value;
                int B_Value;
                if (int.TryParse(R_value.Text, out R_Value) && int.TryParse(G_value.Text, out G_Value) && int.TryParse(B_value.Text, out B_Value))
                {
                    // Alpha is kept from the current colour. In the default unchecked context, the
                    // byte casts wrap out-of-range values, so 256 becomes 0 and 300 becomes 44.
                    tColor = System.Windows.Media.Color.FromArgb(GSel_Color.A, (byte)R_Value, (byte)G_Value, (byte)B_Value);
                    // Moves keyboard focus from the text box to the hex label before the colour is
                    // applied.
                    System.Windows.Input.Keyboard.Focus(HEX_value);
                    Set_SEL_Color(tColor);
                    if (On_OKBut_Click != null)
                    {
                        On_OKBut_Click(Color_Sel_OK());
                    }
                }
            }
            catch (System.Exception )
                {

            }
        }

        public System.Windows.Point Get_Wheel_Point()
        {
            // Returns the wheel image's top-left corner in the coordinate space of userControl's
            // visual parent.
            System.Windows.UIElement Parent = System.Windows.Media.VisualTreeHelper.GetParent(userControl) as System.Windows.UIElement;
            return Color_Wheel_image.TranslatePoint(new System.Windows.Point(0, 0), Parent);
        }

        public void Set_Bkimage(System.Drawing.Bitmap BG_pic)
        {
        }

        private void Color_Wheel_image_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // While the left button is held, the selection follows the pointer; the selection
            // event is raised only on release.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                Get_Sel_Color(e.GetPosition(Color_Wheel_image));
            }
        }

        private void Color_Wheel_image_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (On_OKBut_Click != null)
            {
                On_OKBut_Click(Color_Sel_OK());
            }
        }

        private void Get_Sel_Color(System.Windows.Point mouse_point)
        {
            // The wheel returns false for a point outside its colour area; the marker is then
            // hidden and the previous selection is kept.
            if (Color_wheel_Obj.Get_Sel_Color(mouse_point, Color_Wheel_image.Width, Color_Wheel_image.Height))
            {
                Set_Sel_Ellipse_Pos(mouse_point, System.Windows.Visibility.Visible);
                Show_Color_HEX();
            }
            else
            {
                Set_Sel_Ellipse_Pos(mouse_point, System.Windows.Visibility.Hidden);
            }
        }

        private void Set_Sel_Ellipse_Pos(System.Windows.Point Mouse_point, System.Windows.Visibility Vis)
        {
            // Offsets by half the ellipse size so the marker is centred on the point.
            System.Windows.Controls.Canvas.SetLeft(Sel_Ellipse, Mouse_point.X - (Sel_Ellipse.Width / 2));
            System.Windows.Controls.Canvas.SetTop(Sel_Ellipse, Mouse_point.Y - (Sel_Ellipse.Height / 2));
            if (Sel_Ellipse.Visibility != Vis)
            {
                Sel_Ellipse.Visibility = Vis;
            }
        }

        private void Color_Wheel_image_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Get_Sel_Color(e.GetPosition(Color_Wheel_image));
        }
    }
}
