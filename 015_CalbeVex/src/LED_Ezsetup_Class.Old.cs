/*
 * Holds one LED's easy-setup state: a colour, a mode index, a power-on status and a list of
 * numbered option descriptions parsed from a setup string. The constructor fills every field, with
 * a fixed fallback colour and mode when the given colour or mode is -1. Bmode_Convert turns the
 * stored Mode, together with a function type, into another numeric mode code using fixed tables.
 * Mode_Convert goes the other way, from an LED mode code to a setup value, by searching the parsed
 * descriptions for a keyword and using a hard-coded number when nothing matches.
 */
using System;
using System.Collections.Generic;
using LedLib;

namespace CalbeVex
{
    public class LED_Ezsetup_Class
    {
        public System.Windows.Media.Color BColor;
        public int Mode;
        public int PoweronStatus;

        /// <summary>
        /// Filled only by the constructor and read only by Get_Item_Num; entries keep the order of
        /// the setup string, which matters because the lookup stops at the first match.
        /// </summary>
        private List<Setup_Item_Str> Setup_items = new List<Setup_Item_Str>();
        public struct Setup_Item_Str
        {
            public int Setup_Valuel;
            public string Setup_Desp;
        }

        /// <summary>
        /// Colour and mode are accepted only as a pair: if either is -1, both fall back to the
        /// fixed colour and Mode 3. PoweronStatus is stored unchanged in every case.
        /// </summary>
        public LED_Ezsetup_Class(string mSetup_desp, int mColor, int mMode,int mPoweronStatus)
        {
            if ((mColor != -1) && (mMode != -1))
            {
                // Adding 0xff000000 sets the top byte to all ones when mColor fits in 24 bits,
                // e.g. 0x00FF00 becomes 0xFF00FF00 before conversion.
                BColor = CommUI.Int_To_Color((uint)mColor + 0xff000000);
                Mode = mMode;
            }
            else
            {
                BColor = CommUI.Int_To_Color((uint)0xFFFF0000);
                Mode = 3;
            }

            if (mSetup_desp != null)
            {
                // Each comma-separated entry has the form value#description, so "0#OFF,1#ON"
                // yields the items (0, "OFF") and (1, "ON").
                String[] Items = mSetup_desp.Split(',');
                foreach (String item_desp in Items)
                {
                    String[] val_desp = item_desp.Split('#');
                    Setup_Item_Str tmp_item = new Setup_Item_Str();
                    int tmp_val;
                    // An entry whose part before '#' is not an integer is skipped without any
                    // error, so the list can end up shorter than the number of entries.
                    if (int.TryParse(val_desp[0], out tmp_val))
                    {
                        tmp_item.Setup_Valuel = tmp_val;
                        tmp_item.Setup_Desp = val_desp[1];
                        Setup_items.Add(tmp_item);
                    }
                }
            }

            PoweronStatus = mPoweronStatus;
        }

        /// <summary>
        /// Pure table lookup on Mode that reads no setup items. Modes 1 and 3 depend on the
        /// function type and mirror each other: Mode 1 with type 2 gives 0 and with type 7 gives 1,
        /// while Mode 3 gives 1 and 0 for the same types.
        /// </summary>
        public int Bmode_Convert(int LED_Fun_Type)
        {
            int temp_Mode = -1;
            switch (Mode)
            {
                case 0:
                    temp_Mode = 8;
                    break;
                case 1:
                    switch (LED_Fun_Type)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            temp_Mode = 0;
                            break;                        
                        default:
                            temp_Mode = 1;
                            break;
                    }
                    break;
                case 2:
                    temp_Mode = 9;
                    break;
                case 3:
                    switch (LED_Fun_Type)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            temp_Mode = 1;
                            break;
                        default:
                            temp_Mode = 0;
                            break;
                    }
                    break;
                case 4:
                    temp_Mode = 4;
                    break;
                case 5:
                    temp_Mode = 11;
                    break;
                // Any Mode not listed above maps to 9, the same code as Mode 2.
                default:
                    temp_Mode = 9;
                    break;
            }
            return temp_Mode;
        }

        /// <summary>
        /// Returns the value of the first item whose description contains Search_Str, or -1 if none
        /// does. string.IndexOf(string) is case-sensitive, so "ON" does not match "on".
        /// </summary>
        private int Get_Item_Num(String Search_Str)
        {
            int temp_item_num = -1;
            foreach (Setup_Item_Str item in Setup_items)
            {
                if (item.Setup_Desp.IndexOf(Search_Str) != -1)
                {
                    temp_item_num = item.Setup_Valuel;
                    break;
                }
            }
            return temp_item_num;

        }

        /// <summary>
        /// For most LED_Mode codes the result comes from the parsed setup descriptions, and the
        /// constant after each lookup is used only when Get_Item_Num returns -1. Results therefore
        /// depend on the setup string given to the constructor.
        /// </summary>
        public int Mode_Convert(int LED_Mode, int LED_Fun_Type)
        {
            int temp_ini_Mode = -1;
            switch (LED_Mode)
            {
                case 0:
                    temp_ini_Mode = Get_Item_Num("OFF");
                    if (temp_ini_Mode == -1)
                    {
                        temp_ini_Mode = 0;
                    }
                    break;
                // Both branches search for "Pulse Mode" and differ only in the fallback: 3 for
                // function types 2 to 4, and 1 for every other type.
                case 3:
                    switch (LED_Fun_Type)
                    {
                        case 2:
                        case 3:
                        case 4:
                            temp_ini_Mode = Get_Item_Num("Pulse Mode");
                            if (temp_ini_Mode == -1)
                            {
                                temp_ini_Mode = 3;
                            }                            
                            break;
                        default:
                            temp_ini_Mode = Get_Item_Num("Pulse Mode");
                            if (temp_ini_Mode == -1)
                            {
                                temp_ini_Mode = 1;
                            }                            
                            break;
                    }
                    break;
                // Example: with items (2, "Still Mode"), LED_Mode 2 and type 3 returns 2; without
                // that item it returns 1, or 3 when the type is outside 0 to 4.
                case 2:
                    switch (LED_Fun_Type)
                    {
                        case 0:
                        case 1:
                            temp_ini_Mode = Get_Item_Num("ON");
                            if (temp_ini_Mode == -1)
                            {
                                temp_ini_Mode = 1;
                            }
                            break;
                        case 2:
                        case 3:
                        case 4:
                            temp_ini_Mode = Get_Item_Num("Still Mode");
                            if (temp_ini_Mode == -1)
                            {
                                temp_ini_Mode = 1;
                            }
                            break;
                        default:
                            temp_ini_Mode = Get_Item_Num("Still Mode");
                            if (temp_ini_Mode == -1)
                            {
                                temp_ini_Mode = 3;
                            }                              
                            break;
                    }
                    break;
                case 6:
                    temp_ini_Mode = Get_Item_Num("Flash Mode");
                    if (temp_ini_Mode == -1)
                    {
                        temp_ini_Mode = 4;
                    }
                    break;
                // Code 11 returns 5 directly and never consults the setup items.
                case 11:
                    temp_ini_Mode = 5;
                    break;
                case 5:
                    temp_ini_Mode = Get_Item_Num("Color Cycle");
                    if (temp_ini_Mode == -1)
                    {
                        temp_ini_Mode = 2;
                    }
                    break;
                // Unlisted LED_Mode codes also skip the lookup and return 3.
                default:
                    temp_ini_Mode = 3;
                    break;
            }
            return temp_ini_Mode;
        }

    }
}
