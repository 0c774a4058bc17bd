/*
 * Reconfigures the main window's pattern-editing panels each time a pattern is picked from the
 * pattern combo. The picked item is stored twice: as Org_Pattern_Item as received, and as a new
 * Sel_Pattern_Item built from it. A switch on its Type then does three things: it passes a
 * per-pattern index to Set_Pattern_Button_Status, animates the script bar, digital pattern,
 * extension setting and Sen_Pat panels in or out, and sets the colour, brightness and SP grids
 * directly. Many cases branch on whether Sel_Led_Leyout is 0. Several also read the extLDev of the
 * Ext_Led_Array entry at Ext_Area_index_num, showing brightness and SP only for WS8205 or WS2805.
 * Each listed case writes every one of these panels, so the resulting layout does not depend on
 * which pattern was shown before.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Threading;
using System.Management;
using System.Windows.Media.Animation;
using System.Windows.Interop; //new file V2.0.5

using System.Collections; //proc 
using System.IO; //Opend File
using System.IO.Ports; //RS232
using System.Reflection; //Get Assemble
using System.Runtime.Serialization.Formatters.Binary; //new file V2.0.9
using Microsoft.Win32; //REG
using System.Globalization; //investding date;
using System.Security.Principal; //Use for check Admi
using System.Windows.Input.StylusPlugIns;
using System.IO.MemoryMappedFiles; //Use for Cloent/Server (For ScreenColor)

///////////////////////////////////////////////////////
///Add reference system.Management                   //
//namespace is Sysyem.Management                     //
//namespace is System.Management for all function.  //
///////////////////////////////////////////////////////

//Added 20142020 for Param
using System.Windows.Interop;
using System.Windows.Media.Animation;
using static CalbeVex.CommUI; //Use for check is WinXP or Win7 and upper
using System.Windows.Media.Effects; //For ToolTip effect;
using CalbeVex.PatternforCombo;
//For Save as/Save/Open as/Open/
using System.IO;
using Microsoft.Win32;

using LedLib2;
//End AAdded
//end V2.0.8;

///////////////////////////////////////////////////////
namespace SelLedV2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Handler for a pattern change from the pattern combo control. sampleParam is the newly
        /// chosen item, and its Type alone selects the switch case below. The other inputs read
        /// here are Sel_Led_Leyout, Ext_Area_index_num, Area_index_num and Led_Fun.
        /// </summary>
        private void Pattern_Comb_Control_On_Pattern_Change(CalbeVex.CommUI.Pattern_Comb_Item sampleParam)
        {
            // Org_Pattern_Item keeps the item exactly as it was passed in, while the next line
            // builds Sel_Pattern_Item anew from it. Both are set before the switch, so every case
            // sees the new selection.
            Org_Pattern_Item = sampleParam;
            // Sel_Pattern_Item is created with new from sampleParam, so it is a separate object
            // from Org_Pattern_Item. It must be assigned here, before the switch, because the
            // Script case hands it to Script_Bar_Control.Show_Bar.
            Sel_Pattern_Item = new CalbeVex.CommUI.Pattern_Comb_Item(sampleParam);
            // Color_Grid is reset to enabled at full opacity on every change. HEART_BEAT,
            // WARNING_LIGH_FLASH, ORANGE_BREATHE and Tornado set it to disabled at 0.5. Without
            // this reset, going from one of those to RANDOM would leave the colour grid greyed out
            // and unusable.
            Color_Grid.IsEnabled = true;
            // Opacity 1 pairs with IsEnabled true; the four dimming cases lower it back to 0.5
            // inside the switch, after this line has run.
            Color_Grid.Opacity = 1;
            // The switch has no default. A Type with no case here leaves every panel as it was,
            // apart from the Color_Grid reset above and the two stored items.
            switch (sampleParam.Type)
            {
                // DREAM_COLOR_V2: script bar and digital pattern fade out, and extension settings
                // are shown. The colour grid is hidden whatever the layout, and brightness and SP
                // follow the extension device.
                case LED_PATTERNS.DREAM_COLOR_V2:
                    // Each case passes its own index to Set_Pattern_Button_Status, and no two
                    // cases pass the same value. Here it is 2; CUSTOM_COLOR passes 1 and
                    // SINGLE_COLOR_BREATHE passes 0.
                    Set_Pattern_Button_Status(2);
                    // The script bar and digital pattern panels are hidden over Time_Spen_300.
                    // ExtSettingGrid and Sen_Pat_Grid below use an inline span: new TimeSpan(0, 0,
                    // 0, 0, 100) is 0 days, 0 hours, 0 minutes, 0 seconds and 100 milliseconds.
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    // The opacity helper takes 1 then 0 for a panel being hidden and 0 then 1 for
                    // a panel being shown, matching the visibility calls just above.
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    // ExtSettingGrid is shown for this pattern. Of all the cases, only NEON,
                    // SINGLE_COLOR_BREATHE and Script hide it.
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    // Sen_Pat_Grid is hidden here and in every case except Script.
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    // The colour grid is hidden and its selection canvas disabled without looking
                    // at Sel_Led_Leyout. COLORFUL, FULL_Color_COLOR_BREATHE and
                    // FULL_Color_SMOOTH_LIGH_CHASING use the same setting.
                    Color_Grid.Visibility = Visibility.Hidden;
                    Color_Sel_Canvas.IsEnabled = false;
                    // Brightness and SP follow the device of the extension entry at
                    // Ext_Area_index_num: WS8205 or WS2805 shows both, and any other device hides
                    // both. This read is not guarded by Sel_Led_Leyout, so Ext_Area_index_num must
                    // be a valid index into Ext_Led_Array whenever this pattern is chosen.
                    if (Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS8205 || Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS2805)
                    {
                        // Example: with a WS2805 at Ext_Area_index_num, the colour grid ends up
                        // hidden while brightness and SP are visible.
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Any device other than the two named ones hides both, which leaves no
                        // colour, brightness or SP controls for this pattern.
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // CUSTOM_COLOR: panel animations are the same as in DREAM_COLOR_V2. The colour,
                // brightness and SP grids depend on Sel_Led_Leyout and, for layout 0, on
                // Check_No_Mcu_LED.
                case LED_PATTERNS.CUSTOM_COLOR://CustomColor
                    // Button index 1.
                    Set_Pattern_Button_Status(1);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    // Sel_Led_Leyout 0 goes on to the Check_No_Mcu_LED test; any other value takes
                    // the else branch further down.
                    if (Sel_Led_Leyout == 0)
                    {
                        // When Led_Fun.Check_No_Mcu_LED returns true, the colour grid is hidden,
                        // its canvas disabled, and brightness and SP are hidden, so no colour
                        // control is offered.
                        if (Led_Fun.Check_No_Mcu_LED())
                        {
                            Color_Grid.Visibility = Visibility.Hidden;
                            Color_Sel_Canvas.IsEnabled = false;
                            Bri_Grid.Visibility = Visibility.Hidden;
                            SP_Grid.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            // When it returns false, colour can be picked and SP is shown while
                            // brightness stays hidden. This is the only layout-0 branch in
                            // CUSTOM_COLOR that shows anything.
                            Color_Grid.Visibility = Visibility.Visible;
                            Color_Sel_Canvas.IsEnabled = true;
                            Bri_Grid.Visibility = Visibility.Hidden;
                            SP_Grid.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // Nonzero Sel_Led_Leyout: the colour grid and canvas are on, brightness
                        // and SP are hidden. Most later cases use this same else branch.
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // RANDOM: button index 5, digital pattern hidden, extension settings shown.
                case LED_PATTERNS.RANDOM://Random
                    Set_Pattern_Button_Status(5);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    // Layout 0 shows colour, brightness and SP; a nonzero layout shows colour
                    // only. LOVE, RAINBOW_VAWAVE, RAINBOW_BREATHE, SMOOTH_LIGH_CHASING,
                    // WARNING_LIGH_FLASH, ORANGE_BREATHE, Tornado, WaterFall, Climbing and
                    // RAINBOW_BREATHE_Seamless repeat this two-way split unchanged.
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Example: with Sel_Led_Leyout 1, RANDOM leaves only the colour grid
                        // usable.
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // NEON: button index 3. It hides every optional panel, including extension
                // settings, without checking layout or device.
                case LED_PATTERNS.NEON://Neon
                    Set_Pattern_Button_Status(3);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    // ExtSettingGrid is hidden for NEON, one of the three cases that do so.
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    // Colour, canvas, brightness and SP are all turned off, so NEON exposes no
                    // colour controls in any layout.
                    Color_Grid.Visibility = Visibility.Hidden;
                    Color_Sel_Canvas.IsEnabled = false;
                    Bri_Grid.Visibility = Visibility.Hidden;
                    SP_Grid.Visibility = Visibility.Hidden;
                    break;
                // SINGLE_COLOR_BREATHE: button index 0. The layout is the same all-hidden one as
                // NEON, with a Set_F_Color call added.
                case LED_PATTERNS.SINGLE_COLOR_BREATHE://Breathe
                    Set_Pattern_Button_Status(0);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    Color_Grid.Visibility = Visibility.Hidden;
                    Color_Sel_Canvas.IsEnabled = false;
                    // Set_F_Color runs while the colour grid is hidden and its canvas disabled.
                    // The restricted SINGLE_COLOR_BLINK branches, which also disable the canvas,
                    // call it too.
                    Set_F_Color();
                    Bri_Grid.Visibility = Visibility.Hidden;
                    SP_Grid.Visibility = Visibility.Hidden;
                    break;
                // Script: the only case that shows the script bar and Sen_Pat_Grid while hiding
                // extension settings. Its layout does not depend on Sel_Led_Leyout.
                case LED_PATTERNS.Script://Script
                    // Show_Bar receives Sel_Pattern_Item, the object built at the top. It is
                    // called before the bar is made visible, so the bar is prepared first.
                    Script_Bar_Control.Show_Bar(Sel_Pattern_Item);
                    // Button index 6.
                    Set_Pattern_Button_Status(6);
                    // The script bar is shown with Time_Spen_0, while every other case hides it
                    // over Time_Spen_300.
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Visible, Time_Spen_0);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    // The script bar's opacity goes from 0 to 1, the reverse of every other case;
                    // the digital pattern panel still goes from 1 to 0.
                    Animation_Panel_OPacity(0, 1, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    // Sen_Pat_Grid is made visible only in this case.
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    // The colour grid and canvas are enabled, and brightness and SP are hidden.
                    Color_Grid.Visibility = Visibility.Visible;
                    Color_Sel_Canvas.IsEnabled = true;
                    Bri_Grid.Visibility = Visibility.Hidden;
                    SP_Grid.Visibility = Visibility.Hidden;
                    // Show_Add_Dec_But and Show_Tip_Msg(4) are called only for Script, after all
                    // the panel states are set.
                    Show_Add_Dec_But();
                    Show_Tip_Msg(4);
                    break;
                // SINGLE_COLOR_BLINK: button index 4. This is the most branched case, keyed on
                // Sel_Led_Leyout, the Name of the selected area button, and Check_No_Mcu_LED.
                case LED_PATTERNS.SINGLE_COLOR_BLINK://Blink
                    Set_Pattern_Button_Status(4);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    // The name and MCU checks apply only when Sel_Led_Leyout is 0; a nonzero
                    // layout goes straight to the standard colour-only branch at the end.
                    if (Sel_Led_Leyout == 0)
                    {
                        // Area_But_Array[Area_index_num].Name is compared with fixed names;
                        // CompareTo returning 0 means the strings are equal under the current
                        // culture's comparison. "Area21_0" or "Area22_0" hides every colour
                        // control. Area_index_num must index Area_But_Array whenever layout 0
                        // reaches this test.
                        if (Area_But_Array[Area_index_num].Name.CompareTo("Area21_0") == 0 || Area_But_Array[Area_index_num].Name.CompareTo("Area22_0") == 0)
                        {
                            // Hidden and disabled, with no Set_F_Color call, unlike the next two
                            // branches.
                            Color_Grid.Visibility = Visibility.Hidden;
                            Color_Sel_Canvas.IsEnabled = false;
                            Bri_Grid.Visibility = Visibility.Hidden;
                            SP_Grid.Visibility = Visibility.Hidden;
                        }
                        else if (Area_But_Array[Area_index_num].Name.CompareTo("Area21_1") == 0 || Area_But_Array[Area_index_num].Name.CompareTo("Area23_1") == 0)
                        {
                            Color_Grid.Visibility = Visibility.Visible;
                            Color_Sel_Canvas.IsEnabled = false;
                            Set_F_Color();
                            Bri_Grid.Visibility = Visibility.Hidden;
                            SP_Grid.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            // Names not matched above fall to Check_No_Mcu_LED: true gives the
                            // restricted layouts, false gives the full blink layout.
                            if (Led_Fun.Check_No_Mcu_LED())
                            {
                                // Under Check_No_Mcu_LED, "Area2_0" hides the colour grid, and any
                                // other name shows it with the canvas disabled. Both branches call
                                // Set_F_Color and hide brightness and SP.
                                if (Area_But_Array[Area_index_num].Name.CompareTo("Area2_0") == 0)
                                {
                                    Color_Grid.Visibility = Visibility.Hidden;
                                    Color_Sel_Canvas.IsEnabled = false;
                                    Set_F_Color();
                                    Bri_Grid.Visibility = Visibility.Hidden;
                                    SP_Grid.Visibility = Visibility.Hidden;
                                }
                                else
                                {
                                    // Example: name "Area5_0" with Check_No_Mcu_LED true reaches
                                    // here, so colour is shown, cannot be picked, and Set_F_Color
                                    // runs.
                                    Color_Grid.Visibility = Visibility.Visible;
                                    Color_Sel_Canvas.IsEnabled = false;
                                    Set_F_Color();
                                    Bri_Grid.Visibility = Visibility.Hidden;
                                    SP_Grid.Visibility = Visibility.Hidden;
                                }
                            }
                            else
                            {
                                // Full blink layout: colour can be picked and brightness is shown,
                                // but SP is hidden. No other branch in this method ends with
                                // brightness visible and SP hidden.
                                Color_Grid.Visibility = Visibility.Visible;
                                Color_Sel_Canvas.IsEnabled = true;
                                Bri_Grid.Visibility = Visibility.Visible;
                                SP_Grid.Visibility = Visibility.Hidden;
                            }
                        }

                    }
                    else
                    {
                        // Nonzero layout: the standard colour-only result, with no name or MCU
                        // checks.
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // LOVE: button index 7, digital pattern hidden, extension settings shown, and the
                // standard two-way layout split.
                case LED_PATTERNS.LOVE://Love
                    Set_Pattern_Button_Status(7);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    // Layout 0 shows all four colour controls.
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        //New V2.0.8
                        Color_Grid.Visibility = Visibility.Visible;
                        // Nonzero layout: colour only, with brightness and SP hidden.
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                        //End V2.0.8
                    }
                    break;
                // HEART_BEAT: button index 8. This is the first case that shows the digital
                // pattern panel, and one of four that dim the colour grid.
                case LED_PATTERNS.HEART_BEAT://Heart Beat
                    // Color_Grid is disabled at opacity 0.5 but still set Visible below, so it
                    // appears greyed out. The reset at the top of the method undoes this on the
                    // next change.
                    Color_Grid.IsEnabled = false;
                    Color_Grid.Opacity = 0.5;
                    Set_Pattern_Button_Status(8);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    // The digital pattern panel is shown with opacity 0 to 1. This case and every
                    // case from RAINBOW_VAWAVE through RAINBOW_BREATHE_Seamless show it; COLORFUL
                    // and the FULL_Color cases hide it.
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    // Layout 0 shows colour, brightness and SP.
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // For a nonzero layout, brightness and SP follow the extension device
                        // instead of being hidden. Ext_Led_Array is read only in this branch, so
                        // Ext_Area_index_num matters here only when Sel_Led_Leyout is nonzero.
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        // Example: with Sel_Led_Leyout 1 and a WS8205 at Ext_Area_index_num, the
                        // result is a dimmed, disabled colour grid with brightness and SP visible.
                        if (Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS8205 || Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS2805)
                        {
                            Bri_Grid.Visibility = Visibility.Visible;
                            SP_Grid.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Bri_Grid.Visibility = Visibility.Hidden;
                            SP_Grid.Visibility = Visibility.Hidden;
                        }
                    }
                    break;
                // RAINBOW_VAWAVE: button index 9, digital pattern shown, and the standard two-way
                // layout split.
                case LED_PATTERNS.RAINBOW_VAWAVE://Rainbow V Wave
                    Set_Pattern_Button_Status(9);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // RAINBOW_BREATHE: button index 10; the same panel handling as RAINBOW_VAWAVE.
                case LED_PATTERNS.RAINBOW_BREATHE://Rainbow Breathe
                    Set_Pattern_Button_Status(10);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // SMOOTH_LIGH_CHASING: button index 11; the same handling again.
                case LED_PATTERNS.SMOOTH_LIGH_CHASING:
                    Set_Pattern_Button_Status(11);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // DOUBLE_FLASH: button index 12, digital pattern shown. It is the only case in
                // this group with no Sel_Led_Leyout test.
                case LED_PATTERNS.DOUBLE_FLASH:
                    Set_Pattern_Button_Status(12);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    // Brightness and SP are set visible here and hidden again a few lines later in
                    // the same handler, so the later assignments decide: both end up hidden in
                    // every layout.
                    Bri_Grid.Visibility = Visibility.Visible;
                    SP_Grid.Visibility = Visibility.Visible;
                    // The colour grid and canvas are on in every layout.
                    Color_Grid.Visibility = Visibility.Visible;
                    Color_Sel_Canvas.IsEnabled = true;
                    Bri_Grid.Visibility = Visibility.Hidden;
                    SP_Grid.Visibility = Visibility.Hidden;
                    break;
                // WARNING_LIGH_FLASH: button index 13. It dims the colour grid like HEART_BEAT but
                // uses the plain two-way layout split.
                case LED_PATTERNS.WARNING_LIGH_FLASH://Warning light Flash
                    // Disabled at 0.5 opacity until the next pattern change resets it.
                    Color_Grid.IsEnabled = false;
                    Color_Grid.Opacity = 0.5;
                    Set_Pattern_Button_Status(13);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // ORANGE_BREATHE: button index 15. It dims the colour grid and uses the standard
                // layout split.
                case LED_PATTERNS.ORANGE_BREATHE://Orange
                    Color_Grid.IsEnabled = false;
                    Color_Grid.Opacity = 0.5;
                    Set_Pattern_Button_Status(15);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // Tornado: button index 16. It dims the colour grid and uses the standard layout
                // split.
                case LED_PATTERNS.Tornado://Tornado
                    Color_Grid.IsEnabled = false;
                    Color_Grid.Opacity = 0.5;
                    Set_Pattern_Button_Status(16);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // WaterFall: button index 14. The index comes from the argument, not from the
                // case's place in source order, which is after 15 and 16.
                case LED_PATTERNS.WaterFall://WaterFall
                    Set_Pattern_Button_Status(14);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // Climbing: button index 18, digital pattern shown, standard layout split.
                case LED_PATTERNS.Climbing://Climbing
                    Set_Pattern_Button_Status(18);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // RAINBOW_BREATHE_Seamless: button index 19, digital pattern shown, standard
                // layout split.
                case LED_PATTERNS.RAINBOW_BREATHE_Seamless://Rainbow Seamless
                    Set_Pattern_Button_Status(19);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Visible, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(0, 1, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // COLORFUL: button index 23. Apart from the index, it matches DREAM_COLOR_V2:
                // digital pattern hidden, colour grid hidden, and brightness and SP from the
                // device check.
                case LED_PATTERNS.COLORFUL://Colorful 
                    Set_Pattern_Button_Status(23);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    Color_Grid.Visibility = Visibility.Hidden;
                    Color_Sel_Canvas.IsEnabled = false;
                    // As in DREAM_COLOR_V2, the device check runs in every layout, so
                    // Ext_Area_index_num must be valid for Ext_Led_Array even when Sel_Led_Leyout
                    // is 0.
                    if (Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS8205 || Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS2805)
                    {
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // FULL_Color_HEART_BEAT: button index 24. The digital pattern is hidden, the
                // colour grid follows the layout, and a nonzero layout uses the device check as in
                // HEART_BEAT, but without dimming the colour grid.
                case LED_PATTERNS.FULL_Color_HEART_BEAT://New HEART_BEAT new v2.0.8
                    Set_Pattern_Button_Status(24);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    // Layout 0 shows colour, brightness and SP without reading Ext_Led_Array.
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        // A nonzero layout shows brightness and SP only for WS8205 or WS2805.
                        if (Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS8205 || Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS2805)
                        {
                            Bri_Grid.Visibility = Visibility.Visible;
                            SP_Grid.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Bri_Grid.Visibility = Visibility.Hidden;
                            SP_Grid.Visibility = Visibility.Hidden;
                        }
                    }
                    break;
                // FULL_Color_COLOR_BREATHE: button index 25; the same handling as COLORFUL.
                case LED_PATTERNS.FULL_Color_COLOR_BREATHE://new colorbreathe V2.0.8
                    Set_Pattern_Button_Status(25);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    Color_Grid.Visibility = Visibility.Hidden;
                    Color_Sel_Canvas.IsEnabled = false;
                    // The device check is unguarded here too.
                    if (Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS8205 || Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS2805)
                    {
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    break;
                // FULL_Color_RAINBOW_VAWAVE: button index 26; the same structure as
                // FULL_Color_HEART_BEAT.
                case LED_PATTERNS.FULL_Color_RAINBOW_VAWAVE://new RAINBOW_VAWAVE V2.0.8
                    Set_Pattern_Button_Status(26);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    if (Sel_Led_Leyout == 0)
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Sel_Canvas.IsEnabled = true;
                        // Example: with Sel_Led_Leyout 2 and a device other than WS8205 or WS2805,
                        // colour is selectable and brightness and SP are hidden.
                        if (Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS8205 || Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS2805)
                        {
                            Bri_Grid.Visibility = Visibility.Visible;
                            SP_Grid.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Bri_Grid.Visibility = Visibility.Hidden;
                            SP_Grid.Visibility = Visibility.Hidden;
                        }
                    }
                    break;
                // FULL_Color_SMOOTH_LIGH_CHASING: button index 27; the same handling as COLORFUL,
                // with the colour grid hidden.
                case LED_PATTERNS.FULL_Color_SMOOTH_LIGH_CHASING://new SMOOTH_LIGH_CHASING V2.0.8
                    Set_Pattern_Button_Status(27);
                    Animation_Panel_Visibility(Script_Bar_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_Visibility(Digital_Pattern_Grid, Visibility.Hidden, Time_Spen_300);
                    Animation_Panel_OPacity(1, 0, Script_Bar_Grid);
                    Animation_Panel_OPacity(1, 0, Digital_Pattern_Grid);
                    Animation_Panel_Visibility(ExtSettingGrid, Visibility.Visible, new TimeSpan(0, 0, 0, 0, 100));
                    Animation_Panel_Visibility(Sen_Pat_Grid, Visibility.Hidden, new TimeSpan(0, 0, 0, 0, 100));
                    Color_Grid.Visibility = Visibility.Hidden;
                    Color_Sel_Canvas.IsEnabled = false;
                    // Brightness and SP depend only on the extension device, whatever the layout.
                    if (Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS8205 || Led_Fun.LEd_Layout.Ext_Led_Array[Ext_Area_index_num].extLDev == LedLib2.ExtLedDev.WS2805)
                    {
                        Bri_Grid.Visibility = Visibility.Visible;
                        SP_Grid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Bri_Grid.Visibility = Visibility.Hidden;
                        SP_Grid.Visibility = Visibility.Hidden;
                    }
                    // Last case. Since there is no default, any other Type falls out of the switch
                    // with the panels unchanged.
                    break;

            }
        }
    }
}
