/*
 * Localizes the main window and switches it between its display views. Set_Lang reads each caption
 * from a CalbeVex.Lang object and sets the reading direction of the pattern buttons.
 * Set_Ledbar_Show picks a board picture by Led_Fun.LEd_Layout.MB_Layout and hides LED markers by
 * matching the upper-cased board name. The LED array view flows from Show_Array_display to
 * Set_Array_But, which calls Show_Array_Pic, and Show_Array_Pic calls CreateButton.
 * Set_Array_Pic_Pattern then runs, followed by Led_Fun.Array_mode_Apply. Led_Fun.LED_array_Obj is
 * the shared state between these calls, and its Current_Array_Pic is one-based while the picture
 * buttons are zero-based.
 */
using LedLib2;
using System;
using System.IO;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalbeVex;
using System.Windows.Threading;
using System.Windows.Data;
using System.Windows.Markup;
using System.Timers;



namespace SelLedV2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    public partial class MainWindow : Window,IComponentConnector
    {
        /// <summary>
        /// Reloads every caption, tooltip and stored message from the current language, so it can
        /// run again after a language change to re-label a window that is already open.
        /// </summary>
        public void Set_Lang()
        {

            // The first call only creates the Lang object. Later calls reuse it and call
            // Get_Lang_Resource_File to reload the resources before any strings are read.
            if(Lang_Obj == null)
            {
                Lang_Obj = new CalbeVex.Lang();
            }
            else
            {
                this.Lang_Obj.Get_Lang_Resource_File();
            }

            // Only the buttons numbered 0 to 20 and 23 to 27 get a direction here. Every other
            // control keeps the direction it had.
            if (Lang_Obj.Right_To_Left)
            {
                but_pattern_0.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_1.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_2.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_3.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_4.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_5.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_6.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_7.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_8.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_9.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_10.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_11.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_12.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_13.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_14.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_15.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_16.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_17.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_18.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_19.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_20.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_23.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_24.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_25.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_26.FlowDirection = FlowDirection.RightToLeft;
                but_pattern_27.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                but_pattern_0.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_1.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_2.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_3.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_4.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_5.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_6.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_7.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_8.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_9.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_10.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_11.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_12.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_13.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_14.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_15.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_16.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_17.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_18.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_19.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_20.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_23.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_24.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_25.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_26.FlowDirection = FlowDirection.LeftToRight;
                but_pattern_27.FlowDirection = FlowDirection.LeftToRight;
            }


            // Each Get_Lang_Resource key is the name of an entry in the language resources, and
            // its result is assigned straight to the control.
            Pattern_Sel_Label.Content = Lang_Obj.Get_Lang_Resource("Pattern_Sel_Label");
            Pro_Label.Content = Lang_Obj.Get_Lang_Resource("Pro_Label");
            but_reset.Content = Lang_Obj.Get_Lang_Resource("but_reset");
            but_save.Content = Lang_Obj.Get_Lang_Resource("but_save");
            but_export.Content = Lang_Obj.Get_Lang_Resource("but_export");
            but_import.Content = Lang_Obj.Get_Lang_Resource("but_import");

            but_pattern_0.Content = Lang_Obj.Get_Lang_Resource("Pattern_Off");
            but_pattern_1.Content = Lang_Obj.Get_Lang_Resource("Pattern_Breath");
            // This button uses the key "but_other_3_Desp1" rather than a "Pattern_" key, so
            // renaming that resource entry changes this caption.
            but_pattern_2.Content = Lang_Obj.Get_Lang_Resource("but_other_3_Desp1");
            but_pattern_3.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            but_pattern_4.Content = Lang_Obj.Get_Lang_Resource("Pattern_Still");
            but_pattern_5.Content = Lang_Obj.Get_Lang_Resource("Pattern_Flash");
            but_pattern_6.Content = Lang_Obj.Get_Lang_Resource("Pattern_Customized");
            but_pattern_7.Content = Lang_Obj.Get_Lang_Resource("Pattern_Dflash");
            but_pattern_17.Content = Lang_Obj.Get_Lang_Resource("Pattern_Digital");


            Pattern_Dig_Label.Content = Lang_Obj.Get_Lang_Resource("Pattern_Dig_Label");





            // Each Pattern_but_n gets a caption and a tooltip. The tooltip key is "but_pattern_"
            // plus a number, taken from the second call of each pair.
            Pattern_but_1.Content = Lang_Obj.Get_Lang_Resource("Pattern_Breath");
            Pattern_but_1.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_1");
            Pattern_but_2.Content = Lang_Obj.Get_Lang_Resource("Pattern_Beat");
            Pattern_but_2.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_2");
            Pattern_but_3.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            Pattern_but_3.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_3");
            Pattern_but_4.Content = Lang_Obj.Get_Lang_Resource("Pattern_Still");
            Pattern_but_4.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_4");
            Pattern_but_5.Content = Lang_Obj.Get_Lang_Resource("Pattern_Flash");
            Pattern_but_5.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_5");
            Pattern_but_6.Content = Lang_Obj.Get_Lang_Resource("Pattern_Random");
            Pattern_but_6.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_6");
            Pattern_but_7.Content = Lang_Obj.Get_Lang_Resource("Pattern_Wave");
            Pattern_but_7.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_7");
            Pattern_but_8.Content = Lang_Obj.Get_Lang_Resource("Pattern_Dflash");
            // Pattern_but_8 shares the "but_pattern_5" tooltip with Pattern_but_5, and
            // Pattern_but_9 below shares "but_pattern_3" with Pattern_but_3.
            Pattern_but_8.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_5");
            Pattern_but_9.Content = Lang_Obj.Get_Lang_Resource("Pattern_Demo");
            Pattern_but_9.ToolTip = Lang_Obj.Get_Lang_Resource("but_pattern_3");

            Color_Label.Content = Lang_Obj.Get_Lang_Resource("Color");
            Fav_Label.Content = Lang_Obj.Get_Lang_Resource("Favorite");
            Speed_Label.Content = Lang_Obj.Get_Lang_Resource("Speed");
            Bri_Label.Content = Lang_Obj.Get_Lang_Resource("Brightness");
            wait_msg.Content = Lang_Obj.Get_Lang_Resource("Wait_msg");

            Menu_But_0.Content = Lang_Obj.Get_Lang_Resource("Basic");
            Menu_But_1.Content = Lang_Obj.Get_Lang_Resource("Pattern_Other");
            Menu_But_2.Content = Lang_Obj.Get_Lang_Resource("Advanced");


            Show_Time_Label.Content = Lang_Obj.Get_Lang_Resource("Show_Time_Label");
            TransitionsTeime_Label.Content = Lang_Obj.Get_Lang_Resource("TransitionsTeime_Label");
            Scenes_Label.Content = Lang_Obj.Get_Lang_Resource("Scenes");


            B_Still.Content = Lang_Obj.Get_Lang_Resource("Pattern_Still");
            B_Breath.Content = Lang_Obj.Get_Lang_Resource("Pattern_Breath");
            B_Flash.Content = Lang_Obj.Get_Lang_Resource("Pattern_Flash");
            Strip_bar_Label.Content = Lang_Obj.Get_Lang_Resource("Strip_bar_Label");
            But_Cal.Content = Lang_Obj.Get_Lang_Resource("But_Cal");
            But_White.Content = Lang_Obj.Get_Lang_Resource("But_White");


            but_other_0.Content = Lang_Obj.Get_Lang_Resource("but_other_0");
            but_other_1.Content = Lang_Obj.Get_Lang_Resource("but_other_1");
            but_other_2.Content = Lang_Obj.Get_Lang_Resource("but_other_2");

            but_other_4.Content = Lang_Obj.Get_Lang_Resource("but_other_4");

            but_other_6.Content = Lang_Obj.Get_Lang_Resource("but_other_6");
            but_other_7.Content = Lang_Obj.Get_Lang_Resource("but_other_7");

            // These two strings are kept in fields rather than put on controls. They must be
            // refreshed here, or later import and save errors would show the previous language.
            Err_msg_import = Lang_Obj.Get_Lang_Resource("Err_msg_import");
            Err_msg_save = Lang_Obj.Get_Lang_Resource("Err_msg_save");

            But_MBLED.Content = Lang_Obj.Get_Lang_Resource("But_MBLED");
            But_ExtLED.Content = Lang_Obj.Get_Lang_Resource("But_ExtLED");
            but_pattern_23.Content = Lang_Obj.Get_Lang_Resource("Pattern_DDR1");
            but_pattern_24.Content = Lang_Obj.Get_Lang_Resource("Pattern_DDR2");
            but_pattern_25.Content = Lang_Obj.Get_Lang_Resource("Pattern_DDR3");
            but_pattern_26.Content = Lang_Obj.Get_Lang_Resource("Pattern_DDR4");
            but_pattern_27.Content = Lang_Obj.Get_Lang_Resource("Pattern_DDR5");











            // Passes the same Lang object to the script bar so its text follows the same language
            // and direction.
            Script_Bar_Control.Set_Lang(Lang_Obj);
        }

        public void Hidden_Color_Bar()
        {
        }


        /// <summary>
        /// Builds a pack URI under the Image folder of the SelLedV2 assembly from the given file
        /// name. If loading throws, the exception is dropped and mb_Image keeps its previous
        /// Source.
        /// </summary>
        void Set_MB_Image(string Image_uri)
        {
            try
            {
                string uri = "pack://application:,,,/SelLedV2;component/Image/" + Image_uri;
                mb_Image.Source = new BitmapImage(new Uri(uri));

            }
            catch (Exception )
            {
            }

        }

        /// <summary>
        /// Shows the board picture and LED markers that match the detected board.
        /// </summary>
        void Set_Ledbar_Show()
        {

            // The name is upper-cased so the upper-case model substrings below match whatever
            // casing MB_name.Text has.
            string mb_name = MB_name.Text.ToUpper();
            // Only layouts 0 and 3 change the picture and move the markers, and both use the same
            // marker positions. Any other value leaves the picture and the positions as they were.
            switch (Led_Fun.LEd_Layout.MB_Layout)
            {

                case 0:
                    Set_MB_Image("mb2m.png");
                    Set_Area2_Ledbar_Pos();
                    break;
                case 3:
                    Set_MB_Image("mb2x.png");
                    Set_Area2_Ledbar_Pos();
                    break;
            }


            // The name checks apply only when Area_num is 2, and they are tested in order so the
            // first matching substring wins. Nothing in this method sets a marker back to Visible,
            // so a marker collapsed here stays collapsed for later calls.
            if (Area_num == 2)
            {

                // IndexOf returning anything but -1 means the model text appears anywhere in the
                // name. For example, "GA-Z270X-GAMING SOC" matches this branch.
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

                }
                else if (mb_name.IndexOf("Z270N-GAMING 5") != -1)
                {
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                    Area2_0_2_LED.Visibility = Visibility.Collapsed;
                }
                else if (mb_name.IndexOf("AB350-GAMING 3") != -1)
                {
                    Area2_0.Visibility = Visibility.Collapsed;
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = Visibility.Collapsed;
                }
                else if (mb_name.IndexOf("AB350N-GAMING WIFI") != -1)
                {
                    Area2_0.Visibility = Visibility.Collapsed;
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                    Area2_0_2_LED.Visibility = Visibility.Collapsed;

                    Area2_0_4_LED.Visibility = Visibility.Collapsed;
                    Area2_0_5_LED.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // A name that matches none of the listed models hides Area2_0 and markers 1 to
                    // 4, leaving Area2_0_5_LED and Area2_1 as they were.
                    Area2_0.Visibility = Visibility.Collapsed;
                    Area2_0_1_LED.Visibility = Visibility.Collapsed;
                    Area2_0_2_LED.Visibility = Visibility.Collapsed;
                    Area2_0_3_LED.Visibility = Visibility.Collapsed;
                    Area2_0_4_LED.Visibility = Visibility.Collapsed;
                }

            }

        }

        /// <summary>
        /// Places the second-area markers at fixed canvas coordinates. These are absolute values
        /// that fit the two board pictures chosen in Set_Ledbar_Show.
        /// </summary>
        private void Set_Area2_Ledbar_Pos()
        {



            Area2_0.SetValue(Canvas.TopProperty, 120d);
            Area2_0.SetValue(Canvas.LeftProperty, 250d);
            Area2_0_1_LED.SetValue(Canvas.TopProperty, 120d);
            Area2_0_1_LED.SetValue(Canvas.LeftProperty, 380d);
            Area2_0_2_LED.SetValue(Canvas.TopProperty, 90d);
            Area2_0_2_LED.SetValue(Canvas.LeftProperty, 300d);
            Area2_0_3_LED.SetValue(Canvas.TopProperty, 246d);
            Area2_0_3_LED.SetValue(Canvas.LeftProperty, 350d);
            Area2_0_4_LED.SetValue(Canvas.TopProperty, 270d);
            Area2_0_4_LED.SetValue(Canvas.LeftProperty, 200d);
            Area2_0_5_LED.SetValue(Canvas.TopProperty, 250d);
            Area2_0_5_LED.SetValue(Canvas.LeftProperty, 155d);
            Area2_1.SetValue(Canvas.TopProperty, 375d);
            Area2_1.SetValue(Canvas.LeftProperty, 150d);

        }



        /// <summary>
        /// Switches to the Int_Mode_Grid view, fades it in, and then loads the start and end
        /// day-time lists and the saved other mode.
        /// </summary>
        private void Show_Intelligent()
        {
            // A left offset of 760 marks Color_Pattern_Grid as already parked. If it is not there,
            // it and Color_BG_Grid are hidden with a zero-length animation before the grid is
            // moved to 760,180, so the move is not seen.
            if (Canvas.GetLeft(Color_Pattern_Grid) != 760.0)
            {
                CommUI.Animation_Panel_Visibility(Color_Pattern_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
                CommUI.Animation_Panel_Visibility(Color_BG_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 0));
                Canvas.SetLeft(Color_Pattern_Grid, 760);
                Canvas.SetTop(Color_Pattern_Grid, 180);
            }
            else if (Color_Pattern_Grid.Visibility == Visibility.Visible)
            {
                // When the grid is already parked and showing, it fades out over 100 ms instead.
                CommUI.Animation_Panel_Visibility(Color_Pattern_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));

            }
            // All mode grids are set in one pass so that exactly one mode panel, Int_Mode_Grid, is
            // left visible after this block.
            CommUI.Animation_Panel_Visibility(Ez_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));

            CommUI.Animation_Panel_Visibility(Int_Mode_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
            CommUI.Animation_Panel_Visibility(Adv_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            CommUI.Animation_Panel_Visibility(Array_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));

            // Opacity runs from 0 to 1, so the panel fades in even if an earlier fade left it
            // transparent.
            CommUI.Animation_Panel_OPacity(0, 1, Int_Mode_Grid);

            // The two day-time combo boxes are filled before Apply_Other_Moder runs with
            // Led_Fun.Other_Mode.
            Set_SDay_Time_ComboBox();
            Set_EDay_Time_ComboBox();
            Apply_Other_Moder(Led_Fun.Other_Mode);







        }

        /// <summary>
        /// Opens the LED array view, parks and shows the color picker, restores the stored colors
        /// and sliders, and reselects the stored picture.
        /// </summary>
        private void Show_Array_display()
        {

            // The mode is set to 2 before anything else, so code that checks Current_Mode sees the
            // array view while the panels are still changing.
            Led_Fun.Current_Mode = 2;
            Display_Msg(1);
            // This is the same 760 check as in Show_Intelligent. Here the grid is moved and then
            // shown rather than hidden.
            if (Canvas.GetLeft(Color_Pattern_Grid) != 760)
            {
               

                // The background grid is faded out only when it is not already hidden.
                if (this.Color_BG_Grid.Visibility != System.Windows.Visibility.Hidden)
                {
                    CommUI.Animation_Panel_Visibility(Color_BG_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    CommUI.Animation_Panel_OPacity(1, 0, Color_BG_Grid);
                }
                
                
                // Opacity is set to 0 before the move, so the grid fades in from transparent at
                // its new spot.
                CommUI.Animation_Panel_OPacity(1, 0, Color_Pattern_Grid);
                Canvas.SetTop(Color_Pattern_Grid, 180);
                Canvas.SetLeft(Color_Pattern_Grid, 760);
                CommUI.Animation_Panel_Visibility(Color_Pattern_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                CommUI.Animation_Panel_OPacity(0, 1, Color_Pattern_Grid);
            }
            else if (Color_Pattern_Grid.Visibility == Visibility.Hidden)
            {
                CommUI.Animation_Panel_Visibility(Color_Pattern_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
            }



            CommUI.Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));

            CommUI.Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));

            CommUI.Animation_Panel_Visibility(Ez_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));

            CommUI.Animation_Panel_Visibility(Int_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            CommUI.Animation_Panel_Visibility(Adv_Mode_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
            CommUI.Animation_Panel_Visibility(Array_Mode_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));



            CommUI.Animation_Panel_OPacity(0, 1, Array_Mode_Grid);
            // The stored BR and FR integers become the button backgrounds. CreateButton binds
            // every cell to these Background properties, so recoloring either button recolors all
            // cells.
            Br_But.Background = new SolidColorBrush(CommUI.Int_To_Color(Led_Fun.LED_array_Obj.BR));



            Fr_But.Background = new SolidColorBrush(CommUI.Int_To_Color(Led_Fun.LED_array_Obj.FR));

            // Uid 1 selects the foreground button, which also loads its color into the picker.
            Set_Array_Color_Button(1);

            Bri_Slider.Value = Led_Fun.LED_array_Obj.Array_Bri;
            Sp_Slider.Value = Led_Fun.LED_array_Obj.Array_Spd;
            // Current_Array_Pic is one-based and the buttons are zero-based. A stored 3 selects
            // But_Array_2, which is the _619 pattern, and a stored 0 gives -1, which Set_Array_But
            // treats as 0.
            Set_Array_But(Led_Fun.LED_array_Obj.Current_Array_Pic - 1);
        }




        /// <summary>
        /// Maps a zero-based picture index to an IT8295 array pattern, builds its grid, and stores
        /// the one-based number. For example, Uid 4 gives _224 and stores 5, and any Uid outside 0
        /// to 6 does nothing.
        /// </summary>
        private void Show_Array_Pic(int Uid)
        {
            switch (Uid)
            {
                case 0:
                    this.CreateButton(Led_Fun.LED_array_Obj.Get_Array_Data(LedLib2.IT8295.ArrayPattern.RGB));
                    Led_Fun.LED_array_Obj.Current_Array_Pic = 1;
                    break;
                case 1:
                    this.CreateButton(Led_Fun.LED_array_Obj.Get_Array_Data(LedLib2.IT8295.ArrayPattern.Super_RGB));
                    Led_Fun.LED_array_Obj.Current_Array_Pic = 2;
                    break;
                case 2:
                    this.CreateButton(Led_Fun.LED_array_Obj.Get_Array_Data(LedLib2.IT8295.ArrayPattern._619));
                    Led_Fun.LED_array_Obj.Current_Array_Pic = 3;
                    break;
                case 3:
                    this.CreateButton(Led_Fun.LED_array_Obj.Get_Array_Data(LedLib2.IT8295.ArrayPattern._168));
                    Led_Fun.LED_array_Obj.Current_Array_Pic = 4;
                    break;

                case 4:
                    this.CreateButton(Led_Fun.LED_array_Obj.Get_Array_Data(LedLib2.IT8295.ArrayPattern._224));
                    Led_Fun.LED_array_Obj.Current_Array_Pic = 5;
                    break;

                case 5:
                    this.CreateButton(Led_Fun.LED_array_Obj.Get_Array_Data(LedLib2.IT8295.ArrayPattern._42));
                    Led_Fun.LED_array_Obj.Current_Array_Pic = 6;
                    break;

                case 6:
                    this.CreateButton(Led_Fun.LED_array_Obj.Get_Array_Data(LedLib2.IT8295.ArrayPattern._63));
                    Led_Fun.LED_array_Obj.Current_Array_Pic = 7;
                    break;
            }
        }

        /// <summary>
        /// Stores the array effect and shows its controls. Button 0, 1 or 2 is brightened to 1 and
        /// the others are dimmed to 0.7.
        /// </summary>
        private void Set_Array_Pic_Pattern(int Pattern)
        {
            // The value is stored before the switch, so only the default case can override it. An
            // unknown pattern such as 7 is first stored as 7 and then reset to 1.
            Led_Fun.LED_array_Obj.Array_Pattern = Pattern;
            // Button 2 is re-enabled on every call because cases 4 and 5 disable it. Those two
            // cases never set its opacity, so it keeps whatever opacity it had.
            Array_Pattern_but_2.IsEnabled = true;
            Color_Grid.Visibility = Visibility.Visible;
            Color_Sel_Canvas.IsEnabled = true;
            switch (Pattern)
            {
                case 3:
                    this.Array_Pattern_but_0.Opacity = 0.7;
                    this.Array_Pattern_but_1.Opacity = 0.7;
                    this.Array_Pattern_but_2.Opacity = 1;
                    // Bri_Grid is shown for every pattern. SP_Grid is hidden for patterns 1 and 3
                    // and for the default case, and shown for patterns 2, 4 and 5.
                    this.Bri_Grid.Visibility = Visibility.Visible;
                    this.SP_Grid.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    this.Array_Pattern_but_0.Opacity = 0.7;
                    this.Array_Pattern_but_1.Opacity = 1;
                    this.Array_Pattern_but_2.Opacity = 0.7;
                    this.Bri_Grid.Visibility = Visibility.Visible;
                    this.SP_Grid.Visibility = Visibility.Visible;
                    break;
                case 4:
                    this.Array_Pattern_but_0.Opacity = 1;
                    this.Array_Pattern_but_1.Opacity = 0.7;
                    this.Array_Pattern_but_2.IsEnabled = false;
                    this.Bri_Grid.Visibility = Visibility.Visible;
                    this.SP_Grid.Visibility = Visibility.Visible;
                    break;
                case 5:
                    this.Array_Pattern_but_0.Opacity = 0.7;
                    this.Array_Pattern_but_1.Opacity = 1;
                    this.Array_Pattern_but_2.IsEnabled = false;
                    this.Bri_Grid.Visibility = Visibility.Visible;
                    this.SP_Grid.Visibility = Visibility.Visible;
                    break;
                case 1:
                    this.Array_Pattern_but_0.Opacity = 1;
                    this.Array_Pattern_but_1.Opacity = 0.7;
                    this.Array_Pattern_but_2.Opacity = 0.7;
                    this.Bri_Grid.Visibility = Visibility.Visible;
                    this.SP_Grid.Visibility = Visibility.Hidden;
                    break;
                default:
                    this.Array_Pattern_but_0.Opacity = 1;
                    this.Array_Pattern_but_1.Opacity = 0.7;
                    this.Array_Pattern_but_2.Opacity = 0.7;
                    Led_Fun.LED_array_Obj.Array_Pattern = 1;
                    this.Bri_Grid.Visibility = Visibility.Visible;
                    this.SP_Grid.Visibility = Visibility.Hidden;
                    break;
            }
        }




        /// <summary>
        /// Selects picture button Uid as in a radio group: the chosen button is disabled and the
        /// others are enabled. It then draws that picture, settles a pattern that fits it, and
        /// applies the result through Led_Fun.Array_mode_Apply.
        /// </summary>
        private void Set_Array_But(int Uid)
        {
            string button_name;
            Display_Msg(1);
            // -1 comes from a stored picture number of 0 in Show_Array_display and falls back to
            // the first picture.
            if (Uid == -1)
            {
                Uid = 0;
            }
            bool EN = false;
            // Buttons But_Array_0 to But_Array_6 are looked up by name. A name FindName cannot
            // resolve is skipped, and a Uid outside 0 to 6 selects nothing and applies nothing.
            for (int i = 0; i <= 6; i++)
            {
                button_name = "But_Array_" + i.ToString();
                Button but_array = (Button)this.FindName(button_name);

                if (but_array != null)
                {
                    if (i == Uid)
                    {
                        EN = false;
                        but_array.IsEnabled = EN;
                        Show_Array_Pic(Uid);
                        // Picture 6 (_63) only takes patterns 4 or 5, and the other pictures only
                        // take patterns other than 4 and 5. For example, choosing picture 2 while
                        // the pattern is 5 resets it to 1, and choosing picture 6 while it is 2
                        // forces 4.
                        if (Uid == 6)
                        {
                            if (Led_Fun.LED_array_Obj.Array_Pattern != 4 && Led_Fun.LED_array_Obj.Array_Pattern != 5)
                            {

                                Led_Fun.LED_array_Obj.Array_Pattern = 4;
                            }
                        }
                        else
                        {
                            if (Led_Fun.LED_array_Obj.Array_Pattern == 4 || Led_Fun.LED_array_Obj.Array_Pattern == 5)
                            {

                                Led_Fun.LED_array_Obj.Array_Pattern = 1;
                            }


                        }
                        // The controls are updated for the settled pattern before the array
                        // settings are applied through Led_Fun.
                        Set_Array_Pic_Pattern(Led_Fun.LED_array_Obj.Array_Pattern);
                        Led_Fun.Array_mode_Apply();
                    }
                    else
                    {
                        but_array.IsEnabled = true;
                    }

                }
            }
        }


        private void Array_Sel_Mouse_Over(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds Array_led_Canvas as a grid of disabled toggle buttons that preview the picture.
        /// Checked cells take the foreground color and unchecked cells take the background color
        /// through bindings to Fr_But and Br_But.
        /// </summary>
        private void CreateButton(Array_info Array_info_data)
        {

            int cols, rows;
            double x1 = 0, y1 = 0;
            int get_column;
            // This returns early if the canvas does not exist yet, which can happen during window
            // construction.
            if (Array_led_Canvas == null)
            {
                return;
            }
            // The bindings use element names, so all cells follow later Background changes on
            // Fr_But and Br_But without being rebuilt.
            Binding fr_bind = new Binding();
            fr_bind.ElementName = "Fr_But";
            fr_bind.Path = new PropertyPath("Background");
            Binding bg_bind = new Binding();
            bg_bind.ElementName = "Br_But";
            bg_bind.Path = new PropertyPath("Background");
            // Old cells are removed first so a new picture never overlays the previous one.
            this.Array_led_Canvas.Children.Clear();
            cols = Array_info_data.Col;
            rows = Array_info_data.Row;
            // Cells are square, and their size is the canvas width divided by the column count.
            // For example, an ActualWidth of 420 with 7 columns gives 60 by 60 cells, and the
            // height is not checked.
            x1 = y1 =this.Array_led_Canvas.ActualWidth / cols;
            get_column = 0;
            for (int b1 = 0; b1 < rows; b1++) //Row
            {
                // Row strings are read from index 1 onward, so Array_str[0] is not used as a row.
                // Each row is a comma-separated list where "1" means lit.
                string row_str = Array_info_data.Array_str[b1 + 1];
                string[] row_str_sp = row_str.Split(new char[] { ','});
                for (int b2 = 0; b2 < cols; b2++) //column
                {
                    ToggleButton temp_but = new System.Windows.Controls.Primitives.ToggleButton();
                    temp_but.Width = x1;
                    temp_but.Height = y1;
                    ToggleButton _b1 = temp_but;
                    // Top uses x1 and left uses y1. This works only because the two are equal.
                    Canvas.SetTop(_b1, (double)(b1 * x1));
                    Canvas.SetLeft(_b1, (double)(b2 * y1));
                    Style tg_style = this.FindResource("OnOffToggleImageStyle") as Style;
                    _b1.Style = tg_style;
                    // Uid is a running index in row-major order. With 7 columns, the cell in row
                    // 2, column 3 gets Uid 17.
                    _b1.Uid = get_column.ToString();
                    get_column++;
                    _b1.SetBinding(ToggleButton.ForegroundProperty, fr_bind);
                    _b1.SetBinding(ToggleButton.BackgroundProperty, bg_bind);
                    // Only the exact text "1" checks a cell. Any other field, including one with
                    // spaces, leaves it unchecked.
                    if (row_str_sp[b2].CompareTo("1") == 0)
                    {
                        _b1.IsChecked = true;
                    }
                    else
                    {
                        _b1.IsChecked = false;
                    }
                    // Cells are disabled so the preview cannot be toggled by the user.
                    _b1.IsEnabled = false;
                    this.Array_led_Canvas.Children.Add(_b1);
                }
            }
            // The label reads columns, then "X", then rows. A 7-column, 6-row picture shows "7X6".
            Array_name.Text = Array_info_data.Col.ToString() + "X" + Array_info_data.Row.ToString();

        }

        void Set_Array_Color()
        {
        }



        /// <summary>
        /// Uid 0 selects the background button and Uid 1 selects the foreground button. The
        /// selected button gets the Text_Color border, the other gets BorderBG, and the picker
        /// loads the selected color.
        /// </summary>
        private void Set_Array_Color_Button(int Uid)
        {
            switch (Uid)
            {
                case 0:
                    Fr_But.BorderBrush = (SolidColorBrush)this.FindResource("BorderBG");
                    Br_But.BorderBrush = (SolidColorBrush)this.FindResource("Text_Color");
                    Fr_But.IsChecked = false;
                    Br_But.IsChecked = true;
                    // The cast requires the button's Background to be a SolidColorBrush, which
                    // Show_Array_display sets before it calls this method.
                    Set_SEL_Color(((SolidColorBrush)Br_But.Background).Color, true); 
                    break;
                case 1:
                    Fr_But.BorderBrush = (SolidColorBrush)this.FindResource("Text_Color");
                    Br_But.BorderBrush = (SolidColorBrush)this.FindResource("BorderBG");
                    Set_SEL_Color(((SolidColorBrush)Fr_But.Background).Color, true);
                    Fr_But.IsChecked = true;
                    Br_But.IsChecked = false;
                    break;
            }
        }
    }
}
