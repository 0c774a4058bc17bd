/*
 * Chooses and lays out the panel for the device selected in the advanced view, and switches the
 * whole control between the easy and advanced wizard modes. Set_Adv_Layout reads the entry at
 * Select_adv_devcie in Device_But_Array and stores a pattern combo item built from that device's
 * external area. It then branches on the item number and then on the model number, showing one of
 * five device grids through Show_Adv_Device_Grid and calling the matching layout method.
 * Switch_Mode creates Game_Obj once, stops game mode, then rebuilds grids, areas and buttons; in
 * advanced mode it calls Set_Adv_Layout only when at least one device button exists.
 * CallBack_Apply_Check_REG_Success hands a language and colour refresh to Adapter.
 */
using System;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Gamemode;

namespace CalbeVex
{
    /// <summary>
    /// RGB_UI.xaml 的互動邏輯
    /// </summary>
    public partial class RGB_UI : UserControl
    {
        /// <summary>
        /// Shows the one grid among the five device grids that is the same object as Device_Grid
        /// and hides the other four. A grid that is none of the five leaves all five hidden.
        /// Hidden, unlike Collapsed, keeps each grid's layout space.
        /// </summary>
        private void Show_Adv_Device_Grid(Grid Device_Grid)
        {
            MB_LED_Grid.Visibility = Device_Grid == MB_LED_Grid ? Visibility.Visible : Visibility.Hidden;
            Per_LED_Grid.Visibility = Device_Grid == Per_LED_Grid ? Visibility.Visible : Visibility.Hidden;
            Fan_box_Grid.Visibility = Device_Grid == Fan_box_Grid ? Visibility.Visible : Visibility.Hidden;
            VGA_Fan_3_Grid.Visibility = Device_Grid == VGA_Fan_3_Grid ? Visibility.Visible : Visibility.Hidden;
            Monitor_Grid.Visibility = Device_Grid == Monitor_Grid ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Requires Select_adv_devcie to index an existing entry of Device_But_Array; Switch_Mode
        /// calls this only when the array holds at least one entry. When Check_No_Mcu_LED is true,
        /// every branch except 999 forces colour 1 and enables the colour canvas at full opacity,
        /// and the 999 branch does the reverse. When it is false, only the 999 branch touches the
        /// canvas, so other branches keep whatever state it already had.
        /// </summary>
        private void Set_Adv_Layout()
        {
            // Item number 999 is the branch that shows MB_LED_Grid. That entry skips the
            // ExtArea_info lookup, so Org_Current_Select_Pattern keeps its previous value for it.
            if (Device_But_Array[Select_adv_devcie].Item_Number != 999)
            {
                // Takes the pattern type of the external area this button points to and maps it to
                // a combo index with Get_Comb_Pattern_Index.
                Org_Current_Select_Pattern = new CommUI.Pattern_Comb_Item(Get_Comb_Pattern_Index(ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Pattern_info.Type));
            }

            switch (Device_But_Array[Select_adv_devcie].Item_Number)
            {
                // Here the grid is shown before the colour reset, and the fan box layout runs
                // last.
                case (int)LanguageIndex.Fan_Box:
                    {
                        Show_Adv_Device_Grid(Fan_box_Grid);
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }
                        Set_Adv_Fanbox_Layout();
                        break;
                    }
                case (int)LanguageIndex.Vga:
                    {
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }

                        // Every listed model uses VGA_Fan_3_Grid, which hosts the model-specific
                        // layouts, and models are grouped so that each group shares one layout
                        // call. For example, 50 and 78 both call Set_VGA_Fan_3_Layout with
                        // Visible, while 51 and 79 pass Collapsed. Any unlisted model falls to
                        // Per_LED_Grid with the generic extended layout.
                        switch (Device_But_Array[Select_adv_devcie].Model_Number)
                        {
                            case 50:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_Fan_3_Layout(Visibility.Visible);
                                break;
                            case 78:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_Fan_3_Layout(Visibility.Visible);
                                break;
                            case 51:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_Fan_3_Layout(Visibility.Collapsed);
                                break;
                            case 79:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_Fan_3_Layout(Visibility.Collapsed);
                                break;
                            case 52:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_WO_Layout();
                                break;
                            case 80:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_WO_Layout();
                                break;
                            case 94:
                            case 95:
                            case 124:
                            case 139:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_N30_WO_Layout();
                                break;
                            case 109:
                            case 110:
                            case 127:
                            case 142:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                // Models 109, 110, 127 and 142 pass Visible. The group below with
                                // the same layout method passes Hidden instead.
                                Set_VGA_N30_WC_Layout(Visibility.Visible);
                                break;
                            case 96:
                            case 97:
                            case 125:
                            case 140:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_N30_WC_Layout(Visibility.Hidden);
                                break;
                            case 53:
                            case 81:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_WC_Layout();
                                break;
                            case 63:
                            case 82:
                            case 118:
                            case 133:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_N166_Layout();
                                break;
                            case 92:
                            case 93:
                            case 123:
                            case 138:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_N30_GAMING_Layout();
                                break;
                            case 75:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_VGA_WO_Layout();
                                break;
                            case 74:
                            case 84:
                            case 120:
                            case 135:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
					            // Models 74, 84, 120 and 135 share Set_Adv_VGA2_Layout.
					            Set_Adv_VGA2_Layout();
                                break;
                            case 90:
                            case 91:
                            case 122:
                            case 137:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_N30_Layout();
                                break;
                            case 99:
                            case 100:
                            case 126:
                            case 141:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_VGA_N3070_Layout();
                                break;
                            // Any VGA model number not listed above gets the per-LED grid and the
                            // generic extended layout.
                            default:
                                Show_Adv_Device_Grid(Per_LED_Grid);
                                Set_Adv_Ext_Layout();
                                break;
                        }

                        break;
                    }
                case (int)LanguageIndex.Monitor:
                    {
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }
                        Show_Adv_Device_Grid(Monitor_Grid);
                        Set_Adv_Monitor_Layout();
                        break;
                    }
                case (int)LanguageIndex.Keyboard:
                    {
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }

