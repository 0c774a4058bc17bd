/*
 * Builds and updates the per-area button panel (VGA3FAN) for the device picked in the advanced
 * view, with ExtArea_info holding the stored pattern of every area. The layout methods copy a run
 * of consecutive ExtArea_info entries, starting at the device's Ext_Area_number, into
 * VGA3FAN.Area_List, and pick the panel mode from the first area's pattern type. The reset methods
 * apply one chosen pattern to all areas or to the selected ones, write it back into ExtArea_info,
 * refresh the panel and color controls, and flag unsaved changes. A layout call has to fill
 * Area_List before a reset or Check_Select_Status can act on it.
 */
using static CalbeVex.CommUI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VGAUI;

namespace CalbeVex
{
    public partial class RGB_UI : UserControl{          

        #region VGA 3 Button Layout Setting Function        
        /// <summary>
        /// Two-button layout. A device whose Ext_Area_number is -1 gets only the Ini_Area_Info call
        /// and nothing else. Otherwise two consecutive areas are loaded; for example,
        /// Ext_Area_number 10 reads ExtArea_info[10] and [11]. ExtArea_info must therefore reach
        /// index Ext_Area_number + 1, or the loop throws.
        /// </summary>
        private void Set_VGA_WO_Layout()
        {
            // Max_but_num must be set before the loop, because it bounds how many consecutive
            // ExtArea_info entries are read.
            VGA3FAN.Max_but_num = 2;                 
            VGA3FAN.Ini_Area_Info(1, Visibility.Visible);            
            int i = 0;
            int Ext_Area_Number = Device_But_Array[Select_adv_devcie].Ext_Area_number;
            if (Ext_Area_Number != -1)
            {
                // Clearing first keeps repeated calls from stacking duplicate entries onto the
                // list.
                VGA3FAN.Area_List.Clear(); ;
                for (i = 0; i < VGA3FAN.Max_but_num; i++)//VGA3 Fan all button state
                {                    
                    // Each entry records its ExtArea_info index (Area_Index) together with the
                    // stored brushes, type, speed and brightness, so that later resets can write
                    // back to the right slot.
                    VGA_Area_Class info = new VGA_Area_Class(Ext_Area_Number + i,
                        ExtArea_info[Ext_Area_Number + i].Pattern_info.Bg_Brush_Solid,
                        ExtArea_info[Ext_Area_Number + i].Pattern_info.Bg_Brush_Linear,
                        ExtArea_info[Ext_Area_Number + i].Pattern_info.Type,
                        ExtArea_info[Ext_Area_Number + i].Pattern_info.Speed,
                        ExtArea_info[Ext_Area_Number + i].Pattern_info.Bri
                        );
                    VGA3FAN.Area_List.Add(info);
                }
                // Only the first area of the group decides the panel mode for the whole group; the
                // other areas' types are not consulted here.
                switch (ExtArea_info[Ext_Area_Number].Pattern_info.Type)
                {
                    // Type 44 also restores the color-divide combination from the first color
                    // button's Colorindex. Like types 42 and 38, it reads But_Args[0], so an empty
                    // But_Args list throws here.
                    case 44:
                        VGA3FAN.Set_Area_Info(Set_info_selection.Set_Block, "Area2_");
                        Set_VGA_Sel_Color(ExtArea_info[Ext_Area_Number].Pattern_info);
                        Customized_Pattern = ExtArea_info[Ext_Area_Number].Pattern_info;
                        Set_VGA_ColorDivide_Comb(ExtArea_info[Ext_Area_Number].Pattern_info.But_Args[0].Colorindex);
                        break;
                    // The literal 42 is passed on so that the three-color combination is set up
                    // for this type.
                    case 42:                        
                        VGA3FAN.Set_Area_Info(Set_info_selection.Set_Block, "Area2_");
                        Set_VGA_Sel_Color(ExtArea_info[Ext_Area_Number].Pattern_info);
                        Customized_Pattern = ExtArea_info[Ext_Area_Number].Pattern_info;
                        Set_VGA_Three_Comb(ExtArea_info[Ext_Area_Number].Pattern_info.But_Args[0].Colorindex, 42);
                        break;
                    // Type 38 restores the gradient combination from the first button's Color
                    // value rather than from its Colorindex.
                    case 38:
                        VGA3FAN.Set_Area_Info(Set_info_selection.Set_Block, "Area2_");
                        Set_VGA_Sel_Color(ExtArea_info[Ext_Area_Number].Pattern_info);
                        Customized_Pattern = ExtArea_info[Ext_Area_Number].Pattern_info;
                        Set_VGA_Grad_Comb(ExtArea_info[Ext_Area_Number].Pattern_info.But_Args[0].Color);                        
                        break;
                    // These types switch to block mode and load the stored pattern as
                    // Customized_Pattern, but restore no combination panel.
                    case 9:
                    case 39:
                    case 40:
                    case 41:
                    case 43:
                    case 48:
                    case 49:
                        VGA3FAN.Set_Area_Info(Set_info_selection.Set_Block, "Area2_");
                        Set_VGA_Sel_Color(ExtArea_info[Ext_Area_Number].Pattern_info);
                        Customized_Pattern = ExtArea_info[Ext_Area_Number].Pattern_info;
                        break;                   
                    // Any other type leaves the "Area2_" blocks in default mode and keeps
                    // Customized_Pattern as it was.
                    default:
                        VGA3FAN.Set_Area_Info(Set_info_selection.Default_Block, "Area2_");
                        break;                                           
                }
                // The setting grid is re-enabled and brought back to full opacity only when it had
                // been disabled; an enabled grid is left alone.
                if (Setting_Grid.IsEnabled == false)
                {
                    Setting_Grid.Opacity = 1F;
                    Setting_Grid.IsEnabled = true;
                }
                // This runs only when the device has extended areas, and only after Area_List and
                // Customized_Pattern have been refreshed.
                Create_Adv_Pattern_Button();
            }
        }

