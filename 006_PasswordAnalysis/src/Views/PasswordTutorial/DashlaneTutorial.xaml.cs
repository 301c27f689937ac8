/*
 * Hosts an export tutorial whose hyperlink opens the matching photo guide through NetworkManager
 * and then sends a detailed-tutorial report through GAManager, labelled with the guide's name,
 * under the import category.
 */
using System.Windows;
using System.Windows.Controls;
using TS.UI;
using TSCommon;
using PasswordAnalysis.Managers;

namespace PasswordAnalysis.Views.PasswordTutorial
{
    /// <summary>
    /// DashlaneTutorial.xaml 的交互逻辑
    /// </summary>
    public partial class DashlaneTutorial : UserControl
    {
        public DashlaneTutorial()
        {
            InitializeComponent();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            TSCommon.NW.NetworkManager.Instance().JumpLink(ProductLinkType.PhotoGuide, "DashlaneExport");
            GAManager.GetInstance().SendGAReport(GACategory.PassImportDeviceUse, GAction.ViewDetailedTutorial, "Dashlane");
            
        }
    }
}
