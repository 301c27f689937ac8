/*
 * Builds the environment summary for the feedback window and maps the app's language codes to .NET
 * cultures. ShowFeedBack gathers four things: the OS caption from WMI, the version from
 * iTunesHelper, the OS bitness, and the active device's type and version. It joins them into one
 * string and opens the feedback window with the current culture and product id, owned by the main
 * window. DiscountsHelper also calls GetCultureInfoFromLanguage and compares the Name it returns
 * to decide whether a discount dialog may open.
 */
using AppService.Helper;
using CommonRegister.Helpers;
using Microsoft.Win32;
using Newtonsoft.Json;
using PasswordAnalysis.Helpers;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Views.Dialogs;
using System;
using System.Linq;
using System.Management;
using System.Text;
using System.Web;
using System.Windows;
using TS.UI;
using TS.UI.Presentations;

namespace PasswordAnalysis.Services
{
    class DialogHelper
    {
        public static void ShowFeedBack()
        {
            #region os
            string osInfo;
            // The WMI query returns the OS caption, and only the first result is used.
            using (var searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
            using (var results = searcher.Get())
                osInfo = results
                   .Cast<ManagementObject>()
                   .Select(x => x.GetPropertyValue("Caption"))
                   .FirstOrDefault()
                   .ToString();
            #endregion os

            #region Version
            string iTunesVersion = iTunesHelper.GetiTunesVersion().ToString();
            #endregion Version

            #region 64 or 32
            string bit;
            if (Environment.Is64BitOperatingSystem)
                bit = "x64";
            else
                bit = "x86";
            #endregion 64 or 32

            #region Device
            string deviceInfo = "";
            DeviceService.DeviceContext device = PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice();
            // When there is no active device, or its ProductType is null, the literal text "null"
            // is sent in place of a device description.
            if (device != null && device.Content.ProductType != null)
                deviceInfo = ProductTypeToDeviceType.Convert(device.Content.ProductType) + "_" + device.Content.ProductVersion;
            else
                deviceInfo = "null";
            #endregion Device

            // osInfo and bit are joined with no separator, which gives a shape like
            // <caption>x64_<version>_<device>.
            string versionOS = osInfo + bit + "_" + iTunesVersion + "_" + deviceInfo;
            FeedBackHelper.ShowFeedBackWin(GetCultureInfoFromLanguage(), TSCommon.Common.GA.Instance().GetPID(),
                versionOS, Application.Current.MainWindow);
        }

        public static System.Globalization.CultureInfo GetCultureInfoFromLanguage(string language = "")
        {
            // Only the empty string selects the default language. A null argument skips this step
            // and falls through the switch to en-US.
            if (language == "")
            {
                language = MultiLanguage.GetInstance().DefaultLanguage.Name;
            }

            // Keys are the app's own short codes, not culture names. For example, "se" maps to
            // sv-SE and "cz" to cs-CZ, and any unlisted code such as "it" gets en-US.
            switch (language)
            {
                case "zhtw":
                    return new System.Globalization.CultureInfo("zh-TW");
                case "zhcn":
                    return new System.Globalization.CultureInfo("zh-CN");
                case "pt":
                    return new System.Globalization.CultureInfo("pt-PT");
                case "ru":
                    return new System.Globalization.CultureInfo("ru-RU");
                case "ja":
                    return new System.Globalization.CultureInfo("ja-JP");
                case "fr":
                    return new System.Globalization.CultureInfo("fr-FR");
                case "es":
                    return new System.Globalization.CultureInfo("es-ES");
                case "de":
                    return new System.Globalization.CultureInfo("de-DE");
                case "ar":
                    return new System.Globalization.CultureInfo("ar-AE");
                case "tr":
                    return new System.Globalization.CultureInfo("tr-TR");
                case "se":
                    return new System.Globalization.CultureInfo("sv-SE");
                case "cz":
                    return new System.Globalization.CultureInfo("cs-CZ");
                default:
                    return new System.Globalization.CultureInfo("en-US");
            }
        }
    }
}
