/*
 * Keeps RGBFusion running: the app exits if another Check_Kill process exists, then a thread-pool
 * timer checks every ten seconds for an RGBFusion process. When none is found, it launches
 * RunLed.exe and shows the message window, switching visibility on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace Check_Kill
{
  /// <summary>
  /// MainWindow.xaml 的互動邏輯
  /// </summary>
  public partial class MainWindow : Window
  {
    Timer Check_Timer;
    string Msg_txt = "Some program Closed RGBFusion , RGBFusion will Restart";
    public MainWindow()
    {
      InitializeComponent();
      Check_Re_Run();
      // Must come before starting the timer, whose first callback fires at once (due time 0) and
      // goes through Adapter.
      Adapter.Initialize();
      Check_Timer = new Timer(Check_TimeCallBack);
      Check_Timer.Change(0, 10000);
    }

    private void Check_TimeCallBack(object Sender)
    {
      Visibility Show_Vis = Visibility.Visible;
      // Pauses the timer so a slow check cannot overlap the next tick; it is rearmed at the end.
      Check_Timer.Change(-1, -1);
      Process[] process = Process.GetProcessesByName("RGBFusion");
      if (process.Length == 0)
      {
        Run_RGBFusion();
        Show_Vis = Visibility.Visible;
      }
      else
      {
        Show_Vis = Visibility.Collapsed;
      }
      Adapter.Invoke((obj) =>
      {
        // Assigns only on a change, so repeated ticks with the same result leave the window alone.
        if (this.Visibility != Show_Vis)
        {
          this.Visibility = Show_Vis;
          Msg.Text = Msg_txt;
        }
      }, null);
      Check_Timer.Change(10000, 10000);
    }

    /// <summary>
    /// 防二執行
    /// </summary>
    private void Check_Re_Run()
    {
      Process[] process = Process.GetProcessesByName("Check_Kill");
      // The count includes this process, so more than one means another copy is running.
      if (process.Length > 1)
      {
        Environment.Exit(0);
      }
    }

    /// <summary>
    /// 啟動RGBFusion
    /// </summary>
    private void Run_RGBFusion()
    {
      Process Launch = new Process()
      {
        StartInfo =
            {
              FileName= Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion\RunLed.exe",
              Arguments="-fromweb",
              UseShellExecute = false,
              WindowStyle = ProcessWindowStyle.Normal,
              WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion",
            },
      };

      try
      {
        Launch.Start();
      }
      catch (Win32Exception)
      {
      }
    }

    private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      DragMove();
    }
  }
}
