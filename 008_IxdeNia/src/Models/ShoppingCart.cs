/*
 * Json.NET contract for the cart record that BuyProductcComboServer reads from the data field of a
 * cart reply.
 */
using System;
using Newtonsoft.Json;

namespace IxdeNia.Models
{
    [Serializable]
    public class ShoppingCart
    {
        [JsonProperty("custom_oid")]
        public string CustomId { get; set; }
        [JsonProperty("body")]
        public string Body { get; set; }
        [JsonProperty("scene")]
        public string Scene { get; set; }
        [JsonProperty("token")]
        public string Token { get; set; }
        /// <summary>
        /// This is nullable, so a missing or null create_time leaves it null rather than 0. Amount
        /// below stays text.
        /// </summary>
        [JsonProperty("create_time")]
        public Nullable<int> CreateTime { get; set; }
        [JsonProperty("goods_name")]
        public string GoodsName { get; set; }
        [JsonProperty("amount")]
        public string Amount { get; set; }
        [JsonProperty("vendor")]
        public string Vendor { get; set; }
        [JsonProperty("cart")]
        public int Cart { get; set; }
    }
}
