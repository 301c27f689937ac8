/*
 * Shows a modal Yes/No dialog using the base class's YesButton and NoButton. ShowMessage builds a
 * wrapping BBCodeBlock body, flips to right-to-left for ar-AE and sets the information icon. It
 * gives both buttons NormalButtonStyle and lists Yes before No, then reads MessageBoxResult after
 * ShowDialog.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using TS.UI.Controls;
using MessageBoxResult = TS.UI.Controls.MessageBoxResult;
using MessageBoxButton = TS.UI.Controls.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace PasswordAnalysis.Controls
{
    public class YesNoMessageDialog2 : MessageDialog
    {
        /// <summary>
        /// This iterator runs when Buttons is enumerated and yields Yes before No, which fixes
        /// their order in the dialog.
        /// </summary>
        protected static IEnumerable<Button> GetButtons(YesNoMessageDialog2 owner, MessageBoxButton button)
        {
            yield return owner.YesButton;
            yield return owner.NoButton;
        }
        /// <summary>
        /// Replaces ImageData on each call. None maps to icon_Ok2, and every other MessageBoxImage
        /// value, aliases included, maps to icon_Information2.
        /// </summary>
        protected override void SetIcon(MessageBoxImage image)
        {
            ImageData = new Image();
            switch (image)
            {
                case MessageBoxImage.None:
                    ImageData.Source = (BitmapImage)Application.Current.FindResource("icon_Ok2");
                    break;
                case MessageBoxImage.Asterisk:
                case MessageBoxImage.Exclamation:
                case MessageBoxImage.Hand:
                case MessageBoxImage.Question:
                    ImageData.Source = (BitmapImage)Application.Current.FindResource("icon_Information2");
                    break;
            }
        }
        // 重写 OnApplyTemplate
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Only YesNo restyles; both buttons get NormalButtonStyle. A missing resource yields null,
        /// which leaves the default style.
        /// </summary>
        protected override void SetButtonStyle(MessageBoxButton button)
        {
            if (button == MessageBoxButton.YesNo)
            {
                YesButton.Style = Application.Current.TryFindResource("NormalButtonStyle") as Style;
                NoButton.Style = Application.Current.TryFindResource("NormalButtonStyle") as Style;
            }
        }
        /// <summary>
        /// 显示对话框
        /// </summary>
        /// <param name="text"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowMessage(string text, string title)
        {

            YesNoMessageDialog2 dlg = new YesNoMessageDialog2
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };

            // This is an exact culture-name match. ar-AE mirrors the layout, while other Arabic
            // cultures keep left-to-right.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dlg.FlowDirection = FlowDirection.RightToLeft;
            }
            // Asterisk selects icon_Information2 in the SetIcon override above.
            dlg.SetIcon(MessageBoxImage.Asterisk);
            dlg.SetButtonStyle(MessageBoxButton.YesNo);
            dlg.Buttons = GetButtons(dlg, MessageBoxButton.YesNo);

            dlg.ShowDialog();
            return dlg.MessageBoxResult;
        }
    }
}
