using System;
using System.Collections.Generic;
using System.IO;
using Backup;
using DeviceService;
using KeyChainDecrypt;
using Newtonsoft.Json;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;
using Restore;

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

        /// <summary>
        /// The entries chosen for the import, as the JSON the keychain writer takes.
        /// </summary>
        public string GetLimitDate()
        {
            return JsonConvert.SerializeObject(ImportManager.GetInstance().FileDatas);
        }

        /// <summary>
        /// A device is there, and a device with a backup password had it checked.
        /// </summary>
        public bool CanStart()
        {
            DeviceContext device = PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice();
            return device != null && (IsPasswordOk || !PasswordAnalysisFactory.AppService.GetBackupManager().HaveBackupPassword(device.DeviceId));
        }

        public void Start(Keychain keychain)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes the chosen entries into the device: a partial backup, the entries added to its
        /// keychain with the backup password, and the backup restored. False when a step fails.
        /// </summary>
        public bool Import(DeviceContext device, string password)
        {
            BackupManager backupManager = PasswordAnalysisFactory.AppService.GetBackupManager();
            string backupPath = backupManager.GetBackupSavedPath(device.DeviceId, true);
            return backupManager.StartBackup(device.DeviceId, true)
                && new KeyChainDecryptWrapper().AddPassData(backupPath, TempPath, password, GetLimitDate()) == 0
                && new RestoreManager(PasswordAnalysisFactory.AppService.GetDeviceManager(), Messenger.Messenger.Default).Restore(device.DeviceId, backupPath);
        }

        /// <summary>
        /// Removes the backups of the connected device and the working folder.
        /// </summary>
        public void DeleteBackupFiles()
        {
            var folders = new List<string> { TempPath };
            DeviceContext device = PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice();
            if (device != null)
            {
                BackupManager backupManager = PasswordAnalysisFactory.AppService.GetBackupManager();
                folders.Add(backupManager.GetBackupSavedPath(device.DeviceId, true));
                folders.Add(backupManager.GetBackupSavedPath(device.DeviceId, false));
            }
            foreach (string folder in folders)
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
