/*
 * Code-behind for a dialog's search box that swaps a search button and a clear button in the same
 * spot. Only one of them is visible at a time: the clear button while the box holds text, the
 * search button while it is empty. Pressing Return in the box runs the command bound to the search
 * button and passes the box text as its parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using TS.UI;
using System.Windows.Threading;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using static PasswordAnalysis.Managers.ViewManager;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// ImportFileDataView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportFileDataView : ViewDialogBase
    {
        public ImportFileDataView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Clicking search only swaps which button is visible. Any search work comes from the
        /// command bound to the button, not from this handler.
        /// </summary>
        private void Btn_search_Click(object sender, RoutedEventArgs e)
        {
            this.btn_clear.Visibility = Visibility.Visible;
            this.btn_search.Visibility = Visibility.Hidden;
        }
        private void Btn_clear_Click(object sender, RoutedEventArgs e)
        {
            this.btn_clear.Visibility = Visibility.Hidden;
            this.btn_search.Visibility = Visibility.Visible;
            // Clearing the text raises TextChanged, which sets the same visibility again for the
            // now empty box.
            this.tb_searchKey.Text = string.Empty;
        }

        private void Tb_searchKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.tb_searchKey.Text))
           {
                this.btn_clear.Visibility = Visibility.Hidden;
                this.btn_search.Visibility = Visibility.Visible;
            }
            else
            {
                this.btn_clear.Visibility = Visibility.Visible;
                this.btn_search.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// If no command is bound to the search button, Return does nothing.
        /// </summary>
        private void Tb_searchKey_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && btn_search.Command != null)
            {
                btn_search.Command.Execute(this.tb_searchKey.Text);
            }
        }
    }
}
