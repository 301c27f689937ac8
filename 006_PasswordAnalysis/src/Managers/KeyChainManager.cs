using System;
using System.IO;
using PasswordAnalysis.Models;

namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// The keychain work of a scan or an import: the backup password, the working folder and the
    /// failure events the pages listen to.
    /// </summary>
    public class KeyChainManager
    {
        /// <summary>
        /// The backup password set on a device that has none, for the time of the work.
        /// </summary>
        public static string defaultPassword = "PasswordAnalysis";

        public event BackupOrDecryptFailedEventHandler BackupOrDecryptFailedEvent;

        public event EventHandler SetBackupPasswordFailedEvent;

        public event EventHandler UserCancelsSetPasswordEvent;

        /// <summary>
        /// The device's backup password as the user typed it.
        /// </summary>
        public string UserPassword { get; set; }

        public bool IsPasswordOk { get; set; }

        public string TempPath
        {
            get { return Path.Combine(Path.GetTempPath(), "PasswordAnalysis", "Keychain"); }
        }

        public void SetPassword(string password)
        {
            UserPassword = password;
        }

        public string GetLimitDate()
        {
            throw new NotImplementedException();
        }

        public bool CanStart()
        {
            throw new NotImplementedException();
        }

        public void Start(Keychain keychain)
        {
            throw new NotImplementedException();
        }

        public void DeleteBackupFiles()
        {
            throw new NotImplementedException();
        }
    }
}
