using CommonRegister.Enums;
using CommonRegister.Helpers;
using DllWrapper.Register;
using DllWrapper.Weblog;

namespace CommonRegister.ViewModels.NewRegister
{
    /// <summary>
    /// Registers or logs on with the e-mail and code in ViewData by asking the licence service.
    /// </summary>
    public class LogonViewModel : RegisterViewModelBase
    {
        /// <summary>
        /// Returns the result; the state change reaches the host through CommonUrlAction.
        /// </summary>
        public EnumResultType Run(EnumCommonRegisterOperateType operate)
        {
            if (!OnProcessStarted(operate))
            {
                return ViewData.ResultType;
            }
            RegisterResult state = WeblogMgr.Instance().Register(ViewData.Email, ViewData.Code);
            EnumResultType result = state == RegisterResult.OK ? EnumResultType.Ok : EnumResultType.VertifyFailed;
            ViewData.UserInfo = state == RegisterResult.OK ? new RegisterInfoModel { Email = ViewData.Email } : null;
            CommonUrlAction.OnRegisterStateChanged(state);
            LogHelper.WriteLog(string.Format("{0} ended: {1}", operate, result));
            OnProcessEnded(operate, result);
            return result;
        }
    }
}
