/*
 * Code-behind for a dialog shown when a device needs unlocking, offering a link to an unlock
 * product and a button to view earlier records. The history manager is fetched from the
 * application service when the view is built. Loaded subscribes to its count-change event and
 * Unloaded unsubscribes, so the view reacts to history changes only while it is on screen. The
 * previous-records button is visible whenever the manager reports any history, and Hidden
 * otherwise, so it keeps its layout space.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AppService;
using PasswordAnalysis.Services;
using PasswordAnalysis.Models;
using PasswordAnalysis.ViewModels;
using PasswordAnalysis.Managers;
using TS.UI;
using TS.UI.Presentations;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// DevNeedUnlockView.xaml 的交互逻辑
    /// </summary>
    public partial class DevNeedUnlockView : ViewDialogBase
    {
        #region Field
        private HistoryManager _historyManager;
        #endregion
        public DevNeedUnlockView()
        {
            _historyManager = PasswordAnalysisFactory.AppService.GetHistoryManager();
            this.InitializeComponent();
        }

        #region UI Events
        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler before adding it keeps a second Loaded from attaching it twice.
            // Removing a handler that is not attached does nothing.
            _historyManager.HistoryCountChangedEvent -= new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);
            _historyManager.HistoryCountChangedEvent += new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);

            // The event only reports changes, so the starting visibility is set here from the
            // current history state.
            view_prepassword.Visibility = _historyManager.HasHistory() ? Visibility.Visible : Visibility.Hidden;
        }

        private void ViewBase_Unloaded(object sender, RoutedEventArgs e)
        {
            _historyManager.HistoryCountChangedEvent -= new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);
        }

        private void _historyManager_HistoryCountChangedEvent(object sender, int count)
        {
            // The event may be raised off the UI thread, so the visibility update is queued onto
            // it. The null check skips the update if the element does not exist yet.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (view_prepassword != null)
                    view_prepassword.Visibility = _historyManager.HasHistory() ? Visibility.Visible : Visibility.Hidden;
            });
        }
        private void btn_screen_unlock_tool_Click(object sender, RoutedEventArgs e)
        {
            // Opens the product page for the unlock tool category taken from the app config.
            TSCommon.ProductionHeader.Instance().JumpLink(TSCommon.ProductLinkType.Product, PasswordAnalysisFactory.AppService.AppConfig.ProductCategory_4UKey);
        }

        #endregion

        private void btn_view_prepassword_Click(object sender, RoutedEventArgs e)
        {
            //在Connect Device界面点击查看之前的记录
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // The analytics report runs on a background task so the click does not wait for
                // it. The "ConnectScreenUnlock" label records which page the click came from.
                GAManager.GetInstance().SendGAReport(GACategory.PreviousFiles, GAction.ViewPreviousFiles, "ConnectScreenUnlock");
            });
            ViewManager.ChangeMainSubpageView(ModuleLocation.History);
        }
    }
}
