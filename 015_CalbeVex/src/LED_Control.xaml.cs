/*
 * Lets the user set lighting patterns zone by zone, both on the board and on attached external LED
 * devices, keeps three profiles as XML files, and sends every change to the controller through
 * Led_Fun.Adv_mode_Apply. The host sets Led_Fun and calls show_Adv. show_Adv derives the zone
 * count from the layout, and Ini_Area then loads profile Pro_index into Area_info and
 * ExtArea_info, binds the zone buttons and sends both lists. Clicking a zone sets Area_index_num
 * or Ext_Area_index_num and sends a preview in which that zone keeps its pattern while the other
 * zones sent are dark. Edits from pattern buttons, the colour panel, the script bar, the white
 * selector and the sliders store the working copy Sel_Pattern_Item into the selected zone, set
 * needSaved and send again. Each send raises On_ApplyBut_Click(Visible); Led_Fun_ApplyAdv_Success
 * later hides that state and reopens Setting_Grid only while a zone is still selected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using System.Threading;


namespace CalbeVex
{
    public partial class LED_Control : UserControl
    {

        /// <summary>
        /// Raised with Visibility.Visible just before each Adv_mode_Apply call and with
        /// Visibility.Hidden from Led_Fun_ApplyAdv_Success, which pairs every send with its
        /// completion. It is raised directly with no null check, so a handler has to be attached
        /// before show_Adv or any zone click runs.
        /// </summary>
        public event Apply_Click_Event On_ApplyBut_Click;
        public delegate void Apply_Click_Event(Visibility Show);

        /// <summary>
        /// Raised from Led_Fun_ApplyAdv_Success with Visible when a board or external zone is still
        /// selected and Hidden otherwise, and with Hidden when calibration finishes in
        /// Show_Cal_Steps. Like On_ApplyBut_Click it is raised directly, so a handler must be
        /// attached.
        /// </summary>
        public event Show_ColorPanle_Event On_Show_ColorPanel;
        public delegate void Show_ColorPanle_Event(Visibility Show);

        private CommUI.Pattern_Comb_Item Org_Pattern_Item;
        /// <summary>
        /// Working pattern built by Pattern_Comb_Control_On_Pattern_Change. Apply_Color, but_Click,
        /// Script_Bar_Control_On_Apply_Click, Set_White_Status and Set_SP_Br store this object into
        /// the selected zone, so at least one pattern change must have set it before any of them
        /// runs.
        /// </summary>
        private CommUI.Pattern_Comb_Item Sel_Pattern_Item;

        /// <summary>
        /// Board zones of the current profile, replaced on every Ini_Area call. Area_index_num
        /// indexes it, and Set_area_but indexes both this list and Area_But_Array by a zone's
        /// Area_index, so the code depends on each entry's Area_index matching its position.
        /// </summary>
        private List<CommUI.Area_class> Area_info;
        /// <summary>
        /// External device zones, loaded by Ini_Ext_Led with one entry per
        /// Led_Fun.LEd_Layout.Ext_Led_Array element in the same order. Each entry's Area_index is
        /// overwritten with that element's DivsNum, and the entry is also assigned to the element's
        /// Ext_Area, which the external apply paths edit and send.
        /// </summary>
        private List<CommUI.Area_class> ExtArea_info;

        /// <summary>
        /// Board zone buttons, added in Area_info order as Ini_Area finds them by name, and cleared
        /// before each reload. Arae_But_Click walks this list to set the chosen button's opacity to
        /// 1 and every other one to 0.5.
        /// </summary>
        private List<Button> Area_But_Array = new List<Button>();

        /// <summary>
        /// Owner window passed to every CommUI.Message_Box call in this control, including the tips
        /// shown by Show_Tip_Msg.
        /// </summary>
        public Window Owner_Windows;

        /// <summary>
        /// Selected board zone, or -1 for none. Select_Profile, which every Ini_Area call runs,
        /// sets it to -1, so Led_Fun_ApplyAdv_Success leaves Setting_Grid closed after a reload.
        /// Speed_Change, Bri_Change and Set_SP_Br do nothing while it is -1.
        /// </summary>
        private int Area_index_num;
        /// <summary>
        /// Selected position in Ext_Led_Array, parsed from the clicked external button's Uid, or -1
        /// for none. Apply_Color and but_Click use it instead of Area_index_num when Sel_Led_Leyout
        /// is not 0.
        /// </summary>
        private int Ext_Area_index_num;
        /// <summary>
        /// Profile number that names the files Pro&lt;n&gt;.xml and ExtPro&lt;n&gt;.xml. It comes
        /// from Led_Fun.Current_Profile in show_Adv or from a profile button's Uid. Select_Profile
        /// highlights a button only for the values 1, 2 and 3.
        /// </summary>
        private int Pro_index = 1;
        /// <summary>
        /// Expected number of board zones. show_Adv sets it from the layout type and platform.
        /// Ini_Area passes it to Load_Profile, the import overload rejects files whose zone count
        /// differs, and Get_Dark_Color picks the off colour from it.
        /// </summary>
        public int Area_num = 10;

        /// <summary>
        /// Canvas.Left value, in device-independent units, that Show_Coloe_Panel(0) slides
        /// Setting_Grid out to from 0. Any other argument slides the grid back from this value to
        /// 0.
        /// </summary>
        private int Panel_Pos = 340;

        /// <summary>
        /// Delays for Animation_Panel_Visibility. The pattern change handler hides the script bar
        /// after 300 ms while its opacity fades out, and it shows the bar at once with the zero
        /// span.
        /// </summary>
        private System.TimeSpan Time_Spen_300 = new System.TimeSpan(0, 0, 0, 0, 300);
        private System.TimeSpan Time_Spen_0 = new System.TimeSpan(0);
        private System.TimeSpan Time_Spen_1000 = new System.TimeSpan(0, 0, 1);
        
        /// <summary>
        /// Set by every edit path and by an import. Reset, save and Ini_Area() clear it. While it
        /// is true, But_Pro_Click offers to save before switching profiles.
        /// </summary>
        private bool needSaved = false;

        /// <summary>
        /// Controller interface supplied by the host before show_Adv. It holds the layout, firmware
        /// version, current profile and mode, calibration state and tip flags, and it receives
        /// every Adv_mode_Apply send.
        /// </summary>
        public Comm_LED_Fun Led_Fun;

        /// <summary>
        /// Language source for labels and messages. Set_Lang creates a default instance when the
        /// host has not supplied one.
        /// </summary>
        public Lang Lang_Obj;
        /// <summary>
        /// Error texts for a rejected import and for the unsaved-changes prompt. Set_Lang fills
        /// them, and they stay empty until it has run.
        /// </summary>
        private String Err_msg_import = "";
        private String Err_msg_save = "";
        /// <summary>
        /// Pattern combo index recorded when a zone is selected and after each pattern or slider
        /// commit. Set_White_Status restores it for the enabled-white and disabled-white modes
        /// after the white-only mode has forced index 6.
        /// </summary>
        private int Org_Pattern_index;

        /// <summary>
        /// 0 while board zones are shown and edited, and any other value while external devices
        /// are. Switch_LED_Layout sets it, and Apply_Color and but_Click branch on it.
        /// </summary>
        private int Sel_Led_Leyout = 0;
        /// <summary>
        /// Only builds the XAML tree. Handlers on child controls are wired in UserControl_Loaded,
        /// and nothing is loaded until the host calls show_Adv.
        /// </summary>
        public LED_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Instance shortcut that passes this control's Led_Fun to the static Write_Reg, so Led_Fun
        /// has to be set first.
        /// </summary>
        private void Write_Reg()
        {
            Write_Reg(Led_Fun);
        }
        /// <summary>
        /// Static and takes the controller as an argument, so it works without an instance of this
        /// control. Current_Mode is set to 1 before Set_Easy_Pattern_color_Key runs, so that call
        /// sees mode 1. Most edit paths, save and the end of calibration call it after changing
        /// zone data.
        /// </summary>
        public static void Write_Reg(Comm_LED_Fun Led_Fun)
        {
            Led_Fun.Current_Mode = 1;
            CommUI.Set_Easy_Pattern_color_Key(Led_Fun);
        }
        /// <summary>
        /// Hides Setting_Grid and initializes Adapter, which Led_Fun_ApplyAdv_Success later uses to
        /// run its UI work. It then subscribes to the script bar, colour panel and pattern combo
        /// events that drive editing.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Hidden_Color_Bar();
            Adapter.Initialize();
            Script_Bar_Control.On_ScenesBut_Click += new ScriptBar.But_Click_Event(Script_Bar_Control_On_ScenesBut_Click);
            Color_Panel.On_OKBut_Click += new Color_Sel.But_Click_Event(Color_Panel_On_OKBut_Click);
            Script_Bar_Control.On_Apply_Click += new ScriptBar.Apply_Event(Script_Bar_Control_On_Apply_Click);
            Pattern_Comb_Control.On_Pattern_Change += new Pattern_Comb.MyPersonalizedUCEventHandler(Pattern_Comb_Control_On_Pattern_Change);
        }
        /// <summary>
        /// With sel 0, slides Setting_Grid from Canvas.Left 0 out to Panel_Pos, fades But_area in
        /// and fades But_Pattern_area out; any other value does the reverse. The visibility
        /// switches are scheduled 100 ms later, while the opacity animations run.
        /// </summary>
        void Show_Coloe_Panel(int sel)
        {
            if (sel == 0)
            {
                CommUI.Animation_Panel(0, Panel_Pos, Setting_Grid);
                CommUI.Animation_Panel_OPacity(0, 1, But_area);
                CommUI.Animation_Panel_Visibility(But_area, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                CommUI.Animation_Panel_OPacity(1, 0, But_Pattern_area);
                CommUI.Animation_Panel_Visibility(But_Pattern_area, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            }
            else
            {
                CommUI.Animation_Panel(Panel_Pos, 0, Setting_Grid);
                CommUI.Animation_Panel_OPacity(1, 0, But_area);
                CommUI.Animation_Panel_Visibility(But_area, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                CommUI.Animation_Panel_OPacity(0, 1, But_Pattern_area);
                CommUI.Animation_Panel_Visibility(But_Pattern_area, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
            }
        }
        /// <summary>
        /// Writes one transition time onto every scene in the working pattern's But_Args.
        /// Sel_Pattern_Item must already have been set by a pattern change.
        /// </summary>
        void Set_TransitionsTime(int TransitionsTime)
        {
            foreach (CommUI.Color_Sceenes_class temp in Sel_Pattern_Item.But_Args)
            {
                temp.TransitionsTeime = TransitionsTime;
            }
        }
        /// <summary>
        /// Shared path for the colour panel OK and the Apply button. Both branches repaint the
        /// script bar button, show the working pattern in the combo and store Sel_Pattern_Item into
        /// the selected zone: Area_index_num when Sel_Led_Leyout is 0, otherwise
        /// Ext_Led_Array[Ext_Area_index_num].Ext_Area. They then mark the profile dirty and call
        /// Write_Reg. With Set_to_Mcu true, the method also hides Setting_Grid, raises the busy
        /// event and sends a preview.
        /// </summary>
        private void Apply_Color(CommUI.But_class ButParam,bool Set_to_Mcu)
        {
            if (Sel_Led_Leyout == 0)
            {
                Script_Bar_Control.RePaintBut(ButParam);
                Pattern_Comb_Control.Pat_Comb.SelectedIndex = -1;
                Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                // The zone is stored before Set_area_but runs, because that method reads the
                // pattern back from Area_info to pick the button icon and border brush.
                Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                Set_area_but(Area_index_num, Area_info.Count);
                needSaved = true;
                but_reset.IsEnabled = true;
                but_save.IsEnabled = true;
                Write_Reg();
                if (Set_to_Mcu)
                {
                    CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
                    On_ApplyBut_Click(Visibility.Visible);
                    // The board list carries only this zone's pattern, with every other zone dark,
                    // and Create_Ext_Apply_Info(null) sends every external zone dark, so this zone
                    // is the only one sent with a pattern.
                    Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), Create_Ext_Apply_Info(null));
                }
            }
            else
            {
                Script_Bar_Control.RePaintBut(ButParam);
                Pattern_Comb_Control.Pat_Comb.SelectedIndex = -1;
                Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].Ext_Area.Pattern_info = Sel_Pattern_Item;
                needSaved = true;
                but_reset.IsEnabled = true;
                but_save.IsEnabled = true;
                Write_Reg();
                if (Set_to_Mcu)
                {
                    CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
                    On_ApplyBut_Click(Visibility.Visible);
                    // Mirror of the board case: every board zone is sent dark, and only the
                    // selected external zone keeps its pattern.
                    Led_Fun.Adv_mode_Apply(Create_Apply_Info(null), Create_Ext_Apply_Info(Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].Ext_Area));
                }
            }
        }
        /// <summary>
        /// Returns the colour used for zones switched off in a preview. The result is chosen by
        /// Area_num and, for 2 to 5 zones, by Led_Fun.MCU_FW. R, G and B are set, but alpha stays 0
        /// from new Color(). Any Area_num not listed, such as 8, 9, 6 or 0, returns all four
        /// channels at 0. Example: Area_num 4 with MCU_FW below the threshold gives R=G=B=1 with
        /// alpha 0.
        /// </summary>
        private Color Get_Dark_Color(Color Org_Color)
        {
            Color Dark_Color = new Color();
            switch (Area_num)
            {
                case 10:
                case 11:
                    {
                        Dark_Color.R = 0;
                        Dark_Color.G = 0;
                        Dark_Color.B = 0;
                    }
                    break;
                case 4:
                case 5:
                    {
                        // Firmware at or above this value gets pure black; lower firmware gets
                        // 1,1,1 instead.
                        if (Led_Fun.MCU_FW >= 1090519553)
                        {
                            Dark_Color.R = 0;
                            Dark_Color.G = 0;
                            Dark_Color.B = 0;
                        }
                        else
                        {
                            Dark_Color.R = 1;
                            Dark_Color.G = 1;
                            Dark_Color.B = 1;
                        }
                        break;
                    }
                case 2:
                case 3:
                    {
                        if (Led_Fun.MCU_FW >= 1090519553)
                        {
                            Dark_Color.R = 0;
                            Dark_Color.G = 0;
                            Dark_Color.B = 0;
                        }
                        else
                        {
                            Dark_Color.R = 1;
                            Dark_Color.G = 1;
                            Dark_Color.B = 1;
                        }
                        break;
                    }
            }
            return Dark_Color;
        }
        /// <summary>
        /// Builds a fresh list for sending, one entry per ExtArea_info element in the same order;
        /// ExtArea_info itself keeps its entries. Entries whose Area_index equals Apply_Area's get
        /// a new Area_class carrying Apply_Area's pattern and style, and the rest get an Off item.
        /// With Apply_Area null every entry is Off. Example: three devices with indexes 0, 1 and 2
        /// and Apply_Area index 1 give Off, selected, Off. Because matching is by Area_index, two
        /// entries sharing an index would both receive the pattern.
        /// </summary>
        List<CommUI.Area_class> Create_Ext_Apply_Info(CommUI.Area_class Apply_Area)
        {
            List<CommUI.Area_class> tempArea_Info = new List<CommUI.Area_class>();
            if (Apply_Area != null)
            {
                for (int i = 0; i < ExtArea_info.Count; i++)
                {
                    if (ExtArea_info[i].Area_index == Apply_Area.Area_index)
                    {
                        tempArea_Info.Add(new CommUI.Area_class(Apply_Area.Pattern_info, Apply_Area.Area_index, Apply_Area.But_Style));
                    }
                    else
                    {
                        // Off item: pattern type 0 with the dark colour as its solid brush, the
                        // combo item style, the text Off, and scene arguments derived from that
                        // brush. FindResource throws if CmbxItmStyle cannot be found in the
                        // resource lookup chain.
                        CommUI.Pattern_Comb_Item New_Pattern_Item = new CommUI.Pattern_Comb_Item();
                        New_Pattern_Item.Type = 0;
                        New_Pattern_Item.Bg_Brush_Solid.Color = Get_Dark_Color(ExtArea_info[i].Pattern_info.Bg_Brush_Solid.Color);
                        New_Pattern_Item.Sel_Item.Style = this.FindResource("CmbxItmStyle") as Style;
                        New_Pattern_Item.Sel_Item.Background = New_Pattern_Item.Bg_Brush_Solid;
                        New_Pattern_Item.Sel_Item.Content = "Off";
                        New_Pattern_Item.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(New_Pattern_Item.Bg_Brush_Solid);
                        tempArea_Info.Add(new CommUI.Area_class(New_Pattern_Item, ExtArea_info[i].Area_index, ExtArea_info[i].But_Style));
                    }
                }
            }
            else
            {
                for (int i = 0; i < ExtArea_info.Count; i++)
                {
                    CommUI.Pattern_Comb_Item New_Pattern_Item = new CommUI.Pattern_Comb_Item();
                    New_Pattern_Item.Type = 0;
                    New_Pattern_Item.Bg_Brush_Solid.Color = Get_Dark_Color(ExtArea_info[i].Pattern_info.Bg_Brush_Solid.Color);
                    New_Pattern_Item.Sel_Item.Style = this.FindResource("CmbxItmStyle") as Style;
                    New_Pattern_Item.Sel_Item.Background = New_Pattern_Item.Bg_Brush_Solid;
                    New_Pattern_Item.Sel_Item.Content = "Off";
                    New_Pattern_Item.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(New_Pattern_Item.Bg_Brush_Solid);
                    tempArea_Info.Add(new CommUI.Area_class(New_Pattern_Item, ExtArea_info[i].Area_index, ExtArea_info[i].But_Style));
                }
            }
            return tempArea_Info;
        }
        /// <summary>
        /// Same construction as Create_Ext_Apply_Info, but over Area_info. Board zone clicks and
        /// board edits pass the selected zone. External clicks and edits pass null, so every board
        /// zone is sent Off. Example: ten zones with zone 3 selected give nine Off entries and one
        /// entry with zone 3's pattern, at the position where Area_info holds zone 3.
        /// </summary>
        List<CommUI.Area_class> Create_Apply_Info(CommUI.Area_class Apply_Area)
        {
            List<CommUI.Area_class> tempArea_Info = new List<CommUI.Area_class>();
            if (Apply_Area != null)
            {
     
                for (int i = 0; i < Area_info.Count; i++)
                {
                    if (Area_info[i].Area_index == Apply_Area.Area_index)
                    {
                        tempArea_Info.Add(new CommUI.Area_class(Apply_Area.Pattern_info, Apply_Area.Area_index, Apply_Area.But_Style));
                    }
                    else
                    {
                        CommUI.Pattern_Comb_Item New_Pattern_Item = new CommUI.Pattern_Comb_Item();
                        New_Pattern_Item.Type = 0;
                        New_Pattern_Item.Bg_Brush_Solid.Color = Get_Dark_Color(Area_info[i].Pattern_info.Bg_Brush_Solid.Color);
                        New_Pattern_Item.Sel_Item.Style = this.FindResource("CmbxItmStyle") as Style;
                        New_Pattern_Item.Sel_Item.Background = New_Pattern_Item.Bg_Brush_Solid;
                        New_Pattern_Item.Sel_Item.Content = "Off";
                        New_Pattern_Item.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(New_Pattern_Item.Bg_Brush_Solid);
                        tempArea_Info.Add(new CommUI.Area_class(New_Pattern_Item, Area_info[i].Area_index, Area_info[i].But_Style));
                    }
                }
            }
            else
            {
                for (int i = 0; i < Area_info.Count; i++)
                {
                    CommUI.Pattern_Comb_Item New_Pattern_Item = new CommUI.Pattern_Comb_Item();
                    New_Pattern_Item.Type = 0;
                    New_Pattern_Item.Bg_Brush_Solid.Color = Get_Dark_Color(Area_info[i].Pattern_info.Bg_Brush_Solid.Color);
                    New_Pattern_Item.Sel_Item.Style = this.FindResource("CmbxItmStyle") as Style;
                    New_Pattern_Item.Sel_Item.Background = New_Pattern_Item.Bg_Brush_Solid;
                    New_Pattern_Item.Sel_Item.Content = "Off";
                    New_Pattern_Item.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(New_Pattern_Item.Bg_Brush_Solid);
                    tempArea_Info.Add(new CommUI.Area_class(New_Pattern_Item, Area_info[i].Area_index,Area_info[i].But_Style));
                }
            }
            return tempArea_Info;
        }
        /// <summary>
        /// Applies and sends for every listed pattern type. Types 3 and 7 also mark the edited
        /// scene on the script bar through Print_Select_But. Any other type, such as 5, 9, 10 or 22
        /// and above, is ignored, so nothing is stored or sent.
        /// </summary>
        void Color_Panel_On_OKBut_Click(CommUI.But_class ButParam)
        {
            
            switch (ButParam.PatternType)
            {
                case 0:
                case 1:
                case 2:
                case 4:
                case 6:
                case 8:
                case 11: //Dream Color
                case 12: //Heartbeat
                case 13: //Wave
                case 14: //Pulse Color
                case 15: //Color Cycle
                case 16: //Double Flash
                case 17: //Single Rainbow
                case 18: //Double Rainbow
                case 19: //Color Cycle (GPU) 
                case 20: //New Rainbow
                case 21: //RGB Candy Cane

                    {
                        Apply_Color(ButParam,true);
                    }
                    break;
                case 3:
                case 7:
                    {
                        Apply_Color(ButParam,true);
                        Script_Bar_Control.Print_Select_But(ButParam, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the colour panel on the clicked scene, then copies that scene's type and times
        /// into the scene buttons and sliders.
        /// </summary>
        private void Script_Bar_Control_On_ScenesBut_Click(CommUI.But_class ButParam)
        {
            Color_Panel.Show_Color_Panel(ButParam);
            Set_Scene_But(ButParam);
        }
        /// <summary>
        /// Highlights the scene type button. Type 0 lights Still, type 1 Breath and type 4 Flash
        /// with the Text_Color brush, while the other two get uiBorderBrush. Types 2 and 5 dim all
        /// three, and any other type leaves them as they were. The method then copies the scene's
        /// show time and transition time into the sliders and their second-count labels.
        /// </summary>
        void Set_Scene_But(CommUI.But_class ButParam)
        {
            SolidColorBrush On_Color_Brush = this.FindResource("Text_Color") as SolidColorBrush;
            SolidColorBrush Off_Color_Brush = this.FindResource("uiBorderBrush") as SolidColorBrush;
            switch (ButParam.ScenesType)
            {
                case 0:
                    B_Still.Foreground = On_Color_Brush;
                    B_Breath.Foreground = Off_Color_Brush;
                    B_Flash.Foreground = Off_Color_Brush;
                    break;
                case 1:
                    B_Still.Foreground = Off_Color_Brush;
                    B_Breath.Foreground = On_Color_Brush;
                    B_Flash.Foreground = Off_Color_Brush;
                    break;
                case 2:
                    B_Still.Foreground = Off_Color_Brush;
                    B_Breath.Foreground = Off_Color_Brush;
                    B_Flash.Foreground = Off_Color_Brush;
                    break;
                case 4:
                    B_Still.Foreground = Off_Color_Brush;
                    B_Breath.Foreground = Off_Color_Brush;
                    B_Flash.Foreground = On_Color_Brush;
                    break;
                case 5:
                    B_Still.Foreground = Off_Color_Brush;
                    B_Breath.Foreground = Off_Color_Brush;
                    B_Flash.Foreground = Off_Color_Brush;
                    break;
            }
            // Setting a slider's Value raises its ValueChanged handler when the value actually
            // changes, which passes the value to the script bar with false. The true form is sent
            // only from the mouse-release handlers.
            Show_Time_Silder.Value = ButParam.Show_time;
            ShowTime_value.Content = ButParam.Show_time + "s";

            TransitionsTeime_Silder.Value = ButParam.TransitionsTeime;
            TransitionsTeime_value.Content = ButParam.TransitionsTeime + "s"; ;
        }
        /// <summary>
        /// Limits the scene count to the range 3 to 7 from the UI side. At 7 only the remove button
        /// is offered, at 3 only the add button, and any other count shows both. Example: five
        /// scenes show both buttons; so would a count below 3 or above 7.
        /// </summary>
        void Show_Add_Dec_But()
        {
            if (Sel_Pattern_Item.But_Args.Count == 7)
            {
                Scr_Add.Visibility = Visibility.Hidden;
                Scr_Dec.Visibility = Visibility.Visible;
            }
            else if (Sel_Pattern_Item.But_Args.Count == 3)
            {
                Scr_Add.Visibility = Visibility.Visible;
                Scr_Dec.Visibility = Visibility.Hidden;
            }
            else
            {
                Scr_Add.Visibility = Visibility.Visible;
                Scr_Dec.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Org_Pattern_Item keeps the item passed in. Sel_Pattern_Item is a new item built from it,
        /// and that is the object the apply paths store into zones. Each case maps the pattern Type
        /// to a but_pattern_N name suffix for Set_Pattern_Button_Status; for example Type 4 gives
        /// 5, Type 8 gives 0, Type 0 gives 4 and Type 15 gives 12. Types not listed (5, 9, 10, 16
        /// and up) leave the buttons and the script bar as they were. The colour panel gets a button for
        /// the working pattern, which the script bar's first scene replaces when the bar posts one.
        /// </summary>
        private void Pattern_Comb_Control_On_Pattern_Change(CommUI.Pattern_Comb_Item sampleParam)
        {
            Org_Pattern_Item = sampleParam;
            Sel_Pattern_Item = new CommUI.Pattern_Comb_Item(sampleParam);
            Color_Panel.Show_Color_Panel(new CommUI.But_class { Start_Color = Sel_Pattern_Item.Bg_Brush_Solid.Color, PatternType = Sel_Pattern_Item.Type });
            Script_Bar_Control.Show_Bar(Sel_Pattern_Item);
            switch (sampleParam.Type)
            {
                case 2: //Heartbeat
                    Set_Pattern_Button_Status(2);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 1: //Breath
                    Set_Pattern_Button_Status(1);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 4: //Pulse
                    Set_Pattern_Button_Status(5);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 3:  //Full On
                    Set_Pattern_Button_Status(3);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 8: //Off
                    Set_Pattern_Button_Status(0);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 7: //Custmoize+
                    Set_Pattern_Button_Status(6);
                    // Only the Customize type shows the script bar, at once and fading in, and
                    // then updates the add and remove buttons for its scene count. Every other
                    // listed type fades the bar out and hides it after 300 ms.
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Visible, Time_Spen_0);
                    CommUI.Animation_Panel_OPacity(0, 1, Script_bar_grid);
                    Show_Add_Dec_But();
                    break;
                case 0: //collor still
                    Set_Pattern_Button_Status(4);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 11: //Dream Color
                    Set_Pattern_Button_Status(7);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 6: //Wave
                    Set_Pattern_Button_Status(8);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 12: //Heartbeat
                    Set_Pattern_Button_Status(9);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 13: //Wave
                    Set_Pattern_Button_Status(10);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 14: //Pulse
                    Set_Pattern_Button_Status(11);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
                case 15: //Color Cycle
                    Set_Pattern_Button_Status(12);
                    CommUI.Animation_Panel_Visibility(Script_bar_grid, Visibility.Hidden, Time_Spen_300);
                    CommUI.Animation_Panel_OPacity(1, 0, Script_bar_grid);
                    break;
            }
        }
        /// <summary>
        /// Enables every button named but_pattern_0 to but_pattern_14 that exists and disables the
        /// one whose number equals Sel_Index, so the active pattern cannot be picked again. Names
        /// that are not found are skipped. An index outside 0 to 14 leaves every found button
        /// enabled. Example: Sel_Index 5 disables but_pattern_5 only.
        /// </summary>
        void Set_Pattern_Button_Status(int Sel_Index)
        {
            SolidColorBrush On_Color_Brush = this.TryFindResource("Text_Color") as SolidColorBrush;
            SolidColorBrush Off_Color_Brush = this.TryFindResource("uiBorderBrush") as SolidColorBrush;
            Button temp_Button;
            for (int i = 0; i < 15; i++)
            {
                temp_Button = (Button)this.FindName("but_pattern_" + i.ToString());
                if (temp_Button != null)
                {
                    if (i == Sel_Index)
                    {
                        temp_Button.IsEnabled = false;
                    }
                    else
                    {
                        temp_Button.IsEnabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Discards unsaved edits. The selection is cleared and Setting_Grid hidden first; then
        /// Ini_Area reloads Pro&lt;n&gt;.xml and ExtPro&lt;n&gt;.xml from disk and sends them, and
        /// reset and save end up disabled.
        /// </summary>
        private void but_reset_Click(object sender, RoutedEventArgs e)
        {
            Area_index_num = -1;
            Ext_Area_index_num = -1;
            CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
            needSaved = false;
            but_reset.IsEnabled = false;
            but_save.IsEnabled = false;
            Ini_Area();
        }
        /// <summary>
        /// Writes Area_info to Pro&lt;n&gt;.xml and ExtArea_info to ExtPro&lt;n&gt;.xml and calls
        /// Write_Reg. It then reloads through Ini_Area, so the controls and the controller match
        /// the saved files. Ini_Area clears both selection indexes before its send, so the
        /// completion leaves Setting_Grid closed.
        /// </summary>
        private void but_save_Click(object sender, RoutedEventArgs e)
        {
            Area_index_num = -1;
            CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
            // The same folder under Program Files (x86) and the Pro and ExtPro prefixes are
            // rebuilt here, in Ini_Area, in Ini_Ext_Led and in But_Pro_Click. All of them must
            // agree, or saved profiles would not be found on reload.
            string file_path = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\Pro" + Pro_index.ToString() + ".xml"; ;
            CommUI.Export_to_xml(Area_info, file_path);
            Write_Reg();
            Ext_Area_index_num = -1;
            file_path = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\ExtPro" + Pro_index.ToString() + ".xml"; ;
            CommUI.Export_to_xml(ExtArea_info, file_path);
            needSaved = false;
            but_reset.IsEnabled = false;
            but_save.IsEnabled = false;
            Ini_Area();
        }

        /// <summary>
        /// Sends the colour panel's current choice through Apply_Color with sending on. but_Click
        /// reveals this button for Customize, Dflash and the patterns from Uid 10 to 16.
        /// </summary>
        private void but_apply_Click(object sender, RoutedEventArgs e)
        {
            Apply_Color(Color_Panel.Color_Sel_OK(),true);
        }

        /// <summary>
        /// Exports the current profile, including unsaved edits. The board list goes to
        /// &lt;name&gt;.xml and the external list to Ext_&lt;name&gt;.xml in the folder chosen in
        /// the picker. Example: the name Desk gives Desk.xml and Ext_Desk.xml. Nothing is written
        /// unless the dialog returns true.
        /// </summary>
        private void but_export_Click(object sender, RoutedEventArgs e)
        {
            picker.filePicker fd_option = new picker.filePicker();
            List<string> Select_Filename = new List<string>();
            
            fd_option.textmode = "false";
            fd_option.SeletMode = SelectionMode.Single;
            fd_option.DefaultPath = Environment.CurrentDirectory; ;
            fd_option.FileFilter = "*.xml";
            if (fd_option.ShowDialog() == true)
            {
                string file_path = fd_option.SelectFolder + "\\" + fd_option.SelectedFiles + ".xml";
                CommUI.Export_to_xml(Area_info, file_path);
                file_path = fd_option.SelectFolder + "\\Ext_" + fd_option.SelectedFiles + ".xml";
                CommUI.Export_to_xml(ExtArea_info, file_path);
            }
        }


        /// <summary>
        /// Imports a board file together with the external file beside it that has the Ext_ prefix,
        /// the naming export uses. Only the first selected item is loaded, and nothing happens when
        /// the dialog is cancelled or no item is selected. The board path comes from
        /// GetSelectedItems, while the external path is built from SelectFolder and SelectedFiles.
        /// </summary>
        private void but_import_Click(object sender, RoutedEventArgs e)
        {
            picker.filePicker fd_option = new picker.filePicker();
            List<string> Select_Filename = new List<string>();
            fd_option.textmode = "true";
            fd_option.SeletMode = SelectionMode.Single;
            fd_option.DefaultPath = Environment.CurrentDirectory; ;
            fd_option.FileFilter = "*.xml";
            if (fd_option.ShowDialog() == true)
            {
                Select_Filename = fd_option.GetSelectedItems();
                string file_path = fd_option.SelectFolder + "\\Ext_" + fd_option.SelectedFiles;
                if (Select_Filename.Count != 0)
                {
                    Ini_Area(Select_Filename[0], file_path);
                }
            }

        }
        /// <summary>
        /// Zone buttons carry their zone index in Uid. A Uid that does not parse as an integer is
        /// ignored.
        /// </summary>
        private void but_Area_Click(object sender, RoutedEventArgs e)
        {
            Button click_but = (Button)sender;
            int number = 0;
            if (Int32.TryParse(click_but.Uid, out number))
            {
                Arae_But_Click(number, Area_info.Count, click_but);
            }
        }
        /// <summary>
        /// Selects a board zone and prepares the pattern buttons for it. Visibility is first reset
        /// to a default set: but_pattern_5 and Off shown, but_pattern_8 to 14 and calibration
        /// hidden. It is then adjusted by the chosen button's name, and the other buttons are
        /// dimmed. The speed and brightness controls are loaded for some types, and finally a
        /// preview with only this zone lit is sent. Area_index must be a valid position in both
        /// Area_info and Area_But_Array.
        /// </summary>
        private void Arae_But_Click(int Area_index, int Area_count, Button Click_But)
        {
            Area_index_num = Area_index;
            But_Cal.Visibility = Visibility.Hidden;
            enabled_white.Visibility = Visibility.Hidden;
            but_pattern_5.Visibility = Visibility.Visible; //Rander
            but_pattern_0.Visibility = Visibility.Visible; //Off
            but_pattern_8.Visibility = Visibility.Hidden;  //"Dream Color"
            but_pattern_9.Visibility = Visibility.Hidden; //"HeartBeat"
            but_pattern_10.Visibility = Visibility.Hidden; //"Wave"
            but_pattern_11.Visibility = Visibility.Hidden; //"Pulse"
            but_pattern_12.Visibility = Visibility.Hidden; //"Color Cycle"
            but_pattern_13.Visibility = Visibility.Hidden; //"Double Flash"
            but_pattern_14.Visibility = Visibility.Hidden; //"Single Rainbow"
            for (int i = 0; i < Area_But_Array.Count; i++)
            {
                if (i == Area_index)
                {
                    // The last zone of the 10-zone, 4-zone and 2-zone layouts gets no Customize
                    // button (but_pattern_6); every other zone shows it.
                    if (Area_But_Array[i].Name.CompareTo("Area10_10") == 0 || Area_But_Array[i].Name.CompareTo("Area4_4") == 0 || Area_But_Array[i].Name.CompareTo("Area2_2") == 0)
                    {
                        but_pattern_6.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        but_pattern_6.Visibility = Visibility.Visible;
                    }
                    // Zones named here offer calibration and the white-channel options. The zone
                    // becomes Led_Fun.Calibration_Zone, and But_Cal and the white selector appear.
                    if (Area_But_Array[i].Name.CompareTo("Area2_1") == 0 || Area_But_Array[i].Name.CompareTo("Area4_1") == 0 || Area_But_Array[i].Name.CompareTo("Area10_8") == 0 || Area_But_Array[i].Name.CompareTo("Area10_9") == 0 || Area_But_Array[i].Name.CompareTo("Area8_4") == 0 || Area_But_Array[i].Name.CompareTo("Area8_5") == 0 || Area_But_Array[i].Name.CompareTo("Area8_7") == 0)
                    {
                        Led_Fun.Calibration_Zone = Area_index;
                        But_Cal.Visibility = Visibility.Visible;
                        enabled_white.Visibility = Visibility.Visible;
                        // The Checked handlers are detached while the radio buttons are set from
                        // EWhite and attached again afterwards. Otherwise White_Sel_Checked would
                        // call Set_White_Status, which stores the pattern, marks the profile dirty
                        // and sends to the controller. EWhite 1, 2 and 3 check White_Sel,
                        // White_Sel2 and White_Sel3; any other value leaves them unchanged.
                        White_Sel.Checked-=new RoutedEventHandler(White_Sel_Checked);
                        White_Sel2.Checked -= new RoutedEventHandler(White_Sel_Checked);
                        White_Sel3.Checked -= new RoutedEventHandler(White_Sel_Checked);
                        switch (Led_Fun.LEd_Layout.EWhite)
                        {
                            case 1:
                                White_Sel.IsChecked = true;                      
                                break;
                            case 2:
                                White_Sel2.IsChecked = true;                              
                                break;
                            case 3:
                                White_Sel3.IsChecked = true;
                                break;
                        }
                        White_Sel.Checked += new RoutedEventHandler(White_Sel_Checked);
                        White_Sel2.Checked += new RoutedEventHandler(White_Sel_Checked);
                        White_Sel3.Checked += new RoutedEventHandler(White_Sel_Checked);
                        // Area8_7 additionally offers but_pattern_8 to 11, 13 and 14, while
                        // but_pattern_12 stays hidden for it.
                        if (Area_But_Array[i].Name.CompareTo("Area8_7") == 0)
                        {
                            but_pattern_8.Visibility = Visibility.Visible;
                            but_pattern_9.Visibility = Visibility.Visible;
                            but_pattern_10.Visibility = Visibility.Visible;
                            but_pattern_11.Visibility = Visibility.Visible;
                            but_pattern_13.Visibility = Visibility.Visible;
                            but_pattern_14.Visibility = Visibility.Visible;
                        }                     
                    }
                    // Area8_6 offers but_pattern_8, 9 and 12 from the 8 to 14 range.
                    if (Area_But_Array[i].Name.CompareTo("Area8_6") == 0)
                    {
                        but_pattern_8.Visibility = Visibility.Visible;
                        but_pattern_9.Visibility = Visibility.Visible;                 
                        but_pattern_12.Visibility = Visibility.Visible;
                    }
                    // The Off button (but_pattern_0) is hidden when the chosen button has one of
                    // these names and shown for every other zone.
                    if (Area_But_Array[i].Name.CompareTo("Area4_0") == 0 || Area_But_Array[i].Name.CompareTo("Area4_0_1_LED") == 0 || Area_But_Array[i].Name.CompareTo("Area4_0_2_LED") == 0 || Area_But_Array[i].Name.CompareTo("Area4_0_3_LED") == 0 || Area_But_Array[i].Name.CompareTo("Area2_0") == 0 || Area_But_Array[i].Name.CompareTo("Area2_0_1_LED") == 0 || Area_But_Array[i].Name.CompareTo("Area2_0_2_LED") == 0 || Area_But_Array[i].Name.CompareTo("Area2_0_3_LED") == 0 || Area_But_Array[i].Name.CompareTo("Area2_0_4_LED") == 0 || Area_But_Array[i].Name.CompareTo("Area2_0_5_LED") == 0)
                    {
                        but_pattern_0.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        but_pattern_0.Visibility = Visibility.Visible;
                    }
                    // The Dflash button (but_pattern_7) follows the layout's bDFlashSupport flag.
                    if (Led_Fun.LEd_Layout.bDFlashSupport)
                    {
                        but_pattern_7.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        but_pattern_7.Visibility = Visibility.Hidden;
                    }
                    Area_But_Array[i].Opacity = 1;
                }
                else
                {
                    Area_But_Array[i].Opacity = 0.5;
                }
            }
           
            Pattern_Comb_Control.Show_Pattern(); //Rander => Dream Color、Heartbeat、Wave、Pulse、Color Cycle、Double Flash、Single Rainbow
            //Set Status
            if (Area_info[Area_index].Pattern_info.Type == CommUI.PatternType_Scenes)
            {
                Ext_Ddigital_Grid.Visibility = Visibility.Hidden;
                but_apply.Visibility = Visibility.Hidden;
            }
            else
            {
                // Only pattern types 6, 12, 13, 14 and 15 show the speed and brightness grid.
                // Scene patterns and every other type hide it, and but_apply stays hidden in every
                // case until a pattern button reveals it.
                if (Area_info[Area_index].Pattern_info.Type == 15|| Area_info[Area_index].Pattern_info.Type == 13|| Area_info[Area_index].Pattern_info.Type == 14 || Area_info[Area_index].Pattern_info.Type == 12 || Area_info[Area_index].Pattern_info.Type == 6)
                {
                    Ext_Ddigital_Grid.Visibility = Visibility.Visible;
                }
                else
                {
                    Ext_Ddigital_Grid.Visibility = Visibility.Hidden;
                }
                // Area_index_num is already set, so setting these sliders raises Speed_Change and
                // Bri_Change. Those write the slider values back into the zone's pattern,
                // truncated to int and held within each slider's Minimum and Maximum.
                Dspeed_Silder.Value = Area_info[Area_index_num].Pattern_info.Speed;
                Dspeed.Content = "Speed(" + Dspeed_Silder.Value.ToString() + ")";
                Dbri_Silder.Value = Area_info[Area_index_num].Pattern_info.Bri;
                DBrightness.Content = "Brightness(" + Dbri_Silder.Value.ToString() + ")";
                but_apply.Visibility = Visibility.Hidden;
            }
            Pattern_Comb_Control.Show_Pattern(Area_info[Area_index].Pattern_info);
            // Records the combo index of the zone's stored pattern so Set_White_Status can return
            // to it after the white-only mode.
            Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
            but_apply.IsEnabled = true;
            CommUI.Animation_Panel_Visibility(Cal_grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
            CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
            // The preview sends only the board list; the external list is passed as null.
            On_ApplyBut_Click(Visibility.Visible);
            Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
        }
        /// <summary>
        /// Maps a pattern type to the pack URI of its icon, which Set_area_but stores in zone
        /// button Tag values. Types without their own icon fall back to the still image; for
        /// example, type 12 gets the same icon as type 0.
        /// </summary>
        string Get_But_image(int SceneType) {
            string uri = "pack://application:,,,/CalbeVex;component/";
            ImageBrush Scenes_Brush=new ImageBrush();
            switch (SceneType)
            {
                case 2:
                    uri += "Image/s_beat.png";
                    break;
                case 1:
                    uri += "Image/s_breath.png";
                    break;
                case 4:
                    uri += "Image/s_flash.png";
                    break;
                case 0:
                    uri += "Image/s_still.png";
                    break;
                case 7:
                    uri += "Image/s_custom.png";
                                  break;
                case 8:
                    uri += "Image/s_off.png";
                    break;
                case 11:
                    uri += "Image/Light_Wave.png";
                    break;
                default:
                    uri += "Image/s_still.png";
                    break;
            }
            return uri;
        }
        /// <summary>
        /// Repaints one zone button and its LED companion buttons from
        /// Area_info[Area_index].Pattern_info and shows the canvas for Area_count, grouping 10/11,
        /// 8/9, 4/5 and 2/3; any other count changes nothing. Solid pattern types paint the border
        /// with the solid brush. Types 3 and 7 build a horizontal and a vertical gradient from the
        /// same stops. Types outside both lists, such as 5 or 9, only update the icon Tag.
        /// </summary>
        void Set_area_but(int Area_index, int Area_count) {
            Button temp_But=null;
            switch (Area_count)
            {
                case 10:
                case 11:
                    Area10_Canvsa.Visibility = Visibility.Visible;
                    Area8_Canvsa.Visibility = Visibility.Hidden;
                    Area4_Canvsa.Visibility = Visibility.Hidden;
                    Area2_Canvsa.Visibility = Visibility.Hidden;
                    // The last zone of this group is made visible when the layout reports
                    // VGA_Support, and nothing in this method hides it again. The same holds for
                    // zone 4 and zone 2 in the 4-zone and 2-zone groups below.
                    if (Area_index == 10)
                    {
                        if (Led_Fun.LEd_Layout.VGA_Support)
                        {
                            Area_But_Array[Area_index].Visibility = Visibility.Visible;
                        }
                    }
                    Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                    switch (Area_info[Area_index].Pattern_info.Type)
                    {
                        case 0: //collor still
                        case 1: //Breath
                        case 2: //Heartbeat
                        case 4: //Pulse
                        case 6: //Wave
                        case 8: //Off
                        case 11: //Dream Color
                        case 12: //Heartbeat
                        case 13: //Wave
                        case 14: //Pulse
                        case 15: //Color Cycle
                                Area_But_Array[Area_index].BorderBrush =(System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // For zones 0 and 2 of this layout, a companion button named <zone
                                // name>_1_LED gets the same brush and icon. That button must exist
                                // in the XAML for these zones, because the cast result is used
                                // without a null check.
                                if (Area_index == 0 || Area_index == 2)
                                {
                                    temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_But.BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                    temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                }
                                break;
                        case 3: //Full on
                        case 7: //Customize+
                                LinearGradientBrush HorBrush = new LinearGradientBrush();
                                LinearGradientBrush VerBrush = new LinearGradientBrush();
                                HorBrush.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                                HorBrush.StartPoint = new Point(0, 0.5);
                                HorBrush.EndPoint = new Point(1, 0.5);

                                VerBrush.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                                VerBrush.StartPoint = new Point(0.5, 0);
                                VerBrush.EndPoint = new Point(0.5, 1);
                                // A button whose Content reads VER gets the vertical gradient and
                                // any other button the horizontal one. The _1_LED companion always
                                // gets the vertical gradient.
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                {
                                    Area_But_Array[Area_index].BorderBrush = (System.Windows.Media.Brush)VerBrush;
                                }
                                else {
                                    Area_But_Array[Area_index].BorderBrush = (System.Windows.Media.Brush)HorBrush;
                                   
                                }
                                if (Area_index == 0 || Area_index == 2)
                                {
                                    temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_But.BorderBrush = (System.Windows.Media.Brush)VerBrush;
                                    temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                }
                                break;
                    }
                    break;
                case 8: 
                case 9:
                    
                    Area10_Canvsa.Visibility = Visibility.Hidden;
                    Area8_Canvsa.Visibility = Visibility.Visible;
                    Area4_Canvsa.Visibility = Visibility.Hidden;
                    Area2_Canvsa.Visibility = Visibility.Hidden;
                    Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                    switch (Area_info[Area_index].Pattern_info.Type)
                    {
                        case 0: //collor still
                        case 1: //Breath
                        case 2: //Heartbeat
                        case 4: //Pulse
                        case 6: //Wave
                        case 8: //Off
                        case 11: //Dream Color
                        case 12: //Heartbeat
                        case 13: //Wave
                        case 14: //Pulse
                        case 15: //Color Cycle
                            Area_But_Array[Area_index].BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                            // In the 8-zone layout only zone 0 has a companion, _1_LED.
                            if (Area_index == 0)
                            {
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                            }
                            break;
                        case 3: //Full on
                        case 7: //Customize+
                            LinearGradientBrush HorBrush = new LinearGradientBrush();
                            LinearGradientBrush VerBrush = new LinearGradientBrush();
                            HorBrush.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            HorBrush.StartPoint = new Point(0, 0.5);
                            HorBrush.EndPoint = new Point(1, 0.5);

                            VerBrush.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            VerBrush.StartPoint = new Point(0.5, 0);
                            VerBrush.EndPoint = new Point(0.5, 1);
                            if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                            {
                                Area_But_Array[Area_index].BorderBrush =(System.Windows.Media.Brush)VerBrush;
                            }
                            else
                            {
                                Area_But_Array[Area_index].BorderBrush = (System.Windows.Media.Brush)HorBrush;

                            }
                            if (Area_index == 0)
                            {
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)VerBrush;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                            }
                            break;
                    }
                    break;
                case 4:
                case 5:
                    Area10_Canvsa.Visibility = Visibility.Hidden;
                    Area8_Canvsa.Visibility = Visibility.Hidden;
                    Area4_Canvsa.Visibility = Visibility.Visible;
                    Area2_Canvsa.Visibility = Visibility.Hidden;
                    Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                    if (Area_index == 4)
                    {
                        if (Led_Fun.LEd_Layout.VGA_Support)
                        {
                            Area_But_Array[Area_index].Visibility = Visibility.Visible;
                        }
                    }
                    switch (Area_info[Area_index].Pattern_info.Type)
                    {
                        case 0: //collor still
                        case 1: //Breath
                        case 2: //Heartbeat
                        case 4: //Pulse
                        case 6: //Wave
                        case 8: //Off
                        case 11: //Dream Color
                        case 12: //Heartbeat
                        case 13: //Wave
                        case 14: //Pulse
                        case 15: //Color Cycle
                            Area_But_Array[Area_index].BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                            // In the 4-zone layout, zone 0 has three companions, _1_LED to _3_LED,
                            // which share its solid brush and icon.
                            if (Area_index == 0)
                            {
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_2_LED");
                                temp_But.BorderBrush =(System.Windows.Media.Brush) Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_3_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                            }
                            break;
                        case 3: //Full on
                        case 7: //Customize+
                            LinearGradientBrush HorBrush = new LinearGradientBrush();
                            LinearGradientBrush VerBrush = new LinearGradientBrush();
                            HorBrush.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            HorBrush.StartPoint = new Point(0, 0.5);
                            HorBrush.EndPoint = new Point(1, 0.5);

                            VerBrush.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            VerBrush.StartPoint = new Point(0.5, 0);
                            VerBrush.EndPoint = new Point(0.5, 1);
                            if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                            {
                                Area_But_Array[Area_index].BorderBrush =(System.Windows.Media.Brush)VerBrush;
                            }
                            else
                            {
                                Area_But_Array[Area_index].BorderBrush =(System.Windows.Media.Brush) HorBrush;
                            }
                            // In the gradient case, _1_LED and _2_LED are vertical and _3_LED is
                            // horizontal.
                            if (Area_index == 0)
                            {
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)VerBrush;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_2_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)VerBrush;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_3_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)HorBrush;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                            }
                            break;
                    }
                    break;
                case 2:
                case 3:
                    if (Area_index==2)
                    {
                        if (Led_Fun.LEd_Layout.VGA_Support)
                        {
                            Area_But_Array[Area_index].Visibility = Visibility.Visible;
                        }
                    }

                    Area10_Canvsa.Visibility = Visibility.Hidden;
                    Area8_Canvsa.Visibility = Visibility.Hidden;
                    Area4_Canvsa.Visibility = Visibility.Hidden;
                    Area2_Canvsa.Visibility = Visibility.Visible;
                    Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                    switch (Area_info[Area_index].Pattern_info.Type)
                    {
                        case 0: //collor still
                        case 1: //Breath
                        case 2: //Heartbeat
                        case 4: //Pulse
                        case 6: //Wave
                        case 8: //Off
                        case 11: //Dream Color
                        case 12: //Heartbeat
                        case 13: //Wave
                        case 14: //Pulse
                        case 15: //Color Cycle
                            Area_But_Array[Area_index].BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                            // In the 2-zone layout, zone 0 has five companions, _1_LED to _5_LED,
                            // all painted with its solid brush.
                            if (Area_index == 0)
                            {
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_2_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_3_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_4_LED");
                                temp_But.BorderBrush =(System.Windows.Media.Brush) Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_5_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);

                            }
                            break;
                        case 3: //Full on
                        case 7: //Customize+
                            LinearGradientBrush HorBrush = new LinearGradientBrush();
                            LinearGradientBrush VerBrush = new LinearGradientBrush();
                            HorBrush.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            HorBrush.StartPoint = new Point(0, 0.5);
                            HorBrush.EndPoint = new Point(1, 0.5);

                            VerBrush.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            VerBrush.StartPoint = new Point(0.5, 0);
                            VerBrush.EndPoint = new Point(0.5, 1);
                            if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                            {
                                Area_But_Array[Area_index].BorderBrush = (System.Windows.Media.Brush)VerBrush;
                            }
                            else
                            {
                                Area_But_Array[Area_index].BorderBrush = (System.Windows.Media.Brush)HorBrush;
                            }
                            // In the gradient case, _4_LED is horizontal and the other four
                            // companions are vertical.
                            if (Area_index == 0)
                            {
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_But.BorderBrush =(System.Windows.Media.Brush)VerBrush;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_2_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)VerBrush;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_3_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)VerBrush;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_4_LED");
                                temp_But.BorderBrush = (System.Windows.Media.Brush)HorBrush;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                                temp_But = (Button)this.FindName(Area_But_Array[Area_index].Name + "_5_LED");
                                temp_But.BorderBrush =(System.Windows.Media.Brush) VerBrush;
                                temp_But.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type);
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Loads an imported board profile. It is accepted only when its zone count equals
        /// Area_num; otherwise the import error is shown and nothing is sent. Buttons are looked up
        /// by the name Area&lt;count&gt;_&lt;index&gt;, counts 11, 9, 5 and 3 using those of 10, 8, 4 and 2.
        /// </summary>
        private void Ini_Area(string Import_file_Path, string Ext_Import_file_Path)
        {
            //Rander Button with pattern
            Style BoxItemStyle = this.FindResource("CmbxItmStyle") as Style;
            Area_info = CommUI.Inport_from_xml(Import_file_Path, BoxItemStyle);
            if (Area_info.Count == Area_num)
            {
                Area_But_Array.Clear();
                foreach (CommUI.Area_class Area_temp in Area_info)
                {
                    Button temp_Button;
                    // Example: an 11-entry file looks up Area10_3 for the entry whose Area_index
                    // is 3. A name that is not found is skipped, so that zone gets no button and
                    // no repaint.
                    temp_Button = (Button)this.FindName("Area" + ((Area_info.Count == 11 || Area_info.Count == 9 || Area_info.Count == 5 || Area_info.Count == 3) ? Area_info.Count - 1 : Area_info.Count) + "_" + Area_temp.Area_index.ToString());
                    if (temp_Button != null)
                    {
                        temp_Button.Opacity = 1;
                        Area_But_Array.Add(temp_Button);
                        Set_area_but(Area_temp.Area_index, Area_info.Count);
                    }
                }
                Cal_grid.Visibility = Visibility.Hidden;
                Setting_Grid.Visibility = Visibility.Hidden;
                But_Cal.Visibility = Visibility.Hidden;
                enabled_white.Visibility = Visibility.Hidden;
                //Set Profile Button 
                Select_Profile();
                //Set Patern and Setting Grid
                Pattern_Comb_Control.Show_Pattern(); //Ramdom show Static pattern
                but_apply.Visibility = Visibility.Collapsed;
                but_apply.IsEnabled = false;
                but_reset.IsEnabled = true;
                but_save.IsEnabled = true;
                // Marked dirty because the imported patterns are not yet in the profile files.
                // Save writes them to Pro<n>.xml and ExtPro<n>.xml, while reset reloads those
                // files and drops the import.
                needSaved = true;
                // The external path comes from but_import_Click as the chosen name with an Ext_
                // prefix. This call replaces ExtArea_info, so it must come before the send below.
                Ini_Ext_Led(Ext_Import_file_Path);
                //Send data to MB 
                On_ApplyBut_Click(Visibility.Visible);
                Led_Fun.Adv_mode_Apply(Area_info, ExtArea_info);
            }
            else
            {
                // Shown as message type 0 with the right-to-left flag from Lang_Obj.
                // Err_msg_import is empty until Set_Lang has run.
                CommUI.Message_Box(Err_msg_import, 0, Owner_Windows, Lang_Obj.Right_To_Left);
            }
        }
        /// <summary>
        /// Reloads profile Pro_index from disk. It loads the board list with Area_num entries,
        /// binds and repaints each zone button, closes the panels, selects the profile and shows a
        /// pattern in the combo. It then clears the dirty state, reapplies the white mode, loads
        /// the external list and sends both lists.
        /// </summary>
        private void Ini_Area()
        {
            //Rander Button with pattern
            Style BoxItemStyle = this.FindResource("CmbxItmStyle") as Style;
            string file_path = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\Pro" + Pro_index.ToString() + ".xml";
            Area_info = CommUI.Load_Profile(file_path, Area_num, Colors.Blue, BoxItemStyle);
            Area_But_Array.Clear();
			foreach (CommUI.Area_class Area_temp in Area_info)
			{
                string Area_Name="";
                // Button names use the base count: 11 entries look up Area10_<index>, 9 look up
                // Area8_, 5 look up Area4_ and 3 look up Area2_. Counts outside these groups get
                // no name from this switch.
                switch (Area_info.Count)
                {
                    case 10:
                    case 11:
                        Area_Name = "Area10_" + Area_temp.Area_index.ToString();
                        break;
                    case 8:
                    case 9:
                        Area_Name = "Area8_" + Area_temp.Area_index.ToString();
                        break;
                    case 4:
                    case 5:
                        Area_Name = "Area4_" + Area_temp.Area_index.ToString();
                        break;
                    case 2:
                    case 3:
                        Area_Name = "Area2_" + Area_temp.Area_index.ToString();
                        break;
                }
				Button temp_Button;

                temp_Button = (Button)this.FindName(Area_Name);
				if (temp_Button != null)
				{
					temp_Button.Opacity = 1;
					Area_But_Array.Add(temp_Button);
                    // Set_area_but is called right after Add, so Area_But_Array[Area_index] exists
                    // only when entries arrive in index order and every earlier button was found.
                    Set_area_but(Area_temp.Area_index, Area_info.Count);
				}
			}
            
			Cal_grid.Visibility = Visibility.Hidden;
			Setting_Grid.Visibility = Visibility.Hidden;
			But_Cal.Visibility = Visibility.Hidden;
			enabled_white.Visibility = Visibility.Hidden;
			//Set Profile Button 
			Select_Profile();
			//Set Patern and Setting Grid
			Pattern_Comb_Control.Show_Pattern(); //Ramdom show Static pattern
			but_apply.Visibility = Visibility.Collapsed;
			but_apply.IsEnabled = false;
			// Unlike the import overload, a reload from disk leaves nothing to save, so reset,
			// save and needSaved are all cleared.
			but_reset.IsEnabled = false;
			but_save.IsEnabled = false;
			needSaved = false;
            // Reapplies the stored white mode to the controller. Ini_Ext_Led must then run before
            // the send below, because it replaces ExtArea_info.
            Set_White_Status();
            Ini_Ext_Led();
			//Send data to MB
			On_ApplyBut_Click(Visibility.Visible);
            // Sends every zone with its own stored pattern rather than a single-zone preview.
            Led_Fun.Adv_mode_Apply(Area_info, ExtArea_info);
			
        }

        /// <summary>
        /// Clears both selection indexes and highlights the active profile button by copying its
        /// BorderBrush into its Background, resetting the other two to Bk_Color. Pro_index outside
        /// 1 to 3 changes no background. Pro_index is also stored in Led_Fun.Current_Profile.
        /// </summary>
        private void Select_Profile()
        {
            Area_index_num = -1;
            Ext_Area_index_num = -1;
            switch (Pro_index)
			{
				case 1:
					but_pro1.Background = but_pro1.BorderBrush;
					but_pro2.Background = (SolidColorBrush)this.FindResource("Bk_Color");
					but_pro3.Background = (SolidColorBrush)this.FindResource("Bk_Color");
					break;
				case 2:
					but_pro1.Background = (SolidColorBrush)this.FindResource("Bk_Color");
					but_pro2.Background = but_pro2.BorderBrush;
					but_pro3.Background = (SolidColorBrush)this.FindResource("Bk_Color");
					break;
				case 3:
					but_pro1.Background = (SolidColorBrush)this.FindResource("Bk_Color");
					but_pro2.Background = (SolidColorBrush)this.FindResource("Bk_Color");
					but_pro3.Background = but_pro3.BorderBrush;
					break;
			}
            // show_Adv reads Current_Profile back into Pro_index, so the chosen profile survives a
            // later show_Adv, such as a board/external layout switch.
            Led_Fun.Current_Profile = Pro_index;
        }
        /// <summary>
        /// Switches profiles. With no pending edits it parses the button Uid, then selects and
        /// reloads. With edits it asks first: a true answer saves both lists under the current
        /// Pro_index before that changes, and any other answer drops the edits, because Ini_Area
        /// reloads from disk. Either way the switch then proceeds. A Uid that is not an integer
        /// leaves the profile unchanged, even though a confirmed save has already been written.
        /// </summary>
        private void But_Pro_Click(object sender, RoutedEventArgs e)
        {
            if (needSaved == false)
            {
                Button click_but = (Button)sender;
                int index = 1;
                if (Int32.TryParse(click_but.Uid, out index))
                {
                    Pro_index = index;
                    Select_Profile();
                    Ini_Area();
                }
            }
            else
            {
                // A true answer saves under the current Pro_index, which still names the profile
                // being left, because Pro_index only changes further down.
                if (CommUI.Message_Box(Err_msg_save, 1, Owner_Windows, Lang_Obj.Right_To_Left) == true)
                {
                    Area_index_num = -1;
                    Ext_Area_index_num = -1;
                    CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
                    string file_path = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\Pro" + Pro_index.ToString() + ".xml"; ;
                    CommUI.Export_to_xml(Area_info, file_path);
                    file_path = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\ExtPro" + Pro_index.ToString() + ".xml";
                    CommUI.Export_to_xml(ExtArea_info, file_path);
                    needSaved = false;
                    but_reset.IsEnabled = false;
                    but_save.IsEnabled = false;
                }
                Button click_but = (Button)sender;
                int index = 1;
                if (Int32.TryParse(click_but.Uid, out index))
                {
                    Pro_index = index;
                    Select_Profile();
                    Ini_Area();
                }
            }
        }
        /// <summary>
        /// Slides Setting_Grid out only when its Canvas.Left is exactly 0. Canvas.Left defaults to
        /// NaN in WPF, so nothing happens until a slide or an explicit value has set it.
        /// </summary>
        private void close_grid_Click(object sender, RoutedEventArgs e)
        {
            double Panel_Left = (double)Setting_Grid.GetValue(Canvas.LeftProperty);
            if (Panel_Left == 0)
            {
                Show_Coloe_Panel(0);
            }
        }
        private void B_OK_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Entry point the host calls once Led_Fun is set; the layout buttons also rerun it. It
        /// shows the product name, derives Area_num and the board image from LedFuncType and
        /// Platform_ID, and adjusts the 2-zone layout. It then reads Pro_index from the controller,
        /// applies the language, loads and sends the profile, clears the selection and shows the
        /// advanced tip.
        /// </summary>
        public void show_Adv()
        {
            this.MB_name.Text = Led_Fun.Product_Name;
            // Examples: type 8 gives 9 zones on platform 2 and 10 otherwise. Type 6 gives 9 on
            // platform 2 and 4 zones with mb4.png otherwise. Types 1 to 3 need platform 1, giving
            // 5, 6 or 8 zones, and give 0 on any other platform. An unknown type gives 0.
            switch (Led_Fun.LEd_Layout.LedFuncType)
            {
                case 1:
                    if (Led_Fun.LEd_Layout.Platform_ID == 1)
                    {
                        Area_num = 5;
                        Set_MB_Image("mb10.png");
                    }
                    else
                    {
                        Area_num = 0;
                    }
                    break;
                case 2:
                    if (Led_Fun.LEd_Layout.Platform_ID == 1)
                    {
                        Area_num = 6;
                        Set_MB_Image("mb10.png");
                    }
                    else
                    {
                        Area_num = 0;
                    }
                    break;
                case 3:
                    if (Led_Fun.LEd_Layout.Platform_ID == 1)
                    {
                        Area_num = 8;
                        Set_MB_Image("mb10.png");
                    }
                    else
                    {
                        Area_num = 0;
                    }
                    break;
                // Types 4 and 7 set a count only on platform 2; on other platforms Area_num and
                // the image keep their previous values.
                case 4:
                    if (Led_Fun.LEd_Layout.Platform_ID == 2)
                    {
                        Area_num = 9;
                        Set_MB_Image("mb10.png");
                    }
                    break;
                // Type 5 starts at 2 zones with the 2-zone image and changes to 8 zones on
                // platform 0 or 9 on platform 2, both with mb10.png.
                case 5:
                    Area_num = 2;
                    Set_MB_Image("mb2.png");
                    if (Led_Fun.LEd_Layout.Platform_ID == 0)
                    {
                        Area_num = 8;
                        Set_MB_Image("mb10.png");
                    }
                    else if (Led_Fun.LEd_Layout.Platform_ID == 2)
                    {
                        Area_num = 9;
                        Set_MB_Image("mb10.png");
                    }
                    break;
                case 6:
                    if (Led_Fun.LEd_Layout.Platform_ID == 2)
                    {
                        Area_num = 9;
                        Set_MB_Image("mb10.png");
                    }
                    else
                    {
                        Area_num = 4;
                        Set_MB_Image("mb4.png");
                    }
                    break;
                case 7:
                    if (Led_Fun.LEd_Layout.Platform_ID == 2)
                    {
                        Area_num = 9;
                        Set_MB_Image("mb10.png");
                    }
                    break;
                case 8:
                    if (Led_Fun.LEd_Layout.Platform_ID == 2)
                    {
                        Area_num = 9;
                        Set_MB_Image("mb10.png");
                    }
                    else
                    {
                        Area_num = 10;
                        Set_MB_Image("mb10.png");
                    }
                    break;
                case 9:
                    if (Led_Fun.LEd_Layout.Platform_ID == 2)
                    {
                        Area_num = 9;
                        Set_MB_Image("mb10.png");
                    }
                    else
                    {
                        Area_num = 10;
                        Set_MB_Image("mb10.png");
                    }
                    break;
                default:
                    Area_num = 0;
                    break;
            }
            // Set_Ledbar_Show reads MB_name, so the product name is written first. Set_Lang runs
            // before the tip at the end because it creates Lang_Obj when none was supplied.
            Set_Ledbar_Show();
            Hidden_Color_Bar();
            // The profile number comes from the controller object, so switching between board and
            // external views keeps the same profile.
            Pro_index = Led_Fun.Current_Profile;
            Set_Lang();
            Ini_Area();
            // The selection is cleared again after Ini_Area; Select_Profile inside Ini_Area
            // already cleared it before the send.
            Area_index_num = -1;
            Ext_Area_index_num = -1;
            // Any value other than 4 shows the advanced tip, which appears only while
            // Led_Fun.noShow_adv_msg is 0.
            Show_Tip_Msg(3);
        }

        /// <summary>
        /// Runs only for the 2-zone layout. It looks for known product-name substrings in MB_name
        /// and collapses a fixed set of zone and LED buttons for each one. Some matches also swap
        /// the board image and move the buttons with Set_Area2_Ledbar_Pos. Buttons collapsed here
        /// are not made visible again by this method.
        /// </summary>
        void Set_Ledbar_Show()
        {
            string mb_name = MB_name.Text; ;
            if (Area_num == 2)
            {
                // Only the first matching substring in this else-if chain applies. A name matching
                // none of them changes nothing.
                if (mb_name.IndexOf("Z270X-GAMING SOC") != -1)
                {
                    Area2_0.Visibility = Visibility.Collapsed;
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                }
                else if (mb_name.IndexOf("GAMING B8") != -1)
                {
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = Visibility.Collapsed;
                }
                else if (mb_name.IndexOf("GAMING M8") != -1)
                {
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = Visibility.Collapsed;
                }
                else if (mb_name.IndexOf("B250M-GAMING5") != -1)
                {
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = Visibility.Collapsed;
                    Set_MB_Image("mb2m.png");
                    Set_Area2_Ledbar_Pos();
                }
                else if (mb_name.IndexOf("Z270N-GAMING 5") != -1)
                {
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                    Area2_0_2_LED.Visibility = Visibility.Collapsed;
                    Set_MB_Image("mb2x.png");
                    Set_Area2_Ledbar_Pos();
                }
                else if (mb_name.IndexOf("B250N PHOENIX WIFI") != -1)
                {
                    Area2_0.Visibility = Visibility.Collapsed;
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                    Area2_0_2_LED.Visibility = Visibility.Collapsed;
                    Area2_0_3_LED.Visibility = Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = Visibility.Collapsed;
                    Set_MB_Image("mb2x.png");
                    Set_Area2_Ledbar_Pos();
                }
                else if (mb_name.IndexOf("AB350-GAMING 3") != -1)
                {
                    Area2_0.Visibility = Visibility.Collapsed;
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = Visibility.Collapsed;

                }
            }
        }
        /// <summary>
        /// Stores the working pattern into the selected board zone regardless of Sel_Led_Leyout,
        /// repaints the zone, marks it dirty and writes. It then copies the posted scene's type and
        /// times into the scene controls and sends a board-only preview with the external list
        /// null.
        /// </summary>
        private void Script_Bar_Control_On_Apply_Click(CommUI.Pattern_Comb_Item Sel_Pattern, CommUI.But_class ButParam)
        {
            Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
            Set_area_but(Area_index_num, Area_info.Count);
            needSaved = true;
            but_reset.IsEnabled = true;
            but_save.IsEnabled = true;
            Write_Reg();
            Set_Scene_But(ButParam);
            CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
            On_ApplyBut_Click(Visibility.Visible);
            Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
        }
        /// <summary>
        /// Hides Setting_Grid with no delay. show_Adv and UserControl_Loaded both call it so the
        /// panel starts closed.
        /// </summary>
        public void Hidden_Color_Bar()
        {
            CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
        }
        /// <summary>
        /// Completion callback for a send. Its UI work is wrapped in a SendOrPostCallback and
        /// handed to Adapter.Invoke, initialized in UserControl_Loaded, instead of touching the
        /// controls directly. It lowers the busy state. If a board or external zone is selected, it
        /// reopens Setting_Grid over 100 ms and raises On_Show_ColorPanel(Visible); otherwise it
        /// closes both and hides But_Cal.
        /// </summary>
        public void Led_Fun_ApplyAdv_Success()
        {
            SendOrPostCallback method;
            method = delegate
            {
                On_ApplyBut_Click(Visibility.Hidden);
                Check_White();
                // Every Ini_Area call clears both indexes in Select_Profile before it sends, so
                // reset, save, profile switches and the end of calibration land in the closing
                // branch.
                if (Area_index_num != -1)
                {
                    CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Visible, new System.TimeSpan(0, 0, 0, 0, 100));
                    On_Show_ColorPanel(Visibility.Visible);
                }
                else
                {
                    if (Ext_Area_index_num != -1)
                    {
                        CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Visible, new System.TimeSpan(0, 0, 0, 0, 100));
                        On_Show_ColorPanel(Visibility.Visible);
                    }
                    else
                    {
                        CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 100));
                        On_Show_ColorPanel(Visibility.Hidden);
                        But_Cal.Visibility = Visibility.Hidden;
                    }
                }
            };
            Adapter.Invoke(method, null);
        }
        /// <summary>
        /// Fills labels and tooltips from Lang_Obj resource keys, stores the two error messages and
        /// passes the language on to the colour panel and the script bar. but_pattern_3 and
        /// but_pattern_8 to 14 get no text here.
        /// </summary>
        public void Set_Lang()
        {
            if (Lang_Obj == null)
            {
                Lang_Obj = new Lang();
            }

            Pattern_Sel_Label.Content = Lang_Obj.Get_Lang_Resource("Pattern_Sel_Label");
            Pro_Label.Content = Lang_Obj.Get_Lang_Resource("Pro_Label");
            B_OK.Content = Lang_Obj.Get_Lang_Resource("B_OK");
            but_reset.Content = Lang_Obj.Get_Lang_Resource("but_reset");
            but_save.Content = Lang_Obj.Get_Lang_Resource("but_save");
            but_export.Content = Lang_Obj.Get_Lang_Resource("but_export");
            but_import.Content = Lang_Obj.Get_Lang_Resource("but_import");
            but_apply.Content = Lang_Obj.Get_Lang_Resource("But_Apply");
            But_Cal.Content = Lang_Obj.Get_Lang_Resource("But_Cal");

            but_pattern_0.Content = Lang_Obj.Get_Lang_Resource("Pattern_Off");
            but_pattern_1.Content = Lang_Obj.Get_Lang_Resource("Pattern_Breath");
            but_pattern_2.Content = Lang_Obj.Get_Lang_Resource("Pattern_Beat");
            but_pattern_4.Content = Lang_Obj.Get_Lang_Resource("Pattern_Still");
            but_pattern_5.Content = Lang_Obj.Get_Lang_Resource("Pattern_Flash");
            but_pattern_6.Content = Lang_Obj.Get_Lang_Resource("Pattern_Customized");
            but_pattern_7.Content = Lang_Obj.Get_Lang_Resource("Pattern_Dflash");

            Show_Time_Label.Content = Lang_Obj.Get_Lang_Resource("Show_Time_Label");
            TransitionsTeime_Label.Content = Lang_Obj.Get_Lang_Resource("TransitionsTeime_Label");
            Scenes_Label.Content = Lang_Obj.Get_Lang_Resource("Scenes");
            B_Still.Content = Lang_Obj.Get_Lang_Resource("Pattern_Still");
            B_Breath.Content = Lang_Obj.Get_Lang_Resource("Pattern_Breath");
            B_Flash.Content = Lang_Obj.Get_Lang_Resource("Pattern_Flash");
            Err_msg_import = Lang_Obj.Get_Lang_Resource("Err_msg_import");
            Err_msg_save = Lang_Obj.Get_Lang_Resource("Err_msg_save");

            Show_Time_Silder.ToolTip = Lang_Obj.Get_Lang_Resource("Show_Time_Silder");
            TransitionsTeime_Silder.ToolTip = Lang_Obj.Get_Lang_Resource("TransitionsTeime_Silder");
            White_Sel.Content= Lang_Obj.Get_Lang_Resource("enabled_white");
            White_Sel2.Content= Lang_Obj.Get_Lang_Resource("white_only");
            White_Sel3.Content = Lang_Obj.Get_Lang_Resource("disabled_white");
            But_MBLED.Content = Lang_Obj.Get_Lang_Resource("But_MBLED");
            But_ExtLED.Content = Lang_Obj.Get_Lang_Resource("But_ExtLED");
            Color_Panel.Set_Lang(Lang_Obj);    
            Script_Bar_Control.Set_Lang(Lang_Obj);
        }
        /// <summary>
        /// Starts a calibration run at step 1, re-enables all five colour choices, swaps
        /// Setting_Grid for Cal_grid over 300 ms and shows the first step.
        /// </summary>
        private void But_Cal_Click(object sender, RoutedEventArgs e)
        {
            enabled_white.Visibility = Visibility.Hidden;
            Led_Fun.Step_Index = 1;
            Cal_Red.IsEnabled = true;
            Cal_Green.IsEnabled = true;
            Cal_Blue.IsEnabled = true;
            Cal_White.IsEnabled = true;
            Cal_Black.IsEnabled = true;
            CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 300));
            CommUI.Animation_Panel_Visibility(Cal_grid, Visibility.Visible, new System.TimeSpan(0, 0, 0, 0, 300));
            Show_Cal_Steps();
        }
        /// <summary>
        /// Leaves calibration by resetting the step to 1 and hiding Cal_grid. Unlike the finish in
        /// Show_Cal_Steps, it does not write or reload the profile.
        /// </summary>
        private void Cal_Exit_Click(object sender, RoutedEventArgs e)
        {
            Led_Fun.Step_Index = 1;
            CommUI.Animation_Panel_Visibility(Cal_grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 300));
        }
        /// <summary>
        /// Shows the choices for the current step and has Led_Fun.Calibration_LED light it. Steps 1
        /// to 3 offer red, green and blue, and step 4 offers white and black. Once Step_Index
        /// passes 4, it resets the step to 1, clears the selection, closes the grid, writes, and
        /// reloads and resends the profile. Example: three colour picks and one pick at step 4 move
        /// Step_Index from 1 to 5, which ends the run.
        /// </summary>
        void Show_Cal_Steps()
        {
            if (Led_Fun.Step_Index < 5)
            {
                if (Led_Fun.Step_Index == 4)
                {
                    Cal_Red.Visibility = Visibility.Hidden;
                    Cal_Green.Visibility = Visibility.Hidden;
                    Cal_Blue.Visibility = Visibility.Hidden;
                    Cal_White.Visibility = Visibility.Visible;
                    Cal_Black.Visibility = Visibility.Visible;
                }
                else
                {
                    Cal_Red.Visibility = Visibility.Visible;
                    Cal_Green.Visibility = Visibility.Visible;
                    Cal_Blue.Visibility = Visibility.Visible;
                    Cal_White.Visibility = Visibility.Hidden;
                    Cal_Black.Visibility = Visibility.Hidden;
                }
                Led_Fun.Calibration_LED();
                Cal_Label.Content = "Step" + Led_Fun.Step_Index.ToString() + "(" + Led_Fun.Calibration_Zone + ")";
                // This description is a fixed English string and is not taken from Lang_Obj.
                Cal_Desp.Text = "The RGB Header LED Strip Should Light Up.\nEnsure that you are using an RGB LED Strip and that it is Properly connected.\nPlease Select Color you see!";
            }
            else
            {
                Led_Fun.Step_Index = 1;
                Area_index_num = -1;
                CommUI.Animation_Panel_Visibility(Cal_grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 300));
                On_Show_ColorPanel(Visibility.Hidden);
                Write_Reg();
                Ini_Area();
            }

        }

        /// <summary>
        /// Each calibration button carries a number in Uid. Uid 4 sets White_Support to 1 and Uid 5
        /// sets it to 0 before Set_Calibration_Value stores the pick. The button is then disabled
        /// so it cannot be picked twice in one run, and the step advances. But_Cal_Click re-enables
        /// all five. Example: picking red at step 1 leaves only green and blue clickable at steps 2
        /// and 3.
        /// </summary>
        private void But_Cal_Color_Click(object sender, RoutedEventArgs e)
        {
            Button click_but = (Button)sender;
            int index = 0;
            if (Int32.TryParse(click_but.Uid, out index))
            {
                if (index == 4)
                {
                    Led_Fun.LEd_Layout.White_Support = 1;
                }
                else if (index == 5)
                {
                    Led_Fun.LEd_Layout.White_Support = 0;
                }
                Led_Fun.Set_Calibration_Value(index);
                click_but.IsEnabled = false;
                Led_Fun.Step_Index++;
                Show_Cal_Steps();
            }
        }
        /// <summary>
        /// Pattern button handler. It hides the speed and brightness grid and maps the button's Uid
        /// to a combo index, revealing but_apply or the grid for some patterns. It then stores the
        /// working pattern into the selected board or external zone according to Sel_Led_Leyout,
        /// marks it dirty, writes, and sends a preview with only that zone lit.
        /// </summary>
        private void but_Click(object sender, RoutedEventArgs e)
        {
            Button click_but = (Button)sender;
            Ext_Ddigital_Grid.Visibility = Visibility.Hidden;

            int number = -1;
            if (Int32.TryParse(click_but.Uid, out number))
            {
                // Uid to combo index: 0 gives 6, 1 gives 2, 2 gives 3, 3 gives 0, 4 gives 1, 5
                // gives 4, 6 gives 5 with the Customize tip, 9 gives 7, and 10 to 16 give 8 to 14
                // with the grid shown. Uids 7 and 8, or any other value, change no selection, yet
                // the code below still stores and sends.
                switch (number)
                {
                    case 0: //Off
                        but_apply.Visibility = Visibility.Collapsed;
                        Pattern_Comb_Control.SelectedIndex = 6;
                        break;
                    case 1: //Breath
                        but_apply.Visibility = Visibility.Collapsed;
                        Pattern_Comb_Control.SelectedIndex = 2;
                        break;
                    case 2: //Heartbeat
                        but_apply.Visibility = Visibility.Collapsed;
                        Pattern_Comb_Control.SelectedIndex = 3;
                        break;
                    case 3: //Full on
                        but_apply.Visibility = Visibility.Collapsed;
                        Pattern_Comb_Control.SelectedIndex = 0;
                        break;
                    case 4:  //color Still
                        but_apply.Visibility = Visibility.Collapsed;
                        Pattern_Comb_Control.SelectedIndex = 1;
                        break;
                    case 5: //Pulse//Color Cycle
                        but_apply.Visibility = Visibility.Collapsed;
                        Pattern_Comb_Control.SelectedIndex = 4;
                        break;
                    case 6: //Customize+
                        but_apply.Visibility = Visibility.Visible;
                        Pattern_Comb_Control.SelectedIndex = 5;
                        Show_Tip_Msg(4);
                        break;
                    case 9: //Dflash
                        but_apply.Visibility = Visibility.Visible;
                        Pattern_Comb_Control.SelectedIndex = 7;
                        break;
                    case 10: //Dream Color
                        Ext_Ddigital_Grid.Visibility = Visibility.Visible;
                        but_apply.Visibility = Visibility.Visible;
                        Pattern_Comb_Control.SelectedIndex = 8;
                        break;
                    case 11: //HeartBeat
                        Ext_Ddigital_Grid.Visibility = Visibility.Visible;
                        but_apply.Visibility = Visibility.Visible;
                        Pattern_Comb_Control.SelectedIndex = 9;
                        break;
                    case 12: //wave
                        Ext_Ddigital_Grid.Visibility = Visibility.Visible;
                        but_apply.Visibility = Visibility.Visible;
                        Pattern_Comb_Control.SelectedIndex = 10;
                        break;
                    case 13: //Pulse
                        Ext_Ddigital_Grid.Visibility = Visibility.Visible;
                        but_apply.Visibility = Visibility.Visible;
                        Pattern_Comb_Control.SelectedIndex = 11;
                        break;
                    case 14: //Color Cycle
                        Ext_Ddigital_Grid.Visibility = Visibility.Visible;
                        but_apply.Visibility = Visibility.Visible;
                        Pattern_Comb_Control.SelectedIndex = 12;
                        break;
                    case 15: //Double Flash
                        Ext_Ddigital_Grid.Visibility = Visibility.Visible;
                        but_apply.Visibility = Visibility.Visible;
                        Pattern_Comb_Control.SelectedIndex = 13;
                        break;
                    case 16: //Single Rainbow
                        Ext_Ddigital_Grid.Visibility = Visibility.Visible;
                        but_apply.Visibility = Visibility.Visible;
                        Pattern_Comb_Control.SelectedIndex = 14;
                        break;               
                }
            }   
            // Sel_Pattern_Item is replaced only in Pattern_Comb_Control_On_Pattern_Change, so what
            // is stored here is whatever that handler last built.
            if (Sel_Led_Leyout == 0)
            {
                Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
                Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                Set_area_but(Area_index_num, Area_info.Count);
                // As in Arae_But_Click, setting these sliders runs Speed_Change and Bri_Change,
                // which write the slider values back into the stored pattern.
                Dspeed_Silder.Value = Area_info[Area_index_num].Pattern_info.Speed;
                Dspeed.Content = "Speed(" + Dspeed_Silder.Value.ToString() + ")";
                Dbri_Silder.Value = Area_info[Area_index_num].Pattern_info.Bri;
                DBrightness.Content = "Brightness(" + Dbri_Silder.Value.ToString() + ")";
                needSaved = true;
                but_reset.IsEnabled = true;
                but_save.IsEnabled = true;

                Write_Reg();
                CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
                On_ApplyBut_Click(Visibility.Visible);
                // The board preview carries only this zone's pattern, while every external zone is
                // sent dark through Create_Ext_Apply_Info(null).
                Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), Create_Ext_Apply_Info(null));
            }
            else
            {
                Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
                Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].Ext_Area.Pattern_info = Sel_Pattern_Item;
                needSaved = true;
                but_reset.IsEnabled = true;
                but_save.IsEnabled = true;
                Write_Reg();
                CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
                On_ApplyBut_Click(Visibility.Visible);
                // The external preview sends every board zone dark and only this device zone with
                // its pattern.
                Led_Fun.Adv_mode_Apply(Create_Apply_Info(null), Create_Ext_Apply_Info(Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].Ext_Area));
            }
        }
        void Show_Tip_Msg(int Sel)
        {
            Show_Tip_Msg(Sel, Led_Fun, Lang_Obj, Owner_Windows);
        }
        /// <summary>
        /// Static, taking everything it needs as arguments. Sel 4 shows the Customize tip while
        /// noShow_cus_msg is 0, and any other value shows the advanced tip while noShow_adv_msg is
        /// 0. A true result from the box sets the flag to 1, which stops that tip from being shown
        /// again; any other result leaves it 0.
        /// </summary>
        public static void Show_Tip_Msg(int Sel, Comm_LED_Fun Led_Fun, Lang Lang_Obj, Window Owner_Windows)
        {
            if (Sel == 4)
            {
                if (Led_Fun.noShow_cus_msg == 0)
                {
                    if (CommUI.Message_Box(Lang_Obj.Get_Lang_Resource("Customize_Tip"), 4, Owner_Windows, Lang_Obj.Get_Lang_Resource("check_msg"), Lang_Obj.Right_To_Left) == true)
                    {
                        Led_Fun.noShow_cus_msg = 1;
                    }
                    else
                    {
                        Led_Fun.noShow_cus_msg = 0;
                    }
                }
            }
            else
            {
                if (Led_Fun.noShow_adv_msg == 0)
                {
                    if (CommUI.Message_Box(Lang_Obj.Get_Lang_Resource("Adv_Tip"), 3, Owner_Windows, Lang_Obj.Get_Lang_Resource("check_msg"), Lang_Obj.Right_To_Left) == true)
                    {
                        Led_Fun.noShow_adv_msg = 1;
                    }
                    else
                    {
                        Led_Fun.noShow_adv_msg = 0;
                    }
                }
            }
            // Runs in every case, even when no box appeared because the flag was already 1.
            CommUI.Set_Easy_Pattern_color_Key(Led_Fun);
        }
        /// <summary>
        /// Adds a scene through the script bar. Unlike Scr_Add_Click, it does not refresh Scr_Add
        /// and Scr_Dec afterwards.
        /// </summary>
        private void but_bar_add_Click(object sender, RoutedEventArgs e)
        {
            Script_Bar_Control.Add_Color_Click();
        }

        /// <summary>
        /// Removes a scene through the script bar, without refreshing Scr_Add and Scr_Dec
        /// afterwards.
        /// </summary>
        private void but_bar_dec_Click(object sender, RoutedEventArgs e)
        {
            Script_Bar_Control.Dec_Color_Click();
        }
        /// <summary>
        /// The clicked button's Name is passed as the scene key, so the XAML names of the scene
        /// buttons carry meaning here.
        /// </summary>
        private void on_Scenes_Click(object sender, RoutedEventArgs e)
        {
            Button click_but = (Button)sender;
            Script_Bar_Control.Set_Scenes(click_but.Name);
        }
        /// <summary>
        /// Passes the show time to the script bar as a live change (false) and updates the label.
        /// The cast truncates, so 2.7 shows as 2s. The null check covers ValueChanged firing while
        /// InitializeComponent is still building the tree, before Script_Bar_Control is assigned.
        /// </summary>
        private void Show_Time_Silder_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Script_Bar_Control != null)
            {
                Script_Bar_Control.Set_Show_Time((int)Show_Time_Silder.Value, false);
                ShowTime_value.Content = (int)Show_Time_Silder.Value + "s";
            }
        }

        private void TransitionsTeime_Silder_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Script_Bar_Control != null) 
            {
                Script_Bar_Control.Set_TransitionsTeime((int)TransitionsTeime_Silder.Value, false);
                TransitionsTeime_value.Content = (int)TransitionsTeime_Silder.Value + "s";
            }
        }

        /// <summary>
        /// On mouse release the same truncated value goes to the script bar with true. A change
        /// made with the keyboard never reaches this handler, so only the false form is sent for
        /// it.
        /// </summary>
        private void Show_Time_Silder_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Script_Bar_Control != null)
            {
                Script_Bar_Control.Set_Show_Time((int)Show_Time_Silder.Value,true);
            }
        }

        private void TransitionsTeime_Silder_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Script_Bar_Control != null)
            {
                Script_Bar_Control.Set_TransitionsTeime((int)TransitionsTeime_Silder.Value, true);
            }
        }

        /// <summary>
        /// Adds a scene, then re-reads the scene count from Sel_Pattern_Item to update which of
        /// Scr_Add and Scr_Dec is visible.
        /// </summary>
        private void Scr_Add_Click(object sender, RoutedEventArgs e)
        {
            Script_Bar_Control.Add_Color_Click(); 
            Show_Add_Dec_But();
        }

        /// <summary>
        /// Removes a scene, then re-reads the scene count to update the add and remove buttons.
        /// </summary>
        private void Scr_Dec_Click(object sender, RoutedEventArgs e)
        {
            Script_Bar_Control.Dec_Color_Click();
            Show_Add_Dec_But();
        }

        private void enabled_white_Click(object sender, RoutedEventArgs e)
        {

        }
        void Check_White()
        {
        }
        /// <summary>
        /// The white radio buttons carry their mode, 1 to 3, in Uid. A Uid that does not parse is
        /// ignored.
        /// </summary>
        private void White_Sel_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton click_but = (RadioButton)sender;
            int index = 0;
            if (Int32.TryParse(click_but.Uid, out index))
            {
                Set_White_Status(index);
            }
        }
        /// <summary>
        /// Sets the layout's EWhite and switches the controller's white channel: modes 1 and 2 turn
        /// it on and mode 3 turns it off. The combo index is moved to 6 for white only and back to
        /// Org_Pattern_index for the other two. The selected board zone then gets the working
        /// pattern, is repainted and marked dirty, and a board-only preview is sent.
        /// </summary>
        void Set_White_Status(int Check_ID)
        {
            switch (Check_ID)
            {
                case 1: //Enabled_White
                    {
                        Led_Fun.LEd_Layout.EWhite = 1;
                        Led_Fun.Enabled_White(true);
                        Pattern_Comb_Control.SelectedIndex = Org_Pattern_index;
                        break;
                    }
                case 2: //White_Only
                    {
                        Led_Fun.LEd_Layout.EWhite = 2;
                        Led_Fun.Enabled_White(true);
                        // White only selects combo index 6, the same index the Off pattern button
                        // selects in but_Click.
                        Pattern_Comb_Control.SelectedIndex = 6;                       
                        break;
                    }
                case 3: //Disabled_White
                    {
                        Led_Fun.LEd_Layout.EWhite = 3;
                        Led_Fun.Enabled_White(false);
                        Pattern_Comb_Control.SelectedIndex = Org_Pattern_index;
                        break;
                    }
            }
            // Whatever the mode, including an ID outside 1 to 3 that skips the switch, the working
            // pattern is stored into the board zone and sent. Write_Reg is not called on this
            // path.
            Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
            Set_area_but(Area_index_num, Area_info.Count);
            needSaved = true;
            but_reset.IsEnabled = true;
            but_save.IsEnabled = true;
            CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
            On_ApplyBut_Click(Visibility.Visible);
            Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
        }
        /// <summary>
        /// Reapplies the stored EWhite to the controller without touching any control: 1 and 2
        /// enable white, 3 disables it, and any other value does nothing. Ini_Area() calls it on
        /// every reload from disk.
        /// </summary>
        void Set_White_Status()
        {
            switch (Led_Fun.LEd_Layout.EWhite)
            {
                case 1:
                    Led_Fun.Enabled_White(true);
                    break;
                case 2:
                    Led_Fun.Enabled_White(true);
                    break;
                case 3:
                    Led_Fun.Enabled_White(false);
                    break;
            }
        }
        /// <summary>
        /// Sets the board picture from the application's Image resources. Any exception while
        /// building the URI or bitmap is caught and ignored, leaving mb_Image.Source as it was.
        /// </summary>
        void Set_MB_Image(string Image_uri)
        {
            try
            {
                string uri = "pack://application:,,,/CalbeVex;component/Image/" + Image_uri;
                mb_Image.Source = new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Fixed Canvas Top and Left values for the 2-zone buttons, used with the alternative board
        /// images chosen in Set_Ledbar_Show.
        /// </summary>
        void Set_Area2_Ledbar_Pos()
        {
            Area2_0.SetValue(Canvas.TopProperty, 120.00);
            Area2_0.SetValue(Canvas.LeftProperty, 150.00);
            
            Area2_0_1_LED.SetValue(Canvas.TopProperty, 150.00);
            Area2_0_1_LED.SetValue(Canvas.LeftProperty, 250.00);
            
            Area2_0_2_LED.SetValue(Canvas.TopProperty, 120.00);
            Area2_0_2_LED.SetValue(Canvas.LeftProperty, 300.00);
            
            Area2_0_3_LED.SetValue(Canvas.TopProperty, 266.00);
            Area2_0_3_LED.SetValue(Canvas.LeftProperty, 300.00);
            
            Area2_0_4_LED.SetValue(Canvas.TopProperty, 300.00);
            Area2_0_4_LED.SetValue(Canvas.LeftProperty, 100.00);
            
            Area2_0_5_LED.SetValue(Canvas.TopProperty, 280.00);
            Area2_0_5_LED.SetValue(Canvas.LeftProperty, 70.00);
            
            Area2_2.SetValue(Canvas.TopProperty, 350.00);
            Area2_2.SetValue(Canvas.LeftProperty, 100.00);
        }

        /// <summary>
        /// Shows the board zones, then reruns show_Adv, which reloads the current profile from its
        /// files, sends it and clears the selection.
        /// </summary>
        private void But_MBLED_Click(object sender, RoutedEventArgs e)
        {
            Switch_LED_Layout(0);
            show_Adv();

        }

        /// <summary>
        /// Shows the external devices, then reruns show_Adv, which also reloads and resends the
        /// current profile.
        /// </summary>
        private void But_ExtLED_Click(object sender, RoutedEventArgs e)
        {
            Switch_LED_Layout(1);
            show_Adv();
        }

        /// <summary>
        /// 0 shows the board grid, and any other value shows the external grid. The value is stored
        /// as it is in Sel_Led_Leyout, and the button for the view now shown is disabled.
        /// </summary>
        public void Switch_LED_Layout(int Sel)
        {
            if (Sel == 0)
            {
                Sel_Led_Leyout = Sel;
                But_MBLED.IsEnabled = false;
                But_ExtLED.IsEnabled = true;
                Ext_LED_Grid.Visibility = Visibility.Hidden;
                MB_LED_Grid.Visibility = Visibility.Visible;
            }
            else
            {
                Sel_Led_Leyout = Sel;
                But_MBLED.IsEnabled = true;
                But_ExtLED.IsEnabled = false;
                Ext_LED_Grid.Visibility = Visibility.Visible;
                MB_LED_Grid.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Import variant. It loads the external profile from the given path with one entry per
        /// layout device, links each entry to its device, and enables and labels the category
        /// buttons. Unlike the overload below, it does not call Reset_Ext_But_Tag first.
        /// </summary>
        void Ini_Ext_Led(string Profile_file_path)
        {
            Style BoxItemStyle = this.FindResource("CmbxItmStyle") as Style;
            ExtArea_info = CommUI.Load_Profile(Profile_file_path, Led_Fun.LEd_Layout.Ext_Led_Array.Count, Colors.Blue, BoxItemStyle);
            for (int i = 0; i < Led_Fun.LEd_Layout.Ext_Led_Array.Count; i++)
            {
                // Area_index is set to the layout's DivsNum, which Create_Ext_Apply_Info matches
                // on. The loop assumes the loaded list has at least Ext_Led_Array.Count entries.
                ExtArea_info[i].Area_index = Led_Fun.LEd_Layout.Ext_Led_Array[i].DivsNum;
                Led_Fun.LEd_Layout.Ext_Led_Array[i].Ext_Area = ExtArea_info[i];
                //設定Button
                LedLib2.ExtLedDevCategory DEV_Cat = Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDevCate;
                // Buttons are only ever enabled here, so a category absent from the layout keeps
                // whatever IsEnabled value it already had.
                switch (DEV_Cat)
                {
                    case LedLib2.ExtLedDevCategory.CateGpu:
                        Ext_VgaCard.IsEnabled = true;
                        Ext_VgaCard.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        // Uid holds the position in Ext_Led_Array, which Ext_Ledbut_Click parses
                        // back. If two devices share a category, the later one's position wins.
                        Ext_VgaCard.Uid = i.ToString();
                        Ext_Case.Tag = "0";
                        break;
                    case LedLib2.ExtLedDevCategory.CateMem:
                        Ext_Ram.IsEnabled = true;
                        Ext_Ram.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_Ram.Uid = i.ToString();
                        Ext_Case.Tag = "0";
                        break;
                    case LedLib2.ExtLedDevCategory.CateCooler:
                        Ext_CpuCooler.IsEnabled=true;
                        Ext_CpuCooler.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_CpuCooler.Uid = i.ToString();
                        Ext_Case.Tag = "0";
                        break;
                    case LedLib2.ExtLedDevCategory.CateChassis:
                        Ext_Case.IsEnabled= true;
                        Ext_Case.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_Case.Uid = i.ToString();
                        Ext_Case.Tag = "0";
                        break;
                    case LedLib2.ExtLedDevCategory.CateKb:
                        Ext_Keyboard.IsEnabled=true;
                        Ext_Keyboard.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_Keyboard.Uid = i.ToString();
                        Ext_Case.Tag = "0";
                        break;
                    case LedLib2.ExtLedDevCategory.CateMouse:
                        Ext_Mouse.IsEnabled = true;
                        Ext_Mouse.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_Mouse.Uid = i.ToString();
                        Ext_Case.Tag = "0";
                        break;
                    case LedLib2.ExtLedDevCategory.CateHeadset:
                        Ext_Headphone.IsEnabled=true;
                        Ext_Headphone.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_Headphone.Uid = i.ToString();
                        Ext_Case.Tag = "0";
                        break;
                }
            }
        }
        /// <summary>
        /// Loads ExtPro&lt;n&gt;.xml for the current profile with one entry per layout device. It
        /// clears all device button tags, then links entries and sets up the category buttons as
        /// the import variant does.
        /// </summary>
        void Ini_Ext_Led()
        {
            Style BoxItemStyle = this.FindResource("CmbxItmStyle") as Style;
            string file_path = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\ExtPro" + Pro_index.ToString() + ".xml";
            ExtArea_info = CommUI.Load_Profile(file_path, Led_Fun.LEd_Layout.Ext_Led_Array.Count, Colors.Blue, BoxItemStyle);
            Reset_Ext_But_Tag(null);
            for (int i = 0; i < Led_Fun.LEd_Layout.Ext_Led_Array.Count; i++)
            {
                ExtArea_info[i].Area_index = Led_Fun.LEd_Layout.Ext_Led_Array[i].DivsNum;
                Led_Fun.LEd_Layout.Ext_Led_Array[i].Ext_Area = ExtArea_info[i];
                //設定Button
                LedLib2.ExtLedDevCategory DEV_Cat = Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDevCate;
                switch (DEV_Cat)
                {
                    case LedLib2.ExtLedDevCategory.CateGpu:
                        Ext_VgaCard.IsEnabled=true;
                        Ext_VgaCard.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_VgaCard.Uid = i.ToString();
                        break;
                    case LedLib2.ExtLedDevCategory.CateMem:
                        Ext_Ram.IsEnabled = true;
                        Ext_Ram.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_Ram.Uid = i.ToString();
                        break;
                    case LedLib2.ExtLedDevCategory.CateCooler:
                        Ext_CpuCooler.IsEnabled = true;
                        Ext_CpuCooler.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_CpuCooler.Uid = i.ToString();
                        break;
                    case LedLib2.ExtLedDevCategory.CateChassis:
                        Ext_Case.IsEnabled = true;
                        Ext_Case.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_Case.Uid = i.ToString();
                        break;
                    case LedLib2.ExtLedDevCategory.CateKb:
                        Ext_Keyboard.IsEnabled = true;
                        Ext_Keyboard.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_Keyboard.Uid = i.ToString();
                        break;
                    case LedLib2.ExtLedDevCategory.CateMouse:
                        Ext_Mouse.IsEnabled = true;
                        Ext_Mouse.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_Mouse.Uid = i.ToString();
                        break;
                    case LedLib2.ExtLedDevCategory.CateHeadset:
                        Ext_Headphone.IsEnabled = true;
                        Ext_Headphone.ToolTip = Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev);
                        Ext_Headphone.Uid = i.ToString();
                        break;
                }
            }
        }
        /// <summary>
        /// With null, sets every device button's Tag to 0 without touching IsEnabled. With a
        /// button, it also re-links each ExtArea_info entry into Ext_Led_Array as Ini_Ext_Led does,
        /// re-enables every category present in the layout, and then marks the given button.
        /// </summary>
        void Reset_Ext_But_Tag(Button Select_But)
        {
            if (Select_But == null)
            {
                Ext_Case.Tag = "0";
                Ext_CpuCooler.Tag = "0";
                Ext_Headphone.Tag = "0";
                Ext_Keyboard.Tag = "0";
                Ext_Mouse.Tag = "0";
                Ext_Ram.Tag = "0";
                Ext_VgaCard.Tag = "0";
            }
            else
            {
                Ext_Case.Tag = "0";
                Ext_CpuCooler.Tag = "0";
                Ext_Headphone.Tag = "0";
                Ext_Keyboard.Tag = "0";
                Ext_Mouse.Tag = "0";
                Ext_Ram.Tag = "0";
                Ext_VgaCard.Tag = "0";
                //設定Button
                for (int i = 0; i < Led_Fun.LEd_Layout.Ext_Led_Array.Count; i++)
                {
                    ExtArea_info[i].Area_index = Led_Fun.LEd_Layout.Ext_Led_Array[i].DivsNum;
                    Led_Fun.LEd_Layout.Ext_Led_Array[i].Ext_Area = ExtArea_info[i];
                    LedLib2.ExtLedDevCategory DEV_Cat = Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDevCate;
                    switch (DEV_Cat)
                    {
                        case LedLib2.ExtLedDevCategory.CateGpu:
                            Ext_VgaCard.IsEnabled = true;
                            break;
                        case LedLib2.ExtLedDevCategory.CateMem:
                            Ext_Ram.IsEnabled = true;
                            break;
                        case LedLib2.ExtLedDevCategory.CateCooler:
                            Ext_CpuCooler.IsEnabled = true;
                            break;
                        case LedLib2.ExtLedDevCategory.CateChassis:
                            Ext_Case.IsEnabled = true;
                            break;
                        case LedLib2.ExtLedDevCategory.CateKb:
                            Ext_Keyboard.IsEnabled = true;
                            break;
                        case LedLib2.ExtLedDevCategory.CateMouse:
                            Ext_Mouse.IsEnabled = true;
                            break;
                        case LedLib2.ExtLedDevCategory.CateHeadset:
                            Ext_Headphone.IsEnabled = true;
                            break;
                    }
                }
                // The chosen button gets Tag 1 and is disabled. The loop above has re-enabled
                // every present category first, so the previously chosen button becomes clickable
                // again.
                Select_But.Tag = "1";
                Select_But.IsEnabled = false;
            }
        }
        /// <summary>
        /// Maps each known external device value to the short display name used as its button
        /// tooltip. Any other value yields an empty string, which leaves the tooltip blank.
        /// </summary>
        private string Get_Ext_Led_Tip(LedLib2.ExtLedDev temp_dev)
        {
            string Temp_str = "";
            switch (temp_dev)
            {
                case LedLib2.ExtLedDev.NORRANO_XC300:
                    Temp_str = "XC300W";
                    break;
                case LedLib2.ExtLedDev.NORRANO_XC700:
                    Temp_str = "XC700W";
                    break;
                case LedLib2.ExtLedDev.NORRANO_XTC700:
                    Temp_str = "XTC700";
                    break;
                case LedLib2.ExtLedDev.NORRANO_VGA:
                    Temp_str = "GBT Graphic Card";
                    break;
                case LedLib2.ExtLedDev.NORRANO_KM780:
                    Temp_str = "KM780";
                    break;
                case LedLib2.ExtLedDev.NORRANO_MX780:
                    Temp_str = "MX780";
                    break;
                case LedLib2.ExtLedDev.NORRANO_XH300:
                    Temp_str = "XH300";
                    break;
                case LedLib2.ExtLedDev.NORRANO_XK700:
                    Temp_str = "XK700";
                    break;
                case LedLib2.ExtLedDev.Kingsten_DDR4:
                    Temp_str = "Kingston DDR4 RAM";
                    break;
                case LedLib2.ExtLedDev.Apacer_DDR4:
                    Temp_str = "Apacer DDR4 RAM";
                    break;
                case LedLib2.ExtLedDev.Crucial_DDR4:
                    Temp_str = "Crucial DDR4 RAM";
                    break;
                case LedLib2.ExtLedDev.NORRANO_XM300:
                    Temp_str = "XM300";
                    break;
                case LedLib2.ExtLedDev.Corsair_DDR4:
                    Temp_str = "Corsair DDR4 RAM";
                    break;
            }

            return Temp_str;
        }
        /// <summary>
        /// Selects an external device. It marks the device's button, reads the device's position
        /// from Uid, and hides the Customize, Off and Dflash buttons, plus but_pattern_5 for most
        /// device values. It then shows the device's stored pattern and sends a preview with every
        /// board zone dark and only this device lit.
        /// </summary>
        private void Ext_Ledbut_Click(object sender, RoutedEventArgs e)
        {
            Button click_but = (Button)sender;
            Reset_Ext_But_Tag(click_but);
            int index = 1;
            if (Int32.TryParse(click_but.Uid, out index))
            {
                // The VGA value and three memory values leave but_pattern_5 as Arae_But_Click or
                // an earlier click set it; every other listed value hides it.
                switch (Led_Fun.LEd_Layout.Ext_Led_Array[index].extLDev)
                {
                    case LedLib2.ExtLedDev.NORRANO_XC300:
                        but_pattern_5.Visibility = Visibility.Hidden; //Rander
                        break;
                    case LedLib2.ExtLedDev.NORRANO_XC700:
                        but_pattern_5.Visibility = Visibility.Hidden; //Rander
                        break;
                    case LedLib2.ExtLedDev.NORRANO_XTC700:
                        but_pattern_5.Visibility = Visibility.Hidden; //Rander
                        break;
                    case LedLib2.ExtLedDev.NORRANO_VGA:
                        break;
                    case LedLib2.ExtLedDev.NORRANO_KM780:
                        but_pattern_5.Visibility = Visibility.Hidden; //Rander
                        break;
                    case LedLib2.ExtLedDev.NORRANO_MX780:
                        but_pattern_5.Visibility = Visibility.Hidden; //Rander
                        break;
                    case LedLib2.ExtLedDev.NORRANO_XH300:
                        but_pattern_5.Visibility = Visibility.Hidden; //Rander
                        break;
                    case LedLib2.ExtLedDev.NORRANO_XK700:
                        but_pattern_5.Visibility = Visibility.Hidden; //Rander
                        break;
                    case LedLib2.ExtLedDev.NORRANO_XM300:
                        // This device value also marks Ext_Mouse as selected and disables it,
                        // alongside the clicked button.
                        Ext_Mouse.Tag = "1";
                        Ext_Mouse.IsEnabled = false;
                        but_pattern_5.Visibility = Visibility.Hidden; //Rander
                        break;
                    case LedLib2.ExtLedDev.Corsair_DDR4:
                        but_pattern_5.Visibility = Visibility.Hidden; //Rander
                        break;
                    case LedLib2.ExtLedDev.Kingsten_DDR4:
                    case LedLib2.ExtLedDev.Apacer_DDR4:
                    case LedLib2.ExtLedDev.Crucial_DDR4:
                        break;
                }
                // Customize, Off and Dflash are hidden for every external device. Arae_But_Click
                // sets them again when a board zone is chosen.
                but_pattern_6.Visibility = Visibility.Hidden; //Customize+
                but_pattern_0.Visibility = Visibility.Hidden;  //Off
                but_pattern_7.Visibility = Visibility.Hidden; //Dflash
                Ext_Area_index_num = index;
                Pattern_Comb_Control.Show_Pattern();
                // but_apply is hidden in both outcomes; a later pattern button click reveals it
                // where needed.
                if (Led_Fun.LEd_Layout.Ext_Led_Array[index].Ext_Area.Pattern_info.Type == CommUI.PatternType_Scenes)
                {
                    but_apply.Visibility = Visibility.Hidden;
                }
                else
                {
                    but_apply.Visibility = Visibility.Hidden;
                }
                Pattern_Comb_Control.Show_Pattern(Led_Fun.LEd_Layout.Ext_Led_Array[index].Ext_Area.Pattern_info);
                Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
                but_apply.IsEnabled = true;
                CommUI.Animation_Panel_Visibility(Cal_grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
                CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
                On_ApplyBut_Click(Visibility.Visible);
                // Every board zone is sent dark through Create_Apply_Info(null), and only this
                // device's zone keeps its pattern.
                Led_Fun.Adv_mode_Apply(Create_Apply_Info(null), Create_Ext_Apply_Info(Led_Fun.LEd_Layout.Ext_Led_Array[index].Ext_Area));
            }
        }
        /// <summary>
        /// Writes the slider value, truncated to int, into the selected board zone's Speed and
        /// updates the label. Nothing happens before a profile is loaded or while no zone is
        /// selected. The controller is written only when mouse release runs Set_SP_Br.
        /// </summary>
        void Speed_Change(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Area_info != null && Area_index_num != -1)
            {
                // Example: a drag to 3.6 stores 3 and sets the slider to 3, which raises
                // ValueChanged once more with 3. That pass sets the same value, so no further
                // event follows.
                int temp_Speed = (int)((Slider)sender).Value;
                Area_info[Area_index_num].Pattern_info.Speed = temp_Speed;
                ((Slider)sender).Value = temp_Speed;
                Dspeed.Content = "Speed(" + temp_Speed.ToString() + ")";
            }
        }

        /// <summary>
        /// Same as Speed_Change for brightness: the truncated value goes into Bri of the selected
        /// board zone and into the label, and nothing is sent until mouse release.
        /// </summary>
        void Bri_Change(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Area_info != null && Area_index_num != -1)
            {
                int temp_Bri = (int)((Slider)sender).Value;
                Area_info[Area_index_num].Pattern_info.Bri = temp_Bri;
                ((Slider)sender).Value = temp_Bri;
                DBrightness.Content = "Brightness(" + temp_Bri.ToString() + ")";
            }
        }
        /// <summary>
        /// Releasing the mouse on either slider commits both values together through Set_SP_Br.
        /// </summary>
        void Speed_UP(object sender, MouseButtonEventArgs e)
        {
            Set_SP_Br();
        }

        void Bri_UP(object sender, MouseButtonEventArgs e)
        {
            Set_SP_Br();
        }
        /// <summary>
        /// Commits both sliders. With a zone selected, it records the combo index, stores the
        /// working pattern into the zone and copies the slider speed and brightness into it. It
        /// then repaints, marks the profile dirty, writes, and sends a preview with every external
        /// zone dark. It does nothing while Area_index_num is -1.
        /// </summary>
        void Set_SP_Br()
        {
            int temp_Speed = 5;
            if (Area_index_num == -1)
            {
                return;
            }
            Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
            // The working pattern replaces the zone's pattern before the slider values are copied,
            // so speed and brightness land on the pattern that is now stored.
            Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
            if (Area_info != null)
            {
                temp_Speed = (int)Dspeed_Silder.Value;
                Area_info[Area_index_num].Pattern_info.Speed = temp_Speed;
            }
            if (Area_info != null)
            {
                temp_Speed = (int)Dbri_Silder.Value;
                Area_info[Area_index_num].Pattern_info.Bri = temp_Speed;
            }
            Set_area_but(Area_index_num, Area_info.Count);
            needSaved = true;
            but_reset.IsEnabled = true;
            but_save.IsEnabled = true;
            Write_Reg();
            CommUI.Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new System.TimeSpan(0, 0, 0, 0, 0));
            On_ApplyBut_Click(Visibility.Visible);
            // As with the pattern buttons, only this board zone keeps its pattern in the send, and
            // all other zones, board and external, are dark.
            Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), Create_Ext_Apply_Info(null));
        }
    }
}
