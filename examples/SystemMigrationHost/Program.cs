using System;
using System.Windows;

namespace SystemMigrationHost
{
    internal static class Program
    {
        /// <summary>
        /// WPF needs its UI thread in a single-threaded apartment; without it, creating the window
        /// throws.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            new Application().Run(new MainWindow());
        }
    }
}
