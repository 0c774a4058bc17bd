/*
 * Builds the set of pattern buttons shown for the selected device or zone and lays them into
 * Adv_Pattern_Grid. Device_But_Array[Select_adv_devcie].Item_Number picks the path: 999 builds
 * buttons from the LEd_Layout support flags, the zone button's label and the platform id, and any
 * other value builds a fixed set chosen by the extLDev of the device's external LED entry. Every
 * button goes through Set_Pattern_Button_Obj, which binds the shared look, sets the font size,
 * hooks the click handler for the current mode and, in ez mode, marks the active pattern. After
 * the list is filled, it is sorted, placed in the grid, and Set_Adv_Pattern_Status is given the
 * pattern record of whichever path ran. Select_adv_devcie, Area_index_num and the device's
 * Ext_Area_number must all be valid indexes into their collections before the call.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using static CalbeVex.CommUI;
using LedLib2;

namespace CalbeVex
{
    /// <summary>
    /// Interaction logic for RGB_UI.xaml
    /// </summary>
    public partial class RGB_UI : UserControl
    {
        /// <summary>
        /// Rebuilds Adv_Pattern_But_Array from nothing on each call. Pattern_Info ends up as either
        /// the zone's pattern record or the device's Adv_Pattern, and that record drives the final
        /// status call. Besides filling the list, the zone path also changes the visibility of
        /// but_cal and but_white, and in one case But_Cal_Grid. Pattern_repeat is not read in the
        /// body shown.
        /// </summary>
        private void Create_Adv_Pattern_Button(bool Pattern_repeat = false)
        {
            // Clearing first keeps buttons from an earlier device or zone out of the new grid.
            // Without it, each call would add a second copy of every button.
            Adv_Pattern_But_Array.Clear();
            Pattern_Comb_Item Pattern_Info = new Pattern_Comb_Item();
            Pattern_But_Class Temp_Pat_But_Class;
            // Item_Number of the selected device button decides the branch below. Any value other
            // than 999 means the device's Ext_Area_number and Adv_Pattern are read instead of the
            // zone data.
            int item_num = Device_But_Array[Select_adv_devcie].Item_Number;
            if (item_num == 999)//項目等於999，表示為純LED UI
            {
                // On the zone path, the pattern record comes from the selected area. The same
                // Area_info entry is also what every Set_Pattern_Button_Obj call below receives as
                // its type argument.
                Pattern_Info = Area_info[Area_index_num].Pattern_info;
                // The Auto button is added only when the layout reports auto support. Even then,
                // the platform id and the number of areas can still hold it back.
                if (Led_Fun.LEd_Layout.bAutoSupport)
                {
                    // For platform ids 0x01, 0x02 and 0x03, Auto is offered whatever the area
                    // count. Any other id falls to the area-count test below.
                    if (Led_Fun.LEd_Layout.Platform_ID == 0x01 || Led_Fun.LEd_Layout.Platform_ID == 0x02 || Led_Fun.LEd_Layout.Platform_ID == 0x03)
                    {
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 9,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Auto"),
                            Item_Number = 4
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                    }
                    else//如果多餘兩區，那麼只會有多項目呼吸光效
                    {
                        // Any other platform id offers Auto unless there are exactly two areas.
                        // For example, with Platform_ID 0x05 and Area_info.Count of 2 no Auto
                        // button is built, while a count of 1 or 3 builds it.
                        if (Area_info.Count != 2)
                        {
                            Temp_Pat_But_Class = new Pattern_But_Class()
                            {
                                Current_Mode = Led_Fun.Current_Mode,
                                But_Pattern = 9,
                                Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Auto"),
                                Item_Number = 4
                            };
                            Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                            Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        }
                    }
                }

                // Each support flag below adds its own button independently, so a layout with no
                // flags set and a plain label gets an empty grid. Breath is But_Pattern 1.
                if (Led_Fun.LEd_Layout.bBreathSupport)
                {
                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 1,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Breath"),
                        Item_Number = 1
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                }

                // The double-flash button is But_Pattern 11 and Item_Number 3.
                if (Led_Fun.LEd_Layout.bDFlashSupport)
                {
                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 11,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Dflash"),
                        Item_Number = 3
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                }

                // The flash button is But_Pattern 4 and Item_Number 2. Its Add call comes after
                // double flash, but the sort at the end decides the final order, so the order of
                // these blocks does not set the display order.
                if (Led_Fun.LEd_Layout.bFlashSupport)
                {
                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 4,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Flash"),
                        Item_Number = 2
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                }
                // Static support brings in two buttons, Still (But_Pattern 0) and Off (But_Pattern
                // 8, Item_Number 20). On this path, a zone without bStaticSupport therefore has no
                // Off button either.
                if (Led_Fun.LEd_Layout.bStaticSupport)
                {
                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 0,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Still"),
                        Item_Number = 0
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                    // The Off button is built only inside the static-support block, so its
                    // presence is tied to bStaticSupport.
                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 8,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Off"),
                        Item_Number = 20
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                }

                // The zone's kind is read from the text of its button's Content, using a
                // case-sensitive substring search, so Content must not be null. "Digital" is
                // tested first, so a label containing both "Digital" and "LED_C" takes this
                // branch.
                if (Area_But_Array[Area_index_num].Content.ToString().IndexOf("Digital") != -1)
                {
                    // Nine digital buttons follow, with But_Pattern 6, 12 to 14 and 16 to 21.
                    // Their Item_Number values run 6 to 9 and then 11 to 16.
                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 6,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital Wave"),
                        Item_Number = 6
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                    // Digital A to C take But_Pattern 12 to 14 with Item_Number 7 to 9. Each is
                    // created, styled and added the same way as the buttons above.
                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 12,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital A"),
                        Item_Number = 7
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 13,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital B"),
                        Item_Number = 8
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 14,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital C"),
                        Item_Number = 9
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                    //但 15不知道哪來， Just Ignore

                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 16,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital D"),
                        Item_Number = 11
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);


                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 17,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital E"),
                        Item_Number = 12
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 18,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital F"),
                        Item_Number = 13
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 19,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital G"),
                        Item_Number = 14
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 20,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital H"),
                        Item_Number = 15
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 21,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital I"),
                        Item_Number = 16
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                    // Only the digital branch shows But_Cal_Grid. The other branches set but_cal
                    // and but_white but leave But_Cal_Grid as it was.
                    But_Cal_Grid.Visibility = Visibility.Visible;
                    but_cal.Visibility = Visibility.Visible;
                    but_white.Visibility = Visibility.Collapsed;
                }
                else if (Area_But_Array[Area_index_num].Content.ToString().IndexOf("LED_C") != -1 || Area_But_Array[Area_index_num].Content.ToString().IndexOf("LED C") != -1 )
                {
                    // Both spellings, "LED_C" and "LED C", are matched. Such a zone gets the
                    // calibration button but no extra patterns beyond the flag-driven ones, and the
                    // white button once a calibration has seen its white LED (White_Support).
                    but_cal.Visibility = Visibility.Visible;
                    if (Led_Fun.LEd_Layout.White_Support == 1)
                        but_white.Visibility = Visibility.Visible;
                    else
                        but_white.Visibility = Visibility.Collapsed;
                }
                else if (Led_Fun.LEd_Layout.Platform_ID == 0x03 && Area_info[Area_index_num].Area_index == 0x06)
                {
                    // On platform 0x03, area index 0x06 gets one wave button that uses But_Pattern
                    // 33 with the "Digital Wave" label and Item_Number 6. This differs from the 6
                    // used by the digital branch.
                    Temp_Pat_But_Class = new Pattern_But_Class()
                    {
                        Current_Mode = Led_Fun.Current_Mode,
                        But_Pattern = 33,
                        Pattern_name = Lang_Obj.Get_Lang_Resource("Digital Wave"),
                        Item_Number = 6
                    };
                    Set_Pattern_Button_Obj(Temp_Pat_But_Class, Area_info[Area_index_num].Pattern_info.Type);
                    Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                    but_cal.Visibility = Visibility.Collapsed;//校色槓還是保留不開
                    but_white.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Zones that match none of the label or platform tests get only the
                    // flag-driven buttons, and both the calibration and white buttons are hidden.
                    but_cal.Visibility = Visibility.Collapsed;//校色槓還是保留不開
                    but_white.Visibility = Visibility.Collapsed;
                }

            }
            else
            {
                // Ext_Area_number indexes LEd_Layout.Ext_Led_Array. The entry's extLDev chooses
                // one of the fixed button sets below, and the layout support flags play no part on
                // this path.
                int ExtArea = Device_But_Array[Select_adv_devcie].Ext_Area_number;
                // Pattern_Info is replaced by the device's own Adv_Pattern. Every button in this
                // branch, and the closing status call, use this record rather than an area's.
                Pattern_Info = Device_But_Array[Select_adv_devcie].Adv_Pattern;
                // Each case adds a fixed list. There are three buttons for the first group, six
                // for the second, twelve for the third, seven each for Sidepot and Viper, and four
                // for any device not listed.
                switch (Led_Fun.LEd_Layout.Ext_Led_Array[ExtArea].extLDev)
                {
                    case ExtLedDev.dG2:
                    case ExtLedDev.dG3:
                    case ExtLedDev.dG3Pro:
                    case ExtLedDev.dG4:
                    case ExtLedDev.dG4Pro:
                    case ExtLedDev.dPro2:
                    case ExtLedDev.dPro3:
                    case ExtLedDev.dPro3Pro:
                    case ExtLedDev.dPro4_OBSOLETE:
                    case ExtLedDev.dPro4Pro:
                        // This group has only Still, Auto and Off. Here Auto carries Item_Number 1
                        // and Off Item_Number 2, so the same But_Pattern can have a different
                        // Item_Number depending on the device.
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 0,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Still"),
                            Item_Number = 0
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 9,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Auto"),
                            Item_Number = 1
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 8,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Off"),
                            Item_Number = 2
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        break;

                    case ExtLedDev.CoreBIOS:
                    case ExtLedDev.CorB:
                    case ExtLedDev.Cory:
                    case ExtLedDev.CPU_spot1:
                    case ExtLedDev.CPU_spot2:
                    case ExtLedDev.CPU_spot3:
                    case ExtLedDev.CPU_spot4:
                    case ExtLedDev.dG:
                    case ExtLedDev.dG3_88:
                    case ExtLedDev.dL:
                    case ExtLedDev.dL2:
                    case ExtLedDev.dLR:
                    case ExtLedDev.dPro:
                    case ExtLedDev.MB:
                    case ExtLedDev.reAIDA64:
                    case ExtLedDev.VGA:
                        // This group gets the six basic patterns: Still, Breath, Flash, Double
                        // flash, Auto and Off. Off uses Item_Number 5 here, unlike the 20 used by
                        // the larger sets.
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 0,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Still"),
                            Item_Number = 0
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 1,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Breath"),
                            Item_Number = 1
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 4,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Flash"),
                            Item_Number = 2
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 11,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Dflash"),
                            Item_Number = 3
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        // Auto is added after Flash and Double flash but keeps Item_Number 4.
                        // Where it finally appears is left to the sort at the end of the method.
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 9,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Auto"),
                            Item_Number = 4
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 8,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Off"),
                            Item_Number = 5
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        break;

                    case ExtLedDev.cRNC:
                    case ExtLedDev.eRNC:
                    case ExtLedDev.sRNC:
                    case ExtLedDev.SYNCX:
                    case ExtLedDev.TRIDENT_Z3:
                        // This group adds Wave and five DDR patterns to the basic six, for twelve
                        // buttons. Off moves to Item_Number 20 so it stays clear of Item_Number
                        // values 0 to 10.
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 0,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Still"),
                            Item_Number = 0
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 1,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Breath"),
                            Item_Number = 1
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 4,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Flash"),
                            Item_Number = 2
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 11,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Dflash"),
                            Item_Number = 3
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 9,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Auto"),
                            Item_Number = 4
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        // Wave reuses But_Pattern 6, the value the zone path gives to "Digital
                        // Wave", but with its own label resource.
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 6,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Wave"),
                            Item_Number = 5
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        // The DDR1 to DDR5 buttons take consecutive But_Pattern values 24 to 28
                        // and Item_Number 6 to 10.
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 24,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_DDR1"),
                            Item_Number = 6
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 25,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_DDR2"),
                            Item_Number = 7
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 26,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_DDR3"),
                            Item_Number = 8
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 27,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_DDR4"),
                            Item_Number = 9
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 28,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_DDR5"),
                            Item_Number = 10
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);

                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 8,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Off"),
                            Item_Number = 20
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        break;
                    case ExtLedDev.Sidepot:
                        // Sidepot gets the basic five patterns plus one extra, then Off at
                        // Item_Number 20.
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 0,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Still"),
                            Item_Number = 0
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 1,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Breath"),
                            Item_Number = 1
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 4,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Flash"),
                            Item_Number = 2
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 11,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Dflash"),
                            Item_Number = 3
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 9,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Auto"),
                            Item_Number = 4
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        // But_Pattern 23 is the device-specific pattern. Sidepot labels it from
                        // the "but_other_3_Desp1" resource, while Viper labels the same value
                        // "VIPER".
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 23,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("but_other_3_Desp1"),
                            Item_Number = 5
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 8,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Off"),
                            Item_Number = 20
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        break;

                    case ExtLedDev.Viper:
                        // Viper's list matches Sidepot's except for the label on But_Pattern 23.
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 0,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Still"),
                            Item_Number = 0
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 1,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Breath"),
                            Item_Number = 1
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 4,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Flash"),
                            Item_Number = 2
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 11,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Dflash"),
                            Item_Number = 3
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 9,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Auto"),
                            Item_Number = 4
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 23,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("VIPER"),
                            Item_Number = 5
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 8,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Off"),
                            Item_Number = 20
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        break;
                    default:
                        // Any extLDev not named above gets Auto, Breath, Still and Off. They are
                        // added in that order even though their Item_Number values are 4, 1, 0 and
                        // 5, so the sort below decides how they are shown.
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 9,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Auto"),
                            Item_Number = 4
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 1,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Breath"),
                            Item_Number = 1
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 0,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Still"),
                            Item_Number = 0
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        Temp_Pat_But_Class = new Pattern_But_Class()
                        {
                            Current_Mode = Led_Fun.Current_Mode,
                            But_Pattern = 8,
                            Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Off"),
                            Item_Number = 5
                        };
                        Set_Pattern_Button_Obj(Temp_Pat_But_Class, Pattern_Info.Type);
                        Adv_Pattern_But_Array.Add(Temp_Pat_But_Class);
                        break;
                }
            }
            // Sorting uses Pattern_But_ClassComparer, whatever key it compares. Insertion order
            // across the branches above is not kept.
            Adv_Pattern_But_Array.Sort(new Pattern_But_ClassComparer());
            // Places the sorted buttons into Adv_Pattern_Grid. This runs only after sorting, so
            // the grid follows the comparer's order.
            Add_Pattern_But_InGrid(Adv_Pattern_But_Array, Adv_Pattern_Grid);
            // Receives the pattern record chosen above: the area's record on the zone path, or the
            // device's Adv_Pattern otherwise.
            Set_Adv_Pattern_Status(Pattern_Info);
        }

        /// <summary>
        /// Prepares one button for the grid. Both modes bind the same four shared bindings and set
        /// the font size, but each mode attaches a different click handler. Only ez mode also
        /// styles and enables or disables the button against Led_Fun.Current_Pattern. Adv_Pattern
        /// is not read in the body shown.
        /// </summary>
        private void Set_Pattern_Button_Obj(Pattern_But_Class Temp_But, int Adv_Pattern = -1)
        {
            // Any nonzero Current_Mode takes the advanced path. The button's click then goes to
            // But_AdvmodePattern_Click.
            if (Led_Fun.Current_Mode != 0)//advance mode
            {
                // BGbinding, BDbinding, FGbinding and Fontbinding are shared instances. Every
                // pattern button's background, border, foreground and font therefore follow the
                // same sources.
                Temp_But.Pattern_Button_Obj.SetBinding(Button.BackgroundProperty, BGbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.BorderBrushProperty, BDbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.ForegroundProperty, FGbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.FontFamilyProperty, Fontbinding);
                // The culture's LCID selects the font size. Both arms set 12, so a different size
                // for the listed cultures belongs in the first arm.
                int system_lang = System.Globalization.CultureInfo.CurrentCulture.LCID;
                switch (system_lang)
                {
                    case 1028://繁體中文
                    case 4100://簡體中文
                    case 31748://繁體中文
                        Temp_But.Pattern_Button_Obj.FontSize = 12;
                        break;
                    default:
                        Temp_But.Pattern_Button_Obj.FontSize = 12;
                        break;
                }
                // The handler is attached with +=. Each Pattern_Button_Obj must go through this
                // method only once, or a single click would run the handler more than once.
                Temp_But.Pattern_Button_Obj.Click += But_AdvmodePattern_Click;
            }
            else//ez mode
            {
                // With Current_Mode 0 the binding and font steps repeat the advanced path. The
                // differences are the handler and the selection styling below.
                Temp_But.Pattern_Button_Obj.SetBinding(Button.BackgroundProperty, BGbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.BorderBrushProperty, BDbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.ForegroundProperty, FGbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.FontFamilyProperty, Fontbinding);
                int system_lang = System.Globalization.CultureInfo.CurrentCulture.LCID;
                switch (system_lang)
                {
                    case 1028://繁體中文
                    case 4100://簡體中文
                    case 31748://繁體中文
                        Temp_But.Pattern_Button_Obj.FontSize = 12;
                        break;
                    default:
                        Temp_But.Pattern_Button_Obj.FontSize = 12;
                        break;
                }
                // In ez mode, clicks go to But_EzmodePattern_Click instead of the advanced-mode
                // handler.
                Temp_But.Pattern_Button_Obj.Click += But_EzmodePattern_Click;
                // The button whose But_Pattern equals the active pattern is marked as selected.
                // For example, if Current_Pattern is 1 the Breath button is shown selected, and
                // every other button keeps the normal style.
                if (Led_Fun.Current_Pattern == Temp_But.But_Pattern)
                {
                    // The selected button is also disabled, so the active pattern cannot be
                    // clicked again while it is in use.
                    Set_Button_Style(Temp_But.Pattern_Button_Obj, "New_ButPattern_Sel");
                    Temp_But.Pattern_Button_Obj.IsEnabled = false;
                }
                else
                {
                    // All other buttons get the normal style and are explicitly re-enabled. This
                    // setting does not depend on the button's earlier IsEnabled state.
                    Set_Button_Style(Temp_But.Pattern_Button_Obj, "New_ButPattern");
                    Temp_But.Pattern_Button_Obj.IsEnabled = true;
                }
            }
        }
    }
}
