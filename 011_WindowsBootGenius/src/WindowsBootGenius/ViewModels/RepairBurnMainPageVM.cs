/*
 * Drives the rescue media page: a DriveDetector that is created on page load and disposed on
 * unload rebuilds the drive list whenever a drive arrives or is removed, and the first drive in
 * that rebuilt list becomes the default choice. OnCreateBootable works through a chain of checks.
 * These are the registration limit prompts, the erase confirmation, the no-disc and writable
 * tests, and two size checks against the ISO, one for the target and one for a local work drive.
 * Any failing check shows a message and returns. The page shares state with other pages through
 * the CommonVM.Instance singleton, which holds CurSelDevice, CurIsoFileSize,
 * CurHardDiskLargestFreeSpace and CurPageToRemember.
 */
using DllWrapper.Weblog;
using Dolinay;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using TS.MvvmLight.Messaging;
using TS.MvvmLight.Threading;

using WindowsBootGenius.Dialogs;
using WindowsBootGenius.Manager;
using WindowsBootGenius.Models;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;
using WindowsBootGeniusShared.Models;
using LanguageHelper = WindowsBootGeniusShared.Helper.LanguageHelper;

namespace WindowsBootGenius.ViewModels
{
    /// <summary>
    /// View model for the rescue media page. It lists the bootable drives, keeps one checked
    /// selection, and runs the registration, access and space checks before going to the download page.
    /// </summary>
    public class RepairBurnMainPageVM : VMBase
    {
        /// <summary>
        /// Records exceptions that OnCreateBootable and RefreshDevice catch instead of rethrowing.
        /// </summary>
        private static readonly NLog.ILogger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Its DeviceArrived, DeviceRemoved and QueryRemove events each lead to RefreshDevice.
        /// </summary>
        private DriveDetector driveDetector;

        private List<DeviceInfo> _comboBoxListSystem;

        /// <summary>
        /// Backing field for SelectDevice; OnCreateBootable reads it directly as selectDevice as
        /// well as through the property.
        /// </summary>
        private DeviceInfo selectDevice;

        public List<DeviceInfo> ComboBoxListSystem
        {
            get
            {
                return _comboBoxListSystem;
            }

            set
            {
                // Reference comparison, so assigning the same list instance raises nothing.
                if (_comboBoxListSystem != value)
                {
                    _comboBoxListSystem = value;
                    RaisePropertyChanged(() => ComboBoxListSystem);
                }
            }
        }
        public List<DeviceInfo> ComboBoxListDevice
        {
            get
            {
                return _comboBoxListDevice;
            }

            set
            {
                if (_comboBoxListDevice != value)
                {
                    _comboBoxListDevice = value;
                    // The command getters return a new DelegateCommand on each read, so raising
                    // them makes bindings fetch fresh command objects. HasDevice is raised because
                    // it is derived from this list.
                    RaisePropertyChanged(() => ExecutePageLoaded);
                    RaisePropertyChanged(() => SelectDeviceCommand);
                    RaisePropertyChanged(() => ComboBoxListDevice);
                    RaisePropertyChanged(() => HasDevice);
                }
            }
        }



        public DeviceInfo SelectDevice
        {
            get
            {
                return selectDevice;
            }

            set
            {
                // The static object.Equals handles null on either side and uses any Equals
                // override on DeviceInfo.
                if (Equals(selectDevice, value))
                {
                    return;
                }
                selectDevice = value;
                // Rebinds the create command alongside the selection, in the same way the list
                // setter refreshes its commands.
                RaisePropertyChanged(() => ExecuteCreateBootable);
                RaisePropertyChanged(() => SelectDevice);
            }
        }

        public bool HasDevice
        {
            get
            {
                // Comparing with true turns a null list into false as well as an empty one.
                return (this.ComboBoxListDevice?.Any() == true);
            }
        }

        /// <summary>
        /// Starts as an empty list, so HasDevice is false until the first refresh fills it.
        /// </summary>
        private List<DeviceInfo> _comboBoxListDevice = new List<DeviceInfo>();

        public DelegateCommand ExecutePageLoaded
        {
            get
            {
                // A new command instance is built on every read.
                return new DelegateCommand(OnPageLoaded);
            }
        }

