using System.Windows;
using CommonRegister.Enums;
using CommonRegister.ViewModels.NewRegister;
using CommonRegister.Views;
using DllWrapper.Weblog;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// Entry to the account: logon, registration and the buy window.
    /// </summary>
    public static class NewRegisterBuyHelper
    {
        public static LogonViewModel LogonViewModel { get; } = new LogonViewModel();

        public static bool IsRegisted
        {
            get { return WeblogMgr.Instance().IsRegsitered(); }
        }

        /// <summary>
        /// Logs the kept account on in the background; without a kept account nothing runs.
        /// </summary>
        public static void AutoLogon()
        {
            string email = WeblogMgr.Instance().GetRegEmail();
            if (string.IsNullOrEmpty(email))
            {
                return;
            }
            LogonViewModel.ViewData.Email = email;
            LogonViewModel.Run(EnumCommonRegisterOperateType.LogOnBackground);
        }

        public static void ShowRegister()
        {
            RegisterHelper.ShowReigster(ResourceDictionaryHelper.CurrentCulture, RegisterHelper.AppName, Application.Current?.MainWindow);
        }

        public static void ShowLogonView()
        {
            ShowDialog(new LogonView { DataContext = LogonViewModel }, Application.Current?.MainWindow);
        }

        /// <summary>
        /// Opens the buy page in its own window; a modal window blocks its owner until it is closed.
        /// </summary>
        public static void ShowCNBuy(string url, Window owner, bool isModal = true, int height = 0)
        {
            BuyView view = new BuyView(url);
            if (height > 0)
            {
                view.Height = height;
            }
            if (isModal)
            {
                ShowDialog(view, owner);
            }
            else
            {
                view.Owner = owner;
                view.Show();
            }
        }

        internal static void ShowDialog(Window view, Window owner)
        {
            if (ResourceDictionaryHelper.IsArabic)
            {
                view.FlowDirection = FlowDirection.RightToLeft;
            }
            if (owner != null && owner.IsLoaded)
            {
                view.Owner = owner;
            }
            view.ShowDialog();
        }
    }
}
