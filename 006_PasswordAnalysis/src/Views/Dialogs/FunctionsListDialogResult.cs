namespace PasswordAnalysis.Views.Dialogs
{
    /// <summary>
    /// 功能列表结果
    /// </summary>
    public enum FunctionsListDialogResult
    {
        /// <summary>
        /// Value 0, so an unassigned result reads as _None.
        /// </summary>
        FunctionsListDialogResult_None,//无

        FunctionsListDialogResult_Register,//注册

        FunctionsListDialogResult_FreeTrial,//免费试用

        FunctionsListDialogResult_BuyNow,//立即购买
    }
}
