/*
 * Results that the register dialog can return to its caller.
 */
namespace PasswordAnalysis.Views.Menu
{
    public enum RegisterDialogResult
    {
        RegisterDialogResult_None,//无

        RegisterDialogResult_FreeTrial,//免注册

        RegisterDialogResult_BuyNow,//立即购买

        RegisterDialogResult_Register//输入序列号
    }
}
