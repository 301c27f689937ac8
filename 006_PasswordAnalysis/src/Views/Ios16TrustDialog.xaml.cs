/*
 * Window that stays out of the taskbar and closes when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using TS.UI.Controls;
using TSCommon;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// Ios16TrustDialog.xaml 的交互逻辑
    /// </summary>
    public partial class Ios16TrustDialog : ModernWindow
    {
        private Window dialog;
        public Ios16TrustDialog()
        {
            this.InitializeComponent();
            // Set after InitializeComponent, so this overrides any ShowInTaskbar value given in
            // the XAML.
            base.ShowInTaskbar = false;
            dialog = this;
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
