/*
 * Shows a modal dialog with a Cancel button and a Try Again button, the latter created on first
 * access with the Retry result. Both ShowMessage overloads build a wrapping BBCodeBlock body and
 * flip to right-to-left for ar-AE. They pass the caller's icon to SetIcon, apply the TryStop
 * styles and list Cancel before Try. The second overload also hands the dialog back through
 * returnDlg.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TS.UI.Controls;
using MessageBoxResult = TS.UI.Controls.MessageBoxResult;
using MessageBoxButton = TS.UI.Controls.MessageBoxButton;

namespace PasswordAnalysis.Controls
{
    public class TryCancelMessageDialog : MessageDialog
    {
        /// <summary>
        /// Cached TryButton instance, null until the getter first runs.
        /// </summary>
        private Button tryButton;
        public Button TryButton
        {
            get
            {
                if (tryButton == null)
                {
                    // FindResource throws if btn_tryAgain is missing. Retry is the result passed
                    // for this button.
                    tryButton = CreateCloseDialogButton(Application.Current.FindResource("btn_tryAgain").ToString(), true, false, MessageBoxResult.Retry);
                }

                return tryButton;
            }
        }
        /// <summary>
        /// This iterator runs when Buttons is enumerated and yields Cancel first, then Try, which
        /// sets their order.
        /// </summary>
        protected static IEnumerable<Button> GetButtons(TryCancelMessageDialog owner, MessageBoxButton button)
        {
            yield return owner.CancelButton;
            yield return owner.TryButton;

        }

        /// <summary>
        /// Only TryStop assigns the two StopCancelMessageDialog styles. A missing key gives null
        /// and the default style.
        /// </summary>
        protected override void SetButtonStyle(MessageBoxButton button)
        {
            if (button == MessageBoxButton.TryStop)
            {
                this.TryButton.Style = Application.Current.TryFindResource("StopCancelMessageDialog_stopButtonStyle") as Style;
                this.CancelButton.Style = Application.Current.TryFindResource("StopCancelMessageDialog_cancelButtonStyle") as Style;
            }
        }
        public static MessageBoxResult ShowMessage(string text, string title, System.Windows.MessageBoxImage image, TryCancelMessageDialog owner = null)
        {

            TryCancelMessageDialog dlg = new TryCancelMessageDialog
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dlg.FlowDirection = FlowDirection.RightToLeft;
            }
            // SetIcon is not overridden in this class, so the caller's image goes to the base
            // implementation.
            dlg.SetIcon(image);
            dlg.SetButtonStyle(MessageBoxButton.TryStop);
            dlg.Buttons = GetButtons(dlg, MessageBoxButton.TryStop);

            dlg.ShowDialog();
            return dlg.MessageBoxResult;
        }
        public static MessageBoxResult ShowMessage(string text, string title, System.Windows.MessageBoxImage image,out TryCancelMessageDialog returnDlg, TryCancelMessageDialog owner = null)
        {

            TryCancelMessageDialog dlg = new TryCancelMessageDialog
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dlg.FlowDirection = FlowDirection.RightToLeft;
            }
        
            // Assigned before ShowDialog, so the out variable refers to the same instance that is
            // shown.
            returnDlg = dlg;
            dlg.SetIcon(image);
            dlg.SetButtonStyle(MessageBoxButton.TryStop);
            dlg.Buttons = GetButtons(dlg, MessageBoxButton.TryStop);

            dlg.ShowDialog();
            return dlg.MessageBoxResult;
        }
    }

}
