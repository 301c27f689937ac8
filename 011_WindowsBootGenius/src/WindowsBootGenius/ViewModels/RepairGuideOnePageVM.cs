/*
 * View model for the first repair guide page. It exposes commands whose handlers each send a GA
 * report in the RepairFirst category before acting. The video and BIOS-password links open
 * knowledge-base articles through TSCommonApplication. Contact Us opens a feedback window with a
 * summary of the machine and the selected boot device. On load it calls the main window's view
 * model with (false, 2) and brings this process to the foreground.
 */
using CommonRegister.Helpers;
using System.Diagnostics;
using TS.MvvmLight.Command;
using TSCommon;
using WindowsBootGenius;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;
using WindowsBootGeniusShared.Models;
using Application = System.Windows.Application;

namespace WindowsBootGenius.ViewModels
{
    public class RepairGuideOnePageVM : VMBase
    {
        /// <summary>
        /// Each read of these properties builds a new DelegateCommand around the handler; none is
        /// cached.
        /// </summary>
        public DelegateCommand ExecutePageLoaded
        {
            get
            {
                return new DelegateCommand((this.OnPageLoaded));
            }
        }

        public DelegateCommand ExecuteLinkForgetBiosGuide
        {
            get
            {
                return new DelegateCommand((this.OnLinkForgetBiosGuide));
            }
        }

        public DelegateCommand ExecuteLinkWatchTheVideo
        {
            get
            {
                return new DelegateCommand((this.OnLinkWatchTheVideo));
            }
        }

        public DelegateCommand ExecuteLinkContactUs
        {
            get
            {
                return new DelegateCommand((this.OnLinkContactUs));
            }
        }

        private void OnLinkWatchTheVideo()
        {
            GA.SendGAReport(GACategory.RepairFirst, GAction.WatchVideo, "", true);
            // The second JumpLink argument picks which article in the TisKBArticleDetail link type
            // opens.
            TSCommonApplication.Instance().JumpLink(ProductLinkType.TisKBArticleDetail, "WatchVideo");
        }

        private void OnLinkContactUs()
        {
            GA.SendGAReport(GACategory.RepairFirst, GAction.ContactUs, "", true);
            int pid = TSCommonApplication.Instance().GetPID();
            // extData is a slash-joined summary: board model, OS version, device type, total size,
            // and read/write flag.
            string extData = "";
            try
            {
                string baseBoardModel = CommonHelper.Instance.GetBaseBoardInfo();
                string osVersion = System.Environment.OSVersion.VersionString + (System.Environment.Is64BitOperatingSystem ? "_64-bit" : "_32-bit");
                // Any device type other than Device_USB is reported as "CD-DVD".
                string deviceType = CommonVM.Instance.CurSelDevice == null ? "Null" : CommonVM.Instance.CurSelDevice.deviceType == BootableDevice.Device_USB ? "USB" : "CD-DVD";
                // USB sizes are divided by 1024 three times and others by 1000. For example, a
                // 16106127360-byte USB device gives "15.00". With no device the unit is unused
                // because the size prints "Null".
                double sizeUnit = (CommonVM.Instance.CurSelDevice == null ? 1024 : CommonVM.Instance.CurSelDevice.deviceType == BootableDevice.Device_USB ? 1024 : 1000);
                string totalSpace = CommonVM.Instance.CurSelDevice == null ? "Null" : (CommonVM.Instance.CurSelDevice.totalSpace / sizeUnit / sizeUnit / sizeUnit).ToString("#0.00");
                string rwType = CommonVM.Instance.CurSelDevice == null ? "Null" : CommonVM.Instance.CurSelDevice.writable ? "RW" : "R";
                extData = string.Format("{0}/{1}/{2}/{3}/{4}", baseBoardModel, osVersion, deviceType, totalSpace, rwType); ;
            }
            catch
            {
                // If any lookup throws, all details are dropped so the feedback window still opens
                // with an empty string.
                extData = "";
            }

            FeedBackHelper.ShowFeedBackWin(LanguageHelper.Instance.CurrentCulture, pid, extData, Application.Current.MainWindow);
        }

        private void OnLinkForgetBiosGuide()
        {
            GA.SendGAReport(GACategory.RepairFirst, GAction.ForgetPasswordGuide, "", true);
            TSCommonApplication.Instance().JumpLink(ProductLinkType.TisKBArticleDetail, "ForgetBiosGiude");
        }

        public RepairGuideOnePageVM()
        {
        }

        private void OnPageLoaded()
        {
            // If the main window's DataContext is not a MainWindowVM, the button update is skipped
            // but the window is still raised.
            MainWindowVM vm = Application.Current.MainWindow.DataContext as MainWindowVM;
            if (vm != null)
            {
                vm.SetLeftButtonsDisabled(false, 2);
            }
            Win32Helper.SetForegroundWindow(Process.GetCurrentProcess());
        }
    }
}