        public DelegateCommand ExecutePageUnLoaded
        {
            get
            {
                return new DelegateCommand(OnPageUnLoaded);
            }
        }

        public DelegateCommand ExecuteCreateBootable
        {
            get
            {
                return new DelegateCommand(OnCreateBootable);
            }
        }

        public DelegateCommand ExecuteShowGuide
        {
            get
            {
                return new DelegateCommand(OnShowGuide);
            }
        }

        public DelegateCommand<object> SelectDeviceCommand
        {
            get
            {
                return new DelegateCommand<object>(SelectDeviceChange);
            }
        }

        /// <summary>
        /// Refresh device list
        /// </summary>
        public DelegateCommand RefreshDeviceCommand
        {
            get
            {
                return new DelegateCommand(ComRefreshDevice);
            }
        }

        public DelegateCommand ExecuteShowProblemCommand
        {
            get
            {
                return new DelegateCommand(OnShowProblem);
            }
        }
        public RepairBurnMainPageVM()
        {
        }

        /// <summary>
        /// Navigates to the instruction page.
        /// </summary>
        private void OnShowGuide()
        {
            // The guard stops the guide from being entered again while the instruction module is
            // already current. The current page key is stored first so the guide can return to it.
            if (CommonVM.Instance.CurModule != FunctionModule.Module_Instruction)
            {
                GA.SendGAReport(GACategory.Repair, GAction.RepairBtnClickViewCourse);
                GA.SendGAReport(GACategory.Setting, GAction.SettingBtnClickViewCourse, "FromBurnBurnSettings");
                GA.SendGAReport(GACategory.Instruction, GAction.InstructionPopUpShow, "ViewCourse");

                CommonVM.Instance.CurPageToRemember = Navigate.CurrentPageKey;
                CommonVM.Instance.CurModule = FunctionModule.Module_Instruction;
                BaseHelper.EnterBurnSuccess(EnterBurnSuccessFlag.Other);
                Navigate.NavigateTo(PageToken.BurnSuccessGuidePage);
            }
        }

        private void OnPageLoaded()
        {
            // The cast yields null when the main window's DataContext is another type, and the
            // button update is then skipped.
            MainWindowVM mainWindow = Application.Current.MainWindow.DataContext as MainWindowVM;
            if (mainWindow != null)
            {
                mainWindow.SetLeftButtonsDisabled(false, 1u);
            }

            Win32Helper.SetForegroundWindow(Process.GetCurrentProcess());

            // Each load makes a new detector, and unload disposes it. The paired removal and
            // addition keep each handler attached only once on it.
            driveDetector = new DriveDetector();
            if (driveDetector != null)
            {
                driveDetector.DeviceArrived -= OnDriveArrived;
                driveDetector.DeviceRemoved -= OnDriveRemoved;
                driveDetector.QueryRemove -= OnQueryRemove;

                driveDetector.DeviceArrived += OnDriveArrived;
                driveDetector.DeviceRemoved += OnDriveRemoved;
                driveDetector.QueryRemove += OnQueryRemove;
            }

            // RefreshDevice blocks behind a modal loading dialog until the list is rebuilt, so the
            // reports below count the refreshed list. A null list reports 0.
            RefreshDevice();

            GA.SendGAReport(GACategory.Instruction, GAction.RepairPageView, string.Format("{0}", this.ComboBoxListDevice?.Count ?? 0));
            GA.SendGAMultiReport(GACategory.Instruction, GAction.RepairPageViewWithOpticaldrives, CommonHelper.GACheckInLabel(ComboBoxListDevice));
        }

        private void OnPageUnLoaded()
        {
            // Covers an unload with no earlier load; the handlers are removed before Dispose so
            // the disposed detector keeps no reference to this view model.
            if (driveDetector != null)
            {
                driveDetector.DeviceArrived -= OnDriveArrived;
                driveDetector.DeviceRemoved -= OnDriveRemoved;
                driveDetector.QueryRemove -= OnQueryRemove;
                driveDetector.Dispose();
            }
        }

        private void OnDriveArrived(object sender, DriveDetectorEventArgs e)
        {
            // Every drive event rebuilds the whole list and shows the loading dialog again.
            RefreshDevice();
        }

