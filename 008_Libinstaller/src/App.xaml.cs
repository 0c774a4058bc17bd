using System.Windows;

namespace Libinstaller
{
    public partial class App : System.Windows.Application
    {
    }
}
