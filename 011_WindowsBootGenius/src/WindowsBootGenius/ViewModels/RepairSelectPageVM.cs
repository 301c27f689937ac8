using TS.MvvmLight.Command;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    /// <summary>
    /// The first page: make a bootable rescue medium, or follow the repair guide.
    /// </summary>
    public class RepairSelectPageVM : VMBase
    {
        public DelegateCommand ExecuteCreateMedia
        {
            get { return new DelegateCommand(() => Navigate.NavigateTo(PageToken.RepairBurnMainPage)); }
        }

        public DelegateCommand ExecuteRepairGuide
        {
            get { return new DelegateCommand(() => Navigate.NavigateTo(PageToken.RepairGuideOnePage)); }
        }
    }
}
