// Stand-in for the outside application framework's log (AppService.LoggerService): lines go to logs\PasswordAnalysis.log
// under the program folder, the folder that feedback sends.
using System;
using System.IO;

namespace AppService
{
    public static class LoggerService
    {
        private static readonly object sync = new object();

        public static string LogFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");

        public static void WriteLog(string message, Exception ex = null)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + message + (ex == null ? string.Empty : " " + ex) + Environment.NewLine;
            lock (sync)
            {
                Directory.CreateDirectory(LogFolder);
                File.AppendAllText(Path.Combine(LogFolder, "PasswordAnalysis.log"), line);
            }
        }
    }
}
