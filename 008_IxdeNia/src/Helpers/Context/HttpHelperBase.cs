using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace IxdeNia.Helpers.Context
{
    /// <summary>
    /// Posts the form-encoded parameters to the purchase server and returns the reply text:
    /// "" when the request fails, "NULL" when it times out.
    /// </summary>
    public class HttpHelperBase
    {
        /// <summary>
        /// One client is shared by all calls; a request still running after 30 s returns "NULL".
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// These three calls send no token header.
        /// </summary>
        public string GetProduct(string url, string param) => Post(url, param, null);

        public string GetVerifyCode(string url, string param) => Post(url, param, null);

        public string GetBuyInformation(string url, string param) => Post(url, param, null);

        public string GetPayYesOrderDetail(string url, string token, string param) => Post(url, param, token);

        private static string Post(string url, string param, string token)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url)
                {
                    Content = new StringContent(param, Encoding.UTF8, "application/x-www-form-urlencoded")
                };
                // A null token sends no header, while an empty one sends an empty header.
                if (token != null)
                {
                    request.Headers.Add("token", token);
                }
                // Blocks the calling thread until the reply arrives or the timeout passes.
                using (HttpResponseMessage response = Client.SendAsync(request).GetAwaiter().GetResult())
                {
                    // Any non-success status returns "", the same as a thrown failure.
                    return response.IsSuccessStatusCode ? response.Content.ReadAsStringAsync().GetAwaiter().GetResult() : "";
                }
            }
            catch (TaskCanceledException ex)
            {
                // A timeout surfaces as TaskCanceledException; "NULL" lets callers tell it apart
                // from other failures.
                AidedBase.LogProt?.Error("HttpHelperBase timeout:" + url, ex);
                return "NULL";
            }
            catch (Exception ex) when (!(ex is ThreadInterruptedException))
            {
                // A payment page thread ended while waiting is not a failed request.
                AidedBase.LogProt?.Error("HttpHelperBase:" + url, ex);
                return "";
            }
        }
    }
}
