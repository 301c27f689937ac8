// Stand-in for the outside native keychain writer and decrypter (KeyChainDecrypt): works on a backup that the backup
// stand-in made. Its keychain file (the device's KeychainDomain/keychain-backup.plist) holds the keychain entries as a
// JSON list ({ "Kind", "Title", "Address", "Account", "Password" }); it opens only with the backup password whose
// SHA-256 the backup's manifest holds (a backup without a password holds no readable keychain). The opened keychain is
// left in destPath\keychain.json.
using System.IO;
using Backup;
using Messenger;
using Newtonsoft.Json.Linq;

namespace KeyChainDecrypt
{
    public class KeyChainDecryptStartMessage : MessageBase { }

    public class KeyChainDecryptEndMessage : MessageBase { }

    public class KeyChainDecryptWrapper
    {
        public const string KeychainPath = "KeychainDomain/keychain-backup.plist";
        public const string DecryptedFile = "keychain.json";

        /// <summary>
        /// Adds the entries (a JSON list of Address, Account, Password, dates) to the keychain of the backup at
        /// backupPath as website passwords: 0; -31 when password does not open the backup; -1 when it holds no keychain.
        /// </summary>
        public int AddPassData(string backupPath, string destPath, string password, string entries)
        {
            string keychainFile;
            int result = Open(backupPath, destPath, password, out keychainFile);
            if (result != 0) return result;
            JArray keychain = JArray.Parse(File.ReadAllText(keychainFile));
            foreach (JObject entry in JArray.Parse(entries))
            {
                entry["Kind"] = "Website";
                keychain.Add(entry);
            }
            File.WriteAllText(keychainFile, keychain.ToString());
            File.WriteAllText(Path.Combine(destPath, DecryptedFile), keychain.ToString());
            global::Messenger.Messenger.Default.Send(new KeyChainDecryptEndMessage());
            return 0;
        }

        /// <summary>Opens the keychain of the backup at backupPath into destPath\keychain.json; the results of AddPassData.</summary>
        public int Decrypt(string backupPath, string destPath, string password)
        {
            string keychainFile;
            int result = Open(backupPath, destPath, password, out keychainFile);
            if (result != 0) return result;
            File.Copy(keychainFile, Path.Combine(destPath, DecryptedFile), true);
            global::Messenger.Messenger.Default.Send(new KeyChainDecryptEndMessage());
            return 0;
        }

        private static int Open(string backupPath, string destPath, string password, out string keychainFile)
        {
            global::Messenger.Messenger.Default.Send(new KeyChainDecryptStartMessage());
            keychainFile = BackupManifest.FilePath(backupPath, BackupManifest.FileId(KeychainPath));
            BackupManifest manifest = BackupManifest.Read(backupPath);
            if (manifest == null || !File.Exists(keychainFile)) return -1;
            if (manifest.PasswordHash == null || manifest.PasswordHash != BackupManifest.Hash(password)) return -31;
            Directory.CreateDirectory(destPath);
            return 0;
        }
    }
}
