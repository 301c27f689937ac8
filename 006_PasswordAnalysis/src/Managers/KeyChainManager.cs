using System;
using System.Collections.Generic;
using System.IO;
using Backup;
using DeviceService;
using KeyChainDecrypt;
using Newtonsoft.Json;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;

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

        /// <summary>
        /// The scan that PasswordView shows.
        /// </summary>
        public Keychain CurrentKeychain { get; private set; }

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
        public string GetImportDataJson()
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
            CurrentKeychain = keychain;
        }

        /// <summary>
        /// Scans the device: a backup with its backup password (a device without one first gets the
        /// default password through setDefaultPassword, whose result is 0 when set and -35 when the
        /// user gave up), its keychain decrypted, and the scan kept in the history and opened.
        /// Null, after the failure event, when a step fails.
        /// </summary>
        public Keychain Scan(DeviceContext device, Func<int> setDefaultPassword)
        {
            BackupManager backupManager = PasswordAnalysisFactory.AppService.GetBackupManager();
            string password = UserPassword;
            if (!backupManager.HaveBackupPassword(device.DeviceId))
            {
                int result = setDefaultPassword();
                if (result != 0)
                {
                    (result == -35 ? UserCancelsSetPasswordEvent : SetBackupPasswordFailedEvent)?.Invoke(this, EventArgs.Empty);
                    return null;
                }
                password = defaultPassword;
            }
            string backupPath = backupManager.GetBackupSavedPath(device.DeviceId, false);
            if (!backupManager.StartBackup(device.DeviceId, false))
            {
                BackupOrDecryptFailedEvent?.Invoke(this, new BackupOrDecryptFailedEventArgs());
                return null;
            }
            if (new KeyChainDecryptWrapper().Decrypt(backupPath, TempPath, password) != 0)
            {
                BackupOrDecryptFailedEvent?.Invoke(this, new BackupOrDecryptFailedEventArgs());
                return null;
            }
            var keychain = new Keychain
            {
                DeviceName = device.Content.DeviceName,
                DeviceType = AppService.Helper.ProductTypeToDeviceType.Convert(device.Content.ProductType),
                UniqueDeviceID = device.Content.UniqueDeviceID,
                ProductVersion = device.Content.ProductVersion,
                DecryptTime = DateTime.Now,
                Entries = JsonConvert.DeserializeObject<List<KeychainEntry>>(File.ReadAllText(Path.Combine(TempPath, KeyChainDecryptWrapper.DecryptedFile))),
            };
            HistoryManager history = PasswordAnalysisFactory.AppService.GetHistoryManager();
            history.Add(keychain);
            history.Save();
            Start(keychain);
            return keychain;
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
