using System.Windows;
using System.Windows.Controls;
using SystemMigrationPlugin.ViewModels;

namespace SystemMigrationPlugin.Views
{
    public partial class PluginMainWindow : UserControl
    {
        public PluginMainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The frame is handed to the view model only once loaded. DataContext must be a
        /// PluginMainWindowVM.
        /// </summary>
        private void MainFrame_Loaded(object sender, RoutedEventArgs e)
        {
            ((PluginMainWindowVM)DataContext).FrameLoadedCommand.Execute(MainFrame);
        }
    }
}
