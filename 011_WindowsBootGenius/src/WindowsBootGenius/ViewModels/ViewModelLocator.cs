/*
 * Supplies view models and page navigation to the XAML bindings. Outside design mode, the static
 * constructor runs once before the type is first used. It registers a NavigationService<PageToken>
 * in SimpleIoc.Default and maps each page token to its XAML page, and Navigate resolves that same
 * registered service. Most view model properties build a new view model on every read, so each
 * binding that reads one gets a fresh instance. repairBurnMainPageVM alone is built once per
 * locator and reused.
 */
using System;
using System.Windows;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.Views;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.ViewModels
{
    /// <summary>
    /// 这个类包含程序引用的RootWindow的静态引用。
    /// </summary>
	public class ViewModelLocator : TS.MvvmLight.BindBase
	{
        /// <summary>
        /// static ViewModelLocator
        /// </summary>
        static ViewModelLocator()
        {
            // In the designer nothing is registered or configured.
            if (!TS.MvvmLight.ViewModelBase.IsInDesignModeStatic)
            {
                // Registration has to come before ConfigPage, which fetches the service from the
                // container.
                SimpleIoc.Default.Register<NavigationService<PageToken>>();
                ConfigPage();
            }
        }

        private static void ConfigPage()
        {
            // Twelve tokens are mapped to pack URIs under Views in the application. The
            // BurnGuidePage controls are not mapped here; BurnSuccessGuideModel hosts them as
            // content.
            var nav = SimpleIoc.Default.GetInstance<NavigationService<PageToken>>();
            nav.Configure(PageToken.RepairBurnMainPage,new Uri("pack://application:,,,/Views/RepairBurnMainPage.xaml"));
            nav.Configure(PageToken.RepairSelectPage, new Uri("pack://application:,,,/Views/RepairSelectPage.xaml"));
            nav.Configure(PageToken.RepairDownloadPage, new Uri("pack://application:,,,/Views/RepairDownloadPage.xaml"));
            nav.Configure(PageToken.RepairDownloadFailPage, new Uri("pack://application:,,,/Views/RepairDownloadFailPage.xaml"));
            nav.Configure(PageToken.RepairBurnPage, new Uri("pack://application:,,,/Views/RepairBurnPage.xaml"));
            nav.Configure(PageToken.RepairBurnSuccessPage, new Uri("pack://application:,,,/Views/RepairBurnSuccessPage.xaml"));
            nav.Configure(PageToken.RepairBurnFailPage, new Uri("pack://application:,,,/Views/RepairBurnFailPage.xaml"));
            nav.Configure(PageToken.RepairGuideOnePage, new Uri("pack://application:,,,/Views/RepairGuideOnePage.xaml"));
            nav.Configure(PageToken.RepairGuideTwoPage, new Uri("pack://application:,,,/Views/RepairGuideTwoPage.xaml"));
            nav.Configure(PageToken.RepairGuideThreePage, new Uri("pack://application:,,,/Views/RepairGuideThreePage.xaml"));
            nav.Configure(PageToken.RepairSolveProblemPage, new Uri("pack://application:,,,/Views/RepairSolveProblemPage.xaml"));
            nav.Configure(PageToken.BurnSuccessGuidePage, new Uri("pack://application:,,,/Views/BurnSuccessGuidePage.xaml"));

        }

        /// <summary>
        /// Viewmodel的构造函数
        /// </summary>
        public ViewModelLocator()
        {
        }

        /// <summary>
        /// Resolves the service registered in the static constructor from SimpleIoc.Default on each
        /// read.
        /// </summary>
        public NavigationService<PageToken> Navigate
        {
            get
            {
                return SimpleIoc.Default.GetInstance<NavigationService<PageToken>>();
            }
        }

        /// <summary>
        /// Holds only the most recently created MainWindowVM; the getter never reads it back.
        /// </summary>
        private MainWindowVM _mainWindowVM;

        public MainWindowVM mainWindowVM
        {
            get
            {
                // A new MainWindowVM on each read, so two bindings to mainWindowVM get separate
                // objects with separate state.
                _mainWindowVM = new MainWindowVM();
                return _mainWindowVM;
            }
        }

        /// <summary>
        /// viewmodle的属性
        /// </summary>
        public RepairBurnMainPageVM _repairBurnMainPageVM;

        /// <summary>
        /// The only cached view model. Bindings that read it through the same locator share one
        /// object.
        /// </summary>
        public RepairBurnMainPageVM repairBurnMainPageVM
        {
            get
            {
                // Created lazily on the first read. The field is public, so other code can also
                // replace or clear it, which makes the next read build a new one.
                if (_repairBurnMainPageVM == null)
                {
                    this._repairBurnMainPageVM = new RepairBurnMainPageVM();
                }
                return _repairBurnMainPageVM;
            }
        }

        /// <summary>
        /// RepairSolveProblemPage页面
        /// </summary>
        private RepairSolveProblemVM _repairSolveProblemPageVM;

        public RepairSolveProblemVM repairSolveProblemPageVM
        {
            get
            {
                // Rebuilt on every read, like the other page view models below. The locator keeps
                // no state from an earlier visit to RepairSolveProblemPage.
                _repairSolveProblemPageVM = new RepairSolveProblemVM();
                return _repairSolveProblemPageVM;
            }
        }
        /// <summary>
        /// RepairSelectPage页面
        /// </summary>
        private RepairSelectPageVM _repairSelectPageVM;

        public RepairSelectPageVM repairSelectPageVM
        {
            get
            {
                _repairSelectPageVM = new RepairSelectPageVM();
                return _repairSelectPageVM;
            }
        }

        /// <summary>
        /// RepairDownloadPage页面
        /// </summary>
        private RepairDownloadPageVM _repairDownloadPageVM;
        public RepairDownloadPageVM repairDownloadPageVM
        {
            get
            {
                // Each read builds a fresh download page view model, and the field keeps only the
                // latest one.
                _repairDownloadPageVM = new RepairDownloadPageVM();  
                return _repairDownloadPageVM;
            }
        }

        /// <summary>
        /// repairDownloadFailPageVM页面
        /// </summary>
        private RepairDownloadFailPageVM _repairDownloadFailPageVM;

        public RepairDownloadFailPageVM repairDownloadFailPageVM
        {
            get
            {
                _repairDownloadFailPageVM = new RepairDownloadFailPageVM();
                return _repairDownloadFailPageVM;
            }
        }

        /// <summary>
        /// RepairBurnPageVM页面
        /// </summary>
        private RepairBurnPageVM _repairBurnPageVM;

        public RepairBurnPageVM repairBurnPageVM
        {
            get
            {
                // A new RepairBurnPageVM per read; the locator holds no burn state between reads.
                _repairBurnPageVM = new RepairBurnPageVM();
                return _repairBurnPageVM;
            }
        }

        /// <summary>
        /// repairBurnSuccessPageVM页面
        /// </summary>
        private RepairBurnSuccessPageVM _repairBurnSuccessPageVM;

        public RepairBurnSuccessPageVM repairBurnSuccessPageVM
        {
            get
            {
                _repairBurnSuccessPageVM = new RepairBurnSuccessPageVM();
                return _repairBurnSuccessPageVM;
            }
        }

        /// <summary>
        /// repairBurnFailPageVM页面
        /// </summary>
        private RepairBurnFailPageVM _repairBurnFailPageVM;

        public RepairBurnFailPageVM repairBurnFailPageVM
        {
            get
            {
                _repairBurnFailPageVM = new RepairBurnFailPageVM();
                return _repairBurnFailPageVM;
            }
        }

        /// <summary>
        /// RepairGuideOnePageVM页面
        /// </summary>
        private RepairGuideOnePageVM _repairGuideOnePageVM;

        public RepairGuideOnePageVM repairGuideOnePageVM
        {
            get
            {
                _repairGuideOnePageVM = new RepairGuideOnePageVM();
                return _repairGuideOnePageVM;
            }
        }

        /// <summary>
        /// RepairGuideTwoPageVM页面
        /// </summary>
        private RepairGuideTwoPageVM _repairGuideTwoPageVM;

        public RepairGuideTwoPageVM repairGuideTwoPageVM
        {
            get
            {
                _repairGuideTwoPageVM = new RepairGuideTwoPageVM();
                return _repairGuideTwoPageVM;
            }
        }
        /// <summary>
        /// RepairGuideThreePageVM页面
        /// </summary>
        private RepairGuideThreePageVM _repairGuideThreePageVM;

        public RepairGuideThreePageVM repairGuideThreePageVM
        {
            get
            {
                _repairGuideThreePageVM = new RepairGuideThreePageVM();
                return _repairGuideThreePageVM;
            }
        }

        /// <summary>
        /// BurnSuccessGuidePageVM页面
        /// </summary>
        private BurnSuccessGuidePageVM _burnSuccessGuidePageVM;

        public BurnSuccessGuidePageVM burnSuccessGuidePageVM
        {
            get
            {
                // The success guide page view model is also rebuilt per read.
                _burnSuccessGuidePageVM = new BurnSuccessGuidePageVM();
                return _burnSuccessGuidePageVM;
            }
        }

        /// <summary>
        /// BurnGuidePage1VM页面
        /// </summary>
        private BurnGuidePage1VM _burnGuidePage1VM;

        public BurnGuidePage1VM burnGuidePage1VM
        {
            get
            {
                // The four BurnGuidePage view models follow the same new-per-read pattern.
                _burnGuidePage1VM = new BurnGuidePage1VM();
                return _burnGuidePage1VM;
            }
        }

        /// <summary>
        /// BurnGuidePage2VM页面
        /// </summary>
        private BurnGuidePage2VM _burnGuidePage2VM;

        public BurnGuidePage2VM burnGuidePage2VM
        {
            get
            {
                _burnGuidePage2VM = new BurnGuidePage2VM();
                return _burnGuidePage2VM;
            }
        }

        /// <summary>
        /// BurnGuidePage3VM页面
        /// </summary>
        private BurnGuidePage3VM _burnGuidePage3VM;

        public BurnGuidePage3VM burnGuidePage3VM
        {
            get
            {
                _burnGuidePage3VM = new BurnGuidePage3VM();
                return _burnGuidePage3VM;
            }
        }
        /// <summary>
        /// BurnGuidePage4VM页面
        /// </summary>
        private BurnGuidePage4VM _burnGuidePage4VM;

        public BurnGuidePage4VM burnGuidePage4VM
        {
            get
            {
                _burnGuidePage4VM = new BurnGuidePage4VM();
                return _burnGuidePage4VM;
            }
        }
    }
}
