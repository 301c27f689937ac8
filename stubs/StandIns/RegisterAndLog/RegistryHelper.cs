// Stand-in for the outside registry helper (RegisterAndLog.Helper.RegistryHelper): reads and writes registry values.
using System;
using System.Linq;
using Microsoft.Win32;

namespace RegisterAndLog.Helper
{
    public static class RegistryHelper
    {
        /// <summary>True when the key at path has the sub-key name.</summary>
        public static bool IsRegistryExist(RegistryKey root, string path, string name)
        {
            using (RegistryKey key = root.OpenSubKey(path))
            {
                return key != null && key.GetSubKeyNames().Any(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        public static string GetRegistryData(RegistryKey root, string path, string name)
        {
            using (RegistryKey key = root.OpenSubKey(path))
            {
                return key?.GetValue(name)?.ToString() ?? string.Empty;
            }
        }

        public static void SetRegistryData(RegistryKey root, string path, string name, string value)
        {
            using (RegistryKey key = root.CreateSubKey(path))
            {
                key.SetValue(name, value);
            }
        }
    }
}
