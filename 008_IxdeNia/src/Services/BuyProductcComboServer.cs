/*
 * Submits a cart purchase for one combo and exposes the outcome. GetInstance creates an instance
 * whose constructor runs the whole request synchronously, so the results are ready when it
 * returns. InitServer either reuses the parameter set kept in AidedBase.OldParamenter or builds a
 * fresh one, sends it to the cart address, and then reads status, msg and data from the reply.
 * Status code, message and the parsed cart are static and cleared at the start of every call, so
 * each purchase overwrites what the previous one left. Failures are reported through
 * GAPaySubmitFailedReason and the log.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace IxdeNia.Services
{
    public class BuyProductcComboServer
    {
        /// <summary>
        /// This is static, so the latest call's status can be read without the instance. It stays
        /// empty until a reply with a status arrives.
        /// </summary>
        public static string _serverStatusCode { get; set; } = "";
        public static string _massage { get; set; } = "";
        /// <summary>
        /// This per-instance flag becomes true only when the reply's status equals "200".
        /// </summary>
        public bool _isBuyComboSuccess { get; set; }
        /// <summary>
        /// The cart is replaced with an empty one at each call and filled only from a non-empty
        /// data field.
        /// </summary>
        public static Models.ShoppingCart _shoppingCart = new Models.ShoppingCart();
        private readonly string address = "/v1/cart";
        /// <summary>
        /// This is filled fresh or taken from AidedBase.OldParamenter, and then stored back there
        /// for the next call.
        /// </summary>
        private Dictionary<string, string> _paramenter = new Dictionary<string, string>();
        /// <summary>
        /// isflush defaults to true, which forces a new parameter set. verify and discount default
        /// to empty.
        /// </summary>
        public static BuyProductcComboServer GetInstance(Models.Combo combo, string phone, string verify = "", string discount = "", bool isflush = true)
        {
            return new BuyProductcComboServer(combo, phone, verify, discount, isflush);
        }
        private BuyProductcComboServer(Models.Combo combo, string phone, string verify, string discount, bool isflush)
        {
            InitServer(combo, phone, verify, discount, isflush);
        }
        private void InitServer(Models.Combo combo, string phone, string verify = "", string discount = "", bool isflush = true)
        {
            // The results are cleared first so that an early return or exception cannot leave the
            // previous purchase's status, message or cart visible.
            _isBuyComboSuccess = false;
            _serverStatusCode = "";
            _massage = "";
            _shoppingCart = new Models.ShoppingCart();
            try
            {
                var help = new Helpers.Context.HttpHelperBase();
                // The reuse path needs more than one stored parameter and isflush false. It
                // ignores combo, phone, verify and discount, and drops sms_code so the earlier
                // code is not sent again.
                if (Helpers.Context.AidedBase.OldParamenter.Count() > 1 && !isflush)
                {
                    Helpers.Context.AidedBase.LogProt?.Info("BuyProductcComboServer InitServer old:");
                    _paramenter = Helpers.Context.AidedBase.OldParamenter;
                    if (_paramenter.ContainsKey("sms_code"))
                    {
                        _paramenter.Remove("sms_code");
                    }
                }
                else
                {
                    Helpers.Context.AidedBase.LogProt?.Info("BuyProductcComboServer InitServer New:");
                    // On the fresh path the dictionary is new for this instance, so each Add sees
                    // a distinct key and cannot hit a duplicate.
                    _paramenter.Add("cart", combo.Cart.ToString());
                    _paramenter.Add("s", combo.SiteId.ToString());
                    _paramenter.Add($"g[{combo.Id.ToString()}]", "1");
                    _paramenter.Add("currency", combo.Currency);
                    // If Language is null, ToString throws and the catch below only logs it,
                    // leaving success false and the message empty.
                    _paramenter.Add("lang", combo.Language.ToString());
                    _paramenter.Add("track[type]", "3");
                    _paramenter.Add("track[sid]", "114");
                    _paramenter.Add("phone", phone);
                    // sms_code is added even when verify is empty, which is its default.
                    _paramenter.Add("sms_code", verify);
                    // coupon is sent only when discount is non-empty.
                    if (!string.IsNullOrEmpty(discount))
                    {
                        _paramenter.Add("coupon", discount);
                    }
                    // The two ad tracking keys are added only when the SP.dat lookup returns a
                    // non-empty id.
                    var adchannel = IsAdvertisChannel();
                    if (!string.IsNullOrEmpty(adchannel))
                    {
                        _paramenter.Add("track[ad]", "1");
                        _paramenter.Add("track[adid]", adchannel);
                    }
                }
                // The parameters are saved before sending, so a later call with isflush false can
                // resend them even if this request fails.
                Helpers.Context.AidedBase.OldParamenter = _paramenter;
                string url = Helpers.Context.AidedBase.GetHttpUrlStitchCommon(address);
                string jsonPatamenter = Helpers.Context.AidedBase.GetHttpPatamenter(_paramenter);
                var returnvaule = help.GetBuyInformation(url, jsonPatamenter);
                // An empty reply is treated as a network problem and is checked before the "NULL"
                // marker. Both cases return before any JSON is read.
                if (string.IsNullOrEmpty(returnvaule))
                {
                    _isBuyComboSuccess = false;
                    _massage = "网络异常，请确保您的网络连接正常";
                    Helpers.Context.GAHelpers.GAPaySubmitFailedReason("OtherError");
                    return;
                }

                // A reply of exactly "NULL" is reported as a timeout, both to the user and to GA.
                if (returnvaule == "NULL")
                {
                    _isBuyComboSuccess = false;
                    _massage = "请求超时，请稍后重试";
                    Helpers.Context.GAHelpers.GAPaySubmitFailedReason("error_TimeOut");
                    return;
                }
                var status = Helpers.Context.AidedBase.ReadJsonObjectKey(returnvaule, "status");
                _serverStatusCode = status;
                // Only "200" counts as success. Any other code, including an empty one, is a
                // failure.
                _isBuyComboSuccess = status == "200" ? true : false;
                // An empty status sends OtherError here. Because it is also a failure, it then
                // sends "error_" with nothing appended below.
                if (string.IsNullOrEmpty(status))
                {
                    Helpers.Context.GAHelpers.GAPaySubmitFailedReason("OtherError");
                }
                if (!_isBuyComboSuccess)
                {
                    Helpers.Context.AidedBase.LogProt?.Info("BuyProductcComboServer  status:" + status);
                    Helpers.Context.GAHelpers.GAPaySubmitFailedReason("error_" + status);
                }
                // Double quotes are removed from msg. For example, a quoted "ok" becomes ok.
                _massage = Helpers.Context.AidedBase.ReadJsonObjectKey(returnvaule, "msg").Replace("\"", "");
                // A failure with no message gets the timeout text, so a failed submit is never
                // reported with an empty message.
                if (string.IsNullOrEmpty(_massage) && !_isBuyComboSuccess)
                {
                    _massage = "请求超时，请稍后重试";
                }

                var data = Helpers.Context.AidedBase.ReadJsonObjectKey(returnvaule, "data");
                // A non-empty data field replaces the empty cart. Otherwise the message is logged
                // and the cart stays empty.
                if (data != "")
                {
                    _shoppingCart = JsonConvert.DeserializeObject<Models.ShoppingCart>(data);
                }
                else
                {
                    Helpers.Context.AidedBase.LogProt?.Info("BuyProductcComboServer  Errormes:" + _massage);

                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so the results keep whatever was set before the
                // throw.
                Helpers.Context.AidedBase.LogProt?.Error("BuyProductcComboServer:", ex);
            }
        }
        /// <summary>
        /// 判断是否是推广渠道
        /// </summary>
        /// <returns></returns>
        private string IsAdvertisChannel()
        {
            try
            {
                // Reads SP.dat from the application base directory as GB2312, with byte-order-mark
                // detection. It returns the trimmed text between the last underscore and the last
                // dot.
                string sppath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SP.dat");

                if (File.Exists(sppath))
                {
                    string str;
                    using (FileStream fs = new FileStream(sppath, FileMode.Open))
                    {
                        StreamReader sr = new StreamReader(fs, System.Text.Encoding.GetEncoding("gb2312"), true);
                        str = sr.ReadToEnd();
                    }
                    // For example, "abc_42.txt" gives "42". With no underscore, the start is 0 and
                    // the result is everything before the last dot. If neither character is found,
                    // or the dot comes before the underscore, the length is negative, Substring
                    // throws, and the catch returns empty.
                    return str.Substring(str.LastIndexOf("_") + 1, str.LastIndexOf(".") - str.LastIndexOf("_") - 1).Trim();
                }
                // A missing file means the ad tracking keys are not added.
                return string.Empty;
            }
            catch (Exception ex)
            {
                Helpers.Context.AidedBase.LogProt?.Error("IsAdvertisChannel:", ex);
                return string.Empty;
            }
        }
    }
}
