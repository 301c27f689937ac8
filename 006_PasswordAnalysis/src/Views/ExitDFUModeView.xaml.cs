/*
 * Code-behind for the guidance page on leaving DFU mode, which acts as its own DataContext so the
 * XAML can bind DeviceType and BackCommand. On Loaded it converts the active device's product type
 * into a device type label. It also keeps the previous-records button in step with the history
 * manager, like the other connection pages. Both product buttons open the same ReiBoot product
 * link. The records button reports to analytics and opens the history subpage.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using TS.UI.Presentations;
using PasswordAnalysis.ViewModels;
using AppService;
using PasswordAnalysis.Services;
using DeviceService;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;

namespace PasswordAnalysis.Views
{
    /// <summary>
    /// ExitDFUModeView.xaml 的交互逻辑
    /// </summary>
    public partial class ExitDFUModeView : ViewBase
    {
        /// <summary>
        /// Every get returns a new command. Running it browses back from this view and then
        /// navigates to the main page.
        /// </summary>
        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    Protocols.ChangeView(NavigationOperation.BrowseBack,this,"ViewPMView.xaml");
                    Protocols.NavigateToMain();
                });
            }
        }
        private HistoryManager _historyManager;
        private DeviceManager _deviceManager;

        private string deviceType;

        public string DeviceType
        {
            get { return deviceType; }
            // Raising the change notification lets the bound label refresh once Loaded sets the
            // device type.
            set
            {
                deviceType = value;
                OnPropertyChanged("DeviceType");
            }
        }


        public ExitDFUModeView()
        {
            _historyManager = PasswordAnalysisFactory.AppService.GetHistoryManager();
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            // DataContext is set before InitializeComponent, so the XAML bindings resolve against
            // this instance.
            this.DataContext = this;
            this.InitializeComponent();
        }

        #region UI Events
        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
            DeviceContext device = _deviceManager.GetActiveDevice();
            // With no active device, DeviceType is left unchanged.
            if(device!=null)
                DeviceType = AppService.Helper.ProductTypeToDeviceType.Convert(device.Content.ProductType);

            _historyManager.HistoryCountChangedEvent -= new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);
            _historyManager.HistoryCountChangedEvent += new HistoryCountChangedEventHandler(_historyManager_HistoryCountChangedEvent);

            // Sets the starting visibility, since the subscribed event only reports later changes.
            view_prepassword.Visibility = _historyManager.HasHistory() ? Visibility.Visible : Visibility.Hidden;
        }

        private void _historyManager_HistoryCountChangedEvent(object sender, int count)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (view_prepassword != null)
                    view_prepassword.Visibility = _historyManager.HasHistory() ? Visibility.Visible : Visibility.Hidden;
            });
        }

        private void btn_reiboot_Click(object sender, RoutedEventArgs e)
        {
            TSCommon.ProductionHeader.Instance().JumpLink(TSCommon.ProductLinkType.Product, PasswordAnalysisFactory.AppService.AppConfig.ProductCategory_ReiBoot);
        }
        private void btn_Download_Now_Click(object sender, RoutedEventArgs e)
        {
            TSCommon.ProductionHeader.Instance().JumpLink(TSCommon.ProductLinkType.Product, PasswordAnalysisFactory.AppService.AppConfig.ProductCategory_ReiBoot);
        }

        #endregion
        private void btn_view_prepassword_Click(object sender, RoutedEventArgs e)
        {
            // Here the report is sent directly on the UI thread before switching to the history
            // subpage.
            GAManager.GetInstance().SendGAReport(GACategory.PreviousFiles, GAction.ViewPreviousFiles, "DFUPage");
            ViewManager.ChangeMainSubpageView(ModuleLocation.History);
        }
    }
}
