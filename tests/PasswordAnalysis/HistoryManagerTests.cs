using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;
using Xunit;

namespace Tests.PasswordAnalysis
{
    /// <summary>The history file lies under the application-data folder, which XDG_CONFIG_HOME moves on Linux.</summary>
    public class HistoryManagerTests : IDisposable
    {
        private readonly string home = Path.Combine(Path.GetTempPath(), "pa_history_" + Guid.NewGuid().ToString("N"));
        private readonly string before = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public HistoryManagerTests()
        {
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", before);
            if (Directory.Exists(home)) Directory.Delete(home, true);
        }

        [Fact]
        public void KeptScansAreListedAtTheNextLoadUntilDeleted()
        {
            var manager = new HistoryManager();
            var counts = new List<int>();
            manager.HistoryCountChangedEvent += (s, n) => counts.Add(n);
            manager.Load();
            Assert.False(manager.HasHistory());
            manager.Add(new Keychain { DeviceName = "Ann's iPhone", DecryptTime = new DateTime(2024, 1, 2), Entries = { new KeychainEntry { Kind = "Wi-Fi", Title = "home", Password = "p=1" } } });
            manager.Add(new Keychain { DeviceName = "Bob's iPad", DecryptTime = new DateTime(2024, 3, 4) });
            manager.Save();

            var next = new HistoryManager();
            next.Load();
            next.Delete(next.Histories.Single(k => k.DeviceName == "Bob's iPad"));
            next.Save();

            var last = new HistoryManager();
            last.Load();
            Keychain kept = Assert.Single(last.Histories);
            Assert.Equal("Ann's iPhone", kept.DeviceName);
            Assert.Equal("p=1", kept.Entries.Single().Password);
            Assert.Equal(new[] { 0, 1, 2 }, counts);
        }

        [Fact]
        public void AScanOfADeviceWithoutBackupPasswordKeepsItsKeychainInTheHistory()
        {
            using (var device = new DeviceFolder("[{\"Kind\":\"Wi-Fi\",\"Title\":\"home\",\"Password\":\"w1\"},{\"Kind\":\"Credit Card\",\"Title\":\"Visa\",\"Account\":\"4111\",\"Password\":\"123\"}]", null))
            {
                var keyChainManager = new KeyChainManager();
                var backupManager = PasswordAnalysisFactory.AppService.GetBackupManager();

                Keychain scan = keyChainManager.Scan(PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice(),
                    () => backupManager.SetBackupPassword(device.Id, KeyChainManager.defaultPassword));

                Assert.Equal(new[] { "w1", "123" }, scan.Entries.Select(e => e.Password));
                Assert.Same(scan, keyChainManager.CurrentKeychain);
                var next = new HistoryManager();
                next.Load();
                Assert.Equal(new[] { "Wi-Fi", "Credit Card" }, next.Histories.Single(k => k.UniqueDeviceID == device.Id).Entries.Select(e => e.Kind));
                keyChainManager.DeleteBackupFiles();
            }
        }

        [Fact]
        public void AScanStopsOnAWrongBackupPasswordOrAPasswordThatCouldNotBeSet()
        {
            using (var device = new DeviceFolder("[{\"Kind\":\"Mail\",\"Account\":\"ann\",\"Password\":\"m1\"}]", "secret"))
            {
                var keyChainManager = new KeyChainManager { UserPassword = "wrong" };
                var failures = new List<string>();
                keyChainManager.BackupOrDecryptFailedEvent += (s, e) => failures.Add("backup or decrypt");
                keyChainManager.UserCancelsSetPasswordEvent += (s, e) => failures.Add("user cancels");
                keyChainManager.SetBackupPasswordFailedEvent += (s, e) => failures.Add("set password");
                var active = PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice();

                Assert.Null(keyChainManager.Scan(active, () => 0));
                File.Delete(Path.Combine(device.Folder, "backup-password.txt"));
                Assert.Null(keyChainManager.Scan(active, () => -35));
                Assert.Null(keyChainManager.Scan(active, () => -31));

                Assert.Equal(new[] { "backup or decrypt", "user cancels", "set password" }, failures);
                Assert.DoesNotContain(PasswordAnalysisFactory.AppService.GetHistoryManager().Histories, k => k.UniqueDeviceID == device.Id);
                keyChainManager.DeleteBackupFiles();
            }
        }
    }
}
