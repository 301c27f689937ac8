using System.Globalization;
using System.Windows;
using CommonRegister.Views;
using DllWrapper.Register;
using DllWrapper.Weblog;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// The register window and the register state check that hosts call.
    /// </summary>
    public static class RegisterHelper
    {
        internal static string AppName { get; private set; } = string.Empty;

        /// <summary>
        /// Asks WeblogMgr each time; nothing is cached here.
        /// </summary>
        public static bool IsRegsitered()
        {
            return WeblogMgr.Instance().IsRegsitered();
        }

        /// <summary>
        /// Init runs first so the view's Title takes this appName.
        /// </summary>
        public static void ShowReigster(CultureInfo culture, string appName, Window owner)
        {
            Init(culture, appName);
            NewRegisterBuyHelper.ShowDialog(new RegisterView { Title = AppName, DataContext = NewRegisterBuyHelper.LogonViewModel }, owner);
        }

        /// <summary>
        /// Reports the current state to the host through CommonUrlAction.RegisterStateChangedAction.
        /// </summary>
        public static void AutoCheckRegisterState(CultureInfo culture, string appName, Window owner)
        {
            Init(culture, appName);
            // The host hears the state even when nothing changed; the owner window is not used.
            CommonUrlAction.OnRegisterStateChanged(IsRegsitered() ? RegisterResult.OK : RegisterResult.Unregistered);
        }

        private static void Init(CultureInfo culture, string appName)
        {
            // A null culture keeps whatever culture was set before.
            if (culture != null)
            {
                ResourceDictionaryHelper.InitLanguageResource(culture);
            }
            // A null appName becomes empty, so Title never receives null.
            AppName = appName ?? string.Empty;
        }
    }
}
