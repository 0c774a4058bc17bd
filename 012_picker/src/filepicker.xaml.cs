/*
 * A WPF window that lets the user browse fixed and removable drives in a tree and pick files from
 * a list, filtered by extension. On load, the pipe-separated FileFilter is split into the type
 * combo, drives become tree nodes whose folders load only when expanded, and an existing
 * DefaultPath is opened and selected. Selecting a tree node rebuilds its folder path from the node
 * headers, publishes it as SelectFolder, and fills CurrentItems through
 * FileSystemExplorerService.GetChildFiles with the current extension filter. The window is its own
 * DataContext, so property setters raise PropertyChanged for the bindings. Skin color, background
 * and language are read from a registry key under HKEY_LOCAL_MACHINE at construction, and the
 * change handlers reread them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.IO;
using Microsoft.Win32;
using System.Management; 
using System.Globalization;

namespace picker
{
    public partial class filePicker : Window, INotifyPropertyChanged, IComponentConnector
    {
        #region Vaiablse
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Numeric mirror of the registry color; RegGetValue sets it only when Color changes.
        /// </summary>
        int skin_color = 0;
        /// <summary>
        /// Language code taken from the current culture; RegGetValue uses it for Lang when the
        /// registry key is missing, so the constructor fills it before reading Lang.
        /// </summary>
        string DefLangId = "eng";  
        string treCurrentPath = "";
        /// <summary>
        /// TreePath is the folder that CreateList lists, both on tree selection and on filter
        /// change; GetTreePath prepends onto it, so it must be emptied before each rebuild.
        /// </summary>
        string TreePath = "", select_folder;
        /// <summary>
        /// Filter passed to GetChildFiles, made by dropping the first character of a filter entry
        /// ("*.txt" becomes ".txt"); Window_Loaded seeds it and the combo handler overwrites it on
        /// each selection.
        /// </summary>
        string extFilter = "";
        /// <summary>
        /// Set only when the mouse is pressed on the close image; the release handler closes only
        /// if it is set.
        /// </summary>
        bool bClosePressed;
        LogFile logfile = new LogFile();
        /// <summary>
        /// Holds the registry color number as text; the comparison means PropertyChanged fires only
        /// on a real change, as in the other notifying setters.
        /// </summary>
        public string Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnPropertyChanged("Color");
                }
            }
        }
        public string bgColor
        {
            get { return _bgcolor; }
            set
            {
                if (_bgcolor != value)
                {
                    _bgcolor = value;
                    OnPropertyChanged("bgColor");
                }
            }
        }
        public string Lang
        {
            get { return _lang; }
            set
            {
                if (_lang != value)
                {
                    _lang = value;
                    OnPropertyChanged("Lang");
                }
            }
        }
        public string SelectFolder
        {
            get { return select_folder; }
            set
            {
                if (select_folder != value)
                {
                    select_folder = value;
                    OnPropertyChanged("SelectFolder");
                }
            }
        }
        /// <summary>
        /// Receives the Name, not the full path, of the last item the list's selection handler
        /// visits.
        /// </summary>
        public string SelectedFiles
        {
            get { return _selectedFiles; }
            set
            {
                if (_selectedFiles != value)
                {
                    _selectedFiles = value;
                    OnPropertyChanged("SelectedFiles");
                }
            }
        }      
        /// <summary>
        /// "false" makes the name box editable (save mode); any other value, including null, makes
        /// it read-only.
        /// </summary>
        public string textmode { get; set; }
        /// <summary>
        /// Drops one trailing backslash before storing: "C:\Data\" becomes "C:\Data" and "C:\"
        /// becomes "C:". Unlike the other setters, this one raises no change notification.
        /// </summary>
        public string DefaultPath
        {
            get { return defaultPath; }
            set
            {
                if (defaultPath != value)
                {
                    string dPath = value;
                    int lastSlash = dPath.LastIndexOf('\\');
                    if ((lastSlash != -1) && (lastSlash == dPath.Length-1))
                    {
                        dPath = dPath.Remove(lastSlash);
                    }
                    defaultPath = dPath;
                }
            }
        }
        /// <summary>
        /// Pipe-separated list such as "*.txt|*.doc"; Window_Loaded parses it, so it must be set
        /// before the window loads.
        /// </summary>
        public string FileFilter
        {
            get { return fileFilter; }
            set
            {
                if (fileFilter != value)
                {
                    fileFilter = value;
                    
                }
            }              
        }               
        public IList<string> FileFilterItems 
        { 
            get 
            { 
                if (_fileFilterItems == null)
                    _fileFilterItems = new List<string>(); 
                return _fileFilterItems;
            }
            set
            {
                _fileFilterItems = value;
                OnPropertyChanged("FileFilterItems");
            }
        }
        List<string> FileFileterItems = new List<string>();
        /// <summary>
        /// CreateList replaces the whole list rather than editing it, and the setter notifies so
        /// the file list rebinds.
        /// </summary>
        public IList<sdFILEINFO> CurrentItems
        {
            get
            {
                if (this._currentItems == null)
                    this._currentItems = new List<sdFILEINFO>();
                return this._currentItems;
            }

            set
            {
                this._currentItems = value;
                this.OnPropertyChanged("CurrentItems");
            }
        }
        /// <summary>
        /// Selection mode exposed for binding; Extended by default, which lets GetSelectedItems
        /// return several paths.
        /// </summary>
        public SelectionMode SeletMode
        {
            get { return _selectionMode; }
            set
            {
                if (_selectionMode != value)
                {
                    _selectionMode = value;
                    OnPropertyChanged("SeletMode");
                }
            }
        }
        /// <summary>
        /// Defaults that hold until RegGetValue or the caller overwrites them.
        /// </summary>
        private string _color = "0";
        private string _bgcolor = "0";
        private string _lang = "eng";        
        private string _selectedFiles = "";
        private string defaultPath = "";
        private string fileFilter = "*.*";
        private IList<string> _fileFilterItems = new List<string>();
        private IList<sdFILEINFO> _currentItems;
        private SelectionMode _selectionMode = SelectionMode.Extended;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first so treeV1 exists. Setting DataContext before the
        /// registry reads lets their notifications reach the bindings. DefLangId is filled before
        /// RegGetValue("Lang") because that call falls back to it. TreeViewItem.Selected bubbles,
        /// so the one handler on the tree catches selection of any nested node.
        /// </summary>
        public filePicker()
        {            
            InitializeComponent();
            this.DataContext = this;
            DefLangId= GetDefaultLangId();
            RegGetValue("Color");
            RegGetValue("Lang");
            RegGetValue("bgColor");
            treeV1.AddHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(TreV1SelectEventHander));
        }
        #endregion

        /// <summary>
        /// Splits FileFilter at each '|'. For "*.txt|*.doc|*.*": ix2=5 gives "*.txt" and extFilter
        /// ".txt"; ix1 becomes 6 and ix2 11 gives "*.doc"; ix1 becomes 12 and no pipe remains, so
        /// "*.*" is added after the loop. A filter with no pipe becomes a single entry; "*.*" alone
        /// gives extFilter ".*".
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int ix1 = 0, ix2 = 0;
            List<string> fltList = new List<string>();

            ix2 = fileFilter.IndexOf('|'); 
            // ix1 is still 0 here, so this tests only whether the filter has no pipe.
            if ((ix1 == 0) && (ix2 == -1))
            {
                fltList.Add(fileFilter);
                extFilter = fileFilter.Substring(1);     
            }
            else
            {                
                while(ix2 != -1)
                {
                    string it = fileFilter.Substring(ix1, ix2-ix1);
                    fltList.Add(it);                    
                    if (extFilter == "")    extFilter = it.Substring(1);
                    // ix1 moves past the pipe just found, and the next search starts there.
                    ix1 = ix2 = ix2 + 1;
                    ix2 = fileFilter.IndexOf('|', ix1);
                }
                fltList.Add(fileFilter.Substring(ix1));
            }

            FileFilterItems = fltList.ToList();
            // Selecting the first entry runs cmbx_FilesType_SelectionChanged when the selection
            // changes, and that handler recomputes extFilter from the entry.
            cmbx_FilesType.SelectedIndex = 0;

            // textmode "false" is the save mode: the name box takes a typed name
            txtb_fName.IsReadOnly = textmode != "false";
            // Drives must be in the tree before DefaultPath can be matched against them.
            LoadDirectories();
            tri_Desktop.IsExpanded = true;
            // Only an existing default path is opened. drv is its first two characters, such as
            // "D:", matched by Contains against the drive tag "D:\". Index 3 skips the "D:\"
            // prefix when OpnTreePath walks the rest.
            if ((defaultPath != "") && (Directory.Exists(defaultPath)))
            {
                string drv = defaultPath.Substring(0,2);
                for (int i=0; i < tri_Desktop.Items.Count; i++)
                {
                    TreeViewItem it = tri_Desktop.Items[i] as TreeViewItem;
                    if (it != null)
                    {
                        if (it.Tag.ToString().Contains(drv))
                        {
                            // Expanding runs item_Expanded, which replaces the placeholder with
                            // real folder nodes before OpnTreePath searches the children.
                            it.IsExpanded = true;
                            OpnTreePath(it, defaultPath, 3);
                            break;
                        }
                    }
                }               
            }           
        }

        #region Public_Function
        /// <summary>
        /// Returns the FullName of each selected list item, or an empty list when nothing is
        /// selected.
        /// </summary>
        public List<string> GetSelectedItems()
        {
            List<string> list = new List<string>();
            foreach (var item in this.lstv_fileView.SelectedItems)
            {
                string sel_path = ((sdFILEINFO)item).FullName;
                list.Add(sel_path);
            }

            return list.ToList();
        }
        #endregion
        /// <summary>
        /// 讀取導覽工具Registry登錄值
        /// </summary>
        /// <param name="vName"></param>
        private void RegGetValue(string vName)
        {
            // rk is reassigned to the opened subkey, so the finally block closes the subkey, or
            // nothing when it was not found.
            RegistryKey rk = Registry.LocalMachine;
            string subKey = @"Software\Norrano\AppCenter";
            int iColor = 0, bgColor = 0;
            try
            {
                rk = rk.OpenSubKey(subKey);
                if (rk != null)
                {
                    switch (vName)
                    {
                        case "Color":
                            // The (int) cast needs a DWORD value; other types throw and are caught
                            // below.
                            iColor = (int)rk.GetValue("Color", (Object)(0));
                            if (Color != iColor.ToString())
                            {
                                skin_color = iColor;
                                Color = iColor.ToString();
                            }
                            break;
                        case "Lang":
                            // A missing Lang value gives "eng", whereas a missing key gives
                            // DefLangId.
                            Lang = (string)rk.GetValue("Lang", "eng");
                            break;
                        case "bgColor":
                            // The registry value is named "Bg" and defaults to 1; the local int
                            // shadows the property, hence this.bgColor below.
                            bgColor = (int)rk.GetValue("Bg", (Object)(1));
                            if (this.bgColor != bgColor.ToString())
                                this.bgColor = bgColor.ToString();
                            break;
                    }
                }
                else
                {
                    switch (vName)
                    {
                        case "Color": Color = "0"; break;
                        case "Lang": Lang = DefLangId; break;
                        case "bgColor": this.bgColor = "1"; break;
                    }
                }
                
            }
            catch (Exception ex)
            {
                logfile.wrLog("[ex254]: Read Color or Lang fail, " + ex.Message.ToString(), true);
            }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
        }
        /// <summary>
        /// Maps the three-letter ISO language of CurrentCulture to the app's codes. A few differ
        /// from ISO: jpn gives "jap", fas gives "per", deu gives "ger". Chinese is split further by
        /// the UI culture's LCID: 2052 gives "chs"; 1028, 3076, 4100 and 5124 give "cht"; any other
        /// gives "chs". Unlisted languages give "eng".
        /// </summary>
        public string GetDefaultLangId()
        {
            CultureInfo myCIintl = CultureInfo.CurrentCulture;
            int lcid = CultureInfo.CurrentUICulture.LCID;
            switch (myCIintl.ThreeLetterISOLanguageName)
            {
                case "zho":
                    switch (lcid)
                    {
                        case 2052: return "chs";    //"zh-CN-chs";
                        case 1028:                  //"zh-TW"
                        case 3076:                  //"zh-HK"
                        case 4100:                  //"zh-SG"
                        case 5124: return "cht";    //"zh-MO"
                        default: return "chs";
                    }
                    break;
                case "rus": return "rus";   //"ru-RU-rus";
                case "jpn": return "jap";    //"ja-JP-jpn";
                case "kor": return "kor";   //"ko-KR-kor";
                case "spa": return "spa";   //"es-ES_tradnl-spa";
                case "fra": return "fra";   //"fr-FR-fra";
                case "swe": return "swe";   //"sv-SE-swe";
                case "por": return "por";   //"pt-PT-por";
                case "vie": return "vie";   //"vi-VN-vie";
                case "tur": return "tur";   //"tr-TR-tur";
                case "pol": return "pol";   //"pl-PL-pol";
                case "tha": return "tha";   //"th-TH-tha";
                case "fas": return "per";   //"fa-IR-per";    
                case "ara": return "ara";   //"ar_SA-ara";
                case "deu": return "ger";   //"de-DE-ger";
                case "ind": return "ind";   //"id-ID-ind";
                case "ita": return "ita";   //"it-IT-ita";
                default: return "eng"; //"en-US-eng";
            }
        }
        /// <summary>
        ///  You must be using WMI event-handling which is based on SELECT queries against the event tables. 
        /// The __InstanceCreationEvent table will allow you to monitor for the creation of something, 
        /// like a new process. Howerver, the Win32_RegistryValueChangeEvent can also be used,
        /// and is a bit neater to use in my opinion as it is tailored to the job of watching 
        /// for Registry value changes and doesn’t require to filtering etc. 
        /// </summary>
        private void mntColorChange()
        {
            try
            {
                // The doubled backslashes are WQL string escaping for a single separator in the
                // key path.
                string query = "SELECT * FROM RegistryValueChangeEvent WHERE " +
                                        "Hive = 'HKEY_LOCAL_MACHINE'" +
                                        @"AND KeyPath = 'SOFTWARE\\NORRANO\\AppCenter' AND ValueName='Color'";

                WqlEventQuery q = new WqlEventQuery(query);
                // EventArrived is raised on a watcher thread, so ColorChangedHandleEvent rereads
                // the registry off the UI thread.
                ManagementEventWatcher mntWatcher = new ManagementEventWatcher(q);
                mntWatcher.EventArrived += new EventArrivedEventHandler(ColorChangedHandleEvent);
                // Start listening for events
                mntWatcher.Start();
            }
            catch (Exception ex)
            {
                logfile.wrLog("[ex113]: " + ex.Message, true);
            }
        }
        private void mntLangChange()
        {
            try
            {
                // Same watch as for Color, but on the Lang value with its own handler and log tag.
                string query = "SELECT * FROM RegistryValueChangeEvent WHERE " +
                                            "Hive = 'HKEY_LOCAL_MACHINE'" +
                                            @"AND KeyPath = 'SOFTWARE\\NORRANO\\AppCenter' AND ValueName='Lang'";

                WqlEventQuery q = new WqlEventQuery(query);
                ManagementEventWatcher mntWatcher = new ManagementEventWatcher(q);
                mntWatcher.EventArrived += new EventArrivedEventHandler(LangChangedHandleEvent);
                // Start listening for events
                mntWatcher.Start();
            }
            catch (Exception ex)
            {
                logfile.wrLog("[ex141]: " + ex.Message, true);
            }
        }
        private void mntBgColorChange()
        {
            try
            {
                // Watches the "Bg" value, which RegGetValue maps to bgColor.
                string query = "SELECT * FROM RegistryValueChangeEvent WHERE " +
                                        "Hive = 'HKEY_LOCAL_MACHINE'" +
                                        @"AND KeyPath = 'SOFTWARE\\NORRANO\\AppCenter' AND ValueName='Bg'";

                WqlEventQuery q = new WqlEventQuery(query);
                ManagementEventWatcher mntWatcher = new ManagementEventWatcher(q);
                mntWatcher.EventArrived += new EventArrivedEventHandler(bgColorChangedHandleEvent);
                // Start listening for events
                mntWatcher.Start();
            }
            catch (Exception ex)
            {
                logfile.wrLog("[ex176]: " + ex.Message, true);
            }
        }
        #region Load Directory        
        /// <summary>
        /// Only fixed and removable drives are listed; network, optical and other drive types are
        /// skipped.
        /// </summary>
        private void LoadDirectories()
        {
            foreach (System.IO.DriveInfo di in System.IO.DriveInfo.GetDrives())
            {
                if (di.DriveType == DriveType.Fixed || di.DriveType == DriveType.Removable)
                {
                    this.tri_Desktop.Items.Add(GetItem(di));
                }
            }
        }
        #endregion
        /// <summary>
        /// The placeholder child makes the node show an expander before its folders are read;
        /// HasDummy later marks it as unexplored.
        /// </summary>
        private void AddDummy(TreeViewItem item)
        {
            item.Items.Add(new DummyTreeViewItem());
        }
        /// <summary>
        /// Returns a TreeViewItem representing a drive
        /// </summary>
        /// <param name="drive">DriveInfo representing the drive</param>
        /// <returns>TreeViewItem representing the drive</returns>
        private TreeViewItem GetItem(DriveInfo drive)
        {
            TreeViewItem item = new TreeViewItem
            {
                Header = drive.Name,
                DataContext = drive,
                Tag = drive
            };
            AddDummy(item);
            item.Expanded += new RoutedEventHandler(item_Expanded);
            return item;
        }
        private bool HasDummy(TreeViewItem item)
        {
            if (item.HasItems)
            {
                // Filters the children by type, so true means this node has not been explored yet.
                return item.Items.OfType<TreeViewItem>().ToList().FindAll(x => x is DummyTreeViewItem).Count > 0;
            }

            return false;
        }
        private void RemoveDummy(TreeViewItem item)
        {
            // Copies the matches to a list first, so removing them does not change the collection
            // being enumerated.
            List<TreeViewItem> dummies = item.Items.OfType<TreeViewItem>().ToList().FindAll(x => x is DummyTreeViewItem);
            foreach (var dummy in dummies)
            {
                item.Items.Remove(dummy);
            }
        }
        /// <summary>
        /// Returns a TreeViewItem representing a directory
        /// </summary>
        /// <param name="directory"></param>
        /// <returns>TreeViewItem representing the directory</returns>
        private TreeViewItem GetItem(DirectoryInfo directory)
        {
            TreeViewItem item = new TreeViewItem
            {
                Header = directory.Name,
                DataContext = directory,
                Tag = directory
            };
            AddDummy(item);
            item.Expanded += new RoutedEventHandler(item_Expanded);
            return item;
        }
        /// <summary>
        /// Returns a TreeViewItem representing a file
        /// </summary>
        /// <param name="file"></param>
        /// <returns>TreeViewItem representing the file</returns>
        private TreeViewItem GetItem(FileInfo file)
        {
            TreeViewItem item = new TreeViewItem
            {
                Header = file.Name,
                DataContext = file,
                Tag = file
            };

            return item;
        }
        /// <summary>
        /// Walks up the tree, prepending headers to TrePath. For "Docs" under "Work" under "D:\":
        /// Docs gives "\Docs"; the recursion on Work sees the parent header "D:\", prepends "Work"
        /// and then "D:\", giving "D:\Work\Docs". A selected drive node adds just its own header
        /// "D:\", with no slash and no recursion.
        /// </summary>
        private void GetTreePath(TreeViewItem vItem, ref string TrePath, ref string FullPath)
        {
            string sHdr = "", pHdr = "";
            TreeViewItem parent = vItem.Parent as TreeViewItem;
            if (parent == null) return;
            
            pHdr = parent.Header.ToString();
            if (pHdr.Contains(@":\"))
            {
                // Keeps the three-character drive prefix, such as "D:\", which already ends in a
                // separator.
                pHdr = pHdr.Substring(0, 3);
                TrePath = TrePath.Insert(0, vItem.Header.ToString());
                TrePath = TrePath.Insert(0, pHdr);
                FullPath = TrePath;
                return;
            }
            sHdr = vItem.Header.ToString();
            TrePath = TrePath.Insert(0, sHdr);
            if (!sHdr.Contains(@":\"))
            {
                TrePath = TrePath.Insert(0, @"\");
            }
            FullPath = TrePath;
            if (!sHdr.Contains(@":\"))
                GetTreePath(parent, ref TrePath, ref FullPath);
        }
        /// <summary>
        /// 色彩顏色改變時觸發事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ColorChangedHandleEvent(object sender, EventArrivedEventArgs e)
        {
            RegGetValue("Color");
        }
        /// <summary>
        /// 語系改變時觸發事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LangChangedHandleEvent(object sender, EventArrivedEventArgs e)
        {
            RegGetValue("Lang");
        }
        /// <summary>
        /// 背景顏色改變時觸發事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bgColorChangedHandleEvent(object sender, EventArrivedEventArgs e)
        {
            RegGetValue("bgColor");
        }
        /// <summary>
        /// Copying the delegate first means a handler removed between the null check and the call
        /// cannot leave a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
                propertyChanged((object)this, new PropertyChangedEventArgs(name));
        }                     

        /// <summary>
        /// Pressing the window drags it; the close image marks its press handled, so pressing it
        /// does not start a drag.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #region 關閉按鈕
        /// <summary>
        /// Swaps to the hover image and hand cursor; the images come from pack URIs in the picker
        /// assembly.
        /// </summary>
        private void img_Close_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is Image i)
            {
                Cursor = Cursors.Hand;
                if (i.Name == "img_Close")
                {
                    Uri urif = new Uri(@"pack://application:,,,/picker;component/Images/close_on.png", UriKind.Absolute);
                    i.Source = new BitmapImage(urif);
                }
            }
        }
        private void img_Close_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is Image i)
            {
                this.Cursor = Cursors.Arrow;
                if (i.Name == "img_Close")
                {
                    Uri urif = new Uri(@"pack://application:,,,/picker;component/Images/close_nor.png", UriKind.Absolute);
                    i.Source = new BitmapImage(urif);
                }
            }
        }
        /// <summary>
        /// Shows the pressed image, records the press for the release handler, and marks the event
        /// handled so the window's DragMove handler does not run.
        /// </summary>
        private void img_Close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Image i)
            {
                if (i.Name == "img_Close")
                {
                    Uri urif = new Uri(@"pack://application:,,,/picker;component/Images/close_dwn.png", UriKind.Absolute);
                    i.Source = new BitmapImage(urif);
                    bClosePressed = true;
                }
                e.Handled = true;
            }
        }
        /// <summary>
        /// Closes with DialogResult false only after a press on the image was recorded.
        /// </summary>
        private void img_Close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is Image i)
            {
            
                if (i.Name == "img_Close")
                {
                    if (bClosePressed)
                        DialogResult = false;
                }
                
            }
        } 
        #endregion
        /// <summary>
        /// OriginalSource is the node actually selected, since the Selected event bubbles up
        /// through its ancestors. Both paths are emptied first because GetTreePath prepends to
        /// them. A node whose Parent is not a TreeViewItem leaves TreePath empty, which makes
        /// CreateList clear the file list.
        /// </summary>
        private void TreV1SelectEventHander(object sender, RoutedEventArgs e)
        {            
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            DependencyObject vPrnt = item.Parent;
            string hdr_name = item.Header.ToString();    
            
            if (this.treCurrentPath.Length != 0) treCurrentPath = treCurrentPath.Remove(0);
            if (TreePath.Length != 0) TreePath = TreePath.Remove(0);
            
            if (vPrnt is TreeViewItem)
            {
                GetTreePath(item, ref TreePath, ref treCurrentPath);              
            }            
          
            if (TreePath != null)
                SelectFolder = TreePath;                         
            CreateList(TreePath);
        }
        #region TreeView      
             
        /// <summary>
        /// Expanded bubbles as well, so ancestors of the expanded node also get here with
        /// themselves as sender; HasDummy is false for them, and each node's folders load only
        /// once.
        /// </summary>
        private void item_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = (TreeViewItem)sender;
            if (HasDummy(item))
            {
                this.Cursor = Cursors.Wait;
                RemoveDummy(item);
                ExploreDirectories(item);
                this.Cursor = Cursors.Arrow;
                item.BringIntoView();
            }
        }
        /// <summary>
        /// Tag's type picks the folder to read. Hidden and system subfolders are skipped. Any
        /// exception, such as access denied, stops the listing with a message box; folders already
        /// added stay, and because the placeholder is already gone, the node is not retried.
        /// </summary>
        private void ExploreDirectories(TreeViewItem item)
        {
            DirectoryInfo dir = null;
            if (item.Tag is DriveInfo)
            {
                dir = ((DriveInfo)item.Tag).RootDirectory;
            }
            else if (item.Tag is DirectoryInfo)
            {
                dir = (DirectoryInfo)item.Tag;
            }
            else if (item.Tag is FileInfo)
            {
                dir = ((FileInfo)item.Tag).Directory;
            }

            if (dir == null)
            {
                return;
            }
            try
            {
                foreach (DirectoryInfo subDir in dir.GetDirectories())
                {
                    bool isHidden = (subDir.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
                    bool isSys = (subDir.Attributes & FileAttributes.System) == FileAttributes.System;
                    if (!isHidden && !isSys)                    
                        item.Items.Add(GetItem(subDir));
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("[ex29]: " + ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion
        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem item = (TreeViewItem)((TreeView)sender).SelectedItem; 
        } 
        #region 右邊listview
        /// <summary>
        /// 建立list
        /// </summary>
        /// <param name="tPath"></param>
        private void CreateList(string tPath)
        {
            if ((tPath == null) || (tPath == ""))
            {               
                if (this.lstv_fileView.Items.Count > 0)
                {                    
                    CurrentItems = new List<sdFILEINFO>();
                }
                return;
            }
            
            this.CurrentItems = FileSystemExplorerService.GetChildFiles(tPath, extFilter);          
        }
        /// <summary>
        /// nStart is the index just after the previous backslash. Each segment must match a child
        /// header exactly, and expanding the match loads its children before the recursion. The
        /// last segment is also selected, which runs the tree's selection handler and lists its
        /// files. With no match the walk stops silently.
        /// </summary>
        private void OpnTreePath(TreeViewItem treVItn, string path, int nStart)
        {
            int x1 = 0;
            string sName = "";
            
            // A path such as "C:", shortened by DefaultPath, has no segment past index 3, so
            // nothing under the drive is opened.
            if (nStart >= path.Length) return;
            x1 = path.IndexOf('\\', nStart);
            if (x1 != -1)
            {
                sName = path.Substring(nStart, x1 - nStart);                
                for (int i = 0; i< treVItn.Items.Count; i++)
                {
                    TreeViewItem it = treVItn.Items[i] as TreeViewItem;                    
                    if (it.Header.ToString() == sName)
                    {                      
                        it.IsExpanded = true;
                        OpnTreePath(it, path, x1+1);
                        break;
                    }
                }
            }
            else
            {
                sName = path.Substring(nStart);              
                for(int i=0; i<treVItn.Items.Count; i++)
                {
                    TreeViewItem it = treVItn.Items[i] as TreeViewItem;                    
                    if (it.Header.ToString() == sName)
                    {
                        it.IsExpanded = true;
                        it.IsSelected = true;
                        break;
                    }
                }
            }
        }
        #endregion    

        /// <summary>
        /// Setting DialogResult closes the dialog; the caller then reads GetSelectedItems or
        /// SelectedFiles.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true; 
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// "*.txt" becomes ".txt", while "*.*" is kept whole; the current folder is then listed
        /// again with the new filter.
        /// </summary>
        private void cmbx_FilesType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cmbx = sender as ComboBox;
            if (cmbx == null) return;

            string selItem = cmbx.SelectedItem as string;
            if (selItem != "*.*")
            {
                extFilter = selItem.Substring(1);                
            }
            else
            {                
                extFilter = "*.*";                
            }
            CreateList(TreePath);  
        }

        /// <summary>
        /// Each pass overwrites SelectedFiles, so it ends as the Name of the last item in
        /// SelectedItems; an empty selection leaves it unchanged.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            foreach (var item in (sender as ListView).SelectedItems)
            {
                string sel_file = ((sdFILEINFO)item).Name;
                SelectedFiles = sel_file;
            }           
        }
    }
}
