/*
 * A WPF dialog window that serves either as a themed message box or as a settings panel with
 * password fields and drop-down options. The first constructor always builds the message board;
 * the second builds the message board for Sel 1–4 and the password board for Sel 5 and 6, through
 * Set_UI. The constructor stores a code in Check_Value that later decides how Button_Click sets
 * DialogResult and whether the checkbox state is written to the registry. Callers set the
 * *_Check_Index fields and call ini_Comb to fill the drop-downs. After the dialog closes they read
 * DialogResult, Is_noshow and the indices, which the selection handlers keep up to date.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Media.Animation;

using System.ServiceProcess;





using LedLib2;
using CalbeVex;

namespace SelLed
{
    /// <summary>
    /// msg.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class Msg : Window
    {
        /// <summary>
        /// Set only in the default branch of Button_Click, that is, when Check_Value is 3 or 4.
        /// </summary>
        public Boolean Is_noshow = false;
        /// <summary>
        /// Layout code chosen by the constructor: 0 for plain yes/no, 3 or 4 when the result is the
        /// checkbox state, and 5 or 6 when the checkbox is saved to the registry.
        /// </summary>
        public int Check_Value = 0;
        public int Dlg_Relult_Value = 0;
        /// <summary>
        /// -1 makes ini_Comb show a disabled combo holding only "Off"; any other value is the index
        /// to preselect.
        /// </summary>
        public int  BIOS_OFF_Check_Index=0;
        public int Dlight_Check_Index = 0;
        public int Start_Check_Index =0;
        public int update_Check_Index=0;
        CommUI.AppCenter_UI_CLass AppCenter_Obj;
        /// <summary>
        /// First picks a brush set from Color_Number, then shows one of the two boards and hooks
        /// the three buttons to a click handler. The hooks use +=, so each call adds one more
        /// subscription; each constructor calls this once.
        /// </summary>
        private void Set_UI(int Sel)
        {
            AppCenter_Obj = new CommUI.AppCenter_UI_CLass();

            // The numbers do not map to resources of the same suffix: 1 uses the "_3" brushes, 3
            // uses "_1", and any unknown value also falls back to "_3".
            switch (AppCenter_Obj.Color_Number)
            {
                case 0:
                    Col_Sel.Foreground = (SolidColorBrush)this.FindResource("uicolor_0");
                    Col_Sel.Background = (SolidColorBrush)this.FindResource("BGuicolor_0");
                    Col_Sel.BorderBrush = (SolidColorBrush)this.FindResource("uicolor_Border_0");
                    break;
                case 1:
                    Col_Sel.Foreground = (SolidColorBrush)this.FindResource("uicolor_3");
                    Col_Sel.Background = (SolidColorBrush)this.FindResource("BGuicolor_3");
                    Col_Sel.BorderBrush = (SolidColorBrush)this.FindResource("uicolor_Border_3");
                    break;
                case 2:
                    Col_Sel.Foreground = (SolidColorBrush)this.FindResource("uicolor_2");
                    Col_Sel.Background = (SolidColorBrush)this.FindResource("BGuicolor_2");
                    Col_Sel.BorderBrush = (SolidColorBrush)this.FindResource("uicolor_Border_2");
                    break;
                case 3:
                    Col_Sel.Foreground = (SolidColorBrush)this.FindResource("uicolor_1");
                    Col_Sel.Background = (SolidColorBrush)this.FindResource("BGuicolor_1");
                    Col_Sel.BorderBrush = (SolidColorBrush)this.FindResource("uicolor_Border_1");
                    break;
                default:                    
                    Col_Sel.Foreground = (SolidColorBrush)this.FindResource("uicolor_3");
                    Col_Sel.Background = (SolidColorBrush)this.FindResource("BGuicolor_3");
                    Col_Sel.BorderBrush = (SolidColorBrush)this.FindResource("uicolor_Border_3");
                    break;
            }

            // Sel 0 is the message board, whose buttons go to Button_Click and so follow
            // Check_Value.
            if (Sel == 0)
            {
                this.Ver_label.Text = "";



                this.MessageBoard.Visibility = Visibility.Visible;
                this.PasswordBoard.Visibility = Visibility.Hidden;

                this.But_YES.Click += Button_Click;
                this.But_NO.Click += Button_Click;
                this.But_OK.Click += Button_Click;


            }
            else if (Sel == 1)
            {
                this.Ver_label.Text = CommUI.Get_Version();

                this.MessageBoard.Visibility = Visibility.Hidden;
                this.PasswordBoard.Visibility = Visibility.Visible;


                // The password board uses YES and NO as OK and Cancel; their clicks go to
                // Button_Pwd_Click, which ignores Check_Value.
                this.But_YES.Content = "OK";
                this.But_NO.Content = "Cancel";


                this.But_YES.Click += Button_Pwd_Click;
                this.But_NO.Click += Button_Pwd_Click;
                this.But_OK.Click += Button_Pwd_Click;


                this.OPwd.Visibility = Visibility.Collapsed;
                this.OPwd_Desp.Visibility = Visibility.Collapsed;

            }
            else
            {
                // Any Sel other than 0 or 1 ends up here, the password board with the old-password
                // field shown.
                this.Ver_label.Text = CommUI.Get_Version();

                this.MessageBoard.Visibility = Visibility.Hidden;
                this.PasswordBoard.Visibility = Visibility.Visible;


                this.But_YES.Content = "OK";
                this.But_NO.Content = "Cancel";


                this.But_YES.Click += Button_Pwd_Click;
                this.But_NO.Click += Button_Pwd_Click;
                this.But_OK.Click += Button_Pwd_Click;


                this.OPwd.Visibility = Visibility.Visible;
                this.OPwd_Desp.Visibility = Visibility.Visible;

            }

        }
        /// <summary>
        /// Set_UI(0) runs before the switch, so this constructor always uses the message board. A
        /// Sel outside 1–6 leaves the grids as the XAML sets them and Check_Value at 0.
        /// </summary>
        public Msg(string Msg_Text,int Sel,string Check_Msg,bool Flow_Flag,string But1_text="",string But2_text="")
        {     

            InitializeComponent();
            Set_UI(0);


            // Right-to-left applies to both the message text and the checkbox label.
            if (Flow_Flag)
            {
                this.Status_txt.FlowDirection = FlowDirection.RightToLeft;
                this.check_show.FlowDirection = FlowDirection.RightToLeft;
            }

            this.Status_txt.Text = Msg_Text;
            this.check_show.Content = Check_Msg;

            switch (Sel)
            {
                case 1:

                    this.but1_grid.Visibility = Visibility.Visible;
                    this.but2_grid.Visibility = Visibility.Hidden;
                    this.but3_grid.Visibility = Visibility.Hidden;
                    this.check_show.Visibility = Visibility.Hidden;
                    Check_Value = 0;
                    break;
                case 2:

                    this.but1_grid.Visibility = Visibility.Hidden;
                    this.but2_grid.Visibility = Visibility.Visible;
                    this.but3_grid.Visibility = Visibility.Hidden;
                    this.check_show.Visibility = Visibility.Hidden;
                    Check_Value = 0;
                    break;
                // Cases 3 and 4 differ only in the code stored; both make Button_Click return the
                // checkbox state, whichever button is pressed.
                case 3:

                   this.but1_grid.Visibility = Visibility.Hidden;
                   this.but2_grid.Visibility = Visibility.Visible;
                   this.but3_grid.Visibility = Visibility.Hidden;
                   this.check_show.Visibility = Visibility.Visible;
                   Check_Value = 3;                
                break;
                case 4:

                   this.but1_grid.Visibility = Visibility.Hidden;
                   this.but2_grid.Visibility = Visibility.Visible;
                   this.but3_grid.Visibility = Visibility.Hidden;
                   this.check_show.Visibility = Visibility.Visible;
                   Check_Value = 4;                
                break;
                // An empty But1_text or But2_text keeps the label from the XAML; clicks in this
                // layout save the checkbox under "adv_msg".
                case 5:
                    this.but1_grid.Visibility = Visibility.Hidden;
                    this.but2_grid.Visibility = Visibility.Hidden;
                    
                    this.but3_grid.Visibility = Visibility.Visible;                    
                    this.check_show.Visibility = Visibility.Visible;
                    
                    if (But1_text.Length != 0)
                    {
                        this.But_Download.Content = But1_text;
                    }
                    if (But2_text.Length != 0)
                    {
                        this.But_Cancel.Content = But2_text;
                    }                    
                    Check_Value = 5;
                break;

                // Same layout as case 5, but clicks save the checkbox under "cus_msg".
                case 6:
                    this.but1_grid.Visibility = Visibility.Hidden;
                    this.but2_grid.Visibility = Visibility.Hidden;

                    this.but3_grid.Visibility = Visibility.Visible;
                    this.check_show.Visibility = Visibility.Visible;

                    if (But1_text.Length != 0)
                    {
                        this.But_Download.Content = But1_text;
                    }
                    if (But2_text.Length != 0)
                    {
                        this.But_Cancel.Content = But2_text;
                    }
                    Check_Value = 6;
                break;
            }
        }
        

        /// <summary>
        /// Unlike the first constructor, this one calls Set_UI inside each case, after the text is
        /// set. A Sel outside 1–6 never reaches Set_UI, so no theme is applied and no Click
        /// handlers are attached. A non-null Ext_Text must hold at least six strings, or indexing
        /// throws IndexOutOfRangeException.
        /// </summary>
        public Msg(string Msg_Text, int Sel, bool Flow_Flag, string[] Ext_Text = null)
        {
            InitializeComponent();
            if (Flow_Flag)
            {
                this.Status_txt.FlowDirection = FlowDirection.RightToLeft;
            }
            switch (Sel)
            {
                case 1:
                    this.Status_txt.Text = Msg_Text;
                    this.but1_grid.Visibility = Visibility.Visible;
                    this.but2_grid.Visibility = Visibility.Hidden;
                    this.but3_grid.Visibility = Visibility.Hidden;
                    this.check_show.Visibility = Visibility.Hidden;
                    Check_Value = 0;
                    Set_UI(0);
                    break;
                case 2:
                    this.Status_txt.Text = Msg_Text;
                    this.but1_grid.Visibility = Visibility.Hidden;
                    this.but2_grid.Visibility = Visibility.Visible;
                    this.but3_grid.Visibility = Visibility.Hidden;
                    this.check_show.Visibility = Visibility.Hidden;
                    Check_Value = 0;
                    Set_UI(0);
                    break;
                case 3:
                    this.Status_txt.Text = Msg_Text;
                    this.but1_grid.Visibility = Visibility.Hidden;
                    this.but2_grid.Visibility = Visibility.Visible;
                    this.but3_grid.Visibility = Visibility.Hidden;
                    this.check_show.Visibility = Visibility.Visible;
                    Check_Value = 3;
                    Set_UI(0);
                    break;
                case 4:
                    this.Status_txt.Text = Msg_Text;
                    this.but1_grid.Visibility = Visibility.Hidden;
                    this.but2_grid.Visibility = Visibility.Visible;
                    this.but3_grid.Visibility = Visibility.Hidden;
                    this.check_show.Visibility = Visibility.Visible;
                    Check_Value = 4;
                    Set_UI(0);
                    break;
                case 5:
                      // Ext_Text order: old password, password, confirm password, BIOS-off, start,
                      // and update-check captions; null keeps the XAML captions.
                      if (Ext_Text != null)
                      {
                            this.OPwd_Desp.Text = Ext_Text[0];
                            this.Pwd_Desp.Text = Ext_Text[1];
                            this.CPwd_Desp.Text = Ext_Text[2];
                            this.BIOS_OFF_Desp.Text = Ext_Text[3];
                            this.Start_Desp.Text = Ext_Text[4];
                            this.CheckUpdate_Desp.Text = Ext_Text[5];
                      }
                        this.Pwd_Title_Desp.Text = Msg_Text;
                        this.but1_grid.Visibility = Visibility.Visible;
                        this.but2_grid.Visibility = Visibility.Hidden;
                        this.but3_grid.Visibility = Visibility.Hidden;
                        this.check_show.Visibility = Visibility.Hidden;
                        // Check_Value stays 0 here, but it plays no part, because Set_UI(1) routes
                        // the buttons to Button_Pwd_Click.
                        Check_Value = 0;
                        Set_UI(1);

                break;
                case 6:
                    if (Ext_Text != null)
                    {
                        this.OPwd_Desp.Text = Ext_Text[0];
                        this.Pwd_Desp.Text = Ext_Text[1];
                        this.CPwd_Desp.Text = Ext_Text[2];
                        this.BIOS_OFF_Desp.Text = Ext_Text[3];
                        this.Start_Desp.Text = Ext_Text[4];
                        this.CheckUpdate_Desp.Text = Ext_Text[5];
                    }
                    this.Pwd_Title_Desp.Text = Msg_Text;
                    this.but1_grid.Visibility = Visibility.Visible;
                    this.but2_grid.Visibility = Visibility.Hidden;
                    this.but3_grid.Visibility = Visibility.Hidden;
                    this.check_show.Visibility = Visibility.Hidden;


                    Check_Value = 0;

                    // Set_UI(2) differs from case 5 only in showing the old-password field and its
                    // caption.
                    Set_UI(2);


                    break;

            }


        }
        /// <summary>
        /// Rebuilds all three combos from scratch, so it can be called again after the index fields
        /// change. An index is applied only when it is below the item count: a start index of 2
        /// with two items leaves the combo unselected. A start or update index of -1 passes the
        /// check and clears the selection.
        /// </summary>
        public void ini_Comb()
        {
            // -1 is a marker value: the combo gets only "Off", is disabled, and no selection is
            // set.
            if (BIOS_OFF_Check_Index == -1)
            {                
                BIOS_OFF_Comb.Items.Clear();
                BIOS_OFF_Comb.Items.Add("Off");
                BIOS_OFF_Comb.IsEnabled = false;
            }
            else
            {
                BIOS_OFF_Comb.Items.Clear();
                BIOS_OFF_Comb.Items.Add("Off");
                BIOS_OFF_Comb.Items.Add("On");                
                if (BIOS_OFF_Check_Index < BIOS_OFF_Comb.Items.Count)
                {
                    BIOS_OFF_Comb.SelectedIndex = BIOS_OFF_Check_Index;
                }
            }          
            Start_Comb.Items.Clear();
            Start_Comb.Items.Add("Yes");
            Start_Comb.Items.Add("No");            
            if (Start_Check_Index < Start_Comb.Items.Count)
            {
                Start_Comb.SelectedIndex = Start_Check_Index;
            }

            update_Comb.Items.Clear();
            update_Comb.Items.Add("Turn off");
            update_Comb.Items.Add("While windows boot");
            if (update_Check_Index < update_Comb.Items.Count)
            {
                update_Comb.SelectedIndex = update_Check_Index;
            }
        }
        /// <summary>
        /// Only a button whose Uid is "1" gives true; any other button gives false. Setting
        /// DialogResult closes a window shown with ShowDialog.
        /// </summary>
        private void Button_Pwd_Click(object sender, RoutedEventArgs e)
        {
            Boolean Ch_flag = false;
            if (((Button)sender).Uid.CompareTo("1") == 0)
            {
                Ch_flag = true;                
            }
            this.DialogResult = Ch_flag;
        }
        /// <summary>
        /// Check_Value decides how a click becomes the dialog result. 0 maps the "1" button to
        /// true, 5 and 6 first save the checkbox to the registry, and any other value returns the
        /// checkbox state.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            switch (Check_Value)
            {
                case 0:
                    if (btn.Uid.CompareTo("1") == 0)
                    {
                        this.DialogResult = true;
                    }
                    else
                    {
                        this.DialogResult = false;
                    }
                    break;
                // The checkbox is saved before DialogResult is set, because setting DialogResult
                // closes the window.
                case 5:
                    Set_check_Show("adv_msg");
                    if (btn.Uid.CompareTo("1") == 0)
                    {
                        this.DialogResult = true;
                    }
                    else
                    {
                        this.DialogResult = false;
                    }
                    break;
                case 6:
                    Set_check_Show("cus_msg");
                    if (btn.Uid.CompareTo("1") == 0)
                    {
                        this.DialogResult = true;
                    }
                    else
                    {
                        this.DialogResult = false;
                    }
                    break;
                // Which button was pressed does not matter here; the result is the checkbox state,
                // also kept in Is_noshow.
                default:
                    Is_noshow = (Boolean)this.check_show.IsChecked;
                    this.DialogResult = Is_noshow;
                    break;
            }
        }
        /// <summary>
        /// Uses the 32-bit registry view of HKEY_LOCAL_MACHINE and stores the checkbox state as a
        /// DWORD under Key_name. When the subkey does not exist, OpenSubKey returns null and
        /// nothing is written. Opening with full control needs write rights on that key.
        /// </summary>
        private void Set_check_Show(String Key_name)
        {
            RegistryView rv1 = RegistryView.Registry32;
            RegistryKey myKey3 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, rv1);
            myKey3 = myKey3.OpenSubKey("SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\RGBFusion", RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
            if (myKey3 != null)
            {
                myKey3.SetValue(Key_name, this.check_show.IsChecked, RegistryValueKind.DWord);
                myKey3.Close();
            }

        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Pressing the left button anywhere this event is raised starts a window drag.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void check_show_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void check_show_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Keeps the public index in step with the combo, so the caller can read it after the
        /// dialog closes; -1 means no selection.
        /// </summary>
        private void BIOS_OFF_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BIOS_OFF_Check_Index = BIOS_OFF_Comb.SelectedIndex;
        }

        /// <summary>
        /// Same role as the BIOS-off handler, for the update combo.
        /// </summary>
        private void update_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            update_Check_Index = update_Comb.SelectedIndex;
        }

        /// <summary>
        /// Same role for the start combo.
        /// </summary>
        private void Start_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Start_Check_Index = Start_Comb.SelectedIndex;
        }
    }
}
