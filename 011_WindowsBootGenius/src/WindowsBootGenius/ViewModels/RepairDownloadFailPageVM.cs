using TS.MvvmLight.Command;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    public class RepairDownloadFailPageVM : VMBase
    {
        public DelegateCommand ExecuteRetry
        {
            get { return new DelegateCommand(() => Navigate.NavigateTo(PageToken.RepairDownloadPage)); }
        }

        public DelegateCommand ExecuteBack
        {
            get { return new DelegateCommand(() => Navigate.NavigateTo(PageToken.RepairBurnMainPage)); }
        }
    }
}
