/*
 * Json.NET data contracts for a purchasable combo and its payment options. Each JsonProperty maps
 * a snake_case server key onto a PascalCase property, and a combo carries its own list of
 * PaymentMethod entries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxdeNia.Models
{
    [Serializable]
    public class Combo
    {
        /// <summary>
        /// The cart request builds a key from Id. For example, Id 12 is sent as g[12]=1.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("site_id")]
        public int SiteId { get; set; }
        [JsonProperty("language")]
        public string Language { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("short_name")]
        public string ShortName { get; set; }
        /// <summary>
        /// Prices are doubles, so a value such as 19.9 may not be held exactly.
        /// </summary>
        [JsonProperty("price")]
        public double Price { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        /// <summary>
        /// This is an int, not a bool, despite the Is prefix. Recommend and Cart are ints too.
        /// </summary>
        [JsonProperty("support_renewal")]
        public int IsSupportRenewal { get; set; }
        [JsonProperty("renewal_price")]
        public double RenewalPrice { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("recommend")]
        public int Recommend { get; set; }
        [JsonProperty("former_price")]
        public double FormerPrice { get; set; }
        [JsonProperty("payment_methods")]
        public List<PaymentMethod> PaymentMethods { get; set; }
        /// <summary>
        /// BuyProductcComboServer copies this into the cart parameter of its request.
        /// </summary>
        [JsonProperty("cart")]
        public int Cart { get; set; }
        /// <summary>
        /// 自定义用来判断是否选中
        /// </summary>
        public Boolean IsChecked { get; set; }
    }
    [Serializable]
    public class PaymentMethod
    {
        [JsonProperty("type")]
        public int Type { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
