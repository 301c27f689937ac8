using WindowsBootGeniusShared.Helper;

namespace WindowsBootGenius.ViewModels
{
    /// <summary>The fail reason; "Try again" goes back to the device page through ExecuteNavigate.</summary>
    public class RepairBurnFailPageVM : VMBase
    {
        public string FailTitle
        {
            get { return LanguageHelper.GetString("text_burning_failed_try_again"); }
        }

        public string FailReason
        {
            get { return LanguageHelper.GetString("text_fail_reason_" + CommonVM.Instance.CurFailReason); }
        }
    }
}
