/*
 * Fills a WPF combo box with pattern choices and reports which one the user picks.
 * Get_Default_Pattern_Comb builds one Pattern_Comb_Item per pattern type, each holding a styled
 * combo row, a solid and a gradient brush, localized text and But_Args derived from a brush.
 * Show_Pattern() loads that list into both Pattern_Items and Pat_Comb so the two stay
 * index-aligned. When the selection changes, the handler paints the closed combo with the chosen
 * item's brush, stores it in Current_Pattern and raises On_Pattern_Change. Set_Pattern_Apply and
 * the other Show_Pattern overloads later swap in an item of a matching type, so Show_Pattern()
 * must run first to create Pattern_Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Threading;
using System.ServiceProcess;
using Gamemode;
using UIEffect;
namespace CalbeVex
{
    /// <summary>
    /// Interaction logic for Pattern_Comb.xaml
    /// </summary>
    public partial class Pattern_Comb : UserControl
    {
        /// <summary>
        /// Handlers receive the whole selected item, so subscribers get its Type, brushes and
        /// But_Args in one argument.
        /// </summary>
        public delegate void MyPersonalizedUCEventHandler(CommUI.Pattern_Comb_Item sampleParam);
        /// <summary>
        /// Backing delegate for the event below; it stays null until a handler is added, which is
        /// why the selection handler checks it before invoking.
        /// </summary>
        private MyPersonalizedUCEventHandler On_Pattern_ChangeEvent;
        /// <summary>
        /// The explicit accessors only combine and remove handlers on the private delegate; nothing
        /// else happens on subscription.
        /// </summary>
        public event MyPersonalizedUCEventHandler On_Pattern_Change
        {
            add
            {
                On_Pattern_ChangeEvent += value;
            }
            remove
            {
                On_Pattern_ChangeEvent -= value;
            }
        }
        /// <summary>
        /// Reads and writes go straight to the inner combo box, so assigning a different index here
        /// raises its SelectionChanged and, through that, On_Pattern_Change; -1 clears the
        /// selection.
        /// </summary>
        public int SelectedIndex
        {
            get { return Pat_Comb.SelectedIndex; }
            set { Pat_Comb.SelectedIndex = value; }
        }
        /// <summary>
        /// Last item picked or refreshed; only the selection handler and Set_Pattern_Apply (for the
        /// selected row) write it, and it is null until one of them runs.
        /// </summary>
        public CommUI.Pattern_Comb_Item Current_Pattern;
        /// <summary>
        /// Kept in the same order as Pat_Comb.Items: entry i describes combo row i, and the
        /// selection handler looks items up by the combo's index, so both must be changed together.
        /// </summary>
        public List<CommUI.Pattern_Comb_Item> Pattern_Items;
        int Default_Duration = 10, Default_Interval = 10;
        /// <summary>
        /// Source of item texts; created on first need by Set_Lang or Get_Pattern_Desp if no
        /// instance has been assigned.
        /// </summary>
        public Lang Lang_Obj;
        public Pattern_Comb()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Creates a Lang only when none is set, so an instance assigned earlier is kept.
        /// </summary>
        public void Set_Lang()
        {
            if (Lang_Obj == null)
            {
                Lang_Obj = new Lang();
            }
        }
        /// <summary>
        /// Looks up the display text for a resource key and falls back to the key itself. For
        /// example, if the lookup for Pattern_Still returns an empty string, the row shows
        /// Pattern_Still.
        /// </summary>
        string Get_Pattern_Desp(string Key)
        {
            string Desp = "";
            try
            {
                if (Lang_Obj == null)
                {
                    Lang_Obj = new Lang();
                }
                Desp = Lang_Obj.Get_Lang_Resource(Key);
                if (Desp.Length == 0)
                {
                    Desp = Key;
                }
            }
            catch
            {
                // Any failure while creating Lang or reading the resource also ends in the key, so
                // building the list does not stop on a text lookup.
                Desp = Key;
            }
            return Desp;
        }

        /// <summary>
        /// Replaces the stored item whose Type matches and copies its row text and background onto
        /// the existing combo row rather than swapping the row object, so the selection is left as
        /// it is and no SelectionChanged fires. Only the first match changes; if no Type matches,
        /// nothing happens. Pattern_Items must already exist.
        /// </summary>
        public void Set_Pattern_Apply(CommUI.Pattern_Comb_Item Sel_Pattern_Comb_Item)
        {
            // Matching is by Type alone; no other field of the passed item is compared.
            for (int i = 0; i < Pattern_Items.Count; i++)
            {
                if (Pattern_Items[i].Type == Sel_Pattern_Comb_Item.Type)
                {
                    // After this assignment Pattern_Items[i].Sel_Item is the new item's row, while
                    // Pat_Comb.Items[i] is still the old row carrying the copied values.
                    Pattern_Items[i] = Sel_Pattern_Comb_Item;
                    (Pat_Comb.Items[i] as ComboBoxItem).Content = (Pattern_Items[i].Sel_Item.Content);
                    (Pat_Comb.Items[i] as ComboBoxItem).Background = (Pattern_Items[i].Sel_Item.Background);
                    // Because no selection event fires here, the selected row's state is refreshed
                    // by hand, using the same type 3 or 7 gradient rule as the selection handler.
                    if (i == Pat_Comb.SelectedIndex)
                    {
                        Current_Pattern = Pattern_Items[i];
                        Pat_Comb.Background = (Pattern_Items[i].Type == 3 || Pattern_Items[i].Type == 7) ? Pattern_Items[i].Bg_Brush_Linear : Pattern_Items[i].Bg_Brush_Solid;
                    }
                    break;
                }
            }
            
            return;
        }
        /// <summary>
        /// Replaces both the stored item and the combo row for the first entry with the same Type,
        /// then selects that row. When no entry matches, Sel stays -1 and the selection is cleared.
        /// </summary>
        public void Show_Pattern(CommUI.Pattern_Comb_Item Sel_Pattern_Comb_Item)
        {
            int Sel = -1;
            for (int i = 0; i < Pattern_Items.Count; i++)
            {
                if (Pattern_Items[i].Type == Sel_Pattern_Comb_Item.Type)
                {
                    Pattern_Items[i] = Sel_Pattern_Comb_Item;
                    // The passed item's own row object goes into the combo, unlike
                    // Set_Pattern_Apply, which edits the existing row.
                    Pat_Comb.Items[i] = Pattern_Items[i].Sel_Item;
                    Sel = i;
                    break;
                }
            }
            Pat_Comb.SelectedIndex = Sel;
        }
        /// <summary>
        /// Rebuilds the default list and matches rows by displayed text, so Pattern_Content must
        /// equal the localized text, not the resource key. Every matching index gets its default
        /// item and the last match stays selected; the Digital_Wave text is used by types 6 and 33,
        /// so type 33 ends up selected. With no match the selection is unchanged. Pattern_Items
        /// must already hold an entry for each default index.
        /// </summary>
        public void Show_Pattern(string Pattern_Content)
        {
            // A fresh list is built on each call, so each matched row and item assigned below is a
            // new object with default brushes.
            List<CommUI.Pattern_Comb_Item> Items = new List<CommUI.Pattern_Comb_Item>(Get_Default_Pattern_Comb());
            for (int i = 0; i < Items.Count; i++)
            {
                // The row content is the string from Get_Pattern_Desp; CompareTo returning 0 means
                // the two strings compare equal under the current culture.
                if (Items[i].Sel_Item.Content.ToString().CompareTo(Pattern_Content) == 0)
                {
                    Pat_Comb.Items[i] = Items[i].Sel_Item;
                    Pattern_Items[i] = Items[i];
                    Pat_Comb.SelectedIndex = i;
                }
            }
        }
        /// <summary>
        /// Resets the control: removes every row, rebuilds Pattern_Items from the defaults and adds
        /// each item's row in the same order, which keeps list index and combo index aligned.
        /// </summary>
        public void Show_Pattern()
        {
            Pat_Comb.Items.Clear();
            Pattern_Items = new List<CommUI.Pattern_Comb_Item>(Get_Default_Pattern_Comb());
            foreach (CommUI.Pattern_Comb_Item p in Pattern_Items)
            {
                Pat_Comb.Items.Add(p.Sel_Item);
            }

            // Index 0 is the Type 9 entry built first by Get_Default_Pattern_Comb; since clearing
            // the rows leaves no selection, this change raises SelectionChanged and
            // On_Pattern_Change for that item.
            Pat_Comb.SelectedIndex = 0;
        }
        /// <summary>
        /// Builds 25 items in a fixed order, each with its own new brushes and row; this order is
        /// the order the rows appear in the combo. Solid types take the color from
        /// CommUI.Get_Default_Color_from_Appcenter, gradient types get a horizontal gradient over
        /// CommUI.mColors, and every item's But_Args come from
        /// CommUI.Get_Color_Sceenes_class_From_Brush applied to one of its brushes.
        /// </summary>
        public List<CommUI.Pattern_Comb_Item> Get_Default_Pattern_Comb()
        {
            // Read once and used as the solid color of every item that does not set black.
            Color Sel_Color = CommUI.Int_To_Color((uint)CommUI.Get_Default_Color_from_Appcenter());
            List<CommUI.Pattern_Comb_Item> But_Args = new List<CommUI.Pattern_Comb_Item>();
            CommUI.Pattern_Comb_Item Item4;
            double Offset = 1;
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 9 };
            // Start and end at mid-height on the left and right edges, so the gradient runs
            // horizontally.
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            // Spacing between gradient stops so the first and last colors land at 0 and 1. With
            // five colors Offset is 0.25; the loop walks j from 4 down to 0, placing mColors[4] at
            // 0, mColors[3] at 0.25 and mColors[0] at 1.0, so the array is drawn in reverse from
            // left to right.
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            // FindResource searches this control and its ancestors and throws if CmbxItmStyle is
            // not found, so the list can only be built where that style is in scope.
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Linear;
            Item4.Sel_Item.Content = Get_Pattern_Desp("Pattern_Auto");
            // The gradient brush goes in with arguments 3 and 10; types 9 and 23 pass these
            // values, while the other gradient types below pass 0 and 10.
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 3, 10);
            But_Args.Add(Item4);
            // Solid entries share one shape: the default color, a solid row background, and
            // But_Args taken from the solid brush with no extra arguments.
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 0 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("Pattern_Still");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 1 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("Pattern_Breath");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 23 };
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("Default");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 3, 10);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 4 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("Pattern_Flash");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            // Type 7 is one of the two types whose gradient the selection handler shows on the
            // closed combo; type 3, the other, is not in this list.
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 7 };
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Linear;
            Item4.Sel_Item.Content = Get_Pattern_Desp("Pattern_Scenes");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 0, 10);
            But_Args.Add(Item4);
            // Type 8 uses black instead of the default color.
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 8 };
            Item4.Bg_Brush_Solid.Color = Colors.Black;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("Pattern_Off");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 11 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("Pattern_Dflash");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);

            Item4 = new CommUI.Pattern_Comb_Item() { Type = 6 };
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Linear;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Wave");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 0, 10);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 12 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Star");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 13 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Metro");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 14 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Shaking");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 15 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Explode");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 16 };
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Linear;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Recover");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 0, 10);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 17 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_DMeteor");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 18 };
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            // Types 18, 19, 24, 26, 28 and 33 also set the solid brush to black; since they are
            // neither 3 nor 7, the closed combo shows black when one is selected, although their
            // rows show the gradient.
            Item4.Bg_Brush_Solid.Color = Colors.Black;
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Linear;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_ColorStack");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 0, 10);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 19 };
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            Item4.Bg_Brush_Solid.Color = Colors.Black;
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Linear;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Colorrain");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 0, 10);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 20 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            // Same text key as type 18, so two rows read alike and Show_Pattern(string) resolves
            // that text to this later entry.
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_ColorStack");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 21 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            // Same text key as type 19; as with the pair above, a text lookup settles on this
            // later entry.
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Colorrain");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);

            // The DDR entries alternate between forms: types 24, 26 and 28 use the gradient, types
            // 25 and 27 the default solid color.
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 24 };
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            Item4.Bg_Brush_Solid.Color = Colors.Black;
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Linear;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_DDR1");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 0, 10);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 25 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_DDR2");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 26 };
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            Item4.Bg_Brush_Solid.Color = Colors.Black;
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Linear;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_DDR3");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 0, 10);
            But_Args.Add(Item4);            

            Item4 = new CommUI.Pattern_Comb_Item() { Type = 27 };
            Item4.Bg_Brush_Solid.Color = Sel_Color;
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Solid;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_DDR4");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Solid);
            But_Args.Add(Item4);
            Item4 = new CommUI.Pattern_Comb_Item() { Type = 28 };
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            Item4.Bg_Brush_Solid.Color = Colors.Black;
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Linear;
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_DDR5");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 0, 10);
            But_Args.Add(Item4);

            Item4 = new CommUI.Pattern_Comb_Item() { Type = 33 };
            Item4.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
            Item4.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
            Item4.Bg_Brush_Solid.Color = Colors.Black;
            Offset = 1.0 / (CommUI.mColors.Length - 1);
            for (int j = CommUI.mColors.Length - 1; j >= 0; j--)
            {
                uint Photo = CommUI.mColors[j];
                Item4.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(Photo), Offset * (CommUI.mColors.Length - 1 - j)));
            }
            Item4.Sel_Item.Style = (this.FindResource("CmbxItmStyle") as Style);
            Item4.Sel_Item.Background = Item4.Bg_Brush_Linear;
            // Reuses the Digital_Wave text of type 6, the other entry that shares a description.
            Item4.Sel_Item.Content = Get_Pattern_Desp("PatternType_Digital_Wave");
            Item4.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Item4.Bg_Brush_Linear, 0, 10);
            But_Args.Add(Item4);
            // A new list is returned on each call; the callers copy it into another list before
            // using it.
            return But_Args;
        }
        /// <summary>
        /// Runs on every selection change, including those made through SelectedIndex and the
        /// Show_Pattern methods. A -1 index, seen after the rows are cleared or when nothing
        /// matched, is ignored. The index is checked only against the combo's rows, so
        /// Pattern_Items must hold an entry for each row.
        /// </summary>
        private void Pat_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int Sel_index = Pat_Comb.SelectedIndex;
            if (Sel_index != -1 && Sel_index < Pat_Comb.Items.Count)
            {
                CommUI.Pattern_Comb_Item tmp_Item = Pattern_Items[Sel_index];
                int mode = tmp_Item.Type;
                // Only types 3 and 7 show the gradient on the closed combo; every other type shows
                // its solid brush, even when its row shows a gradient.
                if (mode == 3 || mode == 7)
                {
                    Pat_Comb.Background = tmp_Item.Bg_Brush_Linear;
                }
                else
                {
                    Pat_Comb.Background = tmp_Item.Bg_Brush_Solid;
                }

                // Stored before the event is raised, so handlers reading Current_Pattern already
                // see the new item.
                Current_Pattern = tmp_Item;
                // Skipped when nothing has subscribed to On_Pattern_Change.
                if (On_Pattern_ChangeEvent != null)
                {
                    On_Pattern_ChangeEvent(tmp_Item);
                }

            }
        }
    }
}
