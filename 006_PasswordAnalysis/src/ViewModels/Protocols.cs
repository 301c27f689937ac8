using System;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;

namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// Page changes asked by view models and views; the main window carries them out.
    /// </summary>
    public static class Protocols
    {
        private const string ViewsPath = "/PasswordAnalysis;component/Views/";

        /// <summary>
        /// Goes to, or back to, the page of the Views folder that page names (e.g. "ImportView.xaml").
        /// </summary>
        public static void ChangeView(NavigationOperation operation, object sender, string page)
        {
            global::Messenger.Messenger.Default.Send(new NavigationMessage { Operation = operation, Target = ViewsPath + page });
        }

        /// <summary>
        /// Back on the main entry of the left menu (view passwords).
        /// </summary>
        public static void NavigateToMain()
        {
            ViewManager.ChangeMainSubpageView(ModuleLocation.PasswordExport);
        }

        /// <summary>
        /// Enters the module a name gives; an empty or unknown name leaves the menu modules (None).
        /// </summary>
        public static void EnterModule(string module)
        {
            ModuleLocation location;
            PasswordAnalysisFactory.AppService.GetViewManager().CurrentLocation = Enum.TryParse(module, out location) ? location : ModuleLocation.None;
        }
    }
}
