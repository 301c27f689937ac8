using AppService;
using DeviceService;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Services;
using TS.UI.Presentations;

namespace PasswordAnalysis.ViewModels
{
    public class ImportViewModel : ViewModelBase
    {
        private DeviceManager _deviceManager;
        public RelayCommand StartCommand
        {
            get
            {
                // No active device leads to the disconnected page, an untrusted device to the trust
                // page, a locked device to the unlock page, otherwise source selection. _deviceManager is
                // set in OnActive, so the page must be activated before this runs.
                return new RelayCommand(p =>
                {
                    GAManager.GetInstance().SendGAReport(GACategory.Main, GAction.Password2Device, "");
                    var dev = _deviceManager.GetActiveDevice();
                    if (dev!=null)
                    {
                        if (!dev.IsTrust)
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "DevNeedTrustView.xaml");
                        }
                        else if (dev.IsLocked)
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "DevNeedUnlockView.xaml");
                        }
                        else
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportSourceView.xaml");
                        }
                    }
                    else
                    {
                        Protocols.ChangeView(NavigationOperation.GoToPage, this, "DisconnectedView.xaml");
                    }
                }, null);
            }
        }
        public override void OnActive()
        {
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            base.OnActive();
        }
    }
}
