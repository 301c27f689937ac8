using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using CommonRegister.Helpers;
using IxdeNia.Helpers.Context;

namespace IxdeNia.Helpers
{
    /// <summary>
    /// Feedback (004's feedback window) and the web pages of the purchase dialogs; the page
    /// addresses are the appSettings keys "PurchaseWebBuyUrl", "PrivacyPolicyUrl" and "UserAgreementUrl".
    /// </summary>
    public static class TSChinesePurchaseInitHelper
    {
        public static void FeedBack()
        {
            try
            {
                FeedBackHelper.ShowFeedBackWin(CultureInfo.CurrentUICulture, AidedBase.ProductMinPid);
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("FeedBack:", ex);
            }
        }

        public static void JumpWebBuy() => OpenWeb("PurchaseWebBuyUrl");

        public static void PrivacyPolicy() => OpenWeb("PrivacyPolicyUrl");

        public static void UserAgreement() => OpenWeb("UserAgreementUrl");

        private static void OpenWeb(string key)
        {
            try
            {
                Process.Start(new ProcessStartInfo(ConfigurationManager.AppSettings[key]) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("OpenWeb " + key + ":", ex);
            }
        }
    }
}
