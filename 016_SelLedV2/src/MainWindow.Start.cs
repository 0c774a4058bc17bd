using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalbeVex;
using UIEffect;
using Button = System.Windows.Controls.Button;
using Color = System.Windows.Media.Color;

namespace SelLedV2
{
    /// <summary>
    /// Window start, fields and the handlers the layout wires that no other piece holds.
    /// </summary>
    public partial class MainWindow : Window
    {
        private List<CommUI.Area_class> Area_info;
        private List<CommUI.Area_class> ExtArea_info;
        private List<Button> Area_But_Array = new List<Button>();
        private int Area_index_num = -1;
        private int Ext_Area_index_num = -1;
        private int Pro_index = 1;
        private int Area_num;
        private TimeSpan Time_Spen_300 = new TimeSpan(0, 0, 0, 0, 300);
        private TimeSpan Time_Spen_0 = new TimeSpan(0);
        private bool needSaved = false;
        private Comm_LED_Fun Led_Fun;
        private Lang Lang_Obj;
        private string Err_msg_import = "";
        private string Err_msg_save = "";
        private int Org_Pattern_index;
        /// <summary>
        /// 0 edits board zones, 1 edits external devices; set by Switch_LED_Layout.
        /// </summary>
        private int Sel_Led_Leyout = 0;
        private CommUI.Pattern_Comb_Item Org_Pattern_Item;
        private CommUI.Pattern_Comb_Item Sel_Pattern_Item;
        private int Off_Switch_Flag = 1;
        private bool fromweb = false;
        private CommUI.AppCenter_UI_CLass AppCenter_Obj;
        private UI_Ani UIeffect_Obj = new UI_Ani();
        private WPF_Color_wheel Color_wheel_Obj;
        private System.Drawing.Bitmap Color_Wheel_BMP;
        /// <summary>
        /// Scene button of the script bar being edited; On_Sel_Color paints its start colour.
        /// </summary>
        private CommUI.But_class Adv_SceButParam;
        /// <summary>
        /// Restarted after every view switch and apply; when it fires the wait message is cleared.
        /// </summary>
        private System.Threading.Timer Reset_Timer;