        private void OnDriveRemoved(object sender, DriveDetectorEventArgs e)
        {
            RefreshDevice();
        }

        private void OnQueryRemove(object sender, DriveDetectorEventArgs e)
        {
            RefreshDevice();
        }

        private void SelectSystemChange(object para)
        {
            DeviceInfo device = para as DeviceInfo;

            GA.SendGAReport(GACategory.Repair, GAction.RepairBtnClickSelectSystem, device.deviceName);

            // Unchecks every system entry so that at most the passed one stays checked.
            ComboBoxListSystem.ForEach(x =>
            {
                x.IsChecked = false;
            });
            if (device != null)
            {
                device.IsChecked = true;
            }
        }

        private void SelectDeviceChange(object para)
        {
            DeviceInfo device = para as DeviceInfo;
            // Ignores parameters that are not a DeviceInfo, and clicks on the entry that is
            // already checked, so no manual change is reported for them.
            if (device == null)
            {
                return;
            }

            if (device.IsChecked)
            {
                return;
            }

            GA.SendGAReport(GACategory.Repair, GAction.RepairDeviceChange, "Manually");

            // Keeps exactly one checked entry. Assigning SelectDevice afterwards raises the change
            // notifications for the new choice.
            ComboBoxListDevice.ForEach(x =>
            {
                x.IsChecked = false;
            });
            if (device != null)
            {
                device.IsChecked = true;
                SelectDevice = device;
            }
        }

