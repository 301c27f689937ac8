/*
 * Main window of the application. At construction it wires the shared app service, view manager
 * and connection manager. On load it hooks the header buttons and template menu items, builds the
 * language menu from XAML resource files, starts a background registration check, an automatic
 * update check and an iTunes environment check, and sends analytics reports. Registration results
 * come back through CheckRegisterEvent and UnregisterEvent into UpdateUISubControl, which toggles
 * the buy, register and unregister controls; failed checks clear the registration and offer buying
 * or contacting support. Every page change, whether from the left radio buttons or from
 * NavigationMessage messages, goes through PART_Frame, and its navigations size the left menu. The
 * chosen language is kept in the installer's uninstall registry entry and read back on the next
 * load.
 */
using AppService;
using AppService.Helper;
using AppService.Helper.Network;
using CommonRegister.Helpers;
using CommonRegister.ViewModels;
using DllWrapper;
using DllWrapper.Register;
using Messenger;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Helpers;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.Properties;
using PasswordAnalysis.Services;
using PasswordAnalysis.ViewModels;
using PasswordAnalysis.Views;
using PasswordAnalysis.Views.Dialogs;
using PasswordAnalysis.Views.Menu;
using RegisterAndLog.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using TS.Common;
using TS.UI;
using TS.UI.Controls;
using TS.UI.Navigations;
using TS.UI.Presentations;
using TSCommon;
using UpdateCom.Helpers;
using UpdaterHelper = UpdateCom.Helpers.UpdaterHelper;

