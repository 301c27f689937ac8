// Stand-in for the outside analytics service (GA): each event is written to the log, not sent.
using System;
using System.IO;
using AppService;

namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// Analytics is not sent: each event is written to the log.
    /// </summary>
    public class GAManager
    {
        private static readonly GAManager instance = new GAManager();
        private bool? firstRun;

        public static GAManager GetInstance()
        {
            return instance;
        }

        public void SendGAReport(GACategory category, GAction action, string label)
        {
            LoggerService.WriteLog(string.Format("GA {0}/{1}/{2}", category, action, label));
        }

        public void SendGAReport(GACategory category, GAction action, bool once, string label)
        {
            SendGAReport(category, action, label);
        }

        /// <summary>
        /// True during the first run of the program on this computer: the first call leaves a
        /// mark in the application-data folder.
        /// </summary>
        public bool IsFirstRun()
        {
            if (firstRun == null)
            {
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Peldabex");
                string mark = Path.Combine(dir, "firstrun");
                firstRun = !File.Exists(mark);
                Directory.CreateDirectory(dir);
                File.WriteAllText(mark, DateTime.Now.ToString("s"));
            }
            return firstRun.Value;
        }
    }
}
