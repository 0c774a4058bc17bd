/*
 * Runs a WPF dialog window that either shows a message with one or two buttons and an optional
 * checkbox, or switches to a second board with OK/Cancel buttons and extra fields. A constructor
 * picks the layout from its Sel argument, sets which button grid and checkbox are visible, and
 * calls Set_UI to pick the board and attach the matching click handler. The clicked button's Uid,
 * or the checkbox state when Check_Value is nonzero, becomes DialogResult, which ends ShowDialog.
 * For the two combo boxes, the caller sets the two index fields and calls ini_Comb; the selection
 * handlers copy each change back into those fields for reading afterwards.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelLed
{
    /// <summary>
    /// Interaction logic for msg.xaml
    /// </summary>
    public partial class Msg : Window
    {
        /// <summary>
        /// Filled from the checkbox only when Button_Click runs with a nonzero Check_Value, and
        /// returned as the DialogResult too.
        /// </summary>
        public Boolean Is_noshow;
        /// <summary>
        /// Stays 0 unless a constructor sets it to 3, 4, 5 or 6 from Sel; any nonzero value makes
        /// Button_Click return the checkbox state instead of which button was pressed.
        /// </summary>
        public Int32  Check_Value;
        public Int32 Dlg_Relult_Value;
        /// <summary>
        /// -1 makes ini_Comb leave its combo empty and disabled; otherwise 0 selects "Off" and 1
        /// selects "On".
        /// </summary>
        public Int32 BIOS_OFF_Check_Index;
        public Int32 Dlight_Check_Index;

        /// <summary>
        /// Mode 0 shows MessageBoard and routes all three buttons to Button_Click; any other value
        /// shows PasswordBoard, relabels two buttons and routes them to Button_Pwd_Click. Each call
        /// adds handlers with +=, so a second call would make every click run its handler again.
        /// </summary>
        private void Set_UI(Int32 Sel)
        {
            if (Sel == 0)
            {
                this.MessageBoard.Visibility = System.Windows.Visibility.Visible;
                this.PasswordBoard.Visibility = System.Windows.Visibility.Hidden;

                But_YES.Click += new RoutedEventHandler(Button_Click);
                But_NO.Click += new RoutedEventHandler(Button_Click);
                But_OK.Click += new RoutedEventHandler(Button_Click);
            }
            else if(Sel == 1)
            {
                this.MessageBoard.Visibility = System.Windows.Visibility.Hidden;
                this.PasswordBoard.Visibility = System.Windows.Visibility.Visible;

                But_YES.Content = "OK";
                But_NO.Content = "Cancel";

                But_YES.Click += new RoutedEventHandler(Button_Pwd_Click);
                But_NO.Click += new RoutedEventHandler(Button_Pwd_Click);
                But_OK.Click += new RoutedEventHandler(Button_Pwd_Click);

                // Collapsed, unlike Hidden, also frees the space these elements would take in the
                // layout; mode 2 differs from mode 1 only in showing them.
                OPwd.Visibility = System.Windows.Visibility.Collapsed;
                OPwd_Desp.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.MessageBoard.Visibility = System.Windows.Visibility.Hidden;
                this.PasswordBoard.Visibility = System.Windows.Visibility.Visible;

                But_YES.Content = "OK";
                But_NO.Content = "Cancel";

                But_YES.Click += new RoutedEventHandler(Button_Pwd_Click);
                But_NO.Click += new RoutedEventHandler(Button_Pwd_Click);
                But_OK.Click += new RoutedEventHandler(Button_Pwd_Click);

                OPwd.Visibility = System.Windows.Visibility.Visible;
                OPwd_Desp.Visibility = System.Windows.Visibility.Visible;

            }
        }

        /// <summary>
        /// Sel 1 shows the one-button grid, 2 the two-button grid, and 3 or 4 the two-button grid
        /// plus the checkbox labelled with Check_Msg; any other value leaves the XAML visibility
        /// unchanged. Flow_Flag lays out the text and checkbox right to left.
        /// </summary>
        public Msg(String Msg_Text, Int32 Sel, String Check_Msg, Boolean Flow_Flag)
        {
            InitializeComponent();
            // Runs before the switch, so this constructor always uses the message board, whatever
            // Sel is.
            Set_UI(0);
            if (Flow_Flag)
            {
                Status_txt.FlowDirection = FlowDirection.RightToLeft;
                check_show.FlowDirection = FlowDirection.RightToLeft;
            }
            // Add any constructor code after InitializeComponent call
            Status_txt.Text=Msg_Text;
            check_show.Content = Check_Msg;
            switch(Sel)
            {
                case 1:
                    but1_grid.Visibility = System.Windows.Visibility.Visible;
                    but2_grid.Visibility = System.Windows.Visibility.Hidden;
                    check_show.Visibility = System.Windows.Visibility.Hidden;
                    break;

                case 2:
                    but1_grid.Visibility = System.Windows.Visibility.Hidden;
                    but2_grid.Visibility = System.Windows.Visibility.Visible;
                    check_show.Visibility = System.Windows.Visibility.Hidden;
                    break;

                case 3:
                    but1_grid.Visibility = System.Windows.Visibility.Hidden;
                    but2_grid.Visibility = System.Windows.Visibility.Visible;
                    check_show.Visibility = System.Windows.Visibility.Visible;
                    Check_Value = 3;
                    break;
                case 4:
                    but1_grid.Visibility = System.Windows.Visibility.Hidden;
                    but2_grid.Visibility = System.Windows.Visibility.Visible;
                    check_show.Visibility = System.Windows.Visibility.Visible;
                    Check_Value = 4;
                    break;
            }
        }

        /// <summary>
        /// Same layouts as the other constructor for Sel 1 to 4, without a checkbox label, plus Sel
        /// 5 and 6 for the password board; there Msg_Text goes to Pwd_Title_Desp rather than
        /// Status_txt. Flow_Flag only flips the message text here.
        /// </summary>
        public Msg(String Msg_Text, Int32 Sel, Boolean Flow_Flag)
        {
            InitializeComponent();
            if (Flow_Flag)
            {
                Status_txt.FlowDirection = FlowDirection.RightToLeft;
            }

            // Add any constructor code after InitializeComponent call
            switch (Sel)
            {
                case 1:
                    Status_txt.Text = Msg_Text;
                    but1_grid.Visibility = System.Windows.Visibility.Visible;
                    but2_grid.Visibility = System.Windows.Visibility.Hidden;
                    check_show.Visibility = System.Windows.Visibility.Hidden;
                    Set_UI(0);
                    break;

                case 2:
                    Status_txt.Text = Msg_Text;
                    but1_grid.Visibility = System.Windows.Visibility.Hidden;
                    but2_grid.Visibility = System.Windows.Visibility.Visible;
                    check_show.Visibility = System.Windows.Visibility.Hidden;
                    Set_UI(0);
                    break;

                case 3:
                    Status_txt.Text = Msg_Text;
                    but1_grid.Visibility = System.Windows.Visibility.Hidden;
                    but2_grid.Visibility = System.Windows.Visibility.Visible;
                    check_show.Visibility = System.Windows.Visibility.Visible;
                    Check_Value = 3;
                    Set_UI(0);
                    break;
                case 4:
                    Status_txt.Text = Msg_Text;
                    but1_grid.Visibility = System.Windows.Visibility.Hidden;
                    but2_grid.Visibility = System.Windows.Visibility.Visible;
                    check_show.Visibility = System.Windows.Visibility.Visible;
                    Check_Value = 4;
                    Set_UI(0);
                    break;

                // Check_Value 5 or 6 does not change the result, because Button_Pwd_Click looks
                // only at the button's Uid.
                case 5:
                    Pwd_Title_Desp.Text = Msg_Text;
                    but1_grid.Visibility = System.Windows.Visibility.Visible;
                    but2_grid.Visibility = System.Windows.Visibility.Hidden;

                    check_show.Visibility = System.Windows.Visibility.Hidden;
                    Check_Value = 5;
                    Set_UI(1);
                    break;
                case 6:
                    Pwd_Title_Desp.Text = Msg_Text;
                    but1_grid.Visibility = System.Windows.Visibility.Visible;
                    but2_grid.Visibility = System.Windows.Visibility.Hidden;
                    check_show.Visibility = System.Windows.Visibility.Hidden;
                    Check_Value = 6;
                    Set_UI(2);
                    break;
            }
        }
        /// <summary>
        /// Both indexes must be set before this call. Clearing first means a second call does not
        /// duplicate the items.
        /// </summary>
        public void ini_Comb()
        {
            if (BIOS_OFF_Check_Index == -1)
            {
                BIOS_OFF_Comb.Items.Clear();
                BIOS_OFF_Comb.IsEnabled = false;
            }
            else
            {
                BIOS_OFF_Comb.Items.Clear();
                BIOS_OFF_Comb.Items.Add("Off");
                BIOS_OFF_Comb.Items.Add("On");
                // The bound check skips out-of-range indexes: with 2 items, index 1 selects "On",
                // while 2 leaves nothing selected.
                if (BIOS_OFF_Check_Index < BIOS_OFF_Comb.Items.Count)
                {
                    BIOS_OFF_Comb.SelectedIndex = BIOS_OFF_Check_Index;
                }
            }
            Dlight_Comb.Items.Clear();
            Dlight_Comb.Items.Add("Enabled");
            Dlight_Comb.Items.Add("Disabled");
            // Unlike the BIOS combo there is no -1 case; -1 passes this check and simply leaves no
            // item selected.
            if (Dlight_Check_Index < Dlight_Comb.Items.Count)
            {
                Dlight_Comb.SelectedIndex = Dlight_Check_Index;
            }
        }
        private void Button_Pwd_Click(object sender, RoutedEventArgs e)
        {
            Boolean Ret = false;
            // A Uid of "1" marks the affirmative button; any other Uid gives false.
            Button But_Sel = (Button)sender;
            if(But_Sel.Uid.CompareTo("1")==0)
            {
                 Ret = true;
            }
            else
            {
                Ret = false;
            }
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return this value.
            DialogResult = Ret;
         }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button But_Sel = (Button)sender;
            // With Check_Value 0 the result is simply which button was pressed.
            if (Check_Value == 0)
            {
                if (But_Sel.Uid.CompareTo("1") == 0)
                {
                    DialogResult = true;
                }
                else
                {
                    DialogResult = false;
                }
            }
            else
            {
                // For example, with Sel 3 and the box ticked, clicking either button returns true;
                // unticked, either returns false.
                Is_noshow = (Boolean)check_show.IsChecked;
                DialogResult = Is_noshow;

            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user move the window by dragging anywhere that raises this event; the left
            // button is down here, as DragMove requires.
            this.DragMove();
        }


        private void check_show_Checked(object sender, RoutedEventArgs e)
        {
           
        }

        private void check_show_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BIOS_OFF_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the field in step with the combo so the caller can read the choice after the
            // dialog closes; -1 means nothing is selected.
            BIOS_OFF_Check_Index = BIOS_OFF_Comb.SelectedIndex;
        }

        private void Dlight_Comb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same write-back for the second combo: 0 is "Enabled", 1 is "Disabled".
            Dlight_Check_Index = Dlight_Comb.SelectedIndex;
        }
    }
}
