/*
 * Pairs a WPF Button with the device data it stands for, and orders pattern objects by their item
 * number. The button is built with each Device_But_Class instance. The first read of
 * Pattern_Button_Obj fills in its text, Uid, Tag and Name. Set_Size then adjusts its dimensions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UIEffect;


namespace CalbeVex
{ 
    public class Device_But_Class
    {
        public int Current_Mode { get; set; }
        public Color Current_Color { get; set; }
        public int Item_Number;
        public int Model_Number;
        public int Area_number;    
        /// <summary>
        /// Starts at -1 unless a caller sets it.
        /// </summary>
        public int Ext_Area_number = -1;
        public int But_Pattern { get; set; }
        public String Device_name { get; set; }
        public String Model_name = "";
        public CommUI.Pattern_Comb_Item Adv_Pattern;
        /// <summary>
        /// The fill-in runs only while Uid is empty, so changes to the fields after the first read
        /// do not reach the button. For item 3, model 7, area 2 and the default empty Model_name,
        /// Tag becomes "3,7,2," and Name becomes "Dev_2".
        /// </summary>
        public Button Pattern_Button_Obj
        {
            get
            {
                if (But_obj.Uid.Length == 0)
                {
                    But_obj.Content = Device_name;
                    But_obj.Uid = Item_Number.ToString();
                    But_obj.Tag = Item_Number.ToString() + ","
                                + Model_Number + ","
                                + Area_number.ToString() + ","
                                + Model_name;
                    But_obj.Name = "Dev_"+Area_number.ToString();
                }
                return But_obj;
            }
        }
        private Button But_obj = new Button();

        /// <summary>
        /// A zero for either argument leaves that dimension as it was, so a call can change width
        /// or height alone.
        /// </summary>
        public void Set_Size(double W,double H)
        {
            if (W != 0)
            {
                But_obj.Width = W;
            }
            if (H != 0)
            {
                But_obj.Height = H;
            }
        }
    }
    /// <summary>
    /// Sorts ascending by the absolute value of Item_Number, so -4 sorts after 3. Two objects with
    /// opposite item numbers compare as equal.
    /// </summary>
    class Pattern_But_ClassComparer : IComparer<Pattern_But_Class>
    {
        public int Compare(Pattern_But_Class x, Pattern_But_Class y)
        {
            int re_x = (int)Math.Abs(x.Item_Number);
            int re_y = (int)Math.Abs(y.Item_Number);
            return re_x - re_y;
        }
    }
}
