using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Gamemode;
using UIEffect;
using VGAUI;

namespace CalbeVex
{
    /// <summary>Values of Led_Fun.Current_Mode as Switch_Mode names them (CommUI.Mode_Easy/Mode_Adv).</summary>
    public enum Current_Mode { Ez_Wizard = 0, Adv_Wizard = 1 }

    /// <summary>Values of Led_Fun.Current_Mode as the slider handlers name them (CommUI.Mode_Easy/Adv/Array).</summary>
    public enum Mode_enum { Easy_Mode = 0, sel_adv = 1, Led_Array = 2 }

    /// <summary>Display_Msg cases: 0 shows the whole UI, 2 the wait cursor without the message board.</summary>
    public enum Function_display { advancemode_function_no_msg = 0, initial_function_no_msg = 2 }

    /// <summary>
    /// Device categories of the advanced device list (Device_But_Class.Item_Number, taken from
    /// (int)extLDevCate): the device type numbers of Sdk.DeviceIndex, which the device button
    /// converter reads from the same Tag and where 16 (ALLINON) and 17 (Power) are the raw cases.
    /// Keyboard is the mice (M4/M5), Keyboard2 the keyboards and mousepad the CPU coolers (its case
    /// holds the ATC800, model 56).
    /// </summary>
    public enum LanguageIndex
    {
        Vga = Sdk.DeviceIndex.VGA, DDR = Sdk.DeviceIndex.DRAM, Keyboard2 = Sdk.DeviceIndex.Keyboard, Keyboard = Sdk.DeviceIndex.Mouse,
        mousepad = Sdk.DeviceIndex.Cooler, Monitor = Sdk.DeviceIndex.Monitor, Fan_Box = Sdk.DeviceIndex.Fanbox, Game = Sdk.DeviceIndex.GB
    }

    /// <summary>Set_DeviceButton_Color cases: advanced mode paints the preview with Hi_Color.</summary>
    public enum DevType { Wtire_Register = 2 }

    /// <summary>Easy-mode pattern numbers (CommUI.PatternType_*): the music pattern is Beat.</summary>
    public enum Effect_List { Music = CommUI.PatternType_Beat }

    /// <summary>The colour F_Color_8 ("auto", music) stores as the easy colour: FromRgb(2, 2, 2).</summary>
    public enum Color_List : uint { Auto_Sel = 0xFF020202 }

    /// <summary>
    /// Pattern types of the areas, as CommUI.PatternType_* numbers (Pattern_info.Type is an int, so
    /// these are int constants).
    /// </summary>
    public static class Pattern_type
    {
        public const int Static = CommUI.PatternType_Still;
        public const int Pulse = CommUI.PatternType_Breath;
        public const int Reactive = CommUI.PatternType_Beat;
        public const int ColorCycle = CommUI.PatternType_MixColor;
        public const int Flash = CommUI.PatternType_Flash;
        public const int RF = CommUI.PatternType_Random;
        public const int Wave = CommUI.PatternType_Wave;
        public const int Customized = CommUI.PatternType_Scenes;
        public const int Off = CommUI.PatternType_off;
        public const int ColorCycleLinear = CommUI.PatternType_auto;
        public const int Twinkle = CommUI.PatternType_Digital_Star;
        public const int Meteor = CommUI.PatternType_Digital_Mettor;
        public const int Marquee = CommUI.PatternType_Digital_Shaking;
        public const int Ripple = CommUI.PatternType_Digital_Explode;
        public const int PowerOn = CommUI.PatternType_Digital_Recover;
        public const int DoubleMeteor = CommUI.PatternType_Digital_DMeteor;
        public const int JetStream = CommUI.PatternType_Digital_ColorStack;
        public const int WaveLinear = CommUI.PatternType_Digital_Wave;
        public const int WaveBackforeward = CommUI.PatternType_AWave;
        public const int WaveLinear2 = CommUI.PatternType_Wave1;
        public const int WaveDouble = CommUI.PatternType_Wave2;
        public const int BreathingLinear = CommUI.PatternType_2ColorCycle;
        public const int TriRGB = CommUI.PatternType_TriColor;
        public const int WaveLinear3 = CommUI.PatternType_3_Wave;
        public const int WaveDouble2 = CommUI.PatternType_7_Wave;
    }

