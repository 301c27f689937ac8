/*
 * Code-behind for the page shown when no device is connected. On Loaded it sets the
 * previous-records button from the history state, subscribes to history count and language change
 * events, and fills the headline text with the app name. The button is collapsed while the view
 * manager is on the password import page, both when loading and when history later changes. Other
 * handlers send an analytics report and open the history subpage, or move to the
 * unrecognized-device page.
 */
using AppService;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.ViewModels;
using PasswordAnalysis.Services;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using TS.UI;
using TS.UI.Presentations;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// DisconnectedView.xaml 的交互逻辑
    /// </summary>
    public partial class DisconnectedView : ViewBase
    {
        private HistoryManager _historyManager;
        private MainWindow MainWindow;
        private ViewManager _viewManager;
        /// <summary>
        /// A static property, so one value is shared by every instance of this view.
        /// </summary>
        public static PasswordAnalysis.Views.ViewPMView CurrentNavigation
        {
            get;
            set;
        }
        public DisconnectedView()
        {
            _historyManager = PasswordAnalysisFactory.AppService.GetHistoryManager();
            this.InitializeComponent();
        }

        #region UI Events
        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            view_prepassword.Visibility = _historyManager.HasHistory() ? Visibility.Visible : Visibility.Hidden;

            _historyManager.HistoryCountChangedEvent -= new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);
            _historyManager.HistoryCountChangedEvent += new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);

            // The localized string's {0} placeholder receives the application name from the app
            // config.
            connect_capacity.Text = string.Format(MultiLanguage.GetInstance().GetString("detect_many_passwords_that_kept_in_your_device_with_one_click"), PasswordAnalysisFactory.AppService.AppConfig.Name);

            // Uses the same remove-then-add pattern as the history event, so repeated loads leave
            // a single language handler attached.
            MultiLanguage.GetInstance().LanguageChangedEvent -= DisconnectedEventHandler;
            MultiLanguage.GetInstance().LanguageChangedEvent += DisconnectedEventHandler;

            // _viewManager is first assigned here and is read later by the history handler. The
            // check below overrides the visibility set earlier in this method.
            _viewManager = PasswordAnalysisFactory.AppService.GetViewManager();
            if (_viewManager.CurrentLocation == ModuleLocation.PasswordImport)
            {
                view_prepassword.Visibility = Visibility.Collapsed;
            }
        }

        private void _historyManager_HistoryCountChangedEvent(object sender, int count)
        {
            // Marshalled to the UI thread. The null check covers a call that comes before the
            // element is created; on the password import page the button stays collapsed.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Besides the element existing, the location must not be password import, so
                // history changes cannot re-show the button on that page.
                if (view_prepassword != null && _viewManager.CurrentLocation != ModuleLocation.PasswordImport)
                    view_prepassword.Visibility = _historyManager.HasHistory() ? Visibility.Visible : Visibility.Hidden;
            });
        }

        private void btn_connected_not_recognized_Click(object sender, RoutedEventArgs e)
        {
            // Navigates forward to the unrecognized-device page, with this view as the source.
            Protocols.ChangeView(NavigationOperation.GoToPage, this, "UnrecognizedView.xaml");
        }

        #endregion

        private void btn_view_prepassword_Click(object sender, RoutedEventArgs e)
        {
            //在Connect Device界面点击查看之前的记录
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // The "NoConnect" label tags the report with this page. The report runs on a
                // background task so navigation is not held up.
                GAManager.GetInstance().SendGAReport(GACategory.PreviousFiles, GAction.ViewPreviousFiles, "NoConnect");
            });
            
            ViewManager.ChangeMainSubpageView(ModuleLocation.History);
        }
        /// <summary>
        /// Rebuilds the headline from the newly selected language, using the same format as Loaded.
        /// </summary>
        public void DisconnectedEventHandler(object sender, LanguageChangedEventArgs e)
        {
            connect_capacity.Text = string.Format(MultiLanguage.GetInstance().GetString("detect_many_passwords_that_kept_in_your_device_with_one_click"), PasswordAnalysisFactory.AppService.AppConfig.Name);
        }
        
    public override void Dispose()
    {
        // Adds nothing to the base disposal.
        base.Dispose();
    }
    }
}
