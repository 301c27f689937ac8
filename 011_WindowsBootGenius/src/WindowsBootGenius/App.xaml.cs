using System.Windows;
using WindowsBootGenius.Manager;
using WindowsBootGeniusShared.Helper;

namespace WindowsBootGenius
{
    public partial class App : Application
    {
        /// <summary>
        /// The language is taken before the main window reads any text, and the trial config is fetched in the
        /// background.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            LanguageHelper.Instance.Init(null);
            RegisterLimitTimingMgr.Instance.InitDown();
            base.OnStartup(e);
        }
    }
}
