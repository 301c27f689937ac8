using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;
using IxdeNia.Services;
using IxdeNia.ViewModels;
using PurchaseServer;
using Xunit;

namespace Tests.IxdeNia
{
    // The purchase services against the stand-in purchase server, which each test starts on a free
    // port and names in the setting "PurchaseServer". One class: the services keep static results.
    public class PurchaseRequestTests : IDisposable
    {
        private const string Phone = "13800138000";
        /// <summary>
        /// Two plans in one cart (5): only the first lists payment methods (types 1 and 2); the
        /// second's price 99.5 must come back as the amount "99.50".
        /// </summary>
        private const string Plans = "[{\"id\":12,\"site_id\":3,\"language\":\"zh\",\"name\":\"Lifetime\",\"price\":199,\"currency\":\"CNY\","
            + "\"cart\":5,\"payment_methods\":[{\"type\":1,\"name\":\"WeChat\"},{\"type\":2,\"name\":\"Alipay\"}]},"
            + "{\"id\":13,\"site_id\":3,\"language\":\"zh\",\"name\":\"One year\",\"price\":99.5,\"currency\":\"CNY\",\"cart\":5}]";

        /// <summary>
        /// GetTempFileName already creates the empty file; the constructor fills it and Dispose
        /// deletes it.
        /// </summary>
        private readonly string _plans = Path.GetTempFileName();
        private readonly BillingServer _server;

        public PurchaseRequestTests()
        {
            File.WriteAllText(_plans, Plans);
            _server = new BillingServer(_plans, FreePort());
            _server.Start();
            // Every test points the services at its own server and PID "7" before any service
            // call, which the form then echoes as pid.
            ConfigurationManager.AppSettings["PurchaseServer"] = _server.Prefix;
            ConfigurationManager.AppSettings["PID"] = "7";
            // Starts each test with an empty AidedBase.OldParamenter, so nothing from an earlier
            // test carries over.
            AidedBase.OldParamenter = new Dictionary<string, string>();
        }

