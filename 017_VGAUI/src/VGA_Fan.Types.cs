/*
 * Nested types for the fan control: hardware check values and the click callback signature.
 */
using System.Windows;
using System.Windows.Controls;

namespace VGAUI
{
    /// <summary>
    /// VGA_Fan.xaml 的互動邏輯
    /// </summary>
    public partial class VGA_Fan : UserControl
    {
        /// <summary>
        /// Each value is a distinct bit, so checks can be OR-ed together, e.g. 1 | 4 gives 5.
        /// </summary>
        public enum VGA_Check_enum
        {
            nXtremeType = 1,
            nSupportGetFan = 2,
            RTX20_Series = 4,
            Iris_X6_Check = 8,
        }

        public delegate void Click_delegate(object Sender, int But_Sel);
    }
}
