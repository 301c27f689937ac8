using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using PluginInterface.Native;
using SystemMigrationPlugin;
using SystemMigrationPlugin.Helper;
using SystemMigrationPlugin.Views;

namespace SystemMigrationHost
{
    /// <summary>
    /// The host window: starts the plug-in and shows its shell, relays device changes, and is the plug-in's
    /// window and way back to the host's home.
    /// </summary>
    public partial class MainWindow : Window, INative
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private readonly Button home = new Button
        {
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Padding = new Thickness(20, 10, 20, 10),
        };

        public MainWindow()
        {
            InitializeComponent();
            home.SetResourceReference(ContentControl.ContentProperty, "TargetCheck_Title");
            // A new shell each time: the page left at Home unloads once more when the next one opens, and its
            // unload clears the device-change handlers, the new page's among them.
            home.Click += (s, e) => ContentFrame.Content = new PluginMainWindow();
            SourceInitialized += (s, e) => HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
            Loaded += (s, e) =>
            {
                var services = new HostServices();
                ContentFrame.Content = PluginEntry.Start(services, services, services, services, services, this);
            };
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DEVICECHANGE)
                CommInterfaceHelper.DeviceChange();
            return IntPtr.Zero;
        }

        public Window GetCurrentWindow()
        {
            return this;
        }

        public void NativeTo(string page)
        {
            if (page == "Home")
                ContentFrame.Content = home;
        }
    }
}
