/*
 * Nests two public delegate signatures in the RGB_UI control: a click one taking a sender and an
 * int, and a drag one taking no arguments.
 */
namespace CalbeVex
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    public partial class RGB_UI : UserControl, IComponentConnector, IStyleConnector
    {
        public delegate void Click_delegate(object Sender, int But_Sel);

        public delegate void Drag_delegate();
    }
}
