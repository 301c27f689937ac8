/*
 * Shows a modal message dialog with two buttons that carry the results PurchaseProducts and
 * ContactCustomerService, through several static entry points. Each entry point builds a dialog
 * whose body is a wrapping BBCodeBlock of the text and switches to right-to-left layout for ar-AE.
 * It then sets the information icon, optionally relabels the two buttons, restyles them, assigns
 * them to Buttons and reads MessageBoxResult after ShowDialog. The buttons are created on first
 * access by their properties and kept in fields. Because of that, the instances labelled and
 * styled earlier are the same ones GetButtons later yields.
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
    public class BuyContactMessageDialog2 : MessageDialog
    {
        /// <summary>
        /// Backing field for BuyButton. It stays null until the getter first runs, and that one
        /// instance is then shared by styling, labelling and GetButtons.
        /// </summary>
        private Button buyButton;
        public Button BuyButton
        {
            get
            {
                if (buyButton == null)
                {
                    // FindResource throws when the key is missing, so btn_buy must exist. Its
                    // ToString gives the initial label, and PurchaseProducts is the result passed
                    // for this button.
                    buyButton = CreateCloseDialogButton(Application.Current.FindResource("btn_buy").ToString(), true, false, MessageBoxResult.PurchaseProducts);
                }

                return buyButton;
            }
        }
        private Button contactButton;   
        public Button ContactButton
        {
            get
            {
                if (contactButton == null)
                {
                    // Built the same way as BuyButton, from btn_contact, with
                    // ContactCustomerService as its result.
                    contactButton = CreateCloseDialogButton(Application.Current.FindResource("btn_contact").ToString(), true, false, MessageBoxResult.ContactCustomerService);
                }

                return contactButton;
            }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until Buttons is enumerated. It then yields Buy
        /// before Contact, which fixes their order in the dialog.
        /// </summary>
        protected static IEnumerable<Button> GetButtons(BuyContactMessageDialog2 owner, MessageBoxButton button)
        {
            yield return owner.BuyButton;
            yield return owner.ContactButton;
        }
        /// <summary>
        /// Replaces ImageData with a new Image on each call. None gets icon_Ok2 and the four listed
        /// cases get icon_Information2. Information, Warning, Error and Stop are aliases of
        /// Asterisk, Exclamation and Hand, so they take the information icon too.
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
        /// YesNo gives Buy NormalButtonStyle and Contact HollowsButtonStyle, while
        /// PurchaseAndContact gives both NormalButtonStyle. Any other value leaves the styles as
        /// they were. TryFindResource with as yields null for a missing key, so the button falls
        /// back to its default style instead of throwing.
        /// </summary>
        protected override void SetButtonStyle(MessageBoxButton button)
        {
            if (button == MessageBoxButton.YesNo)
            {
                BuyButton.Style = Application.Current.TryFindResource("NormalButtonStyle") as Style;
                ContactButton.Style = Application.Current.TryFindResource("HollowsButtonStyle") as Style;
            }
            else if (button == MessageBoxButton.PurchaseAndContact)
            {
                BuyButton.Style = Application.Current.TryFindResource("NormalButtonStyle") as Style;
                ContactButton.Style = Application.Current.TryFindResource("NormalButtonStyle") as Style;
            }
            
        }
        /// <summary>
        /// Overwrites the labels set at creation. Reading the properties creates the buttons if
        /// needed, so this works before or after SetButtonStyle.
        /// </summary>
        protected void SetButtonContent(string ButtonOneText , string ButtonTwoText)
        {
            BuyButton.Content = ButtonOneText;
            ContactButton.Content = ButtonTwoText;
        }
        /// <summary>
        /// 显示对话框
        /// </summary>
        /// <param name="text"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static MessageBoxResult ShowMessage(string text, string title, string ButtonOneText, string ButtonTwoText , Window owner = null)
        {

            // The text is parsed as BBCode and wraps inside the dialog.
            var dlg = new BuyContactMessageDialog2
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };

            // This is an exact name match. ar-AE flips the layout, while another Arabic culture
            // such as ar-SA stays left-to-right.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dlg.FlowDirection = FlowDirection.RightToLeft;
            }

            // Asterisk falls in SetIcon's information branch, so icon_Information2 is shown.
            dlg.SetIcon(MessageBoxImage.Asterisk);
            dlg.SetButtonContent(ButtonOneText, ButtonTwoText);
            dlg.SetButtonStyle(MessageBoxButton.PurchaseAndContact);
            // Buttons is set last, on the same cached instances that already carry the new labels
            // and styles.
            dlg.Buttons = GetButtons(dlg, MessageBoxButton.PurchaseAndContact);

            dlg.ShowDialog();
            // Returns whatever MessageBoxResult holds once ShowDialog has returned.
            return dlg.MessageBoxResult;
        }

        /// <summary>
        /// Despite the OK/Cancel parameter names, the buttons are still Buy and Contact. The result
        /// is therefore PurchaseProducts or ContactCustomerService, not Yes or No; only the YesNo
        /// styling, with Contact hollow, differs from ShowMessage.
        /// </summary>
        public static MessageBoxResult ShowTwoButtonMessage(string text, string title, string ButtonOKText, string ButtonCancelText, Window owner = null)
        {

            var dlg = new BuyContactMessageDialog2
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };

            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dlg.FlowDirection = FlowDirection.RightToLeft;
            }
            dlg.SetIcon(MessageBoxImage.Asterisk);
            dlg.SetButtonContent(ButtonOKText, ButtonCancelText);
            dlg.SetButtonStyle(MessageBoxButton.YesNo);
            dlg.Buttons = GetButtons(dlg, MessageBoxButton.YesNo);

            dlg.ShowDialog();
            return dlg.MessageBoxResult;
        }

        private string _OneBtnContent = string.Empty; //第一个按钮显示内容
        private string _TwoBtnContent = string.Empty; //第二个按钮显示内容

        /// <summary>
        /// SetButtonContent is not called here, so the buttons keep the labels taken from btn_buy
        /// and btn_contact at creation.
        /// </summary>
        public static MessageBoxResult ShowMessage(string text, string title)
        {
            BuyContactMessageDialog2 dlg = new BuyContactMessageDialog2
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };


            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dlg.FlowDirection = FlowDirection.RightToLeft;
            }
            dlg.SetIcon(MessageBoxImage.Asterisk);
            dlg.SetButtonStyle(MessageBoxButton.PurchaseAndContact);
            dlg.Buttons = GetButtons(dlg, MessageBoxButton.PurchaseAndContact);

            dlg.ShowDialog();
            return dlg.MessageBoxResult;
        }
        /// <summary>
        /// Same as the two-argument ShowMessage, but the dialog instance is assigned to dlg at
        /// construction, so the caller can inspect it after the method returns.
        /// </summary>
        public static MessageBoxResult ShowMessage(string text, string title, out BuyContactMessageDialog2 dlg)
        {
            dlg = new BuyContactMessageDialog2
            {
                Title = title,
                Content = new BBCodeBlock() { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };

            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dlg.FlowDirection = FlowDirection.RightToLeft;
            }
            dlg.SetIcon(MessageBoxImage.Asterisk);
            dlg.SetButtonStyle(MessageBoxButton.PurchaseAndContact);
            dlg.Buttons = GetButtons(dlg, MessageBoxButton.PurchaseAndContact);

            dlg.ShowDialog();
            return dlg.MessageBoxResult;
        }
    }
}
