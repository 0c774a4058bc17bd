/*
 * Drives a WPF combo box of lighting patterns and reports the picked entry to the host.
 * Show_Pattern() fills two lists that share one index, Pattern_Items and the box's own Items, from
 * Get_Default_Pattern_Comb. That method builds each entry with a Type number, a solid and a
 * gradient brush, a styled ComboBoxItem whose caption comes from the language lookup, and a
 * But_Args value derived from one of the brushes. Any change of selection, whether a click or a
 * SelectedIndex assignment, runs Pat_Comb_SelectionChanged, which paints the closed box, records
 * Current_Pattern and raises On_Pattern_Change. The other Show_Pattern overloads and
 * Set_Pattern_Apply swap entries in place, so they depend on both lists already existing and
 * staying aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Microsoft.Win32;
using System.ComponentModel.Design;
using System.Security.Cryptography;
using System.Windows.Threading;

namespace CalbeVex
{
    using static CommUI;

    public partial class Pattern_Comb : UserControl
    {
        /// <summary>
        /// Signature of On_Pattern_Change. The argument is the Pattern_Items entry at the newly
        /// selected index, so a subscriber gets the entry's Type, brushes and But_Args together
        /// rather than a bare index.
        /// </summary>
        public delegate void MyPersonalizedUCEventHandler(Pattern_Comb_Item sampleParam);
        /// <summary>
        /// The invocation is null-checked, so the control works with no subscriber. The event is
        /// raised only from the selection handler, and only when the new index is not -1.
        /// </summary>
        public event MyPersonalizedUCEventHandler On_Pattern_Change;

        /// <summary>
        /// Pass-through to the inner box, with no range check of its own. Setting a different index
        /// runs the selection handler and so reaches On_Pattern_Change. Setting -1 clears the
        /// selection, and the handler skips that case.
        /// </summary>
        public int SelectedIndex
        {
            get { return Pat_Comb.SelectedIndex; }
            set { Pat_Comb.SelectedIndex = value; }
        }
        /// <summary>
        /// The entry last painted as selected. The selection handler writes it, and so does
        /// Set_Pattern_Apply when it replaces the selected entry. It is not assigned until the
        /// first selection with a valid index.
        /// </summary>
        public Pattern_Comb_Item Current_Pattern;
        /// <summary>
        /// Aligned by index with Pat_Comb.Items, so entry i holds the data behind row i. Every
        /// method here reads one list at a position taken from the other. Code that adds, removes
        /// or reorders rows in one list must do the same in the other. The list is not built until
        /// Show_Pattern() runs, and the other public methods rely on it being there.
        /// </summary>
        public List<Pattern_Comb_Item> Pattern_Items;
        /// <summary>
        /// Source of caption text. A host may assign its own instance before the list is built.
        /// Otherwise Set_Lang or Get_Pattern_Desp creates a default Lang the first time one is
        /// needed.
        /// </summary>
        public Lang Lang_Obj;
        /// <summary>
        /// Passed as the third argument of Get_Color_Sceenes_class_From_Brush for some gradient
        /// entries. Many other entries pass a literal 10 or 0 there instead, so changing this field
        /// affects only the entries that name it.
        /// </summary>
        private int Default_Duration = 10;
        private int Default_Interval = 10;
        public Pattern_Comb()
        {
            // Loads the control's markup, which creates Pat_Comb. The box starts empty and
            // Pattern_Items is still unset, so Show_Pattern() has to run before selections or
            // lookups by Type can work.
            InitializeComponent();
        }
        /// <summary>
        /// Creates a Lang only when none is present. A Lang_Obj the host assigned earlier is kept,
        /// and repeated calls do nothing.
        /// </summary>
        public void Set_Lang()
        {
            if (Lang_Obj == null)
            {
                Lang_Obj = new Lang();
            }
        }
        /// <summary>
        /// Turns a resource key into caption text. An empty result, or any exception from creating
        /// Lang or from the lookup, falls back to the key itself. A missing translation therefore
        /// shows the raw key, for example "Pattern_Still", instead of a blank row.
        /// </summary>
        private string Get_Pattern_Desp(string Key)
        {
            string tmp = "";
            try
            {
                // Lazy creation here means building the default list works even when Set_Lang was
                // never called.
                if (Lang_Obj == null)
                {
                    Lang_Obj = new Lang();
                }
                tmp = Lang_Obj.Get_Lang_Resource(Key);
                // If Get_Lang_Resource returns null, reading Length throws, and the catch below
                // falls back to Key as well.
                if (tmp.Length == 0)
                {
                    tmp = Key;
                }
            }
            catch
            {
                tmp = Key;
            }
            return tmp;
        }
        /***************************************************
         *                Public Section
*************************************************/
        public void Set_Pattern_Apply(Pattern_Comb_Item Sel_Pattern_Comb_Item)
        {
            // Updates the first entry whose Type equals the argument's. If no entry matches, the
            // method returns without any change. It needs Pattern_Items from Show_Pattern(), and
            // row i of Pat_Comb must be a ComboBoxItem for the casts below. The default list holds
            // LIGHTING_PATTERN_FLASH twice, so an update for that Type always lands on the earlier
            // of the two rows.
            for (int i = 0; i < Pattern_Items.Count; i++)
            {
                if (Pattern_Items[i].Type == Sel_Pattern_Comb_Item.Type)
                {
                    // The caller's object is stored as-is, so later selection events hand that
                    // same instance to the host. The existing ComboBoxItem keeps its place and
                    // only its text and background are copied. Nothing is removed or inserted and
                    // On_Pattern_Change is not raised; when this entry is the selected one,
                    // Current_Pattern and the closed box's background follow it.
                    Pattern_Items[i] = Sel_Pattern_Comb_Item;
                    ((ComboBoxItem)(Pat_Comb.Items[i])).Content = Pattern_Items[i].Sel_Item.Content;
                    ((ComboBoxItem)(Pat_Comb.Items[i])).Background = Pattern_Items[i].Sel_Item.Background;
                    if (i == Pat_Comb.SelectedIndex)
                    {
                        Current_Pattern = Pattern_Items[i];
                        // This uses the same brush rule as Pat_Comb_SelectionChanged: a gradient
                        // for V2_LIGHTING_PATTERN_COMMON and LIGHTING_PATTERN_SCENES, and the
                        // solid brush for every other Type. Change both places together when a
                        // Type should show a gradient in the closed box.
                        Pat_Comb.Background = (Pattern_Items[i].Type == (int)Pattern.V2_LIGHTING_PATTERN_COMMON || Pattern_Items[i].Type == (int)Pattern.LIGHTING_PATTERN_SCENES) ? Pattern_Items[i].Bg_Brush_Linear : Pattern_Items[i].Bg_Brush_Solid;
                    }
                    // Returning at the first match leaves any later entries with the same Type
                    // untouched.
                    return;
                }
            }

        }
        /// <summary>
        /// Puts the caller's entry in place of the first entry with the same Type, then selects
        /// that row. The caller's own ComboBoxItem replaces the row object itself, whereas
        /// Set_Pattern_Apply only copies text and background. Because the selection moves, the
        /// handler runs whenever the index differs from the current one.
        /// </summary>
        public void Show_Pattern(Pattern_Comb_Item Sel_Pattern_Comb_Item)
        {
            // Stays -1 when no Type matches, so the last line clears the selection. The handler
            // skips index -1, so no event is raised and Current_Pattern keeps its earlier value.
            int Ind = -1;
            for (int i = 0; i < Pattern_Items.Count; i++)
            {
                if (Pattern_Items[i].Type == Sel_Pattern_Comb_Item.Type)
                {
                    Pattern_Items[i] = Sel_Pattern_Comb_Item;
                    // Writing the row at the same index keeps Pat_Comb.Items and Pattern_Items
                    // describing the same entry at position i.
                    Pat_Comb.Items[i] = Pattern_Items[i].Sel_Item;
                    Ind = i;
                    break;
                }
            }
            Pat_Comb.SelectedIndex = Ind;
        }

        /// <summary>
        /// Resets to their default form the entries whose caption equals Pattern_Content, and
        /// selects the match. The whole default list is rebuilt just to compare captions, so each
        /// call creates new brushes, rows and But_Args and reads the default color again. Both
        /// lists must already hold at least as many rows as the defaults, which Show_Pattern()
        /// provides.
        /// </summary>
        public void Show_Pattern(string Pattern_Content)
        {
            List<Pattern_Comb_Item> tmp_Pattern_Items = new List<Pattern_Comb_Item>(Get_Default_Pattern_Comb());
            // There is no break: every entry with matching text is reset and selected in turn, so
            // the last match stays selected. Several entries share a caption key. For example,
            // "Default" is used by LIGHTING_PATTERN_COLOR_CYCLE and
            // LIGHTING_PATTERN_COLOR_CYCLE_16b, so passing that text resets both rows and leaves
            // the later one selected.
            for (int i = 0; i < tmp_Pattern_Items.Count; i++)
            {
                // CompareTo compares using the current culture, and 0 means the strings rank as
                // equal. When no caption matches, no row is touched and the selection stays as it
                // was.
                if (tmp_Pattern_Items[i].Sel_Item.Content.ToString().CompareTo(Pattern_Content) == 0)
                {
                    Pat_Comb.Items[i] = tmp_Pattern_Items[i].Sel_Item;
                    Pattern_Items[i] = tmp_Pattern_Items[i];
                    // Each change of index here runs the handler. With several matches, one call
                    // can therefore raise On_Pattern_Change more than once.
                    Pat_Comb.SelectedIndex = i;
                }
            }
        }

        /// <summary>
        /// Builds the control from scratch, and the other public methods depend on it. Rows are
        /// added in the same order as the new Pattern_Items, so index i names the same entry in
        /// both lists. Calling it again discards any entries swapped in earlier by
        /// Set_Pattern_Apply or the other overloads.
        /// </summary>
        public void Show_Pattern()
        {
            // Clearing leaves no selection. If the handler runs with index -1 at this point, it
            // does nothing.
            Pat_Comb.Items.Clear();
            Pattern_Items = new List<Pattern_Comb_Item>(Get_Default_Pattern_Comb());
            foreach (var _Pattern_Comb_Item in Pattern_Items)
            {
                Pat_Comb.Items.Add(_Pattern_Comb_Item.Sel_Item);
            }
            // Row 0 is the LIGHTING_PATTERN_AUTO entry, the first one added. Selecting it runs the
            // handler, which sets Current_Pattern and raises On_Pattern_Change for that entry.
            Pat_Comb.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns a new list on every call and caches nothing. Each entry gets a Type cast from
        /// Pattern, the "CmbxItmStyle" row style, a caption from Get_Pattern_Desp, and But_Args
        /// built from either its gradient or its solid brush. FindResource throws if the style key
        /// cannot be found. The order entries are added here becomes the row order in the box.
        /// </summary>
        public List<Pattern_Comb_Item> Get_Default_Pattern_Comb()
        {
            // Read once per call and shared by every entry that uses the default color. A change
            // to that setting appears only in lists built afterwards.
            Color defaultColor = Int_To_Color((uint)Get_Default_Color_from_Appcenter());
            // This local list shadows the field of the same name. The method fills only the local
            // list and never touches the field, leaving the assignment to its callers.
            List<Pattern_Comb_Item> Pattern_Items = new List<Pattern_Comb_Item>();
            Pattern_Comb_Item tmp;
            // Holds the spacing between gradient offsets. Every block that uses it sets it first,
            // so no value leaks from one entry to the next.
            double Point = 1;
#region 16Bit 
            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_AUTO;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            // Spreads the colors evenly from 0 to 1 in reverse array order. The loop gives
            // mColors[i] the offset Point*(Length-1-i), so the last element sits at 0 and
            // mColors[0] at 1. With eight colors, Point is 1/7 and mColors[6] lands at 1/7 ≈
            // 0.143. Most gradient entries below repeat this spread.
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Auto");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear,3, Default_Duration, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_STILL_C;
            // Single-color entries use the default color for both the row background and But_Args,
            // through the overload of Get_Color_Sceenes_class_From_Brush that takes only the
            // brush.
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Still");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_BREATH;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            // Two stops, at 0.5 and 1.0 (Point*1 and Point*2): the default color, then a fixed
            // color. No StartPoint or EndPoint is set for this gradient, unlike the entries above.
            // The row shows the solid brush, and only But_Args is built from the gradient.
            Point = 0.5;
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(defaultColor, Point * 1));
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(0xff505050), Point * 2));
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Breath");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, Default_Duration, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_COLOR_CYCLE;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            // The row shows Bg_Brush_Solid, whose color this block never sets, while But_Args
            // comes from the gradient built just above. LIGHTING_PATTERN_WAVE2,
            // LIGHTING_PATTERN_COLOR_CYCLE_16b and PatternType_Wave_16b follow the same split.
            tmp.Sel_Item.Background = (System.Windows.Media.Brush)tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Default");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, Default_Duration, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_FLASH;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Flash");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_SCENES;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Scenes");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, Default_Duration, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_OFF;
            // Black is used for both the row and But_Args, so this entry carries no default color.
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Off");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_DFLASH;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Dflash");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);




            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_Wave;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Wave");
            // After the brush this call passes four numbers, where most gradient entries pass
            // three. Match the argument count when copying a block to add an entry.
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 1, 0, 0,0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_Star;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Star");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_Metro;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Metro");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_Shaking;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Shaking");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_Explode;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Explode");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_Recover;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Recover");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_DMeteor;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_DMeteor");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_ColorStack;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            // Gradient entries that also set a black solid brush, like this one, show the gradient
            // in the drop-down row but a black closed box once selected. That is because the
            // handler paints every Type except two with the solid brush.
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_ColorStack");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_Colorrain;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Colorrain");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_ColorStack_PC;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            // Shares its caption key with PatternType_Digital_ColorStack, so the two rows read
            // alike and only Type tells them apart. Show_Pattern(string) with that caption resets
            // both and ends on this later row.
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_ColorStack");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_Colorrain_PC;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Colorrain");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_DDR1;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_DDR1");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_DDR2;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_DDR2");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_DDR3;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_DDR3");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_DDR4;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_DDR4");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_DDR5;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_DDR5");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Digital_Wave_D;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            // Shares its caption with PatternType_Digital_Wave. Only Type separates the two
            // entries.
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Wave");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_VGA_CLAWS;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_CLAWS");
            // The last argument is the number of stops just added. It equals mColors.Length,
            // because the loop adds one stop per color.
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, tmp.Bg_Brush_Linear.GradientStops.Count);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_VGA_COLOR_SHIFT;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_COLOR_SHIFT");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 0, 1, tmp.Bg_Brush_Linear.GradientStops.Count);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_VGA_COOL_CYCLE;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            // Same even spread as the mColors entries, but over mColors4. The last argument is a
            // fixed 8 rather than the stop count.
            Point = 1.0 / (mColors4.Length - 1);
            for (int i = mColors4.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors4[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors4.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_COOL_CYCLE");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 8);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_VGA_GRADIENT;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 0.5;
            // A single stop at 0.5. A gradient with one stop paints its whole width in that color.
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors3[0]), Point * 1));
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_GRADIENT");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 0, 1, 11);
            // Bg_Brush_Linear is replaced only after But_Args was built from the one-stop
            // gradient, so moving this line up would change what But_Args is built from. The row's
            // Background still holds the earlier brush object, while a later paint that reads
            // Bg_Brush_Linear gets the resource. FindResource throws if the key is missing, and
            // the as-cast yields null if the resource is not a LinearGradientBrush.
            tmp.Bg_Brush_Linear = FindResource("VGA_Default_LColor0") as LinearGradientBrush;
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_VGA_RAINBOW_LOOP;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_RAINBOW_LOOP");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_VGA_THREE_COLOR_CYCLING;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 0.5;
            // Three stops at 0, 0.5 and 1.0 (Point times 0, 1 and 2), taking the first three
            // mColors_AIO colors from left to right.
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[0]), Point * (0)));
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[1]), Point * (1)));
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[2]), Point * (2)));
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_THREE_COLOR_CYCLING");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 0, 1, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_VGA_WAVE;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_WAVE");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 0, 1, 0);

            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Monitor_0;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Monitor_0");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);

            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Monitor_1;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Monitor_1");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);

            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Monitor_2;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Monitor_2");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);

            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_BEAT;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Beat");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Keyboard1;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            // The solid color is assigned twice, and the later mColors[7] value is the one kept.
            // This block never assigns Sel_Item.Background, so the row shows whatever its style
            // supplies. The gradient also gets no StartPoint or EndPoint.
            tmp.Bg_Brush_Solid.Color = Int_To_Color(mColors[7]);
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Keyboard1");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 1, 0, 1);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Keyboard2;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_Keyboard2");
            // Same trailing numbers as PatternType_Keyboard1, but But_Args is built from the solid
            // brush instead of a gradient.
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid, 0, 1, 0, 1);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_VGA_RADIATE_16b;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            // Built like PatternType_Keyboard1: the second solid color wins, the row background
            // comes from the style alone, and the caption key lacks the _16b suffix of its Type.
            tmp.Bg_Brush_Solid.Color = Int_To_Color(mColors[7]);
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_RADIATE");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 1, 0, 1);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Other;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Other");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_WAVE2;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Wave2");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, Default_Duration, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_VGA_THREE_COLOR_CYCLING_16b;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 0.5;
            // Stops at 0, 0.5 and 1.0 from mColors[3], [2] and [1]. The caption matches
            // PatternType_VGA_THREE_COLOR_CYCLING, whose stops come from mColors_AIO instead.
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors[3]), Point * (0)));
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors[2]), Point * (1)));
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors[1]), Point * (2)));
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_THREE_COLOR_CYCLING");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, Default_Duration, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.GRADIENT_16b;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 0.5;
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors3[0]), Point * 1));
            // The first stop sits at 0.5, so the left half shows that stop's color unblended
            // before it fades to white at 1.0.
            tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.White, Point * 2));
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_GRADIENT");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, Default_Duration, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_VGA_GRADIENT_16b;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            // The caption key is the color-shift one, so this row reads the same as
            // PatternType_VGA_COLOR_SHIFT even though its Type and But_Args differ.
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_VGA_COLOR_SHIFT");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, Default_Duration, 8);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Wave;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Wave1");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, Default_Duration, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PatternType_Wave_CTL_8b;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Wave2");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, Default_Duration, 0);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            tmp.Type = (int)Pattern.PACMAN_BITMAP;
            tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
            tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
            tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
            Point = 1.0 / (mColors.Length - 1);
            for (int i = mColors.Length - 1; i >= 0; i--)
            {
                uint mColorsL = mColors[i];
                tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
            }
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
            tmp.Sel_Item.Content = Get_Pattern_Desp("PatternType_PACMAN");
            // Passes the stop count as the last of five numbers. Because the loop adds one stop
            // per color, that count is mColors.Length.
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, Default_Duration, 1, tmp.Bg_Brush_Linear.GradientStops.Count);
            Pattern_Items.Add(tmp);

            tmp = new Pattern_Comb_Item();
            // A second entry with Type LIGHTING_PATTERN_FLASH, built like the earlier one. Lookups
            // by Type stop at the earlier row, so this one is reached only by index or through
            // Show_Pattern(string), which resets both rows and selects this one.
            tmp.Type = (int)Pattern.LIGHTING_PATTERN_FLASH;
            tmp.Bg_Brush_Solid.Color = defaultColor;
            tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
            tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
            tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Flash");
            tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);
            Pattern_Items.Add(tmp);
