using TS.MvvmLight.Command;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    public class RepairBurnFailPageVM : VMBase
    {
        public string FailReason
        {
            get { return LanguageHelper.GetString("text_fail_reason_" + CommonVM.Instance.CurFailReason); }
        }

        /// <summary>Back to the device page to choose a device and try again.</summary>
        public DelegateCommand ExecuteRetry
        {
            get { return new DelegateCommand(() => Navigate.NavigateTo(PageToken.RepairBurnMainPage)); }
        }
    }
}
