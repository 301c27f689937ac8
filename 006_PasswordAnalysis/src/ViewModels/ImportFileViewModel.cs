/*
 * Covers the first import step. The user picks a file, and the dialog's type filter follows
 * ImportManager.SelectedFileType. NextCommand parses the file with PasswordFileManager. A
 * non-empty result is stored in ImportManager.FileDatas and the page moves to
 * ImportFileDataView.xaml, whose view model reads it from there. A missing file, a parse exception
 * or null result, and an empty result each show a message and send a report ending in "/NoChoice",
 * "/Fail" or "/Success". OnActive clears the chosen path every time the page is shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;
using System.Windows.Forms;
using PasswordAnalysis.Views.Dialogs;
using System.IO;
using TS.UI;
using TS.UI.Controls;
using TS.UI.Presentations;
namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// View model for choosing and parsing the password file to import.
    /// </summary>
    public class ImportFileViewModel:DeviceStateViewModelBase
    {
        ViewManager _viewManager = PasswordAnalysisFactory.AppService.GetViewManager();

        /// <summary>
        /// Full path from the open dialog; empty after each activation.
        /// </summary>
        private string fileName;

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
                OnNotifyPropertyChanged("FileName");
            }
        }


        public RelayCommand SelectFileCommand
        {
            get
            {
                return new RelayCommand((p) =>
                {
                    OpenFileDialog dialog = new OpenFileDialog();

                    // Kept only for file types not named in the switch below.
                    dialog.Filter = "all|*.*";

                    switch (Singleton<ImportManager>.GetInstance().SelectedFileType)
                    {
                        // Case labels placed together share one filter, so OnePassword and
                        // LastPass both offer .txt files.
                        case ImportFileType.OnePassword:
                        case ImportFileType.LastPass:
                            dialog.Filter = "TXT|*.txt";
                            break;
                        case ImportFileType.Dashlane:
                            dialog.Filter = "JSON|*.json";
                            break;
                        case ImportFileType.Chrome:
                        case ImportFileType.Keeper:
                        case ImportFileType.Custom:
                            dialog.Filter = "CSV|*.csv";
                            break;
                        default:
                            break;
                    }


                    dialog.Multiselect = false;

                    // Cancelling the dialog leaves any earlier FileName as it was.
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        FileName = dialog.FileName;
                    }
                }, null);
            }
        }

        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand((p) =>
                {
                    // The current other view is set before browsing back to the tutorial page.
                    _viewManager.CurrentOtherView = OtherViewType.PasswordTutorial;
                    Protocols.ChangeView(NavigationOperation.BrowseBack, this, "PasswordTutorialView.xaml");
                }, null);
            }
        }

        public RelayCommand NextCommand
        {
            get
            {
                return new RelayCommand((p) =>
                {
                    ImportFileType importFileType = Singleton<ImportManager>.GetInstance().SelectedFileType;
                    // File.Exists returns false for an empty path, so pressing Next right after
                    // OnActive, before any file is picked, lands here.
                    if (!File.Exists(FileName))
                    {
                        GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.ImportPass, importFileType.ToString() + "/NoChoice");
                        OkMessageDialog2.ShowOneMessage(TS.UI.MultiLanguage.GetInstance().GetString("please_import_the_file_containing_the_account_password_first"), "");
                        return;
                    }
                    List<DeviceFileInfo> fileInfo = new List<DeviceFileInfo>();
                    try
                    {
                        fileInfo = PasswordFileManager.GetPasswordFileInfo(FileName, Singleton<ImportManager>.GetInstance().SelectedFileType);
                    }
                    catch
                    {
                        if (importFileType == ImportFileType.Custom)
                        {
                            CustomTip messageDialog = new CustomTip();
                            messageDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            messageDialog.Owner = System.Windows.Application.Current.MainWindow;
                            messageDialog.ShowDialog();
                        }
                        else
                        {
                            GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.ImportPass, importFileType.ToString() + "/Fail");
                            OkMessageDialog2.ShowOneMessage(TS.UI.MultiLanguage.GetInstance().GetString("the_file_format_is_incorrect_please_import_the_password_file"), "");
                        }
                        return;
                    }
                    // A null result is handled exactly like a parse exception.
                    if (fileInfo == null)
                    {
                        if (importFileType == ImportFileType.Custom)
                        {
                            CustomTip messageDialog = new CustomTip();
                            messageDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            messageDialog.Owner = System.Windows.Application.Current.MainWindow;
                            messageDialog.ShowDialog();
                        }
                        else
                        {
                            GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.ImportPass, importFileType.ToString() + "/Fail");
                            OkMessageDialog2.ShowOneMessage(TS.UI.MultiLanguage.GetInstance().GetString("the_file_format_is_incorrect_please_import_the_password_file"), "");
                        }
                        return;
                    }
                    // A file that parses but has no entries reports "/Fail" for every type, Custom
                    // included, and shows its own message instead of CustomTip.
                    if (fileInfo.Count() == 0)
                    {
                        GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.ImportPass, importFileType.ToString() + "/Fail");
                        OkMessageDialog2.ShowOneMessage(TS.UI.MultiLanguage.GetInstance().GetString("please_import_the_file_with_the_accounts_and_password"), "");
                    }
                    else
                    {
                        // ImportFileDataViewModel.OnActive reads these entries when it builds its
                        // rows.
                        Singleton<ImportManager>.GetInstance().FileDatas = fileInfo.ToList();
                        GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.ImportPass, importFileType.ToString() + "/Success");
                        Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportFileDataView.xaml");
                    }

                }, null);
            }
        }
        public override void OnActive()
        {
            // Cleared before base activation, so a path from an earlier visit is never reused.
            FileName = string.Empty;
            base.OnActive();
        }
        /// <summary>
        /// Unlike the data page, this sets CurrentOtherView to ImportFile even when no navigation
        /// follows.
        /// </summary>
        public override void OnDisconnected()
        {
            base.OnDisconnected();
            var context = PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice();
            _viewManager.CurrentOtherView = OtherViewType.ImportFile;
            //should not popup disconnectview as some time device will disconnect for a while
            if (context != null)
            {
                Protocols.ChangeView(NavigationOperation.GoToPage, this, "DisconnectedView.xaml");
            }
        }
    }
}
