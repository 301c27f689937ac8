/*
 * View model for the repair preparation page. It exposes load, unload and start-repair commands,
 * each built anew on every property read. On load it sends a GA report and calls the main window's
 * view model with (false, 1). It then raises this process's window. Start Repair sends its own
 * report and navigates to the first repair guide page, which continues the sequence.
 */
using System.Diagnostics;
using System.Windows.Threading;
using CommonRegister;
using CommonRegister.Helpers;
using log4net;
using TS.MvvmLight.Command;
using TSCommon;
using LanleZo;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;
using WindowsBootGeniusShared.Models;
using Window = System.Windows.Window;

namespace WindowsBootGenius.ViewModels
{
    public class RepairMainPageVM : VMBase
    {
        public DelegateCommand ExecutePageLoaded
        {
            get
            {
                return new DelegateCommand((this.OnPageLoaded));
            }
        }

        public DelegateCommand ExecutePageUnLoaded
        {
            get
            {
                return new TS.MvvmLight.Command.DelegateCommand((this.OnPageUnLoaded));
            }
        }

        public DelegateCommand ExecuteStartRepair
        {
            get
            {
                return new DelegateCommand((this.OnStartRepair));
            }
        }

        public RepairMainPageVM()
        {

        }

        private void OnPageLoaded()
        {
            GA.SendGAReport(GACategory.Repair, GAction.PreparationPageShow, "", true);
            // The cast yields null when the DataContext is not a MainWindowVM; the button update
            // is then skipped.
            MainWindowVM vm = System.Windows.Application.Current.MainWindow.DataContext as MainWindowVM;
            if (vm != null)
            {
                vm.SetLeftButtonsDisabled(false, 1);
            }
            Win32Helper.SetForegroundWindow(Process.GetCurrentProcess());

        }

        private void OnPageUnLoaded()
        {

        }

        private void OnStartRepair()
        {
            // The report is sent before navigation, so it is recorded even if the page change
            // fails.
            GA.SendGAReport(GACategory.Repair, GAction.StartRepairClick, "", true);
            Navigate.NavigateTo(PageToken.RepairGuideOnePage);
        }
    }
}
