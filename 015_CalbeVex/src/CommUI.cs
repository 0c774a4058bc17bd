/*
 * Shared static helpers and data types for an LED lighting UI, declared as part of CommUI. Numeric
 * pattern and scene codes, color tables and small data classes describe each lighting area.
 * Builders such as Creative_Profile produce lists of Area_class, Export_to_xml writes them as an
 * LED_info XML profile, and Inport_from_xml reads them back and calls set_brush to rebuild each
 * area's preview brush. Easy-mode settings move between a Comm_LED_Fun object and one registry key
 * through Set_Easy_Pattern_color_Key and Get_Easy_Pattern_color_Key, while AppCenter_UI_CLass
 * polls nearby registry values on a background thread. The rest wraps process control, WPF
 * animations and modal dialogs.
 */
using SelLed;
using LedLib2;
using System.Collections.Generic;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Media.Animation;
using System.Diagnostics;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Threading;
using System.Security.AccessControl;
namespace CalbeVex
{
    public partial class CommUI
    {
        /// <summary>
        /// Colors are packed as 0xAARRGGBB, the layout Int_To_Color unpacks, and every entry in
        /// these tables has alpha 0xff. mColors holds eight entries. The demo profiles take indices
        /// 0 to 6 of it for their scene steps, and Animation_Text_Color builds one key frame per
        /// entry, so changing its length changes both that animation's timing and which colors the
        /// demos show.
        /// </summary>
        static public uint[] mColors = {0xffff8080, 0xffff00ff,0xff0000ff,0xff00FFFF, 
                            0xff00ff00, 0xffffff00,0xffff7200, 0xffff0000};
        /// <summary>
        /// mColors2 and mColors3 hold ten entries each, mColors4 and mColors5 eight each, and
        /// mColors_AIO three. Anything that indexes them by position depends on these counts.
        /// </summary>
        static public uint[] mColors2 = { 0xffff0000,0xffff7200,0xffffff00,0xff00ff00,0xff00FFFF,
                            0xff0000ff,0xffff00ff, 0xffff0000,0xffff7200,0xffffff00};
        static public uint[] mColors3 = { 0xffFA0000,0xffFA3400, 0xffFAFA00
                            ,0xff00FA00,0xff28D694,0xff00FAFA,0xff0000FA,
                            0xff6400FA,0xffFA00FA,0xffFA0064};
        static public uint[] mColors4 = { 0xff00ff00, 0xffffff00,0xff00FFFF,
                              0xffFF8000,0xff8000FF,0xffff0000,0xff00fFFF,0xff0000FF};
        static public uint[] mColors5 = { 0xff00FFFF, 0xffff00ff,0xff00FFFF,
                              0xffff00ff,0xff00FFFF,0xffff00ff,0xff00FFFF,0xffff00ff};
        static public uint[] mColors_AIO = { 0xffff00ff, 0xff00FFFF, 0xffffff00};
        #region where color
        /// <summary>
        /// Pattern codes live in Pattern_Comb_Item.Type, in the Pattern registry value and in the
        /// Pattern_Type XML attribute, and set_brush switches on them. A new code must also be
        /// added to that switch to get a gradient preview, because unknown codes fall through to
        /// the solid default. Codes 0x00 to 0x25 (0 to 37) run without gaps.
        /// </summary>
        public const int PatternType_Still = (0x0);
        public const int PatternType_Breath = (0x1);
        public const int PatternType_Beat = (0x2);
        public const int PatternType_MixColor = (0x3);
        public const int PatternType_Flash = (0x4);
        public const int PatternType_Random = (0x5);
        public const int PatternType_Wave = (0x6);
        public const int PatternType_Scenes = (0x7);
        public const int PatternType_off = (0x8);
        public const int PatternType_auto = (0x9);
        public const int PatternType_other = (0xa);
        public const int PatternType_DFlash = (0xb);
        public const int PatternType_Digital_Star = (0xc);
        public const int PatternType_Digital_Mettor = (0xd);
        public const int PatternType_Digital_Shaking = (0xe);
        public const int PatternType_Digital_Explode = (0xf);
        public const int PatternType_Digital_Recover = (0x10);
        public const int PatternType_Digital_DMeteor = (0x11);
        public const int PatternType_Digital_ColorStack = (0x12);
        public const int PatternType_Digital_Colorrain = (0x13);
        public const int PatternType_Digital_ColorStack_Set = (0x14);
        public const int PatternType_Digital_Colorrain_Set = (0x15);
        public const int PatternType_Demo = (0x16);
        public const int PatternType_Default = (0x17);
        public const int PatternType_DDR1 = (0x18);
        public const int PatternType_DDR2 = (0x19);
        public const int PatternType_DDR3 = (0x1a);
        public const int PatternType_DDR4 = (0x1b);
        public const int PatternType_DDR5 = (0x1c);
        public const int PatternType_DDR6 = (0x1d);
        public const int PatternType_Keyboard1 = (0x1e);
        public const int PatternType_Keyboard2 = (0x1f);
        public const int PatternType_Game = (0x20);
        public const int PatternType_Digital_Wave = (0x21);
        public const int PatternType_AWave = (0x22);
        public const int PatternType_MCURandom = (0x23);
        public const int PatternType_Wave1 = (0x24);
        public const int PatternType_Wave2 = (0x25);

        /// <summary>
        /// From 38 on, the codes are written in decimal and are not strictly in order:
        /// PatternType_3ColorCycle is 66 although it sits between 60 and 61, and PatternType_LEGO_2
        /// is 611. A new code must not reuse any value here, because set_brush would then hold two
        /// case labels with the same value and fail to compile.
        /// </summary>
        public const int PatternType_VGA_GRADIENT = 38;
        public const int PatternType_VGA_COLOR_SHIFT = 39;
        public const int PatternType_VGA_CLAWS = 40;
        public const int PatternType_VGA_RAINBOW_LOOP = 41;
        public const int PatternType_VGA_THREE_COLOR_CYCLING = 42;
        public const int PatternType_VGA_WAVE = 43;
        public const int PatternType_VGA_COOL_CYCLE = 44;
        public const int PatternType_Monitor_0 = 45;
        public const int PatternType_Monitor_1 = 46;
        public const int PatternType_Monitor_2 = 47;
        public const int PatternType_VGA_RADIATE = 48;
        public const int PatternType_VGA_Monitor = 49;
        public const int PatternType_TriColor = 50;
        public const int PatternType_Gradient = 51;
        public const int PatternType_ColorShift = 52;
        public const int PatternType_3_Wave = 53;
        public const int PatternType_7_Wave = 54;
        public const int PatternType_PACMAN = 55;
        public const int PatternType_SPIN = 56;
        public const int PatternType_SWITCH = 57;
        public const int PatternType_DAZZLE = 58;
        public const int PatternType_2ColorCycle = 59;
        public const int PatternType_7ColorCycle = 60;
        public const int PatternType_3ColorCycle = 66;
        public const int PatternType_LEGO = 61;
        public const int PatternType_LEGO_2 = 611;
        public const int PatternType_AORURA = 62;
        public const int PatternType_TEMPA = 63;
        public const int PatternType_TEMPB = 64;
        public const int PatternType_COUNTER_CLOCK_WISE = 65;
        public const int PatternType_DDR5_1 = 67;
        public const int PatternType_DDR5_2 = 68;
        #endregion PatternType
        #region where SceneType
        /// <summary>
        /// Scene codes go into Color_Sceenes_class.Scenes_type and are numbered apart from the
        /// pattern codes. For example, SceneType_Digital_Star is 8 while PatternType_Digital_Star
        /// is 0xc, so one set cannot stand in for the other. SceneType_No (-1) matches the default
        /// ScenesType of But_class.
        /// </summary>
        public const int SceneType_No= (-1);
        public const int SceneType_Still = (0);
        public const int SceneType_Breath = (1);
        public const int SceneType_Beat =(2);
        public const int SceneType_MixColor = (3);
        public const int SceneType_Flash = (4);
        public const int SceneType_off = (5);
        public const int SceneType_DFlash = (6);
        public const int SceneType_Digital_Wave = (7);
        public const int SceneType_Digital_Star =  (0x8);
        public const int SceneType_Digital_Metro = (9);
        public const int SceneType_Digital_Shaking = (0xa);
        public const int SceneType_Digital_Explode = (0xb);
        public const int SceneType_Digital_Recover = (0xc);
        public const int SceneType_Digital_DMeteor = (0xd);
        public const int SceneType_Digital_ColorStack = (0xe);
        public const int SceneType_Digital_Colorrain = (0xf);
        public const int SceneType_Digital_ColorStack_Set = (0x10);
        public const int SceneType_Digital_Colorrain_Set = (0x11);
        #endregion SceneType
        #region where 方塊大小
        public const int Gap_Height = 40;
        public const int But_Width = 22;
        public const int But_Hheight =50;
        public const double Col_width = 100;
        public const int Sample_Txt_Height = 20;
        #endregion 方塊大小
        #region where DefaultShowTime
        /// <summary>
        /// Default_showtime is 10, the same value the demo profiles pass as Showtime for each scene
        /// step.
        /// </summary>
        public const int Default_showtime = 10;
        #endregion DefaultShowTime
        #region where Slider_input
        public const string Hor_But_Content = "HOR";
        public const string Ver_But_Content = "VER";
        #endregion Slider_input
        #region where easy_Mode
        /// <summary>
        /// Get_Easy_Pattern_color_Key reads the Mode registry value with a default of 0, which
        /// equals Mode_Easy.
        /// </summary>
        public const int Mode_Easy = 0;
        public const int Mode_Adv = 1;
        public const int Mode_Array = 2;
        #endregion easy_Mode

        #region where Other Mode
        /// <summary>
        /// Get_Easy_Pattern_color_Key reads Othermode with a default of 0, which equals
        /// Other_mode_CPUTEMP.
        /// </summary>
        public const int Other_mode_CPUTEMP = 0;
        public const int Other_mode_CPUUSAGE = 1;
        public const int Other_mode_CPUFAN = 2;
        public const int Other_mode_MEMORYOC = 3;
        public const int Other_mode_LANSPEED = 4;
        public const int Other_mode_STATSTATUS = 5;
        public const int Other_mode_DAYTIME = 6;
        public const int Other_mode_SYSTEMTEMP = 7;
        #endregion Other Mode

        #region where 燈效
        public const Int32 Device_MB = 999;
        #endregion
        #region where FLAG
        public enum Program_Msg : int
        {
            Fun_Exit = 0,
            Fun_Show = 1,
            Fun_Hidden = 2
        };
        /// <summary>
        /// Set_Easy_Pattern_color_Key and Get_Easy_Pattern_color_Key store each int flag and
        /// Custom_Colors under a registry value of the same name. Show_Config_Dlg edits
        /// BIOS_OFF_Check, Dlight_Check, Start_Check, Update_Check and Password_Str. The
        /// Password_Str kept in the registry comes from Comm_LED_Fun.Password_Str, not from this
        /// class.
        /// </summary>
        public class RGBConfig_class
        {
            #region where var
            public String Password_Str;
            public int BIOS_OFF_Check;
            public int Dlight_Check;
            public int Adv_Reset;
            public int Start_Check;
            public int Update_Check;
            public int HW_Check;//CPU風扇轉速Check
            public int VGA_HW_Check;//GPU風扇轉速Check
            public int VGA_HW_Check2;//GPU核心時脈Check
            public int VGA_HW_Check3;//GPU記憶體時脈Check
            public int VGA_HW_Check4;//GPU用途
            public string Custom_Colors;
            #endregion
        }
        #endregion FLAG
        #region where AppCenter ChangeColor
        /// <summary>
        /// Caches three registry values (SmartFanInUseFlag, Color and Lang) plus a type code, and
        /// raises Apply_Check_REG_Success whenever a poll sees one of the three change. The
        /// constructor only creates Check_Thread. The owner must subscribe to the event, call
        /// Check_Thread.Start(), and set Exit_Flag to false to end the loop.
        /// </summary>
        public class AppCenter_UI_CLass
        {
            #region where var
            public int SmartFanInUseFlag;
            public int Color_Number;
            /// <summary>
            /// Type_number is 0 when the Type string contains "AOR", 2 when it contains "NRM", and
            /// 1 otherwise. It is set only in the constructor, so the poll loop never picks up
            /// later changes to Type.
            /// </summary>
            public int Type_number;
            public string Lang_string;
            public delegate void Reg_Check_delegate();
            /// <summary>
            /// The event is raised from Check_Thread, so handlers run on that background thread
            /// rather than the WPF dispatcher thread and must marshal any UI work themselves.
            /// </summary>
            public event Reg_Check_delegate Apply_Check_REG_Success;
            /// <summary>
            /// Background threads do not keep the process alive. The field stays null when the
            /// constructor's try block fails, so callers should check it before calling Start.
            /// </summary>
            public Thread Check_Thread;
            /// <summary>
            /// The poll loop checks this only at the top of each pass. After it is cleared, the
            /// loop ends once its current sleep of up to one second finishes.
            /// </summary>
            public bool Exit_Flag = true;
            #endregion
            public AppCenter_UI_CLass()
            {
                try
                {
                    // CreateSubKey opens the keys for writing and creates them if they are absent,
                    // so it needs write rights under LocalMachine. If it throws, control jumps to
                    // the catch and Check_Thread is never created.
                    RegistryKey Reg_Key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\NORRANO\\AppCenter");
                    RegistryKey AP_Reg_Key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\RGBFusion");

                    if (Reg_Key != null && AP_Reg_Key != null)
                    {
                        // The (int) casts need DWORD values. A value stored as another kind
                        // throws, and the catch then sets color 1 and type 1.
                        SmartFanInUseFlag = (int)AP_Reg_Key.GetValue("SmartFanInUseFlag", 0);
                        // A flag left at 1 is reset to 0 both in the registry and in memory at
                        // startup, so polling begins at the fast interval.
                        if (SmartFanInUseFlag == 1)
                        {
                            AP_Reg_Key.SetValue("SmartFanInUseFlag", 0);
                            SmartFanInUseFlag = 0;
                        }
                        Color_Number = (int)Reg_Key.GetValue("Color", 1);
                        Lang_string = (string)Reg_Key.GetValue("Lang", "cht");
                        // Examples: "AOR" or "xAORx" gives 0, "NRM" gives 2, and "" or "ABC" gives
                        // 1. "AOR" is tested first, so a string that contains both substrings
                        // gives 0.
                        string type = (string)Reg_Key.GetValue("Type", "AOR");
                        if (type.IndexOf("AOR") != -1)
                        {
                            Type_number = 0;
                        }
                        else if (type.IndexOf("NRM") != -1)
                        {
                            Type_number = 2;
                        }
                        else
                        {
                            Type_number = 1;
                        }
                    }
                    else
                    {
                        Color_Number = 1;
                        Type_number = 1;
                    }
                    Reg_Key.Close();
                    AP_Reg_Key.Close();
                    Check_Thread = new Thread(Check_Reg_Change);
                    Check_Thread.IsBackground = true;
                }
                catch (Exception )
                {
                    // Same fallback as when a key is null. Lang_string stays null if the failure
                    // came before the Lang read.
                    Color_Number = 1;
                    Type_number = 1;
                }
            }
            /// <summary>
            /// Each pass reopens both keys and compares the three cached values with the registry.
            /// On any difference it updates all three caches before raising the event, so handlers
            /// already see the new values in the fields.
            /// </summary>
            private void Check_Reg_Change()
            {
                int Obj = 0;
                while (Exit_Flag)
                {
                    try
                    {
                        // The keys are reopened every pass so that writes from other processes are
                        // seen. Any exception, including a failed cast, leaves the loop for good
                        // without raising the event.
                        RegistryKey Reg_Key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\NORRANO\\AppCenter");
                        RegistryKey AP_Reg_Key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\RGBFusion");
                        if (Reg_Key != null && AP_Reg_Key != null)
                        {
                            Obj = (int)AP_Reg_Key.GetValue("SmartFanInUseFlag", 0);
                            int Get_Type = (int)Reg_Key.GetValue("Color", 1);
                            string Get_Lang = (string)Reg_Key.GetValue("Lang", "cht");
                            // Example: cached Color is 1 and the registry holds 3. The event fires
                            // once, Color_Number becomes 3, and the next pass finds no difference.
                            // A null Lang_string compares as unequal, so the first pass after a
                            // failed constructor fires the event.
                            if (Get_Type != Color_Number || Get_Lang.CompareTo(Lang_string) != 0||Obj!=SmartFanInUseFlag)
                            {
                                SmartFanInUseFlag = Obj;
                                Color_Number = Get_Type;
                                Lang_string = Get_Lang;
                                if (Apply_Check_REG_Success != null)
                                {
                                    Apply_Check_REG_Success();
                                }
                            }
                            Reg_Key.Close();
                            AP_Reg_Key.Close();
                        }
                        // The interval follows the flag just read. A value of 1 sleeps 1000 ms.
                        // Any other value sleeps for the constant PatternType_Keyboard1, which is
                        // 0x1e, so 30 ms.
                        if (SmartFanInUseFlag == 1)
                        {
                            Thread.Sleep(1000);
                        }
                        else
                        {
                            Thread.Sleep(CommUI.PatternType_Keyboard1);
                        }
                       
                    }
                    catch (Exception )
                    {
                        // A registry failure ends polling permanently. Resuming needs a new
                        // Thread, because a Thread that has finished cannot be started again.
                        break;
                    }
                }
            }
        }
        #endregion AppCenterClass
        /// <summary>
        /// State for one color button and its gap rectangle. The defaults are PatternType 0
        /// (Still), ScenesType -1 (SceneType_No), Show_time 60 and TransitionsTeime 10.
        /// </summary>
        public class But_class
        {
            public Button Color_But;
            public Rectangle Gap_Rect;
            public Brush_class Gap_Brush;//background color of Rect
            public Color Start_Color;//定義Button上的顏色
            public bool Selected;//Button是否被選中        
            public int PatternType = 0;//區分Still,Mixing,Breath
            public int ScenesType = -1;//區分選單 自己,N,A
            public int Show_time = 60;
            public int TransitionsTeime = 10;
        }
        /// <summary>
        /// Pairs a solid foreground brush of Start_color with a background gradient running from
        /// Start_color on the left edge to End_Color on the right.
        /// </summary>
        public class Brush_class
        {
            public LinearGradientBrush Bg_Brush;//背景顏色
            public SolidColorBrush Fg_Brush;//button 顏色