        public void OnCreateBootable()
        {
            // With nothing selected the user is sent to the problem page instead of starting the
            // burn.
            if (SelectDevice == null)
            {
                Navigate.NavigateTo(PageToken.RepairSolveProblemPage);
                return;
            }
            CommonVM.Instance.CurSelDevice = SelectDevice;

            // Every type other than USB is labelled DVD here, while the disk_info label below
            // names only Device_CD as CD-DVD and treats all other types as USB.
            var type = CommonVM.Instance.CurSelDevice.deviceType == BootableDevice.Device_USB ? "USB" : "DVD";
            GA.SendGAReport(GACategory.Instruction, GAction.RepairMediaTypeSelection, type ?? "");

            string disk_info = "";
            string format = "";
            // This sits outside the main try. DriveFormat throws for a drive that is not ready,
            // such as an empty optical drive, or one without a letter, so the report then carries
            // "null" as the format. rootDirectory has the shape "(E:) ", so the letter is taken out.
            try
            {
                DriveInfo diDest = new DriveInfo(selectDevice.rootDirectory.Substring(1, 2));
                format = diDest.DriveFormat;
            }
            catch { format = "null"; }

            string type_distinct = selectDevice.deviceType == BootableDevice.Device_CD ? "CD-DVD" : "USB";
            // For example, a writable USB stick formatted NTFS gives "USB_NTFS_<size>_RW", where
            // the size text comes from SizeStringHelper. An empty optical drive gives
            // "CD-DVD_null_<size>_…".
            disk_info = string.Format("{0}_{1}_{2}_{3}", type_distinct, format, SizeStringHelper.GetByteSizeString(selectDevice.totalSpace, true, 2, SizeUnit.Auto, true), (!selectDevice.writable ? "R" : "RW"));
            GA.SendGAReport(GACategory.Update, GAction.UpdateRepairMediaInformation, "BurnStart");
            GA.SendGAReport(GACategory.Update, GAction.UpdateRepairMediaDestinationChoice, disk_info);
            try
            {
                if (selectDevice.deviceType == BootableDevice.Device_USB)
                {
                    GA.SendGAReport(GACategory.Repair, GAction.RepairBtnClickUSBDevice, string.Format("UsbDrive_{0}", SizeStringHelper.GetByteSizeString(selectDevice.totalSpace, true, 1, SizeUnit.Auto, true)));
                }
                else
                {
                    GA.SendGAReport(GACategory.Repair, GAction.RepairBtnClickUSBDevice, string.Format("VCDDVD_{0}", SizeStringHelper.GetByteSizeString(selectDevice.totalSpace, true, 1, SizeUnit.Auto, false)));
                }

                // Only unregistered users reach ShowLimit. A true result ends the flow before the
                // confirmation dialogs.
                if (!Weblog.Instance().IsRegsitered() && RegisterLimitTimingMgr.Instance.ShowLimit(PopupTimingFlag.Clickcreat, "Repair", GACategory.Burn, GAction._numDot_21BuyPop_up))
                    return;

                GA.SendGAReport(GACategory.Repair, GAction.RepairPopupView);

                // The list can be rebuilt by drive events while a modal dialog is open, and
                // InitDevicesList sets SelectDevice to null when no drive remains, so the
                // selection is checked again after each dialog.
                if (SelectDevice == null)
                {
                    GA.SendGAReport(GACategory.Instruction, GAction.RepairPopupNoButton, "Nodevice");
                    MessageManager.ShowMessage(LanguageHelper.GetString("text_error_drive_disconnect_retry"), LanguageHelper.GetString("text_button_ok9"), null, IconModel.Warning);

                    return;
                }

                var msg = string.Format(LanguageHelper.GetString("text_msg_erase_all_data_in_disk"), SelectDevice.deviceName);
                GA.SendGAReport(GACategory.Instruction, GAction.RepairEraseDataPopupView, "Null");
                // Only the first button (Continue) goes on. Cancel or closing the message returns.
                if (MessageManager.ShowMessage(msg, LanguageHelper.GetString("text_button_continue"), LanguageHelper.GetString("text_button_cancel"), IconModel.Warning) != MsgReturnModel.ButtonFirst)
                    return;


                // An unregistered user gets the full limit dialog when RegisterLimitTimingMgr's
                // _isFailGetJsonFlag is set, and only the FreeTrial choice continues. Without that
                // flag, ShowLimit is asked again with Confirm timing.
                if (!Weblog.Instance().IsRegsitered())
                {
                    if (RegisterLimitTimingMgr.Instance._isFailGetJsonFlag)
                    {
                        GA.SendGAReport(GACategory.Repair, GAction.RepairRestrictionsOpen);

                        RegisterLimitDialog dlg = new RegisterLimitDialog();
                        dlg.Owner = Application.Current.MainWindow;
                        dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        dlg.SetFrom("Repair");
                        dlg.ShowDialog();
                        if (dlg.ReturnModel != RegisterDlgReturnModel.FreeTrial)
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (RegisterLimitTimingMgr.Instance.ShowLimit(PopupTimingFlag.Confirm, "Repair", GACategory.Burn, GAction._numDot_21BuyPop_up))
                            return;
                    }
                }

                // Reads CurSelDevice, which was stored before the dialogs, not the SelectDevice
                // that a refresh may have replaced.
                var myMediaType = CommonVM.Instance.CurSelDevice.deviceType == BootableDevice.Device_USB ? "USB" : "DVD";
                GA.SendGAReport(GACategory.Instruction, GAction.UpdateRepairBurnConfirmation, myMediaType ?? "");

                GA.SendGAReport(GACategory.Repair, GAction.RepairPopupOKButton);

                if (SelectDevice == null)
                {
                    GA.SendGAReport(GACategory.Instruction, GAction.RepairPopupNoButton, "Nodevice");
                    MessageManager.ShowMessage(LanguageHelper.GetString("text_error_drive_disconnect_retry"), LanguageHelper.GetString("text_button_ok9"), null, IconModel.Warning);
                    return;
                }
                // A device carrying this particular error code is reported to the user as a drive
                // with no disc.
                if (SelectDevice.errorCode == -1062600190)
                {
                    GA.SendGAReport(GACategory.Instruction, GAction.RepairPopupNoButton, "Nodevice");
                    MessageManager.ShowMessage(LanguageHelper.GetString("msg_error_no_disc_in_drive"), LanguageHelper.GetString("text_button_ok9"), null, IconModel.Warning);
                    return;
                }
                // A read-only medium stops the flow with a no-access message.
                if (!SelectDevice.writable)
                {
                    GA.SendGAReport(GACategory.Update, GAction.UpdateRepairMediaInformation, "DiskNRW");
                    GA.SendGAReport(GACategory.Instruction, GAction.RepairPopupNoButton, "NoAccess");
                    MessageManager.ShowMessage(LanguageHelper.GetString("text_msg_have_no_access_to_write"), LanguageHelper.GetString("text_button_ok2"), null, IconModel.Warning);
                    return;
                }

                //check targe disk space size
                long diskspec_target_usb = SelectDevice.totalSpace;
                long diskspec_source_ISOsize = CommonVM.Instance.CurIsoFileSize;
                // The comparison uses totalSpace rather than free space, since the earlier prompt
                // warns that all data on the device is erased. Equal sizes also fail: an
                // 8,000,000,000-byte device with an 8,000,000,000-byte ISO is rejected.
                if (diskspec_target_usb <= diskspec_source_ISOsize)
                {
                    GA.SendGAReport(GACategory.Update, GAction.UpdateRepairMediaInformation, "TargetDiskInsufficientSpaceTips");
                    GA.SendGAReport(GACategory.Instruction, GAction.RepairPopupNoButton, "NoSpace");
                    MessageManager.ShowMessage(
                        string.Format(LanguageHelper.GetString("text_msg_usb_disk_space_not_enough"),
                                      SelectDevice.deviceName, SizeStringHelper.GetByteSizeString(diskspec_source_ISOsize, true, 1, SizeUnit.Auto, true)),
                        LanguageHelper.GetString("text_button_ok"), null, IconModel.Warning);
                    return;
                }

                //check the drive which contained bootinformation maker module free space size 
                // The work folder goes on the fixed drive with the most free space that is not on the device to burn.
                CommonVM.Instance.CurHardDiskLargestFreeSpace = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed && d.IsReady
                        && (SelectDevice.rootDirectory ?? string.Empty).IndexOf("(" + d.Name.Substring(0, 2) + ")", StringComparison.OrdinalIgnoreCase) < 0)
                    .OrderByDescending(d => d.TotalFreeSpace).Select(d => d.Name).FirstOrDefault() ?? string.Empty;
                // With "D:\" this gives "D:\WBG_ISO_TSCN", and its first character "D" names the
                // drive whose free space is checked.
                var dirtempwork = Path.Combine(CommonVM.Instance.CurHardDiskLargestFreeSpace, "WBG_ISO_TSCN");
                DriveInfo dstdriveinfo = new DriveInfo(dirtempwork.Substring(0, 1));
                // As with the target check, free space equal to the ISO size is not enough.
                if (dstdriveinfo.TotalFreeSpace <= diskspec_source_ISOsize)
                {
                    GA.SendGAReport(GACategory.Update, GAction.UpdateRepairMediaInformation, "PCInsufficientSpaceTips");
                    GA.SendGAReport(GACategory.Instruction, GAction.RepairPopupNoButton, "NoSpace");
                    MessageManager.ShowMessage(
                        string.Format(LanguageHelper.GetString("text_msg_local_disk_space_not_enough"),
                                      Path.GetPathRoot(dirtempwork), SizeStringHelper.GetByteSizeString(diskspec_source_ISOsize, true, 1, SizeUnit.Auto, true)),
                        LanguageHelper.GetString("text_button_ok1"), null, IconModel.Warning);
                    return;
                }

                // Reached only after every check above has passed.
                Navigate.NavigateTo(PageToken.RepairDownloadPage);
            }
            catch (Exception ex)
            {
                // Any exception thrown by the checks ends here without navigating to the download page.
                logger.Error(string.Format("RepairBurn error{0}", ex));
                MessageManager.ShowMessage(LanguageHelper.GetString("text_burning_failed_try_again"), LanguageHelper.GetString("text_button_ok9"), null, IconModel.Warning);
                return;
            }
        }


