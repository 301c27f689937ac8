// Stand-in for the outside iOS backup engine (Backup): works on the device folder that the device service reports.
// The device's files are the files below its subfolders, one subfolder per domain (KeychainDomain/keychain-backup.plist is
// the keychain); the backup password is the text of its file backup-password.txt (none without it); device.txt lines
// iCloud<Module>=true tell which iCloud modules are on. A backup copies each file under its backup file id (SHA-1 of
// "Domain-path", stored as xx/id) when no listener of BackupBackingFileMessage refuses it, and writes Manifest.plist
// (JSON: the SHA-256 of the backup password the backup is encrypted with, and the file ids with their domain paths).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DeviceService;
using Messenger;
using Newtonsoft.Json;

namespace Backup
{
    public enum DeviceiCloudModule
    {
        Keychain,
    }

    public class BackupBeginMessage : MessageBase
    {
        public string BackupPath { get; set; }
    }

    public class BackupReadyMessage : MessageBase { }

    public class BackupReadyCompleteMessage : MessageBase { }

    public class BackupPasscodeShowedMessage : MessageBase { }

    public class BackupBackingFileMessage : MessageBase
    {
        public string LocalFileName { get; set; }
        public event Func<bool> IsSaveFile;

        /// <summary>True unless a listener chooses the files (a partial backup) and does not ask for this one.</summary>
        public bool ShouldSave()
        {
            return IsSaveFile == null || IsSaveFile();
        }
    }

    public class BackupBackingProgressMessage : MessageBase
    {
        public double Progress { get; set; }
    }

    public class BackupFailedMessage : MessageBase { }

    public class BackupFinishMessage : MessageBase { }

    /// <summary>The manifest a backup writes: what the restore and the keychain decryption read.</summary>
    public class BackupManifest
    {
        public const string FileName = "Manifest.plist";

        /// <summary>SHA-256 of the backup password the backup is encrypted with; null for a backup without one.</summary>
        public string PasswordHash { get; set; }

        /// <summary>Backup file id -> "Domain/path" on the device.</summary>
        public Dictionary<string, string> Files { get; set; } = new Dictionary<string, string>();

