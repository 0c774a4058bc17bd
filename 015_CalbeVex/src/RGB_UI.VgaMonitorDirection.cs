/*
 * Part of the RGB_UI control that handles a monitor-item combo, a lighting direction control, two
 * water-force checkboxes and an Atc700 toggle. Set_Monitor_Item fills MItem_Comb and restores its
 * selection from a Config_Obj field chosen by the current device's card number.
 * MItem_Comb_SelectionChanged writes the choice back to that same field, and both paths refresh
 * the description text and colour. For direction, Get_Scenes_type_Value reads the current
 * Scenes_type from the selected areas in VGA3FAN.Area_List, and Set_Direction_Value writes a new
 * value into ExtArea_info and returns the areas to pass to Led_Fun.Set_Adv_mode. Handlers are
 * detached while a combo is being refilled, so those programmatic changes never run them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using LedLib2;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using HardwareHelperLib;
using UIEffect;
using static CalbeVex.CommUI;
using static VGAUI.Power_But;

namespace CalbeVex
{
    /// <summary>
    /// RGB_UI.xaml 的互動邏輯
    /// </summary>
    public partial class RGB_UI : UserControl
    {

        //VGA Functions

        /// <summary>
        /// Check Setting of Combox Board
        /// 
        /// </summary>
        private void Set_Monitor_Item()
        {
            try
            {
                // Detaching first stops the Clear, the Adds and the SelectedIndex assignment below
                // from running MItem_Comb_SelectionChanged, which would write back to the config
                // and mark the profile unsaved.
                MItem_Comb.SelectionChanged -= MItem_Comb_SelectionChanged;
                MItem_Comb.Items.Clear();
                // Each item's own index (0, 1, 2) matches its position in the list, so
                // SelectedIndex and the stored VGA_HW_Check value can be used in place of each
                // other.
                MItem_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("MItem_Comb0"), Visibility.Hidden, 0, ""));
                MItem_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("MItem_Comb1"), Visibility.Hidden, 1, ""));
                // The third entry is added only when Check_VGA_Info2 returns 1 for Iris_X6_Check;
                // otherwise the combo holds two items.
                if (Led_Fun.Check_VGA_Info2((VGAUI.VGA_Fan.VGA_Check_enum.Iris_X6_Check)) == 1)
                {
                    MItem_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("MItem_Comb2"), Visibility.Hidden, 2, ""));
                }
                // Get_Card_Number turns the current device's model number into a card slot. Slots
                // 1–4 each have their own stored field and colour getter, and any other result
                // uses slot 1's field and getter.
                switch (Led_Fun.Get_Card_Number(Device_But_Array[Select_adv_devcie].Model_Number))
                {
                    case 1:
                        MItem_Comb.SelectedIndex = Led_Fun.Config_Obj.VGA_HW_Check;
                        Set_VGA_Monitor_color(Led_Fun.Get_VGA_HW_Color(true));
                        Set_VGA_Monitor_text(Led_Fun.Config_Obj.VGA_HW_Check);
                        break;
                    case 2:
                        MItem_Comb.SelectedIndex = Led_Fun.Config_Obj.VGA_HW_Check2;
                        Set_VGA_Monitor_color(Led_Fun.Get_VGA_HW_Color2(true));
                        Set_VGA_Monitor_text(Led_Fun.Config_Obj.VGA_HW_Check2);
                        break;
                    case 3:
                        MItem_Comb.SelectedIndex = Led_Fun.Config_Obj.VGA_HW_Check3;
                        Set_VGA_Monitor_color(Led_Fun.Get_VGA_HW_Color3(true));
                        Set_VGA_Monitor_text(Led_Fun.Config_Obj.VGA_HW_Check3);
                        break;
                    case 4:
                        MItem_Comb.SelectedIndex = Led_Fun.Config_Obj.VGA_HW_Check4;
                        Set_VGA_Monitor_color(Led_Fun.Get_VGA_HW_Color4(true));
                        Set_VGA_Monitor_text(Led_Fun.Config_Obj.VGA_HW_Check4);
                        break;
                    default:
                        MItem_Comb.SelectedIndex = Led_Fun.Config_Obj.VGA_HW_Check;
                        Set_VGA_Monitor_color(Led_Fun.Get_VGA_HW_Color(true));
                        Set_VGA_Monitor_text(Led_Fun.Config_Obj.VGA_HW_Check);
                        break;
                }
                // Reattached only after the saved selection and the text have been applied, so
                // user changes from here on are written back.
                MItem_Comb.SelectionChanged += MItem_Comb_SelectionChanged;
            }
            catch (Exception)
            {

                // After any failure the handler stays detached and the list is empty, so the combo
                // stays blank until Set_Monitor_Item next succeeds.
                MItem_Comb.SelectionChanged -= MItem_Comb_SelectionChanged;
                MItem_Comb.Items.Clear();
            }
        }
        /// <summary>
        /// Reverses Set_Monitor_Item's switch. The new SelectedIndex is stored in the field for the
        /// current card slot, then the colour and text are refreshed from that same slot. Any slot
        /// number other than 1–4 writes to slot 1's field.
        /// </summary>
        private void MItem_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (Led_Fun.Get_Card_Number(Device_But_Array[Select_adv_devcie].Model_Number))
            {
                case 1:
                    Led_Fun.Config_Obj.VGA_HW_Check = MItem_Comb.SelectedIndex;
                    Set_VGA_Monitor_color(Led_Fun.Get_VGA_HW_Color(true));
                    Set_VGA_Monitor_text(Led_Fun.Config_Obj.VGA_HW_Check);
                    break;
                case 2:
                    Led_Fun.Config_Obj.VGA_HW_Check2 = MItem_Comb.SelectedIndex;
                    Set_VGA_Monitor_color(Led_Fun.Get_VGA_HW_Color2(true));
                    Set_VGA_Monitor_text(Led_Fun.Config_Obj.VGA_HW_Check2);
                    break;
                case 3:
                    Led_Fun.Config_Obj.VGA_HW_Check3 = MItem_Comb.SelectedIndex;
                    Set_VGA_Monitor_color(Led_Fun.Get_VGA_HW_Color3(true));
                    Set_VGA_Monitor_text(Led_Fun.Config_Obj.VGA_HW_Check3);
                    break;
                case 4:
                    Led_Fun.Config_Obj.VGA_HW_Check4 = MItem_Comb.SelectedIndex;
                    Set_VGA_Monitor_color(Led_Fun.Get_VGA_HW_Color4(true));
                    Set_VGA_Monitor_text(Led_Fun.Config_Obj.VGA_HW_Check4);
                    break;
                default:
                    Led_Fun.Config_Obj.VGA_HW_Check = MItem_Comb.SelectedIndex;
                    Set_VGA_Monitor_color(Led_Fun.Get_VGA_HW_Color(true));
                    Set_VGA_Monitor_text(Led_Fun.Config_Obj.VGA_HW_Check);
                    break;
            }
            // Flags the profile as changed so the new monitor choice can be saved.
            Set_Need_Save(true);
        }
        /// <summary>
        /// Sel 0, 1 and 2 each pick three resource keys for the three description blocks; for
        /// example, Sel 1 loads VGAM_Desp4, VGAM_Desp5 and VGAM_Desp6. Any other value leaves the
        /// current text as it is.
        /// </summary>
        private void Set_VGA_Monitor_text(int Sel)
        {
            switch (Sel)
            {
                case 0:
                    M_Desp1.Text = Lang_Obj.Get_Lang_Resource("VGAM_Desp1");
                    M_Desp2.Text = Lang_Obj.Get_Lang_Resource("VGAM_Desp2");
                    M_Desp3.Text = Lang_Obj.Get_Lang_Resource("VGAM_Desp3");
                    break;
                case 1:
                    M_Desp1.Text = Lang_Obj.Get_Lang_Resource("VGAM_Desp4");
                    M_Desp2.Text = Lang_Obj.Get_Lang_Resource("VGAM_Desp5");
                    M_Desp3.Text = Lang_Obj.Get_Lang_Resource("VGAM_Desp6");
                    break;
                case 2:
                    M_Desp1.Text = Lang_Obj.Get_Lang_Resource("VGAM_Desp7");
                    M_Desp2.Text = Lang_Obj.Get_Lang_Resource("VGAM_Desp8");
                    M_Desp3.Text = Lang_Obj.Get_Lang_Resource("VGAM_Desp9");
                    break;
            }
        }
        /// <summary>
        /// Each group of model numbers maps to one slot argument of VGA3FAN.Set_Monitor_Color, from
        /// 0 to 10. For example, model 114 gives slot 0 and model 127 gives slot 8. A model that is
        /// not listed tints Show_But's foreground instead. A new brush is built on each call.
        /// </summary>
        private void Set_VGA_Monitor_color(Color UI_Color)
        {
            switch (Device_But_Array[Select_adv_devcie].Model_Number)
            {
                case 50:
                case 78:
                case 114:
                case 129:
                    VGA3FAN.Set_Monitor_Color(0, new SolidColorBrush(UI_Color));
                    break;
                case 51:
                case 79:
                case 115:
                case 130:
                    VGA3FAN.Set_Monitor_Color(1, new SolidColorBrush(UI_Color));
                    break;
                case 52:
                case 80:
                case 117:
                case 132:
                    VGA3FAN.Set_Monitor_Color(2, new SolidColorBrush(UI_Color));
                    break;
                case 94:
                case 95:
                case 124:
                case 139:
                    VGA3FAN.Set_Monitor_Color(9, new SolidColorBrush(UI_Color));
                    break;
                case 96:
                case 97:
                case 109:
                case 110:
                case 125:
                case 127:
                case 140:
                case 142:
                    VGA3FAN.Set_Monitor_Color(8, new SolidColorBrush(UI_Color));
                    break;
                case 53:
                case 81:
                case 116:
                case 131:
                    VGA3FAN.Set_Monitor_Color(3, new SolidColorBrush(UI_Color));
                    break;
                case 63:
                case 82:
                case 92:
                case 93:
                case 118:
                case 123:
                case 133:
                case 138:
                    VGA3FAN.Set_Monitor_Color(4, new SolidColorBrush(UI_Color));
                    break;
                case 74:
                case 84:
                case 120:
                case 135:
                    VGA3FAN.Set_Monitor_Color(5, new SolidColorBrush(UI_Color));
                    break;
                case 75:
                case 85:
                case 121:
                case 136:
                    VGA3FAN.Set_Monitor_Color(6, new SolidColorBrush(UI_Color));
                    break;
                case 90:
                case 91:
                case 122:
                case 137:
                    VGA3FAN.Set_Monitor_Color(7, new SolidColorBrush(UI_Color));
                    break;
                case 99:
                case 100:
                case 126:
                case 141:
                    VGA3FAN.Set_Monitor_Color(10 , new SolidColorBrush(UI_Color));
                    break;
                default:
                    Show_But.Foreground = new SolidColorBrush(UI_Color);
                    break;
            }
        }
        /// <summary>
        /// Acts only when the button's Uid parses as an integer. The direction then flips: a
        /// current value of 0 becomes 1, and any other value (1, or 3 or 4 left over from combo
        /// mode) becomes 0.
        /// </summary>
        private void VGA_Dir_But_0_Click(object sender, RoutedEventArgs e)
        {
            List<Area_class> Set_Array = new List<Area_class>();
            int SelectionMode_index = 0;
            if (Int32.TryParse(((Button)sender).Uid, out SelectionMode_index))
            {
                int SceneSetting_Index = Get_Scenes_type_Value();
                if (SceneSetting_Index == 0)
                {
                    SceneSetting_Index = 1;
                }
                else
                {
                    SceneSetting_Index = 0;
                }
                // Writing the value first matters, because Set_VGA_Direction_But_Status(0) reads
                // it back to choose the button image. The areas returned here are then sent to
                // Set_Adv_mode and marked as unsaved.
                Set_Array = Set_Direction_Value(SceneSetting_Index);
                Set_VGA_Direction_But_Status(0);
                Led_Fun.Set_Adv_mode(Set_Array,false);
                Set_Need_Save(true);
            }


        }
        /// <summary>
        /// Walks Area_List in order and returns the Scenes_type of the first But_Args entry in the
        /// first selected area that has any entries. A selected area with no entries is skipped. It
        /// returns 0 when no area qualifies, which callers cannot tell apart from a real value of
        /// 0.
        /// </summary>
        private int Get_Scenes_type_Value()
        {
            int Sel = 0;
            foreach (var Obj in VGA3FAN.Area_List)
            {
                if (Obj.Selected == true)
                {
                    foreach (var item in ExtArea_info[Obj.Area_Index].Pattern_info.But_Args)
                    {
                        Sel = item.Scenes_type;
                        return Sel;
                    }
                }
            }
            return Sel;
        }
        /// <summary>
        /// Writes Direction_index into every But_Args entry of every selected area and collects
        /// those areas in Area_List order. Any exception, such as a missing ExtArea_info key, is
        /// swallowed, and the areas gathered up to that point are returned.
        /// </summary>
        private List<Area_class> Set_Direction_Value(int Direction_index)
        {
            List<Area_class> Set_Array = new List<Area_class>();
            try
            {
                foreach (var Obj in VGA3FAN.Area_List)
                {
                    if (Obj.Selected == true)
                    {
                        foreach (var item in ExtArea_info[Obj.Area_Index].Pattern_info.But_Args)
                        {
                            item.Scenes_type = Direction_index;
                        }
                        Set_Array.Add(ExtArea_info[Obj.Area_Index]);
                    }
                }
                // For these model numbers the first area in Area_List gets extra handling. If
                // Check_N30_Selectall_Flag is false, its first entry's TransitionsTeime is set to
                // 0 and the area is appended, so an area that is also selected appears twice. If
                // the flag is true, TransitionsTeime is set to 1 and nothing is appended.
                switch (Device_But_Array[Select_adv_devcie].Model_Number)
                {
                    case 90:
                    case 91:
                    case 99:
                    case 100:
                    case 122:
                    case 126:
                    case 137:
                    case 141:

                        if (VGA3FAN.Check_N30_Selectall_Flag() == false)
                        {
                            ExtArea_info[VGA3FAN.Area_List.First().Area_Index].Pattern_info.But_Args.First().TransitionsTeime = 0;
                            Set_Array.Add(ExtArea_info[VGA3FAN.Area_List.First().Area_Index]);
                        }
                        else
                        {
                            ExtArea_info[VGA3FAN.Area_List.First().Area_Index].Pattern_info.But_Args.First().TransitionsTeime = 1;
                        }
                        break;
                }
            }
            catch (Exception)
            {

            }
            return Set_Array;
        }
        /// <summary>
        /// Sel 1, 2 and 3 switch to the combo, which offers directions 3 and 4. Any other Sel shows
        /// the image button for directions 0 and 1. The method returns the direction that was read
        /// before any fallback was applied.
        /// </summary>
        private int Set_VGA_Direction_But_Status(int Sel)
        {
            int Current_index = Get_Scenes_type_Value();
            switch (Sel)
            {
                case 1:
                    VGA_Dir_But_0.Visibility = Visibility.Collapsed;
                    VGA_Dir_Comb.Visibility = Visibility.Visible;
                    VGA_Dir_Comb.SelectionChanged -= VGA_Dir_Comb_Change;
                    VGA_Dir_Comb.Items.Clear();
                    VGA_Dir_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("D3"), Visibility.Hidden, 3, ""));
                    VGA_Dir_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("D4"), Visibility.Hidden, 4, ""));
                    // The loop selects the item whose Index equals the current direction. If the
                    // direction is neither 3 nor 4, SelectedIndex stays at -1 after the Clear, so
                    // the check below selects item 0 (direction 3) and writes it into the selected
                    // areas. That list is not sent to Set_Adv_mode here.
                    for (int Index = 0; Index < VGA_Dir_Comb.Items.Count; Index++)
                    {
                        if (((Profile_Comb_Class)VGA_Dir_Comb.Items[Index]).Index == Current_index)
                        {
                            VGA_Dir_Comb.SelectedIndex = Index;
                        }
                    }
                    if (VGA_Dir_Comb.SelectedIndex == -1)
                    {
                        VGA_Dir_Comb.SelectedIndex = 0;
                        Set_Direction_Value(((Profile_Comb_Class)VGA_Dir_Comb.Items[0]).Index);
                    }
                    VGA_Dir_Comb.SelectionChanged += VGA_Dir_Comb_Change;
                    break;
                case 2:
                    VGA_Dir_But_0.Visibility = Visibility.Collapsed;
                    VGA_Dir_Comb.Visibility = Visibility.Visible;
                    VGA_Dir_But_0.Visibility = Visibility.Collapsed;
                    VGA_Dir_Comb.Visibility = Visibility.Visible;
                    VGA_Dir_Comb.SelectionChanged -= VGA_Dir_Comb_Change;
                    VGA_Dir_Comb.Items.Clear();
                    VGA_Dir_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("D3"), Visibility.Hidden, 3, ""));
                    VGA_Dir_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("D4"), Visibility.Hidden, 4, ""));
                    // SelectedIndex is set to 0 before the loop, so in this case the -1 fallback
                    // below never applies and a direction other than 3 or 4 is not rewritten.
                    VGA_Dir_Comb.SelectedIndex = 0;
                    for (int Index = 0; Index < VGA_Dir_Comb.Items.Count; Index++)
                    {
                        if (((Profile_Comb_Class)VGA_Dir_Comb.Items[Index]).Index == Current_index)
                        {
                            VGA_Dir_Comb.SelectedIndex = Index;
                        }
                    }
                    if (VGA_Dir_Comb.SelectedIndex == -1)
                    {
                        VGA_Dir_Comb.SelectedIndex = 0;
                        Set_Direction_Value(((Profile_Comb_Class)VGA_Dir_Comb.Items[0]).Index);
                    }
                    VGA_Dir_Comb.SelectionChanged += VGA_Dir_Comb_Change;
                    break;
                case 3:
                    VGA_Dir_But_0.Visibility = Visibility.Collapsed;
                    VGA_Dir_Comb.Visibility = Visibility.Visible;
                    VGA_Dir_Comb.SelectionChanged -= VGA_Dir_Comb_Change;
                    VGA_Dir_Comb.Items.Clear();
                    VGA_Dir_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("D3"), Visibility.Hidden, 3, ""));
                    VGA_Dir_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("D4"), Visibility.Hidden, 4, ""));
                    for (int Index = 0; Index < VGA_Dir_Comb.Items.Count; Index++)
                    {
                        if (((Profile_Comb_Class)VGA_Dir_Comb.Items[Index]).Index == Current_index)
                        {
                            VGA_Dir_Comb.SelectedIndex = Index;
                        }
                    }
                    if (VGA_Dir_Comb.SelectedIndex == -1)
                    {
                        VGA_Dir_Comb.SelectedIndex = 0;
                        Set_Direction_Value(((Profile_Comb_Class)VGA_Dir_Comb.Items[0]).Index);
                    }
                    VGA_Dir_Comb.SelectionChanged += VGA_Dir_Comb_Change;
                    break;
                default:
                    VGA_Dir_But_0.Visibility = Visibility.Visible;
                    VGA_Dir_Comb.Visibility = Visibility.Collapsed;
                    // LR.png is the default, so any direction other than 1, including 3 or 4,
                    // shows the LR image.
                    var SceneImg = CommUI.doGetImageSourceFromResource("CalbeVex", @"Image\LR.png");
                    switch (Current_index)
                    {
                        case 0:
                            SceneImg = CommUI.doGetImageSourceFromResource("CalbeVex", @"Image\LR.png");
                            break;
                        case 1:
                            SceneImg = CommUI.doGetImageSourceFromResource("CalbeVex", @"Image\RL.png");
                            break;
                    }
                    VGA_Dir_But_0.Background = new ImageBrush(SceneImg);
                    break;
            }
            return Current_index;
        }
        /// <summary>
        /// Reads the direction (3 or 4) carried by the selected item. It writes that direction to
        /// the selected areas, copies it across grouped areas, sends the result to the device and
        /// marks the profile unsaved.
        /// </summary>
        private void VGA_Dir_Comb_Change(object sender, SelectionChangedEventArgs e)
        {
            List<Area_class> Set_Array = new List<Area_class>();
            int Current_Comb_index = ((Profile_Comb_Class)VGA_Dir_Comb.Items[VGA_Dir_Comb.SelectedIndex]).Index;
            Set_Array = Set_Direction_Value(Current_Comb_index);
            Patch_Pattern_Dir(Set_Array);
            Led_Fun.Set_Adv_mode(Set_Array, false);
            Set_Need_Save(true);
        }
        /// <summary>
        /// Only the first area in Set_Array is used. Its Ext_Area_id picks a group of three
        /// Area_List positions: 4–6 for the mouse ids and 5–7 for the keyboard ids. If any area in
        /// the group is selected, all three areas get the first area's Scenes_type, and the pattern
        /// returned by Get_Comb_Pattern_Index for its type is given the first area's But_Args.
        /// Group areas that are not in Set_Array change only in memory, because the caller sends
        /// only Set_Array. An empty list or a short Area_List throws, and the exception is
        /// swallowed.
        /// </summary>
        private void Patch_Pattern_Dir(List<Area_class> Set_Array)
        {
                try
                {
                    Area_class AreaSet_Item = Set_Array.First();
                    int First_index = AreaSet_Item.Pattern_info.But_Args.First().Scenes_type;
                    switch (AreaSet_Item.Ext_Area_id)
                    {
                        case ExtLedDev.Mouse_RGB:
                        case ExtLedDev.Mouse_RGB_R15_R16:
                        case ExtLedDev.Mouse_RGB_R17:
                        case ExtLedDev.Mouse_RGB_R20:
                            if (VGA3FAN.Area_List[4].Selected || VGA3FAN.Area_List[5].Selected || VGA3FAN.Area_List[6].Selected)
                            {
                                for (int index = 4; index < 7; index++)
                                {
                                    foreach (var ouobj in ExtArea_info[VGA3FAN.Area_List[index].Area_Index].Pattern_info.But_Args)
                                    {
                                        ouobj.Scenes_type = First_index;
                                    }
                                }
                                Get_Comb_Pattern_Index(AreaSet_Item.Pattern_info.Type).But_Args = AreaSet_Item.Pattern_info.But_Args;
                            }
                            break;
                        case ExtLedDev.Keyboard_ALL_RGB:
                        case ExtLedDev.Keyboard_TKL_RGB:
                        case ExtLedDev.Keyboard_ALL_RGB_R17:
                        case ExtLedDev.Keyboard_ALL_RGB_R20:
                            if (VGA3FAN.Area_List[5].Selected || VGA3FAN.Area_List[6].Selected || VGA3FAN.Area_List[7].Selected)
                            {
                                for (int index = 5; index < 8; index++)
                                {
                                    foreach (var ouobj in ExtArea_info[VGA3FAN.Area_List[index].Area_Index].Pattern_info.But_Args)
                                    {
                                        ouobj.Scenes_type = First_index;
                                    }
                                }
                                Get_Comb_Pattern_Index(AreaSet_Item.Pattern_info.Type).But_Args = AreaSet_Item.Pattern_info.But_Args;
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
        //Water Force
        /// <summary>
        /// Check Check Box is Show
        /// </summary>
        private bool Check_Water_Force_Pattern()
        {
            // The checkbox name comes from Area_ID and Area_index_num; for example, 663 and 5 give
            // "Area_Check_663_5". The result is true only when that control exists, is enabled and
            // is checked. Set_WFCheck_Box_Status runs first, so the checked state comes from the
            // stored WF flags rather than from what was on screen.
            bool Result = false;
            string Check_Box_name = "Area_Check_" + Led_Fun.Area_ID.ToString() + "_" + Area_index_num.ToString() ;
            CheckBox CheckBut = (CheckBox)this.FindName(Check_Box_name);
            if (CheckBut != null)
            {
                Set_WFCheck_Box_Status(CheckBut);
                if ((Convert.ToBoolean(CheckBut.IsEnabled)) && (Convert.ToBoolean(CheckBut.IsChecked) == true))
                {
                    Result = true;
                }
                else
                {
                    Result = false;
                }
            }

            // Stays false when no control has the built name.
            return Result;
        }
        private bool Check_Water_Force_Checkbox_Show()
        {
            bool Result = false;
            // True when Product_Name contains either of the two marker strings. The match is
            // case-sensitive.
            if (Led_Fun.Product_Name.IndexOf("Z490 SELTEVIA MASTER WF") != -1 || Led_Fun.Product_Name.IndexOf("Z490 SELTEVIA MASTER WATERFORCE") != -1)
            {
                Result = true;
            }

            return Result;
        }
        private void Set_WFCheck_Box_Status(CheckBox Check_But)
        {
            // Each call first resets both checkboxes to disabled, unchecked and collapsed.
            // Afterwards only the checkbox passed in is enabled and shown; the other stays
            // collapsed, although its checked state is still restored from the layout flags.
            Area_Check_663_5.IsEnabled = false;
            Area_Check_663_6.IsEnabled = false;
            Area_Check_663_5.IsChecked = false;
            Area_Check_663_6.IsChecked = false;
            Area_Check_663_5.Visibility = Visibility.Collapsed;
            Area_Check_663_6.Visibility = Visibility.Collapsed;

            if (Check_Water_Force_Checkbox_Show())
            {
                if (Led_Fun.LEd_Layout.WF_Check_1 == 1)
                {
                    Area_Check_663_5.IsChecked = true;
                }
                if (Led_Fun.LEd_Layout.WF_Check_2 == 1)
                {
                    Area_Check_663_6.IsChecked = true;
                }
                Check_But.IsEnabled = true;
                Check_But.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// A Uid of 5 or 6 chooses which layout flag to update. The value is read from the named
        /// checkbox rather than from sender and stored as 1 or 0. Other Uids, or a Uid that does
        /// not parse, are ignored.
        /// </summary>
        private void Area_Check_663_Click(object sender, RoutedEventArgs e)
        {
            CheckBox CheckBut = (CheckBox)sender;
            int Sel = 0;
            if (Int32.TryParse(CheckBut.Uid, out Sel))
            {
                switch (Sel)
                {
                    case 5:
                        Led_Fun.LEd_Layout.WF_Check_1 = Area_Check_663_5.IsChecked == true ? 1 : 0;
                        break;
                    case 6:
                        Led_Fun.LEd_Layout.WF_Check_2 = Area_Check_663_6.IsChecked == true ? 1 : 0;
                        break;
                }
            }
        }
        /// <summary>
        /// When Check_Atc700_Connected returns 1, the grid is shown and the checkbox follows
        /// Get_Atc700_Mode, with mode 1 hiding the pattern grid. When it returns anything else,
        /// only ATC700_Grid is hidden, and the checkbox and pattern grid keep their previous state.
        /// </summary>
        private void Ini_Atc_700_Connect_but()
        {
            if (Led_Fun.Check_Atc700_Connected() == 1)
            {
                ATC700_Grid.Visibility = Visibility.Visible;
                if (Led_Fun.Get_Atc700_Mode() == 1)
                {
                    VGA_ATC700_Check.IsChecked = true;
                    Adv_Pattern_Grid.Visibility = Visibility.Hidden;
                }
                else
                {
                    VGA_ATC700_Check.IsChecked = false;
                    Adv_Pattern_Grid.Visibility = Visibility.Visible;
                }
            }
            else
            {
                ATC700_Grid.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Sends the checkbox state to Set_Atc700_Connected as 1 or 0. The pattern grid is hidden
        /// while the box is checked, which matches the layout that Ini_Atc_700_Connect_but sets for
        /// mode 1.
        /// </summary>
        private void VGA_Atc_But_0_Click(object sender, RoutedEventArgs e)
        {
            if (VGA_ATC700_Check.IsChecked == true)
            {
                Led_Fun.Set_Atc700_Connected(1);
                Adv_Pattern_Grid.Visibility = Visibility.Hidden;
            }
            else
            {
                Led_Fun.Set_Atc700_Connected(0);
                Adv_Pattern_Grid.Visibility = Visibility.Visible;
            }
        }

    }

}
