using System.Windows;
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.ViewModels.NewRegister;

namespace CommonRegister.Views
{
    public partial class RegisterView : DialogBase
    {
        public RegisterView()
        {
            InitializeComponent();
            // Each host style replaces the XAML one only when it was set.
            if (ResourceDictionaryHelper.BuyButtonStyle != null)
            {
                BuyButton.Style = ResourceDictionaryHelper.BuyButtonStyle;
            }
            if (ResourceDictionaryHelper.RegisterButtonStyle != null)
            {
                RegisterButton.Style = ResourceDictionaryHelper.RegisterButtonStyle;
            }
        }

        private void RegisterButton_Click(object sender, RoutedEventArgs e)
        {
            // This is the same LogonViewModel type LogonView uses, run with the Register
            // operation.
            EnumResultType result = ((LogonViewModel)DataContext).Run(EnumCommonRegisterOperateType.Register);
            if (result == EnumResultType.Ok)
            {
                // The thanks action runs while this window is still open, before Close.
                CommonUrlAction.ThanksRegisterAction?.Invoke();
                Close();
                return;
            }
            ResultText.Text = "Registration failed: " + result;
        }

        private void BuyButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the UrlLink buy type is requested from here.
            CommonUrlAction.BuyProductAction?.Invoke(EnumBuyType.UrlLink);
        }

        private void OrderFAQ_Click(object sender, RoutedEventArgs e)
        {
            // Each link does nothing unless the host set its CommonUrlAction.
            CommonUrlAction.OrderFAQAction?.Invoke();
        }

        private void RegisterQuery_Click(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.RegisterQueryAction?.Invoke();
        }

        private void Support_Click(object sender, RoutedEventArgs e)
        {
            CommonUrlAction.SupportAction?.Invoke();
        }
    }
}
