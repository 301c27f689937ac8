using System.Net.Http;
using TS.Common.RenewBuy;

namespace WindowsBootGenius.Helper
{
    /// <summary>The HTTP access handed to the renewal service.</summary>
    public class HttpRequestHelper : IHttpRequest
    {
        private static readonly HttpClient _client = new HttpClient();

        public string Get(string url)
        {
            return _client.GetStringAsync(url).GetAwaiter().GetResult();
        }
    }
}
