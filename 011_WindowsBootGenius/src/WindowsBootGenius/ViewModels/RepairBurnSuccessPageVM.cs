using TS.MvvmLight.Command;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    public class RepairBurnSuccessPageVM : VMBase
    {
        /// <summary>Opens the boot guide as entered after a burn, so its trial check runs.</summary>
        public DelegateCommand ExecuteShowGuide
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    BaseHelper.EnterBurnSuccess(EnterBurnSuccessFlag.BurnSuccess);
                    CommonVM.Instance.CurModule = FunctionModule.Module_Instruction;
                    Navigate.NavigateTo(PageToken.BurnSuccessGuidePage);
                });
            }
        }
    }
}
