using System.Windows;

namespace RGBFusion
{
    public partial class App : Application
    {
    }
}
