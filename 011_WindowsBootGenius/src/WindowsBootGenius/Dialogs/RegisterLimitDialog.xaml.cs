/*
 * Offers register, buy and free-trial choices and records the choice in ReturnModel, which stays
 * None if the window is closed another way. Call SetFrom before the buttons are used, because the
 * origin it stores picks the analytics labels sent with each choice. Register and free trial close
 * the dialog. Buy opens the purchase page over the main window and leaves this dialog open.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TS.UI.Controls;
using WindowsBootGeniusShared.Models;
using WindowsBootGeniusShared.Helper.GA;
using TSCommon;
using WindowsBootGeniusShared.Helper;
using CommonRegister.Helpers;

namespace WindowsBootGenius.Dialogs
{
    /// <summary>
    /// RegisterLimitDialog.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterLimitDialog : ModernWindow
    {
        private RegisterDlgReturnModel returnModel = RegisterDlgReturnModel.None;
        public RegisterDlgReturnModel ReturnModel
        {
            get { return this.returnModel; }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so the Equals calls on it do not fail when
        /// SetFrom was never called.
        /// </summary>
        private string _from { get; set; } = string.Empty;

        public RegisterLimitDialog()
        {
            InitializeComponent();
        }

        private void RegisterButton_Click(object sender, RoutedEventArgs e)
        {
            // An origin of "Repair", in any letter case, is reported as "Pop-up"; any other origin
            // is reported as "Title".
            GA.SendGAReport(GACategory.GA_EVENT_CATEGORY_4MainDlg, GAction.OpenRegisterPage, _from.Equals("Repair", StringComparison.CurrentCultureIgnoreCase) ? "Pop-up" : "Title", true);
            returnModel = RegisterDlgReturnModel.Register;
            // The dialog closes before the registration window opens, and that window is owned by
            // the main window.
            Close();
            RegisterHelper.ShowReigster(LanguageHelper.Instance.CurrentCulture, "示例Windows系统工具箱", Application.Current.MainWindow);
        }

        private void BuyNowButton_Click(object sender, RoutedEventArgs e)
        {
            GA.SendGAReport(GACategory.GA_EVENT_CATEGORY_4MainDlg, GAction.OpenBuyPage, _from.Equals("Repair", StringComparison.CurrentCultureIgnoreCase) ? "Pop-up" : "Title", true);
            returnModel = RegisterDlgReturnModel.BuyNow;

            string address = CenterClient.Instance().GetLinkAddress(ProductLinkType.NXZBuy, "NxzBuy");

            NewRegisterBuyHelper.ShowCNBuy(address, Application.Current.MainWindow,  false, 477);

            // A second report goes to the shopping-cart category. It uses FromWindowsRepair only
            // when the origin is exactly "Repair".
            WindowsBootGeniusShared.Helper.GA.GA.SendGAReport(WindowsBootGeniusShared.Helper.GA.GACategory.GA_EVENT_CATEGORY_4Shopcart, _from.Equals("Repair") ? GAction.FromWindowsRepair : GAction.FromShopCartiCon, "", true);
        }

        private void TextBlock_Free_trial(object sender, MouseButtonEventArgs e)
        {
            returnModel = RegisterDlgReturnModel.FreeTrial;
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        private void ShowProblemDialog()
        {
            if (!AppConfigHelper.Instance.HasShowSolveProblem && returnModel != RegisterDlgReturnModel.Register)
            {
                AppConfigHelper.Instance.HasShowSolveProblem = true;
                Window window = new SolveProblemDialog();
                window.Owner = Application.Current.MainWindow;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.ShowDialog();
            }
        }

        public void SetFrom(string from)
        {
            _from = from;
        }
    }
}
