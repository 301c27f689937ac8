/*
 * Home view for a connected device. It shows a localized note and offers a previous-passwords
 * button that is visible only while the history manager reports history. A scan is started from
 * here. Loaded subscribes to history-count and language changes, and Dispose removes both. Start
 * scan first asks for the backup password when the device has one, then navigates to
 * BackupAndDecryptView only if the keychain manager can start.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using TS.UI;
using TS.UI.Presentations;
using AppService;
using DeviceService;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Services;
using PasswordAnalysis.ViewModels;
using PasswordAnalysis.Views.Dialogs;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// ConnectedView.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectedView : ViewBase
    {
        /// <summary>
        /// Source of HasHistory and of the count event that toggles the previous-passwords button.
        /// </summary>
        private HistoryManager _historyManager;
        private AppService.IRegisterService _registerService;
        private KeyChainManager _keychainManager;
        private ViewManager _viewManager;
        private ConnectionManager _connection;
        private DeviceManager _deviceManager;

        public ConnectedView()
        {
            InitializeComponent();
            _historyManager = (PasswordAnalysisFactory.AppService.GetHistoryManager());
            _registerService = PasswordAnalysisFactory.AppService.GetRegisterService();
            _keychainManager = PasswordAnalysisFactory.AppService.GetKeychainManager();
            _viewManager = PasswordAnalysisFactory.AppService.GetViewManager();
            _connection = PasswordAnalysisFactory.AppService.GetConnectionManager();
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
        }

        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The GA report runs on a background task, so Loaded does not wait for it.
            Task.Factory.StartNew(() => { GAManager.GetInstance().SendGAReport(GACategory.DeviceScan, GAction.ConnectSuccess, ""); });       
            // Delegates compare equal by target and method, so removing a new instance drops an
            // earlier subscription; this leaves exactly one subscription after repeated Loaded
            // calls.
            _historyManager.HistoryCountChangedEvent -= new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);
            _historyManager.HistoryCountChangedEvent += new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);

            connected_note.Text = string.Format(TS.UI.MultiLanguage.GetInstance().GetString("connected_view_device_note_tip"), PasswordAnalysis.Services.PasswordAnalysisFactory.AppService.AppConfig.Name);
            TS.UI.MultiLanguage.GetInstance().LanguageChangedEvent -= this.ConnectedEventHandler;
            TS.UI.MultiLanguage.GetInstance().LanguageChangedEvent += this.ConnectedEventHandler;

            // Hidden, not Collapsed, keeps the button's layout space when there is no history.
            view_prepassword.Visibility = _historyManager.HasHistory() ? Visibility.Visible : Visibility.Hidden;           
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

        public void ConnectedEventHandler(object sender, LanguageChangedEventArgs e)
        {
            connected_note.Text = string.Format(TS.UI.MultiLanguage.GetInstance().GetString("connected_view_device_note_tip"), PasswordAnalysis.Services.PasswordAnalysisFactory.AppService.AppConfig.Name);
            return;
        }
        public override void Dispose()
        {
            // An equal delegate instance removes the one added in Loaded.
            _historyManager.HistoryCountChangedEvent -= new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);
            TS.UI.MultiLanguage.GetInstance().LanguageChangedEvent -= this.ConnectedEventHandler;
            base.Dispose();
        }

        /// <summary>
        /// Scans the device on the backup page; a device with a backup password has it checked
        /// first, as for an import.
        /// </summary>
        private void Start_scan_Click(object sender, RoutedEventArgs e)
        {
            DeviceContext device = _deviceManager.GetActiveDevice();
            // The modal, centered password dialog appears only when there is an active device
            // whose backup has a password. Its result is not read, and the CanStart check follows
            // in both cases.
            if (device != null && PasswordAnalysisFactory.AppService.GetBackupManager().HaveBackupPassword(device.DeviceId))
            {
                PasswordMessageDialog passwordDialog = new PasswordMessageDialog(MultiLanguage.GetInstance().GetString("backup_password_msgbox_head_tip_restore"));
                passwordDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                passwordDialog.Owner = Application.Current.MainWindow;
                passwordDialog.ShowDialog();
            }
            // If CanStart is false, the click does nothing further and the view stays.
            if (_keychainManager.CanStart())
            {
                Protocols.ChangeView(NavigationOperation.GoToPage, this, "BackupAndDecryptView.xaml");
            }
        }

        private void View_prepassword_Click(object sender, RoutedEventArgs e)
        {
            // The "Home" label separates this report from the "ConnectTrust" one in
            // DevNeedTrustView.
            GAManager.GetInstance().SendGAReport(GACategory.PreviousFiles, GAction.ViewPreviousFiles, "Home");
            ViewManager.ChangeMainSubpageView(Models.ModuleLocation.History);
        }
    }
}
