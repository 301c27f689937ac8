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
    }
}