        private void ComRefreshDevice()
        {
            // The manual refresh sends a report first, then rebuilds the list in the same way as a
            // drive event.
            GA.SendGAReport(GACategory.Instruction, GAction.InstructionPopUpShow, "Refresh");
            RefreshDevice();
        }

        /// <summary>
        /// Shows the same limit dialog as the inline block in OnCreateBootable. It returns true,
        /// meaning stop, unless the user picks FreeTrial.
        /// </summary>
        private bool OpenRegLimitDialog()
        {
            GA.SendGAReport(GACategory.Repair, GAction.RepairRestrictionsOpen);

            RegisterLimitDialog dlg = new RegisterLimitDialog();
            dlg.Owner = Application.Current.MainWindow;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dlg.SetFrom("Repair");
            dlg.ShowDialog();
            if (dlg.ReturnModel != RegisterDlgReturnModel.FreeTrial)
            {
                return true;
            }
            return false;
        }

        private void RefreshDevice()
        {
            LoadingDialog loading = new LoadingDialog();
            // Without a main window there is no owner for the dialog, and the method returns
            // without rebuilding the list.
            if (Application.Current?.MainWindow == null)
                return;

            loading.Owner = Application.Current.MainWindow;
            loading.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Updating the list runs on a worker task while the modal loading dialog blocks this
            // method. The continuation runs whether InitDevicesList succeeds or throws, so the
            // dialog always closes; a throw is logged.
            Task taskDevices = new Task(() =>
            {
                InitDevicesList();
            });

            // The continuation is not started on the UI thread, so closing the dialog is
            // marshalled through DispatcherHelper. The report after it runs off the UI thread.
            taskDevices.ContinueWith((p) =>
            {
                if (p.IsFaulted)
                {
                    logger.Error(string.Format("RefreshDevice error{0}", p.Exception));
                }
                DispatcherHelper.SyncRunOnUI(() =>
                {
                    loading.Close();
                });
                GA.SendGAMultiReport(GACategory.Instruction, GAction.RepairPageViewWithOpticaldrives, CommonHelper.GACheckInLabel(ComboBoxListDevice));
            });
            taskDevices.Start();

            // Blocks until the continuation closes the dialog, so callers see the list after
            // InitDevicesList has finished or failed.
            loading.ShowDialog();
        }

