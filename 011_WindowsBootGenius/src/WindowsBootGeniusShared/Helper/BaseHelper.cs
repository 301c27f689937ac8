using WindowsBootGeniusShared.Models;

namespace WindowsBootGeniusShared.Helper
{
    public static class BaseHelper
    {
        /// <summary>How the burn-success guide was last entered; the guide page reads it when it loads.</summary>
        public static EnterBurnSuccessFlag EnterBurnSuccess_Flag { get; private set; }

        public static void EnterBurnSuccess(EnterBurnSuccessFlag flag)
        {
            EnterBurnSuccess_Flag = flag;
        }
    }
}