    public partial class RGB_UI : UserControl
    {
        private Comm_LED_Fun Led_Fun;
        private Lang Lang_Obj;
        private List<CommUI.Area_class> Area_info = new List<CommUI.Area_class>();
        private List<CommUI.Area_class> ExtArea_info = new List<CommUI.Area_class>();
        private int Area_index_num = 0;
        private int Ext_Area_index_num = 0;
        private int Select_adv_devcie = 0;
        private Profile_Comb_Class Current_Profile;
        private int Custom_Color_index = 0;
        private bool Set_Custom_Flag = false;
        private bool bneedSave = false;
        private System.Windows.Media.Color Music_Sel_Color = System.Windows.Media.Colors.Red;
        private uint VGA_HW_Current_Color, VGA_HW_Current_Color2, VGA_HW_Current_Color3, VGA_HW_Current_Color4;
        private CommUI.Pattern_Comb_Item Org_Current_Select_Pattern;

        private Window Owner_Window;
        private CommUI.AppCenter_UI_CLass AppCenter_Obj;
        private System.Threading.Timer Reset_Timer;
        private TimeSpan Start_Time, Reset_Time;
        private bool Use_Command_Flag = false;
        private string[] Command_Args;
        private bool Ini_Flag = false;
        /// <summary>The tray icon; RGBFusion's window shows and hides it.</summary>
        public Tray_Class Tray;
        private System.Drawing.Icon Tray_Icon;

        private Binding BGbinding, BDbinding, FGbinding, Fontbinding, AniBGbinding;
        private WPF_Color_wheel Color_wheel_Obj;
        private System.Drawing.Bitmap Color_Wheel_BMP;
        private Game_GSI Game_Obj;

        #region Host
        /// <summary>Called by RGBFusion on exit, before its processes are ended: the exit setting of the LEDs.</summary>
        public void Exit_Off_Setting()
        {
            Led_Fun.Reboot_Setting(false, true);
        }

        /// <summary>Called by RGBFusion when Windows ends the session: Off darkens the LEDs, Save stores the settings.</summary>
        public void mReboot_Setting(bool Off, bool Save)
        {
            Led_Fun.Reboot_Setting(Off, Save);
        }

        /// <summary>Starts RGBFusion again through RunLed, then ends this copy when Kill_Self is set.</summary>
        private void Restart_RGBFusion(bool Kill_Self)
        {
            CommUI.Run_Program("RunLed.exe");
            if (Kill_Self)
            {
                CommUI.Kill_Process("RGBFusion", true);
            }
        }

        /// <summary>The first list taken is kept as the original one.</summary>
        private void Get_Current_USB_List()
        {
            if (Org_USB_List.Count == 0)
            {
                Org_USB_List.AddRange(Current_USB_List);
            }
        }
        #endregion

        #region AIO panel
        private string AIO_Panel_Path()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion\AIOPro" + Led_Fun.Current_Profile.ToString() + ".xml";
        }

        /// <summary>Loads the panel settings of the current profile (a missing file is written with defaults).</summary>
        private void Set_ADV_AIO_Panel()
        {
            try
            {
                CommUI.Import_AIO_Panel_XML(out AIO_struct, AIO_Panel_Path());
            }
            catch (Exception) { }
        }

        /// <summary>Apply saves the panel settings with the profile.</summary>
        private void Save_ADV_AIO_Panel()
        {
            try
            {
                CommUI.Export_AIO_Panel_XML(AIO_struct, AIO_Panel_Path());
            }
            catch (Exception) { }
        }

        /// <summary>Shows the loaded panel settings on the zone picker.</summary>
        private void Set_VGA_Panel()
        {
            VGA3FAN.Set_Panel_Args(AIO_struct);
        }
        #endregion

        #region Zone picker layouts
        /// <summary>
        /// With one area selected its pattern is marked; with several, their shared pattern, or no
        /// pattern when they differ.
        /// </summary>
        private void Set_VGA_Pattern_But_Status()
        {
            VGA_Area_Class Sel_Area = VGA3FAN.Area_List.Find(x => x.Selected);
            if (Sel_Area != null && (VGA3FAN.Select_Count == 1 || VGA3FAN.Check_Pattern_repeat()))
            {
                Set_Adv_Pattern_Status(ExtArea_info[Sel_Area.Area_Index].Pattern_info);
            }
            else
            {
                Set_Adv_Pattern_Status(new CommUI.Pattern_Comb_Item(Get_Comb_Pattern_Index(0)), true);
            }
        }