        private void OnShowProblem()
        {
            GA.SendGAReport(GACategory.Instruction, GAction.InstructionPopUpShow, "ViewTips");
            // Stores the current page key so the problem page can return here.
            CommonVM.Instance.CurPageToRemember = Navigate.CurrentPageKey;

            Navigate.NavigateTo(PageToken.RepairSolveProblemPage);
        }

        /// <summary>
        /// Runs on the worker task from RefreshDevice, so the property setters raise their
        /// notifications from that thread. The list is sorted by rootDirectory, so "(D:) " comes
        /// before "(E:) ", and the first entry replaces the current selection, including a manual
        /// one, whenever it is a different object.
        /// </summary>
        private void InitDevicesList()
        {
            // Assigning through the property raises the list notifications even for this empty
            // placeholder.
            if (ComboBoxListDevice == null)
            {
                ComboBoxListDevice = new List<DeviceInfo>();
            }

            if (ComboBoxListDevice != null)
            {
                List<DeviceInfo> deviceLs = DeviceManager.GetAllBootableDevices();
                ComboBoxListDevice = deviceLs.OrderBy(p => p.rootDirectory).ToList();
                DeviceInfo tmpdevice = ComboBoxListDevice.FirstOrDefault();
                // A rebuilt list may hold new objects for the same drive. The field comparison
                // below therefore decides whether the change counts as a new default for
                // reporting.
                if (SelectDevice != tmpdevice)
                {
                    bool report = false;
                    if (SelectDevice == null)
                    {
                        report = true;
                    }
                    else if (tmpdevice != null)
                    {
                        if (SelectDevice.deviceName != tmpdevice.deviceName || SelectDevice.rootDirectory != tmpdevice.rootDirectory ||
                            SelectDevice.index != tmpdevice.index || SelectDevice.totalSpace != tmpdevice.totalSpace || SelectDevice.deviceType != tmpdevice.deviceType)
                        {
                            report = true;
                        }
                    }
                    // When the new list is empty, tmpdevice is null and the selection is cleared
                    // without a report. A change from no selection to the first drive is reported
                    // as "Default".
                    SelectDevice = tmpdevice;
                    if (SelectDevice != null)
                    {
                        SelectDevice.IsChecked = true;
                        if (report)
                        {
                            GA.SendGAReport(GACategory.Repair, GAction.RepairDeviceChange, "Default");
                        }
                    }
                }
            }
        }
    }
}
