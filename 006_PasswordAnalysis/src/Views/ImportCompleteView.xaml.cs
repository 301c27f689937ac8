/*
 * Holds the code-behind for the import-finished page and a template selector for import results.
 * The page's hyperlink opens the feedback dialog. The selector picks the "SucceedTemplate" or
 * "FailedTemplate" resource from an item's ImportStatus and falls back to the base selector
 * otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using AppService;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// ImportCompleteView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportCompleteView : ViewBase
    {
        public ImportCompleteView()
        {
            InitializeComponent();
        }
        

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            DialogHelper.ShowFeedBack();
        }
    }
    public class CompleteTemplateSelector : DataTemplateSelector
    {
        public CompleteTemplateSelector()
        {
        }

        /// <summary>
        /// The item must be a boxed ImportStatus, because the unboxing cast throws for any other
        /// type.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null)
            {
                ImportStatus status = (ImportStatus)item;
                switch (status)
                {
                    case ImportStatus.Succeed:
                        // TryFindResource searches upward from the container, and the "as" cast
                        // yields null if the resource is missing or is not a DataTemplate.
                        return (((container as ContentPresenter).TryFindResource("SucceedTemplate") as DataTemplate));
                    case ImportStatus.Failed:
                        return (((container as ContentPresenter).TryFindResource("FailedTemplate") as DataTemplate));
                    default:
                        break;
                }
            }
            // Reached for a null item or any status other than Succeed or Failed.
            return base.SelectTemplate(item, container);
        }
    }
}
