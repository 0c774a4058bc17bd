/*
 * Routes MainWindow clicks, the exit request and the speed slider to the LED helper methods. Each
 * button keeps an integer in its Uid, which is parsed and passed on. The pattern handler picks a
 * pattern from that index and the current array picture, then applies it through Led_Fun. Exit
 * asks for confirmation, calls Reboot_Setting(false), then kills every process named SelLedV2.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Net.Sockets;
using System.Diagnostics;

using System.Management;

namespace SelLedV2
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		private void Array_Color_Click(object sender, RoutedEventArgs e)
		{
			int Index;
			System.Windows.Controls.Primitives.ToggleButton button = (System.Windows.Controls.Primitives.ToggleButton)sender;
			// If the Uid is not an integer, the click does nothing.
			if(Int32.TryParse(button.Uid, out Index))
			{
				Set_Array_Color_Button(Index);
			}
		}

		#region RGB_array correction
        private void Array_Sel_Mouse_Leave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
		private void Array_Sel_Mouse_Click(object sender, RoutedEventArgs e)
		{
			int Index = 0;
			System.Windows.Controls.Button button = (System.Windows.Controls.Button)sender;            
			if(Int32.TryParse(button.Uid, out Index))
			{
				Set_Array_But(Index);
			}
		}

		private void Array_Pattern_but_Click(object sender, RoutedEventArgs e)
		{
			int Index = 0;
			
			System.Windows.Controls.Button button = (System.Windows.Controls.Button)sender;
			
			// This runs before the Uid is parsed, so the message shows even when no pattern is
			// set.
			Display_Msg(1);
			if(Int32.TryParse(button.Uid, out Index))
			{
				// Uid 4 gives pattern 4 when Current_Array_Pic is 7, otherwise 1. Uid 5 gives 5 or
				// 2 in the same way, and Uid 2 gives 3. Any other index sets no pattern, but
				// Array_mode_Apply still runs.
				switch(Index)
				{
                    case 4:
                        if (Led_Fun.LED_array_Obj.Current_Array_Pic == 7)
                        {
                            Set_Array_Pic_Pattern(4);
                        }
                        else
                        {
                            Set_Array_Pic_Pattern(1);
                        }
                        break;
                    case 5:
                        if (Led_Fun.LED_array_Obj.Current_Array_Pic == 7)
                        {
                            Set_Array_Pic_Pattern(5);
                        }
                        else
                        {
                            Set_Array_Pic_Pattern(2);
                        }
                        break;
                    case 2:
                        Set_Array_Pic_Pattern(3);
                        break;
                    
				}
                Led_Fun.Array_mode_Apply();
			}
		}
        #endregion

		#region Windows Control

		private void Real_Exit(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
            if (CalbeVex.CommUI.Message_Box("Close RGB Fusion", 2, this, Lang_Obj.Get_Lang_Resource("check_msg"), Lang_Obj.Right_To_Left))
            {
                Led_Fun.Reboot_Setting(false);
                // The current process also has this name and is killed in the loop, so
                // Reboot_Setting has to come first.
                System.Diagnostics.Process[] Process_ist = System.Diagnostics.Process.GetProcessesByName("SelLedV2");
                foreach (System.Diagnostics.Process kill_process in Process_ist)
                {
                    kill_process.Kill();
                }
            }
		}

        private void window_Closed(object sender, EventArgs e)
        {
        }

        private void window_Closing(object sender, CancelEventArgs e)
        {
        }

        #endregion

        #region UI event
        private void Sp_Slider_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            int data = 5;
            System.Windows.Controls.Slider slider = (System.Windows.Controls.Slider)sender;
            // Value is a double, so a fractional value such as 3.5 becomes "3.5". That text fails
            // Int32.TryParse, so the speed is sent only when the slider rests on a whole number.
            if (Int32.TryParse(slider.Value.ToString(), out data))
            {
                On_Sel_Speed(data);
            }
        }

        #endregion
	}
}
