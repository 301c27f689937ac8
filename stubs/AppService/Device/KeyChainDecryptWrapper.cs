// Stand-in for the outside native keychain writer and decrypter (KeyChainDecrypt): declared as its callers use it;
// its work on the backup's keychain file is written with the import and scan flows.
using System;
using Messenger;

namespace KeyChainDecrypt
{
    public class KeyChainDecryptStartMessage : MessageBase { }

    public class KeyChainDecryptEndMessage : MessageBase { }

    public class KeyChainDecryptWrapper
    {
        /// <summary>Adds the entries (JSON) to the keychain of the backup at backupPath, opened with password.</summary>
        public int AddPassData(string backupPath, string destPath, string password, string entries)
        {
            throw new NotImplementedException();
        }
    }
}
