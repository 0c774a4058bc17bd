/*
 * Turns slider, button and game-feed input into LED state for the RGB_UI control, and restores
 * that state across suspend and resume. Start_Device_Ani builds a new Ani_Pattern_Class from the
 * chosen pattern, the current easy colour and a timing-table row picked by Led_Fun.Speed, then
 * gives it to Ani_Obj. Slider releases are routed by Uid to the speed or brightness setter. Each
 * setter writes into the selected area, the selected device's advanced pattern, the easy-mode
 * settings or the LED array, according to Led_Fun.Current_Mode. Game callbacks and status text run
 * inside delegates passed to Adapter.Invoke, and mWndProc reacts to suspend and resume messages.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Input;
using static CalbeVex.RGBAni;
using static CalbeVex.CommUI;
using System.Threading;
using Gamemode;

namespace CalbeVex
{
    public partial class RGB_UI : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Replaces Anipattern with a fresh object on every call, so no timing or colour carries
        /// over from the previous pattern. Led_Fun.Speed is used directly as a row index into each
        /// timing table, so it must lie within the table's rows. A Sel that matches no case stops
        /// the animation instead.
        /// </summary>
        void Start_Device_Ani(int Sel)
        {

            Anipattern = new Ani_Pattern_Class();
            switch (Sel)
            {
                case (int)CommUI.UI_Pattern.pluse:
                    Anipattern.Mode = (int)CommUI.UI_Pattern.pluse;
                    Anipattern.From_Color = CommUI.Color_To_Int(Led_Fun.Current_Easy_Color);
                    Anipattern.To_Color = Dark_Color;
                    // The pulse fades from the current easy colour to Dark_Color over 30 steps,
                    // with both timing bases taken from the same speed row.
                    Anipattern.Steps = 30;
                    Anipattern.wtBase0 = Ani_Time_Table_Class.PluseTiming[Led_Fun.Speed, 0];
                    Anipattern.wtBase1 = Ani_Time_Table_Class.PluseTiming[Led_Fun.Speed, 1];

                    Ani_Obj.Start_Ani(Anipattern);

                    break;
                case (int)CommUI.UI_Pattern.color_cycle:

                    Anipattern.Mode = (int)CommUI.UI_Pattern.color_cycle;
                    // The cycle starts by fading from mColors[0] to mColors[1], leaving
                    // Color_index at 1, the index of To_Color, so mColors needs at least two
                    // entries.
                    Anipattern.Color_index = 0;
                    Anipattern.From_Color = CommUI.mColors[Anipattern.Color_index];
                    Anipattern.Color_index++;
                    Anipattern.To_Color = CommUI.mColors[Anipattern.Color_index];
                    Anipattern.Steps = 30;

                    Anipattern.wtBase0 = Ani_Time_Table_Class.CycleTiming[Led_Fun.Speed];

                    Ani_Obj.Start_Ani(Anipattern);

                    break;
                case (int)CommUI.UI_Pattern.flash:
                    Anipattern.Mode = (int)CommUI.UI_Pattern.flash;
                    Anipattern.From_Color = CommUI.Color_To_Int(Led_Fun.Current_Easy_Color);
                    Anipattern.To_Color = Dark_Color;
                    // A flash makes a single step between colour and Dark_Color and uses three
                    // timing bases.
                    Anipattern.Steps = 1;
                    Anipattern.wtBase0 = Ani_Time_Table_Class.FlashTiming[Led_Fun.Speed, 0];
                    Anipattern.wtBase1 = Ani_Time_Table_Class.FlashTiming[Led_Fun.Speed, 1];
                    Anipattern.wtBase2 = Ani_Time_Table_Class.FlashTiming[Led_Fun.Speed, 2];

                    Ani_Obj.Start_Ani(Anipattern);

                    break;
                case (int)CommUI.UI_Pattern.d_flash:
                    // The double flash is run as flash mode with Steps set to 2 and its own
                    // DFlashTiming row, so only the step count and timings set it apart from a
                    // single flash.
                    Anipattern.Mode = (int)CommUI.UI_Pattern.flash;
                    Anipattern.From_Color = CommUI.Color_To_Int(Led_Fun.Current_Easy_Color);
                    Anipattern.To_Color = Dark_Color;
                    Anipattern.Steps = 2;

                    Anipattern.wtBase0 = Ani_Time_Table_Class.DFlashTiming[Led_Fun.Speed, 0];
                    Anipattern.wtBase1 = Ani_Time_Table_Class.DFlashTiming[Led_Fun.Speed, 1];
                    Anipattern.wtBase2 = Ani_Time_Table_Class.DFlashTiming[Led_Fun.Speed, 2];
                    Ani_Obj.Start_Ani(Anipattern);
                    break;
                default:
                    Ani_Obj.Stop_Ani();
                    break;
            }
        }

        /// <summary>
        /// Runs when the left button is released on a slider. Uid "0" selects speed and "1"
        /// brightness. A non-numeric Uid or any other index is ignored, and the slider value is
        /// truncated to int, so for example 3.7 becomes 3.
        /// </summary>
        private void Slider_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Slider s = (Slider)sender;
            int index;
            if (Int32.TryParse(s.Uid, out index))
            {

                switch (index)
                {
                    case 0: On_Sel_Speed((int)s.Value); break;
                    case 1: On_Sel_Bri((int)s.Value); break;

                    default: break;

                }
            }
        }

        private void On_Sel_Speed(int Value)
        {
            // The flag is raised before the mode check, so it is set even when the current mode
            // matches no case below.
            Led_Fun.Set_Speed_Flag = true;
            switch (Led_Fun.Current_Mode)
            {
                case (int)Mode_enum.sel_adv:
                    // An Item_Number of 999 sends the value to the current area's pattern; any
                    // other number sends it to the selected device's own advanced pattern.
                    int item_num = Device_But_Array[Select_adv_devcie].Item_Number;

                    if (item_num == 999) //實際device 999
                    {

                        Area_info[Area_index_num].Pattern_info.Speed = Value;

                        // Every scene in But_Args gets the same speed, so the per-button scenes
                        // match the pattern-level value.
                        foreach (Color_Sceenes_class color_scenes in Area_info[Area_index_num].Pattern_info.But_Args)
                        {
                            color_scenes.Speed = Value;

                        }

                        // Only the area branch refreshes the area buttons.
                        Reset_Area_But(false);


                    }
                    else
                    {

                        Device_But_Array[Select_adv_devcie].Adv_Pattern.Speed = Value;

                        foreach (Color_Sceenes_class color_scenes in Device_But_Array[Select_adv_devcie].Adv_Pattern.But_Args)
                        {
                            color_scenes.Speed = Value;

                        }

                    }
                    // Only advanced mode marks settings as needing a save; easy and array modes
                    // apply the value at once instead.
                    Set_Need_Save(true);

                    break;
                case (int)Mode_enum.Easy_Mode:
                // The speed is stored, the pattern key is rebuilt, and then the speed is pushed to
                // the current device.

                    Led_Fun.Speed = Value;
                    CommUI.Set_Easy_Pattern_color_Key(Led_Fun);
                    // The Set_Ctrl value tells the device call that speed, not brightness, has
                    // changed.
                    Led_Fun.Set_Current_SP_Bri((int)Set_Ctrl.Speed);
                    break;
                // In array mode, speed goes to the LED array object, as brightness does.
                case (int)Mode_enum.Led_Array:
                    Led_Fun.LED_array_Obj.Array_Spd = Value;
                    Led_Fun.Array_mode_Apply();
                    break;
            }


        }
        /// <summary>
        /// Works the same way as On_Sel_Speed but writes Bri at every level, and it raises the
        /// brightness flag even when no mode matches.
        /// </summary>
        private void On_Sel_Bri(int Value)
        {
            Led_Fun.Set_Brightness_Flag = true;
            switch (Led_Fun.Current_Mode)
            {
                case (int)Mode_enum.sel_adv:
                    int item_num = Device_But_Array[Select_adv_devcie].Item_Number;

                    if (item_num == 999)     //把整個模式降到 array
                    {
                        Area_info[Area_index_num].Pattern_info.Bri = Value;

                        foreach (Color_Sceenes_class color_scenes in Area_info[Area_index_num].Pattern_info.But_Args)
                        {
                            color_scenes.Bri = Value;
                        }

                        Reset_Area_But(false);

                    }
                    else
                    {
                        Device_But_Array[Select_adv_devcie].Adv_Pattern.Bri = Value;
                        foreach (Color_Sceenes_class color_scenes in Device_But_Array[Select_adv_devcie].Adv_Pattern.But_Args)
                        {
                            color_scenes.Bri = Value;
                        }
                    }
                    Set_Need_Save(true);

                    break;
                case (int)Mode_enum.Easy_Mode:

                    Led_Fun.Brightness = Value;
                    CommUI.Set_Easy_Pattern_color_Key(Led_Fun);
                    // Set_Ctrl.Bri makes the device call push brightness.
                    Led_Fun.Set_Current_SP_Bri((int)Set_Ctrl.Bri);
                    break;
                case (int)Mode_enum.Led_Array:
                    Led_Fun.LED_array_Obj.Array_Bri = Value;
                    Led_Fun.Array_mode_Apply();
                    break;
            }
        }


        /// <summary>
        /// Uid 0 selects CS_GO and Uid 1 selects Project_C. The chosen game's button is disabled
        /// and the other is enabled, so only the unselected game can be clicked; any other Uid
        /// changes nothing.
        /// </summary>
        private void But_Game(object sender, RoutedEventArgs e)
        {
            Button s = (Button)sender;
            int index;
            if (Int32.TryParse(s.Uid, out index))
            {

                switch (index)
                {
                    case 0: Game_Obj.Game_Select = Game_GSI.Game_Sel.CS_GO;
                        but_cs.IsEnabled = false;
                        but_pcs.IsEnabled = true;
                        break;
                    case 1: Game_Obj.Game_Select = Game_GSI.Game_Sel.Project_C;
                        but_cs.IsEnabled = true;
                        but_pcs.IsEnabled = false;
                        break;
                    default: break;
                }
            }
        }
        #region GSI FUN

        void CallBack_PCS_Fun(int Sel, int Bri, int Sp, byte R, byte G, byte B, byte dR, byte dG, byte dB)
        {
            // The anonymous delegate captures all nine arguments, so no state object is needed and
            // null is passed.
            Adapter.Invoke(new SendOrPostCallback(delegate
            {
                Led_Fun.Set_PCS_Effect(Sel, Bri, Sp, R, G, B, dR, dG, dB);
            }), null);
        }
        void CallBack_CSGO_Fun(int Sel, int Bri, int Sp, byte R, byte G, byte B)
        {
            // Like the PCS callback but with no second colour.
            Adapter.Invoke(new SendOrPostCallback(delegate
            {
                Led_Fun.Set_CS_Effect(Sel, Bri, Sp, R, G, B);
            }), null);
        }

        /// <summary>
        /// Adds a game prefix to the status text. CS_GO gets "CS GO:" and Project_C gets "PROJECT
        /// CARS" with no separator; any other value leaves the text unchanged. For example, "Ready"
        /// from CS_GO is shown as "CS GO:Ready\n".
        /// </summary>
        void CallBack_Game_status_Fun(Game_GSI.Game_Sel Game_Sel, string Game_string)
        {
            Adapter.Invoke(new SendOrPostCallback(delegate
            {
                switch (Game_Sel)
                {
                    case Game_GSI.Game_Sel.CS_GO:

                        Game_string = "CS GO:" + Game_string;
                        break;

                    case Game_GSI.Game_Sel.Project_C:

                        Game_string = "PROJECT CARS" + Game_string;
                        break;
                }

                // Each call replaces the text box contents rather than appending to them.
                Game_str.Text = Game_string + "\n";

            }), null);
        }
        #endregion
        #region Resume_Fun
        /// <summary>
        /// A public pass-through, so code outside this control can ask Led_Fun to reapply its
        /// reboot settings.
        /// </summary>
        public void mReboot_Setting()
        {
            Led_Fun.Reboot_Setting();
        }
        /// <summary>
        /// Has the parameter shape of an HwndSource hook. It always returns IntPtr.Zero and never
        /// sets handled, so every message still reaches the rest of the window's processing. Any
        /// exception is shown in a message box and not rethrown.
        /// </summary>
        public IntPtr mWndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_CUSTOMERUSB = 0x9999;
            const int WM_READY_S3 = 0x0218;
            const int PBT_APMSUSPEND = 0x0004;
            const int PBT_APMRESUMEAUTOMATIC = 0x0012;
            try
            {
                switch (msg)
                {

                    case WM_READY_S3:

                        switch (wParam.ToInt32())
                        {
                            case PBT_APMSUSPEND:

                                // LEDs are turned off on suspend only when BIOS_OFF_Check is 0;
                                // with any other value they are left as they are.
                                if (Led_Fun.Config_Obj.BIOS_OFF_Check == 0)
                                {
                                    Led_Fun.Off_LED();
                                }

                                break;

                            case PBT_APMRESUMEAUTOMATIC:

                                // Blocks the thread handling this message for five seconds before
                                // Resume_S3 runs, and nothing else is processed on that thread
                                // meanwhile.
                                Thread.Sleep(5000);
                                Led_Fun.Resume_S3();
                                // Switch_Mode reapplies the current mode using the first device's
                                // name, or a fixed name when no device buttons exist.
                                if (Device_But_Array.Count > 0)
                                {
                                    Switch_Mode(Led_Fun.Current_Mode, Device_But_Array[0].Device_name);
                                }
                                else
                                {
                                    Switch_Mode(Led_Fun.Current_Mode, "RGB FUSION");
                                }
                                break;
                        }
                        break;



                    // Matched only so that it falls through with no action, like any unlisted
                    // message.
                    case WM_CUSTOMERUSB:

                        break;

                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return IntPtr.Zero;
            #endregion
        }
    }
}
