/*
 * Drives an LED lighting control panel. Start_Load_Control sets up language, colors and a reset
 * timer, then starts a background thread that builds the LED hardware object Led_Fun; Ini_UI later
 * builds the tray icon, color wheel and device buttons and switches between mode 0 (simple) and
 * mode 1 (advanced per-area). Colors raised by the animation object reach the UI thread through
 * Adapter.Invoke and show in Ani_Col_Sel, and in one case are also written to the hardware. A
 * threading timer re-sends advanced-mode patterns for header, onboard and monitor areas, and for
 * graphics-card areas whose hardware-monitor color has changed. Many members used here, such as
 * Led_Fun, ExtArea_info, Select_adv_devcie and Ini_Flag, live in other parts of the partial class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using UIEffect;
using LedLib2;
using System.Diagnostics;
using Microsoft.Win32.SafeHandles;
using System.Windows.Media.Animation;
using HardwareHelperLib;
using System.Management;
using static CalbeVex.RGBAni;
using VGAUI;
using Color = System.Windows.Media.Color;


namespace CalbeVex
{
    public partial class RGB_UI : UserControl
    {
        /// <summary>
        /// Raised when the left mouse button goes down on the border, so the hosting window can
        /// start a drag.
        /// </summary>
        public event Drag_delegate Apply_Drag;
        /// <summary>
        /// Passes button actions to the host with a code: 0 after a confirmed exit, 2 from function
        /// buttons 2 and 3, and tray codes unchanged.
        /// </summary>
        public event Click_delegate ButClick_Fun;

        /// <summary>
        /// Its Color_Change event is hooked in the constructor, and its Ani_flag decides whether
        /// Ani_Obj_Color_Change updates the swatch at all.
        /// </summary>
        RGBAni.Ani_Class Ani_Obj = new RGBAni.Ani_Class();
        uint Dark_Color = 0xFF101010;
        /// <summary>
        /// Fixed swatch color that Ani_Col_Sel gets whenever Led_Fun.Current_Mode is not 0.
        /// </summary>
        uint Hi_Color = 0xFFA0A0A0;
        RGBAni.Ani_Pattern_Class Anipattern = new Ani_Pattern_Class();

        private List<Pattern_But_Class> Pattern_But_Array = new List<Pattern_But_Class>();
        private List<Device_But_Class> Device_But_Array = new List<Device_But_Class>();
        private UIEffect.UI_Ani UIeffect_Obj = new UIEffect.UI_Ani();

        /// <summary>
        /// Rebuilt on the UI thread at every timer reset: graphics-card areas first, then header,
        /// onboard and monitor areas, and sent as one batch.
        /// </summary>
        private List<CommUI.Area_class> Set_Reset_Area = new List<CommUI.Area_class>();

        /// <summary>
        /// /For Save and load RGB Fusion Profile
        /// </summary>
        private string Edit_Bg_Uri = "";
        int Pro_index = 1;
        int Area_num_Pub = 9;
        List<Button> Area_But_Array = new List<Button>();
        List<Pattern_But_Class> Adv_Pattern_But_Array = new List<Pattern_But_Class>();

        /// <summary>
        /// ////language para
        /// </summary>
        private string Calibration_Desp = "The RGB Header LED Strip Should Light Up.\nEnsure that you are using an RGB LED Strip and that it is Properly connected.\nPlease Select Color you see!";
        private string Step_Desp = "Step";

        /// <summary>
        /// For Color Calibration
        /// </summary>
        List<Calibration_info_class> Calibration_info_array = new List<Calibration_info_class>();

        /// <summary>
        /// For Change word
        private string Profile_name_desp = "Profile";
        private string Add_desp = "ADD";
        /// </summary>

        private CommUI.Pattern_Comb_Item Customized_Pattern = new CommUI.Pattern_Comb_Item();
        private CommUI.Pattern_Comb_Item Default_Pattern = new CommUI.Pattern_Comb_Item();

        /// <summary>
        /// Both the single brush and the three-brush array start gray.
        /// </summary>
        private System.Windows.Media.SolidColorBrush VGA_Grad_Color = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);
        private System.Windows.Media.SolidColorBrush[] VGA_Three_Color = new System.Windows.Media.SolidColorBrush[] { new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray),
                                                                                                                      new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray),
                                                                                                                      new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray)};

        private List<HardwareHelperLib.HH_Lib.Dev_struct> Org_USB_List = new List<HardwareHelperLib.HH_Lib.Dev_struct>();
        private List<HardwareHelperLib.HH_Lib.Dev_struct> Current_USB_List = new List<HardwareHelperLib.HH_Lib.Dev_struct>();

        HardwareHelperLib.HH_Lib hwh = new HardwareHelperLib.HH_Lib();

        VGAUI.AIO_Panel_struct AIO_struct = new VGAUI.AIO_Panel_struct();

        /// <summary>
        /// Color_Change is subscribed and Adapter.Initialize runs on the thread that creates the
        /// control, before any callback below can call Adapter.Invoke.
        /// </summary>
        public RGB_UI()
        {
            InitializeComponent();
            Ani_Obj.Color_Change += Ani_Obj_Color_Change;
            Adapter.Initialize();
        }

        /// <summary>
        /// Maps a brightness slider step to how much lightness to subtract. Step 9 gives 0 (no
        /// dimming) and step 0 gives 0.25. The cast truncates, so 4.7 becomes 4 and gives 0.15.
        /// Values outside 0 to 9 match no case and return 0. The steps are uneven: 7 to 6 drops
        /// 0.05, while the other neighbouring steps drop 0.025.
        /// </summary>
        private double Bri_to_Lightness(double Bri)
        {
            double Temp_Lightness = 0;

            switch ((int)Bri)
            {
                case 9:
                    Temp_Lightness = 0;
                    break;
                case 8:
                    Temp_Lightness = 0.025;
                    break;
                case 7:
                    Temp_Lightness = 0.05;
                    break;
                case 6:
                    Temp_Lightness = 0.1;
                    break;
                case 5:
                    Temp_Lightness = 0.125;
                    break;
                case 4:
                    Temp_Lightness = 0.15;
                    break;
                case 3:
                    Temp_Lightness = 0.175;
                    break;
                case 2:
                    Temp_Lightness = 0.2;
                    break;
                case 1:
                    Temp_Lightness = 0.225;
                    break;
                case 0:
                    Temp_Lightness = 0.25;
                    break;
            }

            return Temp_Lightness;
        }
        /// <summary>
        /// May be raised on any thread, so all work is queued through Adapter.Invoke. Color_value
        /// must be an HSLColor or the cast throws inside the queued action.
        /// </summary>
        private void Ani_Obj_Color_Change(object Color_value)
        {
            Adapter.Invoke((obj) =>
            {
                UIEffect.WPF_Color_wheel.HSLColor Temp_Color = (UIEffect.WPF_Color_wheel.HSLColor)Color_value;
                Color Temp_c = Color.FromRgb(Temp_Color.Color.R, Temp_Color.Color.G, Temp_Color.Color.B);

                // Only mode 0 with Ani_flag set updates the swatch from the animation. Mode 0 with
                // the flag cleared leaves it unchanged, and any other mode forces Hi_Color.
                if (Led_Fun.Current_Mode == 0)
                {
                    if (Ani_Obj.Ani_flag)
                    {
                        // For this MCU type, flash patterns show the animated color, and every
                        // other pattern shows the color read back from the MCU.
                        if (Led_Fun.Check_Mcu(2))
                        {
                            if (Led_Fun.Current_Pattern == CommUI.PatternType_Flash || Led_Fun.Current_Pattern == CommUI.PatternType_DFlash)
                            {
                                Ani_Col_Sel.Background = new SolidColorBrush(Temp_c);
                            }
                            else
                            {
                                Ani_Col_Sel.Background = new SolidColorBrush(CommUI.Int_To_Color(Led_Fun.Get_Current_MCU_Color()));
                            }
                        }
                        else if (Led_Fun.Check_Mcu(1))
                        {
                            // For this MCU type the flash patterns are driven from here: each
                            // animation step is also written to the LEDs as a static color.
                            if (Led_Fun.Current_Pattern == CommUI.PatternType_Flash || Led_Fun.Current_Pattern == CommUI.PatternType_DFlash)
                            {
                                // The dark half of the cycle (lightness under 0.5) sends black to
                                // the LEDs. The swatch still shows the undimmed animated color.
                                if (Temp_Color.Lightness < 0.5)
                                {
                                    Ani_Col_Sel.Background = new SolidColorBrush(Temp_c);
                                    Led_Fun.Set_Ezmode_Direct(LedMode.MODE_STATIC, Colors.Black);
                                }
                                else
                                {
                                    // The slider offset dims the bright half. For example,
                                    // lightness 0.8 with slider step 6 becomes 0.8 - 0.1 = 0.7,
                                    // and Temp_c is rebuilt so the swatch and the hardware both
                                    // get the dimmed color.
                                    Temp_Color.Lightness -= Bri_to_Lightness(Bri_Slider.Value);
                                    Temp_c = Color.FromRgb(Temp_Color.Color.R, Temp_Color.Color.G, Temp_Color.Color.B);
                                    Ani_Col_Sel.Background = new SolidColorBrush(Temp_c);
                                    Led_Fun.Set_Ezmode_Direct(LedMode.MODE_STATIC, Temp_c);
                                }
                            }
                            else
                            {
                                Ani_Col_Sel.Background = new SolidColorBrush(Temp_c);
                            }
                        }
                        else
                        {
                            Ani_Col_Sel.Background = new SolidColorBrush(Temp_c);
                        }
                    }
                }
                else
                {
                    Ani_Col_Sel.Background = new SolidColorBrush(CommUI.Int_To_Color(Hi_Color));
                }
            }, null);
        }

        /// <summary>
        /// Stores the command-line arguments and flag before the normal load, so later startup code
        /// can see them.
        /// </summary>
        public void Start_Load_Control_Command(Window Owner, string[] Cmd_str)
        {
            Use_Command_Flag = true;
            Command_Args = Cmd_str;
            Start_Load_Control(Owner);
        }
        /// <summary>
        /// Must be called before anything else: it sets Owner_Window, which dialogs and Ini_UI use.
        /// It also creates AppCenter_Obj and subscribes to it before Ini_UI starts its
        /// Check_Thread. Language strings load before the colors and the first message.
        /// </summary>
        public void Start_Load_Control(Window Owner)
        {
            Owner_Window = Owner;

            AppCenter_Obj = new CommUI.AppCenter_UI_CLass();

            AppCenter_Obj.Apply_Check_REG_Success += CallBack_Apply_Check_REG_Success;

            Get_Lang();

            Set_UI_Color();

            Display_Msg(1);

            Create_Adv_Pattern_Comb();

            // A Timer made with only a callback has an infinite due time, so it does not fire
            // until Change is called on it.
            Reset_Timer = new System.Threading.Timer(Reset_TimeCallBack);

            Start_Time = TimeSpan.FromTicks(DateTime.Now.Ticks);
            Reset_Time = TimeSpan.FromTicks(DateTime.Now.Ticks);

            // A background thread does not keep the process alive, so closing the app during
            // hardware setup is not blocked.
            Thread Ini_Thread = new Thread(Ini_Obj_Thread);

            Ini_Thread.IsBackground = true;

            Ini_Thread.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread. The timer is stopped first so a slow tick cannot overlap
        /// the next one, and it is rearmed at the end with a 10-second period.
        /// </summary>
        private void Reset_TimeCallBack(object Sender)
        {
            try
            {
                Reset_Timer.Change(-1, -1);

                TimeSpan Ts_Time = TimeSpan.FromTicks(DateTime.Now.Ticks) - TimeSpan.FromTicks(Reset_Time.Ticks);

                TimeSpan Ts_Inter = TimeSpan.FromTicks(DateTime.Now.Ticks) - TimeSpan.FromTicks(Start_Time.Ticks);

                // Resets only once Config_Obj.Adv_Reset seconds have passed since the last reset.
                // For example, with Adv_Reset 30 and 10-second ticks, about every third tick
                // resets.
                if (Ts_Time.TotalSeconds >= Led_Fun.Config_Obj.Adv_Reset)
                {
                    Reset_Time = TimeSpan.FromTicks(DateTime.Now.Ticks);

                    // The hardware is refreshed only in advanced mode, with no pending save, and
                    // when CommUI.Check_VGA_PanelEXE reports false.
                    if (Led_Fun.Current_Mode == 1 && bneedSave == false && (CommUI.Check_VGA_PanelEXE() == false))
                    {
                        Led_Fun.Set_HW_Status();

                        // The area lists are built on the UI thread because Get_VGA_Reset_Area
                        // reads Device_But_Array and may call Set_VGA_Monitor_color.
                        Adapter.Invoke((obj) =>
                        {
                            Set_Reset_Area.Clear();

                            foreach (var item in Get_VGA_Reset_Area())
                            {
                                Set_Reset_Area.Add(item);
                            }

                            foreach (var item in Get_Reset_Area())
                            {
                                Set_Reset_Area.Add(item);
                            }

                            // An empty batch sends nothing to the hardware.
                            if (Set_Reset_Area.Count > 0)
                            {
                                Led_Fun.Set_Adv_mode(Set_Reset_Area, true);
                            }
                        }, null);
                    }
                }

                Reset_Timer.Change(10000, 10000);
            }
            catch (Exception)
            {
                // After any exception, Start_Time is reset and the timer is rearmed so periodic
                // checks go on. Reset_Time is left as it was.
                Start_Time = TimeSpan.FromTicks(DateTime.Now.Ticks);
                Reset_Timer.Change(10000, 10000);
            }
        }

        /// <summary>
        /// Collects areas with a VGA monitor pattern whose card (1 to 4, from Get_Card_Number)
        /// reports a hardware color different from the cached VGA_HW_Current_Color for that card.
        /// Each such area gets a pattern built from the current card color. The per-card flags make
        /// Set_VGA_Monitor_color run at most once per card per call, and only if the selected
        /// device button's Model_Number matches the area's id. Other card numbers, or a cleared
        /// VGA_Monitor_Flag, add nothing.
        /// </summary>
        private List<CommUI.Area_class> Get_VGA_Reset_Area()
        {
            bool First_Card = false;
            bool Sec_Card = false;
            bool Thr_Card = false;
            bool Four_Card = false;
            CommUI.Pattern_Comb_Item Temp_Comb = null;

            List<CommUI.Area_class> Temp_List = new List<CommUI.Area_class>();

            foreach (var Comb_item in ExtArea_info)
            {
                if (Comb_item.Pattern_info.Type == CommUI.PatternType_VGA_Monitor)
                {
                    switch (Led_Fun.Get_Card_Number((int)Comb_item.Ext_Area_id))
                    {
                        case 1:
                            Temp_Comb = Get_VGA_HW_Monitor_Pattern(1);

                            if (Led_Fun.VGA_Monitor_Flag && VGA_HW_Current_Color != Temp_Comb.But_Args[0].Color)
                            {
                                if (!First_Card)
                                {
                                    // Select_adv_devcie is used as an index into Device_But_Array,
                                    // so it must be in range whenever a monitored card color has
                                    // changed.
                                    if (Device_But_Array[Select_adv_devcie].Model_Number == (int)Comb_item.Ext_Area_id)
                                    {
                                        Set_VGA_Monitor_color(Temp_Comb.Bg_Brush_Solid.Color);
                                    }

                                    First_Card = true;
                                }

                                // Every changed area on the card is added, even after the card's
                                // flag is set; the flag only limits the monitor color update.
                                Temp_List.Add(new CommUI.Area_class(Temp_Comb, Comb_item.Area_index, null));
                            }

                            break;
                        case 2:
                            Temp_Comb = Get_VGA_HW_Monitor_Pattern(2);

                            if (Led_Fun.VGA_Monitor_Flag && VGA_HW_Current_Color2 != Temp_Comb.But_Args[0].Color)
                            {
                                if (!Sec_Card)
                                {
                                    if (Device_But_Array[Select_adv_devcie].Model_Number == (int)Comb_item.Ext_Area_id)
                                    {
                                        Set_VGA_Monitor_color(Temp_Comb.Bg_Brush_Solid.Color);
                                    }

                                    Sec_Card = true;
                                }

                                Temp_List.Add(new CommUI.Area_class(Temp_Comb, Comb_item.Area_index, null));
                            }
                            break;
                        case 3:
                            Temp_Comb = Get_VGA_HW_Monitor_Pattern(3);

                            if (Led_Fun.VGA_Monitor_Flag && VGA_HW_Current_Color3 != Temp_Comb.But_Args[0].Color)
                            {
                                if (!Thr_Card)
                                {
                                    if (Device_But_Array[Select_adv_devcie].Model_Number == (int)Comb_item.Ext_Area_id)
                                    {
                                        Set_VGA_Monitor_color(Temp_Comb.Bg_Brush_Solid.Color);
                                    }

                                    Thr_Card = true;
                                }

                                Temp_List.Add(new CommUI.Area_class(Temp_Comb, Comb_item.Area_index, null));
                            }
                            break;
                        case 4:
                            Temp_Comb = Get_VGA_HW_Monitor_Pattern(4);

                            if (Led_Fun.VGA_Monitor_Flag && VGA_HW_Current_Color4 != Temp_Comb.But_Args[0].Color)
                            {
                                if (!Four_Card)
                                {
                                    if (Device_But_Array[Select_adv_devcie].Model_Number == (int)Comb_item.Ext_Area_id)
                                    {
                                        Set_VGA_Monitor_color(Temp_Comb.Bg_Brush_Solid.Color);
                                    }

                                    Four_Card = true;
                                }

                                Temp_List.Add(new CommUI.Area_class(Temp_Comb, Comb_item.Area_index, null));
                            }
                            break;
                    }

                }
            }

            return Temp_List;
        }

        /// <summary>
        /// Keeps areas whose device id is one of the listed header, onboard-MCU or monitor ids and
        /// whose pattern type is one of the listed type codes. Any other id or type is skipped.
        /// Items are added as they stand, without rebuilding their patterns.
        /// </summary>
        private List<CommUI.Area_class> Get_Reset_Area()
        {
            List<CommUI.Area_class> List_array = new List<CommUI.Area_class>();

            foreach (var item in ExtArea_info)
            {
                switch (item.Ext_Area_id)
                {
                    case LedLib2.ExtLedDev.DEV_HEADERLED1:
                    case LedLib2.ExtLedDev.DEV_MCUONBOARD1:
                    case LedLib2.ExtLedDev.DEV_MCUHEADER1:
                    case LedLib2.ExtLedDev.DEV_MCUHEADER2:
                    case LedLib2.ExtLedDev.DEV_MCUHEADER3:
                    case LedLib2.ExtLedDev.DEV_MCUHEADER4:
                    case LedLib2.ExtLedDev.DEV_MONITOR1:
                    case LedLib2.ExtLedDev.DEV_MONITOR2:
                    case LedLib2.ExtLedDev.DEV_MONITOR3:
                    case LedLib2.ExtLedDev.DEV_MONITOR4:
                    case LedLib2.ExtLedDev.DEV_MCUHEADER5:
                    case LedLib2.ExtLedDev.DEV_HEADERLED2:
                    case LedLib2.ExtLedDev.DEV_HEADERLED3:
                    case LedLib2.ExtLedDev.DEV_HEADERLED4:
                        switch (item.Pattern_info.Type)
                        {
                            case 1:
                            case 4:
                            case 9:
                            case 11:
                            case 23:
                            case 24:
                            case 25:
                            case 26:
                            case 27:
                            case 28:
                            case 29:
                                List_array.Add(item);
                                break;
                        }
                        break;
                }
            }

            return List_array;
        }
        /// <summary>
        /// Reads the current hardware color of card 1 to 4, falling back to card 1 for any other
        /// number. It then builds a new comb item from the pattern at Get_Comb_Pattern_Index(0) and
        /// overwrites its background brush and every button argument color with that color.
        /// </summary>
        private CommUI.Pattern_Comb_Item Get_VGA_HW_Monitor_Pattern(int Card_sel)
        {
            System.Windows.Media.Color Temp_color = System.Windows.Media.Colors.Black;

            switch (Card_sel)
            {
                case 1:
                    Temp_color = Led_Fun.Get_VGA_HW_Color(false);
                    break;
                case 2:
                    Temp_color = Led_Fun.Get_VGA_HW_Color2(false);
                    break;
                case 3:
                    Temp_color = Led_Fun.Get_VGA_HW_Color3(false);
                    break;
                case 4:
                    Temp_color = Led_Fun.Get_VGA_HW_Color4(false);
                    break;
                default:
                    Temp_color = Led_Fun.Get_VGA_HW_Color(false);
                    break;
            }

            CommUI.Pattern_Comb_Item HW_Comb = new CommUI.Pattern_Comb_Item(Get_Comb_Pattern_Index(0));
            HW_Comb.Bg_Brush_Solid = new SolidColorBrush(Temp_color);
            foreach (var col_item in HW_Comb.But_Args)
            {
                col_item.Color = CommUI.Color_To_Int(Temp_color);
            }

            return HW_Comb;
        }

        private void RGB_UI_Control_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the background init thread. The bindings are created first, and the three
        /// success events are subscribed before Ini_LED_Fun so callbacks raised during setup are
        /// not missed.
        /// </summary>
        private void Ini_Obj_Thread()
        {
            try
            {
                Set_Bind_Obj();

                Led_Fun = new Comm_LED_Fun(false);
                Led_Fun.Apply_ScanPeriphera_Scuuess += CallBack_Led_Fun_Apply_ScanPeriphera_Scuuess;
                Led_Fun.ApplyEZ_Success += CallBack_Led_Fun_ApplyEZ_Success;
                Led_Fun.ApplyAdv_Success += CallBack_Led_Fun_ApplyAdv_Success;
                Led_Fun.Ini_LED_Fun();

                // CommUI.Get_Easy_Pattern_color_Key returns the object to use, so Led_Fun is
                // reassigned from its result.
                Led_Fun = CommUI.Get_Easy_Pattern_color_Key(Led_Fun);

                // A PoweronStatus of 0 selects the off pattern.
                if (Led_Fun.Led_Ezsetup_Obj.PoweronStatus == 0)
                {
                    Led_Fun.Current_Pattern = CommUI.PatternType_off;
                }

                // Runs after the power-on check, once the starting pattern is settled.
                Led_Fun.LEd_Layout.Set_Support_Flag();
            }
            catch (Exception e)
            {
                // Any setup failure asks the user whether to restart. Answering No leaves the
                // thread ended with setup incomplete.
                if (MessageBox.Show("Startup error:" + e.Message + "Do You want Restart Program?", "RGBFusion Ini_Obj_Thread", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    Restart_RGBFusion(true);
                }
            }
        }
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Apply_Drag != null)
            {
                Apply_Drag();
            }
        }

        /// <summary>
        /// The button's Uid holds the action number. A Uid that is not an integer, or a number
        /// above 4, does nothing. Actions 2 and 3 behave the same: they forward code 2 and collapse
        /// the control, but only when a handler is attached. Action 4 toggles the custom-color flag
        /// and switches between edit and select mode.
        /// </summary>
        private void But_Fun_Click(object sender, RoutedEventArgs e)
        {
            int Sel_num = 0;

            if (int.TryParse(((Button)sender).Uid, out Sel_num))
            {
                switch (Sel_num)
                {
                    case 0:
                        Switch_Mode(0, "RGB FUSION", true);
                        break;
                    case 1:
                        Show_Config();
                        break;
                    case 2:
                        if (ButClick_Fun != null)
                        {
                            ButClick_Fun(sender, 2);
                            this.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case 3:
                        if (ButClick_Fun != null)
                        {
                            ButClick_Fun(sender, 2);
                            this.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case 4://Enbale/Disable
                        Set_Custom_Flag = !Set_Custom_Flag;
                        if (Set_Custom_Flag)
                        {
                            Set_Custom_Color_to_Edit_mode();
                        }
                        else
                        {
                            Set_Custom_Color_to_Select_mode();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Makes the control visible again before passing the tray's button code on to the host.
        /// </summary>
        private void Tray_ButClick_Fun(object Sender, int But_Sel)
        {
            this.Visibility = Visibility.Visible;
            ButClick_Fun(Sender, But_Sel);
        }

        /// <summary>
        /// Returns six dialog strings in a fixed order. If any lookup throws, the whole result is
        /// null rather than partly filled.
        /// </summary>
        private string[] Get_Config_Lang()
        {
            string[] Lang_Res = new string[6];

            try
            {
                Lang_Res[0] = Lang_Obj.Get_Lang_Resource("OPwd_Desp");
                Lang_Res[1] = Lang_Obj.Get_Lang_Resource("Pwd_Desp");
                Lang_Res[2] = Lang_Obj.Get_Lang_Resource("CPwd_Desp");
                Lang_Res[3] = Lang_Obj.Get_Lang_Resource("BIOS_OFF_Desp");
                Lang_Res[4] = Lang_Obj.Get_Lang_Resource("Start_Desp");
                Lang_Res[5] = Lang_Obj.Get_Lang_Resource("CheckUpdate_Desp");
            }
            catch (Exception)
            {
                Lang_Res = null;
            }

            return Lang_Res;
        }

        /// <summary>
        /// Chooses dialog variant 5 when no password is set (empty string) and 6 otherwise;
        /// Password_Str must not be null for the Length check. A returned config with a null
        /// Password_Str leaves all settings unchanged.
        /// </summary>
        private void Show_Config()
        {
            string[] Lang_Res = Get_Config_Lang();

            CommUI.RGBConfig_class Config_Temp;

            if (Led_Fun.Password_Str.Length == 0)
            {
                Config_Temp = CommUI.Show_Config_Dlg(Lang_Obj.Get_Lang_Resource("Pwd_Title_Desp"),
                                                                 Owner_Window,
                                                                 Lang_Obj.Right_To_Left,
                                                                 5,
                                                                 Led_Fun.Password_Str,
                                                                 Lang_Obj.Get_Lang_Resource("Pwd_Err"),
                                                                 "Disabled LED on S3/S4/S5",
                                                                 Led_Fun.Config_Obj, Lang_Res);

            }
            else
            {
                Config_Temp = CommUI.Show_Config_Dlg(Lang_Obj.Get_Lang_Resource("Pwd_Title_Desp"),
                                                                 Owner_Window,
                                                                 Lang_Obj.Right_To_Left,
                                                                 6,
                                                                 Led_Fun.Password_Str,
                                                                 Lang_Obj.Get_Lang_Resource("Pwd_Err"),
                                                                 "Disabled LED on S3/S4/S5",
                                                                 Led_Fun.Config_Obj, Lang_Res);
            }

            if (Config_Temp.Password_Str != null)
            {
                // The new config is stored first, because the following calls read
                // Led_Fun.Config_Obj and Password_Str.
                Led_Fun.Config_Obj = Config_Temp;
                Led_Fun.Password_Str = Led_Fun.Config_Obj.Password_Str;
                CommUI.Set_Easy_Pattern_color_Key(Led_Fun);
                Led_Fun.Set_BIOS_OFF_Check(Led_Fun.Config_Obj.BIOS_OFF_Check);
                Led_Fun.Set_Run(Led_Fun.Config_Obj);
            }
        }

        /// <summary>
        /// Sends exit code 0 to the host only when the user confirms the message box.
        /// </summary>
        private void Real_Exit(object sender, MouseButtonEventArgs e)
        {
            if (CommUI.Message_Box(Lang_Obj.Get_Lang_Resource("Exit_msg"), 1, Owner_Window, Lang_Obj.Get_Lang_Resource("check_msg"), Lang_Obj.Right_To_Left) == true)
            {
                if (ButClick_Fun != null)
                {
                    ButClick_Fun(sender, 0);
                }
            }
        }

        /// <summary>
        /// Starts an external helper executable only for one specific LED_ID and MB_210 board pair.
        /// UseShellExecute is false, so FileName must point straight at the executable under the
        /// 32-bit Program Files folder, and Start throws if it is missing.
        /// </summary>
        private void Set_Special_UI()
        {
            if (Led_Fun.LEd_Layout.LED_ID == 0x02310003 && Led_Fun.LEd_Layout.MB_ID == MBIdentify.MB_210)
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\SelLedV2.exe";
                startInfo.Arguments = "";
                startInfo.UseShellExecute = false;
                startInfo.WindowStyle = ProcessWindowStyle.Normal;
                startInfo.WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion";
                Process pro = new Process();
                pro.StartInfo = startInfo;
                pro.Start();
            }
        }

        /// <summary>
        /// The first successful call does the one-time setup: tray icon from an embedded resource,
        /// speed table, color wheel, device buttons, USB list, graphics-card check and the
        /// AppCenter thread. Later calls only rebuild the device buttons and switch mode again.
        /// Ini_Flag is set last, so a failure partway through shows a message box and the next call
        /// runs the full setup again.
        /// </summary>
        private void Ini_UI()
        {
            try
            {
                if (Ini_Flag == false)
                {
                    System.IO.Stream iconStream = Application.GetResourceStream(new Uri("pack://application:,,,/CalbeVex;component/Image/RGB_Fusion_Logo_RGB.ico")).Stream;

                    Tray_Icon = new System.Drawing.Icon(iconStream);

                    Tray = new Tray_Class(Tray_Icon, CommUI.Get_Version());

                    // The tray is told whether to show based on the owner window: true when the
                    // window is hidden, false when it is visible.
                    if (Owner_Window.Visibility != Visibility.Visible)
                    {
                        Tray.Show_Try(true);
                    }
                    else
                    {
                        Tray.Show_Try(false);
                    }

                    Tray.ButClick_Fun += Tray_ButClick_Fun;
                    //Get Linear time table first
                    Ani_Time_Table_Class.LoadSpeedValFromXml("IT8295");

                    Ini_Color_Wheel();

                    Create_Device_Button();

                    Get_Current_USB_List();

                    Check_Old_VGA();

                    // With no MCU LEDs, advanced mode is forced and the home button is hidden
                    // before the first Switch_Mode.
                    if (Led_Fun.Check_No_Mcu_LED())
                    {
                        Led_Fun.Current_Mode = 1;
                        but_home.Visibility = Visibility.Collapsed;
                    }

                    // The mode title is the first device button's name, with a fixed fallback when
                    // there are no device buttons.
                    if (Device_But_Array.Count > 0)
                    {
                        Switch_Mode(Led_Fun.Current_Mode, Device_But_Array[0].Device_name, true);
                    }
                    else
                    {
                        Switch_Mode(Led_Fun.Current_Mode, "RGB FUSION", true);
                    }

                    // Thread.Start may run only once per thread object, which the Ini_Flag guard
                    // ensures.
                    AppCenter_Obj.Check_Thread.Start();

                    Ini_Flag = true;

                }
                else
                {
                    Create_Device_Button();

                    if (Device_But_Array.Count > 0)
                    {
                        Switch_Mode(Led_Fun.Current_Mode, Device_But_Array[0].Device_name, true);
                    }
                    else
                    {
                        Switch_Mode(Led_Fun.Current_Mode, "RGB FUSION", true);
                    }
                }
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message, "Ini_UI");
            }
        }

        /// <summary>
        /// Asks only when no graphics card was found through Have_VGA, Check_VGA_Info2 returns 1
        /// for the checked series, and noShow_adv_msg is 0. Confirming launches the helper program.
        /// Led_Fun is refreshed whichever answer is given.
        /// </summary>
        private void Check_Old_VGA()
        {
            //For RTX 20 Series old VGA
            if ((Led_Fun.Have_VGA == false) && (Led_Fun.Check_VGA_Info2(VGAUI.VGA_Fan.VGA_Check_enum.RTX20_Series) == 1) && (Led_Fun.noShow_adv_msg == 0))
            {
                if (CommUI.Message_Box(Lang_Obj.Get_Lang_Resource("VGA_Check"), 5, Owner_Window, Lang_Obj.Get_Lang_Resource("check_msg"), Lang_Obj.Right_To_Left, Lang_Obj.Get_Lang_Resource("VGA_But1"), Lang_Obj.Get_Lang_Resource("VGA_But2")))
                {
                    CommUI.Run_Program("XTREMEENGINE\\XTREMEENGINE.exe");
                }

                Led_Fun = CommUI.Get_Easy_Pattern_color_Key(Led_Fun);
            }
        }

        /// <summary>
        /// Creates shared bindings to Col_Sel's Background, BorderBrush, Foreground and FontFamily,
        /// and to Ani_Col_Sel's Background. It must run before any device button is bound, and it
        /// runs from the init thread in Ini_Obj_Thread.
        /// </summary>
        private void Set_Bind_Obj()
        {
            BGbinding = new Binding();
            BGbinding.Path = new PropertyPath("Background");
            BGbinding.Source = Col_Sel;
            BDbinding = new Binding();
            BDbinding.Path = new PropertyPath("BorderBrush");
            BDbinding.Source = Col_Sel;
            FGbinding = new Binding();
            FGbinding.Path = new PropertyPath("Foreground");
            FGbinding.Source = Col_Sel;
            Fontbinding = new Binding();
            Fontbinding.Path = new PropertyPath("FontFamily");
            Fontbinding.Source = Col_Sel;
            AniBGbinding = new Binding();
            AniBGbinding.Path = new PropertyPath("Background");
            AniBGbinding.Source = Ani_Col_Sel;
        }

        /// <summary>
        /// The selected device button is disabled to mark it as current, and all others are
        /// enabled. Area_number is compared with Select_adv_devcie.
        /// </summary>
        private void Set_Device_Button_Selected()
        {
            foreach (var item in Device_But_Array)
            {
                if (item.Area_number == Select_adv_devcie)
                {
                    item.Pattern_Button_Obj.IsEnabled = false;
                }
                else
                {
                    item.Pattern_Button_Obj.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Device buttons follow Col_Sel's background, border and font. Their foreground follows
        /// Ani_Col_Sel's background, not Col_Sel's Foreground.
        /// </summary>
        private void Set_Device_Button_Bind(Device_But_Class Temp_But)
        {
            Temp_But.Pattern_Button_Obj.SetBinding(Button.BackgroundProperty, BGbinding);
            Temp_But.Pattern_Button_Obj.SetBinding(Button.BorderBrushProperty, BDbinding);
            Temp_But.Pattern_Button_Obj.SetBinding(Button.ForegroundProperty, AniBGbinding);
            Temp_But.Pattern_Button_Obj.SetBinding(Button.FontFamilyProperty, Fontbinding);
        }
        /// <summary>
        /// An existing registration under the same name is removed first, because RegisterName
        /// throws on a duplicate name. Names under 20 characters get font size 14; for example, a
        /// 25-character name gets 10. With No_MCU set, no click handler is attached, so the button
        /// does nothing when clicked.
        /// </summary>
        private void Set_Device_Button_Obj(Device_But_Class Temp_But, bool No_MCU = false)
        {
            if (this.FindName(Temp_But.Pattern_Button_Obj.Name) != null)
            {
                this.UnregisterName(Temp_But.Pattern_Button_Obj.Name);
            }

            this.RegisterName(Temp_But.Pattern_Button_Obj.Name, Temp_But.Pattern_Button_Obj);

            Set_Device_Button_Bind(Temp_But);

            if (Temp_But.Device_name.Length < 20)
            {
                Temp_But.Pattern_Button_Obj.FontSize = 14;
            }
            else
            {
                Temp_But.Pattern_Button_Obj.FontSize = 10;
            }

            if (No_MCU == false)
            {
                Temp_But.Pattern_Button_Obj.Click += But_Device_Click;
            }
        }
    }
}
