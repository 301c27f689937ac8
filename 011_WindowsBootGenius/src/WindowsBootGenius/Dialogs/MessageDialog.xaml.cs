/*
 * Shows a message with up to two caller-labelled buttons and an optional icon, and records which
 * button closed it. Callers create the window, call SetDetail before showing it, and read
 * returnValue once it closes. If the window is closed any other way, returnValue keeps its default
 * value. When the message carries a link, the bracketed part is shown as decorated text that
 * ExecuteShowUrl opens.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using TS.MvvmLight.Command;
using TS.UI.Controls;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.Dialogs
{
    /// <summary>
    /// MessageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MessageDialog : ModernWindow
    {
        public MsgReturnModel returnValue;

        public MessageDialog()
        {
            InitializeComponent();
            
            DataContext = this;
        }

        public DelegateCommand ExecuteShowUrl
        {
            get
            {
                return new DelegateCommand(OnShowUrl);
            }
        }

        /// <summary>
        /// 设置详情
        /// </summary>
        /// <param name="text"></param>
        /// <param name="button1"></param>
        /// <param name="button2"></param>
        /// <param name="icon"></param>
        /// <param name="hasUrl"></param>
        public void SetDetail(string text, string button1, string button2, IconModel icon, bool hasUrl)
        {
            text_msg.Text = text;
            // The text's Language follows the CultureName application resource, so that resource
            // must exist or FindResource throws.
            text_msg.Language = XmlLanguage.GetLanguage(Application.Current.FindResource("CultureName").ToString());

            // An empty or whitespace label hides its button with Hidden rather than Collapsed, so
            // the button still keeps its layout space.
            if (string.IsNullOrWhiteSpace(button1))
            {
                btn_one.Visibility = Visibility.Hidden;
            }
            else
            {
                btn_one.Visibility = Visibility.Visible;
                btn_one.Content = button1;
            }

            if (string.IsNullOrWhiteSpace(button2))
            {
                btn_two.Visibility = Visibility.Hidden;
            }
            else
            {
                btn_two.Visibility = Visibility.Visible;
                btn_two.Content = button2;
            }

            // Success, Error and Warning each show only their own icon; any other value collapses
            // all three.
            icon_success.Visibility = icon == IconModel.Success ? Visibility.Visible : Visibility.Collapsed;
            icon_error.Visibility = icon == IconModel.Error ? Visibility.Visible : Visibility.Collapsed;
            icon_warning.Visibility = icon == IconModel.Warning ? Visibility.Visible : Visibility.Collapsed;

            text_msg.Visibility = hasUrl ? Visibility.Collapsed : Visibility.Visible;
            text_msg_extra.Visibility = hasUrl ? Visibility.Visible : Visibility.Collapsed;

            // With a link, the text must contain '(' before ')', and the part between them becomes
            // the decoration text. For example, "See (abc) here" gives indexes 4 and 8, and
            // Substring(5, 3) = "abc".
            if (hasUrl)
            {
                text_msg_extra.Text = text;
                int firstBracketIndex = text.IndexOf("(");
                int secondBracketIndex = text.IndexOf(")");
                text_msg_extra_dec.DecorationText = text.Substring(firstBracketIndex + 1, secondBracketIndex - firstBracketIndex - 1);
            }
        }

        private void Btn_one_Click(object sender, RoutedEventArgs e)
        {
            returnValue = MsgReturnModel.ButtonFirst;
            Close();
        }

        private void Btn_two_Click(object sender, RoutedEventArgs e)
        {
            returnValue = MsgReturnModel.ButtonSecond;
            Close();
        }

        private void OnShowUrl()
        {
            // The text between the brackets is opened with its default shell handler.
            Process.Start(new ProcessStartInfo(text_msg_extra_dec.DecorationText) { UseShellExecute = true });
        }
    }
}