            public Brush_class(Color Start_color, Color End_Color)
            {
                Fg_Brush = new SolidColorBrush(Start_color);

                Bg_Brush = new LinearGradientBrush();
                // In relative brush coordinates, (0, 0.5) to (1, 0.5) draws the gradient
                // horizontally across the vertical middle, so the colors change only from left to
                // right.
                Bg_Brush.StartPoint = new Point(0, 0.5);
                Bg_Brush.EndPoint = new Point(1, 0.5);
                Bg_Brush.GradientStops.Add(new GradientStop(Start_color, 0));
                Bg_Brush.GradientStops.Add(new GradientStop(End_Color, 1));
            }
        }

        /// <summary>
        /// One step of a pattern: a packed ARGB color, a scene code, show and transition times,
        /// brightness, speed and a color index. The constructor always sets Bri 9, Speed 2 and
        /// Colorindex 0. Callers that need other values assign them afterwards, as Inport_from_xml
        /// and the copy constructor of Pattern_Comb_Item do.
        /// </summary>
        public class Color_Sceenes_class
        {
            public uint Color;
            public int Scenes_type;
            public int Showtime;
            public int TransitionsTeime;
            public int Bri;
            public int Speed;
            public int Colorindex;
            public Color_Sceenes_class(uint mColor, int mScenes_type, int mShowtime, int mTransitionsTeime)
            {
                this.Color = mColor;
                this.Scenes_type = mScenes_type;
                this.Showtime = mShowtime;
                this.TransitionsTeime = mTransitionsTeime;
                this.Bri = 9;
                this.Speed = 2;
                this.Colorindex = 0;
            }

        }
        /// <summary>
        /// A pattern as shown in a combo box and as stored in a profile. Type is a pattern code,
        /// But_Args holds the steps, and the two brushes hold the two possible previews that
        /// set_brush chooses between.
        /// </summary>
        public class Pattern_Comb_Item
        {
            public ComboBoxItem Sel_Item;
            public int Type;
            public LinearGradientBrush Bg_Brush_Linear;
            public SolidColorBrush Bg_Brush_Solid;
            public List<Color_Sceenes_class> But_Args;
            public int Bri;
            public int Speed;
            /// <summary>
            /// Enabled_White starts at -1 from the default constructor and stays -1 when a loaded
            /// profile lacks the attribute. Export_to_xml writes it for every area.
            /// </summary>
            public int Enabled_White;
            /// <summary>
            /// The defaults Bri 9 and Speed 2 match those of Color_Sceenes_class, so a fresh item
            /// and its steps agree until someone changes them.
            /// </summary>
            public Pattern_Comb_Item()
            {
                Enabled_White = -1;
                Sel_Item = new ComboBoxItem();
                Bg_Brush_Linear = new LinearGradientBrush();
                Bg_Brush_Solid = new SolidColorBrush();
                But_Args = new List<Color_Sceenes_class>();
                Bri = 9; Speed = 2;
            }
            /// <summary>
            /// Builds a new linear brush, a new step list and a new ComboBoxItem, so later changes
            /// to the copy's list or brush settings do not reach the source. A fresh ComboBoxItem
            /// is needed because a WPF element can have only one parent. Background and Style are
            /// reference assignments, so the copy points at the same brush and style objects as the
            /// source.
            /// </summary>
            public Pattern_Comb_Item(Pattern_Comb_Item mOrg_item)
            {
                #region where Linerar
                Bg_Brush_Linear = new LinearGradientBrush();
                // Each stop of the source is added in the same order, keeping its offset and
                // color, and the end points are copied below, so the copy draws the same gradient.
                foreach (var mItem in mOrg_item.Bg_Brush_Linear.GradientStops)
                {
                    this.Bg_Brush_Linear.GradientStops.Add(mItem);
                }
                this.Bg_Brush_Linear.StartPoint = new Point(mOrg_item.Bg_Brush_Linear.StartPoint.X, mOrg_item.Bg_Brush_Linear.StartPoint.Y);
                this.Bg_Brush_Linear.EndPoint = new Point(mOrg_item.Bg_Brush_Linear.EndPoint.X, mOrg_item.Bg_Brush_Linear.EndPoint.Y);
                #endregion Where Linerar
                #region where Solid
                this.Bg_Brush_Solid = new SolidColorBrush(mOrg_item.Bg_Brush_Solid.Color);
                #endregion Where Solid
                #region where Color_Sceenes_class
                // Colorindex, Bri and Speed are copied after construction because the constructor
                // resets them to 0, 9 and 2.
                this.But_Args = new List<Color_Sceenes_class>();
                foreach (var mItem in mOrg_item.But_Args)
                {
                    Color_Sceenes_class Cls = new Color_Sceenes_class(mItem.Color, mItem.Scenes_type, mItem.Showtime, mItem.TransitionsTeime);
                    Cls.Colorindex = mItem.Colorindex;
                    Cls.Bri = mItem.Bri;
                    Cls.Speed = mItem.Speed;
                    But_Args.Add(Cls);
                }
                #endregion Where Color_Sceenes_class
                #region where Combobox
                this.Sel_Item = new ComboBoxItem();
                this.Sel_Item.Content = mOrg_item.Sel_Item.Content;
                this.Sel_Item.Style = mOrg_item.Sel_Item.Style;
                this.Sel_Item.Background = mOrg_item.Sel_Item.Background;
                #endregion Where Combobox
                this.Type = mOrg_item.Type;
                this.Bri = mOrg_item.Bri;
                this.Speed = mOrg_item.Speed;
                this.Enabled_White = mOrg_item.Enabled_White;
            }
        }
        /// <summary>
        /// One lighting zone of a profile. Area_index is the zone number written to XML.
        /// Ext_Area_id is -1 cast to ExtLedDev for an ordinary zone, and Export_to_xml writes the
        /// Ext_Area_id attribute only when the value differs from -1.
        /// </summary>
        public class Area_class
        {
            public Pattern_Comb_Item Pattern_info;
            public int Area_index;
            public Style But_Style;
            public string Profile_name = "";
            public ExtLedDev Ext_Area_id = (ExtLedDev)(-1);
            public Area_class(Pattern_Comb_Item mPattern_info, int mArea_index, Style mBut_Style, string mProfile_name = "")
            {
                Pattern_info = mPattern_info;
                Area_index = mArea_index;
                But_Style = mBut_Style;
                Profile_name = mProfile_name;
            }
        }
        #region where Windows_API
        /// <summary>
        /// PostMessage queues the message and returns without waiting for it to be handled.
        /// FindWindow with a null class name matches windows by title alone.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "PostMessage", SetLastError = true)]
        public extern static bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "FindWindow", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        static extern uint RegisterWindowMessage(string lpString);
        #endregion Where Windows_API
        #region where public_func
        /// <summary>
        /// Lists saved profiles from files in the program folder under Program Files (x86) whose
        /// names start with PRO. Files whose Profile_name is empty or cannot be read are skipped. A
        /// hidden "ADD" entry with index -1 is appended, the list is sorted by
        /// Profile_Comb_ClassComparer, and Index is then renumbered from 0 to Count-1 in sorted
        /// order.
        /// </summary>
        public static List<Profile_Comb_Class> Get_Profile_List()
        {
            int obj_index = 0;
            List<Profile_Comb_Class> Comb_Item = new List<Profile_Comb_Class>();
            
            // There is no catch here: if the folder is missing, EnumerateFiles throws
            // DirectoryNotFoundException to the caller.
            DirectoryInfo d = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\");
            foreach (FileInfo inf in d.EnumerateFiles("PRO*"))
            {
                string obj= Get_Profile_name(inf.FullName);
                // Get_Profile_name returns "" for any unreadable or unnamed file, so such files
                // never reach the list. obj_index counts only the files that were kept.
                if (obj.Length != 0)
                {
                    Comb_Item.Add(new Profile_Comb_Class(obj, System.Windows.Visibility.Visible, obj_index, inf.FullName));
                    obj_index++;
                }
                
            }
            Comb_Item.Add(new Profile_Comb_Class("ADD", System.Windows.Visibility.Hidden, -1, ""));
            // The "ADD" entry is in place before sorting, so its final position depends on the
            // comparer. The loop below then gives every entry, ADD included, its sorted position
            // as Index.
            Comb_Item.Sort(new Profile_Comb_ClassComparer());
            obj_index = 0;
            while (obj_index < Comb_Item.Count)
            {
                Comb_Item[obj_index].Index = obj_index;
                obj_index++;
            }
            return Comb_Item;
        }
        /// <summary>
        /// 送訊息 APP會進入disable模式
        /// </summary>
        /// <param name="Target_Process_name"> Process的檔名</param>
        /// <param name="Msg"> 定義的訊息</param>
        /// <param name="VwParam">訊息涵式傳送值</param>
        /// <param name="VlParam">訊息涵式傳送值</param>
        public static void Send_to_Process(string Target_Process_name, uint Msg, int VwParam, int VlParam)
        {
            // The two ints become pointer-sized IntPtr values, the form PostMessage expects for
            // wParam and lParam.
            IntPtr wParam = new System.IntPtr(VwParam);
            IntPtr lParam = new System.IntPtr(VlParam);
            Process[] TargetProcess_obj = Process.GetProcessesByName(Target_Process_name);
            foreach (Process ps in TargetProcess_obj)
            {
                // The current process is skipped so that an instance does not message itself.
                if (ps.Id != Process.GetCurrentProcess().Id)
                {
                    // The target window is found by a title equal to the process name, not from
                    // ps. With two other instances, the same window is therefore posted to twice.
                    PostMessage(FindWindow(null, Target_Process_name), Msg, wParam, lParam);
                }
            }
        }
        /// <summary>
        /// With Check_Flag false, every process with that name except the current one is killed,
        /// whatever its session. With true, every match is killed, the caller included, which ends
        /// this program if it has that name. Exceptions from Kill, such as access denied, are not
        /// caught.
        /// </summary>
        public static void Kill_Process(string Process_Name,bool Check_Flag=false)
        {
            Process CurrentProcess = Process.GetCurrentProcess();
            Process[] TargetProcess_obj = Process.GetProcessesByName(Process_Name);
            foreach (Process ps in TargetProcess_obj)
            {
                if (Check_Flag==false)
                {
                    if (ps.Id != CurrentProcess.Id)
                    {
                        if (ps.SessionId != CurrentProcess.SessionId)
                        {
                            ps.Kill();
                        }
                        else
                        {
                            ps.Kill();
                        }                       
                    }
                }
                else
                {
                    ps.Kill();
                }
            }
        }
        /// <summary>
        /// Returns true only when the 32-bit registry view has the key with a non-empty InstallPath
        /// string. A missing key, a missing value or any exception gives false.
        /// </summary>
        public static bool Check_AppCenter()
        {
            bool result = false;
            try
            {
                // The 32-bit view means a 64-bit process reads the WOW6432Node side of
                // LocalMachine, where a 32-bit installer writes.
                RegistryKey Reg_take = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                RegistryKey Reg_Key;
                Reg_Key = Reg_take.OpenSubKey("SOFTWARE\\NORRANO\\AppCenter\\");
                if (Reg_Key != null)
                {
                    string InstallPath = (string)Reg_Key.GetValue("InstallPath", "");
                    Reg_Key.Close();
                    if (InstallPath.Length != 0)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Returns true if any process named "Panel" is visible to this process. Each call takes a
        /// fresh snapshot.
        /// </summary>
        public static bool Check_VGA_PanelEXE()
        {
            bool result = false;
            Process[] TargetProcess_RGB = Process.GetProcessesByName("Panel");
            if (TargetProcess_RGB.Length != 0 )
            {
                result = true;
            }
            return result;
        }


        /// <summary>
        /// Kills every process with the given name, then asks the named Windows service to stop.
        /// Any failure, such as the service not being installed or Stop needing administrator
        /// rights, is swallowed. Because the kill comes first, it still happens when the service is
        /// missing.
        /// </summary>
        public static void Check_Corsair_Process()
        {
            try
            {
                Process[] TargetProcess_obj = Process.GetProcessesByName("CorsairLink4");
                foreach (Process ps in TargetProcess_obj)
                {
                    ps.Kill();
                }  
                // ServiceController.Stop sends the stop request and returns without waiting for
                // the service to reach the Stopped state.
                ServiceController sc = new ServiceController("Corsair LINK 4");
                sc.Stop();
            }
            catch (Exception)
            {

            }
        }
        public static void Change_AP_Name()
        {
            // There is no try here, so a denied CreateSubKey throws to the caller. The key is
            // created if it is absent.
            RegistryKey Reg_Key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\RGBFusion");
            // GetValue returns an empty string when Name is absent, so the name is then written.
            if (Reg_Key.GetValue("Name", "").ToString().CompareTo("AmbientLED") != 0)
            {
                Reg_Key.SetValue("Name", "AmbientLED");
            }
            Reg_Key.Close();
        }
        /// <summary>
        /// Writes every easy-mode and config field of Led_Class under one registry key, one named
        /// value each, so that Get_Easy_Pattern_color_Key can restore them. An exception stops the
        /// remaining writes silently. Values written before it stay in the registry.
        /// </summary>
        public static void Set_Easy_Pattern_color_Key(Comm_LED_Fun Led_Class)
        {
            try
            {
                RegistryKey Reg_Key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\RGBFusion");
                // Ints are stored as DWORD. The three colors (color, Array_Fr and Array_Br) are
                // stored as QWORD so the full unsigned 32-bit value fits. For example, 0xFFFF0000
                // is kept as 4294901760 and read back through (uint)(long).
                Reg_Key.SetValue("Pattern", Led_Class.Current_Pattern, RegistryValueKind.DWord);
                Reg_Key.SetValue("Profile", Led_Class.Current_Profile, RegistryValueKind.DWord);
                Reg_Key.SetValue("Mode", Led_Class.Current_Mode, RegistryValueKind.DWord);
                Reg_Key.SetValue("Othermode", Led_Class.Other_Mode, RegistryValueKind.DWord);
                Color_To_Int(Led_Class.Current_Easy_Color);
                Reg_Key.SetValue("color", Color_To_Int(Led_Class.Current_Easy_Color), RegistryValueKind.QWord);
                // Times are saved as "HH:mm" text such as "07:00", so the date part is dropped.
                // Reading them back with DateTime.TryParse fills in the current date.
                Reg_Key.SetValue("S_Time", Led_Class.S_Date.ToString("HH:mm"), RegistryValueKind.String);
                Reg_Key.SetValue("E_Time", Led_Class.E_Date.ToString("HH:mm"), RegistryValueKind.String);
                Reg_Key.SetValue("Br", Led_Class.Brightness, RegistryValueKind.DWord);
                Reg_Key.SetValue("Sp", Led_Class.Speed, RegistryValueKind.DWord);
                Reg_Key.SetValue("adv_msg", Led_Class.noShow_adv_msg, RegistryValueKind.DWord);
                Reg_Key.SetValue("cus_msg", Led_Class.noShow_cus_msg, RegistryValueKind.DWord);
                Reg_Key.SetValue("Support_Flag", Led_Class.LEd_Layout.Support_Flag, RegistryValueKind.DWord);
                Reg_Key.SetValue("White_Support", Led_Class.LEd_Layout.White_Support, RegistryValueKind.DWord);
                Reg_Key.SetValue("EWhite", Led_Class.LEd_Layout.EWhite, RegistryValueKind.DWord);
                Reg_Key.SetValue("Password_Str", Led_Class.Password_Str, RegistryValueKind.String);
                Reg_Key.SetValue("LED_ID", Led_Class.LEd_Layout.LED_ID, RegistryValueKind.DWord);
                Reg_Key.SetValue("BIOS_OFF_Check", Led_Class.Config_Obj.BIOS_OFF_Check, RegistryValueKind.DWord);
                Reg_Key.SetValue("RPattern", Led_Class.Restart_Pattern, RegistryValueKind.DWord);
                Reg_Key.SetValue("RMode", Led_Class.Reset_Mode, RegistryValueKind.DWord);
                Reg_Key.SetValue("Array_Fr", Led_Class.LED_array_Obj.FR, RegistryValueKind.QWord);
                Reg_Key.SetValue("Array_Br", Led_Class.LED_array_Obj.BR, RegistryValueKind.QWord);
                Reg_Key.SetValue("Array_Pic", Led_Class.LED_array_Obj.Current_Array_Pic, RegistryValueKind.DWord);
                Reg_Key.SetValue("Array_Bri", Led_Class.LED_array_Obj.Array_Bri, RegistryValueKind.DWord);
                Reg_Key.SetValue("Array_Spd", Led_Class.LED_array_Obj.Array_Spd, RegistryValueKind.DWord);
                Reg_Key.SetValue("Array_Pattern", Led_Class.LED_array_Obj.Array_Pattern, RegistryValueKind.DWord);
                Reg_Key.SetValue("Dlight_Check", Led_Class.Config_Obj.Dlight_Check, RegistryValueKind.DWord);
                Reg_Key.SetValue("Adv_Reset", Led_Class.Config_Obj.Adv_Reset, RegistryValueKind.DWord);
                Reg_Key.SetValue("Current_game_sel", Led_Class.Current_game_sel , RegistryValueKind.DWord);
                Reg_Key.SetValue("Start_Check", Led_Class.Config_Obj.Start_Check, RegistryValueKind.DWord);
                Reg_Key.SetValue("Update_Check", Led_Class.Config_Obj.Update_Check, RegistryValueKind.DWord);
                Reg_Key.SetValue("HW_Check", Led_Class.Config_Obj.HW_Check,  RegistryValueKind.DWord);
                Reg_Key.SetValue("VGA_HW_Check", Led_Class.Config_Obj.VGA_HW_Check, RegistryValueKind.DWord);
                Reg_Key.SetValue("VGA_HW_Check2", Led_Class.Config_Obj.VGA_HW_Check2, RegistryValueKind.DWord);
                Reg_Key.SetValue("VGA_HW_Check3", Led_Class.Config_Obj.VGA_HW_Check3, RegistryValueKind.DWord);
                Reg_Key.SetValue("VGA_HW_Check4", Led_Class.Config_Obj.VGA_HW_Check4, RegistryValueKind.DWord);
                Reg_Key.SetValue("WF_Check_1", Led_Class.LEd_Layout.WF_Check_1, RegistryValueKind.DWord);
                Reg_Key.SetValue("WF_Check_2", Led_Class.LEd_Layout.WF_Check_2, RegistryValueKind.DWord);
                Reg_Key.SetValue("Custom_Colors", Led_Class.Config_Obj.Custom_Colors, RegistryValueKind.String);
                Reg_Key.Close();
            }
            catch (Exception )
            {
            }
        }
        /// <summary>
        /// Fills Led_Class from the key that Set_Easy_Pattern_color_Key writes, reading through the
        /// 32-bit view, and returns the same object. A missing key leaves every field as it was. An
        /// exception, such as a cast failing on a value of another kind, stops reading and keeps
        /// the fields already set.
        /// </summary>
        public static Comm_LED_Fun Get_Easy_Pattern_color_Key(Comm_LED_Fun Led_Class)
        {
            try
            {
                RegistryKey Reg_take = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                RegistryKey Reg_Key;
                Reg_Key = Reg_take.OpenSubKey("SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\RGBFusion");
                if (Reg_Key != null)
                {
                    // 0xff (255) marks "never saved": no pattern code equals 255, so only a
                    // missing Pattern value leads to the first-run choice below.
                    Led_Class.Current_Pattern = (int)Reg_Key.GetValue("Pattern", 0xff);
                    if (Led_Class.Current_Pattern == 0xff)
                    {
                        // First-run choice: with bWave1Support, the product name selects Wave2 or
                        // Wave1, and a failed WMI query selects Wave1. Otherwise bWave2Support
                        // selects Wave2, and with neither flag the pattern is Still.
                        if (Led_Class.LEd_Layout.bWave1Support == true)
                        {
                            try
                            {
                                // The product string has "-CF" removed and is upper-cased, so the
                                // substring tests are case-insensitive. The tests are in upper
                                // case.
                                string MB = new WMI().Product.Replace("-CF", "").ToUpper();
                                if (MB.IndexOf("AMX") != -1 || MB.IndexOf("Z690") != -1)
                                {
                                    Led_Class.Current_Pattern = PatternType_Wave2;
                                }
                                else
                                {
                                    Led_Class.Current_Pattern = PatternType_Wave1;
                                }
                            }
                            catch (Exception)
                            {
                                Led_Class.Current_Pattern = PatternType_Wave1;
                            }
                        }
                        else if (Led_Class.LEd_Layout.bWave2Support == true)
                        {
                            Led_Class.Current_Pattern = PatternType_Wave2;
                        }
                        else
                        {
                            Led_Class.Current_Pattern = (CommUI.PatternType_Still);
                        }
                    }
                    // Default_Color is computed once and serves both the easy color and the
                    // Array_Fr color when those values are missing. Computing it queries WMI and
                    // the registry even when both values exist.
                    long Default_Color = Get_Default_Color_from_Appcenter();
                    // QWORD values come back boxed as long, so (uint)(long) unboxes and then keeps
                    // the low 32 bits. Default_Color is also a long, so a missing value unboxes
                    // the same way. A value stored as DWORD would be a boxed int, fail the unbox,
                    // and end the reads.
                    uint color = (uint)(long)Reg_Key.GetValue("color", Default_Color);
                    Led_Class.Current_Profile = (int)Reg_Key.GetValue("Profile", 1);
                    Led_Class.Current_Mode = (int)Reg_Key.GetValue("Mode", 0);
                    Led_Class.Current_Easy_Color = Int_To_Color(color);
                    Led_Class.Other_Mode = (int)Reg_Key.GetValue("Othermode", 0);
                    Led_Class.Brightness = (int)Reg_Key.GetValue("Br", 5);
                    Led_Class.Speed = (int)Reg_Key.GetValue("Sp", 5);
                    // The defaults 07:00 and 17:00 apply only when the value is absent. A stored
                    // string that fails to parse leaves S_Date or E_Date at DateTime.MinValue,
                    // because TryParse writes that on failure.
                    DateTime.TryParse((string)Reg_Key.GetValue("S_Time", "07:00"), out Led_Class.S_Date);
                    DateTime.TryParse((string)Reg_Key.GetValue("E_Time", "17:00"), out Led_Class.E_Date);

                    Led_Class.noShow_adv_msg = (int)Reg_Key.GetValue("adv_msg", 0);
                    Led_Class.noShow_cus_msg = (int)Reg_Key.GetValue("cus_msg", 0);
                    Led_Class.LEd_Layout.EWhite = (int)Reg_Key.GetValue("EWhite", 0);
                    Led_Class.LEd_Layout.White_Support = (int)Reg_Key.GetValue("White_Support", 0);
                    Led_Class.LEd_Layout.Support_Flag = (int)Reg_Key.GetValue("Support_Flag", 0);
                    Led_Class.MCU_FW = (int)Reg_Key.GetValue("MCUFwVer", 0);
                    Led_Class.Password_Str = (string)Reg_Key.GetValue("Password_Str", "");
                    Led_Class.Restart_Pattern = (int)Reg_Key.GetValue("RPattern", 1);
                    Led_Class.Reset_Mode = (int)Reg_Key.GetValue("RMode", 0);
                    uint Body_color = (uint)(long)Reg_Key.GetValue("Array_Fr", Default_Color);
                    Led_Class.LED_array_Obj.FR = Body_color;
                    // If Array_Br is missing, the default has alpha 0xff and all three RGB bytes
                    // zero, and it is stored as is.
                    uint Eye_color = (uint)(long)Reg_Key.GetValue("Array_Br",0xff000000L);
                    Led_Class.LED_array_Obj.BR = Eye_color;
                    Led_Class.LED_array_Obj.Current_Array_Pic = (int)Reg_Key.GetValue("Array_Pic", 0);
                    Led_Class.LED_array_Obj.Array_Bri = (int)Reg_Key.GetValue("Array_Bri", 8);
                    Led_Class.LED_array_Obj.Array_Spd = (int)Reg_Key.GetValue("Array_Spd", 8);
                    Led_Class.LED_array_Obj.Array_Pattern = (int)Reg_Key.GetValue("Array_Pattern", 0);
                    Led_Class.Config_Obj.BIOS_OFF_Check = (int)Reg_Key.GetValue("BIOS_OFF_Check", 0);
                    Led_Class.Config_Obj.Dlight_Check = (int)Reg_Key.GetValue("Dlight_Check", 0);
                    // The default for Adv_Reset is the pattern constant
                    // PatternType_Digital_Colorrain_Set, which is 0x15 (21).
                    Led_Class.Config_Obj.Adv_Reset = (int)Reg_Key.GetValue("Adv_Reset", CommUI.PatternType_Digital_Colorrain_Set);
                    Led_Class.Current_game_sel = (int)Reg_Key.GetValue("Current_game_sel", 0);
                    Led_Class.Config_Obj.Start_Check = (int)Reg_Key.GetValue("Start_Check", 0);
                    Led_Class.Config_Obj.Update_Check = (int)Reg_Key.GetValue("Update_Check", 0);
                    Led_Class.Config_Obj.HW_Check = (int)Reg_Key.GetValue("HW_Check", 0);
                    Led_Class.Config_Obj.VGA_HW_Check = (int)Reg_Key.GetValue("VGA_HW_Check", 0);
                    Led_Class.Config_Obj.VGA_HW_Check2 = (int)Reg_Key.GetValue("VGA_HW_Check2", 0);
                    Led_Class.Config_Obj.VGA_HW_Check3 = (int)Reg_Key.GetValue("VGA_HW_Check3", 0);
                    Led_Class.Config_Obj.VGA_HW_Check4 = (int)Reg_Key.GetValue("VGA_HW_Check4", 0);
                    Led_Class.LEd_Layout.WF_Check_1 = (int)Reg_Key.GetValue("WF_Check_1", 0);
                    Led_Class.LEd_Layout.WF_Check_2 = (int)Reg_Key.GetValue("WF_Check_2", 0);
                    // Custom_Colors is the last value read, so any earlier failure leaves it at
                    // its previous value.
                    Led_Class.Config_Obj.Custom_Colors = (string)Reg_Key.GetValue("Custom_Colors", "");
                    Reg_Key.Close();
                }
            }
            catch (Exception )
            {
            }
            return Led_Class;
        }

        /// <summary>
        /// 取得AppCenter目前使用之版號
        /// </summary>
        /// <returns>AppCenter目前使用之版號，由上往下依序遞增1,2,3...</returns>
        public static string Get_Version()
        {
            // Returns the Version string. Any exception, including a stored value that is not a
            // string, gives "". CreateSubKey also creates the key if it is absent.
            string Result = "";
            try
            {
                RegistryKey Reg_Key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\RGBFusion");
                if (Reg_Key != null)
                {
                    Result = (string)Reg_Key.GetValue("Version", 1);
                }
            }catch (Exception)
            {
                Result = "";
            }
            return Result;
        }

        /// <summary>
        /// 取得AppCenter色系顏色
        /// </summary>
        /// <returns>AppCenter目前使用之色系顏色</returns>
        public static int Get_AppCenter_Color()
        {
            // Returns the Color DWORD of the parent key, or 1 when it is absent or on any error.
            // Get_Default_Color_from_Appcenter reads the same value but uses -1 to mark it absent.
            int Result = 1;
            try
            {
                RegistryKey Reg_Key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\NORRANO\\AppCenter");
                if (Reg_Key != null)
                {
                    Result = (int)Reg_Key.GetValue("Color", 1);
                }
            }catch (Exception)
            {
                Result = 1;
            }
            return Result;
        }

        /// <summary>
        /// 取得常規色系顏色
        /// </summary>
        /// <returns> AppCenter目前使用之色系顏色 </returns>
        public static long Get_Default_Color_from_Appcenter()
        {
            // Chooses a default color from the parent key's Color value and the upper-cased
            // product name, returned as packed ARGB in a long. The initial 0xffff0000 is kept when
            // the WMI query or the registry read throws, and when Color is outside -1 to 3.
            long Result = 0xffff0000;
            int color = 1;
            try
            {
                // The WMI query runs before the registry read. If it throws, nothing else runs and
                // the initial Result is returned.
                string MB = new WMI().Product.Replace("-CF", "").ToUpper();
                RegistryKey Reg_Key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\NORRANO\\AppCenter");
                if (Reg_Key != null)
                {
                    color = (int)Reg_Key.GetValue("Color", -1);
                    // -1 means Color is absent, and 0 to 3 select schemes. Within each case the
                    // first matching substring wins, so a longer name is tested before any shorter
                    // substring it contains. Reordering the branches changes the results for such
                    // names.
                    switch (color)
                    {
                        case -1:
                            if (MB.IndexOf("X570S") != -1)
                            {
                                Result = 0xfff0f0f0;
                            }
                            else if (MB.IndexOf("SELTEVIA") != -1)
                            {
                                Result = 0xffff2100;
                            }
                            else if (MB.IndexOf("Z490 VISION D") != -1)
                            {
                                // Color_To_Int(Colors.Blue) gives 0xFF0000FF, the same packed form
                                // as the literal values around it.
                                Result = Color_To_Int(Colors.Blue);
                            }
                            else if (MB.IndexOf("Z590 VISION D") != -1)
                            {
                                Result = Color_To_Int(Colors.Blue);
                            }
                            else if (MB.IndexOf("VISION") != -1)
                            {
                                Result = 0xfff0f0f0;
                            } 
                            else if (MB.IndexOf("Z490") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("B460") != -1)
                            {
                                Result = 0xfffeff00;
                            } 
                            else if (MB.IndexOf("H470") != -1)
                            {
                                Result = 0xfffeff00;
                            } 
                            else if (MB.IndexOf("B560 GAMING HD") != -1)
                            {
                                Result = Color_To_Int(Colors.Red);
                            }
                            else if (MB.IndexOf("B560") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("H570") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("B550M GAMING") != -1)
                            {
                                Result = Color_To_Int(Colors.Red);
                            }
                            else if (MB.IndexOf("B550 GAMING X") != -1)
                            {
                                Result = Color_To_Int(Colors.Red);
                            }
                            else if (MB.IndexOf("B550") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("A520") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("Z590 GAMING") != -1)
                            {
                                Result = 0xffff2100;
                            }
                            else if (MB.IndexOf("Z690 GAMING") != -1)
                            {
                                Result = 0xffff2100;
                            }
                            else if (MB.IndexOf("Z690 UD") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("Z690 AERO G") != -1)
                            {
                                Result = 0xfff0f0f0;
                            }
                            else if (MB.IndexOf("Z690 AERO D") != -1)
                            {
                                Result = Color_To_Int(Colors.Blue);
                            }
                            else if (MB.IndexOf("B660M GAMING AC") != -1)
                            {
                                Result = Color_To_Int(Colors.Red);
                            }
                            else if (MB.IndexOf("B660M POWER") != -1)
                            {
                                Result = Color_To_Int(Colors.Blue);
                            }
                            else if (MB.IndexOf("B660 D") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("B660 H") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("B660M") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else
                            {
                                Result = 0xffff2100;
                            }
                            break;
                        case 0:
                            if (MB.IndexOf("Z490 VISION D") != -1)
                            {
                                Result = Color_To_Int(Colors.Blue);
                            }
                            else if (MB.IndexOf("Z590 VISION D") != -1)
                            {
                                Result = Color_To_Int(Colors.Blue);
                            }
                            else if (MB.IndexOf("W580 VISION D") != -1)
                            {
                                Result = 0xfff0f0f0;
                            }
                            else if (MB.IndexOf("VISION") != -1)
                            {
                                Result = 0xfff0f0f0;
                            }
                            else if (MB.IndexOf("Z590") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("Z490") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("B460") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("H470") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("B560 GAMING HD") != -1)
                            {
                                Result = Color_To_Int(Colors.Red);
                            }
                            else if (MB.IndexOf("B560") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("H570") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("B550M GAMING") != -1)
                            {
                                Result = Color_To_Int(Colors.Red);
                            }
                            else if (MB.IndexOf("B550 GAMING X") != -1)
                            {
                                Result = Color_To_Int(Colors.Red);
                            }
                            else if (MB.IndexOf("B550") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("A520") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("Z590 GAMING") != -1)
                            {
                                Result = 0xffff2100;
                            }
                            else if (MB.IndexOf("X570S") != -1)
                            {
                                Result = 0xfff0f0f0;
                            }
                            else if (MB.IndexOf("Z690 UD") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("Z690 AERO G") != -1)
                            {
                                Result = 0xfff0f0f0;
                            }
                            else if (MB.IndexOf("B660M GAMING AC") != -1)
                            {
                                Result = Color_To_Int(Colors.Red);
                            }
                            else if (MB.IndexOf("B660 D") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("B660 H") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else if (MB.IndexOf("B660M") != -1)
                            {
                                Result = 0xfffeff00;
                            }
                            else
                            {
                                // When no substring matches, scheme 0 falls back to Colors.Blue
                                // (0xFF0000FF), while the absent-value case falls back to a
                                // literal.
                                Result = Color_To_Int(Colors.Blue);
                            }
                            break;
                        // Schemes 1 to 3 test a single substring. Otherwise each gives one fixed
                        // color: scheme 1 a literal, scheme 2 Colors.Green (0xFF008000) and scheme
                        // 3 Colors.Red (0xFFFF0000).
                        case 1:
                            if (MB.IndexOf("X570S") != -1)
                            {
                                Result = 0xfff0f0f0;
                            }
                            else
                            {
                                Result = 0xffff2100;
                            }
                            break;
                        case 2:
                            if (MB.IndexOf("X570S") != -1)
                            {
                                Result = 0xfff0f0f0;
                            }
                            else
                            {
                                Result = Color_To_Int(Colors.Green);
                            }
                            break;
                        case 3:
                            if (MB.IndexOf("X570S") != -1)
                            {
                                Result = 0xfff0f0f0;
                            }
                            else
                            {
                                Result = Color_To_Int(Colors.Red);
                            }
                            break;
                        // Any other Color value keeps the initial 0xffff0000.
                        default:
                            break;
                    }
                }
            }catch (Exception)
            {

            }
            return Result;
        }

        /// <summary>
        /// 輸出AIO panel Pro_file
        /// </summary>
        /// <param name="Set_Struct">Set_Struct資料結構</param>
        /// <param name="Xml_File_path">檔名</param>
        public static void Export_AIO_Panel_XML(VGAUI.AIO_Panel_struct Set_Struct, string Xml_File_path)
        {
            // Writes one AIO_Panel_struct element with every field as an attribute. Colors go
            // through Color_To_Int and are written in decimal, so 0xFFFF0000 becomes "4294901760".
            // XmlTextWriter creates the file or overwrites it.
            XmlTextWriter Xml_obj = new XmlTextWriter(Xml_File_path, Encoding.UTF8);
            Xml_obj.WriteStartDocument();
            Xml_obj.WriteStartElement("AIO_Panel_struct");
            Xml_obj.WriteAttributeString("Bri", Set_Struct.Bri.ToString());
            Xml_obj.WriteAttributeString("c1", Color_To_Int(Set_Struct.c1).ToString());
            Xml_obj.WriteAttributeString("c2", Color_To_Int(Set_Struct.c2).ToString());
            Xml_obj.WriteAttributeString("c3", Color_To_Int(Set_Struct.c3).ToString());
            Xml_obj.WriteAttributeString("mode", Set_Struct.mode.ToString());
            Xml_obj.WriteAttributeString("disp_mode", Set_Struct.disp_mode.ToString());
            Xml_obj.WriteAttributeString("Sp", Set_Struct.Sp.ToString());
            Xml_obj.WriteEndElement();
            Xml_obj.Flush();
            Xml_obj.Close();
        }
        /// <summary>
        /// 輸入AIO panel Pro_file
        /// </summary>
        /// <param name="Set_Struct">Set_Struct資料結構</param>
        /// <param name="Xml_File_path">檔名</param>
        public static void Import_AIO_Panel_XML(out VGAUI.AIO_Panel_struct Set_Struct, string Xml_File_path)
        {
            // Always produces a struct. A missing file is first written with defaults and then
            // read like any other file. Bri, c1, c2, mode and Sp must be present, or a
            // NullReferenceException escapes. c3 and disp_mode are optional, defaulting to blue
            // and 1. An attribute that fails to parse keeps the earlier value.
            Set_Struct = new VGAUI.AIO_Panel_struct();
            if (!File.Exists(Xml_File_path))
            {
                Set_Struct.c1 = Color.FromRgb(0xff, 0x00, 0x00);
                Set_Struct.c2 = Color.FromRgb(0x00, 0xff, 0x00);
                Set_Struct.c3 = Color.FromRgb(0x00, 0x00, 0xff);
                Set_Struct.mode = 1;
                // The default file keeps Bri, Sp and disp_mode at the struct's initial values. It
                // is read back just below, so first and later runs take the same path.
                Export_AIO_Panel_XML(Set_Struct, Xml_File_path);
            }
            FileStream Loadfile = new FileStream(Xml_File_path, FileMode.Open);

            XmlTextReader Xml_obj = new XmlTextReader(Loadfile);
            // With no resolver, loading does not fetch external DTDs or entities named in the
            // file.
            Xml_obj.XmlResolver = null;
            XmlDocument Xml_doc = new XmlDocument();
            Xml_doc.Load(Xml_obj);
            // If the file holds several such elements, later ones overwrite the fields set by
            // earlier ones.
            foreach (XmlNode xNOde in Xml_doc.GetElementsByTagName("AIO_Panel_struct"))
            {
                int temp = 0;
                uint temp1 = 0;
                if (int.TryParse(xNOde.Attributes["Bri"].Value, out temp))
                {
                    Set_Struct.Bri = temp;
                }
                if (uint.TryParse(xNOde.Attributes["c1"].Value, out temp1))
                {
                    Set_Struct.c1 = CommUI.Int_To_Color(temp1);
                }
                if (uint.TryParse(xNOde.Attributes["c2"].Value, out temp1))
                {
                    Set_Struct.c2 = CommUI.Int_To_Color(temp1);
                }
                if (xNOde.Attributes["c3"] != null)
                {
                    if (uint.TryParse(xNOde.Attributes["c3"].Value, out temp1))
                    {
                        Set_Struct.c3 = CommUI.Int_To_Color(temp1);
                    }
                }
                else
                {
                    Set_Struct.c3 = Color.FromRgb(0x00, 0x00, 0xff);
                }
                if (int.TryParse(xNOde.Attributes["mode"].Value, out temp))
                {
                    Set_Struct.mode = temp;
                }
                if (xNOde.Attributes["disp_mode"] != null)
                {
                    if (int.TryParse(xNOde.Attributes["disp_mode"].Value, out temp))
                    {
                        Set_Struct.disp_mode = temp;
                    }
                }
                else
                {
                    Set_Struct.disp_mode = 1;
                }
                if (int.TryParse(xNOde.Attributes["Sp"].Value, out temp))
                {
                    Set_Struct.Sp = temp;
                }
            }
            Xml_obj.Close();
            Loadfile.Close();
        }

        /// <summary>
        /// 輸出Easy Pro_file
        /// </summary>
        /// <param name="Led_Class_Ooj">Led_Class_Ooj資料結構</param>
        /// <param name="Xml_File_path">檔名</param>
        public static void Export_Easy_Xml(Comm_LED_Fun Led_Class_Ooj, string Xml_File_path)
        {
            // Writes part of Comm_LED_Fun as attributes of LED_info_Easy. The color is written as
            // decimal packed ARGB and the times as HH:mm, the same forms the registry copy uses.
            XmlTextWriter Xml_obj = new XmlTextWriter(Xml_File_path, Encoding.UTF8);
            Xml_obj.WriteStartDocument();
            Xml_obj.WriteStartElement("LED_info_Easy");
            Xml_obj.WriteAttributeString("Pattern", Led_Class_Ooj.Current_Pattern.ToString());
            Xml_obj.WriteAttributeString("Profile", Led_Class_Ooj.Current_Profile.ToString());
            Xml_obj.WriteAttributeString("Mode", Led_Class_Ooj.Current_Mode.ToString());
            Xml_obj.WriteAttributeString("Othermode", Led_Class_Ooj.Other_Mode.ToString());
            Xml_obj.WriteAttributeString("color", Color_To_Int(Led_Class_Ooj.Current_Easy_Color).ToString());
            Xml_obj.WriteAttributeString("S_Time", Led_Class_Ooj.S_Date.ToString("HH:mm"));
            Xml_obj.WriteAttributeString("E_Time", Led_Class_Ooj.E_Date.ToString("HH:mm"));
            Xml_obj.WriteAttributeString("Br", Led_Class_Ooj.Brightness.ToString());
            Xml_obj.WriteAttributeString("Sp", Led_Class_Ooj.Speed.ToString());
            Xml_obj.WriteAttributeString("Support_Flag", Led_Class_Ooj.LEd_Layout.Support_Flag.ToString());
            Xml_obj.WriteAttributeString("Password_Str", Led_Class_Ooj.Password_Str);
            Xml_obj.WriteAttributeString("MCU_FW", Led_Class_Ooj.MCU_FW.ToString());
            Xml_obj.WriteEndElement();
            Xml_obj.Flush();
            Xml_obj.Close();
        }
        /// <summary>
        /// 輸入Easy Pro_file
        /// </summary>
        /// <param name="Xml_File_path">檔名</param>
        /// <param name="Easy_Led_Fun">Easy資料結構</param>
        /// <returns>Easy資料結構</returns>
        public static Comm_LED_Fun Import_Easy_XML(string Xml_File_path, Comm_LED_Fun Easy_Led_Fun)
        {

            // There is no catch and no existence check. FileStream throws when the file is absent,
            // and each attribute read below needs its attribute to exist or a
            // NullReferenceException escapes. Support_Flag and MCU_FW, which Export_Easy_Xml
            // writes, are not read back here.
            FileStream Loadfile = new FileStream(Xml_File_path, FileMode.Open);
            XmlTextReader Xml_obj = new XmlTextReader(Loadfile);
            Xml_obj.XmlResolver = null;
            XmlDocument Xml_doc = new XmlDocument();
            Xml_doc.Load(Xml_obj);

            foreach (XmlNode xNOde in Xml_doc.GetElementsByTagName("LED_info_Easy"))
            {
                int temp = 0;
                uint temp1 = 0;
                // A value that fails to parse leaves the field as it was on the object passed in,
                // so defaults come from the caller.
                if (int.TryParse(xNOde.Attributes["Pattern"].Value, out temp))
                {
                    Easy_Led_Fun.Current_Pattern = temp;
                }
                if (int.TryParse(xNOde.Attributes["Profile"].Value, out temp))
                {
                    Easy_Led_Fun.Current_Profile = temp;
                }
                if (int.TryParse(xNOde.Attributes["Mode"].Value, out temp))
                {
                    Easy_Led_Fun.Current_Mode = temp;
                }
                if (int.TryParse(xNOde.Attributes["Othermode"].Value, out temp))
                {
                    Easy_Led_Fun.Other_Mode = temp;
                }
                // uint.TryParse matches the decimal form that Export_Easy_Xml writes through
                // Color_To_Int.
                if (uint.TryParse(xNOde.Attributes["color"].Value, out temp1))
                {
                    Easy_Led_Fun.Current_Easy_Color = Int_To_Color(temp1);
                }
                DateTime temp2;
                // Only HH:mm is stored, so the parsed DateTime carries the current date.
                if (DateTime.TryParse(xNOde.Attributes["S_Time"].Value, out temp2))
                {
                    Easy_Led_Fun.S_Date = temp2;
                }
                if (DateTime.TryParse(xNOde.Attributes["E_Time"].Value, out temp2))
                {
                    Easy_Led_Fun.E_Date = temp2;
                }
                if (int.TryParse(xNOde.Attributes["Br"].Value, out temp))
                {
                    Easy_Led_Fun.Brightness = temp;
                }
                if (int.TryParse(xNOde.Attributes["Sp"].Value, out temp))
                {
                    Easy_Led_Fun.Speed = temp;
                }
                // Copied as text with no parsing. An empty attribute gives an empty password.
                Easy_Led_Fun.Password_Str = xNOde.Attributes["Password_Str"].Value;
            }
            Xml_obj.Close();
            Loadfile.Close();
            return Easy_Led_Fun;
        }
        /// <summary>
        /// 從畫刷建立變化樣式
        /// </summary>
        /// <param name="Brush">畫刷</param>
        /// <returns>變化樣式</returns>
        public static List<Color_Sceenes_class> Get_Color_Sceenes_class_From_Brush(LinearGradientBrush Brush, int DefaultScene, int Default_showtime, int Default_TranTime, int Color_index = 0)
        {
            // Makes one step per gradient stop, in collection order, all sharing the given scene,
            // times and color index. A brush with no stops gives an empty list.
            List<Color_Sceenes_class> Result = new List<Color_Sceenes_class>();
            List<uint> obj = LinerColor_To_Intarray(Brush);
            foreach (var item in obj)
            {
                Color_Sceenes_class Temp_Cls = new Color_Sceenes_class(item, DefaultScene, Default_showtime, Default_TranTime);
                Temp_Cls.Colorindex = Color_index;
                Result.Add(Temp_Cls);
            }
            return Result;
        }
        /// <summary>
        /// Same as above but with the transition time fixed at 10. A call with a
        /// LinearGradientBrush and three ints binds to this overload, taking the third int as
        /// Color_index, because C# prefers the overload that needs no default argument. Passing
        /// four ints binds to the overload above.
        /// </summary>
        public static List<Color_Sceenes_class> Get_Color_Sceenes_class_From_Brush(LinearGradientBrush Brush, int DefaultScene, int Default_showtime, int Color_index = 0)
        {
            List<Color_Sceenes_class> Result = new List<Color_Sceenes_class>();
            List<uint> obj = LinerColor_To_Intarray(Brush);
            foreach (var item in obj)
            {
                Color_Sceenes_class Temp_Cls = new Color_Sceenes_class(item, DefaultScene, Default_showtime, 10);
                Temp_Cls.Colorindex = Color_index;
                Result.Add(Temp_Cls);
            }
            return Result;
        }
        /// <summary>
        /// 從畫刷建立變化樣式
        /// </summary>
        /// <param name="Brush">畫刷</param>
        /// <returns>變化樣式</returns>
        public static List<Color_Sceenes_class> Get_Color_Sceenes_class_From_Brush(SolidColorBrush Brush, int DefaultScene, int Default_showtime, int Default_TranTime, int Color_index = 0)
        {
            // Returns two identical steps for one solid color. Code that later spreads the steps
            // as gradient stops, such as the linear branch of set_brush, then gets stops at 0 and
            // 1 rather than a single stop.
            List<Color_Sceenes_class> Result = new List<Color_Sceenes_class>();
            uint obj = Color_To_Int(Brush.Color);
            Color_Sceenes_class Temp_Cls = new Color_Sceenes_class(obj, DefaultScene, Default_showtime, Default_TranTime);
            Temp_Cls.Colorindex = Color_index;
            Result.Add(Temp_Cls);
            // A second object rather than the same one twice, so changing one step's Bri or Speed
            // does not change the other.
            Temp_Cls = new Color_Sceenes_class(obj, DefaultScene, Default_showtime, Default_TranTime);
            Temp_Cls.Colorindex = Color_index;
            Result.Add(Temp_Cls);
            return Result;
        }
        /// <summary>
        /// 用純色畫刷建立變化樣式
        /// </summary>
        /// <param name="Brush">純色畫刷</param>
        /// <returns>變化樣式</returns>
        public static List<Color_Sceenes_class> Get_Color_Sceenes_class_From_Brush(SolidColorBrush Brush)
        {
            // Two steps with scene 0, show time 0 and transition 0. The constructor defaults Bri 9
            // and Speed 2, which the demo and game builders overwrite afterwards.
            List<Color_Sceenes_class> Result = new List<Color_Sceenes_class>();
            uint obj = Color_To_Int(Brush.Color);           
            Result.Add(new Color_Sceenes_class(obj, 0, 0, 0));
            Result.Add(new Color_Sceenes_class(obj, 0, 0, 0));
            return Result;
        }
        /// <summary>
        /// 取得變化顏色色列表
        /// </summary>
        /// <param name="But_Arg">變化樣式</param>
        /// <returns>變化顏色色列表</returns>
        public static List<uint> Get_Colors(List<Color_Sceenes_class> But_Arg)
        {
            // The result has the same order and count as But_Arg, and an empty input gives an
            // empty list. set_brush indexes the result by position.
            List<uint> Result = new List<uint>();
            foreach (var item in But_Arg)
            {
                uint t_color = item.Color;
                Result.Add(t_color);
            }
            return Result;
        }
        /// <summary>
        /// 取得變化樣式類型列表
        /// </summary>
        /// <param name="But_Arg">變化樣式</param>
        /// <returns>變化樣式類型列表</returns>
        public static List<int> Get_Sceeness(List<Color_Sceenes_class> But_Arg)
        {
            // Scene codes in step order. Index i matches index i of Get_Colors for the same list.
            List<int> Result = new List<int>();
            foreach (var item in But_Arg)
            {
                int t_color = item.Scenes_type;
                Result.Add(t_color);
            }
            return Result;
        }
        /// <summary>
        /// 將bytes轉回色碼
        /// </summary>
        /// <param name="Argb">bytes</param>
        /// <returns>色碼 0xargb(順序) </returns>
        public static Color Int_To_Color(uint Argb)
        {
            // BitConverter.GetBytes puts the low byte first on little-endian machines such as x86
            // and x64, so temp[3] is alpha and temp[0] is blue. For example, 0xFF123456 gives A
            // 0xFF, R 0x12, G 0x34 and B 0x56.
            byte[] temp = BitConverter.GetBytes(Argb);
            return Color.FromArgb(temp[3], temp[2], temp[1], temp[0]);
        }
        /// <summary>
        /// 將色碼轉成bytes
        /// </summary>
        /// <param name="color">色碼</param>
        /// <returns>bytes</returns>
        public static uint Color_To_Int(Color color)
        {
            // The inverse of Int_To_Color: A goes to bits 24 to 31, R to 16 to 23, G to 8 to 15
            // and B to 0 to 7. For example, A 0xFF, R 0x12, G 0x34, B 0x56 gives 0xFF123456.
            return ((uint)(((byte)(color.A)) << 24) | (uint)(((byte)(color.R)) << 16) | (uint)(((byte)(color.G)) << 8) | (uint)(((byte)(color.B)) << 0));
        }
        /// <summary>
        /// 提取線性顏色，分解成色碼列表 
        /// </summary>
        /// <param name="LBrush">線性顏色</param>
        /// <returns>色碼列表</returns>
        public static List<uint> LinerColor_To_Intarray(LinearGradientBrush LBrush)
        {
            // Stops are read in collection order, not sorted by Offset, so the list follows the
            // order they were added.
            List<uint> Result = new List<uint>();
            foreach (var item in LBrush.GradientStops)
            {
                Result.Add(CommUI.Color_To_Int(item.Color));

            }
            return Result;
        }
        /// <summary>
        /// Writes a nine-area demo profile. Indices 0 to 5 use the auto pattern with a solid blue
        /// preview, two steps, brightness 9 and speed 5. Indices 6 to 8 use the scenes pattern with
        /// the listed steps, brightness 9 and speed 7. Area_index comes from the running index, not
        /// from the region labels, and the profile name is empty.
        /// </summary>
        public static void Creative_DemoProfile_Z370(string PRO_Xml_File_path)
        {
            int index = 0;
            Lang g_Lang = new Lang();
            List<Area_class> Obj = new List<Area_class>();
            Pattern_Comb_Item Temp = new Pattern_Comb_Item();
            #region where Area_2~9
            #region where Area_7
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            // Export_to_xml reads only Sel_Item.Content, so Style and Background affect only this
            // in-memory item.
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            // Both the area and each of its two steps get brightness 9 and speed 5, because the
            // file stores the values per area and per step.
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            // No button style. index counts from 0 in the order the areas are added.
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_7
            #region where Area_2
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_2
            #region where Area_3
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_3
            #region where Area_4
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_4
            #region where Area_5
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_5
            #region where Area_6
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_6
            #endregion where Area_2~9
            #region where Area_8
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_Scenes;
            // Scene areas set the solid color but never Sel_Item.Background. When the file is
            // loaded, Inport_from_xml rebuilds the preview from the steps through set_brush.
            Temp.Bg_Brush_Solid.Color = Colors.Black;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Scenes");

            // Seven steps using mColors entries 0 to 6 with digital scene codes. Each has a show
            // time of 10 and a transition time of 5.
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[0], CommUI.SceneType_Digital_Wave, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[1], CommUI.SceneType_Digital_Star, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[2], CommUI.SceneType_Digital_Explode, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[3], CommUI.SceneType_Digital_Wave, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[4], CommUI.SceneType_Digital_Star, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[5], CommUI.SceneType_Digital_Explode, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[6], CommUI.SceneType_Digital_Wave, 10, 5));

            Temp.Bri = 9;
            Temp.Speed = 7;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 7;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_8
            #region where Area_1
            // Eight steps: mColors[0] appears twice, first and last, paired with different scene
            // codes.
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_Scenes;
            Temp.Bg_Brush_Solid.Color = Colors.Black;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Scenes");

            Temp.But_Args.Add(new Color_Sceenes_class(mColors[0], CommUI.SceneType_Digital_Wave, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[1], CommUI.SceneType_Digital_Star, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[2], CommUI.SceneType_Digital_Metro, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[3], CommUI.SceneType_Digital_Shaking, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[4], CommUI.SceneType_Digital_Recover, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[5], CommUI.SceneType_Digital_DMeteor, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[6], CommUI.SceneType_Digital_ColorStack, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[0], CommUI.SceneType_Digital_Colorrain, 10, 5));
            Temp.Bri = 9;
            Temp.Speed = 7;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 7;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_1
            #region where Area_9
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_Scenes;
            Temp.Bg_Brush_Solid.Color = Colors.Black;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Scenes");

            Temp.But_Args.Add(new Color_Sceenes_class(mColors[0], CommUI.SceneType_Digital_Wave, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[1], CommUI.SceneType_Digital_Star, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[2], CommUI.SceneType_Digital_Metro, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[3], CommUI.SceneType_Digital_Shaking, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[4], CommUI.SceneType_Digital_Recover, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[5], CommUI.SceneType_Digital_DMeteor, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[6], CommUI.SceneType_Digital_ColorStack, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[0], CommUI.SceneType_Digital_Colorrain, 10, 5));
            Temp.Bri = 9;
            Temp.Speed = 7;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 7;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_9
            // Export_to_xml replaces any file already at this path.
            Export_to_xml(Obj, PRO_Xml_File_path);
        }
        /// <summary>
        /// Built the same way as the nine-area demo, but with eight areas: indices 0 to 5 auto, and
        /// 6 and 7 scenes, the last holding eight steps.
        /// </summary>
        public static void Creative_DemoProfile_X299(string PRO_Xml_File_path)
        {
            int index = 0;
            Lang g_Lang = new Lang();
            List<Area_class> Obj = new List<Area_class>();
            Pattern_Comb_Item Temp = new Pattern_Comb_Item();
            #region where Area_2~9
            #region where Area_8
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_8
            #region where Area_2
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_2
            #region where Area_3
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_3
            #region where Area_4
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_4
            #region where Area_5
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_5
            #region where Area_6
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_auto;
            Temp.Bg_Brush_Solid.Color = Colors.Blue;
            Temp.Sel_Item.Style = null;
            Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Auto");
            Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
            Temp.Bri = 9;
            Temp.Speed = 5;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 5;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_6
            #endregion where Area_2~9
            #region where Area_8
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_Scenes;
            Temp.Bg_Brush_Solid.Color = Colors.Black;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Scenes");

            Temp.But_Args.Add(new Color_Sceenes_class(mColors[0], CommUI.SceneType_Digital_Wave, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[1], CommUI.SceneType_Digital_Star, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[2], CommUI.SceneType_Digital_Explode, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[3], CommUI.SceneType_Digital_Wave, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[4], CommUI.SceneType_Digital_Star, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[5], CommUI.SceneType_Digital_Explode, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[6], CommUI.SceneType_Digital_Wave, 10, 5));

            Temp.Bri = 9;
            Temp.Speed = 7;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 7;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_8
            #region where Area_1
            Temp = new Pattern_Comb_Item();
            Temp.Type = CommUI.PatternType_Scenes;
            Temp.Bg_Brush_Solid.Color = Colors.Black;
            Temp.Sel_Item.Content = g_Lang.Get_Lang_Resource("Pattern_Scenes");

            Temp.But_Args.Add(new Color_Sceenes_class(mColors[0], CommUI.SceneType_Digital_Wave, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[1], CommUI.SceneType_Digital_Star, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[2], CommUI.SceneType_Digital_Metro, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[3], CommUI.SceneType_Digital_Shaking, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[4], CommUI.SceneType_Digital_Recover, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[5], CommUI.SceneType_Digital_DMeteor, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[6], CommUI.SceneType_Digital_ColorStack, 10, 5));
            Temp.But_Args.Add(new Color_Sceenes_class(mColors[0], CommUI.SceneType_Digital_Colorrain, 10, 5));
            Temp.Bri = 9;
            Temp.Speed = 7;
            foreach (var item in Temp.But_Args)
            {
                item.Bri = 9;
                item.Speed = 7;
            }
            Obj.Add(new CommUI.Area_class(Temp, index, null));
            index++;
            #endregion where Area_1
            Export_to_xml(Obj, PRO_Xml_File_path);
        }
        /// <summary>
        /// Builds, without writing a file, one solid "Game" area per Ext_Array entry, with
        /// Area_index set to that entry's DivsNum. Ext_Area_id stays -1 here, whereas
        /// Creative_Profile_Ext sets it. Every area shares Analogy_Pattern, AColor, Bri and aSp.
        /// </summary>
        public static List<Area_class> Creative_GameProfile_Ext(int Analogy_Pattern,
                                                               int Bri, int aSp,
                                                              Color AColor, List<Comm_LED_Fun.Ext_Led_class> Ext_Array)
        {
            List<Area_class> Obj = new List<Area_class>();


            // An empty Ext_Array gives an empty list.
            for (int i = 0; i < Ext_Array.Count; i++)
            {
                #region where Area
                Pattern_Comb_Item Temp = new Pattern_Comb_Item();
                Temp.Type = Analogy_Pattern;
                Temp.Bg_Brush_Solid.Color = AColor;
                Temp.Bri = Bri;
                Temp.Speed = aSp;

                Temp.Sel_Item.Style = null;
                Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
                Temp.Sel_Item.Content = "Game";
                Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
                foreach (var item in Temp.But_Args)
                {
                    item.Bri = Bri;
                    item.Speed = aSp;
                }
                Area_class ext_Area;
                ext_Area=new Area_class(Temp, Ext_Array[i].DivsNum, null);
                Obj.Add(ext_Area);
                #endregion where Area
            }
            return Obj;
        }

        //Analogy_Pattern=> Light bar,Bri=> Light Bar Bri,aspd=> light Bar Speed,Digital_Pattern=> DLED Pattern ,dSp=>DLED speed
        public static List<Area_class> Creative_GameProfile_8297(int Analogy_Pattern, int Bri, int aSp,
                                                            int Digital_Pattern,int dSp,int Area_Count,
                                                            Color AColor,Color DColor,int Area_Sel)
        {
            // Builds Area_Count game areas. Index 5 is the digital one, with Digital_Pattern,
            // DColor and dSp; the rest are analog, with Analogy_Pattern, AColor and aSp. Bri
            // applies to both kinds. Area_Sel then chooses which built areas enter the result.
            List<Area_class> Obj = new List<Area_class>();
            #region where Analogy_Pattern
            #region where Area_1~7
            for (int i = 0; i < Area_Count; i++)
            {
                #region where Area
                Pattern_Comb_Item Temp = new Pattern_Comb_Item();
                if (i == 5)
                {
                    Temp.Type = Digital_Pattern;
                    Temp.Bg_Brush_Solid.Color = DColor;
                }
                else
                {
                    Temp.Type = Analogy_Pattern;
                    Temp.Bg_Brush_Solid.Color = AColor;
                }               
                Temp.Bri = Bri;
                // Analog areas get aSp as their speed and the digital area gets dSp.
                Temp.Speed = (i == 5) ? dSp : aSp;

                Temp.Sel_Item.Style = null;
                Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
                Temp.Sel_Item.Content = "Game";
                // Steps come from the solid brush, then take Bri and the area's chosen speed, so
                // the steps match the area-level values written to XML.
                Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
                foreach (var item in Temp.But_Args)
                {
                    item.Bri = Bri;
                    item.Speed = Temp.Speed;
                }
                Area_class obj;
                obj=new Area_class(Temp, i, null);
                // 0 keeps every area, 1 only the analog ones, and 2 only index 5; any other value
                // gives an empty list. Examples: Area_Count 7 with Area_Sel 1 gives indices 0 to 4
                // and 6. Area_Count 5 with Area_Sel 2 gives nothing, because index 5 is never
                // built.
                switch (Area_Sel)
                {
                    case 0:
                        Obj.Add(obj);
                        break;
                    case 1:
                        if (i != 5)
                        {
                            Obj.Add(obj);
                        }
                        break;
                    case 2:
                        if(i==5)
                        Obj.Add(obj);
                        break;
                    default:
                        break;
                }
                #endregion where Area
            }
            #endregion where Area_1~7
            #endregion where Analogy_Pattern
            return Obj;
        }

        /// <summary>
        /// Same scheme as Creative_GameProfile_8297, but indices 7 and 8 are the digital areas.
        /// Example: Area_Count 9 with Area_Sel 2 gives areas 7 and 8, while Area_Count 8 gives only
        /// area 7.
        /// </summary>
        public static List<Area_class> Creative_GameProfile_8295(int Analogy_Pattern, int Bri, int aSp,
                                                           int Digital_Pattern, int dSp, int Area_Count,
                                                           Color AColor, Color DColor, int Area_Sel)
        {
            List<Area_class> Obj = new List<Area_class>();
            #region where Analogy_Pattern
            #region where Area_1~7
            for (int i = 0; i < Area_Count; i++)
            {
                #region where Area
                Pattern_Comb_Item Temp = new Pattern_Comb_Item();
                if (i == 7 || i == 8)
                {
                    Temp.Type = Digital_Pattern;
                    Temp.Bg_Brush_Solid.Color = DColor;
                }
                else
                {
                    Temp.Type = Analogy_Pattern;
                    Temp.Bg_Brush_Solid.Color = AColor;
                }
                Temp.Bri = Bri;
                // Digital indices get dSp and analog ones aSp. The steps below copy this speed, so
                // area and steps agree.
                Temp.Speed = (i == 7 || i == 8) ? dSp : aSp;

                Temp.Sel_Item.Style = null;
                Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
                Temp.Sel_Item.Content = "Game";
                Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
                foreach (var item in Temp.But_Args)
                {
                    item.Bri = Bri;
                    item.Speed = Temp.Speed;
                }
                Area_class obj;
                obj = new Area_class(Temp, i, null);
                // Filtering happens after building, so areas that are left out are still
                // constructed and then dropped.
                switch (Area_Sel)
                {
                    case 0:
                        Obj.Add(obj);
                        break;
                    case 1:
                        if (i != 7 && i != 8)
                        {
                            Obj.Add(obj);
                        }
                        break;
                    case 2:
                        if (i == 7 || i == 8)
                            Obj.Add(obj);
                        break;
                    default:
                        break;
                }
                #endregion where Area
            }
            #endregion where Area_1~7
            #endregion where Analogy_Pattern
            return Obj;
        }

        /// <summary>
        /// Writes one Still area of Default_Color per entry, taking Area_index from DivsNum and
        /// Ext_Area_id from extLDev. Every area in the file therefore carries the Ext_Area_id
        /// attribute. Brightness and speed keep the constructor defaults 9 and 2.
        /// </summary>
        public static void Creative_Profile_Ext(string PRO_Xml_File_path, List<Comm_LED_Fun.Ext_Led_class> Ext_Area_info,Color Default_Color,string Profile_name="")
        {
            Lang g_Lang = new Lang();
            List<Area_class> Obj = new List<Area_class>();
            // Looked up once and reused as the pattern name of every area.
            string Still_msg = g_Lang.Get_Lang_Resource("Still");
            for (int i = 0; i < Ext_Area_info.Count; i++)
            {
                Pattern_Comb_Item Temp = new Pattern_Comb_Item();
                #region where Area_1~7
                Temp = new Pattern_Comb_Item();
                Temp.Type = CommUI.PatternType_Still;
                Temp.Bg_Brush_Solid.Color = Default_Color;
                Temp.Sel_Item.Style = null;
                Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
                Temp.Sel_Item.Content = Still_msg;
                Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
                Area_class ext_Area;
                ext_Area = new Area_class(Temp, Ext_Area_info[i].DivsNum, null);
                ext_Area.Ext_Area_id = Ext_Area_info[i].extLDev;
                Obj.Add(ext_Area);
                #endregion where Area_1~7
            }
            CommUI.Export_to_xml(Obj, PRO_Xml_File_path, Profile_name);
        }
        /// <summary>
        /// Every branch builds the same Still area, so the file always holds Area_Count Still areas
        /// of Default_Color, indexed 0 to Area_Count-1, with brightness 9 and speed 2. An
        /// Area_Count of 0 writes a profile with Area_num 0 and no areas.
        /// </summary>
        public static void Creative_Profile(string PRO_Xml_File_path, int Area_Count,Color Default_Color,string Profile_name="")
        {
            Lang g_Lang = new Lang();
            List<Area_class> Obj = new List<Area_class>();
            string Still_msg = g_Lang.Get_Lang_Resource("Still");
            for (int i = 0; i < Area_Count; i++)
            {
                Pattern_Comb_Item Temp = new Pattern_Comb_Item();
                if (Area_Count == 8 || Area_Count == 9)
                {
                    if (i == 7 || i == 8)
                    {
                        #region where Area_1~7
                        Temp = new Pattern_Comb_Item();
                        Temp.Type =CommUI.PatternType_Still;
                        Temp.Bg_Brush_Solid.Color = Default_Color;
                        Temp.Sel_Item.Style = null;
                        Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
                        Temp.Sel_Item.Content = Still_msg;
                        Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
                        Area_class temp_area = new Area_class(Temp, i, null);
                        Obj.Add(temp_area);
                        #endregion where Area_1~7
                    }
                    else
                    {
                        #region where Area_8"
                        Temp = new Pattern_Comb_Item();
                        Temp.Type = CommUI.PatternType_Still;
                        Temp.Bg_Brush_Solid.Color = Default_Color;
                        Temp.Sel_Item.Style = null;
                        Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
                        Temp.Sel_Item.Content = Still_msg;
                        Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
                        Area_class temp_area = new Area_class(Temp, i, null);
                        Obj.Add(temp_area);
                        #endregion where Area_8
                    }
                }
                else
                {
                    Temp = new Pattern_Comb_Item();
                    Temp.Type = CommUI.PatternType_Still;
                    Temp.Bg_Brush_Solid.Color = Default_Color;
                    Temp.Sel_Item.Style = null;
                    Temp.Sel_Item.Background = Temp.Bg_Brush_Solid;
                    Temp.Sel_Item.Content = Still_msg;
                    Temp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Temp.Bg_Brush_Solid);
                    Area_class temp_area = new Area_class(Temp, i, null);
                    Obj.Add(temp_area); 
                }
            }
            CommUI.Export_to_xml(Obj, PRO_Xml_File_path, Profile_name);
        }
        /// <summary>
        /// Reads a profile of Area_Count zones. A missing file, or one holding another zone count,
        /// is first written as Area_Count zones of Default_Color (its settings are lost).
        /// </summary>
        public static List<Area_class> Load_Profile(string PRO_Xml_File_path, int Area_Count, Color Default_Color, Style But_Style, string Profile_name = "")
        {
            if (!File.Exists(PRO_Xml_File_path))
                Creative_Profile(PRO_Xml_File_path, Area_Count, Default_Color, Profile_name);
            // Inport_from_xml returns an empty or partial list when the file cannot be parsed, so
            // a damaged file also fails the count check below and is rewritten.
            List<Area_class> Areas = Inport_from_xml(PRO_Xml_File_path, But_Style);
            if (Areas.Count == Area_Count)
                return Areas;
            Creative_Profile(PRO_Xml_File_path, Area_Count, Default_Color, Profile_name);
            return Inport_from_xml(PRO_Xml_File_path, But_Style);
        }
        /// <summary>
        /// 輸出Creative Pro_file
        /// </summary>
        /// <param name="Area_info">Area_info資料結構</param>
        /// <param name="Xml_File_path">檔名</param>
        public static void Export_to_xml(List<Area_class> Area_info, string Xml_File_path,string Profile_name="")
        {
            // File layout: a root LED_info with Area_num and Profile_name, one Area_info per area
            // and one But_Arg per step. A null list writes nothing and leaves any existing file
            // untouched; otherwise the file is replaced.
            if (Area_info != null)
            {
                XmlTextWriter Xml_obj = new XmlTextWriter(Xml_File_path, Encoding.UTF8);
                Xml_obj.WriteStartDocument();
                Xml_obj.WriteStartElement("LED_info");
                // Area_num is informational only. Inport_from_xml counts the Area_info elements
                // instead of reading it.
                Xml_obj.WriteAttributeString("Area_num", Area_info.Count.ToString());
                Xml_obj.WriteAttributeString("Profile_name", Profile_name);
                foreach (Area_class item in Area_info)
                {
                    Xml_obj.WriteStartElement("Area_info");
                    if (item.Ext_Area_id!= (ExtLedDev)(-1))
                    {
                        Xml_obj.WriteAttributeString("Ext_Area_id",((int)item.Ext_Area_id).ToString());
                    }
                    Xml_obj.WriteAttributeString("Area_index", item.Area_index.ToString());
                    Xml_obj.WriteAttributeString("Pattern_Type", item.Pattern_info.Type.ToString());
                    // ToString() on a null Content throws NullReferenceException, so every area
                    // must have its Content set before export. Every builder in this class sets
                    // it.
                    Xml_obj.WriteAttributeString("Pattern_name", item.Pattern_info.Sel_Item.Content.ToString());
                    Xml_obj.WriteAttributeString("Bri", item.Pattern_info.Bri.ToString());
                    Xml_obj.WriteAttributeString("Speed", item.Pattern_info.Speed.ToString());
                    Xml_obj.WriteAttributeString("Enabled_White", item.Pattern_info.Enabled_White.ToString());                  
                    Xml_obj.WriteAttributeString("But_Args_num", item.Pattern_info.But_Args.Count.ToString());
                    foreach (var c_item in item.Pattern_info.But_Args)
                    {
                        Xml_obj.WriteStartElement("But_Arg");
                        // The color is written as a decimal uint, so 0xFF0000FF becomes
                        // "4278190335". Inport_from_xml parses it back with uint.Parse.
                        Xml_obj.WriteAttributeString("startColor", c_item.Color.ToString());
                        Xml_obj.WriteAttributeString("Scenes_type", c_item.Scenes_type.ToString());
                        Xml_obj.WriteAttributeString("Showtime", c_item.Showtime.ToString());
                        Xml_obj.WriteAttributeString("TransitionsTeime", c_item.TransitionsTeime.ToString());
                        Xml_obj.WriteAttributeString("Bri", c_item.Bri.ToString());
                        Xml_obj.WriteAttributeString("Speed", c_item.Speed.ToString());
                        Xml_obj.WriteAttributeString("Colorindex", c_item.Colorindex.ToString());
                        Xml_obj.WriteEndElement();
                    }
                    Xml_obj.WriteEndElement();
                }
                Xml_obj.WriteEndElement();
                Xml_obj.Flush();
                Xml_obj.Close();
            }
        }
        /// <summary>
        /// Returns the Profile_name of the last LED_info element. It returns "" when the file
        /// cannot be opened or parsed, lacks the attribute, or has no such element.
        /// Get_Profile_List treats "" as "not a profile".
        /// </summary>
        public static string Get_Profile_name(string Xml_File_path)
        {
            string Result = "";
            try
            {
                FileStream Loadfile = new FileStream(Xml_File_path, FileMode.Open);
                XmlTextReader Xml_obj = new XmlTextReader(Loadfile);
                Xml_obj.XmlResolver = null;
                XmlDocument Xml_doc = new XmlDocument();
                Xml_doc.Load(Xml_obj);
                foreach (XmlNode xNOde in Xml_doc.GetElementsByTagName("LED_info"))
                {
                    Result = xNOde.Attributes["Profile_name"].Value.ToString();                   
                }
                Xml_obj.Close();               
            }
            catch (Exception)
            {

            }
            return Result;
        }
        /// <summary>
        /// 輸入Creative Pro_file
        /// </summary>
        /// <param name="Xml_File_path">檔名</param>
        /// <param name="But_Style">按鈕樣式</param>
        /// <returns>Area_info資料結構</returns>
        public static List<Area_class> Inport_from_xml(string Xml_File_path, Style But_Style)
        {
            // Rebuilds areas from XML written by Export_to_xml. Any exception, such as a missing
            // required attribute or a value that is not a number, ends the parse and returns the
            // areas already added, possibly none. Only the count tells a partial result from a
            // full one.
            List<Area_class> Result = new List<Area_class>();
            try
            {
                int temp = -1;
                Pattern_Comb_Item Temp;
                FileStream Loadfile = new FileStream(Xml_File_path, FileMode.Open);
                XmlTextReader Xml_obj = new XmlTextReader(Loadfile);
                Xml_obj.XmlResolver = null;
                XmlDocument Xml_doc = new XmlDocument();
                Xml_doc.Load(Xml_obj);
                int index = 0;
                int Value_temp;

                string Profile_name = "";
                // If the attribute is missing, the catch sets "". The last LED_info wins, and its
                // name is given to every area.
                foreach (XmlNode xNOde in Xml_doc.GetElementsByTagName("LED_info"))
                {
                    try
                    {
                        Profile_name = xNOde.Attributes["Profile_name"].Value.ToString();

                    }
                    catch (Exception)
                    {
                        Profile_name = "";
                    }
                }
                foreach (XmlNode xNOde in Xml_doc.GetElementsByTagName("Area_info"))
                {
                    // Area_index, Pattern_Type and Pattern_name, plus startColor, Scenes_type,
                    // Showtime and TransitionsTeime on each step, are required and parsed
                    // strictly. Every other attribute is optional and has a default.
                    index = int.Parse(xNOde.Attributes["Area_index"].Value.ToString());
                    XmlNodeList Sub_node = xNOde.ChildNodes;
                    Temp = new Pattern_Comb_Item();
                    Temp.Type = int.Parse(xNOde.Attributes["Pattern_Type"].Value.ToString());
                    Temp.Sel_Item.Content = xNOde.Attributes["Pattern_name"].Value;
                    Temp.Sel_Item.Style = But_Style;
                    temp = -1;
                    // temp is reset for each area so one area's id cannot carry over to the next.
                    // A value that cannot be parsed counts as absent (-1).
                    if (xNOde.Attributes["Ext_Area_id"] != null)
                    {
                        if (!int.TryParse(xNOde.Attributes["Ext_Area_id"].Value, out temp))
                            temp = -1;
                    }
                    // The three area-level values are read only when all three attributes exist.
                    // Otherwise the constructor's Bri 9, Speed 2 and Enabled_White -1 remain.
                    if (xNOde.Attributes["Bri"] != null && xNOde.Attributes["Speed"] != null && xNOde.Attributes["Enabled_White"] != null)
                    {

                        if (int.TryParse(xNOde.Attributes["Bri"].Value.ToString(), out Value_temp))
                        {
                            Temp.Bri = Value_temp;
                        }

                        if (int.TryParse(xNOde.Attributes["Speed"].Value.ToString(), out Value_temp))
                        {
                            Temp.Speed = Value_temp;
                        }
                        if (int.TryParse(xNOde.Attributes["Enabled_White"].Value.ToString(), out Value_temp))
                        {
                            Temp.Enabled_White = Value_temp;
                        }
                    }
                    // Every child node is treated as a But_Arg and must carry the four required
                    // step attributes.
                    foreach (XmlNode Arg in Sub_node)
                    {
                        uint c = uint.Parse(Arg.Attributes["startColor"].Value.ToString());
                        int style = int.Parse(Arg.Attributes["Scenes_type"].Value.ToString());
                        int showtime = int.Parse(Arg.Attributes["Showtime"].Value.ToString());
                        int TransitionTime = int.Parse(Arg.Attributes["TransitionsTeime"].Value.ToString());
                        int Temp_Bri = 5;
                        int Temp_Speed = 3;
                        int Temp_Colorindex = 0;
                        // Step Bri and Speed are read only as a pair. Their defaults of 5 and 3
                        // differ from the constructor's 9 and 2.
                        if (Arg.Attributes["Bri"] != null && Arg.Attributes["Speed"] != null)
                        {
                            if (int.TryParse(Arg.Attributes["Bri"].Value.ToString(), out Value_temp))
                            {
                                Temp_Bri = Value_temp;
                            }
                            if (int.TryParse(Arg.Attributes["Speed"].Value.ToString(), out Value_temp))
                            {
                                Temp_Speed = Value_temp;
                            }
                        }
                        if (Arg.Attributes["Colorindex"] != null)
                        {
                            if (int.TryParse(Arg.Attributes["Colorindex"].Value.ToString(), out Value_temp))
                            {
                                Temp_Colorindex = Value_temp;
                            }
                        }
                        Color_Sceenes_class Temp_color_scene = new Color_Sceenes_class(c, style, showtime, TransitionTime);
                        Temp_color_scene.Bri = Temp_Bri;
                        Temp_color_scene.Speed = Temp_Speed;
                        Temp_color_scene.Colorindex = Temp_Colorindex;
                        Temp.But_Args.Add(Temp_color_scene);
                    }
                    // Special is false, so Breath and Keyboard1 areas get a solid preview built
                    // from their first step.
                    set_brush(ref Temp, false);
                    Area_class Temp_t_c = new Area_class(Temp, index, But_Style, Profile_name);
                    // -1 means no valid Ext_Area_id attribute was found, which keeps the
                    // ordinary-zone marker that Export_to_xml tests for.
                    if (temp != -1)
                    {
                        Temp_t_c.Ext_Area_id = (ExtLedDev)temp;
                    }
                    else
                    {
                        Temp_t_c.Ext_Area_id = (ExtLedDev)(-1);
                    }
                    Result.Add(Temp_t_c);
                }
                Xml_obj.Close();
            }
            catch (Exception)
            {

            }
            return Result;
        }

        /// <summary>
        /// Sets Sel_Item.Background from the steps according to Type. Gradient codes spread the
        /// step colors evenly as stops from left to right, VGA_GRADIENT draws a fixed two-stop
        /// gradient, and the others color the solid brush from the first step. The changes are made
        /// on the object that Pattern_Item refers to.
        /// </summary>
        public static void set_brush(ref Pattern_Comb_Item Pattern_Item, bool Special = false)
        {
            uint t_color = 0;
            List<uint> Color_list;
            double Temp;
            switch (Pattern_Item.Type)
            {
                case PatternType_VGA_GRADIENT:
                    Pattern_Item.Bg_Brush_Linear.GradientStops.Clear();
                    Color_list = CommUI.Get_Colors(Pattern_Item.But_Args);
                    Pattern_Item.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
                    Pattern_Item.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
                    // Temp is 1, so there are exactly two stops: the packed literal 0xffffffff at
                    // offset 0 and the first step's color at offset 1. At least one step is
                    // required.
                    Temp = (double)1 / 1;
                    t_color = 0xffffffff;
                    Pattern_Item.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(t_color), Temp * 0));
                    t_color = Color_list[0];
                    Pattern_Item.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(t_color), Temp * 1));
                    Pattern_Item.Sel_Item.Background = Pattern_Item.Bg_Brush_Linear;
                    break;

