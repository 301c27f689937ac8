using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DownloadServer;
using PasswordAnalysis.Services;
using Xunit;

namespace Tests.PasswordAnalysis
{
    public class DiscountTests
    {
        [Fact]
        public void AnUnregisteredCopyThatClickedBuyGetsTheServersOfferAsADialogNotYetAsAnIcon()
        {
            // Port 0 gives a free port; the listener stops so the file server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string served = Path.Combine(Path.GetTempPath(), "pa_discount_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(served, "api", "v1", "activity", "config"));
            File.WriteAllBytes(Path.Combine(served, "offer.png"), new byte[] { 1, 2, 3 });
            // The file is named by the product id, matching the URL below once {0} is replaced by
            // PID 6006; the offer image is fetched from the same server.
            File.WriteAllText(Path.Combine(served, "api", "v1", "activity", "config", "6006"),
                "{\"status\":\"1\",\"msg\":\"\",\"body\":{\"id\":\"7\",\"pid\":\"6006\",\"discount\":\"30%\",\"code\":\"SAVE30\",\"image\":\"http://localhost:" + port + "/offer.png\",\"status\":1}}");

            // The program's settings: the product id and the discount server (App.config in a run).
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove("PID");
            config.AppSettings.Settings.Add("PID", "6006");
            config.AppSettings.Settings.Remove("DiscountConfigUrl");
            config.AppSettings.Settings.Add("DiscountConfigUrl", "http://localhost:" + port + "/api/v1/activity/config/{0}");
            // This writes the test host's config file and the values remain there after the test;
            // RefreshSection makes the next read see them.
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");

            using (var server = new FileServer(served, port))
            using (var loaded = new ManualResetEventSlim())
            {
                server.Start();
                // Before the buy click no discount is shown.
                Assert.False(DiscountsHelper.AllShowDiscount);
                // The event is only trusted once the offer itself is loaded.
                DiscountsHelper.ShowDiscountChangedEvent += (s, e) => { if (DiscountsHelper.CurrentDiscountInfo != null) loaded.Set(); };

                DiscountsHelper.CommonRegisterHelper_ClickBuyEvent();

                Assert.True(loaded.Wait(TimeSpan.FromSeconds(20)));
                Assert.Equal("SAVE30", DiscountsHelper.CurrentDiscountInfo.Code);
                // Image is a local path holding the downloaded bytes, not the URL.
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(DiscountsHelper.CurrentDiscountInfo.Image));
                Assert.True(DiscountsHelper.AllShowDiscount);
                Assert.False(DiscountsHelper.AllShowDiscountIcon);
            }
            Directory.Delete(served, true);
        }
    }
}
