// Stand-in for the purchase server of 008, on this machine. Billing and the SMS gateway are not rebuilt:
// /api/v1/goods answers the plans of a JSON file, /v1/sms-code keeps a code for a phone number (printed,
// not sent), /v1/cart makes an order of the plan in g[<id>] with a token and a blank QR image, and
// /v1/cart/order answers an order by its token. Every order stays unpaid; only MarkPaid (a test's own
// call) marks one paid.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PurchaseServer
{
    public sealed class BillingServer : IDisposable
    {
        /// <summary>A blank 1 x 1 PNG: the payment QR image.</summary>
        private const string BlankQr = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _plansFile;
        private readonly Random _random = new Random();
        private readonly ConcurrentDictionary<string, string> _codes = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, JObject> _orders = new ConcurrentDictionary<string, JObject>();
        private readonly ConcurrentDictionary<string, bool> _paid = new ConcurrentDictionary<string, bool>();

        public BillingServer(string plansFile, int port)
        {
            _plansFile = Path.GetFullPath(plansFile);
            Prefix = "http://localhost:" + port + "/";
            _listener.Prefixes.Add(Prefix);
        }

        public string Prefix { get; }

        /// <summary>The form of the last request.</summary>
        public Dictionary<string, string> LastForm { get; private set; }

        public void Start()
        {
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>The SMS code kept for a phone number, or null.</summary>
        public string SentCode(string phone)
        {
            string code;
            return _codes.TryGetValue(phone, out code) ? code : null;
        }

        /// <summary>Marks the order of a token paid by a payment platform (1 WeChat, 2 Alipay).</summary>
        public void MarkPaid(string token, int platformType)
        {
            JObject order = _orders[token];
            order["platform_type"] = platformType;
            order["platform_oid"] = Guid.NewGuid().ToString("N");
            foreach (JObject item in order["items"])
                item["reg_code"] = Guid.NewGuid().ToString("N").Substring(0, 20).ToUpperInvariant();
            _paid[token] = true;
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                using (HttpListenerResponse response = context.Response)
                {
                    // Each answer closes its connection: a request sent on a kept one now and then got no answer (the response ended early).
                    response.KeepAlive = false;
                    try
                    {
                        string body;
                        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                            body = await reader.ReadToEndAsync();
                        LastForm = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                            .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
                        string answer = Answer(context.Request.Url.AbsolutePath, LastForm);
                        if (answer == null)
                        {
                            response.StatusCode = 404;
                            continue;
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(answer);
                        response.ContentType = "application/json; charset=utf-8";
                        response.ContentLength64 = bytes.Length;
                        await response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                    }
                    catch (Exception)
                    {
                        response.StatusCode = 500;
                    }
                }
            }
        }

        private string Answer(string path, Dictionary<string, string> form)
        {
            string value;
            switch (path)
            {
                case "/api/v1/goods":
                    return File.ReadAllText(_plansFile);
                case "/v1/sms-code":
                    string phone = form.TryGetValue("phone", out value) ? value : "";
                    if (!Regex.IsMatch(phone, @"^1\d{10}$"))
                        return Envelope(1001, "Invalid phone number", null);
                    string code = _random.Next(100000, 1000000).ToString();
                    _codes[phone] = code;
                    Console.WriteLine("SMS code for " + phone + ": " + code);
                    return Envelope(200, "The code has been sent", null);
                case "/v1/cart":
                    return Cart(form);
                case "/v1/cart/order":
                    string token = form.TryGetValue("token", out value) ? value : "";
                    JObject order;
                    if (!_orders.TryGetValue(token, out order))
                        return Envelope(1004, "No such order", null);
                    return Envelope(200, "", _paid.ContainsKey(token) ? (JToken)order : new JArray());
                default:
                    return null;
            }
        }

        /// <summary>
        /// An order of the plan named by the key g[&lt;id&gt;]; the phone must have a code, and a given
        /// sms_code must be that code (a refresh resends the order without it).
        /// </summary>
        private string Cart(Dictionary<string, string> form)
        {
            string phone, smsCode;
            form.TryGetValue("phone", out phone);
            string code = phone == null ? null : SentCode(phone);
            if (code == null || (form.TryGetValue("sms_code", out smsCode) && smsCode != code))
                return Envelope(1002, "Wrong SMS code", null);
            string goods = form.Keys.FirstOrDefault(k => k.StartsWith("g[") && k.EndsWith("]"));
            JObject plan = goods == null ? null : JArray.Parse(File.ReadAllText(_plansFile)).OfType<JObject>()
                .FirstOrDefault(p => (string)p["id"] == goods.Substring(2, goods.Length - 3));
            if (plan == null)
                return Envelope(1003, "No such plan", null);
            string token = Guid.NewGuid().ToString("N");
            string oid = "O" + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + _random.Next(1000, 10000);
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            _orders[token] = new JObject
            {
                ["custom_oid"] = oid, ["platform_oid"] = "", ["platform_type"] = 0, ["create_time"] = now.ToString(),
                ["currency"] = plan["currency"], ["email"] = "", ["phone"] = phone,
                ["items"] = new JArray(new JObject
                {
                    ["amount"] = plan["price"], ["reg_code"] = "", ["goods_name"] = plan["name"], ["pid"] = 0,
                    ["download_url"] = "", ["currency"] = plan["currency"], ["quantity"] = 1
                })
            };
            return Envelope(200, "", new JObject
            {
                ["custom_oid"] = oid, ["body"] = BlankQr, ["scene"] = "qrcode", ["token"] = token, ["create_time"] = now,
                ["goods_name"] = plan["name"], ["amount"] = ((double)plan["price"]).ToString("0.00", CultureInfo.InvariantCulture), ["vendor"] = "",
                ["cart"] = plan["cart"]
            });
        }

        private static string Envelope(int status, string msg, JToken data)
        {
            var envelope = new JObject { ["status"] = status, ["msg"] = msg };
            if (data != null)
                envelope["data"] = data;
            return envelope.ToString(Formatting.None);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>PurchaseServer &lt;plans.json&gt; [port, default 8791]</summary>
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: PurchaseServer <plans.json> [port]");
                return;
            }
            using (var server = new BillingServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8791))
            {
                server.Start();
                Console.WriteLine("Purchase server for " + args[0] + " at " + server.Prefix + "; press Enter to stop.");
                Console.ReadLine();
            }
        }
    }
}
