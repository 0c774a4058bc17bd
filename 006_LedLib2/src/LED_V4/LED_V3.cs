/*
 * Data holders for LED color scenes: Color_Sceenes_class stores one step's color, scene type, show
 * time and transition time, Pattern_Comb_Item ties a combo-box entry and its background brushes to
 * a list of such steps, and Area_class attaches a pattern to an area index and button style.
 * Pattern_Comb_Item's second constructor builds a new item from an existing one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace LedLib2.LED_V4
{
    public class Color_Sceenes_class
    {
        public UInt32 Color;
        public int Scenes_type;
        public int Showtime;
        public int Color_Idx;
        public int Bri;
        public int Speed;
        
        /// <summary>
        /// Both constructors overwrite this initial 10 with their transition argument.
        /// </summary>
        public int TransitionsTime = 10;
        /// <summary>
        /// Leaves Color_Idx at 0; both constructors start Bri and Speed at 5.
        /// </summary>
        public Color_Sceenes_class(UInt32 mColor, int mScenes_type, int mShowtime, int mTransitionsTeime)
        {
            Color_Idx = 0;
            Color = mColor;
            Scenes_type = mScenes_type;
            Showtime = mShowtime;
            TransitionsTime = mTransitionsTeime;
            Bri = 5;
            Speed = 5;
        }

        public Color_Sceenes_class(UInt32 mColor,int color_idx, int mScenes_type, int mShowtime,int mTransitionsTeime)
        {
            Color_Idx = color_idx;
            Color = mColor;
            Scenes_type = mScenes_type;
            Showtime = mShowtime;
            TransitionsTime = mTransitionsTeime;
            Bri = 5;
            Speed = 5;

        }
    }

    public class Pattern_Comb_Item {
        public ComboBoxItem Sel_Item;
        public int Type;
        public LinearGradientBrush Bg_Brush_Linear;
        public SolidColorBrush Bg_Brush_Solid;
        public List<Color_Sceenes_class> But_Args;
        public Pattern_Comb_Item()
        {
            Sel_Item = new ComboBoxItem();
            Bg_Brush_Linear = new LinearGradientBrush();
            Bg_Brush_Solid = new SolidColorBrush();
            But_Args = new List<Color_Sceenes_class>();
        }

        /// <summary>
        /// The copy gets its own brushes, list and ComboBoxItem, so adding to or clearing them
        /// leaves mOrg_item unchanged. The Color_Sceenes_class objects in But_Args are the same
        /// references, so editing one step changes it in both items.
        /// </summary>
        public Pattern_Comb_Item(Pattern_Comb_Item mOrg_item) {
            Bg_Brush_Linear = new LinearGradientBrush();
            foreach (var g_item in mOrg_item.Bg_Brush_Linear.GradientStops) {
                Bg_Brush_Linear.GradientStops.Add(g_item);
            }
            Bg_Brush_Solid = new SolidColorBrush(mOrg_item.Bg_Brush_Solid.Color);

            But_Args = new List<Color_Sceenes_class>();
            foreach (var item in mOrg_item.But_Args)
            {
                But_Args.Add(item);
            }

            Sel_Item = new ComboBoxItem();
            // Content, Style and Background are assigned by reference from the source entry.
            Sel_Item.Content = mOrg_item.Sel_Item.Content;
            Sel_Item.Style = mOrg_item.Sel_Item.Style;
            Sel_Item.Background = mOrg_item.Sel_Item.Background;
            Type = mOrg_item.Type;
        }
    }

    public class Area_class
    {
        public Pattern_Comb_Item Pattern_info;
        public int Area_index;
        public Style But_Style;
        public Area_class(Pattern_Comb_Item mPattern_info, int mArea_index, Style mBut_Style) {
            Pattern_info = mPattern_info;
            Area_index = mArea_index;
            But_Style = mBut_Style;
        }
    }
}
