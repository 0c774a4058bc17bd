/*
 * Handles the colour controls on the advanced lighting page for graphics-card fan areas, one
 * keyboard model and a two-area monitor. The colour handlers look up the current device through
 * Device_But_Array[Select_adv_devcie] and edit the Pattern_info of the affected entries in
 * ExtArea_info. They rebuild brushes with CommUI.set_brush, refresh the visuals, call
 * Set_Need_Save(true), and send the list of changed areas to Led_Fun.Set_Adv_mode. The Set_*
 * methods that fill combo boxes detach their SelectionChanged handler while they repopulate and
 * select, so restoring a saved choice neither edits patterns nor sends anything. The monitor
 * methods keep a pair of MArea_ buttons in step with two consecutive extended areas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VGAUI;
using UIEffect;
using static CalbeVex.CommUI;
using LedLib2;

namespace CalbeVex
{
    public partial class RGB_UI : System.Windows.Controls.UserControl
    {
        #region VGA_Fan
        /// <summary>
        /// Adds one colour when Sel is 0 and removes the last colour for any other value, keeping
        /// the colour count within bounds that depend on the pattern type. Keyboard model 89 edits
        /// only its own extended area and returns early. Every other device edits each selected
        /// area in VGA3FAN.Area_List.
        /// </summary>
        private void VGA_Change_Pattern_Color_Number(int Sel)
        {
            // Index of the current device's extended area. Only the keyboard branch uses it; the
            // VGA branch uses each area's own Area_Index.
            int Sel_Area_Index = Device_But_Array[Select_adv_devcie].Ext_Area_number;
            List<Area_class> Change_Area_Pattern = new List<Area_class>();
            // The 8/1 defaults stay in force for any pattern type that the switch below does not
            // list.
            int Area5_Max = 8;
            int Area5_Min = 1;
            // Worked bounds: type 42 allows 1 to 3 colours, so adding at 3 or removing at 1 does
            // nothing. Type 48 has min and max both 8, so the count never changes. Type 38 has
            // both at 0, so adding never succeeds and removing keeps going until the list is
            // empty.
            switch (ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Pattern_info.Type)
            {
                case 48:
                    Area5_Max = 8;
                    Area5_Min = 8;
                    break;
                case 6:
                case 30:
                case 39:
                case 40:
                case 44:
                case 52:
                case 55:
                case 57:
                case 58:
                    Area5_Max = 8;
                    Area5_Min = 1;
                    break;
                case 38:
                    Area5_Max = 0;
                    Area5_Min = 0;
                    break;
                case 42:
                case 56:
                    Area5_Max = 3;
                    Area5_Min = 1;
                    break;
                case 1:
                    Area5_Max = 2;
                    Area5_Min = 1;
                    break;
            }

            #region Set_KBColor         
            // Keyboard path. Its swatch is Show_But rather than a VGA area button, and it returns
            // before the VGA loop runs.
            if (Device_But_Array[Select_adv_devcie].Model_Number == 89)//KB                
            {
                if (Sel == 0)
                {
                    // The new colour takes the default colour from CommUI and the area's current
                    // pattern type.
                    if (ExtArea_info[Sel_Area_Index].Pattern_info.But_Args.Count < Area5_Max)
                    {
                        Color_Sceenes_class Temp_Args = new Color_Sceenes_class((uint)CommUI.Get_Default_Color_from_Appcenter(), ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Pattern_info.Type, 1, 1);
                        ExtArea_info[Sel_Area_Index].Pattern_info.But_Args.Add(Temp_Args);
                    }
                }
                else
                {
                    if (ExtArea_info[Sel_Area_Index].Pattern_info.But_Args.Count > Area5_Min)
                        ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Pattern_info.But_Args.Remove(ExtArea_info[Sel_Area_Index].Pattern_info.But_Args.Last());
                }
                // The brush is rebuilt after the list changes, so the swatch shows the new number
                // of colours.
                CommUI.set_brush(ref ExtArea_info[Sel_Area_Index].Pattern_info, false);
                Show_But.Foreground = ExtArea_info[Sel_Area_Index].Pattern_info.Bg_Brush_Linear;

                //若為Area5 雙色,須透過顏色數量來區分顏色
                if (ExtArea_info[Sel_Area_Index].Pattern_info.Type == 52)
                {
                    foreach (Color_Sceenes_class Arg in ExtArea_info[Sel_Area_Index].Pattern_info.But_Args)
                    {
                        Arg.Colorindex = ExtArea_info[Sel_Area_Index].Pattern_info.But_Args.Count;
                    }
                }


                // Only this one area is sent to the device. Customized_Pattern is set from a new
                // Pattern_Comb_Item built from it.
                Change_Area_Pattern.Add(ExtArea_info[Sel_Area_Index]);
                Set_VGA_Sel_Color(ExtArea_info[Sel_Area_Index].Pattern_info);
                Customized_Pattern = new CommUI.Pattern_Comb_Item(ExtArea_info[Sel_Area_Index].Pattern_info);
                Led_Fun.Set_Adv_mode(Change_Area_Pattern, false);
                return;
            }
            #endregion

            #region Set_Area5         
            // VGA path. Unselected areas are left alone and are not sent.
            foreach (VGA_Area_Class Select_Area in VGA3FAN.Area_List)
            {
                if (Select_Area.Selected)
                {
                    if (Sel == 0)
                    {
                        // Same bound checks as the keyboard path, but applied to each selected
                        // area's own pattern.
                        if (ExtArea_info[Select_Area.Area_Index].Pattern_info.But_Args.Count < Area5_Max)
                        {
                            Color_Sceenes_class Temp_Args = new Color_Sceenes_class((uint)CommUI.Get_Default_Color_from_Appcenter(), ExtArea_info[Select_Area.Area_Index].Pattern_info.Type, 1, 1);
                            ExtArea_info[Select_Area.Area_Index].Pattern_info.But_Args.Add(Temp_Args);
                        }
                    }
                    else
                    {
                        if (ExtArea_info[Select_Area.Area_Index].Pattern_info.But_Args.Count > Area5_Min)
                            ExtArea_info[Select_Area.Area_Index].Pattern_info.But_Args.Remove(ExtArea_info[Select_Area.Area_Index].Pattern_info.But_Args.Last());
                    }

                    CommUI.set_brush(ref ExtArea_info[Select_Area.Area_Index].Pattern_info, false);
                    // Copies the rebuilt gradient into the area's BG_Liner.
                    Select_Area.BG_Liner = ExtArea_info[Select_Area.Area_Index].Pattern_info.Bg_Brush_Linear;
                    // The type check reads the first area in Area_List, not the area being edited.
                    // When it matches, each colour entry of the edited area gets Colorindex equal
                    // to its colour count, so three colours give Colorindex 3.
                    if (ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info.Type == 40
                        || ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info.Type == 39
                        || ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info.Type == 48
                        || ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info.Type == 57
                        || ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info.Type == 58)
                    {
                        foreach (Color_Sceenes_class Arg in ExtArea_info[Select_Area.Area_Index].Pattern_info.But_Args)
                        {
                            Arg.Colorindex = ExtArea_info[Select_Area.Area_Index].Pattern_info.But_Args.Count;
                        }
                    }
                    // Collects each edited area so that a single Set_Adv_mode call at the end
                    // sends all of them.
                    Change_Area_Pattern.Add(ExtArea_info[Select_Area.Area_Index]);
                }
            }
            #endregion

            // This switch keys on the device's Model_Number only to choose how the area
            // visuals are refreshed. Models not listed get no refresh, but the changed areas are
            // still sent below.
            switch (Device_But_Array[Select_adv_devcie].Model_Number)
            {
                case 9:
                case 10:
                case 11:
                case 12:
                case 86:
                    // Models 9 to 12 and 86 use selection 0 and also pass the colour limits to
                    // Set_KB_Color. All other models use selection 1.
                    VGA3FAN.Set_Area_Info((Set_info_selection)0, "Area5_", false); Set_KB_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info.But_Args, Area5_Max, Area5_Min);
                    break;

                case 56://Area7
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area7_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;

                case 106:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area9_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;

                case 50:
                case 51:
                case 78:
                case 79:
                case 114:
                case 115:
                case 129:
                case 130:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;

                case 52:
                case 80:
                case 117:
                case 132:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area2_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;

                case 94:
                case 95:
                case 124:
                case 139:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area15_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;

                case 96:
                case 97:
                case 109:
                case 110:
                case 125:
                case 127:
                case 140:
                case 142:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area16_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;

                case 53:
                case 81:
                case 116:
                case 131:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area3_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;

                case 63:
                case 82:
                case 92:
                case 93:
                case 118:
                case 123:
                case 133:
                case 138:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area6_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;

                case 75:
                case 85:
                case 121:
                case 136:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area12_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;

                case 74:
                case 84:
                case 120:
                case 135:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area11_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;

                case 99:
                case 100:
                case 126:
                case 141:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area17_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;
                case 90:
                case 91:
                case 122:
                case 137:
                    VGA3FAN.Set_Area_Info((Set_info_selection)1, "Area14_", false); Set_VGA_Sel_Color(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
                    break;
            }
            // Customized_Pattern always comes from the first area in Area_List, whichever areas
            // were selected.
            Customized_Pattern = new CommUI.Pattern_Comb_Item(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info);
            Led_Fun.Set_Adv_mode(Change_Area_Pattern, false);
        }

        /// <summary>
        /// Minus button. Any non-zero argument means remove, and the change is then marked as
        /// needing a save.
        /// </summary>
        private void But_VGA_Color_Dec(object sender, RoutedEventArgs e)
        {
            VGA_Change_Pattern_Color_Number(1);
            Set_Need_Save(true);
        }

        /// <summary>
        /// Plus button. Argument 0 means add one colour.
        /// </summary>
        private void But_VGA_Color_Add(object sender, RoutedEventArgs e)
        {
            VGA_Change_Pattern_Color_Number(0);
            Set_Need_Save(true);
        }

        /// <summary>
        /// Fills the block-count combo with 6, 8 and 10 blocks and selects the entry matching
        /// Div_number. Because the handler is detached, restoring the choice only updates the block
        /// image and sends nothing.
        /// </summary>
        private void Set_VGA_ColorDivide_Comb(int Div_number)
        {
            VGA_ColorDivide_Comb.SelectionChanged -= new SelectionChangedEventHandler(VGA_ColorDivide_Comb_Change);
            VGA_ColorDivide_Comb.Items.Clear();
           
            // Each item's Index holds its block count. The change handler reads that number back
            // and writes it into Colorindex.
            VGA_ColorDivide_Comb.Items.Add(
                new Profile_Comb_Class(String.Format("6 {0}", Lang_Obj.Get_Lang_Resource("blocks")), mBut_Vis: Visibility.Hidden, mIndex: 6, mProfile_Path: "")
               );
            VGA_ColorDivide_Comb.Items.Add(
                new Profile_Comb_Class(String.Format("8 {0}", Lang_Obj.Get_Lang_Resource("blocks")), mBut_Vis: Visibility.Hidden, mIndex: 8, mProfile_Path: "")
                );
            VGA_ColorDivide_Comb.Items.Add(
                new Profile_Comb_Class(String.Format("10 {0}", Lang_Obj.Get_Lang_Resource("blocks")), mBut_Vis: Visibility.Hidden, mIndex: 10, mProfile_Path: "")
               );

            // If Div_number is not 6, 8 or 10, nothing is selected and Set_Block_Image is not
            // called.
            for (int i = 0; i < VGA_ColorDivide_Comb.Items.Count; i++)
            {
                if (((Profile_Comb_Class)VGA_ColorDivide_Comb.Items[i]).Index == Div_number)
                {
                    VGA_ColorDivide_Comb.SelectedIndex = i;
                    VGA3FAN.Set_Block_Image(Div_number);
                }
            }
            VGA_ColorDivide_Comb.SelectionChanged += new SelectionChangedEventHandler(VGA_ColorDivide_Comb_Change);
        }

        /// <summary>
        /// User picked a block count. Every colour entry of each selected area gets Colorindex
        /// equal to that count. For example, picking "8 blocks" writes 8. Only those areas are
        /// sent.
        /// </summary>
        private void VGA_ColorDivide_Comb_Change(object sender, SelectionChangedEventArgs e)
        {
            // Runs before the loop, which depends on each area's Selected flag.
            Check_Select_Status();
            List<Area_class> Change_Area_Pattern = new List<Area_class>();

            Profile_Comb_Class Sel_Profile = (Profile_Comb_Class)VGA_ColorDivide_Comb.SelectedItem;
            VGA3FAN.Set_Block_Image(Sel_Profile.Index);
            foreach (VGA_Area_Class Select_Area in VGA3FAN.Area_List)
            {
                if (Select_Area.Selected)
                {
                    foreach (Color_Sceenes_class Arg in ExtArea_info[Select_Area.Area_Index].Pattern_info.But_Args)
                    {
                        Arg.Colorindex = Sel_Profile.Index;
                    }
                    Change_Area_Pattern.Add(ExtArea_info[Select_Area.Area_Index]);
                }
            }
            Set_Need_Save(true);
            Led_Fun.Set_Adv_mode(Change_Area_Pattern, false);
        }

        /// <summary>
        /// Fills the gradient combo from the resources VGA_Default_LColor0 to VGA_Default_LColor9.
        /// The combo background is set to the gradient whose second stop equals Sel_Color.
        /// SelectedIndex is never set here, and if nothing matches, the background keeps its
        /// previous brush.
        /// </summary>
        private void Set_VGA_Grad_Comb(uint Sel_Color)
        {
            VGA_Grad_Comb.SelectionChanged -= new SelectionChangedEventHandler(VGA_Grad_Comb_SelectionChanged);
            VGA_Grad_Comb.Items.Clear();
            for (int i = 0; i < 10; i++)
            {
                // Every item is built with Index 0, so the selection handler always writes
                // Colorindex 0.
                Profile_Comb_Class Temp_Item = new Profile_Comb_Class("", mBut_Vis: Visibility.Hidden, mIndex: 0, mProfile_Path: "");
                Temp_Item.BK_Linear = this.FindResource("VGA_Default_LColor" + i.ToString()) as LinearGradientBrush;
                // FindResource throws when a key is missing, so this check only skips resources
                // that are not a LinearGradientBrush.
                if (Temp_Item.BK_Linear != null)
                {
                    VGA_Grad_Comb.Items.Add(Temp_Item);
                    // Only GradientStops[1] identifies a gradient, so each resource needs at least
                    // two stops.
                    if (CommUI.Color_To_Int(Temp_Item.BK_Linear.GradientStops[1].Color) == Sel_Color)
                    {
                        VGA_Grad_Comb.Background = Temp_Item.BK_Linear;
                    }
                }
            }
            VGA_Grad_Comb.SelectionChanged += new SelectionChangedEventHandler(VGA_Grad_Comb_SelectionChanged);
        }

        /// <summary>
        /// Applies the chosen gradient to the selected areas. Each colour entry gets the colour of
        /// the gradient's second stop and the item's Index, which is 0. The brushes are rebuilt
        /// before the areas are sent.
        /// </summary>
        private void VGA_Grad_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Check_Select_Status();
            List<Area_class> Change_Area_Pattern = new List<Area_class>();
            int Index = 0;
            uint Color = 0;
            Profile_Comb_Class Sel_Profile = (Profile_Comb_Class)VGA_Grad_Comb.SelectedItem;
            Color = CommUI.Color_To_Int(Sel_Profile.BK_Linear.GradientStops[1].Color);
            Index = Sel_Profile.Index;

            foreach (VGA_Area_Class Select_Area in VGA3FAN.Area_List)
            {
                if (Select_Area.Selected)
                {
                    foreach (Color_Sceenes_class Arg in ExtArea_info[Select_Area.Area_Index].Pattern_info.But_Args)
                    {
                        Arg.Colorindex = Index;
                        Arg.Color = Color;
                    }
                    CommUI.set_brush(ref ExtArea_info[Select_Area.Area_Index].Pattern_info, false);
                    Change_Area_Pattern.Add(ExtArea_info[Select_Area.Area_Index]);
                }
            }

            VGA_Grad_Comb.Background = Sel_Profile.BK_Linear;
            // The first colour entry of the first area carries a TransitionsTeime flag: 1 when
            // Check_N30_Selectall_Flag is set, otherwise 0.
            if (VGA3FAN.Check_N30_Selectall_Flag())//n30双拼editMode 開啟
                ExtArea_info[VGA3FAN.Area_List.First().Area_Index].Pattern_info.But_Args.First().TransitionsTeime = 1;
            else
            {
                ExtArea_info[VGA3FAN.Area_List.First().Area_Index].Pattern_info.But_Args.First().TransitionsTeime = 0;
                // When the flag is clear, the first area is also added to the list sent, whether
                // or not it is selected.
                Change_Area_Pattern.Add(ExtArea_info[VGA3FAN.Area_List.First().Area_Index]);
            }
            Set_Need_Save(true);
            Led_Fun.Set_Adv_mode(Change_Area_Pattern, false);
        }
        /// <summary>
        /// Builds the two three-colour presets. "Default Color 1" uses mColors_AIO 0 to 2 and
        /// "Default Color 2" uses mColors 7, 6 and 5 in that order. The preset whose Index equals
        /// Color_index is selected and applied, and Default_Pattern is loaded from
        /// Default_Pattern_Index for the combo background.
        /// </summary>
        private void Set_VGA_Three_Comb(int Color_index, int Default_Pattern_Index)
        {
            VGA_Three_Comb.SelectionChanged -= new SelectionChangedEventHandler(VGA_Three_Comb_SelectionChanged);
            VGA_Three_Comb.Items.Clear();

            //Default
            Profile_Comb_Class Temp_Item = new Profile_Comb_Class("Default Color 1", mBut_Vis: Visibility.Hidden, mIndex: 0, mProfile_Path: "");
            Temp_Item.BK1 = new SolidColorBrush(CommUI.Int_To_Color(CommUI.mColors_AIO[0]));
            Temp_Item.BK2 = new SolidColorBrush(CommUI.Int_To_Color(CommUI.mColors_AIO[1]));
            Temp_Item.BK3 = new SolidColorBrush(CommUI.Int_To_Color(CommUI.mColors_AIO[2]));
            VGA_Three_Comb.Items.Add(Temp_Item);

            Temp_Item = new Profile_Comb_Class("Default Color 2", mBut_Vis: Visibility.Hidden, mIndex: 1, mProfile_Path: "");
            Temp_Item.BK1 = new SolidColorBrush(CommUI.Int_To_Color(CommUI.mColors[7]));
            Temp_Item.BK2 = new SolidColorBrush(CommUI.Int_To_Color(CommUI.mColors[6]));
            Temp_Item.BK3 = new SolidColorBrush(CommUI.Int_To_Color(CommUI.mColors[5]));
            VGA_Three_Comb.Items.Add(Temp_Item);


            for (int i = 0; i < VGA_Three_Comb.Items.Count; i++)
            {
                if (((Profile_Comb_Class)VGA_Three_Comb.Items[i]).Index == Color_index)
                {
                    VGA_Three_Comb.SelectedIndex = i;
                    // Passes the item position i. For these two items the position matches the
                    // Index, which is 0 or 1.
                    Change_VGA_Three_Color_Pattern(i);
                    Default_Pattern = Get_Comb_Pattern_Index(Default_Pattern_Index);
                    VGA_Three_Comb.Background = Default_Pattern.Bg_Brush_Linear;
                }
            }
            VGA_Three_Comb.SelectionChanged += new SelectionChangedEventHandler(VGA_Three_Comb_SelectionChanged);
        }

        /// <summary>
        /// Applies the chosen three-colour preset. Default_Pattern is used as it stands when this
        /// runs. Colorindex is set to the preset Index, and the model-specific area buttons are
        /// reset.
        /// </summary>
        private void VGA_Three_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            List<Area_class> Set_Default_list = new List<Area_class>();
            Profile_Comb_Class Sel_Profile = (Profile_Comb_Class)VGA_Three_Comb.SelectedItem;
            Change_VGA_Three_Color_Pattern(Sel_Profile.Index);
            Check_Select_Status();

            // Item_Number 999 takes a separate path. It loads pattern 50 into Area_info at
            // Area_index_num, not into ExtArea_info, resets the area buttons, and calls
            // Set_Adv_mode with the list that is still empty at this point.
            if (Device_But_Array[Select_adv_devcie].Item_Number == 999)//K
            {
                Default_Pattern = Get_Comb_Pattern_Index(50);
                VGA_Three_Comb.Background = Default_Pattern.Bg_Brush_Linear;
                Area_info[Area_index_num].Pattern_info = Default_Pattern;
                Reset_Area_But(false);
                Set_Need_Save(true);
                Led_Fun.Set_Adv_mode(Set_Default_list, false);
                return;
            }
            VGA_Three_Comb.Background = Default_Pattern.Bg_Brush_Linear;
            // Each colour entry of every selected area stores the preset Index (0 or 1) as its
            // Colorindex.
            foreach (VGA_Area_Class Select_Area in VGA3FAN.Area_List)
            {
                if (Select_Area.Selected)
                {
                    foreach (Color_Sceenes_class Arg in ExtArea_info[Select_Area.Area_Index].Pattern_info.But_Args)
                    {
                        Arg.Colorindex = Sel_Profile.Index;
                    }
                    Set_Default_list.Add(ExtArea_info[Select_Area.Area_Index]);
                }
            }
            // Like the switch in VGA_Change_Pattern_Color_Number, this one keys on the device's
            // Model_Number. Models not listed still get Colorindex written and sent, but no area
            // buttons are reset.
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
                    Reset_VGA_Fan_Area_But(Default_Pattern, "Area_", true);
                    break;

                case 52:
                case 80:
                case 117:
                case 132:
                    Reset_VGA_Fan_Area_But(Default_Pattern, "Area2_", true);
                    break;

                case 94:
                case 95:
                case 124:
                case 139:
                    Reset_VGA_Fan_Area_But(Default_Pattern, "Area15_", false);
                    break;

                case 96:
                case 97:
                case 109:
                case 110:
                case 125:
                case 127:
                case 140:
                case 142:
                    Reset_VGA_Fan_Area_But(Default_Pattern, "Area16_", false);
                    break;

                case 53:
                case 81:
                case 116:
                case 131:
                    Reset_VGA_Fan_Area_But(Default_Pattern, "Area3_", true);
                    break;

                case 63:
                case 82:
                case 92:
                case 93:
                case 118:
                case 123:
                case 133:
                case 138:
                    Reset_VGA_Fan_Area_But(Default_Pattern, "Area6_", true);
                    break;

                case 75:
                case 85:
                case 121:
                case 136:
                    Reset_VGA_Fan_Area_But(Default_Pattern, "Area12_", true);
                    break;

                case 74:
                case 84:
                case 120:
                case 135:
                    Reset_VGA_Fan_Area_But(Default_Pattern, "Area11_", false);
                    break;
                case 99:
                case 100:
                case 126:
                case 141:
                    Reset_VGA_Fan_Area_But(Default_Pattern, "Area17_", false);
                    // Same TransitionsTeime rule as the gradient handler: 1 when
                    // Check_N30_Selectall_Flag is set, otherwise 0, with the first area then added
                    // to the list sent.
                    if (VGA3FAN.Check_N30_Selectall_Flag())//n30双拼editMode 開啟
                        ExtArea_info[VGA3FAN.Area_List.First().Area_Index].Pattern_info.But_Args.First().TransitionsTeime = 1;
                    else
                    {
                        ExtArea_info[VGA3FAN.Area_List.First().Area_Index].Pattern_info.But_Args.First().TransitionsTeime = 0;
                        Set_Default_list.Add(ExtArea_info[VGA3FAN.Area_List.First().Area_Index]);
                    }
                    break;

                case 90:
                case 91:
                case 122:
                case 137:
                    Reset_VGA_Fan_Area_But(Default_Pattern, "Area14_", false);
                    if (VGA3FAN.Check_N30_Selectall_Flag())//n30双拼editMode 開啟
                        ExtArea_info[VGA3FAN.Area_List.First().Area_Index].Pattern_info.But_Args.First().TransitionsTeime = 1;
                    else
                    {
                        ExtArea_info[VGA3FAN.Area_List.First().Area_Index].Pattern_info.But_Args.First().TransitionsTeime = 0;
                        Set_Default_list.Add(ExtArea_info[VGA3FAN.Area_List.First().Area_Index]);
                    }
                    break;
                // Model 56 and the Area9_/Area10_ groups reset their buttons through
                // Reset_ATC800_Fan_Area_But instead of the VGA fan version.
                case 56:
                    Reset_ATC800_Fan_Area_But(Default_Pattern, "Area7_", false);
                    break;
                case 68:
                case 106:
                case 144:
                case 146:
                    Reset_ATC800_Fan_Area_But(Default_Pattern, "Area9_", false);
                    break;
                case 72:
                    Reset_ATC800_Fan_Area_But(Default_Pattern, "Area10_", false);
                    break;
            }
            Set_Need_Save(true);
            Led_Fun.Set_Adv_mode(Set_Default_list, false);
        }
        #endregion

        #region Device_Monitor
        /// <summary>
        /// Prepares the monitor layout. An Ext_Area_number of -1 skips all button setup. Otherwise
        /// MArea_0 and MArea_1 are painted from the two consecutive extended areas starting at that
        /// index. The settings grid is then dimmed and disabled until a monitor area is clicked.
        /// </summary>
        private void Set_Adv_Monitor_Layout()
        {
            int Temp = Device_But_Array[Select_adv_devcie].Ext_Area_number;
            if (Temp != -1)
            {
                // Points the shared Ext_Area_index_num at the device's first extended area.
                Ext_Area_index_num = Temp;
                for (int i = 0; i < 2; i++)
                {
                    Button Marea_but = (Button)this.FindName("MArea_" + i.ToString());
                    if (Marea_but != null)
                    {
                        // Model 70 hides MArea_0 and MRect_0. Its MArea_1 keeps whatever
                        // visibility it already had, but it is still painted.
                        if (Device_But_Array[Select_adv_devcie].Model_Number == 70)
                        {
                            if (i == 0)
                            {
                                MRect_0.Visibility = Visibility.Collapsed;
                                Marea_but.IsEnabled = false;
                                Marea_but.Visibility = Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            MRect_0.Visibility = Visibility.Visible;
                            Marea_but.IsEnabled = true;
                            Marea_but.Visibility = Visibility.Visible;
                        }
                        // Paints each button from ExtArea_info at Temp + i, so area i maps to
                        // button MArea_i.
                        Set_Monitor_But(Marea_but, ExtArea_info[Temp + i].Pattern_info);
                    }
                }
                Reset_Marea_Status();
            }
            // The grid follows this control's own visibility, at half opacity and disabled.
            Setting_Grid.Visibility = this.Visibility;
            Setting_Grid.Opacity = .5;
            Setting_Grid.IsEnabled = false;
        }

        /// <summary>
        /// The first click on a monitor area enables the settings grid. The button's Uid is parsed
        /// as an offset (0 or 1) added to the device's first extended area index. Nothing else
        /// happens if the Uid is not a number.
        /// </summary>
        private void But_MArea_Click(object sender, RoutedEventArgs e)
        {
            if (!Setting_Grid.IsEnabled)
            {
                Setting_Grid.Opacity = 1;
                Setting_Grid.IsEnabled = true;
            }
            Button But = (Button)sender;
            int Num = 0;
            if (int.TryParse(But.Uid, out Num))
            {
                Ext_Area_index_num = Device_But_Array[Select_adv_devcie].Ext_Area_number + Num;
                // The clicked area is shown at full opacity and the other at half.
                // Reset_Monitor_Area_But later reads these opacities to decide which area to
                // change.
                if (Num == 0)
                {
                    MArea_0.Opacity = 1;
                    MArea_1.Opacity = 0.5;
                }
                else
                {
                    MArea_0.Opacity = 0.5;
                    MArea_1.Opacity = 1;
                }
                // Rebuilds the pattern buttons for the newly chosen area.
                Create_Adv_Pattern_Button(false);
            }
        }

        /// <summary>
        /// Paints a monitor button for a pattern type. Type 8 gets a solid brush from Dark_Color.
        /// Types 6, 7, 9, 16, 18, 19, 33 and 45 to 47 get the linear brush, and every other type
        /// gets the solid brush.
        /// </summary>
        private void Set_Monitor_But(Button Temp_But, Pattern_Comb_Item Sel_Pattern)
        {
            switch (Sel_Pattern.Type)
            {
                case 8:
                    Temp_But.Background = new SolidColorBrush(CommUI.Int_To_Color(Dark_Color));
                    break;
                case 6:
                case 7:
                case 9:
                case 16:
                case 18:
                case 19:
                case 33:
                    Temp_But.Background = Sel_Pattern.Bg_Brush_Linear;
                    break;
                case 45:
                case 46:
                case 47:
                    Temp_But.Background = Sel_Pattern.Bg_Brush_Linear;
                    break;
                default:
                    Temp_But.Background = Sel_Pattern.Bg_Brush_Solid;
                    break;
            }
            // Stores the pattern type on the button as a string.
            Temp_But.Tag = Sel_Pattern.Type.ToString();
        }
        /// <summary>
        /// 回傳要變更顏色的Area
        /// </summary>
        private List<int> Reset_Monitor_Area_But(Pattern_Comb_Item Sel_Pattern)
        {
            // Collects the Area_index of each area whose pattern changed, for the caller to use.
            List<int> Change_Area = new List<int>();

            int Cur_Area_number = Device_But_Array[Select_adv_devcie].Ext_Area_number;
            for (int i = 0; i < 2; i++)
            {
                Button Marea_but = (Button)this.FindName("MArea_" + i.ToString());
                if (Marea_but != null)
                {
                    // Three cases in order. If the new type is 45 to 47, both areas take a new
                    // Pattern_Comb_Item built from it. If an area currently holds type 45 to 47,
                    // that area is replaced the same way. Otherwise only an area whose button is
                    // at full opacity takes Sel_Pattern itself.
                    int Sel_Type = Sel_Pattern.Type;
                    //假如按得是 雙色,交替,拋灑 整個清除
                    if (Sel_Type >= 45 && Sel_Type <= 47)
                    {
                        Set_Monitor_But(Marea_but, Sel_Pattern);
                        ExtArea_info[Cur_Area_number + i].Pattern_info = new Pattern_Comb_Item(Sel_Pattern);
                        // Runs after each replacement, so the button opacities checked for the
                        // next area may already have been reset to full.
                        Reset_Marea_Status();
                        Change_Area.Add(ExtArea_info[Cur_Area_number + i].Area_index);
                    }
                    //假如原本顯示的是 雙色,交替,拋灑
                    else if (ExtArea_info[Cur_Area_number + i].Pattern_info.Type >= 45 && ExtArea_info[Cur_Area_number + i].Pattern_info.Type <= 47)
                    {
                        Set_Monitor_But(Marea_but, Sel_Pattern);
                        ExtArea_info[Cur_Area_number + i].Pattern_info = new Pattern_Comb_Item(Sel_Pattern);
                        Reset_Marea_Status();
                        Change_Area.Add(ExtArea_info[Cur_Area_number + i].Area_index);
                    }
                    else if (Marea_but.Opacity == 1)
                    {
                        Set_Monitor_But(Marea_but, Sel_Pattern);
                        ExtArea_info[Cur_Area_number + i].Pattern_info = Sel_Pattern;
                        Change_Area.Add(ExtArea_info[Cur_Area_number + i].Area_index);
                    }   
                }
            }
            // Afterwards the pattern controls are updated for Sel_Pattern and the change is marked
            // as needing a save, even when the list is empty.
            Set_Adv_Pattern_Status(Sel_Pattern, false);
            Set_Need_Save(true);
            return Change_Area;
        }

        /// <summary>
        /// 紀錄是否要開monitor面板
        /// </summary>
        private void Reset_Marea_Status()
        {
            // Sets both monitor buttons to full opacity, so the next pattern applies to both
            // areas, unless either area holds type 12 to 21 or 33. For example, types 5 and 40
            // make both buttons full, while 5 and 15 leave the opacities as they are.
            bool Ext_Areaflag = true;
            for (int i = 0; i < 2; i++)
            {
                Button Marea_but = (Button)this.FindName("MArea_" + i.ToString());
                if (Marea_but != null)
                {
                    int Check_Flag = ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number + i].Pattern_info.Type;
                    if ((Check_Flag >= 12 && Check_Flag <= 21) || Check_Flag == 33)
                    {
                        Ext_Areaflag = false;
                    }
                }
            }

            if (Ext_Areaflag)
            {
                MArea_0.Opacity = 1;
                MArea_1.Opacity = 1;
            }
        }

        /// <summary>
        /// Releasing the mouse on the monitor image has no effect here.
        /// </summary>
        private void Monitor_Image_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        #endregion
    }
}
