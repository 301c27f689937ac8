/*
 * Lists the accounts parsed from an import file as rows the user can check, lets the user filter
 * and select them, and starts writing the selected ones to the connected device. OnActive wraps
 * each entry of ImportManager's FileDatas in a SelectedDeviceFileInfo and puts it in two places:
 * _infos, the full list, and PasswordFileDatas, the list shown on screen, which searches replace.
 * OnDeactivate empties both lists. AllState and ItemClickCommand keep a three-state "select all"
 * in step with the rows' IsSelected flags. ImportCommand runs a chain of checks that each can end
 * the import, then puts only the selection back into ImportManager.FileDatas and moves to
 * ImportingView.xaml.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AppService;
using CommonRegister.Helpers;
using DeviceService;
using DllWrapper.Register;
using PasswordAnalysis.Controls;
using Backup;
using PasswordAnalysis.Helpers;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.ViewModels;
using PasswordAnalysis.Services;
using PasswordAnalysis.Views;
using PasswordAnalysis.Views.Dialogs;
using System.ComponentModel;
using System.Windows;
using TS.UI;
using TS.UI.Controls;
using TS.UI.Presentations;
using TSCommon;

namespace PasswordAnalysis.ViewModels
{

    /// <summary>
    /// Adds a bindable selection flag to a DeviceFileInfo so a list row can show a checkbox for the
    /// entry.
    /// </summary>
    public class SelectedDeviceFileInfo : DeviceFileInfo, INotifyPropertyChanged
    {
        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // PropertyChanged is raised on every set, even when the value does not change;
                // AllState's guard is what keeps redundant sets from happening.
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }

        /// <summary>
        /// Passes null to the base constructor and then copies the six listed values from fileInfo
        /// by assignment, so the wrapper carries only those values.
        /// </summary>
        public SelectedDeviceFileInfo(DeviceFileInfo fileInfo)
            : base(null)
        {
            this.Account = fileInfo.Account;
            this.Address = fileInfo.Address;
            this.CreationDate = fileInfo.CreationDate;
            this.ModificationDate = fileInfo.ModificationDate;
            this.Password = fileInfo.Password;
            this.Title = fileInfo.Title;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
    /// <summary>
    /// Drives the page where parsed accounts are reviewed and chosen before they are written to the
    /// device.
    /// </summary>
    public class ImportFileDataViewModel : DeviceStateViewModelBase
    {
        private ViewManager _viewManager = PasswordAnalysisFactory.AppService.GetViewManager();
        private KeyChainManager _keychainManager;
        private DeviceManager _deviceManager;
        /// <summary>
        /// Assigned in OnActive only after an active device with a DeviceName has been found;
        /// ImportCommand reads it for the registration and licence checks.
        /// </summary>
        IRegisterService registerobj = null;
        private BackupManager _backupManager;

        /// <summary>
        /// Holds every wrapper for the session. It is never replaced by a search, so the selection
        /// logic and the export both cover rows that a filter currently hides.
        /// </summary>
        private List<SelectedDeviceFileInfo> _infos = new List<SelectedDeviceFileInfo>();
        /// <summary>
        /// true means every row is checked, false means none is, and null means some are.
        /// </summary>
        private bool? allState=false;

        public bool? AllState
        {
            get
            {
                return allState;
            }
            set
            {
                // The inequality check stops a value that has already been applied from touching
                // the rows again. Setting null changes no row: with three rows and one checked,
                // ItemClickCommand sets null, and a later set to true checks all three.
                if (allState != value)
                {
                    allState = value;
                    if (allState.HasValue)
                    {
                        // Only rows whose flag differs are assigned, so unchanged rows raise no
                        // PropertyChanged.
                        _infos.ForEach(item => { if (item.IsSelected != AllState.Value) item.IsSelected = AllState.Value; });
                    }
                    OnNotifyPropertyChanged("AllState");
                }
            }
        }

        private string importTime;

        public string ImportTime
        {
            get
            {
                return importTime;
            }
            set
            {
                importTime = value;
                OnNotifyPropertyChanged("ImportTime");
            }
        }

        /// <summary>
        /// Records ImportFileData as the current other view before going to DisconnectedView.xaml,
        /// and does so only while an active device is still reported.
        /// </summary>
        public override void OnDisconnected()
        {
            base.OnDisconnected();
            var context = _deviceManager.GetActiveDevice();
            //should not popup disconnectview as some time device will disconnect for a while
            if (context != null)
            {
                _viewManager.CurrentOtherView = OtherViewType.ImportFileData;
                Protocols.ChangeView(NavigationOperation.GoToPage, this, "DisconnectedView.xaml");
            }
        }
        /// <summary>
        /// The collection the list binds to. SearchCommand and ClearCommand replace it with a new
        /// collection, and the setter then notifies the binding.
        /// </summary>
        private ObservableCollection<SelectedDeviceFileInfo> passwordFileDatas = new ObservableCollection<SelectedDeviceFileInfo>();

        public ObservableCollection<SelectedDeviceFileInfo> PasswordFileDatas
        {
            get { return passwordFileDatas; }
            set
            {
                passwordFileDatas = value;
                OnNotifyPropertyChanged("PasswordFileDatas");
            }
        }

        /// <summary>
        /// Managers are looked up again on every activation. When no device or device name is
        /// present, the page goes to DisconnectedView.xaml before registerobj, ImportTime or the
        /// rows are set.
        /// </summary>
        public override void OnActive()
        {
            base.OnActive();
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            _keychainManager = PasswordAnalysisFactory.AppService.GetKeychainManager();
            _viewManager.CurrentOtherView = OtherViewType.ImportFileData;
            var deviceContext = _deviceManager.GetActiveDevice();
            if (deviceContext == null || deviceContext.Content.DeviceName == null)
            {
                Protocols.ChangeView(NavigationOperation.GoToPage, this, "DisconnectedView.xaml");
                return;
            }
            registerobj = PasswordAnalysisFactory.AppService.GetRegisterService();
            // Local time in 24-hour form, down to seconds.
            ImportTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Relies on OnDeactivate having cleared both lists, otherwise rows from an earlier
            // visit would be added a second time.
            foreach (var item in Singleton<ImportManager>.GetInstance().FileDatas)
            {
                SelectedDeviceFileInfo deviceFileInfo = new SelectedDeviceFileInfo(item);
                PasswordFileDatas.Add(deviceFileInfo);
                _infos.Add(deviceFileInfo);
            }
             
            // The report label is the file type and the row count joined by "/"; five parsed
            // entries give "<type>/5".
            GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.ShowPass, Singleton<ImportManager>.GetInstance().SelectedFileType.ToString() + "/" + _infos.Count());

        }

        
        /// <summary>
        /// 每次退出界面时，清除界面相关数据；
        /// </summary>
        public override void OnDeactivate()
        {
            _infos.Clear();
            // _infos is already empty here, so the setter's ForEach changes no rows and only
            // resets the header checkbox.
            AllState = false;
            PasswordFileDatas.Clear();
            base.OnDeactivate();
        }
        

        /// <summary>
        /// Each read of the property builds a new command. It recomputes AllState from every row in
        /// _infos, including hidden ones; with 2 of 3 checked the result is null. An empty list
        /// leaves AllState as it was.
        /// </summary>
        public RelayCommand ItemClickCommand
        {
            get
            {
                return new RelayCommand((p) =>
                {
                    if (_infos != null && _infos.Count > 0)
                    {
                        if (_infos.All(q => q.IsSelected))
                        {
                            AllState = true;
                        }
                        else if (_infos.All(q => !q.IsSelected))
                        {
                            AllState = false;
                        }
                        else
                        {
                            AllState = null;
                        }
                    }
                }, null);
            }
        }

        /// <summary>
        /// Rows are filtered with IsSearchMatch on the parameter's text, and empty text restores
        /// the full list. The same wrapper objects are reused, so check marks survive a search.
        /// </summary>
        public RelayCommand SearchCommand
        {
            get
            {
                return new RelayCommand((p) =>
                {
                    if (!string.IsNullOrEmpty(p.ToString()))
                    {
                        var result = _infos.Where(item => item.IsSearchMatch(p.ToString()));
                        PasswordFileDatas = new ObservableCollection<SelectedDeviceFileInfo>(result);
                    }
                    else
                    {
                        PasswordFileDatas = new ObservableCollection<SelectedDeviceFileInfo>(_infos);
                    }
                }, null);
            }
        }

        /// <summary>
        /// Restores the full, unfiltered list, but only when the parameter's text is non-empty.
        /// </summary>
        public RelayCommand ClearCommand
        {
            get
            {
                return new RelayCommand((p) =>
                {
                    if (!string.IsNullOrEmpty(p.ToString()))
                    {
                        PasswordFileDatas = new ObservableCollection<SelectedDeviceFileInfo>(_infos);
                    }
                }, null);
            }
        }

        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand((p) =>
                {
                    Protocols.ChangeView(NavigationOperation.BrowseBack, this, "ImportFileView.xaml");
                }, null);
            }
        }
        /// <summary>
        /// Checks run in this order, and each failure returns early: active device, iOS 10.3.3 or
        /// later, registration, device licence limit, a non-empty selection, and the iCloud
        /// keychain prompt.
        /// </summary>
        public RelayCommand ImportCommand
        {
            get
            {
                return new RelayCommand((p) =>
                {
                    DeviceContext device = _deviceManager.GetActiveDevice();
                    _backupManager = PasswordAnalysisFactory.AppService.GetBackupManager();
                    if (device == null)
                    {
                        Protocols.ChangeView(NavigationOperation.GoToPage, this, "DisconnectedView.xaml");
                        return;
                    }

                    #region iOS10.3.3及以上才能输出
                    // Version compares parts in order, so a ProductVersion of "10.3.2" is below
                    // 10.3.3 and is refused, while "11.0" passes.
                    var minVersion = new Version(10, 3, 3);
                    var deviceVersion = new Version(device.Content.ProductVersion);
                    if (deviceVersion < minVersion)
                    {
                        OkMessageDialog2.ShowOneMessage(TS.UI.MultiLanguage.GetInstance().GetString("device_system_is_lower_than_iOS_please_use_import_function"), "");
                        return;
                    }
                    #endregion

                    // An unregistered copy always ends the import. The function list dialog is
                    // shown on the UI thread, and the registration window opens only when the user
                    // picks the register option there.
                    if (!registerobj.IsRegisted())
                    {
                         
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            if (FunctionsListDialog.ShowFunctionsListDialog() == FunctionsListDialogResult.FunctionsListDialogResult_Register)
                                RegisterHelper.ShowReigster(DialogHelper.GetCultureInfoFromLanguage(""), PasswordAnalysisFactory.AppService.AppConfig.Name, Application.Current.MainWindow);
                        });
                        return;
                    }
                    LicenceInfo info = registerobj.GetLicenceInfo();
                    string appName = PasswordAnalysisFactory.AppService.AppConfig.Name;
                    // A DeviceLimit of 0 skips the licence device check. With a limit of 2, a
                    // device not yet recorded is refused once 2 devices are in use, while a device
                    // already recorded passes at any count.
                    if (info.DeviceLimit != 0)
                    {
                        if (!registerobj.ExistDeviceID(_deviceManager.GetActiveDevice().Content.UniqueDeviceID))
                        {
                            if (registerobj.GetUsedDeviceCount() >= info.DeviceLimit)
                            {
                                string tip = string.Format(MultiLanguage.GetInstance().GetString("register_devicelimited_tip"),
                                    appName);
                                // A new limit dialog opens only when none is already showing.
                                if (DialogManager.DevicesLimitDialog == null)
                                {
                                    TS.UI.Controls.MessageBoxResult messageBoxResult = DialogManager.ShowDevicesLimitDialog(tip);
                                    // No starts a purchase, and the VersionName "ZHCN" selects
                                    // BuyInNxz instead of BuyInOther. Every outcome of the dialog
                                    // ends the import.
                                    if (messageBoxResult == TS.UI.Controls.MessageBoxResult.No)
                                    {
                                        DiscountsHelper.CommonRegisterHelper_ClickBuyEvent();
                                        if (PasswordAnalysisFactory.AppService.AppConfig.VersionName == "ZHCN")
                                        {
                                            BuyProductHelper.BuyInNxz();
                                            return;
                                        }
                                        else
                                        {
                                            BuyProductHelper.BuyInOther();
                                            return;
                                        }
                                        
                                    }
                                    else if (messageBoxResult == TS.UI.Controls.MessageBoxResult.OK)//激活许可证
                                    {
                                        ProductLink.Instance().JumpLink(ProductLinkType.Ios_Register, "");
                                        return;//激活许可证
                                    }
                                    return;
                                }
                                // A devices-limit dialog already open ends the import as well.
                                return;
                            }
                        }
                    }

                    // The selection is taken from _infos, not the displayed list, so checked rows
                    // hidden by a search are still exported.
                    List<SelectedDeviceFileInfo> infos = _infos.FindAll(item => { return item.IsSelected; });
                    // Reported as selected count over total; 2 of 5 checked gives "2/5".
                    GAManager.GetInstance().SendGAReport(GACategory.PassImportDevice, GAction.ExportDevice, infos.Count() + "/" + _infos.Count());
                    if (infos.Count() == 0)
                    {
                        OkMessageDialog2.ShowOneMessage(TS.UI.MultiLanguage.GetInstance().GetString("button_please_select_the_accounts_and_passwords_you_want_to_export"), "");
                    }
                    else
                    {
                        // When the keychain iCloud module is on for the device, a modal
                        // FindMyiPhone dialog is shown, and the import goes on only if its
                        // isCloseFMI flag is set afterwards.
                        if (_backupManager.CheckDeviceiCloudModuleOpen(device.DeviceId, DeviceiCloudModule.Keychain))
                        {
                            var fmi = new FindMyiPhone();
                            fmi.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            fmi.Owner = Application.Current.MainWindow;
                            fmi.ShowDialog();

                            if (!fmi.isCloseFMI)
                                return;
                        }

                        // Overwrites the parsed entries with the selection alone, so if OnActive
                        // runs again it rebuilds the list from these selected entries only.
                        Singleton<ImportManager>.GetInstance().FileDatas = infos.ToList<DeviceFileInfo>();
                        if (device != null)
                        {
                            // When the device has a backup password, a modal password dialog is
                            // shown. Its result is not read here, and the flow then goes on to
                            // CanStart.
                            if (_backupManager.HaveBackupPassword(device.DeviceId))
                            {
                                PasswordMessageDialog passwordDialog = new PasswordMessageDialog(TS.UI.MultiLanguage.GetInstance().GetString("backup_password_msgbox_head_tip_restore"));
                                passwordDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                passwordDialog.Owner = Application.Current.MainWindow;
                                passwordDialog.ShowDialog();
                            }
                            // The page moves to ImportingView.xaml only when the keychain manager
                            // reports it can start; otherwise it stays where it is.
                            if (_keychainManager.CanStart())
                            {
                                Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportingView.xaml");
                            }
                        }
                    }

                }, null);
            }
        }
    }
}
