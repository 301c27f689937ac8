using System;
using System.Linq;
using System.Windows;
using CommonRegister.Views;

namespace CommonRegister.HelpersInternal
{
    internal static class DialogHelper
    {
        public static bool IsShowing(Type type)
        {
            return Application.Current != null && Application.Current.Windows.OfType<Window>().Any(w => w.GetType() == type && w.IsVisible);
        }

        /// <summary>
        /// Shows the dialog modally at the given width unless a dialog of its type is already open.
        /// </summary>
        public static void ShowSingtonDialog(MessageBoxView dialog, int width)
        {
            if (IsShowing(dialog.GetType()))
            {
                return;
            }
            dialog.Width = width;
            Window owner = Application.Current?.MainWindow;
            if (owner != null && owner != dialog && owner.IsLoaded)
            {
                dialog.Owner = owner;
            }
            dialog.ShowDialog();
        }
    }
}
