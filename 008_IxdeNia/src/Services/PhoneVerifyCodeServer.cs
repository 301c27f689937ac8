/*
 * Requests an SMS verification code for a phone number. Creating an instance through GetInstance
 * sends the phone number to the SMS address and records whether the server answered with status
 * "200". Status and message are static and reset on each request, so they describe the most recent
 * one, while the success flag belongs to the instance. Timeouts, empty replies, exceptions and
 * non-200 statuses each leave a message for the user and a GAReasonOfGetVerifCodeFailed call.
 */
using System;
using System.Collections.Generic;

namespace IxdeNia.Services
{
    public class PhoneVerifyCodeServer
    {
        public static string _serverStatusCode { get; set; } = "";
        public static string _massage { get; set; } = "";
        public bool _getVerifyCodeSuccess { get; set; }
        private readonly string address = "/v1/sms-code";
        private Dictionary<string, string> _paramenter = new Dictionary<string, string>();
        public static PhoneVerifyCodeServer GetInstance(string phone)
        {
            return new PhoneVerifyCodeServer(phone);
        }
        private PhoneVerifyCodeServer(string phone)
        {
            InitServer(phone);
        }
        private void InitServer(string phone)
        {
            // Values are reset before the request so that an early return or exception cannot
            // leave the previous request's results behind.
            _getVerifyCodeSuccess = false;
            _serverStatusCode = "";
            _massage = "";
            try
            {
                Helpers.Context.AidedBase.LogProt?.Info("PhoneVerifyCodeServer Init");
                var help = new Helpers.Context.HttpHelperBase();
                _paramenter.Add("phone", phone);
                string request = Helpers.Context.AidedBase.GetHttpUrlStitchCommon(address);
                string jsonPatamenter = Helpers.Context.AidedBase.GetHttpPatamenter(_paramenter);
                var returnvaule = help.GetVerifyCode(request, jsonPatamenter);
                // Here "NULL" is checked before the empty check, the reverse of the order used for
                // the cart request. Both checks return before any JSON is read.
                if (returnvaule == "NULL")
                {
                    _getVerifyCodeSuccess = false;
                    _massage = "请求超时，请稍后重试";
                    Helpers.Context.GAHelpers.GAReasonOfGetVerifCodeFailed("error_TimeOut");

                    return;
                }
                if (string.IsNullOrEmpty(returnvaule))
                {
                    _getVerifyCodeSuccess = false;
                    _massage = "网络异常，请确保您的网络连接正常";
                    Helpers.Context.GAHelpers.GAReasonOfGetVerifCodeFailed("OtherError");
                    return;
                }
                var status = Helpers.Context.AidedBase.ReadJsonObjectKey(returnvaule, "status");
                _serverStatusCode = status;
                _getVerifyCodeSuccess = status == "200" ? true : false;
                // An empty status reports OtherError here. Because it is not "200", it also
                // reports "error_" with nothing appended below.
                if (string.IsNullOrEmpty(status))
                {
                    Helpers.Context.GAHelpers.GAReasonOfGetVerifCodeFailed("OtherError");
                }

                // The status is logged on success and failure alike, while the message is logged
                // only on failure.
                Helpers.Context.AidedBase.LogProt?.Info("PhoneVerifyCodeServer  status:" + status);
                // msg is kept on success too, with double quotes removed.
                _massage = Helpers.Context.AidedBase.ReadJsonObjectKey(returnvaule, "msg").Replace("\"", "");
                if (!_getVerifyCodeSuccess)
                {
                    Helpers.Context.GAHelpers.GAReasonOfGetVerifCodeFailed("error_" + status);
                    Helpers.Context.AidedBase.LogProt?.Info("PhoneVerifyCodeServer  Errormes:" + _massage);
                }
            }
            catch (Exception ex)
            {
                Helpers.Context.AidedBase.LogProt?.Error("PhoneVerifyCodeServer:", ex);
                // Unlike the cart request, an exception here sets the network-error message, so
                // the caller still has text to show.
                _massage = "网络异常，请确保您的网络连接正常";
                Helpers.Context.GAHelpers.GAReasonOfGetVerifCodeFailed("OtherError");
            }
        }

    }
}
