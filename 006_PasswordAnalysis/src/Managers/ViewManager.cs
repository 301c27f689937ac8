using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;
using TS.UI.Presentations;

namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// Where the user is: the left-menu module and the page of the import flow, and the pages the
    /// main window opens itself.
    /// </summary>
    public class ViewManager
    {
        public ModuleLocation CurrentLocation { get; set; }

        public ImportFileType CurrentPwdTutorialType { get; set; }

        public OtherViewType CurrentOtherView { get; set; }

        /// <summary>
        /// When the user reached the current step of the import flow.
        /// </summary>
        public DateTime StandingTime { get; set; }

        /// <summary>
        /// Opens the first entry of the left menu (view passwords).
        /// </summary>
        public void InitNavigation()
        {
            ChangeMainSubpageView(ModuleLocation.PasswordExport);
        }

        /// <summary>
        /// Shows the iTunes install page in the main frame.
        /// </summary>
        public void ShowITunes()
        {
            MainWindow main = Application.Current.MainWindow as MainWindow;
            if (main != null)
            {
                NavigationCommands.GoToPage.Execute("/PasswordAnalysis;component/Views/iTunesView.xaml", main.PART_Frame);
            }
        }

        /// <summary>
        /// Switches the left menu to a module and shows its page.
        /// </summary>
        public static void ChangeMainSubpageView(ModuleLocation location)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                MainWindow main = Application.Current.MainWindow as MainWindow;
                if (main == null)
                {
                    return;
                }
                PasswordAnalysisFactory.AppService.GetViewManager().CurrentLocation = location;
                RadioButton item = location == ModuleLocation.History ? main.rb_ViewHistory
                    : location == ModuleLocation.PasswordImport ? main.rb_ImportPassword : main.rb_ViewPassword;
                // An item still checked from before raises Checked again only after it is cleared.
                item.IsChecked = false;
                item.IsChecked = true;
            });
        }

        /// <summary>
        /// Holds nothing to release; the app service calls it on exit.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
