/*
 * Lets the user pick which password manager the exported passwords came from, once a device is
 * connected. On activation it builds a device label from the active device's name and product
 * type, subscribes to language changes, and calls ChangeLanguage to build the localized caption
 * and the six-entry source list. SelectionCommand stores the chosen type in the shared
 * ImportManager singleton. NextCommand reads that type back and either warns that nothing is
 * chosen or records it in the ViewManager and opens the tutorial page. The device-state overrides
 * send the user to the disconnected, recovery-mode or DFU-mode pages.
 */
using AppService;
using DeviceService;
using PasswordAnalysis.Controls;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using TS.UI;
using TS.UI.Presentations;

namespace PasswordAnalysis.ViewModels
{
    public class ImportSourceViewModel : DevConnectedViewModel
    {
        /// <summary>
        /// The ViewManager is shared with other views. NextCommand and OnDisconnected write to it
        /// so that later pages know which tutorial to show and which page they came from.
        /// </summary>
        private readonly ViewManager _viewManager = PasswordAnalysisFactory.AppService.GetViewManager();
        private string deviceInfo;
        private DeviceManager _deviceManager;
        /// <summary>
        /// Device stays null when the active device or its name is missing. ChangeLanguage then
        /// formats the caption with a null argument, which string.Format renders as an empty
        /// string.
        /// </summary>
        public string Device;
        private string importFileTypeMore;
        private ObservableCollection<ImportItemInfo> itemFiles = new ObservableCollection<ImportItemInfo>();
        public string DeviceInfo
        {
            get { return deviceInfo; }
            set
            {
                deviceInfo = value;
                OnNotifyPropertyChanged("DeviceInfo");
            }
        }
        public ObservableCollection<ImportItemInfo> ItemFiles
        {
            get { return itemFiles; }
            set
            {
                OnNotifyPropertyChanged("ItemFiles");
            }
        }
        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand(p=>{
                    Protocols.ChangeView(NavigationOperation.BrowseBack, this, "ImportView.xaml");
                }, null);
            }
        }
        public RelayCommand NextCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    // SelectedFileType lives in the ImportManager singleton and is set by
                    // SelectionCommand, so the selection survives independently of this view model
                    // instance.
                    var fileType = Singleton<ImportManager>.GetInstance().SelectedFileType;
                    if (fileType == ImportFileType.None)
                    {
                        // When nothing is chosen, the literal "Null" is sent as the report label
                        // in place of a type name, and the page does not change.
                        GAManager.GetInstance().SendGAReport( GACategory.PassImportDevice, GAction.PassSource,  "Null");
                        OkMessageDialog2.ShowOneMessage(
                                MultiLanguage.GetInstance().GetString(
                                        "please_select_the_program_that_export_password_firstly"),
                                "");
                    }
                    else
                    {
                        _viewManager.CurrentPwdTutorialType = fileType;
                        GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.PassSource, fileType.ToString());
                        // This timestamp is taken right before the tutorial page is opened.
                        _viewManager.StandingTime = System.DateTime.Now;
                        Protocols.ChangeView(NavigationOperation.GoToPage, this, "PasswordTutorialView.xaml");
                    }}, null);
            }
        }
        public RelayCommand SelectionCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    // The command parameter must be a boxed ImportFileType. Any other value,
                    // including null, throws when it is cast here.
                    var passwordManagerType = (ImportFileType)p;
                    Singleton<ImportManager>.GetInstance().SelectedFileType = passwordManagerType;
                    ImportManager.CheckSelectFileType();
                }, null);
            }
        }
        public override void OnActive()
        {
            base.OnActive();
            MultiLanguage.GetInstance().LanguageChangedEvent += ChangeLanguage;

            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            var activeDevice = _deviceManager.GetActiveDevice();
            // The label needs both a device and a device name. Otherwise only diagnostics are
            // logged; the null-conditional accesses keep a null device from throwing while
            // logging.
            if (activeDevice !=null && activeDevice.Content.DeviceName!=null)
            {
                // For example, device name A with a product type that converts to B gives the
                // label "A(B)".
                Device = activeDevice.Content.DeviceName + "(" + AppService.Helper.ProductTypeToDeviceType.Convert(activeDevice.Content.ProductType) + ")";
            }
            else
            {
                LoggerService.WriteLog("activeDevice data  error");
                LoggerService.WriteLog("activeDevice content deviceName=" + activeDevice?.Content?.DeviceName);
                LoggerService.WriteLog(string.Format("device have islocked={0}", activeDevice?.IsLocked));
                LoggerService.WriteLog(string.Format("device have trust={0}", activeDevice?.IsTrust));
            }
            // Calling the handler directly with null arguments builds the caption and the list
            // once on activation, not only after a later language switch.
            ChangeLanguage(null, null);
        }

        /// <summary>
        /// The same collection instance is cleared and refilled, so bound views receive Clear and
        /// Add notifications rather than needing a new collection. The Custom entry takes its name
        /// from importFileTypeMore, which ChangeLanguage sets just before calling this.
        /// </summary>
        private void AddImportItemInfo()
        {
            if (itemFiles!=null)
            {
                itemFiles.Clear();
            }
            itemFiles.Add(new ImportItemInfo { FileType=ImportFileType.Chrome, Name= "Chrome" });
            itemFiles.Add(new ImportItemInfo { FileType = ImportFileType.OnePassword, Name = "1Password" });
            itemFiles.Add(new ImportItemInfo { FileType = ImportFileType.LastPass, Name = "LastPass" });
            itemFiles.Add(new ImportItemInfo { FileType = ImportFileType.Dashlane, Name = "Dashlane" });
            itemFiles.Add(new ImportItemInfo { FileType = ImportFileType.Keeper, Name = "Keeper" });
            itemFiles.Add(new ImportItemInfo { FileType = ImportFileType.Custom, Name = importFileTypeMore });
        }

        private void ChangeLanguage(object sender, LanguageChangedEventArgs args)
        {
            // The localized string is a format pattern, and the Device label fills its first
            // placeholder.
            DeviceInfo = string.Format(MultiLanguage.GetInstance().GetString("has_connected_successful"), Device);
            importFileTypeMore = MultiLanguage.GetInstance().GetString("custom_import_passwords");
            AddImportItemInfo();
        }

        public override void OnDisconnected()
        {
            base.OnDisconnected();
            // Navigation happens only while the device manager still reports an active device.
            // CurrentOtherView records this page as the origin for the disconnected view.
            if (PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice() != null)
            {
                _viewManager.CurrentOtherView = OtherViewType.ImportSource;
                Protocols.ChangeView(NavigationOperation.GoToPage, this, "DisconnectedView.xaml");
            }
        }

        public override void OnRecoveryConnected()
        {
            base.OnRecoveryConnected();
            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ExitRecoveryModeView.xaml");
        }

        public override void OnDfuConnected()
        {
            base.OnDfuConnected();
            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ExitDFUModeView.xaml");
        }
    }
}
