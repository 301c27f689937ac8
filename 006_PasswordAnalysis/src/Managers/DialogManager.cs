using System.Windows;
using TS.UI;
using TS.UI.Controls;
using MessageBoxResult = TS.UI.Controls.MessageBoxResult;

namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// The dialogs that must not open twice; each is kept while it is shown.
    /// </summary>
    public static class DialogManager
    {
        public static Window DevicesLimitDialog { get; private set; }

        public static Window DisconnectedDialog { get; private set; }

        /// <summary>
        /// The licence covers no more devices: OK for the licence's register page, No to buy.
        /// </summary>
        public static MessageBoxResult ShowDevicesLimitDialog(string tip)
        {
            var dialog = Create(tip);
            dialog.Buttons = new[]
            {
                dialog.CreateCloseDialogButton(MultiLanguage.GetInstance().GetString("btn_buy"), false, false, MessageBoxResult.No),
                dialog.CreateCloseDialogButton(MultiLanguage.GetInstance().GetString("btn_ok"), true, false, MessageBoxResult.OK),
            };
            DevicesLimitDialog = dialog;
            dialog.ShowDialog();
            DevicesLimitDialog = null;
            return dialog.MessageBoxResult;
        }

        /// <summary>
        /// The device went away; the button answers Determine.
        /// </summary>
        public static MessageBoxResult ShowDisconnectDialog(string text)
        {
            var dialog = Create(text);
            dialog.Buttons = new[] { dialog.CreateCloseDialogButton(MultiLanguage.GetInstance().GetString("btn_ok"), true, false, MessageBoxResult.Determine) };
            DisconnectedDialog = dialog;
            dialog.ShowDialog();
            DisconnectedDialog = null;
            return dialog.MessageBoxResult;
        }

        private static MessageDialog Create(string text)
        {
            return new MessageDialog
            {
                Title = PasswordAnalysis.Services.PasswordAnalysisFactory.AppService.AppConfig.Name,
                Content = new BBCodeBlock { BBCode = text, TextWrapping = TextWrapping.Wrap },
                Owner = Application.Current.MainWindow,
            };
        }
    }
}
