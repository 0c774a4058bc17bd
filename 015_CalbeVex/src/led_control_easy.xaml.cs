/*
 * Runs the simple LED pattern screen: each pattern button's Uid is mapped to a pattern number in
 * Led_Fun, and that number drives which button is highlighted, which LedLib2 mode is sent through
 * Easy_mode_Apply, and whether the brightness and speed controls show. Led_Fun is the shared
 * state: Current_Pattern, Current_Easy_Color, Brightness, Speed, Other_Mode and S_Date/E_Date are
 * written here and read back on every refresh. show_Ezmode has to run first, since it fills the
 * texts, button states and time lists that the click handlers rely on. After the device confirms,
 * Led_Fun_ApplyEZ_Success picks which side panel to show. Two events tell the host when an apply
 * starts and ends, and when the side panel opens or closes.
 */
using System;

using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace CalbeVex
{
    public partial class Led_Control_Easy : UserControl
    {
        
        /// <summary>
        /// Raised with Visible when Set_to_Current_mode starts an apply, and with Hidden once
        /// Led_Fun_ApplyEZ_Success has run.
        /// </summary>
        public delegate void Apply_Click_Event(Visibility Show);
        public event Apply_Click_Event On_ApplyBut_Click;

        /// <summary>
        /// Raised with Visible when a side panel opens, and with Hidden when Hidden_Grid is asked
        /// to move panels away.
        /// </summary>
        public delegate void Show_ColorPanle_Event(Visibility Show);
        public event Show_ColorPanle_Event On_Show_ColorPanel;
        
        /// <summary>
        /// Holds the pattern, colour, brightness, speed and time state for this control, and does
        /// the device calls. It is assigned from outside and must be set before show_Ezmode.
        /// </summary>
        public Comm_LED_Fun Led_Fun;
        public Lang Lang_Obj;
        public Led_Control_Easy ( )
        {
            InitializeComponent ( );
        }

        /// <summary>
        /// Highlights button but_pattern_N, where N is But_name_index. An index outside 0 to 9
        /// leaves every button styled as not selected.
        /// </summary>
        private void Set_But_Style (int But_name_index )
        {
            SolidColorBrush TextColor = (SolidColorBrush)this.TryFindResource("Text_Color");
            SolidColorBrush BackColor = (SolidColorBrush)this.TryFindResource("uiBorderBrush");

            // Buttons are looked up by name, so a missing but_pattern_N is skipped rather than
            // failing.
            for ( int i = 0;i < 10;i++ )
            {
                Button But_name =(Button) this.FindName("but_pattern_" + i.ToString());

                if (But_name !=null)
                {
                    if (i == But_name_index)
                    {
                        But_name.Opacity = 1;
                        
                        But_name.Foreground = TextColor;
                        But_name.Background = new SolidColorBrush(Led_Fun.Current_Easy_Color);

                    } else {

                        // Disabled buttons keep their own opacity, so an unsupported pattern does
                        // not brighten to 0.8 when the selection moves away from it.
                        if (But_name.IsEnabled)
                        {
                            But_name.Opacity = 0.8;
                        }
                        But_name.Foreground = BackColor;
                        But_name.Background = new SolidColorBrush(Colors.Gray);
                    }

                }

            }

        }

        /// <summary>
        /// Sends Led_Fun.Current_Pattern to the device as an easy mode and sets the side controls
        /// to match. Set_to_Mcu is passed on to Easy_mode_Apply, and it is false when only the
        /// colour changed.
        /// </summary>
        private void Set_to_Current_mode ( bool Set_to_Mcu )
        {

            // Seeds the colour panel with the current colour and pattern before the mode is
            // applied.
            CommUI.But_class But_Obj = new CommUI.But_class();
            But_Obj.Start_Color = Led_Fun.Current_Easy_Color;
            But_Obj.PatternType = Led_Fun.Current_Pattern;
            On_ApplyBut_Click(Visibility.Visible);
            Color_Panel.Show_Color_Panel(But_Obj);
            // Both controls are hidden first, and each case shows only the ones that apply.
            // Pattern 0 shows brightness, 1 shows speed, and 4 and 11 show both.
            Set_Bri_Ui(Visibility.Hidden);
            Set_Speed_Ui(Visibility.Hidden);
            // Set_Bri and Set_Speed are called with false here, so they only refresh their images
            // from the stored values. They do not resend the level to the device.
            switch (Led_Fun.Current_Pattern)
            {
                case 0:
                    
                    Set_Bri(false);
                    Hidden_Grid(false);
                    Led_Fun.Easy_mode_Apply(LedLib2.LedMode.EM_Off, Led_Fun.Current_Easy_Color, Set_to_Mcu);
                    Set_Bri_Ui(Visibility.Visible);
                    break;
                case 1:
                    
                    Set_Speed(false);
                    Hidden_Grid(false);
                    Led_Fun.Easy_mode_Apply(LedLib2.LedMode.EM_Breath, Led_Fun.Current_Easy_Color, Set_to_Mcu);
                    Set_Speed_Ui(Visibility.Visible);
                    break;
                case 2:
                    Hidden_Grid(false);
                    Led_Fun.Easy_mode_Apply(LedLib2.LedMode.EM_Sta, Led_Fun.Current_Easy_Color, Set_to_Mcu);
                    break;
                // Patterns 3 and 7 have no case body, so no mode is applied and the panels stay as
                // they were. No button maps to either of them in Set_Easy_Mode.
                case 3:
                    break;
                case 4:
                    Set_Bri(false);
                    Set_Speed(false);
                    Hidden_Grid(false);
                    Led_Fun.Easy_mode_Apply(LedLib2.LedMode.EM_Flash, Led_Fun.Current_Easy_Color, Set_to_Mcu);
                    Set_Bri_Ui(Visibility.Visible);
                    Set_Speed_Ui(Visibility.Visible);
                    break;
                case 5:
                    Hidden_Grid(true);
                    Led_Fun.Easy_mode_Apply(LedLib2.LedMode.EM_DFlash, Led_Fun.Current_Easy_Color, Set_to_Mcu);
                    break;
                case 6:
                    Hidden_Grid(true);
                    Led_Fun.Easy_mode_Apply(LedLib2.LedMode.EM_Random, Led_Fun.Current_Easy_Color, Set_to_Mcu);
                    break;
                case 7:
                    break;
                case 8:
                    Hidden_Grid(true);
                    Led_Fun.Easy_mode_Apply(LedLib2.LedMode.EM_Rear, Led_Fun.Current_Easy_Color, Set_to_Mcu);
                    break;
                case 9:
                    Hidden_Grid(true);
                    Led_Fun.Easy_mode_Apply(LedLib2.LedMode.EM_DFlashM, Led_Fun.Current_Easy_Color, Set_to_Mcu);
                    break;
                case 10:
                    Hidden_Grid(false);
                    Led_Fun.Easy_mode_Apply(LedLib2.LedMode.EM_Sleep, Led_Fun.Current_Easy_Color, Set_to_Mcu);
                break;
                case 11:
                    Set_Bri(false);
                    Set_Speed(false);
                    Hidden_Grid(false);
                    Led_Fun.Easy_mode_Apply(LedLib2.LedMode.EM_Other, Led_Fun.Current_Easy_Color, Set_to_Mcu);
                    Set_Bri_Ui(Visibility.Visible);
                    Set_Speed_Ui(Visibility.Visible);
                break;
                default:
                break;
            }


        }
        
        /// <summary>
        /// Enables or disables the pattern buttons from the LEd_Layout support flags, then
        /// highlights the button for Current_Pattern. Buttons 0 and 4 are not changed here.
        /// </summary>
        private void Set_Ezmode_but ( )
        {
           
                
            // Buttons 3 and 8 share the same bAutoSupport flag.
            if (Led_Fun.LEd_Layout.bAutoSupport)
            {
                but_pattern_3.IsEnabled = true;
                but_pattern_8.IsEnabled = true;
            }
            else
            {
                but_pattern_3.IsEnabled = false;
                but_pattern_8.IsEnabled = false;
            }
            
            but_pattern_2.IsEnabled = Led_Fun.LEd_Layout.bBeatSupport;
            but_pattern_1.IsEnabled = Led_Fun.LEd_Layout.bBreathSupport;
            but_pattern_5.IsEnabled = Led_Fun.LEd_Layout.bFlashSupport;
            but_pattern_6.IsEnabled = Led_Fun.LEd_Layout.bRandomSupport;
            but_pattern_7.IsEnabled = Led_Fun.LEd_Layout.bWaveSupport;

            // When button 9 is collapsed, both grids get a 30 left margin to recentre the shorter
            // row. When it is visible, the margins are 0 and 60.
            if (Led_Fun.LEd_Layout.bDFlashSupport)
            {
                but_pattern_9.IsEnabled = Led_Fun.LEd_Layout.bDFlashSupport;
                but_pattern_9.Visibility = Visibility.Visible;

                But_Grid_1.Margin = new Thickness(0, 0, 0, 0);
                But_Grid_2.Margin = new Thickness(60, 0, 0, 0);

            }
            else
            {
                but_pattern_9.IsEnabled = Led_Fun.LEd_Layout.bDFlashSupport;
                but_pattern_9.Visibility = Visibility.Collapsed;

                But_Grid_1.Margin = new Thickness(30, 0, 0, 0);
                But_Grid_2.Margin = new Thickness(30, 0, 0, 0);
            }

            // This is the reverse of the map in Set_Easy_Mode, from pattern to button. For
            // example, pattern 10 maps to button 8 and pattern 0 maps to button 4.
            switch (Led_Fun.Current_Pattern)
            {
                case 0:
                    Set_But_Style(4);
                    break;
                case 1:
                    Set_But_Style(1);
                    break;
                case 2:
                    Set_But_Style(2);
                    break;
                case 3:
                    break;
                case 4:
                    Set_But_Style(5);
                    break;
                case 5:
                    Set_But_Style(6);
                    break;
                case 6:
                    Set_But_Style(7);
                    break;
                case 7:
                    break;
                case 8:
                    Set_But_Style(0);
                    break;
                case 9:
                    Set_But_Style(3);
                    break;
                case 10:
                    Set_But_Style(8);
                break;
                case 11:
                    Set_But_Style(9);
                break;
                default:
                break;
            }


        }
    

        private void but_apply_Click ( object sender, RoutedEventArgs e )
        {

        }

        /// <summary>
        /// Swaps to the other-settings panel: color_sel_grid is hidden at once, then other_grid
        /// fades in if it is not already visible.
        /// </summary>
        private void Show_color_Other_Panel()
        {
            
            if (color_sel_grid.Visibility != Visibility.Hidden)
            {
                CommUI.Animation_Panel_Visibility(color_sel_grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
            }
            
            if ( other_grid.Visibility != Visibility.Visible)
            {
                // Canvas.Left is NaN when it was never set, which also fails this check, so
                // Animation_Panel is called with 570 and 820 before the fade.
                if( (double)other_grid.GetValue(Canvas.LeftProperty) != 820d)
                {
                   CommUI.Animation_Panel(570, 820, other_grid);
                }
                        
                // The visibility change uses a 100 ms span, while the opacity goes from 0 to 1.
                // Set_Other_But then refreshes the selection and its description texts.
                CommUI.Animation_Panel_Visibility(other_grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                CommUI.Animation_Panel_OPacity(0, 1, other_grid);
                Set_Other_But(Led_Fun.Other_Mode);
                On_Show_ColorPanel(Visibility.Visible);
            }
        }

        /// <summary>
        /// Same sequence as Show_color_Other_Panel, with the two grids swapped and no refresh of
        /// the other-mode buttons.
        /// </summary>
        private void Show_color_sel_Panel()
        {
            if (other_grid.Visibility != Visibility.Hidden)
            {
                CommUI.Animation_Panel_Visibility(other_grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
            }

            if (color_sel_grid.Visibility != Visibility.Visible)
            {
                if ((double)color_sel_grid.GetValue(Canvas.LeftProperty) != 820d)
                {
                    CommUI.Animation_Panel(570, 820, color_sel_grid);
                }

                CommUI.Animation_Panel_Visibility(color_sel_grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                CommUI.Animation_Panel_OPacity(0, 1, color_sel_grid);
                
                On_Show_ColorPanel(Visibility.Visible);
            }

        }

        private void Hidden_Color_Sel ()
        {

        }

        private void Hidden_Other ()
        {

        }

        /// <summary>
        /// Hides both side panels at once. The host is only told when Move_panel is true, so
        /// pattern 8 after apply hides them without raising the event.
        /// </summary>
        private void Hidden_Grid (bool Move_panel)
        {
            if (color_sel_grid.Visibility != Visibility.Hidden)
            {
                CommUI.Animation_Panel_Visibility(color_sel_grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
            }

            if (other_grid.Visibility != Visibility.Hidden)
            {
                CommUI.Animation_Panel_Visibility(other_grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
            }

            // When false, On_Show_ColorPanel is not raised and the host keeps its current layout.
            if (Move_panel == true)
            {
                On_Show_ColorPanel(Visibility.Hidden);
            }
            
        }

        /// <summary>
        /// The pattern button's Uid holds its index from 0 to 9. A Uid that does not parse as a
        /// number is ignored.
        /// </summary>
        private void but_Click ( object sender, RoutedEventArgs e )
        {
            Button But_Sel = (Button)sender;
            int But_Index = -1;
            // The parsed index goes to Set_Easy_Mode with Set_to_Mcu true, so a click always sends
            // the mode to the device.
            if ( int.TryParse(But_Sel.Uid, out But_Index) )
            {
                Set_Easy_Mode(But_Index,true);
            }
        }

        /// <summary>
        /// Maps a button index to a pattern number, then refreshes the button styles and applies
        /// the mode. The order matters: Current_Pattern must be set before Set_Ezmode_but and
        /// Set_to_Current_mode read it.
        /// </summary>
        private void Set_Easy_Mode (int Sel,bool Set_to_Mcu)
        {
            // Current_Mode is reset to 0 even when Sel is outside 0 to 9. In that case
            // Current_Pattern keeps its previous value and is applied again.
            Led_Fun.Current_Mode = 0;
            // Button to pattern: 0 to 8, 1 to 1, 2 to 2, 3 to 9, 4 to 0, 5 to 4, 6 to 5, 7 to 6, 8
            // to 10, 9 to 11.
            switch (Sel)
            {
                case 0 :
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

            }
            // Called before the button restyle, because Set_But_Style reads
            // Led_Fun.Current_Easy_Color for the highlighted button.
            CommUI.Set_Easy_Pattern_color_Key(Led_Fun);

            Set_Ezmode_but();
            Set_to_Current_mode(Set_to_Mcu);

        }

        private void but_set_other_Click ( object sender, RoutedEventArgs e )
        {
        }
        
        /// <summary>
        /// Turns a combo item Uid such as "7:30" into a DateTime on today's date. When either part
        /// does not parse, it falls back to DateTime.Now.
        /// </summary>
        private DateTime Get_Time_From_Comb (string Date_Value)
        {
            DateTime Date_Time = DateTime.Now;
            string[] Value = Date_Value.Split(':');
            int Hour,Min;

            // The first two parts are checked as integers before DateTime.Parse sees the whole
            // string.
            if(int.TryParse(Value[0] ,out Hour) && int.TryParse(Value[1],out Min))
            {
                Date_Time = DateTime.Parse(Date_Value);
            }


            return Date_Time;
        }
        private void but_other_Click ( object sender, RoutedEventArgs e )
        {
            Button But_Sel = (Button)sender;
            int But_Index = 0;
            if (int.TryParse(But_Sel.Uid, out But_Index))
            {
                Apply_Other_Moder(But_Index);

            }
        }

        /// <summary>
        /// Reads the start and end combo selections and stores them with the chosen other mode only
        /// if the start comes before the end. It then applies the pattern through Set_Easy_Mode(8),
        /// which maps to pattern 10.
        /// </summary>
        private void Apply_Other_Moder (int Other_Value)
        {
            DateTime sDate = Get_Time_From_Comb(((ComboBoxItem)Day_s_time.SelectedItem).Uid);
            DateTime eDate = Get_Time_From_Comb(((ComboBoxItem)Day_e_time.SelectedItem).Uid);
            // Both times fall on today's date, so this compares clock times only. For example,
            // start 22:00 and end 06:00 is rejected.
            if (sDate < eDate)
            {
                Led_Fun.Other_Mode = Other_Value;
                Set_Other_But(Other_Value);
                Led_Fun.S_Date = sDate;
                Led_Fun.E_Date = eDate;
                // Set_Easy_Mode(8) sets Current_Pattern to 10 again through its map, and it sends
                // the mode with Set_to_Mcu true.
                Led_Fun.Current_Pattern = 10;
                Set_Easy_Mode(8, true);
            }
            else
            {
                // After the message, both lists are rebuilt from the stored S_Date and E_Date,
                // which puts back the last accepted times.
                CommUI.Message_Box( Lang_Obj.Get_Lang_Resource("Err_msg_Time"), 2, null, Lang_Obj.Right_To_Left);
                Set_SDay_Time_ComboBox();
                Set_EDay_Time_ComboBox();

            }             

        }
        
        /// <summary>
        /// Marks the other-mode button whose Uid equals But_Uid by disabling it, and enables every
        /// other button. It also fills the description labels for the selected mode.
        /// </summary>
        private void Set_Other_But (int But_Uid)
        {
            for (int i = 0; i < 9; i++)
            {
                string Check_Uid = "but_other_" + i.ToString();
                Button Check_But = (Button)this.FindName(Check_Uid);
                if (Check_But != null)
                {
                    // Every button found is re-enabled first, so only the matching one ends up
                    // disabled. If no Uid matches, all of them stay enabled.
                    Check_But.IsEnabled = true;
                    int But_Uid_value = -1;
                    if (int.TryParse(Check_But.Uid, out But_Uid_value))
                    {
                        // The match is by Uid, not by the number in the button's name. Resource
                        // keys are built from the name, such as but_other_3_Desp1.
                        if (But_Uid == But_Uid_value)
                        {
                            Check_But.IsEnabled = false;
                            string Check_Uid_Des1 = Check_But.Name + "_Desp1";
                            Other_Desp1.Text = Lang_Obj.Get_Lang_Resource(Check_Uid_Des1);
                            string Check_Uid_Des2 = Check_But.Name + "_Desp2";
                            Other_Desp2.Text = Lang_Obj.Get_Lang_Resource(Check_Uid_Des2);
                            string Check_Uid_Des3 = Check_But.Name + "_Desp3";
                            Other_Desp3.Text = Lang_Obj.Get_Lang_Resource(Check_Uid_Des3);
                            string Check_Uid_Des4 = Check_But.Name + "_Desp4";
                            Other_Desp4.Text = Lang_Obj.Get_Lang_Resource(Check_Uid_Des4);
                            // Modes 1 to 4 and 5 set three colour labels, modes 6 and 8 clear
                            // them, and any other value leaves the previous labels as they were.
                            switch (But_Uid)
                            {
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                    Other_Desp_value1.Text = Lang_Obj.Get_Lang_Resource("Green");
                                    Other_Desp_value2.Text = Lang_Obj.Get_Lang_Resource("Yellow");
                                    Other_Desp_value3.Text = Lang_Obj.Get_Lang_Resource("Orange");
                                    break;
                                case 5:
                                    Other_Desp_value1.Text = Lang_Obj.Get_Lang_Resource("Off");
                                    Other_Desp_value2.Text = Lang_Obj.Get_Lang_Resource("Green");
                                    Other_Desp_value3.Text = Lang_Obj.Get_Lang_Resource("Orange");
                                    break;
                                case 8:
                                    Other_Desp_value1.Text = "";
                                    Other_Desp_value2.Text = "";
                                    Other_Desp_value3.Text = "";
                                    break;
                                case 6:
                                    Other_Desp_value1.Text = "";
                                    Other_Desp_value2.Text = "";
                                    Other_Desp_value3.Text = "";
                                    break;
                                default:
                                    break;
                            }

                        }
                    }
                }
            }
        }

       
        /// <summary>
        /// Adapter is initialised here before the colour panel's OK event is wired.
        /// Led_Fun_ApplyEZ_Success depends on Adapter.Invoke.
        /// </summary>
        private void main_ui_easy_Loaded ( object sender, RoutedEventArgs e )
        {
             
            Adapter.Initialize();

            Color_Panel.On_OKBut_Click += new Color_Sel.But_Click_Event(Color_Panel_On_OKBut_Click);
        }

        /// <summary>
        /// Fills the start-time list and selects the entry matching Led_Fun.S_Date. The handler is
        /// detached meanwhile, so clearing and reselecting do not call Apply_Other_Moder.
        /// </summary>
        private void Set_SDay_Time_ComboBox()
        {

            Day_s_time.SelectionChanged -= new SelectionChangedEventHandler (Day_s_time_SelectionChanged);
            int Hour = 0;
            int Min = 0;
            string Time_Str = "";
            Day_s_time.Items.Clear();
            // Trace of 47 items: 00:00, then 01:00, 01:30, 02:00 and on up to 23:30. Hour steps
            // after each even i and Min becomes 30 after each odd i.
            for (int i = 0; i < 47; i++)
            {
                Time_Str = string.Format("{0:d2}:{1:d2}", Hour, Min);
                ComboBoxItem Item = new ComboBoxItem();
                Item.Content = Time_Str;
                // The Uid is unpadded, such as "1:0", for Get_Time_From_Comb. The Content is
                // padded, such as "01:00", for Get_Reg_Time to match.
                Item.Uid = string.Format("{0:d}:{1:d}", Hour, Min);
                Item.Foreground = this.FindResource("Text_Color") as SolidColorBrush;
                Item.Background = this.FindResource("uiBorderBrush") as SolidColorBrush;
                Day_s_time.Items.Add(Item);
                if (i % 2 == 0)
                {
                    Min = 0;
                    Hour += 1;
                }
                else
                {
                    Min = 30;
                }
            }

            // If S_Date has no matching entry, index 14 is used, which is 07:30 in the list above.
            Day_s_time.SelectedIndex = Get_Reg_Time(Day_s_time, Led_Fun.S_Date, 14);
            Day_s_time.SelectionChanged += new SelectionChangedEventHandler (Day_s_time_SelectionChanged);

        }
        /// <summary>
        /// Same build as the start list. If E_Date has no matching entry, it falls back to index 0,
        /// which is 00:00.
        /// </summary>
        private void Set_EDay_Time_ComboBox()
        {
            Day_e_time.SelectionChanged -= new SelectionChangedEventHandler (Day_e_time_SelectionChanged);
            int Hour = 0;
            int Min = 0;
            string Time_Str = "";
            Day_e_time.Items.Clear();
            for (int i = 0; i < 47; i++)
            {
                Time_Str = string.Format("{0:d2}:{1:d2}", Hour, Min);
                ComboBoxItem Item = new ComboBoxItem();
                Item.Uid = string.Format("{0:d}:{1:d}", Hour, Min);
                Item.Content = Time_Str;
                Item.Foreground = this.FindResource("Text_Color") as SolidColorBrush;
                Item.Background = this.FindResource("uiBorderBrush") as SolidColorBrush; 
                Day_e_time.Items.Add(Item);
                if (i % 2 == 0)
                {
                    Min = 0;
                    Hour += 1;
                }
                else
                {
                    Min = 30;
                }
            }
            Day_e_time.SelectedIndex = Get_Reg_Time(Day_e_time, Led_Fun.E_Date, 0);
            Day_e_time.SelectionChanged += new SelectionChangedEventHandler (Day_e_time_SelectionChanged);
        }

        /// <summary>
        /// Returns the index of the item whose text equals Sel_Time as HH:mm. If nothing matches,
        /// the passed Index is returned unchanged.
        /// </summary>
        private int Get_Reg_Time(ComboBox Time_Obj, DateTime Sel_Time, int  Index)
        {
            string Time_Str = Sel_Time.ToString("HH:mm");
            
            for (int i = 0; i < Time_Obj.Items.Count; i++)
            {
                // This is an exact string compare, so a time such as 07:15 finds no item and the
                // fallback is used.
                if (((ComboBoxItem)Time_Obj.Items[i]).Content.ToString().CompareTo(Time_Str) == 0)
                {
                    Index = i;
                    break;
                }
            }

            return Index;
        }
      
        /// <summary>
        /// Public entry point. Texts come first, then button availability, then the time lists that
        /// Apply_Other_Moder reads, and last the current mode is sent to the device.
        /// </summary>
        public void show_Ezmode()
        {
            Set_Lang();
            Set_Ezmode_but();
            Set_SDay_Time_ComboBox();
            Set_EDay_Time_ComboBox();
            Set_to_Current_mode(true);
            
        }


        /// <summary>
        /// Reads the colour back from Color_Panel instead of using ButParam. It re-applies the
        /// current pattern with Set_to_Mcu false.
        /// </summary>
        private void Color_Panel_On_OKBut_Click ( CommUI.But_class ButParam )
        {
            Led_Fun.Current_Easy_Color = Color_Panel.Color_Sel_OK().Start_Color;
            CommUI.Set_Easy_Pattern_color_Key(Led_Fun); 
            Set_to_Current_mode(false);
        }

        /// <summary>
        /// Creates Lang_Obj when none was assigned, so later resource lookups in this control have
        /// an object to use.
        /// </summary>
        public void Set_Lang()
        {
            if(Lang_Obj == null )
            {
                Lang_Obj = new Lang();
            }
            // Only but_pattern_1 to 9 switch direction, and only to RightToLeft.
            if(Lang_Obj.Right_To_Left)
            {
                but_pattern_1.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                but_pattern_2.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                but_pattern_3.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                but_pattern_4.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                but_pattern_5.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                but_pattern_6.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                but_pattern_7.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                but_pattern_8.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                but_pattern_9.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
             
             
               

            but_pattern_1.Content = Lang_Obj.Get_Lang_Resource("Pattern_Breath");
            but_pattern_1.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_1");
            but_pattern_2.Content = Lang_Obj.Get_Lang_Resource("Pattern_Beat");
            but_pattern_2.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_2");
            but_pattern_3.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            but_pattern_3.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_3");
            but_pattern_4.Content = Lang_Obj.Get_Lang_Resource("Pattern_Still");
            but_pattern_4.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_4");
            but_pattern_5.Content = Lang_Obj.Get_Lang_Resource("Pattern_Flash");
            but_pattern_5.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_5");
            but_pattern_6.Content = Lang_Obj.Get_Lang_Resource("Pattern_Random");
            but_pattern_6.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_6");
            but_pattern_7.Content = Lang_Obj.Get_Lang_Resource("Pattern_Wave");
            but_pattern_7.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_7");
            but_pattern_8.Content = Lang_Obj.Get_Lang_Resource("Pattern_Other");
            but_pattern_8.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_8");
            but_pattern_9.Content = Lang_Obj.Get_Lang_Resource("Pattern_Dflash");
            but_pattern_9.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_5");

            

            but_other_0.Content = Lang_Obj.Get_Lang_Resource("but_other_0");
            but_other_1.Content = Lang_Obj.Get_Lang_Resource("but_other_1");
            but_other_2.Content = Lang_Obj.Get_Lang_Resource("but_other_2");
            but_other_3.Content = Lang_Obj.Get_Lang_Resource("but_other_3");
            but_other_4.Content = Lang_Obj.Get_Lang_Resource("but_other_4");
            but_other_5.Content = Lang_Obj.Get_Lang_Resource("but_other_5");
            but_other_6.Content = Lang_Obj.Get_Lang_Resource("but_other_6");
            but_other_7.Content = Lang_Obj.Get_Lang_Resource("but_other_7");

            Color_Panel.Set_Lang(Lang_Obj);

        }

        /// <summary>
        /// Called after the device accepts an easy mode. The body runs through Adapter.Invoke and
        /// chooses the side panel from the applied pattern.
        /// </summary>
        public void Led_Fun_ApplyEZ_Success()
        {
            Adapter.Invoke(delegate
            {
                        // Patterns 5, 6 and 9 hide the panels and tell the host. Pattern 10 opens
                        // the other panel. Pattern 8 hides without telling. Any other pattern
                        // opens the colour panel only when bAutoSupport is set.
                        switch (Led_Fun.Current_Pattern)
                        { 
                            case 5:
                            case 6:
                            case 9:
                                Hidden_Grid(true);
                                break;
                            case 10:                      
                                Show_color_Other_Panel();
                                break;
                            case 8:
                                Hidden_Grid(false);
                                break;
                            default:
                                if (Led_Fun.LEd_Layout.bAutoSupport == true)
                                {
                                    Show_color_sel_Panel();
                                }
                                else
                                {
                                    Hidden_Grid(true);
                                }
                                break;
                        }
                        // White is enabled only when both layout fields equal 1.
                        if (Led_Fun.LEd_Layout.White_Support == 1 && Led_Fun.LEd_Layout.EWhite == 1)
                        {
                            Led_Fun.Enabled_White(true);
                        }
                        // Closes the apply signal opened by On_ApplyBut_Click(Visible) in
                        // Set_to_Current_mode.
                        On_ApplyBut_Click(Visibility.Hidden);                
            }            
        ,null);
        }

        /// <summary>
        /// Any change to either time list re-applies other mode 8. This means picking a time also
        /// selects that mode.
        /// </summary>
        private void Day_s_time_SelectionChanged ( object sender, SelectionChangedEventArgs e )
        {
            Apply_Other_Moder(8);
        }

        private void Day_e_time_SelectionChanged ( object sender, SelectionChangedEventArgs e )
        {
            Apply_Other_Moder(8);
        }

        /// <summary>
        /// Brightness cycles 0, 1, 2, 3, then back to 0. Set_Bri(true) then sends the new level.
        /// </summary>
        private void Bri_but_Click ( object sender, RoutedEventArgs e )
        {
            if(Led_Fun.Brightness < 3)
            {
                Led_Fun.Brightness++;
                
            }else{
                Led_Fun.Brightness = 0;
                 
            }

             Set_Bri(true);
        }


        /// <summary>
        /// Picks the brightness image from Led_Fun.Brightness. Levels 0 to 3 map to b1 to b4.
        /// </summary>
        private ImageBrush Set_Brightness_Pic()
        {
            // Pack URI into this assembly, so the images must be built as resources of
            // CalbeVex.
            string Value = "pack://application:,,,/CalbeVex;component/" ;
            ImageBrush Img = new ImageBrush();
            switch (Led_Fun.Brightness)
            {
                case 0: 
                    Value += "Image/b1.png"; //Brightness 1
                    break;
                case 1:
                    Value += "Image/b2.png"; //Brightness 2
                    break;
                case 2:
                    Value += "Image/b3.png"; //Brightness 3
                    break;
                // Any value above 3 also shows b4.
                case 3:
                default:
                    Value += "Image/b4.png"; //Brightness 4
                    break;
            }

            Uri uri = new Uri(Value);

            Img.ImageSource = new System.Windows.Media.Imaging.BitmapImage(uri);
            
            return Img;
        }

       /// <summary>
       /// Refreshes the brightness image. The level goes to the device through Set_Brightness only
       /// when Set_to_Mcu is true.
       /// </summary>
       private void Set_Bri(bool Set_to_Mcu)
       {
           CommUI.Set_Easy_Pattern_color_Key(Led_Fun); 
           Bri_but.Background = Set_Brightness_Pic();
           if(Set_to_Mcu)
           {
                Led_Fun.Set_Brightness(Led_Fun.Brightness);
           }
        
       }

       /// <summary>
       /// Speed cycles 0, 1, 2, then back to 0. Set_Speed(true) then sends it to the device.
       /// </summary>
       private void Speed_but_Click ( object sender, RoutedEventArgs e )
       {
           if(Led_Fun.Speed < 2)
           {
               Led_Fun.Speed++;
           }else{
               Led_Fun.Speed = 0;
           }

           Set_Speed(true);
       }

       private void Set_Speed(bool Set_to_Mcu)
       {
           CommUI.Set_Easy_Pattern_color_Key(Led_Fun); 
           Speed_but.Background = Set_Speed_Pic();
           if ( Set_to_Mcu )
           {
                Led_Fun.Set_Speed(Led_Fun.Speed);
           }
        
       }
       /// <summary>
       /// Maps speed 0 to 2 to the images S1 to S3, using the same pack URI base as the brightness
       /// images.
       /// </summary>
       private ImageBrush Set_Speed_Pic()
        {
            string Value = "pack://application:,,,/CalbeVex;component/" ;
            ImageBrush Img = new ImageBrush();
            switch (Led_Fun.Speed)
            {
                case 0: 
                    Value += "Image/S1.png";
                    break;
                case 1:
                    Value += "Image/S2.png";
                    break;
                case 2:
                     Value += "Image/S3.png";
                    break;
                // Any speed outside 0 to 2 shows S2, the middle image.
                default:
                    Value += "Image/S2.png";
                    break;
            }

            Uri uri = new Uri(Value);

            Img.ImageSource = new System.Windows.Media.Imaging.BitmapImage(uri);
            
            return Img;
        }
        
        /// <summary>
        /// Shows or hides the brightness image, label and button together. Set_to_Current_mode
        /// calls it with Hidden first, then Visible for the patterns that use it.
        /// </summary>
        private void Set_Bri_Ui(Visibility Vis)
        {
            Bri_img.Visibility = Vis;
            Bri_Label.Visibility = Vis;
            Bri_but.Visibility = Vis;

        }

        private void Set_Speed_Ui(Visibility Vis)
        {
            Speed_img.Visibility = Vis;
            Speed_Label.Visibility = Vis;
            Speed_but.Visibility = Vis;
        }
    }

}
