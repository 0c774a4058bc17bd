/*
 * Shows one LED area layout on the main window and styles one area button from that area's pattern
 * data. Set_area_but first hides every layout canvas, then uses the area count to show one canvas.
 * It then dresses Area_But_Array[Area_index] from Area_info[Area_index].Pattern_info: a solid or
 * gradient border, plus an icon URI string in Tag that comes from Get_But_image. For some index
 * and count pairs it also finds companion buttons in the window's name scope, named after the area
 * button with a "_n_LED" suffix, and styles them the same way. Get_But_image maps a numeric
 * pattern type to a pack URI for an icon image. The two-argument overload puts the given assembly
 * name into that URI, and the one-argument overload uses a fixed one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalbeVex;
using picker;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using UIEffect;
using LedLib2;
using System.Management;
using static CalbeVex.CommUI;

namespace SelLedV2
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {

      ////---指定顯示的區域進入Area_But_Array
      private void Set_area_but(int Area_index, int Area_count)
        {
            // All 24 layout canvases are collapsed first, so at most one layout is visible when
            // the method returns. The switch below can reopen only one of six of them (10, 8, 4,
            // 2, 94 or 95), so the other eighteen stay hidden whatever the count is.
            Area10_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area8_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area7_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area81_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area5_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area51_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area52_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area6_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area61_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area4_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area41_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area42_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area3_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area31_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area2_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area94_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area95_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area96_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area97_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area98_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area99_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area21_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area22_Canvsa.Visibility = System.Windows.Visibility.Collapsed;
            Area23_Canvsa.Visibility = System.Windows.Visibility.Collapsed;

            #region -+LOCAL

            #region 10_+B
            // Area_count picks the canvas. Each even count is paired with the next odd one (10/11,
            // 8/9, 4/5, 2/3), while 94 and 95 stand alone. Counts 0 and 1, and any count with no
            // case here such as 6, leave every canvas collapsed and the area button untouched.
            switch (Area_count)
            {
                case 1:
                case 0:
                    break;
                // Counts 10 and 11 show the Area10 layout. The area button's icon and border are
                // set for any index, and only indices 0 and 2 also carry a companion button.
                case 10:
                case 11:
                    {
                        Area10_Canvsa.Visibility = System.Windows.Visibility.Visible;
                        // The area button is made visible only when the index is 10 and VGA is
                        // supported. In any other case Visibility is not touched, so a button
                        // hidden earlier stays hidden rather than being collapsed here.
                        if (Area_index == 10 && Led_Fun.LEd_Layout.VGA_Support)
                        {
                            Area_But_Array[Area_index].Visibility = System.Windows.Visibility.Visible;
                        }
                        // Tag gets the icon URI string under the SelLedV2 assembly before the type
                        // switch runs. A type that matches neither list below still gets its icon,
                        // while its border keeps whatever brush it had before.
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                        // The numeric pattern type picks the border style. The first list takes
                        // the solid brush, and 6, 7, 9 and 16 take the linear gradient. This
                        // switch has no default, so a type in neither list, such as 3, 5 or 10,
                        // changes no border.
                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 4:
                            case 8:
                            case 11:
                            case 12:
                            case 13:
                            case 14:
                            case 15:
                            case 17:
                            case 18:
                            case 19:
                                // In this branch the area button takes the area's solid brush
                                // directly, with no direction to choose.
                                Area_But_Array[Area_index].BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Only areas 0 and 2 have a companion in this layout. Its name is
                                // the area button's name plus "_1_LED", so a button named Btn
                                // pairs with Btn_1_LED.
                                if ((Area_index == 0) || (Area_index == 2))
                                {
                                    Button temp_but1;
                                    // FindName must find a Button with this name. If it finds
                                    // nothing, the cast yields null and the next assignment throws
                                    // NullReferenceException.
                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                                }

                                break;
                            // The gradient types build the border from Bg_Brush_Linear's stops
                            // rather than from the solid brush.
                            case 6:
                            case 7:
                            case 9:
                            case 16:
                                // Two fresh brushes receive the same gradient stops but run in
                                // different directions, so the colours match and only the axis
                                // differs.
                                LinearGradientBrush Temp_Temp_1 = new LinearGradientBrush();
                                LinearGradientBrush Temp_Temp_2 = new LinearGradientBrush();

                                Temp_Temp_1.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                                // The first brush runs left to right across the middle, from
                                // (0,0.5) to (1,0.5). It uses points relative to the element's
                                // bounds, which is the default mapping mode.
                                Temp_Temp_1.StartPoint = new System.Windows.Point(0, 0.5);
                                Temp_Temp_1.EndPoint = new System.Windows.Point(1, 0.5);
                                Temp_Temp_2.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                                // The second brush runs top to bottom down the centre, from
                                // (0.5,0) to (0.5,1).
                                Temp_Temp_2.StartPoint = new System.Windows.Point(0.5, 0);
                                Temp_Temp_2.EndPoint = new System.Windows.Point(0.5, 1);
                                // A button whose Content reads exactly "VER" gets the
                                // top-to-bottom brush, and any other label gets the left-to-right
                                // one. CompareTo uses the current culture, and Content must not be
                                // null or ToString throws.
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                {
                                    Area_But_Array[Area_index].BorderBrush = Temp_Temp_2;
                                }
                                else
                                {
                                    Area_But_Array[Area_index].BorderBrush = Temp_Temp_1;
                                }
                                // Here the companion always takes the vertical brush, whatever its
                                // own label says. The 94 and 95 layouts differ: they test the
                                // companion's Content as well.
                                if ((Area_index == 0) || (Area_index == 2))
                                {
                                    Button temp_but1;
                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_but1.BorderBrush = Temp_Temp_2;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                        }
                        // The outer break ends the Area10 case; the inner break only left the type
                        // switch.
                        break;
                    }
                #endregion
                #region 8_+B
                // Counts 8 and 9 show the Area8 layout. This branch never changes the button's
                // Visibility, and only area 0 has a companion (_1_LED).
                case 8:
                case 9:
                    {

                        Area8_Canvsa.Visibility = System.Windows.Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                        // These type lists are the same as in the Area10 branch, so a type that is
                        // solid or gradient there is treated the same way here.
                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 4:
                            case 8:
                            case 11:
                            case 12:
                            case 13:
                            case 14:
                            case 15:
                            case 17:
                            case 18:
                            case 19:
                                Area_But_Array[Area_index].BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Unlike the Area10 layout, area 2 has no companion here, so only
                                // index 0 looks one up.
                                if (Area_index == 0)
                                {
                                    Button temp_but1;
                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case 6:
                            case 7:
                            case 9:
                            case 16:
                                LinearGradientBrush Temp_Temp_1 = new LinearGradientBrush();
                                LinearGradientBrush Temp_Temp_2 = new LinearGradientBrush();

                                Temp_Temp_1.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                                Temp_Temp_1.StartPoint = new System.Windows.Point(0, 0.5);
                                Temp_Temp_1.EndPoint = new System.Windows.Point(1, 0.5);
                                Temp_Temp_2.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                                Temp_Temp_2.StartPoint = new System.Windows.Point(0.5, 0);
                                Temp_Temp_2.EndPoint = new System.Windows.Point(0.5, 1);
                                // The direction choice follows the area button's label as in the
                                // Area10 branch, for example "VER" runs top to bottom.
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                {
                                    Area_But_Array[Area_index].BorderBrush = Temp_Temp_2;
                                }
                                else
                                {
                                    Area_But_Array[Area_index].BorderBrush = Temp_Temp_1;
                                }
                                // Area 0's companion takes the vertical brush without reading its
                                // own label.
                                if (Area_index == 0)
                                {
                                    Button temp_but1;
                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_but1.BorderBrush = Temp_Temp_2;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                        }
                        break;
                    }
                #endregion

                #region 4_+B
                // Counts 4 and 5 show the Area4 layout. Area 4 may be made visible, and area 0
                // drives three companions, _1_LED through _3_LED.
                case 4:
                case 5:

                    Area4_Canvsa.Visibility = System.Windows.Visibility.Visible;
                    Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                    // As in the Area10 branch, a false test leaves the button's Visibility as it
                    // was.
                    if (Area_index == 4 && Led_Fun.LEd_Layout.VGA_Support)
                    {
                        Area_But_Array[Area_index].Visibility = System.Windows.Visibility.Visible;
                    }

                    // These type lists are the same as in the Area10 and Area8 branches.
                    switch (Area_info[Area_index].Pattern_info.Type)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 4:
                        case 8:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                        case 17:
                        case 18:
                        case 19:
                            Area_But_Array[Area_index].BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;

                            // Area 0 gives its solid brush and icon to three companions in turn.
                            // Each lookup must succeed: a missing name throws at its first
                            // assignment, after the earlier companions have already been restyled.
                            if (Area_index == 0)
                            {
                                Button temp_but1;
                                temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");


                                // The suffix is the only thing that changes between lookups, for
                                // example Btn_2_LED and then Btn_3_LED.
                                temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_2_LED");
                                temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                                temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_3_LED");
                                temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                            }

                            break;
                        // In the gradient case the companions are not all given the same brush, as
                        // shown below.
                        case 6:
                        case 7:
                        case 9:
                        case 16:
                            LinearGradientBrush Temp_Temp_1 = new LinearGradientBrush();
                            LinearGradientBrush Temp_Temp_2 = new LinearGradientBrush();

                            Temp_Temp_1.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            Temp_Temp_1.StartPoint = new System.Windows.Point(0, 0.5);
                            Temp_Temp_1.EndPoint = new System.Windows.Point(1, 0.5);
                            Temp_Temp_2.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            Temp_Temp_2.StartPoint = new System.Windows.Point(0.5, 0);
                            Temp_Temp_2.EndPoint = new System.Windows.Point(0.5, 1);
                            if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                            {
                                Area_But_Array[Area_index].BorderBrush = Temp_Temp_2;
                            }
                            else
                            {
                                Area_But_Array[Area_index].BorderBrush = Temp_Temp_1;
                            }

                            // Here _1_LED and _2_LED take the vertical brush and _3_LED the
                            // horizontal one, regardless of their labels. For example, with type 7
                            // and an area button not labelled "VER", the area button and _3_LED
                            // run left to right, while _1_LED and _2_LED run top to bottom.
                            if (Area_index == 0)
                            {
                                Button temp_but1;
                                temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_but1.BorderBrush = Temp_Temp_2;
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                                temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_2_LED");
                                temp_but1.BorderBrush = Temp_Temp_2;
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");


                                temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_3_LED");

                                // _3_LED is the one companion in this layout that takes the
                                // left-to-right brush.
                                temp_but1.BorderBrush = Temp_Temp_1;
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                            }
                            break;

                    }
                    break;
                #endregion


                #region 2_+B
                // Counts 2 and 3 show the Area2 layout. Area 2 may be made visible, and area 0
                // drives five companions, _1_LED through _5_LED.
                case 2:
                case 3:

                    // The check uses the index, not the count. Area 2 with count 3 is therefore
                    // handled the same as area 2 with count 2.
                    if (Area_index == 2  &&  Led_Fun.LEd_Layout.VGA_Support  )
                    {
                        Area_But_Array[Area_index].Visibility = System.Windows.Visibility.Visible;
                    }

                    Area2_Canvsa.Visibility = System.Windows.Visibility.Visible;
                    Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                        // These type lists are again the same as in the Area10 branch.
                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 4:
                            case 8:
                            case 11:
                            case 12:
                            case 13:
                            case 14:
                            case 15:
                            case 17:
                            case 18:
                            case 19:
                                Area_But_Array[Area_index].BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;

                                // Area 0 gives all five companions the same solid brush and icon,
                                // in suffix order 1 to 5.
                                if (Area_index == 0)
                                {
                                    Button temp_but1;
                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");


                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_2_LED");
                                    temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_3_LED");
                                    temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;

                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                                    // Companions 4 and 5 follow the same pattern. A lookup that
                                    // fails here leaves companions 1 to 3 already updated.
                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_4_LED");
                                    temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;

                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_5_LED");
                                    temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                                }

                                break;
                            // The gradient types split the five companions between the two
                            // directions, as shown below.
                            case 6:
                            case 7:
                            case 9:
                            case 16:
                                LinearGradientBrush Temp_Temp_1 = new LinearGradientBrush();
                                LinearGradientBrush Temp_Temp_2 = new LinearGradientBrush();

                                Temp_Temp_1.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                                Temp_Temp_1.StartPoint = new System.Windows.Point(0, 0.5);
                                Temp_Temp_1.EndPoint = new System.Windows.Point(1, 0.5);
                                Temp_Temp_2.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                                Temp_Temp_2.StartPoint = new System.Windows.Point(0.5, 0);
                                Temp_Temp_2.EndPoint = new System.Windows.Point(0.5, 1);
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                {
                                    Area_But_Array[Area_index].BorderBrush = Temp_Temp_2;
                                }
                                else
                                {
                                    Area_But_Array[Area_index].BorderBrush = Temp_Temp_1;
                                }
                                // In the gradient case _1_LED, _2_LED, _3_LED and _5_LED take the
                                // vertical brush, and only _4_LED takes the horizontal one. None
                                // of them is checked for a "VER" label.
                                if (Area_index == 0)
                                {
                                    Button temp_but1;
                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_but1.BorderBrush = Temp_Temp_2;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");


                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_2_LED");
                                    temp_but1.BorderBrush = Temp_Temp_2;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");


                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_3_LED");

                                    temp_but1.BorderBrush = Temp_Temp_2;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");


                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_4_LED");
                                    // _4_LED is the only companion in this layout with the
                                    // left-to-right brush.
                                    temp_but1.BorderBrush = Temp_Temp_1;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");


                                    temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_5_LED");

                                    temp_but1.BorderBrush = Temp_Temp_2;
                                    temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");


                                }
                                break;

                        }


                        break;
                #endregion

                #region 94_+B
                // Count 94 shows the Area94 layout and never changes the button's Visibility.
                case 94:

                    Area94_Canvsa.Visibility = System.Windows.Visibility.Visible;
                    Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                    // These type lists differ from the four branches above. Types 20 and 21 take
                    // the solid brush, while 18 and 19 move from the solid list to the gradient
                    // list. For example, type 18 gives a gradient border here but a solid one
                    // under counts 2 to 11.
                    switch (Area_info[Area_index].Pattern_info.Type)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 4:
                        case 8:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                        case 17:
                        case 20:
                        case 21:
                            Area_But_Array[Area_index].BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                            // Areas 3 and 4 each have one companion, _1_LED, and both are styled
                            // the same way. Any other index styles only the area button.
                            if (Area_index == 3)
                            {
                                Button temp_but1;
                                temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                            }
                            else if (Area_index == 4)
                            {
                                Button temp_but1;
                                temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                            }
                            break;
                        case 6:
                        case 7:
                        case 9:
                        case 16:
                        case 18:
                        case 19:
                            // The brushes are built as in the branches above: the same stops, with
                            // one horizontal and one vertical axis.
                            LinearGradientBrush Temp_Temp_1 = new LinearGradientBrush();
                            LinearGradientBrush Temp_Temp_2 = new LinearGradientBrush();

                            Temp_Temp_1.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            Temp_Temp_1.StartPoint = new System.Windows.Point(0, 0.5);
                            Temp_Temp_1.EndPoint = new System.Windows.Point(1, 0.5);
                            Temp_Temp_2.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            Temp_Temp_2.StartPoint = new System.Windows.Point(0.5, 0);
                            Temp_Temp_2.EndPoint = new System.Windows.Point(0.5, 1);
                            if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                            {
                                Area_But_Array[Area_index].BorderBrush = Temp_Temp_2;
                            }
                            else
                            {
                                Area_But_Array[Area_index].BorderBrush = Temp_Temp_1;
                            }
                            // Each companion here picks its direction from its own Content. A
                            // companion labelled "VER" therefore runs top to bottom even when its
                            // area button runs left to right. Its Content must also be non-null.
                            if (Area_index == 3)
                            {
                                Button temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                if (temp_but1.Content.ToString().CompareTo("VER") == 0)
                                {
                                    temp_but1.BorderBrush = Temp_Temp_2;
                                }
                                else
                                {
                                    temp_but1.BorderBrush = Temp_Temp_1;
                                }
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                            }
                            else if (Area_index == 4)
                            {
                                Button temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                if (temp_but1.Content.ToString().CompareTo("VER") == 0)
                                {
                                    temp_but1.BorderBrush = Temp_Temp_2;
                                }
                                else
                                {
                                    temp_but1.BorderBrush = Temp_Temp_1;
                                }
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                            }
                            break;
                    }
                    break;
                #endregion

                #region 95_+B
                // Count 95 shows the Area95 layout and styles the button just as the 94 branch
                // does, including the 94 type lists. The two layouts differ only in which canvas
                // appears.
                case 95:
                    Area95_Canvsa.Visibility = System.Windows.Visibility.Visible;
                    Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                    // As in the 94 branch, 20 and 21 take the solid brush, and 18 and 19 take the
                    // gradient.
                    switch (Area_info[Area_index].Pattern_info.Type)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 4:
                        case 8:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                        case 17:
                        case 20:
                        case 21:
                            Area_But_Array[Area_index].BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                            // As with count 94, only areas 3 and 4 have a _1_LED companion.
                            if (Area_index == 3)
                            {
                                Button temp_but1;
                                temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                            }
                            else if (Area_index == 4)
                            {
                                Button temp_but1;
                                temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                temp_but1.BorderBrush = (SolidColorBrush)Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                            }
                            break;
                        case 6:
                        case 7:
                        case 9:
                        case 16:
                        case 18:
                        case 19:
                            LinearGradientBrush Temp_Temp_1 = new LinearGradientBrush();
                            LinearGradientBrush Temp_Temp_2 = new LinearGradientBrush();

                            Temp_Temp_1.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            Temp_Temp_1.StartPoint = new System.Windows.Point(0, 0.5);
                            Temp_Temp_1.EndPoint = new System.Windows.Point(1, 0.5);
                            Temp_Temp_2.GradientStops = Area_info[Area_index].Pattern_info.Bg_Brush_Linear.GradientStops;
                            Temp_Temp_2.StartPoint = new System.Windows.Point(0.5, 0);
                            Temp_Temp_2.EndPoint = new System.Windows.Point(0.5, 1);
                            if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                            {
                                Area_But_Array[Area_index].BorderBrush = Temp_Temp_2;
                            }
                            else
                            {
                                Area_But_Array[Area_index].BorderBrush = Temp_Temp_1;
                            }
                            // As in the 94 branch, each companion reads its own label to choose
                            // between the vertical and horizontal brush.
                            if (Area_index == 3)
                            {
                                Button temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                if (temp_but1.Content.ToString().CompareTo("VER") == 0)
                                {
                                    temp_but1.BorderBrush = Temp_Temp_2;
                                }
                                else
                                {
                                    temp_but1.BorderBrush = Temp_Temp_1;
                                }
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                            }
                            else if (Area_index == 4)
                            {
                                Button temp_but1 = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                if (temp_but1.Content.ToString().CompareTo("VER") == 0)
                                {
                                    temp_but1.BorderBrush = Temp_Temp_2;
                                }
                                else
                                {
                                    temp_but1.BorderBrush = Temp_Temp_1;
                                }
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                temp_but1.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                            }
                            break;
                    }
                    break;
                #endregion
            }
            #endregion

        }
     
        private string Get_But_image(int SceneType, string App_name)
        {
            // In pack URI syntax, "application:,,," refers to the application package, and
            // "{0};component/" addresses resources compiled into the named assembly.
            string image_path = string.Format("pack://application:,,,/{0};component/", App_name);
            ImageBrush image_brash = new ImageBrush();

            // The cases are enum members cast to int, so SceneType is the raw stored value, here
            // Pattern_info.Type. A switch cannot repeat a label, so every member listed has a
            // distinct value.
            switch (SceneType)
            {
                // Each plain mode has its own icon, except SmoothBlink, which is handled further
                // down.
                case (int)Machine_Default_Status.C_Mode_Static:
                       image_path += "Images/EZico2.png";
                    break;
                case (int)Machine_Default_Status.C_Mode_Blink:
                       image_path += "Images/EZico1.png";
                    break;
                case (int)Machine_Default_Status.C_Mode_Breath:
                    image_path += "Images/EZico5.png";
                    break;
                case (int)Machine_Default_Status.C_Mode_Off:
                    image_path += "Images/EZico4.png";
                    break;
                case (int)Machine_Default_Status.C_Mode_Sounds:
                    image_path += "Images/EZico11.png";
                    break;
                // SmoothBlink shares EZico0 with the default case. From the icon alone it looks
                // the same as an unknown type.
                case (int)Machine_Default_Status.C_Mode_SmoothBlink:
                    image_path += "Images/EZico0.png";
                    break;
                case (int)Machine_Default_Status.C_Music:
                        image_path += "Images/EZico9.png";
                    break;
                // All game and scene modes, plus the three reserved ones, share the EZico10 icon.
                case (int)Machine_Default_Status.C_Game:
                case (int)Machine_Default_Status.C_Scene_Battle:
                case (int)Machine_Default_Status.C_Scene_Boss:
                case (int)Machine_Default_Status.C_Scene_Monster:
                case (int)Machine_Default_Status.C_Scene_Painful:
                case (int)Machine_Default_Status.C_Scene_Shooting:
                case (int)Machine_Default_Status.C_Scene_Supper:
                case (int)Machine_Default_Status.C_Scene_Support:
                case (int)Machine_Default_Status.Reserved_SHOOTING:
                case (int)Machine_Default_Status.Reserved_Spray:
                case (int)Machine_Default_Status.Reserved_Dynamic_Ripple:
                    image_path += "Images/EZico10.png";
                    break;
                // C_Dynamic has its own icon only in this overload. The CalbeVex overload
                // below sends it to the default icon.
                case (int)Machine_Default_Status.C_Dynamic:
                    image_path += "Images/EZico3.png";
                    break;
                // Any value not listed, including a negative or out-of-range one, falls back to
                // EZico0 rather than failing.
                default:
                    image_path += "Images/EZico0.png";
                    break;
            }
          
            // The result is a string, not an ImageSource; Set_area_but stores it directly in a
            // button's Tag.
            return image_path;
        }

        /// <summary>
        /// This overload always points into the CalbeVex assembly. Its mapping matches the one
        /// above, except that C_Dynamic has no case here and gets the default icon.
        /// </summary>
        private string Get_But_image(int SceneType)
        {
            // The format string contains no placeholders, so string.Format returns it unchanged.
            string image_path = string.Format("pack://application:,,,/CalbeVex;component/");
            ImageBrush image_brash = new ImageBrush();

            switch (SceneType)
            {
                case (int)Machine_Default_Status.C_Mode_Static:
                    image_path += "Images/EZico2.png";
                    break;
                case (int)Machine_Default_Status.C_Mode_Blink:
                    image_path += "Images/EZico1.png";
                    break;
                case (int)Machine_Default_Status.C_Mode_Breath:
                    image_path += "Images/EZico5.png";
                    break;
                case (int)Machine_Default_Status.C_Mode_Off:
                    image_path += "Images/EZico4.png";
                    break;
                case (int)Machine_Default_Status.C_Mode_Sounds:
                    image_path += "Images/EZico11.png";
                    break;
                // As in the other overload, SmoothBlink and the default case both produce EZico0.
                case (int)Machine_Default_Status.C_Mode_SmoothBlink:
                    image_path += "Images/EZico0.png";
                    break;
                case (int)Machine_Default_Status.C_Music:
                    image_path += "Images/EZico9.png";
                    break;
                case (int)Machine_Default_Status.C_Game:
                case (int)Machine_Default_Status.C_Scene_Battle:
                case (int)Machine_Default_Status.C_Scene_Boss:
                case (int)Machine_Default_Status.C_Scene_Monster:
                case (int)Machine_Default_Status.C_Scene_Painful:
                case (int)Machine_Default_Status.C_Scene_Shooting:
                case (int)Machine_Default_Status.C_Scene_Supper:
                case (int)Machine_Default_Status.C_Scene_Support:
                case (int)Machine_Default_Status.Reserved_SHOOTING:
                case (int)Machine_Default_Status.Reserved_Spray:
                case (int)Machine_Default_Status.Reserved_Dynamic_Ripple:
                    image_path += "Images/EZico10.png";
                    break;
                // Unlisted values fall back to EZico0 here as well.
                default:
                    image_path += "Images/EZico0.png";
                    break;
            }

            // The caller gets the same file name as from the other overload for every type listed
            // in both, but under a different assembly.
            return image_path;
        }

    }
}
