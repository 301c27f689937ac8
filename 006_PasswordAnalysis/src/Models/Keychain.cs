using System;
using System.Collections.Generic;

namespace PasswordAnalysis.Models
{
    /// <summary>
    /// One scan of a device's keychain, as kept in the history.
    /// </summary>
    public class Keychain
    {
        public string DeviceName { get; set; }

        public string DeviceType { get; set; }

        public string UniqueDeviceID { get; set; }

        public string ProductVersion { get; set; }

        public DateTime DecryptTime { get; set; }

        public List<KeychainEntry> Entries { get; set; } = new List<KeychainEntry>();
    }

    /// <summary>
    /// One saved password of a scan.
    /// </summary>
    public class KeychainEntry
    {
        public string Kind { get; set; }

        public string Title { get; set; }

        public string Address { get; set; }

        public string Account { get; set; }

        public string Password { get; set; }
    }
}
