/*
 * Code-behind for the import start page. It shows a localized line about importing into the iOS
 * keychain, with the configured app name filled into the format string. The same expression builds
 * the line on load and again on each MultiLanguage language change.
 */
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using AppService;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Services;
using TS.UI;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// ImportView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportView : ViewBase
    {
        public ImportView()
        {
            InitializeComponent();

            this.Loaded += ImportView_loaded;
            // The handler is attached to the shared MultiLanguage instance and never detached
            // here, so each page instance keeps receiving language changes.
            MultiLanguage.GetInstance().LanguageChangedEvent += OnChangeLanguage;
        }

        private void OnChangeLanguage(object sender, LanguageChangedEventArgs args)
        {
            CanImportiOsText.Text = string.Format(MultiLanguage.GetInstance().GetString("import_accounts_to_IOS_keychain"), PasswordAnalysisFactory.AppService.AppConfig.Name);
        }

        void ImportView_loaded(object sender, RoutedEventArgs e)
        {
            CanImportiOsText.Text = string.Format(MultiLanguage.GetInstance().GetString("import_accounts_to_IOS_keychain"), PasswordAnalysisFactory.AppService.AppConfig.Name);
        }
    }
}
