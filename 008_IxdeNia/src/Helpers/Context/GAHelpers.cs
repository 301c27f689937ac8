// Stand-in for the purchase analytics (GA): analytics is not rebuilt, each event is written to the log.
using System;

namespace IxdeNia.Helpers.Context
{
    /// <summary>
    /// The purchase analytics events. Analytics is not rebuilt: each event is written to the log.
    /// </summary>
    public static class GAHelpers
    {
        private static void Send(string action, string label = "")
        {
            AidedBase.LogProt?.Info("GA Purchase/" + action + "/" + label);
        }

        private static string Seconds(DateTime start) => ((int)(DateTime.Now - start).TotalSeconds).ToString();

        public static void GAPaySubmitFailedReason(string reason) => Send("PaySubmitFailedReason", reason);

        public static void GAPayFailedReason(string reason) => Send("PayFailedReason", reason);

        public static void GAReasonOfGetVerifCodeFailed(string reason) => Send("ReasonOfGetVerifCodeFailed", reason);

        public static void GACloseBuyDialog(string page) => Send("CloseBuyDialog", page);

        public static void GARefreshQRCode() => Send("RefreshQRCode");

        public static void GAReturnButtonClicks(string choice) => Send("ReturnButtonClicks", choice);

        public static void GAReloadQRCodeTime(DateTime start) => Send("ReloadQRCodeTime", Seconds(start));

        public static void GAPaymentTimeOut() => Send("PaymentTimeOut");

        public static void GAPaymentSuccessful() => Send("PaymentSuccessful");

        public static void GAPayGoodsInfo(Models.Combo combo) => Send("PayGoodsInfo", combo?.Name + "_" + combo?.Price);

        public static void GAPaymentMethodOfSuc(string method) => Send("PaymentMethodOfSuc", method);

        public static void GAPaySucTime(DateTime start) => Send("PaySucTime", Seconds(start));
    }
}
