/*
 * Decides when the registration-limit dialog appears, based on a JSON configuration. InitDown
 * downloads the configuration in the background to a .tmp file, moves it over wbg_trial.json next
 * to the executable, and calls UpdateConfig, which fills GetRegisterDialogInfo. Without a network,
 * InitDown falls back to an existing local file. ShowLimit reads GetRegisterDialogInfo, so until
 * that load finishes, it returns false and shows nothing. The class is used through the eagerly
 * created Instance.
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using TS.Common.Helper;
using WindowsBootGenius.Dialogs;
using WindowsBootGenius.Models;
using WindowsBootGenius.ViewModels;
using WindowsBootGeniusShared.Helper.GA;

namespace WindowsBootGenius.Manager
{
    public partial class RegisterLimitTimingMgr
    {
        private readonly string _defaultJson = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wbg_trial.json");
        /// <summary>
        /// The URL comes from the TrialConfigUrl app setting, with a built-in fallback.
        /// </summary>
        private readonly string _jsonURL = WindowsBootGeniusShared.Helper.AppConfigHelper.Instance.GetAppSettingValue("TrialConfigUrl", @"https://download.vendor.example/downloads/wbg_trial.json");
        public GetRegisterLimitConfig GetRegisterConfig = new GetRegisterLimitConfig();
        public GetRegisterDialogInfos GetRegisterDialogInfo { get; private set; } = null;

        // false指json已成功拉取，true指json拉取失败，此时需要载入本地配置
        public bool _isFailGetJsonFlag { get; private set; } = false;

        private static readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        private static RegisterLimitTimingMgr _instance = new RegisterLimitTimingMgr();

        public static RegisterLimitTimingMgr Instance => _instance;

        /// <summary>
        /// Returns at once. The first task writes success, and the continuation reads it; the
        /// continuation runs only after that task has finished.
        /// </summary>
        public void InitDown()
        {
            bool success = false;
            Task.Factory.StartNew(() =>
            {
                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    _logger.Info("InitDown Network Null--");
                    // When offline, an existing local file from an earlier run is used as it is.
                    success = File.Exists(_defaultJson);
                    return;
                }

                // Downloading to a side file leaves the current wbg_trial.json untouched when the
                // download fails.
                var localTmp = _defaultJson + ".tmp";

                success = DowmloadHelper.HttpDownload(_jsonURL, localTmp);
                if (success)
                {
                    try
                    {
                        _logger.Info("HttpDownload localTmp:" + localTmp + " success");
                        DiskHelper.DeleteFile(_defaultJson);
                        File.Move(localTmp, _defaultJson);
                    }
                    catch
                    {

                    }
                    finally
                    {
                        // Whatever the delete or move did, success ends up meaning that
                        // wbg_trial.json now exists.
                        success = File.Exists(_defaultJson);
                    }
                }
            }).ContinueWith((Task p) =>
            {
                if (success)
                {
                    UpdateConfig(_defaultJson);
                    // A file that loaded but left GetRegisterDialogInfo null still counts as a
                    // failed fetch.
                    _isFailGetJsonFlag = GetRegisterDialogInfo == null;
                }
                else
                {
                    _isFailGetJsonFlag = true;
                }
            });
        }

        private void CompleteJson()
        {
            string temp = File.ReadAllText("file1.json");
        }


        /// <summary>
        /// Returns true only when a dialog was shown and the user closed it with anything other
        /// than FreeTrial; every path that shows nothing returns false.
        /// </summary>
        public bool ShowLimit(PopupTimingFlag timingFlag, string gaKey, WindowsBootGeniusShared.Helper.GA.GACategory gACategory, WindowsBootGeniusShared.Helper.GA.GAction gAction)
        {
            _logger.Info($"ShowLimit Type:{timingFlag}");

            var mainPids = TSCommon.__nca5b25da1ca0d18ff8ad9751.Instance().GetMainPID();

            if (Instance.GetRegisterDialogInfo == null)
            {
                return false;
            }

            // Uses the first configuration whose mainpid equals the main PID returned above; if
            // none matches, nothing is shown.
            var b = Instance.GetRegisterDialogInfo?.configurations?.FirstOrDefault(o => o.mainpid == mainPids);

            if (b != null)
            {
                _logger.Info($"MainInfos:{b}");

                // Compares against the enum member's name as text, so popup_timing must spell that
                // name exactly.
                if (b.popup_timing == timingFlag.ToString())
                {
                    // With allow_multiple_popups, the dialog appears on every matching call.
                    if (b.allow_multiple_popups)
                    {
                        //发送GA统计
                        WindowsBootGeniusShared.Helper.GA.GA.SendGAReport(gACategory, gAction, "", true);

                        var registerLimit = new RegisterLimitDialog();
                        registerLimit.Owner = Application.Current.MainWindow;
                        registerLimit.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        registerLimit.SetFrom(gaKey);
                        registerLimit.ShowDialog();

                        if (registerLimit.ReturnModel != WindowsBootGeniusShared.Models.RegisterDlgReturnModel.FreeTrial)
                            return true;

                        return false;
                    }
                    else if (!b.allow_multiple_popups && !Instance.GetRegisterConfig.IsOpenOnce)
                    {
                        //发送GA统计
                        WindowsBootGeniusShared.Helper.GA.GA.SendGAReport(gACategory, gAction, "", true);

                        var registerLimit = new RegisterLimitDialog();
                        registerLimit.Owner = Application.Current.MainWindow;
                        registerLimit.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        registerLimit.SetFrom(gaKey);
                        registerLimit.ShowDialog();
                        Instance.GetRegisterConfig.IsOpenOnce = true;

                        if (registerLimit.ReturnModel != WindowsBootGeniusShared.Models.RegisterDlgReturnModel.FreeTrial)
                            return true;

                        return false;
                    }
                }
            }
            return false;
        }
    }
}
