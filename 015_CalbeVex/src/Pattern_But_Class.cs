/*
 * Pairs a pattern number and name with a WPF Button that is created along with the object. The
 * first read of Pattern_Button_Obj, while the button's Uid is still empty, copies Pattern_name
 * into Content, But_Pattern into Uid, and "Pattern_" plus that number into Name.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace CalbeVex
{
    public class Pattern_But_Class
    {
        public int Item_Number;
        public int Current_Mode { get; set; }
        public Color Current_Color { get; set; }
        public int But_Pattern { get; set; }
        public string Pattern_name { get; set; }
        public Button Pattern_Button_Obj 
        { 
            get 
            {
                // Once Uid is set, later changes to Pattern_name or But_Pattern no longer reach
                // the button.
                if (But_obj.Uid.Length == 0)
                {
                    But_obj.Content = Pattern_name;
                    But_obj.Uid = But_Pattern.ToString();
                    But_obj.Name = "Pattern_" + But_Pattern.ToString();
                }
                return But_obj;
            } 
        }
        Button But_obj = new Button();
    }
}
