/*
 * Code-behind for the page shown when installing iTunes fails. When it loads, it reads the failure
 * kind from the shared iTunes service and shows either a network message or a general one. Its
 * retry button hands control back to that service.
 */
using AppService;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TSCommon;
using TS.UI;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// InstallItunesFailedView.xaml 的交互逻辑
    /// </summary>
    public partial class InstallItunesFailedView : ViewBase
    {
        private ITunesService itunes;
        public InstallItunesFailedView()
        {
            // The service is fetched before InitializeComponent, so the field is set before any
            // XAML-wired handler can run.
            itunes = PasswordAnalysisFactory.AppService.GetTunesService();
            InitializeComponent();
        }

        private void btn_tryagain_Click(object sender, RoutedEventArgs e)
        {
            // iTunesView listens for the service's RetryEvent and shows its download view again
            // when it fires.
            itunes.Retry();
        }

        private void iTunesUrl_Click(object sender, RoutedEventArgs e)
        {
            HTTPProfile.Instance().JumpLink(ProductLinkType.ManualUrl, "iTunes");
        }

        /// <summary>
        /// Only NetWork_Error and Other_Error change the messages; for any other value both keep
        /// their XAML visibility. Hidden keeps each message's layout space.
        /// </summary>
        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (itunes.Error == iTunesError.NetWork_Error)
            {
                tb_error_network.Visibility = Visibility.Visible;
                tb_error_other.Visibility = Visibility.Hidden;
            }
            else if (itunes.Error == iTunesError.Other_Error)
            {
                tb_error_network.Visibility = Visibility.Hidden;
                tb_error_other.Visibility = Visibility.Visible;
            }
        }
    }
}
