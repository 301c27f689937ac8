/*
 * View model for the second repair guide page. Beyond VMBase it holds a load handler that brings
 * the current process's window to the foreground and an unload handler that does nothing.
 */
using System;
using System.Diagnostics;
using TS.MvvmLight.Command;
using TSCommon;
using WindowsBootGenius;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;
using WindowsBootGeniusShared.Models;
using Application = System.Windows.Application;
using Environment = System.Environment;

namespace WindowsBootGenius.ViewModels
{
    public class RepairGuideTwoPageVM : VMBase
    {
        public RepairGuideTwoPageVM()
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
