using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace VGAUI
{
    /// <summary>
    /// Core of VGA_Fan: the state the other pieces share, the constructor and the selection
    /// helpers, plus the members the host (RGB_UI, as VGA3FAN) calls.
    /// </summary>
    public partial class VGA_Fan : UserControl
    {
        // Pattern type numbers, the same values as the host's CommUI (the host references this
        // assembly, so they cannot be taken from there).
        private const int PatternType_other = 0xa;
        private const int PatternType_DFlash = 0xb;
        private const int PatternType_Digital_Shaking = 0xe;
        private const int PatternType_Digital_Explode = 0xf;
        private const int PatternType_Digital_Recover = 0x10;
        private const int PatternType_Digital_DMeteor = 0x11;
        private const int PatternType_Digital_Colorrain = 0x13;
        private const int PatternType_Demo = 0x16;
        private const int PatternType_DDR1 = 0x18;
        private const int PatternType_DDR2 = 0x19;
        private const int PatternType_DDR4 = 0x1b;
        private const int PatternType_Wave2 = 0x25;
        private const int PatternType_VGA_COLOR_SHIFT = 39;
        private const int PatternType_VGA_CLAWS = 40;
        private const int PatternType_VGA_RAINBOW_LOOP = 41;
        private const int PatternType_Monitor_0 = 45;
        private const int PatternType_Monitor_1 = 46;
        private const int PatternType_Monitor_2 = 47;
        private const int PatternType_LEGO = 61;
        private const int PatternType_AORURA = 62;
        private const int PatternType_TEMPA = 63;
        private const int PatternType_TEMPB = 64;
        private const int PatternType_DDR5_2 = 68;

        /// <summary>
        /// Raised for every selection or panel change; But_Sel tells the host what the Sender is.
        /// </summary>
        public event Click_delegate ButClick_Fun;

        public List<VGA_Area_Class> Area_List = new List<VGA_Area_Class>();
        public VGA_Area_Class Selected_Area;
        public int Max_but_num;
        public bool Have_Select;
        public int Select_Count;
        public bool IsSelect_Panel;
        public ResourceDictionary Lang_Resource;

        private Rect Select_Area;
        private Point Start_point;
        private Click_selection Sel_Device = Click_selection.None;
        private List<Rect> But_Rect = new List<Rect>();
        private string Area_Prefix = "Area_";
        private double Select_Op = 1.0;
        private double No_Select_Op = 0.4;
        private LinearGradientBrush AIO_Stroke;
        private AIO_Panel_struct Org_Struct;
        private AIO_Panel_struct Send_Struct;
        private Button Sel_BG_But;
        private int HW_Check;
        private int P1200_Panel_Mode;

        public VGA_Fan()
        {
            InitializeComponent();
            // Set_Panel_color recolours the last clicked colour button; the first one until then.
            Sel_BG_But = but_color1;
        }

        /// <summary>
        /// Shows the device area for the layout and sets the device the area belongs to. The
        /// host passes 0 for the "Area_" buttons, 1 for "Area2_", and N for "AreaN_" above that;
        /// Model_Number, the host's device model, picks the cooler of area 9.
        /// </summary>
        public void Ini_Area_Info(int Area_Num, Visibility Show_Bk, int Model_Number = 0)
        {
            int Device_Area = (Area_Num < 2) ? Area_Num + 1 : Area_Num;
            for (int i = 1; i <= 18; i++)
            {
                if (FindName("VGA_Device_Area_" + i) is UIElement mArea)
                {
                    mArea.Visibility = (i == Device_Area) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            Device_Bk.Visibility = Show_Bk;
            // The device is the one each area's handlers report to the host.
            switch (Device_Area)
            {
                case 6: Sel_Device = Click_selection.N166; break;
                case 8: Sel_Device = Click_selection.M4; break;
                case 9:
                    // Models 68, 106, 144 and 146: the liquid cooler, its V2, V2H and V2EX.
                    Sel_Device = Model_Number == 106 ? Click_selection.LIQUID_V2 : Model_Number == 144 ? Click_selection.AIOV2H
                        : Model_Number == 146 ? Click_selection.AIOV2EX : Click_selection.LIQUID;
                    Ini_AIO_Args();
                    break;
                case 10: Sel_Device = Click_selection.GameBox2; break;
                case 11: Sel_Device = Click_selection.VGA2; break;
                case 12: Sel_Device = Click_selection.VGA; break;
                case 13: Sel_Device = Click_selection.ENE_DDR; break;
                case 14: Sel_Device = Click_selection.VGAN30; break;
                case 15: Sel_Device = Click_selection.VGAN30_WO; break;
                case 16: Sel_Device = Click_selection.VGA3RING; break;
                case 17: Sel_Device = Click_selection.VGAN3070_Panel; break;
                case 18: Sel_Device = Click_selection.Power1200; break;
                default: Sel_Device = Click_selection.None; break;
            }
            Selected_Area = null;
            IsSelect_Panel = false;
            Get_But_Rect((Device_Area == 1) ? "Area_" : "Area" + Device_Area + "_");
        }

        /// <summary>
        /// Builds one "Area13_" button per LED of each memory module: module d, LED l is index
        /// d * LED_Count + l. The buttons of an earlier call are removed first.
        /// </summary>
        public void Ini_Ene_DDR_LED_Button(int DDR_Count, int LED_Count)
        {
            foreach (Button mOld in VGA_Device_Area_13.Children.OfType<Button>().ToList())
            {
                UnregisterName(mOld.Name);
                VGA_Device_Area_13.Children.Remove(mOld);
            }
            for (int d = 0; d < DDR_Count; d++)
            {
                for (int l = 0; l < LED_Count; l++)
                {
                    int Index = d * LED_Count + l;
                    Button mBut = new Button() { Name = "Area13_" + Index, Uid = Index.ToString(), Width = 30, Height = 14, Opacity = No_Select_Op };
                    Canvas.SetLeft(mBut, 40 + d * 50);
                    Canvas.SetTop(mBut, 40 + l * 18);
                    mBut.Click += Area_Pattern_But_Click;
                    VGA_Device_Area_13.Children.Add(mBut);
                    RegisterName(mBut.Name, mBut);
                }
            }
        }

        /// <summary>
        /// True once the host has subscribed ButClick_Fun, so it subscribes only once.
        /// </summary>
        public bool Check_Event_Ini()
        {
            return ButClick_Fun != null;
        }

        /// <summary>
        /// True when every area is selected.
        /// </summary>
        public bool Check_N30_Selectall_Flag()
        {
            return Area_List.Count > 0 && Area_List.TrueForAll(mArea => mArea.Selected);
        }

        /// <summary>
        /// True when every area has the same pattern as the first.
        /// </summary>
        public bool Check_Pattern_repeat()
        {
            return Area_List.Count > 0 && Area_List.TrueForAll(mArea => mArea.Patterm == Area_List[0].Patterm);
        }

        /// <summary>
        /// Counts the selected areas into Select_Count and Have_Select.
        /// </summary>
        public int Get_Select_Count()
        {
            Select_Count = Area_List.Count(mArea => mArea.Selected);
            Have_Select = Select_Count > 0;
            return Select_Count;
        }

        /// <summary>
        /// Redraws every area's button (and its "_LED" copy) from Area_List; Select_All selects
        /// them all first.
        /// </summary>
        public void Set_Area_Info(Set_info_selection Sel, string Area_Name, bool Select_All = false)
        {
            for (int i = 0; i < Area_List.Count; i++)
            {
                Set_Area_Info_Selected(Sel, Area_Name, i, Select_All);
            }
            // Selected_Area stays a selected area while any is selected.
            if (Selected_Area == null || !Selected_Area.Selected)
            {
                Selected_Area = Area_List.LastOrDefault(mArea => mArea.Selected);
            }
            Get_Select_Count();
        }

        /// <summary>
        /// Redraws one area's button: the brush of its pattern, and the selected or unselected
        /// opacity. Select marks the area selected and makes it Selected_Area. For a selected
        /// area, Set_Block, Byte5_Colorindex, AREA_LIST and Color_Liner show the gradient brush,
        /// Set_by_ColorDivide_Solid and Color_Solid the solid one.
        /// </summary>
        public void Set_Area_Info_Selected(Set_info_selection Sel, string Area_Name, int Index, bool Select = false)
        {
            if (Index < 0 || Index >= Area_List.Count)
            {
                return;
            }
            VGA_Area_Class mArea = Area_List[Index];
            if (Select)
            {
                mArea.Selected = true;
                Selected_Area = mArea;
            }
            bool Liner = Is_Liner_Pattern(mArea.Patterm);
            if (mArea.Selected)
            {
                switch (Sel)
                {
                    case Set_info_selection.Set_Block:
                    case Set_info_selection.Byte5_Colorindex:
                    case Set_info_selection.AREA_LIST:
                    case Set_info_selection.Color_Liner:
                        Liner = true;
                        break;
                    case Set_info_selection.Set_by_ColorDivide_Solid:
                    case Set_info_selection.Color_Solid:
                        Liner = false;
                        break;
                }
            }
            Brush mBrush = Liner ? (Brush)mArea.BG_Liner : mArea.BG_Solid;
            foreach (string But_Name in new string[] { Area_Name + Index, Area_Name + Index + "_LED" })
            {
                if (FindName(But_Name) is Button mBut)
                {
                    if (mBrush != null)
                    {
                        mBut.Background = mBrush;
                    }
                    mBut.Opacity = mArea.Selected ? Select_Op : No_Select_Op;
                }
            }
            Get_Select_Count();
        }

        /// <summary>
        /// The pattern types the host draws with a gradient brush; all others are solid.
        /// </summary>
        private static bool Is_Liner_Pattern(int Pattern)
        {
            switch (Pattern)
            {
                case 6: case 7: case 9: case 16: case 18: case 19: case 23: case 24:
                case 26: case 28: case 29: case 33: case 611:
                    return true;
                default:
                    return Pattern >= 38 && Pattern <= 66;
            }
        }

        /// <summary>
        /// A click may select a zone only while its button is shown.
        /// </summary>
        private bool Check_Area_BG_Selected(int Index)
        {
            return !(FindName(Area_Prefix + Index) is Button mBut) || mBut.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Stores the rectangle of each "Area_Name" + index button (index below Max_but_num); an
        /// index with no button gets an empty slot, so But_Rect[i] always belongs to index i.
        /// </summary>
        private void Get_But_Rect(string Area_Name)
        {
            Area_Prefix = Area_Name;
            But_Rect.Clear();
            for (int i = 0; i < Max_but_num; i++)
            {
                if (FindName(Area_Name + i) is Button mBut)
                {
                    But_Rect.Add(new Rect(Canvas.GetLeft(mBut), Canvas.GetTop(mBut), mBut.Width, mBut.Height));
                }
                else
                {
                    But_Rect.Add(new Rect());
                }
            }
        }

        /// <summary>
        /// True when the point lies on one of the area's buttons.
        /// </summary>
        private bool Check_Mouse_Area(string Area_Name, Point Mouse_Point, bool Select_Copy = false)
        {
            for (int i = 0; i < But_Rect.Count; i++)
            {
                if (FindName(Area_Name + i + (Select_Copy ? "_LED" : "")) is Button && But_Rect[i].Contains(Mouse_Point))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unselects every button of the area (or its "_LED" copies).
        /// </summary>
        private void Diselect_but(string Area_Name, bool Select_Copy)
        {
            for (int i = 0; i < Max_but_num && i < Area_List.Count; i++)
            {
                if (FindName(Area_Name + i + (Select_Copy ? "_LED" : "")) is Button mBut)
                {
                    mBut.Opacity = No_Select_Op;
                    Area_List[i].Selected = false;
                }
            }
            Selected_Area = null;
            Get_Select_Count();
        }

        /// <summary>
        /// Colours the hardware-monitor mark of the card layout Index.
        /// </summary>
        public void Set_Monitor_Color(int Index, Brush Set_Brush)
        {
            if (FindName("Monitor_" + Index) is Shape mShape)
            {
                mShape.Fill = Set_Brush;
            }
        }

        /// <summary>
        /// Shows the picture of the fan ring cut into Block_Num colour blocks (3, 6, 8 or 10).
        /// </summary>
        public void Set_Block_Image(int Block_Num)
        {
            Block_image.Source = doGetImageSourceFromResource("VGAUI", "image/Block_" + Block_Num + ".png");
        }

        /// <summary>
        /// Shows the icon of pattern Pattern_Type in the image named Img_Name.
        /// </summary>
        public void Set_N30_UI_Pattern_Icon(string Img_Name, int Pattern_Type)
        {
            if (FindName(Img_Name) is Image mImage)
            {
                mImage.Source = doGetImageSourceFromResource("VGAUI", "image/pattern/" + Pattern_Type + ".png");
            }
        }

        /// <summary>
        /// Item 0 is the caption of the LCD display setting button.
        /// </summary>
        public void Set_VGA_UI_Lang(List<string> Lang_Str)
        {
            if (Lang_Str.Count > 0)
            {
                Display_but_3.Content = Lang_Str[0];
            }
        }

        /// <summary>
        /// Loads a picture compiled into psAssemblyName; null when it is not there.
        /// </summary>
        private ImageSource doGetImageSourceFromResource(string psAssemblyName, string psResourceName)
        {
            try
            {
                return BitmapFrame.Create(new Uri("pack://application:,,,/" + psAssemblyName + ";component/" + psResourceName, UriKind.RelativeOrAbsolute));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads a picture file, read at once so the file is not held open; null when it is
        /// missing or unreadable.
        /// </summary>
        private ImageSource doGetImageSourceFromFile(string psFile_Path)
        {
            try
            {
                BitmapImage mImage = new BitmapImage();
                mImage.BeginInit();
                mImage.CacheOption = BitmapCacheOption.OnLoad;
                mImage.UriSource = new Uri(psFile_Path, UriKind.Absolute);
                mImage.EndInit();
                return mImage;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
