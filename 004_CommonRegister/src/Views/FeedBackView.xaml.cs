using System.Globalization;
using System.Windows;
using CommonRegister.Helpers;
using CommonRegister.ViewModels;

namespace CommonRegister.Views
{
    public partial class FeedBackView : DialogBase
    {
        public FeedBackView(CultureInfo culture, int pid, string info)
        {
            InitializeComponent();
            // These are written to the shared MainViewModel.Instance, so the last FeedBackView
            // opened decides them.
            MainViewModel.Instance.ProductId = pid;
            MainViewModel.Instance.ExtraInfo = info;
            if (ResourceDictionaryHelper.RegisterButtonStyle != null)
            {
                SendButton.Style = ResourceDictionaryHelper.RegisterButtonStyle;
            }
        }

        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            // The button is disabled only after Send returns true, so a failed send can be
            // retried.
            if (((MainViewModel)DataContext).Send())
            {
                SendButton.IsEnabled = false;
            }
        }
    }
}
