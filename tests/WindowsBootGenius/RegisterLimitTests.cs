using System;
using System.IO;
using WindowsBootGenius.Manager;
using WindowsBootGenius.Models;
using Xunit;

namespace Tests.WindowsBootGenius
{
    public class RegisterLimitTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "trial_" + Guid.NewGuid().ToString("N") + ".json");
        private readonly RegisterLimitTimingMgr mgr = RegisterLimitTimingMgr.Instance;
        private readonly int pid = TSCommon.__nca5b25da1ca0d18ff8ad9751.Instance().GetMainPID();

        public RegisterLimitTests()
        {
            mgr.GetRegisterConfig.IsOpenOnce = false;
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        private void Load(int mainpid, string timing, bool multiple)
        {
            File.WriteAllText(file, "{\"configurations\":[{\"mainpid\":" + mainpid + ",\"popup_timing\":\"" + timing + "\",\"allow_multiple_popups\":" + (multiple ? "true" : "false") + "}]}");
            mgr.UpdateConfig(file);
        }

        [Fact]
        public void NoDialogWithoutAConfig()
        {
            mgr.UpdateConfig(file);

            Assert.Null(mgr.GetRegisterDialogInfo);
            Assert.Null(mgr.LimitFor(PopupTimingFlag.Clickcreat));
        }

        [Fact]
        public void TheDialogIsDueOnlyForThisBuildAndTheNamedTiming()
        {
            Load(pid, "Confirm", true);
            Assert.NotNull(mgr.LimitFor(PopupTimingFlag.Confirm));
            Assert.Null(mgr.LimitFor(PopupTimingFlag.Clickcreat));
            Assert.Null(mgr.LimitFor(PopupTimingFlag.Burnsucc));

            Load(pid + 1, "Confirm", true);
            Assert.Null(mgr.LimitFor(PopupTimingFlag.Confirm));
        }

        [Fact]
        public void ASinglePopupIsShownOncePerRunUnlessSeveralAreAllowed()
        {
            Load(pid, "Burnsucc", false);
            Assert.NotNull(mgr.LimitFor(PopupTimingFlag.Burnsucc));
            mgr.GetRegisterConfig.IsOpenOnce = true;
            Assert.Null(mgr.LimitFor(PopupTimingFlag.Burnsucc));

            Load(pid, "Burnsucc", true);
            Assert.NotNull(mgr.LimitFor(PopupTimingFlag.Burnsucc));
        }
    }
}
