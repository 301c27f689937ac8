/*
 * Dialog view shown while connecting; it only builds its XAML, and its Loaded handler does
 * nothing.
 */
using System.Windows;
using System.Windows.Media.Animation;
using TS.UI.Presentations;

namespace PasswordAnalysis.Views {
    /// <summary>
    /// ConnectingView.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectingView : ViewDialogBase {
        public ConnectingView() {
            this.InitializeComponent();
        }
        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
