/*
 * Drives part of the RGB lighting settings control. It fills the keyboard-effect combo boxes and
 * color slot buttons from stored per-area pattern data, writes the user's choices back into
 * ExtArea_info, and lays out the VGA3FAN area panel for DDR and N30-style devices. The Set_KB_*
 * fill methods detach their SelectionChanged handlers while they rebuild items, so loading stored
 * values does not echo back as edits. Once reattached, each handler calls Set_KB_Args, which
 * copies the combo and text-box values into every selected area, marks the profile as needing save
 * and sends the areas to Led_Fun.Set_Adv_mode. VGA3FAN_ButClick_Fun is the single event sink for
 * the area panel: it dispatches on a numeric code to reload pattern status, pattern buttons, or
 * fan and AIO panel settings, and the layout methods build VGA3FAN.Area_List from consecutive
 * ExtArea_info slots starting at the device's Ext_Area_number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Security.Principal;
using LedLib2;
using UIEffect;
using System.IO;
using static CalbeVex.CommUI;
using System.Windows.Threading;
using System.Xml.Serialization;
using VGAUI;

using Path = System.IO.Path;

namespace CalbeVex
{
    /// <summary>
    /// RGB_UI.xaml 的互動邏輯
    /// </summary>
    public partial class RGB_UI : UserControl
    {
        #region 自定義花邊
        /// <summary>
        /// Paints the eight slot buttons K_Color_0..K_Color_7 from Args, and shows the add/remove
        /// buttons according to the limits. A slot is live only when it has an entry in Args and
        /// its index is below MaxBut_Number. For example, with 3 args, Max 5 and Min 1, slots 0-2
        /// show their colors, slots 3-7 get the filler color, and both Add (5 &gt; 3) and Dec (1
        /// &lt; 3) are visible.
        /// </summary>
        private void Set_KB_Color(List<Color_Sceenes_class> Args, int MaxBut_Number, int Min_But_Number)
        {
            for (int i = 0; i < 8; i++)
            {
                // Buttons are found by XAML name. A missing name yields null and that slot is
                // skipped silently, so the loop bound of 8 must match the buttons declared in the
                // markup.
                Button Ctrl_byButton = this.FindName("K_Color_" + i.ToString()) as Button;
                if (Ctrl_byButton != null)
                {
                    if ((i < Args.Count))
                    {
                        if ((i < MaxBut_Number))
                        {
                            Ctrl_byButton.IsEnabled = true;
                            Ctrl_byButton.Content = i.ToString();
                            // Set_KB_Breath_Color also writes K_Color_0.IsEnabled, so whichever of
                            // the two runs last decides the state of button 0.
                            Ctrl_byButton.Background = new SolidColorBrush(Int_To_Color(Args[i].Color));
                        }
                        else
                        {
                            Ctrl_byButton.IsEnabled = false;
                            Ctrl_byButton.Content = "";
                            // KB_Sel_Color_Click_Fun treats a button whose background is exactly
                            // RGB(112,112,112) as an unused slot. This filler value has to convert
                            // to that color through Int_To_Color, or the unused slots would be
                            // handled as live ones.
                            Ctrl_byButton.Background = new SolidColorBrush(Int_To_Color(7368816));
                        }
                    }
                    else
                    {
                        Ctrl_byButton.IsEnabled = false;
                        Ctrl_byButton.Content = "";
                        Ctrl_byButton.Background = new SolidColorBrush(Int_To_Color(7368816));
                    }
                }
            }

            // Add is offered only while the allowed maximum exceeds the current count. Dec is
            // offered only while the count is above the minimum, so equal values hide the button.
            if (MaxBut_Number > Args.Count)
            {
                this.KB_Scr_Add.Visibility = Visibility.Visible;
            }
            else
            {
                this.KB_Scr_Add.Visibility = Visibility.Hidden;
            }

            if (Min_But_Number < Args.Count)
            {
                this.KB_Scr_Dec.Visibility = Visibility.Visible;
            }
            else
            {
                this.KB_Scr_Dec.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// The slot index comes from the button's Uid, not its name. A Uid that is not numeric
        /// makes the click do nothing.
        /// </summary>
        private void KB_Sel_Color_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            if (int.TryParse((sender as Button).Uid, out i))
            {
                KB_Sel_Color_Click_Fun(i);
            }
        }

        /// <summary>
        /// Marks slot Uid as the one being edited by disabling it, re-enables every other live
        /// slot, and brings Color_Grid up at full opacity. Slots painted with the filler gray are
        /// left untouched in either direction.
        /// </summary>
        private void KB_Sel_Color_Click_Fun(int Uid)
        {
            for (int i = 0; i < 8; i++)
            {
                Button Ctrl_byButton = this.FindName("K_Color_" + i.ToString()) as Button;
                if (Ctrl_byButton != null)
                {
                    // Only solid brushes can be compared. A button with any other background type
                    // is skipped entirely.
                    var brush = Ctrl_byButton.Background as SolidColorBrush;
                    if (brush != null)
                    {
                        if (brush.Color != Color.FromRgb(112, 112, 112))
                        {
                            if (i == Uid)
                            {
                                // The disabled state doubles as the "currently selected" marker,
                                // so clicking the same slot again cannot fire.
                                Ctrl_byButton.IsEnabled = false;
                                Color_Grid.Visibility = System.Windows.Visibility.Visible;

                                Color_Grid.IsEnabled = true;
                                Color_Grid.Opacity = 1;

                            }
                            else
                            {
                                Ctrl_byButton.IsEnabled = true;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds the color-count combo and selects the entry whose Index equals SValue (0, 2 or
        /// 7). The handler is detached during the rebuild, so neither Clear nor the selection
        /// triggers Set_KB_Args.
        /// </summary>
        private void Set_KB_Color_Comb(int SValue)
        {
            bool bl_Get_Sel = false;
            KB_ColorComb.SelectionChanged -= KB_ColorComb_SelectionChanged;
            KB_ColorComb.Items.Clear();

            KB_ColorComb.Items.Add(new Profile_Comb_Class("1 Color", Visibility.Hidden, 0, ""));
            KB_ColorComb.Items.Add(new Profile_Comb_Class("2 Color", Visibility.Hidden, 2, ""));
            KB_ColorComb.Items.Add(new Profile_Comb_Class("Random", Visibility.Hidden, 7, ""));

            bl_Get_Sel = false;
            for (int i = 0; i < KB_ColorComb.Items.Count; i++)
            {
                var temo1 = KB_ColorComb.Items[i] as Profile_Comb_Class;

                if (SValue == temo1.Index)
                {
                    KB_ColorComb.SelectedIndex = i;
                    bl_Get_Sel = true;
                    break;
                }
            }

            // For an unknown SValue, the first entry is selected but Set_KB_Breath_Color is not
            // run, so the grid and button state stay as they were.
            if (bl_Get_Sel == false)
            {
                KB_ColorComb.SelectedIndex = 0;
            }
            else
            {
                Set_KB_Breath_Color();
            }
            KB_ColorComb.SelectionChanged += KB_ColorComb_SelectionChanged;
        }

        /// <summary>
        /// Adjusts the color controls to the chosen color mode. Index 0 uses one color with the
        /// second selector hidden, 7 (Random) dims and disables the color grid, and any other index
        /// (2 Color) shows the second selector and enables K_Color_0.
        /// </summary>
        private void Set_KB_Breath_Color()
        {
            // A null SelectedItem makes this line throw. The callers here only reach it inside a
            // try block or after a selection was made.
            switch (((Profile_Comb_Class)KB_ColorComb.SelectedItem).Index)
            {
                case 0:
                    {
                        Color_Grid.IsEnabled = true;
                        Color_Grid.Opacity = 1;
                        KB_Sel_Color.Visibility = System.Windows.Visibility.Hidden;
                        K_Color_0.IsEnabled = false;
                        break;
                    }
                case 7:
                    {
                        Color_Grid.IsEnabled = false;
                        Color_Grid.Opacity = 0.5;
                        KB_Sel_Color.Visibility = System.Windows.Visibility.Hidden;
                        K_Color_0.IsEnabled = false;
                        break;
                    }
                default:
                    {
                        Color_Grid.IsEnabled = true;
                        Color_Grid.Opacity = 1;
                        KB_Sel_Color.Visibility = System.Windows.Visibility.Visible;
                        K_Color_0.IsEnabled = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Applies the new mode to the UI before pushing it to the areas. Any exception drops the
        /// whole update, including the save flag.
        /// </summary>
        private void KB_ColorComb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Set_KB_Breath_Color();
                Set_KB_Args();
            }
            catch (Exception Ex)
            {

            }
        }

        /// <summary>
        /// Rebuilds the start-trigger combo (KB_SComb) and the end combo (KB_EComb) without their
        /// handlers attached. SValue selects by matching Index, falling back to the first entry.
        /// </summary>
        private void Set_KB_Args_Comb(int SValue, int EValue)
        {
            bool bl_Get_Sel = false;
            KB_SComb.SelectionChanged -= KB_SComb_SelectionChanged;
            KB_SComb.Items.Clear();

            KB_SComb.Items.Add(new Profile_Comb_Class("on key press", Visibility.Hidden, 0, ""));
            KB_SComb.Items.Add(new Profile_Comb_Class("automatic", Visibility.Hidden, 1, ""));

            bl_Get_Sel = false;

            for (int i = 0; i < KB_SComb.Items.Count; i++)
            {
                var temo1 = KB_SComb.Items[i] as Profile_Comb_Class;

                if (SValue == temo1.Index)
                {
                    KB_SComb.SelectedIndex = i;
                    bl_Get_Sel = true;
                    break;
                }
            }

            if (bl_Get_Sel == false)
            {
                KB_SComb.SelectedIndex = 0;
            }

            KB_SComb.SelectionChanged += KB_SComb_SelectionChanged;

            KB_EComb.SelectionChanged -= KB_EComb_SelectionChanged;
            KB_EComb.Items.Clear();



            KB_EComb.Items.Add(new Profile_Comb_Class("never", Visibility.Hidden, 0, ""));
            KB_EComb.Items.Add(new Profile_Comb_Class("time", Visibility.Hidden, 1, ""));

            bl_Get_Sel = false;

            // The EComb choice depends only on EValue, not on the items, so the loop body runs
            // once. An EValue of 0 selects "never" and any other value, for example 5, selects
            // "time".
            for (int i = 0; i < KB_EComb.Items.Count; i++)
            {
                var temo1 = KB_EComb.Items[i] as Profile_Comb_Class;

                if (EValue == 0)
                {
                    KB_EComb.SelectedIndex = 0;
                    bl_Get_Sel = true;
                    break;
                }
                else
                {
                    KB_EComb.SelectedIndex = 1;
                    bl_Get_Sel = true;

                    break;
                }
            }

            if (bl_Get_Sel == false)
            {
                KB_EComb.SelectedIndex = 0;
            }
            KB_EComb.SelectionChanged += KB_EComb_SelectionChanged;
        }

        /// <summary>
        /// Pushes the new start-trigger choice to all selected areas.
        /// </summary>
        private void KB_SComb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Set_KB_Args();
            }
            catch (Exception Ex)
            {

            }
        }

        /// <summary>
        /// Pushes the new end choice to all selected areas. Set_KB_Args then resets or clamps
        /// T_value to match it.
        /// </summary>
        private void KB_EComb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Set_KB_Args();
            }
            catch (Exception Ex)
            {

            }
        }

        /// <summary>
        /// Rebuilds the direction combo with localized labels and the angles 0, 90, 180 and 270.
        /// When Sel is 1, a Customized entry with Index -1 is appended last. Value is then selected
        /// by matching Index.
        /// </summary>
        private void Set_KB_Direction(int Value, int Sel)
        {
            try
            {
                bool bl_Find = false;

                KB_Comb.SelectionChanged -= KB_Comb_SelectionChanged;
                KB_Comb.Items.Clear();

                KB_Label.Content = Lang_Obj.Get_Lang_Resource("Keyboard_Wave_str1");
                KB_Labe2.Content = Lang_Obj.Get_Lang_Resource("Keyboard_Wave_str6");

                KB_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("Keyboard_Wave_str2"), Visibility.Hidden, 0, ""));
                KB_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("Keyboard_Wave_str3"), Visibility.Hidden, 90, ""));
                KB_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("Keyboard_Wave_str4"), Visibility.Hidden, 180, ""));
                KB_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("Keyboard_Wave_str5"), Visibility.Hidden, 270, ""));

                if (Sel == 1)
                {
                    // Index -1 is the marker that KB_Comb_SelectionChanged and Set_KB_Args use to
                    // read the angle from KB_value instead of from the combo.
                    KB_Comb.Items.Add(new Profile_Comb_Class(Lang_Obj.Get_Lang_Resource("Pattern_Customized"), Visibility.Hidden, -1, ""));
                    KB_value.Visibility = Visibility.Hidden;
                    KB_value.IsEnabled = true;
                }
                else
                {
                    KB_value.Visibility = Visibility.Hidden;
                    KB_value.IsEnabled = false;
                }

                // On a match, the handler is reattached before the early return, because the code
                // after the loop would otherwise reattach it a second time.
                for (int i = 0; i < KB_Comb.Items.Count; i++)
                {
                    if (((Profile_Comb_Class)KB_Comb.Items[i]).Index == Value)
                    {
                        KB_value.Text = Value.ToString();
                        KB_Comb.SelectedIndex = i;
                        KB_Comb.SelectionChanged += KB_Comb_SelectionChanged;
                        bl_Find = true;
                        return;
                    }
                }

                // Reached only when no item matched: the last item is selected and the raw value
                // is shown in KB_value. For example, Value 45 with Sel 1 selects Customized and
                // shows "45". With Sel 0, the 270 entry is selected while KB_value still shows 45.
                if (bl_Find == false)
                {
                    KB_Comb.SelectedIndex = KB_Comb.Items.Count - 1;
                    KB_Comb.SelectionChanged += KB_Comb_SelectionChanged;
                    KB_value.Visibility = Visibility.Visible;
                    KB_value.IsEnabled = true;
                    KB_value.Text = Value.ToString();
                }
            }
            catch (Exception Ex)
            {

            }

        }

        /// <summary>
        /// A preset angle is copied into KB_value, the box is hidden and the change is pushed
        /// immediately. Choosing Customized only reveals the box, and no value is sent until a
        /// later Set_KB_Args call reads it.
        /// </summary>
        private void KB_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Profile_Comb_Class temp = (Profile_Comb_Class)KB_Comb.SelectedItem;

                if (temp.Index != -1)
                {
                    KB_value.Text = temp.Index.ToString();
                    KB_value.Visibility = Visibility.Hidden;
                    KB_value.IsEnabled = false;

                    Set_KB_Args();
                }
                else
                {
                    KB_value.Visibility = Visibility.Visible;
                    KB_value.IsEnabled = true;
                }
            }
            catch (Exception Ex)
            {

            }
        }

        /// <summary>
        /// Writes the current combo and text-box values into the button arguments of every area
        /// selected in VGA3FAN.Area_List, then sends those areas to Led_Fun.Set_Adv_mode. The
        /// area's pattern Type decides what Colorindex holds: the color-mode index for type 1, an
        /// angle for type 6 and the W_value number for type 30. Other types leave Colorindex alone.
        /// </summary>
        private void Set_KB_Args()
        {
            try
            {
                int iDuation = 0;
                int wuDuation = 0;
                int iAngle = 0;

                List<Area_class> TempArea = new List<Area_class>();
                // Area_Index is the position of the area's data in ExtArea_info, so the panel's
                // areas and ExtArea_info have to stay aligned.
                foreach (VGA_Area_Class TempAreaItem in VGA3FAN.Area_List)
                {
                    if (TempAreaItem.Selected == true)
                    {
                        foreach (Color_Sceenes_class TempArgsItem in this.ExtArea_info[TempAreaItem.Area_Index].Pattern_info.But_Args)
                        {
                            switch (this.ExtArea_info[TempAreaItem.Area_Index].Pattern_info.Type)
                            {
                                case 1:
                                    TempArgsItem.Colorindex = ((Profile_Comb_Class)KB_ColorComb.SelectedItem).Index;
                                    break;
                                case 6:
                                    // The selected angle (0, 90, 180 or 270) is stored. The
                                    // customized entry (Index -1) stores the angle typed in
                                    // KB_value; text that doesn't parse leaves Colorindex unchanged.
                                    if (((Profile_Comb_Class)KB_Comb.SelectedItem).Index == -1)
                                    {
                                        if (int.TryParse(KB_value.Text, out iAngle))
                                        {
                                            TempArgsItem.Colorindex = iAngle;
                                        }
                                    }
                                    else
                                    {
                                        TempArgsItem.Colorindex = ((Profile_Comb_Class)KB_Comb.SelectedItem).Index;
                                    }
                                    break;
                                case 30:
                                    // Text in W_value that does not parse leaves Colorindex as it
                                    // was.
                                    if (int.TryParse(W_value.Text, out wuDuation))
                                    {
                                        TempArgsItem.Colorindex = wuDuation;
                                    }
                                    break;
                            }
                            TempArgsItem.Scenes_type = ((Profile_Comb_Class)KB_SComb.SelectedItem).Index;
                            TempArgsItem.TransitionsTeime = ((Profile_Comb_Class)KB_EComb.SelectedItem).Index;
                            // The show time follows the end mode. "never" (0) forces 0 and
                            // rewrites the box to "0", while "time" with a zero duration is raised
                            // to 1. For example, "time" with T_value "0" becomes 1 and the box
                            // shows "1". Text that does not parse leaves Showtime unchanged.
                            if (int.TryParse(T_value.Text, out iDuation))
                            {
                                if (TempArgsItem.TransitionsTeime == 0)
                                {
                                    T_value.Text = "0";
                                    TempArgsItem.Showtime = 0;
                                }
                                else
                                {
                                    if (iDuation == 0)
                                    {
                                        T_value.Text = "1";
                                        TempArgsItem.Showtime = 1;
                                    }
                                    else
                                    {
                                        TempArgsItem.Showtime = iDuation;
                                    }
                                }

                            }
                        }
                        // The area is collected only after all of its arguments are updated, so
                        // Set_Adv_mode receives the finished values.
                        TempArea.Add(ExtArea_info[TempAreaItem.Area_Index]);
                    }
                }

                // The save flag is set even when no area is selected. In that case Set_Adv_mode
                // receives an empty list.
                Set_Need_Save(true);

                Led_Fun.Set_Adv_mode(TempArea, false);
            }
            catch (Exception Ex)
            {

            }
        }
        #endregion

        #region 進階設定狀態更改函式與事件
        /// <summary>
        /// Single handler for events raised by the VGA3FAN panel. But_Sel is an event code and the
        /// type of Sender depends on it: an int for the fan-count and hardware-check codes, an
        /// AIO_Panel_struct for the AIO codes. A Sender of the wrong type throws and is swallowed
        /// by the outer catch.
        /// </summary>
        private void VGA3FAN_ButClick_Fun(object Sender, int But_Sel)
        {
            try
            {
                Pattern_Comb_Item Temp_Pat_Info = null;

                // Any panel event re-enables the settings grid first, undoing the dimmed state the
                // layout methods set when the areas' patterns do not match.
                if (this.Setting_Grid.IsEnabled == false)
                {
                    Setting_Grid.Opacity = 1;
                    Setting_Grid.IsEnabled = true;
                }

                switch (But_Sel)
                {
                    case 27://兩風扇
                        // The numeric constants passed with the fan counts are sent as they stand
                        // to Led_Fun.Set_fan_count.
                        Led_Fun.Set_fan_count((int)Sender, 16406);
                        break;
                    case 25://單風扇
                        Led_Fun.Set_fan_count((int)Sender, 16402);
                        break;
                    case 24://高角度單風扇
                        Led_Fun.Set_fan_count((int)Sender, 16405);
                        break;
                    case 22://設備選擇
                        // With exactly one area selected, its stored pattern becomes
                        // Customized_Pattern and drives the settings UI. With several selected,
                        // only the pattern button status is refreshed.
                        if (VGA3FAN.Select_Count == 1)
                        {
                            Temp_Pat_Info = ExtArea_info[VGA3FAN.Selected_Area.Area_Index].Pattern_info;

                            Create_Adv_Pattern_Button(false);

                            Customized_Pattern = Temp_Pat_Info;

                            Set_Adv_Pattern_Status(Temp_Pat_Info);

                            Set_VGA_Sel_Color(Temp_Pat_Info);
                        }
                        else
                        {
                            Set_VGA_Pattern_But_Status();
                        }
                        break;
                    case 23://按下導入按鈕
                        // Both branches do the same work when an area is selected. Only the
                        // non-panel branch handles a null Selected_Area, by building the buttons
                        // with false.
                        if (VGA3FAN.IsSelect_Panel == true)
                        {
                            if (VGA3FAN.Selected_Area != null)
                            {
                                Create_Adv_Pattern_Button(true);
                                Temp_Pat_Info = ExtArea_info[VGA3FAN.Selected_Area.Area_Index].Pattern_info;

                                Set_Adv_Pattern_Status(Temp_Pat_Info);
                                Set_Need_Save(true);
                            }
                        }
                        else
                        {
                            if (VGA3FAN.Selected_Area != null)
                            {
                                Create_Adv_Pattern_Button(true);
                                Temp_Pat_Info = ExtArea_info[VGA3FAN.Selected_Area.Area_Index].Pattern_info;
                                Set_Adv_Pattern_Status(Temp_Pat_Info);
                                Set_Need_Save(true);
                            }
                            else
                            {
                                Create_Adv_Pattern_Button(false);
                            }
                        }

                        break;
                    case 18://開啟自定義花樣
                        Display_Msg(1);
                        break;
                    case 15://關閉自定義花樣
                        Display_Msg(0);
                        Set_VGA_Panel();
                        break;
                    case 21:
                        // For one selected area, pattern types 52 and 55 build the pattern buttons
                        // with true and all other types with false, before the area's pattern is
                        // loaded into the UI.
                        if (VGA3FAN.Select_Count == 1)
                        {
                            Temp_Pat_Info = ExtArea_info[VGA3FAN.Selected_Area.Area_Index].Pattern_info;

                            switch (Temp_Pat_Info.Type)
                            {
                                case 52:
                                case 55:
                                    Create_Adv_Pattern_Button(true);
                                    break;
                                default:
                                    Create_Adv_Pattern_Button(false);
                                    break;
                            }

                            Customized_Pattern = Temp_Pat_Info;

                            Set_Adv_Pattern_Status(Temp_Pat_Info);

                            Set_VGA_Sel_Color(Temp_Pat_Info);
                        }
                        else
                        {
                            Set_VGA_Pattern_But_Status();
                        }
                        break;
                    case 14:
                    case 16:
                    case 17:
                    case 19:
                        if (VGA3FAN.Select_Count == 1)
                        {
                            Temp_Pat_Info = ExtArea_info[VGA3FAN.Selected_Area.Area_Index].Pattern_info;

                            switch (Temp_Pat_Info.Type)
                            {
                                case 52:
                                case 55:
                                    Create_Adv_Pattern_Button(true);
                                    break;
                                default:
                                    Create_Adv_Pattern_Button(false);
                                    break;
                            }

                            Customized_Pattern = Temp_Pat_Info;

                            Set_Adv_Pattern_Status(Temp_Pat_Info); 

                            Set_VGA_Sel_Color(Temp_Pat_Info);
                        }
                        else
                        {
                            Set_VGA_Pattern_But_Status();
                        }

                        break;
                    case 12:

                        // Both branches load the pattern of VGA3FAN.Selected_Area, so with several
                        // areas selected the settings show that one area's values.
                        if (VGA3FAN.Have_Select == true)
                        {
                            if (VGA3FAN.Selected_Area != null)
                            {
                                Temp_Pat_Info = ExtArea_info[VGA3FAN.Selected_Area.Area_Index].Pattern_info;
                                Customized_Pattern = Temp_Pat_Info;
                                if (VGA3FAN.Select_Count == 1)//只有選一個的時候 載入該設定值
                                {

                                    Set_Adv_Pattern_Status(Temp_Pat_Info);    
                                }
                                else//多選的時候 載入目前設定值
                                {
                                    Set_Adv_Pattern_Status(Temp_Pat_Info);                                    
                                }

                                Set_VGA_Sel_Color(Temp_Pat_Info);

                            }
                        }
                        else
                        {
                            Create_Adv_Pattern_Button(true);                            
                        }

                        break;
                    case 10://導入AIO Panel
                    case 20:
                    case 26:

                        if (VGA3FAN.IsSelect_Panel == true)
                        {
                            Create_Adv_Pattern_Button(true);
                            // AIO_struct is kept in a field, so the last AIO panel state stays
                            // available after this event.
                            AIO_struct = (AIO_Panel_struct)Sender;

                            // Fun_Sel 0 restores a default pattern in the chosen color and dims
                            // the brightness grid. Fun_Sel 1 only sends the AIO panel settings to
                            // the device. Fun_Sel 2 does both.
                            switch (AIO_struct.Fun_Sel)
                            {
                                case 0://restore
                                    Temp_Pat_Info = new Pattern_Comb_Item(Get_Comb_Pattern_Index(0));
                                    Temp_Pat_Info.Bg_Brush_Solid = new SolidColorBrush(AIO_struct.Sel_Color);
                                    // Writing indexes 0 and 1 requires the default pattern from
                                    // Get_Comb_Pattern_Index(0) to have at least two button
                                    // arguments.
                                    Temp_Pat_Info.But_Args[0].Color = Color_To_Int(AIO_struct.Sel_Color);
                                    Temp_Pat_Info.But_Args[1].Color = Color_To_Int(AIO_struct.Sel_Color);

                                    Set_Adv_Pattern_Status(Temp_Pat_Info);
                                    Bri_Grid.IsEnabled = false;
                                    Bri_Grid.Opacity = 0.5;
                                    break;
                                case 1://AIO mode
                                    // Code 10 sends mode, speed, brightness and two colors. Codes
                                    // 20 and 26 use the V2 call with fixed numeric constants and
                                    // the two colors only.
                                    switch (But_Sel)
                                    {
                                        case 10://Flow mode
                                            Led_Fun.Set_to_AIO_Panel(AIO_struct.mode, AIO_struct.Sp, AIO_struct.Bri, Color_To_Int(AIO_struct.c1), Color_To_Int(AIO_struct.c2));
                                            break;
                                        case 20://5090 AIO mode
                                            Led_Fun.Set_to_AIO_Panel_V2(0x4012, Color_To_Int(AIO_struct.c1), Color_To_Int(AIO_struct.c2));
                                            break;
                                        case 26://5090 AIO non fan mode
                                            Led_Fun.Set_to_AIO_Panel_V2(0x4016, Color_To_Int(AIO_struct.c1), Color_To_Int(AIO_struct.c2));
                                            break;
                                    }
                                    break;
                                case 2://Profile mode
                                    Temp_Pat_Info = new Pattern_Comb_Item(Get_Comb_Pattern_Index(0));
                                    Temp_Pat_Info.Bg_Brush_Solid = new SolidColorBrush(AIO_struct.Sel_Color);
                                    Temp_Pat_Info.But_Args[0].Color = Color_To_Int(AIO_struct.Sel_Color);
                                    Temp_Pat_Info.But_Args[1].Color = Color_To_Int(AIO_struct.Sel_Color);
                                    Set_Adv_Pattern_Status(Temp_Pat_Info);

                                    switch (But_Sel)
                                    {
                                        case 10://Flow mode
                                            Led_Fun.Set_to_AIO_Panel(AIO_struct.mode, AIO_struct.Sp, AIO_struct.Bri, Color_To_Int(AIO_struct.c1), Color_To_Int(AIO_struct.c2));
                                            break;
                                        case 20://5090 AIO mode
                                            Led_Fun.Set_to_AIO_Panel_V2(0x4012, Color_To_Int(AIO_struct.c1), Color_To_Int(AIO_struct.c2));
                                            break;
                                        case 26://5090 AIO non fan mode
                                            Led_Fun.Set_to_AIO_Panel_V2(0x4016, Color_To_Int(AIO_struct.c1), Color_To_Int(AIO_struct.c2));
                                            break;
                                    }

                                    break;
                            }

                            Set_Need_Save(true);

                        }
                        else
                        {
                            if (VGA3FAN.Selected_Area != null)
                            {
                                Create_Adv_Pattern_Button(true);
                                Temp_Pat_Info = ExtArea_info[VGA3FAN.Selected_Area.Area_Index].Pattern_info;
                                Set_Adv_Pattern_Status(Temp_Pat_Info);
                                Set_Need_Save(true);
                            }
                            else
                            {
                                Create_Adv_Pattern_Button(false);
                            }
                        }

                        break;
                    case 7://動態呼吸
                        // Sender carries the new HW_Check value. It is stored before the
                        // easy-pattern colors are rebuilt and the status is sent, so both steps
                        // see it.
                        Led_Fun.Config_Obj.HW_Check = (int)Sender;
                        Set_Easy_Pattern_color_Key(Led_Fun);
                        Led_Fun.Set_HW_Status();
                        break;
                    case 1:
                        // The repeat check is taken before any change, and it alone decides the
                        // button mode when nothing is selected.
                        bool bl_Find_repeat = VGA3FAN.Check_Pattern_repeat();
                        if (VGA3FAN.Have_Select == true)
                        {

                            if (VGA3FAN.Selected_Area != null)
                            {
                                if (VGA3FAN.Select_Count == 1)
                                {
                                    Temp_Pat_Info = ExtArea_info[VGA3FAN.Selected_Area.Area_Index].Pattern_info;
                                }
                                else
                                {
                                    // With several areas selected, a fresh default pattern is
                                    // shown instead of any one area's settings.
                                    Temp_Pat_Info = new Pattern_Comb_Item(Get_Comb_Pattern_Index(0));
                                }

                                Create_Adv_Pattern_Button(true);
                                Set_Adv_Pattern_Status(Temp_Pat_Info);
                                Set_Need_Save(true);
                            }
                            else
                            {
                                Create_Adv_Pattern_Button(true);
                            }
                        }
                        else
                        {
                            Create_Adv_Pattern_Button(bl_Find_repeat);
                        }

                        break;
                    case 0:
                    case 8:
                    case 9:
                    case 13:
                        if (VGA3FAN.Have_Select == true)
                        {
                            if (VGA3FAN.Selected_Area != null)
                            {
                                Temp_Pat_Info = ExtArea_info[VGA3FAN.Selected_Area.Area_Index].Pattern_info;

                                if (VGA3FAN.Select_Count == 1)//只有選一個的時候 載入該設定值
                                {
                                    Set_Adv_Pattern_Status(Temp_Pat_Info);                                 

                                }
                                else//多選的時候 載入目前設定值
                                {
                                    Set_Adv_Pattern_Status(Temp_Pat_Info);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception Ex) { }
        }

        /// <summary>
        /// Returns the six localized labels Keyboard_Comb_0 to Keyboard_Comb_5 in index order, so a
        /// list position matches the numeric suffix.
        /// </summary>
        private List<string> Get_Key_Comp_Str()
        {
            List<string> TempStr = new List<string>();

            for (int i = 0; i < 6; i++)
            {
                TempStr.Add(Lang_Obj.Get_Lang_Resource("Keyboard_Comb_" + i.ToString()));
            }

            return TempStr;
        }

        #endregion        

        #region VGA N30 Layout Set
        /// <summary>
        /// Sets up the area panel for DDR modules with one area per LED on each module. For
        /// example, 2 modules with 8 LEDs each give 16 areas, read from 16 consecutive ExtArea_info
        /// slots starting at the device's Ext_Area_number.
        /// </summary>
        private void Set_Adv_EneDDR_Layout()//設定7,8DDR ADV 面板 ONLYRGB:2,3PID
        {

            VGA3FAN.Max_but_num = (Led_Fun.DDR_Count * Led_Fun.LED_Count);

            VGA3FAN.Ini_Ene_DDR_LED_Button(Led_Fun.DDR_Count, Led_Fun.LED_Count);
            VGA3FAN.Ini_Area_Info(13, Visibility.Visible);

            // Attaching twice would run VGA3FAN_ButClick_Fun twice for each panel event, so the
            // attach is gated on Check_Event_Ini.
            if (VGA3FAN.Check_Event_Ini() == false)
            {
                VGA3FAN.ButClick_Fun += VGA3FAN_ButClick_Fun;
            }

            int Temp_Area = 0;
            int But_Index = 0;

            But_Index = Device_But_Array[Select_adv_devcie].Ext_Area_number;

            // An Ext_Area_number of -1 means the device has no areas. The panel is then left as
            // initialised, with the old Area_List kept.
            if (But_Index != -1)
            {
                VGA3FAN.Area_List.Clear();

                for (Temp_Area = 0; Temp_Area < VGA3FAN.Max_but_num; Temp_Area++)
                {

                    VGA_Area_Class TempArea = new VGA_Area_Class(But_Index + Temp_Area,
                        ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Bg_Brush_Solid,
                        ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Bg_Brush_Linear,
                        ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Type,
                        ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Speed,
                        ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Bri);

                    VGA3FAN.Area_List.Add(TempArea);

                    // Every area is marked selected. Types 9 and 43 also load their colors and
                    // become Customized_Pattern, so the last such area in order is the one the UI
                    // shows.
                    switch (ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Type)
                    {
                        case 9:
                        case 43:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_user, "Area13_", Temp_Area, true);
                            Set_VGA_Sel_Color(ExtArea_info[TempArea.Area_Index].Pattern_info);
                            Customized_Pattern = ExtArea_info[TempArea.Area_Index].Pattern_info;
                            break;
                        default:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_user, "Area13_", Temp_Area, true);
                            break;
                    }
                }

                // When the areas' patterns do not match, the settings grid is dimmed and disabled.
                // The same result decides how the pattern buttons are built.
                if (VGA3FAN.Check_Pattern_repeat() == true)
                {
                    Setting_Grid.Visibility = this.Visibility;
                    Setting_Grid.Opacity = 0.5;
                    Setting_Grid.IsEnabled = false;
                }
                else
                {
                    Setting_Grid.Visibility = this.Visibility;
                    Setting_Grid.Opacity = 1;
                    Setting_Grid.IsEnabled = true;
                }

                Create_Adv_Pattern_Button(VGA3FAN.Check_Pattern_repeat());
            }

        }

        /// <summary>
        /// Gives one panel area a new pattern type and first color. The type is mirrored into
        /// Area.Patterm so the panel and ExtArea_info agree. set_brush runs last so the brushes are
        /// rebuilt from the updated values.
        /// </summary>
        private void Patch_Panel_Area(VGA_Area_Class Area, int Pattern_type, uint Pattern_color)
        {
            int temp_pos = Area.Area_Index;

            ExtArea_info[temp_pos].Pattern_info.But_Args[0].Color = Pattern_color;  

            ExtArea_info[temp_pos].Pattern_info.Type = Pattern_type; 

            Area.Patterm = Pattern_type;

            set_brush(ref ExtArea_info[temp_pos].Pattern_info);
        }
        /// <summary>
        /// Resets the pattern in slot Area_index to type 0 with a fixed first color. Unless
        /// Check_mode forces the reset, it is skipped when the panel mode for the card count is 5.
        /// A card count of 1 reads Card_1Panel_mode and any other count reads Card_2Panel_mode.
        /// </summary>
        private void Patch_Panel_Area_8(int Area_index, bool Check_mode = false)
        {
            if (Check_mode == false)
            {
                if (Led_Fun.Get_Card_Number(Device_But_Array[Select_adv_devcie].Model_Number) == 1)
                {
                    if (Led_Fun.Card_1Panel_mode != 5)
                    {
                        ExtArea_info[Area_index].Pattern_info.But_Args[0].Color = 0xFF000000;
                        ExtArea_info[Area_index].Pattern_info.Type = 0;
                        set_brush(ref ExtArea_info[Area_index].Pattern_info);
                    }
                }
                else
                {
                    if (Led_Fun.Card_2Panel_mode != 5)
                    {
                        ExtArea_info[Area_index].Pattern_info.But_Args[0].Color = 0xFF000000;
                        ExtArea_info[Area_index].Pattern_info.Type = 0;
                        set_brush(ref ExtArea_info[Area_index].Pattern_info);
                    }
                }
            }
            else
            {
                ExtArea_info[Area_index].Pattern_info.But_Args[0].Color = 0xFF000000;
                ExtArea_info[Area_index].Pattern_info.Type = 0;
                set_brush(ref ExtArea_info[Area_index].Pattern_info);
            }
        }

        /// <summary>
        /// Builds the eight-area panel for N30-class cards under the "Area17_" control prefix. Each
        /// area's data comes from consecutive ExtArea_info slots starting at Ext_Area_number. Each
        /// area is marked selected, its type-specific combo or color UI is loaded, and its pattern
        /// icon is set.
        /// </summary>
        private void Set_VGA_N3070_Layout()
        {
            string Temp_Dev_name = Device_But_Array[Select_adv_devcie].Device_name.ToUpper();
            VGA3FAN.Max_but_num = 8;
            int But_Index = 0;
            
            VGA3FAN.Ini_Area_Info(17, Visibility.Visible);
            // The panel is refreshed before the handler check and before Area_List is rebuilt.
            Set_VGA_Panel();

            if (VGA3FAN.Check_Event_Ini() == false)
            {
                VGA3FAN.ButClick_Fun += VGA3FAN_ButClick_Fun;
            }

            But_Index = Device_But_Array[Select_adv_devcie].Ext_Area_number;

            if (But_Index != -1)
            {
                VGA3FAN.Area_List.Clear();

                for (int Temp_Area = 0; Temp_Area < VGA3FAN.Max_but_num; Temp_Area++)
                {
                    // Slot 7 is patched before its VGA_Area_Class is built, so the panel area is
                    // created from the reset values rather than the stored ones.
                    if (Temp_Area == 7)
                    {
                        Patch_Panel_Area_8(But_Index + Temp_Area);
                    }

                    VGA_Area_Class TempArea = new VGA_Area_Class(But_Index + Temp_Area,
                        ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Bg_Brush_Solid,
                        ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Bg_Brush_Linear,
                        ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Type,
                        ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Speed,
                        ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Bri);

                    TempArea.Selected = true;                        

                    VGA3FAN.Area_List.Add(TempArea);

                    // Types 44, 42 and 38 use the color-divide selection and load their own combo:
                    // 44 a color-divide index, 42 a three-part index, and 38 a gradient built from
                    // the first color. Types 9, 39, 43, 50 and 55 load their colors only. Each
                    // match overwrites Customized_Pattern, so the last matching area wins.
                    switch (ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Type)
                    {
                        case 44:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_ColorDivide_Solid, "Area17_", Temp_Area, true);
                            Set_VGA_Sel_Color(ExtArea_info[TempArea.Area_Index].Pattern_info);
                            Customized_Pattern = ExtArea_info[TempArea.Area_Index].Pattern_info;
                            Set_VGA_ColorDivide_Comb(ExtArea_info[TempArea.Area_Index].Pattern_info.But_Args[0].Colorindex);
                            break;
                        case 42:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_ColorDivide_Solid, "Area17_", Temp_Area, true);
                            Set_VGA_Sel_Color(ExtArea_info[TempArea.Area_Index].Pattern_info);
                            Customized_Pattern = ExtArea_info[TempArea.Area_Index].Pattern_info;
                            Set_VGA_Three_Comb(ExtArea_info[TempArea.Area_Index].Pattern_info.But_Args[0].Colorindex, 42);
                            break;
                        case 38:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_ColorDivide_Solid, "Area17_", Temp_Area, true);
                            Set_VGA_Sel_Color(ExtArea_info[TempArea.Area_Index].Pattern_info);
                            Customized_Pattern = ExtArea_info[TempArea.Area_Index].Pattern_info;
                            Set_VGA_Grad_Comb(ExtArea_info[TempArea.Area_Index].Pattern_info.But_Args[0].Color);
                            break;
                        case 9:
                        case 39:
                        case 43:
                        case 50:
                        case 55:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_user, "Area17_", Temp_Area, true);
                            Set_VGA_Sel_Color(ExtArea_info[TempArea.Area_Index].Pattern_info);
                            Customized_Pattern = ExtArea_info[TempArea.Area_Index].Pattern_info;
                            break;
                        default:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_user, "Area17_", Temp_Area, true);                            
                            break;
                    }

                    VGA3FAN.Set_N30_UI_Pattern_Icon("Area17_" + Temp_Area.ToString() + "_img", ExtArea_info[(But_Index + Temp_Area)].Pattern_info.Type);
                }

                

                // The selection count is recomputed after all areas are marked, because the repeat
                // check and the button status read the panel's selection.
                VGA3FAN.Get_Select_Count();

                // When the areas' patterns do not match, area 0 is selected again with the first
                // slot's pattern, so the settings panel ends on area 0 instead of the last area
                // the loop touched.
                if (VGA3FAN.Check_Pattern_repeat() == true)
                {
                    switch (ExtArea_info[But_Index].Pattern_info.Type)
                    {
                        case 44:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_ColorDivide_Solid, "Area17_", 0, true);
                            Set_VGA_Sel_Color(ExtArea_info[But_Index].Pattern_info);
                            Customized_Pattern = ExtArea_info[But_Index].Pattern_info;
                            Set_VGA_ColorDivide_Comb(ExtArea_info[But_Index].Pattern_info.But_Args[0].Colorindex);
                            break;
                        case 42:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_ColorDivide_Solid, "Area17_", 0, true);
                            Set_VGA_Sel_Color(ExtArea_info[But_Index].Pattern_info);
                            Customized_Pattern = ExtArea_info[But_Index].Pattern_info;
                            Set_VGA_Three_Comb(ExtArea_info[But_Index].Pattern_info.But_Args[0].Colorindex, 42);
                            break;
                        case 38:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_ColorDivide_Solid, "Area17_", 0, true);
                            Set_VGA_Sel_Color(ExtArea_info[But_Index].Pattern_info);
                            Customized_Pattern = ExtArea_info[But_Index].Pattern_info;
                            Set_VGA_Grad_Comb(ExtArea_info[But_Index].Pattern_info.But_Args[0].Color);
                            break;
                        case 9:
                        case 39:
                        case 43:
                        case 50:
                        case 55:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_user, "Area17_", 0, true);
                            Set_VGA_Sel_Color(ExtArea_info[But_Index].Pattern_info);
                            Customized_Pattern = ExtArea_info[But_Index].Pattern_info;
                            break;
                        default:
                            VGA3FAN.Set_Area_Info_Selected(Set_info_selection.Set_by_user, "Area17_", 0, true);
                            break;
                    }
                }

                // Runs last so the pattern buttons reflect the final selection and
                // Customized_Pattern.
                Set_VGA_Pattern_But_Status();
            }

        }
        #endregion
    }
}
