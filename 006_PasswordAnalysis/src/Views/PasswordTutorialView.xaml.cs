/*
 * Code-behind for the tutorial step between choosing a source and choosing the file. On load it
 * reads ImportManager's selected type, sets the step header and note, and puts the matching
 * tutorial control into its content host. Back and Next move through Protocols navigation to the
 * source page and the file page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using AppService;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.ViewModels;
using PasswordAnalysis.Views.PasswordTutorial;
using TS.UI;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// PasswordTutorialView.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordTutorialView : ViewBase
    {
        /// <summary>
        /// The export tutorial of the chosen password manager, between the source page and the
        /// file page.
        /// </summary>
        public PasswordTutorialView()
        {
            InitializeComponent();
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            ImportFileType type = ImportManager.GetInstance().SelectedFileType;
            step.StepTitle = MultiLanguage.GetInstance().GetString("import_accounts_and_passwords");
            // Non-Custom types are formatted into the note by their enum name, so
            // ImportFileType.OnePassword inserts "OnePassword".
            step.StepText = type == ImportFileType.Custom
                ? MultiLanguage.GetInstance().GetString("donot_how_to_manually_set_the_password_to_import")
                : string.Format(MultiLanguage.GetInstance().GetString("donot_know_how_to_export_password_file_from"), type);
            // A new tutorial control is built on every load. Any type without a case, such as
            // Chrome, Custom or None, clears the host instead.
            switch (type)
            {
                case ImportFileType.OnePassword:
                    tutorial.Content = new OnePasswordTutorial();
                    break;
                case ImportFileType.LastPass:
                    tutorial.Content = new LastPassTutorial();
                    break;
                case ImportFileType.Dashlane:
                    tutorial.Content = new DashlaneTutorial();
                    break;
                case ImportFileType.Keeper:
                    tutorial.Content = new KeeperTutorial();
                    break;
                default:
                    tutorial.Content = null;
                    break;
            }
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            // BrowseBack together with the source page name returns to the source choice rather
            // than opening a new page.
            Protocols.ChangeView(NavigationOperation.BrowseBack, this, "ImportSourceView.xaml");
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            // GoToPage moves forward to the file page, which builds its own note from the same
            // selected type.
            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportFileView.xaml");
        }
    }
}
