/*
 * Builds the list of device buttons that the RGB control page shows: at most one button for the
 * main board, then one button for each device block found in the external LED layout.
 * Create_Device_Button walks Led_Fun.LEd_Layout.Ext_Led_Array with an index x. Each recognised
 * device value gets a single button, and x then jumps past the block of entries that device takes,
 * so one device yields one button and not one per entry. Entries whose value matches no branch get
 * one button each. Every button copies the current mode, pattern and colour from Led_Fun, is
 * passed to Set_Device_Button_Obj and is appended to Device_But_Array. The shared counter t
 * numbers the buttons in the order they are added.
 */
using HardwareHelperLib;
using LedLib2;
using Microsoft.Win32;
using System.IO.Ports;
using System.Management;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Gamemode;
using System.Drawing;
using Color = System.Windows.Media.Color;
using Rectangle = System.Windows.Shapes.Rectangle;
using Point = System.Windows.Point;

namespace CalbeVex
{
  public partial class RGB_UI : UserControl, IComponentConnector, IStyleConnector
  {
    /// <summary>
    /// Rebuilds Device_But_Array from scratch on each call, so calling it again after the layout
    /// changes replaces the old buttons rather than adding to them. The result is in
    /// Device_But_Array and Select_adv_devcie; the method returns nothing. The list order is the
    /// main-board button first, if one is made, then the external devices in layout order.
    /// </summary>
    private void Create_Device_Button()
    {
      // t is the running button number stored as Area_number. It goes up by one after every Add
      // and nowhere else, so a button's Area_number always equals its index in Device_But_Array.
      // For example, with the main-board button present, the first external device gets
      // Area_number 1.
      int t = 0;
      // The selection is reset to the first entry because the list it indexes is cleared and
      // rebuilt below. An old selection could otherwise point at a different button, or past the
      // end of a shorter list.
      Select_adv_devcie = 0;
      // Clearing first means each call starts empty. Without this, repeated calls would stack
      // duplicate buttons and the Area_number values would no longer match list positions.
      Device_But_Array.Clear();
      // The main-board button is made only when Check_No_Show_MB returns false. When it is
      // skipped, t stays 0 and the first external device takes Area_number 0 instead.
      if(!Led_Fun.Check_No_Show_MB()) {
        Device_But_Class Device_But_tmep = new Device_But_Class();
        // Mode, pattern and colour are copied from the controller-wide current state. Every button
        // made by this method starts with the same settings; none are taken from the layout entry.
        Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
        Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
        Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
        Device_But_tmep.Device_name = Led_Fun.Product_Name;
        // Item_Number and Model_Number are fixed values here, not read from a layout entry,
        // because this button does not come from Ext_Led_Array. Ext_Area_number is not assigned
        // for it.
        Device_But_tmep.Item_Number = 999;
        Device_But_tmep.Model_Number = 0;
        // Here t is 0, so the main-board button is always at index 0 and has Area_number 0
        // whenever it exists.
        Device_But_tmep.Area_number = t;
        t++;
        // Each button goes through Set_Device_Button_Obj with false before it is added to the
        // list. The same call order is kept for every branch below.
        Set_Device_Button_Obj(Device_But_tmep, false);
        Device_But_Array.Add(Device_But_tmep);
      }

      // x is also moved forward inside the branches, so the loop's own x++ only finishes each
      // step. The real stride for a device is its in-branch jump plus one. If a jump carries x
      // past Count, the loop simply ends, so a device block at the end of the array cannot push x
      // out of range here. With an empty array, only the main-board button, if any, is produced.
      for(int x = 0; x < Led_Fun.LEd_Layout.Ext_Led_Array.Count; x++) {
        Device_But_Class Device_But_tmep = new Device_But_Class();
        // The branches compare the entry's ExtLedDev value against fixed numbers. All the numbers
        // tested in this chain are distinct, so at most one branch can match and their order does
        // not change the result. Only the first entry of a device block is ever looked at; the
        // skip that follows steps over the rest of that block.
        if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 49 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          // The button's display name comes from Get_Ext_Led_Tip for the device value. Buttons of
          // the same device value therefore share a name, and Area_number is what tells them
          // apart.
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          // Item_Number holds the entry's extLDevCate and Model_Number holds its extLDev, both as
          // plain ints. Code that reads a button can map it back to the layout type without
          // re-reading the array.
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          // Ext_Area_number records the index of the first layout entry of this device's block. It
          // is where the device begins in Ext_Led_Array, as opposed to Area_number, which is its
          // place in the button list.
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Together with the loop's x++, the index moves 16 entries. For example, a device found
          // at index 4 covers indexes 4 through 19, and the next entry examined is 20.
          x += 15;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 50 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Together with the loop's x++, the index moves 26 entries. For example, a device at
          // index 0 covers indexes 0 through 25, and examination resumes at 26.
          x += 25;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 78 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Same stride as the branch above: 25 here plus the loop's 1 gives 26 entries. A device
          // at index 10 therefore hands over to index 36.
          x += 25;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 51 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Together with the loop's x++, this skips 26 entries, the same block size as the two
          // branches before it.
          x += 25;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 79 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          x += 25;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 52 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // x++ here plus the loop's x++ moves two entries. The entry right after this device is
          // never examined; a device at index 7 makes the loop resume at 9.
          x++;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 80 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Two-entry stride, as in the branch above: index 7 leads to index 9 next.
          x++;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 94 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Two-entry stride: the following entry is treated as part of this device and gets no
          // button of its own.
          x++;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 95 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Two-entry stride. A device at the last index of the array still gets its button, and
          // the loop then ends because x passes Count.
          x++;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 124 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Two-entry stride, the same as the other x++ branches.
          x++;
        }
        else if( ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == 139 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Two-entry stride: this entry plus the one after it.
          x++;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 96 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Together with the loop's x++, the index moves four entries. A device at index 12
          // covers 12 through 15, and 16 is examined next.
          x += 3;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 109 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Four-entry stride, as in the branch above: 3 here plus the loop's 1.
          x += 3;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 97 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Four-entry stride: a device at index 0 makes the loop resume at index 4.
          x += 3;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 125 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Four-entry stride, the same as the other x += 3 branches.
          x += 3;
        }
        else if( ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == 140 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Four-entry stride: indexes x through x+3 belong to this one button.
          x += 3;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 110 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Four-entry stride, the same as the neighbouring branches.
          x += 3;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 127 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Four-entry stride: 3 here plus the loop's 1.
          x += 3;
        }
        else if( ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == 142 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Four-entry stride. If fewer than three entries follow, the loop ends after this
          // button.
          x += 3;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 53 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Together with the loop's x++, the index moves 19 entries. A device at index 2 covers 2
          // through 20, and 21 is examined next.
          x += 18;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 81 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Nineteen-entry stride, as in the branch above.
          x += 18;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 57 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Two-entry stride: the entry after this one is consumed without getting a button.
          x++;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 69 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Two-entry stride, the same as the other x++ branches.
          x++;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 70 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Two-entry stride: a device at index 5 makes the loop resume at 7.
          x++;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 98 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Two-entry stride, the same as the other x++ branches.
          x++;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 66 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Together with the loop's x++, the index moves seven entries. A device at index 3
          // covers 3 through 9, and 10 is examined next.
          x += 6;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 19 ) {
          // How entries of this device value are grouped depends on Led_Fun.M5_test. When it is
          // true, one button covers a 23-entry block. When it is false, each entry gets its own
          // button.
          if (Led_Fun.M5_test) {
            Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
            Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
            Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
            Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
            Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
            Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

            Device_But_tmep.Area_number = t;
            Device_But_tmep.Ext_Area_number = x;
            Set_Device_Button_Obj(Device_But_tmep, false);
            Device_But_Array.Add(Device_But_tmep);

            t++;
            // 22 here plus the loop's 1 moves 23 entries. A device at index 0 covers 0 through 22,
            // and 23 is examined next.
            x += 22;
          } else {
            // With M5_test false, x is not moved here. The loop examines the very next entry, so
            // three consecutive entries with this value give three buttons with consecutive
            // Area_number values.
            Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
            Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
            Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
            Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
            Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
            Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
            Device_But_tmep.Area_number = t;
            Device_But_tmep.Ext_Area_number = x;
            Set_Device_Button_Obj(Device_But_tmep, false);
            Device_But_Array.Add(Device_But_tmep);

            // Only t advances in this path. The loop's x++ alone moves x on by one entry.
            t++;
          }
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 14 || Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 15
            || Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 9 || Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 10
            || Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 86 || Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 87 ) {
          // The grouping for these six device values depends on Led_Fun.K9_test. When it is true,
          // one button covers a 132-entry block. When it is false, each entry gets its own button.
          if (Led_Fun.K9_test) {
            Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
            Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
            Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
            Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
            Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
            Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

            Device_But_tmep.Area_number = t;
            Device_But_tmep.Ext_Area_number = x;
            Set_Device_Button_Obj(Device_But_tmep, false);
            Device_But_Array.Add(Device_But_tmep);

            t++;
            // 131 here plus the loop's 1 moves 132 entries. A device at index 1 covers 1 through
            // 132, and 133 is examined next. If the array is shorter than that, the loop ends
            // here.
            x += 131;
          } else {
            // With K9_test false, x is not jumped. Each matching entry gets its own button, with
            // Ext_Area_number equal to that entry's own index.
            Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
            Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
            Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
            Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
            Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
            Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
            Device_But_tmep.Area_number = t;
            Device_But_tmep.Ext_Area_number = x;
            Set_Device_Button_Obj(Device_But_tmep, false);
            Device_But_Array.Add(Device_But_tmep);

            // Only the button counter moves here. The loop's x++ alone moves x to the next entry.
            t++;
          }
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)56) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Together with the loop's x++, the index moves nine entries. A device at index 4 covers
          // 4 through 12, and 13 is examined next.
          x+=8;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)68) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Together with the loop's x++, the index moves eight entries. A device at index 0 makes
          // the loop resume at 8.
          x+=7;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)106) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Eight-entry stride, as in the branch above.
          x+=7;
        }
        else if( ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == 146 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Eight-entry stride: 7 here plus the loop's 1.
          x+=7;
        }
        else if( ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == 144 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Nine-entry stride, matching the x += 8 branches further down.
          x+=8;
        }
        else if( ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == 143 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Two-entry stride: the next entry is consumed as part of this device.
          x++;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)72) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Eight-entry stride: a device at index 10 covers 10 through 17.
          x+=7;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)74) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Together with the loop's x++, the index moves twelve entries. A device at index 0
          // covers 0 through 11, and 12 is examined next.
          x+=11;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)90) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Nine-entry stride: 8 here plus the loop's 1.
          x+=8;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 91 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Nine-entry stride, as in the branch above.
          x+=8;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)122 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Nine-entry stride: a device at index 3 makes the loop resume at 12.
          x+=8;
        }
        else if( ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == 137 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Nine-entry stride, the same as the other x += 8 branches.
          x+=8;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)99) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Eight-entry stride: 7 here plus the loop's 1.
          x+=7;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)100) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Eight-entry stride, as in the branch above.
          x+=7;
        }
        else if( Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == ( ExtLedDev ) 126 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Eight-entry stride: a device at index 8 makes the loop resume at 16.
          x+=7;
        }
        else if( ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == 141 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Eight-entry stride, the same as the other x += 7 branches.
          x+=7;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)84) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Twelve-entry stride: 11 here plus the loop's 1.
          x+=11;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)120 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;

          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Twelve-entry stride, as in the branch above.
          x+=11;
        }
        else if( ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev == 135 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Twelve-entry stride: a device at index 4 makes the loop resume at 16.
          x+=11;
        }
        else if(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)107 || Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev== (ExtLedDev)60 ) {
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          t++;
          // Because of the -1, the loop's x++ brings the total advance to exactly
          // DDR_Count*LED_Count entries. For example, with DDR_Count 2 and LED_Count 8, a block
          // starting at index 10 covers 10 through 25, and the loop resumes at 26.
          x=x+(Led_Fun.DDR_Count*Led_Fun.LED_Count)-1;
        }
        else {
          // Any value not listed above gets one button per entry, and x is not moved here. An
          // unrecognised device spread over five entries therefore produces five buttons.
          Device_But_tmep.Current_Mode = Led_Fun.Current_Mode;
          Device_But_tmep.But_Pattern = Led_Fun.Current_Pattern;
          Device_But_tmep.Current_Color = Led_Fun.Current_Easy_Color;
          Device_But_tmep.Device_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Device_But_tmep.Item_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDevCate;
          Device_But_tmep.Model_Number = ( int ) Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev;
          Device_But_tmep.Area_number = t;
          Device_But_tmep.Ext_Area_number = x;
          // Only this fallback branch fills Model_name, using the same tip text as Device_name.
          // Buttons from the named branches leave Model_name as the class sets it.
          Device_But_tmep.Model_name = Led_Fun.Get_Ext_Led_Tip(Led_Fun.LEd_Layout.Ext_Led_Array[x].extLDev);
          Set_Device_Button_Obj(Device_But_tmep, false);
          Device_But_Array.Add(Device_But_tmep);

          // Only t advances here. The loop's x++ alone moves x on by one, which is why every
          // unmatched entry is examined on its own.
          t++;
        }
      }
    }
  }
}
