/*
 * Handles selection of the button-shaped areas on several device panels of this control by mouse
 * drag or click, saves and loads button layout as XML, fills a preset combo box and sets a
 * hardware-check toggle. In each panel, mouse-down anchors Start_point and zeroes that panel's
 * rubber-band rectangle, mouse-move with the left button held grows it and box-selects through
 * Select_Area_Mouse_Move and Set_select_but, and mouse-up copies the rectangle into Select_Area
 * and hit-tests a zero-size rectangle as a click. Every mouse handler first asks Is_SelectedAbled,
 * so patterns in Area_List together with Sel_Device can switch selection off. The handlers share
 * Select_Area, Start_point, Selected_Area, Have_Select and the Selected flags in Area_List, and
 * some report afterwards through ButClick_Fun.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace VGAUI
{
    /// <summary>
    /// VGA_Fan.xaml 的互動邏輯
    /// </summary>
    public partial class VGA_Fan : UserControl
    {
        #region Mouse Select Area
        /// <summary>
        /// Applies Select_Area to the numbered buttons Area_Name+0 up to Area_Name+(Max_but_num-1),
        /// comparing it with But_Rect[i] and updating each button's opacity and
        /// Area_List[i].Selected. With Check_Only no state is changed. Otherwise a non-empty
        /// Select_Area box-selects the buttons that lie entirely inside it, and a zero-size
        /// Select_Area is treated as a click at one point. Holding Ctrl keeps buttons the test did
        /// not hit as they were. The method returns Have_Select once the loop has finished, and
        /// false when But_Rect holds more than Max_but_num entries.
        /// </summary>
        private bool Set_select_but(string Area_Name, bool Check_Only = false, bool Select_Copy = false)
        {
            Button mBut;
            bool bRtn = false;
            // Cleared before the loop, so afterwards it holds the highest-index button selected in
            // this pass, or null.
            Selected_Area = null;
            // The loop reads But_Rect[i] for every index whose button exists, so But_Rect is
            // indexed in step with the button numbering.
            if (But_Rect.Count <= Max_but_num)
            {
                for (int i = 0; i < Max_but_num; i++)
                {
                    // Select_Copy switches to the twin buttons named with the "_LED" suffix, e.g.
                    // "Area_3_LED" rather than "Area_3".
                    if (Select_Copy)
                    {
                        mBut = (Button)this.FindName(Area_Name + i.ToString() + "_LED");
                    }
                    else
                    {
                        mBut = (Button)this.FindName(Area_Name + i.ToString());
                    }
                    
                    // Indices with no matching named element are skipped, so gaps in the numbering
                    // are allowed.
                    if (mBut != null)
                    {
                        if (Check_Only)
                        {
                            // Containment check in the reverse direction: Select_Area must lie
                            // wholly inside this button's rectangle, edges included.
                            if (this.Select_Area.TopLeft.X >= But_Rect[i].TopLeft.X)
                            {
                                if (this.Select_Area.TopLeft.Y >= But_Rect[i].TopLeft.Y)
                                {
                                    if (this.Select_Area.BottomRight.X <= But_Rect[i].BottomRight.X)
                                    {
                                        if (this.Select_Area.BottomRight.Y <= But_Rect[i].BottomRight.Y)
                                        {
                                            bRtn = true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Box-select test: the button counts only when its whole rectangle
                            // lies inside Select_Area. For example, Select_Area (10,10)-(110,60)
                            // selects a button at (20,20)-(50,40). A button at (100,20)-(130,40)
                            // fails the right-edge test at 110 >= 130 and goes on to the Ctrl
                            // check below.
                            if (this.Select_Area.TopLeft.X <= But_Rect[i].TopLeft.X)
                            {
                                if (this.Select_Area.TopLeft.Y <= But_Rect[i].TopLeft.Y)
                                {
                                    if (this.Select_Area.BottomRight.X >= But_Rect[i].BottomRight.X)
                                    {
                                        if (this.Select_Area.BottomRight.Y >= But_Rect[i].BottomRight.Y)
                                        {
                                            mBut.Opacity = Select_Op;
                                            Area_List[i].Selected = true;
                                            Selected_Area = Area_List[i];
                                            continue;
                                        }
                                    }

                                    // The button's top-left lies inside the box but the button
                                    // sticks out. With Ctrl held its earlier state is kept, which
                                    // lets Ctrl extend an existing selection. Without Ctrl it is
                                    // cleared.
                                    if(Keyboard.Modifiers == ModifierKeys.Control)
                                    {
                                        continue;
                                    }

                                    mBut.Opacity = No_Select_Op;
                                    Area_List[i].Selected = false;
                                    continue;
                                }
                            }
                            
                            // Reached when the button's top-left lies left of or above
                            // Select_Area's top-left. A zero-size Select_Area comes from a
                            // mouse-up with no drag and is hit-tested as a point.
                            if (Select_Area.Width == 0 && Select_Area.Height == 0)
                            {
                                // The point must fall inside the button's rectangle, edges
                                // included, for example (30,25) inside (20,20)-(50,40).
                                if (this.Select_Area.TopLeft.X >= But_Rect[i].TopLeft.X)
                                {
                                    if (this.Select_Area.TopLeft.Y >= But_Rect[i].TopLeft.Y)
                                    {
                                        if (this.Select_Area.BottomRight.X <= But_Rect[i].BottomRight.X)
                                        {
                                            if (this.Select_Area.BottomRight.Y <= But_Rect[i].BottomRight.Y)
                                            {
                                                // A click on an unselected button selects it only
                                                // when Check_Area_BG_Selected(i) agrees; otherwise
                                                // the button is forced off.
                                                if (!Area_List[i].Selected)
                                                {
                                                    if (Check_Area_BG_Selected(i))
                                                    {
                                                        mBut.Opacity = Select_Op;
                                                        Area_List[i].Selected = true;
                                                        Selected_Area = Area_List[i];
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        mBut.Opacity = No_Select_Op;
                                                        Area_List[i].Selected = false;
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    // A click on a button that is already selected:
                                                    // without Ctrl it is kept or dropped according to
                                                    // Check_Area_BG_Selected(i). With Ctrl it is toggled
                                                    // off and Selected_Area is cleared.
                                                    if ((System.Windows.Input.Keyboard.Modifiers) != ModifierKeys.Control)
                                                    {
                                                        if (Check_Area_BG_Selected(i))
                                                        {
                                                            mBut.Opacity = Select_Op;
                                                            Area_List[i].Selected = true;
                                                            Selected_Area = Area_List[i];
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            mBut.Opacity = No_Select_Op;
                                                            Area_List[i].Selected = false;
                                                            continue;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        mBut.Opacity = No_Select_Op;
                                                        Area_List[i].Selected = false;
                                                        Selected_Area = null;
                                                        continue;
                                                    }
                                                }
                                               
                                            }
                                        }

                                        // The point is right of or below this button: Ctrl keeps
                                        // its state, otherwise the button is deselected.
                                        if (Keyboard.Modifiers ==  ModifierKeys.Control)
                                        { 
                                            continue;
                                        }

                                        mBut.Opacity = No_Select_Op;
                                        Area_List[i].Selected = false;
                                        continue;
                                    }
                                }

                                // The point is left of or above this button; the button is
                                // deselected unless Ctrl is held.
                                if (Keyboard.Modifiers != ModifierKeys.Control)
                                {
                                    mBut.Opacity = No_Select_Op;
                                    Area_List[i].Selected = false;
                                }
                            }
                            else
                            {
                                // A non-empty box that starts right of or below this button's
                                // top-left can never contain it, so the button is deselected
                                // unless Ctrl is held.
                                if (Keyboard.Modifiers != ModifierKeys.Control)
                                {
                                    mBut.Opacity = No_Select_Op;
                                    Area_List[i].Selected = false;
                                }
                            }
                        }                               
                    }
                }
                // Have_Select is read only after Get_Select_Count has run on the flags updated
                // above.
                Get_Select_Count();
                bRtn = Have_Select;

            }
            return bRtn;
        }

        /// <summary>
        /// Decides whether mouse selection is allowed from the Patterm values in Area_List and the
        /// current Sel_Device. Areas are scanned in order. The first area whose pattern falls in
        /// one of the device-dependent groups decides the result and returns at once. Patterns 49,
        /// 67 and 68 only set the result to false and the scan goes on, so a later device-dependent
        /// pattern can still turn it back to true. Patterns matching no case leave the value
        /// unchanged, and an empty Area_List gives true. Example: patterns [49, 6] with Sel_Device
        /// K7 give false, then true from case 6.
        /// </summary>
        private bool Is_SelectedAbled()
        {
            bool bEnable = true;
            foreach (VGA_Area_Class mArea in Area_List)
            {
                switch (mArea.Patterm)
                {
                    case 49:
                    case 67:
                    case 68:
                        {
                            bEnable = false;
                            // This break leaves only the switch, not the foreach, so the next area
                            // is still examined.
                            break;
                        }
                    case 9:
                    case 23:
                        {
                            // Patterns 9 and 23 allow selection only for the devices listed here,
                            // None and K7 among them; any other device blocks it.
                            if (Sel_Device == Click_selection.None || Sel_Device == Click_selection.K7
                                || Sel_Device == Click_selection.ATC800 || Sel_Device == Click_selection.M4
                                || Sel_Device == Click_selection.VGA2
                                || Sel_Device == Click_selection.VGAN30
                                || Sel_Device == Click_selection.VGAN3070_Panel
                                || Sel_Device == Click_selection.VGAN30_WO
                                || Sel_Device == Click_selection.VGAN30_WC
                                || Sel_Device == Click_selection.VGA3RING
                                || Sel_Device == Click_selection.Power1200
                                || Sel_Device == Click_selection.AIOV2H)
                            {
                                bEnable = true;
                            }
                            else
                            {
                                bEnable = false;
                            }
                            return bEnable;
                        }
                    case 39:
                    case 48:
                    case 55:
                        {
                            // Patterns 39, 48 and 55 use a narrower list than 9 and 23: None, K7
                            // and ATC800 are not included.
                            if (Sel_Device == Click_selection.VGA2
                                || Sel_Device == Click_selection.VGAN30
                                || Sel_Device == Click_selection.VGAN3070_Panel
                                || Sel_Device == Click_selection.VGAN30_WO
                                || Sel_Device == Click_selection.VGAN30_WC
                                || Sel_Device == Click_selection.VGA3RING
                                || Sel_Device == Click_selection.Power1200
                                || Sel_Device == Click_selection.AIOV2H)
                            {
                                bEnable = true;
                            }
                            else
                            {
                                bEnable = false;
                            }
                            return bEnable;
                        }
                    case 8:
                    case 38:
                    case 40:
                    case 41:
                    case 42:
                    case 43:
                    case 44:
                    case 56:
                    case 57:
                        {
                            // Like the list for 39, 48 and 55 but with ATC800 added.
                            if (Sel_Device == Click_selection.ATC800
                                || Sel_Device == Click_selection.VGA2
                                || Sel_Device == Click_selection.VGAN30
                                || Sel_Device == Click_selection.VGAN3070_Panel
                                || Sel_Device == Click_selection.VGAN30_WO
                                || Sel_Device == Click_selection.VGAN30_WC
                                || Sel_Device == Click_selection.VGA3RING
                                || Sel_Device == Click_selection.Power1200
                                || Sel_Device == Click_selection.AIOV2H)
                            {
                                bEnable = true;
                            }
                            else
                            {
                                bEnable = false;
                            }
                            return bEnable;
                        }
                    case 6:
                        {
                            // Pattern 6 accepts the same devices as 9 and 23 except that M4 is not
                            // in this list.
                            if (Sel_Device == Click_selection.None || Sel_Device == Click_selection.K7
                                || Sel_Device == Click_selection.ATC800
                                || Sel_Device == Click_selection.VGA2
                                || Sel_Device == Click_selection.VGAN30
                                || Sel_Device == Click_selection.VGAN3070_Panel
                                || Sel_Device == Click_selection.VGAN30_WO
                                || Sel_Device == Click_selection.VGAN30_WC
                                || Sel_Device == Click_selection.VGA3RING
                                || Sel_Device == Click_selection.Power1200
                                || Sel_Device == Click_selection.AIOV2H)
                            {
                                bEnable = true;
                            }
                            else
                            {
                                bEnable = false;
                            }
                            return bEnable;
                        }
                    case 1:
                    case 30:
                    case 31:
                        {
                            // Patterns 1, 30 and 31 allow selection for every device except K9.
                            if (Sel_Device == Click_selection.K9)
                            {
                                bEnable = false;
                            }
                            else
                            {
                                bEnable = true;
                            }
                            return bEnable;
                        }
                    case 58:
                        {
                            // Pattern 58 blocks selection whatever Sel_Device is and ends the scan
                            // at once.
                            bEnable = false;
                            return bEnable;
                        }
                    default:
                        break;
                } 
            }
            return bEnable;
          
        }
        /// <summary>
        /// Resizes the rubber-band rectangle to span from Start_point to the mouse, then
        /// box-selects with it. The rectangle is anchored at Start_point by the mouse-down handler.
        /// Left and top are the smaller of the start and mouse coordinates. For example, start (100,50) and
        /// mouse (60,80) give left 60, top 50, width 40, height 30.
        /// </summary>
        private bool Select_Area_Mouse_Move(Point Mouse_Point, string Area_name, Rectangle mMouse_Area, bool Select_Copy = false)
        {
            bool bRtn = false;
            mMouse_Area.Height = Math.Abs(Mouse_Point.Y - Start_point.Y);
            mMouse_Area.Width = Math.Abs(Mouse_Point.X - Start_point.X);

            // A drag that is purely horizontal or vertical leaves one side at zero. It then
            // neither moves the rectangle nor re-selects, and the method returns false.
            if (mMouse_Area.Height > 0 && mMouse_Area.Width > 0)
            {
                Canvas.SetLeft(mMouse_Area, Math.Min(Mouse_Point.X, Start_point.X));
                Canvas.SetTop(mMouse_Area, Math.Min(Mouse_Point.Y, Start_point.Y));
                // Select_Area is read back from the rectangle's canvas position so that
                // Set_select_but tests exactly the box that is drawn.
                this.Select_Area.X = Canvas.GetLeft(mMouse_Area);
                this.Select_Area.Y = Canvas.GetTop(mMouse_Area);

                this.Select_Area.Width = mMouse_Area.Width;
                this.Select_Area.Height = mMouse_Area.Height;

                // Box-select mode is always used here, since Check_Only is false on both branches.
                if (Select_Copy)
                {
                     bRtn = Set_select_but(Area_name, false, true);
                }
                else
                {
                     bRtn = Set_select_but(Area_name, false, false);
                }
            }
            return bRtn;
        }

        /// <summary>
        /// With the left button held and the pointer away from Start_point, this grows the "Area_"
        /// rubber band and re-selects on every move, discarding the result. Otherwise it only gives
        /// hover feedback: a hand cursor when Check_Mouse_Area reports a button under the pointer.
        /// </summary>
        private void Device_Area_MouseMove(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                Point Mouse_Point = e.GetPosition(VGA_Device_Area_1);

                // Comparing with Start_point keeps a press that has not yet moved from starting a
                // box.
                if (e.LeftButton == MouseButtonState.Pressed && Mouse_Point != this.Start_point)
                {
                    Select_Area_Mouse_Move(Mouse_Point, "Area_", Mouse_area);
                }
                else
                {
                    if (Check_Mouse_Area("Area_", Mouse_Point))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        /// <summary>
        /// Anchors the rubber band where the button went down, measured against VGA_Device_Area_1.
        /// </summary>
        private void Device_Area_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Start_point = e.GetPosition(VGA_Device_Area_1);
                Canvas.SetLeft(Mouse_area, Start_point.X);
                Canvas.SetTop(Mouse_area, Start_point.Y);
                // Zero size matters: if the mouse is released without dragging, mouse-up sees
                // width and height of 0 and treats it as a click.
                Mouse_area.Width = 0;
                Mouse_area.Height = 0;
            }
        }

        /// <summary>
        /// Commits the rectangle to Select_Area. A drag was already applied during mouse-move, so
        /// only a zero-size rectangle, a plain click, runs Set_select_but here.
        /// </summary>
        private void Device_Area_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area);

                this.Select_Area.Width = Mouse_area.Width;
                this.Select_Area.Height = Mouse_area.Height;

                if (Select_Area.Width == 0 && Select_Area.Height == 0)
                {
                    Set_select_but("Area_");
                    // A click that leaves nothing selected passes the whole group to Set_Area_Info
                    // with the flag true.
                    if (!Have_Select)
                    {
                        Set_Area_Info(Set_info_selection.all, "Area_", true);
                    }
                }
                // Collapses the rectangle so the next press starts from nothing.
                Mouse_area.Width = 0;
                Mouse_area.Height = 0;
            }
        }

        /// <summary>
        /// Leaving the panel commits the current rectangle to Select_Area and collapses it without
        /// running selection. Whatever mouse-move already applied stays in place.
        /// </summary>
        private void Device_Area_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area);

                this.Select_Area.Width = Mouse_area.Width;
                this.Select_Area.Height = Mouse_area.Height;
                Mouse_area.Width = 0;
                Mouse_area.Height = 0;
            }
        }

        #endregion    

        #region Mouse Select Area_2
        /// <summary>
        /// Same drag and hover logic for the "Area2_" buttons and Mouse_area_2. Positions are still
        /// measured against VGA_Device_Area_1.
        /// </summary>
        private void Device_Area_MouseMove_2(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                Point Mouse_Point = e.GetPosition(VGA_Device_Area_1);

                if (e.LeftButton == MouseButtonState.Pressed && Mouse_Point != this.Start_point)
                {
                    Select_Area_Mouse_Move(Mouse_Point, "Area2_", Mouse_area_2);
                }
                else
                {
                    if (Check_Mouse_Area("Area2_", Mouse_Point))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        /// <summary>
        /// Anchors Mouse_area_2 at the press point. Start_point is shared by every group, so only
        /// the most recent press counts.
        /// </summary>
        private void Device_Area_MouseLeftButtonDown_2(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Start_point = e.GetPosition(VGA_Device_Area_1);
                Canvas.SetLeft(Mouse_area_2, Start_point.X);
                Canvas.SetTop(Mouse_area_2, Start_point.Y);
                Mouse_area_2.Width = 0;
                Mouse_area_2.Height = 0;
            }
        }

        /// <summary>
        /// A click with no drag hit-tests the "Area2_" buttons. When none ends up selected, the
        /// group is handed to Set_Area_Info with true.
        /// </summary>
        private void Device_Area_MouseLeftButtonUp_2(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area_2);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area_2);

                this.Select_Area.Width = Mouse_area_2.Width;
                this.Select_Area.Height = Mouse_area_2.Height;

                if (Select_Area.Width == 0 && Select_Area.Height == 0)
                {
                    Set_select_but("Area2_");
                    if (!Have_Select)
                    {
                        Set_Area_Info(Set_info_selection.all, "Area2_", true);
                    }
                }
                Mouse_area_2.Width = 0;
                Mouse_area_2.Height = 0;
            }
        }

        /// <summary>
        /// Commits and collapses Mouse_area_2 on leave, as the first group does, with no selection
        /// pass.
        /// </summary>
        private void Device_Area_MouseLeave_2(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area_2);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area_2);

                this.Select_Area.Width = Mouse_area_2.Width;
                this.Select_Area.Height = Mouse_area_2.Height;
                Mouse_area_2.Width = 0;
                Mouse_area_2.Height = 0;
            }

        }
        #endregion

        #region Mouse Select Area_3
        /// <summary>
        /// Drag and hover handling for the "Area3_" buttons using Mouse_area_3.
        /// </summary>
        private void Device_Area_MouseMove_3(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                Point Mouse_Point = e.GetPosition(VGA_Device_Area_1);

                if (e.LeftButton == MouseButtonState.Pressed && Mouse_Point != this.Start_point)
                {
                    Select_Area_Mouse_Move(Mouse_Point, "Area3_", Mouse_area_3);
                }
                else
                {
                    if (Check_Mouse_Area("Area3_", Mouse_Point))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        private void Device_Area_MouseLeftButtonDown_3(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                // The press point is taken relative to VGA_Device_Area_1, the same element
                // mouse-move for this group measures against.
                this.Start_point = e.GetPosition(VGA_Device_Area_1);
                Canvas.SetLeft(Mouse_area_3, Start_point.X);
                Canvas.SetTop(Mouse_area_3, Start_point.Y);
                Mouse_area_3.Width = 0;
                Mouse_area_3.Height = 0;
            }
        }

        /// <summary>
        /// Commits Mouse_area_3 to Select_Area. A zero-size rectangle is hit-tested as a click on
        /// the "Area3_" buttons, and an empty result goes to Set_Area_Info.
        /// </summary>
        private void Device_Area_MouseLeftButtonUp_3(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area_3);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area_3);

                this.Select_Area.Width = Mouse_area_3.Width;
                this.Select_Area.Height = Mouse_area_3.Height;

                if (Select_Area.Width == 0 && Select_Area.Height == 0)
                {
                    Set_select_but("Area3_");
                    if (!Have_Select)
                    {
                        Set_Area_Info(Set_info_selection.all, "Area3_", true);
                    }
                }
                Mouse_area_3.Width = 0;
                Mouse_area_3.Height = 0;
            }
        }

        /// <summary>
        /// Copies Mouse_area_3 into Select_Area and collapses it. Selection flags are left as they
        /// were.
        /// </summary>
        private void Device_Area_MouseLeave_3(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area_3);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area_3);

                this.Select_Area.Width = Mouse_area_3.Width;
                this.Select_Area.Height = Mouse_area_3.Height;
                
                Mouse_area_3.Width = 0;
                Mouse_area_3.Height = 0;
            }

        }
        #endregion

        #region Mouse Select Area_4
        /// <summary>
        /// Drag and hover for the "Area4_" buttons. Unlike groups 2 and 3, positions are measured
        /// against VGA_Device_Area_4.
        /// </summary>
        private void Device_Area_MouseMove_4(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                Point Mouse_Point = e.GetPosition(VGA_Device_Area_4);

                if (e.LeftButton == MouseButtonState.Pressed && Mouse_Point != this.Start_point)
                {
                    Select_Area_Mouse_Move(Mouse_Point, "Area4_", Mouse_area_4);
                }
                else
                {
                    if (Check_Mouse_Area("Area4_", Mouse_Point))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        /// <summary>
        /// The anchor is taken relative to VGA_Device_Area_4, matching mouse-move for this group,
        /// so the drag width is computed in one coordinate space.
        /// </summary>
        private void Device_Area_MouseLeftButtonDown_4(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Start_point = e.GetPosition(VGA_Device_Area_4);
                Canvas.SetLeft(Mouse_area_4, Start_point.X);
                Canvas.SetTop(Mouse_area_4, Start_point.Y);
                Mouse_area_4.Width = 0;
                Mouse_area_4.Height = 0;
            }
        }

        /// <summary>
        /// Same commit-and-click logic as the other groups for "Area4_".
        /// </summary>
        private void Device_Area_MouseLeftButtonUp_4(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area_4);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area_4);

                this.Select_Area.Width = Mouse_area_4.Width;
                this.Select_Area.Height = Mouse_area_4.Height;
                if (Select_Area.Width == 0 && Select_Area.Height == 0)
                {
                    Set_select_but("Area4_");
                    if (!Have_Select)
                    {
                        Set_Area_Info(Set_info_selection.all, "Area4_", true);
                    }
                }
                Mouse_area_4.Width = 0;
                Mouse_area_4.Height = 0;
                // After any release in this panel, drag or click, ButClick_Fun is told with
                // Click_selection.RGB cast to int. This happens once the selection flags are
                // final.
                if (this.ButClick_Fun != null)
                {
                    this.ButClick_Fun(sender, (int)Click_selection.RGB);
                }
            }
        }

        /// <summary>
        /// Commits and collapses Mouse_area_4 when the pointer leaves; no ButClick_Fun call here.
        /// </summary>
        private void Device_Area_MouseLeave_4(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area_4);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area_4);

                this.Select_Area.Width = Mouse_area_4.Width;
                this.Select_Area.Height = Mouse_area_4.Height;
                Mouse_area_4.Width = 0;
                Mouse_area_4.Height = 0;
            }

        }

        #endregion

        #region Mouse Select Area_5
        /// <summary>
        /// Replaces the preset entries and the combo title. The SelectionChanged handler is
        /// detached while items are added and the index is reset to -1, so the refill does not run
        /// Key_Sel_Comp_SelectionChanged. That handler would otherwise rewrite Area_List and call
        /// ButClick_Fun. It is reattached afterwards.
        /// </summary>
        public void Set_Key_Sel_Comp(List<string> Comp_str_array,string Comb_str)
        {
            this.Key_Sel_Comp.Items.Clear();
            this.Key_Sel_Comp.SelectionChanged -= Key_Sel_Comp_SelectionChanged;
            foreach(string item in Comp_str_array)
            {
                this.Key_Sel_Comp.Items.Add(item);
            }
            this.Key_Sel_Comp.SelectedIndex = -1;
            this.Key_Sel_Comp.SelectionChanged += Key_Sel_Comp_SelectionChanged;
            this.Comb_title.Text = Comb_str;
        }
        /// <summary>
        /// Loads button sizes and positions from an XML file. For each existing button Area_Name+i,
        /// every element whose tag equals the button's Name supplies Width, Height, Left and Top.
        /// For example, an element Area5_3 with Width 40, Height 20, Left 100 and Top 12 gives a
        /// 40x20 button at (100,12). Values are applied only when all four parse as doubles.
        /// </summary>
        private void Inport_But_Xml(string Xml_Path, string Area_Name)
        {

            FileStream fs = new FileStream(Xml_Path, FileMode.Open);
            XmlTextReader xtr = new XmlTextReader(fs);
            // A null XmlResolver stops the reader from resolving external resources referenced by
            // the document.
            xtr.XmlResolver = null;
            XmlDocument doc = new XmlDocument();
            double newWidth, newHeight, newLeft, newTop;
            doc.Load(xtr);
            if (But_Rect.Count <= Max_but_num)
            {
                for (int i = 0; i < Max_but_num; i++)
                {
                    Button mBut = (Button)this.FindName(Area_Name + i.ToString());
                    if (mBut != null)
                    {
                        foreach (XmlNode node in doc.GetElementsByTagName(mBut.Name))
                        {
                            // TryParse uses the current culture, as do the ToString calls in
                            // Export_But_Xml. A file written and read under the same culture
                            // therefore round-trips.
                            if (Double.TryParse(node.Attributes["Width"].Value, out newWidth) && Double.TryParse(node.Attributes["Height"].Value, out newHeight) && Double.TryParse(node.Attributes["Left"].Value, out newLeft) && Double.TryParse(node.Attributes["Top"].Value, out newTop))
                            {
                                mBut.Width = newWidth;
                                mBut.Height = newHeight;
                                Canvas.SetLeft(mBut, newLeft);
                                Canvas.SetTop(mBut, newTop);
                            }
                        }
                    }
                }
            }

            // The reader is closed before its underlying stream.
            xtr.Close();
            fs.Close();

        }

        /// <summary>
        /// Writes every existing Area_Name+i button as an element named after the button, under a
        /// But_S root. The element carries Width, Height, Left and Top attributes, the same shape
        /// Inport_But_Xml reads. The file is But.xml, relative to the current working directory,
        /// and is overwritten.
        /// </summary>
        private void Export_But_Xml(string Area_Name)
        {
            XmlTextWriter xtw = new XmlTextWriter("But.xml", Encoding.UTF8);
            xtw.WriteStartDocument();

            xtw.WriteStartElement("But_S");
            if (But_Rect.Count <= Max_but_num)
            {
                for (int i = 0; i < Max_but_num; i++)
                {
                    Button mBut = (Button)this.FindName(Area_Name + i.ToString());
                    if (mBut != null)
                    {
                        xtw.WriteStartElement(mBut.Name);
                        xtw.WriteAttributeString("Width", mBut.Width.ToString());
                        xtw.WriteAttributeString("Height", mBut.Height.ToString());
                        xtw.WriteAttributeString("Left", Canvas.GetLeft(mBut).ToString());
                        xtw.WriteAttributeString("Top", Canvas.GetTop(mBut).ToString());
                        xtw.WriteEndElement();
                    }
                }
            }
            xtw.WriteEndElement();

            // Flush before Close pushes the buffered XML to disk.
            xtw.Flush();
            xtw.Close();
        }

        /// <summary>
        /// Applies a preset chosen in the combo box. Index 0 hands the whole "Area5_" group to
        /// Set_Area_Info with true. Indices 1 to 5 each mark a fixed set of Area_List positions as
        /// selected, clear every other position, then call Set_Area_Info with false. The tests
        /// compare the list index i, not the area's Patterm.
        /// </summary>
        private void Key_Sel_Comp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (Key_Sel_Comp.SelectedIndex)
            {
                case 0:
                    {
                        Set_Area_Info(Set_info_selection.all, "Area5_", true);
                        break;
                    }
                case 1:
                    {
                        // Preset 1: exactly the four positions named by these PatternType
                        // constants end up selected.
                        for (int i = 0; i < Area_List.Count; i++)
                        {
                            if(i == PatternType_DDR5_2 || i == PatternType_Monitor_0 || i == PatternType_Monitor_1 || i == PatternType_Monitor_2)
                            {
                                Area_List[i].Selected = true;
                            }
                            else
                            {
                                Area_List[i].Selected = false;
                            }
                        }
                        Set_Area_Info(Set_info_selection.all, "Area5_", false);
                        break;
                    }
                case 2:
                    {
                        for (int i = 0; i < Area_List.Count; i++)
                        {
                            if(i == PatternType_Wave2 || i == PatternType_Digital_Shaking || i == PatternType_Digital_Explode || i == PatternType_Digital_Recover)
                            {
                                Area_List[i].Selected = true;
                            }
                            else
                            {
                                Area_List[i].Selected = false;
                            }
                        }
                        Set_Area_Info(Set_info_selection.all, "Area5_", false);
                        break;
                    }
                case 3:
                    {
                        for (int i = 0; i < Area_List.Count; i++)
                        {
                            // Preset 3 selects the ten consecutive positions 89 through 98.
                            if(i == 89 || i == 90 
                                || i == 91 || i == 92
                                || i == 93 || i == 94
                                || i == 95 || i == 96
                                || i == 97 || i == 98)
                            {
                                Area_List[i].Selected = true;
                            }
                            else
                            {
                                Area_List[i].Selected = false;
                            }
                        }
                        Set_Area_Info(Set_info_selection.all, "Area5_", false);
                        break;
                    }
                case 4:
                    {
                        for (int i = 0; i < Area_List.Count; i++)
                        {
                            // Preset 4 selects the twelve consecutive positions 112 through 123.
                            if(i == 112 || i == 113 
                                || i == 114 || i == 115 
                                || i == 116 || i == 117
                                || i == 118 || i == 119
                                || i == 120 || i == 121
                                || i == 122 || i == 123)
                            {
                                Area_List[i].Selected = true;
                            }
                            else
                            {
                                Area_List[i].Selected = false;
                            }
                        }
                        Set_Area_Info(Set_info_selection.all, "Area5_", false);
                        break;
                    }
                case 5:
                    {
                        for (int i = 0; i < Area_List.Count; i++)
                        {
                            // Preset 5 mixes three literal positions, 83 to 85, with positions
                            // given by PatternType constants.
                            if(i == 83 || i == 84 || i == 85
                                || i == PatternType_LEGO || i == PatternType_AORURA || i ==  PatternType_TEMPA
                                || i == PatternType_VGA_COLOR_SHIFT || i == PatternType_VGA_CLAWS 
                                || i == PatternType_VGA_RAINBOW_LOOP || i == PatternType_Digital_DMeteor
                                || i == PatternType_Digital_Colorrain )
                            {
                                Area_List[i].Selected = true;
                            }
                            else
                            {
                                Area_List[i].Selected = false;
                            }
                        }
                        Set_Area_Info(Set_info_selection.all, "Area5_", false);
                        break;
                    }
                // Index -1, after a reset, or any other index changes no flags but still reaches
                // the callback below.
                default:
                    break;
            }
            // ButClick_Fun is notified with Sel_Device on every selection change, whatever index
            // was chosen.
            if (this.ButClick_Fun != null)
            {
                this.ButClick_Fun(sender, (int)Sel_Device);
            }
        }

        /// <summary>
        /// Drag and hover for the "Area5_" buttons, measured against VGA_Device_Area_5.
        /// </summary>
        private void Device_Area_MouseMove_5(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                Point Mouse_Point = e.GetPosition(VGA_Device_Area_5);

                if (e.LeftButton == MouseButtonState.Pressed && Mouse_Point != this.Start_point)
                {
                    Select_Area_Mouse_Move(Mouse_Point, "Area5_", Mouse_area_5);
                }
                else
                {
                    if (Check_Mouse_Area("Area5_", Mouse_Point))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        /// <summary>
        /// Anchors Mouse_area_5 at the press point relative to VGA_Device_Area_5.
        /// </summary>
        private void Device_Area_MouseLeftButtonDown_5(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Start_point = e.GetPosition(VGA_Device_Area_5);
                Canvas.SetLeft(Mouse_area_5, Start_point.X);
                Canvas.SetTop(Mouse_area_5, Start_point.Y);
                Mouse_area_5.Width = 0;
                Mouse_area_5.Height = 0;
            }
        }

        /// <summary>
        /// Like the other groups, but a manual choice clears the preset combo. Any drag, or a click
        /// that leaves something selected, resets Key_Sel_Comp to -1.
        /// </summary>
        private void Device_Area_MouseLeftButtonUp_5(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area_5);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area_5);

                this.Select_Area.Width = Mouse_area_5.Width;
                this.Select_Area.Height = Mouse_area_5.Height;

                if (Select_Area.Width == 0 && Select_Area.Height == 0)
                {
                    Set_select_but("Area5_");
                    if (!Have_Select)
                    {
                        Set_Area_Info(Set_info_selection.all, "Area5_", true);
                    }
                    else
                    {
                        // Setting SelectedIndex to -1 raises SelectionChanged, which lands in that
                        // handler's default case and calls ButClick_Fun with Sel_Device.
                        // ButClick_Fun may therefore run twice on one release.
                        if (Key_Sel_Comp.SelectedIndex != -1)
                        {
                            Key_Sel_Comp.SelectedIndex = -1;
                        }
                    }
                }
                else
                {
                    // A non-zero rectangle means a drag selection was made, so the preset no
                    // longer applies.
                    if (Key_Sel_Comp.SelectedIndex != -1)
                    {
                        Key_Sel_Comp.SelectedIndex = -1;
                    }
                }
                Mouse_area_5.Width = 0;
                Mouse_area_5.Height = 0;
                // Every release in this panel then reports Click_selection.Key through
                // ButClick_Fun.
                if (this.ButClick_Fun != null)
                {
                    this.ButClick_Fun(sender, (int)Click_selection.Key);
                }
            }

        }

        /// <summary>
        /// Commits and collapses Mouse_area_5 on leave without changing selection or the preset
        /// combo.
        /// </summary>
        private void Device_Area_MouseLeave_5(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area_5);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area_5);

                this.Select_Area.Width = Mouse_area_5.Width;
                this.Select_Area.Height = Mouse_area_5.Height;

                Mouse_area_5.Width = 0;
                Mouse_area_5.Height = 0;
            }
        }

        #endregion

        public void Set_Area_Selected(bool Sel)
        {

        }

        #region HW Check
        /// <summary>
        /// Stores the value in HW_Check and mirrors it in the UI. Only 1 counts as on: it checks
        /// the box and shows HW_area_border. Any other value, such as 0 or 2, unchecks the box and
        /// collapses the border so it takes no layout space.
        /// </summary>
        public void Set_HW_Check(int HW_check_value)
        {
            HW_Check = HW_check_value;
            if (HW_check_value == 1)
            {
                HW_check_checkbox.IsChecked = true;
                HW_area_border.Visibility = Visibility.Visible;
            }
            else
            {
                HW_check_checkbox.IsChecked = false;
                HW_area_border.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region Mouse Select Area_7
        /// <summary>
        /// Drag and hover for the "Area7_" buttons, measured against VGA_Device_Area_7.
        /// </summary>
        private void Device_Area_MouseMove_7(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                Point Mouse_Point = e.GetPosition(VGA_Device_Area_7);

                if (e.LeftButton == MouseButtonState.Pressed && Mouse_Point != this.Start_point)
                {
                    Select_Area_Mouse_Move(Mouse_Point, "Area7_", Mouse_area_7);
                }
                else
                {
                    if (Check_Mouse_Area("Area7_", Mouse_Point))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                    }
                }
            }
        }

        /// <summary>
        /// Anchors Mouse_area_7 relative to VGA_Device_Area_7, the same element mouse-move uses for
        /// this group.
        /// </summary>
        private void Device_Area_MouseLeftButtonDown_7(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Start_point = e.GetPosition(VGA_Device_Area_7);
                Canvas.SetLeft(Mouse_area_7, Start_point.X);
                Canvas.SetTop(Mouse_area_7, Start_point.Y);
                Mouse_area_7.Width = 0;
                Mouse_area_7.Height = 0;
            }
        }

        /// <summary>
        /// Commit and click handling for "Area7_". Every release, drag or click, then reports
        /// Click_selection.Original through ButClick_Fun.
        /// </summary>
        private void Device_Area_MouseLeftButtonUp_7(object sender, MouseButtonEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area_7);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area_7);

                this.Select_Area.Width = Mouse_area_7.Width;
                this.Select_Area.Height = Mouse_area_7.Height;

                if (Select_Area.Width == 0 && Select_Area.Height == 0)
                {
                    Set_select_but("Area7_");
                    if (!Have_Select)
                    {
                        Set_Area_Info(Set_info_selection.all, "Area7_", true);
                    }
                }
                Mouse_area_7.Width = 0;
                Mouse_area_7.Height = 0;

                if (this.ButClick_Fun != null)
                {
                    this.ButClick_Fun(sender, (int)Click_selection.Original);
                }
            }
        }

        /// <summary>
        /// Commits and collapses Mouse_area_7 when the pointer leaves; selection flags are left
        /// untouched.
        /// </summary>
        private void Device_Area_MouseLeave_7(object sender, MouseEventArgs e)
        {
            if (Is_SelectedAbled())
            {
                this.Select_Area.X = Canvas.GetLeft(Mouse_area_7);
                this.Select_Area.Y = Canvas.GetTop(Mouse_area_7);

                this.Select_Area.Width = Mouse_area_7.Width;
                this.Select_Area.Height = Mouse_area_7.Height;

                Mouse_area_7.Width = 0;
                Mouse_area_7.Height = 0;
            }
        }
        #endregion
    }
}
