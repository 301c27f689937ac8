using System;
using CommonRegister.ViewModels.NewRegister;
using CommonRegister.ViewModels;
using DllWrapper.Register;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// The actions a host sets so that the register and feedback windows can reach it.
    /// </summary>
    public static class CommonUrlAction
    {
        public static Action SupportAction;
        public static Action OrderFAQAction;
        public static Action CustomerCenterAction;
        public static Action RegisterQueryAction;
        public static Action ThanksRegisterAction;
        public static Action UnRegisterSuccessAction;
        public static Action<EnumBuyType> BuyProductAction;
        public static Action<string> OpenBrowserAction;
        public static Action<RegisterResult, RegisterInfoModel> RegisterStateChangedAction;
        /// <summary>Returns the folder of logs that feedback zips and sends.</summary>
        public static Func<string> CompressLog;

        public static void OnRegisterStateChanged(RegisterResult result)
        {
            RegisterStateChangedAction?.Invoke(result, NewRegisterBuyHelper.LogonViewModel.ViewData.UserInfo);
        }

        /// <summary>Analytics is not sent from here; the event is logged.</summary>
        public static void OnGACollect(string category, string action, string label)
        {
            LogHelper.WriteLog(string.Format("GA {0}/{1}/{2}", category, action, label));
        }
    }
}
