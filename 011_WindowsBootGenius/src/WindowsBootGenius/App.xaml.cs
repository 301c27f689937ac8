using System;
using System.IO;
using System.Reflection;
using System.Windows;
using WindowsBootGenius.Manager;
using WindowsBootGeniusShared.Helper;

namespace WindowsBootGenius
{
    public partial class App : Application
    {
        /// <summary>
        /// The language is taken before the main window reads any text, and the trial config is fetched in the
        /// background.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // The burn looks for 7z and writes bootsect's log under the working directory: the exe's folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The log4net loggers write beside NLog's, into the Logs folder that feedback zips and "Open logs" shows.
            var appender = new log4net.Appender.FileAppender
            {
                File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "app.log"),
                // Open only while writing, so that feedback can copy the log.
                LockingModel = new log4net.Appender.FileAppender.MinimalLock(),
                Layout = new log4net.Layout.PatternLayout("%date %-5level %logger - %message%newline%exception")
            };
            appender.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(Assembly.GetEntryAssembly()), appender);
            LanguageHelper.Instance.Init(null);
            RegisterLimitTimingMgr.Instance.InitDown();
            base.OnStartup(e);
        }
    }
}
