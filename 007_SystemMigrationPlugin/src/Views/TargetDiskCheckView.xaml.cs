using System.Windows;
using System.Windows.Controls;
using SystemMigrationPlugin.ViewModels;

namespace SystemMigrationPlugin.Views
{
    public partial class TargetDiskCheckView : Page
    {
        public TargetDiskCheckView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each unload runs UnLoadCommand. DataContext must be a TargetDiskCheckVM.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            ((TargetDiskCheckVM)DataContext).UnLoadCommand.Execute(null);
        }
    }
}
