using System.Windows;
using PasswordAnalysis.Helpers;
using PasswordAnalysis.Services;
using TS.UI.Controls;

namespace PasswordAnalysis.Views.Dialogs
{
    /// <summary>
    /// Shown when an unregistered copy reaches a paid function: register or buy.
    /// </summary>
    public partial class FunctionsListDialog : ModernWindow
    {
        /// <summary>
        /// Stays None when the window is closed without using either button.
        /// </summary>
        private FunctionsListDialogResult result = FunctionsListDialogResult.FunctionsListDialogResult_None;

        public FunctionsListDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Where the export started from (the device or a previous scan).
        /// </summary>
        public static ExportState ExportState { get; set; }

        public static FunctionsListDialogResult ShowFunctionsListDialog()
        {
            // Owned by the main window so it stays above it; the title is the configured app name.
            var dialog = new FunctionsListDialog { Owner = Application.Current.MainWindow, Title = PasswordAnalysisFactory.AppService.AppConfig.Name };
            dialog.ShowDialog();
            // Read after ShowDialog returns: set by a button, or still None.
            return dialog.result;
        }

        private void Register_Click(object sender, RoutedEventArgs e)
        {
            result = FunctionsListDialogResult.FunctionsListDialogResult_Register;
            Close();
        }

        private void BuyNow_Click(object sender, RoutedEventArgs e)
        {
            result = FunctionsListDialogResult.FunctionsListDialogResult_BuyNow;
            // The buy click is reported before the purchase flow starts.
            DiscountsHelper.CommonRegisterHelper_ClickBuyEvent();
            // Only the exact value ZHCN takes BuyInNxz; any other value, null included, takes
            // BuyInOther.
            if (PasswordAnalysisFactory.AppService.AppConfig.VersionName == "ZHCN")
            {
                BuyProductHelper.BuyInNxz();
            }
            else
            {
                BuyProductHelper.BuyInOther();
            }
            Close();
        }
    }
}
