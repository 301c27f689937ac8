using System;
using System.IO;
using System.Linq;
using CommonRegister.Helpers;
using CommonRegister.ViewModels;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests.CommonRegister
{
    public class FeedBackTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder holding
        /// a.log ("first") and b.txt ("second"), and Dispose deletes it with all contents.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "fb_" + Guid.NewGuid().ToString("N"));

        public FeedBackTests()
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.log"), "first");
            File.WriteAllText(Path.Combine(dir, "b.txt"), "second");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Names are sorted so the assertions do not depend on the order in which entries were
        /// written into the zip.
        /// </summary>
        private static string[] Entries(string zip)
        {
            using (ZipFile z = new ZipFile(zip))
            {
                return z.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n).ToArray();
            }
        }

        [Fact]
        public void ZipTakesOnlyTheFileTypeAndTheCurrentLogsOverStaleCopies()
        {
            // logFile holds an older a.log ("old") and a gone.log found nowhere else; neither may
            // reach the zip.
            string stale = Path.Combine(dir, "logFile");
            Directory.CreateDirectory(stale);
            File.WriteAllText(Path.Combine(stale, "a.log"), "old");
            File.WriteAllText(Path.Combine(stale, "gone.log"), "old");
            string target = Path.Combine(dir, "out");
            Directory.CreateDirectory(target);

            // Only the "LOG" type is asked for, so b.txt must stay out and a.log must keep its
            // current text.
            FeedBackHelper.CreateZipFile(dir, true, target, "logs.zip", "LOG");

            string zip = Path.Combine(target, "logs.zip");
            Assert.Equal(new[] { "a.log" }, Entries(zip));
            using (ZipFile z = new ZipFile(zip))
            using (StreamReader r = new StreamReader(z.GetInputStream(z.GetEntry("a.log"))))
            {
                Assert.Equal("first", r.ReadToEnd());
            }
        }

        [Fact]
        public void SendZipsTheHostLogsAndHandsThemToTheFeedbackService()
        {
            string uploads = Path.Combine(dir, "uploads");
            // The variable is process-wide and is not cleared afterwards; Single() below requires
            // exactly one sending under this folder.
            Environment.SetEnvironmentVariable("FEEDBACK_UPLOAD_DIR", uploads);
            // The hook is static and stays replaced; it makes the fixture folder the host's logs,
            // so both a.log and b.txt are expected, with no type filter.
            CommonUrlAction.CompressLog = () => dir;
            // The view model is a shared instance, so the values set here carry into any later
            // use.
            MainViewModel vm = MainViewModel.Instance;
            vm.ProductId = 7;
            vm.Email = "me@example.com";
            vm.Content = "It does not start";
            Assert.True(vm.Send());

            string sent = Directory.GetDirectories(uploads).Single();
            Assert.Contains("It does not start", File.ReadAllText(Path.Combine(sent, "message.txt")));
            Assert.Equal(new[] { "a.log", "b.txt" }, Entries(Path.Combine(sent, "fileZip.zip")));
        }
    }
}
