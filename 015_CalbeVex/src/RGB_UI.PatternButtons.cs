/*
 * Builds the list of lighting-pattern buttons, styles them, and arranges them in a grid, with
 * separate click paths for easy mode and advanced mode. Create_Pattern_Button adds one entry for
 * each pattern flag the LED layout enables. Each entry goes through Set_Pattern_Button_Obj, then
 * the list is sorted and handed to Add_Pattern_But_InGrid. Pattern_But_Array is shared by all the
 * methods: Set_Patern_But_Status restyles its buttons so only the current pattern appears
 * selected. Set_F_Color fills eight colour swatches from one of two fixed palettes, and
 * But_AdvmodePattern_Click applies a chosen pattern to either an area entry or the selected
 * device.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalbeVex
{
    public partial class RGB_UI : UserControl
    {
        #region LEDSel

        /// <summary>
        /// Gives a pattern button the shared background, border, foreground and font bindings, a
        /// font size, and a click handler chosen by the current mode. In mode 0 the handler is the
        /// easy-mode one, and the button is styled against Led_Fun.Current_Pattern. Every other
        /// mode gets the advanced-mode handler, and the button's style and enabled state are left
        /// as they are.
        /// </summary>
        private void Set_Pattern_Button_Obj(Pattern_But_Class Temp_But)
        {
            if (Led_Fun.Current_Mode == 0)
            {
                Temp_But.Pattern_Button_Obj.SetBinding(Button.BackgroundProperty, BGbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.BorderBrushProperty, BDbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.ForegroundProperty, FGbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.FontFamilyProperty, Fontbinding);

                // Names longer than 12 characters get the smaller font so they still fit. A
                // 13-character name gets size 8, and a 12-character name keeps size 12.
                if (Temp_But.Pattern_name.Length > 12)
                {
                    Temp_But.Pattern_Button_Obj.FontSize = 8;
                }
                else
                {
                    Temp_But.Pattern_Button_Obj.FontSize = 12;
                }

                Temp_But.Pattern_Button_Obj.Click += But_EzmodePattern_Click;

                // The button for the pattern already in use is shown as selected and disabled, so
                // clicking it again does nothing. Every other button is enabled with the normal
                // style.
                if (Led_Fun.Current_Pattern == Temp_But.But_Pattern)
                {
                    Set_Button_Style(Temp_But.Pattern_Button_Obj, "New_ButPattern_Sel");
                    Temp_But.Pattern_Button_Obj.IsEnabled = false;
                }
                else
                {
                    Set_Button_Style(Temp_But.Pattern_Button_Obj, "New_ButPattern");
                    Temp_But.Pattern_Button_Obj.IsEnabled = true;
                }
            }
            else
            {
                Temp_But.Pattern_Button_Obj.SetBinding(Button.BackgroundProperty, BGbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.BorderBrushProperty, BDbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.ForegroundProperty, FGbinding);
                Temp_But.Pattern_Button_Obj.SetBinding(Button.FontFamilyProperty, Fontbinding);

                if (Temp_But.Pattern_name.Length > 12)
                {
                    Temp_But.Pattern_Button_Obj.FontSize = 8;
                }
                else
                {
                    Temp_But.Pattern_Button_Obj.FontSize = 12;
                }

                Temp_But.Pattern_Button_Obj.Click += But_AdvmodePattern_Click;
            }
        }

        /// <summary>
        /// Rebuilds the whole pattern button list from the layout's support flags and then redraws
        /// the grid. Each enabled flag adds one entry with a fixed pattern code (But_Pattern) and a
        /// fixed Item_Number. The order the flags are checked in does not matter, because the list
        /// is sorted before layout.
        /// </summary>
        private void Create_Pattern_Button()
        {
            // The list is cleared first so that calling this again rebuilds the list rather than
            // appending duplicate entries.
            Pattern_But_Array.Clear();

            Change_F_Color(false);

            Pattern_But_Class Temp_But;

            // 智能模式
            if (Led_Fun.LEd_Layout.bAutoSupport)
            {
                // Every entry takes the current mode and easy colour from Led_Fun at the moment it
                // is built. Only the pattern code, the localized name and Item_Number differ
                // between entries.
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 9,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Auto"),
                    Item_Number = 4
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 游戏模式
            if (Led_Fun.LEd_Layout.bGameSupport)
            {
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 32,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Game"),
                    Item_Number = 8
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 律动
            if (Led_Fun.LEd_Layout.bBeatSupport)
            {
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 2,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Beat"),
                    Item_Number = 5
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 呼吸
            if (Led_Fun.LEd_Layout.bBreathSupport)
            {
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 1,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Breath"),
                    Item_Number = 1
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 渐变
            if (Led_Fun.LEd_Layout.bDFlashSupport)
            {
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 11,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Dflash"),
                    Item_Number = 3
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 闪烁
            if (Led_Fun.LEd_Layout.bFlashSupport)
            {
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 4,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Flash"),
                    Item_Number = 2
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 随机
            if (Led_Fun.LEd_Layout.bRandomSupport)
            {
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 5,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Random"),
                    Item_Number = 6
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 持久灯|恒亮
            if (Led_Fun.LEd_Layout.bStaticSupport)
            {
                // The static flag controls two buttons: this one with pattern code 0, and the off
                // button with pattern code 8 created just below. With this flag cleared, neither
                // button appears.
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 0,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Still"),
                    Item_Number = 0
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);

                // 关灯|灭
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 8,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Off"),
                    Item_Number = 15
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 波浪
            if (Led_Fun.LEd_Layout.bWaveSupport)
            {
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 6,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Wave"),
                    Item_Number = 7
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 波浪1
            if (Led_Fun.LEd_Layout.bWave1Support)
            {
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 36,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Wave1"),
                    Item_Number = 8
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 波浪2
            if (Led_Fun.LEd_Layout.bWave2Support)
            {
                Temp_But = new Pattern_But_Class
                {
                    Current_Mode = Led_Fun.Current_Mode,
                    But_Pattern = 37,
                    Current_Color = Led_Fun.Current_Easy_Color,
                    Pattern_name = Lang_Obj.Get_Lang_Resource("Pattern_Wave2"),
                    Item_Number = 9
                };

                Set_Pattern_Button_Obj(Temp_But);
                Pattern_But_Array.Add(Temp_But);
            }

            // 灯效排序
            Pattern_But_Array.Sort(new Pattern_But_ClassComparer());

            // 刷新灯效
            Add_Pattern_But_InGrid(Pattern_But_Array, Pattern_Grid);
        }

        /// <summary>
        /// Places the buttons in Target_Grid. Up to 8 buttons go down column 0, and larger lists
        /// put the first 8 in column 0 and the rest in column 1 starting again from row 0. The
        /// grid's column definitions are not touched here.
        /// </summary>
        private void Add_Pattern_But_InGrid(List<Pattern_But_Class> Target_But, Grid Target_Grid)
        {
            int Row_Ins;
            int i;
            int j = 0;
            int k = 0;

            // 先清空Grid
            Target_Grid.RowDefinitions.Clear();

            // 添加Row
            Row_Ins = Target_But.Count / 2;
            // The grid always has at least 8 rows. A half-count above 8 is rounded up for an odd
            // count. With 5 buttons, 5/2 is 2, so 8 rows are made. With 11 buttons, 5 rows would
            // be needed, so 8 rows are used.
            if (Row_Ins > 8)
            {
                if (Target_But.Count % 2 != 0)
                {
                    Row_Ins++;
                }
            }
            else
            {
                Row_Ins = 8;
            }

            for (i = 0; i < Row_Ins; i++)
            {
                RowDefinition Temp_Row = new RowDefinition();
                Target_Grid.RowDefinitions.Add(Temp_Row);
            }

            Target_Grid.Children.Clear();

            // For example, with 11 buttons, indexes 0–7 go to column 0 rows 0–7, and indexes 8–10
            // go to column 1 rows 0–2. The counter j is used only for column 0, and k is used for
            // column 1 or for the single-column case.
            if (Target_But.Count > 8)
            {
                for (i = 0; i < Target_But.Count; i++)
                {
                    if (i < 8)
                    {
                        Grid.SetColumn(Target_But[i].Pattern_Button_Obj, 0);
                        Grid.SetRow(Target_But[i].Pattern_Button_Obj, j);
                        j++;
                    }
                    else
                    {
                        Grid.SetColumn(Target_But[i].Pattern_Button_Obj, 1);
                        Grid.SetRow(Target_But[i].Pattern_Button_Obj, k);
                        k++;
                    }
                    Target_Grid.Children.Add(Target_But[i].Pattern_Button_Obj);
                }
            }
            else
            {
                for (i = 0; i < Target_But.Count; i++)
                {
                    Grid.SetColumn(Target_But[i].Pattern_Button_Obj, 0);
                    Grid.SetRow(Target_But[i].Pattern_Button_Obj, k);
                    k++;
                    Target_Grid.Children.Add(Target_But[i].Pattern_Button_Obj);
                }
            }
        }

        /// <summary>
        /// Looks up a named style from this control's resources and applies it. If the resource is
        /// not a Style, the `as` cast gives null and the button keeps its current style. In WPF,
        /// FindResource throws when the key is not found at all.
        /// </summary>
        private void Set_Button_Style(Button TargetUI, string Target_Style_Name)
        {
            Style ButSty = this.FindResource(Target_Style_Name) as Style;

            if (ButSty != null)
            {
                TargetUI.Style = ButSty;
            }
        }

        /// <summary>
        /// Marks the button whose But_Pattern equals Pattern as selected and disabled, and resets
        /// all the others to the normal enabled style. If no entry matches, every button ends up
        /// enabled. Entries whose button is null are skipped.
        /// </summary>
        private void Set_Patern_But_Status(int Pattern)
        {
            for (int i = 0; i < Pattern_But_Array.Count; i++)
            {
                Button TempPatBut = Pattern_But_Array[i].Pattern_Button_Obj;
                if (TempPatBut != null)
                {
                    if (Pattern == Pattern_But_Array[i].But_Pattern)
                    {
                        Set_Button_Style(TempPatBut, "New_ButPattern_Sel");
                        TempPatBut.IsEnabled = false;
                    }
                    else
                    {
                        Set_Button_Style(TempPatBut, "New_ButPattern");
                        TempPatBut.IsEnabled = true;
                    }
                }
            }
        }
        #endregion

        #region Color
        /// <summary>
        /// Fills the eight swatches F_Color_0 to F_Color_7 with fixed colours. Sel 0 uses the first
        /// palette, and any other value uses the second palette, so a swatch index maps to a
        /// different colour depending on Sel.
        /// </summary>
        private void Set_F_Color(int Sel)
        {
            if (Sel == 0)
            {
                // In this palette, swatches 0–7 are blue, green, cyan, red, magenta, yellow, white
                // and black.
                F_Color_0.Background = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                F_Color_1.Background = new SolidColorBrush(Color.FromRgb(0, 255, 0));
                F_Color_2.Background = new SolidColorBrush(Color.FromRgb(0, 255, 255));
                F_Color_3.Background = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                F_Color_4.Background = new SolidColorBrush(Color.FromRgb(255, 0, 255));
                F_Color_5.Background = new SolidColorBrush(Color.FromRgb(255, 255, 0));
                F_Color_6.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                F_Color_7.Background = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            }
            else
            {
                // Each value is a 0xRRGGBB colour with 0xff000000 added, which sets the top byte
                // to 0xff before CommUI.Int_To_Color converts it. For example, 0xff0000 becomes
                // 0xffff0000. In order, the swatches are white, red, 0xff7200, yellow, green,
                // cyan, blue and magenta.
                F_Color_0.Background = new SolidColorBrush(CommUI.Int_To_Color(0xffffffu + 0xff000000));
                F_Color_1.Background = new SolidColorBrush(CommUI.Int_To_Color(0xff0000u + 0xff000000));
                F_Color_2.Background = new SolidColorBrush(CommUI.Int_To_Color(0xff7200u + 0xff000000));
                F_Color_3.Background = new SolidColorBrush(CommUI.Int_To_Color(0xffff00u + 0xff000000));
                F_Color_4.Background = new SolidColorBrush(CommUI.Int_To_Color(0x00ff00u + 0xff000000));
                F_Color_5.Background = new SolidColorBrush(CommUI.Int_To_Color(0x00ffffu + 0xff000000));
                F_Color_6.Background = new SolidColorBrush(CommUI.Int_To_Color(0x0000ffu + 0xff000000));
                F_Color_7.Background = new SolidColorBrush(CommUI.Int_To_Color(0xff00ffu + 0xff000000));
            }
        }
        #endregion
		/// <summary>
		/// Advanced-mode click handler. The pattern index comes from the clicked button's Uid, not
		/// from Pattern_But_Array. Cal_grid is hidden first, even when the Uid does not parse and
		/// nothing else happens.
		/// </summary>
		private void But_AdvmodePattern_Click(object sender, RoutedEventArgs e)
		{
			CommUI.Pattern_Comb_Item pattern_Comb_Item = null;
			this.Cal_grid.Visibility = Visibility.Hidden;
			int num = 0;
			if (int.TryParse(((Button)sender).Uid, out num))
			{
				// The parsed number is passed through Get_Comb_Pattern_Index before the combined
				// pattern item is built, so the Uid and the item's index are not used
				// interchangeably.
				pattern_Comb_Item = new CommUI.Pattern_Comb_Item(this.Get_Comb_Pattern_Index(num));
				if (pattern_Comb_Item != null)
				{
					int item_Number = this.Device_But_Array[this.Select_adv_devcie].Item_Number;
					// An Item_Number of 999 on the selected device entry sends the pattern to the
					// current area slot (Area_info[Area_index_num]) instead of the device. The
					// area buttons are then redrawn with Reset_Area_But(false).
					if (item_Number == 999)
					{
						this.Area_info[this.Area_index_num].Pattern_info = pattern_Comb_Item;
						this.Reset_Area_But(false);
					}
					else
					{
						// The fields are copied one by one into the device's existing Adv_Pattern
						// instead of replacing the object, so anything else holding that
						// Adv_Pattern sees the new values. Any new field added to the pattern item
						// must also be copied here.
						this.Device_But_Array[this.Select_adv_devcie].Adv_Pattern.Sel_Item = pattern_Comb_Item.Sel_Item;
						this.Device_But_Array[this.Select_adv_devcie].Adv_Pattern.Bg_Brush_Linear = pattern_Comb_Item.Bg_Brush_Linear;
						this.Device_But_Array[this.Select_adv_devcie].Adv_Pattern.Bg_Brush_Solid = pattern_Comb_Item.Bg_Brush_Solid;
						this.Device_But_Array[this.Select_adv_devcie].Adv_Pattern.Bri = pattern_Comb_Item.Bri;
						this.Device_But_Array[this.Select_adv_devcie].Adv_Pattern.But_Args = pattern_Comb_Item.But_Args;
						this.Device_But_Array[this.Select_adv_devcie].Adv_Pattern.Speed = pattern_Comb_Item.Speed;
						this.Device_But_Array[this.Select_adv_devcie].Adv_Pattern.Type = pattern_Comb_Item.Type;
						// The listed pattern types preview with the linear (gradient) brush on
						// Show_But, and all other types preview with the solid brush. The switch
						// reads Type after it has been copied, so it always uses the new pattern's
						// type.
						switch (this.Device_But_Array[this.Select_adv_devcie].Adv_Pattern.Type)
						{
					    case 6:
					    case 9:
					    case 23:
					    case 24:
					    case 26:
					    case 28:
					    case 33:
						    {
							    this.Show_But.Foreground = this.Device_But_Array[this.Select_adv_devcie].Adv_Pattern.Bg_Brush_Linear;
							    break;
						    }
					    default:
						    {
							    this.Show_But.Foreground = this.Device_But_Array[this.Select_adv_devcie].Adv_Pattern.Bg_Brush_Solid;
							    break;
						    }
						}
						// After the preview is updated, the advanced controls are synced to the
						// new item and the need-save flag is set to true.
						this.Set_Adv_Pattern_Status(pattern_Comb_Item);
						this.Set_Need_Save(true);
					}
				}
			}
		}
    }
}
