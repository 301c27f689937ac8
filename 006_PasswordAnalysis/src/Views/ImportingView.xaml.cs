/*
 * Code-behind for the page shown while an import runs. It fills a second note with the configured
 * app name on load and again after any language change, so the text follows the current language.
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
using TSCommon;
using TS.UI;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// ImportingView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportingView : ViewBase
    {
        public ImportingView()
        {
            InitializeComponent();

            this.Loaded += View_loaded;
            MultiLanguage.GetInstance().LanguageChangedEvent += ChangeLanguage;
        }

        private void ChangeLanguage(object sender, LanguageChangedEventArgs args)
        {
            this.noteText2.Text = string.Format(MultiLanguage.GetInstance().GetString("text_note2"), PasswordAnalysisFactory.AppService.AppConfig.Name);
        }

        void View_loaded(object sender, RoutedEventArgs e)
        {
            this.noteText2.Text = string.Format(MultiLanguage.GetInstance().GetString("text_note2"), PasswordAnalysisFactory.AppService.AppConfig.Name);
        }

        /// <summary>
        /// Opens the link for ProductLinkType.None with no topic key. The other pages' help links
        /// pass a manual topic name instead.
        /// </summary>
        private void Analyzingdev_waitting_tip_Link_Click(object sender, RoutedEventArgs e)
        {
            HTTPProfile.Instance().JumpLink(ProductLinkType.None);
        }
    }
}
