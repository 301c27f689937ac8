using System.Reflection;
using System.Windows;
using System.Windows.Input;
using TS.MvvmLight.Command;
using TS.UI.Controls;
using TSCommon;
using WindowsBootGeniusShared.Helper;

namespace WindowsBootGenius.Dialogs
{
    public partial class AboutDialog : ModernWindow
    {
        #region Property

        /// <summary>
        /// Each read builds a new command object; running it calls OnJumpToProductHome.
        /// </summary>
        public DelegateCommand<object> JumpToProductHomeCommand
        {
            get
            {
                return new DelegateCommand<object>(OnJumpToProductHome);
            }
        }

        private string aboutWebUrl;
        public string AboutWebUrl
        {
            get { return aboutWebUrl; }
            set { aboutWebUrl = value; }
        }

        private string copyrightNotice;
        public string CopyrightNotice
        {
            get { return copyrightNotice; }
            set { copyrightNotice = value; }
        }

        #endregion Property

        #region Constructor

        public AboutDialog()
        {
            InitializeComponent();
            AboutWebUrl = CenterClient.Instance().GetHomeAddressForAboutShow();
            CopyrightNotice = LanguageHelper.GetString("text_about_us_copyright_cn");
            // Set after the texts: the properties raise no change notification.
            DataContext = this;
        }

        #endregion Constructor

        #region Method

        private void OnJumpToProductHome(object obj)
        {
        }

        #endregion Method

        #region Event

        private void Run_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            CenterClient.Instance().JumpLink(ProductLinkType.Homepage);
        }


        private void Tb_version_Loaded(object sender, RoutedEventArgs e)
        {
            tb_version.Text = Assembly.GetEntryAssembly().GetName().Version.ToString(3);
        }

        #endregion Event

    }
}
