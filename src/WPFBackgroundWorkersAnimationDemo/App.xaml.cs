using System.Windows;

namespace WPFBackgroundWorkersAnimationDemo
{
    public partial class App : Application
    {
    }
}
