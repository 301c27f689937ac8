using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using CommonRegister.Helpers;
using IxdeNia.Helpers;

namespace IxdeNiaExample
{
    /// <summary>Opens the purchase dialog of 008 as a host program does; App.config names the purchase server.</summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // The requests and the purchase analytics events are logged to the console.
            log4net.Config.BasicConfigurator.Configure();
            // The feedback window zips the host's log folder.
            CommonUrlAction.CompressLog = () => Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Logs")).FullName;
            var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            // The dialogs replace one another; the program ends once none is open.
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += (s, e) =>
            {
                if (app.Windows.Count == 0)
                    app.Shutdown();
            };
            app.Startup += (s, e) =>
            {
                ZendeDorBaseHelper.ShowPurchaseDialog();
                timer.Start();
            };
            app.Run();
        }
    }
}
