/*
 * Shared helper class for a WPF lighting-control window. It holds the numeric codes for patterns,
 * scenes and modes, small data classes that describe each lighting area, and static helpers that
 * move those settings between the UI, the registry and XML profile files. Easy-mode settings go to
 * one registry key through Set_/Get_Easy_Pattern_color_Key and to a one-element XML file through
 * Export_Easy_Xml/Import_Easy_XML. Per-area profiles are built as lists of Area_class, written by
 * Export_to_xml and read back by Inport_from_xml, which rebuilds each preview brush with
 * set_brush. Colours travel as 32-bit ARGB integers made by Color_To_Int and turned back by
 * Int_To_Color; the rest are animation and dialog wrappers, process, service and installer
 * housekeeping, and a registry-polling thread in AppCenter_UI_CLass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml;
using LedLib2;
using SelLed;
using ini;
using Microsoft.Win32;
namespace CalbeVex
{
    /// <summary>
    /// Holds only nested types, constants and static members, so callers use CommUI.X directly and
    /// never need an instance.
    /// </summary>
    public class CommUI
    {
        /// <summary>
        /// Result object filled by Show_Config_Dlg. A field that is never assigned keeps its
        /// default (null password, zero checks), and that is how a cancelled dialog or a rejected
        /// password shows up to the caller.
        /// </summary>
        public class RGBConfig_class
        {
            public string Password_Str;
            public int BIOS_OFF_Check;
            public int Dlight_Check;
            public int Adv_Reset;
        }

        /// <summary>
        /// Reads the shared Color, Lang and Type values once, in the constructor, and can then
        /// watch Color and Lang for changes on a background thread. The constructor only creates
        /// that thread and nothing in this class starts it. Type_number is never refreshed after
        /// construction.
        /// </summary>
        public class AppCenter_UI_CLass
        {
            /// <summary>
            /// Raised from the polling thread, not the UI thread, so a handler that touches WPF
            /// elements has to go through their Dispatcher.
            /// </summary>
            public delegate void Reg_Check_delegate();
            public event Reg_Check_delegate Apply_Check_REG_Success;
            /// <summary>
            /// Colour index from the shared key; Get_Default_Color_from_Appcenter maps the same
            /// registry value, 0 to 3, to a concrete colour.
            /// </summary>
            public int Color_Number;
            public int Type_number;
            public string Lang_string;
            public Thread Check_Thread;
            /// <summary>
            /// Loop condition of Check_Reg_Change. Setting it to false stops polling, but only
            /// after the current five-second sleep has ended and the loop test runs again.
            /// </summary>
            public bool Exit_Flag = true;
            public AppCenter_UI_CLass()
            {
                RegistryKey RegKey;
                try
                {
                    // CreateSubKey opens the key, or creates it when it is missing, and needs
                    // write access to HKLM. A refusal throws and lands in the catch below.
                    RegKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\NORRANO\AppCenter");
                    if (RegKey != null)
                    {
                        // Color is expected as a DWORD, so GetValue returns a boxed int. A value
                        // of any other registry kind makes this unboxing cast throw.
                        Color_Number = (int)RegKey.GetValue("Color", 0);
                        Lang_string =    (string)RegKey.GetValue("Lang", "cht");
                        string TypeStr = (string)RegKey.GetValue("Type", "AOR");
                        // Substring tests, checked in this order. A Type such as "AOR2" gives 0,
                        // one containing "NRM" gives 2, and anything else, including an empty
                        // string, gives 1. A missing value defaults to "AOR" and so to 0.
                        if (TypeStr.IndexOf("AOR") != -1) Type_number = 0;
                        else if (TypeStr.IndexOf("NRM") != -1) Type_number = 2;
                        else Type_number = 1;
                    }
                    // The thread is only created once all three reads have succeeded, so after an
                    // exception Check_Thread stays null.
                    Check_Thread = new Thread(Check_Reg_Change);
                    // Background thread, so it never keeps the process alive at shutdown.
                    Check_Thread.IsBackground = true;
                }
                catch (Exception)
                {
                    // Fallback when the key cannot be opened or a value has the wrong kind.
                    // Lang_string keeps whatever was read before the failure, which is null if the
                    // failure came first.
                    Color_Number = 0;
                    Type_number = 1;
                }
            }

            /// <summary>
            /// Polling loop. Every five seconds it rereads Color and Lang, and when either differs
            /// from the cached copy it updates the cache first and then raises
            /// Apply_Check_REG_Success, so handlers already see the new values in Color_Number and
            /// Lang_string. Any exception ends the loop and the thread for good.
            /// </summary>
            private void Check_Reg_Change()
            {
                RegistryKey RegKey;
                while (Exit_Flag)
                {
                    try
                    {
                        int Current_Color_number;
                        string Current_lang_string;
                        RegKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\NORRANO\AppCenter");
                        if (RegKey != null)
                        {
                            // Uses the same defaults as the constructor, so a value that is still
                            // missing compares equal to the value read at start-up and raises no
                            // event.
                            Current_Color_number = (int)RegKey.GetValue("Color", 0);
                            Current_lang_string = (string)RegKey.GetValue("Lang", "cht");
                            // Example: the cache holds Color 0 and Lang "cht" and the registry now
                            // has Color 2. The test is true and the event fires once; the next
                            // poll sees equal values and stays quiet.
                            if (Current_Color_number != Color_Number || Current_lang_string.CompareTo(Lang_string) != 0)
                            {
                                Color_Number = Current_Color_number;
                                Lang_string = Current_lang_string;
                                if (Apply_Check_REG_Success != null)
                                    Apply_Check_REG_Success();
                            }
                        }
                        // The sleep sits inside the try. A change is noticed at most about five
                        // seconds late, and an exception thrown before the sleep skips the wait
                        // and leaves through break.
                        Thread.Sleep(5000);
                    }
                    catch (Exception)
                    {
                        break;
                    }
                }
            }
        }
        #region PostMessage
        /// <summary>
        /// Win32 imports used by Send_to_Process. FindWindow finds a top-level window by caption,
        /// and PostMessage queues a message for it without waiting for it to be handled.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        #endregion
        #region Class
        /// <summary>
        /// Pattern codes kept in Pattern_Comb_Item.Type and written as Pattern_Type into profile
        /// XML; set_brush uses them to choose between a gradient and a solid preview. Saved
        /// profiles store the number, not the name, so changing a value changes how existing files
        /// load.
        /// </summary>
        public const int PatternType_Still = 0;
        public const int PatternType_Breath = 1;
        public const int PatternType_Beat = 2;
        public const int PatternType_MixColor = 3;
        public const int PatternType_Flash = 4;
        public const int PatternType_Random = 5;
        public const int PatternType_Wave = 6;
        public const int PatternType_Scenes = 7;
        public const int PatternType_off = 8;
        public const int PatternType_auto = 9;

        public const int PatternType_other = 10;
        public const int PatternType_DFlash = 11;
        public const int PatternType_Digital_Star = 12;
        public const int PatternType_Digital_Mettor = 13;
        public const int PatternType_Digital_Shaking = 14;
        public const int PatternType_Digital_Explode =15;
        public const int PatternType_Digital_Recover = 16;
        public const int PatternType_Digital_DMeteor = 17;
        public const int PatternType_Digital_ColorStack = 18;
        public const int PatternType_Digital_Colorrain = 19;
        public const int PatternType_Digital_ColorStack_Set = 20;
        public const int PatternType_Digital_Colorrain_Set = 21;
        public const int PatternType_Demo = 22;
        public const int PatternType_Default = 23;
        public const int PatternType_DDR1 = 24;
        public const int PatternType_DDR2 = 25;
        public const int PatternType_DDR3 = 26;
        public const int PatternType_DDR4 = 27;
        public const int PatternType_DDR5 = 28;
        public const int PatternType_DDR6 = 29;
        public const int PatternType_Keyboard1 = 30;
        public const int PatternType_Keyboard2 = 31;
        public const int PatternType_Game = 32;
        public const int PatternType_Digital_Wave = 33;
        public const int PatternType_AWave = 34;

        /// <summary>
        /// Scene codes have their own numbering, separate from the pattern codes, so the same name
        /// can carry a different number: off is 8 as a pattern but 5 as a scene. SceneType_No (-1)
        /// marks steps that have no scene, as built for solid brushes.
        /// </summary>
        public const int SceneType_No = -1;
        public const int SceneType_Still = 0;
        public const int SceneType_Breath = 1;
        public const int SceneType_Beat = 2;
        public const int SceneType_MixColor = 3;
        public const int SceneType_Flash = 4;
        public const int SceneType_off = 5;
        public const int SceneType_DFlash = 6;
        public const int SceneType_Digital_Wave = 7;
        public const int SceneType_Digital_Star = 8;
        public const int SceneType_Digital_Metro = 9;
        public const int SceneType_Digital_Shaking = 10;
        public const int SceneType_Digital_Explode = 11; 
        public const int SceneType_Digital_Recover = 12;
        public const int SceneType_Digital_DMeteor = 13;
        public const int SceneType_Digital_ColorStack = 14;
        public const int SceneType_Digital_Colorrain = 15;
        public const int SceneType_Digital_ColorStack_Set = 16;
        public const int SceneType_Digital_Colorrain_Set = 17;

        public const int Gap_Height = 40;
        public const int But_Width = 22;
        public const int But_Hheight = 50;
        public const Double Col_width = 100;
        public const int Sample_Txt_Height = 20;
        public const int Default_showtime = 10;
        public const string Hor_But_Content = "HOR";
        public const string Ver_But_Content = "VER";
        /// <summary>
        /// Groups a colour button with the gap rectangle beside it and that gap's brushes, plus the
        /// pattern, scene and timing values for that slot. Show_time starts at 60 and
        /// TransitionsTeime at 10.
        /// </summary>
        public class But_class
        {
            public Button Color_But;
            public Rectangle Gap_Rect;
            public Brush_class Gap_Brush;
            public Color Start_Color;
            public bool Selected;
            public int PatternType;
            public int ScenesType;
            public int Show_time = 60;
            public int TransitionsTeime = 10;
        }
        /// <summary>
        /// Builds the brushes for a gap between two colours. The gradient runs horizontally at
        /// mid-height, with Start_color at the left edge and End_Color at the right edge, and the
        /// solid brush holds Start_color alone.
        /// </summary>
        public class Brush_class
        {
            public LinearGradientBrush Bg_Brush;
            public SolidColorBrush Fg_Brush;
            public Brush_class(Color Start_color, Color End_Color)
            {
                Fg_Brush = new SolidColorBrush(Start_color);
                Bg_Brush = new LinearGradientBrush();
                Bg_Brush.StartPoint = new Point(0, 0.5);
                Bg_Brush.EndPoint = new Point(1, 0.5);
                Bg_Brush.GradientStops.Add(new GradientStop(Start_color, 0.0));
                Bg_Brush.GradientStops.Add(new GradientStop(End_Color, 1.0));
            }
        }
        /// <summary>
        /// One colour step of a pattern: an ARGB colour as a uint, a scene code, show and
        /// transition times, and per-step brightness and speed. The Pattern_Comb_Item copy
        /// constructor shares these objects by reference, so editing a step in the copy also
        /// changes it in the source.
        /// </summary>
        public class Color_Sceenes_class
        {
            public uint Color;
            public int Scenes_type;
            public int Showtime;
            public int TransitionsTeime;
            public int Bri;
            public int Speed;
            public Color_Sceenes_class(uint mColor, int mScenes_type, int mShowtime, int mTransitionsTeime)
            {
                Color = mColor;
                Scenes_type = mScenes_type;
                Showtime = mShowtime;
                TransitionsTeime = mTransitionsTeime;
                // Per-step brightness and speed start at 5. Inport_from_xml overwrites them with
                // the values from the file, or with 5 and 3 when the file does not give both.
                Bri = 5;
                Speed = 5;
            }
        }
        /// <summary>
        /// One selectable pattern: the ComboBoxItem shown for it, its pattern code, a gradient and
        /// a solid preview brush, its list of colour steps, and the overall brightness, speed and
        /// Enabled_White values.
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
            public int Enabled_White;
            public Pattern_Comb_Item()
            {
                // -1 is the starting value. Export_to_xml writes it out unchanged, and
                // Inport_from_xml only replaces it when the file carries Bri, Speed and
                // Enabled_White together.
                Enabled_White = -1;
                Sel_Item = new ComboBoxItem();
                Bg_Brush_Linear = new LinearGradientBrush();
                Bg_Brush_Solid = new SolidColorBrush();
                But_Args = new List<Color_Sceenes_class>();
                Bri = 5;
                Speed = 2;
            }
            /// <summary>
            /// Copy constructor. The brushes, the step list and the ComboBoxItem are new objects,
            /// so the copy can be restyled or extended without touching mOrg_item. The GradientStop
            /// and Color_Sceenes_class entries, and the item's Content, Style and Background, are
            /// the same references as in the source.
            /// </summary>
            public Pattern_Comb_Item(Pattern_Comb_Item mOrg_item)
            {
                Bg_Brush_Linear = new LinearGradientBrush();
                foreach (GradientStop gs in mOrg_item.Bg_Brush_Linear.GradientStops)
                {
                    Bg_Brush_Linear.GradientStops.Add(gs);

                }
                // Point is a struct, so these assignments are plain value copies of the source
                // coordinates.
                Bg_Brush_Linear.StartPoint = new Point(mOrg_item.Bg_Brush_Linear.StartPoint.X, mOrg_item.Bg_Brush_Linear.StartPoint.Y);
                Bg_Brush_Linear.EndPoint = new Point(mOrg_item.Bg_Brush_Linear.EndPoint.X, mOrg_item.Bg_Brush_Linear.EndPoint.Y);
                Bg_Brush_Solid = new SolidColorBrush(mOrg_item.Bg_Brush_Solid.Color);
                But_Args = new List<Color_Sceenes_class>();

                foreach (Color_Sceenes_class csc in mOrg_item.But_Args)
                {
                    // Adds the same step object, not a clone, so both items see later changes to
                    // its fields.
                    But_Args.Add(csc);
                }
                // A new ComboBoxItem lets the copy be placed in an items control of its own,
                // because a WPF element can have only one logical parent.
                Sel_Item = new ComboBoxItem();
                Sel_Item.Content = mOrg_item.Sel_Item.Content;
                Sel_Item.Style = mOrg_item.Sel_Item.Style;
                Sel_Item.Background = mOrg_item.Sel_Item.Background;
                Type = mOrg_item.Type;
                Bri = mOrg_item.Bri;
                Speed = mOrg_item.Speed;
                Enabled_White = mOrg_item.Enabled_White;
            }
        }
        /// <summary>
        /// Binds a pattern to an area number. Ext_Area_id stays Unknown unless it is set after
        /// construction, and Export_to_xml writes it only when it is something else.
        /// Inport_from_xml fills Profile_name from the file's root element.
        /// </summary>
        public class Area_class
        {
            public CommUI.Pattern_Comb_Item Pattern_info;
            public LedLib2.ExtLedDev Ext_Area_id = LedLib2.ExtLedDev.Unknown;
            public int Area_index;
            public System.Windows.Style But_Style;
            public string Profile_name = "";

            public Area_class(CommUI.Pattern_Comb_Item mPattern_info, int mArea_index, System.Windows.Style mBut_Style, string mProfile_name = "")
            {
                Pattern_info = mPattern_info;
                Area_index = mArea_index;
                But_Style = mBut_Style;
                Profile_name = mProfile_name;

            }
        }
        #endregion Class
        #region From Led
        /// <summary>
        /// Mode codes. Mode_Easy also serves as the default for RMode in
        /// Get_Easy_Pattern_color_Key.
        /// </summary>
        public const int Mode_Easy = 0;
        public const int Mode_Adv = 1;
        public const int Mode_Array = 2;
        /// <summary>
        /// Codes for the Othermode setting, saved and reloaded through the Othermode registry value
        /// and XML attribute.
        /// </summary>
        public const int Other_mode_CPUTEMP = 0;
        public const int Other_mode_CPUUSAGE = 1;
        public const int Other_mode_CPUFAN = 2;
        public const int Other_mode_MEMORYOC = 3;
        public const int Other_mode_LANSPEED = 4;
        public const int Other_mode_STATSTATUS = 5;
        public const int Other_mode_DAYTIME = 6;
        public const int Other_mode_SYSTEMTEMP = 7;
        public const int Device_MB = 999;
        #endregion
        //------------ For 設定讀寫XML的方式
        #region 讀取系統目錄下是否有PRO檔
        public static List<Profile_Comb_Class> Get_Profile_List()
        {
            // Lists profile files. Every file whose name starts with PRO in the program folder
            // under Program Files (x86) is opened, and only those with a non-empty Profile_name
            // attribute are kept. If the folder is missing, EnumerateFiles throws, and this method
            // does not catch it.
            int Index = 0;
            List<Profile_Comb_Class> List_Profile = new List<Profile_Comb_Class>();
            string Profile_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion\";
            DirectoryInfo dir = new DirectoryInfo(Profile_path);
            string Profilename;

            foreach (FileInfo fi in dir.EnumerateFiles("PRO*"))
            {
                Profilename = Get_Profile_name(fi.FullName);
                // Get_Profile_name returns an empty string for an unreadable file or one without
                // the attribute. Such a file is skipped and does not use up an index.
                if (Profilename.Length != 0)
                {
                    // At this point Index counts only the accepted profiles; the final numbering
                    // is set after the sort.
                    List_Profile.Add(new Profile_Comb_Class(Profilename, System.Windows.Visibility.Visible, Index, fi.FullName));
                    Index++;
                }

            }

            // A hidden ADD placeholder with index -1 is appended, so the list has at least one
            // entry even when no profile file exists.
            List_Profile.Add(new Profile_Comb_Class("ADD", System.Windows.Visibility.Hidden, -1, ""));
            // After sorting, the loop renumbers every entry 0..Count-1 by its position, replacing
            // both the enumeration indexes and the -1 of ADD. Example: two profiles plus ADD end
            // up with indexes 0, 1 and 2 in sorted order.
            List_Profile.Sort(new Profile_Comb_ClassComparer());
            for (Index = 0; Index < List_Profile.Count; Index++)
            {
                List_Profile[Index].Index = Index;
            }
            return List_Profile;
        }
        #endregion
        #region . Send_to_Process(System.Diagnostics.Process Target_Process, uint Msg, int VwParam, int VlParam)
        /// <summary>
        /// Posts Msg, with the two integers as wParam and lParam, to the top-level window that has
        /// the fixed caption below. PostMessage only queues the message and returns, so the caller
        /// does not learn whether the message was handled.
        /// </summary>
        public static void Send_to_Process(System.Diagnostics.Process Target_Process, uint Msg, int VwParam, int VlParam)
        {
            System.IntPtr wParam = new System.IntPtr(VwParam);
            System.IntPtr lParam = new System.IntPtr(VlParam);

            //掛訊息通知另一個視窗
            IntPtr hWnd_AP = Target_Process.MainWindowHandle;
            // FindWindow matches on the caption alone (the class name is null) and returns
            // IntPtr.Zero when no window has that caption.
            hWnd_AP = FindWindow(null, "RGB FUSION"); 

            PostMessage(hWnd_AP, Msg, wParam, lParam);
        }
        #endregion
        #region public static void Kill_Process(string Process_Name)
        /// <summary>
        /// Terminates processes by name, given without ".exe" as GetProcessesByName expects. With
        /// Check_Flag false, the current process is skipped and every other match is killed in
        /// either session. With Check_Flag true, every match is killed, including this process if
        /// its name matches. Kill can throw, for example when access is denied, and nothing here
        /// catches it.
        /// </summary>
        public static void Kill_Process(string Process_Name, bool Check_Flag = false)
        {
            Process AP1 = Process.GetCurrentProcess();
            Process[] Proc_list = Process.GetProcessesByName(Process_Name);
            foreach (Process Target in Proc_list)
            {
                if (!Check_Flag)
                {
                    if (Target.Id != AP1.Id)
                    {
                        if (Target.SessionId != AP1.SessionId)
                        {
                            Target.Kill();
                        }
                        else
                        {
                            Target.Kill();
                        }
                    }
                }
                else
                {
                    Target.Kill();
                }
            }
        }
        #endregion
        #region Check_Corsair_Process()
        /// <summary>
        /// Kills every process with one fixed name and then asks one fixed Windows service to stop.
        /// ServiceController.Stop only sends the request and does not wait for the service to reach
        /// Stopped. Any failure, such as the service not being installed, is swallowed; because
        /// both steps share one try, a failed Kill also skips the service stop.
        /// </summary>
        public static void Check_Corsair_Process()
        {
            try
            {
                Process[] PrA = Process.GetProcessesByName("CorsairLink4");
                foreach (Process Pr1 in PrA)
                {
                    Pr1.Kill();
                }

                ServiceController RMSvc = new ServiceController("Corsair LINK 4");
                RMSvc.Stop();
            }catch (Exception )
            {
            }
        }
        #endregion
        #region 變更APName
        /// <summary>
        /// Creates the per-application key if it is missing, which needs write access to HKLM, and
        /// makes sure its Name value holds a fixed string.
        /// </summary>
        public static void Change_AP_Name()
        {
            RegistryKey RegKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion");
            // A missing Name reads as an empty string. The value is written only when it differs.
            string Current_Name = RegKey.GetValue("Name", "").ToString();
            if (Current_Name.CompareTo("AmbientLED") != 0)
            {
                RegKey.SetValue("Name", "AmbientLED");
            }
            RegKey.Close();
        }
        #endregion
        #region 讀取及儲存方式
        #region Set_Easy_Pattern_color_Key => 儲存到登錄檔
        /// <summary>
        /// Writes the whole easy-mode state of Led_Class to the per-application key in one pass,
        /// with no try. An access or type failure part way through leaves the earlier values
        /// already written and passes the exception to the caller. The value names here must match
        /// the names that Get_Easy_Pattern_color_Key reads back.
        /// </summary>
        public static void Set_Easy_Pattern_color_Key(Comm_LED_Fun Led_Class)
        {
            RegistryKey RegKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion");
            // Get_Easy_Pattern_color_Key reads every DWORD value here as an int, so storing any of
            // them as a different registry kind would make that read throw.
            RegKey.SetValue("Pattern", Led_Class.Current_Pattern, RegistryValueKind.DWord);
            RegKey.SetValue("Profile", Led_Class.Current_Profile, RegistryValueKind.DWord);
            RegKey.SetValue("Mode", Led_Class.Current_Mode, RegistryValueKind.DWord);
            RegKey.SetValue("Othermode", Led_Class.Other_Mode, RegistryValueKind.DWord);
            Color_To_Int(Led_Class.Current_Easy_Color);
            // Colours are stored as QWORD holding the 32-bit ARGB value; 0x80102030, for example,
            // is stored as 2148540464. The reader unboxes the value as long and keeps its low 32
            // bits.
            RegKey.SetValue("color", Color_To_Int(Led_Class.Current_Easy_Color), RegistryValueKind.QWord);

            // Times are saved as 24-hour HH:mm strings, so the date is dropped; DateTime.TryParse
            // turns them back into today's date at that time.
            RegKey.SetValue("S_Time", Led_Class.S_Date.ToString("HH:mm"), RegistryValueKind.String);
            RegKey.SetValue("E_Time", Led_Class.E_Date.ToString("HH:mm"), RegistryValueKind.String);

            RegKey.SetValue("Br", Led_Class.Brightness, RegistryValueKind.DWord);
            RegKey.SetValue("Sp", Led_Class.Speed, RegistryValueKind.DWord);

            RegKey.SetValue("adv_msg", Led_Class.noShow_adv_msg, RegistryValueKind.DWord);
            RegKey.SetValue("cus_msg", Led_Class.noShow_cus_msg, RegistryValueKind.DWord);
            RegKey.SetValue("Support_Flag", Led_Class.LEd_Layout.Support_Flag, RegistryValueKind.DWord);
            RegKey.SetValue("White_Support", Led_Class.LEd_Layout.White_Support, RegistryValueKind.DWord);
            RegKey.SetValue("EWhite", Led_Class.LEd_Layout.EWhite, RegistryValueKind.DWord);
            RegKey.SetValue("Password_Str", Led_Class.Password_Str, RegistryValueKind.String);

            RegKey.SetValue("LED_ID", Led_Class.LEd_Layout.LED_ID, RegistryValueKind.DWord);
            RegKey.SetValue("BIOS_OFF_Check", Led_Class.Config_Obj.BIOS_OFF_Check, RegistryValueKind.DWord);
            RegKey.SetValue("RPattern", Led_Class.Restart_Pattern, RegistryValueKind.DWord);
            RegKey.SetValue("RMode", Led_Class.Reset_Mode, RegistryValueKind.DWord);

            // Array colours are uints as well and are stored as QWORD, which matches the long
            // unboxing used when they are read back.
            RegKey.SetValue("Array_Fr", Led_Class.LED_array_Obj.FR, RegistryValueKind.QWord);
            RegKey.SetValue("Array_Br", Led_Class.LED_array_Obj.BR, RegistryValueKind.QWord);
            RegKey.SetValue("Array_Pic", Led_Class.LED_array_Obj.Current_Array_Pic, RegistryValueKind.DWord);
            RegKey.SetValue("Array_Bri", Led_Class.LED_array_Obj.Array_Bri, RegistryValueKind.DWord);
            RegKey.SetValue("Array_Spd", Led_Class.LED_array_Obj.Array_Spd, RegistryValueKind.DWord);
            RegKey.SetValue("Array_Pattern", Led_Class.LED_array_Obj.Array_Pattern, RegistryValueKind.DWord);

            RegKey.SetValue("Dlight_Check", Led_Class.Config_Obj.Dlight_Check, RegistryValueKind.DWord);
            RegKey.SetValue("Adv_Reset", Led_Class.Config_Obj.Adv_Reset, RegistryValueKind.DWord);
            RegKey.Close();
        }
        #endregion
        #region Get_Easy_Pattern_color_Key => 從登錄檔取得設定值
        /// <summary>
        /// Fills Led_Class from the per-application key, read through the 32-bit registry view, and
        /// returns the same object. When the key does not exist, nothing is changed. Each value has
        /// its own default, so a key that lacks some values still loads; a value stored as a
        /// different registry kind makes its unboxing cast throw, and that is not caught.
        /// </summary>
        public static Comm_LED_Fun Get_Easy_Pattern_color_Key(Comm_LED_Fun Led_Class)
        {
            RegistryKey hklm;
            hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            RegistryKey RegKey = hklm.OpenSubKey(@"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion");

            if (RegKey != null)
            {
                Led_Class.Current_Pattern = (int)RegKey.GetValue("Pattern", 0);
                // The default colour is worked out once, before any value is read, and serves both
                // for a missing color and for a missing Array_Fr.
                long Pdefcolor = Get_Default_Color_from_Appcenter(); //Default color
                // For a QWORD, GetValue returns a boxed long, and the default is a long too, so
                // unboxing to long works whether or not the value exists. The cast to uint then
                // keeps the low 32 bits; 2148540464, for example, becomes 0x80102030.
                uint Cur_color = (uint)(long)RegKey.GetValue("color", Pdefcolor);
                Led_Class.Current_Profile = (int)RegKey.GetValue("Profile", 1);
                Led_Class.Current_Mode = (int)RegKey.GetValue("Mode", 0);
                Led_Class.Current_Easy_Color = Int_To_Color(Cur_color);
                Led_Class.Other_Mode = (int)RegKey.GetValue("Othermode", 0);
                Led_Class.Brightness = (int)RegKey.GetValue("Br", 5);
                Led_Class.Speed = (int)RegKey.GetValue("Sp", 5);

                // TryParse writes straight into the fields. If a string cannot be parsed, the
                // field becomes DateTime.MinValue instead of keeping its earlier value.
                DateTime.TryParse((string)RegKey.GetValue("S_Time", "07:00"), out Led_Class.S_Date);
                DateTime.TryParse((string)RegKey.GetValue("E_Time", "17:00"), out Led_Class.E_Date);

                Led_Class.noShow_adv_msg = (int)RegKey.GetValue("adv_msg", 0);
                Led_Class.noShow_cus_msg = (int)RegKey.GetValue("cus_msg", 0);
                Led_Class.LEd_Layout.EWhite = (int)RegKey.GetValue("EWhite", 0);
                Led_Class.LEd_Layout.White_Support = (int)RegKey.GetValue("White_Support", 0);
                Led_Class.LEd_Layout.Support_Flag = (int)RegKey.GetValue("Support_Flag", 0);
                Led_Class.MCU_FW = (int)RegKey.GetValue("MCUFwVer", 0);
                Led_Class.Password_Str = (string)RegKey.GetValue("Password_Str", "");

                Led_Class.Restart_Pattern = (int)RegKey.GetValue("RPattern", 1);
                Led_Class.Reset_Mode = (int)RegKey.GetValue("RMode", Mode_Easy);

                uint Cur_Array_Fr_color = (uint)(long)RegKey.GetValue("Array_Fr", Pdefcolor);
                Led_Class.LED_array_Obj.FR = Cur_Array_Fr_color;
                // The L suffix keeps the default a long, so the (long) unboxing matches the type
                // that a stored QWORD comes back as.
                uint Cur_Array_Br_color = (uint)(long)RegKey.GetValue("Array_Br", 0xFF000000L);
                Led_Class.LED_array_Obj.BR = Cur_Array_Br_color;
                Led_Class.LED_array_Obj.Current_Array_Pic = (int)RegKey.GetValue("Array_Pic", 0);
                Led_Class.LED_array_Obj.Array_Bri = (int)RegKey.GetValue("Array_Bri", 8);
                Led_Class.LED_array_Obj.Array_Spd = (int)RegKey.GetValue("Array_Spd", 8);
                Led_Class.LED_array_Obj.Array_Pattern = (int)RegKey.GetValue("Array_Pattern", 0);

                Led_Class.Config_Obj.Dlight_Check = (int)RegKey.GetValue("Dlight_Check", 0);
                // When Adv_Reset is missing, it defaults to the pattern code
                // PatternType_Digital_Colorrain_Set, which is 21.
                Led_Class.Config_Obj.Adv_Reset = (int)RegKey.GetValue("Adv_Reset", PatternType_Digital_Colorrain_Set);
                RegKey.Close();
            }
            return Led_Class;
        }
        #endregion
        #region public static long Get_Default_Color_from_Appcenter()
        /// <summary>
        /// Picks a default colour as a 32-bit ARGB value. If the Product string of a new WMI
        /// object, with "-CF" removed and uppercased, contains a fixed marker, the result is red.
        /// Otherwise the Color value of the shared key chooses: 0 blue, 1 a fixed ARGB colour, 2
        /// green, 3 red. Any other index, or any exception along the way, leaves red. Example:
        /// Color 2 gives Colors.Green, 0xFF008000, returned as 4278222848.
        /// </summary>
        public static long Get_Default_Color_from_Appcenter()
        {
            long Default_color = Color_To_Int(System.Windows.Media.Colors.Red);
            int Color_Number = 0;
            try
            {
                WMI W1 = new WMI();
                string MB_Name = W1.Product.Replace("-CF", "").ToUpper();
                if (MB_Name.IndexOf("XP SLI") != -1)
                {
                    Default_color = Color_To_Int(System.Windows.Media.Colors.Red);
                }
                else
                {
                    // CreateSubKey needs write access; if that is refused, the catch keeps red.
                    RegistryKey RegKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\NORRANO\AppCenter");
                    if (RegKey != null)
                    {
                        Color_Number = (int)RegKey.GetValue("Color", 0);
                        switch (Color_Number)
                        {
                            case 0:
                                Default_color = Color_To_Int(System.Windows.Media.Colors.Blue);
                                break;
                            case 1:
                                Default_color = Color_To_Int(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x21, 0x00));
                                break;
                            case 2:
                                Default_color = Color_To_Int(System.Windows.Media.Colors.Green);
                                break;
                            case 3:
                                Default_color = Color_To_Int(System.Windows.Media.Colors.Red);
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return Default_color;
        }
        #endregion
        #region Export_Easy_Xml
        /// <summary>
        /// Writes the easy-mode settings as attributes of a single LED_info_Easy root element in a
        /// UTF-8 file, replacing any file already at the path. The colour is written as the decimal
        /// ARGB value and the times as HH:mm. Import_Easy_XML reads the same attribute names back.
        /// </summary>
        public static void Export_Easy_Xml(Comm_LED_Fun Led_Class_Ooj, String Xml_File_path)
        {
            XmlTextWriter writer1 = new XmlTextWriter(Xml_File_path, System.Text.Encoding.UTF8);
            writer1.WriteStartDocument();  //開始 
            writer1.WriteStartElement("LED_info_Easy"); //開始設定象徵標籤
            writer1.WriteAttributeString("Pattern", Led_Class_Ooj.Current_Pattern.ToString());
            writer1.WriteAttributeString("Profile", Led_Class_Ooj.Current_Profile.ToString());
            writer1.WriteAttributeString("Mode", Led_Class_Ooj.Current_Mode.ToString());
            writer1.WriteAttributeString("Othermode", Led_Class_Ooj.Other_Mode.ToString());
            writer1.WriteAttributeString("color", Color_To_Int(Led_Class_Ooj.Current_Easy_Color).ToString());
            writer1.WriteAttributeString("S_Time", Led_Class_Ooj.S_Date.ToString("HH:mm"));
            writer1.WriteAttributeString("E_Time", Led_Class_Ooj.E_Date.ToString("HH:mm"));
            writer1.WriteAttributeString("Br", Led_Class_Ooj.Brightness.ToString());
            writer1.WriteAttributeString("Sp", Led_Class_Ooj.Speed.ToString());
            writer1.WriteAttributeString("Support_Flag", Led_Class_Ooj.LEd_Layout.Support_Flag.ToString());
            writer1.WriteAttributeString("Password_Str", Led_Class_Ooj.Password_Str);
            writer1.WriteAttributeString("MCU_FW", Led_Class_Ooj.MCU_FW.ToString());
            writer1.WriteEndElement();
            writer1.Flush(); //flush()用來清空緩衝區。
            writer1.Close();
        }
        #endregion
        #region Import_Easy_XML
        /// <summary>
        /// Loads the file into an XmlDocument and copies each parsed attribute of every
        /// LED_info_Easy element into Easy_Led_Fun; when there are several such elements, later
        /// ones win. A value that fails to parse leaves its field unchanged. A missing attribute
        /// makes Attributes[...] null, so reading .Value throws, and no exception is caught in this
        /// method.
        /// </summary>
        public static Comm_LED_Fun Import_Easy_XML(String Xml_File_path, Comm_LED_Fun Easy_Led_Fun)
        {
            FileStream fs = new FileStream(Xml_File_path, System.IO.FileMode.Open);
            XmlTextReader reader = new XmlTextReader(fs);
            // With XmlResolver set to null, DTDs and external entities referenced by the file are
            // not fetched while loading.
            reader.XmlResolver = null;
            XmlDocument xmld = new XmlDocument();
            xmld.Load(reader);

            XmlNodeList nodes = xmld.GetElementsByTagName("LED_info_Easy");

            int Index;
            uint Index2;
            DateTime Date;
            foreach (XmlNode node in nodes)
            {
                Index = 0; Index2 = 0;
                if (int.TryParse(node.Attributes["Pattern"].Value, out Index))
                {
                    Easy_Led_Fun.Current_Pattern = Index;
                }
                if (int.TryParse(node.Attributes["Profile"].Value, out Index))
                {
                    Easy_Led_Fun.Current_Profile = Index;
                }
                if (int.TryParse(node.Attributes["Mode"].Value, out Index))
                {
                    Easy_Led_Fun.Current_Mode = Index;
                }
                if (int.TryParse(node.Attributes["Othermode"].Value, out Index))
                {
                    Easy_Led_Fun.Other_Mode = Index;
                }
                // The colour is parsed as a uint, so a negative number or one wider than 32 bits
                // fails to parse and the current colour stays.
                if (uint.TryParse(node.Attributes["color"].Value, out Index2))
                {
                    Easy_Led_Fun.Current_Easy_Color = Int_To_Color(Index2);
                }
                if (DateTime.TryParse(node.Attributes["S_Time"].Value, out Date))
                {
                    Easy_Led_Fun.S_Date = Date;
                }
                if (DateTime.TryParse(node.Attributes["E_Time"].Value, out Date))
                {
                    Easy_Led_Fun.E_Date = Date;
                }
                if (int.TryParse(node.Attributes["Br"].Value, out Index))
                {
                    Easy_Led_Fun.Brightness = Index;
                }
                if (int.TryParse(node.Attributes["Sp"].Value, out Index))
                {
                    Easy_Led_Fun.Speed = Index;
                }
                // The password is copied without any parsing; an empty attribute gives an empty
                // password.
                Easy_Led_Fun.Password_Str = node.Attributes["Password_Str"].Value;
            }
            reader.Close();

            fs.Close();
            return Easy_Led_Fun;
        }
        #endregion
        #endregion
        #region Class工具
        /// <summary>
        /// Turns each gradient stop into one colour step, in stop order, using the given scene and
        /// show time and a transition time of 10. A brush with no stops gives an empty list. Inside
        /// this method the Default_showtime parameter hides the class constant of the same name.
        /// </summary>
        public static List<Color_Sceenes_class> Get_Color_Sceenes_class_From_Brush(LinearGradientBrush Brush, int DefaultScene, int Default_showtime)
        {
            List<Color_Sceenes_class> color_array = new List<Color_Sceenes_class>();
            List<uint> Org_Colors = LinerColor_To_Intarray(Brush);
            foreach (uint Temp_color in Org_Colors)
            {
                color_array.Add(new Color_Sceenes_class(Temp_color, DefaultScene, Default_showtime, 10));
            }

            return color_array;
        }
        /// <summary>
        /// Returns two identical steps with no scene and -1 timings. With two entries, the gradient
        /// branch of set_brush uses a spacing of 1/(2-1) = 1, which places the stops at 0 and 1.
        /// </summary>
        public static List<Color_Sceenes_class> Get_Color_Sceenes_class_From_Brush(SolidColorBrush Brush)
        {
            List<Color_Sceenes_class> color_array = new List<Color_Sceenes_class>();
            uint Temp_color = Color_To_Int(Brush.Color);
            color_array.Add(new Color_Sceenes_class(Temp_color, SceneType_No, -1, -1)); //for gui only
            color_array.Add(new Color_Sceenes_class(Temp_color, SceneType_No, -1, -1)); //for gui only
            return color_array;
        }
        /// <summary>
        /// Returns the step colours in list order; for a Still item built by Creative_Profile, for
        /// example, it returns the same colour twice.
        /// </summary>
        public static List<uint> Get_Colors(List<Color_Sceenes_class> But_Arg)
        {
            List<uint> color_array = new List<uint>();
            uint colors;
            foreach (Color_Sceenes_class CS in But_Arg)
            {
                colors = CS.Color;
                color_array.Add(colors);
            }
            return color_array;
        }
        /// <summary>
        /// The same kind of projection, but for scene codes: despite the variable name, the list
        /// holds scene numbers, not colours.
        /// </summary>
        public static List<int> Get_Sceeness(List<Color_Sceenes_class> But_Arg)
        {
            List<int> color_array = new List<int>();
            int colors;
            foreach (Color_Sceenes_class CS in But_Arg)
            {
                colors = CS.Scenes_type;
                color_array.Add(colors);
            }
            return color_array;
        }
        #endregion
        #region 工具
        #region Int_To_Color

        /// <summary>
        /// Reverse of Color_To_Int. On little-endian machines BitConverter returns the lowest byte
        /// first, so index 3 is alpha and index 0 is blue. Example: 0x80102030 gives A 0x80, R
        /// 0x10, G 0x20 and B 0x30.
        /// </summary>
        public static Color Int_To_Color(uint Argb)
        {
            byte[] BArag = BitConverter.GetBytes(Argb);
            return Color.FromArgb(BArag[3], BArag[2], BArag[1], BArag[0]);
        }
        #endregion
        #region Color_To_Int
        /// <summary>
        /// Packs the colour as 0xAARRGGBB; A 0x80, R 0x10, G 0x20, B 0x30 gives 0x80102030, which
        /// is 2148540464. Each byte is widened to uint before shifting, so an alpha that sets the
        /// top bit never produces a negative value.
        /// </summary>
        public static uint Color_To_Int(Color color)
        {
            return ((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | (uint)color.B;
        }
        #endregion
        #region LinerColor_To_Intarray
        /// <summary>
        /// Returns one ARGB value per gradient stop, in collection order. Offsets are dropped, so
        /// the result does not record where each colour sat in the gradient.
        /// </summary>
        public static List<uint> LinerColor_To_Intarray(LinearGradientBrush LBrush)
        {
            List<uint> color_array = new List<uint>();
            foreach (GradientStop GS in LBrush.GradientStops)
            {
                color_array.Add(Color_To_Int(GS.Color));
            }
            return color_array;
        }
        #endregion
        #endregion
        #region 預設顏色
        /// <summary>
        /// Seven-entry colour table, used in index order by the demo profiles and by
        /// Animation_Text_Color; the first and last entries hold the same value.
        /// </summary>
        public static uint[] mColors = 
        {
            4294901760,
            4294967040,
            4278255360,
            4278255615,
            4278190335,
            4294902015,
            4294901760
        };
        #endregion mColor
        #region Creative_Demo_Profile
        /// <summary>
        /// Builds a fixed nine-area demo profile and writes it to PRO_Xml_File_path with an empty
        /// profile name. Areas 0-5 are auto patterns on a solid blue item with brightness 9 and
        /// speed 5. Area 6 is a seven-step Scenes pattern and areas 7 and 8 are eight-step Scenes
        /// patterns, all with brightness 9 and speed 7. Area numbers come from the running Index,
        /// so the order of the blocks decides which area each one is.
        /// </summary>
        public static void Creative_DemoProfile_Z370(string PRO_Xml_File_path)
        {
            int Index = 0;
            // The strings from Get_Lang_Resource become Sel_Item.Content, which Export_to_xml
            // writes as the Pattern_name attribute.
            Lang Lang_Obj = new Lang();
            List<Area_class> temp_list = new List<Area_class>();
            
            CommUI.Pattern_Comb_Item mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            // The ComboBoxItem background is the solid brush itself, so later changes to
            // Bg_Brush_Solid.Color also show on the item.
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            // Built from the solid brush, this yields two identical blue steps. The loop below
            // gives them the same brightness and speed as the item.
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            // The style passed here is null; Inport_from_xml assigns a style from its own argument
            // when the profile is read back.
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;
         
            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;
            
            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;
            
            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            // Scenes items leave the ComboBoxItem background and style unset; set_brush builds a
            // gradient from the steps when the profile is imported.
            mPattern_Item.Type = PatternType_Scenes;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Black;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Scenes");
            // Raw scene codes per step, each with show time 10 and transition time 5. In the
            // SceneType_ numbering, 7, 8 and 11 are Digital_Wave, Digital_Star and
            // Digital_Explode. Colours are taken from mColors in order.
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[0], 7, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[1], 8, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[2], 11, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[3], 7, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[4], 8, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[5], 11, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[6], 7, 10, 5));
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 7;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 7;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_Scenes;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Black;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Scenes");
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[0], 7, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[1], 8, 10, 5));
            // This list adds codes 9, 10 and 12 to 15, and its eighth step wraps back to
            // mColors[0].
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[2], 9, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[3], 10, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[4], 12, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[5], 13, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[6], 14, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[0], 15, 10, 5));
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 7;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 7;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_Scenes;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Black;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Scenes");
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[0], 7, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[1], 8, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[2], 9, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[3], 10, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[4], 12, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[5], 13, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[6], 14, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[0], 15, 10, 5));
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 7;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 7;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            // Export_to_xml replaces any file already at the path.
            Export_to_xml(temp_list, PRO_Xml_File_path);
        }
        /// <summary>
        /// Builds the same blocks as Creative_DemoProfile_Z370 but stops after eight areas: areas
        /// 0-5 are auto, 6 is the seven-step Scenes pattern and 7 is the eight-step one. Like the
        /// Z370 version, it writes to the path with an empty profile name.
        /// </summary>
        public static void Creative_DemoProfile_X299(string PRO_Xml_File_path)
        {
            int Index = 0;
            Lang Lang_Obj = new Lang();
            List<Area_class> temp_list = new List<Area_class>();
            CommUI.Pattern_Comb_Item mPattern_Item = new CommUI.Pattern_Comb_Item();

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_auto;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Blue;
            mPattern_Item.Sel_Item.Style = null;
            mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Auto");
            mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 5;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 5;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_Scenes;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Black;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Scenes");
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[0], 7, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[1], 8, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[2], 11, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[3], 7, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[4], 8, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[5], 11, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[6], 7, 10, 5));
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 7;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 7;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            mPattern_Item = new CommUI.Pattern_Comb_Item();
            mPattern_Item.Type = PatternType_Scenes;
            mPattern_Item.Bg_Brush_Solid.Color = Colors.Black;
            mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Pattern_Scenes");
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[0], 7, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[1], 8, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[2], 9, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[3], 10, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[4], 12, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[5], 13, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[6], 14, 10, 5));
            mPattern_Item.But_Args.Add(new Color_Sceenes_class(mColors[0], 15, 10, 5));
            mPattern_Item.Bri = 9;
            mPattern_Item.Speed = 7;
            foreach (CommUI.Color_Sceenes_class csc in mPattern_Item.But_Args)
            {
                csc.Bri = 9;
                csc.Speed = 7;
            }
            temp_list.Add(new Area_class(mPattern_Item, Index, null, ""));
            Index++;

            Export_to_xml(temp_list, PRO_Xml_File_path);
        }
        #endregion
        #region Creative_GameProfile_Ext
        /// <summary>
        /// Builds one Area_class per entry of Ext_Array and returns the list without saving it.
        /// Every area gets the same pattern code, colour, brightness and speed, and the caption
        /// "Game". The area number is the entry's DivsNum, not its list position, and Ext_Area_id
        /// stays Unknown. An empty Ext_Array gives an empty list.
        /// </summary>
        public static List<Area_class> Creative_GameProfile_Ext(int Analogy_Pattern, int Bri, int aSp, Color AColor, List<Comm_LED_Fun.Ext_Led_class> Ext_Array)
        {
            List<Area_class> temp_list = new List<Area_class>();
                for (int Index = 0; Index < Ext_Array.Count; Index++)
                {

                    CommUI.Pattern_Comb_Item mPattern_Item = new CommUI.Pattern_Comb_Item();
                    mPattern_Item.Type = Analogy_Pattern;
                    mPattern_Item.Bg_Brush_Solid.Color = AColor;
                    mPattern_Item.Bri = Bri;
                    mPattern_Item.Speed = aSp;
                    mPattern_Item.Sel_Item.Style = null;
                    mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
                    mPattern_Item.Sel_Item.Content = "Game";
                    // Two identical steps from the solid brush; the loop then gives them the
                    // item's brightness and speed, so the item level and the step level agree.
                    mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);
                    
                    foreach (Color_Sceenes_class csc in mPattern_Item.But_Args)
                    {
                        csc.Bri = Bri;
                        csc.Speed = aSp;
                    }
                    Area_class Ar_Plan = new Area_class(mPattern_Item, Ext_Array[Index].DivsNum, null, "");
                    temp_list.Add(Ar_Plan);
                }

            return temp_list;
        }
        #endregion
        #region Creative_GameProfile_8297
        /// <summary>
        /// Builds Area_Count areas and returns them without saving. Index 5 takes the digital
        /// pattern, colour and speed, and every other index takes the analogue ones; brightness is
        /// shared. With Area_Count 6, areas 0-4 are analogue and area 5 is digital; with 5 or
        /// fewer, no area is digital.
        /// </summary>
        public static List<Area_class> Creative_GameProfile_8297(int Analogy_Pattern, int Bri, int aSp, int Digital_Pattern,int dSp, int Area_Count, Color AColor, Color DColor)
        {
            List<Area_class> temp_list = new List<Area_class>();

                for (int Index = 0; Index < Area_Count; Index++)
                {
                    CommUI.Pattern_Comb_Item mPattern_Item2 = new CommUI.Pattern_Comb_Item();
                    if (Index == 5)
                    {
                        mPattern_Item2.Type = Digital_Pattern;
                        mPattern_Item2.Bg_Brush_Solid.Color = DColor;
                    }
                    else
                    {
                        mPattern_Item2.Type = Analogy_Pattern;
                        mPattern_Item2.Bg_Brush_Solid.Color = AColor;
                    }
                    mPattern_Item2.Bri = Bri;
                    // Speed uses the same index test as the pattern, and each step copies the
                    // item's speed.
                    mPattern_Item2.Speed = (Index == 5) ? dSp : aSp;
                    mPattern_Item2.Sel_Item.Style = null;
                    mPattern_Item2.Sel_Item.Background = mPattern_Item2.Bg_Brush_Solid;
                    mPattern_Item2.Sel_Item.Content = "Game";
                    mPattern_Item2.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item2.Bg_Brush_Solid);
                    foreach (Color_Sceenes_class csc in mPattern_Item2.But_Args)
                    {
                        csc.Bri = Bri;
                        csc.Speed = mPattern_Item2.Speed;
                    }
                    Area_class Ar_Plan = new Area_class(mPattern_Item2, Index, null, "");
                    temp_list.Add(Ar_Plan);
                }
            

            return temp_list;
        }
        #endregion
        #region Creative_GameProfile_8295
        /// <summary>
        /// Same as Creative_GameProfile_8297, except that indexes 7 and 8 are the digital ones.
        /// With Area_Count 9 both are digital, with 8 only area 7 is, and with 7 or fewer none are.
        /// </summary>
        public static List<Area_class> Creative_GameProfile_8295(int Analogy_Pattern, int Bri, int aSp, int Digital_Pattern, int dSp, int Area_Count, Color AColor, Color DColor)
        {
            List<Area_class> temp_list = new List<Area_class>();

                for (int Index = 0; Index < Area_Count; Index++)
                {
                    CommUI.Pattern_Comb_Item mPattern_Item2 = new CommUI.Pattern_Comb_Item();
                    if (Index == 7 || Index == 8)
                    {
                        mPattern_Item2.Type = Digital_Pattern;
                        mPattern_Item2.Bg_Brush_Solid.Color = DColor;
                    }
                    else
                    {
                        mPattern_Item2.Type = Analogy_Pattern;
                        mPattern_Item2.Bg_Brush_Solid.Color = AColor;
                    }
                    mPattern_Item2.Bri = Bri;
                    mPattern_Item2.Speed = (Index == 7 || Index == 8) ? dSp : aSp;
                    mPattern_Item2.Sel_Item.Style = null;
                    mPattern_Item2.Sel_Item.Background = mPattern_Item2.Bg_Brush_Solid;
                    mPattern_Item2.Sel_Item.Content = "Game";
                    mPattern_Item2.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item2.Bg_Brush_Solid);
                    foreach (Color_Sceenes_class csc in mPattern_Item2.But_Args)
                    {
                        csc.Bri = Bri;
                        csc.Speed = mPattern_Item2.Speed;
                    }
                    Area_class Ar_Plan = new Area_class(mPattern_Item2, Index, null, "");
                    temp_list.Add(Ar_Plan);
                }
            

            return temp_list;
        }
        #endregion
        #region Creative_Profile
        /// <summary>
        /// Writes a starting profile of Area_Count areas, numbered 0 to Area_Count-1. Each is a
        /// Still pattern in Default_Color with the localised "Still" caption, and Profile_name goes
        /// into the root element. The item keeps the Pattern_Comb_Item defaults for brightness and
        /// speed (5 and 2), while its two steps keep 5 and 5. Area_Count 0 writes a profile with
        /// Area_num 0 and no areas.
        /// </summary>
        public static void Creative_Profile(string PRO_Xml_File_path, int Area_Count,  Color Default_Color,string Profile_name = "")
        {
            Lang Lang_Obj = new Lang();
            List<Area_class> temp_list = new List<Area_class>();

            // The for loop has no braces; its body is the whole if/else below. All three branches
            // build the same Still item.
            for (int Index = 0; Index < Area_Count; Index++)
                if (Area_Count == 8 || Area_Count == 9)
                {
                    if (Index == 7 || Index == 8)
                    {
                        CommUI.Pattern_Comb_Item mPattern_Item = new CommUI.Pattern_Comb_Item();

                        mPattern_Item = new CommUI.Pattern_Comb_Item();
                        mPattern_Item.Type = PatternType_Still;
                        mPattern_Item.Bg_Brush_Solid.Color = Default_Color;
                        mPattern_Item.Sel_Item.Style = null;
                        mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
                        mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Still");
                        mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);

                        Area_class Ar_Plan = new Area_class(mPattern_Item, Index, null, "");
                        temp_list.Add(Ar_Plan);
                    }
                    else
                    {
                        CommUI.Pattern_Comb_Item mPattern_Item = new CommUI.Pattern_Comb_Item();
                        mPattern_Item = new CommUI.Pattern_Comb_Item();
                        mPattern_Item.Type = PatternType_Still;
                        mPattern_Item.Bg_Brush_Solid.Color = Default_Color;
                        mPattern_Item.Sel_Item.Style = null;
                        mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
                        mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Still");
                        mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);

                        Area_class temp_Area_class = new Area_class(mPattern_Item, Index, null, "");
                        temp_list.Add(temp_Area_class);
                    }
                }
                else
                {
                    CommUI.Pattern_Comb_Item mPattern_Item = new CommUI.Pattern_Comb_Item();
                    mPattern_Item = new CommUI.Pattern_Comb_Item();
                    mPattern_Item.Type = PatternType_Still;
                    mPattern_Item.Bg_Brush_Solid.Color = Default_Color;
                    mPattern_Item.Sel_Item.Style = null;
                    mPattern_Item.Sel_Item.Background = mPattern_Item.Bg_Brush_Solid;
                    mPattern_Item.Sel_Item.Content = Lang_Obj.Get_Lang_Resource("Still");
                    mPattern_Item.But_Args = Get_Color_Sceenes_class_From_Brush(mPattern_Item.Bg_Brush_Solid);

                    Area_class temp_Area_class = new Area_class(mPattern_Item, Index, null, "");
                    temp_list.Add(temp_Area_class);
                }
            Export_to_xml(temp_list, PRO_Xml_File_path, Profile_name);
        }
        #endregion
        #region Export_to_xml 輸出XML
        /// <summary>
        /// Writes a profile as UTF-8 XML, replacing any file at the path. The LED_info root carries
        /// Area_num and Profile_name. Each area becomes an Area_info element with its index,
        /// pattern code, caption, brightness, speed, Enabled_White and step count, and each step
        /// becomes a But_Arg child. A null list writes nothing and leaves an existing file alone.
        /// Inport_from_xml looks up these same names.
        /// </summary>
        public static void Export_to_xml(List<Area_class> Area_info, String Xml_File_path, string Profile_name = "")
        {
            if (Area_info != null)
            {
                XmlTextWriter writer1 = new XmlTextWriter(Xml_File_path, System.Text.Encoding.UTF8);
                writer1.WriteStartDocument();  //開始 
                writer1.WriteStartElement("LED_info"); //開始設定象徵標籤
                writer1.WriteAttributeString("Area_num", Area_info.Count.ToString());
                writer1.WriteAttributeString("Profile_name", Profile_name);
                foreach (Area_class AreaInfo in Area_info)
                {
                    writer1.WriteStartElement("Area_info");
                    // Written as the enum member name, and only for areas whose Ext_Area_id is not
                    // Unknown.
                    if (AreaInfo.Ext_Area_id != LedLib2.ExtLedDev.Unknown)
                        writer1.WriteAttributeString("Ext_Area_id", AreaInfo.Ext_Area_id.ToString());
                    writer1.WriteAttributeString("Area_index", AreaInfo.Area_index.ToString());
                    writer1.WriteAttributeString("Pattern_Type", AreaInfo.Pattern_info.Type.ToString());
                    // Content must not be null, because ToString is called on it.
                    writer1.WriteAttributeString("Pattern_name", AreaInfo.Pattern_info.Sel_Item.Content.ToString());

                    writer1.WriteAttributeString("Bri", AreaInfo.Pattern_info.Bri.ToString());
                    writer1.WriteAttributeString("Speed", AreaInfo.Pattern_info.Speed.ToString());
                    writer1.WriteAttributeString("Enabled_White", AreaInfo.Pattern_info.Enabled_White.ToString());
                    writer1.WriteAttributeString("But_Args_num", AreaInfo.Pattern_info.But_Args.Count.ToString());
                    foreach (Color_Sceenes_class But_Arg in AreaInfo.Pattern_info.But_Args)
                    {
                        writer1.WriteStartElement("But_Arg");
                        // The colour is written as the decimal uint ARGB value; for example,
                        // 2148540464 for 0x80102030.
                        writer1.WriteAttributeString("startColor", But_Arg.Color.ToString());
                        writer1.WriteAttributeString("Scenes_type", But_Arg.Scenes_type.ToString());
                        writer1.WriteAttributeString("Showtime", But_Arg.Showtime.ToString());
                        writer1.WriteAttributeString("TransitionsTeime", But_Arg.TransitionsTeime.ToString());
                        writer1.WriteAttributeString("Bri", But_Arg.Bri.ToString());
                        writer1.WriteAttributeString("Speed", But_Arg.Speed.ToString());
                        writer1.WriteEndElement();
                    }
                    writer1.WriteEndElement();
                } //最後要記得收底標籤
                writer1.WriteEndElement();
                writer1.Flush(); //flush()用來清空緩衝區。
                writer1.Close();
            }
        }
        #endregion
        #region Get_Profile_name
        /// <summary>
        /// Returns the Profile_name attribute of the last LED_info element. It returns an empty
        /// string when the file cannot be opened or parsed, has no LED_info element, or lacks the
        /// attribute; that last case fails on a null and the catch absorbs it. Get_Profile_List
        /// relies on this empty string to skip files.
        /// </summary>
        public static string Get_Profile_name(String Xml_File_path)
        {
            string Profie_Name="";
            try
            {
                FileStream fs = new FileStream(Xml_File_path, System.IO.FileMode.Open);
                XmlTextReader reader = new XmlTextReader(fs);
                reader.XmlResolver = null;
                XmlDocument xmld = new XmlDocument();
                xmld.Load(reader);

                XmlNodeList nodes = xmld.GetElementsByTagName("LED_info");
                foreach (XmlNode node in nodes)
                {
                    Profie_Name = node.Attributes["Profile_name"].Value.ToString();
                }
                reader.Close();
            }
            catch (Exception)
            {
            }
            return Profie_Name;
        }
        #endregion
        #region Inport_from_xml 讀取XML
        /// <summary>
        /// Reads a profile written by Export_to_xml into a list of Area_class, giving each area the
        /// But_Style argument and the file's profile name. Area_index, Pattern_Type, Pattern_name
        /// and each step's startColor, Scenes_type, Showtime and TransitionsTeime are required. If
        /// one is missing or unparsable, the exception is caught and the areas read before it are
        /// returned, so a broken file yields a partial or empty list and no error.
        /// </summary>
        public static List<Area_class> Inport_from_xml(String Xml_File_path, Style But_Style)
        {
            List<Area_class> Area_info = new List<Area_class>();
            try
            {
                FileStream fs = new FileStream(Xml_File_path, System.IO.FileMode.Open);
                XmlTextReader reader = new XmlTextReader(fs);
                reader.XmlResolver = null;
                XmlDocument xmld = new XmlDocument();
                xmld.Load(reader);

                XmlNodeList nodes = xmld.GetElementsByTagName("LED_info");
                string Profile_name = "";
                // A missing Profile_name is caught for each node and becomes an empty string; when
                // there are several LED_info elements, the last one counts.
                foreach (XmlNode node in nodes)
                {
                    try
                    {
                        Profile_name = node.Attributes["Profile_name"].Value.ToString();
                    }
                    catch (Exception)
                    {
                        Profile_name = "";
                    }
                }
                int Index;
                XmlNodeList nodes2 = xmld.GetElementsByTagName("Area_info");
                uint Color_value;
                // Bri_Speed is the TryParse target for the area-level values. A failed parse still
                // writes 0 into it, but that 0 is never applied, because each assignment is
                // guarded by the TryParse result.
                int Scenes_type, Showtime, TransitionsTeime, Bri_value = 5, Bri_Speed = 3, Parse_value;
                CommUI.Color_Sceenes_class mBut_Arg;

                foreach (XmlNode XmlNode1 in nodes2)
                {
                    // The area number comes from the attribute, not from the element's position,
                    // so each area keeps the number it was saved with.
                    Index = int.Parse(XmlNode1.Attributes["Area_index"].Value.ToString());
                    XmlNodeList ChildList = XmlNode1.ChildNodes;
                    CommUI.Pattern_Comb_Item mPattern_Item = new CommUI.Pattern_Comb_Item();
                    mPattern_Item.Type = int.Parse(XmlNode1.Attributes["Pattern_Type"].Value.ToString());
                    mPattern_Item.Sel_Item.Content = XmlNode1.Attributes["Pattern_name"].Value;
                    mPattern_Item.Sel_Item.Style = But_Style;
                    // Area-level brightness, speed and Enabled_White are read only when all three
                    // attributes are present. Otherwise the item keeps its defaults of 5, 2 and
                    // -1.
                    if (XmlNode1.Attributes["Bri"] != null
                        && XmlNode1.Attributes["Speed"] != null
                         && XmlNode1.Attributes["Enabled_White"] != null
                        )
                    {
                        if (int.TryParse(XmlNode1.Attributes["Bri"].Value.ToString(), out Bri_Speed))
                            mPattern_Item.Bri = Bri_Speed;
                        if (int.TryParse(XmlNode1.Attributes["Speed"].Value.ToString(), out Bri_Speed))
                            mPattern_Item.Speed = Bri_Speed;
                        if (int.TryParse(XmlNode1.Attributes["Enabled_White"].Value.ToString(), out Bri_Speed))
                            mPattern_Item.Enabled_White = Bri_Speed;
                    }
                    // Every child node is treated as a But_Arg, without checking its name. A child
                    // that lacks these attributes ends the whole import through the outer catch.
                    foreach (XmlNode XmlNode2 in ChildList)
                    {
                        Color_value = uint.Parse(XmlNode2.Attributes["startColor"].Value.ToString());
                        Scenes_type = int.Parse(XmlNode2.Attributes["Scenes_type"].Value.ToString());
                        Showtime = int.Parse(XmlNode2.Attributes["Showtime"].Value.ToString());
                        TransitionsTeime = int.Parse(XmlNode2.Attributes["TransitionsTeime"].Value.ToString());
                        // The per-step defaults are reset for every step to brightness 5 and speed
                        // 3, and are replaced only when the step has both Bri and Speed.
                        Bri_value = 5;
                        Bri_Speed = 3;
                        if (XmlNode2.Attributes["Bri"] != null
                             && XmlNode2.Attributes["Speed"] != null
                            )
                        {
                            if (int.TryParse(XmlNode2.Attributes["Bri"].Value.ToString(), out Parse_value))
                                Bri_value = Parse_value;
                            if (int.TryParse(XmlNode2.Attributes["Speed"].Value.ToString(), out Parse_value))
                                Bri_Speed = Parse_value;
                        }
                        mBut_Arg = new CommUI.Color_Sceenes_class(Color_value, Scenes_type, Showtime, TransitionsTeime);
                        mBut_Arg.Bri = Bri_value;
                        mBut_Arg.Speed = Bri_Speed;
                        mPattern_Item.But_Args.Add(mBut_Arg);
                    }
                    // set_brush reads the steps, so it has to run after the child loop has filled
                    // them.
                    set_brush(ref mPattern_Item);
                    Area_info.Add(new Area_class(mPattern_Item, Index, But_Style, Profile_name));
                }
                reader.Close();
                fs.Close();
            }
            catch (Exception)
            {
            }
            return Area_info;
        }
        /// <summary>
        /// Builds the preview background from the steps. The pattern codes listed here get a
        /// horizontal gradient with one evenly spaced stop per step; every other code gets a solid
        /// brush in the first step's colour. The solid branch needs at least one step, since
        /// indexing an empty list throws. Example with four steps: spacing 1/3, stops at 0, 0.333,
        /// 0.667 and 1.
        /// </summary>
        private static void set_brush(ref CommUI.Pattern_Comb_Item Pattern_Item)
        {
            List<uint> Colors2;
            switch (Pattern_Item.Type)
            {
                case PatternType_Wave:
                case PatternType_Scenes:
                case PatternType_auto:
                case PatternType_Digital_Recover:
                case PatternType_Digital_ColorStack:
                case PatternType_Digital_Colorrain:
                case PatternType_Default:
                case PatternType_DDR1:
                case PatternType_DDR3:
                case PatternType_DDR5:
                case PatternType_Digital_Wave:
                        {
                            Colors2 = CommUI.Get_Colors(Pattern_Item.But_Args);
                            Pattern_Item.Bg_Brush_Linear.StartPoint = new System.Windows.Point(0, 0.5);
                            Pattern_Item.Bg_Brush_Linear.EndPoint = new System.Windows.Point(1, 0.5);
                            // The spacing is 1/(Count-1), so the first stop sits at offset 0 and
                            // the last at 1. The two steps made from a solid brush give stops at 0
                            // and 1.
                            double Info_Int = (1.0 / (Colors2.Count - 1));
                            for (int Index = 0; Index < Colors2.Count; Index++)
                            {
                                uint ttemp = Colors2[Index];
                                Pattern_Item.Bg_Brush_Linear.GradientStops.Add(new GradientStop(CommUI.Int_To_Color(ttemp), Info_Int * Index));
                            }
                            Pattern_Item.Sel_Item.Background = Pattern_Item.Bg_Brush_Linear;
                            break;
                        }
                default:
                    // The first step's colour becomes the solid preview, and the item's Background
                    // is pointed at that brush.
                    Pattern_Item.Bg_Brush_Solid.Color = CommUI.Int_To_Color(Pattern_Item.But_Args[0].Color);
                    Pattern_Item.Sel_Item.Background = Pattern_Item.Bg_Brush_Solid;
                    break;
            }
        }
        #endregion
        #region Animation_Width
        /// <summary>
        /// Animates the window width from From to To over 300 ms. The animation holds its final
        /// value afterwards, so a later plain assignment to Width has no visible effect while it
        /// stays attached; a new BeginAnimation call on the same property replaces it.
        /// </summary>
        public static void Animation_Width(double From, double To, Window Own)
        {
            DoubleAnimation Darry = new DoubleAnimation();
            Darry.From = From;
            Darry.To = To;
            Darry.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
            Darry.AutoReverse = false;
            Own.BeginAnimation(Window.WidthProperty, Darry);
        }
        #endregion
        #region doGetImageSourceFromResource
        /// <summary>
        /// Loads an image embedded as a WPF resource in the named assembly, using an application
        /// pack URI built from the assembly name and resource path. Returns null when the URI
        /// cannot be built or the frame cannot be created.
        /// </summary>
        public static ImageSource doGetImageSourceFromResource(String psAssemblyName, String psResourceName)
        {
            try
            {
                var uriSource = new Uri(@"pack://application:,,,/" + psAssemblyName + ";component/" + psResourceName, UriKind.RelativeOrAbsolute);
                return BitmapFrame.Create(uriSource);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
        #region Animation_Text_Color
        /// <summary>
        /// Gives the label a new foreground brush that cycles through the mColors entries, blending
        /// linearly from one to the next, then plays back in reverse and repeats forever. The brush
        /// starts red and blends toward the first entry during the first 500 ms.
        /// </summary>
        public static void Animation_Text_Color(System.Windows.Controls.Label Target_Obj)
        {
            ColorAnimationUsingKeyFrames MyColorAnimation = new ColorAnimationUsingKeyFrames();
            SolidColorBrush Scolor = new SolidColorBrush(Colors.Red);
            MyColorAnimation.AutoReverse = true;
            MyColorAnimation.RepeatBehavior = RepeatBehavior.Forever;
            int Msecond = 500;
            for (int i = 0; i < mColors.Length; i++)
            {
                uint temp = mColors[i];
                // Key times grow by 500 ms per entry, so the seven entries sit at 500 ms through
                // 3500 ms. One forward pass takes 3.5 s and a full forward-and-back cycle takes 7
                // s.
                LinearColorKeyFrame myGradientStopKeyFrame = new LinearColorKeyFrame
                                (CommUI.Int_To_Color(temp),
                                KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(Msecond)));
                MyColorAnimation.KeyFrames.Add(myGradientStopKeyFrame);
                Msecond += 500;
            }

            // The animation is started on the brush before the brush is assigned, so the label
            // shows the running colour as soon as it gets the brush.
            Scolor.BeginAnimation(SolidColorBrush.ColorProperty, MyColorAnimation);
            Target_Obj.Foreground = Scolor;
        }
        #endregion
        #region Animation_Panel
        /// <summary>
        /// Leaves the grid's visibility unchanged until Time has passed, then switches it to Sel in
        /// one step, because the only key frame sits at the end of the duration. The animated value
        /// holds afterwards, overriding later direct Visibility assignments until another animation
        /// replaces it.
        /// </summary>
        public static void Animation_Panel_Visibility(Grid UGrid, Visibility Sel,TimeSpan Time)
        {
            ObjectAnimationUsingKeyFrames myVisibilityAnimation = new ObjectAnimationUsingKeyFrames();
            myVisibilityAnimation.Duration = new Duration(Time);
            myVisibilityAnimation.AutoReverse = false;
            DiscreteObjectKeyFrame Frame = new DiscreteObjectKeyFrame(Sel, KeyTime.FromTimeSpan(Time));
            myVisibilityAnimation.KeyFrames.Add(Frame);
            UGrid.BeginAnimation(Grid.VisibilityProperty, myVisibilityAnimation);
        }
        #endregion
        #region Animation_Panel
        /// <summary>
        /// Fades the grid's opacity from From to To over 300 ms. Opacity is set to From and the
        /// grid is made visible before the animation starts, so a hidden panel appears at the start
        /// of a fade-in; a fade to 0 therefore ends with the grid visible but fully transparent.
        /// </summary>
        public static void Animation_Panel_OPacity(double From, double To, Grid UGrid)
        {
            DoubleAnimation Darry = new DoubleAnimation();
            Darry.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
            Darry.From = From;
            Darry.To = To;
            Darry.AutoReverse = false;
            UGrid.Opacity = From;
            UGrid.Visibility = System.Windows.Visibility.Visible;
            UGrid.BeginAnimation(Grid.OpacityProperty, Darry);
        }
        #endregion
        #region Animation_Panel
        /// <summary>
        /// Slides the grid horizontally by animating the Canvas.Left attached property over 300 ms.
        /// This only moves the grid when its parent is a Canvas.
        /// </summary>
        public static void Animation_Panel(double From, double To, Grid UGrid)
        {
            DoubleAnimation Darry = new DoubleAnimation();
            Darry.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
            Darry.From = From;
            Darry.To = To;
            Darry.AutoReverse = false;
            UGrid.BeginAnimation(Canvas.LeftProperty, Darry);
        }
        #endregion
        #region Animation_Panel(UserControl)
        /// <summary>
        /// Same 300 ms Canvas.Left slide for a UserControl, with the same requirement that its
        /// parent is a Canvas.
        /// </summary>
        public static void Animation_Panel(double From, double To, UserControl UControl)
        {
            DoubleAnimation Darry = new DoubleAnimation();
            Darry.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
            Darry.From = From;
            Darry.To = To;
            Darry.AutoReverse = false;
            UControl.BeginAnimation(Canvas.LeftProperty, Darry);
        }
        #endregion
        #region Message_Box
        /// <summary>
        /// Shows a modal Msg dialog owned by Owner, blocks until it closes and returns its dialog
        /// result. Elsewhere in this class, style 2 is the one used for error messages.
        /// </summary>
        public static bool Message_Box(string Msg_Txt, int But_Style, Window Owner,bool Flow_Flag)
        {
            bool Msg_flag = false;
            Msg T1 = new Msg(Msg_Txt, But_Style, Flow_Flag);
            T1.Owner = Owner;
            Msg_flag = (bool)T1.ShowDialog();
            return Msg_flag;
        }
        /// <summary>
        /// Same as the overload above, but also passes Check_Msg to the dialog.
        /// </summary>
        public static bool Message_Box(string Msg_Txt, int But_Style, Window Owner, string Check_Msg, bool Flow_Flag)
        {
            bool Msg_flag = false;
            Msg T1 = new Msg(Msg_Txt, But_Style,Check_Msg, Flow_Flag);
            T1.Owner = Owner;
            Msg_flag = (bool)T1.ShowDialog();
            return Msg_flag;
        }
        #endregion
        #region public static string Show_Pwd_Dlg(string Pwd_Msg, Window Owner,bool Flow_Flag, int Dlg_Sel)
        /// <summary>
        /// Shows the configuration dialog and returns the choices. The two check indexes are set on
        /// the dialog before ini_Comb is called and are read back only when the dialog returns
        /// true. Dlg_Sel 5 takes a new password and its confirmation; 6 also checks the old
        /// password against Old_Pwd. On a mismatch, Err_Msg is shown with style 2 and Password_Str
        /// stays null. Any other Dlg_Sel takes no password, and on cancel every field keeps its
        /// default.
        /// </summary>
        public static RGBConfig_class Show_Config_Dlg(string Pwd_Msg, Window Owner, bool Flow_Flag, int Dlg_Sel, string Old_Pwd, string Err_Msg,string Off_Check_Desp, int Off_check_value, int Ddight_check)
        {
            RGBConfig_class RGB_Config_Obj = new RGBConfig_class();
            bool Msg_flag = false;
            Msg T1 = new Msg(Pwd_Msg, Dlg_Sel, Flow_Flag);
            T1.Owner = Owner;
            T1.BIOS_OFF_Check_Index = Off_check_value;
            T1.Dlight_Check_Index = Ddight_check;
            T1.ini_Comb();
            Msg_flag = (bool)T1.ShowDialog();
            if (Msg_flag)
            {
                RGB_Config_Obj.BIOS_OFF_Check = T1.BIOS_OFF_Check_Index;
                RGB_Config_Obj.Dlight_Check = T1.Dlight_Check_Index;
                if (Dlg_Sel == 5)
                {
                    // String.CompareTo compares by the current culture, and 0 means the two
                    // entries match.
                    if (T1.Pwd.Password.CompareTo(T1.CPwd.Password) == 0)
                        RGB_Config_Obj.Password_Str = T1.Pwd.Password;
                    else
                    {
                        Message_Box(Err_Msg, 2, Owner, Flow_Flag);
                    }
                }
                else if (Dlg_Sel == 6)
                {
                    // Old_Pwd must not be null on this path, because CompareTo is called on it.
                    if (Old_Pwd.CompareTo(T1.OPwd.Password) == 0)
                    {
                        if (T1.Pwd.Password.CompareTo(T1.CPwd.Password) == 0)
                            RGB_Config_Obj.Password_Str = T1.Pwd.Password;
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
            return RGB_Config_Obj;
        }
        /// <summary>
        /// Same password flow without the check boxes. It returns the new password, or an empty
        /// string on cancel, on any mismatch, or when Dlg_Sel is neither 5 nor 6. Example: with
        /// Dlg_Sel 6 and a correct old password, a new "ab" confirmed as "ac" shows Err_Msg and
        /// returns "".
        /// </summary>
        public static string Show_Pwd_Dlg(string Pwd_Msg, Window Owner, bool Flow_Flag, int Dlg_Sel,string Old_Pwd, string Err_Msg)
        {
            string return_password = "";
            bool Msg_flag = false;
            Msg T1 = new Msg(Pwd_Msg, Dlg_Sel, Flow_Flag);
            T1.Owner = Owner;
            Msg_flag = (bool)T1.ShowDialog();
            if (Msg_flag)
            {
                if (Dlg_Sel == 5)
                {
                    if (T1.Pwd.Password.CompareTo(T1.CPwd.Password) == 0)
                        return_password = T1.Pwd.Password;
                    else
                    {
                        Message_Box(Err_Msg, 2, Owner, Flow_Flag);
                    }
                }else if (Dlg_Sel == 6)
                {
                    if (Old_Pwd.CompareTo(T1.OPwd.Password) == 0)
                    {
                        if (T1.Pwd.Password.CompareTo(T1.CPwd.Password) == 0)
                            return_password = T1.Pwd.Password;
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
            return return_password;
        }
        #endregion
        #region public static void Run_VS2008()
        /// <summary>
        /// Looks for a fixed product key under the installer's Products list in the 64-bit registry
        /// view. If the key is absent, it runs an installer executable from the program folder with
        /// /q and no window, and waits at most 10 seconds. The exit code is not checked, and every
        /// failure, such as a missing installer file or being refused access to the key, is
        /// swallowed.
        /// </summary>
        public static void Run_VS2008()
        {
            try
            {
                RegistryKey hklm;
                hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

                if (hklm != null)
                {
                    // Asking for full-control rights needs more than read access. A missing key
                    // returns null and leads to the install, while a refused open throws and the
                    // catch skips the install.
                    RegistryKey key = hklm.OpenSubKey(@"SOFTWARE\Classes\Installer\Products\D20352A90C039D93DBF6126ECE614057", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
                    if (key == null)
                    {
                        Process myProcess = new Process();
                        myProcess.StartInfo.Arguments = "/q";
                        myProcess.StartInfo.CreateNoWindow = true;
                        myProcess.StartInfo.UseShellExecute = false;
                        string AP_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\NORRANO\RGBFusion\vcredist_x86.exe";
                        myProcess.StartInfo.FileName = AP_path;
                        myProcess.Start();
                        // WaitForExit(10000) returns after ten seconds even if the installer is
                        // still running, and the installer then keeps running on its own.
                        myProcess.WaitForExit(10000);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
