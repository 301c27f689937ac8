/*
 * Shows the modal MessageDialog with the given text, two button labels and an icon, then returns
 * the choice the dialog recorded once it has closed. ShowMessage and ShowMessageUrl differ only in
 * the last SetDetail argument, false versus true.
 */
using WindowsBootGenius.Dialogs;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.Manager
{
	using System.Windows;
	using System.Windows.Controls;
	public class MessageManager
	{
        public static MsgReturnModel ShowMessage(string text, string button1, string button2,IconModel icon)
        {
            MessageDialog messageDlg = new MessageDialog();
            // The main window owns the dialog only while it is visible; otherwise the dialog has
            // no owner.
            messageDlg.Owner = Application.Current.MainWindow.Visibility == Visibility.Visible ? Application.Current.MainWindow : null;
            messageDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            messageDlg.SetDetail(text, button1, button2, icon, false);
            messageDlg.ShowDialog();

            // Read after ShowDialog returns, by which point the dialog has closed.
            return messageDlg.returnValue;
        }

        public static MsgReturnModel ShowMessageUrl(string text, string button1, string button2, IconModel icon)
        {
            MessageDialog messageDlg = new MessageDialog();
            messageDlg.Owner = Application.Current.MainWindow.Visibility == Visibility.Visible ? Application.Current.MainWindow : null;
            messageDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            messageDlg.SetDetail(text, button1, button2, icon,true);
            messageDlg.ShowDialog();

            return messageDlg.returnValue;
        }
	}           
}