        /// <summary>
        /// Same flow as Set_VGA_WO_Layout, but for 26 consecutive areas, with the "Area_" block
        /// prefix and a caller-chosen background visibility. For example, Ext_Area_number 40 reads
        /// ExtArea_info[40] through [65].
        /// </summary>
        private void Set_VGA_Fan_3_Layout(Visibility Show_Bk = Visibility.Visible)
        {
            VGA3FAN.Max_but_num = 26;
            VGA3FAN.Ini_Area_Info(0, Show_Bk);
            int i = 0;
            // The -1 initial value is overwritten at once; -1 from the device entry is what skips
            // the whole body.
            int Ext_Area_Number = -1;
            Ext_Area_Number = Device_But_Array[Select_adv_devcie].Ext_Area_number;
            if (Ext_Area_Number != -1)
            {
                VGA3FAN.Area_List.Clear(); ;
                for (i = 0; i < VGA3FAN.Max_but_num; i++)//VGA3 Fan all button state
                {                    
                    VGA_Area_Class info = new VGA_Area_Class(Ext_Area_Number + i,
                        ExtArea_info[Ext_Area_Number + i].Pattern_info.Bg_Brush_Solid,
                        ExtArea_info[Ext_Area_Number + i].Pattern_info.Bg_Brush_Linear,
                        ExtArea_info[Ext_Area_Number + i].Pattern_info.Type,
                        ExtArea_info[Ext_Area_Number + i].Pattern_info.Speed,
                        ExtArea_info[Ext_Area_Number + i].Pattern_info.Bri
                        );
                    VGA3FAN.Area_List.Add(info);
                }
                // Uses the same type-to-mode rules as the two-button layout, with "Area_" as the
                // block prefix.
                switch (ExtArea_info[Ext_Area_Number].Pattern_info.Type)
                {
                    case 44:
                        VGA3FAN.Set_Area_Info(Set_info_selection.Set_Block, "Area_");
                        Set_VGA_Sel_Color(ExtArea_info[Ext_Area_Number].Pattern_info);
                        Customized_Pattern = ExtArea_info[Ext_Area_Number].Pattern_info;
                        Set_VGA_ColorDivide_Comb(ExtArea_info[Ext_Area_Number].Pattern_info.But_Args[0].Colorindex);
                        break;
                    case 42:
                        VGA3FAN.Set_Area_Info(Set_info_selection.Set_Block, "Area_");
                        Set_VGA_Sel_Color(ExtArea_info[Ext_Area_Number].Pattern_info);
                        Customized_Pattern = ExtArea_info[Ext_Area_Number].Pattern_info;
                        Set_VGA_Three_Comb(ExtArea_info[Ext_Area_Number].Pattern_info.But_Args[0].Colorindex, 42);
                        break;
                    case 38:
                        VGA3FAN.Set_Area_Info(Set_info_selection.Set_Block, "Area_");
                        Set_VGA_Sel_Color(ExtArea_info[Ext_Area_Number].Pattern_info);
                        Customized_Pattern = ExtArea_info[Ext_Area_Number].Pattern_info;
                        Set_VGA_Grad_Comb(ExtArea_info[Ext_Area_Number].Pattern_info.But_Args[0].Color);                      
                        break;                  
                    case 9:
                    case 39:
                    case 40:
                    case 41:
                    case 43:
                    case 48:
                    case 49:
                        VGA3FAN.Set_Area_Info(Set_info_selection.Set_Block, "Area_");
                        Set_VGA_Sel_Color(ExtArea_info[Ext_Area_Number].Pattern_info);
                        Customized_Pattern = ExtArea_info[Ext_Area_Number].Pattern_info;
                        break;                    
                    default:
                        VGA3FAN.Set_Area_Info(Set_info_selection.Default_Block, "Area_");
                        break;
                }
                if (Setting_Grid.IsEnabled == false)
                {
                    Setting_Grid.Opacity = 1F;
                    Setting_Grid.IsEnabled = true;
                }
                Create_Adv_Pattern_Button();
            }
        }
        #endregion
                