#endregion
#region 15Bit
                    #region SPIN
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.SPIN;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
                    Point = 0.5;
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[0]), Point * (0)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[1]), Point * (1)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[2]), Point * (2)));
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("SPIN");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);

                    Pattern_Items.Add(tmp);
                    #endregion
                    #region SWITCH
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.SWITCH;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
                    Point = 0.5;
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[0]), Point * (0)));
                    // Point*2 places the second stop at 1.0, so the two colors blend across the
                    // full width with no middle stop.
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[1]), Point * (2)));
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("SWITCH");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 0, 1, tmp.Bg_Brush_Linear.GradientStops.Count);

                    Pattern_Items.Add(tmp);
                    #endregion
                    #region DAZZLE
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.DAZZLE;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
                    // Same reversed even spread as the mColors entries, applied to mColors5.
                    Point = 1.0 / (mColors5.Length - 1);
                    for (int i = mColors5.Length - 1; i >= 0; i--)
                    {
                        uint mColorsL = mColors5[i];
                        tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors5.Length - 1 - i)));
                    }
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("DAZZLE");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 0, 1, tmp.Bg_Brush_Linear.GradientStops.Count);

                    Pattern_Items.Add(tmp);
                    #endregion
                    #region 7cycle
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.OVER;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
                    Point = 1.0 / (mColors.Length - 1);
                    for (int i = mColors.Length - 1; i >= 0; i--)
                    {
                        uint mColorsL = mColors[i];
                        tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
                    }
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    // If the language lookup has no text for this key, the row shows the key
                    // itself, spaces included.
                    tmp.Sel_Item.Content = Get_Pattern_Desp("7 Color Cycle");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
                    
                    Pattern_Items.Add(tmp);
                    #endregion
                    #region 2cycle
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.CYCLE_2cr;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
                    // With Point at 1, the stops sit at 0 and 1: mColors[7] on the left, blending
                    // into mColors[2] on the right.
                    Point = 1;
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors[7]), Point * (0)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors[2]), Point * (1)));
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("2 Color Cycle");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
                    
                    Pattern_Items.Add(tmp);
                    #endregion

                    #region 3cycle
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.CYCLE_3cr;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
                    Point = 0.5;
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors[3]), Point * (0)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors[2]), Point * (1)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors[1]), Point * (2)));
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("3 Color Cycle");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 0, 10, 0);
                    
                    Pattern_Items.Add(tmp);
                    #endregion
                    #region LEGO
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.LEGO;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
                    Point = 0.5;
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[0]), Point * (0)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[1]), Point * (1)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[2]), Point * (2)));
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("LEGO");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 0, 1, tmp.Bg_Brush_Linear.GradientStops.Count);

                    Pattern_Items.Add(tmp);
                    #endregion
                    #region LEGO_8b
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.LEGO_8b;
                    tmp.Bg_Brush_Solid.Color = Int_To_Color(mColors_AIO[0]);
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
                    // Reuses the LEGO caption, so it reads like the LEGO row while carrying a
                    // solid brush and a different Type.
                    tmp.Sel_Item.Content = Get_Pattern_Desp("LEGO");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Solid);

                    Pattern_Items.Add(tmp);
                    #endregion
                    #region Aurora
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.AURORA;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    tmp.Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
                    Point = 0.5;
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[0]), Point * (0)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[1]), Point * (1)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[2]), Point * (2)));
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("AORURA");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 0, 1, tmp.Bg_Brush_Linear.GradientStops.Count);

                    Pattern_Items.Add(tmp);
                    #endregion
                    #region CPU Temperature
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.CPU_TEMP_A;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    Point = 1.0 / (mColors.Length - 1);
                    for (int i = mColors.Length - 1; i >= 0; i--)
                    {
                        uint mColorsL = mColors[i];
                        tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
                    }
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("CPU TEMP A");
                    // The solid brush is left unset in this and the next two entries. The closed
                    // box therefore shows that unset solid brush while the row shows the gradient.
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 10, 0);

                    Pattern_Items.Add(tmp);

                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.CPU_TEMP_B;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    Point = 0.5;
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[0]), Point * (0)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[1]), Point * (1)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[2]), Point * (2)));
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("CPU TEMP B");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 10, 0);
                   
                    Pattern_Items.Add(tmp);

                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.COUNTER_CLOCK_WISE;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    Point = 0.5;
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[0]), Point * (0)));
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColors_AIO[1]), Point * (1)));
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Linear;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("COUNTER CLOCK WISE");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, 10, 0);
                    
                    Pattern_Items.Add(tmp);
                    #endregion

                    #region Default
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.LIGHTING_PATTERN_COLOR_CYCLE_16b;
                    tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                    Point = 1.0 / (mColors.Length - 1);
                    for (int i = mColors.Length - 1; i >= 0; i--)
                    {
                        uint mColorsL = mColors[i];
                        tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
                    }
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    tmp.Sel_Item.Background = (System.Windows.Media.Brush)tmp.Bg_Brush_Solid;
                    // Repeats the LIGHTING_PATTERN_COLOR_CYCLE block under a different Type,
                    // including the shared "Default" caption.
                    tmp.Sel_Item.Content = Get_Pattern_Desp("Default");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, Default_Duration, 0);

                    Pattern_Items.Add(tmp);
                    #endregion
                    #region PatternType_Wave_16b
                    tmp = new Pattern_Comb_Item();
                    tmp.Type = (int)Pattern.PatternType_Wave_16b;
                tmp.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                    tmp.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                Point = 1.0 / (mColors.Length - 1);
                for (int i = mColors.Length - 1; i >= 0; i--)
                    {
                        uint mColorsL = mColors[i];
                    tmp.Bg_Brush_Linear.GradientStops.Add(new GradientStop(Int_To_Color(mColorsL), Point * (mColors.Length - 1 - i)));
                    }
                    tmp.Sel_Item.Style = (System.Windows.Style)this.FindResource("CmbxItmStyle"); ;
                    // Like LIGHTING_PATTERN_WAVE2, the row shows the unset solid brush while
                    // But_Args is built from the gradient. Both share the "Pattern_Wave2" caption.
                    tmp.Sel_Item.Background = tmp.Bg_Brush_Solid;
                    tmp.Sel_Item.Content = Get_Pattern_Desp("Pattern_Wave2");
                    tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(tmp.Bg_Brush_Linear, 3, Default_Duration, 0);

                    Pattern_Items.Add(tmp);
                    #endregion
