/*
 * Lays out the clickable overlay regions on the panel preview of this user control for each
 * display mode, and handles selecting those regions by button click or by mouse drag.
 * Set_Panel_Layout dispatches on the current Sel_Device to a device-specific layout method. The
 * N3070 variant switches on Mode_Sel and Item to choose a background image and to place, size,
 * show or hide the Area17_4 to Area17_7 elements, then calls Get_But_Rect("Area17_").
 * Area_Pattern_But_Click updates the Selected flags in Area_List for the clicked button, honouring
 * the Control key, refreshes the selection count and notifies ButClick_Fun. The mouse handlers for
 * areas 15 and 16 share Start_point and Select_Area: button down anchors a drag rectangle, move
 * grows it, and button up or leave records its geometry and collapses it to zero size.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace VGAUI
{
    /// <summary>
    /// VGA_Fan.xaml 的互動邏輯
    /// </summary>
    public partial class VGA_Fan : UserControl
    {
        /// <summary>
        /// Mode_Sel picks the scene and, in modes 1 to 3, Item picks between one large region (Item
        /// 0) and three smaller regions (any other value). A region that is not used is parked at
        /// (-1, -1) with zero width and height and hidden, so it keeps no size on the canvas. Any
        /// Mode_Sel that has no case of its own, such as 0, 8 or 11, falls into the default branch
        /// and gets the mode 1 layout.
        /// </summary>
        private void Set_N3070_Panel_Layout(int Mode_Sel, int Item)
        {
            switch (Mode_Sel)
            {
                // Mode 10 changes only the background source and Area17_4 to Area17_6; the
                // visibility of Panel_bg_2 and Area17_7_BG and the geometry of Area17_7 stay as an
                // earlier call left them.
                case 10:
                    Panel_bg_2.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_1_1.png");
                    Canvas.SetTop(Area17_4, -1);
                    Canvas.SetLeft(Area17_4, -1);
                    Area17_4.Width = 0;
                    Area17_4.Height = 0;
                    Area17_4.Visibility = Visibility.Hidden;

                    Canvas.SetTop(Area17_5, -1);
                    Canvas.SetTop(Area17_6, -1);
                    Canvas.SetLeft(Area17_5, -1);
                    Canvas.SetLeft(Area17_6, -1);
                    Area17_5.Width = 0;
                    Area17_5.Height = 0;
                    Area17_6.Width = 0;
                    Area17_6.Height = 0;
                    Area17_5.Visibility = Visibility.Hidden;
                    Area17_6.Visibility = Visibility.Hidden;
                    break;

                case 1:
                default:
                    Area17_7_BG.Visibility = Visibility.Hidden;
                    Panel_bg_2.Visibility = Visibility.Visible;
                    // Item 0 uses a single 66x66 Area17_4 at (280, 378). In the other branch,
                    // Area17_5 (top 393, height 16) ends at 409, exactly where Area17_6 begins, so
                    // the two stack without a gap at left 310, next to Area17_4.
                    if (Item == 0)
                    {
                        Panel_bg_2.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_1_1.png");
                        Canvas.SetTop(Area17_4, 378);
                        Canvas.SetLeft(Area17_4, 280);
                        Area17_4.Width = 66;
                        Area17_4.Height = 66;
                        Area17_4.Visibility = Visibility.Visible;                        

                        Canvas.SetTop(Area17_5, -1);
                        Canvas.SetTop(Area17_6, -1);
                        Canvas.SetLeft(Area17_5, -1);
                        Canvas.SetLeft(Area17_6, -1);
                        Area17_5.Width = 0;
                        Area17_5.Height = 0;
                        Area17_6.Width = 0;
                        Area17_6.Height = 0;
                        Area17_5.Visibility = Visibility.Hidden;
                        Area17_6.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Panel_bg_2.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_1.png");
                        Canvas.SetTop(Area17_4, 380);                        
                        Canvas.SetTop(Area17_5, 393);
                        Canvas.SetTop(Area17_6, 409);
                        Canvas.SetTop(Area17_7, -1);
                        Canvas.SetLeft(Area17_4, 257);                        
                        Canvas.SetLeft(Area17_5, 310);
                        Canvas.SetLeft(Area17_6, 310);
                        Canvas.SetLeft(Area17_7, -1);
                        Area17_4.Width = 53;
                        Area17_4.Height = 63;
                        Area17_4.Visibility = Visibility.Visible;
                        Area17_5.Width = 55;
                        Area17_5.Height = 16;
                        Area17_5.Visibility = Visibility.Visible;
                        Area17_6.Width = 55;
                        Area17_6.Height = 23;
                        Area17_6.Visibility = Visibility.Visible;
                    }
                    
                    // Area17_7 is collapsed after the if/else, so both Item branches of modes 1 to
                    // 3 leave it hidden.
                    Area17_7.Width = 0;
                    Area17_7.Height = 0;
                    Area17_7.Visibility = Visibility.Hidden;
                    
                    // Thickness takes left, top, right, bottom: Area17_5_img gets a bottom margin
                    // of 40 and Area17_6_img a top margin of 40, so the two images in grid column
                    // 2 sit apart vertically. Modes 1, 2 and 3 set the same columns and margins.
                    Grid.SetColumn(Area17_4_img, 0);
                    Area17_4_img.Margin = new Thickness(210, 0, 0, 50);
                    Grid.SetColumn(Area17_5_img, 2);
                    Area17_5_img.Margin = new Thickness(0, 0, 30, 40);
                    Grid.SetColumn(Area17_6_img, 2);
                    Area17_6_img.Margin = new Thickness(0, 40, 30, 0);
                    break;

                // Mode 2 with Item 0 uses one 99x75 region at (263, 370). In the other branch the
                // regions stack with no gap: Area17_5 spans 381 to 397, Area17_4 spans 397 to 417,
                // and Area17_6 starts at 417.
                case 2:
                    Area17_7_BG.Visibility = Visibility.Hidden;
                    Panel_bg_2.Visibility = Visibility.Visible;
                    if (Item == 0)
                    {
                        Panel_bg_2.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_2_1.png");
                        Canvas.SetTop(Area17_4, 370);
                        Canvas.SetLeft(Area17_4, 263);
                        Area17_4.Width = 99;
                        Area17_4.Height = 75;
                        Area17_4.Visibility = Visibility.Visible;

                        Canvas.SetTop(Area17_5, -1);
                        Canvas.SetTop(Area17_6, -1);
                        Canvas.SetLeft(Area17_5, -1);
                        Canvas.SetLeft(Area17_6, -1);                        
                        Area17_5.Width = 0;
                        Area17_5.Height = 0;
                        Area17_6.Width = 0;
                        Area17_6.Height = 0;
                        Area17_5.Visibility = Visibility.Hidden;
                        Area17_6.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Panel_bg_2.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_2.png");
                        Canvas.SetTop(Area17_4, 397);
                        Canvas.SetTop(Area17_5, 381);
                        Canvas.SetTop(Area17_6, 417);
                        Canvas.SetTop(Area17_7, -1);
                        Canvas.SetLeft(Area17_4, 263);                        
                        Canvas.SetLeft(Area17_5, 286);
                        Canvas.SetLeft(Area17_6, 292);
                        Canvas.SetLeft(Area17_7, -1);
                        Area17_4.Width = 99;
                        Area17_4.Height = 20;
                        Area17_4.Visibility = Visibility.Visible;
                        Area17_5.Width = 55;
                        Area17_5.Height = 16;
                        Area17_5.Visibility = Visibility.Visible;
                        Area17_6.Width = 44;
                        Area17_6.Height = 19;
                        Area17_6.Visibility = Visibility.Visible;
                    }
                    Area17_7.Width = 0;
                    Area17_7.Height = 0;
                    Area17_7.Visibility = Visibility.Hidden;
                    Grid.SetColumn(Area17_4_img, 0);
                    Area17_4_img.Margin = new Thickness(210, 0, 0, 50);
                    Grid.SetColumn(Area17_5_img, 2);
                    Area17_5_img.Margin = new Thickness(0, 0, 30, 40);
                    Grid.SetColumn(Area17_6_img, 2);
                    Area17_6_img.Margin = new Thickness(0, 40, 30, 0);
                    break;

                // Mode 3 with Item 0 uses the same geometry as mode 2 with Item 0 and differs only
                // in its image. In the other branch Area17_4 spans 375 to 420, so Area17_5 at top
                // 417 overlaps its bottom 3 pixels, and Area17_6 starts at 430.
                case 3:
                    Area17_7_BG.Visibility = Visibility.Hidden;
                    Panel_bg_2.Visibility = Visibility.Visible;
                    if (Item == 0)
                    {
                        Panel_bg_2.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_3_1.png");
                        Canvas.SetTop(Area17_4, 370);
                        Canvas.SetLeft(Area17_4, 263);
                        Area17_4.Width = 99;
                        Area17_4.Height = 75;
                        Area17_4.Visibility = Visibility.Visible;

                        Canvas.SetTop(Area17_5, -1);
                        Canvas.SetTop(Area17_6, -1);
                        Canvas.SetLeft(Area17_5, -1);
                        Canvas.SetLeft(Area17_6, -1);
                        Area17_5.Width = 0;
                        Area17_5.Height = 0;
                        Area17_6.Width = 0;
                        Area17_6.Height = 0;
                        Area17_5.Visibility = Visibility.Hidden;
                        Area17_6.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Panel_bg_2.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_3.png");
                        Canvas.SetTop(Area17_4, 375);
                        Canvas.SetTop(Area17_5, 417);
                        Canvas.SetTop(Area17_6, 430);
                        Canvas.SetTop(Area17_7, -1);
                        Canvas.SetLeft(Area17_4, 252);                        
                        Canvas.SetLeft(Area17_5, 280);
                        Canvas.SetLeft(Area17_6, 300);
                        Canvas.SetLeft(Area17_7, -1);
                        Area17_4.Width = 126;
                        Area17_4.Height = 45;
                        Area17_4.Visibility = Visibility.Visible;
                        Area17_5.Width = 66;
                        Area17_5.Height = 10;
                        Area17_5.Visibility = Visibility.Visible;
                        Area17_6.Width = 30;
                        Area17_6.Height = 10;
                        Area17_6.Visibility = Visibility.Visible;

                    }
                    Area17_7.Width = 0;
                    Area17_7.Height = 0;
                    Area17_7.Visibility = Visibility.Hidden;
                    Grid.SetColumn(Area17_4_img, 0);
                    Area17_4_img.Margin = new Thickness(210, 0, 0, 50);
                    Grid.SetColumn(Area17_5_img, 2);
                    Area17_5_img.Margin = new Thickness(0, 0, 30, 40);
                    Grid.SetColumn(Area17_6_img, 2);
                    Area17_6_img.Margin = new Thickness(0, 40, 30, 0);
                    break;

                // Modes 4 and 6 read their background from a bitmap under the 32-bit Program Files
                // folder instead of from an embedded resource, and they park all four regions, so
                // no area is clickable.
                case 4:
                    Area17_7_BG.Visibility = Visibility.Hidden;
                    Panel_bg_2.Visibility = Visibility.Visible;

                    // The path is a plain string concatenation, so the backslash at the start of
                    // the literal supplies the separator after the folder returned by
                    // GetFolderPath.
                    Panel_bg_2.Source = doGetImageSourceFromFile(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\SELTEVIA LCD Panel Setting\" + @"assets\static.bmp"); 

                    Canvas.SetTop(Area17_4, -1);
                    Canvas.SetTop(Area17_5, -1);
                    Canvas.SetTop(Area17_6, -1);
                    Canvas.SetTop(Area17_7, -1);
                    Canvas.SetLeft(Area17_4, -1);                   
                    Canvas.SetLeft(Area17_5, -1);
                    Canvas.SetLeft(Area17_6, -1);
                    Canvas.SetLeft(Area17_7, -1);
                    Area17_4.Width = 0;
                    Area17_4.Height = 0;
                    Area17_4.Visibility = Visibility.Hidden;
                    Area17_5.Width = 0;
                    Area17_5.Height = 0;
                    Area17_5.Visibility = Visibility.Hidden;
                    Area17_6.Width = 0;
                    Area17_6.Height = 0;
                    Area17_6.Visibility = Visibility.Hidden;
                    Area17_7.Width = 0;
                    Area17_7.Height = 0;
                    Area17_7.Visibility = Visibility.Hidden;
                    break;

                // Mode 5 is the only case that shows Area17_7_BG and hides Panel_bg_2. Its one
                // region is a 126x20 strip at (252, 400), and only Area17_4_img is moved back into
                // its grid column.
                case 5:
                    Area17_7_BG.Visibility = Visibility.Visible;
                    Panel_bg_2.Visibility = Visibility.Hidden;
                    Canvas.SetTop(Area17_4, 400);
                    Canvas.SetTop(Area17_5, -1);
                    Canvas.SetTop(Area17_6, -1);
                    Canvas.SetTop(Area17_7, -1);
                    Canvas.SetLeft(Area17_4, 252);
                    Canvas.SetLeft(Area17_5, -1);
                    Canvas.SetLeft(Area17_6, -1);
                    Canvas.SetLeft(Area17_7, -1);
                    Area17_4.Width = 126;
                    Area17_4.Height = 20;
                    Area17_4.Visibility = Visibility.Visible;
                    Area17_5.Width = 0;
                    Area17_5.Height = 0;
                    Area17_5.Visibility = Visibility.Hidden;
                    Area17_6.Width = 0;
                    Area17_6.Height = 0;
                    Area17_6.Visibility = Visibility.Hidden;
                    Area17_7.Width = 0;
                    Area17_7.Height = 0;
                    Area17_7.Visibility = Visibility.Hidden;
                    // The caption shown over Area17_7_BG is refreshed each time mode 5 is applied.
                    Area17_7_Text.Text = Get_Panel_Text();
                    Grid.SetColumn(Area17_4_img, 0);
                    Area17_4_img.Margin = new Thickness(210, 0, 0, 50);
                    break;

                case 6:
                    Area17_7_BG.Visibility = Visibility.Hidden;
                    Panel_bg_2.Visibility = Visibility.Visible;
                    Panel_bg_2.Source = doGetImageSourceFromFile(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\SELTEVIA LCD Panel Setting\" + @"assets\animation.bmp");

                    Canvas.SetTop(Area17_4, -1);
                    Canvas.SetTop(Area17_5, -1);
                    Canvas.SetTop(Area17_6, -1);
                    Canvas.SetTop(Area17_7, -1);
                    Canvas.SetLeft(Area17_4, -1);
                    Canvas.SetLeft(Area17_5, -1);
                    Canvas.SetLeft(Area17_6, -1);
                    Canvas.SetLeft(Area17_7, -1);
                    Area17_4.Width = 0;
                    Area17_4.Height = 0;
                    Area17_4.Visibility = Visibility.Hidden;
                    Area17_5.Width = 0;
                    Area17_5.Height = 0;
                    Area17_5.Visibility = Visibility.Hidden;
                    Area17_6.Width = 0;
                    Area17_6.Height = 0;
                    Area17_6.Visibility = Visibility.Hidden;
                    Area17_7.Width = 0;
                    Area17_7.Height = 0;
                    Area17_7.Visibility = Visibility.Hidden;
                    break;

                // Mode 7 shows the embedded Pmode_7.png with no active regions.
                case 7:
                    Area17_7_BG.Visibility = Visibility.Hidden;
                    Panel_bg_2.Visibility = Visibility.Visible;                    
                    Panel_bg_2.Source = doGetImageSourceFromResource("VGAUI", "image/Pmode_7.png");
                    Canvas.SetTop(Area17_4, -1);
                    Canvas.SetTop(Area17_5, -1);
                    Canvas.SetTop(Area17_6, -1);
                    Canvas.SetTop(Area17_7, -1);
                    Canvas.SetLeft(Area17_4, -1);
                    Canvas.SetLeft(Area17_5, -1);
                    Canvas.SetLeft(Area17_6, -1);
                    Canvas.SetLeft(Area17_7, -1);
                    Area17_4.Width = 0;
                    Area17_4.Height = 0;
                    Area17_4.Visibility = Visibility.Hidden;
                    Area17_5.Width = 0;
                    Area17_5.Height = 0;
                    Area17_5.Visibility = Visibility.Hidden;
                    Area17_6.Width = 0;
                    Area17_6.Height = 0;
                    Area17_6.Visibility = Visibility.Hidden;
                    Area17_7.Width = 0;
                    Area17_7.Height = 0;
                    Area17_7.Visibility = Visibility.Hidden;
                    break;

                // 255 hides both backgrounds and all four regions, so the panel preview shows
                // nothing.
                case 255:
                    Area17_7_BG.Visibility = Visibility.Hidden;
                    Panel_bg_2.Visibility = Visibility.Hidden;
                    Canvas.SetTop(Area17_4, -1);
                    Canvas.SetTop(Area17_5, -1);
                    Canvas.SetTop(Area17_6, -1);
                    Canvas.SetTop(Area17_7, -1);
                    Canvas.SetLeft(Area17_4, -1);
                    Canvas.SetLeft(Area17_5, -1);
                    Canvas.SetLeft(Area17_6, -1);
                    Canvas.SetLeft(Area17_7, -1);
                    Area17_4.Width = 0;
                    Area17_4.Height = 0;
                    Area17_4.Visibility = Visibility.Hidden;
                    Area17_5.Width = 0;
                    Area17_5.Height = 0;
                    Area17_5.Visibility = Visibility.Hidden;
                    Area17_6.Width = 0;
                    Area17_6.Height = 0;
                    Area17_6.Visibility = Visibility.Hidden;
                    Area17_7.Width = 0;
                    Area17_7.Height = 0;
                    Area17_7.Visibility = Visibility.Hidden;
                    break;
            }
            // Runs after every case, including the default branch, so the region rectangles are
            // always rebuilt for the "Area17_" prefix after the layout changes.
            Get_But_Rect("Area17_");
        }
        /// <summary>
        /// The target device comes from the Sel_Device field, not from a parameter, so it must be
        /// set before this call. VGA3RING and any device without a case leave the layout unchanged.
        /// </summary>
        public void Set_Panel_Layout(int Mode_Sel, int Item)
        {
            switch(Sel_Device)
            {
                case Click_selection.Power1200:
                    // The Power1200 layout takes only Mode_Sel; Item is ignored for that device.
                    Set_1200POWER_Panel(Mode_Sel);
                    break;
                case Click_selection.LIQUID_V2:
                case Click_selection.AIOV2EX:
                    // Org_Struct holds the mode one-based while the combo box index is zero-based:
                    // Mode_Sel 0 stores mode 1 and selects index 0. The struct fields are written
                    // before the combo box and the stroke update.
                    Org_Struct.disp_mode = Item;
                    Org_Struct.mode = Mode_Sel + 1;
                    mode_comb.SelectedIndex = Mode_Sel;
                    Set_storke_V2(Mode_Sel, Item);
                    break;
                case Click_selection.VGAN3070_Panel:
                    Set_N3070_Panel_Layout(Mode_Sel, Item);
                    break;
                case Click_selection.VGAN30:
                    Set_N3080_Panel_Layout(Mode_Sel, Item);
                    break;
                case Click_selection.VGA3RING:
                break;
            }
        }
        /// <summary>
        /// Supplies the caption for mode 5; the value returned is the constant below.
        /// </summary>
        private string Get_Panel_Text()
        {
            string filepath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\SELTEVIA LCD Panel Setting\" + @"assets\Font.ini";
            return "CUSTOM TEXT";
        }
        /// <summary>
        /// Buttons carry their region index in Uid. If Uid does not parse as an integer, nothing
        /// runs, not even the ButClick_Fun callback.
        /// </summary>
        private void Area_Pattern_But_Click(object sender, RoutedEventArgs e)
        {
            Button But = (Button)sender;
            Button ShowBut;
            int Uid = 0;
            string Str = "";
            Rectangle Mouse_select = null;
            if (int.TryParse(But.Uid, out Uid) == true)
            {
                // Sel_Device picks the name prefix used with FindName and the drag rectangle to
                // collapse. ENE_DDR, N166 and VGA set no rectangle. A device with no case leaves
                // Str empty, so the names looked up are just the digits "0", "1" and so on. For
                // Power1200, IsSelect_Panel becomes true only when the clicked Uid is 1.
                switch (Sel_Device)
                {
                    case Click_selection.VGAN3070_Panel:
                        Str = "Area17_";
                        Mouse_select = Mouse_area_17;
                        break;
                    case Click_selection.VGAN30:
                        Str = "Area14_";
                        Mouse_select = Mouse_area_14;
                        break;
                    case Click_selection.ENE_DDR:
                        Str = "Area13_";
                        break;
                    case Click_selection.N166:
                        Str = "Area6_";
                        break;
                    case Click_selection.VGA:
                        Str = "Area12_";
                        break;
                    case Click_selection.Power1200:
                        Str = "Area18_";
                        Mouse_select = Mouse_area_18;
                        if (Uid == 1)
                            IsSelect_Panel = true;
                        else
                            IsSelect_Panel = false;
                        break;
                }
                // Cleared before the loop; it is set again only if the clicked button ends up
                // selected.
                Selected_Area = null;
                // The loop runs only while But_Rect holds no more than Max_but_num entries. It
                // visits indices 0 to Max_but_num - 1 and skips names that FindName cannot
                // resolve. Area_List is indexed by the same i, so it needs an entry for each
                // button that is found.
                if (But_Rect.Count <= Max_but_num)
                {
                    for (int i = 0; i < Max_but_num; i++)
                    {
                        ShowBut = (Button)this.FindName(Str + i.ToString());
                        if (ShowBut != null)
                        {
                            // For a clicked button that is not yet selected,
                            // Check_Area_BG_Selected decides whether it becomes selected or stays
                            // at the unselected opacity.
                            if (i == Uid)
                            {
                                if (Area_List[i].Selected == false)
                                {
                                    if (Check_Area_BG_Selected(i) == true)
                                    {
                                        ShowBut.Opacity = Select_Op;
                                        Area_List[i].Selected = true;
                                        Selected_Area = Area_List[i];
                                    }
                                    else
                                    {
                                        ShowBut.Opacity = No_Select_Op;
                                        Area_List[i].Selected = false;                                              
                                    }
                                }
                                else
                                {                                   
                                    // Keyboard.Modifiers is compared for exact equality, so only
                                    // Control on its own counts. With Ctrl+Shift the value is
                                    // Control|Shift, which is not equal to Control, and the click
                                    // acts like a plain click. A plain click on an already
                                    // selected button runs the same check again, while Ctrl-click
                                    // deselects it.
                                    if (Keyboard.Modifiers != ModifierKeys.Control)
                                    {                                      
                                        if (Check_Area_BG_Selected(i) == true)
                                        {
                                            ShowBut.Opacity = Select_Op;
                                            Area_List[i].Selected = true;
                                            Selected_Area = Area_List[i];
                                        }
                                        else
                                        {
                                            ShowBut.Opacity = No_Select_Op;
                                            Area_List[i].Selected = false;                                                                                      
                                        }
                                    }
                                    else
                                    {
                                        ShowBut.Opacity = No_Select_Op;
                                        Area_List[i].Selected = false;
                                        Selected_Area = null;
                                    }
                                }
                            }
                            else if (Keyboard.Modifiers != ModifierKeys.Control)
                            {
                                // Every other button is cleared unless Control is held, so a plain
                                // click replaces the selection and Ctrl-click adds to it.
                                ShowBut.Opacity = No_Select_Op;
                                Area_List[i].Selected = false;                                
                            }
                        }
                    }
                    // The selection count is refreshed before Have_Select is tested below.
                    Get_Select_Count();
                }
                if (Have_Select == false)
                {
                    // When no region remains selected, Set_Area_Info is called with
                    // Set_info_selection.all for this device's prefix.
                    Set_Area_Info(Set_info_selection.all, Str, true);
                }
                // Collapsing the drag rectangle keeps a band left over from an earlier drag from
                // showing after a button click.
                if (Mouse_select != null)
                {
                    Mouse_select.Width = 0;
                    Mouse_select.Height = 0;
                }
                if (ButClick_Fun != null)
                {
                    // The callback receives the device enum as an int, so listeners can tell which
                    // device's button was clicked.
                    ButClick_Fun(sender, (int)Sel_Device);
                }
            }
        }
        /// <summary>
        /// Everything is gated by Is_SelectedAbled. With the left button held and the pointer away
        /// from Start_point, the drag rectangle grows. Otherwise the cursor turns into a hand only
        /// while it is over one of the "Area15_" regions.
        /// </summary>
        private void Device_Area_MouseMove_15(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Is_SelectedAbled() == true)
            {
                Point Point_Area = e.GetPosition(VGA_Device_Area_15);
                // Comparing with Start_point keeps a press that has not moved from being handled
                // as a drag.
                if (e.LeftButton == MouseButtonState.Pressed && Point_Area != Start_point)
                {
                    Select_Area_Mouse_Move(Point_Area, "Area15_", Mouse_area_15, false);
                }
                else
                {
                    if (Check_Mouse_Area("Area15_", Point_Area, false) == true)
                    {
                        this.Cursor = System.Windows.Input.Cursors.Hand;
                    }
                    else
                    {
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                    }
                }
            }
        }
        /// <summary>
        /// Anchors a zero-size drag rectangle at the press point. Start_point is shared with the
        /// area 16 handlers, and the move handler compares against it.
        /// </summary>
        private void Device_Area_MouseLeftButtonDown_15(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == true)
            {
                Start_point = e.GetPosition(VGA_Device_Area_15);
                Canvas.SetLeft(Mouse_area_15, Start_point.X);
                Canvas.SetTop(Mouse_area_15, Start_point.Y);
                Mouse_area_15.Width = 0;
                Mouse_area_15.Height = 0;
            }
        }
        /// <summary>
        /// The rectangle geometry is copied into Select_Area before it is collapsed. A width and
        /// height of 0 and 0 means the button was released without dragging, which is handled as a
        /// click on empty space for the "Area15_" prefix.
        /// </summary>
        private void Device_Area_MouseLeftButtonUp_15(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == true)
            {
                Select_Area.X = Canvas.GetLeft(Mouse_area_15);
                Select_Area.Y = Canvas.GetTop(Mouse_area_15);
                Select_Area.Width = Mouse_area_15.Width;
                Select_Area.Height = Mouse_area_15.Height;
                if (Select_Area.Width == 0 && Select_Area.Height == 0)
                {
                    Set_select_but("Area15_", false, false);
                    if (Have_Select == false)
                    {
                        Set_Area_Info(Set_info_selection.all, "Area15_", true);
                    }
                }
                // The rectangle is reset after its geometry has been read, so the next press
                // starts from zero size.
                Mouse_area_15.Width = 0;
                Mouse_area_15.Height = 0;
                if (ButClick_Fun != null)
                {
                    // Area 15 reports PatternType_Digital_Recover to the callback, while area 16
                    // reports the device id.
                    ButClick_Fun(sender, PatternType_Digital_Recover);
                }
            }
        }
        /// <summary>
        /// Ends a drag when the pointer leaves the area. It records the rectangle like a button
        /// release, but it does not update the selection or call the callback.
        /// </summary>
        private void Device_Area_MouseLeave_15(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (Is_SelectedAbled() == true)
            {
                Select_Area.X = Canvas.GetLeft(Mouse_area_15);
                Select_Area.Y = Canvas.GetTop(Mouse_area_15);
                Select_Area.Width = Mouse_area_15.Width;
                Select_Area.Height = Mouse_area_15.Height;
                Mouse_area_15.Width = 0;
                Mouse_area_15.Height = 0;
            }
        }
        /// <summary>
        /// Works like the area 15 move handler for the "Area16_" prefix. It adds VGA3RING grouping
        /// while a drag is in progress.
        /// </summary>
        private void Device_Area_MouseMove_16(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled() == true)
            {
                Point Point_Area = e.GetPosition(VGA_Device_Area_16);
                if (e.LeftButton == MouseButtonState.Pressed && Point_Area != Start_point)
                {
                    Select_Area_Mouse_Move(Point_Area, "Area16_", Mouse_area_16, false);
                    // On VGA3RING, when the selected area's Patterm is none of 0, 1, 4, 8 or
                    // PatternType_DFlash, regions 0 to 2 are kept selected together while
                    // dragging.
                    if (Sel_Device == Click_selection.VGA3RING && Selected_Area != null && Selected_Area.Patterm != 1 && Selected_Area.Patterm != PatternType_DFlash && Selected_Area.Patterm != 4
                        && Selected_Area.Patterm != 8 && Selected_Area.Patterm != 0)
                    {
                        Patch_N306T_Fan_Area();
                    }
                }
                else
                {
                    if (Check_Mouse_Area("Area16_", Point_Area, false) == true)
                    {
                        this.Cursor = System.Windows.Input.Cursors.Hand;
                    }
                    else
                    {
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                    }
                }
            }
        }
        /// <summary>
        /// Same anchoring as area 15, and it writes the shared Start_point.
        /// </summary>
        private void Device_Area_MouseLeftButtonDown_16(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == true)
            {
                Start_point = e.GetPosition(VGA_Device_Area_16);
                Canvas.SetLeft(Mouse_area_16, Start_point.X);
                Canvas.SetTop(Mouse_area_16, Start_point.Y);
                Mouse_area_16.Width = 0;
                Mouse_area_16.Height = 0;
            }
        }
        /// <summary>
        /// Records the rectangle and handles a release without movement. On VGA3RING the same
        /// pattern test as in the move handler can regroup regions 0 to 2 when a selection remains.
        /// </summary>
        private void Device_Area_MouseLeftButtonUp_16(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled() == true)
            {
                Select_Area.X = Canvas.GetLeft(Mouse_area_16);
                Select_Area.Y = Canvas.GetTop(Mouse_area_16);
                Select_Area.Width = Mouse_area_16.Width;
                Select_Area.Height = Mouse_area_16.Height;
                if (Select_Area.Width == 0 && Select_Area.Height == 0)
                {
                    Set_select_but("Area16_", false, false);
                    if (Have_Select == false)
                    {
                        Set_Area_Info(Set_info_selection.all, "Area16_", true);
                    }
                    else if (Sel_Device == Click_selection.VGA3RING && Selected_Area != null && Selected_Area.Patterm != 1 && Selected_Area.Patterm != PatternType_DFlash && Selected_Area.Patterm != 4
                        && Selected_Area.Patterm != 8 && Selected_Area.Patterm != 0)
                    {
                        Patch_N306T_Fan_Area();
                    }
                }
                // The rectangle is collapsed whether or not a drag took place.
                Mouse_area_16.Width = 0;
                Mouse_area_16.Height = 0;
                if (ButClick_Fun != null)
                {
                    // Unlike area 15, the callback gets the device id.
                    ButClick_Fun(sender, (int)Sel_Device);
                }
            }
        }
        /// <summary>
        /// Treats regions 0, 1 and 2 as one group: if any of them is selected, all three become
        /// selected at Select_Op opacity. For example, if only Area_List[1] is selected,
        /// Area_List[0] and Area_List[2] are selected as well. Area_List needs at least three
        /// entries, and Get_Select_Count runs whether or not the group changed.
        /// </summary>
        private void Patch_N306T_Fan_Area()
        {
            if (Area_List[0].Selected == true || Area_List[1].Selected == true || Area_List[2].Selected == true)
            {
                Area16_0.Opacity = Select_Op;
                Area_List[0].Selected = true;
                Area16_1.Opacity = Select_Op;
                Area_List[1].Selected = true;
                Area16_2.Opacity = Select_Op;
                Area_List[2].Selected = true;
            }
            Get_Select_Count();
        }
        /// <summary>
        /// Matches the area 15 leave handler: it records the rectangle and collapses it without
        /// changing the selection or calling the callback.
        /// </summary>
        private void Device_Area_MouseLeave_16(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled() == true)
            {
                Select_Area.X = Canvas.GetLeft(Mouse_area_16);
                Select_Area.Y = Canvas.GetTop(Mouse_area_16);
                Select_Area.Width = Mouse_area_16.Width;
                Select_Area.Height = Mouse_area_16.Height;
                Mouse_area_16.Width = 0;
                Mouse_area_16.Height = 0;
            }
        }
    }
}