namespace PasswordAnalysis
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : TS.UI.Controls.ModernWindow
    {
        /// <summary>
        /// Header button found by name in the visual tree during ModernWindow_Loaded. It is null
        /// until then, and UpdateUISubControl uses it without its own null check.
        /// </summary>
        private Button btn_MenuBuy;

        /// <summary>
        /// Header register button, found the same way as btn_MenuBuy and hidden once the copy is
        /// registered.
        /// </summary>
        private Button btn_MenuRegister;

        /// <summary>
        /// Shared application service from PasswordAnalysisFactory. It supplies the other services
        /// and AppConfig, and it is disposed in OnClosed.
        /// </summary>
        private AppService.AppService appservice;

        /// <summary>
        /// Registration service taken from appservice in the constructor. The methods that use it
        /// directly check it for null first.
        /// </summary>
        private IRegisterService registerobj;

        private ITunesService _tunesService;

        /// <summary>
        /// Used to show the iTunes view and to record the current module. Rb_ChangeView fetches it
        /// again if it is null.
        /// </summary>
        private ViewManager _viewManager;

        /// <summary>
        /// Starts connecting in the constructor; no other method here uses it.
        /// </summary>
        private ConnectionManager _connectionManager;

        /// <summary>
        /// Menu items are taken from the window template by part name in ModernWindow_Loaded. Any
        /// part the template lacks stays null and gets no Click handler.
        /// </summary>
        private MenuItem btnMenuBuyNow;

        private MenuItem btnMenuUnRegister;

        private MenuItem btnMenuRegister;

        private MenuItem btnMenuFeedback;

        private MenuItem btnMenuSupport;

        private MenuItem btnMenuGuide;

        /// <summary>
        /// Parent of the generated per-language items. The language menu and saved language are
        /// handled only when this part exists.
        /// </summary>
        private MenuItem btnMenuLanguage;

        private MenuItem btnMenuUpdate;

        private MenuItem btnMenuAbout;

        /// <summary>
        /// Culture of the current language. It is refreshed after each language change and passed
        /// to ProductLinkHelper, and it stays unset until such a change happens.
        /// </summary>
        private CultureInfo curLan;

        /// <summary>
        /// HKLM uninstall key that holds the installer's entry for this program. It is combined
        /// with languageRegName to read and write the saved language.
        /// </summary>
        private readonly string languageRegKey = "SoftWare\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

        /// <summary>
        /// Installer subkey name. It stays empty until ModernWindow_Loaded picks it from
        /// VersionName, and Btn_menulanguage_Click relies on it being set by then.
        /// </summary>
        private string languageRegName = string.Empty;

        #region init

        /// <summary>
        /// The DataContext and crash callback are set first, and InitNavigation runs before any
        /// page can be shown. Connecting begins here, before the window has loaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = ViewModels.ViewModelLocator.GetInstance().MainViewModel;
            Services.PasswordAnalysisFactory.AppService.ShowCrashDialog = () => ShowCrashDialog();
            this.appservice = Services.PasswordAnalysisFactory.AppService;
            this.registerobj = this.appservice.GetRegisterService();
            this._viewManager = Services.PasswordAnalysisFactory.AppService.GetViewManager();
            this._viewManager.InitNavigation();
            this._tunesService = this.appservice.GetTunesService();
            this._connectionManager = Services.PasswordAnalysisFactory.AppService.GetConnectionManager();
            this._connectionManager.StartConnecting();
            // GetCustomAttribute returns null when the entry assembly has no
            // AssemblyTitleAttribute, so the build must define one for this line to succeed.
            Title = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyTitleAttribute>().Title;
        }
        /// <summary>
        /// The dialog is queued on the application dispatcher with BeginInvoke, so any thread may
        /// call this, and the call returns without waiting. The tip is formatted with the
        /// application name from AppConfig.
        /// </summary>
        public void ShowCrashDialog()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                {
                    OkMessageDialog2.FailedShowMessage(string.Format(MultiLanguage.GetInstance().GetString("app_bugsplat_tip"), appservice.AppConfig.Name), appservice.AppConfig.Name);
                    return;
                }
            }));
        }
        /// <summary>
        /// Acts on three iTunes states only; any other status from IsReadyForConnection leaves the
        /// view alone. Each handled case sends an analytics report on a background task, and only
        /// on the first run. The report uses the WMI OS caption plus a suffix naming the case, so
        /// the WMI query stays off the UI thread.
        /// </summary>
        private void CheckiTunesEnvironment()
        {
            //check itunes
            switch (this._tunesService.IsReadyForConnection())
            {
                case iTunesStatus.iTunesStatus_None_Installed:
                    {
                        Task.Factory.StartNew(new Action(() =>
                        {
                            if (GAManager.GetInstance().IsFirstRun())
                            {
                                IEnumerable<object> os = from x in new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem").Get().Cast<ManagementObject>()
                                                         select x.GetPropertyValue("Caption");
                                string name = os.FirstOrDefault().ToString() + " iTunes";
                                GAManager.GetInstance().SendGAReport(GACategory.PC, GAction.iTunes, name);
                            }
                        }));
                        // Without a store install, the iTunes view is shown only when iTunesHelper
                        // reports that an install is needed.
                        if (iTunesHelper.IsNeedInstall())
                        {
                            this._viewManager.ShowITunes();
                        }
                        break;
                    }
                case iTunesStatus.iTunesStatus_None_Installed_WindowStore:
                    {
                        Task.Factory.StartNew(new Action(() =>
                        {
                            if (GAManager.GetInstance().IsFirstRun())
                            {
                                IEnumerable<object> os = from x in new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem").Get().Cast<ManagementObject>()
                                                         select x.GetPropertyValue("Caption");
                                string name = os.FirstOrDefault().ToString() + " storeiTunes";
                                GAManager.GetInstance().SendGAReport(GACategory.PC, GAction.iTunes, name);
                            }
                        }));
                        // The handler is subscribed before StartFitiTunesEnv, so a result raised
                        // at once is still caught. The handler moves to the UI thread through
                        // DispatcherHelper, and a false result shows the iTunes view.
                        if (this._tunesService.NeedFitiTunesEnv())
                        {
                            this._tunesService.CheckiTunrsFitEvent += new DllWrapper.CheckiTunrsFitEventHandler((object p, bool q) =>
                            {
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    if (!q)
                                    {
                                        this._viewManager.ShowITunes();
                                    }
                                });
                            });
                            this._tunesService.StartFitiTunesEnv();
                        }
                        break;
                    }
                // An upgrade-needed status always shows the iTunes view. Its analytics label is
                // fixed text, not the OS caption.
                case iTunesStatus.iTunesStatus_Need_Upgrade:
                    {
                        Task.Factory.StartNew(new Action(() =>
                        {
                            if (GAManager.GetInstance().IsFirstRun())
                            {
                                GAManager.GetInstance().SendGAReport(GACategory.PC, GAction.iTunes, "Windows 10 no");
                            }
                        }));
                        this._viewManager.ShowITunes();
                        break;
                    }
            }
        }

        /// <summary>
        /// A registered copy hides and disables both header buttons and the menu Register item, and
        /// shows Unregister; an unregistered copy gets the reverse. Nothing changes when
        /// registerobj is null. All four controls must already have been found by
        /// ModernWindow_Loaded, since they are used without null checks.
        /// </summary>
        private void UpdateUISubControl(IRegisterService registerobj)
        {
            if (registerobj != null)
            {
                if (registerobj.IsRegisted())
                {
                    this.btn_MenuBuy.IsEnabled = false;
                    this.btn_MenuBuy.Visibility = Visibility.Collapsed;
                    this.btn_MenuRegister.IsEnabled = false;
                    this.btn_MenuRegister.Visibility = Visibility.Collapsed;
                    this.btnMenuUnRegister.IsEnabled = true;
                    this.btnMenuUnRegister.Visibility = Visibility.Visible;
                    this.btnMenuRegister.IsEnabled = false;
                    this.btnMenuRegister.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.btn_MenuBuy.IsEnabled = true;
                    this.btn_MenuBuy.Visibility = Visibility.Visible;
                    this.btn_MenuRegister.IsEnabled = true;
                    this.btn_MenuRegister.Visibility = Visibility.Visible;
                    this.btnMenuUnRegister.IsEnabled = false;
                    this.btnMenuUnRegister.Visibility = Visibility.Collapsed;
                    this.btnMenuRegister.IsEnabled = true;
                    this.btnMenuRegister.Visibility = Visibility.Visible;
                }
            }
        }


        #endregion

        #region UI Actions

        /// <summary>
        /// Reports the click with the "Home" label and tells DiscountsHelper a buy was clicked. It
        /// then picks the purchase path by VersionName: "ZHCN" goes to BuyInNxz, and any other
        /// value goes to BuyInOther.
        /// </summary>
        private void Btn_MenuBuy_Click(object sender, RoutedEventArgs e)
        {
            GAManager.GetInstance().SendGAReport(GACategory.BuyNow, GAction.BuyNowFrom, "Home");
            DiscountsHelper.CommonRegisterHelper_ClickBuyEvent();
            if (this.appservice.AppConfig.VersionName == "ZHCN")
            {
                BuyProductHelper.BuyInNxz();
            }
            else
            {
                BuyProductHelper.BuyInOther();
            }
        }

        /// <summary>
        /// Opens the shared registration dialog on the main window with the application name. The
        /// two menu register handlers below make the same call.
        /// </summary>
        private void Btn_MenuRegister_Click(object sender, RoutedEventArgs e)
        {
            RegisterHelper.ShowReigster(Services.DialogHelper.GetCultureInfoFromLanguage(""), Services.PasswordAnalysisFactory.AppService.AppConfig.Name, Application.Current.MainWindow);
        }

        /// <summary>
        /// Same flow as Btn_MenuBuy_Click, but the analytics report uses the "Menu" label.
        /// </summary>
        private void Btn_menubuynow_Click(object sender, RoutedEventArgs e)
        {
            GAManager.GetInstance().SendGAReport(GACategory.BuyNow, GAction.BuyNowFrom, "Menu");
            DiscountsHelper.CommonRegisterHelper_ClickBuyEvent();
            if (this.appservice.AppConfig.VersionName == "ZHCN")
            {
                BuyProductHelper.BuyInNxz();
            }
            else
            {
                BuyProductHelper.BuyInOther();
            }
        }

        /// <summary>
        /// Opens the same registration dialog as the Register items; this handler itself does not
        /// unregister.
        /// </summary>
        private void Btn_menuunregister_Click(object sender, RoutedEventArgs e)
        {
            RegisterHelper.ShowReigster(Services.DialogHelper.GetCultureInfoFromLanguage(""), Services.PasswordAnalysisFactory.AppService.AppConfig.Name, Application.Current.MainWindow);
        }

        private void Btn_menuregister_Click(object sender, RoutedEventArgs e)
        {
            RegisterHelper.ShowReigster(Services.DialogHelper.GetCultureInfoFromLanguage(""), Services.PasswordAnalysisFactory.AppService.AppConfig.Name, Application.Current.MainWindow);
        }

        private void Btn_menufeedback_Click(object sender, RoutedEventArgs e)
        {
            DialogHelper.ShowFeedBack();
        }

        /// <summary>
        /// Hooked to CommonUrlAction.OrderFAQAction in LoadRegisterStyleAndAction, so the register
        /// UI's order-question link opens the order-problem page.
        /// </summary>
        void Instance_OrderProblem()
        {
            ProductLinkHelper.Instance().JumpLink(ProductLinkType.OrderProblem, string.Empty);
        }

        /// <summary>
        /// Hooked to CommonUrlAction.SupportAction; opens the same product link as the Support menu
        /// item.
        /// </summary>
        void Instance_ProductSupport()
        {
            ProductLinkHelper.Instance().JumpLink(ProductLinkType.MyProduct, string.Empty);
        }

        private void Btn_menusupport_Click(object sender, RoutedEventArgs e)
        {
            ProductLinkHelper.Instance().JumpLink(ProductLinkType.MyProduct, string.Empty);
        }

        /// <summary>
        /// The language code comes from the clicked item's DataContext, which holds the regKey set
        /// when the item was built. If the installer's entry exists, the code is written into its
        /// language value so the next ModernWindow_Loaded starts in that language; otherwise only
        /// the running session changes. ChangeLanguage then applies the code, and the resulting
        /// culture is stored and passed to ProductLinkHelper so product links follow it.
        /// </summary>
        private void Btn_menulanguage_Click(object sender, RoutedEventArgs e)
        {
            string value = ((e.Source as MenuItem).DataContext).ToString();
            if (RegistryHelper.IsRegistryExist(Microsoft.Win32.Registry.LocalMachine, languageRegKey, languageRegName))
            {
                if (value == null)
                {
                    RegistryHelper.SetRegistryData(Microsoft.Win32.Registry.LocalMachine, Path.Combine(languageRegKey, languageRegName), "Inno Setup: Language", "en");
                }
                else
                {
                    // The code is lower-cased before writing; for example, an item whose regKey is
                    // "FR" stores "fr".
                    RegistryHelper.SetRegistryData(Microsoft.Win32.Registry.LocalMachine, Path.Combine(languageRegKey, languageRegName), "Inno Setup: Language", value.ToLower());
                }

            }

            MultiLanguage.GetInstance().ChangeLanguage(value);
            this.curLan = MultiLanguage.GetInstance().DefaultLanguage.Culture;
            ProductLinkHelper.Instance().ChangedLanguage(this.curLan);
        }

        private void Btn_menuguide_Click(object sender, RoutedEventArgs e)
        {
            ProductLinkHelper.Instance().JumpLink(ProductLinkType.PasswordAnalysisHtmGuide, string.Empty);
        }

        /// <summary>
        /// Maps the current language to its LanguageType number through GetLanguageType and adds
        /// the product id from ProductLinkHelper. UpdaterHelper then runs a menu-started update
        /// check, passing the main window.
        /// </summary>
        [Obsolete]
        private void Btn_menuupdate_Click(object sender, RoutedEventArgs e)
        {
            int curLanguage = GetLanguageType();
            int pid = ProductLinkHelper.Instance().GetPID();
            UpdaterHelper.CheckUpdateWithMenu((LanguageType)curLanguage, pid, Application.Current.MainWindow);
        }

        private void Btn_menuabout_Click(object sender, RoutedEventArgs e)
        {
            PasswordAnalysis.Views.Menu.AboutDialog.ShowAboutDialog();
        }

        /// <summary>
        /// CheckRegisterEvent can fire from the background check started in ModernWindow_Loaded, so
        /// the body runs synchronously on the UI dispatcher. OK refreshes the controls. Each
        /// numbered failure clears the local registration and shows the buy/contact box. Its text
        /// is that failure's tip, a space, then the shared purchase tip, both formatted with the
        /// application name. A network failure or any unlisted state also clears the registration,
        /// but shows a message only when the network check below fails.
        /// </summary>
        private void Register_CheckRegisterValidEvent(object sender, RegisterResult state)
        {
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                LoggerService.WriteLog("MainWindow" + state.ToString(), null);
                RegisterDialogResult result = RegisterDialogResult.RegisterDialogResult_None;
                switch (state)
                {
                    case RegisterResult.OK:
                        UpdateUISubControl(this.registerobj);
                        if (result == RegisterDialogResult.RegisterDialogResult_Register)
                        {
                            ProductLinkHelper.Instance().JumpLink(ProductLinkType.ThanksRegister, string.Empty);
                            OkMessageDialog2.ShowMessage((string)this.FindResource("register_registsucceed_tip"), "");
                        }
                        break;
                    case RegisterResult.FAILED_STATE_CODE_ONE:
                        this.removeRegisterInfo();
                        string failed5 = string.Format(MultiLanguage.GetInstance().GetString("register_backlist_tip"), this.appservice.AppConfig.Name);
                        string contactString5 = string.Format(MultiLanguage.GetInstance().GetString("register_ifpurchase_tip"), this.appservice.AppConfig.Name);
                        failed5 = failed5 + " " + contactString5;
                        this.ShowMessageBuyContactBox(failed5, "");
                        break;
                    case RegisterResult.FAILED_STATE_CODE_THREE:
                        this.removeRegisterInfo();
                        string failed7 = string.Format(MultiLanguage.GetInstance().GetString("register_devicelimited_tip"), this.appservice.AppConfig.Name);
                        string contactString7 = string.Format(MultiLanguage.GetInstance().GetString("register_ifpurchase_tip"), this.appservice.AppConfig.Name);
                        failed7 = failed7 + " " + contactString7;
                        this.ShowMessageBuyContactBox(failed7, "");
                        break;
                    case RegisterResult.FAILED_STATE_CODE_TWO:
                        this.removeRegisterInfo();
                        string failed3 = string.Format(MultiLanguage.GetInstance().GetString("register_expired_tip"), this.appservice.AppConfig.Name);
                        string contactString3 = string.Format(MultiLanguage.GetInstance().GetString("register_ifpurchase_tip"), this.appservice.AppConfig.Name);
                        failed3 = failed3 + " " + contactString3;
                        this.ShowMessageBuyContactBox(failed3, "");
                        break;
                    case RegisterResult.FAILED_STATE_CODE_FOUR:
                        this.removeRegisterInfo();
                        string failed6 = string.Format(MultiLanguage.GetInstance().GetString("register_nobuyitem_tip"), this.appservice.AppConfig.Name);
                        string contactString6 = string.Format(MultiLanguage.GetInstance().GetString("register_ifpurchase_tip"), this.appservice.AppConfig.Name);
                        failed6 = failed6 + " " + contactString6;
                        this.ShowMessageBuyContactBox(failed6, "");
                        break;
                    case RegisterResult.FAILED_STATE_CODE_FIVE:
                        this.removeRegisterInfo();
                        string failed4 = string.Format(MultiLanguage.GetInstance().GetString("register_pclimited_tip"), this.appservice.AppConfig.Name);
                        string contactString4 = string.Format(MultiLanguage.GetInstance().GetString("register_ifpurchase_tip"), this.appservice.AppConfig.Name);
                        failed4 = failed4 + " " + contactString4;
                        this.ShowMessageBuyContactBox(failed4, "");
                        break;
                    case RegisterResult.FAILED_NET_INVALID:
                    default:
                        this.removeRegisterInfo();
                        string address = ProductLinkHelper.Instance().GetHomeAddressForAboutShow();
                        // The ping runs only when NetworkStatus reports the network available,
                        // because || stops at the first true operand. The target is the home
                        // address that ProductLinkHelper gives for the About view.
                        if (!NetworkStatus.IsAvailable || !NetworkStatus.NetworkPing(address))
                        {
                            OkMessageDialog2.FailedShowMessage(MultiLanguage.GetInstance().GetString("installitunesfailed_view_please_tip"), Services.PasswordAnalysisFactory.AppService.AppConfig.Name);
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// Raised by UnregisterEvent; refreshes the controls so they match the new registration
        /// state.
        /// </summary>
        private void CheckUnRegisterEvent(object sender, EventArgs e)
        {
            UpdateUISubControl(this.registerobj);
        }

        /// <summary>
        /// Clears the registration through the service; a null service makes this a no-op.
        /// </summary>
        private void removeRegisterInfo()
        {
            if (this.registerobj != null)
            {
                this.registerobj.Unregister();
            }
        }

        /// <summary>
        /// Buy starts the buy flow, split by VersionName like the other buy buttons. Contact opens
        /// the product support link. Closing the box does nothing.
        /// </summary>
        public void ShowMessageBuyContactBox(string text, string title)
        {
            TS.UI.Controls.MessageBoxResult result = BuyContactMessageDialog2.ShowMessage(text, title);
            if (result == TS.UI.Controls.MessageBoxResult.PurchaseProducts)
            {
                DiscountsHelper.CommonRegisterHelper_ClickBuyEvent();
                if (this.appservice.AppConfig.VersionName == "ZHCN")
                {
                    BuyProductHelper.BuyInNxz();
                    return;
                }
                BuyProductHelper.BuyInOther();
                return;
            }
            if (result == TS.UI.Controls.MessageBoxResult.ContactCustomerService)
            {
                ProductLinkHelper.Instance().JumpLink(ProductLinkType.MyProduct, string.Empty);
            }
        }

        /// <summary>
        /// Setup runs in this order: register UI styles and callbacks, the updater relaunch hook, a
        /// crash-rate start report, header buttons, template menu items, and the language menu with
        /// the saved language. Then come the navigation message handler, the registration controls
        /// and background check, the automatic update and iTunes checks, OS and UI-language
        /// reports, and the current flow direction. The menu items are looked up with
        /// GetTemplateChild, which depends on the window's template having been applied.
        /// </summary>
        [Obsolete]
        private void ModernWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadRegisterStyleAndAction();
            ProductLinkHelper.Instance().UpdaterExitAppHandler += UpdaterInstallWillRelanchHandler;

            Task.Factory.StartNew(() =>
            {
                GAManager.GetInstance().SendGAReport(GACategory.CrashRate, GAction.Start, "");
            });

            // Header buttons are found by name in the visual tree. Removing the handler before
            // adding it keeps a single subscription if Loaded runs more than once.
            this.btn_MenuBuy = VisualTreeHelperEx.GetChildObject<Button>(this, "btn_MenuBuy");
            if (this.btn_MenuBuy != null)
            {
                this.btn_MenuBuy.Click -= this.Btn_MenuBuy_Click;
                this.btn_MenuBuy.Click += this.Btn_MenuBuy_Click;
            }
            this.btn_MenuRegister = VisualTreeHelperEx.GetChildObject<Button>(this, "btn_MenuRegister");
            if (this.btn_MenuRegister != null)
            {
                this.btn_MenuRegister.Click -= this.Btn_MenuRegister_Click;
                this.btn_MenuRegister.Click += this.Btn_MenuRegister_Click;
            }

            // The menu items are template parts. Each one found gets its Click handler with +=
            // only.
            btnMenuBuyNow = GetTemplateChild("menu_buynow") as MenuItem;
            btnMenuUnRegister = GetTemplateChild("menu_unregister") as MenuItem;
            btnMenuRegister = GetTemplateChild("menu_register") as MenuItem;
            btnMenuFeedback = GetTemplateChild("menu_feedback") as MenuItem;
            btnMenuSupport = GetTemplateChild("menu_support") as MenuItem;
            btnMenuLanguage = GetTemplateChild("menu_language") as MenuItem;
            btnMenuGuide = GetTemplateChild("menu_guide") as MenuItem;
            btnMenuUpdate = GetTemplateChild("menu_update") as MenuItem;
            btnMenuAbout = GetTemplateChild("menu_about") as MenuItem;

            if (btnMenuBuyNow != null)
            {
                btnMenuBuyNow.Click += new RoutedEventHandler(this.Btn_menubuynow_Click);
            }
            if (btnMenuUnRegister != null)
            {
                btnMenuUnRegister.Click += new RoutedEventHandler(this.Btn_menuunregister_Click);
            }
            if (btnMenuRegister != null)
            {
                btnMenuRegister.Click += new RoutedEventHandler(this.Btn_menuregister_Click);
            }
            if (btnMenuFeedback != null)
            {
                btnMenuFeedback.Click += new RoutedEventHandler(this.Btn_menufeedback_Click);
            }
            if (btnMenuSupport != null)
            {
                btnMenuSupport.Click += new RoutedEventHandler(this.Btn_menusupport_Click);
            }
            if (btnMenuGuide != null)
            {
                btnMenuGuide.Click += new RoutedEventHandler(this.Btn_menuguide_Click);
            }
            if (btnMenuUpdate != null)
            {
                btnMenuUpdate.Click += new RoutedEventHandler(this.Btn_menuupdate_Click);
            }
            if (btnMenuAbout != null)
            {
                btnMenuAbout.Click += new RoutedEventHandler(this.Btn_menuabout_Click);
            }


            //add language flag menu
            if (this.btnMenuLanguage != null)
            {
                // The subkey name starts at the default value and changes only for the two
                // VersionName values tested second. Every other VersionName keeps the default.
                languageRegName = "{belroRio - Password Manager}_is1";
                if (this.appservice.AppConfig.VersionName == "TS" || this.appservice.AppConfig.VersionName == "NET")
                {
                    languageRegName = "{belroRio - Password Manager}_is1";
                }
                else if (this.appservice.AppConfig.VersionName == "GALTAVIA" || this.appservice.AppConfig.VersionName == "GALTAVIA_NET")
                {
                    languageRegName = "{GaltaVia iOS Password Manager}_is1";
                }
                // CN not add other languages
                Dictionary<string, Uri> dic = new Dictionary<string, Uri>();
                // Each .xaml file in the Languages folder under the base directory is loaded as a
                // ResourceDictionary and must define regKey and DisplayName; other file types are
                // skipped. A regKey already seen is skipped, so the first file in
                // Directory.GetFiles order wins. A missing Languages folder makes
                // Directory.GetFiles throw.
                string[] languageList = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages"));
                foreach (var item in languageList)
                {
                    if (Path.GetExtension(item).ToLower() != ".xaml")
                    {
                        continue;
                    }
                    Uri uri = new Uri(item, UriKind.RelativeOrAbsolute);
                    ResourceDictionary rd = new ResourceDictionary();
                    rd.Source = uri;
                    // The code is added to dic before the try. A language whose menu item fails to
                    // build is therefore still passed to MultiLanguage.Init, just without a menu
                    // entry.
                    if (!dic.ContainsKey(rd["regKey"].ToString()))
                    {
                        dic.Add(rd["regKey"].ToString(), uri);
                        try
                        {
                            // regKey becomes the item's DataContext, which Btn_menulanguage_Click
                            // reads back as the language code. The item template is looked up from
                            // btnMenuLanguage's resources.
                            MenuItem itemX = new MenuItem()
                            {
                                Header = rd["DisplayName"],
                                Template = btnMenuLanguage.TryFindResource("lanSubMenuItemTemplate") as ControlTemplate,
                                MinWidth = 80,
                                MinHeight = 30,
                                Padding = new Thickness(8),
                                DataContext = rd["regKey"]
                            };
                            itemX.Click -= new RoutedEventHandler(this.Btn_menulanguage_Click);
                            itemX.Click += new RoutedEventHandler(this.Btn_menulanguage_Click);
                            btnMenuLanguage.Items.Add(itemX);
                            // Under ZHCN the items are still built and the languages still
                            // registered, but the language menu is collapsed, so the user cannot
                            // switch languages.
                            if (this.appservice.AppConfig.VersionName == "ZHCN")
                            {
                                btnMenuLanguage.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                }
                // MultiLanguage learns every language found above before any ChangeLanguage call
                // below.
                MultiLanguage.GetInstance().Init(dic);
                // The saved language is applied only when the installer's entry exists. Otherwise
                // MultiLanguage keeps whatever language it started with, and curLan is not set
                // here.
                if (RegistryHelper.IsRegistryExist(Microsoft.Win32.Registry.LocalMachine, languageRegKey, languageRegName))
                {
                    string language = RegistryHelper.GetRegistryData(Microsoft.Win32.Registry.LocalMachine, languageRegKey + "\\" + languageRegName, "Inno Setup: Language");
                    if (this.appservice.AppConfig.VersionName == "ZHCN")
                    {
                        //不管注册表值如何,ui显示是简体
                        MultiLanguage.GetInstance().ChangeLanguage("zhcn");
                    }
                    else
                    {
                        MultiLanguage.GetInstance().ChangeLanguage(language);
                    }
                    this.curLan = MultiLanguage.GetInstance().DefaultLanguage.Culture;
                    ProductLinkHelper.Instance().ChangedLanguage(this.curLan);
                }
            }
            // Navigation requests sent through the messenger are queued onto the application
            // dispatcher and carried out on PART_Frame. Operations other than GoToPage and
            // BrowseBack are ignored, and OnClosed removes this registration.
            Messenger.Messenger.Default.Register<NavigationMessage>(this, p =>
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    {
                        switch (p.Operation)
                        {
                            case NavigationOperation.GoToPage:
                                NavigationCommands.GoToPage.Execute(p.Target, PART_Frame);
                                break;
                            case NavigationOperation.BrowseBack:
                                NavigationCommands.BrowseBack.Execute(p.Target, PART_Frame);
                                break;
                            default:
                                break;
                        }
                        return;
                    }
                }));
            });

            // Sets the controls from the current state at once. The background check below may
            // change them later through the events.
            UpdateUISubControl(this.registerobj);

            // On a background task, the service is queried and both events are subscribed
            // remove-then-add, so each keeps one handler. Check(true) runs last, so its results
            // reach handlers that are already attached.
            Task.Factory.StartNew(() =>
            {
                if (this.registerobj != null)
                {
                    this.registerobj.IsRegisted();
                    this.registerobj.CheckRegisterEvent -= new CheckRegisterValidEventHandler(this.Register_CheckRegisterValidEvent);
                    this.registerobj.CheckRegisterEvent += new CheckRegisterValidEventHandler(this.Register_CheckRegisterValidEvent);
                    this.registerobj.UnregisterEvent -= new EventHandler(this.CheckUnRegisterEvent);
                    this.registerobj.UnregisterEvent += new EventHandler(this.CheckUnRegisterEvent);
                    this.registerobj.Check(true);
                }
            });
            // Starts the automatic update check, using the same language and product id inputs as
            // the Update menu item.
            int curLanguage = GetLanguageType();
            int pid = ProductLinkHelper.Instance().GetPID();
            UpdaterHelper.CheckUpdateWithAutoCheck((LanguageType)curLanguage, pid, Application.Current.MainWindow);
            this.CheckiTunesEnvironment();

            // Reports the OS caption with its bitness suffix, and the installed UI culture name
            // (for example "en-US"), to analytics.
            GAManager.GetInstance().SendGAReport(GACategory.PC, GAction.SysOS, GetSysOSVersion());
            string name = CultureInfo.InstalledUICulture.Name;
            GAManager.GetInstance().SendGAReport(GACategory.PC, GAction.SysLanguage, name);

            // Remove-then-add keeps one handler. The direct call with null arguments applies the
            // current language's flow direction now; the handler does not read either argument.
            MultiLanguage.GetInstance().LanguageChangedEvent -= new TS.UI.LanguageChangedEventHandler(LanService_LanguageChanged);
            MultiLanguage.GetInstance().LanguageChangedEvent += new TS.UI.LanguageChangedEventHandler(LanService_LanguageChanged);
            LanService_LanguageChanged(null, null);
            // Runs last and opens a start-up web page if the weblog service asks for one.
            InstallJumpLink();
        }

        /// <summary>
        /// The searcher and result collection are disposed once the first caption has been read.
        /// The suffix follows Environment.Is64BitOperatingSystem, not the process bitness. Example:
        /// a caption "Microsoft Windows 10 Pro" on a 64-bit OS gives "Microsoft Windows 10 Pro
        /// x64".
        /// </summary>
        private string GetSysOSVersion()
        {
            string name;
            using (var searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
            using (var results = searcher.Get())
            {
                IEnumerable<object> os = from x in results.Cast<ManagementObject>()
                                         select x.GetPropertyValue("Caption");

                name = os.FirstOrDefault().ToString();
            }
            if (System.Environment.Is64BitOperatingSystem)
            {
                name += " x64";
            }
            else
            {
                name += " x86";
            }
            return name;
        }

        /// <summary>
        /// Subscribed to ProductLinkHelper.UpdaterExitAppHandler in ModernWindow_Loaded. It calls
        /// base.OnClosed directly, which bypasses this class's OnClosed override and its messenger
        /// unregistration and appservice disposal.
        /// </summary>
        private void UpdaterInstallWillRelanchHandler(object sender, EventArgs args)
        {
            base.OnClosed(args);
        }

        /// <summary>
        /// Rating and Congratulation each open their own opening page; any other answer opens
        /// nothing.
        /// </summary>
        private void InstallJumpLink()
        {
            WebPage url = DllWrapper.Weblog.WeblogService.Instance().CheckWebPageUrlOnStart();
            if (url == WebPage.Rating)
            {
                ProductLinkHelper.Instance().JumpLink(ProductLinkType.PasswordAnalysisOpeningRating, string.Empty);
            }
            else if (url == WebPage.Congratulation)
            {
                ProductLinkHelper.Instance().JumpLink(ProductLinkType.PasswordAnalysisOpeningOne, string.Empty);
            }
        }

        /// <summary>
        /// Runs first in ModernWindow_Loaded, so the register styles, icon and link callbacks are
        /// set before the registration check starts later in that method. The CommonUrlAction
        /// events are added with += on each call, so each extra call adds another handler.
        /// </summary>
        private void LoadRegisterStyleAndAction()
        {
            CommonRegister.Helpers.ResourceDictionaryHelper.SetRegisterButtonStyle(Application.Current.FindResource("NormalButtonStyle") as Style);
            CommonRegister.Helpers.ResourceDictionaryHelper.SetIconPath("logoRegister.png");
            CommonRegister.Helpers.ResourceDictionaryHelper.SetBorderButtonStyle(Application.Current.FindResource("NormalButtonStyle") as Style);
            CommonUrlAction.SupportAction += Instance_ProductSupport;
            CommonUrlAction.OrderFAQAction += Instance_OrderProblem;
            CommonUrlAction.BuyProductAction += RegisterBuyProductAction;
            CommonUrlAction.CustomerCenterAction += RegisterCustomerCenterAction;
            CommonUrlAction.RegisterQueryAction += RegisterQueryAction;
            CommonUrlAction.ThanksRegisterAction += RegisterThanksRegisterAction;

            // A state change counts as registered only when the result is OK. Every other result
            // tells DiscountsHelper the copy is unregistered.
            CommonUrlAction.RegisterStateChangedAction += (RegisterResult arg1, RegisterInfoModel arg2) =>
            {
                Services.DiscountsHelper.CommonRegisterHelper_RegisterStateChangedEvent(sender: null, isRegistered: arg1 == RegisterResult.OK);
            };

            // The logs folder path is computed once here and returned by CompressLog each time it
            // is asked.
            string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
            CommonUrlAction.CompressLog += () =>
            {
                return logPath;
            };
        }

        private void RegisterThanksRegisterAction()
        {
            ProductLinkHelper.Instance().JumpLink(ProductLinkType.ThanksRegister, string.Empty);
        }

        private void RegisterQueryAction()
        {
            ProductLinkHelper.Instance().JumpLink(ProductLinkType.RegisterQuery, string.Empty);
        }

        private void RegisterCustomerCenterAction()
        {
            ProductLinkHelper.Instance().JumpLink(ProductLinkType.CustomerCenter, string.Empty);
        }


        /// <summary>
        /// Handles a buy request from the register UI, reported with the "Register" label. Under
        /// ZHCN, an OrderProblem type still goes to BuyInOther and every other type goes to
        /// BuyInNxz; outside ZHCN, all types go to BuyInOther.
        /// </summary>
        private void RegisterBuyProductAction(EnumBuyType type)
        {
            GAManager.GetInstance().SendGAReport(GACategory.BuyNow, GAction.BuyNowFrom, "Register");
            DiscountsHelper.CommonRegisterHelper_ClickBuyEvent();
            if (this.appservice.AppConfig.VersionName == "ZHCN" && type != EnumBuyType.OrderProblem)
            {
                BuyProductHelper.BuyInNxz();
            }
            else
            {
                BuyProductHelper.BuyInOther();
            }
        }

        /// <summary>
        /// Get the LanguageType of current language.
        /// </summary>
        /// <returns></returns>
        private static int GetLanguageType()
        {
            // Unlisted names keep the default 11; for example "en" gives 11, while "ja" gives 7.
            // Callers cast the result to LanguageType, so each number must match that enum. Names
            // are compared exactly, so a different letter case falls to the default.
            int curLanguage = 11;
            switch (MultiLanguage.GetInstance().DefaultLanguage.Name)
            {
                case "zhtw":
                    curLanguage = 0;
                    break;
                case "zhcn":
                    curLanguage = 1;
                    break;
                case "ar":
                    curLanguage = 4;
                    break;
                case "pt":
                    curLanguage = 5;
                    break;
                case "ru":
                    curLanguage = 6;
                    break;
                case "ja":
                    curLanguage = 7;
                    break;
                case "fr":
                    curLanguage = 8;
                    break;
                case "es":
                    curLanguage = 9;
                    break;
                case "de":
                    curLanguage = 10;
                    break;
                case "tr":
                    curLanguage = 16;
                    break;
                case "se":
                    curLanguage = 18;
                    break;
                case "cz":
                    curLanguage = 19;
                    break;
                default:
                    break;
            }
            return curLanguage;
        }

        #endregion UI Actions
        /// <summary>
        /// Matches the sender by Name against the three named radio buttons, records the module in
        /// the view manager and navigates PART_Frame to the matching view. Only the password and
        /// history views set FunctionsListDialog.ExportState; the import view leaves it as it was.
        /// A sender that is not a RadioButton, or that matches none of the names, does nothing.
        /// </summary>
        private void Rb_ChangeView(object sender, RoutedEventArgs e)
        {
            if (this._viewManager == null)
            {
                this._viewManager = Services.PasswordAnalysisFactory.AppService.GetViewManager();
            }
            var radiobutton = sender as RadioButton;
            if (radiobutton != null)
            {
                if (radiobutton.Name == rb_ViewPassword.Name)
                {
                    FunctionsListDialog.ExportState = ExportState.DeviceExport;
                    _viewManager.CurrentLocation = ModuleLocation.PasswordExport;
                    NavigationCommands.GoToPage.Execute("/PasswordAnalysis;component/Views/ViewPMView.xaml", PART_Frame);
                }
                else if (radiobutton.Name == rb_ViewHistory.Name)
                {
                    FunctionsListDialog.ExportState = ExportState.PreviousFilesExport;
                    _viewManager.CurrentLocation = ModuleLocation.History;
                    NavigationCommands.GoToPage.Execute("/PasswordAnalysis;component/Views/HistoryView.xaml", PART_Frame);
                }
                else if (radiobutton.Name == rb_ImportPassword.Name)
                {
                    _viewManager.CurrentLocation = ModuleLocation.PasswordImport;
                    NavigationCommands.GoToPage.Execute("/PasswordAnalysis;component/Views/ImportView.xaml", PART_Frame);
                }
            }
        }

        /// <summary>
        /// Only Arabic ("ar") switches the frame to right-to-left; every other language sets
        /// left-to-right. Nothing happens when PART_Frame is null.
        /// </summary>
        void LanService_LanguageChanged(object sender, TS.UI.LanguageChangedEventArgs e)
        {
            if (this.PART_Frame != null)
            {
                if (MultiLanguage.GetInstance().DefaultLanguage.Name == "ar")
                {
                    PART_Frame.FlowDirection = FlowDirection.RightToLeft;
                }
                else
                {
                    PART_Frame.FlowDirection = FlowDirection.LeftToRight;
                }
            }
        }

        /// <summary>
        /// The left menu is 260 wide on the password, history and import views, and shrinks to
        /// width 0 on any other page.
        /// </summary>
        private void PART_Frame_Navigated(object sender, NavigationEventArgs e)
        {
            if (e.Content is ViewPMView)
            {
                sp_leftMenu.Width = 260;
            }
            else if (e.Content is HistoryView)
            {
                sp_leftMenu.Width = 260;
            }
            else if (e.Content is ImportView)
            {
                sp_leftMenu.Width = 260;
            }
            else
            {
                sp_leftMenu.Width = 0;
            }
        }

        /// <summary>
        /// An unregistered copy whose user looked at buying is offered the discount once, as the
        /// window closes; closing the offer with its corner button keeps the program open.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancel is set before base.OnClosing runs, so the base handling already sees the
            // cancelled close.
            if (!DiscountsHelper.ShowDiscountDialog(DiscountsHelper.AllShowDiscount, (int)GALabel.WelcomePage_Buy))
            {
                e.Cancel = true;
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Removes the NavigationMessage registration made in ModernWindow_Loaded, disposes
        /// appservice, then lets the base class finish closing.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            Messenger.Messenger.Default.Unregister<NavigationMessage>(this, (Action<NavigationMessage>)null);
            this.appservice.Dispose();
            base.OnClosed(e);
        }

        /// <summary>
        /// Only reports the history click to analytics; it does not navigate.
        /// </summary>
        private void Rb_ViewHistory_Click(object sender, RoutedEventArgs e)
        {
            GAManager.GetInstance().SendGAReport(GACategory.PreviousFiles, GAction.ViewPreviousFiles, "Home");
        }
    }
}
