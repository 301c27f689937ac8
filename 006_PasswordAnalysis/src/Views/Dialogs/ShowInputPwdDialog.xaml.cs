using Backup;
using CommonRegister;
using DeviceService;
using Messenger;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Services;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using TS.UI;
using TS.UI.Presentations;

namespace PasswordAnalysis.Views.Dialogs
{
    public partial class ShowInputPwdDialog : TS.UI.Controls.ModernWindow
    {
        /// <summary>
        /// Runs one backup password call on load, chosen by OperationType: 1 or 4 removes, 2 checks
        /// and 3 sets. OperationStatus holds the result for whoever showed the dialog.
        /// </summary>
        private Window dialog;
        BackupManager _backupManager;

        public string DeviceID { get; set; }
        public int OperationStatus { get; set; }

        public int OperationType { get; set; }

        public string UserInputPwd { get; set; }

        public bool isShow { get; set; }

        public ShowInputPwdDialog()
        {
            InitializeComponent();
            this.ShowInTaskbar = false;
            dialog = this;
        }

        private void Btn_ShowAgain_Click(object sender, RoutedEventArgs e)
        {
            // Retry reruns the operation that OperationType opened the dialog for.
            if (OperationType == 1 || OperationType == 4)
            {
                RemoveiOS13Password();
            }
            else if (OperationType == 3)
            {
                SetiOS13Password();
            }
            else
            {
                CheckiOS13Password();
            }

        }

        private void Dialog_Loaded(object sender, RoutedEventArgs e)
        {
            isShow = true;
            _backupManager = PasswordAnalysisFactory.AppService.GetBackupManager();

            // Starts at -35, so closing before any result arrives reports -35. OnClosing relies on
            // this for OperationType 4.
            OperationStatus = -35;

            if (OperationType == 1 || OperationType == 4)
            {
                RemoveiOS13Password();
            }
            else if (OperationType == 2)
            {
                CheckiOS13Password();
            }
            else if (OperationType == 3)
            {
                SetiOS13Password();
            }


            // Closes the dialog when the device disconnects. The registration is undone on
            // Unloaded.
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(DeviceDisconnectedMessage), (msg) =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                {
                    this.Close();
                }));
            });
        }

        /// <summary>
        /// 设置密码
        /// </summary>
        private void SetiOS13Password()
        {
            int res = -31;
            // Retry is disabled while the call runs. A -35 result enables it again, while -31 and
            // 0 close the window. Any other value leaves the window open with retry disabled.
            btn_ShowAgain.IsEnabled = false;
           
            Task.Factory.StartNew(() => {

                // Set and remove pass KeyChainManager.defaultPassword, not the user's input.
                res = _backupManager.SetBackupPassword(DeviceID, KeyChainManager.defaultPassword);
                DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                {
                    // Written on the UI thread before Close, so the caller of ShowDialog sees it
                    // once ShowDialog returns.
                    OperationStatus = res;
                    if (res == -35)
                    {
                        btn_ShowAgain.IsEnabled = true;
                    }
                    else if (res == -31 )
                    {
                        this.Close();
                    }
                    else if (res == 0)
                    {
                        this.Close();
                    }
                    
                }));
              
            });
        }

        /// <summary>
        /// 删除密码
        /// </summary>
        private void RemoveiOS13Password()
        {
            int res = -35;
            btn_ShowAgain.IsEnabled = false;

            
            Task.Factory.StartNew(() => {

                res = _backupManager.RemoveBackupPassword(DeviceID, KeyChainManager.defaultPassword);
                DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                {
                    OperationStatus = res;
                    if (res == -35)
                    {
                        btn_ShowAgain.IsEnabled = true;
                    }
                    else if (res == -31)
                    {
                        this.Close();
                    }
                    else if (res == 0)
                    {
                        this.Close();
                    }
                }));
               
                
            });
        }


        /// <summary>
        /// 验证密码
        /// </summary>
        private void CheckiOS13Password()
        {
            int res = -31;
            btn_ShowAgain.IsEnabled = false;
           
            Task.Factory.StartNew(() => {
                res = _backupManager.CheckBackupPassword(DeviceID, UserInputPwd);
                DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                {
                    OperationStatus = res;
                    if (res == -35)
                    {
                        btn_ShowAgain.IsEnabled = true;
                    }
                    else if (res == -31)
                    {
                        this.Close();
                    }
                    else if (res == 0)
                    {
                        this.Close();
                    }
                }));

            });
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            isShow = false;
            // Only a removal of type 4 still at -35 asks for confirmation. Accepting (the first
            // button) lets the close go on, and declining cancels it and keeps the dialog open.
            if (OperationType == 4 && OperationStatus == -35)
            {
                string message = MultiLanguage.GetInstance().GetString("msg_Remove_Password_hazard");
                string btnYes = MultiLanguage.GetInstance().GetString("msg_Remove_Password_Yes");
                string btnCancel = MultiLanguage.GetInstance().GetString("btn_cancel");
                var result = BuyContactMessageDialog2.ShowMessage(message, string.Empty, btnYes, btnCancel, this);
                if (result == TS.UI.Controls.MessageBoxResult.PurchaseProducts)
                {
                    isShow = false;
                    e.Cancel = false;
                    this.Hide();
                }
                else
                {
                    isShow = true;
                    e.Cancel = true;
                }
            }
        }

        private void Dialog_Unloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(DeviceDisconnectedMessage));
        }
    }
}
