/*
 * Reacts to speed, brightness, color and pattern choices, and runs the start-up and apply-complete
 * flow that picks which view to show. Each selection handler branches on Led_Fun.Current_Mode:
 * mode 0 edits the basic settings held on Led_Fun, mode 1 edits Sel_Pattern_Item and copies it
 * into the selected main or extension area, and mode 2 edits Led_Fun.LED_array_Obj; each branch
 * then calls its own apply method. Led_Fun is built either on a background thread (Ini_UI) or from
 * an XML file (Ini_UI_XML). After that, Led_Fun's success events switch views, clear the message
 * set by Display_Msg(1) and re-arm Reset_Timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using UIEffect;
using CalbeVex;
using static CalbeVex.CommUI;
using static UIEffect.UI_API.GDI;
using static UIEffect.UI_API.User32;
using Button = System.Windows.Controls.Button;
using Color = System.Windows.Media.Color;
using Size = System.Drawing.Size;

namespace SelLedV2
{
    /// <summary>
    ///     MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Applies a new speed value to whichever mode is active; an unmatched Current_Mode sets
        /// only the flag and the message, and nothing is sent. Display_Msg(1) here is paired with
        /// Display_Msg(0) in Led_Fun_ApplyAdv_Success and Led_Fun_ApplyEZ_Success.
        /// </summary>
        private void On_Sel_Speed(int Value)
        {
            Display_Msg(1);
            Led_Fun.Set_Speed_Flag = true;
            switch (Led_Fun.Current_Mode)
            {
                case 1:
                    // The speed goes both on the item and on its first button argument, so
                    // But_Args must hold at least one entry. The edit also marks the profile as
                    // unsaved and enables the reset and save buttons.
                    Sel_Pattern_Item.Speed = Value;
                    Sel_Pattern_Item.But_Args[0].Speed = Value;
                    needSaved = true;
                    but_reset.IsEnabled = true;
                    but_save.IsEnabled = true;
                    // Sel_Led_Leyout picks the target: 0 writes into Area_info and applies it as
                    // the main-area argument, and any other value writes into ExtArea_info and
                    // applies it as the extension argument, passing Create_Apply_Info(null) for
                    // the main side.
                    if (Sel_Led_Leyout == 0)
                    {
                        Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                        Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
                    }
                    else
                    {
                        ExtArea_info[Ext_Area_index_num].Pattern_info = Sel_Pattern_Item;
                        Pattern_Comb_Control.Show_Pattern(ExtArea_info[Ext_Area_index_num].Pattern_info);
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(null),
                            Create_Ext_Apply_Info(ExtArea_info[Ext_Area_index_num]));
                    }

                    break;
                // The argument 1 selects speed, where On_Sel_Bri passes 0 for brightness.
                case 0:
                    Led_Fun.Speed = Value;
                    Set_Easy_Pattern_color_Key(Led_Fun);
                    Led_Fun.Set_Current_SP_Bri(1);
                    break;
                case 2:
                    // In array mode only the array object's speed changes, and Array_mode_Apply
                    // resends the whole array setting.
                    Led_Fun.LED_array_Obj.Array_Spd = Value;
                    Led_Fun.Array_mode_Apply();
                    break;
            }
        }

        /// <summary>
        /// Fills the seven fixed color swatches with blue, green, cyan, red, magenta, yellow and
        /// white, in that order.
        /// </summary>
        private void Set_F_Color()
        {
            F_Color_1.Background = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            F_Color_2.Background = new SolidColorBrush(Color.FromRgb(0, 255, 0));
            F_Color_3.Background = new SolidColorBrush(Color.FromRgb(0, 255, 255));
            F_Color_4.Background = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            F_Color_5.Background = new SolidColorBrush(Color.FromRgb(255, 0, 255));
            F_Color_6.Background = new SolidColorBrush(Color.FromRgb(255, 255, 0));
            F_Color_7.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }

        /// <summary>
        /// Mirrors On_Sel_Speed for brightness: the same three modes, the same area choice by
        /// Sel_Led_Leyout, and 0 instead of 1 passed to Set_Current_SP_Bri in mode 0.
        /// </summary>
        private void On_Sel_Bri(int Value)
        {
            Display_Msg(1);
            Led_Fun.Set_Brightness_Flag = true;

            switch (Led_Fun.Current_Mode)
            {
                case 0:
                    Led_Fun.Brightness = Value;
                    Set_Easy_Pattern_color_Key(Led_Fun);
                    Led_Fun.Set_Current_SP_Bri(0);
                    break;
                case 1:
                    // Bri is written to both the item and But_Args[0], as Speed is in
                    // On_Sel_Speed.
                    Sel_Pattern_Item.Bri = Value;
                    Sel_Pattern_Item.But_Args[0].Bri = Value;
                    needSaved = true;
                    but_reset.IsEnabled = true;
                    but_save.IsEnabled = true;
                    if (Sel_Led_Leyout == 0)
                    {
                        Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                        Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
                    }
                    else
                    {
                        ExtArea_info[Ext_Area_index_num].Pattern_info = Sel_Pattern_Item;
                        Pattern_Comb_Control.Show_Pattern(ExtArea_info[Ext_Area_index_num].Pattern_info);
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(null),
                            Create_Ext_Apply_Info(ExtArea_info[Ext_Area_index_num]));
                    }

                    break;
                case 2:
                    Led_Fun.LED_array_Obj.Array_Bri = Value;
                    Led_Fun.Array_mode_Apply();
                    break;
            }
        }

        /// <summary>
        /// Only when Check_No_Mcu_LED reports true, every pattern item of Type 0 or 1 is recolored
        /// yellow, both in its stored argument (as the integer from Color_To_Int) and in its
        /// background brush, so the list shows the color that is stored. Items of other types are
        /// left as they are.
        /// </summary>
        private void Patch_Pattern_Color()
        {
            if (Led_Fun.Check_No_Mcu_LED())
            {
                var Sel_Color = Colors.Yellow;
                foreach (var Itm in Pattern_Comb_Control.Pattern_Items)
                    if (Itm.Type == 1 || Itm.Type == 0)
                    {
                        Itm.But_Args[0].Color = Color_To_Int(Sel_Color);
                        Itm.Bg_Brush_Solid.Color = Sel_Color;
                    }
            }
        }

        /// <summary>
        /// Takes the color wheel's current choice and applies it to the active mode; a mode other
        /// than 0, 1 or 2 does nothing, not even the message.
        /// </summary>
        private void On_Sel_Color()
        {
            switch (Led_Fun.Current_Mode)
            {
                case 2:
                    Display_Msg(1);
                    // Color.FromRgb rebuilds the color from R, G and B only, so any alpha in the
                    // wheel's selection is dropped and the result is fully opaque.
                    var ArraySel_Color = Color.FromRgb(Color_wheel_Obj.Selected_Color.Color.R,
                        Color_wheel_Obj.Selected_Color.Color.G, Color_wheel_Obj.Selected_Color.Color.B);
                    // Only the checked toggle, Fr_But first and then Br_But, receives the color.
                    // With neither checked, Array_mode_Apply still runs with the unchanged values.
                    if (Fr_But.IsChecked == true && Fr_But.IsChecked != null)
                    {
                        Led_Fun.LED_array_Obj.FR = Color_To_Int(ArraySel_Color);
                        Fr_But.Background = new SolidColorBrush(ArraySel_Color);
                    }
                    else if (Br_But.IsChecked == true && Br_But.IsChecked != null)
                    {
                        Led_Fun.LED_array_Obj.BR = Color_To_Int(ArraySel_Color);
                        Br_But.Background = new SolidColorBrush(ArraySel_Color);
                    }

                    Led_Fun.Array_mode_Apply();
                    break;
                case 0:
                    Display_Msg(1);
                    // Basic mode stores the color on Led_Fun, and Set_Current_Ezmode(false) sends
                    // it.
                    Led_Fun.Current_Easy_Color = Color.FromRgb(Color_wheel_Obj.Selected_Color.Color.R,
                        Color_wheel_Obj.Selected_Color.Color.G, Color_wheel_Obj.Selected_Color.Color.B);
                    Set_Easy_Pattern_color_Key(Led_Fun);
                    Led_Fun.Set_Current_Ezmode(false);
                    break;
                case 1:
                    Display_Msg(1);
                    var Sel_Color = Color.FromRgb(Color_wheel_Obj.Selected_Color.Color.R,
                        Color_wheel_Obj.Selected_Color.Color.G, Color_wheel_Obj.Selected_Color.Color.B);
                    if (Sel_Led_Leyout == 0)
                    {
                        // The combo index is recorded before the item is changed.
                        Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
                        int Type = Area_info[Area_index_num].Pattern_info.Type;
                        // For Type 7 the color becomes the script bar's start color and is
                        // repainted there; the pattern's own argument and brush are not touched on
                        // this path.
                        if (Type == 7)
                        {
                            Adv_SceButParam.Start_Color = Sel_Color;
                            Script_Bar_Control.RePaintBut(Adv_SceButParam);
                            Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                            Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                            // Platform IDs 1 to 4 refresh the area button through
                            // Set_area_but_X299 with Led_Fun.Area_ID; any other ID uses
                            // Set_area_but with the area count.
                            if (Led_Fun.LEd_Layout.Platform_ID == 1 || Led_Fun.LEd_Layout.Platform_ID == 2 ||
                                Led_Fun.LEd_Layout.Platform_ID == 3 || Led_Fun.LEd_Layout.Platform_ID == 4)
                                Set_area_but_X299(Area_index_num, Led_Fun.Area_ID);
                            else
                                Set_area_but(Area_index_num, Area_info.Count);
                        }
                        else
                        {
                            Sel_Pattern_Item.But_Args[0].Color = Color_To_Int(Sel_Color);
                            Sel_Pattern_Item.Bg_Brush_Solid.Color = Sel_Color;
                            Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                            Area_info[Area_index_num].Pattern_info = Sel_Pattern_Item;
                            if (Led_Fun.LEd_Layout.Platform_ID == 1 || Led_Fun.LEd_Layout.Platform_ID == 2 ||
                                Led_Fun.LEd_Layout.Platform_ID == 3 || Led_Fun.LEd_Layout.Platform_ID == 4)
                                Set_area_but_X299(Area_index_num, Led_Fun.Area_ID);
                            else
                                Set_area_but(Area_index_num, Area_info.Count);
                        }

                        needSaved = true;
                        but_reset.IsEnabled = true;
                        but_save.IsEnabled = true;
                        // Write_Reg runs before Adv_mode_Apply, so the stored settings are updated
                        // before the device apply starts.
                        Write_Reg();
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(Area_info[Area_index_num]), null);
                    }
                    else
                    {
                        Org_Pattern_index = Pattern_Comb_Control.SelectedIndex;
                        Sel_Pattern_Item.But_Args[0].Color = Color_To_Int(Sel_Color);
                        Sel_Pattern_Item.Bg_Brush_Solid.Color = Sel_Color;
                        Pattern_Comb_Control.Show_Pattern(Sel_Pattern_Item);
                        // Unlike the speed and brightness handlers, this path writes into
                        // Led_Fun.LEd_Layout.Ext_Led_Array rather than ExtArea_info, and applies
                        // from that entry.
                        Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].Ext_Area.Pattern_info =
                            Sel_Pattern_Item;
                        needSaved = true;
                        but_reset.IsEnabled = true;
                        but_save.IsEnabled = true;
                        Write_Reg();
                        Led_Fun.Adv_mode_Apply(Create_Apply_Info(null),
                            Create_Ext_Apply_Info(Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].Ext_Area));
                    }

                    break;
            }
        }

        /// <summary>
        /// Switches to basic mode and maps the pattern button's Uid to a Current_Pattern code, for
        /// example Uid 0 gives 8, the off state, and Uid 10 gives 22. A Uid outside 0 to 10 keeps
        /// the previous pattern.
        /// </summary>
        private void On_Sel_Pattern(int Uid)
        {
            Display_Msg(1);
            // The wheel color is copied to Led_Fun first, so the selected pattern is sent with the
            // color currently shown.
            Led_Fun.Current_Easy_Color = Color.FromRgb(Color_wheel_Obj.Selected_Color.Color.R,
                Color_wheel_Obj.Selected_Color.Color.G, Color_wheel_Obj.Selected_Color.Color.B);
            Led_Fun.Current_Mode = 0;
            switch (Uid)
            {
                case 0:
                    Led_Fun.Current_Pattern = 8;
                    break;
                case 1:
                    Led_Fun.Current_Pattern = 1;
                    break;
                case 2:
                    Led_Fun.Current_Pattern = 2;
                    break;
                case 3:
                    Led_Fun.Current_Pattern = 9;
                    break;
                case 4:
                    Led_Fun.Current_Pattern = 0;
                    break;
                case 5:
                    Led_Fun.Current_Pattern = 4;
                    break;
                case 6:
                    Led_Fun.Current_Pattern = 5;
                    break;
                case 7:
                    Led_Fun.Current_Pattern = 6;
                    break;
                case 8:
                    Led_Fun.Current_Pattern = 10;
                    break;
                case 9:
                    Led_Fun.Current_Pattern = 11;
                    break;
                case 10:
                    Led_Fun.Current_Pattern = 22;
                    break;
            }

            if (Led_Fun.Current_Pattern == 22) //Creativity
            {
                Set_Easy_Pattern_color_Key(Led_Fun);
                var Create_Info_Arr = new List<Area_class>();
                // Pattern 22 does not use the easy-mode apply. A demo profile file named Demo.xml
                // under the 32-bit Program Files folder is written by the X299 routine on platform
                // 1 and by the Z370 routine otherwise, then read back through Inport_from_xml with
                // the CmbxItmStyle style and sent as an advanced apply.
                var Proxydir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) +
                               "\\Lumora\\RGBFusion\\Demo.xml";
                if (Led_Fun.LEd_Layout.Platform_ID == 1)
                    Creative_DemoProfile_X299(Proxydir);
                else
                    Creative_DemoProfile_Z370(Proxydir);
                var LazyVeryCbItemStyle = FindResource("CmbxItmStyle") as Style;

                Create_Info_Arr = Inport_from_xml(Proxydir, LazyVeryCbItemStyle);
                Led_Fun.Adv_mode_Apply(Create_Info_Arr, null);
            }
            else
            {
                Set_Easy_Pattern_color_Key(Led_Fun);
                Led_Fun.Set_Current_Ezmode(true);
            }
        }

        /// <summary>
        /// Builds the color wheel only on the first call; later calls keep the existing object and
        /// bitmap.
        /// </summary>
        private void Ini_Color_Wheel()
        {
            if (Color_wheel_Obj == null)
            {
                // The wheel bitmap is sized from the image control's width and height passed
                // through UI_Gdi.Get_Copy_Size with UI_Gdi.Get_DIP(), then converted back to an
                // image source at the control's own size.
                var DPI_Size = UI_Gdi.Get_Copy_Size(new Size((int)Color_Wheel_image.Width,
                    (int)Color_Wheel_image.Height), UI_Gdi.Get_DIP());
                Color_wheel_Obj = new WPF_Color_wheel(DPI_Size.Width, DPI_Size.Height);
                Color_Wheel_BMP = Color_wheel_Obj.Whelle_Bmp;
                Color_Wheel_image.Source = UI_Gdi.Bitmap_to_imagesource(Color_Wheel_BMP,
                    (int)Color_Wheel_image.Width, (int)Color_Wheel_image.Height);
            }
        }

        /// <summary>
        /// The pattern grid stays hidden until Ini_Obj_Thread has built Led_Fun and made it
        /// visible. The thread is a background thread, so it does not keep the process alive on
        /// exit.
        /// </summary>
        private void Ini_UI()
        {
            Pattern_UI_Grid.Visibility = Visibility.Hidden;
            AppCenter_Obj = new AppCenter_UI_CLass();
            AppCenter_Obj.Apply_Check_REG_Success += Apply_Check_REG_Success;
            AppCenter_Obj.Check_Thread.Start();
            Set_Lang();
            Set_Color();
            var Threa_Init = new Thread(Ini_Obj_Thread) { IsBackground = true };
            Threa_Init.Start();
        }

        /// <summary>
        /// Synchronous start-up from an XML file: Led_Fun is built with true, its three success
        /// events are subscribed, and then it is replaced by what Import_Easy_XML returns before
        /// the support flags are set.
        /// </summary>
        private void Ini_UI_XML(string Xml_Path)
        {
            AppCenter_Obj = new AppCenter_UI_CLass();
            AppCenter_Obj.Apply_Check_REG_Success += Apply_Check_REG_Success;
            AppCenter_Obj.Check_Thread.Start();
            Led_Fun = new Comm_LED_Fun(true);
            Led_Fun.ApplyEZ_Success += Led_Fun_ApplyEZ_Success;
            Led_Fun.ApplyAdv_Success += Led_Fun_ApplyAdv_Success;
            Led_Fun.Apply_ScanPeriphera_Scuuess += Led_Fun_Apply_ScanPeriphera_Scuuess;
            Led_Fun = Import_Easy_XML(Xml_Path, Led_Fun);
            Led_Fun.LEd_Layout.Set_Support_Flag();
            Script_Bar_Control.On_ScenesBut_Click += Script_Bar_Control_On_ScenesBut_Click;
            Script_Bar_Control.On_Apply_Click += Script_Bar_Control_On_Apply_Click;
            // When fromweb is set, noShow_adv_msg becomes 1 and the current pattern is taken from
            // Set_Current_Pattern_from_BIOS before any view is chosen.
            if (fromweb)
            {
                Led_Fun.noShow_adv_msg = 1;
                Led_Fun.Set_Current_Pattern_from_BIOS();
            }

            Set_Lang();
            Set_Color();
            Pattern_UI_Grid.Visibility = Visibility.Visible;
            Ini_Color_Wheel();
            // Mode to view mapping also used after a peripheral scan: mode 1 opens view 2, mode 2
            // opens view 3, and mode 0 opens view 1 only for pattern 10, otherwise view 0.
            switch (Led_Fun.Current_Mode)
            {
                case 1:
                    Switch_mode(2);
                    break;
                case 2:
                    Switch_mode(3);
                    break;
                case 0:
                    if (Led_Fun.Current_Pattern == 10)
                        Switch_mode(1);
                    else
                        Switch_mode(0);
                    break;
            }
        }

        /// <summary>
        /// Background start-up: Led_Fun is built with false, then events are wired, Ini_LED_Fun
        /// runs, and Get_Easy_Pattern_color_Key supplies the instance used afterwards. Any
        /// exception, including one from the UI step, is reported only as a message box.
        /// </summary>
        private void Ini_Obj_Thread()
        {
            try
            {
                Led_Fun = new Comm_LED_Fun(false);
                Led_Fun.Apply_ScanPeriphera_Scuuess += Led_Fun_Apply_ScanPeriphera_Scuuess;
                Led_Fun.ApplyEZ_Success += Led_Fun_ApplyEZ_Success;
                Led_Fun.ApplyAdv_Success += Led_Fun_ApplyAdv_Success;
                Led_Fun.Ini_LED_Fun();
                Led_Fun = Get_Easy_Pattern_color_Key(Led_Fun);
                Led_Fun.LEd_Layout.Set_Support_Flag();
                Script_Bar_Control.On_ScenesBut_Click += Script_Bar_Control_On_ScenesBut_Click;
                Script_Bar_Control.On_Apply_Click += Script_Bar_Control_On_Apply_Click;
                if (fromweb)
                {
                    Led_Fun.noShow_adv_msg = 1;
                }

                // The control changes run through Adapter.Invoke. Menu_But_1 is hidden when
                // Check_No_Mcu_LED is true, Menu_But_2 is hidden when Area_ID is 0, and Menu_But_3
                // is shown only when the array is supported.
                Adapter.Invoke(obj =>
                {
                    Pattern_UI_Grid.Visibility = Visibility.Visible;
                    Ini_Color_Wheel();
                    if (Led_Fun.Check_No_Mcu_LED())
                        Menu_But_1.Visibility = Visibility.Hidden;
                    if (Led_Fun.Area_ID == 0)
                    {
                        Menu_But_2.Visibility = Visibility.Hidden;
                    }

                    if (Led_Fun.LED_array_Obj.Array_Support) Menu_But_3.Visibility = Visibility.Visible;
                }, null);
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message);
            }
        }

        /// <summary>
        /// Runs when AppCenter_Obj reports its check as done, and reapplies the language and colors
        /// through Adapter.Invoke.
        /// </summary>
        private void Apply_Check_REG_Success()
        {
            Adapter.Invoke(obj =>
            {
                Set_Lang();
                Set_Color();
            }, null);
        }

        private void Kill_VGA_service()
        {
            Led_Fun.Check_VGA_Status();
        }

        /// <summary>
        /// After a peripheral scan, Check_VGA_Status runs first and then the view is picked.
        /// Pattern 8 clears Off_Switch_Flag and returns straight to the basic view, skipping the
        /// mode mapping; any other pattern sets the flag to 1 and uses the same mapping as
        /// Ini_UI_XML.
        /// </summary>
        private void Led_Fun_Apply_ScanPeriphera_Scuuess()
        {
            Kill_VGA_service();
            Adapter.Invoke(obj =>
            {
                if (Led_Fun.Current_Pattern == 8)
                {
                    Off_Switch_Flag = 0;
                    Set_OffSwitch_but_BG(Off_Switch_Flag);
                    Switch_mode(0);
                    return;
                }

                Off_Switch_Flag = 1;
                Set_OffSwitch_but_BG(Off_Switch_Flag);
                switch (Led_Fun.Current_Mode)
                {
                    case 1:
                        Switch_mode(2);
                        break;
                    case 2:
                        Switch_mode(3);
                        break;
                    case 0:
                        if (Led_Fun.Current_Pattern == 10)
                            Switch_mode(1);
                        else
                            Switch_mode(0);
                        break;
                }
            }, null);
        }

        /// <summary>
        /// Completion of an advanced or array apply. Reset_Timer is paused while the panels change
        /// and re-armed at the end with a 10000 ms due time and period, as Switch_mode does.
        /// Display_Msg(0) ends the message raised by the selection handlers.
        /// </summary>
        private void Led_Fun_ApplyAdv_Success()
        {
            Adapter.Invoke(obj =>
            {
                Reset_Timer.Change(-1, -1);
                Display_Msg(0);
                if (Menu_Grid.Visibility == Visibility.Hidden)
                    Menu_Grid.Visibility = Visibility.Visible;
                // The basic view's pattern 8 is the switch's own off state (But_Off_Click).
                if (Led_Fun.Current_Mode != 0 || Led_Fun.Current_Pattern != 8)
                    Off_Switch_Flag = 1;
                switch (Led_Fun.Current_Mode)
                {
                    case 1:
                        // The settings panel is shown in mode 1 only while a main area or an
                        // extension area is selected, that is, when either index is not -1.
                        if (Area_index_num != -1)
                            Animation_Panel_Visibility(Setting_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                        else if (Ext_Area_index_num != -1)
                            Animation_Panel_Visibility(Setting_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                        else
                            Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                        break;
                    case 2:
                        Set_Easy_Pattern_color_Key(Led_Fun);
                        break;
                    case 0:
                        Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                        Set_Ez_But_Current_status();
                        break;
                }

                Reset_Timer.Change(10000, 10000);
            }, null);
        }

        /// <summary>
        /// Completion of a basic apply: clears the message, hides the settings panel and refreshes
        /// the basic buttons' state.
        /// </summary>
        private void Led_Fun_ApplyEZ_Success()
        {
            Adapter.Invoke(obj =>
            {
                Display_Msg(0);
                Animation_Panel_Visibility(Setting_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                Set_Ez_But_Current_status();
            }, null);
        }

        /// <summary>
        /// Animation-complete callback that sets the sender's Visibility to the target in the event
        /// arguments; the cast throws InvalidCastException if e is not UI_Ani.AniEventArges.
        /// </summary>
        private void Ami_Cmp(object sender, EventArgs e)
        {
            var E = (UI_Ani.AniEventArges)e;
            ((UIElement)sender).Visibility = E.Vis;
        }


        /// <summary>
        /// Opens view Uid (0 basic, 1 Show_Intelligent, 2 Show_Adv, 3 array) and disables only that
        /// view's menu button, so the active view cannot be chosen again. Any other Uid changes no
        /// view and only re-arms Reset_Timer.
        /// </summary>
        private void Switch_mode(int Uid)
        {
            switch (Uid)
            {
                case 0:
                    Menu_But_0.IsEnabled = false;
                    Menu_But_1.IsEnabled = true;
                    Menu_But_2.IsEnabled = true;
                    Menu_But_3.IsEnabled = true;
                    // Pattern 10 is the one that leads mode 0 to view 1 elsewhere, so entering the
                    // basic view with it first resets it to pattern 1.
                    if (Led_Fun.Current_Pattern == 10) Led_Fun.Current_Pattern = 1;
                    Show_Basic();
                    break;
                case 1:
                    Menu_But_0.IsEnabled = true;
                    Menu_But_1.IsEnabled = false;
                    Menu_But_2.IsEnabled = true;
                    Menu_But_3.IsEnabled = true;
                    Show_Intelligent();
                    break;
                case 2:
                    Menu_But_0.IsEnabled = true;
                    Menu_But_1.IsEnabled = true;
                    Menu_But_2.IsEnabled = false;
                    Menu_But_3.IsEnabled = true;
                    Show_Adv();
                    break;
                case 3:
                    Menu_But_0.IsEnabled = true;
                    Menu_But_1.IsEnabled = true;
                    Menu_But_2.IsEnabled = true;
                    Menu_But_3.IsEnabled = false;
                    Show_Array_display();
                    break;
            }

            Reset_Timer.Change(10000, 10000);
        }

        /// <summary>
        /// Rebuilds the basic view: places and fades the panels, enables the pattern buttons from
        /// the layout's support flags, loads the stored color and slider values, and resends the
        /// current pattern.
        /// </summary>
        private void Show_Basic()
        {
            Led_Fun.Current_Mode = 0;
            Display_Msg(1);
            // If the pattern grid is not already at left 760, the color background (when shown)
            // and the pattern grid fade out, the grid moves to (760, 180) and fades back in.
            // Already at 760 but hidden, it is only made visible.
            if (Canvas.GetLeft(Color_Pattern_Grid) != 760)
            {
                if (Color_BG_Grid.Visibility != Visibility.Hidden)
                {
                    Animation_Panel_Visibility(Color_BG_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_OPacity(1, 0, Color_BG_Grid);
                }

                Animation_Panel_OPacity(1, 0, Color_Pattern_Grid);
                Canvas.SetTop(Color_Pattern_Grid, 180);
                Canvas.SetLeft(Color_Pattern_Grid, 760);
                Animation_Panel_Visibility(Color_Pattern_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                Animation_Panel_OPacity(0, 1, Color_Pattern_Grid);
            }
            else if (Color_Pattern_Grid.Visibility == Visibility.Hidden)
            {
                Animation_Panel_Visibility(Color_Pattern_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
            }

            Color_Sel_Canvas.IsEnabled = true;
            Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
            Animation_Panel_Visibility(Ez_Mode_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
            Animation_Panel_Visibility(Int_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            Animation_Panel_Visibility(Adv_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            Animation_Panel_Visibility(Array_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            Animation_Panel_OPacity(0, 1, Ez_Mode_Grid);

            Pattern_but_1.IsEnabled = Led_Fun.LEd_Layout.bBreathSupport;
            Pattern_but_2.IsEnabled = Led_Fun.LEd_Layout.bBeatSupport;
            Pattern_but_3.IsEnabled = Led_Fun.LEd_Layout.bAutoSupport;
            Pattern_but_4.IsEnabled = Led_Fun.LEd_Layout.bStaticSupport;
            Pattern_but_5.IsEnabled = Led_Fun.LEd_Layout.bFlashSupport;
            Pattern_but_6.IsEnabled = Led_Fun.LEd_Layout.bRandomSupport;
            Pattern_but_7.IsEnabled = Led_Fun.LEd_Layout.bWaveSupport;
            Pattern_but_8.IsEnabled = Led_Fun.LEd_Layout.bDFlashSupport;
            // On platform IDs 1 to 4, button 9 follows bAutoSupport unless Check_No_Mcu_LED is
            // true, in which case its current state is kept. Every other platform disables it.
            if (Led_Fun.LEd_Layout.Platform_ID == 1 || Led_Fun.LEd_Layout.Platform_ID == 2 ||
                Led_Fun.LEd_Layout.Platform_ID == 3 || Led_Fun.LEd_Layout.Platform_ID == 4)
            {
                if (!Led_Fun.Check_No_Mcu_LED())
                    Pattern_but_9.IsEnabled = Led_Fun.LEd_Layout.bAutoSupport;
            }
            else
            {
                Pattern_but_9.IsEnabled = false;
            }

            Set_SEL_Color(Led_Fun.Current_Easy_Color, true);

            // Setting the slider values may raise their change handlers, depending on how they are
            // wired.
            Bri_Slider.Value = Led_Fun.Brightness;
            Sp_Slider.Value = Led_Fun.Speed;
            Led_Fun.Current_Mode = 0;
            // Pattern 22 repeats the demo-profile path of On_Sel_Pattern, and any other pattern is
            // resent through Set_Current_Ezmode(true).
            if (Led_Fun.Current_Pattern == 22)
            {
                Set_Easy_Pattern_color_Key(Led_Fun);
                var Info_Arr = new List<Area_class>();
                var Proxydir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) +
                               "\\Lumora\\RGBFusion\\Demo.xml";
                if (Led_Fun.LEd_Layout.Platform_ID == 1)
                    Creative_DemoProfile_X299(Proxydir);
                else
                    Creative_DemoProfile_Z370(Proxydir);
                var LazyVeryCbItemStyle = FindResource("CmbxItmStyle") as Style;
                Info_Arr = Inport_from_xml(Proxydir, LazyVeryCbItemStyle);
                Led_Fun.Adv_mode_Apply(Info_Arr, null);
            }
            else
            {
                Set_Easy_Pattern_color_Key(Led_Fun);
                Led_Fun.Set_Current_Ezmode(true);
            }
        }
    }
}