        /// <summary>
        /// One zone-picker layout: Layout_ID picks the picture of VGA3FAN, Area_Name its buttons, and the
        /// device's consecutive Ext_Led_Array entries (or Area_Count of them) are its areas.
        /// </summary>
        private void Set_Zone_Layout(int Layout_ID, string Area_Name, Visibility Show_Bk = Visibility.Visible, int Area_Count = 0)
        {
            int Ext_Area_Number = Device_But_Array[Select_adv_devcie].Ext_Area_number;
            if (Ext_Area_Number == -1)
            {
                return;
            }
            if (Area_Count == 0)
            {
                var Dev = Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_Number].extLDev;
                while (Ext_Area_Number + Area_Count < Led_Fun.LEd_Layout.Ext_Led_Array.Count && Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_Number + Area_Count].extLDev == Dev)
                {
                    Area_Count++;
                }
            }
            VGA3FAN.Max_but_num = Area_Count;
            VGA3FAN.Ini_Area_Info(Layout_ID, Show_Bk, Device_But_Array[Select_adv_devcie].Model_Number);
            Set_VGA_Panel();
            if (VGA3FAN.Check_Event_Ini() == false)
            {
                VGA3FAN.ButClick_Fun += VGA3FAN_ButClick_Fun;
            }
            VGA3FAN.Area_List.Clear();
            for (int i = 0; i < Area_Count && Ext_Area_Number + i < ExtArea_info.Count; i++)
            {
                CommUI.Pattern_Comb_Item Info = ExtArea_info[Ext_Area_Number + i].Pattern_info;
                VGA3FAN.Area_List.Add(new VGA_Area_Class(Ext_Area_Number + i, Info.Bg_Brush_Solid, Info.Bg_Brush_Linear, Info.Type, Info.Speed, Info.Bri));
            }
            VGA3FAN.Set_Area_Info(Set_info_selection.Default_Block, Area_Name);
            Set_VGA_Sel_Color(ExtArea_info[Ext_Area_Number].Pattern_info);
            Customized_Pattern = ExtArea_info[Ext_Area_Number].Pattern_info;
            if (Setting_Grid.IsEnabled == false)
            {
                Setting_Grid.Opacity = 1F;
                Setting_Grid.IsEnabled = true;
            }
            Create_Adv_Pattern_Button();
        }

        private void Set_VGA_WC_Layout() { Set_Zone_Layout(3, "Area3_"); }
        private void Set_VGA_N166_Layout() { Set_Zone_Layout(6, "Area6_"); }
        private void Set_VGA_N30_GAMING_Layout() { Set_Zone_Layout(6, "Area6_"); }
        private void Set_Adv_VGA2_Layout() { Set_Zone_Layout(11, "Area11_"); }
        private void Set_VGA_VGA_WO_Layout() { Set_Zone_Layout(12, "Area12_"); }
        private void Set_VGA_N30_Layout() { Set_Zone_Layout(14, "Area14_"); }
        private void Set_VGA_N30_WO_Layout() { Set_Zone_Layout(15, "Area15_"); }
        private void Set_VGA_N30_WC_Layout(Visibility Show_Bk) { Set_Zone_Layout(16, "Area16_", Show_Bk); }
        private void Set_VGA_P1200_Layout() { Set_Zone_Layout(18, "Area18_"); }
        private void Set_Adv_Keyboard_Layout(int Model_Number, int LED_Count) { Set_Zone_Layout(5, "Area5_", Visibility.Visible, LED_Count); }
        private void Set_Adv_M4_Layout() { Set_Zone_Layout(4, "Area4_"); }
        private void Set_Adv_M5_Layout() { Set_Zone_Layout(8, "Area8_"); }
        private void Set_Adv_ATC800_Layout() { Set_Zone_Layout(7, "Area7_"); }
        private void Set_Adv_AIO_Layout() { Set_Zone_Layout(9, "Area9_"); }
        private void Set_Adv_GameBox_Layout() { Set_Zone_Layout(10, "Area10_"); }

        /// <summary>
        /// Shows the keyboard options of the first selected area (the first area when none is):
        /// colour count, direction (with the customized angle when Sel is 1), trigger, end and time.
        /// </summary>
        private void Set_KB_Args(int Sel)
        {
            VGA_Area_Class Sel_Area = VGA3FAN.Area_List.Find(x => x.Selected) ?? VGA3FAN.Area_List.Find(x => true);
            if (Sel_Area == null)
            {
                return;
            }
            CommUI.Pattern_Comb_Item Info = ExtArea_info[Sel_Area.Area_Index].Pattern_info;
            CommUI.Color_Sceenes_class Args = Info.But_Args[0];
            switch (Info.Type)
            {
                case 1:
                    Set_KB_Color_Comb(Args.Colorindex);
                    break;
                case 6:
                    Set_KB_Direction(Args.Colorindex, Sel);
                    break;
                case 30:
                    W_value.Text = Args.Colorindex.ToString();
                    break;
            }
            Set_KB_Args_Comb(Args.Scenes_type, Args.TransitionsTeime);
            T_value.Text = Args.Showtime.ToString();
        }
        #endregion
    }
}
