/*
 * Shows a window whose only code-behind logic closes it when its rounded-corner button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TS.UI.Controls;

namespace WindowsBootGenius.Dialogs
{
    /// <summary>
    /// SolveProblemDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SolveProblemDialog : ModernWindow
    {
        public SolveProblemDialog()
        {
            InitializeComponent();
        }

        private void CornerRadiusButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