                #region where Linear brush
                // Old stops are cleared first so that repeated calls do not pile them up. With n
                // steps the spacing is 1/(n-1): three steps give offsets 0, 0.5 and 1, and two
                // give 0 and 1. The solid-brush builders supply two steps, which is enough to
                // reach both ends.
                case CommUI.PatternType_Wave:
                case CommUI.PatternType_Scenes:
                case CommUI.PatternType_auto:
                case CommUI.PatternType_Digital_Recover:
                case CommUI.PatternType_Digital_ColorStack:
                case CommUI.PatternType_Digital_Colorrain:
                case CommUI.PatternType_Default:
                case CommUI.PatternType_DDR1:
                case CommUI.PatternType_DDR3:
                case CommUI.PatternType_DDR5:
                case CommUI.PatternType_DDR6:
                case CommUI.PatternType_Digital_Wave:
                case CommUI.PatternType_VGA_COLOR_SHIFT:
                case CommUI.PatternType_VGA_CLAWS:
                case CommUI.PatternType_VGA_RAINBOW_LOOP:
                case CommUI.PatternType_VGA_THREE_COLOR_CYCLING:
                case CommUI.PatternType_VGA_WAVE:
                case CommUI.PatternType_VGA_COOL_CYCLE:
                case CommUI.PatternType_Monitor_0:
                case CommUI.PatternType_Monitor_1:
                case CommUI.PatternType_Monitor_2:
                case CommUI.PatternType_VGA_RADIATE:
                case CommUI.PatternType_VGA_Monitor:
                case CommUI.PatternType_TriColor:
                case CommUI.PatternType_Gradient:
                case CommUI.PatternType_ColorShift:
                case CommUI.PatternType_3_Wave:
                case CommUI.PatternType_7_Wave:
                case CommUI.PatternType_PACMAN:
                case CommUI.PatternType_SPIN:
                case CommUI.PatternType_SWITCH:
                case CommUI.PatternType_DAZZLE:
                case CommUI.PatternType_2ColorCycle:
                case CommUI.PatternType_7ColorCycle:
                case CommUI.PatternType_3ColorCycle:
                #region where LED2
                case CommUI.PatternType_LEGO:
                case CommUI.PatternType_LEGO_2:
                #endregion where LED2
                case CommUI.PatternType_AORURA:
                case CommUI.PatternType_TEMPA:
                case CommUI.PatternType_TEMPB:
                case CommUI.PatternType_COUNTER_CLOCK_WISE:
                    Pattern_Item.Bg_Brush_Linear.GradientStops.Clear();
                    Color_list = CommUI.Get_Colors(Pattern_Item.But_Args);
                    Pattern_Item.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
                    Pattern_Item.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
                    Temp = (double)1 / (Color_list.Count-1);
                    for (int i = 0; i < Color_list.Count; i++)
                    {
                        t_color = Color_list[i];
                        Pattern_Item.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(t_color), Temp * i));
                    }
                    Pattern_Item.Sel_Item.Background = Pattern_Item.Bg_Brush_Linear;
                    break;
                #endregion where Linear brush
                // Breath and Keyboard1 get the gradient only when Special is true. Otherwise they
                // get a solid preview from the first step, like the solid list below.
                case CommUI.PatternType_Breath:
                case CommUI.PatternType_Keyboard1:
                    if (Special)
                    {
                        Pattern_Item.Bg_Brush_Linear.GradientStops.Clear();
                        Color_list = CommUI.Get_Colors(Pattern_Item.But_Args);
                        Pattern_Item.Bg_Brush_Linear.StartPoint = new Point(0, 0.5);
                        Pattern_Item.Bg_Brush_Linear.EndPoint = new Point(1, 0.5);
                        Temp = (double)1 / (Color_list.Count - 1);
                        for (int i = 0; i < Color_list.Count; i++)
                        {
                            t_color = Color_list[i];
                            Pattern_Item.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(t_color), Temp * i));
                        }
                        Pattern_Item.Sel_Item.Background = Pattern_Item.Bg_Brush_Linear;
                        break;
                    }
                    // But_Args[0] needs at least one step. An empty list throws
                    // ArgumentOutOfRangeException.
                    Pattern_Item.Bg_Brush_Solid.Color = CommUI.Int_To_Color(Pattern_Item.But_Args[0].Color);
                    Pattern_Item.Sel_Item.Background = Pattern_Item.Bg_Brush_Solid;
                    break;
                #region where Solid brush
                // These codes show only the first step's color, even when But_Args holds more
                // steps.
                case CommUI.PatternType_off:
                case CommUI.PatternType_Still:
                case CommUI.PatternType_Beat:
                case CommUI.PatternType_MixColor:
                case CommUI.PatternType_Flash:
                case CommUI.PatternType_Random:
                case CommUI.PatternType_DFlash:
                case CommUI.PatternType_DDR2:
                case CommUI.PatternType_Keyboard2:
                case CommUI.PatternType_AWave:
                case CommUI.PatternType_MCURandom:
                    Pattern_Item.Bg_Brush_Solid.Color = CommUI.Int_To_Color(Pattern_Item.But_Args[0].Color);                  
                    Pattern_Item.Sel_Item.Background = Pattern_Item.Bg_Brush_Solid;
                    break;
                #endregion where Solid brush
                // Codes not listed above, such as DDR4, Digital_Star and Demo, fall here and get a
                // solid preview.
                default:
                    Pattern_Item.Bg_Brush_Solid.Color = CommUI.Int_To_Color(Pattern_Item.But_Args[0].Color);
                    Pattern_Item.Sel_Item.Background = Pattern_Item.Bg_Brush_Solid;
                    break;
            }
        }
        #endregion public_func
        #region where public_animation
        /// <summary>
        /// Animates the window width from From to To over 300 ms. BeginAnimation replaces any width
        /// animation already running, and the final value holds until another animation is applied
        /// to Width.
        /// </summary>
        public static void Animation_Width(Double From, Double To, Window Own)
        {
             DoubleAnimation Temp_Animation = new DoubleAnimation();
             Temp_Animation.From =From;
             Temp_Animation.To = To;
             Temp_Animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
             Temp_Animation.AutoReverse = false;
             Own.BeginAnimation(Window.WidthProperty, Temp_Animation);
        }
        public static ImageSource doGetImageSourceFromResource(string psAssemblyName, string psResourceName)
        {
            try
            {
                return BitmapFrame.Create(new Uri("pack://application:,,,/" + psAssemblyName + ";component/" + psResourceName, UriKind.RelativeOrAbsolute));
            }
            catch (Exception)
            {
                return (null);
            }
        }
        /// <summary>
        /// Log輸出
        /// </summary>
        /// <param name="Ext_Msg">輸出文字</param>
        /// <param name="LogHeader">文字表頭</param>
        public static void Log_to_File(string Ext_Msg,string LogHeader)
        {
            // Logging happens only if this file already exists. No file is created, so creating
            // the file turns logging on.
            string Dir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\Eventlog.txt";
            if (File.Exists(Dir) == true)
            {
                try
                {
                    // Each line is the local time in the current culture's default format, then
                    // ":", the header, ":", the message and CRLF. Write failures are ignored.
                    string newads = DateTime.Now.ToString() + ":"+ LogHeader + ":" + Ext_Msg + "\r\n";
                    File.AppendAllText(Dir, newads, Encoding.UTF8);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// 啟動字樣閃爍動畫
        /// </summary>
        /// <param name="Target_Obj">目標物件</param>
        public static void Animation_Text_Color(Label Target_Obj)
        {
            // Key frames fall at 500, 1000 and so on up to 4000 ms, one per mColors entry. The
            // first 500 ms blend from the brush's red to mColors[0]. AutoReverse then plays back
            // down to red, so one cycle takes 8000 ms, and Forever repeats it.
            ColorAnimationUsingKeyFrames coloranim = new ColorAnimationUsingKeyFrames();
            SolidColorBrush _store = new SolidColorBrush(Colors.Red);
            coloranim.AutoReverse = true;
            coloranim.RepeatBehavior = RepeatBehavior.Forever;
            int tempslide1 = 500;
            for (int i = 0; i < mColors.Length; i++)
            {
                LinearColorKeyFrame obj = new LinearColorKeyFrame(Int_To_Color(mColors[i]), KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(tempslide1)));
                coloranim.KeyFrames.Add(obj);
                tempslide1 = tempslide1 + 500;
            }
            // Each call animates a new brush and assigns it, so the label's previous brush and its
            // animation are replaced.
            _store.BeginAnimation(SolidColorBrush.ColorProperty, coloranim);
            Target_Obj.Foreground = _store;
        }

        /// <summary>
        /// Panel切換動畫 Visibility
        /// </summary>
        /// <param name="UGrid">目標Panel</param>
        /// <param name="Sel">Visibility</param>
        /// <param name="Time">動畫時間</param>
        public static void Animation_Panel_Visibility(Grid UGrid,Visibility Sel,TimeSpan Time)
        {
            // Changes Visibility to Sel only when Time has passed; until then the grid keeps its
            // current visibility. Passing TimeSpan.Zero switches it at once.
            ObjectAnimationUsingKeyFrames anim = new ObjectAnimationUsingKeyFrames();
            anim.Duration = new Duration(Time);
            anim.AutoReverse = false;
            DiscreteObjectKeyFrame Temp_obj = new DiscreteObjectKeyFrame(Sel, KeyTime.FromTimeSpan(Time));
            anim.KeyFrames.Add(Temp_obj);           
            UGrid.BeginAnimation(Grid.VisibilityProperty, anim);
        }

        /// <summary>
        /// Panel切換動畫 OPacity
        /// </summary>
        /// <param name="From">起始Opacity</param>
        /// <param name="To">結束Opacity</param>
        /// <param name="UGrid">目標Panel</param>
        public static void Animation_Panel_OPacity(double From, double To, Grid UGrid)
        {
            DoubleAnimation Temp_Animation = new DoubleAnimation();
            Temp_Animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));         
            Temp_Animation.From = From;
            Temp_Animation.To = To;          
            Temp_Animation.AutoReverse = false;
            // Opacity is set to From and the grid is made Visible before animating, so a fade-in
            // is visible from the first frame. After a fade-out the grid stays Visible at opacity
            // To.
            UGrid.Opacity = From;
            UGrid.Visibility = Visibility.Visible;          
            UGrid.BeginAnimation(Grid.OpacityProperty, Temp_Animation);
        }

        /// <summary>
        /// Panel切換動畫 left
        /// </summary>
        /// <param name="From">起始Left</param>
        /// <param name="To">結束Left</param>
        /// <param name="UGrid">目標Panel</param>
        public static void Animation_Panel(double From, double To, Grid UGrid)
        {
            DoubleAnimation Temp_Animation = new DoubleAnimation();
            Temp_Animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
            Temp_Animation.From = From;
            Temp_Animation.To = To;
            Temp_Animation.AutoReverse = false;
            // Canvas.Left is an attached property, so the move shows only when the grid's parent
            // is a Canvas.
            UGrid.BeginAnimation(Canvas.LeftProperty, Temp_Animation);
        }

        /// <summary>
        /// Panel切換動畫 left
        /// </summary>
        /// <param name="From">起始Left</param>
        /// <param name="To">結束Left</param>
        /// <param name="UControl">目標Panel</param>
        public static void Animation_Panel(double From, double To, UserControl UControl)
        {
            DoubleAnimation Temp_Animation = new DoubleAnimation();
            Temp_Animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
            Temp_Animation.From = From;
            Temp_Animation.To = To;
            Temp_Animation.AutoReverse = false;
            // Same 300 ms slide for a UserControl. It also needs a Canvas parent.
            UControl.BeginAnimation(Canvas.LeftProperty, Temp_Animation);
        }
        #endregion public_animation
        #region where Dialog
        /// <summary>
        /// 輸出訊息視窗
        /// </summary>
        /// <param name="Msg_Txt">輸出文字</param>
        /// <param name="But_Style">按鈕樣式</param>
        /// <param name="Owner">視窗歸屬</param>
        /// <param name="Flow_Flag">排序方式Flag</param>
        /// <returns>回傳True False</returns>
        public static bool Message_Box(String Msg_Txt, int But_Style, Window Owner, Boolean Flow_Flag)
        {           
            // ShowDialog blocks until the dialog closes. Setting Owner makes it modal to that
            // window.
            Msg MsgDlg = new Msg(Msg_Txt, But_Style, Flow_Flag, null);
            MsgDlg.Owner = Owner;
            // Reading .Value requires Msg to set DialogResult before closing, because Value on a
            // null result throws InvalidOperationException.
            return MsgDlg.ShowDialog().Value;
        }

        /// <summary>
        /// 輸出訊息視窗
        /// </summary>
        /// <param name="Msg_Txt">輸出文字</param>
        /// <param name="But_Style">按鈕樣式</param>
        /// <param name="Owner">視窗歸屬</param>
        /// <param name="Check_Msg">勾選字串</param>
        /// <param name="Flow_Flag">排序方式Flag</param>
        /// <param name="But1_txt">按鈕1填充字串</param>
        /// <param name="But2_txt">按鈕2填充字串</param>
        /// <returns>回傳True False</returns>
        public static bool Message_Box(String Msg_Txt, int But_Style, Window Owner, String Check_Msg, Boolean Flow_Flag, string But1_txt = "", string But2_txt = "")
        {
            // The check-box text and the two button captions are passed to Msg as given. Empty
            // captions are the defaults.
            Msg MsgDlg = new Msg(Msg_Txt, But_Style, Check_Msg, Flow_Flag, But1_txt, But2_txt);
            MsgDlg.Owner = Owner;
            return MsgDlg.ShowDialog().Value;
        }

        /// <summary>
        /// 輸出密碼 RGB/config設定 修改視窗
        /// </summary>
        /// <param name="Pwd_Msg">密碼 config設定字串</param>
        /// <param name="Owner">視窗歸屬</param>
        /// <param name="Flow_Flag">排序方式Flag</param>    
        /// <param name="Dlg_Sel">config輸入 修改密碼選擇</param>
        /// <param name="Old_Pwd">舊密碼字串</param> 
        /// <param name="Err_Msg">錯誤訊息字串</param>
        /// <param name="Off_Check_Desp">說明文字</param>
        /// <param name="Config_Args">config設定資料結構</param>
        /// <param name="Ext_Text">其他字串</param>
        /// <returns>回傳RGBConfig_class</returns>
        public static RGBConfig_class Show_Config_Dlg(String Pwd_Msg, Window Owner, Boolean Flow_Flag, int Dlg_Sel, string Old_Pwd, string Err_Msg, string Off_Check_Desp, RGBConfig_class Config_Args, String[] Ext_Text)
        {
            // Result is replaced by Config_Args two lines below, so the caller's own object is
            // edited and also returned.
            RGBConfig_class Result = new RGBConfig_class();
            Msg MsgDlg = new Msg(Pwd_Msg, Dlg_Sel, Flow_Flag, Ext_Text);
            
            Result = Config_Args;
            MsgDlg.Owner = Owner;
            MsgDlg.BIOS_OFF_Check_Index = Config_Args.BIOS_OFF_Check;
            MsgDlg.Dlight_Check_Index = Config_Args.Dlight_Check;
            MsgDlg.Start_Check_Index = Config_Args.Start_Check;
            MsgDlg.update_Check_Index = Config_Args.Update_Check;
            MsgDlg.ini_Comb();
            // Mode 6 fills the old-password box with Old_Pwd before showing the dialog. Other
            // modes leave it empty.
            if (Dlg_Sel == 6)
            {
                MsgDlg.OPwd.Password = Old_Pwd;
            }

            // Cancel leaves Config_Args unchanged. OK copies the four check indexes first, so they
            // are kept even if the password check below fails.
            if (MsgDlg.ShowDialog().Value)
            {
                Result.BIOS_OFF_Check = MsgDlg.BIOS_OFF_Check_Index;
                Result.Dlight_Check = MsgDlg.Dlight_Check_Index;
                Result.Start_Check = MsgDlg.Start_Check_Index;
                Result.Update_Check = MsgDlg.update_Check_Index;

                // In mode 5 the new password is accepted only when both boxes match, and two empty
                // boxes set an empty password. On a mismatch an error box appears and Password_Str
                // is kept.
                if (Dlg_Sel == 5)
                {
                    if (MsgDlg.Pwd.Password.CompareTo(MsgDlg.CPwd.Password) == 0)
                    {
                        Result.Password_Str = MsgDlg.Pwd.Password;
                    }
                       
                    else
                    {
                        Message_Box(Err_Msg, 2, Owner, Flow_Flag);
                    }
                }
                else if (Dlg_Sel == 6)
                {
                    // In mode 6 the old password must match Old_Pwd. An empty new box keeps
                    // Old_Pwd and ignores the confirm box: with the old password correct, new ""
                    // and confirm "x", Old_Pwd is kept and no error appears.
                    if (Old_Pwd.CompareTo(MsgDlg.OPwd.Password) == 0)
                    {
                        if (MsgDlg.Pwd.Password.Length != 0)
                        {
                            if (MsgDlg.Pwd.Password.CompareTo(MsgDlg.CPwd.Password) == 0)
                            {  Result.Password_Str = MsgDlg.Pwd.Password; }
                                
                            else
                            {
                                Message_Box(Err_Msg, 2, Owner, Flow_Flag);
                            }
                        }
                        else
                        {
                            Result.Password_Str = Old_Pwd;
                        }
                    }
                    else
                    {
                        Message_Box(Err_Msg, 2, Owner, Flow_Flag);
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// 輸出密碼視窗
        /// </summary>
        /// <param name="Pwd_Msg">密碼字串</param>
        /// <param name="Owner">視窗歸屬</param>
        /// <param name="Flow_Flag">排序方式Flag</param>
        /// <param name="Dlg_Sel">密碼修改 輸入選擇</param>
        /// <param name="Old_Pwd">舊密碼字串</param>
        /// <param name="Err_Msg">錯誤訊息字串</param>
        /// <returns>回傳密碼string</returns>
        public static string Show_Pwd_Dlg(String Pwd_Msg, Window Owner, Boolean Flow_Flag, int Dlg_Sel, string Old_Pwd, string Err_Msg)
        {
            // Returns the accepted password or "". "" is returned on cancel, on a mismatch, on a
            // wrong old password, and for matching empty boxes, so callers cannot tell an empty
            // password from a failure.
            string Result = "";
            Msg MsgDlg = new Msg(Pwd_Msg, Dlg_Sel, Flow_Flag, null);
            MsgDlg.Owner = Owner;

            if (MsgDlg.ShowDialog().Value)
            {
                if (Dlg_Sel == 5)
                {
                    if (MsgDlg.Pwd.Password.CompareTo(MsgDlg.CPwd.Password) == 0)
                        Result = MsgDlg.Pwd.Password;
                    else
                    {
                        Message_Box(Err_Msg, 2, Owner, Flow_Flag);
                    }
                }
                else if (Dlg_Sel == 6)
                {
                    // Unlike Show_Config_Dlg, mode 6 here treats an empty new password as a value:
                    // new "" with confirm "" returns "".
                    if (Old_Pwd.CompareTo(MsgDlg.OPwd.Password) == 0)
                    {
                        if (MsgDlg.Pwd.Password.CompareTo(MsgDlg.CPwd.Password) == 0)
                            Result = MsgDlg.Pwd.Password;
                        else
                        {
                            Message_Box(Err_Msg, 2, Owner, Flow_Flag);
                        }
                    }
                    else
                    {
                        Message_Box(Err_Msg, 2, Owner, Flow_Flag);
                    }
                }
            }
            return Result;
        }
        #endregion where Dialog
        #region where Operate
        /// <summary>
        /// 啟動程式
        /// </summary>
        /// <param name="Exe_file_name">檔名</param>
        public static void Run_Program(String Exe_file_name)
        {
            try
            {
                Process Cls = new Process();
                // Exe_file_name is relative to the program folder under Program Files (x86). The
                // working directory is set there too, so relative paths inside the started program
                // resolve to that folder.
                Cls.StartInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\" + Exe_file_name;
                // UseShellExecute must be false for CreateNoWindow to take effect. Start failures,
                // such as a missing file, go to the catch below and are not reported.
                Cls.StartInfo.UseShellExecute = false;
                Cls.StartInfo.CreateNoWindow = true;
                Cls.StartInfo.WindowStyle=ProcessWindowStyle.Normal;
                Cls.StartInfo.WorkingDirectory= Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion";
                Cls.Start();
            }
            catch (Exception Error_Msg) {
                string obj = Error_Msg.Message;
                obj = obj + "";
            }
        }
        /// <summary>
        /// 啟動vs2008 runtime安裝
        /// </summary>
        public static void Run_VS2008()
        {
            try
            {
                // Silently runs an installer from the program folder ("/q") when a particular
                // product key is missing from the 64-bit registry view, then waits for it at most
                // 10 seconds.
                Process Cls = new Process();
                Cls.StartInfo.Arguments = "/q";
                Cls.StartInfo.CreateNoWindow = true;
                Cls.StartInfo.UseShellExecute = false;

                RegistryKey Reg_take = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                RegistryKey Reg_Key;
                // Opening with full control needs administrator rights. A denied open throws, and
                // the catch then skips the install.
                Reg_Key = Reg_take.OpenSubKey("SOFTWARE\\Classes\\Installer\\Products\\D20352A90C039D93DBF6126ECE614057", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
                if (Reg_Key == null)
                {
                    string virtual_dir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\NORRANO\\RGBFusion\\vcredist_x86.exe";
                    Cls.StartInfo.FileName = virtual_dir;
                    Cls.Start();
                    // WaitForExit(10000) returns after 10 seconds even if the installer is still
                    // running, and the installer is left running.
                    Cls.WaitForExit(10000);
                }
            }
            catch (Exception )
            {

            }
        }
        #endregion where Operate
    }
}
