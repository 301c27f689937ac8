extern alias appservice;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;
using PasswordAnalysis.ViewModels;
using Xunit;
using BackupBackingFileMessage = appservice::Backup.BackupBackingFileMessage;
using DeviceDisconnectedMessage = appservice::DeviceService.DeviceDisconnectedMessage;
using KeyChainDecryptWrapper = appservice::KeyChainDecrypt.KeyChainDecryptWrapper;
using RestoreManager = appservice::Restore.RestoreManager;

namespace Tests.PasswordAnalysis
{
    public class PasswordFileTests
    {
        [Theory]
        [InlineData(ImportFileType.Chrome, "name,url,username,password\nmail,https://mail.example,ann,p1\n", "p1")]
        [InlineData(ImportFileType.LastPass, "url,username,password,extra,name,grouping,fav\nhttps://mail.example,ann,p1,,mail,,0\n", "p1")]
        [InlineData(ImportFileType.Keeper, "Work,mail,ann,p1,https://mail.example\n", "p1")]
        [InlineData(ImportFileType.Custom, "Title,Website,Account,Password\nmail,https://mail.example,ann,p1\n", "p1")]
        [InlineData(ImportFileType.Dashlane, "{\"AUTHENTIFIANT\":[{\"title\":\"mail\",\"domain\":\"https://mail.example\",\"email\":\"\",\"login\":\"ann\",\"password\":\"p1\"}]}", "p1")]
        [InlineData(ImportFileType.OnePassword, "uuid=1\ntitle=mail\nnotesPlain=\nscope=Default\ncategory=001\ncreatedAt=1\nwebsite=https://mail.example\nusername=ann\npassword=a=b=", "a=b=")]
        public void EachExportGivesItsEntryUnderASemicolonCulture(ImportFileType type, string content, string password)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, content);
            CultureInfo before = CultureInfo.CurrentCulture;
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.TextInfo.ListSeparator = ";";
            CultureInfo.CurrentCulture = culture;
            try
            {
                DeviceFileInfo entry = Assert.Single(PasswordFileManager.GetPasswordFileInfo(file, type));
                Assert.Equal(("mail", "https://mail.example", "ann", password), (entry.Title, entry.Address, entry.Account, entry.Password));
            }
            finally
            {
                CultureInfo.CurrentCulture = before;
                File.Delete(file);
            }
        }

        [Fact]
        public void AFileOfAnotherFormatOrNoChosenTypeGivesNoList()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "just,some\ntext,here\n");
            Assert.Null(PasswordFileManager.GetPasswordFileInfo(file, ImportFileType.Custom));
            Assert.Null(PasswordFileManager.GetPasswordFileInfo(file, ImportFileType.None));
            File.Delete(file);
        }

        [Fact]
        public void SearchPassesOverTheFieldsAnEntryLacks()
        {
            var entry = new DeviceFileInfo(null) { Account = "ann", Password = "p1" };
            Assert.True(entry.IsSearchMatch("an"));
            Assert.False(entry.IsSearchMatch("mail"));
        }
    }

    public class ImportPipelineTests
    {
        [Fact]
        public void ThePartialBackupOfTheImportingPageKeepsTheManifestsAndTheKeychainOnly()
        {
            var page = new ImportingViewModel();
            page.OnActive();
            try
            {
                bool Kept(string name)
                {
                    var file = new BackupBackingFileMessage { LocalFileName = name };
                    appservice::Messenger.Messenger.Default.Send(file);
                    return file.ShouldSave();
                }
                Assert.True(Kept("udid/Manifest.plist"));
                Assert.True(Kept("udid/51/51a4616e576dd33cd2abadfea874eb8ff246bf0e"));
                Assert.False(Kept("udid/3d/3d0d7e5fb2ce288813306e4d4636395e047a3d28"));
            }
            finally
            {
                page.OnDeactivate();
            }
        }

        [Fact]
        public void TheChosenEntriesEndInTheKeychainOfTheDevice()
        {
            using (var device = new DeviceFolder("[{\"Kind\":\"Wi-Fi\",\"Title\":\"home\",\"Password\":\"w1\"}]", "secret"))
            {
                ImportManager.GetInstance().FileDatas = new List<DeviceFileInfo> { new DeviceFileInfo(null) { Title = "mail", Address = "https://mail.example", Account = "ann", Password = "p1" } };
                var keyChainManager = new KeyChainManager();
                var backupManager = PasswordAnalysisFactory.AppService.GetBackupManager();
                var backupTarget = backupManager.GetBackupSavedPath(device.Id, true);

                // The steps of ImportingViewModel.ImportTheData, whose page needs WPF.
                Assert.True(backupManager.StartBackup(device.Id, true));
                Assert.Equal(0, new KeyChainDecryptWrapper().AddPassData(backupTarget, keyChainManager.TempPath, "secret", keyChainManager.GetImportDataJson()));
                Assert.True(new RestoreManager(PasswordAnalysisFactory.AppService.GetDeviceManager(), appservice::Messenger.Messenger.Default).Restore(device.Id, backupTarget));

                JArray keychain = JArray.Parse(File.ReadAllText(device.Keychain));
                Assert.Equal(new[] { "w1", "p1" }, keychain.Select(e => (string)e["Password"]));
                Assert.Equal(("Website", "https://mail.example", "ann"), ((string)keychain[1]["Kind"], (string)keychain[1]["Address"], (string)keychain[1]["Account"]));

                keyChainManager.DeleteBackupFiles();
                Assert.False(Directory.Exists(backupTarget));
            }
        }
    }

    public class DeviceScreenTests
    {
        [Fact]
        public void UnpluggingADeviceInRecoveryModeLeavesTheRecoveryPageForTheDisconnectedPage()
        {
            var pages = new List<string>();
            var recipient = new object();
            appservice::Messenger.Messenger.Default.Register<NavigationMessage>(recipient, m => pages.Add((string)m.Target));
            var device = new DeviceFolder("[]", null);
            string description = Path.Combine(device.Folder, "device.txt");
            File.WriteAllText(description, File.ReadAllText(description).Replace("State=Normal", "State=Recovery"));
            var page = new ExitRecoveryModeViewModel();
            page.OnActive();
            try
            {
                device.Dispose();
                appservice::Messenger.Messenger.Default.Send(new DeviceDisconnectedMessage { DeviceId = device.Id });
                Assert.Equal(new[] { "/PasswordAnalysis;component/Views/DisconnectedView.xaml" }, pages);
            }
            finally
            {
                page.OnDeactivate();
                appservice::Messenger.Messenger.Default.Unregister<NavigationMessage>(recipient, (System.Action<NavigationMessage>)null);
            }
        }
    }
}