        /// <summary>
        /// Applies mSel_Pattern to every area when Select_ALL is true, or only to areas whose
        /// Selected flag is set. It returns the ExtArea_info Area_index of each changed area, in
        /// list order. An empty list comes back when nothing is selected.
        /// </summary>
        private List<int> Reset_Keyboard_Fan_Area_But(
            Pattern_Comb_Item mSel_Pattern,
            string Area_Name,
            bool Select_ALL = true)
        {
            List<int> Res = new List<int>();
            VGA_Area_Class Select_Item = null;
            // The copy made before the loop lets the calls after the loop work even when Area_List
            // is empty.
            Pattern_Comb_Item Cu_Pattern = new Pattern_Comb_Item(mSel_Pattern);
            foreach (VGA_Area_Class i in VGA3FAN.Area_List)
            {
                // A new Pattern_Comb_Item is built from mSel_Pattern for every area, so each
                // ExtArea_info slot is handed its own object rather than the caller's.
                Cu_Pattern = new Pattern_Comb_Item(mSel_Pattern);
                if (Select_ALL)
                {
                    Select_Item = i;
                }
                else
                {
                    if (i.Selected)
                    {
                        Select_Item = i;
                    }
                    else
                    {
                        // Select_Item must be cleared for unselected areas; otherwise the previous
                        // iteration's area would be rewritten again.
                        Select_Item = null;
                    }
                }
                if (Select_Item != null)
                {
                    // The returned value is ExtArea_info's own Area_index, not the list position
                    // held in Area_Index.
                    Res.Add(ExtArea_info[Select_Item.Area_Index].Area_index);
                    Select_Item.Brightness = Cu_Pattern.Bri;
                    Select_Item.Speed = Cu_Pattern.Speed;
                    Select_Item.Patterm = Cu_Pattern.Type;
                    // Types 9, 6, 23, 67 and 68 update the item's linear brush; type 8 and every
                    // other type update the solid brush. Every branch stores the pattern copy back
                    // into ExtArea_info.
                    switch (Cu_Pattern.Type)
                    {
                        case 8:
                            Select_Item.BG_Solid = Cu_Pattern.Bg_Brush_Solid;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;
                            break;
                        case 9:
                            Select_Item.BG_Liner = Cu_Pattern.Bg_Brush_Linear;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;
                            break;
                        case 6:
                        case 23:
                        case 67:
                        case 68:
                            Select_Item.BG_Liner = Cu_Pattern.Bg_Brush_Linear;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;
                            break;
                        default:
                            Select_Item.BG_Solid = Cu_Pattern.Bg_Brush_Solid;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;
                            break;
                    }
                }
            }
            // The panel is refreshed once, after the loop, and always in default block mode
            // whatever the type.
            VGA3FAN.Set_Area_Info(Set_info_selection.Default_Block, Area_Name, Select_ALL);
            // Cu_Pattern here is the copy built in the last iteration, or the one built before the
            // loop if the list was empty.
            Set_Adv_Pattern_Status(Cu_Pattern, false);
            Set_VGA_Sel_Color(Cu_Pattern);
            Set_Need_Save(true);
            return Res;
        }

