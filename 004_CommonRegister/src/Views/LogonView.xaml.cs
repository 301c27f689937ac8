using System.Windows;
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.ViewModels.NewRegister;

namespace CommonRegister.Views
{
    public partial class LogonView : DialogBase
    {
        public LogonView()
        {
            InitializeComponent();
            // The host style replaces the XAML one only when it was set.
            if (ResourceDictionaryHelper.RegisterButtonStyle != null)
            {
                LogonButton.Style = ResourceDictionaryHelper.RegisterButtonStyle;
            }
        }

        private void LogonButton_Click(object sender, RoutedEventArgs e)
        {
            // DataContext must be a LogonViewModel, or the cast throws.
            EnumResultType result = ((LogonViewModel)DataContext).Run(EnumCommonRegisterOperateType.LogOn);
            if (result == EnumResultType.Ok)
            {
                // Only Ok closes the window; any other result stays visible so the user can try
                // again.
                Close();
                return;
            }
            ResultText.Text = "Log in failed: " + result;
        }

        private void CustomerCenter_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when the host set no CustomerCenterAction.
            CommonUrlAction.CustomerCenterAction?.Invoke();
        }
    }
}
