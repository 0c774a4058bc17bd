/*
 * Sets up the effect-setting panel for one lighting pattern. Set_Color_SP_Bri_Grid takes a pattern
 * number, two slider values and a colour, and decides which of Color_Grid, Sp_Grid, Bri_Grid and
 * the extra panels are shown, enabled or dimmed. It first puts the panel into a common base state:
 * default rows, extra grids hidden and the custom flag cleared. A switch on Pattern then applies
 * per-pattern rules, many of which branch further on Led_Fun.Current_Mode, the selected
 * Device_But_Array entry, the selected area name or MCU checks. Setting_Grid is shown last, and
 * any exception silently stops the rest.
 */
using HardwareHelperLib;
using LedLib2;
using System;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Point = System.Windows.Point;

namespace CalbeVex
{
    /// <summary>
    /// RGB_UI.xaml 的互動邏輯
    /// </summary>
    public partial class RGB_UI : UserControl
    {
        /// <summary>
        /// Pattern chooses the rule set. Sp_value and Bri_value are written into Sp_Slider and
        /// Bri_Slider on every path, even when their grids end up disabled, so the dimmed sliders
        /// still show the stored numbers. Color_value reaches the picker only on paths that call
        /// Set_SEL_Color; elsewhere it is ignored. The method reads shared state:
        /// Select_adv_devcie, Device_But_Array, Area_But_Array with Area_index_num, and Led_Fun.
        /// Disabled grids get opacity 0.5 and enabled ones 1, with one exception under the default
        /// case.
        /// </summary>
        private void Set_Color_SP_Bri_Grid(int Pattern, int Sp_value, int Bri_value, Color Color_value)
        {
            // The whole body sits in one try whose catch discards every exception. If any step
            // throws, for example an out-of-range index into Device_But_Array or Area_But_Array,
            // the remaining steps are skipped, Setting_Grid is not shown, and the panel stays
            // part-way configured.
            try
            {
                // Rows 2 and 3 are the base position for Sp_Grid and Bri_Grid. Patterns that show
                // VGA_Color_Grid or Music_Grid move the pair to rows 6 and 7 later, so resetting
                // here stops one pattern's placement from carrying into the next call.
                Grid.SetRow(Sp_Grid, 2);
                Grid.SetRow(Bri_Grid, 3);

                // Each extra panel is set to Hidden only when it is not already Hidden; the end
                // state is the same either way. The switch below re-shows only the panels the
                // chosen pattern needs. Hidden keeps the panel's layout space reserved, unlike
                // Collapsed.
                if (VGA_Color_Grid.Visibility != Visibility.Hidden)
                    VGA_Color_Grid.Visibility = Visibility.Hidden;
                if (Music_Grid.Visibility != Visibility.Hidden)
                    Music_Grid.Visibility = Visibility.Hidden;
                if (Keyboard_Grid.Visibility != Visibility.Hidden)
                    Keyboard_Grid.Visibility = Visibility.Hidden;
                if (HWMonitor_Grid.Visibility != Visibility.Hidden)
                    HWMonitor_Grid.Visibility = Visibility.Hidden;
                // Color_Sel_Canvas is restored only when a device is selected (index not -1) and
                // its Item_Number is not 999. Otherwise the canvas keeps whatever state an earlier
                // call left, such as the dimmed state pattern 27 sets. The outer if has no braces,
                // so the inner if is its entire body.
                if (Select_adv_devcie != -1)
                    if (Device_But_Array[Select_adv_devcie].Item_Number != 999)
                    {
                        Color_Sel_Canvas.Opacity = 1.0;
                        Color_Sel_Canvas.IsEnabled = true;
                    }
                // VGA_Dir_Grid starts hidden. Only the model switches in the VGA cases make it
                // visible again, so a Model_Number missing from those switches leaves it hidden.
                if (VGA_Dir_Grid.Visibility != Visibility.Hidden)
                    VGA_Dir_Grid.Visibility = Visibility.Hidden;
                if (VGA_Fan_number_grid.Visibility != Visibility.Hidden)
                    VGA_Fan_number_grid.Visibility = Visibility.Hidden;
                // This Hidden state is replaced by Collapsed unconditionally a few steps below, so
                // the image grid always enters the switch Collapsed.
                if (AIO_IMAGE_Grid.Visibility != Visibility.Hidden)
                    AIO_IMAGE_Grid.Visibility = Visibility.Hidden;


                // The flag is cleared before Set_Custom_Color_to_Select_mode runs, so that call
                // always sees it false.
                Set_Custom_Flag = false;
                Set_Custom_Color_to_Select_mode();

                // ATC700_Grid is settled before the pattern switch. Ini_Atc_700_Connect_but is
                // called only when Current_Mode is 1 and the selected device's Model_Number is 89;
                // in every other case the grid is hidden. This branch indexes Device_But_Array
                // with Select_adv_devcie without the -1 test made above, so in mode 1 a device is
                // expected to be selected.
                if (Led_Fun.Current_Mode == 1)
                {
                    if (Device_But_Array[Select_adv_devcie].Model_Number == 89   /* ATC-700 */
                        )
                    {
                        Ini_Atc_700_Connect_but();
                    }
                    else
                    {
                        if (ATC700_Grid.Visibility != Visibility.Hidden)
                            ATC700_Grid.Visibility = Visibility.Hidden;
                    }

                }
                else
                {
                    if (ATC700_Grid.Visibility != Visibility.Hidden)
                        ATC700_Grid.Visibility = Visibility.Hidden;
                }
                // Collapsed removes the image grid from layout entirely. Only patterns 63 and 64
                // make it Visible again, so every other pattern leaves it Collapsed rather than
                // merely Hidden.
                AIO_IMAGE_Grid.Visibility = Visibility.Collapsed;

                // Declared once outside the switch because all case sections of a C# switch share
                // one scope. Each VGA case assigns it from the selected device's Model_Number just
                // before switching on it.
                int Vga_pid;
                // Case labels match by value, not by position, so case 32, written after default,
                // still handles pattern 32. Patterns not listed, such as 3, 7, 22, 34 or 35, fall
                // into default together with 0. Every case except 32 hides Game_Grid; 32 shows it
                // and hides Color_Grid instead.
                switch (Pattern)
                {
                    // Pattern 61 uses the VGA colour layout with no direction buttons:
                    // VGA_Color_Grid shown, the divide combo collapsed and VGA_Dir_Grid kept
                    // hidden. None of the VGA-layout cases write Color_Grid's IsEnabled or
                    // opacity, so those carry over from the previous call.
                    case 61:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;

                        // Moving Sp_Grid and Bri_Grid to rows 6 and 7 goes together with showing
                        // VGA_Color_Grid. The reset to rows 2 and 3 at the top undoes it on the
                        // next call.
                        Grid.SetRow(Sp_Grid, 6);
                        Grid.SetRow(Bri_Grid, 7);

                        VGA_Color_Grid.Visibility = Visibility.Visible;
                        VGA_ColorDivide_Comb.Visibility = Visibility.Collapsed;
                        VGA_Dir_Grid.Visibility = Visibility.Hidden;

                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;

                        // Both labels are reloaded from the language resources on every call, so a
                        // language change shows up the next time a pattern is applied. Pattern 38
                        // is the only case that uses the key VGA_Cust_Color_2 instead of
                        // VGA_Cust_Color_1.
                        VGA_Default_Color.Content = Lang_Obj.Get_Lang_Resource("Srt_VGA_Default_Color");
                        VGA_Cust_Color.Content = Lang_Obj.Get_Lang_Resource("VGA_Cust_Color_1");
                        break;
                    // Pattern 62 applies exactly the same settings as 61.
                    case 62:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;

                        Grid.SetRow(Sp_Grid, 6);
                        Grid.SetRow(Bri_Grid, 7);

                        VGA_Color_Grid.Visibility = Visibility.Visible;
                        VGA_ColorDivide_Comb.Visibility = Visibility.Collapsed;
                        VGA_Dir_Grid.Visibility = Visibility.Hidden;

                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;

                        VGA_Default_Color.Content = Lang_Obj.Get_Lang_Resource("Srt_VGA_Default_Color");
                        VGA_Cust_Color.Content = Lang_Obj.Get_Lang_Resource("VGA_Cust_Color_1");
                        break;
                    // Patterns 63 and 64 dim Color_Grid and Sp_Grid and keep Bri_Grid usable. They
                    // do not call Set_SEL_Color, so Color_value is unused.
                    case 63:
                    case 64:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;
                        Color_Grid.IsEnabled = false;
                        Color_Grid.Opacity = 0.5;
                        Sp_Grid.IsEnabled = false;
                        Sp_Grid.Opacity = 0.5;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        // This is the only step in the switch that turns AIO_IMAGE_Grid back to
                        // Visible after the Collapsed reset above.
                        AIO_IMAGE_Grid.Visibility = Visibility.Visible;
                        break;
                    // Pattern 65 dims only Color_Grid and keeps both sliders usable. No colour is
                    // pushed to the picker, so Color_value is unused.
                    case 65:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;
                        Color_Grid.IsEnabled = false;
                        Color_Grid.Opacity = 0.5;
                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        break;
                    // Pattern 51 enables all three grids and loads Color_value into the picker,
                    // with no mode, device or MCU checks.
                    case 51:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;
                        Color_Grid.IsEnabled = true;
                        Color_Grid.Opacity = 1;
                        // Color.FromRgb builds an opaque colour from the red, green and blue bytes
                        // alone, so any alpha in Color_value is dropped. For example, a colour
                        // with A = 0 and R, G, B = 255, 0, 0 reaches Set_SEL_Color with A = 255.
                        // Every call in this method passes true as the second argument.
                        Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        break;
                    // Patterns 59, 60 and 66 use the same VGA colour layout as 61 and 62, with
                    // VGA_Dir_Grid kept hidden and both sliders usable.
                    case 59:
                    case 60:
                    case 66:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;

                        Grid.SetRow(Sp_Grid, 6);
                        Grid.SetRow(Bri_Grid, 7);

                        VGA_Color_Grid.Visibility = Visibility.Visible;
                        VGA_ColorDivide_Comb.Visibility = Visibility.Collapsed;
                        VGA_Dir_Grid.Visibility = Visibility.Hidden;

                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;

                        VGA_Default_Color.Content = Lang_Obj.Get_Lang_Resource("Srt_VGA_Default_Color");
                        VGA_Cust_Color.Content = Lang_Obj.Get_Lang_Resource("VGA_Cust_Color_1");
                        break;
                    // Patterns 53 and 54 get the same settings as 65: Color_Grid dimmed, both
                    // sliders usable, and Color_value unused.
                    case 53:
                    case 54:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;
                        Color_Grid.IsEnabled = false;
                        Color_Grid.Opacity = 0.5;
                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        break;
                    // These patterns dim all three grids and never load the picker. The slider
                    // values are still written, so the disabled sliders show the stored numbers.
                    case 5:
                    case 8:
                    case 10:
                    case 36:
                    case 37:
                    case 45:
                    case 46:
                    case 47:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;
                        Color_Grid.IsEnabled = false;
                        Color_Grid.Opacity = 0.5;
                        Sp_Grid.IsEnabled = false;
                        Sp_Grid.Opacity = 0.5;
                        Bri_Grid.IsEnabled = false;
                        Bri_Grid.Opacity = 0.5;
                        // Setting Slider.Value coerces the number into the slider's Minimum to
                        // Maximum range. It also raises ValueChanged when the value differs, so
                        // any attached handler runs even though the grid is disabled.
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        break;
                    // Pattern 2 branches on Led_Fun.Check_No_Mcu_LED. When it is true, all three
                    // grids are dimmed. Otherwise the picker is enabled with Color_value and both
                    // sliders are dimmed.
                    case 2:
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Color_Grid.Visibility = Visibility.Visible;
                            Game_Grid.Visibility = Visibility.Hidden;
                            Color_Grid.IsEnabled = false;
                            Color_Grid.Opacity = 0.5;
                            Sp_Grid.IsEnabled = false;
                            Sp_Grid.Opacity = 0.5;
                            Bri_Grid.IsEnabled = false;
                            Bri_Grid.Opacity = 0.5;
                            Sp_Slider.Value = Sp_value;
                            Bri_Slider.Value = Bri_value;
                        }
                        else
                        {
                            // Music_Grid is shown, and the sliders moved to rows 6 and 7, only
                            // when Check_Mcu(1) or Check_Mcu(2) is true. If neither holds,
                            // Color_Grid.Visibility is not written on this path and keeps its
                            // previous value, although its IsEnabled and opacity are still set
                            // below.
                            if (Led_Fun.Check_Mcu(1) || Led_Fun.Check_Mcu(2))
                            {
                                Grid.SetRow(Sp_Grid, 6);
                                Grid.SetRow(Bri_Grid, 7);

                                Music_Grid.Visibility = Visibility.Visible;
                                Color_Grid.Visibility = Visibility.Visible;
                            }
                            Game_Grid.Visibility = Visibility.Hidden;
                            // The picker is loaded before Color_Grid is enabled, and this happens
                            // whether or not the MCU checks above passed.
                            Set_SEL_Color(System.Windows.Media.Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                            Color_Grid.IsEnabled = true;
                            Color_Grid.Opacity = 1;
                            Sp_Grid.IsEnabled = false;
                            Sp_Grid.Opacity = 0.5;
                            Bri_Grid.IsEnabled = false;
                            Bri_Grid.Opacity = 0.5;
                            Sp_Slider.Value = Sp_value;
                            Bri_Slider.Value = Bri_value;
                        }
                        break;
                    // Pattern 44 is the only case that makes VGA_ColorDivide_Comb visible. Its
                    // model switch knows only the 74, 84, 120 and 135 group; for any other
                    // Model_Number, VGA_Dir_Grid stays hidden from the reset at the top.
                    case 44:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;

                        Grid.SetRow(Sp_Grid, 6);
                        Grid.SetRow(Bri_Grid, 7);

                        VGA_Color_Grid.Visibility = Visibility.Visible;
                        VGA_ColorDivide_Comb.Visibility = Visibility.Visible;

                        // Select_adv_devcie is used here without a -1 test, so applying this
                        // pattern requires a selected device.
                        Vga_pid = Device_But_Array[Select_adv_devcie].Model_Number;

                        switch (Vga_pid)
                        {
                            case 74:
                            case 84:
                            case 120:
                            case 135:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                // Models 74, 84, 120 and 135 always get direction state 0, in
                                // every VGA pattern, whatever VGA3FAN reports.
                                Set_VGA_Direction_But_Status(0);
                                break;
                        }

                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;

                        VGA_Default_Color.Content = Lang_Obj.Get_Lang_Resource("Srt_VGA_Default_Color");
                        VGA_Cust_Color.Content = Lang_Obj.Get_Lang_Resource("VGA_Cust_Color_1");
                        break;
                    // Patterns 42 and 50 pick the direction state from the selected Model_Number
                    // in four groups. Worked cases: model 74 gives state 0; model 90 gives 1 when
                    // VGA3FAN.Check_N30_Selectall_Flag() is true and 3 when it is false; model 94
                    // always gives 3; model 106 hides VGA_Dir_Grid. A Model_Number in no group
                    // leaves VGA_Dir_Grid hidden and Set_VGA_Direction_But_Status uncalled.
                    case 42:
                    case 50:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;

                        Grid.SetRow(Sp_Grid, 6);
                        Grid.SetRow(Bri_Grid, 7);

                        VGA_Color_Grid.Visibility = Visibility.Visible;
                        VGA_ColorDivide_Comb.Visibility = Visibility.Collapsed;
                        Vga_pid = Device_But_Array[Select_adv_devcie].Model_Number;
                        switch (Vga_pid)
                        {
                            case 74:
                            case 84:
                            case 120:
                            case 135:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                Set_VGA_Direction_But_Status(0);
                                break;
                            case 90:
                            case 91:
                            case 99:
                            case 100:
                            case 122:
                            case 126:
                            case 137:
                            case 141:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                // In this model group the state depends on VGA3FAN's flag; no
                                // other group checks it. The same rule is repeated for patterns 56
                                // and 38 and for the mode-1 VGA branch of 41 and 43, while
                                // patterns 39, 48, 52, 55, 57 and 58 use a fixed 2 for these
                                // models.
                                if (VGA3FAN.Check_N30_Selectall_Flag())
                                {
                                    Set_VGA_Direction_But_Status(1);
                                }
                                else
                                {
                                    Set_VGA_Direction_But_Status(3);
                                }
                                break;
                            case 94:
                            case 95:
                            case 96:
                            case 97:
                            case 124:
                            case 125:
                            case 139:
                            case 140:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                Set_VGA_Direction_But_Status(3);
                                break;
                            case 106:
                            case 109:
                            case 110:
                            case 127:
                            case 142:
                                // Hiding here gives the same result as the reset at the top, since
                                // nothing in this case has shown VGA_Dir_Grid before this point.
                                VGA_Dir_Grid.Visibility = Visibility.Hidden;
                                break;
                        }
                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;

                        VGA_Default_Color.Content = Lang_Obj.Get_Lang_Resource("Srt_VGA_Default_Color");
                        VGA_Cust_Color.Content = Lang_Obj.Get_Lang_Resource("VGA_Cust_Color_1");
                        break;
                    // Pattern 56 repeats the 42 and 50 rules. Model 106 is not in its hidden
                    // group, so it matches no group and VGA_Dir_Grid stays hidden from the reset,
                    // which gives the same visible result.
                    case 56:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;

                        Grid.SetRow(Sp_Grid, 6);
                        Grid.SetRow(Bri_Grid, 7);

                        VGA_Color_Grid.Visibility = Visibility.Visible;
                        VGA_ColorDivide_Comb.Visibility = Visibility.Collapsed;
                        Vga_pid = Device_But_Array[Select_adv_devcie].Model_Number;
                        switch (Vga_pid)
                        {
                            case 74:
                            case 84:
                            case 120:
                            case 135:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                Set_VGA_Direction_But_Status(0);
                                break;
                            case 90:
                            case 91:
                            case 99:
                            case 100:
                            case 122:
                            case 126:
                            case 137:
                            case 141:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                if (VGA3FAN.Check_N30_Selectall_Flag())
                                {
                                    Set_VGA_Direction_But_Status(1);
                                }
                                else
                                {
                                    Set_VGA_Direction_But_Status(3);
                                }
                                break;
                            case 94:
                            case 95:
                            case 96:
                            case 97:
                            case 124:
                            case 125:
                            case 139:
                            case 140:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                Set_VGA_Direction_But_Status(3);
                                break;
                            case 109:
                            case 110:
                            case 127:
                            case 142:
                                VGA_Dir_Grid.Visibility = Visibility.Hidden;
                                break;
                        }
                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;

                        VGA_Default_Color.Content = Lang_Obj.Get_Lang_Resource("Srt_VGA_Default_Color");
                        VGA_Cust_Color.Content = Lang_Obj.Get_Lang_Resource("VGA_Cust_Color_1");
                        break;
                    // Pattern 38 repeats the 42 and 50 model rules, model 106 included.
                    case 38:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;

                        Grid.SetRow(Sp_Grid, 6);
                        Grid.SetRow(Bri_Grid, 7);

                        VGA_Color_Grid.Visibility = Visibility.Visible;
                        VGA_ColorDivide_Comb.Visibility = Visibility.Collapsed;
                        Vga_pid = Device_But_Array[Select_adv_devcie].Model_Number;
                        switch (Vga_pid)
                        {
                            case 74:
                            case 84:
                            case 120:
                            case 135:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                Set_VGA_Direction_But_Status(0);
                                break;
                            case 90:
                            case 91:
                            case 99:
                            case 100:
                            case 122:
                            case 126:
                            case 137:
                            case 141:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                if (VGA3FAN.Check_N30_Selectall_Flag())
                                {
                                    Set_VGA_Direction_But_Status(1);
                                }
                                else
                                {
                                    Set_VGA_Direction_But_Status(3);
                                }
                                break;
                            case 94:
                            case 95:
                            case 96:
                            case 97:
                            case 124:
                            case 125:
                            case 139:
                            case 140:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                Set_VGA_Direction_But_Status(3);
                                break;
                            case 106:
                            case 109:
                            case 110:
                            case 127:
                            case 142:
                                VGA_Dir_Grid.Visibility = Visibility.Hidden;
                                break;
                        }
                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        VGA_Default_Color.Content = Lang_Obj.Get_Lang_Resource("Srt_VGA_Default_Color");
                        // VGA_Cust_Color_2 is read only here; every other VGA case reads
                        // VGA_Cust_Color_1.
                        VGA_Cust_Color.Content = Lang_Obj.Get_Lang_Resource("VGA_Cust_Color_2");
                        break;
                    // Pattern 40 shows the VGA colour layout without any model check. VGA_Dir_Grid
                    // stays hidden from the reset at the top whatever device is selected, and
                    // Select_adv_devcie is not read in this case.
                    case 40:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;

                        Grid.SetRow(Sp_Grid, 6);
                        Grid.SetRow(Bri_Grid, 7);

                        VGA_Color_Grid.Visibility = Visibility.Visible;
                        VGA_ColorDivide_Comb.Visibility = Visibility.Collapsed;

                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;

                        VGA_Default_Color.Content = Lang_Obj.Get_Lang_Resource("Srt_VGA_Default_Color");
                        VGA_Cust_Color.Content = Lang_Obj.Get_Lang_Resource("VGA_Cust_Color_1");
                        break;
                    // These patterns have the same structure as 42 and 50 except for two things.
                    // Models 90, 91, 99, 100, 122, 126, 137 and 141 get direction state 2 without
                    // consulting VGA3FAN. Model 106 is not listed, so its direction grid stays
                    // hidden from the reset.
                    case 39:
                    case 48:
                    case 52:
                    case 55:
                    case 57:
                    case 58:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;

                        Grid.SetRow(Sp_Grid, 6);
                        Grid.SetRow(Bri_Grid, 7);

                        VGA_Color_Grid.Visibility = Visibility.Visible;
                        VGA_ColorDivide_Comb.Visibility = Visibility.Collapsed;
                        Vga_pid = Device_But_Array[Select_adv_devcie].Model_Number;
                        switch (Vga_pid)
                        {
                            case 74:
                            case 84:
                            case 120:
                            case 135:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                Set_VGA_Direction_But_Status(0);
                                break;
                            case 90:
                            case 91:
                            case 99:
                            case 100:
                            case 122:
                            case 126:
                            case 137:
                            case 141:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                // State 2 is used only in this case group.
                                Set_VGA_Direction_But_Status(2);
                                break;
                            case 94:
                            case 95:
                            case 96:
                            case 97:
                            case 124:
                            case 125:
                            case 139:
                            case 140:
                                VGA_Dir_Grid.Visibility = Visibility.Visible;
                                Set_VGA_Direction_But_Status(3);
                                break;
                            case 109:
                            case 110:
                            case 127:
                            case 142:
                                VGA_Dir_Grid.Visibility = Visibility.Hidden;
                                break;
                        }
                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;

                        VGA_Default_Color.Content = Lang_Obj.Get_Lang_Resource("Srt_VGA_Default_Color");
                        VGA_Cust_Color.Content = Lang_Obj.Get_Lang_Resource("VGA_Cust_Color_1");
                        break;
                    // Pattern 49 shows HWMonitor_Grid and calls Set_Monitor_Item before dimming
                    // all three grids. HWMonitor_Grid was hidden at the top, so it stays visible
                    // only while this pattern is applied.
                    case 49:
                        HWMonitor_Grid.Visibility = Visibility.Visible;
                        Set_Monitor_Item();
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;
                        Color_Grid.IsEnabled = false;
                        Color_Grid.Opacity = 0.5;
                        Sp_Grid.IsEnabled = false;
                        Sp_Grid.Opacity = 0.5;
                        Bri_Grid.IsEnabled = false;
                        Bri_Grid.Opacity = 0.5;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        break;
                    // Patterns 9, 67 and 68 dim Color_Grid on every path, so Color_value is
                    // unused. Only the two slider grids vary, decided by the Item_Number, the MCU
                    // check, the mode and the model.
                    case 9:
                    case 67:
                    case 68:
                        // For the item numbered 999, Check_Mcu(2) decides: true keeps both sliders
                        // usable, false leaves only Sp_Grid usable.
                        if (Device_But_Array[Select_adv_devcie].Item_Number == 999)
                        {
                            if (Led_Fun.Check_Mcu(2))
                            {
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                Color_Grid.IsEnabled = false;
                                Color_Grid.Opacity = 0.5;
                                Sp_Grid.IsEnabled = true;
                                Sp_Grid.Opacity = 1;
                                Bri_Grid.IsEnabled = true;
                                Bri_Grid.Opacity = 1.0;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                            }
                            else
                            {
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                Color_Grid.IsEnabled = false;
                                Color_Grid.Opacity = 0.5;
                                Sp_Grid.IsEnabled = true;
                                Sp_Grid.Opacity = 1;
                                Bri_Grid.IsEnabled = false;
                                Bri_Grid.Opacity = 0.5;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                            }
                        }
                        else
                        {
                            // This if has a switch as its whole body and no braces. The else below
                            // pairs with the if, not with the switch. In mode 1, only models 0 and
                            // 15 keep Bri_Grid usable; outside mode 1, Bri_Grid is always dimmed.
                            if (Led_Fun.Current_Mode == 1)
                                switch (Device_But_Array[Select_adv_devcie].Model_Number)
                                {
                                    case 0:
                                    case 15:
                                        Color_Grid.Visibility = Visibility.Visible;
                                        Game_Grid.Visibility = Visibility.Hidden;
                                        Color_Grid.IsEnabled = false;
                                        Color_Grid.Opacity = 0.5;
                                        Sp_Grid.IsEnabled = true;
                                        Sp_Grid.Opacity = 1;
                                        Bri_Grid.IsEnabled = true;
                                        Bri_Grid.Opacity = 1.0;
                                        Sp_Slider.Value = Sp_value;
                                        Bri_Slider.Value = Bri_value;
                                        break;
                                    // The 60 and 107 branch and the default branch below apply
                                    // identical settings, both dimming Bri_Grid.
                                    case 60:
                                    case 107:
                                        Color_Grid.Visibility = Visibility.Visible;
                                        Game_Grid.Visibility = Visibility.Hidden;
                                        Color_Grid.IsEnabled = false;
                                        Color_Grid.Opacity = 0.5;
                                        Sp_Grid.IsEnabled = true;
                                        Sp_Grid.Opacity = 1;
                                        Bri_Grid.IsEnabled = false;
                                        Bri_Grid.Opacity = 0.5;
                                        Sp_Slider.Value = Sp_value;
                                        Bri_Slider.Value = Bri_value;
                                        break;
                                    default:
                                        Color_Grid.Visibility = Visibility.Visible;
                                        Game_Grid.Visibility = Visibility.Hidden;
                                        Color_Grid.IsEnabled = false;
                                        Color_Grid.Opacity = 0.5;
                                        Sp_Grid.IsEnabled = true;
                                        Sp_Grid.Opacity = 1;
                                        Bri_Grid.IsEnabled = false;
                                        Bri_Grid.Opacity = 0.5;
                                        Sp_Slider.Value = Sp_value;
                                        Bri_Slider.Value = Bri_value;
                                        break;
                                }
                            else
                            {
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                Color_Grid.IsEnabled = false;
                                Color_Grid.Opacity = 0.5;
                                Sp_Grid.IsEnabled = true;
                                Sp_Grid.Opacity = 1;
                                Bri_Grid.IsEnabled = false;
                                Bri_Grid.Opacity = 0.5;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                            }
                        }
                        break;
                    // Patterns 41 and 43 split on mode. In mode 1, models 9, 10, 86 and 87 show
                    // Keyboard_Grid and call Set_KB_Args(1), and models 13, 14 and 15 show it with
                    // Set_KB_Args(0). Any other model gets the VGA direction rules. Outside mode
                    // 1, Device_But_Array is not read and only Color_Grid is dimmed.
                    case 41:
                    case 43:
                        if (Led_Fun.Current_Mode == 1)
                        {
                            if (Device_But_Array[Select_adv_devcie].Model_Number == 9 ||
                                Device_But_Array[Select_adv_devcie].Model_Number == 10 ||
                                Device_But_Array[Select_adv_devcie].Model_Number == 86 ||
                                Device_But_Array[Select_adv_devcie].Model_Number == 87)
                            {
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                // Keyboard_Grid was hidden at the start of the method, so it is
                                // visible only on branches that set it here.
                                Keyboard_Grid.Visibility = Visibility.Visible;
                                Color_Grid.IsEnabled = false;
                                Color_Grid.Opacity = 0.5;
                                Sp_Grid.IsEnabled = true;
                                Sp_Grid.Opacity = 1;
                                Bri_Grid.IsEnabled = true;
                                Bri_Grid.Opacity = 1.0;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                                Set_KB_Args(1);
                            }
                            else if (Device_But_Array[Select_adv_devcie].Model_Number == 13 ||
                                     Device_But_Array[Select_adv_devcie].Model_Number == 14 ||
                                     Device_But_Array[Select_adv_devcie].Model_Number == 15)
                            {
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                Keyboard_Grid.Visibility = Visibility.Visible;
                                Color_Grid.IsEnabled = false;
                                Color_Grid.Opacity = 0.5;
                                Sp_Grid.IsEnabled = true;
                                Sp_Grid.Opacity = 1;
                                Bri_Grid.IsEnabled = true;
                                Bri_Grid.Opacity = 1.0;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                                Set_KB_Args(0);
                            }
                            else
                            {
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                Color_Grid.IsEnabled = false;
                                Color_Grid.Opacity = 0.5;
                                // Unlike the VGA-layout cases, this path does not show
                                // VGA_Color_Grid or move the sliders to rows 6 and 7. Only
                                // VGA_Dir_Grid and the direction state are set, using the same
                                // groups and VGA3FAN rule as patterns 42 and 50.
                                switch (Device_But_Array[Select_adv_devcie].Model_Number)
                                {
                                    case 74:
                                    case 84:
                                    case 120:
                                    case 135:
                                        VGA_Dir_Grid.Visibility = Visibility.Visible;
                                        Set_VGA_Direction_But_Status(0);
                                        break;
                                    case 90:
                                    case 91:
                                    case 99:
                                    case 100:
                                    case 122:
                                    case 126:
                                    case 137:
                                    case 141:
                                        VGA_Dir_Grid.Visibility = Visibility.Visible;

                                        if (VGA3FAN.Check_N30_Selectall_Flag())
                                        {
                                            Set_VGA_Direction_But_Status(1);
                                        }
                                        else
                                        {
                                            Set_VGA_Direction_But_Status(3);
                                        }

                                        break;
                                    case 94:
                                    case 95:
                                    case 96:
                                    case 97:
                                    case 124:
                                    case 125:
                                    case 139:
                                    case 140:
                                        VGA_Dir_Grid.Visibility = Visibility.Visible;
                                        Set_VGA_Direction_But_Status(3);
                                        break;
                                    case 109:
                                    case 110:
                                    case 127:
                                    case 142:
                                        VGA_Dir_Grid.Visibility = Visibility.Hidden;
                                        break;
                                }
                                Sp_Grid.IsEnabled = true;
                                Sp_Grid.Opacity = 1;
                                Bri_Grid.IsEnabled = true;
                                Bri_Grid.Opacity = 1.0;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                            }
                        }
                        else
                        {
                            Color_Grid.Visibility = Visibility.Visible;
                            Game_Grid.Visibility = Visibility.Hidden;
                            Color_Grid.IsEnabled = false;
                            Color_Grid.Opacity = 0.5;
                            Sp_Grid.IsEnabled = true;
                            Sp_Grid.Opacity = 1;
                            Bri_Grid.IsEnabled = true;
                            Bri_Grid.Opacity = 1.0;
                            Sp_Slider.Value = Sp_value;
                            Bri_Slider.Value = Bri_value;
                        }
                        break;
                    // In mode 1, the selected Model_Number decides. Keyboard models 9, 10, 86, 87
                    // and 13, 14, 15 show Keyboard_Grid with Set_KB_Args(1) or (0), models 60 and
                    // 107 dim Bri_Grid, and all others keep both sliders usable. Color_Grid is
                    // dimmed on every path of these patterns, and outside mode 1 the device is not
                    // read.
                    case 6:
                    case 16:
                    case 18:
                    case 19:
                    case 23:
                    case 24:
                    case 26:
                    case 28:
                    case 29:
                    case 33:
                        if (Led_Fun.Current_Mode == 1)
                        {
                            switch (Device_But_Array[Select_adv_devcie].Model_Number)
                            {
                                case 9:
                                case 10:
                                case 86:
                                case 87:
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Keyboard_Grid.Visibility = Visibility.Visible;
                                    Color_Grid.IsEnabled = false;
                                    Color_Grid.Opacity = 0.5;
                                    Sp_Grid.IsEnabled = true;
                                    Sp_Grid.Opacity = 1;
                                    Bri_Grid.IsEnabled = true;
                                    Bri_Grid.Opacity = 1.0;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                    Set_KB_Args(1);
                                    break;
                                case 13:
                                case 14:
                                case 15:
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Keyboard_Grid.Visibility = Visibility.Visible;
                                    Color_Grid.IsEnabled = false;
                                    Color_Grid.Opacity = 0.5;
                                    Sp_Grid.IsEnabled = true;
                                    Sp_Grid.Opacity = 1;
                                    Bri_Grid.IsEnabled = true;
                                    Bri_Grid.Opacity = 1.0;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                    Set_KB_Args(0);
                                    break;
                                // Model 19 has its own label but applies the same settings as the
                                // default branch.
                                case 19:
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Color_Grid.IsEnabled = false;
                                    Color_Grid.Opacity = 0.5;
                                    Sp_Grid.IsEnabled = true;
                                    Sp_Grid.Opacity = 1;
                                    Bri_Grid.IsEnabled = true;
                                    Bri_Grid.Opacity = 1.0;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                    break;
                                // Models 60 and 107 are the only ones here that dim Bri_Grid; they
                                // get the same treatment under patterns 9, 67 and 68 and in
                                // pattern 4's group.
                                case 60:
                                case 107:
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Color_Grid.IsEnabled = false;
                                    Color_Grid.Opacity = 0.5;
                                    Sp_Grid.IsEnabled = true;
                                    Sp_Grid.Opacity = 1;
                                    Bri_Grid.IsEnabled = false;
                                    Bri_Grid.Opacity = 0.5;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                    break;
                                default:
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Color_Grid.IsEnabled = false;
                                    Color_Grid.Opacity = 0.5;
                                    Sp_Grid.IsEnabled = true;
                                    Sp_Grid.Opacity = 1;
                                    Bri_Grid.IsEnabled = true;
                                    Bri_Grid.Opacity = 1.0;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                    break;
                            }
                        }
                        else
                        {
                            Color_Grid.Visibility = Visibility.Visible;
                            Game_Grid.Visibility = Visibility.Hidden;
                            Color_Grid.IsEnabled = false;
                            Color_Grid.Opacity = 0.5;
                            Sp_Grid.IsEnabled = true;
                            Sp_Grid.Opacity = 1;
                            Bri_Grid.IsEnabled = true;
                            Bri_Grid.Opacity = 1.0;
                            Sp_Slider.Value = Sp_value;
                            Bri_Slider.Value = Bri_value;
                        }
                        break;
                    // Pattern 1 in mode 1 splits first on Item_Number 999, then on Model_Number.
                    // For the item numbered 999, Check_No_Mcu_LED or an area named Area675_3 dims
                    // everything. Otherwise the picker takes Color_value, Sp_Grid stays usable and
                    // Bri_Grid is dimmed.
                    case 1:
                        if (Led_Fun.Current_Mode == 1)
                        {
                            if (Device_But_Array[Select_adv_devcie].Item_Number == 999)
                            {
                                if (Led_Fun.Check_No_Mcu_LED())
                                {
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Color_Grid.IsEnabled = false;
                                    Color_Grid.Opacity = 0.5;
                                    Sp_Grid.IsEnabled = false;
                                    Sp_Grid.Opacity = 0.5;
                                    Bri_Grid.IsEnabled = false;
                                    Bri_Grid.Opacity = 0.5;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                }
                                else if (Area_But_Array[Area_index_num].Name.CompareTo("Area675_3") == 0)
                                {
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Color_Grid.IsEnabled = false;
                                    Color_Grid.Opacity = 0.5;
                                    Sp_Grid.IsEnabled = false;
                                    Sp_Grid.Opacity = 0.5;
                                    Bri_Grid.IsEnabled = false;
                                    Bri_Grid.Opacity = 0.5;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                }
                                else
                                {
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                    Color_Grid.IsEnabled = true;
                                    Color_Grid.Opacity = 1;
                                    Sp_Grid.IsEnabled = true;
                                    Sp_Grid.Opacity = 1;
                                    Bri_Grid.IsEnabled = false;
                                    Bri_Grid.Opacity = 0.5;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                }
                            }
                            else if (Device_But_Array[Select_adv_devcie].Model_Number == 19)
                            {
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                Color_Grid.IsEnabled = true;
                                Color_Grid.Opacity = 1;
                                Sp_Grid.IsEnabled = true;
                                Sp_Grid.Opacity = 1;
                                Bri_Grid.IsEnabled = false;
                                Bri_Grid.Opacity = 0.5;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                            }
                            else if (Device_But_Array[Select_adv_devcie].Model_Number == 9 ||
                                     Device_But_Array[Select_adv_devcie].Model_Number == 10 ||
                                     Device_But_Array[Select_adv_devcie].Model_Number == 86 ||
                                     Device_But_Array[Select_adv_devcie].Model_Number == 87)
                            {
                                // Keyboard models enable all three grids and call Set_KB_Args(1),
                                // but they skip Set_SEL_Color. The picker is therefore enabled
                                // without being loaded from Color_value.
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                Keyboard_Grid.Visibility = Visibility.Visible;
                                Color_Grid.IsEnabled = true;
                                Color_Grid.Opacity = 1;
                                Sp_Grid.IsEnabled = true;
                                Sp_Grid.Opacity = 1;
                                Bri_Grid.IsEnabled = true;
                                Bri_Grid.Opacity = 1.0;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                                Set_KB_Args(1);
                            }
                            else
                            {
                                // Model 19 above and every other non-keyboard model end up with
                                // these same settings: picker loaded, Sp_Grid usable, Bri_Grid
                                // dimmed.
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                Color_Grid.IsEnabled = true;
                                Color_Grid.Opacity = 1;
                                Sp_Grid.IsEnabled = true;
                                Sp_Grid.Opacity = 1;
                                Bri_Grid.IsEnabled = false;
                                Bri_Grid.Opacity = 0.5;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                            }
                        }
                        else
                        {
                            // Outside mode 1 the selected device is not read. The MCU check alone
                            // decides between everything dimmed and picker plus Sp_Grid.
                            if (Led_Fun.Check_No_Mcu_LED())
                            {
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                Color_Grid.IsEnabled = false;
                                Color_Grid.Opacity = 0.5;
                                Sp_Grid.IsEnabled = false;
                                Sp_Grid.Opacity = 0.5;
                                Bri_Grid.IsEnabled = false;
                                Bri_Grid.Opacity = 0.5;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                            }
                            else
                            {
                                Color_Grid.Visibility = Visibility.Visible;
                                Game_Grid.Visibility = Visibility.Hidden;
                                Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                Color_Grid.IsEnabled = true;
                                Color_Grid.Opacity = 1;
                                Sp_Grid.IsEnabled = true;
                                Sp_Grid.Opacity = 1;
                                Bri_Grid.IsEnabled = false;
                                Bri_Grid.Opacity = 0.5;
                                Sp_Slider.Value = Sp_value;
                                Bri_Slider.Value = Bri_value;
                            }
                        }
                        break;
                    // Pattern 31 enables all three grids and loads Color_value, with no mode or
                    // device checks.
                    case 31:
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;
                        Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                        Color_Grid.IsEnabled = true;
                        Color_Grid.Opacity = 1;
                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        break;
                    // Pattern 30 reads the selected device whatever the Current_Mode. Keyboard
                    // models 9, 10, 86 and 87 show Keyboard_Grid with Set_KB_Args(1). Every other
                    // device still gets Set_KB_Args(0) but leaves Keyboard_Grid hidden. All three
                    // grids are then enabled with Color_value loaded.
                    case 30:
                        if (Device_But_Array[Select_adv_devcie].Model_Number == 9 ||
                                Device_But_Array[Select_adv_devcie].Model_Number == 10 ||
                                Device_But_Array[Select_adv_devcie].Model_Number == 86 ||
                                Device_But_Array[Select_adv_devcie].Model_Number == 87)
                        {
                            Keyboard_Grid.Visibility = Visibility.Visible;
                            Set_KB_Args(1);
                        }
                        else
                        {
                            Set_KB_Args(0);
                        }
                        Color_Grid.Visibility = Visibility.Visible;
                        Game_Grid.Visibility = Visibility.Hidden;
                        Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                        Color_Grid.IsEnabled = true;
                        Color_Grid.Opacity = 1;
                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        break;
                    // Pattern 27 dims Color_Sel_Canvas inside an enabled Color_Grid, overriding
                    // the re-enable near the top. The canvas stays dimmed until a later call
                    // passes the device test there.
                    case 27:
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = false;
                        Color_Sel_Canvas.Opacity = 0.5;
                        Game_Grid.Visibility = Visibility.Hidden;
                        Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                        Color_Grid.IsEnabled = true;
                        Color_Grid.Opacity = 1;
                        Sp_Grid.IsEnabled = true;
                        Sp_Grid.Opacity = 1;
                        Bri_Grid.IsEnabled = true;
                        Bri_Grid.Opacity = 1.0;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        break;
                    // This group includes 611. In mode 1, the item numbered 999 dims all grids
                    // only on area Area675_3, and any other area enables all three. Other devices
                    // enable all three except models 60 and 107, which dim Bri_Grid. Outside mode
                    // 1, all three are enabled. Every path that enables Color_Grid loads
                    // Color_value first.
                    case 4:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                    case 17:
                    case 20:
                    case 21:
                    case 25:
                    case 611:
                        if (Led_Fun.Current_Mode == 1)
                        {
                            // No MCU check is made in this group, unlike patterns 1 and 0. Only
                            // the area name decides for the item numbered 999.
                            if (Device_But_Array[Select_adv_devcie].Item_Number == 999)
                            {
                                if (Area_But_Array[Area_index_num].Name.CompareTo("Area675_3") == 0)
                                {
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Color_Grid.IsEnabled = false;
                                    Color_Grid.Opacity = 0.5;
                                    Sp_Grid.IsEnabled = false;
                                    Sp_Grid.Opacity = 0.5;
                                    Bri_Grid.IsEnabled = false;
                                    Bri_Grid.Opacity = 0.5;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                }
                                else
                                {
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                    Color_Grid.IsEnabled = true;
                                    Color_Grid.Opacity = 1;
                                    Sp_Grid.IsEnabled = true;
                                    Sp_Grid.Opacity = 1;
                                    Bri_Grid.IsEnabled = true;
                                    Bri_Grid.Opacity = 1.0;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                }
                            }
                            else
                            {
                                // The two branches differ only in Bri_Grid.
                                switch (Device_But_Array[Select_adv_devcie].Model_Number)
                                {
                                    case 60:
                                    case 107:
                                        Color_Grid.Visibility = Visibility.Visible;
                                        Game_Grid.Visibility = Visibility.Hidden;
                                        Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                        Color_Grid.IsEnabled = true;
                                        Color_Grid.Opacity = 1;
                                        Sp_Grid.IsEnabled = true;
                                        Sp_Grid.Opacity = 1;
                                        Bri_Grid.IsEnabled = false;
                                        Bri_Grid.Opacity = 0.5;
                                        Sp_Slider.Value = Sp_value;
                                        Bri_Slider.Value = Bri_value;
                                        break;
                                    default:
                                        Color_Grid.Visibility = Visibility.Visible;
                                        Game_Grid.Visibility = Visibility.Hidden;
                                        Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                        Color_Grid.IsEnabled = true;
                                        Color_Grid.Opacity = 1;
                                        Sp_Grid.IsEnabled = true;
                                        Sp_Grid.Opacity = 1;
                                        Bri_Grid.IsEnabled = true;
                                        Bri_Grid.Opacity = 1.0;
                                        Sp_Slider.Value = Sp_value;
                                        Bri_Slider.Value = Bri_value;
                                        break;
                                }

                            }
                        }
                        else
                        {
                            // Outside mode 1 the device is not read, and the full set of grids is
                            // enabled.
                            Color_Grid.Visibility = Visibility.Visible;
                            Game_Grid.Visibility = Visibility.Hidden;
                            Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                            Color_Grid.IsEnabled = true;
                            Color_Grid.Opacity = 1;
                            Sp_Grid.IsEnabled = true;
                            Sp_Grid.Opacity = 1;
                            Bri_Grid.IsEnabled = true;
                            Bri_Grid.Opacity = 1.0;
                            Sp_Slider.Value = Sp_value;
                            Bri_Slider.Value = Bri_value;
                        }
                        break;
                    // Default rules favour the picker plus Bri_Grid, with Sp_Grid dimmed. In mode
                    // 1, for the item numbered 999, area names are tested in order and the first
                    // match wins: Area21_1 or Area23_1, then Area2_1, then Area675_3, then
                    // Area2_0, then the MCU check. Example: pattern 3 on area Area2_1 enables only
                    // Color_Grid and does not load Color_value.
                    case 0:
                    default:
                        if (Led_Fun.Current_Mode == 1)
                        {
                            if (Device_But_Array[Select_adv_devcie].Item_Number == 999)
                            {
                                // The Area21_1, Area23_1 and Area2_1 branches apply identical
                                // settings, enabling Color_Grid without calling Set_SEL_Color.
                                if (Area_But_Array[Area_index_num].Name.CompareTo("Area21_1") == 0 ||
                                    Area_But_Array[Area_index_num].Name.CompareTo("Area23_1") == 0)
                                {
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Color_Grid.IsEnabled = true;
                                    Color_Grid.Opacity = 1;
                                    Sp_Grid.IsEnabled = false;
                                    Sp_Grid.Opacity = 0.5;
                                    Bri_Grid.IsEnabled = false;
                                    Bri_Grid.Opacity = 0.5;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                }
                                else if (Area_But_Array[Area_index_num].Name.CompareTo("Area2_1") == 0)
                                {
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Color_Grid.IsEnabled = true;
                                    Color_Grid.Opacity = 1;
                                    Sp_Grid.IsEnabled = false;
                                    Sp_Grid.Opacity = 0.5;
                                    Bri_Grid.IsEnabled = false;
                                    Bri_Grid.Opacity = 0.5;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                }
                                else if (Area_But_Array[Area_index_num].Name.CompareTo("Area675_3") == 0)
                                {
                                    // Here Color_Grid stays enabled yet is drawn at opacity 0.5.
                                    // This is the only place where an enabled grid is shown
                                    // dimmed.
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Color_Grid.IsEnabled = true;
                                    Color_Grid.Opacity = 0.5;
                                    Sp_Grid.IsEnabled = false;
                                    Sp_Grid.Opacity = 0.5;
                                    Bri_Grid.IsEnabled = false;
                                    Bri_Grid.Opacity = 0.5;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                }
                                else if (Area_But_Array[Area_index_num].Name.CompareTo("Area2_0") == 0)
                                {
                                    // For Area2_0, the MCU check chooses between everything dimmed
                                    // and picker plus Bri_Grid. Any area not named above gets the
                                    // same two outcomes from the checks that follow.
                                    if (Led_Fun.Check_No_Mcu_LED())
                                    {
                                        Color_Grid.Visibility = Visibility.Visible;
                                        Game_Grid.Visibility = Visibility.Hidden;
                                        Color_Grid.IsEnabled = false;
                                        Color_Grid.Opacity = 0.5;
                                        Sp_Grid.IsEnabled = false;
                                        Sp_Grid.Opacity = 0.5;
                                        Bri_Grid.IsEnabled = false;
                                        Bri_Grid.Opacity = 0.5;
                                        Sp_Slider.Value = Sp_value;
                                        Bri_Slider.Value = Bri_value;
                                    }
                                    else
                                    {
                                        Color_Grid.Visibility = Visibility.Visible;
                                        Game_Grid.Visibility = Visibility.Hidden;
                                        Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                        Color_Grid.IsEnabled = true;
                                        Color_Grid.Opacity = 1;
                                        Sp_Grid.IsEnabled = false;
                                        Sp_Grid.Opacity = 0.5;
                                        Bri_Grid.IsEnabled = true;
                                        Bri_Grid.Opacity = 1.0;
                                        Sp_Slider.Value = Sp_value;
                                        Bri_Slider.Value = Bri_value;
                                    }
                                }
                                else if (Led_Fun.Check_No_Mcu_LED())
                                {
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Color_Grid.IsEnabled = false;
                                    Color_Grid.Opacity = 0.5;
                                    Sp_Grid.IsEnabled = false;
                                    Sp_Grid.Opacity = 0.5;
                                    Bri_Grid.IsEnabled = false;
                                    Bri_Grid.Opacity = 0.5;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                }
                                else
                                {
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Game_Grid.Visibility = Visibility.Hidden;
                                    Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                    Color_Grid.IsEnabled = true;
                                    Color_Grid.Opacity = 1;
                                    Sp_Grid.IsEnabled = false;
                                    Sp_Grid.Opacity = 0.5;
                                    Bri_Grid.IsEnabled = true;
                                    Bri_Grid.Opacity = 1.0;
                                    Sp_Slider.Value = Sp_value;
                                    Bri_Slider.Value = Bri_value;
                                }
                            }
                            else
                            {
                                // Models 60 and 107 also dim Bri_Grid, leaving only the picker
                                // usable. Every other model gets the common default of picker plus
                                // Bri_Grid.
                                switch (Device_But_Array[Select_adv_devcie].Model_Number)
                                {
                                    case 60:
                                    case 107:
                                        Color_Grid.Visibility = Visibility.Visible;
                                        Game_Grid.Visibility = Visibility.Hidden;
                                        Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                        Color_Grid.IsEnabled = true;
                                        Color_Grid.Opacity = 1;
                                        Sp_Grid.IsEnabled = false;
                                        Sp_Grid.Opacity = 0.5;
                                        Bri_Grid.IsEnabled = false;
                                        Bri_Grid.Opacity = 0.5;
                                        Sp_Slider.Value = Sp_value;
                                        Bri_Slider.Value = Bri_value;
                                        break;
                                    default:
                                        Color_Grid.Visibility = Visibility.Visible;
                                        Game_Grid.Visibility = Visibility.Hidden;
                                        Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                                        Color_Grid.IsEnabled = true;
                                        Color_Grid.Opacity = 1;
                                        Sp_Grid.IsEnabled = false;
                                        Sp_Grid.Opacity = 0.5;
                                        Bri_Grid.IsEnabled = true;
                                        Bri_Grid.Opacity = 1.0;
                                        Sp_Slider.Value = Sp_value;
                                        Bri_Slider.Value = Bri_value;
                                        break;
                                }
                            }
                        }
                        else if (Led_Fun.Check_No_Mcu_LED())
                        {
                            // Outside mode 1 with Check_No_Mcu_LED true, both sliders are dimmed
                            // and Color_value is not loaded. Color_Grid's state depends only on
                            // Led_Fun.LEd_Layout.MB_ID.
                            Color_Grid.Visibility = Visibility.Visible;
                            Game_Grid.Visibility = Visibility.Hidden;
                            // Any MB_ID other than (MBIdentify)1 enables Color_Grid, and that one
                            // value dims it.
                            if (Led_Fun.LEd_Layout.MB_ID != (MBIdentify)1)
                            {
                                Color_Grid.IsEnabled = true;
                                Color_Grid.Opacity = 1;
                            }
                            else
                            {
                                Color_Grid.IsEnabled = false;
                                Color_Grid.Opacity = 0.5;
                            }
                            Sp_Grid.IsEnabled = false;
                            Sp_Grid.Opacity = 0.5;
                            Bri_Grid.IsEnabled = false;
                            Bri_Grid.Opacity = 0.5;
                            Sp_Slider.Value = Sp_value;
                            Bri_Slider.Value = Bri_value;
                        }
                        else
                        {
                            // This is the common default outside mode 1: picker loaded, Sp_Grid
                            // dimmed, Bri_Grid usable.
                            Color_Grid.Visibility = Visibility.Visible;
                            Game_Grid.Visibility = Visibility.Hidden;
                            Set_SEL_Color(Color.FromRgb(Color_value.R, Color_value.G, Color_value.B), true);
                            Color_Grid.IsEnabled = true;
                            Color_Grid.Opacity = 1;
                            Sp_Grid.IsEnabled = false;
                            Sp_Grid.Opacity = 0.5;
                            Bri_Grid.IsEnabled = true;
                            Bri_Grid.Opacity = 1.0;
                            Sp_Slider.Value = Sp_value;
                            Bri_Slider.Value = Bri_value;
                        }
                        break;
                    // Pattern 32 is the only case that shows Game_Grid. It hides Color_Grid and
                    // dims both sliders, and the hidden Color_Grid keeps its previous IsEnabled
                    // and opacity.
                    case 32:
                        Game_Grid.Visibility = Visibility.Visible;
                        Color_Grid.Visibility = Visibility.Hidden;
                        Sp_Grid.IsEnabled = false;
                        Sp_Grid.Opacity = 0.5;
                        Bri_Grid.IsEnabled = false;
                        Bri_Grid.Opacity = 0.5;
                        Sp_Slider.Value = Sp_value;
                        Bri_Slider.Value = Bri_value;
                        break;
                }
                // Reached only when no step above threw. The settings panel is shown after its
                // contents are arranged, for every pattern including default.
                Setting_Grid.Visibility = Visibility.Visible;
            }
            catch (Exception) { }
        }
    }
}
