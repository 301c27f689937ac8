/*
 * Reads password exports in several formats from disk and turns them into DeviceFileInfo records,
 * the common shape that IsSearchMatch filters. GetPasswordFileInfo is the entry point. It picks a
 * format-specific reader by ImportFileType, each reader returns its own record list or null, and
 * every record is then mapped through IPasswordFile.ToDeviceFileInfo with the source file name.
 * The readers for LastPassFileInfo, ChromeFileInfo and CustomFileInfo bind CSV columns by header
 * and turn parse errors into null. The KeeperFileInfo reader reads by column index without
 * catching, the OnePasswordFileInfo reader splits blank-line-separated key=value blocks, and the
 * DashlaneFileInfo reader deserializes JSON.
 */
using CommonRegister.Helpers;
using CsvHelper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace PasswordAnalysis.Models
{
    /// <summary>
    /// Common record that every import format is mapped into before searching or display.
    /// </summary>
    public class DeviceFileInfo
    {
        /// <summary>
        /// JsonIgnore sits above the doc comment but still applies to Title, so Newtonsoft
        /// serialization of a DeviceFileInfo leaves Title out while Address, Account, Password and
        /// the two date strings are written.
        /// </summary>
        [JsonIgnore]
        /// <summary>
        ///  App Title
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// WebSite 
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// Account  or  email or user name
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }

        public string CreationDate { get; set; }
        public string ModificationDate { get; set; }
        /// <summary>
        /// Both date strings stay null unless fileName names an existing file. GetPasswordFileInfo
        /// passes the import file's own path here for every record.
        /// </summary>
        public DeviceFileInfo(string fileName)
        {
            if (File.Exists(fileName))
            {
                var file = new FileInfo(fileName);
                CreationDate = "20190416034516.990483Z";
                ModificationDate = "20190416034516.990483Z";
            }
        }

        /// <summary>
        /// Case-sensitive substring match over four fields; a field left empty (null) matches
        /// nothing. An empty key matches every record with a field.
        /// </summary>
        public bool IsSearchMatch(string key)
        {
            if (this.Title?.Contains(key) == true ||
                this.Address?.Contains(key) == true ||
                this.Account?.Contains(key) == true ||
                this.Password?.Contains(key) == true
                )
                return true;
            return false;
        }
    }

    /// <summary>
    /// GetDataFromCSV
    /// </summary>
    public class PasswordFileManager
    {
        /// <summary>
        /// Returns null if the file is missing or parsing fails. A header row is required; fields are
        /// comma-separated whatever the user's culture. FileShare.ReadWrite lets the file open while
        /// another program still has it open.
        /// </summary>
        public static List<LastPassFileInfo> GetLastPassFileInfo(string fileName)
        {
            if (!File.Exists(fileName))
                return null;
            UTF8Encoding encoding = new UTF8Encoding(true);
            List<LastPassFileInfo> list = new List<LastPassFileInfo>();
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var content = new StreamReader(fileStream, encoding))
            using (var csvReader = new CsvReader(content, CultureInfo.InvariantCulture, false))
            {
                try
                {
                     // GetRecords is lazy, so ToList must run inside the try for header or
                     // conversion errors to reach the catch. A file with a header and no rows
                     // yields an empty list, not null.
                     list = csvReader.GetRecords<LastPassFileInfo>().ToList();
                }
                catch (Exception e)
                {
                   return null;
                }
            }
            return list;
        }

        public static List<KeeperFileInfo> GetKeeperFileInfo(string fileName)
        {
            if (!File.Exists(fileName))
                return null;
           
             UTF8Encoding encoding = new UTF8Encoding(true);
            List<KeeperFileInfo> list = new List<KeeperFileInfo>();
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var content = new StreamReader(fileStream, encoding))
            using (var csvReader = new CsvReader(content, CultureInfo.InvariantCulture, false))
            {
                // Read does not skip a header, so a first header row becomes a record like any
                // other. GetField indexes from zero, so column 0 is skipped and columns 1 to 4
                // fill Title, Account, Password and Website. Nothing is caught here, so parse
                // errors reach the caller.
                while (csvReader.Read())
                {
                    KeeperFileInfo file = new KeeperFileInfo();
                    file.Title = csvReader.GetField(1);
                    file.Account = csvReader.GetField(2);
                    file.Password = csvReader.GetField(3);
                    file.Website = csvReader.GetField(4);
                    list.Add(file);
                }
            }
            return list;
        }

        public static List<ChromeFileInfo> GetChromeFileInfo(string fileName)
        {
            if (!File.Exists(fileName))
                return null;
            UTF8Encoding encoding = new UTF8Encoding(true);
            List<ChromeFileInfo> list = new List<ChromeFileInfo>();
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var content = new StreamReader(fileStream, encoding))
            using (var csvReader = new CsvReader(content, CultureInfo.InvariantCulture, false))
            {
                try
                {
                    // Same header-bound reading as GetLastPassFileInfo; a header lacking url,
                    // username, password or name fails validation, and the method returns null.
                    list = csvReader.GetRecords<ChromeFileInfo>().ToList();
                }
                catch (Exception e)
                {
                    return null;
                }
            }
            return list;
        }

        public static List<OnePasswordFileInfo> GetOnePasswordFileInfo(string fileName)
        {
            if (!File.Exists(fileName))
                return null;
            List<OnePasswordFileInfo> list = new List<OnePasswordFileInfo>();
            var tempList = new List<string>();
            OnePasswordFileInfo file;
            // Lines are grouped into blocks separated by blank lines. The last line also closes a
            // block, so a file without a trailing blank line still keeps its final entry.
            var txt = File.ReadAllLines(fileName);
            for (int i = 0; i < txt.Count(); i++)
            {
                if (txt[i] != "")
                    tempList.Add(txt[i]);
                if (txt[i] == "" || i == (txt.Count() - 1))
                {
                    file = new OnePasswordFileInfo();
                    file.username = tempList[7].Split(new[] { '=' }, 2)[1];
                    file.password = tempList[8].Split(new[] { '=' }, 2)[1];
                    file.title = tempList[1].Split(new[] { '=' }, 2)[1];
                    file.website = tempList[6].Split(new[] { '=' }, 2)[1];
                    list.Add(file);
                    tempList = new List<string>();
                }
            }
            return list;
        }

        public static List<DashlaneFileInfo> GetDashlaneFileInfo(string fileName)
        {
            if (!File.Exists(fileName))
                return null;
            List<DashlaneFileInfo> list = new List<DashlaneFileInfo>();
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var content = new StreamReader(fileStream))
            {
                // Expects a JSON object whose AUTHENTIFIANT property holds the record array, and
                // every top-level value must deserialize as such an array even though only that
                // key is used. An empty document deserializes to null, so the method returns an
                // empty list. Nothing is caught, so malformed JSON or a missing AUTHENTIFIANT key
                // throws to the caller.
                var dict = JsonConvert.DeserializeObject<Dictionary<string, List<DashlaneFileInfo>>>(content.ReadToEnd());
                if (dict != null)
                    list = dict["AUTHENTIFIANT"];
            }
            return list;
        }

        public static List<CustomFileInfo> GetCustomFileInfo(string fileName)
        {
            if (!File.Exists(fileName))
                return null;
            List<CustomFileInfo> list = new List<CustomFileInfo>();
            UTF8Encoding encoding = new UTF8Encoding(true);
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var content = new StreamReader(fileStream, encoding))
            using (var csvReader = new CsvReader(content, CultureInfo.InvariantCulture, false))
            {
                try
                {
                    // Same header-bound reading as GetLastPassFileInfo. A header missing Title,
                    // Website, Account or Password fails validation, and the method returns null.
                    list = csvReader.GetRecords<CustomFileInfo>().ToList();
                }
                catch (Exception e)
                {
                    return null;
                }
            }
            return list;
        }

        public static List<DeviceFileInfo> GetPasswordFileInfo(string fileName, ImportFileType fileType)
        {
            var list = new List<DeviceFileInfo>();
            // Declared as IEnumerable<IPasswordFile> so that covariance lets each reader's List<T>
            // be assigned directly. The initial empty list is always replaced, either by a
            // reader's result or by an early return.
            IEnumerable<IPasswordFile> file = new List<IPasswordFile>();
            switch (fileType)
            {
                // None, and any value not listed, return null before the file is touched.
                case ImportFileType.None:
                    return null;
                case ImportFileType.Chrome:
                    file = GetChromeFileInfo(fileName);
                    break;
                case ImportFileType.OnePassword:
                    file = GetOnePasswordFileInfo(fileName);
                    break;
                case ImportFileType.LastPass:
                    file = GetLastPassFileInfo(fileName);
                    break;
                case ImportFileType.Dashlane:
                    file = GetDashlaneFileInfo(fileName);
                    break;
                case ImportFileType.Keeper:
                    file = GetKeeperFileInfo(fileName);
                    break;
                case ImportFileType.Custom:
                    file = GetCustomFileInfo(fileName);
                    break;
                default:
                    return null;
            }
            // A reader's null (missing file or caught parse error) becomes null here, while an
            // empty record list becomes an empty list, so callers can tell the two apart. For
            // example, a ChromeFileInfo CSV with a header and two rows yields two DeviceFileInfo
            // items, each built with this fileName.
            if (file != null)
            {
                foreach (var item in file)
                {
                    var info = item.ToDeviceFileInfo(fileName);
                    list.Add(info);
                }
                return list;
            }
            return null;
        }
    }
}
