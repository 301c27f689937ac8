// Stand-in for the outside iOS backup engine (Backup): declared as its callers use it; the backup of the device folder
// is written with the import and scan flows.
using System;
using DeviceService;
using Messenger;

namespace Backup
{
    public enum DeviceiCloudModule
    {
        Keychain,
        FindMyiPhone,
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

        /// <summary>True when a listener asks to keep the file.</summary>
        public bool ShouldSave()
        {
            return IsSaveFile != null && IsSaveFile();
        }
    }

    public class BackupBackingProgressMessage : MessageBase
    {
        public double Progress { get; set; }
    }

    public class BackupFailedMessage : MessageBase { }

    public class BackupFinishMessage : MessageBase { }

    public class BackupManager
    {
        private readonly DeviceManager deviceManager;
        private readonly global::Messenger.Messenger messenger;

        public BackupManager(DeviceManager deviceManager, global::Messenger.Messenger messenger)
        {
            this.deviceManager = deviceManager;
            this.messenger = messenger;
        }

        public bool HaveBackupPassword(string deviceId) { throw new NotImplementedException(); }

        public string GetBackupSavedPath(string deviceId, bool partial) { throw new NotImplementedException(); }

        public bool CheckDeviceiCloudModuleOpen(string deviceId, DeviceiCloudModule module) { throw new NotImplementedException(); }

        public void StopBackup(string deviceId) { throw new NotImplementedException(); }

        public int CheckBackupPassword(string deviceId, string password) { throw new NotImplementedException(); }

        public int SetBackupPassword(string deviceId, string password) { throw new NotImplementedException(); }

        public int RemoveBackupPassword(string deviceId, string password) { throw new NotImplementedException(); }
    }
}
