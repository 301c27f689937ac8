using System;
using Microsoft.Win32;

namespace WindowsBootGeniusShared.Helper
{
    public class RegistryKeyHelper
    {
        public enum KeyType
        {
            HKEY_CURRENT_USER,
            HKEY_LOCAL_MACHINE,
        }

        /// <summary>
        /// One shared instance; the class holds no state.
        /// </summary>
        public static RegistryKeyHelper Instance { get; } = new RegistryKeyHelper();

        private static RegistryKey Root(KeyType type)
        {
            // Any KeyType other than HKEY_LOCAL_MACHINE goes to HKEY_CURRENT_USER.
            return type == KeyType.HKEY_LOCAL_MACHINE ? Registry.LocalMachine : Registry.CurrentUser;
        }

        /// <summary>Writes a string value; false when the key cannot be written.</summary>
        public bool SetValue(KeyType type, string path, string name, string value)
        {
            try
            {
                // CreateSubKey opens the path for writing or creates it. A refused write, such as
                // under HKEY_LOCAL_MACHINE without rights, lands in the catch.
                using (RegistryKey key = Root(type).CreateSubKey(path))
                    key.SetValue(name, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Reads a string value; null when it is missing or cannot be read.</summary>
        public string GetValue(KeyType type, string path, string name)
        {
            try
            {
                // A missing path gives null from OpenSubKey. A value that is not a string, such as
                // a DWORD, also gives null.
                using (RegistryKey key = Root(type).OpenSubKey(path))
                    return key?.GetValue(name) as string;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
