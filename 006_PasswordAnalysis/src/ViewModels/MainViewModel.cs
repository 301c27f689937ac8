/*
 * Holds the main window's flag for showing the discount icon. The constructor sets the initial
 * value, subscribes to discount changes, starts an asynchronous discount lookup for the main
 * product ID, and subscribes to language changes. Whenever the UI culture is ru-RU, every path
 * hides the icon. The lifecycle overrides only call their base methods.
 */
using AppService;
using PasswordAnalysis.Services;
using TS.UI;
using TSCommon;

namespace PasswordAnalysis.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        private ITunesService _iTunesService;

        #region MainProperties
        private bool _showDiscountIcon;
        public bool ShowDiscountIcon
        {
            get
            {
                return _showDiscountIcon;
            }
            set
            {
                _showDiscountIcon = value;
                OnNotifyPropertyChanged("ShowDiscountIcon");
            }
        }

        #endregion

        public MainViewModel()
        {
            _iTunesService = PasswordAnalysisFactory.AppService.GetTunesService();
            // The initial value needs both the global discount flag and a UI culture other than
            // ru-RU.
            ShowDiscountIcon = DiscountsHelper.AllShowDiscount && DialogHelper.GetCultureInfoFromLanguage("").Name != "ru-RU";
            DiscountsHelper.ShowDiscountChangedEvent += DiscountsHelper_ShowDiscountChangedEvent;
            DiscountsHelper.GetDiscountInfoAsync(TecorderPCaller.Instance().GetMainPID());
            MultiLanguage.GetInstance().LanguageChangedEvent -= LanService_LanguageChangedEvent;
            MultiLanguage.GetInstance().LanguageChangedEvent += LanService_LanguageChangedEvent;
        }

        private void LanService_LanguageChangedEvent(object sender, LanguageChangedEventArgs args)
        {
            //俄罗斯下，不显示优惠管理。
            if (DialogHelper.GetCultureInfoFromLanguage("").Name == "ru-RU")
            {
                ShowDiscountIcon = false;
                return;
            }
            // Outside ru-RU, a language change takes its value from AllShowDiscountIcon, a
            // different member from the one the constructor reads.
            ShowDiscountIcon = DiscountsHelper.AllShowDiscountIcon;
        }

        public override void OnActive()
        {
            base.OnActive();
        }

        public override void OnViewLoad(ViewBase view)
        {
            base.OnViewLoad(view);
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();
        }

        /// <summary>
        /// e carries the new discount visibility. It is ignored under ru-RU, so the icon stays
        /// hidden there.
        /// </summary>
        private void DiscountsHelper_ShowDiscountChangedEvent(object sender, bool e)
        {
            if (DialogHelper.GetCultureInfoFromLanguage("").Name == "ru-RU")
            {
                return;
            }
            ShowDiscountIcon = e;
        }
    }
}
