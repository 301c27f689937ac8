// Stand-in for the outside iOS restore engine (Restore): the messages its callers listen to, and the restore of a
// backup that the backup stand-in made: each file its manifest lists is written back to its place in the device folder.
using System.IO;
using Backup;
using DeviceService;
using Messenger;

namespace Restore
{
    public class RestoreBeginMessage : MessageBase { }

    public class RestoreReadyMessage : MessageBase { }

    public class RestoreReadyCompleteMessage : MessageBase { }

    public class RestoreProgressMessage : MessageBase { }

    public class RestoreFailMessage : MessageBase { }

    public class RestoreFinishMessage : MessageBase { }

    public class RestoreManager
    {
        private readonly DeviceManager deviceManager;
        private readonly global::Messenger.Messenger messenger;

        public RestoreManager(DeviceManager deviceManager, global::Messenger.Messenger messenger)
        {
            this.deviceManager = deviceManager;
            this.messenger = messenger;
        }

        /// <summary>
        /// Restores the backup at backupPath onto the device, sending the restore messages; false (after
        /// RestoreFailMessage) when the device is gone or the backup has no manifest.
        /// </summary>
        public bool Restore(string deviceId, string backupPath)
        {
            messenger.Send(new RestoreBeginMessage());
            DeviceContext device = deviceManager.GetActiveDevice();
            BackupManifest manifest = BackupManifest.Read(backupPath);
            if (device == null || device.DeviceId != deviceId || manifest == null)
            {
                messenger.Send(new RestoreFailMessage());
                return false;
            }
            messenger.Send(new RestoreReadyMessage());
            messenger.Send(new RestoreReadyCompleteMessage());
            foreach (var file in manifest.Files)
            {
                string target = Path.Combine(device.Folder, file.Value);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(BackupManifest.FilePath(backupPath, file.Key), target, true);
                messenger.Send(new RestoreProgressMessage());
            }
            messenger.Send(new RestoreFinishMessage());
            return true;
        }
    }
}
