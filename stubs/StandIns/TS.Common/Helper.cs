// Stand-in for the outside TS.Common.Helper library: file download over HTTP, file delete, and the
// uninstaller's record of the registration status.
using System;
using System.IO;
using System.Net.Http;
using Microsoft.Win32;

namespace TS.Common.Helper
{
    public static class DowmloadHelper
    {
        private static readonly HttpClient _client = new HttpClient();

        /// <summary>Downloads url to file; false on any failure.</summary>
        public static bool HttpDownload(string url, string file)
        {
            try
            {
                using (var response = _client.GetAsync(url).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode)
                        return false;
                    using (var fs = File.Create(file))
                        response.Content.CopyToAsync(fs).GetAwaiter().GetResult();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public static class DiskHelper
    {
        public static void DeleteFile(string file)
        {
            if (File.Exists(file))
                File.Delete(file);
        }
    }

    public static class UninstallerHelper
    {
        /// <summary>Keeps the status where the uninstaller reads it; 3 registered, 2 not.</summary>
        public static void UpdateUserRegistryStatus(int status, string email)
        {
            try
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\WindowsBootGenius", "UserRegistryStatus", status);
            }
            catch (Exception)
            {
            }
        }
    }
}
