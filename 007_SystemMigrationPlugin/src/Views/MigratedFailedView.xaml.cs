using System.Windows;
using System.Windows.Controls;
using SystemMigrationPlugin.ViewModels;

namespace SystemMigrationPlugin.Views
{
    public partial class MigratedFailedView : Page
    {
        /// <summary>
        /// Only loads the XAML; no DataContext is set in code.
        /// </summary>
        public MigratedFailedView()
        {
            InitializeComponent();
        }
    }
}
