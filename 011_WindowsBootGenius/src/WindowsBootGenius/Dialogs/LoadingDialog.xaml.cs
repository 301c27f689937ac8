using System.Windows;

namespace WindowsBootGenius.Dialogs
{
    /// <summary>A modal wait box shown while the device list is read.</summary>
    public partial class LoadingDialog : Window
    {
        public LoadingDialog()
        {
            InitializeComponent();
        }
    }
}
