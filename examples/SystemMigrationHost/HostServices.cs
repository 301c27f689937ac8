using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Windows;
using DllWrapper.Weblog;
using PluginInterface.CBS;
using PluginInterface.Enum;
using PluginInterface.Register;
using TS.Base;

namespace SystemMigrationHost
{
    /// <summary>
    /// The host's services for the plug-in: a log file beside the program, analytics written to that log (not
    /// sent), the product links, and the licence, which the licence service (stand-in) always refuses.
    /// </summary>
    internal class HostServices : ILogBase, IGABase, ILanguageBase, ICbs, IRegister
    {
        /// <summary>
        /// Kept beside the program, so that folder must be writable or every log write throws.
        /// </summary>
        private static readonly string LogFile = Path.Combine(AppContext.BaseDirectory, "SystemMigrationHost.log");

        public bool IsRegisted => WeblogMgr.Instance().IsRegsitered();

        public void ShowRegisterDialog()
        {
            MessageBox.Show(Application.Current.MainWindow, "This copy is not registered.", "Register");
        }

        public void JumpLink(ProductLinkType type, string source)
        {
            // The enum name follows the base directly. A missing setting leaves only the name. The
            // source is escaped, so "main page" becomes "main%20page".
            string link = ConfigurationManager.AppSettings["ProductLinkBase"] + type + "?from=" + Uri.EscapeDataString(source);
            Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
        }

        public void SendGAReport(string category, string action, string label, bool immediately)
        {
            // Reports only go to the log; immediately has no effect.
            Info("GA {0}/{1}/{2}", category, action, label);
        }

        public void Info(string message)
        {
            Write("INFO " + message);
        }

        public void Info(string format, params object[] args)
        {
            // Without args the format is written as it is, so braces in a plain message cannot
            // make string.Format throw.
            Write("INFO " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
        }

        public void Error(string message, Exception exception)
        {
            Write("ERROR " + message + " " + exception);
        }

        private static void Write(string line)
        {
            // Serialises writes from this process's threads so lines do not interleave.
            lock (LogFile)
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + line + Environment.NewLine);
        }
    }
}
