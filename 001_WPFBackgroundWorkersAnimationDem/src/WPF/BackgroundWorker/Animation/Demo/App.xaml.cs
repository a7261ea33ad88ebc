using System.Windows;

namespace WPF.BackgroundWorker.Animation.Demo
{
    public partial class App : Application
    {
    }
}
