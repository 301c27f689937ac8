using System.Threading.Tasks;
using System.Windows;
using AppService;
using DeviceService;
using PasswordAnalysis.Services;
using PasswordAnalysis.Views.Dialogs;
using TS.UI.Presentations;

namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// View model of the scan page: the device being backed up and decrypted. The scan starts with
    /// the page and ends on the password page; its failures are shown by the page through the
    /// keychain manager's events.
    /// </summary>
    public class BackupAndDecryptViewModel : ViewModelBase
    {
        private DeviceContext currentDevice;

        public DeviceContext CurrentDevice
        {
            get { return currentDevice; }
            set
            {
                currentDevice = value;
                OnNotifyPropertyChanged("CurrentDevice");
            }
        }

        public override void OnActive()
        {
            CurrentDevice = PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice();
            base.OnActive();
            DeviceContext device = CurrentDevice;
            if (device == null)
            {
                return;
            }
            // Started once the page has loaded, so that the page listens to the failure events.
            DispatcherHelper.UIDispatcher.BeginInvoke(() => Task.Factory.StartNew(() =>
            {
                if (PasswordAnalysisFactory.AppService.GetKeychainManager().Scan(device, () => SetDefaultPassword(device)) != null)
                {
                    Protocols.ChangeView(NavigationOperation.GoToPage, this, "PasswordView.xaml");
                }
            }));
        }

        /// <summary>
        /// Sets the default backup password on the device through the dialog (OperationType 3); its
        /// result once it has closed.
        /// </summary>
        private static int SetDefaultPassword(DeviceContext device)
        {
            int status = -35;
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                ShowInputPwdDialog dialog = new ShowInputPwdDialog();
                dialog.Owner = Application.Current.MainWindow;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dialog.DeviceID = device.DeviceId;
                dialog.OperationType = 3;
                dialog.ShowDialog();
                status = dialog.OperationStatus;
            });
            return status;
        }
    }
}
