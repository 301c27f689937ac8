using DeviceService;
using PasswordAnalysis.Views;
using System;
using System.Threading.Tasks;
using System.Windows;
using TS.UI.Presentations;

namespace PasswordAnalysis.Helpers
{
    public static class IosTrustWinHelper
    {
        private static Ios16TrustDialog trustDialog = null;
        public static void Ios16TrustOpen(DeviceContext activeDevice)
        {
            var deviceVersion = activeDevice?.Content?.ProductVersion;
            if (!string.IsNullOrWhiteSpace(deviceVersion))
            {
                // Version needs at least major.minor, so a value such as "16" throws here.
                var version = new Version(deviceVersion);
                // Shown for 15.7.1 up to below 16.0 and for 16.1 onward; 16.0.x, e.g. 16.0.3, gets
                // no dialog.
                if (version >= new Version("16.1") || (version >= new Version("15.7.1") && version < new Version("16.0")))
                {
                    Task.Run(() =>
                    {
                        DispatcherHelper.UIDispatcher.Invoke(() =>
                        {
                            // At most one dialog at a time; the Closed handler clears the field so
                            // a later call can open a new one.
                            if (trustDialog is null)
                            {
                                trustDialog = new Ios16TrustDialog();
                                trustDialog.Owner = Application.Current.MainWindow;
                                trustDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                trustDialog.Closed += TrustDialog_Closed;
                                trustDialog.Show();
                            }
                        });

                    });
                }
            }
        }

        private static void TrustDialog_Closed(object sender, EventArgs e)
        {
            trustDialog = null;
        }

        public static void Ios16TrustClose()
        {
            Task.Run(() =>
            {
                DispatcherHelper.UIDispatcher.Invoke(() =>
                {
                    trustDialog?.Close();
                    // Runs even when no dialog is open.
                    Application.Current.MainWindow.WindowState = WindowState.Normal;
                });
            });
        }
    }
}
