/*
 * Fetches order details for a payment token. The constructor, reached through GetInstance, sends
 * the token to the order address and, when the reply carries data, deserializes it into the static
 * _orderInformation shared by all instances. _statusCode holds the reply status, or "000" for an
 * empty reply. It stays empty if the request throws. Non-200 statuses and exceptions are reported
 * through GAPayFailedReason.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace IxdeNia.Services
{
    public class PayYesOrderDetailSever
    {
        /// <summary>
        /// This is static and reset to null at each call, so it reflects only the latest lookup.
        /// </summary>
        public static Models.OrderInformation _orderInformation { get; set; }
        public string _statusCode { get; set; } = "";
        private readonly string address = "/v1/cart/order";
        private Dictionary<string, string> _paramenter = new Dictionary<string, string>();
        public static PayYesOrderDetailSever GetInstance(string token)
        {
            return new PayYesOrderDetailSever(token);
        }
        private PayYesOrderDetailSever(string token)
        {
            InitServer(token);
        }
        private void InitServer(string token)
        {
            _statusCode = "";
            _orderInformation = null;
            try
            {
                var help = new Helpers.Context.HttpHelperBase();
                // The token is sent both inside the parameter set and as a separate argument to
                // the HTTP helper.
                _paramenter.Add("token", token);
                string request = Helpers.Context.AidedBase.GetHttpUrlStitchCommon(address);
                string jsonPatamenter = Helpers.Context.AidedBase.GetHttpPatamenter(_paramenter);
                var returnvaule = help.GetPayYesOrderDetail(request, token, jsonPatamenter);

                if (string.IsNullOrEmpty(returnvaule))
                {
                    // An empty reply gets the local code "000", and no GA reason is sent for it.
                    _statusCode = "000";
                    return;
                }
                _statusCode = Helpers.Context.AidedBase.ReadJsonObjectKey(returnvaule, "status");
                // A non-200 status is only logged and reported. The data below is still parsed.
                if (_statusCode != "200")
                {
                    Helpers.Context.AidedBase.LogProt?.Info("PayYesOrderDetailSever  status:" + _statusCode);
                    Helpers.Context.GAHelpers.GAPayFailedReason("error_" + _statusCode);
                }
                var data = Helpers.Context.AidedBase.ReadJsonObjectKey(returnvaule, "data");
                // Both an empty string and an empty JSON array "[]" count as no order and leave
                // _orderInformation null.
                if (data != "" && data != "[]")
                {
                    _orderInformation = JsonConvert.DeserializeObject<Models.OrderInformation>(data);
                }
                else
                {
                    _orderInformation = null;
                }
            }
            catch (Exception ex)
            {
                // After an exception, _statusCode keeps whatever value it had reached, which may
                // still be empty.
                Helpers.Context.GAHelpers.GAPayFailedReason("OtherError");
                Helpers.Context.AidedBase.LogProt?.Info("PayYesOrderDetailSever:Exception:" + ex.Message);
            }
        }
    }
}
