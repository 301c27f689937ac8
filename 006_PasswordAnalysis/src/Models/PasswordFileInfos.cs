/*
 * Defines one record type per import format, each shaped like the rows, key=value blocks or JSON
 * objects that its reader in PasswordFileManager produces, and each implementing IPasswordFile so
 * all formats can be handled alike. The readers fill these properties, then ToDeviceFileInfo maps
 * them onto the shared DeviceFileInfo fields Address, Account, Password and Title. The source file
 * name is passed through to the DeviceFileInfo constructor. Properties with no DeviceFileInfo
 * counterpart, such as extra, grouping, fav, note and secondaryLogin, are read but dropped by the
 * mapping.
 */
using CommonRegister.Helpers;
using CsvHelper;
using Newtonsoft.Json;

namespace PasswordAnalysis.Models
{
    /// <summary>
    /// GetLastPassFileInfo binds CSV columns to these properties by header name, so the lowercase
    /// names must match the file's header row exactly, and renaming one breaks that column.
    /// </summary>
    public class LastPassFileInfo : IPasswordFile
    {
        public string url { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string extra { get; set; }
        public string name { get; set; }
        public string grouping { get; set; }
        public string fav { get; set; }
        public DeviceFileInfo ToDeviceFileInfo(string fileName)
        {
            return new DeviceFileInfo(fileName)
            {
                Address = this.url,
                Account = this.username,
                Password = this.password,

                Title = this.name,
            };
        }
    }

    /// <summary>
    /// GetKeeperFileInfo fills this type by column position rather than by header, so these
    /// property names do not need to match anything in the file.
    /// </summary>
    public class KeeperFileInfo : IPasswordFile
    {
        public string Title { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public string Website { get; set; }
        public DeviceFileInfo ToDeviceFileInfo(string fileName)
        {
            return new DeviceFileInfo(fileName)
            {
                Address = this.Website,
                Account = this.Account,
                Password = this.Password,

                Title = this.Title,
            };
        }

    }

    /// <summary>
    /// Bound by header name in GetChromeFileInfo, so these lowercase names must match the CSV
    /// header row.
    /// </summary>
    public class ChromeFileInfo : IPasswordFile
    {
        public string name { get; set; }
        public string url { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public DeviceFileInfo ToDeviceFileInfo(string fileName)
        {
            return new DeviceFileInfo(fileName)
            {
                Address = this.url,
                Account = this.username,
                Password = this.password,

                Title = this.name,
            };
        }
    }
    /// <summary>
    /// GetOnePasswordFileInfo fills these from key=value lines chosen by their position in each
    /// block, not by key.
    /// </summary>
    public class OnePasswordFileInfo : IPasswordFile
    {
        public string title { get; set; }
        public string website { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public DeviceFileInfo ToDeviceFileInfo(string fileName)
        {

            return new DeviceFileInfo(fileName)
            {
                Address = this.website,
                Account = this.username,
                Password = this.password,

                Title = this.title,
            };
        }
    }

    public class DashlaneFileInfo : IPasswordFile
    {
        /// <summary>
        /// Newtonsoft binds these to the JSON keys of each object in the AUTHENTIFIANT array, and
        /// it matches property names case-insensitively by default.
        /// </summary>
        public string domain { get; set; }
        public string email { get; set; }
        public string login { get; set; }
        public string note { get; set; }
        public string password { get; set; }
        public string secondaryLogin { get; set; }
        public string title { get; set; }

        public DeviceFileInfo ToDeviceFileInfo(string fileName)
        {

            var info = new DeviceFileInfo(fileName);
            info.Address = this.domain;
            info.Account = this.email;
            // Account falls back to login only when email is null or empty. For example, email ""
            // and login "u1" give Account "u1", while a non-empty email wins even when login is
            // also set.
            if (string.IsNullOrEmpty(email))
                info.Account = this.login;
            info.Password = this.password;
            info.Title = this.title;
            return info;
        }
    }

    public class CustomFileInfo : IPasswordFile
    {
        /// <summary>
        /// GetCustomFileInfo binds by header, so a custom CSV needs columns named Title, Website,
        /// Account and Password.
        /// </summary>
        public string Title { get; set; }
        public string Website { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }

        public DeviceFileInfo ToDeviceFileInfo(string fileName)
        {
            return new DeviceFileInfo(fileName)
            {
                Address = this.Website,
                Account = this.Account,
                Password = this.Password,

                Title = this.Title,
            };
        }
    }
}