        public MainWindow()
        {
            InitializeComponent();
            Reset_Timer = new System.Threading.Timer(state => Adapter.BeginInvoke(obj => Display_Msg(0), null),
                null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            Attach_Layout_Handlers();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Ini_UI's device thread reaches the controls through Adapter.Invoke, so the UI
            // thread's context is taken first.
            Adapter.Initialize();
            Ini_UI();
        }

        private void Title_Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void But_Menu_Click(object sender, RoutedEventArgs e)
        {
            int Uid;
            if (int.TryParse(((Button)sender).Uid, out Uid))
                Switch_mode(Uid);
        }

        /// <summary>
        /// Pattern code of each basic-view Uid, as On_Sel_Pattern sets it.
        /// </summary>
        private static readonly int[] Ez_Pattern = { 8, 1, 2, 9, 0, 4, 5, 6, 10, 11, 22 };

        private void Set_Ez_But_Current_status()
        {
            foreach (Button b in new Button[] { Pattern_but_1, Pattern_but_2, Pattern_but_3, Pattern_but_4, Pattern_but_5,
                                                Pattern_but_6, Pattern_but_7, Pattern_but_8, Pattern_but_9 })
            {
                int Uid = int.Parse(b.Uid);
                b.Foreground = (Brush)FindResource(Ez_Pattern[Uid] == Led_Fun.Current_Pattern ? "Text_Color" : "uiBorderBrush");
            }
        }

        private static bool Is_X299(Comm_LED_Fun Fun)
        {
            return Fun.LEd_Layout.Platform_ID >= 1 && Fun.LEd_Layout.Platform_ID <= 4;
        }

        /// <summary>
        /// Number of the zone canvas (Area&lt;n&gt;_Canvsa): Area_ID on platforms 1-4, otherwise the
        /// zone count, where 11, 9, 5 and 3 share the canvas of 10, 8, 4 and 2.
        /// </summary>
        private int Area_Layout()
        {
            int Layout = Led_Fun.Area_ID;
            if (!Is_X299(Led_Fun) && (Layout == 11 || Layout == 9 || Layout == 5 || Layout == 3))
                Layout--;
            return Layout;
        }

        private void Refresh_Area_But(int Area_index)
        {
            if (Is_X299(Led_Fun))
                Set_area_but_X299(Area_index, Led_Fun.Area_ID);
            else
                Set_area_but(Area_index, Area_info.Count);
        }

        private void Show_Adv()
        {
            Led_Fun.Current_Mode = 1;
            Area_index_num = -1;
            Ext_Area_index_num = -1;
            Color_Sel_Canvas.IsEnabled = true;
            CommUI.Animation_Panel_Visibility(Ez_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            CommUI.Animation_Panel_Visibility(Int_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            CommUI.Animation_Panel_Visibility(Array_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            CommUI.Animation_Panel_Visibility(Color_Pattern_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            CommUI.Animation_Panel_Visibility(Adv_Mode_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
            CommUI.Animation_Panel_OPacity(0, 1, Adv_Mode_Grid);
            // Area_ID is the board's zone count (Comm_LED_Fun.Get_MB_Area_number).
            Area_num = Led_Fun.Area_ID;
            MB_name.Text = Led_Fun.Product_Name;
            Set_Ledbar_Show();
            Show_Tip_Msg(0);
            Ini_Area();
        }

        private void Show_Adv_Color_Panel()
        {
            CommUI.Animation_Panel_Visibility(Color_Pattern_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
        }

        private void Write_Reg()
        {
            LED_Control.Write_Reg(Led_Fun);
        }

        /// <summary>
        /// Loads Pro{n}.xml (and ExtPro{n}.xml) and sends every zone. A missing file, or one whose
        /// zone count is not Area_num, is replaced by Area_num blue zones.
        /// </summary>
        private void Ini_Area()
        {
            string Folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\";
            Area_info = CommUI.Load_Profile(Folder + "Pro" + Pro_index + ".xml", Area_num, Colors.Blue, FindResource("CmbxItmStyle") as Style);
            needSaved = false;
            but_reset.IsEnabled = false;
            but_save.IsEnabled = false;
            Show_Area(Folder + "ExtPro" + Pro_index + ".xml");
        }

        /// <summary>
        /// Loads an imported profile pair; it is taken only when its zone count is Area_num, and
        /// stays unsaved.
        /// </summary>
        private void Ini_Area(string Import_file_Path, string Ext_Import_file_Path)
        {
            List<CommUI.Area_class> Import = CommUI.Inport_from_xml(Import_file_Path, FindResource("CmbxItmStyle") as Style);
            if (Import.Count != Area_num)
            {
                CommUI.Message_Box(Err_msg_import, 0, this, Lang_Obj.Right_To_Left);
                return;
            }
            Area_info = Import;
            needSaved = true;
            but_reset.IsEnabled = true;
            but_save.IsEnabled = true;
            Show_Area(Ext_Import_file_Path);
        }

        private void Show_Area(string Ext_file_Path)
        {
            Area_But_Array.Clear();
            foreach (CommUI.Area_class Area_temp in Area_info)
                Area_But_Array.Add(FindName("Area" + Area_Layout() + "_" + Area_temp.Area_index) as Button);
            for (int i = 0; i < Area_info.Count; i++)
                if (Area_But_Array[i] != null)
                    Refresh_Area_But(i);
            Cal_grid.Visibility = Visibility.Hidden;
            Setting_Grid.Visibility = Visibility.Hidden;
            Pattern_Comb_Control.Show_Pattern();
            Ini_Ext_Led(Ext_file_Path);
            Display_Msg(1);
            Led_Fun.Adv_mode_Apply(Area_info, ExtArea_info);
        }

        /// <summary>
        /// One entry per external zone, in Ext_Led_Array order; each zone's Ext_Area is that
        /// entry, and its category button gets the index of the device's first zone as Uid.
        /// </summary>
        private void Ini_Ext_Led(string Profile_file_path)
        {
            int Count = Led_Fun.LEd_Layout.Ext_Led_Array.Count;
            ExtArea_info = CommUI.Load_Profile(Profile_file_path, Count, Colors.Blue, FindResource("CmbxItmStyle") as Style);
            for (int i = 0; i < Count; i++)
            {
                ExtArea_info[i].Area_index = Led_Fun.LEd_Layout.Ext_Led_Array[i].DivsNum;
                Led_Fun.LEd_Layout.Ext_Led_Array[i].Ext_Area = ExtArea_info[i];
                Button Dev_But = null;
                switch (Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDevCate)
                {
                    case LedLib2.ExtLedDevCategory.CateGpu: Dev_But = Ext_VgaCard; break;
                    case LedLib2.ExtLedDevCategory.CateMem: Dev_But = Ext_Ram; break;
                    case LedLib2.ExtLedDevCategory.CateCooler: Dev_But = Ext_CpuCooler; break;
                    case LedLib2.ExtLedDevCategory.CateChassis: Dev_But = Ext_Case; break;
                    case LedLib2.ExtLedDevCategory.CateKb: Dev_But = Ext_Keyboard; break;
                    case LedLib2.ExtLedDevCategory.CateMouse: Dev_But = Ext_Mouse; break;
                    case LedLib2.ExtLedDevCategory.CateHeadset: Dev_But = Ext_Headphone; break;
                }
                // A device with several zones has one entry a zone: its button takes the first.
                if (Dev_But != null && (i == 0 || Led_Fun.LEd_Layout.Ext_Led_Array[i - 1].extLDev != Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev))
                {
                    Dev_But.IsEnabled = true;
                    Dev_But.Uid = i.ToString();
                }
            }
        }

        /// <summary>
        /// Same entries as Create_Apply_Info, built from the external devices.
        /// </summary>
        private List<CommUI.Area_class> Create_Ext_Apply_Info(CommUI.Area_class Apply_Area)
        {
            List<CommUI.Area_class> Main_Areas = Area_info;
            Area_info = ExtArea_info;
            try
            {
                return Create_Apply_Info(Apply_Area);
            }
            finally
            {
                Area_info = Main_Areas;
            }
        }

        public void Switch_LED_Layout(int Sel)
        {
            Sel_Led_Leyout = Sel;
            But_MBLED.IsEnabled = Sel != 0;
            But_ExtLED.IsEnabled = Sel == 0;
            MB_LED_Grid.Visibility = Sel == 0 ? Visibility.Visible : Visibility.Hidden;
            Ext_LED_Grid.Visibility = Sel == 0 ? Visibility.Hidden : Visibility.Visible;
        }

        private void But_MBLED_Click(object sender, RoutedEventArgs e)
        {
            Switch_LED_Layout(0);
            Show_Adv();
        }

        private void But_ExtLED_Click(object sender, RoutedEventArgs e)
        {
            Switch_LED_Layout(1);
            Show_Adv();
        }

        private void but_Area_Click(object sender, RoutedEventArgs e)
        {
            Button click_but = (Button)sender;
            int number;
            if (int.TryParse(click_but.Uid, out number))
                Arae_But_Click(number, Area_info.Count, click_but);
        }

        /// <summary>
        /// Lights the chosen external device alone and opens its effect.
        /// </summary>
        private void Ext_Ledbut_Click(object sender, RoutedEventArgs e)
        {
            int index;
            if (!int.TryParse(((Button)sender).Uid, out index))
                return;
            Area_index_num = -1;
            Ext_Area_index_num = index;
            Pattern_Comb_Control.Show_Pattern();
            Pattern_Comb_Control.Show_Pattern(ExtArea_info[index].Pattern_info);
            Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
            CommUI.Animation_Panel_Visibility(Cal_grid, Visibility.Hidden, Time_Spen_0);
            Show_Adv_Color_Panel();
            Display_Msg(1);
            Led_Fun.Adv_mode_Apply(Create_Apply_Info(null), Create_Ext_Apply_Info(ExtArea_info[index]));
        }

        /// <summary>
        /// Selects the effect in the combo (whose change handler builds Sel_Pattern_Item), stores
        /// it in the selected zone or device and previews it there alone.
        /// </summary>
        private void Adv_Pattern_but_Click(object sender, RoutedEventArgs e)
        {
            int number;
            if (!int.TryParse(((Button)sender).Uid, out number))
                return;
            Set_Adv_Color_Panel(number);
            Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
            needSaved = true;
            but_reset.IsEnabled = true;
            but_save.IsEnabled = true;
            Write_Reg();
            Display_Msg(1);
            if (Sel_Led_Leyout == 0)
            {
                Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                Refresh_Area_But(Area_index_num);
                Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
            }
            else
            {
                ExtArea_info[Ext_Area_index_num].Pattern_info = Sel_Pattern_Item;
                Led_Fun.Adv_mode_Apply(Create_Apply_Info(null), Create_Ext_Apply_Info(ExtArea_info[Ext_Area_index_num]));
            }
        }

        private void Scr_Add_Click(object sender, RoutedEventArgs e)
        {
            Script_Bar_Control.Add_Color_Click();
            Show_Add_Dec_But();
        }

        private void Scr_Dec_Click(object sender, RoutedEventArgs e)
        {
            Script_Bar_Control.Dec_Color_Click();
            Show_Add_Dec_But();
        }

        private void Script_Bar_Control_On_ScenesBut_Click(CommUI.But_class ButParam)
        {
            Adv_SceButParam = ButParam;
            Set_SEL_Color(ButParam.Start_Color, true);
            Show_Time_Silder.Value = ButParam.Show_time;
            TransitionsTeime_Silder.Value = ButParam.TransitionsTeime;
        }

        private void Script_Bar_Control_On_Apply_Click(CommUI.Pattern_Comb_Item Sel_Pattern, CommUI.But_class ButParam)
        {
            needSaved = true;
            but_reset.IsEnabled = true;
            but_save.IsEnabled = true;
            Write_Reg();
            Display_Msg(1);
            if (Sel_Led_Leyout == 0)
            {
                Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                Refresh_Area_But(Area_index_num);
                Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
            }
            else
            {
                ExtArea_info[Ext_Area_index_num].Pattern_info = Sel_Pattern_Item;
                Led_Fun.Adv_mode_Apply(Create_Apply_Info(null), Create_Ext_Apply_Info(ExtArea_info[Ext_Area_index_num]));
            }
        }

        private void Show_Tip_Msg(int Sel)
        {
            LED_Control.Show_Tip_Msg(Sel, Led_Fun, Lang_Obj, this);
        }

        private void Color_Wheel_image_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                Get_Sel_Color(e.GetPosition(Color_Wheel_image));
        }

        private void Color_Wheel_image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Get_Sel_Color(e.GetPosition(Color_Wheel_image));
        }

        private void Color_Wheel_image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            On_Sel_Color();
        }

        private void Get_Sel_Color(Point mouse_point)
        {
            if (Color_wheel_Obj.Get_Sel_Color(mouse_point, Color_Wheel_image.Width, Color_Wheel_image.Height))
                Show_Color_Value();
        }

        /// <summary>
        /// Moves the wheel's selection to Sel_Color.
        /// </summary>
        private void Set_SEL_Color(Color Sel_Color, bool Show_text)
        {
            System.Drawing.Color selectColor = System.Drawing.Color.FromArgb(Sel_Color.A, Sel_Color.R, Sel_Color.G, Sel_Color.B);
            if (Color_wheel_Obj.Selected_Color.Color != selectColor)
                Color_wheel_Obj.Get_Color_Point(new WPF_Color_wheel.HSLColor(selectColor), Color_Wheel_image.Width, Color_Wheel_image.Height);
            if (Show_text)
                Show_Color_Value();
        }

        private void Show_Color_Value()
        {
            R_value.Text = Color_wheel_Obj.Selected_Color.Color.R.ToString();
            G_value.Text = Color_wheel_Obj.Selected_Color.Color.G.ToString();
            B_value.Text = Color_wheel_Obj.Selected_Color.Color.B.ToString();
        }

        /// <summary>
        /// Enter in an R, G or B box applies the three values when each is 0-255.
        /// </summary>
        private void RGB_Input(object sender, KeyEventArgs e)
        {
            byte R, G, B;
            if (e.Key == Key.Return && byte.TryParse(R_value.Text, out R) && byte.TryParse(G_value.Text, out G) &&
                byte.TryParse(B_value.Text, out B))
            {
                Set_SEL_Color(Color.FromRgb(R, G, B), false);
                On_Sel_Color();
            }
        }
    }
}
