/*
 * Shows a custom message dialog. The constructor picks an icon, fills the message and button
 * labels, and hides the Cancel label or the Left/Right/mBtn controls as asked. On load, the text
 * takes its color from App's table for the current skin, and the hover handlers swap each label
 * between that color and a filled highlight. A press on a label followed by a release on OK or
 * Cancel stores the answer in result and closes the window; Window_Closing then copies it into
 * DialogResult and turns the Left/Right toggles into L_R.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
public enum BtnType
{
    BTN_OK_CANCEL = 0,
    BTN_OK,
};

public enum IconType
{
    INFORMATION = 0,
    WARNING,
    ERR,
};

namespace OSDSidekick
{
    /// <summary>
    /// MessageWnd.xaml 的交互逻辑
    /// </summary>
    public partial class MessageWnd : Window
    {
        /// <summary>
        /// Set to "L", "R" or "0" from the Left/Right toggles when the window closes; null before
        /// that.
        /// </summary>
        public string L_R { get; set; }
        int iSelectColor = 0;
        bool bLBDwn = false;
        BtnType btnType;
        Brush brush1;

        public MessageWnd ()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Defaults to false, so any way of closing other than the OK label gives a false
        /// DialogResult.
        /// </summary>
        bool result;

        public MessageWnd(IconType icon_type, string Msg, BtnType bnType, string ok, string cancel, string left_right)
        {
            InitializeComponent();

            switch (icon_type)
            {
                case IconType.ERR:
                    // Pack URIs resolve only if these images are built into the application (blank placeholders here).
                    this.img_Icon.Source = LoadImg(new Uri("pack://application:,,,/Images/icon_Error.png")) as ImageSource;
                    break;

                case IconType.WARNING:
                    this.img_Icon.Source = LoadImg(new Uri("pack://application:,,,/Images/icon_Alert.png")) as ImageSource;
                    break;

                default:
                    this.img_Icon.Source = LoadImg(new Uri("pack://application:,,,/Images/icon_Info.png")) as ImageSource;
                    break;
            }
            
            if(null == ok)
            {
                ok = "OK";
            }
            if (null == cancel)
            {
                cancel = "Cancel";
            }

            this.lab_Msg.Content = Msg;
            this.lab_OK.Content = ok;
            this.lab_Cancel.Content = cancel;

            // Hidden rather than Collapsed, so the Cancel label keeps its layout space.
            if (bnType != BtnType.BTN_OK_CANCEL)
            {
                this.lab_Cancel.Visibility = Visibility.Hidden;
            }

            // Only the exact string "-1" hides the toggles and mBtn, so the user cannot tick Left
            // or Right.
            if(left_right == "-1")
            {
                this.Left.Visibility = Visibility.Hidden;
                this.Right.Visibility = Visibility.Hidden;
                this.mBtn.Visibility = Visibility.Hidden;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ToString("X") gives unpadded uppercase hex, so skin 0 becomes "#FF00A5FF", which
            // BrushConverter reads as opaque ARGB; skin_color outside 0 to 3 throws
            // IndexOutOfRangeException.
            string Color = "#" + App.iColor[App.skin_color].ToString("X");
            BrushConverter converter = new BrushConverter();
            // brush1 is only assigned here, so the hover handlers depend on Loaded having run
            // first.
            brush1 = converter.ConvertFrom(Color) as SolidColorBrush;

            lab_Msg.Foreground = brush1;
            lab_OK.Foreground = brush1;
            lab_Cancel.Foreground = brush1;

            Left.Foreground = brush1;
            Right.Foreground = brush1;
            mBtn.Foreground = brush1;
        }

        public BitmapImage LoadImg(Uri uri)
        {
            return new BitmapImage(uri);
        }

        private void lab_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shared by the OK and Cancel labels; any other sender is ignored.
            Label lab = sender as Label;

            if (null == lab)
            {
                return;
            }

            this.Cursor = System.Windows.Input.Cursors.Hand;

            switch (lab.Name)
            {
                case "lab_OK":
                    // Hover inverts the label: white text on a brush1 background.
                    lab_OK.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
                    lab_OK.Background = brush1;
                    break;

                case "lab_Cancel":
                    lab_Cancel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
                    lab_Cancel.Background = brush1;
                    break;

                default:
                    break;
            }
        }

        private void lab_MouseLeave(object sender, MouseEventArgs e)
        {
            Label lab = sender as Label;

            if (null == lab)
            {
                return;
            }

            switch (lab.Name)
            {
                case "lab_OK":
                    lab_OK.Foreground = brush1;
                    lab_OK.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                    break;

                case "lab_Cancel":
                    lab_Cancel.Foreground = brush1;
                    lab_Cancel.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                    break;

                default:
                    break;
            }

            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void lab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Label lab = sender as Label;

            if (null == lab)
            {
                return;
            }

            // The flag is never cleared, so after any press on a label, a later release on OK or
            // Cancel closes the dialog.
            bLBDwn = true;

            // Stops the press from bubbling further up the element tree, where a window-level drag
            // handler could receive it.
            e.Handled = true;
        }

        private void lab_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Label lab = sender as Label;

            if (null == lab)
            {
                return;
            }

            if (bLBDwn)
            {
                switch (lab.Name)
                {
                    case "lab_OK":
                        result = true;
                        Close();
                        break;

                    case "lab_Cancel":
                        result = false;
                        Close();
                        break;

                    default:
                        break;
                }
            }

        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window while the left button is held; WPF throws
            // InvalidOperationException if that button is not down.
            this.DragMove();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Setting DialogResult is only allowed on a window opened with ShowDialog;
                // otherwise the empty catch swallows the exception, the L_R assignments are
                // skipped, and L_R stays null.
                this.DialogResult = result;

                if (Left.IsChecked == true)
                {
                    L_R = "L";
                }
                else if (Right.IsChecked == true)
                {
                    L_R = "R";
                }
                else
                {
                    L_R = "0";
                }
            }
            catch 
            {
            }
        }

        private void Left_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the other toggle keeps Left and Right from both being ticked, while still
            // letting both be clear.
            if (Left.IsChecked == true)
            {
                Right.IsChecked = false;
            }
        }

        private void Right_Click(object sender, RoutedEventArgs e)
        {
            if (Right.IsChecked == true)
            {
                Left.IsChecked = false;
            }
        }
    }
}
