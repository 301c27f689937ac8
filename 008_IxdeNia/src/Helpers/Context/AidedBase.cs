using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IxdeNia.Helpers.Context
{
    /// <summary>
    /// Shared state and helpers of the purchase requests. The server address is the appSettings key
    /// "PurchaseServer", the product id the key "PID".
    /// </summary>
    public static class AidedBase
    {
        static AidedBase()
        {
            // SP.dat is gb2312, a code page that .NET reads only through this provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>The parameters of the last cart request, resent by a QR refresh.</summary>
        public static Dictionary<string, string> OldParamenter { get; set; } = new Dictionary<string, string>();

        public static ILog LogProt { get; set; } = LogManager.GetLogger(typeof(AidedBase));

        /// <summary>The plan being bought, reported with a successful payment.</summary>
        public static Models.Combo HttpComboGA { get; set; }

        public static int ProductMinPid
        {
            get
            {
                int pid;
                return int.TryParse(ConfigurationManager.AppSettings["PID"], out pid) ? pid : 0;
            }
        }

        public static string GetHttpUrlStitchCommon(string path)
        {
            return ConfigurationManager.AppSettings["PurchaseServer"]?.TrimEnd('/') + path;
        }

        /// <summary>The goods list is served by the same purchase server.</summary>
        public static string GetHttpUrlStitch(string path)
        {
            return GetHttpUrlStitchCommon(path);
        }

        /// <summary>Form encoding: key=value pairs joined with '&amp;', both escaped.</summary>
        public static string GetHttpPatamenter(Dictionary<string, string> paramenter)
        {
            return string.Join("&", paramenter.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }

        /// <summary>
        /// The value of a top-level key as JSON text (a string keeps its quotes, a number or an
        /// object is its JSON); "" when the key is missing or the text is no JSON object.
        /// </summary>
        public static string ReadJsonObjectKey(string json, string key)
        {
            try
            {
                return JObject.Parse(json)[key]?.ToString(Formatting.None) ?? "";
            }
            catch (Exception ex)
            {
                LogProt?.Error("ReadJsonObjectKey:", ex);
                return "";
            }
        }
    }
}
