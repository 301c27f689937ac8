/*
 * Json.NET contracts for order details. PayYesOrderDetailSever deserializes the data field of a
 * reply into OrderInformation. Its Items list holds one ItemPro per purchased line, with amount,
 * code, name, pid, link, currency and quantity.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxdeNia.Models
{
    [Serializable]
    public class OrderInformation
    {
        [JsonProperty("custom_oid")]
        public string CustomOid { get; set; }
        [JsonProperty("platform_oid")]
        public string PlatformOid { get; set; }
        [JsonProperty("platform_type")]
        public int PlatformType { get; set; }
        /// <summary>
        /// The create time is kept as the raw string from the reply, and nothing here parses it as
        /// a date.
        /// </summary>
        [JsonProperty("create_time")]
        public string CreateTime { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("phone")]
        public string Phone { get; set; }
        [JsonProperty("items")]
        public List<ItemPro> Items { get; set; }
    }
    [Serializable]
    public class ItemPro
    {
        [JsonProperty("amount")]
        public double Amount { get; set; }
        [JsonProperty("reg_code")]
        public string RegCode { get; set; }
        [JsonProperty("goods_name")]
        public string GoodsName { get; set; }
        [JsonProperty("pid")]
        public int Pid { get; set; }
        [JsonProperty("download_url")]
        public string DownloadUrl { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        /// <summary>
        /// This is an int count, while Amount above is a double.
        /// </summary>
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
    }
}
