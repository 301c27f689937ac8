using System.Windows;
using CommonRegister.Helpers;

namespace CommonRegister.Views
{
    public partial class MessageBoxView : DialogBase
    {
        public MessageBoxView(string message, string okText, string title)
        {
            InitializeComponent();
            MessageText.Text = message;
            OkButton.Content = okText;
            Title = title;
            if (ResourceDictionaryHelper.BorderButtonStyle != null)
            {
                OkButton.Style = ResourceDictionaryHelper.BorderButtonStyle;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window; it throws unless the window was opened with
            // ShowDialog.
            DialogResult = true;
        }
    }
}
