using AppService;
using DeviceService;
using PasswordAnalysis.Services;

namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// View model of the scan page: the device being backed up and decrypted.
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
        }
    }
}