        public static string Hash(string password)
        {
            return string.IsNullOrEmpty(password) ? null : Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));
        }

        /// <summary>The backup file id of a device file ("KeychainDomain/keychain-backup.plist" gives 51a4616e…).</summary>
        public static string FileId(string domainPath)
        {
            int slash = domainPath.IndexOf('/');
            string key = domainPath.Substring(0, slash) + "-" + domainPath.Substring(slash + 1);
            return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(key))).ToLowerInvariant();
        }

        /// <summary>Where a backup file lies in the backup folder.</summary>
        public static string FilePath(string backupPath, string id)
        {
            return Path.Combine(backupPath, id.Substring(0, 2), id);
        }

        /// <summary>The manifest of the backup in backupPath; null when there is none.</summary>
        public static BackupManifest Read(string backupPath)
        {
            string file = Path.Combine(backupPath, FileName);
            return File.Exists(file) ? JsonConvert.DeserializeObject<BackupManifest>(File.ReadAllText(file)) : null;
        }
    }

    public class BackupManager
    {
        public const string PasswordFile = "backup-password.txt";

        private readonly DeviceManager deviceManager;
        private readonly global::Messenger.Messenger messenger;
        private volatile string stopping;

        public BackupManager(DeviceManager deviceManager, global::Messenger.Messenger messenger)
        {
            this.deviceManager = deviceManager;
            this.messenger = messenger;
        }

        /// <summary>The connected device with this id, or null.</summary>
        private DeviceContext Device(string deviceId)
        {
            DeviceContext device = deviceManager.GetActiveDevice();
            return device != null && device.DeviceId == deviceId ? device : null;
        }

        private static string ReadPassword(DeviceContext device)
        {
            string file = Path.Combine(device.Folder, PasswordFile);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : string.Empty;
        }

        public bool HaveBackupPassword(string deviceId)
        {
            DeviceContext device = Device(deviceId);
            return device != null && ReadPassword(device).Length > 0;
        }

        public string GetBackupSavedPath(string deviceId, bool partial)
        {
            return Path.Combine(Path.GetTempPath(), "PasswordAnalysis", "Backup", deviceId, partial ? "Partial" : "Full");
        }

        public bool CheckDeviceiCloudModuleOpen(string deviceId, DeviceiCloudModule module)
        {
            DeviceContext device = Device(deviceId);
            return device != null && DeviceManager.ReadDescription(device.Folder).TryGetValue("iCloud" + module, out string on)
                && string.Equals(on, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The running backup of the device ends, failed, before its next file.</summary>
        public void StopBackup(string deviceId)
        {
            stopping = deviceId;
        }

        /// <summary>
        /// Backs the device up into GetBackupSavedPath(deviceId, partial), sending the backup messages; false (after
        /// BackupFailedMessage) when the device is gone or the backup was stopped.
        /// </summary>
        public bool StartBackup(string deviceId, bool partial)
        {
            stopping = null;
            DeviceContext device = Device(deviceId);
            string path = GetBackupSavedPath(deviceId, partial);
            if (Directory.Exists(path)) Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            messenger.Send(new BackupBeginMessage { BackupPath = path });
            if (device == null)
            {
                messenger.Send(new BackupFailedMessage());
                return false;
            }
            var manifest = new BackupManifest { PasswordHash = BackupManifest.Hash(ReadPassword(device)) };
            messenger.Send(new BackupReadyMessage());
            if (manifest.PasswordHash != null)
            {
                // The device asks for its passcode before an encrypted backup.
                messenger.Send(new BackupPasscodeShowedMessage());
            }
            messenger.Send(new BackupReadyCompleteMessage());
            List<string> files = Directory.GetDirectories(device.Folder)
                .SelectMany(d => Directory.GetFiles(d, "*", SearchOption.AllDirectories))
                .Select(f => Path.GetRelativePath(device.Folder, f).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal).ToList();
            for (int i = 0; i < files.Count; i++)
            {
                if (stopping == deviceId || Device(deviceId) == null)
                {
                    messenger.Send(new BackupFailedMessage());
                    return false;
                }
                string id = BackupManifest.FileId(files[i]);
                var file = new BackupBackingFileMessage { LocalFileName = deviceId + "/" + id.Substring(0, 2) + "/" + id };
                messenger.Send(file);
                if (file.ShouldSave())
                {
                    string target = BackupManifest.FilePath(path, id);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(Path.Combine(device.Folder, files[i]), target);
                    manifest.Files[id] = files[i];
                }
                messenger.Send(new BackupBackingProgressMessage { Progress = (i + 1) * 100.0 / files.Count });
            }
            var manifestFile = new BackupBackingFileMessage { LocalFileName = deviceId + "/" + BackupManifest.FileName };
            messenger.Send(manifestFile);
            if (manifestFile.ShouldSave())
            {
                File.WriteAllText(Path.Combine(path, BackupManifest.FileName), JsonConvert.SerializeObject(manifest));
            }
            messenger.Send(new BackupFinishMessage());
            return true;
        }

        /// <summary>0 when password is the device's backup password, -31 when it is not.</summary>
        public int CheckBackupPassword(string deviceId, string password)
        {
            DeviceContext device = Device(deviceId);
            string current = device == null ? string.Empty : ReadPassword(device);
            return current.Length > 0 && current == password ? 0 : -31;
        }

        /// <summary>Sets the backup password of a device that has none: 0; -31 when it has one or is gone; -35 while it is locked (it asks for its passcode).</summary>
        public int SetBackupPassword(string deviceId, string password)
        {
            DeviceContext device = Device(deviceId);
            if (device == null || ReadPassword(device).Length > 0) return -31;
            if (device.IsLocked) return -35;
            File.WriteAllText(Path.Combine(device.Folder, PasswordFile), password);
            return 0;
        }

        /// <summary>Removes the backup password when password is it: 0; -31 when it is not; -35 while the device is locked.</summary>
        public int RemoveBackupPassword(string deviceId, string password)
        {
            if (CheckBackupPassword(deviceId, password) != 0) return -31;
            DeviceContext device = Device(deviceId);
            if (device.IsLocked) return -35;
            File.Delete(Path.Combine(device.Folder, PasswordFile));
            return 0;
        }
    }
}
