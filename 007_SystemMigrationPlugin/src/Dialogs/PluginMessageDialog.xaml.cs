/*
 * A modal message box shown as a WPF window with an OK button, a Cancel button, or both. Each Show
 * method sets the text and captions and hides the unused button. When an owner is given, ShowModal
 * first lays a gray adorner over the owner's ContentFrame presenter. ShowDialog blocks until a
 * button handler stores the result in MessageBoxResult and closes the window; the method then
 * removes the adorner and returns that field. Closing the window any other way leaves the field at
 * its enum default, MessageBoxResult.None.
 */
using SystemMigrationPlugin.Adorner;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using TS.UI.Presentations;

namespace SystemMigrationPlugin.Dialogs
{
    /// <summary>
    /// PluginMessageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PluginMessageDialog
    {
        #region 字段
        /// <summary>
        /// Set by ShowModal and read after ShowDialog returns; it stays null when no owner is
        /// passed, which skips the adorner removal.
        /// </summary>
        private AdornerLayer adornerLayer;
        private GrayWindowAdorner _adorner;
        #endregion
        /// <summary>
        /// Written only by Sure_Click (Yes) and Cancel_Click (Cancel); each Show method returns it.
        /// </summary>
        public MessageBoxResult MessageBoxResult;//信息牌结果
        /// <summary>
        /// 构造函数
        /// </summary>
        public PluginMessageDialog()
        {
            InitializeComponent();
        }
        #region 方法

        /// <summary>
        /// 显示ok ，cancel
        /// </summary>
        /// <param name="Text">文本</param>
        /// <param name="okText">ok</param>
        /// <param name="cancelText"> cancel</param>
        /// <param name="owner">父窗口 可空</param>
        public MessageBoxResult ShowMessage(string Text, string okText, string cancelText, Window owner = null)
        {
            contentText.Text = Text;
            Sure.Content = okText;
            Cancel.Content = cancelText;
            if (owner != null)
            {
                // The overlay is added before Owner and centering are set, so the owner stays
                // dimmed for the whole time the dialog is open.
                this.ShowModal(owner);
                this.Owner = owner;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                this.ShowInTaskbar = false;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                this.ShowInTaskbar = false;
            }
            // An Arabic (United Arab Emirates) UI culture mirrors the layout right to left; any
            // other culture leaves FlowDirection unchanged.
            if (AppService.Component.Components.LanSer.CurrentInfo.Culture.Name == "ar-AE")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
            // Blocks until the window closes. A closed WPF window cannot be shown again, so each
            // message needs a new dialog instance.
            this.ShowDialog();
            if (adornerLayer != null)
            {
                adornerLayer.Remove(_adorner);
            }
            return MessageBoxResult;
        }
        /// <summary>
        ///  仅显示ok text
        /// </summary>
        /// <param name="Text">文本</param>
        /// <param name="okText">okText</param>
        /// <param name="owner">父窗口 可空</param>
        public MessageBoxResult ShowSureMessage(string Text, string okText, Window owner = null)
        {
            contentText.Text = Text;
            Sure.Content = okText;
            // Collapsing removes the Cancel button from layout, so only OK shows; the steps after
            // this match ShowMessage.
            Cancel.Visibility = Visibility.Collapsed;
            if (owner != null)
            {
                this.ShowModal(owner);
                this.Owner = owner;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                this.ShowInTaskbar = false;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                this.ShowInTaskbar = false;
            }
            if (AppService.Component.Components.LanSer.CurrentInfo.Culture.Name == "ar-AE")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
            this.ShowDialog();
            if (adornerLayer != null)
            {
                adornerLayer.Remove(_adorner);
            }
            return MessageBoxResult;
        }
        /// <summary>
        /// 仅显示cancle
        /// </summary>
        /// <param name="Text">显示text</param>
        /// <param name="cancelText">cancelText</param>
        /// <param name="owner">父窗口，可空</param>
        public MessageBoxResult ShowCancelMessage(string Text, string cancelText, Window owner = null)
        {
            contentText.Text = Text;
            Cancel.Content = cancelText;
            // The mirror of ShowSureMessage: only Cancel stays, so the result is Cancel, or None
            // if the window is closed another way.
            Sure.Visibility = Visibility.Collapsed;
            if (owner != null)
            {
                this.ShowModal(owner);
                this.Owner = owner;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                this.ShowInTaskbar = false;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                this.ShowInTaskbar = false;
            }
            if (AppService.Component.Components.LanSer.CurrentInfo.Culture.Name == "ar-AE")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
            this.ShowDialog();
            if (adornerLayer != null)
            {

                adornerLayer.Remove(_adorner);
            }
            return MessageBoxResult;
        }
        #endregion

        #region 确定和取消
        /// <summary>
        /// OK maps to MessageBoxResult.Yes, not OK, so callers compare against Yes.
        /// </summary>
        private void Sure_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult = MessageBoxResult.Yes;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult = MessageBoxResult.Cancel;//cancle
            this.Close();
        }
        #endregion

        #region 设置遮罩
        /// <summary>
        /// 显示遮罩
        /// </summary>
        /// <param name="visual"></param>
        public void ShowModal(Visual visual)
        {
            // Finds the descendant ContentPresenter named ContentFrame in the owner's visual tree
            // and dims the adorner layer above it.
            ContentPresenter parent = VisualTreeHelperEx.GetChildObject<ContentPresenter>(visual, "ContentFrame");
            adornerLayer = AdornerLayer.GetAdornerLayer(parent);
            // Black at alpha 90 of 255, about 35 % opacity, so the owner's content stays visible
            // under the overlay.
            _adorner = new GrayWindowAdorner(adornerLayer) { Child = new Border { Background = new SolidColorBrush(Color.FromArgb(90, 0, 0, 0)) } };
            adornerLayer.Add(_adorner);
        }
        #endregion
    }
}
