/*
 * Hosts the connected content plus a connecting indicator tied to the connection manager's
 * connecting task. The indicator is visible while the task runs and collapsed once it finishes.
 * Dispose also disposes a nested ViewBase child.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using TS.UI;
using TS.UI.Controls;
using TS.UI.Presentations;
using AppService;
using DeviceService;
using PasswordAnalysis.Services;
using PasswordAnalysis.Models;
using PasswordAnalysis.Managers;


namespace PasswordAnalysis.Views
{
    /// <summary>
    /// DevConnectedView.xaml 的交互逻辑
    /// </summary>
    public partial class DevConnectedView : ViewBase
    {
        public DevConnectedView()
        {
            InitializeComponent();
        }

        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {        
            Task<int> task = PasswordAnalysisFactory.AppService.GetConnectionManager().GetConnectingTask();
            // Other statuses, such as WaitingToRun or Faulted, leave the XAML visibility until the
            // continuation runs.
            if (task.Status == TaskStatus.Running)
            {
                view_connecting.Visibility = Visibility.Visible;
            }
            else if (task.Status == TaskStatus.RanToCompletion)
            {
                view_connecting.Visibility = Visibility.Collapsed;
            }

            // The continuation runs whether the task succeeds, faults or is cancelled, and runs
            // right away if the task has already finished.
            task.ContinueWith((Task<int> p) =>
            {                    
                 DispatcherHelper.CheckBeginInvokeOnUI(() =>{  view_connecting.Visibility = Visibility.Collapsed;  });                            
            });
        }

     

        public override void Dispose()
        {
            if (Content_Connected != null)
            {
                // Disposes the nested view together with this one, so that view's own Dispose also
                // runs.
                ViewBase connectedView = VisualTreeHelperEx.GetChildObject<ViewBase>(this);
                if (connectedView != null)
                {
                    connectedView.Dispose();
                }
            }
            base.Dispose();
        }
    }
}
