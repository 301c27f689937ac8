/*
 * Hosts an export tutorial whose hyperlink opens the matching photo guide through NetworkManager,
 * then sends a detailed-tutorial report through GAManager under the import category, labelled with
 * the guide's name.
 */
using System.Windows;
using System.Windows.Controls;
using TSCommon;
using PasswordAnalysis.Managers;

namespace PasswordAnalysis.Views.PasswordTutorial
{
    /// <summary>
    /// LastPassTutorial.xaml 的交互逻辑
    /// </summary>
    public partial class LastPassTutorial : UserControl
    {
        public LastPassTutorial()
        {
            InitializeComponent();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            TSCommon.NW.NetworkManager.Instance().JumpLink(ProductLinkType.PhotoGuide, "LastPassExport");
            GAManager.GetInstance().SendGAReport(GACategory.PassImportDeviceUse, GAction.ViewDetailedTutorial, "LastPass");
        }
    }
}
