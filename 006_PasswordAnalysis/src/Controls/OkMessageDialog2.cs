/*
 * Shows a modal dialog with a single button whose result is OK. Every static entry point builds
 * the body as a wrapping BBCodeBlock, flips to right-to-left for ar-AE and picks an icon. It then
 * applies NormalButtonStyle, assigns the one-button list and returns MessageBoxResult after
 * ShowDialog. ShowMessage passes None and so shows icon_Ok2, while the other entry points show
 * icon_Information2. ShowOneMessage also relabels the button from MultiLanguage. The button is
 * created on first access and cached, so styling and labelling reach the instance that GetButtons
 * yields.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using TS.UI;
using TS.UI.Controls;
using MessageBoxResult = TS.UI.Controls.MessageBoxResult;
using MessageBoxButton = TS.UI.Controls.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace PasswordAnalysis.Controls
{
    public class OkMessageDialog2 : MessageDialog
    {
        /// <summary>
        /// Null until OkButton is first read, then reused by every later step.
        /// </summary>
        private Button okButton;
        public Button OkButton
        {
            get
            {
                if (okButton == null)
                {
                    // FindResource throws if btn_ok is missing. Its ToString gives the initial
                    // label, and OK is the result passed for the button.
                    okButton = CreateCloseDialogButton(Application.Current.FindResource("btn_ok").ToString(), true, false, MessageBoxResult.OK);
                }

                return okButton;
            }
        }

        /// <summary>
        /// This iterator runs only when Buttons is enumerated. It yields the one cached OkButton,
        /// already styled and labelled.
        /// </summary>
        protected static IEnumerable<Button> GetButtons(OkMessageDialog2 owner, MessageBoxButton button)
        {
            yield return owner.OkButton;
        }

        private string _OneBtnContent = string.Empty; //第一个按钮显示内容
        
        private string _TwoBtnContent = string.Empty; //第二个按钮显示内容

        /// <summary>
        /// In ShowOneMessage this runs after SetButtonStyle and replaces the label given at
        /// creation.
        /// </summary>
        protected void SetButtonContent(string buttonOkText)
        {
            this.OkButton.Content = buttonOkText;
        }

        /// <summary>
        /// A new Image is made on each call. None maps to icon_Ok2, and Asterisk, Exclamation, Hand
        /// and Question, together with their aliases, map to icon_Information2.
        /// </summary>
        protected override void SetIcon(MessageBoxImage image)
        {
            this.ImageData = new Image();
            switch (image)
            {
                case MessageBoxImage.None:
                    this.ImageData.Source = (BitmapImage)Application.Current.FindResource("icon_Ok2");
                    break;
                case MessageBoxImage.Asterisk:
                case MessageBoxImage.Exclamation:
                case MessageBoxImage.Hand:
                case MessageBoxImage.Question:
                    this.ImageData.Source = (BitmapImage)Application.Current.FindResource("icon_Information2");
                    break;
            }
        }
        // 重写 OnApplyTemplate
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Only OK applies NormalButtonStyle; other values change nothing. A missing resource
        /// yields null, which leaves the default style.
        /// </summary>
        protected override void SetButtonStyle(MessageBoxButton button)
        {
            if (button == MessageBoxButton.OK)
            {
                this.OkButton.Style = Application.Current.TryFindResource("NormalButtonStyle") as Style;
            }
        }

        /// <summary>
        /// This is the only entry point that passes MessageBoxImage.None, so it alone shows
        /// icon_Ok2.
        /// </summary>
        public static MessageBoxResult ShowMessage(string text, string title)
        {
            OkMessageDialog2 dlg = new OkMessageDialog2
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };

            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dlg.FlowDirection = FlowDirection.RightToLeft;
            }
            dlg.SetIcon(MessageBoxImage.None);
            dlg.SetButtonStyle(MessageBoxButton.OK);
            dlg.Buttons = GetButtons(dlg, MessageBoxButton.OK);

            dlg.ShowDialog();
            if (dlg != null)
            {
                // The result is captured once ShowDialog has returned and is handed back to the
                // caller.
                MessageBoxResult temp = dlg.MessageBoxResult;
                dlg = null;
                return temp;
            }
            return MessageBoxResult.OK;
        }

        public static MessageBoxResult FailedShowMessage(string text, string title, out OkMessageDialog2 dialog)
        {
            //单个按键的错误提示对话框
            dialog = new OkMessageDialog2
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };

            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dialog.FlowDirection = FlowDirection.RightToLeft;
            }
            // Asterisk selects icon_Information2, which marks this as the error variant. The
            // button keeps its btn_ok label.
            dialog.SetIcon(MessageBoxImage.Asterisk);
            dialog.SetButtonStyle(MessageBoxButton.OK);
            dialog.Buttons = GetButtons(dialog, MessageBoxButton.OK);

            dialog.ShowDialog();
            if (dialog != null)
            {
                MessageBoxResult temp = dialog.MessageBoxResult;
                dialog = null;
                return temp;
            }
            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Same steps as the out overload, without handing the dialog to the caller.
        /// </summary>
        public static MessageBoxResult FailedShowMessage(string text, string title)
        {
            //单个按键的错误提示对话框
            OkMessageDialog2 dlg = new OkMessageDialog2
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };

            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dlg.FlowDirection = FlowDirection.RightToLeft;
            }
            dlg.SetIcon(MessageBoxImage.Asterisk);
            dlg.SetButtonStyle(MessageBoxButton.OK);
            dlg.Buttons = GetButtons(dlg, MessageBoxButton.OK);

            dlg.ShowDialog();
            if (dlg != null)
            {
                MessageBoxResult temp = dlg.MessageBoxResult;
                dlg = null;
                return temp;
            }
            return MessageBoxResult.OK;
        }

        public static MessageBoxResult ShowOneMessage(string text, string title)
        {
            //单个按键的错误提示对话框
            OkMessageDialog2 dlg = new OkMessageDialog2
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };

            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dlg.FlowDirection = FlowDirection.RightToLeft;
            }
            // This label comes from MultiLanguage rather than the application resource used when
            // the button was created, so the two texts can differ.
            string buttonText = MultiLanguage.GetInstance().GetString("btn_ok");
            dlg.SetIcon(MessageBoxImage.Asterisk);
            dlg.SetButtonStyle(MessageBoxButton.OK);
            // Must run after the button exists. Reading OkButton creates it if SetButtonStyle has
            // not already done so.
            dlg.SetButtonContent(buttonText);
            dlg.Buttons = GetButtons(dlg, MessageBoxButton.OK);

            dlg.ShowDialog();
            if (dlg != null)
            {
                MessageBoxResult temp = dlg.MessageBoxResult;
                dlg = null;
                return temp;
            }
            return MessageBoxResult.OK;
        }
    }
}
