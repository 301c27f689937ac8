/*
 * Drives the page where the user picks the disk to migrate the system to. It loads the disk list
 * from MigrateBaseHelper, splitting it into the one disk flagged as source and the rest as
 * targets, and can reload it through a modal refresh dialog, either on request or after a device
 * change the user confirms. Device-change events are detached while a refresh or the start flow
 * runs and attached again afterwards, and the isUpdate flag drops device events while an earlier
 * comparison is still pending. Starting checks the disks again, asks for confirmation, stores
 * source and target ids on MigrateBaseHelper, reports analytics and navigates on. Leaving the page
 * detaches the window, device and language handlers.
 */
using AppService.Component;
using static AppService.Component.Components;
using SharedResouce.GAEnum;
using SystemMigrationPlugin.Adorner;
using SystemMigrationPlugin.Dialogs;
using SystemMigrationPlugin.Enums;
using SystemMigrationPlugin.Helper;
using SystemMigrationPlugin.Models;
using TS.MvvmLight;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.Views;
using TS.UI.Presentations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SystemMigrationPlugin.ViewModels
{
    public class TargetDiskCheckVM : ViewModelBase
    {
        //  是否进行刷新操作
        private bool isUpdate = true;
        private System.Windows.Forms.Timer _timerGetTime;
        private FlowDirection _flowDirection;
        /// <summary>
        /// Lower-cased once from AppConfig.Site when the instance is created; the setter stores
        /// later values exactly as given, without lowering them.
        /// </summary>
        private string _site = AppConfig.Site.ToLower();
        /// <summary>
        /// Holds every loaded disk except the source. GotoPage and GAClickStart both take the
        /// chosen target as the first entry with IsChecked set.
        /// </summary>
        private ObservableCollection<SingleDiskInfo> _targetDiskInfos = new ObservableCollection<SingleDiskInfo>();
        /// <summary>
        /// Starts as an empty placeholder. InitSource and RefreshDiskInfo replace it with the first
        /// disk flagged IsSourceDisk, which is null if no disk carries the flag.
        /// </summary>
        private SingleDiskInfo _sourceDiskInfo = new SingleDiskInfo();
        private bool _isShowTips;

        /// <summary>
        /// Resolved from the SimpleIoc container on every read instead of being kept in a field.
        /// </summary>
        public NavigationService<PageToken> _navigate { get => SimpleIoc.Default.GetInstance<NavigationService<PageToken>>(); }

        public FlowDirection FlowDirection
        {
            get
            {
                return _flowDirection;
            }
            set
            {
                // Notifies only on a real change, so repeated language events for the same culture
                // do not rebind.
                if (_flowDirection != value)
                {
                    _flowDirection = value;
                    RaisePropertyChanged("FlowDirection");
                }
            }
        }

        public string Site
        {
            get
            {
                return this._site;
            }
            set
            {
                if (this._site != value)
                {
                    this._site = value;

                    base.RaisePropertyChanged("Site");
                }
            }
        }

        public ObservableCollection<SingleDiskInfo> TargetDiskInfos
        {
            get
            {
                return _targetDiskInfos;
            }
            set
            {
                // Replaces the whole collection, so bindings receive a new instance. A second
                // notification is also raised under the name TargetDiskCheckVM.
                _targetDiskInfos = value;
                base.RaisePropertyChanged("TargetDiskInfos");
                base.RaisePropertyChanged("TargetDiskCheckVM");
            }
        }
        public SingleDiskInfo SourceDiskInfo
        {
            get
            {
                return _sourceDiskInfo;
            }
            set
            {
                // There is no equality check here, so assigning the same disk still raises the
                // notification.
                _sourceDiskInfo = value;
                base.RaisePropertyChanged("SourceDiskInfo");

            }
        }

        public bool IsShowTips
        {
            get
            {
                return _isShowTips;
            }
            set
            {
                _isShowTips = value;
                RaisePropertyChanged("IsShowTips");
            }
        }


        public RelayCommand RefreshDiskInfoCommand
        {
            get
            {
                // Each read builds a new RelayCommand; the commands themselves hold no state.
                return new RelayCommand(p => RefreshDiskInfo());
            }
        }
        public RelayCommand StartCommand
        {
            get
            {
                return new RelayCommand(p => GotoPage());
            }
        }
        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand(p => BackPage());
            }
        }
        public RelayCommand UnLoadCommand
        {
            get
            {
                return new RelayCommand(p => UnLoad());
            }
        }

        /// <summary>
        /// Loads the disks before any handler is attached, so an exception from InitSource leaves
        /// the constructor with no subscriptions made.
        /// </summary>
        public TargetDiskCheckVM()
        {
            CommInterfaceHelper.logBase.Info("TargetDiskCheckView Init----");
            InitSource();
            // Removing each handler before adding it keeps this instance's delegate on each event
            // at most once.
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= TargetDiskCheckVM_Closing;
            CommInterfaceHelper.native.GetCurrentWindow().Closing += TargetDiskCheckVM_Closing;
            CommInterfaceHelper.DeviceChangedEvent -= CheckDiskRefresh;
            CommInterfaceHelper.DeviceChangedEvent += CheckDiskRefresh;
            Components.LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            Components.LanSer.LanguageChangedEvent += LanSer_LanguageChangedEvent;

            // Only ar-AE switches the page to right-to-left here. For any other culture the field
            // keeps its default, LeftToRight.
            if (Components.LanSer.CurrentInfo.Culture.Name == "ar-AE")
            {
                FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
        }

        /// <summary>
        /// Only logs. It never sets e.Cancel, so the window closes as usual.
        /// </summary>
        private void TargetDiskCheckVM_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommInterfaceHelper.logBase.Info("TargetDiskCheckPage Click CloseButton-----------");
        }

        private void LanSer_LanguageChangedEvent(object sender, LanguageChangedEventArgs e)
        {
            // Unlike the constructor, this also switches back to LeftToRight when the new culture
            // is not ar-AE.
            if (e.NewValue.Culture.Name == "ar-AE")
            {
                FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// Shows RefreshLoadDialog modally over a dimmed page, then reads the list that
        /// MigrateBaseHelper.DiskInfos holds afterwards. Device events stay detached the whole
        /// time, so device changes during the refresh queue no further comparison.
        /// </summary>
        private void RefreshDiskInfo()
        {
            CommInterfaceHelper.logBase.Info("TargetDiskCheckView RefreshDisk Self----start");
            CommInterfaceHelper.DeviceChangedEvent -= CheckDiskRefresh;
            Window dialog = new RefreshLoadDialog
            {
                Owner = CommInterfaceHelper.native.GetCurrentWindow()
            };
            // The overlay is placed on the adorner layer of the element named ContentFrame in the
            // owner window, so only that part of the owner is dimmed.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(dialog.Owner.GetChildObject<ContentPresenter>("ContentFrame"));
            // The overlay colour is black with alpha 90 out of 255, which is about 35% opaque.
            GrayWindowAdorner grayAdorner = new GrayWindowAdorner(adornerLayer)
            {
                Child = new Border
                {
                    Background = new SolidColorBrush(Color.FromArgb(90, 0, 0, 0))
                }
            };
            adornerLayer.Add(grayAdorner);
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowInTaskbar = false;
            // ShowDialog blocks until the dialog closes, so the overlay is removed and the list is
            // read only after that.
            dialog.ShowDialog();
            if (adornerLayer != null)
            {
                adornerLayer.Remove(grayAdorner);
            }
            MigrateBaseHelper migrateBase = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();
            // If the list is null or empty, the current source and targets stay as they were.
            if (migrateBase.DiskInfos?.Any() == true)
            {
                SourceDiskInfo = migrateBase.DiskInfos.FirstOrDefault(s => s.IsSourceDisk);
                // After a refresh the first target is checked by default. InitSource does not do
                // this, so after the first load IsChecked stays as the loaded entries carry it.
                TargetDiskInfos = new ObservableCollection<SingleDiskInfo>(migrateBase.DiskInfos.Where(s => !s.IsSourceDisk).ToList());
                if (TargetDiskInfos?.Any() == true)
                {
                    TargetDiskInfos.First().IsChecked = true;
                }
            }
            // The handler is attached again here, which is why GotoPage removes it again after
            // calling this method.
            CommInterfaceHelper.DeviceChangedEvent += CheckDiskRefresh;
            CommInterfaceHelper.logBase.Info("TargetDiskCheckView RefreshDisk Self----close");
        }
        public  void InitSource()
        {
            try
            {
                CommInterfaceHelper.logBase.Info("TargetDiskCheckView InitSource----");
                MigrateBaseHelper migrateBase = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();
                // Unlike the refresh path, this fetches the disks directly and stores the result
                // in MigrateBaseHelper.DiskInfos. Later comparisons use that stored list as their
                // baseline.
                ObservableCollection<SingleDiskInfo> diskInfos = migrateBase.GetDiskInformation();
                if (diskInfos != null && diskInfos.Any())
                {
                    migrateBase.DiskInfos = diskInfos;
                    SourceDiskInfo = diskInfos.FirstOrDefault(s => s.IsSourceDisk);
                    CommInterfaceHelper.logBase.Info($"TargetDiskCheckView Init---- SourceDisk index{SourceDiskInfo.DiskIndex},Model{SourceDiskInfo.DiskName}");

                    TargetDiskInfos = new ObservableCollection<SingleDiskInfo>(diskInfos.Where(s => !s.IsSourceDisk).ToList());
                    // Reports the total disk count with the source included, e.g. "3" for one
                    // source and two targets.
                    CommInterfaceHelper.gABase.SendGAReport(GACategory.SystemMigrate.ToString(), GAction.SelectDisk.ToString(), $"{diskInfos.Count()}", true);
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 检查磁盘变化事件
        /// </summary>
        public void CheckDiskRefresh(object sender, EventArgs myEventArgs)
        {
            CommInterfaceHelper.logBase.Info($"CheckDiskRefresh isUpdate{isUpdate}");
            // While isUpdate is false a comparison is already queued, so further device events are
            // dropped until CompareDisk sets the flag back.
            if (!isUpdate)
            {
                return;
            }
            isUpdate = false;
            // The comparison runs off the event thread. The argument 0 only appears in the log.
            Task.Run(() => { CompareDisk(0); });
        }
        public  void CompareDisk(int i)
        {
            // The one-second sleep runs on the worker thread and delays the comparison after the
            // device event.
            Thread.Sleep(1000);
            CommInterfaceHelper.logBase.Info($"Compare is False, RefreshDialog Open i{i}");
            AppService.Core.Execute.OnUIThread(() =>
            {
                CommInterfaceHelper.native.GetCurrentWindow()?.Activate();
                // Nothing is compared while the window is minimized; the change is then only
                // looked at again on the next device event.
                if (CommInterfaceHelper.native.GetCurrentWindow().WindowState != WindowState.Minimized)
                {
                    MigrateBaseHelper migrateBase = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();
                    ObservableCollection<SingleDiskInfo> diskInfos2 = migrateBase.RefreshDiskInformation();
                    // A fresh list is fetched and compared with the stored baseline. The prompt
                    // appears only when CompareDiskInfos reports them as different.
                    if (!migrateBase.CompareDiskInfos(diskInfos2, migrateBase.DiskInfos))
                    {

                        PluginMessageDialog dialog = new PluginMessageDialog();
                        var msg = Components.LanSer.GetString("TargetCheck_Content6");
                        // OK and Yes both reload the list through RefreshDiskInfo. Any other
                        // result leaves the shown list unchanged.
                        switch (dialog.ShowMessage(msg, Components.LanSer.GetString("Btn_Yes"), Components.LanSer.GetString("Btn_No"), CommInterfaceHelper.native.GetCurrentWindow()))
                        {
                            case MessageBoxResult.OK:
                            case MessageBoxResult.Yes:
                                RefreshDiskInfo();
                                break;
                            default:
                                break;
                        }
                    }
                }
            });
            // Runs once the UI-thread call has been issued, reopening the gate for the next device
            // event.
            isUpdate = true;
        }
        public void GotoPage()
        {
          

            CommInterfaceHelper.logBase.Info($"TargetDiskCheck,Click Start");
            // Device events stay detached for the whole start flow. Every path that stays on this
            // page attaches them again, and the path that navigates leaves them cleared.
            CommInterfaceHelper.DeviceChangedEvent -= CheckDiskRefresh;
            CommInterfaceHelper.logBase.Info($"TargetDiskCheck,Click Start--Get Refresh DiskInfoMation");
            MigrateBaseHelper migrateBase = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();
            ObservableCollection<SingleDiskInfo> diskInfos2 = migrateBase.RefreshDiskInformation();
            // When disks have changed, Yes reloads the list and stays on the page. Any other
            // answer continues with the existing selection to the target check and the migration
            // confirmation.
            if (!migrateBase.CompareDiskInfos(diskInfos2, migrateBase.DiskInfos))
            {
                CommInterfaceHelper.logBase.Info($"TargetDiskCheck,Click Start--Compare False");
                
                PluginMessageDialog dialog = new PluginMessageDialog();
                var msg = Components.LanSer.GetString("TargetCheck_Content6");
                switch (dialog.ShowMessage(msg, Components.LanSer.GetString("Btn_Yes"), Components.LanSer.GetString("Btn_No"), CommInterfaceHelper.native.GetCurrentWindow()))
                {
                    case MessageBoxResult.OK:
                    case MessageBoxResult.Yes:
                        RefreshDiskInfo();
                        // RefreshDiskInfo has attached it again, so it is removed first to keep one copy.
                        CommInterfaceHelper.DeviceChangedEvent -= CheckDiskRefresh;
                        CommInterfaceHelper.DeviceChangedEvent += CheckDiskRefresh;
                        return;
                    default:
                        break;
                }
            }

            // The target is the first entry with IsChecked set. It is null when no entry is
            // checked or the list is null.
            SingleDiskInfo target = TargetDiskInfos?.FirstOrDefault(s => s.IsChecked);
            if (target != null)
            {


                CommInterfaceHelper.gABase.SendGAReport(GACategory.SystemMigrate.ToString(), GAction.RisWarning.ToString(), "", true);
                CommInterfaceHelper.gABase.SendGAReport(GACategory.DiskInfo.ToString(), GAction.BrandTarget.ToString(), $"{target.DiskName}", true);
                // Counts the partitions whose type is not LOST, e.g. three partitions of which one
                // is LOST report "2".
                CommInterfaceHelper.gABase.SendGAReport(GACategory.DiskInfo.ToString(), GAction.PartitionNumberTarget.ToString(), $"{target.PartitionInfoCollection?.ToList()?.FindAll(s => s.PartitionType != PartitionType.LOST)?.Count()}", true);
                string partitionSizes = "";
                // Builds one string from every non-system partition, concatenated without
                // separators, e.g. "Null:12.50/100.00" followed directly by the next partition's
                // entry.
                foreach (var item in target.PartitionInfoCollection)
                {
                    if (!item.IsSystemPartition)
                    {
                        string useTemp = "", totalTemp = "";
                        switch (item.PartitionType)
                        {
                            case PartitionType.UNKNOWN:
                            case PartitionType.EXIST:
                                // Bytes divided by 1024^3 give GiB to two decimals, e.g.
                                // 13421772800 bytes becomes 12.50. The "f2" format uses the
                                // current culture's decimal separator.
                                useTemp = (item.UsedCapacity / Math.Pow(1024, 3)).ToString("f2");
                                totalTemp = (item.TotalCapacity / Math.Pow(1024, 3)).ToString("f2");
                                partitionSizes += "Null:" + useTemp + "/" + totalTemp;
                                break;
                            // LOST partitions are labelled with their drive letter, while UNKNOWN
                            // and EXIST use the fixed text Null. Any other type adds nothing.
                            case PartitionType.LOST:
                                useTemp = (item.UsedCapacity / Math.Pow(1024, 3)).ToString("f2");
                                totalTemp = (item.TotalCapacity / Math.Pow(1024, 3)).ToString("f2");
                                partitionSizes += item.DriveLetter + ":" + useTemp + "/" + totalTemp;
                                break;

                            default:
                                break;
                        }
                    }
                }
                CommInterfaceHelper.gABase.SendGAReport(GACategory.DiskInfo.ToString(), GAction.PartitionSizeTarget.ToString(), partitionSizes, true);
                CommInterfaceHelper.logBase.Info($"TargetDiskCheck,Click Start--{partitionSizes}");


                // Times how long the confirmation dialog stays open. The seconds are reported only
                // when the user confirms.
                Stopwatch sw = new Stopwatch();
                sw.Start();

                PluginMessageDialog dialogs = new PluginMessageDialog();
                // The chosen disk's name fills the first placeholder of the localized message.
                var msgs = string.Format(Components.LanSer.GetString("Dialogs_MigrationTips"), target.DiskName);
                switch (dialogs.ShowMessage(msgs,
                     Components.LanSer.GetString("Btn_Sure"),
                     Components.LanSer.GetString("Btn_Cancel"), CommInterfaceHelper.native.GetCurrentWindow()))
                {
                    case MessageBoxResult.OK:
                    case MessageBoxResult.Yes:
                        sw.Stop();
                        CommInterfaceHelper.gABase.SendGAReport(GACategory.SystemMigrate.ToString(), GAction.Confirm.ToString(), $"{sw.Elapsed.TotalSeconds}", true);
                        CommInterfaceHelper.logBase.Info($"TargetDiskCheck,Click Start--Goto AutoExceptInfo");
                        // GAClickStart stores the source and target DiskId values on
                        // MigrateBaseHelper before Navigate leaves the page.
                        GAClickStart();
                        Navigate();
                        break;
                    default:
                        // Cancelling keeps the user on this page, so device events are watched
                        // again.
                        CommInterfaceHelper.DeviceChangedEvent += CheckDiskRefresh;
                        break;
                }
            }
            else
            {
                CommInterfaceHelper.logBase.Info("TargetDiskCheck,Click Start--TargetDisk No Select");
                
                PluginMessageDialog dialog = new PluginMessageDialog();
                var msg = Components.LanSer.GetString("Message_Tips4");
                // Only an acknowledge button is offered, and the user stays on the page to pick a
                // target.
                dialog.ShowSureMessage(msg, Components.LanSer.GetString("Btn_Sure1"), CommInterfaceHelper.native.GetCurrentWindow());
                CommInterfaceHelper.DeviceChangedEvent += CheckDiskRefresh;

            }
        }
        /// <summary>
        /// Builds one report string from both disks. Source parts are joined by '-', target parts
        /// by '_', with '-&gt;' between them, e.g.
        /// name-interface-capacity-systemsize-&gt;name_interface_capacity_systemsize. The system
        /// partition size is appended only when such a partition exists. The method also records
        /// both DiskId values.
        /// </summary>
        public void GAClickStart()
        {
            SingleDiskInfo source = SourceDiskInfo;
            // Uses the same selection rule as GotoPage: the first entry with IsChecked set.
            SingleDiskInfo target = TargetDiskInfos.FirstOrDefault(s => s.IsChecked);
            string diskinfo = "";
            MigrateBaseHelper migrateBase = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();
            if (source != null)
            {
                diskinfo += source.DiskName;
                diskinfo += $"-{source.DiskInterfaceType}";
                diskinfo += "-" + source.DiskCapacity;
                SinglePartitionInfo part = source?.PartitionInfoCollection?.FirstOrDefault(s => s.IsSystemPartition);
                if (part != null)
                {
                    diskinfo += "-" + part.TotalCapacityText;
                }
                CommInterfaceHelper.logBase.Info($"GA ClickStart -- SourceDisk is" + diskinfo);
                if (migrateBase != null)
                {
                    migrateBase.SourceID = source.DiskId;
                }
            }
            // If there is no source, the string starts with the arrow, e.g.
            // "->name_interface_capacity".
            if (target != null)
            {
                diskinfo += "->" + target.DiskName;
                diskinfo += $"_{target.DiskInterfaceType}";
                diskinfo += "_" + target.DiskCapacity;
                SinglePartitionInfo part = target?.PartitionInfoCollection?.FirstOrDefault(s => s.IsSystemPartition);
                if (part != null)
                {
                    diskinfo += "_" + part.TotalCapacityText;
                }
                CommInterfaceHelper.logBase.Info($"GA ClickStart -- TargetDisk is" + diskinfo);
                if (migrateBase != null)
                {
                    migrateBase.TargetID = target.DiskId;
                }
            }
            // The report is sent even when both disks are null, in which case it carries an empty
            // string.
            CommInterfaceHelper.gABase.SendGAReport(GACategory.SystemMigrate.ToString(), GAction.ClickStart.ToString(), diskinfo, true);



        }

        public void Navigate()
        {
            // Unhooks this page from window closing, device and language changes before leaving
            // it, so a later device change does not prompt from here.
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= TargetDiskCheckVM_Closing;
            CommInterfaceHelper.DeviceChangedEventClear();
            Components.LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            // Navigation happens last, after every handler has been detached.
            _navigate.NavigateTo(PageToken.AutoExceptInfo);
        }

        /// <summary>
        /// Detaches the same handlers as Navigate, then returns to Home through the native helper
        /// instead of the plugin's navigation service.
        /// </summary>
        public void BackPage()
        {
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= TargetDiskCheckVM_Closing;
            CommInterfaceHelper.logBase.Info("TargetDiskCheck,Click Start--BackTo Home");
            CommInterfaceHelper.DeviceChangedEventClear();
            Components.LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            CommInterfaceHelper.native.NativeTo("Home");
        }
        /// <summary>
        /// Same window and device unhooking as on navigation, for when the view unloads by other means.
        /// </summary>
        public void UnLoad()
        {
            // Leaves the language handler attached. Navigate and BackPage are the paths that
            // remove it.
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= TargetDiskCheckVM_Closing;
            CommInterfaceHelper.DeviceChangedEventClear();
        }
    }
}
