/*
 * Builds the per-area LED settings for the main window. Create_Apply_Info keeps the chosen area's
 * pattern and gives every other area in Area_info a still "Off" pattern whose colour comes from
 * Get_Dark_Color; with no chosen area, every area gets that Off pattern. Get_Dark_Color chooses
 * the off colour from Area_num and Led_Fun.MCU_FW. Set_White_Status_X299 turns a status value for
 * one area into an on/off call to Led_Fun.Set_White_X299.
 */
using picker;
using CalbeVex;
using static CalbeVex.CommUI;
using System;
using System.Collections.Generic;
using System.Management;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using UIEffect;
using System.Windows.Automation;

namespace SelLedV2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Variabe
        /// <summary>
        /// Returns one entry per Area_info element, in Area_info order, matched by Area_index. If
        /// Apply_Area's index matches no entry, every returned entry is Off.
        /// </summary>
        private List<CommUI.Area_class> Create_Apply_Info(CommUI.Area_class Apply_Area)
        {
            List<CommUI.Area_class> Result = new List<CommUI.Area_class>();
            if (Apply_Area != null)// use apply setting
            {
                for (int i = 0; i < Area_info.Count; i++)
                {
                    if (Area_info[i].Area_index == Apply_Area.Area_index)
                    {
                        // The matched area gets a new Area_class built from Apply_Area's own
                        // pattern, index and button style, with an empty final argument.
                        Result.Add(new CommUI.Area_class(Apply_Area.Pattern_info,
                        Apply_Area.Area_index, Apply_Area.But_Style, ""));
                    }
                    else
                    {
                        CommUI.Pattern_Comb_Item Tmp = new CommUI.Pattern_Comb_Item();
                        Tmp.Type = CommUI.PatternType_Still;
                        // Non-matching areas keep their index and button style, but their colour
                        // is replaced by the dark colour for this device.
                        Tmp.Bg_Brush_Solid.Color = Get_Dark_Color(Area_info[i].Pattern_info.Bg_Brush_Solid.Color);
                          Tmp.Sel_Item.Style = this.FindResource("CmbxItmStyle") as Style;
                        Tmp.Sel_Item.Background = Tmp.Bg_Brush_Solid;
                        Tmp.Sel_Item.Content = "Off";
                        // But_Args is derived from the same brush, so the button arguments carry
                        // the dark colour shown in the combo item.
                        Tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Tmp.Bg_Brush_Solid);
                        Result.Add(new CommUI.Area_class(Tmp,
                        Area_info[i].Area_index, Area_info[i].But_Style, ""));
                    }
                }
            }
            else // set all to off
            {
                // A null Area_info yields an empty list instead of entries.
                if (Area_info != null)
                {
                    for (int i = 0; i < Area_info.Count; i++)
                    {
                        CommUI.Pattern_Comb_Item Tmp = new CommUI.Pattern_Comb_Item();
                        Tmp.Type = CommUI.PatternType_Still;
                        Tmp.Bg_Brush_Solid.Color = Get_Dark_Color(Area_info[i].Pattern_info.Bg_Brush_Solid.Color);
                        Tmp.Sel_Item.Style = this.FindResource("CmbxItmStyle") as Style;
                        Tmp.Sel_Item.Background = Tmp.Bg_Brush_Solid;
                        Tmp.Sel_Item.Content = "Off";
                        Tmp.But_Args = CommUI.Get_Color_Sceenes_class_From_Brush(Tmp.Bg_Brush_Solid);
                        Result.Add(new CommUI.Area_class(Tmp,
                            Area_info[i].Area_index, Area_info[i].But_Style, ""));
                    }
                }
            }
            return Result;
        }

        private Color Get_Dark_Color(Color Org_Color)
        {
            Color Result = new Color();
                  // For Area_num 2 to 5 the result depends on firmware. MCU_FW at or above
                  // 1090519553 gives R=G=B=0, and a lower value gives R=G=B=1; for example,
                  // Area_num 3 with MCU_FW 1090519552 gives (1,1,1). Area_num 10 and 11 always
                  // give 0. Any other Area_num matches no case and returns the default Color.
                  switch (Area_num)
            {
                case 2:
                case 3:
                    {
                        if (Led_Fun.MCU_FW >= 1090519553)
                        {
                            Result.R = 0;
                            Result.G = 0;
                            Result.B = 0;

                        }
                        else
                        {
                            Result.R = 1;
                            Result.G = 1;
                            Result.B = 1;
                        }
                    }
                    break;
                case 4:
                case 5:
                    {
                        if (Led_Fun.MCU_FW >= 1090519553)
                        {
                            Result.R = 0;
                            Result.G = 0;
                            Result.B = 0;
                        }
                        else
                        {
                            Result.R = 1;
                            Result.G = 1;
                            Result.B = 1;
                        }
                    }
                         break;
                case 10:
                case 11:
                    {
                        Result.R = 0;
                        Result.G = 0;
                        Result.B = 0;
                    }
                    break;
            }
            return Result;
        }

        private void Set_White_Icon(bool Status)
        {
        }



        /// <summary>
        /// Only a Status equal to LED_White_Status.Enable turns white on; every other integer value
        /// turns it off for that area.
        /// </summary>
        private void Set_White_Status_X299(int Area_index, int Status)
        {
            if (Status == (int)UI_Command_class.LED_White_Status.Enable)
            {
                Led_Fun.Set_White_X299(Area_index, true);
            }
            else
            {
                Led_Fun.Set_White_X299(Area_index, false);
            }
        }

        #endregion
    }
}
