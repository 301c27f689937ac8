using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using Xunit;

namespace Tests.PasswordAnalysis
{
    /// <summary>The history file lies under the application-data folder, which XDG_CONFIG_HOME moves on Linux.</summary>
    [Collection(DeviceFolder.Collection)]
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
        public void SavedScansAreListedAtTheNextLoad()
        {
            var manager = new HistoryManager();
            var counts = new List<int>();
            manager.HistoryCountChangedEvent += (s, n) => counts.Add(n);
            manager.Load();
            Assert.False(manager.HasHistory());

            Directory.CreateDirectory(Path.GetDirectoryName(HistoryManager.HistoryFile));
            File.WriteAllText(HistoryManager.HistoryFile, JsonConvert.SerializeObject(new[]
            {
                new Keychain { DeviceName = "Ann's iPhone", DecryptTime = new DateTime(2024, 1, 2), Entries = { new KeychainEntry { Kind = "Wi-Fi", Title = "home", Password = "p=1" } } },
                new Keychain { DeviceName = "Bob's iPad", DecryptTime = new DateTime(2024, 3, 4) },
            }));
            manager.Load();
            manager.Delete(manager.Historys.Single(k => k.DeviceName == "Bob's iPad"));
            manager.Save();

            var next = new HistoryManager();
            next.Load();
            Keychain kept = Assert.Single(next.Historys);
            Assert.Equal("Ann's iPhone", kept.DeviceName);
            Assert.Equal("p=1", kept.Entries.Single().Password);
            Assert.Equal(new[] { 0, 2, 1 }, counts);
        }
    }
}
