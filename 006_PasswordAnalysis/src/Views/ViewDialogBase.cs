using System.Windows;
using System.Windows.Input;
using AppService;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// A page that can close itself: it leaves its window when it is a window's content, else the
    /// frame goes back one page.
    /// </summary>
    public class ViewDialogBase : ViewBase
    {
        public void Close()
        {
            Window window = Parent as Window;
            if (window != null)
            {
                Dispose();
                window.Close();
            }
            else if (Frame != null)
            {
                NavigationCommands.BrowseBack.Execute(null, Frame);
            }
        }
    }
}
