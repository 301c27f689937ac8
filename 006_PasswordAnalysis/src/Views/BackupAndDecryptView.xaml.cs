/*
 * Dialog view shown while the device backup and keychain decryption run. It gets the keychain
 * manager, backup manager and app config from the app service factory and binds to the shared
 * BackupAndDecryptViewModel. Loaded registers messenger handlers for device disconnect and
 * decryption end, keeps the note text in the current language, and subscribes to three keychain
 * events; each handler moves its work onto the UI thread and closes the view, sometimes first
 * showing a message or navigating. The two failure-dialog fields are shared: the disconnect
 * handler closes whichever of them is open instead of showing a new message. Dispose undoes these
 * registrations.
 */
namespace PasswordAnalysis.Views {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using Messenger;
    using TS.UI;
    using TS.UI.Presentations;
    using AppService;
    using DeviceService;
    using KeyChainDecrypt;
    using TS.UI.Controls;
    /// <summary>
    /// BackupAndDecryptView.xaml 的交互逻辑
    /// </summary>
    public partial class BackupAndDecryptView : ViewDialogBase {
    
        /// <summary>
        /// Raises the failure, password and cancel events handled below; also deletes backup files
        /// when the device disconnects.
        /// </summary>
        private PasswordAnalysis.Managers.KeyChainManager _keyChainManager;  
        /// <summary>
        /// Used only to stop the active device's backup when backup or decryption fails.
        /// </summary>
        private Backup.BackupManager _backupManager;
        /// <summary>
        /// Its Name fills the app name into the localized messages.
        /// </summary>
        private AppConfig appConfig;

        /// <summary>
        /// Filled through the out parameter of FailedShowMessage: scanFailedDialog by the
        /// disconnect handler, checkFailedDialog by the backup-password failure handler.
        /// </summary>
        PasswordAnalysis.Controls.OkMessageDialog2 scanFailedDialog;
        PasswordAnalysis.Controls.OkMessageDialog2 checkFailedDialog;
        public BackupAndDecryptView()
        {
            _keyChainManager = (PasswordAnalysis.Services.PasswordAnalysisFactory.AppService.GetKeychainManager());
            _backupManager = PasswordAnalysis.Services.PasswordAnalysisFactory.AppService.GetBackupManager();
            // The instance comes from the shared locator, so the failure handler below reads
            // CurrentDevice from the same view model the view binds to.
            this.DataContext = ViewModels.ViewModelLocator.GetInstance().BackupAndDecryptViewModel;
            appConfig = PasswordAnalysis.Services.PasswordAnalysisFactory.AppService.AppConfig;
            this.InitializeComponent();

            
        }


        /// <summary>
        /// Sends a device-scan GA report, then opens the data cable product link with an empty
        /// argument.
        /// </summary>
        private void btn_analyzingdev_guide_tools(object sender, System.Windows.RoutedEventArgs e)
        {
            Managers.GAManager.GetInstance().SendGAReport(Managers.GACategory.DeviceScan, Managers.GAction.StartScanDeviceLead, "");
            TSCommon.ProductManager.Instance().JumpLink(TSCommon.ProductLinkType.DataCable, string.Empty);
        }


