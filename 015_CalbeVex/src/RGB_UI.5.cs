/*
 * Drives the color panel for combined lighting patterns on a device page. Set_VGA_Sel_Color lays
 * out up to eight V_Color_ swatch buttons and the Scr_Add/Scr_Dec arrows from a pattern's Type and
 * But_Args, decides whether the pattern still counts as its default, and sets the default/custom
 * check boxes to match. Clicking a swatch marks it as the active one by disabling it; the
 * Set_*_Pattern_Color methods later look for that disabled button and write the chosen color into
 * the matching But_Args slot of the target areas in ExtArea_info or Area_info, then rebuild
 * brushes with CommUI.set_brush. Set_to_Default_Color and Set_To_Cust_Color apply Default_Pattern
 * or Customized_Pattern to area buttons picked by the selected device's Model_Number. These
 * methods share Default_Pattern, Customized_Pattern, VGA_Grad_Color, VGA_Three_Color,
 * VGA3FAN.Area_List and Select_adv_devcie.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LedLib2;
namespace CalbeVex
{
    public partial class RGB_UI : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// Lays out the swatch buttons for mSel_Pattern and returns true when it is treated as the
        /// default pattern. A first pass sets each button's look and picks the arrow limits by
        /// Type. A second pass compares the pattern with Default_Pattern, or with the preset list,
        /// and stores Default_Pattern as a side effect. The last step syncs the check boxes and
        /// panels. The caller must pass a pattern with a non-null But_Args.
        /// </summary>
        private bool Set_VGA_Sel_Color(CommUI.Pattern_Comb_Item mSel_Pattern)
        {
            // Holds the first But_Args color seen in the type 38 branch. The ColorIndex == 0 test
            // keeps later loop passes from replacing it.
            uint ColorIndex = 0u;
            int BtnNumber = 0;
            // The two limits are read after the loop. Scr_Add is hidden when the color count is
            // above MaxShow, and Scr_Dec is hidden when the count is at most MinShow. Types that
            // reach the default case keep 7 and 2.
            int MaxShow = 7;
            int MinShow = 2;
            // Hidden up front. Only the type 38 branch shows it again, and only when the pattern
            // has at least one color.
            G_Color_0.Visibility = Visibility.Hidden;
            // The type 38 path below replaces this with a copy built from the selected pattern's
            // gradient stops.
            LinearGradientBrush Bakup_Brush = new LinearGradientBrush();
            // The buttons are found by the names V_Color_0 through V_Color_7. A name that does not
            // resolve to a Button is skipped.
            for (int i = 0; i < 8; i++)
            {
                if (FindName("V_Color_" + i) is Button button)
                {
                    // Re-enabling every found button clears the "active" mark, which is a disabled
                    // button, left over from an earlier swatch click.
                    button.IsEnabled = true;
                    switch (mSel_Pattern.Type)
                    {
                        // Type 48 keeps all eight slots visible. Slots past the pattern's colors
                        // get a fixed placeholder color and no label. For example, 3 colors gives
                        // buttons 0 to 2 labelled "1" to "3", and buttons 3 to 7 get the
                        // placeholder. With MaxShow 0 and MinShow 9, both arrows end up hidden for
                        // any count up to 9.
                        case 48:
                            MaxShow = 0;
                            MinShow = 9;
                            if (button.Visibility == Visibility.Hidden)
                            {
                                button.Visibility = Visibility.Visible;
                            }
                            BtnNumber = mSel_Pattern.But_Args.Count;
                            if (i < BtnNumber)
                            {
                                // The label is the 1-based slot number, so slot i shows i + 1.
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[i].Color));
                                button.Content = (i + 1).ToString();
                            }
                            else
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(4285558896u));
                                button.Content = "";
                            }
                            break;
                        // Type 44 uses the same slot layout. It hides the add arrow above 7 colors
                        // and hides the remove arrow for any count up to 9.
                        case 44:
                            MaxShow = 7;
                            MinShow = 9;
                            if (button.Visibility == Visibility.Hidden)
                            {
                                button.Visibility = Visibility.Visible;
                            }
                            BtnNumber = mSel_Pattern.But_Args.Count;
                            if (i < BtnNumber)
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[i].Color));
                                button.Content = (i + 1).ToString();
                            }
                            else
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(4285558896u));
                                button.Content = "";
                            }
                            break;
                        // Types 57 and 59 use the same layout. MaxShow 0 hides the add arrow as
                        // soon as there is one color, and the remove arrow appears only above 2
                        // colors.
                        case 57:
                        case 59:
                            MaxShow = 0;
                            MinShow = 2;
                            if (button.Visibility == Visibility.Hidden)
                            {
                                button.Visibility = Visibility.Visible;
                            }
                            BtnNumber = mSel_Pattern.But_Args.Count;
                            if (i < BtnNumber)
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[i].Color));
                                button.Content = (i + 1).ToString();
                            }
                            else
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(4285558896u));
                                button.Content = "";
                            }
                            break;
                        // Types 61 and 62 use the same layout. With both limits at 2, a 2-color
                        // pattern shows neither arrow and a 3-color pattern shows only the remove
                        // arrow.
                        case 61:
                        case 62:
                            MaxShow = 2;
                            MinShow = 2;
                            if (button.Visibility == Visibility.Hidden)
                            {
                                button.Visibility = Visibility.Visible;
                            }
                            BtnNumber = mSel_Pattern.But_Args.Count;
                            if (i < BtnNumber)
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[i].Color));
                                button.Content = (i + 1).ToString();
                            }
                            else
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(4285558896u));
                                button.Content = "";
                            }
                            break;
                        // These types state the same limits that the default case keeps (7 and 2).
                        // Unlike the default case, they still show every slot and paint the unused
                        // ones with the placeholder.
                        case 40:
                        case 52:
                        case 55:
                        case 60:
                            MaxShow = 7;
                            MinShow = 2;
                            if (button.Visibility == Visibility.Hidden)
                            {
                                button.Visibility = Visibility.Visible;
                            }
                            BtnNumber = mSel_Pattern.But_Args.Count;
                            if (i < BtnNumber)
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[i].Color));
                                button.Content = (i + 1).ToString();
                            }
                            else
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(4285558896u));
                                button.Content = "";
                            }
                            break;
                        // For type 39, the minimum depends on the selected device. Models 109 and
                        // 110 keep the remove arrow hidden up to 8 colors, and other models up to
                        // 2.
                        case 39:
                            if (Device_But_Array[Select_adv_devcie].Model_Number == 109 || Device_But_Array[Select_adv_devcie].Model_Number == 110)
                            {
                                MaxShow = 7;
                                MinShow = 8;
                            }
                            else
                            {
                                MaxShow = 7;
                                MinShow = 2;
                            }
                            if (button.Visibility == Visibility.Hidden)
                            {
                                button.Visibility = Visibility.Visible;
                            }
                            BtnNumber = mSel_Pattern.But_Args.Count;
                            if (i < BtnNumber)
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[i].Color));
                                button.Content = (i + 1).ToString();
                            }
                            else
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(4285558896u));
                                button.Content = "";
                            }
                            break;
                        // Type 58 uses the same slot layout, with the remove arrow hidden up to 8
                        // colors.
                        case 58:
                            MaxShow = 7;
                            MinShow = 8;
                            if (button.Visibility == Visibility.Hidden)
                            {
                                button.Visibility = Visibility.Visible;
                            }
                            BtnNumber = mSel_Pattern.But_Args.Count;
                            if (i < BtnNumber)
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[i].Color));
                                button.Content = (i + 1).ToString();
                            }
                            else
                            {
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(4285558896u));
                                button.Content = "";
                            }
                            break;
                        // Type 38 shows a single gradient swatch, G_Color_0, in place of the
                        // numbered buttons. Every V_Color_ button is hidden, and those backed by a
                        // color still get VGA_Grad_Color as their background.
                        case 38:
                            MaxShow = 0;
                            MinShow = 2;
                            if (i < mSel_Pattern.But_Args.Count)
                            {
                                if (ColorIndex == 0)
                                {
                                    ColorIndex = mSel_Pattern.But_Args[i].Color;
                                }
                                button.Visibility = Visibility.Hidden;
                                button.Background = VGA_Grad_Color;
                                button.Content = "";
                                G_Color_0.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                button.Visibility = Visibility.Hidden;
                            }
                            break;
                        // Types 42, 50 and 56 show one button per color. Each one is painted from
                        // VGA_Three_Color as that array stands when the loop runs, and the second
                        // switch below refreshes the array and V_Color_0..2. Buttons past the
                        // color count are hidden.
                        case 42:
                        case 50:
                        case 56:
                            MaxShow = 2;
                            MinShow = 4;
                            if (i < mSel_Pattern.But_Args.Count)
                            {
                                if (button.Visibility == Visibility.Hidden)
                                {
                                    button.Visibility = Visibility.Visible;
                                }
                                button.Background = VGA_Three_Color[i];
                                button.Content = (i + 1).ToString();
                            }
                            else
                            {
                                button.Visibility = Visibility.Hidden;
                            }
                            break;
                        // Any other type shows exactly as many buttons as the pattern has colors
                        // and hides the rest.
                        default:
                            if (i < mSel_Pattern.But_Args.Count)
                            {
                                if (button.Visibility == Visibility.Hidden)
                                {
                                    button.Visibility = Visibility.Visible;
                                }
                                button.Background = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[i].Color));
                                button.Content = (i + 1).ToString();
                            }
                            else
                            {
                                button.Visibility = Visibility.Hidden;
                            }
                            break;
                    }
                }
            }
            // Both arrows are reset to visible first, so that a value hidden by the previous
            // pattern does not stay hidden.
            Scr_Add.Visibility = Visibility.Visible;
            Scr_Dec.Visibility = Visibility.Visible;
            // Example: with the defaults 7 and 2, a 5-color pattern keeps both arrows, and an
            // 8-color pattern hides Scr_Add.
            if (mSel_Pattern.But_Args.Count > MaxShow)
            {
                Scr_Add.Visibility = Visibility.Hidden;
            }

            if (mSel_Pattern.But_Args.Count <= MinShow)
            {
                Scr_Dec.Visibility = Visibility.Hidden;
            }
            // Decides which check box ends up checked. It starts as true, so unlisted types count
            // as default.
            bool Is_Default_Color = true;
            switch (mSel_Pattern.Type)
            {
                case 38:
                    // Copies the pattern's own gradient so that G_Color_0 can show the custom
                    // gradient when the pattern is not the default.
                    Bakup_Brush = new LinearGradientBrush(mSel_Pattern.Bg_Brush_Linear.GradientStops);
                    // Looked up by Type and kept in the Default_Pattern field, which
                    // Set_to_Default_Color applies later. It may be null.
                    Default_Pattern = Get_Comb_Pattern_Index(mSel_Pattern.Type);
                    // When the default box is already checked, the test is whether the first color
                    // is one of the presets in CommUI.mColors3. A match shows gray swatches and
                    // counts as default. No match shows the stored gradient and counts as custom.
                    // This path needs at least one But_Args entry.
                    if (VGA_Default_Color.IsChecked == true)
                    {
                        Is_Default_Color = false;
                        for (int b = 0; b < CommUI.mColors3.Length; b++)
                        {
                            if (CommUI.mColors3[b] == mSel_Pattern.But_Args[0].Color)
                            {
                                VGA_Grad_Color = new SolidColorBrush(System.Windows.Media.Colors.Gray);
                                G_Color_0.Background = VGA_Grad_Color;
                                V_Color_0.Background = VGA_Grad_Color;
                                Is_Default_Color = true;
                                break;
                            }
                        }
                        if (!Is_Default_Color)
                        {
                            VGA_Grad_Color = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[0].Color));
                            G_Color_0.Background = Bakup_Brush;
                            V_Color_0.Background = VGA_Grad_Color;
                        }
                        // This break leaves the Type switch, so the Default_Pattern comparison
                        // below runs only when the default box is not checked.
                        break;
                    }
                    // When not checked, the pattern counts as default only if Default_Pattern has
                    // the same number of colors in the same order. If Default_Pattern is null, the
                    // result stays default.
                    VGA_Grad_Color = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[0].Color));
                    if (Default_Pattern != null)
                    {
                        if (Default_Pattern.But_Args.Count != mSel_Pattern.But_Args.Count)
                        {
                            G_Color_0.Background = Bakup_Brush;
                            V_Color_0.Background = VGA_Grad_Color;
                            Is_Default_Color = false;
                            break;
                        }
                        for (int a = 0; a < Default_Pattern.But_Args.Count; a++)
                        {
                            if (Default_Pattern.But_Args[a].Color != mSel_Pattern.But_Args[a].Color)
                            {
                                G_Color_0.Background = Bakup_Brush;
                                V_Color_0.Background = VGA_Grad_Color;
                                Is_Default_Color = false;
                                // This break only leaves the for loop, because the first
                                // mismatched color is enough to mark the pattern as custom.
                                break;
                            }
                        }
                    }
                    break;
                case 42:
                case 50:
                case 56:
                    // All three slots start gray, so the default case displays gray swatches.
                    VGA_Three_Color[0] = new SolidColorBrush(System.Windows.Media.Colors.Gray);
                    VGA_Three_Color[1] = new SolidColorBrush(System.Windows.Media.Colors.Gray);
                    VGA_Three_Color[2] = new SolidColorBrush(System.Windows.Media.Colors.Gray);
                    Default_Pattern = Get_Comb_Pattern_Index(mSel_Pattern.Type);
                    if (VGA_Default_Color.IsChecked == true)
                    {
                        // With the default box checked, a Colorindex of 0 or 1 on the first entry
                        // means default. Any other value means custom, and in that case the
                        // swatches stay gray.
                        if (mSel_Pattern.But_Args[0].Colorindex == 0 || mSel_Pattern.But_Args[0].Colorindex == 1)
                        {
                            Is_Default_Color = true;
                        }
                        else
                        {
                            Is_Default_Color = false;
                        }
                        break;
                    }
                    // Reads entries 0 to 2, so these types need at least three colors.
                    VGA_Three_Color[0] = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[0].Color));
                    VGA_Three_Color[1] = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[1].Color));
                    VGA_Three_Color[2] = new SolidColorBrush(CommUI.Int_To_Color(mSel_Pattern.But_Args[2].Color));
                    // A default marker (0 or 1) is changed to 2 on all three entries. A later call
                    // made with the default box checked will then report this pattern as custom.
                    if (mSel_Pattern.But_Args[0].Colorindex == 0 || mSel_Pattern.But_Args[0].Colorindex == 1)
                    {
                        mSel_Pattern.But_Args[0].Colorindex = 2;
                        mSel_Pattern.But_Args[1].Colorindex = 2;
                        mSel_Pattern.But_Args[2].Colorindex = 2;
                    }
                    // Reaching this point (default box unchecked) always yields custom for these
                    // types, and V_Color_0..2 show the real colors.
                    Is_Default_Color = false;
                    V_Color_0.Background = VGA_Three_Color[0];
                    V_Color_1.Background = VGA_Three_Color[1];
                    V_Color_2.Background = VGA_Three_Color[2];
                    break;
                case 39:
                case 40:
                case 44:
                case 48:
                case 52:
                case 55:
                case 57:
                case 58:
                case 59:
                case 60:
                case 61:
                case 62:
                case 66:
                    // For these types, the pattern is default only if Default_Pattern exists with
                    // the same count and the same colors in order. Example: a default of [A, B]
                    // against a selection of [A, C] turns false at c = 1.
                    Is_Default_Color = true;
                    Default_Pattern = Get_Comb_Pattern_Index(mSel_Pattern.Type);
                    if (Default_Pattern != null)
                    {
                        if (Default_Pattern.But_Args.Count != mSel_Pattern.But_Args.Count)
                        {
                            Is_Default_Color = false;
                            break;
                        }
                        for (int c = 0; c < Default_Pattern.But_Args.Count; c++)
                        {
                            if (Default_Pattern.But_Args[c].Color != mSel_Pattern.But_Args[c].Color)
                            {
                                Is_Default_Color = false;
                                break;
                            }
                        }
                    }
                    break;
                default:
                    // Types not listed are always treated as default.
                    Is_Default_Color = true;
                    break;
            }
            if (Is_Default_Color)
            {
                VGA_Default_Color.IsChecked = true;
                VGA_Cust_Color.IsChecked = false;
                // The arguments to Show_VGA_Sel_Color are chosen per type. Types 41 and 43 are
                // listed only here; in the button loop they take the default layout.
                switch (mSel_Pattern.Type)
                {
                    case 38:
                        Show_VGA_Sel_Color(Show: false, Visibility.Visible, Visibility.Hidden);
                        break;
                    case 42:
                    case 50:
                    case 56:
                        Show_VGA_Sel_Color(Show: false, Visibility.Collapsed, Visibility.Visible);
                        break;
                    case 39:
                    case 40:
                    case 41:
                    case 43:
                    case 44:
                    case 48:
                    case 55:
                    case 57:
                    case 58:
                    case 59:
                    case 60:
                    case 61:
                    case 62:
                    case 66:
                        Show_VGA_Sel_Color(Show: false, Visibility.Hidden, Visibility.Hidden);
                        break;
                    default:
                        // Unlisted types keep the color panel open even in default mode.
                        Show_VGA_Sel_Color(Show: true, Visibility.Hidden, Visibility.Hidden);
                        break;
                }
            }
            else
            {
                // In custom mode the first swatch is made active, which also shows and enables
                // Color_Grid, before the check boxes are switched to custom.
                VGA_Sel_Color_Click_Fun(0);
                VGA_Default_Color.IsChecked = false;
                VGA_Cust_Color.IsChecked = true;
                Show_VGA_Sel_Color(Show: true, Visibility.Hidden, Visibility.Hidden, Show_Color_Grid: true);
            }
            return Is_Default_Color;
        }

        /// <summary>
        /// Handles a click on a preset gradient swatch named G_Color_0 to G_Color_9. The button's
        /// Uid gives the index, and its background color is read as a uint. The clicked swatch is
        /// disabled and the others are enabled. The index and color are then written into every
        /// color entry of every area in VGA3FAN.Area_List, not only the selected ones. The cast
        /// needs the clicked button's Background to be a SolidColorBrush; otherwise it throws.
        /// </summary>
        private void VGA_Gard_Default_Color_Click(object sender, RoutedEventArgs e)
        {
            int Btn_index = 0;
            if (sender is Button mButton && int.TryParse(mButton.Uid, out Btn_index))
            {
                uint Set_Color = CommUI.Color_To_Int(((SolidColorBrush)mButton.Background).Color);
                for (int i = 0; i < 10; i++)
                {
                    if (FindName("G_Color_" + i) is Button button)
                    {
                        if (i == Btn_index)
                        {
                            button.IsEnabled = false;
                            // This runs inside the matching-button branch, so the areas are
                            // updated exactly once per click.
                            foreach (VGAUI.VGA_Area_Class item in VGA3FAN.Area_List)
                            {
                                foreach (CommUI.Color_Sceenes_class item2 in ExtArea_info[item.Area_Index].Pattern_info.But_Args)
                                {
                                    item2.Colorindex = Btn_index;
                                    item2.Color = Set_Color;
                                }
                                // set_brush rebuilds the pattern's brushes from the updated
                                // entries, and the new gradient is copied to the area's BG_Liner
                                // so the area's display follows.
                                CommUI.set_brush(ref ExtArea_info[item.Area_Index].Pattern_info);
                                item.BG_Liner = ExtArea_info[item.Area_Index].Pattern_info.Bg_Brush_Linear;
                            }
                        }
                        else
                        {
                            button.IsEnabled = true;
                        }
                    }
                }
            }
            // The save flag is set even when the sender is not a Button or its Uid is not numeric.
            Set_Need_Save(Save_flag: true);
        }
        /// <summary>
        /// Parses the clicked swatch's Uid as its slot index and hands it to
        /// VGA_Sel_Color_Click_Fun. A non-numeric Uid does nothing.
        /// </summary>
        private void VGA_Sel_Color_Click(object sender, RoutedEventArgs e)
        {
            int Btn_index = 0;
            if (sender is Button mButton && int.TryParse(mButton.Uid, out Btn_index))
            {
                VGA_Sel_Color_Click_Fun(Btn_index);
                return;
            }
        }
        /// <summary>
        /// Marks slot Uid as active by disabling it and enabling the other V_Color_ buttons; the
        /// Set_*_Pattern_Color methods later look for that disabled button. Buttons with a
        /// non-solid background, such as the type 38 gradient, and buttons whose solid color is RGB
        /// 112,112,112 are left exactly as they are. Color_Grid is shown and enabled only when the
        /// button for Uid qualifies.
        /// </summary>
        private void VGA_Sel_Color_Click_Fun(int Uid)
        {
            for (int i = 0; i < 8; i++)
            {
                if (!(FindName("V_Color_" + i) is Button button))
                {
                    continue;
                }
              
                if (button.Background is SolidColorBrush solidColorBrush && solidColorBrush.Color != System.Windows.Media.Color.FromRgb(112, 112, 112))
                {
                    if (i == Uid)
                    {
                        button.IsEnabled = false;
                        Color_Grid.Visibility = Visibility.Visible;
                        Color_Grid.IsEnabled = true;
                        Color_Grid.Opacity = 1.0;
                    }
                    else
                    {
                        button.IsEnabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Applies Default_Pattern, as stored by the last Set_VGA_Sel_Color call, to the selected
        /// device. The Model_Number picks the area-button name prefix and the reset routine. Groups
        /// that pass Select_ALL: true reset every area button under that prefix. Models not listed
        /// are handled only when their Item_Number is 999.
        /// </summary>
        private void Set_to_Default_Color()
        {
            List<int> del_list = new List<int>();
            switch (Device_But_Array[Select_adv_devcie].Model_Number)
            {
                case 50:
                case 51:
                case 78:
                case 79:
                case 114:
                case 115:
                case 129:
                case 130:
                    del_list = Reset_VGA_Fan_Area_But(Default_Pattern, "Area_", Select_ALL: true);
                    break;
                case 52:
                case 80:
                case 117:
                case 132:
                    del_list = Reset_VGA_Fan_Area_But(Default_Pattern, "Area2_", Select_ALL: true);
                    break;
                case 94:
                case 95:
                case 124:
                case 139:
                    del_list = Reset_VGA_Fan_Area_But(Default_Pattern, "Area15_");
                    break;
                case 96:
                case 97:
                case 109:
                case 110:
                case 125:
                case 127:
                case 140:
                case 142:
                    del_list = Reset_VGA_Fan_Area_But(Default_Pattern, "Area16_");
                    break;
                case 53:
                case 81:
                case 116:
                case 131:
                    del_list = Reset_VGA_Fan_Area_But(Default_Pattern, "Area3_", Select_ALL: true);
                    break;
                case 63:
                case 82:
                case 92:
                case 93:
                case 118:
                case 123:
                case 133:
                case 138:
                    del_list = Reset_VGA_Fan_Area_But(Default_Pattern, "Area6_", Select_ALL: true);
                    break;
                case 75:
                case 85:
                case 121:
                case 136:
                    del_list = Reset_VGA_Fan_Area_But(Default_Pattern, "Area12_", Select_ALL: true);
                    break;
                case 74:
                case 84:
                case 120:
                case 135:
                    del_list = Reset_VGA_Fan_Area_But(Default_Pattern, "Area11_");
                    break;
                case 99:
                case 100:
                case 126:
                case 141:
                    del_list = Reset_VGA_Fan_Area_But(Default_Pattern, "Area17_");
                    break;
                case 90:
                case 91:
                case 122:
                case 137:
                    del_list = Reset_VGA_Fan_Area_But(Default_Pattern, "Area14_");
                    break;
                case 56:
                    // Models 56, 68, 106, 144, 146 and 72 use the ATC800 reset routine instead of
                    // the VGA fan one.
                    del_list = Reset_ATC800_Fan_Area_But(Default_Pattern, "Area7_");
                    break;
                case 68:
                case 106:
                case 144:
                case 146:
                    del_list = Reset_ATC800_Fan_Area_But(Default_Pattern, "Area9_");
                    // Only this group also sends the result at once: the indices returned by the
                    // reset are turned into an area list for Led_Fun.Set_Adv_mode.
                    Led_Fun.Set_Adv_mode(Create_Apply_Area_List(del_list, ExtArea_info, Default_Pattern));
                    break;
                case 72:
                    del_list = Reset_ATC800_Fan_Area_But(Default_Pattern, "Area10_");
                    break;
                case 89:
                    // Model 89 has no area buttons. The panel is redrawn from Default_Pattern, the
                    // pattern is stored into the device's ext area, and the preview button's text
                    // takes its gradient.
                    Set_VGA_Sel_Color(Default_Pattern);
                    ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Pattern_info = Default_Pattern;
                    Show_But.Foreground = Default_Pattern.Bg_Brush_Linear;
                    break;
                default:
                    // Models not listed change only when Item_Number is 999; any other device is
                    // left untouched.
                    if (Device_But_Array[Select_adv_devcie].Item_Number == 999)
                    {
                        Set_VGA_Sel_Color(Default_Pattern);
                        Reset_Area_But(false);
                    }

                    break;
            }
        }
        /// <summary>
        /// Mirrors Set_to_Default_Color with Customized_Pattern, after first passing that pattern
        /// to Set_New_Custimized_Pattern. It differs in two ways: it adds model 143 (Area18_) and
        /// has no model 89 case, so model 89 goes through the Item_Number check here.
        /// </summary>
        private void Set_To_Cust_Color()
        {
            List<int> del_list = new List<int>();
            Set_New_Custimized_Pattern(Customized_Pattern);
            switch (Device_But_Array[Select_adv_devcie].Model_Number)
            {
                case 50:
                case 51:
                case 78:
                case 79:
                case 114:
                case 115:
                case 129:
                case 130:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area_", Select_ALL: true);
                    break;
                case 52:
                case 80:
                case 117:
                case 132:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area2_", Select_ALL: true);
                    break;
                case 94:
                case 95:
                case 124:
                case 139:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area15_");
                    break;
                case 96:
                case 97:
                case 109:
                case 110:
                case 125:
                case 127:
                case 140:
                case 142:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area16_");
                    break;
                case 53:
                case 81:
                case 116:
                case 131:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area3_", Select_ALL: true);
                    break;
                case 63:
                case 82:
                case 92:
                case 93:
                case 118:
                case 123:
                case 133:
                case 138:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area6_", Select_ALL: true);
                    break;
                // Model 143 has a case only on the custom path. On the default path it falls to
                // the Item_Number check.
                case 143:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area18_");
                    break;
                case 75:
                case 85:
                case 121:
                case 136:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area12_", Select_ALL: true);
                    break;
                case 74:
                case 84:
                case 120:
                case 135:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area11_");
                    break;
                case 99:
                case 100:
                case 126:
                case 141:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area17_");
                    break;
                case 90:
                case 91:
                case 122:
                case 137:
                    del_list = Reset_VGA_Fan_Area_But(Customized_Pattern, "Area14_");
                    break;
                case 56:
                    del_list = Reset_ATC800_Fan_Area_But(Customized_Pattern, "Area7_");
                    break;
                case 68:
                case 106:
                case 144:
                case 146:
                    del_list = Reset_ATC800_Fan_Area_But(Customized_Pattern, "Area9_");
                    Led_Fun.Set_Adv_mode(Create_Apply_Area_List(del_list, ExtArea_info, Customized_Pattern));
                    break;
                case 72:
                    del_list = Reset_ATC800_Fan_Area_But(Customized_Pattern, "Area10_");
                    break;
                default:
                    if (Device_But_Array[Select_adv_devcie].Item_Number == 999)
                    {
                        Set_VGA_Sel_Color(Customized_Pattern);
                        Reset_Area_But(false);
                    }

                    break;
            }
        }
        /// <summary>
        /// Shared click handler for both check boxes: Uid 0 is the default box and Uid 1 is the
        /// custom box. The two are kept mutually exclusive, so unchecking either one checks the
        /// other and applies its pattern. The sender must be a CheckBox or the cast throws.
        /// Check_Select_Status runs before any change.
        /// </summary>
        private void VGA_Default_Color_Click(object sender, RoutedEventArgs e)
        {
            Check_Select_Status();
            CheckBox button = (CheckBox)sender;
            int Btn_index = -1;
            // A non-numeric Uid, or a value other than 0 or 1, changes nothing, but the save flag
            // below is still set.
            if (int.TryParse(button.Uid, out Btn_index))
            {
                switch (Btn_index)
                {
                    case 0:
                        if (VGA_Default_Color.IsChecked == true)
                        {
                            VGA_Cust_Color.IsChecked = false;
                            Set_to_Default_Color();
                        }
                        else
                        {
                            VGA_Cust_Color.IsChecked = true;
                            Set_To_Cust_Color();
                        }
                        break;
                    case 1:
                        if (VGA_Cust_Color.IsChecked == true)
                        {
                            VGA_Default_Color.IsChecked = false;
                            Set_To_Cust_Color();
                        }
                        else
                        {
                            VGA_Default_Color.IsChecked = true;
                            Set_to_Default_Color();
                        }
                        break;
                }
            }
            Set_Need_Save(Save_flag: true);
        }
        /// <summary>
        /// Writes Set_Color into the active slot, meaning the first disabled button from But_Name0
        /// to But_Name7 that has a numeric Uid. The target is the pattern of Area_info at
        /// Area_index_num. The first three entries get Colorindex 2, which Set_VGA_Sel_Color reads
        /// as custom, so the pattern needs at least three entries and a Uid within range.
        /// </summary>
        private List<CommUI.Area_class> Set_MB_Ext_Special_Pattern_Color(int MB_Area_index, System.Windows.Media.Color Set_Color, string But_Name = "V_Color_", bool Special_Brush = false)
        {
            int Btn_index = 0;
            List<CommUI.Area_class> TR_List = new List<CommUI.Area_class>();
            for (int i = 0; i < 8; i++)
            {
                if (FindName(But_Name + i) is Button button && !button.IsEnabled && int.TryParse(button.Uid, out Btn_index))
                {
                    Area_info[Area_index_num].Pattern_info.But_Args[0].Colorindex = 2;
                    Area_info[Area_index_num].Pattern_info.But_Args[1].Colorindex = 2;
                    Area_info[Area_index_num].Pattern_info.But_Args[2].Colorindex = 2;
                    Area_info[Area_index_num].Pattern_info.But_Args[Btn_index].Color = CommUI.Color_To_Int(Set_Color);
                    // The brushes are rebuilt before the swatch is repainted, so the area's
                    // pattern and the button show the same color.
                    CommUI.set_brush(ref Area_info[Area_index_num].Pattern_info);
                    button.Background = new SolidColorBrush(Set_Color);
                    // Stops after the first active button, so only one slot changes per call.
                    break;
                }
            }
            return TR_List;
        }
        /// <summary>
        /// Writes Set_Color into the slot of each disabled button with a numeric Uid, for a single
        /// ext area. There is no break, so several disabled buttons each receive the color, and the
        /// area is added to the returned list once per such button. After each write,
        /// Customized_Pattern is replaced by a new Pattern_Comb_Item built from the area's current
        /// pattern, so it ends up holding the last state.
        /// </summary>
        private List<CommUI.Area_class> Set_Other_Ext_Special_Pattern_Color(int Area_Index, System.Windows.Media.Color Set_Color, string But_Name = "V_Color_", bool Special_Brush = false)
        {
            List<CommUI.Area_class> TR_List = new List<CommUI.Area_class>();
            int Btn_index = 0;
            Button button;
            bool Get_First_Default = false;
            for (int i = 0; i < 8; i++)
            {
                button = FindName(But_Name + i) as Button;
                if ((button) != null && !button.IsEnabled && int.TryParse(button.Uid, out Btn_index))
                {
                    ExtArea_info[Area_Index].Pattern_info.But_Args[Btn_index].Color = CommUI.Color_To_Int(Set_Color);
                    // Special_Brush is passed through to set_brush here, which decides how the
                    // brush is rebuilt.
                    CommUI.set_brush(ref ExtArea_info[Area_Index].Pattern_info, Special_Brush);
                    TR_List.Add(ExtArea_info[Area_Index]);
                    if (Get_First_Default == false)
                    {
                        Customized_Pattern = new CommUI.Pattern_Comb_Item(ExtArea_info[Area_Index].Pattern_info);
                    }

                    button.Background = new SolidColorBrush(Set_Color);
                }
            }
            // Runs even when no button was active. The first entry's Colorindex is set to the
            // color count; for example, 4 colors gives 4. The pattern needs at least one entry.
            ExtArea_info[Area_Index].Pattern_info.But_Args[0].Colorindex = ExtArea_info[Area_Index].Pattern_info.But_Args.Count;
            return TR_List;
        }
        /// <summary>
        /// Applies Set_Color to the active slot of every selected area in VGA3FAN.Area_List. Each
        /// area's BG_Liner is refreshed from the rebuilt gradient, and each updated area is added
        /// to the returned list. Only the first disabled button with a numeric Uid is used, because
        /// of the break at the end. Area_name tells Set_Area_Info which area group to update.
        /// </summary>
        private List<CommUI.Area_class> Set_VGA_Ext_Special_Pattern_Color(string Area_name, System.Windows.Media.Color Set_Color, string But_Name = "V_Color_", bool Special_Brush = false)
        {
            List<CommUI.Area_class> TR_List = new List<CommUI.Area_class>();
            int Btn_index = 0;
            Button button;
            bool Get_First_Default = false;
            for (int i = 0; i < 8; i++)
            {
                button = FindName(But_Name + i) as Button;
                if ((button) != null && !button.IsEnabled && int.TryParse(button.Uid, out Btn_index))
                {
                    foreach (VGAUI.VGA_Area_Class item3 in VGA3FAN.Area_List)
                    {
                        if (item3.Selected)
                        {

                            ExtArea_info[item3.Area_Index].Pattern_info.But_Args[Btn_index].Color = CommUI.Color_To_Int(Set_Color);
                            CommUI.set_brush(ref ExtArea_info[item3.Area_Index].Pattern_info, Special_Brush);
                            item3.BG_Liner = ExtArea_info[item3.Area_Index].Pattern_info.Bg_Brush_Linear;
                            // For type 38, the first entry's Colorindex becomes 11.
                            // VGA_Grad_Color's color is changed in place, so every button that
                            // shares that brush repaints, and G_Color_0 takes the area's rebuilt
                            // gradient.
                            if (ExtArea_info[item3.Area_Index].Pattern_info.Type == 38)
                            {
                                ExtArea_info[item3.Area_Index].Pattern_info.But_Args[0].Colorindex = 11;
                                VGA_Grad_Color.Color = Set_Color;
                                LinearGradientBrush linearGradientBrush = ExtArea_info[item3.Area_Index].Pattern_info.Bg_Brush_Linear;
                                G_Color_0.Background = linearGradientBrush;
                            }
                            else if (ExtArea_info[item3.Area_Index].Pattern_info.Type == 42)
                            {
                                ExtArea_info[item3.Area_Index].Pattern_info.But_Args[0].Colorindex = 2;
                                ExtArea_info[item3.Area_Index].Pattern_info.But_Args[1].Colorindex = 2;
                                ExtArea_info[item3.Area_Index].Pattern_info.But_Args[2].Colorindex = 2;
                                VGA_Three_Color[Btn_index].Color = Set_Color;
                            }
                            else if (ExtArea_info[item3.Area_Index].Pattern_info.Type == 56)
                            {
                                ExtArea_info[item3.Area_Index].Pattern_info.But_Args[0].Colorindex = 2;
                                ExtArea_info[item3.Area_Index].Pattern_info.But_Args[1].Colorindex = 2;
                                ExtArea_info[item3.Area_Index].Pattern_info.But_Args[2].Colorindex = 2;
                                VGA_Three_Color[Btn_index].Color = Set_Color;
                            }
                            TR_List.Add(ExtArea_info[item3.Area_Index]);
                            if (Get_First_Default == false)
                            {
                                // Customized_Pattern is rebuilt from each selected area in turn,
                                // so it ends as a copy of the last selected area's pattern.
                                Customized_Pattern = new CommUI.Pattern_Comb_Item(ExtArea_info[item3.Area_Index].Pattern_info);
                            }
                        }
                    }
                    // Called once after all selected areas are updated, with the Byte5_Colorindex
                    // selector.
                    VGA3FAN.Set_Area_Info(VGAUI.Set_info_selection.Byte5_Colorindex, Area_name);
                    button.Background = new SolidColorBrush(Set_Color);
                    break;
                }
            }
            return TR_List;
        }
        /// <summary>
        /// Handles single-color patterns with no swatch lookup. For every selected area, the first
        /// color entry and the solid brush both take Set_Color, and the area's BG_Solid is updated
        /// to match. Areas that are not selected are skipped. Set_Area_Info is then called once
        /// with the Byte6_Colorindex selector, and the list of updated areas is returned.
        /// </summary>
        private List<CommUI.Area_class> Set_VGA_Ext_Pattern_Color(string Area_name, System.Windows.Media.Color Set_Color)
        {
            List<CommUI.Area_class> TR_List = new List<CommUI.Area_class>();
            foreach (VGAUI.VGA_Area_Class item in VGA3FAN.Area_List)
            {
                if (!item.Selected)
                {
                    continue;
                }

                ExtArea_info[item.Area_Index].Pattern_info.Bg_Brush_Solid = new SolidColorBrush(Set_Color);
                ExtArea_info[item.Area_Index].Pattern_info.But_Args[0].Color = CommUI.Color_To_Int(Set_Color);
                item.BG_Solid = ExtArea_info[item.Area_Index].Pattern_info.Bg_Brush_Solid;
                TR_List.Add(ExtArea_info[item.Area_Index]);
            }
            VGA3FAN.Set_Area_Info(VGAUI.Set_info_selection.Byte6_Colorindex, Area_name);
            return TR_List;
        }
    }
}
