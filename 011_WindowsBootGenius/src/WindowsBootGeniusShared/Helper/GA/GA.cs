// Analytics stand-in (GA is not rebuilt): each event is written to the log, not sent.
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace WindowsBootGeniusShared.Helper.GA
{
    /// <summary>
    /// Analytics events. The analytics service is not part of this build: each event is written to the log.
    /// </summary>
    public static class GA
    {
        private static readonly ILogger _logger = LogManager.GetLogger("GA");

        public static void SendGAReport(GACategory category, GAction action)
        {
            SendGAReport(category, action, string.Empty, false);
        }

        public static void SendGAReport(GACategory category, GAction action, string label)
        {
            SendGAReport(category, action, label, false);
        }

        /// <summary>isNow asks for the event to go out at once instead of with the next batch.</summary>
        public static void SendGAReport(GACategory category, GAction action, string label, bool isNow)
        {
            _logger.Info("GA {0}/{1}/{2}{3}", category, action, label, isNow ? " (now)" : string.Empty);
        }

        public static void SendGAMultiReport(GACategory category, GAction action, Dictionary<string, string> labels)
        {
            SendGAReport(category, action, string.Join(",", (labels ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value)), false);
        }

        /// <summary>Records a close of the program that is not a crash, e.g. a restart by the updater.</summary>
        public static void DtCrashRate_Close(string reason)
        {
            _logger.Info("GA close: {0}", reason);
        }
    }

    public enum GACategory
    {
        BootMaker,
        Burn,
        GA_CATEGORY_USER_BREAK_BURN_GUIDE,
        GA_EVENT_CATEGORY_4MainDlg,
        GA_EVENT_CATEGORY_4Shopcart,
        GA_WindowsBootGenius_thank_congrats,
        Instruction,
        Menu,
        ModetoCD,
        RegisterWindow,
        RenewBuy,
        Repair,
        RepairFirst,
        Setting,
        Subview_MainPage,
        Subview_WP,
        Update,
    }

    public enum GAction
    {
        Action_ViewCourse,
        BuyButton,
        ClickPopup,
        ClosePopup,
        ContactUs,
        ForgetPasswordGuide,
        FromShopCartiCon,
        FromWindowsRepair,
        GA_ACTION_BOOT_NOW_BURN_GUIDE_PAGE_1_STAY_TIME,
        GA_ACTION_BOOT_NOW_BURN_GUIDE_PAGE_2_STAY_TIME,
        GA_ACTION_BOOT_NOW_BURN_GUIDE_PAGE_3_STAY_TIME,
        GA_thank_congrats_show,
        InstructionPopUpShow,
        Loader_CloseBurning,
        Menu_Buy,
        Menu_Register,
        OpenBuyPage,
        OpenRegisterPage,
        PreparationPageShow,
        RepairBtnClickSelectSystem,
        RepairBtnClickUSBDevice,
        RepairBtnClickViewCourse,
        RepairDeviceChange,
        RepairEraseDataPopupView,
        RepairMediaTypeSelection,
        RepairPageView,
        RepairPageViewWithOpticaldrives,
        RepairPopupNoButton,
        RepairPopupOKButton,
        RepairPopupView,
        RepairRestrictionsOpen,
        SMP_ClickBuyBtn,
        SMP_Instruction,
        SettingBtnClickViewCourse,
        ShowPopup,
        StartRepairClick,
        UpdateRepairBurnConfirmation,
        UpdateRepairMediaDestinationChoice,
        UpdateRepairMediaInformation,
        WatchVideo,
        WriteLicense,
        _numDot_20LinkWatch,
        _numDot_21BuyPop_up,
        _numDot_21LinkSupport,
        _numDot_23Complete,
        speed,
    }
}
