using System.Windows;

namespace CommonRegister.Views
{
    /// <summary>
    /// Base of the CommonRegister windows, so that views can find and close the window that hosts them.
    /// </summary>
    public class DialogBase : Window
    {
        public DialogBase()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
        }
    }
}
