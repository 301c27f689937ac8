using System.Windows;
using System.Windows.Controls;
using SystemMigrationPlugin.ViewModels;

namespace SystemMigrationPlugin.Views
{
    public partial class MigratedSuccessView : Page
    {
        /// <summary>
        /// Only loads the XAML; no DataContext is set in code.
        /// </summary>
        public MigratedSuccessView()
        {
            InitializeComponent();
        }
    }
}
