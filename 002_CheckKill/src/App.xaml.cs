using System.Windows;

namespace Check_Kill
{
  public partial class App : Application
  {
  }
}
