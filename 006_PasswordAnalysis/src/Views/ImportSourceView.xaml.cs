/*
 * Code-behind for the page where the user picks the import source. It shows a custom-import tip
 * only while ImportManager's selected type is Custom, and updates this on each
 * SelectedFileTypeChangedEvent and once on load. It also fills a localized line about importing
 * into the iOS keychain with the configured app name, both on load and after each language change.
 */
using AppService;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using TSCommon;
using TS.UI;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// ImportSourceView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportSourceView : ViewBase
    {
        public ImportSourceView()
        {
            InitializeComponent();

            this.Loaded += View_loaded;
            // Both subscriptions go to shared singletons, and this class never removes them.
            ImportManager.GetInstance().SelectedFileTypeChangedEvent += SelectedFileTypeChangedEvent;
            MultiLanguage.GetInstance().LanguageChangedEvent += ChangeLanguage;
        }

        /// <summary>
        /// Collapsed, not Hidden, so the tip takes no layout space while another type is selected.
        /// </summary>
        private void SelectedFileTypeChangedEvent()
        {
            if (ImportManager.GetInstance().SelectedFileType == ImportFileType.Custom)
            {
                this.CustomTip.Visibility = Visibility.Visible;
            }
            else
            {
                this.CustomTip.Visibility = Visibility.Collapsed;
            }
        }

        private void View_loaded(object sender, RoutedEventArgs e)
        {
            // Follows the type already selected, as on a selection change.
            SelectedFileTypeChangedEvent();

            // This is the same expression ChangeLanguage uses, so the line reads the same after
            // loading and after a language switch.
            manyTypeImportText.Text = string.Format(MultiLanguage.GetInstance().GetString("import_accounts_to_IOS_keychain"), PasswordAnalysisFactory.AppService.AppConfig.Name);
        }

        private void ChangeLanguage(object sender, LanguageChangedEventArgs args)
        {
            manyTypeImportText.Text = string.Format(MultiLanguage.GetInstance().GetString("import_accounts_to_IOS_keychain"), PasswordAnalysisFactory.AppService.AppConfig.Name);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The help key is fixed at "CustomeExport", the same key ImportFileView builds for the
            // Custom type.
            HTTPProfile.Instance().JumpLink(ProductLinkType.ManualUrl, "CustomeExport");
        }
    }
}