        public void Dispose()
        {
            _server.Dispose();
            File.Delete(_plans);
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free port; the listener is stopped so the server, or
            // nothing at all, can take it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void ThePlansOnSaleAreLoadedForTheProduct()
        {
            List<Combo> combos = ProductComboServer.GetInstance()._getCombos;

            Assert.Equal("7", _server.LastForm["pid"]);
            Assert.Equal("3", _server.LastForm["use_type"]);
            Assert.Equal(new[] { "Lifetime", "One year" }, combos.Select(c => c.Name));
            Assert.Equal(new[] { 1, 2 }, combos[0].PaymentMethods.Select(p => p.Type));
        }

        [Fact]
        public void TheSmsCodeIsAcceptedOnlyWithStatus200AndARefusalKeepsTheServersMessage()
        {
            // Asking for a code makes the server remember it for the phone; SentCode reads it back
            // for the buying tests.
            PhoneVerifyCodeServer sent = PhoneVerifyCodeServer.GetInstance(Phone);
            Assert.True(sent._getVerifyCodeSuccess);
            Assert.Equal(Phone, _server.LastForm["phone"]);
            Assert.NotNull(_server.SentCode(Phone));

            // Status and message are static, so after this refusal they hold "1001" and the
            // server's own text.
            PhoneVerifyCodeServer refused = PhoneVerifyCodeServer.GetInstance("123");
            Assert.False(refused._getVerifyCodeSuccess);
            Assert.Equal("1001", PhoneVerifyCodeServer._serverStatusCode);
            Assert.Equal("Invalid phone number", PhoneVerifyCodeServer._massage);
        }

        [Fact]
        public void ACartCarriesTheOrderAndItsQrCodeAndARefreshResendsItWithoutTheSmsCode()
        {
            Combo plan = ProductComboServer.GetInstance()._getCombos[1];
            PhoneVerifyCodeServer.GetInstance(Phone);

            // A wrong code fails and keeps the server's message, with no cart made.
            Assert.False(BuyProductcComboServer.GetInstance(plan, Phone, "000000")._isBuyComboSuccess);
            Assert.Equal("Wrong SMS code", BuyProductcComboServer._massage);

            Assert.True(BuyProductcComboServer.GetInstance(plan, Phone, _server.SentCode(Phone))._isBuyComboSuccess);
            // The form keys the chosen plan by its id, so plan 13, the second one, appears as
            // g[13].
            Assert.Equal("1", _server.LastForm["g[13]"]);
            Assert.Equal("114", _server.LastForm["track[sid]"]);
            ShoppingCart cart = BuyProductcComboServer._shoppingCart;
            Assert.Equal("One year", cart.GoodsName);
            Assert.Equal("99.50", cart.Amount);
            Assert.StartsWith("data:image/png;base64,", cart.Body);

            // This refresh passes an empty plan and no phone or code, yet the form still carries
            // g[13]: the last cart is resent, with a new token.
            Assert.True(BuyProductcComboServer.GetInstance(new Combo(), "", "", "", false)._isBuyComboSuccess);
            Assert.False(_server.LastForm.ContainsKey("sms_code"));
            Assert.Equal("1", _server.LastForm["g[13]"]);
            Assert.NotEqual(cart.Token, BuyProductcComboServer._shoppingCart.Token);
        }

        [Fact]
        public void TheAdChannelOfSpDatIsSentWithTheCart()
        {
            // SP.dat beside the program names the ad channel: from "推广渠道_ad2207.exe" the cart
            // sends track[ad] = 1 and track[adid] = "ad2207". The file is deleted in finally so
            // later tests send no channel.
            string sp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SP.dat");
            // Written through the provider itself: the program registers it, not the test.
            File.WriteAllText(sp, "推广渠道_ad2207.exe", CodePagesEncodingProvider.Instance.GetEncoding("gb2312"));
            try
            {
                PhoneVerifyCodeServer.GetInstance(Phone);
                BuyProductcComboServer.GetInstance(ProductComboServer.GetInstance()._getCombos[0], Phone, _server.SentCode(Phone));

                Assert.Equal("1", _server.LastForm["track[ad]"]);
                Assert.Equal("ad2207", _server.LastForm["track[adid]"]);
            }
            finally
            {
                File.Delete(sp);
            }
        }

        [Fact]
        public void AnOrderStaysUnpaidUntilItIsMarkedPaidAndAnUnknownOrderFails()
        {
            PhoneVerifyCodeServer.GetInstance(Phone);
            BuyProductcComboServer.GetInstance(ProductComboServer.GetInstance()._getCombos[0], Phone, _server.SentCode(Phone));
            string token = BuyProductcComboServer._shoppingCart.Token;

            // An unpaid order still answers "200" but gives no order information; only MarkPaid
            // fills it, here with platform type 2.
            Assert.Equal("200", PayYesOrderDetailSever.GetInstance(token)._statusCode);
            Assert.Equal(token, _server.LastForm["token"]);
            Assert.Null(PayYesOrderDetailSever._orderInformation);

            _server.MarkPaid(token, 2);
            Assert.Equal("200", PayYesOrderDetailSever.GetInstance(token)._statusCode);
            OrderInformation order = PayYesOrderDetailSever._orderInformation;
            Assert.Equal(2, order.PlatformType);
            Assert.Equal(Phone, order.Phone);
            Assert.Equal("Lifetime", order.Items.Single().GoodsName);
            Assert.False(string.IsNullOrEmpty(order.Items.Single().RegCode));

            // A token the server never issued gives "1004".
            Assert.Equal("1004", PayYesOrderDetailSever.GetInstance("unknown")._statusCode);
        }

        [Fact]
        public void WithoutAServerAnOrderLookupReportsTheNetworkAndNoPlansAreLoaded()
        {
            // Only this test changes the setting, as the constructor sets it again for each test.
            // Nothing listens on the fresh port, so the lookup gives "000", no plans load and
            // buying fails with the program's network message.
            ConfigurationManager.AppSettings["PurchaseServer"] = "http://localhost:" + FreePort() + "/";

            Assert.Equal("000", PayYesOrderDetailSever.GetInstance("any")._statusCode);
            Assert.Empty(ProductComboServer.GetInstance()._getCombos);
            Assert.False(BuyProductcComboServer.GetInstance(new Combo { Language = "zh", Currency = "CNY" }, Phone)._isBuyComboSuccess);
            Assert.Equal("网络异常，请确保您的网络连接正常", BuyProductcComboServer._massage);
        }

        [Theory]
        [InlineData("{\"status\":200,\"msg\":\"ok\"}", "msg", "\"ok\"")]
        [InlineData("{\"status\":200}", "data", "")]
        [InlineData("<html>", "status", "")]
        public void AJsonKeyIsReadAsItsJsonText(string json, string key, string value)
        {
            // The value is the key's raw JSON text: a string keeps its quotes ("ok" gives
            // "\"ok\""), and a missing key or text that is not JSON gives "".
            Assert.Equal(value, AidedBase.ReadJsonObjectKey(json, key));
        }

        [Theory]
        [InlineData("data:image/png;base64,AQID", new byte[] { 1, 2, 3 })]
        [InlineData("data:image/png;base64,not base64!", new byte[0])]
        [InlineData("", new byte[0])]
        public void TheQrImageIsTheBase64AfterTheDataUriPrefix(string body, byte[] image)
        {
            // The payment page's own decoding; the page is made without its window (no WPF is loaded).
            object page = RuntimeHelpers.GetUninitializedObject(typeof(BuyProductComboPayViewModel));
            MethodInfo decode = typeof(BuyProductComboPayViewModel).GetMethod("CreateQRCodeBytes", BindingFlags.NonPublic | BindingFlags.Instance);

            // Bytes follow the "data:image/png;base64," prefix; invalid base64 or an empty body
            // gives an empty array, not an exception.
            Assert.Equal(image, (byte[])decode.Invoke(page, new object[] { body }));
        }

        // The payment page's polling thread, made without its window (no WPF is loaded), on an order token.
        private static (BuyProductComboPayViewModel, Thread) Polling(string token)
        {
            // GetUninitializedObject runs no constructor, so every field is default except the
            // order token set next.
            var page = (BuyProductComboPayViewModel)RuntimeHelpers.GetUninitializedObject(typeof(BuyProductComboPayViewModel));
            typeof(BuyProductComboPayViewModel).GetField("_orderToken", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, token);
            page.PollingOrderInformation();
            var thread = (Thread)typeof(BuyProductComboPayViewModel).GetField("pillingOrderThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            return (page, thread);
        }

        [Fact]
        public void AnOrderTheServerFailsTwiceEndsPollingWithTheFailedToast()
        {
            (BuyProductComboPayViewModel page, Thread thread) = Polling("unknown");

            // The server answers "1004" for this token; Join returns false if polling has not
            // ended within 20 seconds.
            Assert.True(thread.Join(TimeSpan.FromSeconds(20)));
            Assert.Equal(ToastType.OrderFailedFeedBack, page.CurrentModeType);
        }

        [Fact]
        public void ClosingThePageEndsThePollingOfAnUnpaidOrder()
        {
            PhoneVerifyCodeServer.GetInstance(Phone);
            BuyProductcComboServer.GetInstance(ProductComboServer.GetInstance()._getCombos[0], Phone, _server.SentCode(Phone));
            (BuyProductComboPayViewModel page, Thread thread) = Polling(BuyProductcComboServer._shoppingCart.Token);
            // Gives the thread time to start polling before the page is closed.
            Thread.Sleep(1500);

            page.DestroyResource();

            Assert.True(thread.Join(TimeSpan.FromSeconds(5)));
            // Closing stops polling without any toast, unlike the failed-order case.
            Assert.Equal(ToastType.None, page.CurrentModeType);
        }
    }
}
