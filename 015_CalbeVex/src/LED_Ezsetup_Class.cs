/*
 * Holds an LED setup made of a color, a mode number, a power-on status and a list of numbered
 * descriptions parsed from a setup string. The constructor fills all of these. Bmode_Convert maps
 * the stored Mode to a fixed code. Mode_Convert maps a given LED mode by looking for a matching
 * description through Get_Item_Num, and falls back to fixed codes when nothing matches. For some
 * modes, both converters use LED_Fun_Type to choose between two codes.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace CalbeVex
{
    public class LED_Ezsetup_Class
    {
        public Color BColor;
        public int Mode;
        public int PoweronStatus;

        /// <summary>
        /// One parsed entry of the setup string: the number before '#' and the text after it.
        /// </summary>
        public struct Setup_Item_Str
        {
            public int Setup_Valuel;
            public string Setup_Desp;
        }

        List<Setup_Item_Str> Setup_items = new List<Setup_Item_Str>();
        /// <summary>
        /// When either mColor or mMode is -1, the color falls back to 4294901760 and Mode to 3.
        /// Otherwise 4278190080 (0xFF000000) is added to mColor before it is converted.
        /// </summary>
        public LED_Ezsetup_Class(string mSetup_desp, int mColor, int mMode, int mPoweronStatus)
        {
            if (mColor != -1 && mMode != -1)
            {
                BColor = CommUI.Int_To_Color((uint)(mColor + 4278190080));
                Mode = mMode;
            }
            else
            {
                BColor = CommUI.Int_To_Color(4294901760);
                Mode = 3;
            }

            if (mSetup_desp != null)
            {
                // The description is a comma-separated list of "number#text" pairs. For example,
                // "2#Still Mode,4#Flash Mode" yields (2, Still Mode) and (4, Flash Mode). A pair
                // whose number part does not parse is skipped, and a null description leaves the
                // list empty.
                string[] mtem = mSetup_desp.Split(',');
                foreach (string sem in mtem)
                {
                    string[] mpp = sem.Split('#');
                    int mval;
                    Setup_Item_Str mm;
                    mm = new Setup_Item_Str();
                    if (int.TryParse(mpp[0], out mval))
                    {
                        mm.Setup_Valuel = mval;
                        mm.Setup_Desp = mpp[1];
                        Setup_items.Add(mm);
                    }
                }
            }
            PoweronStatus = mPoweronStatus;
        }

        /// <summary>
        /// Maps the stored Mode values 0 to 7 to fixed codes and treats any other value like still,
        /// giving 9. For sync and pulse, LED_Fun_Type decides the code. In the range 0 to 4, sync
        /// gives 0 and pulse gives 1. Outside that range the two codes swap.
        /// </summary>
        public int Bmode_Convert(int LED_Fun_Type)
        {
            int CurBmode = -1;

            switch (Mode)
            {
                case 0://off
                    CurBmode = 8;
                    break;
                case 1://sync
                    if (LED_Fun_Type >= 0 && LED_Fun_Type <= 4)
                    {
                        CurBmode = 0;
                    }
                    else
                    {
                        CurBmode = 1;
                    }                    
                    break;
                case 2://still
                    CurBmode = 9;
                    break;
                case 3://pulse
                    if (LED_Fun_Type >= 0 && LED_Fun_Type <= 4)
                    {
                        CurBmode = 1;
                    }
                    else
                    {
                        CurBmode = 0;
                    }

                    break;
                case 4://flash
                    CurBmode = 4;
                    break;
                case 5://RandomS
                    CurBmode = 11;
                    break;
                case 6://Wave1 Mode
                    CurBmode = 36;
                    break;
                case 7://Wave2 Mode
                    CurBmode = 37;
                    break;
                default://default still
                    CurBmode = 9;
                    break;
            }
            return CurBmode;
        }

        /// <summary>
        /// Returns the number of the first entry, in parse order, whose text contains Search_Str,
        /// or -1 when none does. Because this is a substring test, a search for "ON" also matches
        /// any earlier entry whose text contains "ON".
        /// </summary>
        private int Get_Item_Num(string Search_Str)
        {
            int Val = -1;
            foreach (Setup_Item_Str smm in Setup_items)
            {
                if (smm.Setup_Desp.IndexOf(Search_Str) != -1)
                {
                    Val = smm.Setup_Valuel;
                    break;
                }
            }
            return Val;
        }

        /// <summary>
        /// Takes the mode as a parameter and prefers the code listed in the setup entries. When the
        /// lookup returns -1, it falls back to a fixed code. Modes 20 and 21 have no fallback. Any
        /// unlisted mode gives 3.
        /// </summary>
        public int Mode_Convert(int LED_Mode , int LED_Fun_Type)
        {
           int CurBmode = -1;
            switch (LED_Mode)
            {
                case 0:
                    CurBmode = Get_Item_Num("OFF");;
                    if(CurBmode == -1)
                    {
                        CurBmode = 0;
                    }

                    break;
                case 3:

                    // Types 2 to 4 fall back to 3 when no pulse entry exists. Other types fall back
                    // to 1.
                    if(LED_Fun_Type > 1 && LED_Fun_Type <= 4)
                    {
                        CurBmode = Get_Item_Num("Pulse Mode"); ;
                        if(CurBmode == -1)
                        {
                            CurBmode = 3;
                        }
                    }
                    else
                    {
                        CurBmode = Get_Item_Num("Pulse Mode"); ;
                        if (CurBmode == -1)
                        {
                            CurBmode = 1;
                        }
                    }

                    break;
                case 2:

                    // For types 2 to 4 the lookup tries "Still Mode", then "Static", then falls
                    // back to 3. For example, with only the entry (7, Static) and type 3, the
                    // result is 7.
                    if (LED_Fun_Type > 1 && LED_Fun_Type <= 4)
                    {
                        CurBmode = Get_Item_Num("Still Mode");
                        if (CurBmode == -1)
                        {
                            CurBmode = Get_Item_Num("Static");
                            if (CurBmode == -1)
                            {
                                CurBmode = 3;
                            }                            
                        }
                    }
                    else if(LED_Fun_Type == 0 || LED_Fun_Type == 1)
                    {
                        // Types 0 and 1 look for an "ON" entry instead, and fall back to 1.
                        CurBmode = Get_Item_Num("ON");
                        if (CurBmode == -1)
                        {
                            CurBmode = 1;
                        }

                    }
                    else
                    {
                        CurBmode = Get_Item_Num("Still Mode");
                        if (CurBmode == -1)
                        {
                            CurBmode = 3;
                        }

                    }

                    break;
                case 6:
                    CurBmode = Get_Item_Num("Flash Mode");
                    if (CurBmode == -1)
                    {
                        CurBmode = 4;
                    }
                    break;
                case 11:
                    // Mode 11 ignores the setup entries and always yields 5.
                    CurBmode = 5;
                    break;
                case 5:

                    // A listed color cycle entry is reported with its own code, and without one
                    // the result is 2.
                    CurBmode = Get_Item_Num("Color Cycle");
                    if (CurBmode == -1)
                    {
                        CurBmode = 2;
                    }
                    break;
                case 20:
                    // Wave modes return the lookup result unchanged, so the result is -1 when no
                    // matching entry exists.
                    CurBmode = Get_Item_Num("Wave1 Mode");
                    break;
                case 21:
                    CurBmode = Get_Item_Num("Wave2 Mode");
                    break;
                default:
                    CurBmode = 3;
                    break;
            }
            return CurBmode;
        }


    }
}
