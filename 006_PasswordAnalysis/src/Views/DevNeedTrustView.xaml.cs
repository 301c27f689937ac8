/*
 * Shown when the device has not yet trusted the computer. It offers a screen-unlock tool link and
 * a previous-passwords button that is visible only while history exists. The history-count
 * subscription is added on Loaded and removed on Unloaded, not in Dispose, so it lasts only while
 * the view is in the visual tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using TS.UI;
using TS.UI.Controls;
using TS.UI.Presentations;
using AppService;
using DeviceService;
using PasswordAnalysis.Services;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// DevNeedTrustView.xaml 的交互逻辑
    /// </summary>
    public partial class DevNeedTrustView : ViewDialogBase
    {
    
        private HistoryManager _historyManager;
        public DevNeedTrustView()
        {
            _historyManager = (PasswordAnalysisFactory.AppService.GetHistoryManager());
            InitializeComponent();
        }

        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps one subscription if Loaded fires again.
            _historyManager.HistoryCountChangedEvent -= new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);
            _historyManager.HistoryCountChangedEvent += new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);
            view_prepassword.Visibility = _historyManager.HasHistory() ? Visibility.Visible : Visibility.Hidden;
        }

        private void ViewBase_Unloaded(object sender, RoutedEventArgs e)
        {
            // An equal new delegate removes the one added in Loaded.
            _historyManager.HistoryCountChangedEvent -= new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);
        }

        /// <summary>
        /// The count argument is ignored; visibility is recomputed from HasHistory on the UI
        /// thread.
        /// </summary>
        void _historyManager_HistoryCountChangedEvent(object sender, int count)
        {
            TS.UI.Presentations.DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (view_prepassword != null)
                {
                    view_prepassword.Visibility = _historyManager.HasHistory() ? Visibility.Visible : Visibility.Hidden;
                }
            }
            );
        }

        private void btn_screen_unlock_tool_Click(object sender, RoutedEventArgs e)
        {
            // Opens the AndroidUnlock product link, passing a fixed string argument.
            TSCommon.ProductManager.Instance().JumpLink(TSCommon.ProductLinkType.AndroidUnlock, "4UKey");
        }

        private void btn_view_prepassword_Click(object sender, RoutedEventArgs e)
        {
            // The GA report runs on a background task labelled "ConnectTrust", so navigation does
            // not wait for it.
            Task.Factory.StartNew(() => { GAManager.GetInstance().SendGAReport(GACategory.PreviousFiles, GAction.ViewPreviousFiles, "ConnectTrust"); });
            ViewManager.ChangeMainSubpageView(Models.ModuleLocation.History);
        }

        private void Image_Loaded(object sender, RoutedEventArgs e)
        {
        }

      
    }
}
