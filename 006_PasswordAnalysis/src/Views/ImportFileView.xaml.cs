/*
 * Code-behind for the page that asks for the exported password file. It fills the title and a note
 * that names the source chosen in ImportManager. TextShow sets this text when the page loads and
 * again whenever MultiLanguage reports a language change. NoteTextShow turns the selected file
 * type into one display name that both the note and the help link use, so the two always name the
 * same source.
 */
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using AppService;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;
using TSCommon;
using TS.UI;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// ImportFileView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportFileView : ViewBase
    {
        public ImportFileView()
        {
            InitializeComponent();

            this.Loaded += View_Load;
            // The handler is added to the shared MultiLanguage instance, and this class never
            // removes it.
            MultiLanguage.GetInstance().LanguageChangedEvent += ChangeLanguage;
        }

        private void ChangeLanguage(object sender, LanguageChangedEventArgs args)
        {
            this.TextShow();
        }

        void View_Load(object sender, RoutedEventArgs e)
        {
            this.TextShow();
        }

        /// <summary>
        /// Custom gets its own note with no placeholder. Every other type fills the placeholder of
        /// a shared format string with the display name, so LastPass gives that note with
        /// "LastPass" inserted.
        /// </summary>
        private void TextShow()
        {
            title.Text = MultiLanguage.GetInstance().GetString("import_accounts_and_passwords");
            if (ImportManager.GetInstance().SelectedFileType == ImportFileType.Custom)
            {
                noteText.Text = MultiLanguage.GetInstance().GetString("donot_how_to_manually_set_the_password_to_import");
            }
            else
            {
                noteText.Text = string.Format(MultiLanguage.GetInstance().GetString("donot_know_how_to_export_password_file_from"), NoteTextShow());
            }
        }

        /// <summary>
        /// None and any value not listed give an empty string, which leaves the note's placeholder
        /// blank and the link key as just "Export".
        /// </summary>
        private string NoteTextShow()
        {
            switch (ImportManager.GetInstance().SelectedFileType)
            {
                case Models.ImportFileType.None:
                    return "";
                case Models.ImportFileType.OnePassword:
                    return "1Password";
                case Models.ImportFileType.LastPass:
                    return "LastPass";
                case Models.ImportFileType.Dashlane:
                    return "Dashlane";
                case Models.ImportFileType.Chrome:
                    return "Chrome";
                case Models.ImportFileType.Keeper:
                    return "Keeper";
                case Models.ImportFileType.Custom:
                    return "Custome";
                default:
                    return "";
            };
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The link key is the display name followed by "Export". For example, Dashlane gives
            // "DashlaneExport" and OnePassword gives "1PasswordExport".
            HTTPProfile.Instance().JumpLink(ProductLinkType.ManualUrl, NoteTextShow() + "Export");
        }
    }
}
