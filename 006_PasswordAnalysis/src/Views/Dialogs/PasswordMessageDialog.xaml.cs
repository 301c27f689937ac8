using AppService;
using Backup;
using CommonRegister;
using DeviceService;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Services;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using TS.UI.Presentations;
using DllWrapper;
using TSCommon;
using TS.UI;

namespace PasswordAnalysis.Views.Dialogs
{
    /// <summary>
    /// PasswordMessageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordMessageDialog : TS.UI.Controls.ModernWindow
    {
        /// <summary>
        /// Asks for the backup password. A result of 0 stores it in the keychain manager and closes
        /// the window. Any other result clears the box so the user can try again.
        /// </summary>
        BackupManager _backupManager;
        DeviceManager _deviceManager;
        KeyChainManager _keychainManager;
        /// <summary>
        /// Cleared on Closed, so a check that finishes after the window is gone does not call
        /// SetPassword.
        /// </summary>
        bool canChangePassword = true;
        /// <summary>
        /// Stays -31 until a check writes a result, and only 0 counts as success. It is public, so
        /// it can still be read after the dialog closes.
        /// </summary>
        public int checkRes = -31;
        /// <summary>
        /// Looked up on Loaded and may be null, so every use is null-checked.
        /// </summary>
        Button btn_close;

        private string _strTitle = string.Empty;
        public PasswordMessageDialog(string msg)
        {
            _backupManager = PasswordAnalysisFactory.AppService.GetBackupManager();
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            _keychainManager = PasswordAnalysisFactory.AppService.GetKeychainManager();

            _strTitle  = msg;
            InitializeComponent();
        }

        private void btn_check_Click(object sender, RoutedEventArgs e)
        {
            string pwd = pb_text.Password;
            // Empty input shows the warning and starts no check.
            if (string.IsNullOrEmpty(pwd))
            {
                tb_warning.Visibility = Visibility.Visible;
                return;
            }


            // Closing stays disabled while the check runs. Both outcomes enable it again.
            if (btn_close != null)
            {
                btn_close.IsEnabled = false;
            }
            // sp_tmp1 is shown at load and sp_tmp2 during the check. The failure branch swaps them
            // back.
            sp_tmp1.Visibility = Visibility.Collapsed;
            sp_tmp2.Visibility = Visibility.Visible;

            Task.Factory.StartNew(() =>
            {
                DeviceContext device = _deviceManager.GetActiveDevice();
                if (device != null)
                {
                    string productVer = device.Content.ProductVersion;
                    // With no active device or an empty version the task ends early, and checkRes
                    // keeps its earlier value.
                    if (string.IsNullOrEmpty(productVer)) return;
                    // Version.Parse throws on a malformed string. The continuation still runs,
                    // with checkRes unchanged.
                    Version curV = Version.Parse(productVer);
                    int iVerMajor = curV.Major;

                    // Set before the check, whatever its result.
                    _keychainManager.UserPassword = pwd;

                    // Below major version 13 the backup manager checks directly. From 13 on,
                    // ShowInputPwdDialog runs the check with OperationType 2, and its OperationStatus
                    // becomes the result.
                    if (iVerMajor < 13)
                    {
                        checkRes = _backupManager.CheckBackupPassword(device.DeviceId, pwd);
                    }
                    else
                    {
                        // Invoke blocks this worker until the modal dialog closes, so checkRes is
                        // written before the continuation reads it.
                        DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
                        {
                            ShowInputPwdDialog win = new ShowInputPwdDialog();

                            win.Owner = Application.Current.MainWindow;
                            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            win.OperationType = 2;//验证密码
                            win.DeviceID = device.DeviceId;
                            win.UserInputPwd = pwd;
                            win.ShowDialog();
                            checkRes = win.OperationStatus;
                        }));
                    }
                }
            }).ContinueWith((a) =>
            {
                // The continuation runs off the UI thread, so window changes go through
                // CheckBeginInvokeOnUI.
                if (checkRes == 0)
                {
                    Task.Factory.StartNew(() =>
                    {
                        GAManager.GetInstance().SendGAReport(GACategory.DeviceScan, GAction.DevcieBackupPasswordCheckOK, "");
                    });
                    LoggerService.WriteLog(string.Format("Set password Succeed!"));
                    if (canChangePassword)
                    {
                        _keychainManager.SetPassword(pwd);
                        _keychainManager.IsPasswordOk = true;
                        DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                        {
                            if (btn_close != null)
                            {
                                btn_close.IsEnabled = true;
                            }
                            this.Close();
                        }));
                    }
                }
                else
                {
                    LoggerService.WriteLog(string.Format("Set password failed!"));
                    DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                    {
                        sp_tmp1.Visibility = Visibility.Visible;
                        sp_tmp2.Visibility = Visibility.Collapsed;
                        tb_warning.Visibility = Visibility.Visible;
                        pb_text.Password = string.Empty;
                        pb_text.Focus();
                        if (btn_close != null)
                        {
                            btn_close.IsEnabled = true;
                        }
                    }));
                    
                }
            });
        }

        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _keychainManager.IsPasswordOk = false;
            canChangePassword = true;
            tb_warning.Visibility = Visibility.Collapsed;
            sp_tmp1.Visibility = Visibility.Visible;
            sp_tmp2.Visibility = Visibility.Collapsed;
            // PART_Close comes from the window template, which is only applied once the window has
            // loaded.
            btn_close = VisualTreeHelperEx.GetChildObject<Button>(this, "PART_Close");
            if (btn_close != null)
            {
                btn_close.IsEnabled = true;
            }
            Task.Factory.StartNew(() =>
            {
                GAManager.GetInstance().SendGAReport(GACategory.DeviceScan, GAction.DevcieBackupPasswordStartCheck, "");
            });

            // Applies the current flow direction once before subscribing to later changes.
            LanService_LanguageChanged(null, null);
            pb_text.Focus();
            // Removing before adding keeps a single subscription when Loaded fires more than once.
            MultiLanguage.GetInstance().LanguageChangedEvent -= new LanguageChangedEventHandler(LanService_LanguageChanged);
            MultiLanguage.GetInstance().LanguageChangedEvent += new LanguageChangedEventHandler(LanService_LanguageChanged);
        }

        private void btn_iphone_backup_Click(object sender, RoutedEventArgs e)
        {
            TSCommon.Util.Instance().JumpLink(TSCommon.ProductLinkType.LinkTS, "iPhoneBackupUnlock");
        }

        private void ModernWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Return takes the same path as the button, including the empty-input warning.
                btn_check_Click(sender, e);
            }
        }

        private void LanService_LanguageChanged(object sender, LanguageChangedEventArgs e)
        {
            if (gd_PMD_content != null)
            {
                // Arabic switches the content grid to right-to-left.
                if (MultiLanguage.GetInstance().DefaultLanguage.Name == "ar")
                {
                    gd_PMD_content.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                }
                else
                {
                    gd_PMD_content.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                }
            }
        }



        private void ModernWindow_Closed(object sender, EventArgs e)
        {
            canChangePassword = false;
            MultiLanguage.GetInstance().LanguageChangedEvent -= new LanguageChangedEventHandler(LanService_LanguageChanged);
        }

        private void TextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            tbTitle.Text = _strTitle;
        }
    }
}
