/*
 * Code-behind that drives and displays an iTunes download and install. On Loaded it subscribes to
 * the service's start, progress and completion events, sends a start report, and calls Start.
 * Progress events update the progress bar on the UI thread. Completion launches a fresh copy of
 * the running executable with a "Restart" argument and ends the current process. Unloaded detaches
 * all three handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using AppService;
using System.IO;
using Path = System.IO.Path;
using System.Diagnostics;
using PasswordAnalysis.Controls;
using PasswordAnalysis.ViewModels;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Services;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// DownloadItunesView.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadItunesView : ViewBase
    {

        private ITunesService _iTunesService;
        private DeviceService.DeviceManager _deviceManager;
        private ConnectionManager _connection;
        public DownloadItunesView()
        {
            _iTunesService = PasswordAnalysisFactory.AppService.GetTunesService();
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            _connection = PasswordAnalysisFactory.AppService.GetConnectionManager();
            this.InitializeComponent();
        }

        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Handlers are attached before Start is called, so events raised once the service
            // starts reach this view.
            _iTunesService.iTunesInstallProgressingEvent += new iTunesInstallProgressingEventHandler(_iTunesService_iTunesInstallProgressingEvent);
            _iTunesService.iTunesInstallCompletedEvent += new iTunesInstallCompletedEventHandler(_iTunesService_iTunesInstallCompletedEvent);
            _iTunesService.iTunesInstallStartEvent += new iTunesInstallStartEventHandler(_iTunesService_iTunesInstallStartEvent);

            GAManager.GetInstance().SendGAReport(GACategory.PC, GAction.iTunesDownloadStart, "");
            // Starts the service with an empty string argument.
            _iTunesService.Start("");
        
        }

        private void _iTunesService_iTunesInstallStartEvent(object sender, EventArgs args)
        {
            //已经开始下载。
            GAManager.GetInstance().SendGAReport(GACategory.PC, GAction.iTunesDSuccess, "");
        }

        private void _iTunesService_iTunesInstallCompletedEvent(object sender, EventArgs args)
        {
            GAManager.GetInstance().SendGAReport(GACategory.PC, GAction.iTunesInstallSuccess, "");
            // The completion event can arrive off the UI thread, so the bar update and restart are
            // queued to the dispatcher.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                pb_downloadValue.Value = 1;
                // The new process is started before Environment.Exit(0), so the application
                // relaunches itself with the "Restart" argument while the current instance ends.
                Process.Start(System.Reflection.Assembly.GetExecutingAssembly().Location, @"Restart");
                System.Environment.Exit(0);
            }));  
        }

        private void _iTunesService_iTunesInstallProgressingEvent(object sender, InstallProgressingEventArgs args)
        {
            // Each progress value is logged and then written straight to the bar on the UI thread.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                LoggerService.WriteLog(string.Format("args.Progress {0}", args.Progress), null);
                pb_downloadValue.Value = args.Progress;
            }));  
        }

        private void ViewBase_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing with new delegate objects works because delegates compare equal when
            // their target and method match.
            _iTunesService.iTunesInstallStartEvent -= new iTunesInstallStartEventHandler(_iTunesService_iTunesInstallStartEvent);
            _iTunesService.iTunesInstallProgressingEvent -= new iTunesInstallProgressingEventHandler(_iTunesService_iTunesInstallProgressingEvent);
            _iTunesService.iTunesInstallCompletedEvent -= new iTunesInstallCompletedEventHandler(_iTunesService_iTunesInstallCompletedEvent);
        }
    }
}
