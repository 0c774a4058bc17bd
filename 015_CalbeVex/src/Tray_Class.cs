/*
 * Shows a system tray icon and reports clicks to the owner through one event, passing 1 for a left
 * click and 0 for the Exit menu item. Any other mouse button opens a WPF context menu holding only
 * that Exit item. Both reported clicks hide the icon, and the icon starts hidden until
 * Show_Try(true) is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows;

 
namespace CalbeVex
{
    public   class Tray_Class
    {
        //托盘图标类
        public delegate void TrayClick_delegate(object Sender, int But_Sel);
        private NotifyIcon notifyIcon;
        private System.Windows.Controls.ContextMenu NotifyIconMenu;
        private System.Windows.Controls.MenuItem MItem;

        /// <summary>
        /// The second argument is the click code: 0 for Exit and 1 for a left click.
        /// </summary>
        public event TrayClick_delegate ButClick_Fun;
        public Tray_Class(Icon Show_Icon,string Tip_string)
        {
            notifyIcon = new NotifyIcon();
            notifyIcon.MouseClick += notifyIcon_MouseClick;
            notifyIcon.Icon = Show_Icon;
            notifyIcon.Text = Tip_string;
            //文本右键菜单
            NotifyIconMenu = new System.Windows.Controls.ContextMenu();
            MItem = new System.Windows.Controls.MenuItem();
 
            MItem.Click += MItem_Click;
            MItem.Header = "Exit";
            MItem.Name = "mexit";
            
            NotifyIconMenu.Items.Add(MItem);
        }


        private void notifyIcon_BalloonTipClosed(object sender, EventArgs e)
        {
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
        }

        /// <summary>
        /// 右键菜单点击事件
        /// </summary>
        private void MItem_Click(object sender, RoutedEventArgs e)
        {
            notifyIcon.Visible = false;
            // The icon is hidden before this check, so it disappears even when no handler is
            // attached.
            if (ButClick_Fun != null)
            {
                notifyIcon.Visible = false;
                ButClick_Fun(sender, 0);
            }
        }

        /// <summary>
        /// 鼠标左键单击事件
        /// </summary>
        private void notifyIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (ButClick_Fun != null)
                {
                    notifyIcon.Visible = false;
                    ButClick_Fun(sender, 1);
                }
               
            }
            else
            {
                // Right and middle clicks land here, and the WPF menu is opened directly because
                // it is not attached to the NotifyIcon.
                NotifyIconMenu.IsOpen = true;
            }

        }

 
 

 
        /// <summary>
        /// 显示托盘
        /// </summary>
        public void Show_Try(bool Visible)
        {
            // Call this with true once after construction, since a new NotifyIcon is not visible.
            notifyIcon.Visible = Visible;
        }

 

    }
}