        /// <summary>
        /// Returns how many areas are selected, but counts only for models 56, 68, 106, 144 and 72;
        /// every other model returns 0. For those models it also checks whether the model's fan
        /// area is among the selected ones, and if it is not, it returns that model's fan block
        /// group to default.
        /// </summary>
        private int Check_Select_Status()
        {
            bool Check_Fan = false;
            int Cont = 0;
            // For model 56 the fan area is identified by the fixed index Led_Fun.ATC800_index + 8
            // rather than by an offset from the device's first area.
            if (Device_But_Array[Select_adv_devcie].Model_Number == 56)
            {
                foreach (VGA_Area_Class i in VGA3FAN.Area_List)
                {
                    if (i.Selected)
                    {
                        if (ExtArea_info[i.Area_Index].Area_index == Led_Fun.ATC800_index + 8)
                        {
                            Check_Fan = true;
                        }
                        Cont++;
                    }
                }
                // If the fan area is not selected, the eight "Area7_" blocks are returned to
                // default one by one.
                if (Check_Fan == false)//Reset Fan Function
                {
                    for (int i = 0; i < 8; i++)
                    {
                        VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Default_Block, "Area7_", i);
                    }
                }
            }
            else if (Device_But_Array[Select_adv_devcie].Model_Number == 68)
            {
                foreach (VGA_Area_Class i in VGA3FAN.Area_List)
                {
                    if (i.Selected)
                    {
                        // The fan area is 7 past the Area_index of the device's first extended
                        // area; for example, a first Area_index of 100 makes 107 the fan area.
                        if (ExtArea_info[i.Area_Index].Area_index == (ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Area_index + 7))
                        {
                            Check_Fan = true;
                        }
                        Cont++;
                    }
                }
                if (Check_Fan == false)//Reset Fan Function
                {
                    // For this model, sixteen "Area9_" blocks are reset to default.
                    for (int i = 0; i < 16; i++)
                    {
                        VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Default_Block, "Area9_", i);
                    }
                }
            }
            else if (Device_But_Array[Select_adv_devcie].Model_Number == 106)
            {
                foreach (VGA_Area_Class i in VGA3FAN.Area_List)
                {
                    if (i.Selected)
                    {
                        // Model 106 uses the same offset of 7 and the same sixteen "Area9_" blocks
                        // as model 68.
                        if (ExtArea_info[i.Area_Index].Area_index == (ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Area_index + 7))
                        {
                            Check_Fan = true;
                        }
                        Cont++;
                    }
                }
                if (Check_Fan == false)//Reset Fan Function
                {
                    for (int i = 0; i < 16; i++)
                    {
                        VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Default_Block, "Area9_", i);
                    }
                }

            }
            else if (Device_But_Array[Select_adv_devcie].Model_Number == 144)
            {
                foreach (VGA_Area_Class i in VGA3FAN.Area_List)
                {
                    if (i.Selected)
                    {
                        // Model 144 uses an offset of 8 (first Area_index 100 gives 108) and
                        // resets only eight "Area9_" blocks.
                        if (ExtArea_info[i.Area_Index].Area_index == (ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Area_index + 8))
                        {
                            Check_Fan = true;
                        }
                        Cont++;
                    }
                }
                if (Check_Fan == false)//Reset Fan Function
                {
                    for (int i = 0; i < 8; i++)
                    {
                        VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Default_Block, "Area9_", i);
                    }
                }
            }
            else if (Device_But_Array[Select_adv_devcie].Model_Number == 72)
            {
                foreach (VGA_Area_Class i in VGA3FAN.Area_List)
                {
                    if (i.Selected)
                    {
                        // Model 72 uses an offset of 7 but resets sixteen blocks under the
                        // "Area10_" prefix.
                        if (ExtArea_info[i.Area_Index].Area_index == (ExtArea_info[Device_But_Array[Select_adv_devcie].Ext_Area_number].Area_index + 7))
                        {
                            Check_Fan = true;
                        }
                        Cont++;
                    }
                }
                if (Check_Fan == false)//Reset Fan Function
                {
                    for (int i = 0; i < 16; i++)
                    {
                        VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Default_Block, "Area10_", i);
                    }
                }
            }

            // Cont stays 0 when no area is selected or when the model matched none of the
            // branches.
            return Cont;
        }

        /// <summary>
        /// Per-block variant of the reset. Each updated area's block is set individually through
        /// Set_Area_Info_Selected with its list position i, so unselected blocks keep their state.
        /// It returns the Area_index values of the changed areas.
        /// </summary>
        private List<int> Reset_ATC800_Fan_Area_But(
            Pattern_Comb_Item mSel_Pattern,
            string Area_Name,
            bool Select_ALL = true)
        {
            List<int> Res = new List<int>();
            VGA_Area_Class Select_Item = null;
            Pattern_Comb_Item Cu_Pattern = new Pattern_Comb_Item(mSel_Pattern);

            for (int i = 0; i < VGA3FAN.Area_List.Count; i++)//VGA3 Fan all button state
            {
                VGA_Area_Class item = VGA3FAN.Area_List[i];
                // Select_Item is cleared at the start of every pass, so an unselected area never
                // inherits the previous area's selection.
                Select_Item = null;
                Cu_Pattern = new Pattern_Comb_Item(mSel_Pattern);
                if (Select_ALL)
                {
                    Select_Item = item;
                }
                else
                {
                    if (item.Selected)
                    {
                        Select_Item = item;
                    }                    
                }
                if (Select_Item != null)
                {
                    Res.Add(ExtArea_info[Select_Item.Area_Index].Area_index);
                    Select_Item.Brightness = Cu_Pattern.Bri;
                    Select_Item.Speed = Cu_Pattern.Speed;
                    Select_Item.Patterm = Cu_Pattern.Type;
                    // Type 9 and the listed types update the linear brush and put their block into
                    // block mode. Type 8 and all other types update the solid brush and put their
                    // block into default mode.
                    switch (Cu_Pattern.Type)
                    { 
                        case 9:
                            Select_Item.BG_Liner = Cu_Pattern.Bg_Brush_Linear;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;                            
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_Block, Area_Name, i);                            
                            break;
                        case 6:
                        case 38:
                        case 39:
                        case 40:                        
                        case 41:
                        case 42:
                        case 43:
                        case 44:
                        case 48:
                        case 56:
                        case 57:
                            Select_Item.BG_Liner = Cu_Pattern.Bg_Brush_Linear;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_Block, Area_Name, i);                                                   
                            break;
                        case 8:
                            Select_Item.BG_Solid = Cu_Pattern.Bg_Brush_Solid;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Default_Block, Area_Name, i);
                            break;
                        default:
                            Select_Item.BG_Solid = Cu_Pattern.Bg_Brush_Solid;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Default_Block, Area_Name, i);
                            break;
                    }
                }
                
            }
            Set_Adv_Pattern_Status(Cu_Pattern, false);
            // After the loop, the block image and combination panel are chosen from the last
            // pattern's type. The combination data, however, is read from the stored pattern of
            // Area_List[0], so the list must hold at least one entry.
            switch (Cu_Pattern.Type)
            {
                case 38:
                    VGA3FAN.Set_Block_Image(3);
                    Set_VGA_Grad_Comb(ExtArea_info[VGA3FAN.Area_List[0].Area_Index ].Pattern_info.But_Args[0].Color);
                    break;
                case 42:
                // Types 42 and 56 share the three-color combination, and Cu_Pattern.Type tells it
                // which of the two applies.
                case 56:
                    VGA3FAN.Set_Block_Image(3);
                    Set_VGA_Three_Comb(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info.But_Args[0].Colorindex, Cu_Pattern.Type);
                    break;
                // Type 44 restores the color-divide combination without calling Set_Block_Image.
                case 44:
                    Set_VGA_ColorDivide_Comb(ExtArea_info[VGA3FAN.Area_List[0].Area_Index].Pattern_info.But_Args[0].Colorindex);
                    break;
                default:
                    VGA3FAN.Set_Block_Image(3);
                    break;
            }
            Set_VGA_Sel_Color(Cu_Pattern);
            Set_Need_Save(true);
            return Res;
        }

        /// <summary>
        /// Same selection and write-back as the other resets, but the whole panel is refreshed
        /// through Set_Area_Info with Select_ALL once for each updated area. It also accepts a
        /// longer list of linear-brush types. It returns the Area_index of each changed area.
        /// </summary>
        private List<int> Reset_VGA_Fan_Area_But(Pattern_Comb_Item mSel_Pattern, string Area_Name, bool Select_ALL = true)
        {
            List<int> Res = new List<int>();
            VGA_Area_Class Select_Item = null;
            Pattern_Comb_Item Cu_Pattern = new Pattern_Comb_Item(mSel_Pattern);

            for (int i = 0; i < VGA3FAN.Area_List.Count; i++)//VGA3 Fan all button state
            {
                VGA_Area_Class item = VGA3FAN.Area_List[i];
                // A fresh copy per area means each ExtArea_info slot receives its own
                // Pattern_Comb_Item object.
                Cu_Pattern = new Pattern_Comb_Item(mSel_Pattern);
                if (Select_ALL)
                {
                    Select_Item = item;
                }
                else
                {
                    if (item.Selected)
                    {
                        Select_Item = item;
                    }
                    else
                    {
                        Select_Item = null;
                    }
                }
                if (Select_Item != null)
                {
                    Res.Add(ExtArea_info[Select_Item.Area_Index].Area_index);
                    Select_Item.Brightness = Cu_Pattern.Bri;
                    Select_Item.Speed = Cu_Pattern.Speed;
                    Select_Item.Patterm = Cu_Pattern.Type;
                    // Type 8 and unlisted types take the solid brush and default mode; the listed
                    // types take the linear brush and block mode.
                    switch (Cu_Pattern.Type)
                    {
                        case 8:
                            Select_Item.BG_Solid = Cu_Pattern.Bg_Brush_Solid;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;
                            // This call repeats for each updated area with identical arguments,
                            // since the type is the same on every pass; if no area is updated, it
                            // never runs.
                            VGA3FAN.Set_Area_Info(Set_info_selection.Default_Block, Area_Name, Select_ALL);
                            break;
                        case 6:
                        case 9:
                        case 38:
                        case 39:
                        case 40:
                        case 41:
                        case 42:
                        case 43:
                        case 44:
                        case 48:
                        case 49:
                        case 51:
                        case 55:
                        case 56:
                        case 57:
                        case 58:
                        case 59:
                        case 60:
                        case 61:
                        case 62:
                        case 63:
                        case 64:
                        case 65:
                        case 66:
                            Select_Item.BG_Liner = Cu_Pattern.Bg_Brush_Linear;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;
                            VGA3FAN.Set_Area_Info(Set_info_selection.Set_Block, Area_Name, Select_ALL);
                            break;
                        default:
                            Select_Item.BG_Solid = Cu_Pattern.Bg_Brush_Solid;
                            ExtArea_info[Select_Item.Area_Index].Pattern_info = Cu_Pattern;
                            VGA3FAN.Set_Area_Info(Set_info_selection.Default_Block, Area_Name, Select_ALL);
                            break;
                    }
                }
            }
            Set_Adv_Pattern_Status(Cu_Pattern, false);
            // Unlike the ATC800 variant, the combination data comes from Cu_Pattern itself, not
            // from the first area's stored pattern; type 56 falls to the default branch here.
            switch (Cu_Pattern.Type)
            {
                case 38:
                    VGA3FAN.Set_Block_Image(3);
                    Set_VGA_Grad_Comb(Cu_Pattern.But_Args[0].Color);
                    break;
                case 42:
                    VGA3FAN.Set_Block_Image(3);
                    Set_VGA_Three_Comb(Cu_Pattern.But_Args[0].Colorindex, 42);
                    break;
                case 44:
                    Set_VGA_ColorDivide_Comb(Cu_Pattern.But_Args[0].Colorindex);
                    break;
                default:
                    VGA3FAN.Set_Block_Image(3);
                    break;
            }
            Set_VGA_Sel_Color(Cu_Pattern);
            Set_Need_Save(true);
            return Res;
        }

        /// <summary>
        /// Replaces Customized_Pattern with a copy of mPattern only when mPattern's colors match
        /// Default_Pattern in count and in every Color value, in order. It then seeds type-specific
        /// starting colors and indexes. When they do not match, Customized_Pattern is left
        /// unchanged.
        /// </summary>
        private void Set_New_Custimized_Pattern(Pattern_Comb_Item mPattern)
        {
            bool Show_def_value = true;
            if (Default_Pattern.But_Args.Count != mPattern.But_Args.Count)
            {
                Show_def_value = false;
            }
            else
            {
                // Only Color is compared; Colorindex differences do not stop the match.
                for (int i = 0; i < Default_Pattern.But_Args.Count; i++)
                {
                    if (Default_Pattern.But_Args[i].Color != mPattern.But_Args[i].Color)
                    {
                        Show_def_value = false;
                        break;
                    }
                }
            }
            if (Show_def_value)
            {
                Customized_Pattern = new Pattern_Comb_Item(mPattern);
                switch (mPattern.Type)
                {
                    // Type 48 sets every button's Colorindex to 8 and gives the first button a
                    // fixed color.
                    case 48:
                        foreach (Color_Sceenes_class Item in Customized_Pattern.But_Args)
                        {
                            Item.Colorindex = 8;
                        }
                        Customized_Pattern.But_Args[0].Color = 0xFFFE0000;
                        break;
                    case 57:
                        Customized_Pattern.But_Args[0].Color = 0xFFFE0000;
                        break;
                    case 39:
                        // For these four models, type 39 sets only the first color, and the break
                        // leaves the switch before the trimming below.
                        if (Device_But_Array[Select_adv_devcie].Model_Number == 109 ||
                            Device_But_Array[Select_adv_devcie].Model_Number == 110 ||
                            Device_But_Array[Select_adv_devcie].Model_Number == 127 ||
                            Device_But_Array[Select_adv_devcie].Model_Number == 142)
                        {
                            Customized_Pattern.But_Args[0].Color = 0xFFFE0000;
                            break;
                        }
                        // Lists longer than 7 lose their last two entries, and every entry's
                        // Colorindex becomes the new count; for example, 9 entries become 7, each
                        // with Colorindex 7. Lists of 7 or fewer are left as they are.
                        if (Customized_Pattern.But_Args.Count > 7)
                        {
                            Customized_Pattern.But_Args.RemoveRange(Customized_Pattern.But_Args.Count - 2, 2);
                            foreach (Color_Sceenes_class Item in Customized_Pattern.But_Args)
                            {
                                Item.Colorindex = Customized_Pattern.But_Args.Count;
                            }
                        }
                        break;
                    case 40:
                    case 55:
                        if (Customized_Pattern.But_Args.Count > 7)
                        {
                            Customized_Pattern.But_Args.RemoveRange(Customized_Pattern.But_Args.Count - 2, 2);
                            foreach (Color_Sceenes_class Item in Customized_Pattern.But_Args)
                            {
                                Item.Colorindex = Customized_Pattern.But_Args.Count;
                            }
                        }
                        break;
                    case 58:
                        // Type 58 rebuilds a fresh horizontal gradient, running left to right
                        // through the middle, instead of using the copied brush.
                        Customized_Pattern.Bg_Brush_Linear = new System.Windows.Media.LinearGradientBrush();
                        Customized_Pattern.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
                        Customized_Pattern.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
                        Customized_Pattern.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
                        
                        // The stop spacing comes from mColors5's length, while the stops
                        // themselves come from mColors4. If mColors5 had 5 entries, the step would
                        // be 0.25.
                        double Offset = 1.0 / (CommUI.mColors5.Length - 1);
                        // Stops are added in reverse: the last mColors4 entry lands at offset 0,
                        // the one before it at one step, and so on.
                        for (int i = CommUI.mColors4.Length - 1; i >= 0; i--)
                        {
                            uint Stop_Color = CommUI.mColors4[i];
                            Customized_Pattern.Bg_Brush_Linear.GradientStops.Add(new System.Windows.Media.GradientStop(CommUI.Int_To_Color(Stop_Color), Offset * (CommUI.mColors4.Length - 1 - i)));
                           
                        }
                        Customized_Pattern.Sel_Item.Background = Customized_Pattern.Bg_Brush_Linear;
                        // But_Args is rebuilt from the new gradient, so the color buttons match
                        // the stops just added.
                        Customized_Pattern.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Customized_Pattern.Bg_Brush_Linear, 3, 0, 1, Customized_Pattern.Bg_Brush_Linear.GradientStops.Count);
                        break;
                    case 42:
                    case 50:
                    case 56:
                        // Types 42, 50 and 56 set the first three buttons' Colorindex to 2, so
                        // But_Args needs at least three entries here.
                        Customized_Pattern.But_Args[0].Colorindex = 2;
                        Customized_Pattern.But_Args[1].Colorindex = 2;
                        Customized_Pattern.But_Args[2].Colorindex = 2;
                        break;
                    case 44:
                        Customized_Pattern.But_Args[0].Color = 0xFFFE0000;
                        break;
                    case 38:
                    case 59:
                    case 60:
                    case 66:
                        Customized_Pattern.But_Args[0].Color = 0xFFFE0000;
                        break;
                    case 61:
                    case 62:
                        // Types 61 and 62 seed a different fixed first color from types 38, 59, 60
                        // and 66.
                        Customized_Pattern.But_Args[0].Color = 0xFF0000FE;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Enables or disables the color pickers and sets the visibility of the gradient and
        /// three-color panels. Because both visibilities default to Hidden, a call with only Show
        /// hides both panels.
        /// </summary>
        private void Show_VGA_Sel_Color(bool Show,
            Visibility Show_Grad = Visibility.Hidden,
            Visibility Show_Three_color = Visibility.Hidden,
            bool Show_Color_Grid = false)
        {
            if (Show == true)
            {
                // When Show is true but Show_Color_Grid is false, Color_Grid keeps whatever state
                // it already had.
                if (Show_Color_Grid)
                {
                    Color_Grid.IsEnabled = Show;
                    Color_Grid.Opacity = 1;
                }
                VGA_Sel_Color.IsEnabled = Show;
                VGA_Sel_Color.Opacity = 1;
            }
            else
            {
                // Disabling always covers both controls and dims them to half opacity.
                Color_Grid.IsEnabled = false;
                Color_Grid.Opacity = 0.5;                
                VGA_Sel_Color.IsEnabled = false;
                VGA_Sel_Color.Opacity = 0.5;
            }
            // These visibilities are applied in both branches, whatever the value of Show.
            VGA_Grad_Color_Grid.Visibility = Show_Grad;
            VGA_Three_Comb.Visibility = Show_Three_color;
        }
    }
}
