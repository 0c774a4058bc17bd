/*
 * Restyles the view for one area. Every area canvas is hidden first. Area_count then picks at most
 * one canvas to show. The button in Area_But_Array[Area_index] gets a Tag from Get_But_image and a
 * border brush built from Area_info[Area_index].Pattern_info. Pattern types in the solid group
 * take the area's solid brush. Types in the gradient group take a new left-to-right or
 * top-to-bottom gradient, chosen by the button's content text. OFF and unknown types keep the old
 * border. For some layouts and indices, companion buttons found in the window by name are styled
 * the same way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Timers;
using System.Net.Sockets;
using System.Net;
using System.Management;
using System.Security.Principal;

using CalbeVex;

namespace SelLedV2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Area_index must be a valid index into both Area_But_Array and Area_info, or the first
        /// array access throws IndexOutOfRangeException. Area_count selects the layout case. Values
        /// with no case, for example 2, 4 or 10, leave every canvas hidden and the button
        /// unchanged. The method returns nothing; all of its effects are changes to visibility, Tag
        /// and BorderBrush on window elements.
        /// </summary>
        private void Set_area_but_X299(int Area_index, int Area_count)
        {
            // Holds a companion button looked up by name inside the case that needs it. It is
            // reassigned before each use, so no value carries over from one branch to the next.
            Button temp_button;

            // Every canvas is hidden before anything else runs, so at most one canvas is visible
            // when the method ends. Visibility.Hidden, unlike Collapsed, keeps each canvas's
            // layout space reserved in WPF. Hidden canvases therefore do not make neighbouring
            // elements move.
            Area10_Canvsa.Visibility = Visibility.Hidden;
            Area101_Canvsa.Visibility = Visibility.Hidden;
            Area8_Canvsa.Visibility = Visibility.Hidden;
            Area7_Canvsa.Visibility = Visibility.Hidden;
            Area71_Canvsa.Visibility = Visibility.Hidden;
            Area81_Canvsa.Visibility = Visibility.Hidden;
            Area5_Canvsa.Visibility = Visibility.Hidden;
            Area51_Canvsa.Visibility = Visibility.Hidden;
            Area52_Canvsa.Visibility = Visibility.Hidden;
            Area6_Canvsa.Visibility = Visibility.Hidden;
            Area61_Canvsa.Visibility = Visibility.Hidden;
            Area62_Canvsa.Visibility = Visibility.Hidden;
            Area63_Canvsa.Visibility = Visibility.Hidden;
            Area65_Canvsa.Visibility = Visibility.Hidden;
            // Area4_Canvsa, Area2_Canvsa and Area10_Canvsa are hidden here, but no case below
            // makes them visible. For the counts that would match them, the method ends with all
            // canvases hidden.
            Area4_Canvsa.Visibility = Visibility.Hidden;
            Area41_Canvsa.Visibility = Visibility.Hidden;
            Area42_Canvsa.Visibility = Visibility.Hidden;
            Area3_Canvsa.Visibility = Visibility.Hidden;
            Area31_Canvsa.Visibility = Visibility.Hidden;
            Area2_Canvsa.Visibility = Visibility.Hidden;
            Area94_Canvsa.Visibility = Visibility.Hidden;
            Area941_Canvsa.Visibility = Visibility.Hidden;
            Area942_Canvsa.Visibility = Visibility.Hidden;
            Area943_Canvsa.Visibility = Visibility.Hidden;
            Area95_Canvsa.Visibility = Visibility.Hidden;
            Area951_Canvsa.Visibility = Visibility.Hidden;
            Area96_Canvsa.Visibility = Visibility.Hidden;
            Area97_Canvsa.Visibility = Visibility.Hidden;
            Area971_Canvsa.Visibility = Visibility.Hidden;
            Area98_Canvsa.Visibility = Visibility.Hidden;
            Area981_Canvsa.Visibility = Visibility.Hidden;
            Area99_Canvsa.Visibility = Visibility.Hidden;
            Area991_Canvsa.Visibility = Visibility.Hidden;
            Area21_Canvsa.Visibility = Visibility.Hidden;
            Area22_Canvsa.Visibility = Visibility.Hidden;
            Area23_Canvsa.Visibility = Visibility.Hidden;

            // This check runs after the hiding step, so an empty slot still clears the whole
            // canvas group. With a null button the method returns before the Tag or any brush is
            // touched. A valid index is still required, because an index outside the array throws
            // here instead of returning.
            if (Area_But_Array[Area_index] == null)
                return;

            // These two locals are assigned only inside the gradient branches. Each call that
            // reaches a gradient branch creates new brush objects, so a button never keeps a brush
            // object that another call later changes in place.
            LinearGradientBrush TempLinearGradientBrush;
            LinearGradientBrush TempLinearGradientBrush1;

            // The outer switch has no default. An Area_count not listed below skips every styling
            // step, and the earlier hiding is then the only effect. Each case shows its own canvas
            // and then runs the same two-group pattern switch, differing only in which Area_index
            // values also style companion buttons.
            switch (Area_count)
            {
                // Layout 23 shows Area23_Canvsa and styles only the main button. No companion
                // buttons are looked up for any area index in this layout.
                case 23:
                    {
                        // The one canvas for this layout becomes visible after all canvases were
                        // hidden above. The result is that exactly this canvas is shown.
                        Area23_Canvsa.Visibility = Visibility.Visible;
                        // The Tag is set before the pattern type is inspected. OFF and
                        // unrecognised types therefore still get a fresh image, even though they
                        // keep their old border.
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        // Pattern_info.Type is an integer compared against Pattern_index values
                        // cast to int. Any number that matches none of the listed members falls to
                        // default and is treated like OFF.
                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            // Twelve pattern types share this branch. Every one of them gets the
                            // same solid border, so adding a new solid-looking pattern only needs
                            // another case label here and in each other layout.
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                // The area's solid brush is assigned directly, so the button holds
                                // the same brush object as Area_info rather than a new one.
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                break;
                            // The three gradient types are chase, deter and meteor_conti. Only
                            // these types build new brushes from the area's linear brush.
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                // Two brushes are built even though only one is used for the main
                                // button. The unused one stays local and is dropped when the
                                // branch ends.
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                // Both new brushes take their GradientStops from Bg_Brush_Linear.
                                // Their colours therefore come from the area's pattern, and only
                                // their direction differs.
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                // In WPF the points (0, 0.5) to (1, 0.5) are relative to the
                                // element's bounds. This runs the gradient from the left edge to
                                // the right edge along the vertical middle.
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                // (0.5, 0) to (0.5, 1) runs the gradient from the top edge to the
                                // bottom edge along the horizontal middle.
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);
                                // The button's content text decides the direction.
                                // String.CompareTo returns 0 only for text equal to "VER" under
                                // the current culture's comparison, so "ver" or "VER " fails.
                                // Worked example: content "VER" gets the top-to-bottom brush; any
                                // other text gets the left-to-right brush. Content must be
                                // non-null for ToString to run.
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;
                                break;
                            // OFF shares the empty default branch. Here the border keeps whatever
                            // brush an earlier call set, while the Tag was already refreshed
                            // above.
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    // Ends layout 23. Control leaves the outer switch, and the method returns with
                    // only Area23_Canvsa visible.
                    break;
                // Layout 22 mirrors layout 23. It shows Area22_Canvsa and styles only the main
                // button, with no companion lookups for any index.
                case 22:
                    {
                        // Only this canvas is made visible again after the blanket hide at the top
                        // of the method.
                        Area22_Canvsa.Visibility = Visibility.Visible;
                        // As in every layout, the image Tag is refreshed before the pattern type
                        // is checked, so it changes even for OFF.
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        // The same two pattern groups apply here. Solid types take Bg_Brush_Solid,
                        // gradient types take a new directional gradient, and everything else
                        // leaves the border unchanged.
                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                // The solid brush from Area_info becomes the border. Because it is
                                // assigned by reference, a later change to that brush object would
                                // also show on this button.
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                // A fresh pair of gradient brushes is built on each call that
                                // reaches here, so styling is recalculated every time instead of
                                // reusing earlier brushes.
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);
                                // The direction test reads the main button's own content. For
                                // example, content "VER" selects the top-to-bottom brush and
                                // content "HOR" selects the left-to-right brush.
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;
                                break;
                            // With OFF or an unknown type, layout 22 leaves the old border in
                            // place.
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 21 shows Area21_Canvsa. Like layouts 22 and 23, it styles only the main
                // button and never looks up a companion.
                case 21:
                    {
                        // After the hiding loop at the top, this makes Area21_Canvsa the only
                        // visible area canvas.
                        Area21_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                // For the twelve solid-group types, the border becomes the area's
                                // solid brush, and nothing else is styled in this layout.
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                // Stops are taken from the area's linear brush. Only StartPoint
                                // and EndPoint separate the horizontal brush from the vertical
                                // one.
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);
                                // The gradient direction follows the button's content: "VER"
                                // selects top-to-bottom, and anything else selects left-to-right.
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;
                                break;
                            // OFF and unlisted types reach the empty branch, so the border is not
                            // reset.
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 3 shows Area3_Canvsa. When Area_index is 3 or 4, it also styles a
                // companion button whose name is the main button's Name followed by "_1_LED".
                case 3:
                    {
                        // This canvas alone becomes visible for layout 3.
                        Area3_Canvsa.Visibility = Visibility.Visible;
                        // The main button's Tag is set first. Companion Tags are set later, only
                        // inside the index checks, and only for the two pattern groups.
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Only area indices 3 and 4 have a companion in this layout. For
                                // example, Area_index 2 styles only its main button, while
                                // Area_index 3 styles both.
                                if (Area_index == 3 || Area_index == 4)
                                {
                                    // FindName searches the window's name scope. For a main button
                                    // named "B3", the lookup key is "B3_1_LED". A matching Button
                                    // must exist: a null result makes the next line throw
                                    // NullReferenceException, and a non-Button element makes the
                                    // cast throw InvalidCastException.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    // The companion gets the same solid brush object as the main
                                    // button, so both borders show the same colour.
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    // The companion's Tag comes from Get_But_image with the same
                                    // arguments as the main button's Tag, so both show the image
                                    // chosen for this pattern type.
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                // One pair of gradient brushes serves both the main button and its
                                // companion, so the companion reuses these brush objects.
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                // The main button's direction is chosen from its own content
                                // before any companion is looked up.
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // This repeats the index filter of the solid branch, so the same
                                // two indices get a companion in both pattern groups.
                                if (Area_index == 3 || Area_index == 4)
                                {
                                    // The companion is found by the same naming rule, main Name
                                    // plus "_1_LED", so renaming a main button in the markup also
                                    // breaks the companion lookup.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    // The companion's direction depends on its own content, not on
                                    // the main button's. Example: main content "VER" with
                                    // companion content "X" gives the main button a top-to-bottom
                                    // border and the companion a left-to-right border.
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    // The companion's image is refreshed with the same pattern
                                    // type used for the main button.
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            // For OFF or unknown types neither button's border changes. The
                            // companion's Tag also stays as before, because only the main Tag was
                            // set above.
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 31 shows Area31_Canvsa. Its companion indices are 2 and 4, which differ
                // from layout 3's pair of 3 and 4.
                case 31:
                    {
                        // Area31_Canvsa becomes the single visible canvas.
                        Area31_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Worked example: Area_index 2 or 4 adds a companion here, while
                                // Area_index 3 styles only the main button in this layout.
                                if (Area_index == 2 || Area_index == 4)
                                {
                                    // The companion name is built from the main button's Name plus
                                    // "_1_LED". A Button with that exact name must be registered
                                    // in the window.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The gradient branch uses the same index pair, 2 and 4, as the
                                // solid branch above. Both lists must change together to keep the
                                // two pattern groups consistent.
                                if (Area_index == 2 || Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    // The companion's content decides its own direction: "VER"
                                    // gives top-to-bottom, and anything else gives left-to-right.
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    // The companion's Tag uses the same pattern type as the main
                                    // button, so both change image together.
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 5 shows Area5_Canvsa. It uses the same companion indices as layout 3,
                // namely 3 and 4.
                case 5:
                    {
                        // After the blanket hide, this makes Area5_Canvsa the visible canvas.
                        Area5_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Only Area_index 3 or 4 triggers the "_1_LED" lookup. Other
                                // indices style just their main button.
                                if (Area_index == 3 || Area_index == 4)
                                {
                                    // The name-based lookup needs a Button with that name in the
                                    // window's name scope. Otherwise the next assignment throws.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The index filter is the same as in the solid branch, so indices
                                // 3 and 4 keep a companion whatever the pattern group.
                                if (Area_index == 3 || Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    // The companion's direction is chosen from its own content,
                                    // independently of the main button.
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 51 shows Area51_Canvsa. Its companion indices are 1 and 4.
                case 51:
                    {
                        // Area51_Canvsa is the only canvas made visible on this path.
                        Area51_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Example: Area_index 1 looks up its "_1_LED" companion, while
                                // Area_index 3 does not in this layout.
                                if (Area_index == 1 || Area_index == 4)
                                {
                                    // The lookup key is the main button's Name plus "_1_LED". The
                                    // cast requires the found element to be a Button.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The same pair, 1 and 4, controls companion styling for the
                                // gradient types.
                                if (Area_index == 1 || Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    // The companion chooses between the top-to-bottom and
                                    // left-to-right brushes based on whether its own content is
                                    // "VER".
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 52 shows Area52_Canvsa. Only Area_index 4 gets a companion here.
                case 52:
                    {
                        // This canvas becomes visible after every canvas was hidden at the start.
                        Area52_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // A single index, 4, gets the "_1_LED" companion. Every other
                                // index styles only the main button.
                                if (Area_index == 4)
                                {
                                    // For index 4 the companion name is the main button's Name
                                    // plus "_1_LED", and that Button must exist in the window.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // Only index 4 adds companion styling for gradient patterns,
                                // matching the solid branch.
                                if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    // The companion's direction follows its own content. For
                                    // example, content "VER" gives top-to-bottom even when the
                                    // main button's content is different.
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 6 shows Area6_Canvsa. Its companions belong to indices 1, 3 and 4, the
                // largest single-companion set among these layouts.
                case 6:
                    {
                        // Area6_Canvsa becomes the one visible canvas.
                        Area6_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // The three listed indices each style one companion. Worked
                                // example: Area_index 1, 3 or 4 runs the lookup, while Area_index
                                // 0 or 2 does not.
                                if ((Area_index == 3 || Area_index == 4 || Area_index == 1))
                                {
                                    // The companion must be a Button named with the main button's
                                    // Name plus "_1_LED". Otherwise the following line throws.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The index set 1, 3 and 4 is repeated for gradient patterns, so
                                // both pattern groups treat the same areas as having companions.
                                if ((Area_index == 3 || Area_index == 4 || Area_index == 1))
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    // The companion's own content decides which of the two shared
                                    // gradient brushes it receives.
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;

                // Layout 62 shows Area62_Canvsa. Indices 0 and 3 have companions here.
                case 62:
                    {
                        // Only this canvas becomes visible for layout 62.
                        Area62_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Area_index 0 or 3 triggers the companion lookup. Index 4, which
                                // has a companion in many other layouts, does not have one here.
                                if ((Area_index == 0 || Area_index == 3))
                                {
                                    // The companion name is derived from the main button's Name,
                                    // so the lookup depends on the markup naming both buttons
                                    // consistently.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The gradient branch uses the same pair, 0 and 3, as the solid
                                // branch.
                                if ((Area_index == 0 || Area_index == 3))
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    // The companion picks top-to-bottom when its content is "VER"
                                    // and left-to-right otherwise.
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;

                // Layout 63 shows Area63_Canvsa and styles only the main button. No index gets a
                // companion here.
                case 63:
                    {
                        // Area63_Canvsa becomes the only visible canvas.
                        Area63_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                // The solid border is applied to the main button only. This layout
                                // has no index check and no name lookup.
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                break;
                            case (int)Pattern_index.pattern_chase: //chase    
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);
                                // The main button's content selects the gradient direction. No
                                // companion follows it in this layout.
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;

                // Layout 65 shows Area65_Canvsa. Its companion indices are 4 and 5.
                case 65:
                    {
                        // Only this canvas is made visible for layout 65.
                        Area65_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Area_index 4 or 5 adds a companion lookup. Index 3, for example,
                                // styles only its main button here.
                                if ((Area_index == 4 || Area_index == 5))
                                {
                                    // The companion is found by the main button's Name plus
                                    // "_1_LED". The cast fails if the element found is not a
                                    // Button.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The same two indices, written here in the order 5 then 4,
                                // control gradient styling of the companion. The order does not
                                // change the result.
                                if ((Area_index == 5 || Area_index == 4))
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    // The companion's direction depends on whether its own content
                                    // equals "VER".
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 7 shows Area7_Canvsa. Only Area_index 0 gets a companion.
                case 7:
                    {
                        // Area7_Canvsa becomes the single visible canvas.
                        Area7_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Only index 0 has a companion here. Every other index styles its
                                // main button alone.
                                if (Area_index == 0)
                                {
                                    // The lookup key is the main button's Name plus "_1_LED". A
                                    // Button with that name must exist, or the next line throws.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient types the companion check again applies only to
                                // index 0.
                                if (Area_index == 0)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    // Here the companion always gets the top-to-bottom brush,
                                    // whatever its content text, unlike the layouts that test the
                                    // companion's content. Example: companion content "X" still
                                    // gets top-to-bottom, while the main button with content "X"
                                    // gets left-to-right.
                                    temp_button.BorderBrush = (TempLinearGradientBrush1);
                                    // The companion's Tag is set once with the same pattern type
                                    // as the main button.
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 71 shows Area71_Canvsa. Indices 3, 4 and 8 each get a companion.
                case 71:
                    {
                        // This canvas becomes visible after all canvases were hidden.
                        Area71_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Worked example: Area_index 8 runs the "_1_LED" lookup here,
                                // while index 5 does not. Area_But_Array and Area_info must
                                // therefore hold at least nine entries for index 8 to be
                                // reachable.
                                if ((Area_index == 3 || Area_index == 4 || Area_index == 8))
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The gradient branch repeats the 3, 4 and 8 set, so the same
                                // areas get companion styling in both pattern groups.
                                if ((Area_index == 3 || Area_index == 4 || Area_index == 8))
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    // The companion chooses its own direction from its content,
                                    // independently of the main button.
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    // The companion's Tag is set once here, using the same pattern
                                    // type as the main button.
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 8 shows Area8_Canvsa. As in layout 7, only Area_index 0 has a companion.
                case 8:
                    {
                        // Area8_Canvsa is the one canvas left visible.
                        Area8_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Only index 0 runs the companion lookup in this layout.
                                if (Area_index == 0)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns the companion is again limited to index 0.
                                if (Area_index == 0)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    // The companion always receives the top-to-bottom brush. Its
                                    // content is not checked, so its direction can differ from the
                                    // main button's.
                                    temp_button.BorderBrush = ( TempLinearGradientBrush1);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 61 shows Area61_Canvsa. Indices 3 and 4 each get a companion, through two
                // separate branches.
                case 61:
                    {
                        // Only Area61_Canvsa is made visible here.
                        Area61_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Index 3 and index 4 are handled by separate branches with the
                                // same body. The result is the same as a single test for 3 or 4.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    // For index 4 the companion is found by the same naming rule
                                    // as for index 3: main Name plus "_1_LED".
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The gradient branch handles indices 3 and 4 separately, but both
                                // end with the same companion styling.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    // For index 4 the companion also picks its direction from its
                                    // own content.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 41 shows Area41_Canvsa. Indices 3 and 4 get companions, each in its own
                // branch.
                case 41:
                    {
                        // This canvas becomes the one visible canvas.
                        Area41_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Index 3 is tested first and index 4 second. Because an index has
                                // only one value, at most one branch runs.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    // The index 4 companion must be a Button registered under the
                                    // main button's Name plus "_1_LED".
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The gradient styling of companions mirrors the solid branch:
                                // index 3 first, then index 4.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    // The index 4 companion gets the top-to-bottom brush only when
                                    // its own content is "VER".
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 42 shows Area42_Canvsa. Indices 3 and 4 get companions.
                case 42:
                    {
                        // Area42_Canvsa becomes the single visible canvas.
                        Area42_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;

                                // The solid border has already been set on the main button. For
                                // index 3 or 4 it is then copied to the "_1_LED" companion.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    // For index 4 the lookup depends on the main button's Name, so
                                    // both buttons must be named consistently in the markup.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns the companion branches cover the same
                                // indices, 3 and 4.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    // The index 4 companion's direction is chosen from its own
                                    // content.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 101 shows Area101_Canvsa. Indices 8 and 4 get companions.
                case 101:
                    {
                        // Only this canvas is made visible for layout 101.
                        Area101_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Worked example: Area_index 8 or 4 adds the companion, while
                                // index 3, which has one in many other layouts, does not here.
                                if ((Area_index == 8 || Area_index == 4))
                                {
                                    // The lookup uses the main button's Name plus "_1_LED". A
                                    // missing element makes the next line throw.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The gradient branch uses the same pair, 8 and 4, for companion
                                // styling.
                                if ((Area_index == 8 || Area_index == 4))
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    // The companion chooses top-to-bottom or left-to-right from
                                    // its own content.
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 81 shows Area81_Canvsa. Only Area_index 0 gets a companion, as in layouts
                // 7 and 8.
                case 81:
                    {
                        // Area81_Canvsa becomes the visible canvas.
                        Area81_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Index 0 is the only index that styles a companion in this
                                // layout.
                                if (Area_index == 0)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // The companion is again limited to index 0 for gradient patterns.
                                if (Area_index == 0)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    // The companion always gets the top-to-bottom brush here,
                                    // without checking its content.
                                    temp_button.BorderBrush = (TempLinearGradientBrush1);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 94 shows Area94_Canvsa. Indices 3 and 4 get companions.
                case 94:
                    {
                        // This canvas becomes the only visible area canvas.
                        Area94_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Index 3 or 4 adds a companion lookup. Other indices style only
                                // the main button.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    // For index 4 the companion is found with the same naming rule
                                    // as for index 3.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns the index 3 and index 4 branches match the
                                // solid branch above.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    // The index 4 companion's direction is taken from its own
                                    // content.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 941 shows Area941_Canvsa. Indices 3 and 4 get companions.
                case 941:
                    {
                        // Area941_Canvsa becomes the single visible canvas.
                        Area941_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // For index 3 or 4 the companion receives the same solid brush and
                                // the same Tag as the main button.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns each companion chooses between the two
                                // brushes built above, based on its own content.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 95 shows Area95_Canvsa. Indices 3 and 4 get companions.
                case 95:
                    {
                        // This is the one canvas made visible for layout 95.
                        Area95_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Only indices 3 and 4 trigger the "_1_LED" lookup in this layout.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns the companion of index 3 or 4 reuses the
                                // main button's brush pair but chooses its own direction.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 951 shows Area951_Canvsa. Indices 3 and 4 get companions.
                case 951:
                    {
                        // Area951_Canvsa becomes the visible canvas.
                        Area951_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // For index 3 or 4 the companion gets the solid brush and the
                                // pattern image.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // In the gradient group, the companion of index 3 or 4 follows its
                                // own content for direction.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 96 shows Area96_Canvsa. Index 0 styles two companions, "_1_LED" and
                // "_2_LED", and index 4 styles one.
                case 96:
                    {
                        // Only Area96_Canvsa is made visible for layout 96.
                        Area96_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Index 0 is the only case in this method that styles two
                                // companions. For a main button named "B0", both "B0_1_LED" and
                                // "B0_2_LED" must exist as Buttons.
                                if (Area_index == 0)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                                    // The second companion is looked up after the first is fully
                                    // styled. A missing "_2_LED" button throws after the "_1_LED"
                                    // button has already changed.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_2_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    // For index 4 only the "_1_LED" companion is styled.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns index 0 again styles both companions, each
                                // choosing its own direction.
                                if (Area_index == 0)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                                    // temp_button is reassigned to the second companion, so the
                                    // first companion's styling is finished before this lookup.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_2_LED");

                                    // The "_2_LED" button's direction comes from its own content.
                                    // It can therefore differ from both the main button and the
                                    // "_1_LED" button.
                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    // For index 4 in the gradient group a single companion is
                                    // styled, by its own content.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 97 shows Area97_Canvsa. Indices 3 and 4 get companions.
                case 97:
                    {
                        // Area97_Canvsa becomes the one visible canvas.
                        Area97_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // For index 3 or 4 the "_1_LED" companion gets the same solid
                                // border and image as the main button.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns the companion of index 3 or 4 chooses its
                                // direction from its own content.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 971 shows Area971_Canvsa. Indices 3 and 4 get companions.
                case 971:
                    {
                        // This canvas becomes the single visible canvas.
                        Area971_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Index 3 or 4 adds the companion lookup. Every other index styles
                                // only its main button.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // Each companion in the gradient group chooses between the shared
                                // horizontal and vertical brushes built above.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 98 shows Area98_Canvsa. Indices 3 and 4 get companions.
                case 98:
                    {
                        // Only Area98_Canvsa is made visible here.
                        Area98_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // For index 3 or 4 the companion receives the solid border and the
                                // pattern image.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns the index 3 and index 4 companions choose
                                // their direction from their own content.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 981 shows Area981_Canvsa. Indices 3, 4 and 0 each get a "_1_LED"
                // companion.
                case 981:
                    {
                        // Area981_Canvsa becomes the visible canvas.
                        Area981_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // Three separate branches cover indices 3, 4 and 0. They are
                                // tested in that order, and at most one runs.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 0)
                                {
                                    // Index 0 also has a companion in this layout. For example, a
                                    // main button named "B0" needs a Button named "B0_1_LED".
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns the same three indices style a companion,
                                // in the same order as the solid branch.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 0)
                                {
                                    // Unlike layouts 7, 8 and 81, the index 0 companion here takes
                                    // its direction from its own content.
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 99 shows Area99_Canvsa. Indices 3 and 4 get companions.
                case 99:
                    {
                        // This canvas becomes the one visible canvas.
                        Area99_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // For index 3 or 4 the companion is styled with the same solid
                                // brush and image as the main button.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns the companion of index 3 or 4 chooses its
                                // own direction.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 991 shows Area991_Canvsa and styles only the main button, with no
                // companion for any index.
                case 991:
                    {
                        // Area991_Canvsa becomes the single visible canvas.
                        Area991_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                // Solid patterns set only the main button's border in this layout.
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);
                                // The main button's content alone selects the gradient direction.
                                // No companion is looked up.
                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 942 shows Area942_Canvsa. Indices 3 and 4 get companions.
                case 942:
                    {
                        // Only this canvas is made visible for layout 942.
                        Area942_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // For index 3 or 4 the companion receives the solid brush and the
                                // pattern image.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns each companion of index 3 or 4 chooses its
                                // direction from its own content.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
                // Layout 943 shows Area943_Canvsa. Indices 3 and 4 get companions.
                case 943:
                    {
                        // Area943_Canvsa becomes the single visible canvas.
                        Area943_Canvsa.Visibility = Visibility.Visible;
                        Area_But_Array[Area_index].Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");

                        switch (Area_info[Area_index].Pattern_info.Type)
                        {
                            case (int)Pattern_index.pattern_all_on://all on
                            case (int)Pattern_index.pattern_breathing://Breathing
                            case (int)Pattern_index.pattern_Color_cycle://Color Cycle
                            case (int)Pattern_index.pattern_Double_flash://Double flash
                            case (int)Pattern_index.pattern_flash://Flash
                            case (int)Pattern_index.pattern_rainbow://Rainbow
                            case (int)Pattern_index.pattern_single://Single
                            case (int)Pattern_index.pattern_meteor://Meteor
                            case (int)Pattern_index.pattern_sky_star://Sky Star
                            case (int)Pattern_index.pattern_running://Running
                            case (int)Pattern_index.pattern_spring://Spring
                            case (int)Pattern_index.pattern_clockwise://clockwise
                                Area_But_Array[Area_index].BorderBrush = Area_info[Area_index].Pattern_info.Bg_Brush_Solid;
                                // For index 3 or 4 the "_1_LED" companion gets the same solid
                                // border and image as the main button.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");
                                    temp_button.BorderBrush = (Area_info[Area_index].Pattern_info.Bg_Brush_Solid);
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            case (int)Pattern_index.pattern_chase: //chase
                            case (int)Pattern_index.pattern_deter://deter
                            case (int)Pattern_index.pattern_meteor_conti://Meteor_conti
                                TempLinearGradientBrush = new LinearGradientBrush();
                                TempLinearGradientBrush1 = new LinearGradientBrush();
                                TempLinearGradientBrush.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush.StartPoint = new Point(0, 0.5);
                                TempLinearGradientBrush.EndPoint = new Point(1, 0.5);
                                TempLinearGradientBrush1.GradientStops = (Area_info[Area_index].Pattern_info.Bg_Brush_Linear).GradientStops;
                                TempLinearGradientBrush1.StartPoint = new Point(0.5, 0);
                                TempLinearGradientBrush1.EndPoint = new Point(0.5, 1);

                                if (Area_But_Array[Area_index].Content.ToString().CompareTo("VER") == 0)
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush1;
                                else
                                    Area_But_Array[Area_index].BorderBrush = TempLinearGradientBrush;

                                // For gradient patterns the companion of index 3 or 4 chooses
                                // between the two new brushes based on its own content.
                                if (Area_index == 3)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                else if (Area_index == 4)
                                {
                                    temp_button = (Button)this.FindName(Area_But_Array[Area_index].Name + "_1_LED");

                                    if (temp_button.Content.ToString().CompareTo("VER") == 0)
                                        temp_button.BorderBrush = TempLinearGradientBrush1;
                                    else
                                        temp_button.BorderBrush = TempLinearGradientBrush;

                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                    temp_button.Tag = Get_But_image(Area_info[Area_index].Pattern_info.Type, "SelLedV2");
                                }
                                break;
                            // OFF and unknown types leave both the main button's border and any
                            // companion unchanged in this last layout.
                            case (int)Pattern_index.pattern_off://OFF
                            default:
                                break;
                        }
                    }
                    break;
            }
        }





    }
}
