/*
 * Runs the main WPF window of an RGB control tool. The constructor sets the working directory,
 * sends message 39321 to processes named RGBFusion, and calls Kill_Process on a fixed list of
 * process names. It then connects the Main_UI drag and button events to this window. On load,
 * command-line arguments pick a start mode, and the fromweb field set there decides whether the
 * resolution warning is shown. When the native handle exists, the window lets message 39321
 * through the message filter, registers for USB notifications, and hooks WndProc, which handles
 * end-of-session itself and passes every other message to Main_UI.mWndProc.
 */
using CalbeVex;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace RGBFusion
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set by the -fromweb or -cmd: argument in RgbFusion_Loaded, and read only there to skip
        /// the low-resolution warning.
        /// </summary>
        private bool fromweb = false;

        public MainWindow()
        {
            this.InitializeComponent();
            try
            {
                // Relative paths in this process resolve against this install folder; any failure
                // is swallowed and the start directory stays.
                Directory.SetCurrentDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) +
                                              @"\NORRANO\RGBFusion\");
            }
            catch (Exception)
            {
            }

            // The same number is allowed through the window message filter in Set_Windows_Msg.
            uint newid = 39321; //custom message to rgbfusion.exe if other instance is already running
            int wParam = 0;
            int lParam = 0;

            CommUI.Send_to_Process("RGBFusion", newid, wParam, lParam);

            CommUI.Kill_Process("SelLed", true);
            CommUI.Kill_Process("SelLedV2", true);
            CommUI.Kill_Process("Check_Kill", true);
            // Unlike the other calls, RGBFusion is passed false here, while both exit paths below
            // pass true.
            CommUI.Kill_Process("RGBFusion", false);
            CommUI.Kill_Process("MBLed", true);
            CommUI.Kill_Process("GvLedService", true);

            // add drag method and event
            this.Main_UI.Apply_Drag += new RGB_UI.Drag_delegate(Main_UI_Apply_Drag);
            // add window minimize, close button method and event
            this.Main_UI.ButClick_Fun += new RGB_UI.Click_delegate(Main_UI_ButClick_Fun);
        }

        private void Main_UI_ButClick_Fun(object Sender, int But_Sel)
        {
            // Button codes: 0 exits, 1 restores and brings to front, 2 hides from screen and
            // taskbar to the tray icon, 3 minimizes with Show_Try(true).
            switch (But_Sel)
            {
                case 2:
                    Main_UI.Tray.Show_Try(true);
                    this.Visibility = Visibility.Collapsed;
                    ShowInTaskbar = false;
                    break;
                // Topmost is set here and is not cleared anywhere in this class.
                case 1:
                    Main_UI.Tray.Show_Try(false);
                    this.Visibility = Visibility.Visible;
                    Topmost = true;
                    WindowState = WindowState.Normal;
                    ShowInTaskbar = true;
                    break;
                case 3:
                    Main_UI.Tray.Show_Try(true);
                    this.Visibility = Visibility.Visible;
                    WindowState = WindowState.Minimized;
                    ShowInTaskbar = true;
                    break;
                // No Close() is called; shutdown goes through Exit_Off_Setting and the
                // Kill_Process calls.
                case 0:
                    Main_UI.Tray.Show_Try(false);
                    Main_UI.Exit_Off_Setting();
                    //close notifyer
                    CommUI.Kill_Process("Check_Kill", true);
                    CommUI.Kill_Process("RGBFusion", true);
                    break;
            }
        }

        private void Main_UI_Apply_Drag()
        {
            // WPF's DragMove works only while the left mouse button is down and throws otherwise,
            // so Main_UI must raise Apply_Drag from a left-button press.
            DragMove();
        }

        private void RGB_UI_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void RgbFusion_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stays -1 unless a mode argument appears; a later argument overwrites an earlier
                // one, so "-o -i" ends as 1.
                int func_mode = -1;
                CommUI.Run_VS2008();
                string[] args = Environment.GetCommandLineArgs();
                // Keeps two empty strings unless a -cmd: argument replaces it, so the Length >= 4
                // check fails without one.
                string[] command = new string[2];
                foreach (string s in args)
                {
                    if (s.CompareTo("-fromweb") == 0)
                    {
                        fromweb = true;
                        Visibility = Visibility.Collapsed;
                    }

                    if (s.CompareTo("-o") == 0)
                    {
                        func_mode = 0;
                    }

                    if (s.CompareTo("-i") == 0)
                    {
                        func_mode = 1;
                    }

                    // Matches "-cmd:" anywhere in the argument; "-cmd:a:b:c" splits into four
                    // parts and passes the length check below.
                    if (s.IndexOf("-cmd:") != -1)
                    {
                        func_mode = 2;
                        command = s.Split(':');
                        fromweb = true;
                        Visibility = Visibility.Collapsed;
                    }
                }


                switch (func_mode)
                {
                    // With -o the window closes right after loading, before any control is loaded.
                    case 0:
                        Close();
                        break;
                    case 2:
                        if (command.Length >= 4)
                        {
                            Main_UI.Start_Load_Control_Command(this, command);
                        }
                        else
                        {
                            MessageBox.Show("Please enter right args!");
                            Close();
                        }

                        break;
                    // With -i nothing is loaded and the window stays as it is.
                    case 1:
                        break;
                    default:

                        // The warning only informs; Start_Load_Control runs whether or not it is
                        // shown.
                        if (SystemParameters.PrimaryScreenWidth < 1280 && !fromweb)
                        {
                            CalbeVex.CommUI.Message_Box(
                                "Screen resolution is too low, please set your Screen resolution higher then 1024x768",
                                2, null, false);
                        }

                        //start load the control
                        Main_UI.Start_Load_Control(this);
                        break;
                }
            }
            catch (Exception p1)
            {
                // Any exception from parsing or loading is shown with this method's name as the
                // caption.
                MessageBox.Show(p1.Message, "RgbFusion_Loaded");
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // Runs before the base call, using the HWND that exists once the source is
            // initialized.
            Set_Windows_Msg();
            base.OnSourceInitialized(e);
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(WndProc);
        }

        private void Set_Windows_Msg()
        {
            IntPtr windowHandle = new WindowInteropHelper(this).Handle;
            NativeMethods.CHANGEFILTERSTRUCT filter = new NativeMethods.CHANGEFILTERSTRUCT();
            filter.size = (uint) Marshal.SizeOf(filter);
            filter.info = NativeMethods.MessageFilterInfo.None;
            // A failure is reported with the Win32 error code, and the USB registration below
            // still runs.
            if (!NativeMethods.ChangeWindowMessageFilterEx(windowHandle, 39321, NativeMethods.ChangeWindowMessageFilterExAction.Allow, ref filter))
            {
                int lastError = Marshal.GetLastWin32Error();
                MessageBox.Show(String.Format("The error {0} occurred.", lastError));
            }

            UsbNotification.RegisterUsbDeviceNotification(windowHandle);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            IntPtr hRet = new IntPtr(1);
            // 17 is WM_QUERYENDSESSION: the code waits one second, calls mReboot_Setting, and ends
            // the processes before the session closes.
            if (msg == 17)
            {
                System.Threading.Thread.Sleep(1000);
                Main_UI.mReboot_Setting(true, false);
                //close notifyer
                CommUI.Kill_Process("Check_Kill", true);
                CommUI.Kill_Process("RGBFusion", true);
                return hRet;
            }

            // Every other message goes to Main_UI, which sets handled and the return value.
            return Main_UI.mWndProc(hwnd, msg, wParam, lParam, ref handled);
        }

        private void RgbFusion_StateChanged(object sender, EventArgs e)
        {
            // Only a return to Normal hides the tray icon; minimizing leaves it as the button
            // handler set it.
            if (this.WindowState == WindowState.Normal)
            {
                Main_UI.Tray.Show_Try(false);
            }
        }
    }
}
