using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DownloadServer;
using WindowsBootGenius.Manager;
using WindowsBootGeniusShared.Helper;
using Xunit;

namespace Tests.WindowsBootGenius
{
    public class RegisterLimitTests
    {
        [Fact]
        public void TheTrialConfigFromTheServerLoadsAndOneThatDoesNotParseCountsAsNotLoaded()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string served = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "trial_" + Guid.NewGuid().ToString("N"))).FullName;
            // Served, and beside the program too: a machine that reports no network loads the program's copy.
            string local = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wbg_trial.json");
            Action<string> serve = json => { File.WriteAllText(Path.Combine(served, "wbg_trial.json"), json); File.WriteAllText(local, json); };
            serve("{\"configurations\":[{\"mainpid\":7,\"popup_timing\":\"Confirm\",\"allow_multiple_popups\":true}]}");
            // The program's setting (App.config in a run), read when the manager is first used.
            AppConfigHelper.Instance.SetAppSettingValue("TrialConfigUrl", "http://localhost:" + port + "/wbg_trial.json");
            RegisterLimitTimingMgr mgr = RegisterLimitTimingMgr.Instance;
            try
            {
                using (var server = new FileServer(served, port))
                {
                    server.Start();
                    mgr.InitDown();
                    Assert.True(SpinWait.SpinUntil(() => mgr.GetRegisterDialogInfo != null, TimeSpan.FromSeconds(20)));
                    Assert.Equal(7, mgr.GetRegisterDialogInfo.configurations[0].mainpid);

                    serve("not a config");
                    mgr.InitDown();
                    Assert.True(SpinWait.SpinUntil(() => mgr._isFailGetJsonFlag, TimeSpan.FromSeconds(20)));
                    Assert.Null(mgr.GetRegisterDialogInfo);
                }
            }
            finally
            {
                Directory.Delete(served, true);
                File.Delete(local);
            }
        }
    }
}
