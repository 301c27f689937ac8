using System;
using System.IO;
using PasswordAnalysis.Services;

namespace Tests.PasswordAnalysis
{
    /// <summary>
    /// A device folder in the temp folder that IOS_DEVICE_DIR names while a test runs: an unlocked,
    /// trusted iPhone with the given keychain file (KeychainDomain/keychain-backup.plist) and backup password.
    /// </summary>
    public sealed class DeviceFolder : IDisposable
    {
        public DeviceFolder(string keychain, string backupPassword)
        {
            // The device service is created before the setting names a folder, so it watches none.
            PasswordAnalysisFactory.AppService.GetDeviceManager();
            Folder = Path.Combine(Path.GetTempPath(), "pa_device_" + Id);
            Directory.CreateDirectory(Path.Combine(Folder, "KeychainDomain"));
            File.WriteAllText(Path.Combine(Folder, "device.txt"),
                "DeviceName=Ann's iPhone\nProductType=iPhone10,3\nProductVersion=16.1\nUniqueDeviceID=" + Id + "\nState=Normal\nTrust=true\nLocked=false\n");
            File.WriteAllText(Keychain, keychain);
            if (backupPassword != null) File.WriteAllText(Path.Combine(Folder, "backup-password.txt"), backupPassword);
            Environment.SetEnvironmentVariable("IOS_DEVICE_DIR", Folder);
        }

        public string Id { get; } = Guid.NewGuid().ToString("N");

        public string Folder { get; }

        public string Keychain => Path.Combine(Folder, "KeychainDomain", "keychain-backup.plist");

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("IOS_DEVICE_DIR", null);
            Directory.Delete(Folder, true);
        }
    }
}
