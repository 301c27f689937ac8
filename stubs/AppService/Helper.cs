// Stand-in for the outside application framework's helpers (AppService.Helper, AppService.Helper.Network): device model
// names, the iTunes version (iTunes is a host, not rebuilt: it counts as installed), JSON reading, HTTP GET and the
// network check.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace AppService.Helper
{
    public static class ProductTypeToDeviceType
    {
        private static readonly Dictionary<string, string> names = new Dictionary<string, string>
        {
            { "iPhone8,1", "iPhone 6s" }, { "iPhone8,2", "iPhone 6s Plus" }, { "iPhone8,4", "iPhone SE" },
            { "iPhone9,1", "iPhone 7" }, { "iPhone9,3", "iPhone 7" }, { "iPhone9,2", "iPhone 7 Plus" }, { "iPhone9,4", "iPhone 7 Plus" },
            { "iPhone10,1", "iPhone 8" }, { "iPhone10,4", "iPhone 8" }, { "iPhone10,2", "iPhone 8 Plus" }, { "iPhone10,5", "iPhone 8 Plus" },
            { "iPhone10,3", "iPhone X" }, { "iPhone10,6", "iPhone X" }, { "iPhone11,2", "iPhone XS" }, { "iPhone11,4", "iPhone XS Max" },
            { "iPhone11,6", "iPhone XS Max" }, { "iPhone11,8", "iPhone XR" }, { "iPhone12,1", "iPhone 11" }, { "iPhone12,3", "iPhone 11 Pro" },
            { "iPhone12,5", "iPhone 11 Pro Max" }, { "iPhone12,8", "iPhone SE (2nd generation)" }, { "iPhone13,1", "iPhone 12 mini" },
            { "iPhone13,2", "iPhone 12" }, { "iPhone13,3", "iPhone 12 Pro" }, { "iPhone13,4", "iPhone 12 Pro Max" }, { "iPhone14,4", "iPhone 13 mini" },
            { "iPhone14,5", "iPhone 13" }, { "iPhone14,2", "iPhone 13 Pro" }, { "iPhone14,3", "iPhone 13 Pro Max" },
            { "iPhone14,6", "iPhone SE (3rd generation)" }, { "iPhone14,7", "iPhone 14" }, { "iPhone14,8", "iPhone 14 Plus" },
            { "iPhone15,2", "iPhone 14 Pro" }, { "iPhone15,3", "iPhone 14 Pro Max" },
        };

        /// <summary>The model name of a product type ("iPhone10,3" gives "iPhone X"); an unknown type is returned as it is.</summary>
        public static string Convert(string productType)
        {
            return productType != null && names.TryGetValue(productType, out string name) ? name : productType;
        }
    }

    public static class iTunesHelper
    {
        /// <summary>The installed iTunes version from the registry; empty when none is recorded.</summary>
        public static string GetiTunesVersion()
        {
            if (!System.OperatingSystem.IsWindows()) return string.Empty;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Apple Computer, Inc.\iTunes"))
            {
                return key?.GetValue("Version") as string ?? string.Empty;
            }
        }

        /// <summary>iTunes is a host that counts as ready here, so no install is needed.</summary>
        public static bool IsNeedInstall()
        {
            return false;
        }
    }

    public static class JsonHelper<T>
    {
        public static T JsonToObject(StreamReader reader)
        {
            return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
        }
    }
}

namespace AppService.Helper.Network
{
    public static class HttpHelper
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>The body of a GET of url; userAgent is sent when given.</summary>
        public static Stream HttpGetStream(string url, string userAgent)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            if (!string.IsNullOrEmpty(userAgent)) request.Headers.UserAgent.ParseAdd(userAgent);
            HttpResponseMessage response = client.Send(request);
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStream();
        }
    }

    public static class NetworkStatus
    {
        public static bool IsAvailable => NetworkInterface.GetIsNetworkAvailable();

        /// <summary>True when the host of address answers a ping.</summary>
        public static bool NetworkPing(string address)
        {
            try
            {
                string host = System.Uri.TryCreate(address, System.UriKind.Absolute, out System.Uri uri) ? uri.Host : address;
                using (var ping = new Ping())
                {
                    return ping.Send(host, 3000).Status == IPStatus.Success;
                }
            }
            catch (PingException)
            {
                return false;
            }
        }
    }
}
