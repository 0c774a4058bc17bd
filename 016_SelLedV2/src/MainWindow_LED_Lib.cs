/*
 * Event handlers for the main window's LED array controls. Buttons carry their index in Uid, which
 * is parsed and passed on to the color, selection or pattern setters. Parse failures do nothing.
 * The exit handler asks for confirmation, resets settings, then kills processes by name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace SelLedV2
{
    public partial class MainWindow : Window
    {
        private void Array_Color_Click(object sender, RoutedEventArgs e)
        {
            int index;
            var button =(System.Windows.Controls.Primitives.ToggleButton ) sender;
            // A Uid that is not an integer leaves the color unchanged.
            if (Int32.TryParse(button.Uid, out index)) { Set_Array_Color_Button(index); }
        }

        private void Array_Sel_Mouse_Leave(object sender, MouseEventArgs e)
        {
        }

        private void Array_Sel_Mouse_Click(object sender, RoutedEventArgs e)
        {
            int index = 0;
            var button =(Button ) sender;
            if (Int32.TryParse(button.Uid, out index)) { Set_Array_But(index); }
        }
     
   

        private void Array_Pattern_but_Click(object sender, RoutedEventArgs e)
        {
            int index = 0 ;

            var button = (Button)sender;
            Display_Msg(1);
            if (Int32.TryParse(button.Uid, out index))
            {

                // The index picks a pattern, and 4 and 5 pick differently when the current picture
                // is 7. For example, 4 gives pattern 4 when it is 7 and pattern 1 otherwise.
                switch (index)
                {
                    case 4:

                        if (Led_Fun.LED_array_Obj.Current_Array_Pic == 7) Set_Array_Pic_Pattern(4);
                        else Set_Array_Pic_Pattern(1);
                        break;
                    case 5:
                        if (Led_Fun.LED_array_Obj.Current_Array_Pic == 7) Set_Array_Pic_Pattern(5);
                        else Set_Array_Pic_Pattern(2);
                        break;
                    case 2:
                        Set_Array_Pic_Pattern(3);
                        break;

                }
                // Runs for any parsed index, even one with no case, so the current mode is
                // reapplied without a pattern change.
                Led_Fun.Array_mode_Apply();
            }
        }

        private void Real_Exit(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            if (CalbeVex.CommUI.Message_Box("Close RGB Fusion", 2, this, Lang_Obj.Get_Lang_Resource("check_msg"), Lang_Obj.Right_To_Left, "", ""))
            {
                // Settings are reset before the kill loop, because the loop may end this process.
                Led_Fun.Reboot_Setting(false, true);


                System.Diagnostics.Process[] applications =
                       System.Diagnostics.Process.GetProcessesByName("SelLedV2");

                // Every process with this name is killed, not only the current one.
                foreach (System.Diagnostics.Process app in applications)
                {
                    app.Kill();
                }

            }

        }

        private void window_Closed(object sender, EventArgs e)
        {
           

        }

        private void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void Sp_Slider_LostMouseCapture(object sender, MouseEventArgs e)
        {
            int speed = 5;
            // Value is a double, so only whole values like 3.0, shown as "3", parse. A value like
            // 3.5 fails, and the speed is left unchanged.
            if (Int32.TryParse(((Slider)sender).Value.ToString(),out speed))
                On_Sel_Speed(speed);
        }
    }

}
