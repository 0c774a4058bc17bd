/*
 * Hosts only its XAML-defined content; the code adds nothing beyond initialisation.
 */
namespace CalbeVex
{
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    public partial class LedV2 : UserControl
    {
        public LedV2()
        {
            this.InitializeComponent();
        }
    }
}
