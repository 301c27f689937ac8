/*
 * View model for the third repair guide page; beyond VMBase it only holds a load handler that
 * raises this process's window and an empty unload handler.
 */
using System.Diagnostics;
using WindowsBootGenius;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    public class RepairGuideThreePageVM : VMBase
    {
        public RepairGuideThreePageVM()
        {
        }

        private void OnPageLoaded()
        {
            Win32Helper.SetForegroundWindow(Process.GetCurrentProcess());
        }

        private void OnPageUnLoaded()
        {
        }
    }
}
