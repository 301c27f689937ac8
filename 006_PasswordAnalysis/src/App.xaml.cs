using System.Windows;
using PasswordAnalysis.Services;

namespace PasswordAnalysis
{
    /// <summary>
    /// Starts the app service (device logging, history) and shows the main window; the main
    /// window disposes the service when it closes.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            PasswordAnalysisFactory.AppService.Initialize();
            new MainWindow().Show();
        }
    }
}
