using System.Windows;

namespace SelLedV2
{
    public partial class App : Application
    {
    }
}
