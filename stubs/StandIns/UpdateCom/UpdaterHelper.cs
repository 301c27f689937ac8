// Stand-in for the outside updater (UpdateCom.Helpers): the update server is not rebuilt; it answers that there
// is no update.
using System.Globalization;
using System.Windows;

namespace UpdateCom.Helpers
{
    public static class UpdaterHelper
    {
        public static void CheckUpdateWithMenu(CultureInfo culture, int pid, Window owner)
        {
            if (owner != null)
                MessageBox.Show(owner, "You are using the latest version.");
            else
                MessageBox.Show("You are using the latest version.");
        }

        /// <summary>The automatic check says nothing when there is no update.</summary>
        public static void CheckUpdateWithAutoCheck(CultureInfo culture, int pid, Window owner)
        {
        }

        public static void CheckUpdateWithMenu(LanguageType language, int pid, Window owner)
        {
            CheckUpdateWithMenu(CultureInfo.CurrentUICulture, pid, owner);
        }

        public static void CheckUpdateWithAutoCheck(LanguageType language, int pid, Window owner)
        {
            CheckUpdateWithAutoCheck(CultureInfo.CurrentUICulture, pid, owner);
        }
    }
}

namespace UpdateCom.Helpers
{
    /// <summary>The updater's language numbers (0 zh-TW, 1 zh-CN, 4 ar, 5 pt, 6 ru, 7 ja, 8 fr, 9 es, 10 de, 11 en, 16 tr, 18 sv, 19 cs).</summary>
    public enum LanguageType
    {
    }
}
