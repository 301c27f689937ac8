// Stand-in for the outside TS.UI message box (TS.UI.Controls.MessageDialog): a modal window with an icon, the message
// and a row of buttons; the button that closes it records the result.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TS.UI.Controls
{
    public enum MessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No,
        Retry,
        Continue,
        Accept,
        Determine,
        PurchaseProducts,
        ContactCustomerService,
    }

    public enum MessageBoxButton
    {
        OK,
        YesNo,
        PurchaseAndContact,
        TryStop,
    }

    public class MessageDialog : ModernWindow
    {
        public static readonly DependencyProperty ButtonsProperty =
            DependencyProperty.Register("Buttons", typeof(IEnumerable<Button>), typeof(MessageDialog));

        public static readonly DependencyProperty ImageDataProperty =
            DependencyProperty.Register("ImageData", typeof(Image), typeof(MessageDialog));

        private Button yesButton;
        private Button noButton;
        private Button cancelButton;

        public MessageDialog()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ResizeMode = ResizeMode.NoResize;
            MaxWidth = 560;
            Owner = Application.Current?.MainWindow != this && Application.Current?.MainWindow?.IsLoaded == true ? Application.Current.MainWindow : null;
            Template = CreateTemplate();
        }

        public IEnumerable<Button> Buttons
        {
            get { return (IEnumerable<Button>)GetValue(ButtonsProperty); }
            set { SetValue(ButtonsProperty, value); }
        }

        public Image ImageData
        {
            get { return (Image)GetValue(ImageDataProperty); }
            set { SetValue(ImageDataProperty, value); }
        }

        public MessageBoxResult MessageBoxResult { get; private set; } = MessageBoxResult.None;

        public Button YesButton => yesButton ?? (yesButton = CreateCloseDialogButton(MultiLanguage.GetInstance().GetString("btn_yes"), true, false, MessageBoxResult.Yes));

        public Button NoButton => noButton ?? (noButton = CreateCloseDialogButton(MultiLanguage.GetInstance().GetString("btn_no"), false, true, MessageBoxResult.No));

        public Button CancelButton => cancelButton ?? (cancelButton = CreateCloseDialogButton(MultiLanguage.GetInstance().GetString("btn_cancel"), false, true, MessageBoxResult.Cancel));

        /// <summary>A button that records its result and closes the dialog.</summary>
        public Button CreateCloseDialogButton(string content, bool isDefault, bool isCancel, MessageBoxResult result)
        {
            var button = new Button { Content = content, IsDefault = isDefault, IsCancel = isCancel, MinWidth = 90, Margin = new Thickness(8, 0, 0, 0) };
            button.Click += (s, e) =>
            {
                MessageBoxResult = result;
                Close();
            };
            return button;
        }

        protected virtual void SetIcon(MessageBoxImage image)
        {
        }

        protected virtual void SetButtonStyle(MessageBoxButton button)
        {
        }

        private static ControlTemplate CreateTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);

            var buttons = new FrameworkElementFactory(typeof(ItemsControl));
            buttons.SetValue(DockPanel.DockProperty, Dock.Bottom);
            buttons.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 16, 0, 0));
            buttons.SetValue(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate(panel));
            buttons.SetValue(ItemsControl.ItemsSourceProperty, new TemplateBindingExtension(ButtonsProperty));

            var icon = new FrameworkElementFactory(typeof(ContentPresenter));
            icon.SetValue(DockPanel.DockProperty, Dock.Left);
            icon.SetValue(FrameworkElement.MaxWidthProperty, 48.0);
            icon.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 12, 0));
            icon.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ImageDataProperty));

            var dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.SetValue(FrameworkElement.MarginProperty, new Thickness(20));
            dock.AppendChild(buttons);
            dock.AppendChild(icon);
            dock.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, SystemColors.WindowBrush);
            border.AppendChild(dock);
            return new ControlTemplate(typeof(MessageDialog)) { VisualTree = border };
        }
    }
}
