/*
 * Fetches a discount offer from a configuration service, caches it together with a locally
 * downloaded image, and decides when a discount dialog or icon may be shown. State lives in static
 * fields: the cached DiscountsInfo, isClickBuy set when buy is clicked, isShowedDialog set after
 * the dialog closes, and a flag that limits the registration report to one send.
 * CommonRegisterHelper_ClickBuyEvent starts the fetch. AllShowDiscount can be true only before the
 * dialog has been shown and AllShowDiscountIcon only after, and they share their other conditions.
 * ShowDiscountChangedEvent passes the icon state to listeners after each change.
 */
using AppService;
using AppService.Helper;
using AppService.Helper.Network;
using Newtonsoft.Json;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Views.Dialogs;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using TS.UI.Presentations;

namespace PasswordAnalysis.Services
{
    /// <summary>
    /// Response envelope from the configuration service; GetDiscountInfoAsync uses only Body.
    /// </summary>
    public class DiscountsMessage
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("msg")]
        public string Msg { get; set; }
        [JsonProperty("body")]
        public DiscountsInfo Body { get; set; }
    }
    /// <summary>
    /// Image first holds the image URL from the response and is then overwritten with the local
    /// temp file path. The show checks test that path with File.Exists.
    /// </summary>
    public class DiscountsInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("pid")]
        public string Pid { get; set; }

        [JsonProperty("discount")]
        public string Discount { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("image")]
        public string Image { get; set; }
        [JsonProperty("status")]
        public int Status { get; set; }
    }
    public class DiscountsHelper
    {
        private static readonly string debugurl = "http://api-test.example/api/v1/activity/config/{0}";
        /// <summary>
        /// {0} is the product id passed to GetDiscountInfoAsync. The appSettings key
        /// DiscountConfigUrl names the server.
        /// </summary>
        private static readonly string releaseurl = System.Configuration.ConfigurationManager.AppSettings["DiscountConfigUrl"] ?? "https://api.example/api/v1/activity/config/{0}";
        /// <summary>
        /// Taken from PasswordAnalysisFactory when this type initializes. The ?. checks below treat
        /// a null service as not registered.
        /// </summary>
        private static AppService.AppService appSerivice = PasswordAnalysisFactory.AppService;
        private static DiscountsInfo currentDiscountInfo = null;
        private static bool isShowedDialog = false;
        /// <summary>
        /// Ensures the RegistrationSuc_DiscountPopup report is sent at most once per process.
        /// </summary>
        private static bool isRegistrationSuc_DiscountPopup = false;

        public static DiscountsInfo CurrentDiscountInfo
        {
            get { return DiscountsHelper.currentDiscountInfo; }
        }

        /// <summary>
        /// Handlers receive AllShowDiscountIcon as the bool. GetDiscountInfoAsync raises this event
        /// from inside Task.Run, so UI handlers must marshal to the dispatcher themselves.
        /// </summary>
        public static event EventHandler<bool> ShowDiscountChangedEvent;

        /// <summary>
        /// Sends the report only when isRegistered is true after the popup has been seen. It always re-raises
        /// the icon state, so the icon can hide after registration.
        /// </summary>
        public static void CommonRegisterHelper_RegisterStateChangedEvent(object sender, bool isRegistered)
        {
            if (isRegistered && isShowedDialog && !isRegistrationSuc_DiscountPopup)
            {
                isRegistrationSuc_DiscountPopup = true;
                GAManager.GetInstance().SendGAReport(GACategory.DiscountPopup, GAction.RegistrationSuc_DiscountPopup, CurrentDiscountInfo.Discount);
            }
            if (ShowDiscountChangedEvent != null)
            {
                ShowDiscountChangedEvent(null, AllShowDiscountIcon);
            }
        }


        public static void CommonRegisterHelper_ClickBuyEvent()
        {
            isClickBuy = true;
            // GetDiscountInfoAsync catches its own errors, so this continuation runs whether or
            // not the fetch succeeded. It raises the event again after the cache has been set.
            GetDiscountInfoAsync(TSCommon.Common.GA.Instance().GetMainPID()).ContinueWith(b =>
           {
               if (ShowDiscountChangedEvent != null)
               {
                   ShowDiscountChangedEvent(null, AllShowDiscountIcon);
               }
           });
        }

        public static bool AllShowDiscount
        {
            get
            {
                LoggerService.WriteLog(GetStateString());
                // Every condition must hold: not registered (a missing register service counts as
                // not registered), an offer cached, buy clicked, dialog not yet shown, and the
                // downloaded image still on disk. Each read also writes a state line to the log.
                return appSerivice?.GetRegisterService()?.IsRegisted() != true
                   && currentDiscountInfo != null
                   && isClickBuy && !isShowedDialog
                   && File.Exists(currentDiscountInfo.Image)
                    ;
            }
        }
        public static bool AllShowDiscountIcon
        {
            get
            {
                LoggerService.WriteLog(GetStateString());
                // Same as AllShowDiscount except that it requires the dialog to have been shown
                // already, so the two are never true at the same time.
                return appSerivice?.GetRegisterService()?.IsRegisted() != true
                   && currentDiscountInfo != null
                   && isClickBuy && isShowedDialog
                   && File.Exists(currentDiscountInfo.Image)
                   ;
            }
        }
        private static string GetStateString()
        {
            StringBuilder msg = new StringBuilder();
            msg.Append("DiscountModuleState =");
            // Convert.ToBoolean of a null bool? returns false, so a missing register service logs
            // IsRegisted:False.
            msg.Append(string.Format("IsRegisted:{0}    ", Convert.ToBoolean(appSerivice?.GetRegisterService()?.IsRegisted())));
            string iscurrentDiscountInfo = (currentDiscountInfo == null) ? "NULL" : "NOTNULL ";
            msg.Append("currentDiscountInfo:" + iscurrentDiscountInfo + "    ");
            msg.Append(string.Format("isClickBuy:{0} ", isClickBuy));
            msg.Append(string.Format("isShowedDialog:{0} ", isShowedDialog));
            if (currentDiscountInfo != null)
            {
                var exist = File.Exists(currentDiscountInfo.Image) ? "Exist" : "Not Found.   ";
                msg.Append(currentDiscountInfo.Image + ":" + exist);
            }

            return msg.ToString();
        }

        /// <summary>
        /// Public and writable from outside. In this file it is set only by
        /// CommonRegisterHelper_ClickBuyEvent and never reset.
        /// </summary>
        public static bool isClickBuy = false;

        /// <summary>
        /// Runs on the thread pool. It returns null without a request when the version name is
        /// GALTAVIA_NET (compared case-insensitively), and null on any exception. The request always
        /// uses the release address.
        /// </summary>
        public static Task<DiscountsInfo> GetDiscountInfoAsync(int pid)
        {
            return Task.Run(() =>
            {
                try
                {
                    var versionName = PasswordAnalysisFactory.AppService.AppConfig.VersionName;
                    if (0 == string.Compare(versionName, "GALTAVIA_NET", true))
                    {
                        return null;
                    }
                    LoggerService.WriteLog("Start get discount info...");
                    // Returns the cached offer without a request. Only success sets the cache, so
                    // a failed fetch is tried again on the next call.
                    if (currentDiscountInfo != null)
                    {
                        return currentDiscountInfo;
                    }
                    using (StreamReader reader = new StreamReader(HttpHelper.HttpGetStream(string.Format(releaseurl, pid), string.Empty)))
                    {
                        var response = JsonHelper<DiscountsMessage>.JsonToObject(reader);
                        if (response.Body != null && !string.IsNullOrEmpty(response.Body.Image))
                        {
                            // The image goes to a new temp file named by a random GUID plus the
                            // URL's extension, so a URL ending in .png becomes <temp
                            // folder>\<guid>.png.
                            var picPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + Path.GetExtension(response.Body.Image));
                            LoggerService.WriteLog("Download discount image to " + picPath);
                            using (WebClient web = new WebClient())
                                web.DownloadFile(response.Body.Image, picPath);
                            response.Body.Image = picPath;
                        }
                        if (ShowDiscountChangedEvent != null)
                        {
                            ShowDiscountChangedEvent(null, AllShowDiscountIcon);
                        }
                        return currentDiscountInfo = response.Body;
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.WriteLog(ex.Message, ex);
                    return null;
                }
                finally
                {
                    // Success is judged from the cache, so a call that returned an earlier cached
                    // offer also logs Succeed.
                    var succeed = currentDiscountInfo == null ? "Failed" : "Succeed.";
                    LoggerService.WriteLog("Get discount " + succeed);
                }
            });

        }

        /// <summary>
        /// Expression-bodied, so each read creates a new RelayCommand. The command passes the icon
        /// state and the LastPage_UnLockBookmark location.
        /// </summary>
        public static RelayCommand ShowDiscountDialogCommand => new RelayCommand(s =>
                {
                    ShowDiscountDialog(AllShowDiscountIcon, (int)GALabel.LastPage_UnLockBookmark);
                });


        public static bool ShowDiscountDialog(bool allShowDiscount, int location)
        {
            LoggerService.WriteLog("Open discount dialog.");
            // With the ru-RU culture no dialog opens: status 0 is reported and true is returned.
            if (DialogHelper.GetCultureInfoFromLanguage().Name == "ru-RU")
            {
                GAManager.GetInstance().SendGAReport(GACategory.DiscountPopup, GAction.DiscountStatus, "0");
                return true;
            }
            // Only the WelcomePage_Buy location reports whether an offer is cached, as 1 or 0.
            if (location == (int)GALabel.WelcomePage_Buy)
            {
                GAManager.GetInstance().SendGAReport(GACategory.DiscountPopup, GAction.DiscountStatus, (currentDiscountInfo == null ? 0 : 1).ToString());
            }

            if (allShowDiscount)
            {
                var action = location == (int)GALabel.WelcomePage_Buy ? GAction.DiscountClick_WelcomePage : GAction.DiscountClick_LastPage;
                GAManager.GetInstance().SendGAReport(GACategory.DiscountPopup, action, "");
                LoggerService.WriteLog("Open discount succeed.");
                var discountDialog = new PreferentialDialog()
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = currentDiscountInfo,
                };
                // Returns true only when the modal dialog closes with DialogResult true.
                // isShowedDialog is set after it closes, whatever the result.
                bool b = discountDialog.ShowDialog() == true;
                isShowedDialog = true;
                if (ShowDiscountChangedEvent != null)
                {
                    ShowDiscountChangedEvent(null, AllShowDiscountIcon);
                }
                return b;
            }
            else
            {
                LoggerService.WriteLog("Open discount failed.");
                // When showing is not allowed the method still returns true, the same value as the
                // ru-RU skip.
                return true;
            }
        }


    }
}