                        // Model 19 gets the dedicated M5 layout only while Led_Fun.M5_test is set;
                        // otherwise it uses the generic per-LED view, the same as the default
                        // case.
                        switch (Device_But_Array[Select_adv_devcie].Model_Number)
                        {
                            case 19:
                                {
                                    if (Led_Fun.M5_test)
                                    {
                                        Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                        Set_Adv_M5_Layout();
                                    }
                                    else
                                    {
                                        Show_Adv_Device_Grid(Per_LED_Grid);
                                        Set_Adv_Ext_Layout();
                                    }
                                    break;
                                }

                            case 66:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_Adv_M4_Layout();
                                break;
                            default:
                                Show_Adv_Device_Grid(Per_LED_Grid);
                                Set_Adv_Ext_Layout();
                                break;
                        }
                        break;
                    }
                case (int)LanguageIndex.Keyboard2:
                    {
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }

                        switch (Device_But_Array[Select_adv_devcie].Model_Number)
                        {
                            // These six models get the dedicated keyboard layout only while
                            // Led_Fun.K9_test is set. The model number is passed through together
                            // with the fixed value 132.
                            case 9:
                            case 10:
                            case 14:
                            case 15:
                            case 86:
                            case 87:
                                {
                                    if (Led_Fun.K9_test)
                                    {
                                        Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                        Set_Adv_Keyboard_Layout(Device_But_Array[Select_adv_devcie].Model_Number, 132);
                                    }
                                    else
                                    {
                                        Show_Adv_Device_Grid(Per_LED_Grid);
                                        Set_Adv_Ext_Layout();
                                    }
                                    break;
                                }

                            default:
                                Show_Adv_Device_Grid(Per_LED_Grid);
                                Set_Adv_Ext_Layout();
                                break;
                        }
                        break;
                    }
                case (int)LanguageIndex.mousepad:
                    {
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }
                        // Only model 56 has a dedicated mousepad layout; every other model uses
                        // the generic per-LED view.
                        switch (Device_But_Array[Select_adv_devcie].Model_Number)
                        {
                            case 56:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_Adv_ATC800_Layout();
                                break;
                            default:
                                Show_Adv_Device_Grid(Per_LED_Grid);
                                Set_Adv_Ext_Layout();
                                break;
                        }
                        break;
                    }
                case (int)LanguageIndex.DDR:
                    {
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }
                        switch (Device_But_Array[Select_adv_devcie].Model_Number)
                        {
                            // Models 60 and 107 share the EneDDR layout.
                            case 60:
                            case 107:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_Adv_EneDDR_Layout();
                                break;
                            default:
                                Show_Adv_Device_Grid(Per_LED_Grid);
                                Set_Adv_Ext_Layout();
                                break;
                        }
                        break;
                    }
                // Item numbers 16 and 17 are raw literals rather than LanguageIndex members.
                // Because C# rejects duplicate case labels, neither can equal a LanguageIndex
                // value used in this switch. Models 68, 106, 144 and 146 get the AIO layout.
                case 16:
                    {
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }
                        switch (Device_But_Array[Select_adv_devcie].Model_Number)
                        {
                            case 68:
                            case 106:
                            case 144:
                            case 146:
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_Adv_AIO_Layout();
                                break;
                            default:
                                Show_Adv_Device_Grid(Per_LED_Grid);
                                Set_Adv_Ext_Layout();
                                break;
                        }
                        break;
                    }
                case (int)LanguageIndex.Game:
                    {
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }
                        switch (Device_But_Array[Select_adv_devcie].Model_Number)
                        {
                            // Only model 72 has a dedicated layout under this item; all other
                            // models use the per-LED grid.
                            case 72: //GameBox
                                Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                                Set_Adv_GameBox_Layout();
                                break;
                            default:
                                Show_Adv_Device_Grid(Per_LED_Grid);
                                Set_Adv_Ext_Layout();
                                break;
                        }
                        break;
                    }
                case 17:
                    {
                        // Item 17 has no model switch: every model of it uses VGA_Fan_3_Grid with
                        // the P1200 layout.
                        Show_Adv_Device_Grid(VGA_Fan_3_Grid);
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }
                        Set_VGA_P1200_Layout();
                        break;
                    }
                case 999:
                    {
                        // Puts Sp_Grid in row 2 and Bri_Grid in row 3 of their parent grid for the
                        // motherboard view.
                        Grid.SetRow(Sp_Grid, 2);
                        Grid.SetRow(Bri_Grid, 3);

                        // Each of these five option grids is hidden only if it is not already
                        // Hidden; the end state is the same either way.
                        if (VGA_Color_Grid.Visibility != Visibility.Hidden)
                        {
                            VGA_Color_Grid.Visibility = Visibility.Hidden;
                        }

                        if (Music_Grid.Visibility != Visibility.Hidden)
                        {
                            Music_Grid.Visibility = Visibility.Hidden;
                        }
                        if (Keyboard_Grid.Visibility != Visibility.Hidden)
                        {
                            Keyboard_Grid.Visibility = Visibility.Hidden;
                        }
                        if (HWMonitor_Grid.Visibility != Visibility.Hidden)
                        {
                            HWMonitor_Grid.Visibility = Visibility.Hidden;
                        }
                        if (VGA_Dir_Grid.Visibility != Visibility.Hidden)
                        {
                            VGA_Dir_Grid.Visibility = Visibility.Hidden;
                        }
                        
                        // Direct assignments give the same result as
                        // Show_Adv_Device_Grid(MB_LED_Grid).
                        MB_LED_Grid.Visibility = Visibility.Visible;
                        Per_LED_Grid.Visibility = Visibility.Hidden;
                        Fan_box_Grid.Visibility = Visibility.Hidden;
                        VGA_Fan_3_Grid.Visibility = Visibility.Hidden;
                        Monitor_Grid.Visibility = Visibility.Hidden;
                        // The reverse of the other branches: without an MCU LED, the motherboard
                        // gets fixed colour 0 and the canvas is disabled and dimmed to half
                        // opacity. With one, colour 1 is used and the canvas is enabled.
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(0); //set fix color
                            Color_Sel_Canvas.IsEnabled = false;
                            Color_Sel_Canvas.Opacity = 0.5;
                        }
                        else
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }

                        Set_Adv_MB_Layout();
                        break;
                    }
                // Any other item number gets the per-LED grid and the generic extended layout.
                default:
                    {
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Set_F_Color(1);
                            Color_Sel_Canvas.IsEnabled = true;
                            Color_Sel_Canvas.Opacity = 1;
                        }
                        Show_Adv_Device_Grid(Per_LED_Grid);
                        Set_Adv_Ext_Layout();
                        break;
                    }

            }
        }

        /// <summary>
        /// Only Led_Array, Ez_Wizard and Adv_Wizard have branches. Any other Mode does nothing
        /// beyond the initial message and stopping game mode. Mode_Title and Set_Mcu are used only
        /// by the advanced branch. Any exception raised in either branch shows a message box and
        /// then the advanced-mode message, even if the easy branch threw it.
        /// </summary>
        private void Switch_Mode(int Mode, string Mode_Title = "RGB FUSION", bool Set_Mcu = true)
        {

            // Sets the initial display message before any mode work begins.
            Display_Msg((int)Function_display.initial_function_no_msg);

            try
            {

                // Game_Obj is created once. The null check keeps the three callbacks from being
                // subscribed again on later calls, which would make each callback fire more than
                // once.
                if (Game_Obj == null)
                {
                    Game_Obj = new Game_GSI();
                    Game_Obj.CSGO_Fun += CallBack_CSGO_Fun;
                    Game_Obj.PCS_Fun += CallBack_PCS_Fun;
                    Game_Obj.Game_status_Fun += CallBack_Game_status_Fun;
                }
                // The game drives the LEDs only while the game pattern (32) is chosen: Ezmode_Fun
                // starts it again.
                Game_Obj.Stop_Game_mode();

                switch (Mode)
                {
                    // Array mode (Mode_enum.Led_Array, saved by SelLedV2) builds the easy view, then
                    // goes back to mode 2, where the sliders drive the array, and shows the saved
                    // array picture instead of an easy effect.
                    case (int)Mode_enum.Led_Array:
                    case (int)Current_Mode.Ez_Wizard:
                        {
                            // Without an MCU LED, easy mode uses fixed colour 0; the colour canvas
                            // is not changed here.
                            if (Led_Fun.Check_No_Mcu_LED()) //set fix color
                            {
                                Set_F_Color(0);
                            }

                            Led_Fun.Current_Mode = (int)Current_Mode.Ez_Wizard;
                            // The title reflects whether Check_Mcu(2) reports true.
                            if (Led_Fun.Check_Mcu(2))
                            {
                                Titile_Text.Text = "RGB FUSION 2.0";
                            }
                            else
                            {
                                Titile_Text.Text = "RGB FUSION";
                            }

                            Ezmode_Grid.Visibility = Visibility.Visible;
                            Advmode_Grid.Visibility = Visibility.Hidden;
                            Page_Sel_Panel.Visibility = Visibility.Visible;
                            Profile_Grid.Visibility = Visibility.Hidden;
                            Adv_Pattern_Grid.Children.Clear();
                            Adv_Pattern_Grid.Visibility = Visibility.Hidden;
                            Pattern_Grid.Visibility = Visibility.Visible;
                            but_cal.Visibility = Visibility.Hidden;
                            but_white.Visibility = Visibility.Hidden;
                            but_apply.Visibility = Visibility.Hidden;
                            but_reset.Visibility = Visibility.Hidden;
                            Cal_grid.Visibility = Visibility.Hidden;

                            // Setting_Grid copies this control's own visibility rather than being
                            // forced Visible, so it stays hidden while the control is hidden.
                            Setting_Grid.Visibility = this.Visibility;

                            Setting_Grid.Opacity = 1;
                            Setting_Grid.IsEnabled = true;

                            // The motherboard area count is refreshed before the pattern buttons,
                            // device buttons and areas are rebuilt.
                            Area_num_Pub = Led_Fun.Get_MB_Area_number();
                            Create_Pattern_Button();
                            Add_Devicen_But_InGrid_Easy(0);
                            Ini_Area();
                            Ini_Ext_Led();
                            Set_ADV_AIO_Panel();
                            // When the pattern is not Music and the stored easy colour equals
                            // Color_List.Auto_Sel, Music_Sel_Color replaces it before the grids
                            // are filled. This means the auto-select colour survives only with the
                            // Music pattern.
                            if (Led_Fun.Current_Pattern != (int)Effect_List.Music && CommUI.Color_To_Int(Led_Fun.Current_Easy_Color) == (UInt32)Color_List.Auto_Sel)
                            {
                                Led_Fun.Current_Easy_Color = Music_Sel_Color;
                            }

                            Set_Color_SP_Bri_Grid(Led_Fun.Current_Pattern, Led_Fun.Speed, Led_Fun.Brightness, Led_Fun.Current_Easy_Color);
                            Set_Patern_But_Status(Led_Fun.Current_Pattern);

                            // Minus one clears the device selection before
                            // Set_Device_Button_Selected runs.
                            Select_adv_devcie = -1;
                            Set_Device_Button_Selected();

                            // For array mode, Current_Mode is first set to Ez_Wizard so the easy
                            // view above is built under that mode, and is overwritten with the
                            // Led_Array value only here.
                            if (Mode == (int)Mode_enum.Led_Array)
                            {
                                Led_Fun.Current_Mode = Mode;
                                Led_Fun.Array_mode_Apply();
                            }
                            else
                            {
                                // Reapplies the stored easy pattern, which also restarts game mode
                                // when that pattern is the game one.
                                Ezmode_Fun(Led_Fun.Current_Pattern);
                            }
                            break;
                        }
                    case (int)Current_Mode.Adv_Wizard:
                        {
                            // Ani_Obj.Stop_Ani stops the running animation before the advanced
                            // view takes over.
                            Led_Fun.Current_Mode = (int)Current_Mode.Adv_Wizard;
                            Ani_Obj.Stop_Ani();

                            Titile_Text.Text = Mode_Title;
                            Ezmode_Grid.Visibility = Visibility.Hidden;
                            Advmode_Grid.Visibility = Visibility.Visible;
                            Page_Sel_Panel.Visibility = Visibility.Hidden;
                            Setting_Grid.Visibility = Visibility.Hidden;
                            Profile_Grid.Visibility = Visibility.Visible;
                            Adv_Pattern_Grid.Children.Clear();
                            Adv_Pattern_Grid.Visibility = Visibility.Visible;
                            Pattern_Grid.Visibility = Visibility.Hidden;
                            but_cal.Visibility = Visibility.Hidden;
                            but_white.Visibility = Visibility.Hidden;
                            but_apply.Visibility = Visibility.Visible;
                            but_reset.Visibility = Visibility.Visible;
                            // Apply and reset are shown but start disabled.
                            but_apply.IsEnabled = false;
                            but_reset.IsEnabled = false;
                            Cal_grid.Visibility = Visibility.Hidden;

                            //================================ReCaculate RGB Source================================//
                            Led_Fun.Stop_music_mode();
                            // The area count is re-read, the need-save state is cleared, and
                            // Pro_index is taken from the current profile. All of this happens
                            // before Ini_Area, Ini_Ext_Led and Ini_Profile_Comb run.
                            Area_num_Pub = Led_Fun.Get_MB_Area_number();
                            Set_Need_Save(false);
                            Pro_index = Led_Fun.Current_Profile;
                            //================================ReCaculate RGB Source================================//

                            Ini_Area();
                            Ini_Ext_Led();
                            Ini_Profile_Comb();

                            // The device buttons are built, added, coloured and marked selected
                            // before Set_Adv_Layout, which reads Device_But_Array at
                            // Select_adv_devcie.
                            Set_Adv_Device_Button();
                            Add_Device_But_InGrid_Adv(0);
                            Set_DeviceButton_Color((int)DevType.Wtire_Register);
                            Set_Device_Button_Selected();
                            Set_ADV_AIO_Panel();
                            // Guards Set_Adv_Layout, which indexes Device_But_Array; with no
                            // devices, only the advanced-mode message is shown.
                            if (Device_But_Array.Count > 0)
                            {
                                Set_Adv_Layout();
                                if (Set_Mcu)
                                {
                                    Advmode_Fun();
                                }
                                else
                                {

                                    // With Set_Mcu false, the layout is shown but Advmode_Fun is
                                    // skipped.
                                    Display_Msg((int)Function_display.advancemode_function_no_msg);
                                }
                            }
                            else
                            {
                                Display_Msg((int)Function_display.advancemode_function_no_msg);
                            }
                            break;
                        }
                }
            }
            catch(Exception ex)
            {
                // The exception text is shown with the caption "Switch_Mode".
                MessageBox.Show(ex.Message, "Switch_Mode");
                Display_Msg((int)Function_display.advancemode_function_no_msg);
            }
        }

        /// <summary>
        /// Passes Adapter a callback with null state that reloads the language first and then
        /// reapplies the UI colours.
        /// </summary>
        private void CallBack_Apply_Check_REG_Success()
        {
            Adapter.Invoke((SendOrPostCallback)(obj =>
            {
                Get_Lang();
                Set_UI_Color();
            }), null);
        }
    }
}
