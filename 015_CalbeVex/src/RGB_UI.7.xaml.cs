/*
 * Refreshes the area buttons of the RGB_UI control, either for the selected area or for every
 * area, and copies a chosen pattern's settings into the advanced-pattern combo. Reset_Area_But
 * builds a XAML button name from Area_ID or from the area count plus an area index. It finds that
 * button with FindName, applies the area's settings through Set_Area_Button and
 * Set_Adv_Pattern_Status, then marks the settings as needing a save.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using static CalbeVex.CommUI;

namespace CalbeVex
{
    public partial class RGB_UI : UserControl
    {
    /// <summary>
    /// With Set_ALL false only the button for Area_index_num is refreshed; with true every entry in
    /// Area_info is walked.
    /// </summary>
    private void Reset_Area_But(bool Set_ALL)
     {
         String Control_Name = "";
         Button Area_But;

         if (!Set_ALL)        //Set_All indicates all operations (Set all, left bar initialization, RGB refresh) 
         {
             //Control_Name refers to a button in XAML named Area_ID_Area_index_num.

             if ((Led_Fun.LEd_Layout.Platform_ID == 1) || (Led_Fun.LEd_Layout.Platform_ID == 2) || (Led_Fun.LEd_Layout.Platform_ID == 3) || (Led_Fun.LEd_Layout.Platform_ID == 4))
             {
                 // On platforms 1 to 4 the group number comes from Area_ID, so Area_ID 2 with
                 // index 3 gives "Area2_3".
                 Control_Name = "Area" + Led_Fun.Area_ID.ToString() + "_" + Area_index_num.ToString();
             }
             else
             {
                 // Counts 11, 9 and 3 share the button sets of 10, 8 and 2.
                 int Area_Set = Area_info.Count;
                 if ((Area_Set == 11) || (Area_Set == 9) || (Area_Set == 3)) Area_Set--;
                 Control_Name = "Area" + Area_Set.ToString() + "_" + Area_index_num.ToString();
             }

             //if there is object in this xaml, return the object
             Area_But = (Button)FindName(Control_Name);

             // When no element has the built name, nothing is updated and the need-save flag is
             // left unchanged.
             if (Area_But != null)
             {
                 Set_Area_Button(Area_But, Area_info[Area_index_num]);
                 Set_Adv_Pattern_Status(Area_info[Area_index_num].Pattern_info, false);/*according to the parameters of the current area, determine the advanced patterns(eg:rainbow, Breathing, illuminating ...)*/
                 Set_Need_Save(true);
             }
         }
         else
         {
             foreach (Area_class Area in Area_info)
             {
                 if ((Led_Fun.LEd_Layout.Platform_ID == 1) || (Led_Fun.LEd_Layout.Platform_ID == 2) || (Led_Fun.LEd_Layout.Platform_ID == 3) || (Led_Fun.LEd_Layout.Platform_ID == 4))
                 {
                     Control_Name = "Area" + Led_Fun.Area_ID.ToString() + "_" + Area.Area_index.ToString();
                 }
                 else
                 {
                     // Maps the area count to the same button set as the decrement in the
                     // single-area path, for example 9 areas to "Area8_"; a count not listed here
                     // leaves Control_Name at its previous value.
                     switch (Area_info.Count)
                     {
                         case 10:
                         case 11:
                             Control_Name = "Area10" + "_" + Area.Area_index.ToString();
                             break;
                         case 8:
                         case 9:
			 Control_Name = "Area8" + "_" + Area.Area_index.ToString();
                             break;
                         case 5:
                             Control_Name = "Area5" + "_" + Area.Area_index.ToString();
                             break;
                         case 4:
                             Control_Name = "Area4" + "_" + Area.Area_index.ToString();
                             break;
                         case 2:
                         case 3:
                             Control_Name = "Area2" + "_" + Area.Area_index.ToString();
                             break;
                         default:
                             break;
                     }
                 }

                 Area_But = (Button)FindName(Control_Name);
                 if (Area_But != null)
                 {
                     Set_Area_Button(Area_But, Area);
                     Set_Adv_Pattern_Status(Area.Pattern_info, false);
                 }

             }
             // Set once after the loop, even if no button was found for any area.
             Set_Need_Save(true);
         }
     }
     /// <summary>
     /// Every item whose Type matches gets the new brushes, brightness, speed and button args; the
     /// loop does not stop at the first match.
     /// </summary>
     private void Change_Default_Pattern_Args(Pattern_Comb_Item New_Sel_Pattern)
     {
         for (int i = 0; i < Adv_pattern_Comb.Pattern_Items.Count; i++)
         {
             if (Adv_pattern_Comb.Pattern_Items[i].Type == New_Sel_Pattern.Type)
             {
                 Pattern_Comb_Item adv_patten_item = Adv_pattern_Comb.Pattern_Items[i];
                 adv_patten_item.Bg_Brush_Solid = New_Sel_Pattern.Bg_Brush_Solid;
                 adv_patten_item.Bg_Brush_Linear = New_Sel_Pattern.Bg_Brush_Linear;
                 adv_patten_item.Bri = New_Sel_Pattern.Bri;
                 adv_patten_item.Speed = New_Sel_Pattern.Speed;

                 adv_patten_item.But_Args = New_Sel_Pattern.But_Args;
             }
         }
     }
    }
}
