/*
 * Host control for the iTunes install flow. It switches its content between views kept as
 * resources as the shared iTunes service reports progress: the failure view when an install fails,
 * the download view on a retry, and hiding itself once the install completes. It subscribes to the
 * service's three events when loaded and unsubscribes when unloaded, so the handlers are attached
 * only while the control is in the tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using AppService;
using PasswordAnalysis.Services;
using TS.UI.Presentations;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// iTunesView.xaml 的交互逻辑
    /// </summary>
    public partial class iTunesView : UserControl
    {
        private ITunesService _iTunesService;
        public iTunesView()
        {
            _iTunesService = PasswordAnalysisFactory.AppService.GetTunesService();
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribing on Loaded pairs with the removal on Unloaded. A control that is loaded
            // again subscribes again, so the handlers are never attached twice.
            _iTunesService.iTunesInstallFailedEvent += _iTunesService_iTunesInstallFailedEvent;
            _iTunesService.iTunesInstallCompletedEvent += _iTunesService_iTunesInstallCompletedEvent;
            _iTunesService.RetryEvent += _iTunesService_RetryEvent;
        }

        private void _iTunesService_RetryEvent(object sender, EventArgs e)
        {
            // FindResource searches this control's resources and then its ancestors' resources,
            // and throws if no resource has that key.
            this.iTunesContent.Content = this.FindResource("DownloadItunesView");

        }

        private void _iTunesService_iTunesInstallCompletedEvent(object sender, EventArgs args)
        {
            // Dispatcher.Invoke runs the change on the UI thread and waits for it to finish before
            // returning.
            this.Dispatcher.Invoke(() => {
                this.Visibility = Visibility.Hidden;
            });
        }

        private void _iTunesService_iTunesInstallFailedEvent(object sender, AppService.iTunesError args)
        {
            // This is queued onto the UI thread rather than waited for. InstallItunesFailedView
            // reads the error kind from the service itself when it loads.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var value = this.FindResource("InstallItunesFailedView");
                this.iTunesContent.Content = value; 
            });
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // These removals must match the three subscriptions in UserControl_Loaded, or an
            // unloaded control would keep reacting to service events.
            _iTunesService.iTunesInstallFailedEvent -= _iTunesService_iTunesInstallFailedEvent;
            _iTunesService.iTunesInstallCompletedEvent -= _iTunesService_iTunesInstallCompletedEvent;
            _iTunesService.RetryEvent -= _iTunesService_RetryEvent;
        }
    }
}