        private void ViewBase_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Registration is keyed by this instance and message type; Dispose unregisters the
            // same pairs.
            global::Messenger.Messenger.Default.Register<MessageBase>(this, typeof(DeviceDisconnectedMessage), msg => {
                // The message may arrive off the UI thread, and the dialogs and Close that follow
                // must run on the dispatcher.
                TS.UI.Presentations.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // Three cases. If this view already shows a failure dialog, the disconnect
                        // only closes it. If no shared disconnected dialog is open, a new
                        // scan-failed message is shown. If one is open, nothing more is shown. The
                        // view closes in every case.
                        if ( scanFailedDialog!=null || checkFailedDialog!=null )
                        {
                            if ( scanFailedDialog !=null )
                            {
                                scanFailedDialog.Close();
                            }
                            if ( checkFailedDialog !=null )
                            {
                                checkFailedDialog.Close();
                            }
                        }
                        else if ( Managers.DialogManager.DisconnectedDialog == null )
                        {
                            // The partial backup files are deleted before the failure message
                            // appears.
                            _keyChainManager.DeleteBackupFiles();                              
                            // The "scanFailed" text is formatted with the app name as {0}, and the
                            // title is the app name. The dialog is kept in scanFailedDialog, so a
                            // later disconnect closes it.
                            PasswordAnalysis.Controls.OkMessageDialog2.FailedShowMessage(string.Format(TS.UI.MultiLanguage.GetInstance().GetString("scanFailed"), appConfig.Name), appConfig.Name, out scanFailedDialog);
                        }
                        Close();
                        return;
                    });
                    return;            
            });            

            // When decryption ends, this view only logs and closes itself; it does no navigation
            // of its own.
            global::Messenger.Messenger.Default.Register<MessageBase>(this, typeof(KeyChainDecryptEndMessage), msg => {
                 LoggerService.WriteLog(" BckupDecrypt  Viewclose end message.");
                TS.UI.Presentations.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Close();
                        return;
                    });
                    return;
            });


            // BackupEventHandler repeats this same formatting after a language change.
            Backup_note.Text = string.Format(MultiLanguage.GetInstance().GetString("connected_view_device_note_tip"), PasswordAnalysis.Services.PasswordAnalysisFactory.AppService.AppConfig.Name);
            // Removing before adding leaves a single subscription if Loaded fires more than once.
            TS.UI.MultiLanguage.GetInstance().LanguageChangedEvent -= this.BackupEventHandler;
            TS.UI.MultiLanguage.GetInstance().LanguageChangedEvent += this.BackupEventHandler;
            // Dispose removes these three subscriptions.
            _keyChainManager.BackupOrDecryptFailedEvent += this._keyChainManager_BackupOrDecryptFailedEvent;
            _keyChainManager.SetBackupPasswordFailedEvent += this._keyChainManager_SetBackupPasswordFailedEvent;
            _keyChainManager.UserCancelsSetPasswordEvent += this._keyChainManager_UserCancelsSetPasswordEvent;
            return;
        }

        /// <summary>
        /// Closes any shared disconnected dialog, then shows the "checkPasswordSetSucceed" text
        /// under an "analysisFailure" title, keeps it in checkFailedDialog, and closes the view.
        /// </summary>
        private void _keyChainManager_SetBackupPasswordFailedEvent(object sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (Managers.DialogManager.DisconnectedDialog != null)
                {
                    Managers.DialogManager.DisconnectedDialog.Close();
                }
                PasswordAnalysis.Controls.OkMessageDialog2.FailedShowMessage(MultiLanguage.GetInstance().GetString("checkPasswordSetSucceed"), MultiLanguage.GetInstance().GetString("analysisFailure"), out checkFailedDialog);
                Close();
            });
            // This navigation is outside the dispatched lambda, so it runs on the thread that
            // raised the event.
            ViewModels.Protocols.ChangeView(ViewModels.NavigationOperation.BrowseBack, this, "ViewPMView.xaml");
        }

        /// <summary>
        /// The user cancelled setting the password: closes the dialogs and the view without a
        /// message, then browses back.
        /// </summary>
        private void _keyChainManager_UserCancelsSetPasswordEvent(object sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (Managers.DialogManager.DisconnectedDialog != null)
                {
                    Managers.DialogManager.DisconnectedDialog.Close();
                }

                Close();
            });
            ViewModels.Protocols.ChangeView(ViewModels.NavigationOperation.BrowseBack, this, "DisconnectedView.xaml");
        }

        /// <summary>
        /// On the UI thread: stops the backup for the active device (if there is none, no backup is
        /// stopped), replaces any open disconnected dialog with a new one naming the view model's
        /// current device, goes to DisconnectedView.xaml only if the user picks Determine, and
        /// closes the view either way.
        /// </summary>
        private void _keyChainManager_BackupOrDecryptFailedEvent(object sender, PasswordAnalysis.Managers.BackupOrDecryptFailedEventArgs args)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                DeviceService.DeviceContext context = PasswordAnalysis.Services.PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice();
                if (context != null)
                {
                    _backupManager.StopBackup(context.DeviceId);
                }
                if (Managers.DialogManager.DisconnectedDialog != null)
                {
                    Managers.DialogManager.DisconnectedDialog.Close();
                }


                string name = PasswordAnalysis.Services.PasswordAnalysisFactory.AppService.AppConfig.Name;
                if (Managers.DialogManager.ShowDisconnectDialog(string.Format(TS.UI.MultiLanguage.GetInstance().GetString("analyzingdev_view_disconnected"), ViewModels.ViewModelLocator.GetInstance().BackupAndDecryptViewModel.CurrentDevice.Content.DeviceName)) == TS.UI.Controls.MessageBoxResult.Determine)
                {
                    ViewModels.Protocols.ChangeView(ViewModels.NavigationOperation.GoToPage, this, "DisconnectedView.xaml");
                }
                Close();
            });
            return;
        }

        /// <summary>
        /// Reapplies the note text in the newly selected language.
        /// </summary>
        public void BackupEventHandler(object sender, LanguageChangedEventArgs e)
        {
            Backup_note.Text = string.Format(MultiLanguage.GetInstance().GetString("connected_view_device_note_tip"), PasswordAnalysis.Services.PasswordAnalysisFactory.AppService.AppConfig.Name);
            return;
        }
        /// <summary>
        /// Undoes the messenger registrations, keychain and language event subscriptions made in
        /// Loaded, so a disposed view gets no more of these callbacks.
        /// </summary>
        public override void Dispose()
        {
            global::Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(DeviceDisconnectedMessage));
            global::Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(KeyChainDecryptEndMessage));
            _keyChainManager.BackupOrDecryptFailedEvent -= this._keyChainManager_BackupOrDecryptFailedEvent;
            _keyChainManager.SetBackupPasswordFailedEvent -= this._keyChainManager_SetBackupPasswordFailedEvent;
            _keyChainManager.UserCancelsSetPasswordEvent -= this._keyChainManager_UserCancelsSetPasswordEvent;
            TS.UI.MultiLanguage.GetInstance().LanguageChangedEvent -= this.BackupEventHandler;
            base.Dispose();
        }

    }
}
