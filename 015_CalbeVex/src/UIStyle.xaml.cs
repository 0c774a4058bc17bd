/*
 * Code-behind for the UIStyle resource dictionary; its Button_Click handler has an empty body.
 */
using System.Windows;

namespace CalbeVex
{
    public partial class UIStyle : ResourceDictionary
    { 
        void Button_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
