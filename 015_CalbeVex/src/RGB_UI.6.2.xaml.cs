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
        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            // Only connection 2, a button inside a style, is wired here, to But_CombRemove_Click;
            // other ids are ignored.
            if (connectionId != 2)
            {
                return;
            }
            ((Button)target).Click += new RoutedEventHandler(this.But_CombRemove_Click);
        }

        /// <summary>
        /// Handlers receive the sender and the selected button as an int.
        /// </summary>
        public delegate void Click_delegate(object Sender, int But_Sel);

        public delegate void Drag_delegate();
    }
}
