/*
 * Code-behind for the page on leaving recovery mode. Its bindings come from the
 * ExitRecoveryModeViewModel held by the view model locator.
 */
using PasswordAnalysis.ViewModels;
using System.Windows;
using System.Windows.Controls;
using AppService;
using PasswordAnalysis.Services;
using TS.UI.Presentations;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// ExitRecoveryModeView.xaml 的交互逻辑
    /// </summary>
    public partial class ExitRecoveryModeView : ViewBase
    {
        public ExitRecoveryModeView()
        {
            // The view model is assigned before InitializeComponent, so bindings created while the
            // XAML loads find it.
            this.DataContext = ViewModelLocator.GetInstance().ExitRecoveryModeViewModel;
            this.InitializeComponent();
        }

        #region UI Events
        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void _historyManager_HistoryCountChangedEvent(object sender, int count)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
            });
        }

        #endregion
        private void btn_view_prepassword_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
