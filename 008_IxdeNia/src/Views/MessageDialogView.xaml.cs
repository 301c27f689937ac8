using System.Windows;
using IxdeNia.ViewModels.LinkText;

namespace IxdeNia.Views
{
    /// <summary>A confirmation dialog; its text is the template that the key names.</summary>
    public partial class MessageDialogView : Window
    {
        public MessageDialogView(string key)
        {
            InitializeComponent();
            DataContext = new WinMessageFormModel(key);
        }

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
