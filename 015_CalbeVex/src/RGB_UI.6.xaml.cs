/*
 * Part of the RGB_UI control. It reacts to LED apply callbacks by recolouring or animating device
 * buttons, rearming Reset_Timer and showing a message. It also builds the colour wheel once, and
 * loads, edits and saves the eight custom colour swatches F_Color2_0 to F_Color2_7.
 * Custom_Color_index is shared state: it picks which swatch Set_Custom_Color writes and which
 * swatch edit mode highlights. Set_Custome_Color_From_Reg advances it after each colour it writes.
 * The VGA helper recolours the selected fan areas and returns their info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Drawing;
using System.Windows.Controls.Primitives;
using CalbeVex;
using LedLib2;
using UIEffect;
using HardwareHelperLib;
using static CalbeVex.CommUI;
using static CalbeVex.RGBAni;
using Gamemode;
using VGAUI;

namespace CalbeVex
{
    public partial class RGB_UI : UserControl
    {

        #region "Callback function"

        private void CallBack_Led_Fun_ApplyAdv_Success()
        {

            // All of the control updates run inside the delegate passed to Adapter.Invoke.
            Adapter.Invoke(
                delegate
                {
                    try
                    {
                        // The timer is stopped while buttons change. Both the normal path and the
                        // catch branch rearm it with a 10000 ms due time and period, so an
                        // exception never leaves it stopped.
                        Reset_Timer.Change(Timeout.Infinite, Timeout.Infinite);
                        // The F_Color_8 control is hidden first, and only pattern 2 shows it
                        // again.
                        if (F_Color_8.Visibility == Visibility.Visible) F_Color_8.Visibility = Visibility.Hidden;
                        // Button colours change only in mode 0. Every other mode goes straight to
                        // rearming the timer.
                        if (Led_Fun.Current_Mode == 0)
                        {
                            switch (Led_Fun.Current_Pattern)
                            {
                                case 0: { Ani_Obj.Stop_Ani(); Set_DeviceButton_Color(0); break; }
                                //單色循環
                                case 8: { Ani_Obj.Stop_Ani(); Set_DeviceButton_Color(1); break; }
                                //單色流動
                                case 10: { Ani_Obj.Stop_Ani(); Set_DeviceButton_Color(1); break; }
                                //單色閃爍 
                                case 2:
                                    {
                                        if (F_Color_8.Visibility != Visibility.Visible) F_Color_8.Visibility = Visibility.Visible;
                                        Ani_Obj.Stop_Ani();
                                        // The packed ARGB value of the easy colour picks the
                                        // button style: exactly 0xFF020202 gives style 3, and any
                                        // other colour gives style 0.
                                        if (CommUI.Color_To_Int(Led_Fun.Current_Easy_Color) == 0xFF020202)
                                        {
                                            Set_DeviceButton_Color(3); break;
                                        }
                                        else
                                        {
                                            Set_DeviceButton_Color(0); break;
                                        }
                                    }
                                // These four pattern numbers share one handling: stop the
                                // animation and apply button style 3.
                                case 5:
                                case 32:
                                case 36:
                                case 37:
                                    {
                                        //彩虹循環
                                        //彩虹閃爍 
                                        Ani_Obj.Stop_Ani();
                                        Set_DeviceButton_Color(3);
                                        break;
                                    }
                                // Any pattern without a case of its own starts a device animation
                                // chosen by that pattern number.
                                default: { Ani_Obj.Stop_Ani(); Start_Device_Ani(Led_Fun.Current_Pattern); break; }
                            }
                        }
                        Reset_Timer.Change(10000, 10000);
                        Display_Msg(0);
                    }
                    catch (Exception)
                    {
                        // Any exception is swallowed here, and the same rearm and message steps
                        // run as on success.
                        Reset_Timer.Change(10000, 10000);
                        Display_Msg(0);
                    }



                }, null);

        }
        /// <summary>
        /// After an easy-mode apply, the profile grid is shown and the audio info text is copied
        /// from Led_Fun.
        /// </summary>
        private void CallBack_Led_Fun_ApplyEZ_Success()
        {



            Adapter.Invoke(
                delegate
                {
                    Profile_Grid.Visibility = Visibility.Visible;
                    Audio_text.Text = Led_Fun.Audio_info_text;

                }, null);

        }
        private void CallBack_Led_Fun_Apply_ScanPeriphera_Scuuess()
        {

            Adapter.Invoke(
                delegate
                {
                    // After a peripheral scan, the whole UI is initialised again.
                    Ini_UI();

                }, null);


        }

        #endregion

        #region "Color Theme Function"

        private void Ini_Color_Wheel()
        {
            // The wheel is built only once. Later calls do nothing while Color_wheel_Obj is set,
            // so the current colour and swatches are not reloaded either.
            if (Color_wheel_Obj == null)
            {
                // The bitmap size comes from Get_Copy_Size using the DIP value, while the image
                // source is made at the control's own Width and Height.
                System.Drawing.Size Wheel_img_size = UI_Gdi.Get_Copy_Size(new System.Drawing.Size((int)Color_Wheel_image.Width, (int)Color_Wheel_image.Height), UI_Gdi.Get_DIP());
                Color_wheel_Obj = new WPF_Color_wheel(Wheel_img_size.Width, Wheel_img_size.Height);
                Color_Wheel_BMP = Color_wheel_Obj.Whelle_Bmp;
                Color_Wheel_image.Source = UI_Gdi.Bitmap_to_imagesource(Color_Wheel_BMP, (int)Color_Wheel_image.Width, (int)Color_Wheel_image.Height);
                // The current colour is selected and the swatches are filled only after the wheel
                // bitmap exists.
                Set_SEL_Color(Led_Fun.Current_Easy_Color, true);
                Set_Custome_Color_From_Reg();


            }


        }
        private void Set_Custom_Color_to_Edit_mode()
        {

            // Edit mode uses the edit cursor on the wheel and marks the swatch that will be
            // overwritten.
            Color_Wheel_image.Cursor = (Cursor)this.Resources["EditCursor"];
            Set_UI_Image(Edit_Bg_Uri, ref F_Color_BG);
            SolidColorBrush btn_brush = (SolidColorBrush)(this.FindResource("Text_Color"));
            Button Custom_btn = null;
            string Name_prefix = "F_Color2_";
            for (int i = 0; i < 8; i++)
            {
                Custom_btn = (Button)this.FindName(Name_prefix + i.ToString());
                if (Custom_btn != null)
                {
                    // The target swatch gets the selection colour as its border and is disabled,
                    // and every other swatch stays clickable. Any swatch name that FindName cannot
                    // resolve is skipped.
                    if (i == Custom_Color_index)
                    {
                        Custom_btn.BorderBrush = Col_Sel.Foreground;
                        Custom_btn.IsEnabled = false;
                    }
                    else
                    {
                        Custom_btn.BorderBrush = btn_brush;
                        Custom_btn.IsEnabled = true;
                    }
                }
            }



        }
        private void Set_Custom_Color_to_Select_mode()
        {

            Color_Wheel_image.Cursor = Cursors.Arrow;
            Set_UI_Image("Edit-3.png", ref F_Color_BG);
            SolidColorBrush btn_brush = (SolidColorBrush)(this.FindResource("Text_Color"));
            Button Custom_btn = null;
            string Name_prefix = "F_Color2_";
            for (int i = 0; i < 8; i++)
            {
                Custom_btn = (Button)this.FindName(Name_prefix + i.ToString());
                if (Custom_btn != null)
                {
                    Custom_btn.BorderBrush = btn_brush;
                    Custom_btn.IsEnabled = true;
                }
            }
            // Leaving edit mode always points the index back to swatch 0.
            Custom_Color_index = 0;
        }
     
        private void Set_Custom_Color(System.Windows.Media.Color Set_Color)
        {
            Button Def_btn = null;
            string Name_prefix = "F_Color2_";
            // Only the swatch at Custom_Color_index is painted. The index is not advanced here, so
            // callers must move it themselves.
            Def_btn = (Button)this.FindName(Name_prefix + Custom_Color_index.ToString());
            SolidColorBrush Ori_col = null;

            if (Def_btn != null)
            {
                Ori_col = (SolidColorBrush)Def_btn.Background;
                Def_btn.Background = new SolidColorBrush(Set_Color);
            }



        }
        private void Set_Custome_Color_From_Reg()
        {
            // Entries are read in order into consecutive swatches, starting at 0.
            uint Color_value = 0;
            string[] Color = Led_Fun.Config_Obj.Custom_Colors.Split(',');
            Custom_Color_index = 0;
            for (int i = 0; i < Color.Count(); i++)
            {
                // Entries that do not parse as uint are skipped. This includes the empty entry
                // after the trailing comma that Save_Custome_Color writes.
                if (uint.TryParse(Color[i], out Color_value))
                {
                    // Entries equal to 0xFFF0F0F0 (4293980400) are skipped without using a slot,
                    // so later colours shift left. For example,
                    // "4294901760,4293980400,4278190335," puts 0xFFFF0000 in slot 0, 0xFF0000FF in
                    // slot 1, and leaves slots 2 to 7 unchanged.
                    if (Color_value != 0xFFF0F0F0)
                    {
                        Set_Custom_Color(CommUI.Int_To_Color(Color_value));
                        // After slot 7 the index wraps to 0, so a ninth valid entry overwrites the
                        // first swatch.
                        if (Custom_Color_index < 7)
                        {
                            Custom_Color_index += 1;
                        }
                        else
                        {
                            Custom_Color_index = 0;
                        }

                    }




                }

            }
            // The index is reset so that edit mode starts from swatch 0.
            Custom_Color_index = 0;

        }
        private void Save_Custome_Color()
        {
            string Custom = "";
            SolidColorBrush Ori_col = null;
            Button Def_btn = null;
            string Name_prefix = "F_Color2_";
            // Each swatch that is found adds its colour as a decimal number followed by a comma.
            // Eight swatches give eight values plus a trailing comma.
            for (int i = 0; i < 8; i++)
            {
                Def_btn = (Button)this.FindName(Name_prefix + i.ToString());
                if (Def_btn != null)
                {
                    // This cast expects every swatch background to be a SolidColorBrush.
                    Ori_col = (SolidColorBrush)Def_btn.Background;
                    Custom = Custom + CommUI.Color_To_Int(Ori_col.Color).ToString() + ",";
                }
            }
            Led_Fun.Config_Obj.Custom_Colors = Custom;
            // Led_Fun is handed to CommUI only after the new string has been stored in its config
            // object.
            CommUI.Set_Easy_Pattern_color_Key(Led_Fun);

        }
        #endregion

        #region "External device function "

        //只繪製VGA
        private List<Area_class> Set_VGA_Ext_Pattern_Color_Grad(string Area_name, System.Windows.Media.Color Set_Color)
        {
            List<Area_class> Out_Ext_Param = new List<Area_class>();

            // Area_Index is used directly as the index into ExtArea_info for each selected area.
            foreach (VGA_Area_Class Each_Area in VGA3FAN.Area_List)
            {
                if (Each_Area.Selected == true)
                {
                    ExtArea_info[Each_Area.Area_Index].Pattern_info.Bg_Brush_Solid = new SolidColorBrush(Set_Color);
                    // The chosen colour goes into the first button argument, and the second is
                    // fixed to opaque white (0xFFFFFFFF). set_brush then rebuilds the linear brush
                    // from these values.
                    ExtArea_info[Each_Area.Area_Index].Pattern_info.But_Args[0].Color = CommUI.Color_To_Int(Set_Color);
                    ExtArea_info[Each_Area.Area_Index].Pattern_info.But_Args[1].Color = 0xFFFFFFFF;
                    CommUI.set_brush(ref ExtArea_info[Each_Area.Area_Index].Pattern_info,false);
                    // The rebuilt linear gradient is copied onto the VGA area, so the drawing that
                    // follows uses it.
                    Each_Area.BG_Liner = ExtArea_info[Each_Area.Area_Index].Pattern_info.Bg_Brush_Linear;
                    Out_Ext_Param.Add(ExtArea_info[Each_Area.Area_Index]);
                }
            }
            //繪製 vga
            VGA3FAN.Set_Area_Info(Set_info_selection.AREA_LIST, Area_name, false);


            // Only the selected areas are returned, and the list is empty if none are selected.
            // The VGA drawing still runs in that case.
            return Out_Ext_Param;

        }









        #endregion




    }

}
