/*
 * Wires the main window's named controls to their event handlers in one pass, so the handlers in
 * this partial class receive the window's lifecycle, title, menu, pattern, area, colour and slider
 * events. Many buttons are grouped into arrays that share one handler, which then has only the
 * sender to tell them apart. Every hookup uses +=, so a second call would subscribe each handler
 * again and it would then run twice per event. All these fields must be non-null when this runs,
 * or the first += on a null one throws a NullReferenceException.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using CalbeVex;
using System.Windows.Media.Effects;


namespace SelLedV2
{
    public partial class MainWindow : Window
    {
        // Hooks the named elements of the window layout to their handlers.
        private void Attach_Layout_Handlers()
        {
            // These must be attached before the window loads; if this ran after Loaded had been
            // raised, Window_Loaded would not run for that load.
            window.Loaded += Window_Loaded;
            window.Closed += window_Closed;
            // Closing is raised before the window closes and can still be cancelled through its
            // CancelEventArgs, while Closed is raised only afterwards.
            window.Closing += window_Closing;

            // Four elements share one left-press handler, so a press on the title border, either
            // logo or the wait-message grid reaches the same code.
            Title_Border.MouseLeftButtonDown += Title_Border_MouseLeftButtonDown;
            LED_Logo.MouseLeftButtonDown += Title_Border_MouseLeftButtonDown;
            RGB_Logo.MouseLeftButtonDown += Title_Border_MouseLeftButtonDown;
            Waitmsg_Grid.MouseLeftButtonDown += Title_Border_MouseLeftButtonDown;

            // The exit button has two paths: a normal click goes to But_exit_Click, while
            // releasing the right mouse button over it goes to Real_Exit instead.
            but_exit.Click += But_exit_Click;
            but_exit.MouseRightButtonUp += Real_Exit;
            but_config.Click += But_config_Click;
            But_Off.Click += But_Off_Click;

            // The four menu buttons share But_Menu_Click and are told apart by the sender.
            foreach (Button b in new Button[] { Menu_But_0, Menu_But_1, Menu_But_2, Menu_But_3 })
                b.Click += But_Menu_Click;

            // Each of the nine pattern buttons gets hover enter and leave handlers as well as
            // Ezmode_But_Click.
            foreach (Button b in new Button[] { Pattern_but_1, Pattern_but_2, Pattern_but_3, Pattern_but_4, Pattern_but_5,
                                                Pattern_but_6, Pattern_but_7, Pattern_but_8, Pattern_but_9 })
            {
                b.MouseEnter += But_mouse_Enter;
                b.MouseLeave += But_mouse_Leave;
                b.Click += Ezmode_But_Click;
            }

            // but_other_3 and but_other_5 are not in this list, so this method attaches no click
            // handler to them.
            foreach (Button b in new Button[] { but_other_0, but_other_1, but_other_2, but_other_4, but_other_6, but_other_7 })
                b.Click += but_other_Click;

            // Start and end selections are reported to separate handlers.
            Day_s_time.SelectionChanged += Day_s_time_SelectionChanged;
            Day_e_time.SelectionChanged += Day_e_time_SelectionChanged;

            // The two LED source buttons each have their own click handler.
            But_MBLED.Click += But_MBLED_Click;
            But_ExtLED.Click += But_ExtLED_Click;

            // All nine Ext_ buttons share Ext_Ledbut_Click and are told apart by the sender.
            foreach (Button b in new Button[] { Ext_VgaCard, Ext_Ram, Ext_CpuCooler, Ext_Case, Ext_Keyboard,
                                                Ext_Mouse, Ext_Headphone, Ext_MousePad, Ext_SSD })
                b.Click += Ext_Ledbut_Click;

            // Area101_5, Area101_6 and Area101_7 have no click handler.
            Button[] areaButtons = new Button[]
            {
                Area10_0, Area10_0_1_LED, Area10_1, Area10_2, Area10_2_1_LED, Area10_3, Area10_4, Area10_5, Area10_6,
                Area10_7, Area10_8, Area10_9, Area10_10,
                Area101_0, Area101_1, Area101_2, Area101_3, Area101_4, Area101_4_1_LED, Area101_8, Area101_8_1_LED,
                Area94_0, Area94_1, Area94_2, Area94_3, Area94_3_1_LED, Area94_4, Area94_4_1_LED, Area94_5, Area94_6,
                Area94_7, Area94_8,
                Area941_0, Area941_1, Area941_2, Area941_3, Area941_3_1_LED, Area941_4, Area941_4_1_LED, Area941_5,
                Area941_6, Area941_7, Area941_8,
                Area95_0, Area95_1, Area95_2, Area95_3, Area95_3_1_LED, Area95_4, Area95_4_1_LED, Area95_5, Area95_6,
                Area95_7, Area95_8,
                Area951_0, Area951_1, Area951_2, Area951_3, Area951_3_1_LED, Area951_4, Area951_4_1_LED, Area951_5,
                Area951_6, Area951_7, Area951_8,
                Area96_0, Area96_0_1_LED, Area96_0_2_LED, Area96_1, Area96_2, Area96_3, Area96_4, Area96_4_1_LED,
                Area96_5, Area96_6, Area96_7, Area96_8,
                Area97_0, Area97_1, Area97_2, Area97_3, Area97_3_1_LED, Area97_4, Area97_4_1_LED, Area97_5, Area97_6,
                Area97_7, Area97_8,
                Area971_0, Area971_1, Area971_2, Area971_3, Area971_3_1_LED, Area971_4, Area971_4_1_LED, Area971_5,
                Area971_6, Area971_7, Area971_8,
                Area98_0, Area98_1, Area98_2, Area98_3, Area98_3_1_LED, Area98_4, Area98_4_1_LED, Area98_5, Area98_6,
                Area98_7, Area98_8,
                Area981_0, Area981_0_1_LED, Area981_1, Area981_2, Area981_3, Area981_3_1_LED, Area981_4,
                Area981_4_1_LED, Area981_5, Area981_6, Area981_7, Area981_8,
                Area99_0, Area99_1, Area99_2, Area99_3, Area99_3_1_LED, Area99_4, Area99_4_1_LED, Area99_5, Area99_6,
                Area99_7, Area99_8,
                Area991_0, Area991_1, Area991_2, Area991_3, Area991_4, Area991_5, Area991_6, Area991_7, Area991_8,
                Area942_0, Area942_1, Area942_2, Area942_3, Area942_3_1_LED, Area942_4, Area942_4_1_LED, Area942_5,
                Area942_6, Area942_7, Area942_8,
                Area943_0, Area943_1, Area943_2, Area943_3, Area943_3_1_LED, Area943_4, Area943_4_1_LED, Area943_5,
                Area943_6, Area943_7, Area943_8,
                Area8_0, Area8_0_1_LED, Area8_1, Area8_2, Area8_3, Area8_4, Area8_5, Area8_6, Area8_7, Area8_8,
                Area7_0, Area7_0_1_LED, Area7_1, Area7_2, Area7_3, Area7_4, Area7_5, Area7_6, Area7_7, Area7_8,
                Area71_0, Area71_1, Area71_2, Area71_3, Area71_3_1_LED, Area71_4, Area71_4_1_LED, Area71_7, Area71_8,
                Area71_8_1_LED,
                Area81_0, Area81_0_1_LED, Area81_1, Area81_2, Area81_3, Area81_4, Area81_5, Area81_6, Area81_7,
                Area5_0, Area5_1, Area5_2, Area5_3, Area5_3_1_LED, Area5_4, Area5_4_1_LED, Area5_5, Area5_6, Area5_7,
                Area5_8,
                Area51_0, Area51_1, Area51_1_1_LED, Area51_2, Area51_3, Area51_4, Area51_4_1_LED, Area51_5, Area51_6,
                Area51_7, Area51_8,
                Area52_0, Area52_1, Area52_2, Area52_3, Area52_4, Area52_4_1_LED, Area52_5, Area52_6, Area52_7,
                Area52_8,
                Area6_0, Area6_1, Area6_1_1_LED, Area6_2, Area6_3, Area6_3_1_LED, Area6_4, Area6_4_1_LED, Area6_5,
                Area6_6, Area6_7, Area6_8,
                Area61_0, Area61_1, Area61_2, Area61_3, Area61_3_1_LED, Area61_4, Area61_4_1_LED, Area61_5, Area61_6,
                Area61_7, Area61_8,
                Area62_0, Area62_0_1_LED, Area62_1, Area62_2, Area62_3, Area62_3_1_LED, Area62_4, Area62_7, Area62_8,
                Area63_0, Area63_1, Area63_2, Area63_3, Area63_4, Area63_7, Area63_8,
                Area65_0, Area65_1, Area65_2, Area65_3, Area65_4, Area65_4_1_LED, Area65_5, Area65_5_1_LED,
                Area3_0, Area3_1, Area3_1_1_LED, Area3_2, Area3_3, Area3_3_1_LED, Area3_4, Area3_4_1_LED, Area3_5,
                Area3_6, Area3_7, Area3_8,
                Area31_0, Area31_1, Area31_2, Area31_2_1_LED, Area31_3, Area31_3_1_LED, Area31_4, Area31_4_1_LED,
                Area31_5, Area31_6, Area31_7,
                Area4_0, Area4_0_1_LED, Area4_0_2_LED, Area4_0_3_LED, Area4_1, Area4_2, Area4_3, Area4_4,
                Area41_0, Area41_1, Area41_2, Area41_3, Area41_3_1_LED, Area41_4, Area41_4_1_LED, Area41_5, Area41_6,
                Area41_7, Area41_8,
                Area42_0, Area42_1, Area42_2, Area42_3, Area42_3_1_LED, Area42_4, Area42_4_1_LED, Area42_5, Area42_6,
                Area42_7, Area42_8,
                Area2_0, Area2_0_1_LED, Area2_0_2_LED, Area2_0_3_LED, Area2_0_4_LED, Area2_0_5_LED, Area2_1, Area2_2,
                Area21_0, Area21_1,
                Area22_0,
                Area23_1
            };
            // Every button in areaButtons, the _LED variants included, shares but_Area_Click; a
            // new area button gets no handler from this method unless it is added to the array.
            foreach (Button b in areaButtons)
                b.Click += but_Area_Click;

            // but_pattern_21 and but_pattern_22 are left out; the other 26 buttons here share
            // Adv_Pattern_but_Click.
            foreach (Button b in new Button[] { but_pattern_0, but_pattern_1, but_pattern_2, but_pattern_3, but_pattern_4,
                                                but_pattern_5, but_pattern_6, but_pattern_7, but_pattern_8, but_pattern_9,
                                                but_pattern_10, but_pattern_11, but_pattern_12, but_pattern_13, but_pattern_14,
                                                but_pattern_15, but_pattern_16, but_pattern_17, but_pattern_18, but_pattern_19,
                                                but_pattern_20, but_pattern_23, but_pattern_24, but_pattern_25, but_pattern_26,
                                                but_pattern_27 })
                b.Click += Adv_Pattern_but_Click;

            // The pattern control reports changes through its own On_Pattern_Change event rather
            // than a click.
            Pattern_Comb_Control.On_Pattern_Change += Pattern_Comb_Control_On_Pattern_Change;

            // Scr_Add and Scr_Dec get separate handlers, one for each direction.
            But_Cal.Click += But_Cal_Click;
            But_White.Click += But_White_Click;
            Scr_Add.Click += Scr_Add_Click;
            Scr_Dec.Click += Scr_Dec_Click;

            // Seven buttons, but_pro1 to but_pro3 plus reset, save, export and import, share
            // Fun_But_Click and are told apart by the sender.
            foreach (Button b in new Button[] { but_pro1, but_pro2, but_pro3, but_reset, but_save, but_export, but_import })
                b.Click += Fun_But_Click;

            // The seven array buttons get hover and click handlers, as the pattern buttons above
            // do.
            foreach (Button b in new Button[] { But_Array_0, But_Array_1, But_Array_2, But_Array_3, But_Array_4,
                                                But_Array_5, But_Array_6 })
            {
                b.MouseEnter += Array_Sel_Mouse_Over;
                b.MouseLeave += Array_Sel_Mouse_Leave;
                b.Click += Array_Sel_Mouse_Click;
            }

            // Br_But and Fr_But share Array_Color_Click, so the sender decides which one was
            // pressed.
            Br_But.Click += Array_Color_Click;
            Fr_But.Click += Array_Color_Click;

            foreach (Button b in new Button[] { Array_Pattern_but_0, Array_Pattern_but_1, Array_Pattern_but_2 })
                b.Click += Array_Pattern_but_Click;

            // The colour wheel is driven by raw mouse events; press and release use the tunnelling
            // Preview events, which are raised before the bubbling MouseLeftButtonDown and
            // MouseLeftButtonUp.
            Color_Wheel_image.MouseMove += Color_Wheel_image_MouseMove;
            Color_Wheel_image.PreviewMouseLeftButtonUp += Color_Wheel_image_PreviewMouseLeftButtonUp;
            Color_Wheel_image.PreviewMouseLeftButtonDown += Color_Wheel_image_PreviewMouseLeftButtonDown;

            // KeyUp is raised after each released key, so RGB_Input runs once per keystroke in any
            // of the three boxes.
            R_value.KeyUp += RGB_Input;
            G_value.KeyUp += RGB_Input;
            B_value.KeyUp += RGB_Input;

            // The eight F_Color buttons share F_Color_Click.
            foreach (Button b in new Button[] { F_Color_1, F_Color_2, F_Color_3, F_Color_4, F_Color_5, F_Color_6,
                                                F_Color_7, F_Color_8 })
                b.Click += F_Color_Click;

            // Only the left-button release is hooked on these two sliders, so their handlers run
            // once per drag rather than on each value step, and keyboard changes do not reach
            // them; the Preview form is used because the slider's thumb can mark the bubbling
            // MouseLeftButtonUp as handled.
            Sp_Slider.PreviewMouseLeftButtonUp += Sp_Slider_PreviewMouseLeftButtonUp;
            Bri_Slider.PreviewMouseLeftButtonUp += Bri_Slider_PreviewMouseLeftButtonUp;

            // The three scene buttons share on_Scenes_Click and are told apart by the sender.
            B_Still.Click += on_Scenes_Click;
            B_Breath.Click += on_Scenes_Click;
            B_Flash.Click += on_Scenes_Click;

            // These two sliders get both ValueChanged, raised on every value step including during
            // a drag and when the value is set from code, and a release handler that runs once
            // when the left button comes up.
            Show_Time_Silder.ValueChanged += Show_Time_Silder_ValueChanged;
            Show_Time_Silder.PreviewMouseLeftButtonUp += Show_Time_Silder_PreviewMouseLeftButtonUp;
            TransitionsTeime_Silder.ValueChanged += TransitionsTeime_Silder_ValueChanged;
            TransitionsTeime_Silder.PreviewMouseLeftButtonUp += TransitionsTeime_Silder_PreviewMouseLeftButtonUp;

            // Cal_Red through Cal_Black share But_Cal_Color_Click, unlike But_Cal above, which has
            // its own handler.
            foreach (Button b in new Button[] { Cal_Red, Cal_Green, Cal_Blue, Cal_White, Cal_Black })
                b.Click += But_Cal_Color_Click;
        }
    }
}
