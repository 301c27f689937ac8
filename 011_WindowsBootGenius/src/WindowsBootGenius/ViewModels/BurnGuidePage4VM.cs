/*
 * Backs the last burn-guide page. It records when the page loads so that unloading can report the
 * whole seconds spent there, and it handles two links that each send an analytics report first:
 * one opens a video link and the other opens a feedback window. The feedback window gets a
 * slash-separated summary of the board, the OS and the selected device, read from the shared
 * CommonVM instance. If building that summary throws, an empty string is sent instead.
 */
using CommonRegister.Helpers;
using log4net;
using System;
using System.Windows;
using TS.MvvmLight.Command;
using TSCommon;
using TS.MvvmLight.Messaging;
using WindowsBootGeniusShared.Helper.GA;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    public class BurnGuidePage4VM : BurnGuidePageBase
    {
        /// <summary>
        /// Reset on every page load; the unload handler subtracts it from the current time.
        /// </summary>
        private DateTime _dtStart;

        /// <summary>
        /// Each read of these properties builds a new command object.
        /// </summary>
        public DelegateCommand ExecutePageLoaded
        {
            get { return new DelegateCommand(OnPageLoaded); }
        }

        public DelegateCommand ExecuteLinkWatchTheVideo
        {
            get { return new DelegateCommand(OnLinkWatchTheVideo); }
        }

        public DelegateCommand ExecuteLinkContactUs
        {
            get { return new DelegateCommand(OnLinkContactUs); }
        }

        public DelegateCommand ExecutePageUnLoaded
        {
            get { return new DelegateCommand(OnPageUnLoaded); }
        }

        private void OnPageLoaded()
        {
            _dtStart = DateTime.Now;
        }

        private void OnPageUnLoaded()
        {
            var ts = DateTime.Now - _dtStart;
            // The cast truncates, so a stay of 95.8 seconds is reported as "95".
            int num = (int)ts.TotalSeconds;
            GA.SendGAReport(GACategory.Burn, GAction._numDot_23Complete, num.ToString(), true);
        }

        private void OnLinkWatchTheVideo()
        {
            GA.SendGAReport(GACategory.Burn, GAction._numDot_20LinkWatch, "", true);
            TSCommon.ProductConfig.Instance().JumpLink(ProductLinkType.WatchVideo, "WatchVideo");
        }

        private void OnLinkContactUs()
        {
            GA.SendGAReport(GACategory.Burn, GAction._numDot_21LinkSupport, "", true);
            int pid = TSCommon.ProductConfig.Instance().GetPID();
            string commentSuffix = "";
            try
            {
                string baseBoardInfo = CommonHelper.Instance.GetBaseBoardInfo();
                string osInfo = Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? "_64-bit" : "_32-bit");
                // Any device type other than USB is labelled CD-DVD.
                string devTypeInfo = CommonVM.Instance.CurSelDevice == null ? "Null" : CommonVM.Instance.CurSelDevice.deviceType == BootableDevice.Device_USB ? "USB" : "CD-DVD";
                // USB capacity is divided by 1024 at each step and discs by 1000. When no device
                // is selected, the divisor is never used because the capacity becomes "Null".
                double divisorInGB = CommonVM.Instance.CurSelDevice == null ? 1024.0f : CommonVM.Instance.CurSelDevice.deviceType == BootableDevice.Device_USB ? 1024.0f : 1000.0f;
                // For example, a USB device with totalSpace 16,000,000,000 gives 16e9 / 1024³ ≈
                // 14.901, which "#0.00" formats as "14.90".
                string capacityInfo = CommonVM.Instance.CurSelDevice == null ? "Null" : (CommonVM.Instance.CurSelDevice.totalSpace / divisorInGB / divisorInGB / divisorInGB).ToString("#0.00");
                string permissionInfo = CommonVM.Instance.CurSelDevice == null ? "Null" : CommonVM.Instance.CurSelDevice.writable ? "RW" : "R";
                // The result has the form "board/os_64-bit/USB/14.90/RW".
                commentSuffix = string.Format("{0}/{1}/{2}/{3}/{4}", baseBoardInfo, osInfo, devTypeInfo, capacityInfo, permissionInfo);
            }
            catch
            {
                // A failure at any step discards all parts gathered so far, so the feedback window
                // still opens.
                commentSuffix = "";
            }
            FeedBackHelper.ShowFeedBackWin(LanguageHelper.Instance.CurrentCulture, pid, commentSuffix, Application.Current.MainWindow);
        }
    }
}
