// Stand-in for the outside product service of TSCommon (UpdaterHelper, TSCommonApplication, ProductConfig,
// ProductLinkMgr, CenterClient, Core and the obfuscated main-pid holder are its names for one thing): the
// product id comes from the host's appSettings key "PID", a link is the appSettings key "ProductLinkBase"
// followed by the link type and its source, and JumpLink opens it in the browser.
using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;

namespace TSCommon
{
    public enum ProductLinkType
    {
        Support,
        BuyWithCode,
        OnlineHelp,
        CustomerCenter,
        ProblemTroubleshooting,
        RegisterQuery,
        ThanksRegister,
        RegisterSuccessNaviWeb,
        TisKBArticleDetail,
        FORGET_BIOS_GUIDE,
        Product,
        WatchVideo,
        Homepage,
        NXZBuy,
        RegBuyLink,
        NxzTech,
        Tech,
        TechWeb,
        Buy,
        NXZ,
        Other,
        Ios_Register,
        DataCable,
        AndroidUnlock,
        LinkTS,
        ManualUrl,
        None,
        PhotoGuide,
        MyProduct,
        OrderProblem,
        PasswordAnalysisHtmGuide,
        PasswordAnalysisOpeningRating,
        PasswordAnalysisOpeningOne,
    }

    public class ProductLinks
    {
        /// <summary>Raised by the updater before it restarts the program; no updater runs here.</summary>
        public event EventHandler UpdaterInstallWillRelanchHandler;

        public int GetPID()
        {
            int pid;
            return int.TryParse(ConfigurationManager.AppSettings["PID"], out pid) ? pid : 0;
        }

        public int GetMainPID()
        {
            return GetPID();
        }

        public string GetLinkAddress(ProductLinkType type, string source)
        {
            string home = ConfigurationManager.AppSettings["ProductLinkBase"] ?? "https://www.example.com/";
            return string.Format("{0}{1}?pid={2}&from={3}", home, type, GetPID(), Uri.EscapeDataString(source ?? string.Empty));
        }

        public string GetHomeAddressForAboutShow()
        {
            return GetLinkAddress(ProductLinkType.Homepage, "About");
        }

        public void JumpLink(ProductLinkType type, string source)
        {
            Process.Start(new ProcessStartInfo(GetLinkAddress(type, source)) { UseShellExecute = true });
        }

        public void JumpLink(ProductLinkType type)
        {
            JumpLink(type, string.Empty);
        }
    }

    public class UpdaterHelper : ProductLinks
    {
        private static readonly UpdaterHelper _instance = new UpdaterHelper();
        public static UpdaterHelper Instance() { return _instance; }
    }

    public class TSCommonApplication : ProductLinks
    {
        private static readonly TSCommonApplication _instance = new TSCommonApplication();
        public static TSCommonApplication Instance() { return _instance; }
    }

    public class ProductConfig : ProductLinks
    {
        private static readonly ProductConfig _instance = new ProductConfig();
        public static ProductConfig Instance() { return _instance; }
    }

    public class ProductLinkMgr : ProductLinks
    {
        private static readonly ProductLinkMgr _instance = new ProductLinkMgr();
        public static ProductLinkMgr Instance() { return _instance; }
    }

    public class CenterClient : ProductLinks
    {
        private static readonly CenterClient _instance = new CenterClient();
        public static CenterClient Instance() { return _instance; }
    }

    public class Core : ProductLinks
    {
        private static readonly Core _instance = new Core();
        public static Core Instance() { return _instance; }
    }

    public class __nca5b25da1ca0d18ff8ad9751 : ProductLinks
    {
        private static readonly __nca5b25da1ca0d18ff8ad9751 _instance = new __nca5b25da1ca0d18ff8ad9751();
        public static __nca5b25da1ca0d18ff8ad9751 Instance() { return _instance; }
    }

    /// <summary>Tells the vendor controls the UI culture.</summary>
    public class TSFactory
    {
        private static readonly TSFactory _instance = new TSFactory();
        public static TSFactory Instance() { return _instance; }

        public CultureInfo Culture { get; private set; } = CultureInfo.CurrentUICulture;

        public void ChangedLanguage(CultureInfo culture)
        {
            Culture = culture;
        }
    }
}
