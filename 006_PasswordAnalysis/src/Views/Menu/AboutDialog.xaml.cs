using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using TS.UI;
using TS.UI.Controls;
using TSCommon;
using PasswordAnalysis.Services;
using AppService;
using PasswordAnalysis.Managers;

namespace PasswordAnalysis.Views.Menu
{
    /// <summary>
    /// AboutDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AboutDialog : TS.UI.Controls.ModernWindow, INotifyPropertyChanged
    {
        public AboutDialog()
        {
            InitializeComponent();
            // Binding against the window itself lets bindings in this window read ProductVersion
            // and TodayDate; without it those bindings would have no source.
            DataContext = this;
        }

        private void link_home_Click(object sender, RoutedEventArgs e)
        {
            TSCommon.NW.NetworkManager.Instance().GetPID();
            // Opens the product link with an empty extra argument; the home button's visible text
            // is set separately when the window loads.
            TSCommon.NW.NetworkManager.Instance().JumpLink(TSCommon.ProductLinkType.Product, string.Empty);
        }

        private static AboutDialog s_AboutDlg = null;

        /// <summary>
        /// Each call builds a new window and stores it in the static field, replacing any earlier
        /// one; ShowDialog blocks the caller until the user closes the window.
        /// </summary>
        public static void ShowAboutDialog()
        {
            s_AboutDlg = new AboutDialog();
            s_AboutDlg.Owner = Application.Current.MainWindow;
            s_AboutDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            s_AboutDlg.ShowDialog();
        }

        private void About_Loaded(object sender, RoutedEventArgs e)
        {
            var majorVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString();
            var minor = Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString();
            var build = Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();
            tb_productName.Text = PasswordAnalysisFactory.AppService.AppConfig.Name;
            ProductVersion = string.Format("{0}.{1}.{2}", majorVersion, minor, build);

            AppService.AppService appService = PasswordAnalysisFactory.AppService;
            // The date is the assembly file's last write time on disk, not the current day, even
            // though the property is called TodayDate.
            var year = File.GetLastWriteTime(this.GetType().Assembly.Location.ToString()).Year;
            var month = File.GetLastWriteTime(this.GetType().Assembly.Location.ToString()).Month;
            var day = File.GetLastWriteTime(this.GetType().Assembly.Location.ToString()).Day;
            // Parts are joined as year-month-day with hyphens, using plain integer text with no
            // zero padding.
            var date = string.Format("{0}-{1}-{2}", year, month, day);
            CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture("zh-CN");
            DateTimeFormatInfo dateFormat = cultureInfo.DateTimeFormat;
            dateFormat.DateSeparator = "-";
            TodayDate = string.Format("{0:" + dateFormat.ShortDatePattern + "}", date);

            if (appService != null)
            {
                btn_home.Content = " " + TSCommon.NW.NetworkManager.Instance().GetHomeAddressForAboutShow();

                string version = appService.AppConfig.VersionName;
                if (string.Compare(version, "GALTAVIA", true) == 0 || string.Compare(version, "GALTAVIA_NET", true) == 0)
                {
                    tb_about_intro.Text = MultiLanguage.GetInstance().GetString("menu_about_intro_tip_galtavia");
                    tb_about_Copyright.Text = MultiLanguage.GetInstance().GetString("menu_about_copyright_tip_galtavia");
                }
                else if (string.Compare(version, "TS", true) == 0 || string.Compare(version, "NET", true) == 0)
                {
                    tb_about_intro.Text = MultiLanguage.GetInstance().GetString("menu_about_intro_tip");
                    tb_about_Copyright.Text = MultiLanguage.GetInstance().GetString("menu_about_copyright_tip_tsnet");
                }
                else if (string.Compare(version, "ANY", true) == 0)
                {
                    tb_about_intro.Text = MultiLanguage.GetInstance().GetString("menu_about_intro_tip");
                    tb_about_Copyright.Text = MultiLanguage.GetInstance().GetString("menu_about_copyright_tip_any");
                }
                else if (string.Compare(version, "ZHCN", true) == 0)
                {
                    tb_about_intro.Text = MultiLanguage.GetInstance().GetString("menu_about_intro_tip");
                    tb_about_Copyright.Text = "版权所有 © 2021 Example Software 保存所有权利";
                }
            }
            // Called directly with null arguments so the current language's layout direction
            // applies before any change event arrives.
            LanService_LanguageChanged(null, null);
            // Removing before adding leaves exactly one subscription of this handler, even if
            // Loaded runs more than once for the same window.
            MultiLanguage.GetInstance().LanguageChangedEvent -= LanService_LanguageChanged;
            MultiLanguage.GetInstance().LanguageChangedEvent += LanService_LanguageChanged;
        }

        protected override void OnClosed(EventArgs e)
        {
            // The MultiLanguage singleton holds a reference to this handler, so it must be removed
            // here or the closed window would keep receiving language changes.
            MultiLanguage.GetInstance().LanguageChangedEvent -= LanService_LanguageChanged;
            base.OnClosed(e);
        }

        private string productversion;
        private string todaydate;

        public string ProductVersion
        {
            get { return productversion; }
            set { productversion = value; OnNotifyPropertyChanged("ProductVersion"); }
        }
        public string TodayDate
        {
            get { return todaydate; }
            set { todaydate = value; OnNotifyPropertyChanged("TodayDate"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a listener is attached; the name passed must match the
        /// property name for bindings to refresh.
        /// </summary>
        protected void OnNotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void LanService_LanguageChanged(object sender, LanguageChangedEventArgs e)
        {
            // The named elements can be null before the window's content is built, so the method
            // does nothing until all three exist.
            if (this.gd_about_Head != null && this.tb_about_intro != null && this.sp_about_website != null)
            {
                // Only Arabic switches the header, intro and website row to right-to-left. Every
                // other language sets the window and those three back to left-to-right.
                if (MultiLanguage.GetInstance().DefaultLanguage.Name == "ar")
                {
                    this.gd_about_Head.FlowDirection = FlowDirection.RightToLeft;
                    this.tb_about_intro.FlowDirection = FlowDirection.RightToLeft;
                    this.sp_about_website.FlowDirection = FlowDirection.RightToLeft;
                }
                else
                {
                    this.FlowDirection = FlowDirection.LeftToRight;
                    this.gd_about_Head.FlowDirection = FlowDirection.LeftToRight;
                    this.tb_about_intro.FlowDirection = FlowDirection.LeftToRight;
                    this.sp_about_website.FlowDirection = FlowDirection.LeftToRight;
                }
            }
        }
    }
}
