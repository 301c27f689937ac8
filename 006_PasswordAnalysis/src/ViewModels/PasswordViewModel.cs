using AppService;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;

namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// View model of the password page: the scan that the keychain manager opened.
    /// </summary>
    public class PasswordViewModel : ViewModelBase
    {
        private Keychain keychain;

        public Keychain Keychain
        {
            get { return keychain; }
            set
            {
                keychain = value;
                OnNotifyPropertyChanged("Keychain");
            }
        }

        public override void OnActive()
        {
            Keychain = PasswordAnalysisFactory.AppService.GetKeychainManager().CurrentKeychain;
            base.OnActive();
        }
    }
}
