using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using TS.MvvmLight.Command;
using WindowsBootGenius.Downloader;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    /// <summary>
    /// Fetches the rescue ISO that the PE download config names into the work folder on the drive with the
    /// most free space, then goes on to the burn page; a failure goes to the download fail page.
    /// </summary>
    public class RepairDownloadPageVM : VMBase
    {
        private int _progress;
        public int Progress
        {
            get { return _progress; }
            set
            {
                if (_progress == value)
                    return;
                _progress = value;
                RaisePropertyChanged("Progress");
            }
        }

        public DelegateCommand ExecutePageLoaded
        {
            get { return new DelegateCommand(OnPageLoaded); }
        }

        /// <summary>The left menu is locked while the ISO downloads, as it is while it burns.</summary>
        private async void OnPageLoaded()
        {
            CommonVM.Instance.CurIsoStatus = IsoStatus.Downloading;
            MainWindowVM mainWindow = Application.Current.MainWindow.DataContext as MainWindowVM;
            mainWindow?.SetLeftButtonsDisabled(true, 1);
            PageToken next = PageToken.RepairBurnPage;
            try
            {
                PEDownloadConfig config = await Task.Run(() => PEDownloader.LoadConfig(AppConfigHelper.Instance.PEDownloadConfigUrl));
                CommonVM.Instance.CurIsoFileSize = config.size;
                string iso = PEDownloader.IsoPath(config, Path.Combine(CommonVM.Instance.CurHardDiskLargestFreeSpace, "WBG_ISO_TSCN"));
                await PEDownloader.Download(config, iso, new Progress<int>(p => Progress = p));
                PEDownloader.IsoFile = iso;
                CommonVM.Instance.CurIsoStatus = IsoStatus.Downloaded;
            }
            catch (Exception ex)
            {
                ld.Error(ex, "Download of the rescue ISO failed.");
                CommonVM.Instance.CurIsoStatus = IsoStatus.Failed;
                CommonVM.Instance.CurFailReason = FailReasons.DownloadFailed;
                next = PageToken.RepairDownloadFailPage;
            }
            mainWindow?.SetLeftButtonsDisabled(false, 1);
            Navigate.NavigateTo(next);
        }
    }
}
