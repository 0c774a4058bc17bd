/*
 * Lays out device buttons and page selectors and syncs pattern buttons and colour swatches for a
 * WPF control. Device_But_Array feeds two layouts: a compact one- or two-column list in
 * Sub_Device_List_Grid, or a paged grid in Device_Grid sized by device count. A page button's Uid
 * holds its page number, and clicking it re-runs the paged layout from that page's first device.
 * The pattern methods update entries of Adv_pattern_Comb and the Adv_Pattern_But_Array buttons.
 */
using LedLib2;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalbeVex
{
	public partial class RGB_UI : UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
	{
		/// <summary>
		/// Empties both grids, then stacks 54x45 buttons in Sub_Device_List_Grid. Fewer than 8
		/// devices use column 0 with one row per device. With 8 to 15 devices, indices 0 to 6 fill
		/// column 0 and the rest move to column 1 from row 0. For example, index 9 goes to column
		/// 1, row 2. Start_index is not read.
		/// </summary>
		private void Add_Device_But_InGrid_Adv(int Start_index)
		{
			int index = 0;
			double but_Width = 0.0;
			double but_Height = 0.0;
			Device_Grid.Children.Clear();
			Sub_Device_List_Grid.Children.Clear();
			but_Width = 54.0;
			but_Height = 45.0;
			// With exactly 7 devices this branch still applies, so all seven stay in column 0.
			if (Device_But_Array.Count < 8)
			{
				
				for (index = 0; index < Device_But_Array.Count; index++)
				{
					Set_Button_Style(Device_But_Array[index].Pattern_Button_Obj, "New_ButDevice_Small");
					Device_But_Array[index].Pattern_Button_Obj.Width = but_Width;
					Device_But_Array[index].Pattern_Button_Obj.Height = but_Height;
					System.Windows.Controls.Grid.SetRow(Device_But_Array[index].Pattern_Button_Obj, index);
					System.Windows.Controls.Grid.SetColumn(Device_But_Array[index].Pattern_Button_Obj, 0);
					
					Sub_Device_List_Grid.Children.Add(Device_But_Array[index].Pattern_Button_Obj);
				}
			}
			else if (Device_But_Array.Count < 16)
			{
				for (index = 0; index < Device_But_Array.Count; index++)
				{
					Set_Button_Style(Device_But_Array[index].Pattern_Button_Obj, "New_ButDevice_Small");
					// The second column starts at index 7 because column 0 holds rows 0 to 6.
					if (index > 6)
					{
						Device_But_Array[index].Pattern_Button_Obj.Width = but_Width;
						Device_But_Array[index].Pattern_Button_Obj.Height = but_Height;
						System.Windows.Controls.Grid.SetColumn(Device_But_Array[index].Pattern_Button_Obj, 1);
						System.Windows.Controls.Grid.SetRow(Device_But_Array[index].Pattern_Button_Obj, index - 7);
						
						Sub_Device_List_Grid.Children.Add(Device_But_Array[index].Pattern_Button_Obj);
					}
					else
					{
						Device_But_Array[index].Pattern_Button_Obj.Width = but_Width;
						Device_But_Array[index].Pattern_Button_Obj.Height = but_Height;
						System.Windows.Controls.Grid.SetColumn(Device_But_Array[index].Pattern_Button_Obj, 0);
						System.Windows.Controls.Grid.SetRow(Device_But_Array[index].Pattern_Button_Obj, index);
						
						Sub_Device_List_Grid.Children.Add(Device_But_Array[index].Pattern_Button_Obj);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds Device_Grid's rows and columns from the device count, picks a button size for
		/// that count, and then places one page of buttons through Add_To_Grid. With one device no
		/// definitions are added, so the grid is one cell holding a 564x470 button. Larger counts
		/// use 1x2, 2x2, 2x3 or 3x3 grids.
		/// </summary>
		private void Add_Devicen_But_InGrid_Easy(int Start_Index)
		{
			int max_Row = 0;
			int max_Col = 0;
			int index = 0;
			int row_index = 0;
			int col_index = 0;
			double but_Width = 0.0;
			double but_Height = 0.0;
			Sub_Device_List_Grid.Children.Clear();
			Device_Grid.Children.Clear();
			
			// The definitions are cleared so that a new layout never keeps rows or columns from
			// the last call.
			Device_Grid.ColumnDefinitions.Clear();
			Device_Grid.RowDefinitions.Clear();
			
			if (Device_But_Array.Count < 2)
			{
				but_Width = 564.0;
				but_Height = 470.0;
				max_Row = 1;
				max_Col = 1;
				
			}
			else if (Device_But_Array.Count < 3)
			{
				but_Width = 276.0;
				but_Height = 230.0;
				max_Row = 1;
				max_Col = 2;

				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());
			}

			else if (Device_But_Array.Count < 5)
			{
				but_Width = 276.0;
				but_Height = 230.0;
				max_Row = 2;
				max_Col = 2;

				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());

			}
			else if (Device_But_Array.Count < 7)
			{
				but_Width = 180.0;
				but_Height = 150.0;
				max_Row = 2;
				max_Col = 3;

				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());
			}
			else if (Device_But_Array.Count < 10)
			{
				but_Width = 180.0;
				but_Height = 150.0;
				max_Row = 3;
				max_Col = 3;

				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());

			}
			else
			{
				but_Width = 180.0;
				but_Height = 150.0;
				max_Row = 3;
				max_Col = 3;

				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.RowDefinitions.Add(new RowDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());
				Device_Grid.ColumnDefinitions.Add(new ColumnDefinition());

				// Worked example: 20 devices give ceil(20/9) = 3 pages.
				double page_Size = Math.Ceiling((double)Device_But_Array.Count / (double)(max_Row * max_Col));
				// Start_Index comes from Page_But_Click as a multiple of 9, so the ceiling gives
				// the exact page. For example, 18 gives page 2.
				double iPage_Index = Math.Ceiling((double)Start_Index / (double)(max_Row * max_Col));

				Create_Page_Button((int)page_Size, (int)iPage_Index);
			}

			// Index, row and column start at 0, so placement always begins in the top-left cell.
			Add_To_Grid(Start_Index, max_Row, max_Col, index, row_index, col_index, but_Width, but_Height);
		}

		/// <summary>
		/// Places buttons from Start_Index onward into Device_Grid in row-major order, stopping
		/// after Max_Row*Max_Col buttons. Index, Row_index and Col_index are value parameters, so
		/// the counters are local to this call.
		/// </summary>
		private void Add_To_Grid(int Start_Index, int Max_Row, int Max_Col, int Index, int Row_index, int Col_index, double But_Width, double But_Height)
		{
			Device_Grid.Children.Clear();
		
			for (Index = 0; Index < Device_But_Array.Count - Start_Index; Index++)
			{
				Set_Button_Style(Device_But_Array[Index + Start_Index].Pattern_Button_Obj, "New_ButDevice");
				// This check caps the buttons at one page. It also keeps Row_index below Max_Row,
				// so the wrap branch never runs past the last row.
				if (Index >= Max_Row * Max_Col)
				{
					break;
				}
				if (Row_index < Max_Row)
				{
					if (Col_index < Max_Col)
					{
						System.Windows.Controls.Grid.SetColumn(Device_But_Array[Index + Start_Index].Pattern_Button_Obj, Col_index);
						System.Windows.Controls.Grid.SetRow(Device_But_Array[Index + Start_Index].Pattern_Button_Obj, Row_index);
						Col_index++;
					}
					else
					{
						Col_index = 0;
						Row_index++;
						System.Windows.Controls.Grid.SetColumn(Device_But_Array[Index + Start_Index].Pattern_Button_Obj, Col_index);
						System.Windows.Controls.Grid.SetRow(Device_But_Array[Index + Start_Index].Pattern_Button_Obj, Row_index);
						Col_index++;
					}
				}
				Device_But_Array[Index + Start_Index].Set_Size(But_Width, But_Height);

				Device_Grid.Children.Add(Device_But_Array[Index + Start_Index].Pattern_Button_Obj);

			}
		}

		/// <summary>
		/// Replaces Page_Sel_Panel's contents with one 15x15 button per page. Each button's Uid is
		/// its zero-based page number, which Page_But_Click reads back. The button for Current_Page
		/// is disabled so the page on view cannot be chosen again.
		/// </summary>
		private void Create_Page_Button(int Page_Size, int Current_Page)
		{
			Page_Sel_Panel.Children.Clear();

			for (int i = 0; i < Page_Size; i++)
			{
				Button button = new Button();
				button.Width = 15.0;
				button.Height = 15.0;
				button.Margin = new Thickness(1.0);
				button.Uid = i.ToString();
				button.Background = FindResource("Text_Color2Brush") as SolidColorBrush;

				// Border, foreground and font come from bindings held by the control rather than
				// fixed values.
				button.SetBinding(BorderBrushProperty, BDbinding);
				button.SetBinding(ForegroundProperty, FGbinding);
				button.SetBinding(FontFamilyProperty, Fontbinding);

				button.Click += Page_But_Click;

				if (Current_Page == i)
				{
					button.IsEnabled = false;
				}
				Set_Button_Style(button, "New_ButPage");

				Page_Sel_Panel.Children.Add(button);

			}
		}

		/// <summary>
		/// Turns a clicked page button back into a start index and redraws the paged grid. That
		/// redraw also rebuilds the page buttons with the new page disabled.
		/// </summary>
		private void Page_But_Click(object sender, RoutedEventArgs e)
		{
			int Page_Index;
			if(int.TryParse(((Button)sender).Uid, out Page_Index))
			{
				// Page buttons exist only in the 3x3 layout, so the product is 9 times the page.
				// Page 2 starts at device 18.
				Add_Devicen_But_InGrid_Easy(Device_Grid.RowDefinitions.Count * Device_Grid.ColumnDefinitions.Count * Page_Index);
			}
			
		}

		/// <summary>
		/// For pattern items of Type 42, 50 or 56, sets three colours and rebuilds a horizontal
		/// three-stop gradient. Colour set 0 uses mColors_AIO[0..2] in order, and set 1 uses
		/// mColors[7], [6] and [5] in that order. Any other Color_index leaves the stops cleared
		/// with none added.
		/// </summary>
		private void Change_VGA_Three_Color_Pattern(int Color_index)
		{
			double stop_Step = 0.0;
			for (int i = 0; i < Adv_pattern_Comb.Pattern_Items.Count; i++)
			{
				if (Adv_pattern_Comb.Pattern_Items[i].Type == 42 || Adv_pattern_Comb.Pattern_Items[i].Type == 50 || Adv_pattern_Comb.Pattern_Items[i].Type == 56)
				{
					// Stops are cleared before adding so that repeated calls do not pile up stops.
					Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.GradientStops.Clear();
					if (Color_index == 0)
					{
						Adv_pattern_Comb.Pattern_Items[i].But_Args[0].Color = CommUI.mColors_AIO[0];
						Adv_pattern_Comb.Pattern_Items[i].But_Args[1].Color = CommUI.mColors_AIO[1];
						Adv_pattern_Comb.Pattern_Items[i].But_Args[2].Color = CommUI.mColors_AIO[2];
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.StartPoint = new Point(0.0, 0.5);
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.EndPoint = new Point(1.0, 0.5);
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
						// With a step of 0.5, the stops fall at 0.0, 0.5 and 1.0, which spreads
						// the three colours across the full width.
						stop_Step = 0.5;
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(CommUI.mColors_AIO[0]), stop_Step * 0.0));
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(CommUI.mColors_AIO[1]), stop_Step * 1.0));
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(CommUI.mColors_AIO[2]), stop_Step * 2.0));
						Adv_pattern_Comb.Pattern_Items[i].But_Args[0].Colorindex = 0;
						Adv_pattern_Comb.Pattern_Items[i].But_Args[1].Colorindex = 0;
						Adv_pattern_Comb.Pattern_Items[i].But_Args[2].Colorindex = 0;
					}
					else if (Color_index == 1)
					{
						Adv_pattern_Comb.Pattern_Items[i].But_Args[0].Color = CommUI.mColors[7];
						Adv_pattern_Comb.Pattern_Items[i].But_Args[1].Color = CommUI.mColors[6];
						Adv_pattern_Comb.Pattern_Items[i].But_Args[2].Color = CommUI.mColors[5];
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.StartPoint = new Point(0.0, 0.5);
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.EndPoint = new Point(1.0, 0.5);
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Solid.Color = System.Windows.Media.Colors.Black;
						stop_Step = 0.5;
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(CommUI.mColors[7]), stop_Step * 0.0));
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(CommUI.mColors[6]), stop_Step * 1.0));
						Adv_pattern_Comb.Pattern_Items[i].Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(CommUI.mColors[5]), stop_Step * 2.0));
						Adv_pattern_Comb.Pattern_Items[i].But_Args[0].Colorindex = 1;
						Adv_pattern_Comb.Pattern_Items[i].But_Args[1].Colorindex = 1;
						Adv_pattern_Comb.Pattern_Items[i].But_Args[2].Colorindex = 1;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first item in Adv_pattern_Comb whose Type matches Pattern_Type, not its
		/// position, or null when none matches.
		/// </summary>
		private CommUI.Pattern_Comb_Item Get_Comb_Pattern_Index(int Pattern_Type)
		{
			for (int i = 0; i < Adv_pattern_Comb.Pattern_Items.Count; i++)
			{
				if (Adv_pattern_Comb.Pattern_Items[i].Type == Pattern_Type)
				{
					return Adv_pattern_Comb.Pattern_Items[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Shows Pattern_Item as chosen among the pattern buttons, loads its type, speed,
		/// brightness and first colour into the settings grid, and then enables or dims that grid.
		/// Pattern_Item is dereferenced, so a null result from Get_Comb_Pattern_Index must not
		/// reach here. With Reset_flag set, the matching button stays enabled and unhighlighted,
		/// and the settings grid is disabled.
		/// </summary>
		private void Set_Adv_Pattern_Status(CommUI.Pattern_Comb_Item Pattern_Item, bool Reset_flag = false)
		{
			for (int j = 0; j < Adv_Pattern_But_Array.Count; j++)
			{
				Button button = Adv_Pattern_But_Array[j].Pattern_Button_Obj;
				if (button != null)
				{
					// The "VIPER" button always keeps its own style, and only its enabled state
					// shows whether it is selected.
					if (Adv_Pattern_But_Array[j].Pattern_name.CompareTo("VIPER") == 0)
					{
						if (Pattern_Item.Type == Adv_Pattern_But_Array[j].But_Pattern)
						{

							Set_Button_Style(button, "New_ButPattern_V");
							button.IsEnabled = Reset_flag;
						}
						else
						{
							Set_Button_Style(button, "New_ButPattern_V");
							button.IsEnabled = true;
						}
					}
					else if (Pattern_Item.Type == Adv_Pattern_But_Array[j].But_Pattern)
					{
						if (Reset_flag)
						{
							Set_Button_Style(button, "New_ButPattern");
						}
						else
						{
							Set_Button_Style(button, "New_ButPattern_Sel");
						}
						// The selected button is disabled unless resetting, which stops a second
						// click on the active pattern.
						button.IsEnabled = Reset_flag;
					}

					
					else
					{
						Set_Button_Style(button, "New_ButPattern");
						button.IsEnabled = true;
					}
				}
			}
			Set_Color_SP_Bri_Grid(Pattern_Item.Type, Pattern_Item.Speed, Pattern_Item.Bri, CommUI.Int_To_Color(Pattern_Item.But_Args[0].Color));
			if (Reset_flag)
			{
				Setting_Grid.Opacity = 0.5;
				Setting_Grid.IsEnabled = false;
			}
			else
			{
				Setting_Grid.Opacity = 1.0;
				Setting_Grid.IsEnabled = true;
			}
		}

		/// <summary>
		/// Sets the eight colour swatches from Default_FColor resources. With Change_flag set,
		/// swatch 0 takes Default_FColor8 and swatches 1 to 7 take Default_FColor0 to 6, shifted by
		/// one, so Default_FColor7 is not shown. Otherwise swatch n takes Default_FColorn.
		/// </summary>
		private void Change_F_Color(bool Change_flag)
		{
			if (Change_flag)
			{
				F_Color_0.Background = (SolidColorBrush)FindResource("Default_FColor8");
				F_Color_1.Background = (SolidColorBrush)FindResource("Default_FColor0");
				F_Color_2.Background = (SolidColorBrush)FindResource("Default_FColor1");
				F_Color_3.Background = (SolidColorBrush)FindResource("Default_FColor2");
				F_Color_4.Background = (SolidColorBrush)FindResource("Default_FColor3");
				F_Color_5.Background = (SolidColorBrush)FindResource("Default_FColor4");
				F_Color_6.Background = (SolidColorBrush)FindResource("Default_FColor5");
				F_Color_7.Background = (SolidColorBrush)FindResource("Default_FColor6");
				return;
			}
			F_Color_0.Background = (SolidColorBrush)FindResource("Default_FColor0");
			F_Color_1.Background = (SolidColorBrush)FindResource("Default_FColor1");
			F_Color_2.Background = (SolidColorBrush)FindResource("Default_FColor2");
			F_Color_3.Background = (SolidColorBrush)FindResource("Default_FColor3");
			F_Color_4.Background = (SolidColorBrush)FindResource("Default_FColor4");
			F_Color_5.Background = (SolidColorBrush)FindResource("Default_FColor5");
			F_Color_6.Background = (SolidColorBrush)FindResource("Default_FColor6");
			F_Color_7.Background = (SolidColorBrush)FindResource("Default_FColor7");
		}
	}

}
