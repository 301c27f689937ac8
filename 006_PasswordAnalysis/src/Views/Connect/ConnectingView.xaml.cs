using System.Windows;
using System.Windows.Controls;

namespace PasswordAnalysis.Views.Connect
{
    /// <summary>
    /// ConnectingView.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectingView : Window
    {
        /// <summary>
        /// The XAML wires the view_prepassword button to btn_view_prepassword_Click below.
        /// </summary>
        public ConnectingView()
        {
            InitializeComponent();
        }

        private void btn_view_prepassword_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
