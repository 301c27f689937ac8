/*
 * Code-behind for the history dialog, bound to the shared HistoryViewModel. On load it selects the
 * first row when nothing is selected. Before the base Dispose runs, any pending row edit in the
 * grid is committed.
 */
using System.Windows;
using System.Windows.Controls;
using PasswordAnalysis.ViewModels;
using PasswordAnalysis.Controls;
using TS.UI.Presentations;
using PasswordAnalysis.Models;
using PasswordAnalysis.Views;
using TS.UI;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// HistoryView.xaml 的交互逻辑
    /// </summary>
    public partial class HistoryView : ViewDialogBase
    {
        /// <summary>
        /// View显示
        /// </summary>
        public HistoryView()
        {
            this.DataContext = ViewModelLocator.GetInstance().HistoryViewModel;
            // The Loaded handler is attached in code before the XAML is initialized.
            this.Loaded += new RoutedEventHandler(ViewBase_Loaded);
            this.InitializeComponent();
        }

        /// <summary>
        /// 点击返回按钮时关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_back_Click(object sender, RoutedEventArgs e)
        {
            // Closes this dialog.
            Close();
        }

        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            // A SelectedIndex of -1 means no row is selected, so the first row is picked. An
            // existing selection is kept.
            if (dg_history.SelectedIndex == -1)
            {
                this.dg_history.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 释放Usercontrol 资源
        /// </summary>
        public override void Dispose()
        {
            // Row edits are committed before the base disposal, so pending edits are kept rather
            // than lost.
            if (this.dg_history != null)
                this.dg_history.CommitEdit(System.Windows.Controls.DataGridEditingUnit.Row, true);
            base.Dispose();
        }

        /// <summary>
        /// 卸载时提交未完成的编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_history_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as DataGrid).CommitEdit(DataGridEditingUnit.Row, true);
        }


    }
}
