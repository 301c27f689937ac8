// Stand-in for the outside Dolinay.DriveDetector: raises its events from the main window's WM_DEVICECHANGE
// messages for volumes (arrival, query-remove, removal).
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Dolinay
{
    public class DriveDetectorEventArgs : EventArgs
    {
        /// <summary>The drive letter with a colon, e.g. "E:"; empty when the message names no volume.</summary>
        public string Drive { get; set; }
    }

    public delegate void DriveDetectorEventHandler(object sender, DriveDetectorEventArgs e);

    public class DriveDetector : IDisposable
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEQUERYREMOVE = 0x8001;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVTYP_VOLUME = 2;

        private readonly HwndSource _source;

        public event DriveDetectorEventHandler DeviceArrived;
        public event DriveDetectorEventHandler DeviceRemoved;
        public event DriveDetectorEventHandler QueryRemove;

        public DriveDetector()
        {
            Window window = Application.Current?.MainWindow;
            if (window == null)
                return;
            _source = HwndSource.FromHwnd(new WindowInteropHelper(window).Handle);
            _source?.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != WM_DEVICECHANGE)
                return IntPtr.Zero;
            int kind = wParam.ToInt32();
            DriveDetectorEventHandler handler = kind == DBT_DEVICEARRIVAL ? DeviceArrived
                : kind == DBT_DEVICEREMOVECOMPLETE ? DeviceRemoved
                : kind == DBT_DEVICEQUERYREMOVE ? QueryRemove : null;
            handler?.Invoke(this, new DriveDetectorEventArgs { Drive = DriveOf(lParam) });
            return IntPtr.Zero;
        }

        /// <summary>Reads the first drive of a DEV_BROADCAST_VOLUME unit mask.</summary>
        private static string DriveOf(IntPtr broadcast)
        {
            if (broadcast == IntPtr.Zero || Marshal.ReadInt32(broadcast, 4) != DBT_DEVTYP_VOLUME)
                return string.Empty;
            int mask = Marshal.ReadInt32(broadcast, 12);
            for (int i = 0; i < 26; i++)
            {
                if ((mask & (1 << i)) != 0)
                    return (char)('A' + i) + ":";
            }
            return string.Empty;
        }

        public void Dispose()
        {
            _source?.RemoveHook(WndProc);
        }
    }
}
