using TS.MvvmLight.Command;

namespace WindowsBootGenius.ViewModels
{
    /// <summary>
    /// Tips for a drive that is not found; Back returns to the page that opened it.
    /// </summary>
    public class RepairSolveProblemVM : VMBase
    {
        public DelegateCommand ExecuteBack
        {
            get { return new DelegateCommand(() => Navigate.NavigateTo(CommonVM.Instance.CurPageToRemember)); }
        }
    }
}