#endregion
            // Entries come back in the order they were added, and Show_Pattern() keeps that order
            // for the rows.
            return Pattern_Items;
        }
        /// <summary>
        /// Keeps the closed box and Current_Pattern in line with the selection and passes the entry
        /// to the host. Index -1 occurs after a clear or an unmatched
        /// Show_Pattern(Pattern_Comb_Item), and it is skipped.
        /// </summary>
        private void Pat_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selIndex = Pat_Comb.SelectedIndex;
            // The bound is checked against the box's rows, but the entry is read from
            // Pattern_Items at the same index. If Pattern_Items were shorter, the read below would
            // throw.
            if ((selIndex != -1) && (selIndex < Pat_Comb.Items.Count))
            {
                Pattern_Comb_Item tmp = Pattern_Items[selIndex];
                switch (tmp.Type)
                {
                    // Only these two Types paint the closed box with the gradient.
                    // LIGHTING_PATTERN_SCENES is in the default list. V2_LIGHTING_PATTERN_COMMON
                    // is not, so this case applies only to entries a host places into
                    // Pattern_Items directly.
                    case (int)Pattern.V2_LIGHTING_PATTERN_COMMON:
                    case (int)Pattern.LIGHTING_PATTERN_SCENES:

                        Pat_Comb.Background = tmp.Bg_Brush_Linear;
                        break;
                    default:
                        // Every other Type shows its solid brush here, including gradient entries
                        // such as LIGHTING_PATTERN_AUTO whose solid brush was never set.
                        Pat_Comb.Background = tmp.Bg_Brush_Solid;
                        break;

                }
                // Current_Pattern is updated before the event, so a subscriber that reads it sees
                // the new entry.
                Current_Pattern = tmp;
                if (On_Pattern_Change != null)
                {
                    // Raised for every change to a valid index. That includes changes made in code
                    // through SelectedIndex or the Show_Pattern overloads, not only user clicks.
                    On_Pattern_Change(tmp);
                }

            }

        }
    }
}
