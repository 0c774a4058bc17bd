/*
 * Loads and edits lighting profiles, runs the LED calibration steps, and paints the area buttons
 * from the loaded profile data. A profile is chosen by setting Pro_index, and then Ini_Area and
 * Ini_Ext_Led load the numbered XML files for onboard and external areas into Area_info and
 * ExtArea_info, recreating a file with a default color when it is missing or has the wrong number
 * of areas. Reset_Area_But and Set_Adv_MB_Layout then find the area buttons by composed names such
 * as "Area{n}_{index}" and color them from each area's pattern. Calibration advances
 * Led_Fun.Step_Index, and Show_Cal_Steps ends it and returns through Switch_Mode. Handlers that
 * change the combo box detach Profile_Comb_SelectionChanged first and reattach it afterwards, so
 * their own changes do not run it again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;
using picker;
namespace CalbeVex
{	
	/// <summary>
	/// RGB_UI.xaml 的互動邏輯
	/// </summary>
	public partial class RGB_UI : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Deletes the profile whose name equals the clicked button's text, but only while the
		/// combo box holds more than two items. The first matching item is removed, the selection
		/// falls back to the first item, and that item's profile is loaded.
		/// </summary>
		private void But_CombRemove_Click(object sender, RoutedEventArgs e)
		{
			if (this.Profile_Comb.Items.Count > 2)
			{
				// Removing an item and setting SelectedIndex would otherwise raise
				// SelectionChanged, which reloads areas and marks the profile as needing a save.
				// The handler is reattached inside the same branch, so it stays attached when
				// nothing is removed.
				this.Profile_Comb.SelectionChanged -= this.Profile_Comb_SelectionChanged;
				string s = ((Button)sender).Content.ToString();
				for (int i = 0; i < this.Profile_Comb.Items.Count; i++)
				{
					Profile_Comb_Class profile_Comb_Class = (Profile_Comb_Class)this.Profile_Comb.Items[i];
					if (profile_Comb_Class.Profile_Name.CompareTo(s) == 0)
					{
						profile_Comb_Class.Delete_Profile();
						this.Profile_Comb.Items.RemoveAt(i);
						// Pro_index must be set from the new selection before Ini_Area and
						// Ini_Ext_Led run, because both build their file paths from it.
						this.Profile_Comb.SelectedIndex = 0;
						this.Pro_index = ((Profile_Comb_Class)this.Profile_Comb.Items[this.Profile_Comb.SelectedIndex]).Profile_Index;
						this.Ini_Area();
						this.Ini_Ext_Led();
						this.Reset_Area_But(true);
						break;
				    }
			   }
			 this.Profile_Comb.SelectionChanged += this.Profile_Comb_SelectionChanged;
		   }
		}
		/// <summary>
		/// Rebuilds the combo box from CommUI.Get_Profile_List and selects the entry whose name
		/// equals Current_Profile's name. Current_Profile must already be set by Ini_Area. The
		/// selected index comes from the item's own Index field rather than from its position in
		/// the list.
		/// </summary>
		private void Add_Profile_Comb_Item()
		{
			System.Collections.Generic.List<Profile_Comb_Class> list = CommUI.Get_Profile_List();
			this.Profile_Comb.Items.Clear();
			foreach (Profile_Comb_Class profile_Comb_Class in list)
			{
				this.Profile_Comb.Items.Add(profile_Comb_Class);
				if (this.Current_Profile.Profile_Name.CompareTo(profile_Comb_Class.Profile_Name) == 0)
				{
					this.Profile_Comb.SelectedIndex = (int)profile_Comb_Class.Index;
				}
			}
		}
		private void Ini_Profile_Comb()
		{
			// Setting SelectedIndex while filling the list raises SelectionChanged, so the handler
			// is kept off until the items are in place.
			this.Profile_Comb.SelectionChanged -= this.Profile_Comb_SelectionChanged;
			// The combo box shows each Profile_Comb_Class by its Profile_Name property.
			this.Profile_Comb.DisplayMemberPath = "Profile_Name";
			this.Add_Profile_Comb_Item();
			this.Profile_Comb.SelectionChanged += this.Profile_Comb_SelectionChanged;
		}
		private void Profile_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.Profile_Comb.SelectionChanged -= this.Profile_Comb_SelectionChanged;

			// An entry with Profile_Index 999 adds a new profile numbered one above the entry just
			// before it. For example, if that entry has index 3, Pro_index becomes 4, Ini_Area
			// creates Pro4.xml if it is missing, and the list is rebuilt with the new profile
			// selected. This relies on the 999 entry having an item before it.
			if (((Profile_Comb_Class)this.Profile_Comb.SelectedItem).Profile_Index == 999)
			{
				int profile_Index = ((Profile_Comb_Class)this.Profile_Comb.Items[this.Profile_Comb.SelectedIndex - 1]).Profile_Index;
				this.Pro_index = profile_Index + 1;
				this.Ini_Area();
				this.Ini_Ext_Led();
				this.Reset_Area_But(true);
				this.Add_Profile_Comb_Item();
			}
			else
			{
			    this.Pro_index    = ((Profile_Comb_Class)this.Profile_Comb.Items[this.Profile_Comb.SelectedIndex]).Profile_Index;
				this.Ini_Area();
				this.Ini_Ext_Led();
				this.Reset_Area_But(true);
			}
			this.Profile_Comb.SelectionChanged += this.Profile_Comb_SelectionChanged;
			// Any profile switch, including adding one, shows the apply and reset buttons.
			this.Set_Need_Save(true);
		}
		/// <summary>
		/// Does nothing unless the button's Uid parses as an integer. A numeric Tag picks the
		/// device slot stored in Select_adv_devcie, which Set_Adv_Ext_Layout later uses to index
		/// Device_But_Array. A non-numeric Tag keeps the previous slot.
		/// </summary>
		private void But_Device_Click(object sender, RoutedEventArgs e)
		{
			Button button = (Button)sender;
			int num = 0;
			int captureSampleDelay = -1;
			if (int.TryParse(button.Uid, out num))
			{
				if (int.TryParse(button.Tag.ToString(), out captureSampleDelay))
				{
					this.Select_adv_devcie = captureSampleDelay;
				}
				this.Switch_Mode(1, button.Content.ToString());
			}
		}
		private void but_cal_Click(object sender, RoutedEventArgs e)
		{
			this.StartCalibration();
		}
		/// <summary>
		/// Calibrates the currently selected area, starting at step 1. All five color buttons are
		/// enabled again because each is disabled after it is picked in a run.
		/// </summary>
		private void StartCalibration()
		{
			this.Led_Fun.Calibration_Zone = this.Area_index_num;
			this.Led_Fun.Step_Index = 1;
			this.Cal_Red.IsEnabled = true;
			this.Cal_Green.IsEnabled = true;
			this.Cal_Blue.IsEnabled = true;
			this.Cal_White.IsEnabled = true;
			this.Cal_Black.IsEnabled = true;
			this.Show_Cal_Steps();
		}
		/// <summary>
		/// The button's Uid is the color code passed to Set_Calibration_Value. Codes 4 and 5 also
		/// switch White_Support on and off. The picked button is disabled so it cannot be chosen
		/// twice.
		/// </summary>
		private void But_Cal_Color_Click(object sender, RoutedEventArgs e)
		{
			Button button = (Button)sender;
			int num = 0;
			if (int.TryParse(button.Uid, out num))
			{
				if (num == 4)
				{
					this.Led_Fun.LEd_Layout.White_Support = 1;
				}
				else if (num == 5)
				{
					this.Led_Fun.LEd_Layout.White_Support = 0;
				}
				this.Led_Fun.Set_Calibration_Value(num);
				button.IsEnabled = false;

				// Picks at steps 1 and 2 only advance the step. The pick at step 3 lights the LED
				// for step 4, records code 5, and jumps to step 5, so the following Show_Cal_Steps
				// call ends the calibration.
				if (this.Led_Fun.Step_Index == 3)
				{
					this.Led_Fun.Step_Index = 4;
					this.Led_Fun.Calibration_LED();
					this.Led_Fun.Set_Calibration_Value(5);
					this.Led_Fun.Step_Index = 5;
				}
				else
				{
					this.Led_Fun.Step_Index++;
				}
				this.Show_Cal_Steps();
			}
		}
		private void Show_Cal_Steps()
		{
			// Below step 5, the calibration grid replaces the settings grid. Red, green and blue
			// are offered on every step except 4, which offers white and black instead. The LED is
			// lit for the current step, and the label reads, for example, "Step2(1)" for step 2 on
			// zone 1.
			if (this.Led_Fun.Step_Index < 5)
			{

				if (this.Cal_grid.Visibility == Visibility.Hidden)
				{
					this.Setting_Grid.Visibility = Visibility.Hidden;
					this.Cal_grid.Visibility = Visibility.Visible;
				}
				if (this.Led_Fun.Step_Index != 4)
				{
					this.Cal_Red.Visibility = Visibility.Visible;
					this.Cal_Green.Visibility = Visibility.Visible;
					this.Cal_Blue.Visibility = Visibility.Visible;
					this.Cal_White.Visibility = Visibility.Hidden;
					this.Cal_Black.Visibility = Visibility.Hidden;
				}
				else
				{
					this.Cal_Red.Visibility = Visibility.Hidden;
					this.Cal_Green.Visibility = Visibility.Hidden;
					this.Cal_Blue.Visibility = Visibility.Hidden;
					this.Cal_White.Visibility = Visibility.Visible;
					this.Cal_Black.Visibility = Visibility.Visible;
				}
			
				this.Led_Fun.Calibration_LED();
				this.Cal_Label.Content = "Step" + this.Led_Fun.Step_Index.ToString() + "(" + this.Led_Fun.Calibration_Zone + ")";
				this.Cal_Desp.Text = "The RGB Header LED Strip Should Light Up.\nEnsure that you are using an RGB LED Strip and that it is Properly connected.\nPlease Select Color you see!";
				
            }
			else
			{
				// When calibration is finished, the step resets to 1, the area selection is
				// cleared to -1, the result is applied, and control returns to the first device
				// button.
				this.Cal_grid.Visibility = Visibility.Hidden;
				this.Led_Fun.Step_Index = 1;
				this.Area_index_num = -1;
				CommUI.Set_Easy_Pattern_color_Key(this.Led_Fun);
				this.Switch_Mode(1, this.Device_But_Array[0].Device_name);
			}
		}
		private void but_white_Click(object sender, RoutedEventArgs e)
		{
			// An Enabled_White value of 0 or -1 counts as off and turns white on; any other value
			// turns it off. Area_index_num must be a valid index, so an area must be selected
			// first.
			if (this.Area_info[this.Area_index_num].Pattern_info.Enabled_White == 0 || this.Area_info[this.Area_index_num].Pattern_info.Enabled_White == -1)
			{
				this.Area_info[this.Area_index_num].Pattern_info.Enabled_White = 1;
				this.Led_Fun.Set_White_X299(this.Area_index_num, true);
			}
			else
			{
				this.Area_info[this.Area_index_num].Pattern_info.Enabled_White = 0;
				this.Led_Fun.Set_White_X299(this.Area_index_num, false);
			}
		}
		/// <summary>
		/// Saves onboard and external areas to the current profile's two files before making that
		/// profile current on Led_Fun and applying it.
		/// </summary>
		private void But_Apply(object sender, RoutedEventArgs e)
		{
			CommUI.Export_to_xml(this.Area_info, this.Current_Profile.Profile_Path, this.Current_Profile.Profile_Name);
			CommUI.Export_to_xml(this.ExtArea_info, this.Current_Profile.Ext_Profile_Path, this.Current_Profile.Profile_Name);
			this.Led_Fun.Current_Profile = (int)this.Current_Profile.Profile_Index;
			CommUI.Set_Easy_Pattern_color_Key(this.Led_Fun);
			this.Switch_Mode(1, this.Device_But_Array[0].Device_name);
		}
		private void But_Reset(object sender, RoutedEventArgs e)
		{
		}
		private void Create_Adv_Pattern_Comb()
		{
			this.Adv_pattern_Comb.Show_Pattern();
		}
		private void Adv_pattern_Comb_On_Pattern_Change(CommUI.Pattern_Comb_Item sampleParam)
		{
		}
		private void Advmode_Fun()
		{
			// Sends both the onboard and the external area lists to the hardware, then applies the
			// color keys.
			this.Led_Fun.Adv_mode_Apply(this.Area_info,this.ExtArea_info);
			CommUI.Set_Easy_Pattern_color_Key(this.Led_Fun);
		}
		/// <summary>
		/// Colors a button's border from an area's pattern and stores the pattern type as text in
		/// its Tag. The listed types use the pattern's gradient stops; a button whose content is
		/// "VER" gets a top-to-bottom gradient, and any other button gets a left-to-right one.
		/// </summary>
		private void Set_Area_Button(Button Target_Button, CommUI.Area_class Temp_Area)
		{
			int num = 6;
			Target_Button.Tag = Temp_Area.Pattern_info.Type.ToString();
			switch (Temp_Area.Pattern_info.Type)
			{
			
			case 6:
			case 7:
			case 9:
			case 16:
			case 18:
			case 19:
			case 33:
				{
					LinearGradientBrush linearGradientBrush = new LinearGradientBrush();
					LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush();
					linearGradientBrush.GradientStops = Temp_Area.Pattern_info.Bg_Brush_Linear.GradientStops;
					
					linearGradientBrush.StartPoint = new Point(0.0, 0.5);
					linearGradientBrush.EndPoint = new Point(1.0, 0.5);
					linearGradientBrush2.GradientStops = Temp_Area.Pattern_info.Bg_Brush_Linear.GradientStops;
					
					linearGradientBrush2.StartPoint = new Point(0.5, 0.0);
					linearGradientBrush2.EndPoint = new Point(0.5, 1.0);
					if (Target_Button.Content.ToString().CompareTo("VER") == 0)
					{
						Target_Button.BorderBrush = linearGradientBrush2;
					}
					else
					{
						Target_Button.BorderBrush = linearGradientBrush;
					}
					break;
				}
			default:
				{

					Target_Button.BorderBrush = Temp_Area.Pattern_info.Bg_Brush_Solid;
					break;
				}
			}
			// Copies the Tag and border to the companion buttons Name_1_LED through Name_5_LED,
			// skipping any that do not exist. For example, Area2_0 updates Area2_0_1_LED up to
			// Area2_0_5_LED.
			for (int i = 1; i < num; i++)
			{
				string text = Target_Button.Name + "_" + i.ToString() + "_LED";
				Button button = (Button)this.FindName(text);
				if (button != null)
				{
					button.Tag = Target_Button.Tag;
					button.BorderBrush = Target_Button.BorderBrush;
				}
			}
		}
		/// <summary>
		/// A device tied to an external area (Ext_Area_number not -1) takes that area's pattern
		/// when the number is in range; otherwise it keeps its old pattern. Devices with -1 take
		/// the first onboard area's pattern when any onboard area exists.
		/// </summary>
		private void Set_Adv_Device_Button()
		{
			int i = 0;
			int num = 0;
			for (i = 0; i < this.Device_But_Array.Count; i++)
			{
				if (this.Device_But_Array[i].Ext_Area_number != -1)
				{
					num = this.Device_But_Array[i].Ext_Area_number;
					if (num < this.ExtArea_info.Count)
					{
						this.Device_But_Array[i].Adv_Pattern = this.ExtArea_info[num].Pattern_info;
					}
				}
				else if (this.Area_info.Count != 0)
				{
					this.Device_But_Array[i].Adv_Pattern = this.Area_info[0].Pattern_info;
				}
			}
		}
		/// <summary>
		/// Loads the external-area profile ExtPro{Pro_index}.xml, sized to the layout's external
		/// LED list. After loading, each area is linked to its LED entry both ways, and the loop
		/// relies on the two counts matching.
		/// </summary>
		private void Ini_Ext_Led()
		{
			Style resource = base.FindResource("CmbxItmStyle") as Style;
			string   text  = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\ExtPro" + Pro_index.ToString() + ".xml";
			// The casts through long and ulong keep the int's bit pattern, so a negative value
			// such as -1 becomes 0xFFFFFFFF.
			System.Windows.Media.Color color = CommUI.Int_To_Color((uint)((ulong)((long)CommUI.Get_Default_Color_from_Appcenter())));
			
			if (!File.Exists(text)) {
				CommUI.Creative_Profile(text, Led_Fun.LEd_Layout.Ext_Led_Array.Count,color, "ExProfile " + Pro_index.ToString());
				
			}
			
			ExtArea_info = CommUI.Inport_from_xml(text, resource);
			// A file whose area count no longer matches the layout is overwritten with a fresh
			// default profile and read again.
			if (ExtArea_info.Count != Led_Fun.LEd_Layout.Ext_Led_Array.Count)
			{
				CommUI.Creative_Profile(text, Led_Fun.LEd_Layout.Ext_Led_Array.Count, color,"ExProfile " + Pro_index.ToString());
				ExtArea_info = CommUI.Inport_from_xml(text, resource);
			}
			
			for (int i = 0; i < Led_Fun.LEd_Layout.Ext_Led_Array.Count; i++)
			{
				ExtArea_info[i].Ext_Area_id = Led_Fun.LEd_Layout.Ext_Led_Array[i].extLDev;
				ExtArea_info[i].Area_index = Led_Fun.LEd_Layout.Ext_Led_Array[i].DivsNum;
				Led_Fun.LEd_Layout.Ext_Led_Array[i].Ext_Area = ExtArea_info[i];
			}
		}
		/// <summary>
		/// Refills Area_info from the given file only when the file has exactly as many areas as
		/// Area_info already holds. If the counts differ, it returns false and leaves Area_info
		/// unchanged. A missing file only sets the result to false; the import still runs.
		/// </summary>
		private bool Ini_Area(string Profile_file_path)
		{
			bool flag = true;
			Style resource = base.FindResource("CmbxItmStyle") as Style;
			
			int num = CommUI.Get_Default_Color_from_Appcenter();
			System.Windows.Media.Color color = CommUI.Int_To_Color((uint)((ulong)((long)num)));
			if (!File.Exists(Profile_file_path))
			{
				flag = false;
			}
			List<CommUI.Area_class> list = CommUI.Inport_from_xml(Profile_file_path, resource);
			if (this.Area_info.Count != list.Count)
			{
				flag = false;
			}
			else
			{
				this.Area_info.Clear();
				foreach (CommUI.Area_class item in list)
				{
					this.Area_info.Add(item);
				}
			}
			return flag;
		}
		/// <summary>
		/// Loads the onboard profile Pro{Pro_index}.xml, creating or recreating it with Area_num
		/// areas in the default color when it is missing or the wrong size. It then rebuilds
		/// Current_Profile, which Add_Profile_Comb_Item and But_Apply rely on.
		/// </summary>
		private void Ini_Area()
		{
			Style resource = base.FindResource("CmbxItmStyle") as Style;
			string text;
			text = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\Pro" + Pro_index.ToString() + ".xml";
			System.Windows.Media.Color color = CommUI.Int_To_Color((uint)((ulong)((long)CommUI.Get_Default_Color_from_Appcenter())));
			if (!File.Exists(text))
			{
				CommUI.Creative_Profile(text, Area_num,color, "Profile " + Pro_index.ToString());
		    }
		    Area_info = CommUI.Inport_from_xml(text, resource);
			if (Area_info.Count != Area_num)
			{
				CommUI.Creative_Profile(text, Area_num, color, "Profile " + Pro_index.ToString());
				Area_info = CommUI.Inport_from_xml(text, resource);
			}
			Current_Profile = new Profile_Comb_Class("Profile " + Pro_index.ToString(), System.Windows.Visibility.Visible, Pro_index,text);
		}
		/// <summary>
		/// Loads an image from the application's Image folder through a pack URI. Any failure is
		/// ignored, and mb_Image keeps its previous source.
		/// </summary>
		private void Set_MB_Image(string Image_uri)
		{
			try
			{
				string uriString = "pack://application:,,,/CalbeVex;component/Image/" + Image_uri;
				this.mb_Image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(uriString));
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Shows the selected device's pattern button enlarged on Show_But, disabled so it only
		/// displays. The listed pattern types draw with the gradient brush, and the rest draw with
		/// the solid brush.
		/// </summary>
		private void Set_Adv_Ext_Layout()
		{
			this.Show_But.Content = this.Device_But_Array[this.Select_adv_devcie].Pattern_Button_Obj.Content;
			this.Show_But.Uid = this.Device_But_Array[this.Select_adv_devcie].Pattern_Button_Obj.Uid;
			this.Show_But.Style = this.Device_But_Array[this.Select_adv_devcie].Pattern_Button_Obj.Style;
			this.Show_But.Width = 360.0;
			this.Show_But.Height = 300.0;
			this.Show_But.IsEnabled = false;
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
			this.Create_Adv_Pattern_Button();
		}
		private void Set_Adv_MB_Layout()
		{
			// On platforms 1 to 3, the canvas and button names use Led_Fun.Area_ID. A missing
			// button is replaced by a new unnamed Button, so Area_But_Array keeps one entry per
			// area.
			this.Area_But_Array.Clear();
			if (this.Led_Fun.LEd_Layout.Platform_ID == 1 || this.Led_Fun.LEd_Layout.Platform_ID == 2 || this.Led_Fun.LEd_Layout.Platform_ID == 3)
			{
				Canvas canvas = (Canvas)this.FindName("Area" + this.Led_Fun.Area_ID.ToString() + "_Canvsa");
				if (canvas != null)
				{
					canvas.Visibility = Visibility.Visible;
					foreach (CommUI.Area_class current in this.Area_info)
					{
						string text = "";
						text = "Area" + this.Led_Fun.Area_ID.ToString() + "_" + current.Area_index.ToString();
						Button button = (Button)this.FindName(text);
						if (button != null)
						{
							button.Opacity = 1.0;
                            this.Area_But_Array.Add(button);
							this.Set_Area_Button(button, current);
						}
						else
						{
							button = new Button();
							this.Area_But_Array.Add(button);
						}
					}
				}
			}
			else
			{
				// On other platforms, the canvas is named by the area count, while button names
				// group the counts. For example, 9 areas shows "Area9_Canvsa" but uses
				// "Area8_{index}" buttons. Counts outside the listed cases get no button name, and
				// missing buttons are skipped.
				Canvas canvas2 = (Canvas)this.FindName("Area" + this.Area_info.Count.ToString() + "_Canvsa");
				if (canvas2 != null)
				{
					canvas2.Visibility = Visibility.Visible;
					foreach (CommUI.Area_class current2 in this.Area_info)
					{
						string text2 = "";
						int count = this.Area_info.Count;
						switch (count)
						{
						case 10:
						case 11:
							text2 = "Area10_" + current2.Area_index.ToString();
							break;
						case 8:
						case 9:
							text2 = "Area8_" + current2.Area_index.ToString();
							break;
						case 5:
							text2 = "Area5_" + current2.Area_index.ToString();
							break;
						case 4:
							text2 = "Area4_" + current2.Area_index.ToString();
							break;
						case 2:
						case 3:
							text2 = "Area2_" + current2.Area_index.ToString();
							break;
						}
						Button button2 = (Button)this.FindName(text2);
						if (button2 != null)
						{
							button2.Opacity = 1.0;
							this.Area_But_Array.Add(button2);
							this.Set_Area_Button(button2, current2);
						}
					}
				}
			}
			// Layouts 0 and 3 use the same picture with a larger top margin. Values outside 0 to 3
			// leave the picture and margin unchanged.
			switch (this.Led_Fun.LEd_Layout.MB_Layout)
			{
			case 0:
				{
					this.mb_Image.Margin = new Thickness(80.0, 100.0, 0.0, 0.0);
					this.Set_MB_Image("product_mb_3.png");
					break;
				}
			case 1:
				{
					this.mb_Image.Margin = new Thickness(80.0, 40.0, 0.0, 0.0);
					this.Set_MB_Image("product_mb_1.png");
					break;
				}
			case 2:
				{
					this.mb_Image.Margin = new Thickness(80.0, 40.0, 0.0, 0.0);
					this.Set_MB_Image("product_mb_2.png");
					break;
				}
			case 3:
				{
					this.mb_Image.Margin = new Thickness(80.0, 100.0, 0.0, 0.0);
					this.Set_MB_Image("product_mb_3.png");
					break;
				}
			}
			this.Patch_Ledbar();
		}
		/// <summary>
		/// Applies only to two-area boards. It checks a fixed series of model-name substrings
		/// against the uppercased product name, in order, and the first match decides which Area2_0
		/// LED segments are collapsed. If none matches, the main area and segments 1 to 4 are
		/// collapsed.
		/// </summary>
		private void Patch_Ledbar()
		{
			string text = this.Led_Fun.Product_Name.ToUpper();
			if (this.Area_num == 2)
			{
				int num = text.IndexOf("Z270X-GAMING SOC");
				if (num != -1)
				{
					this.Area2_0.Visibility = Visibility.Collapsed;
					this.Area2_0_1_LED.Visibility = Visibility.Collapsed;
				}
				else
				{
					num = text.IndexOf("GAMING B8");
					if (num != -1)
					{
						this.Area2_0_1_LED.Visibility = Visibility.Collapsed;
						this.Area2_0_4_LED.Visibility = Visibility.Collapsed;
					}
					else
					{
						num = text.IndexOf("GAMING M8");
						if (num != -1)
						{
							this.Area2_0_1_LED.Visibility = Visibility.Collapsed;
							this.Area2_0_4_LED.Visibility = Visibility.Collapsed;
						}
						else
						{
							num = text.IndexOf("B250M-GAMING5");
							if (num != -1)
							{
								this.Area2_0_1_LED.Visibility = Visibility.Collapsed;
								this.Area2_0_4_LED.Visibility = Visibility.Collapsed;
							}
							else
							{
								num =text.IndexOf("Z270N-GAMING 5");
								if (num != -1)
								{
									this.Area2_0_1_LED.Visibility = Visibility.Collapsed;
									this.Area2_0_2_LED.Visibility = Visibility.Collapsed;
								}
								else
								{
									num = text.IndexOf("AB350-GAMING 3");
									if (num != -1)
									{
										this.Area2_0.Visibility = Visibility.Collapsed;
										this.Area2_0_1_LED.Visibility = Visibility.Collapsed;
										this.Area2_0_4_LED.Visibility = Visibility.Collapsed;
									}
									else
									{
										num = text.IndexOf("AB350N-GAMING WIFI");
										if (num != -1)
										{
											this.Area2_0.Visibility = Visibility.Collapsed;
											this.Area2_0_1_LED.Visibility = Visibility.Collapsed;
											this.Area2_0_2_LED.Visibility = Visibility.Collapsed;
											this.Area2_0_4_LED.Visibility = Visibility.Collapsed;
											this.Area2_0_5_LED.Visibility = Visibility.Collapsed;
										}
										else
										{
											this.Area2_0.Visibility = Visibility.Collapsed;
											this.Area2_0_1_LED.Visibility = Visibility.Collapsed;
											this.Area2_0_2_LED.Visibility = Visibility.Collapsed;
											this.Area2_0_3_LED.Visibility = Visibility.Collapsed;
											this.Area2_0_4_LED.Visibility = Visibility.Collapsed;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		private void But_Area_Click(object sender, RoutedEventArgs e)
		{
			// Picking an area closes any calibration grid that is still open.
			if (this.Cal_grid.Visibility == Visibility.Visible)
			{
				this.Cal_grid.Visibility = Visibility.Hidden;
			}
			this.Set_Area_But_Status((Button)sender);
		}
		/// <summary>
		/// Buttons are matched by Uid: the clicked area is shown fully opaque and the others are
		/// dimmed to half. The Uid is parsed straight into Area_index_num; a non-numeric Uid leaves
		/// it at -1, and then no pattern buttons are built.
		/// </summary>
		private void Set_Area_But_Status(Button Area_But)
		{
			foreach (Button current in this.Area_But_Array)
			{
				if (current.Uid.CompareTo(Area_But.Uid) == 0)
				{
					current.Opacity = 1.0;
					if (int.TryParse(current.Uid, out this.Area_index_num))
					{
						this.Create_Adv_Pattern_Button();
					}
					else
					{
						this.Area_index_num = -1;
					}
				}

				else
				{
					current.Opacity = 0.5;
				}
			}
		}
		private void But_SubDevice_Click(object sender, RoutedEventArgs e)
		{
			int num = 0;
			int.TryParse(((Button)sender).Uid, out num);
		}
		/// <summary>
		/// The button's Uid is the pattern number; a non-numeric Uid does nothing.
		/// </summary>
		private void But_EzmodePattern_Click(object sender, RoutedEventArgs e)
		{
			int num = 0;
			if (int.TryParse(((Button)sender).Uid, out num))
			{
				this.Led_Fun.Current_Pattern = num;
				this.Switch_Mode(0, "RGB FUSION");
			}
		}
		/// <summary>
		/// Patterns 22 and 32 differ from the rest. Pattern 22 writes a demo profile, choosing the
		/// variant by whether Platform_ID is 1, then loads it and applies it without external
		/// areas; it skips Set_Current_Ezmode. Pattern 32 enables two buttons and starts game mode
		/// before enabling easy mode.
		/// </summary>
		private void Ezmode_Fun(int Sel)
		{
			this.Led_Fun.Current_Pattern = Sel;
			CommUI.Set_Easy_Pattern_color_Key(this.Led_Fun);
			switch (this.Led_Fun.Current_Pattern)
			{
			case 22:
				{
					List<CommUI.Area_class> area_info = new List<CommUI.Area_class>();
					string text = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\Demo.xml";
					if (Led_Fun.LEd_Layout.Platform_ID == 1)
					{
						CommUI.Creative_DemoProfile_X299(text);
					}
					else
					{
						CommUI.Creative_DemoProfile_Z370(text);
					}
					Style resource = base.FindResource("CmbxItmStyle") as Style;
					area_info = CommUI.Inport_from_xml(text, resource);
					this.Led_Fun.Adv_mode_Apply(area_info,null);
					break;
				}
			case 32:
				
					this.but_cs.IsEnabled = true;
					this.but_pcs.IsEnabled = true;
					this.Game_Obj.Start_Game_mode();
					
					this.Led_Fun.Set_Current_Ezmode(true);
				break;
			default:
					this.Led_Fun.Set_Current_Ezmode(true);
					break;
			}
            
           
		}
		/// <summary>
		/// The bneedSave flag makes repeated calls with the same value do nothing, so the buttons
		/// change only when the state flips.
		/// </summary>
		private void Set_Need_Save(bool Save_flag)
		{
			if (Save_flag)
			{
				if (!this.bneedSave)
				{
					this.but_apply.Visibility = Visibility.Visible;
					this.but_reset.Visibility = Visibility.Visible;
					this.bneedSave = true;
				}
			}
			else
			{
				if (this.bneedSave)
				{
					this.but_apply.Visibility = Visibility.Hidden;
					this.but_reset.Visibility = Visibility.Hidden;
					this.bneedSave = false;
				}
			}
		}
		private void Reset_Area_But(bool Set_ALL)
		{
			string text = "";
			// With Set_ALL false, only the selected area is repainted. Its button name uses the
			// raw area count, so 9 areas looks up "Area9_{index}". The save flag is set only when
			// that button exists.
			if (!Set_ALL)
			{

				if (this.Led_Fun.LEd_Layout.Platform_ID == 1 || this.Led_Fun.LEd_Layout.Platform_ID == 2 || this.Led_Fun.LEd_Layout.Platform_ID == 3)
				{
					text = "Area" + this.Led_Fun.Area_ID.ToString() + "_" + this.Area_index_num.ToString();
				}
				else
				{
					text = "Area" + this.Area_info.Count.ToString() + "_" + this.Area_index_num.ToString();
				}
				Button button = (Button)this.FindName(text);
				if (button != null)
				{
					this.Set_Area_Button(button, this.Area_info[this.Area_index_num]);
					this.Set_Adv_Pattern_Status(this.Area_info[this.Area_index_num].Pattern_info);          
					this.Set_Need_Save(true);
					return;
				}
			}
			else
			{
				// With Set_ALL true, every area is repainted using the same grouped names as
				// Set_Adv_MB_Layout, and the save flag is set even if no button was found.
				foreach (CommUI.Area_class current in this.Area_info)
				{

					if (this.Led_Fun.LEd_Layout.Platform_ID == 1 || this.Led_Fun.LEd_Layout.Platform_ID == 2 || this.Led_Fun.LEd_Layout.Platform_ID == 3)
					{
						text = "Area" + this.Led_Fun.Area_ID.ToString() + "_" + current.Area_index.ToString();
					}
					else
					{
						int count = this.Area_info.Count;
						switch (count)
						{
						case 10:
						case 11:
							text = "Area10_" + current.Area_index.ToString();
							break;
						case 8:
						case 9:
							text = "Area8_" + current.Area_index.ToString();
							break;
						case 5:
							text = "Area5_" + current.Area_index.ToString();
							break;
						case 4:
							text = "Area4_" + current.Area_index.ToString();
							break;
						case 2:
						case 3:
							text = "Area2_" + current.Area_index.ToString();
							break;
						}
					}
					Button button2 = (Button)this.FindName(text);
					if (button2 != null)
					{
						this.Set_Area_Button(button2, current);
						this.Set_Adv_Pattern_Status(current.Pattern_info);
					}
				}
				this.Set_Need_Save(true);
			}
		}
	}
}
