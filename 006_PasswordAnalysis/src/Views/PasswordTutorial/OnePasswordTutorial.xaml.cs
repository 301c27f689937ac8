/*
 * Hosts an export tutorial whose hyperlink opens its photo guide through NetworkManager, then
 * sends a detailed-tutorial report through GAManager; the guide key and report label spell the
 * name differently.
 */
using System.Windows;
using System.Windows.Controls;
using TSCommon;
using PasswordAnalysis.Managers;

namespace PasswordAnalysis.Views.PasswordTutorial
{
    /// <summary>
    /// OnePasswordTutorial.xaml 的交互逻辑
    /// </summary>
    public partial class OnePasswordTutorial : UserControl
    {
        public OnePasswordTutorial()
        {
            InitializeComponent();
        }
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            TSCommon.NW.NetworkManager.Instance().JumpLink(ProductLinkType.PhotoGuide, "1PasswordExport");
            GAManager.GetInstance().SendGAReport(GACategory.PassImportDeviceUse, GAction.ViewDetailedTutorial, "OnePassword");
        }
    }
}
