using System.Windows;
using System.Windows.Controls;

namespace PasswordAnalysis.Views.Connect
{
    /// <summary>
    /// ConnectUnlock.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectUnlock : Window
    {
        /// <summary>
        /// The XAML wires screen_unlock_tool and view_prepassword clicks to the two handlers below,
        /// as in ConnectTrustView.
        /// </summary>
        public ConnectUnlock()
        {
            InitializeComponent();
        }

        private void btn_screen_unlock_tool_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btn_view_prepassword_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
