using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WindowsBootGeniusShared.Helper
{
    public static class Win32Helper
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>Brings the main window of the process to the front.</summary>
        public static bool SetForegroundWindow(Process process)
        {
            return process.MainWindowHandle != IntPtr.Zero && SetForegroundWindow(process.MainWindowHandle);
        }
    }
}
