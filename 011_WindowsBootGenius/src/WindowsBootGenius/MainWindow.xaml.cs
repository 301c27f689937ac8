using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using TS.UI.Controls;
using WindowsBootGenius.ViewModels;

namespace WindowsBootGenius
{
    /// <summary>
    /// The main window; its window events go to MainWindowVM's commands.
    /// </summary>
    public partial class MainWindow : ModernWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            // Loaded hands the command the window itself; Closing hands it the CancelEventArgs, so
            // the command can stop the close.
            Loaded += (s, e) => ViewModel.WindowLoadedCommand.Execute(this);
            Closing += (s, e) => ViewModel.ExecuteWindowClosing.Execute(e);
        }

        private MainWindowVM ViewModel
        {
            // A DataContext that is not a MainWindowVM makes this cast throw.
            get { return (MainWindowVM)DataContext; }
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.MoveWindowCommand.Execute(e);
        }
    }
}
