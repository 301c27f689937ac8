/*
 * Runs the import of passwords onto a connected device and animates a progress bar for it. On
 * activation it resets progress, creates three 500 ms timers that creep the bar upward within
 * fixed ceilings, and registers handlers for backup, keychain-decrypt and restore messages. It
 * then calls ImportTheData, which on a worker thread runs the backup, AddPassData and the restore
 * in that order. GotoComplete stores the result in the ImportManager singleton and opens the
 * completion page on the UI thread. Progress moves from 0 to 0.2 before the backup, from 0.2 to
 * 0.8 with backup percentages, creeps toward 0.9 during decryption and toward 0.99 during the
 * restore, and reaches 1 only on success. OnDeactivate unregisters every handler and disposes the
 * timers, so each activation must be paired with a deactivation.
 */
using AppService;
using DeviceService;
using KeyChainDecrypt;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Helpers;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.Properties;
using PasswordAnalysis.Services;
using PasswordAnalysis.Views.Dialogs;
using Restore;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using TS.UI;
using TS.UI.Controls;
using TS.UI.Presentations;
using Backup;
using Messenger;

namespace PasswordAnalysis.ViewModels
{
    public class ImportingViewModel : DeviceStateViewModelBase
    {
        /// <summary>
        /// The three timers only animate the bar between stages. Real progress values come only
        /// from backup progress messages and the fixed values set on finish messages.
        /// </summary>
        private System.Timers.Timer _preBackupTimer;
        private System.Timers.Timer _decryptTimer;
        private System.Timers.Timer _restoreTimer;
        private readonly ViewManager viewManager = PasswordAnalysisFactory.AppService.GetViewManager();
        private DeviceManager _deviceManager;
        private BackupManager _backupManager;
        private AutoResetEvent _autoResetEvent = new AutoResetEvent(false);
        bool stopUpdateProgress;
        private KeyChainManager _keyChainManager;
        private static readonly string defaultSavePath =
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
            "\\Peldabex\\Keychain";
        /// <summary>
        /// Set in OnActive and read by GotoComplete to report how long the import took.
        /// </summary>
        DateTime ImportingTime;
        #region ImportingProperties
        private double progressValue;
        public double ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                OnNotifyPropertyChanged("ProgressValue");
            }
        }
        /// <summary>
        /// Starts at 5 and steps down to 4, 3, 2 and then 1 as progress passes band thresholds.
        /// </summary>
        private int remainingTime = 5;

        public int RemainingTime
        {
            get { return remainingTime; }
            set
            {
                if (stopUpdateProgress)
                {
                    return;
                }
                // Values below 1 are clamped, so 0 or a negative value is stored and shown as 1.
                if (value<1)
                {
                    value = 1;
                }
                remainingTime = value;
                OnNotifyPropertyChanged("RemainingTime");
            }
        }

        /// <summary>
        /// Decides which backed-up files are kept: the manifest and status files plus two fixed
        /// names. Matching is by substring, so any path prefix is accepted.
        /// </summary>
        private bool IsNecessaryFile(string fileName)
        {
            if (fileName.Contains("/Manifest.mbdb") || fileName.Contains("/Manifest.mbdx") || fileName.Contains("/Manifest.db") ||
                fileName.Contains("/Manifest.plist") || fileName.Contains("Status.plist") ||
                fileName.Contains("80fa782261261e54bb73c0253e5b6beefb6a2f39") ||
                fileName.Contains("51a4616e576dd33cd2abadfea874eb8ff246bf0e"))
            {
                return true;
            }
            return false;
        }
        private void GotoComplete(bool succeed)
        {
            // Elapsed minutes are rounded to two decimals for the report; for example, 90 seconds
            // gives 1.5.
            var costTime = (DateTime.Now- ImportingTime).TotalMinutes;
            if (succeed)
            {
                // Only success sets 1. After a failure the bar stays wherever it stopped.
                ProgressValue = 1;
                GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.ExportFinsh, Math.Round(costTime,2).ToString());
            }
            else
            {
                GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.ExportFail, Math.Round(costTime, 2).ToString());
            }
            // GotoComplete is called from the worker thread, so the status change and navigation
            // are marshalled to the UI dispatcher.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Singleton<ImportManager>.GetInstance().ImportStatus = succeed ? ImportStatus.Succeed : ImportStatus.Failed;
                Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportCompleteView.xaml");
            });
        }
        public override void OnDisconnected()
        {
            // The name is captured before the base handler runs, so the dialog text uses the value
            // from before that call.
            var deviceName = DeviceName;
            base.OnDisconnected();
            // Only the restore timer is stopped here. The other two timers stay alive until
            // OnDeactivate disposes them.
            _restoreTimer.Enabled = false;
            _restoreTimer.Stop();
            // After a success the progress equals exactly 1, so no disconnect dialog appears.
            if (progressValue < 1)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    DialogManager.ShowDisconnectDialog(string.Format(MultiLanguage.GetInstance().GetString("analyzingdev_view_disconnected"), deviceName));
                });
            }
        }

        /// <summary>
        /// Closing needs confirmation. On OK (the dialog's first button) the progress resets and the
        /// backup files are deleted before the close is allowed; Cancel keeps both.
        /// </summary>
        public override bool TryClose()
        {
            var message = MultiLanguage.GetInstance().GetString("do_you_want_to_close_the_program");
            var btnOk = MultiLanguage.GetInstance().GetString("btn_ok");
            var btnCancel = MultiLanguage.GetInstance().GetString("btn_cancel");
            var result = BuyContactMessageDialog2.ShowTwoButtonMessage(message, "", btnOk, btnCancel);

            if (result == TS.UI.Controls.MessageBoxResult.PurchaseProducts)
            {
                ProgressValue = 0;
                _keyChainManager.DeleteBackupFiles();
                return true;
            }
            else
            {
                return false;
            } 
        }
        #endregion
        public override void OnActive()
        {
            base.OnActive();
            // Timing, remaining time, status and progress are reset on every activation, so a
            // reused instance starts clean.
            ImportingTime = DateTime.Now;
            remainingTime = 5;
            var decryptRes = true;
            Singleton<ImportManager>.GetInstance().ImportStatus = ImportStatus.None;
            viewManager.CurrentOtherView = OtherViewType.Importing;
            ProgressValue = 0;

            // Each Elapsed tick runs on a thread-pool thread. Adding 0.005 every 500 ms takes
            // about 40 ticks, roughly 20 seconds, to go from 0 to the 0.2 ceiling.
            _preBackupTimer = new System.Timers.Timer(500);
            _preBackupTimer.Enabled = false;
            _preBackupTimer.Elapsed += (object p, ElapsedEventArgs q) =>
            {
                if (ProgressValue < 0.2)
                {
                    ProgressValue = ProgressValue + 0.005;
                }
            };

            // Starting from 0.8 after the backup, this timer needs 20 ticks, about 10 seconds, to
            // reach the 0.9 ceiling.
            _decryptTimer = new System.Timers.Timer(500);
            _decryptTimer.Enabled = false;
            _decryptTimer.Elapsed += (object p, ElapsedEventArgs q) =>
            {
                if (ProgressValue < 0.9)
                {
                    ProgressValue = ProgressValue + 0.005;
                }
            };

            // Starting from 0.9, steps of 0.002 take about 45 ticks, roughly 22 seconds, to reach
            // 0.99. The bar then waits there for the restore to finish.
            _restoreTimer = new System.Timers.Timer(500);
            _restoreTimer.Enabled = false;
            _restoreTimer.Elapsed += (object p, ElapsedEventArgs q) =>
            {
                if (ProgressValue < 0.99)
                {
                    ProgressValue = ProgressValue + 0.002;
                }
            };
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            _backupManager = PasswordAnalysisFactory.AppService.GetBackupManager();
            _keyChainManager = PasswordAnalysisFactory.AppService.GetKeychainManager();
            // This one device reference is captured by every handler below and by ImportTheData.
            var activeDevice = _deviceManager.GetActiveDevice();
            GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.ExportStart, "");

            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(BackupBeginMessage),
                p => { LoggerService.WriteLog("importing  backup begin message.");
                    var path = (p as BackupBeginMessage).BackupPath;
                });

            // When the backup is ready, the trust helper is opened and the pre-backup creep
            // starts. BackupReadyCompleteMessage stops the creep, and BackupPasscodeShowedMessage
            // closes the helper.
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(BackupReadyMessage), p =>
            {
                IosTrustWinHelper.Ios16TrustOpen(activeDevice);
                _preBackupTimer.Enabled = true;
                _preBackupTimer.Start();
            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(BackupReadyCompleteMessage), p =>
            {
                _preBackupTimer.Enabled = false;
                _preBackupTimer.Stop();
            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(BackupPasscodeShowedMessage), msg =>
            {
                IosTrustWinHelper.Ios16TrustClose();

            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(BackupBackingFileMessage), p =>
            {
                var msg = p as BackupBackingFileMessage;
                // Attaches IsNecessaryFile, bound to this message's local file name, as the
                // message's IsSaveFile callback.
                msg.IsSaveFile += () => IsNecessaryFile(msg.LocalFileName);
            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(BackupBackingProgressMessage), p =>
            {
                // Maps backup percent 0–100 onto 0.2–0.8. For example, 50 gives 50 × 0.6 / 100 +
                // 0.2 = 0.5.
                var value = (p as BackupBackingProgressMessage).Progress *(0.8-0.2) / 100+0.2;
                // The remaining-time step uses the progress value from before this update. Below
                // 0.2 it is left unchanged.
                if (ProgressValue>=0.2&& ProgressValue<0.4)
                {
                    RemainingTime = 4;
                }
                else if (ProgressValue >= 0.4 && ProgressValue < 0.6)
                {
                    RemainingTime = 3;
                }
                else if (ProgressValue >= 0.6)
                {
                    RemainingTime = 2;
                }
                ProgressValue = value;
            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(BackupFailedMessage), p =>
            {
                

            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(BackupFinishMessage), p =>
            {
                // Finishing the backup snaps the bar to the top of the backup band, whatever the
                // last percent message reported.
                ProgressValue = 0.8;
                RemainingTime =1;
            });
            
            // No shown handler stops the decrypt timer. Once the restore pushes progress past 0.9,
            // its ceiling check makes each tick do nothing.
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(KeyChainDecryptStartMessage), p =>
            {
                LoggerService.WriteLog(" importing  Receive decrypt Start message.");
                _decryptTimer.Enabled = true;
                _decryptTimer.Start();
            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(KeyChainDecryptEndMessage), p =>
            {
            });

            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(RestoreBeginMessage), p =>
            {
                _restoreTimer.Enabled = true;
                _restoreTimer.Start();
            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(RestoreReadyMessage), p =>
            {

            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(RestoreReadyCompleteMessage), p =>
            {
            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(RestoreProgressMessage), p =>
            {
                
            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(RestoreFailMessage), p =>
            {
                
            });
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(RestoreFinishMessage), p =>
            {
                ProgressValue = 0.99;
                _restoreTimer.Enabled = false;
                _restoreTimer.Stop();
                // After the restore, the device's unique ID is added through the register service.
                PasswordAnalysisFactory.AppService.GetRegisterService().AddDeviceID(activeDevice.Content.UniqueDeviceID);
            });
            // The handlers are registered even without a device, so the unregistering in
            // OnDeactivate always matches them.
            if (activeDevice != null)
            {
                ImportTheData(activeDevice, decryptRes);
            }

        }
        /// <summary>
        /// Unregisters every message type that OnActive registered. Because the timers are disposed
        /// here, OnActive must run again to create new ones before this page is reused.
        /// </summary>
        public override void OnDeactivate()
        {
            //取消对备份消息的观察
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(BackupBeginMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(BackupReadyMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(BackupReadyCompleteMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(BackupPasscodeShowedMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(BackupBackingFileMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(BackupBackingProgressMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(BackupFailedMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(BackupFinishMessage));
            //取消对解密消息的观察
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(KeyChainDecryptStartMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(KeyChainDecryptEndMessage));
            //取消对重置消息的观察
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(RestoreBeginMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(RestoreReadyMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(RestoreReadyCompleteMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(RestoreProgressMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(RestoreFailMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(RestoreFinishMessage));

            _preBackupTimer.Dispose();
            _decryptTimer.Dispose();
            _restoreTimer.Dispose();
            base.OnDeactivate();

        }

        /// <summary>
        /// The backup, the keychain write and the restore run on a dedicated long-running thread.
        /// With no backup password set, that thread first waits for the dialog below to set the
        /// default password.
        /// </summary>
        public void ImportTheData(DeviceContext activeDevice, bool decryptRes)
        {
            // Whether a backup password exists selects the password passed to AddPassData: the
            // user's password or the default one.
            var hasPassword = _backupManager.HaveBackupPassword(activeDevice.DeviceId);
            Singleton<ImportManager>.GetInstance().ImportStatus = ImportStatus.Running;
            var pwd = KeyChainManager.defaultPassword;
            if (hasPassword)
            {
                pwd = _keyChainManager.UserPassword;
            }
            ShowInputPwdDialog dialog = null;
            AutoResetEvent dialogClosed = new AutoResetEvent(false);
            Task.Factory.StartNew(() =>
            {
                var keyChainDecrypt = new KeyChainDecryptWrapper();
                // The same backup path is the output of the backup and the input to both
                // AddPassData and Restore.
                var backupTarget = _backupManager.GetBackupSavedPath(activeDevice.DeviceId, true);
                var destPath = _keyChainManager.TempPath;
                if (!hasPassword)
                {
                    // Set once the dialog has closed.
                    dialogClosed.WaitOne();
                }
                var json = _keyChainManager.GetImportDataJson();
                // The && chain short-circuits. A failed backup skips AddPassData and Restore,
                // AddPassData counts as success only when it returns 0, and GotoComplete receives
                // a single result either way.
                GotoComplete(_backupManager.StartBackup(activeDevice.DeviceId, true)
                    && keyChainDecrypt.AddPassData(backupTarget, destPath, pwd,json) == 0
                    && new RestoreManager(_deviceManager, Messenger.Messenger.Default).Restore(activeDevice.DeviceId, backupTarget));
            },
            default(CancellationToken),
            TaskCreationOptions.LongRunning,
            TaskScheduler.Default);

            if (!hasPassword)
            {
                // Invoke is synchronous and ShowDialog blocks, so this method returns only after
                // the dialog, which sets the default backup password (OperationType 3), closes.
                DispatcherHelper.UIDispatcher.Invoke(new Action(() => {
                    dialog = new ShowInputPwdDialog();
                    dialog.Owner = Application.Current.MainWindow;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dialog.DeviceID = activeDevice.DeviceId;
                    dialog.OperationType = 3;
                    dialog.ShowDialog();
                    dialogClosed.Set();
                }));
            }
        }
    }
}
