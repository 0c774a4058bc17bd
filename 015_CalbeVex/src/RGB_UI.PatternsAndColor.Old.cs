/*
 * Drives the easy-mode and advanced-mode panels of the lighting control, including the pattern
 * buttons, the colour wheel, the speed and brightness sliders, and XML import and export of area
 * settings. Switch_Mode is the entry point: mode 0 rebuilds the pattern buttons from the layout's
 * support flags, places them in Pattern_Grid, and then sets which panels and sliders show for
 * Led_Fun.Current_Pattern. The colour path runs from the wheel image, the RGB text boxes or the
 * preset buttons into Set_SEL_Color and Show_Color_HEX, and then On_Sel_Color. Shared state is
 * Pattern_But_Array, Color_wheel_Obj, Led_Fun and the named grids. Ini_Color_Wheel must run before
 * any colour method, because each of them dereferences Color_wheel_Obj.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using System.Drawing;
using UIEffect;
using System.Windows.Input;
using System.ServiceProcess;
using CalbeVex;
using System.Windows.Threading;
using System.Windows.Media.Animation;


namespace CalbeVex
{
    /// <summary>
    /// RGB_UI.xaml 的互動邏輯
    /// </summary>
    public partial class RGB_UI : UserControl
    {
        /// <summary>
        /// Rebuilds Pattern_But_Array from scratch and places it in Pattern_Grid. Each support flag
        /// on Led_Fun.LEd_Layout adds one button, except the static flag, which adds two: Still
        /// (pattern 0) and Off (pattern 8). Up to ten buttons can result. Every button takes the
        /// current mode and easy colour, a But_Pattern code that Set_Patern_But_Status and
        /// Set_Color_SP_Bri_Grid later match against, and an Item_Number.
        /// </summary>
        private void Create_Pattern_Button()
        {
            // Clearing first means a repeated Switch_Mode(0) replaces the buttons instead of
            // appending duplicates.
            Pattern_But_Array.Clear();
            Pattern_But_Class tmp = null;
            if (Led_Fun.LEd_Layout.bAutoSupport)
            {
                tmp = new Pattern_But_Class();
                tmp.Current_Mode = Led_Fun.Current_Mode;
                tmp.But_Pattern = 9;
                tmp.Current_Color = Led_Fun.Current_Easy_Color;
                tmp.Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
                tmp.Item_Number = 4;
                // Set_Pattern_Button_Obj must run before Add_Pattern_But_InGrid, which reads each
                // entry's Pattern_Button_Obj to place it.
                Set_Pattern_Button_Obj(tmp);
                Pattern_But_Array.Add(tmp);
            }
            if (Led_Fun.LEd_Layout.bGameSupport)
            {
                tmp = new Pattern_But_Class();
                tmp.Current_Mode = Led_Fun.Current_Mode;
                tmp.But_Pattern = 32;
                tmp.Current_Color = Led_Fun.Current_Easy_Color;
                tmp.Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Game");
                tmp.Item_Number = 8;
                Set_Pattern_Button_Obj(tmp);
                Pattern_But_Array.Add(tmp);
            }
            if (Led_Fun.LEd_Layout.bBeatSupport)
            {
                tmp = new Pattern_But_Class();
                tmp.Current_Mode = Led_Fun.Current_Mode;
                tmp.But_Pattern = 2;
                tmp.Current_Color = Led_Fun.Current_Easy_Color;
                tmp.Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Beat");
                tmp.Item_Number=5;
                Set_Pattern_Button_Obj(tmp);
                Pattern_But_Array.Add(tmp);
            }
            if (Led_Fun.LEd_Layout.bBreathSupport)
            {
                tmp = new Pattern_But_Class();
                tmp.Current_Mode = Led_Fun.Current_Mode;
                tmp.But_Pattern = 1;
                tmp.Current_Color = Led_Fun.Current_Easy_Color;
                tmp.Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Breath");
                tmp.Item_Number = 1;
                Set_Pattern_Button_Obj(tmp);
                Pattern_But_Array.Add(tmp);
            }
            if (Led_Fun.LEd_Layout.bDFlashSupport)
            {
                tmp = new Pattern_But_Class();
                tmp.Current_Mode = Led_Fun.Current_Mode;
                tmp.But_Pattern = 11;
                tmp.Current_Color = Led_Fun.Current_Easy_Color;
                tmp.Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Dflash");
                tmp.Item_Number = 3;
                Set_Pattern_Button_Obj(tmp);
                Pattern_But_Array.Add(tmp);
            }
            if (Led_Fun.LEd_Layout.bFlashSupport)
            {
                tmp = new Pattern_But_Class();
                tmp.Current_Mode = Led_Fun.Current_Mode;
                tmp.But_Pattern = 4;
                tmp.Current_Color = Led_Fun.Current_Easy_Color;
                tmp.Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Flash");
                tmp.Item_Number = 2;
                Set_Pattern_Button_Obj(tmp);
                Pattern_But_Array.Add(tmp);
            }
            if (Led_Fun.LEd_Layout.bRandomSupport)
            {
                tmp = new Pattern_But_Class();
                tmp.Current_Mode = Led_Fun.Current_Mode;
                tmp.But_Pattern = 5;
                tmp.Current_Color = Led_Fun.Current_Easy_Color;
                tmp.Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Random");
                tmp.Item_Number = 6;
                Set_Pattern_Button_Obj(tmp);
                Pattern_But_Array.Add(tmp);
            }
            if (Led_Fun.LEd_Layout.bStaticSupport)
            {
                tmp = new Pattern_But_Class();
                tmp.Current_Mode = Led_Fun.Current_Mode;
                tmp.But_Pattern = 0;
                tmp.Current_Color = Led_Fun.Current_Easy_Color;
                tmp.Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Still");
                tmp.Item_Number = 0;
                Set_Pattern_Button_Obj(tmp);
                Pattern_But_Array.Add(tmp);
                // The Off button has no flag of its own, so it appears only when static is
                // supported. The same tmp variable is reused, but a new object is built, so the
                // Still entry already added is not overwritten.
                tmp = new Pattern_But_Class();
                tmp.Current_Mode = Led_Fun.Current_Mode;
                tmp.But_Pattern = 8;
                tmp.Current_Color = Led_Fun.Current_Easy_Color;
                tmp.Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Off");
                tmp.Item_Number = 9;
                Set_Pattern_Button_Obj(tmp);
                Pattern_But_Array.Add(tmp);
            }
            if (Led_Fun.LEd_Layout.bWaveSupport)
            {
                tmp = new Pattern_But_Class();
                tmp.Current_Mode = Led_Fun.Current_Mode;
                tmp.But_Pattern = 6;
                tmp.Current_Color = Led_Fun.Current_Easy_Color;
                tmp.Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Wave");
                tmp.Item_Number = 7;
                Set_Pattern_Button_Obj(tmp);
                Pattern_But_Array.Add(tmp);
            }
            // The comparer decides the display order, so the order of the if-blocks above does not
            // fix the order on screen.
            Pattern_But_Array.Sort(new Pattern_But_ClassComparer()); ;
            Add_Pattern_But_InGrid(Pattern_But_Array, Pattern_Grid);
        }

        /// <summary>
        /// Places the buttons in two columns of Target_Grid. The first 8 buttons go down column 0,
        /// and any later buttons go down column 1 starting again at row 0. Example: with 10
        /// buttons, indices 0 to 7 take rows 0 to 7 of column 0, and indices 8 and 9 take rows 0
        /// and 1 of column 1.
        /// </summary>
        private void Add_Pattern_But_InGrid(List<Pattern_But_Class> Target_But,Grid Target_Grid)
        {
        	int row_count = 0;
        	int left_count = 0;
        	int Right_count = 0;
        	
	        Target_Grid.RowDefinitions.Clear();
	        // Rows become Count/2, rounded up for an odd count, but only when that exceeds 8;
	        // otherwise 8 rows are laid. With the at most 10 buttons Create_Pattern_Button makes,
	        // Count/2 is at most 5, so that caller always gets 8 equal rows.
	        row_count = Target_But.Count / 2;
	        if( row_count > 8 )
	        {
	        		if (( Target_But.Count  %2) != 0 )
	        		{
	        			row_count +=1;
	        		}
	        }
	        else
	        {
	        	row_count =8;
	        }
	        
	        for (int i = 0; i < row_count; i++)
	        {
	        	RowDefinition rd = new RowDefinition();
	        	Target_Grid.RowDefinitions.Add(rd);
	        }

            // Children are cleared after the rows are rebuilt, so buttons left from an earlier
            // build never keep stale row indices.
            Target_Grid.Children.Clear();
            if (Target_But.Count > 8)
            {
                for (int i = 0; i < Target_But.Count; i++)
                {
                    if (i < 8)
                    {
                        Grid.SetColumn( Target_But[i].Pattern_Button_Obj, 0);
                        Grid.SetRow(Target_But[i].Pattern_Button_Obj, left_count);
                        left_count += 1;
                    }
                    else
                    {
                        Grid.SetColumn(Target_But[i].Pattern_Button_Obj, 1);
                        Grid.SetRow(Target_But[i].Pattern_Button_Obj, Right_count);
                        Right_count += 1;
                    }
                    Target_Grid.Children.Add( Target_But[i].Pattern_Button_Obj);
                }
            }
            else
            {
                // With 8 or fewer buttons everything stays in column 0. Right_count is used here
                // only as the running row index.
                for (int i = 0; i < Target_But.Count; i++)
                {
                    Grid.SetColumn(Target_But[i].Pattern_Button_Obj, 0);
                    Grid.SetRow(Target_But[i].Pattern_Button_Obj, Right_count);
                    Right_count += 1;
                    Target_Grid.Children.Add( Target_But[i].Pattern_Button_Obj);
                }
            }            
        }
        /// <summary>
        /// Applies a named style from this control's resources. FindResource throws when the key is
        /// missing, so the null check only skips a resource that exists but is not a Style.
        /// </summary>
        private void Set_Button_Style(Button TargetUI, string Target_Style_Name)
        {
            Style tmpstyle = this.FindResource(Target_Style_Name) as Style;
            if (tmpstyle != null)
            {
                TargetUI.Style = tmpstyle;
            }
        }
        /// <summary>
        /// Marks the button whose But_Pattern equals Pattern with the selected style and disables
        /// it, so the active pattern cannot be clicked again. Every other button gets the normal
        /// style and is re-enabled. If no button matches, all stay enabled.
        /// </summary>
        private void Set_Patern_But_Status(int Pattern)
        {
            for (int i = 0; i < Pattern_But_Array.Count; i++)
            {
                Button tmpbut = Pattern_But_Array[i].Pattern_Button_Obj;
                if (tmpbut != null)
                {
                    // Only But_Pattern is compared, so with two entries sharing a code both would
                    // be marked selected.
                    if (Pattern == Pattern_But_Array[i].But_Pattern)
                    {
                        Set_Button_Style(tmpbut, "New_ButPattern_Sel");
                        tmpbut.IsEnabled = false;
                    }
                    else
                    {
                        Set_Button_Style(tmpbut, "New_ButPattern");
                        tmpbut.IsEnabled = true;
                    }
                }                    
            }
        }
        /// <summary>
        /// Chooses which setting panels show for a pattern code, then loads the sliders. The groups
        /// are as follows. Codes 5, 8 and 10 show a greyed, disabled colour grid and no sliders.
        /// Code 1 shows colour and speed. Code 2 shows colour only. The codes listed before case 6
        /// show colour, speed and brightness. The codes from 6 to 33 show a disabled colour grid
        /// with both sliders. Code 32 shows Game_Grid alone. Any other code shows colour and
        /// brightness.
        /// </summary>
        private void Set_Color_SP_Bri_Grid(int Pattern,int Sp_value,int Bri_value,System.Windows.Media.Color Color_value)
        {
            switch (Pattern)
            {
                case 5:
                case 8:
                case 10:
                    Color_Grid.Visibility = System.Windows.Visibility.Visible;
                    Game_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Color_Grid.IsEnabled = false;
                    Color_Grid.Opacity = 0.5;

                    Sp_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Bri_Grid.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case 1:
                    Color_Grid.Visibility = System.Windows.Visibility.Visible;
                    Game_Grid.Visibility = System.Windows.Visibility.Hidden;
                    // The incoming colour is copied without its alpha, so the wheel marker always
                    // uses an opaque colour. This happens only in the branches where the colour
                    // grid is enabled.
                    Set_SEL_Color(System.Windows.Media.Color.FromRgb(Color_value.R, Color_value.G, Color_value.B),true);
                    Color_Grid.IsEnabled = true;
                    Color_Grid.Opacity = 1.0;

                    Sp_Grid.Visibility = System.Windows.Visibility.Visible;
                    Bri_Grid.Visibility = System.Windows.Visibility.Hidden;

                    break;
                case 2:
                    Color_Grid.Visibility = System.Windows.Visibility.Visible;
                    Game_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Set_SEL_Color(System.Windows.Media.Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                    Color_Grid.IsEnabled = true;
                    Color_Grid.Opacity = 1.0;

                    Sp_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Bri_Grid.Visibility = System.Windows.Visibility.Hidden;
                    break;

                case 4:
                case 12:                
                case 21:
                case 11:
                case 13:
                case 14:
                case 15:
                case 17:
                case 20:
                case 25:
                case 27:
                    Color_Grid.Visibility = System.Windows.Visibility.Visible;
                    Game_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Set_SEL_Color(System.Windows.Media.Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                    Color_Grid.IsEnabled = true;
                    Color_Grid.Opacity = 1.0;

                    Sp_Grid.Visibility = System.Windows.Visibility.Visible;
                    Bri_Grid.Visibility = System.Windows.Visibility.Visible;
                    break;

                case 6:
                case 9:
                case 16:
                case 18:
                case 19:
                case 23:
                case 24:
                case 26:
                case 28:
                case 33:
                    Color_Grid.Visibility = System.Windows.Visibility.Visible;
                    Game_Grid.Visibility = System.Windows.Visibility.Hidden;
                    // These patterns keep the colour grid visible but disabled at half opacity,
                    // and Set_SEL_Color is not called. The wheel marker therefore keeps whatever
                    // position it had before.
                    Color_Grid.IsEnabled = false;
                    Color_Grid.Opacity = 0.5;

                    Sp_Grid.Visibility = System.Windows.Visibility.Visible;
                    Bri_Grid.Visibility = System.Windows.Visibility.Visible;
                    break;

                // Only the game pattern hides the colour grid entirely in favour of Game_Grid.
                case 32:
                    Game_Grid.Visibility = System.Windows.Visibility.Visible;
                    Color_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Sp_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Bri_Grid.Visibility = System.Windows.Visibility.Hidden;
                    break;                  
                default:
                    Color_Grid.Visibility = System.Windows.Visibility.Visible;
                    Game_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Set_SEL_Color(System.Windows.Media.Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                    Color_Grid.IsEnabled = true;
                    Color_Grid.Opacity = 1.0;

                    Sp_Grid.Visibility = System.Windows.Visibility.Hidden;
                    Bri_Grid.Visibility = System.Windows.Visibility.Visible;
                    break;


            }
            // The slider values are written in every case, even when the sliders are hidden, so
            // they match Led_Fun when a later pattern shows them.
            Sp_Slider.Value = Sp_value;
            Bri_Slider.Value = Bri_value;
            Setting_Grid.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// The first call creates the Lang object, and later calls only reload its resource file.
        /// </summary>
        private void Set_UI_Lang()
        {
            if (Lang_Obj == null)
            {
                Lang_Obj = new Lang();
            }
            else
            {
                Lang_Obj.Get_Lang_Resource_File();
            }
        }
        private void Set_UI_Color()
        {

        }

        /// <summary>
        /// Paints Ani_Col_Sel by case. Case 0 uses the current easy colour. Case 2 uses Hi_Color.
        /// Case 3 uses a diagonal gradient through CommUI.mColors. Any other value, including the 1
        /// passed by Switch_Mode, falls to Dark_Color.
        /// </summary>
        private void Set_DeviceButton_Color(int Sel)
        {
            switch (Sel)
            {
                case 0:
                    SolidColorBrush tmpsolibrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(Led_Fun.Current_Easy_Color.R, Led_Fun.Current_Easy_Color.G, Led_Fun.Current_Easy_Color.B));
                    Ani_Col_Sel.Background = tmpsolibrush; ;
                    break;
                case 2:
                    tmpsolibrush = new SolidColorBrush(CommUI.Int_To_Color(Hi_Color));
                    Ani_Col_Sel.Background = tmpsolibrush; ;
                    break;
                case 3:
                    LinearGradientBrush tmpbrush = new LinearGradientBrush();
                    tmpbrush.StartPoint = new System.Windows.Point(0.2, 0.2);
                    tmpbrush.EndPoint = new System.Windows.Point(0.9, 0.9);
                    // The stops are spread evenly from 0 to 1. For example, five colours give
                    // offsets 0, 0.25, 0.5, 0.75 and 1.0.
                    double offset = 1.0 / (CommUI.mColors.Length - 1);
                    for (int i = 0; i < CommUI.mColors.Length; i++)
                    {
                        uint tmpColor = CommUI.mColors[i];
                        tmpbrush.GradientStops.Add(new GradientStop(CommUI.Int_To_Color( tmpColor), offset * i));
                    }
                    Ani_Col_Sel.Background = tmpbrush; ;
                    break;
                default:
                    tmpsolibrush = new SolidColorBrush(CommUI.Int_To_Color(Dark_Color));
                    Ani_Col_Sel.Background = tmpsolibrush; ;
                    break;
            }

        }
        /// <summary>
        /// Swaps between the working panel (0) and the wait message (1). The visibility checks skip
        /// assignments that would change nothing. Any other value leaves both grids untouched.
        /// </summary>
        private void Display_Msg(int Sel)
        {
            switch (Sel)
            {
                case 0:
                    if ( Waitmsg_Grid.Visibility != System.Windows.Visibility.Hidden)
                    {
                        Waitmsg_Grid.Visibility = System.Windows.Visibility.Hidden;
                    }
                    if ( Op_Grid.Visibility != System.Windows.Visibility.Visible)
                    {
                        Op_Grid.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;
                case 1:
                    if (Op_Grid.Visibility != System.Windows.Visibility.Hidden)
                    {
                        Op_Grid.Visibility = System.Windows.Visibility.Hidden;
                    }
                    if (Waitmsg_Grid.Visibility != System.Windows.Visibility.Visible)
                    {
                        Waitmsg_Grid.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;
            }
        }
        /// <summary>
        /// Copies the Vis carried by the event args onto the sender element. The casts throw if e
        /// is not UI_Ani.AniEventArges or if the sender is not a UIElement.
        /// </summary>
        private void Ami_Cmp(object sender, EventArgs e)
        {
            UI_Ani.AniEventArges g = (UI_Ani.AniEventArges)e;
            ((UIElement)sender).Visibility = g.Vis;
        }

        

        /// <summary>
        /// Switches between advanced mode (1) and easy mode (0). The wait message is shown first,
        /// and in the shown code it is cleared back to the working panel by
        /// CallBack_Led_Fun_ApplyAdv_Success. A Mode other than 0 or 1 only shows the wait message
        /// and resets the game selection.
        /// </summary>
        private void Switch_Mode(int Mode,string Mode_Title="RGB FUSION")
        {
            Display_Msg(1);

            // Game_Obj is created lazily and its three callbacks are subscribed only at creation,
            // so repeated switches do not subscribe the handlers more than once.
            if (Game_Obj == null)
            {
                Game_Obj = new Game_GSI();
                Game_Obj.CSGO_Fun += CallBack_CSGO_Fun;
                Game_Obj.PCS_Fun += CallBack_PCS_Fun;
                Game_Obj.Game_status_Fun += CallBack_Game_status_Fun;
            }
            // Every switch clears the selected game, whichever mode follows.
            Game_Obj.Game_Select = Game_GSI.Game_Sel.Game_None;

            switch (Mode)
            {
                case 1:
                    {
                        Led_Fun.Current_Mode = 1;
                        Ani_Obj.Stop_Ani();
                        // Only advanced mode uses Mode_Title; easy mode always writes the literal
                        // title.
                        Titile_Text.Text = Mode_Title;
                        Ezmode_Grid.Visibility = System.Windows.Visibility.Hidden;
                        Advmode_Grid.Visibility = System.Windows.Visibility.Visible;
                        Page_Sel_Panel.Visibility = System.Windows.Visibility.Hidden;
                        Setting_Grid.Visibility = System.Windows.Visibility.Hidden;
                        Profile_Grid.Visibility = System.Windows.Visibility.Visible;
                        Adv_Pattern_Grid.Children.Clear();
                        Adv_Pattern_Grid.Visibility = System.Windows.Visibility.Visible;
                        Pattern_Grid.Visibility = System.Windows.Visibility.Hidden;
                        but_cal.Visibility = System.Windows.Visibility.Hidden;
                        but_white.Visibility = System.Windows.Visibility.Hidden;
                        but_apply.Visibility = System.Windows.Visibility.Hidden;
                        but_reset.Visibility = System.Windows.Visibility.Hidden;
                        Cal_grid.Visibility = Visibility.Hidden;
                        Led_Fun.Stop_music_mode();
                        // Area count, profile index and the area and external-LED data are loaded
                        // before the device buttons are built, because those buttons and the
                        // layout below depend on them.
                        Area_num = Led_Fun.Get_MB_Area_number();
                        Set_Need_Save(false);
                        Pro_index =  Led_Fun.Current_Profile;
                        Ini_Area();
                        Ini_Ext_Led();
                        Ini_Profile_Comb();
                        Set_Adv_Device_Button();
                        
                        Add_Device_But_InGrid_Adv(0);
                        Set_DeviceButton_Color(2);
                        Set_Device_Button_Selected();
                        // This indexes Device_But_Array with Select_adv_devcie, so it requires a
                        // valid selection; easy mode sets the selection to -1. An Item_Number of
                        // 999 chooses the MB LED layout, and any other value chooses the per-LED
                        // layout.
                        int Item_num = Device_But_Array[Select_adv_devcie].Item_Number;
                        if (Item_num == 999)
                        {
                            MB_LED_Grid.Visibility = System.Windows.Visibility.Visible;
                            Per_LED_Grid.Visibility = System.Windows.Visibility.Hidden;
                            Set_Adv_MB_Layout();
                        }
                        else
                        {
                            MB_LED_Grid.Visibility = System.Windows.Visibility.Hidden;
                            Per_LED_Grid.Visibility = System.Windows.Visibility.Visible;
                            Set_Adv_Ext_Layout();
                        }
                        Advmode_Fun();
                    }
                    break;
                case 0:
                    {
                        Led_Fun.Current_Mode = 0;
                        Titile_Text.Text = "RGB FUSION";
                        Ezmode_Grid.Visibility = System.Windows.Visibility.Visible;
                        Advmode_Grid.Visibility = System.Windows.Visibility.Hidden;
                        Page_Sel_Panel.Visibility = System.Windows.Visibility.Visible;
                        Profile_Grid.Visibility = Visibility.Hidden;
                        Adv_Pattern_Grid.Children.Clear();
                        Adv_Pattern_Grid.Visibility = System.Windows.Visibility.Hidden;
                        Pattern_Grid.Visibility = System.Windows.Visibility.Visible;
                        but_cal.Visibility = Visibility.Hidden;
                        but_white.Visibility = Visibility.Hidden;
                        but_apply.Visibility = Visibility.Hidden;
                        but_reset.Visibility = Visibility.Hidden;
                        Cal_grid.Visibility = Visibility.Hidden;
                        // The pattern buttons are rebuilt before Set_Patern_But_Status runs,
                        // because that method styles the entries of Pattern_But_Array.
                        Create_Pattern_Button();
                        Add_Devicen_But_InGrid_Easy(0);                        
                        Set_Color_SP_Bri_Grid(Led_Fun.Current_Pattern, Led_Fun.Speed, Led_Fun.Brightness, Led_Fun.Current_Easy_Color);
                        Set_Patern_But_Status(Led_Fun.Current_Pattern);
                        // Setting -1 clears any advanced-mode device selection before the selected
                        // state is redrawn.
                        Select_adv_devcie = -1;
                        Set_Device_Button_Selected();
                        // Patterns 0 and 2 paint the device button with the easy colour. Patterns
                        // 5, 8 and 10 pass 1, which Set_DeviceButton_Color treats as Dark_Color.
                        // Pattern 32 paints the gradient. Every other pattern starts the device
                        // animation instead of a fixed fill.
                        switch (Led_Fun.Current_Pattern)
                        {
                            case 0:
                            case 2:
                                Ani_Obj.Stop_Ani();
                                Set_DeviceButton_Color(0);
                                break;
                            case 5:
                                Ani_Obj.Stop_Ani();
                                Set_DeviceButton_Color(1);
                                break;
                            case 8:
                            case 10:
                                Ani_Obj.Stop_Ani();
                                Set_DeviceButton_Color(1);
                                break;
                            case 32:
                                Ani_Obj.Stop_Ani();
                                Set_DeviceButton_Color(3);
                                break;
                            default:
                                Start_Device_Ani(Led_Fun.Current_Pattern);
                                break;
                        }
                        Ezmode_Fun(Led_Fun.Current_Pattern);
                    }
                    break;
            }
        }
        private void CallBack_Apply_Check_REG_Success()
        {
        }
        /// <summary>
        /// Brings back the working panel through Adapter.Invoke with a SendOrPostCallback; the null
        /// state argument is not read.
        /// </summary>
        private void CallBack_Led_Fun_ApplyAdv_Success()
        {
            Adapter.Invoke(new SendOrPostCallback(delegate (object obj)
            {
                Display_Msg(0);
            }), null);
        }
        private void CallBack_Led_Fun_ApplyEZ_Success()
        {
        }
        
        /// <summary>
        /// Rebuilds the whole UI through Adapter.Invoke once the peripheral scan reports success.
        /// </summary>
        private void CallBack_Led_Fun_Apply_ScanPeriphera_Scuuess()
        {
            Adapter.Invoke(new SendOrPostCallback(delegate (object obj)
            {
                Ini_UI(); 

            }), null);
            
            
        }

        /// <summary>
        /// Builds the colour wheel once. The bitmap size comes from UI_Gdi.Get_Copy_Size applied to
        /// the image's layout size and UI_Gdi.Get_DIP. The result is converted back to an
        /// ImageSource at the layout size, so Color_Wheel_image keeps its declared dimensions.
        /// Later calls do nothing.
        /// </summary>
        private void Ini_Color_Wheel()
        {
            if (Color_wheel_Obj == null)
            {
                System.Drawing.Size tmpsize = UIEffect.UI_Gdi.Get_Copy_Size(new System.Drawing.Size((int )Color_Wheel_image.Width,(int)Color_Wheel_image.Height), UIEffect.UI_Gdi.Get_DIP());
                Color_wheel_Obj = new WPF_Color_wheel(tmpsize.Width, tmpsize.Height);
                Color_Wheel_BMP = Color_wheel_Obj.Whelle_Bmp;
                Color_Wheel_image.Source = UIEffect.UI_Gdi.Bitmap_to_imagesource(Color_Wheel_BMP,(int)Color_Wheel_image.Width, (int)Color_Wheel_image.Height);
            }
        }
        
        /// <summary>
        /// While dragging with the left button held, the colour under the pointer is tracked
        /// continuously. The selection is committed by On_Sel_Color only on button release.
        /// </summary>
        private void Color_Wheel_image_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if ( e.LeftButton == System.Windows.Input.MouseButtonState.Pressed )
            {
                Get_Sel_Color(e.GetPosition(Color_Wheel_image),true);
            }
        }
        private void Color_Wheel_image_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {            
                On_Sel_Color();
        }
        /// <summary>
        /// The wheel decides from the point and the image size whether a colour was hit. On a hit
        /// the marker is shown and the text boxes are refreshed if requested. On a miss the marker
        /// is still moved to the point but hidden, and the displayed values stay as they were.
        /// </summary>
        private void Get_Sel_Color(System.Windows.Point mouse_point,bool Show_Text)
        {
            if (Color_wheel_Obj.Get_Sel_Color(mouse_point, Color_Wheel_image.Width, Color_Wheel_image.Height))
            {
                Set_Sel_Ellipse_Pos(mouse_point,Visibility.Visible);
                if (Show_Text) { Show_Color_HEX(); }            
            }
            else
            {                
                Set_Sel_Ellipse_Pos(mouse_point,Visibility.Hidden);
            }
        }
        /// <summary>
        /// Moves the wheel marker to a colour given from outside, such as pattern data, typed RGB
        /// values or a preset button. The colour is converted to HSL and then back to a point on
        /// the wheel. Nothing happens when it equals the wheel's Selected_Color, and the comparison
        /// includes alpha.
        /// </summary>
        private void Set_SEL_Color(System.Windows.Media.Color Sel_Color,bool Show_text=true)
        {
            System.Drawing.Color target_color = System.Drawing.Color.FromArgb(Sel_Color.A, Sel_Color.R, Sel_Color.G, Sel_Color.B);
            if (Color_wheel_Obj.Selected_Color.Color != target_color)
            {
                Set_Sel_Ellipse_Pos( Color_wheel_Obj.Get_Color_Point(new WPF_Color_wheel.HSLColor(target_color), Color_Wheel_image.Width, Color_Wheel_image.Height) ,Visibility.Visible);
                if (Show_text) { Show_Color_HEX(); }             
            }
        }
        /// <summary>
        /// Centres the marker on the point by subtracting half its size. For example, a 10-wide
        /// ellipse at (50, 40) gets Left 45 and Top 35. Visibility is assigned only when it
        /// changes.
        /// </summary>
        private void Set_Sel_Ellipse_Pos(System.Windows.Point Mouse_point,Visibility Vis)
        {
            Canvas.SetLeft(Sel_Ellipse, Mouse_point.X-( Sel_Ellipse.Width/2 ));
            Canvas.SetTop(Sel_Ellipse, Mouse_point.Y - (Sel_Ellipse.Height/2));
            if (Sel_Ellipse.Visibility != Vis)
            {
                Sel_Ellipse.Visibility = Vis;
            }
        }

        /// <summary>
        /// A single click selects immediately, without waiting for movement.
        /// </summary>
        private void Color_Wheel_image_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {           
            Get_Sel_Color(e.GetPosition( Color_Wheel_image),true);
        } 
        /// <summary>
        /// Mirrors Selected_Color into the R, G and B boxes and a six-digit upper-case hex string.
        /// For example, 255, 128, 0 becomes "FF8000".
        /// </summary>
        private void Show_Color_HEX()
        {
            R_value.Text = Color_wheel_Obj.Selected_Color.Color.R.ToString();
            G_value.Text = Color_wheel_Obj.Selected_Color.Color.G.ToString();
            B_value.Text = Color_wheel_Obj.Selected_Color.Color.B.ToString();
            HEX_value.Text = string.Format("{0:X2}{1:X2}{2:X2}", Color_wheel_Obj.Selected_Color.Color.R, Color_wheel_Obj.Selected_Color.Color.G, Color_wheel_Obj.Selected_Color.Color.B);
        }

        
        /// <summary>
        /// Return applies the typed values. Up and Down step the focused box by one, clamped to the
        /// range 0 to 255. Text that does not parse as an integer ignores Up and Down. For example,
        /// 255 plus Up stays "255", 300 plus Up becomes "255", and 1 plus Down becomes "0".
        /// </summary>
        private void RGB_Input(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                Set_Color_From_Text();
            }
            else
            {
                TextBox targetox = (TextBox)sender;
                int iValue = 0;
                if (Int32.TryParse(targetox.Text, out iValue))
                {
                    if (e.Key == System.Windows.Input.Key.Up)
                    {
                        if ((iValue + 1) < 256)
                        {
                            iValue = iValue + 1;
                            targetox.Text = iValue.ToString();
                        }
                        else
                        {
                            targetox.Text = "255";
                        }
                    }
                    else
                    {
                        if (e.Key == System.Windows.Input.Key.Down)
                        {
                            if ((iValue - 1) > 0)
                            {
                                iValue = iValue - 1;
                                targetox.Text = iValue.ToString();
                            }
                            else
                            {
                                targetox.Text = "0";
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies the three RGB boxes only when all three parse and each is below 256; otherwise
        /// nothing changes. Focus moves to the hex box, and the hex text is written from the typed
        /// numbers.
        /// </summary>
        private void Set_Color_From_Text()
        {
            try
            {
                Int32 iRvalue=0, iGvalue=0, iBvalue=0;
                if (Int32.TryParse(R_value.Text, out iRvalue) && Int32.TryParse(G_value.Text, out iGvalue) && Int32.TryParse(B_value.Text, out iBvalue))
                {
                    if (iRvalue < 256 && iGvalue < 256 && iBvalue < 256)
                    {
                        System.Windows.Media.Color SEL_Color = System.Windows.Media.Color.FromRgb((byte)iRvalue, (byte )iGvalue, (byte )iBvalue);
                        Keyboard.Focus(HEX_value);
                        HEX_value.Text = string.Format("{0:X2}{1:X2}{2:X2}", iRvalue, iGvalue, iBvalue);
                        // Show_text is false so the boxes keep what the user typed instead of
                        // being overwritten from the wheel. On_Sel_Color then commits the colour.
                        Set_SEL_Color(SEL_Color, false);
                        On_Sel_Color();
                    }
                }
            }
            catch(Exception e)
            {

            }
            
        }
        /// <summary>
        /// A preset colour button supplies its own background as the colour. The cast requires that
        /// background to be a SolidColorBrush, or it throws InvalidCastException.
        /// </summary>
        private void F_Color_Click(object sender, RoutedEventArgs e)
        {
            Button tmpbtn = (Button)sender;
            SolidColorBrush tmpColor = (SolidColorBrush)tmpbtn.Background;
            System.Windows.Media.Color Target_color = new System.Windows.Media.Color();
            Target_color = tmpColor.Color;
            Set_SEL_Color(Target_color, true);
            On_Sel_Color();
        }


        /// <summary>
        /// Imports area settings from one picked XML file. Only when Ini_Area accepts the file are
        /// the loaded Area_info written back to the current profile's path, so a rejected file
        /// leaves the profile on disk unchanged.
        /// </summary>
        private void But_Inp_Click(object sender, RoutedEventArgs e)
        {
            List<string> SeletedPath = new List<string>();
            picker.filePicker fp = new picker.filePicker();

            fp.textmode = "true";
            fp.SeletMode = SelectionMode.Single;
            fp.DefaultPath = Environment.CurrentDirectory;
            fp.FileFilter = "*.xml";
            if (fp.ShowDialog() == true)
            {
                SeletedPath = fp.GetSelectedItems();
                if (SeletedPath.Count != 0)
                {                    
                    if (Ini_Area(SeletedPath[0]))
                    {
                        CommUI.Export_to_xml(Area_info, Current_Profile.Profile_Path, Current_Profile.Profile_Name);
                    }
                }
            }
        }
        /// <summary>
        /// Exports two XML files into the chosen folder: Area_info under the entered name, and
        /// ExtArea_info under the same name with an "Ext_" prefix.
        /// </summary>
        private void But_Exp_Click(object sender, RoutedEventArgs e)
        {
            string str_path = "";
            picker.filePicker fp = new picker.filePicker();

            fp.textmode = "false";
            fp.SeletMode = SelectionMode.Single;
            fp.DefaultPath = Environment.CurrentDirectory;
            fp.FileFilter = "*.xml";
            if (fp.ShowDialog() == true)
            {
                // A name that already contains ".xml" anywhere is used as typed, and any other
                // name gets ".xml" appended. For example, "Blue" produces Blue.xml and
                // Ext_Blue.xml.
                if ( fp.SelectedFiles.IndexOf(".xml") != -1 )
                {
                    str_path = fp.SelectFolder + "\\" + fp.SelectedFiles;
                    CommUI.Export_to_xml(Area_info, str_path, Current_Profile.Profile_Name);

                    str_path = fp.SelectFolder + "\\Ext_" + fp.SelectedFiles;
                    CommUI.Export_to_xml(ExtArea_info, str_path, Current_Profile.Profile_Name);
                }
                else
                {
                    str_path = fp.SelectFolder + "\\" + fp.SelectedFiles + ".xml";
                    CommUI.Export_to_xml(Area_info, str_path, Current_Profile.Profile_Name);

                    str_path = fp.SelectFolder + "\\Ext_" + fp.SelectedFiles + ".xml";
                    CommUI.Export_to_xml(ExtArea_info, str_path, Current_Profile.Profile_Name);
                }

            }
        }
    }
}
