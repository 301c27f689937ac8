/*
 * Runs a disk migration and shows its progress. The constructor reads the chosen source and target
 * disks from the shared MigrateBaseHelper, starts a one-second timer that polls progress into the
 * bound text properties, and starts the migration itself on a background task. When that task
 * returns, its handling is marshalled to the UI thread. There it stops the timer, stores the start
 * result on the helper, sends an end report and navigates to the success or failure page. Until
 * then, closing the window or using the stop command asks for confirmation before the migration is
 * stopped.
 */
namespace SystemMigrationPlugin.ViewModels
{
    #region Usings

    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using AppService;
    using AppService.Component;
    using AppService.Core;
    using MigrationBaseLibrary;
    using GAEnum = SharedResouce.GAEnum;
    using SystemMigrationPlugin.Dialogs;
    using SystemMigrationPlugin.Enums;
    using SystemMigrationPlugin.Helper;
    using SystemMigrationPlugin.Models;
    using TS.MvvmLight;
    using TS.MvvmLight.Command;
    using TS.MvvmLight.Ioc;
    using TS.MvvmLight.Views;

    #endregion

    public class DiskMigratingVM : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Comes from the IoC container, so other view models resolving it see the same state.
        /// SourceID, TargetID and DiskInfos are read from it here, and Result is written to it for
        /// the failure page.
        /// </summary>
        private MigrateBaseHelper _migrateBaseHelper = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();
        /// <summary>
        /// Lowercased once when the object is built; it is only exposed through Site for binding.
        /// </summary>
        private string _site = AppService.Component.Components.AppConfig.Site.ToLower();
        private bool _stopIsEnable = true;
        /// <summary>
        /// Shows the first step's text until a poll reports a step; GetMigratingInfo replaces it as
        /// the steps advance.
        /// </summary>
        private string _currAction = Components.LanSer.GetString("Action_1");
        /// <summary>
        /// Placeholder that stays until the first poll that reports nonzero current and total
        /// sizes.
        /// </summary>
        private string _migrate_Progress = string.Format("{0} MB / {1} MB", "0", "0");
        private string _currCopyCapacity = "0";
        private string _totalCopyCapacity = "0";
        private string _migratingSpeed = string.Format("{0} MB / min", "0");
        private string _usedTime = "00:00:00";
        private string _remainTime = "00:00:00";

        /// <summary>
        /// Created in StartTimer. It is stopped when the migration returns, when a stop is
        /// confirmed, and when closing the window is confirmed.
        /// </summary>
        private Timer _progressTimer;
        /// <summary>
        /// Elapsed time, copy speed, remaining time and the stop report's seconds are all measured
        /// from this value.
        /// </summary>
        private DateTime _startTime;
        /// <summary>
        /// Saved at start so GetAfterDiskInfos can find the same disks again in the refreshed list
        /// after the migration.
        /// </summary>
        private string _targetDiskID;
        private string _sourceDiskID;
        private FlowDirection _flowDirection;
        /// <summary>
        /// Resolved from the container on every access rather than held in a field.
        /// </summary>
        private NavigationService<PageToken> _navigate { get { return SimpleIoc.Default.GetInstance<NavigationService<PageToken>>(); } }

        #endregion

        #region Properties

        /// <summary>
        /// Stays at the enum default, LeftToRight, unless the current or newly chosen culture is
        /// ar-AE.
        /// </summary>
        public FlowDirection FlowDirection
        {
            get
            {
                return _flowDirection;
            }

            set
            {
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
                return _site;
            }

            set
            {
                if (_site != value)
                {
                    _site = value;
                    RaisePropertyChanged("Site");
                }
            }
        }

        /// <summary>
        /// Bound to the stop control. It is set to false once a stop has been confirmed, either
        /// through the stop command or through the window close prompt.
        /// </summary>
        public bool StopIsEnable
        {
            get
            {
                return _stopIsEnable;
            }

            set
            {
                if (_stopIsEnable != value)
                {
                    _stopIsEnable = value;
                    RaisePropertyChanged("StopIsEnable");
                }
            }
        }

        /// <summary>
        /// Gets or sets the curr action.
        /// </summary>
        public string CurrAction
        {
            get
            {
                return _currAction;
            }

            set
            {
                if (_currAction != value)
                {
                    _currAction = value;
                    RaisePropertyChanged("CurrAction");
                }
            }
        }

        /// <summary>
        /// Gets or sets the migrate_ progress.
        /// </summary>
        public string Migrate_Progress
        {
            get
            {
                return _migrate_Progress;
            }

            set
            {
                if (_migrate_Progress != value)
                {
                    _migrate_Progress = value;
                    RaisePropertyChanged("Migrate_Progress");
                }
            }
        }

        /// <summary>
        /// Gets or sets the curr copy capacity.
        /// </summary>
        public string CurrCopyCapacity
        {
            get
            {
                return _currCopyCapacity;
            }

            set
            {
                if (_currCopyCapacity != value)
                {
                    _currCopyCapacity = value;
                    RaisePropertyChanged("CurrCopyCapacity");
                }
            }
        }

        /// <summary>
        /// Gets or sets the total copy capacity.
        /// </summary>
        public string TotalCopyCapacity
        {
            get
            {
                return _totalCopyCapacity;
            }

            set
            {
                if (_totalCopyCapacity != value)
                {
                    _totalCopyCapacity = value;
                    RaisePropertyChanged("TotalCopyCapacity");
                }
            }
        }


        /// <summary>
        /// Gets or sets the migrating speed.
        /// </summary>
        public string MigratingSpeed
        {
            get
            {
                return _migratingSpeed;
            }

            set
            {
                if (_migratingSpeed != value)
                {
                    _migratingSpeed = value;
                    RaisePropertyChanged("MigratingSpeed");
                }
            }
        }

        /// <summary>
        /// Gets or sets the used time.
        /// </summary>
        public string UsedTime
        {
            get
            {
                return _usedTime;
            }

            set
            {
                if (_usedTime != value)
                {
                    _usedTime = value;
                    RaisePropertyChanged("UsedTime");
                }
            }
        }

        /// <summary>
        /// Gets or sets the remain time.
        /// </summary>
        public string RemainTime
        {
            get
            {
                return _remainTime;
            }

            set
            {
                if (_remainTime != value)
                {
                    _remainTime = value;
                    RaisePropertyChanged("RemainTime");
                }
            }
        }

        private double _progress;

        /// <summary>
        /// A percentage from 0 to 100 in whole steps, because GetMigratingInfo rounds the ratio to
        /// two decimals before multiplying by 100.
        /// </summary>
        public double Progress
        {
            get { return _progress; }

            set
            {
                if (_progress != value)
                {
                    _progress = value;
                    RaisePropertyChanged("Progress");
                }
            }
        }

        /// <summary>
        /// Gets the stop migrating command.
        /// </summary>
        public RelayCommand StopMigratingCommand
        {
            // Each read builds a new command bound to StopMigrating.
            get
            {
                return new RelayCommand(StopMigrating);
            }
        }

        #endregion

        #region Constructor 

        /// <summary>
        /// Initializes a new instance of the <see cref="DiskMigratingVM"/> class.
        /// </summary>
        public DiskMigratingVM()
        {
            CommInterfaceHelper.logBase.Info("DiskMigrating Init--", null);
            // The migration starts from the constructor, so creating this view model starts the
            // copy. The helper's SourceID, TargetID and DiskInfos must already be set by then.
            this.StartMigrating();
            // Removing the handler before adding it means this instance's handler is attached only
            // once.
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= DiskMigratingVM_Closing;
            CommInterfaceHelper.native.GetCurrentWindow().Closing += DiskMigratingVM_Closing;
            Components.LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            Components.LanSer.LanguageChangedEvent += LanSer_LanguageChangedEvent;
            // Only the ar-AE culture switches the page to right-to-left.
            if (Components.LanSer.CurrentInfo.Culture.Name== "ar-AE")
            {
                FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            //开始迁移检测到的数据GA打点
            CommInterfaceHelper.gABase.SendGAReport(GAEnum.GACategory.SystemMigrate.ToString(), GAEnum.GAction.Migrate.ToString(), "", true);

        }

        /// <summary>
        /// Runs on every language change. Any culture other than ar-AE sets the direction back to
        /// LeftToRight.
        /// </summary>
        private void LanSer_LanguageChangedEvent(object sender, LanguageChangedEventArgs e)
        {
            if (e.NewValue.Culture.Name== "ar-AE")
            {
                FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// Handles the Closing event of the current window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void DiskMigratingVM_Closing(object sender, CancelEventArgs e)
        {
            CommInterfaceHelper.logBase.Info("DiskMigratingPage Click CloseButton-----------", null);
            // On OK or Yes, the close goes ahead after the timer and the migration are stopped. On
            // None, Cancel or No, e.Cancel keeps the window open and the copy keeps running. Any
            // other result reaches the default branch, and the window closes without stopping
            // anything.
            PluginMessageDialog messageDialog = new PluginMessageDialog();
            string msg = Components.LanSer.GetString("Message_Tip");
            switch (messageDialog.ShowMessage(msg, Components.LanSer.GetString("Btn_Sure1"), Components.LanSer.GetString("Btn_Cancel1"), CommInterfaceHelper.native.GetCurrentWindow()))
            {
                case MessageBoxResult.OK:
                case MessageBoxResult.Yes:
                    this._progressTimer.Stop();
                    StopIsEnable = false;
                    this._migrateBaseHelper.StopMigration();
                    break;
                case MessageBoxResult.None:
                case MessageBoxResult.Cancel:
                case MessageBoxResult.No:
                    {
                        // Cancelling the close keeps the window, and the running migration, in
                        // place.
                        e.Cancel = true;
                        break;
                    }
                default:
                    break;
            }
        }

        #endregion

        #region 

        /// <summary>
        /// 开始定时器
        /// </summary>
        public void StartTimer()
        {
            // Each call creates a new timer. System.Timers.Timer raises Elapsed on a thread-pool
            // thread, so GetMigratingInfo sets the bound properties off the UI thread.
            this._progressTimer = new Timer();
            this._progressTimer.Elapsed += (o, e) =>
            {
                this.GetMigratingInfo();
            };
            // The interval is one second; setting Enabled and calling Start both start the timer.
            this._progressTimer.Interval = 1000;
            this._progressTimer.Enabled = true;
            this._progressTimer.Start();
        }

        /// <summary>
        /// Starts the migrating.
        /// </summary>
        public void StartMigrating()
        {
            // Both disks are looked up in the helper's DiskInfos by the IDs chosen earlier. The
            // lines below dereference both results, so both IDs must be in that list.
            SingleDiskInfo sourceDiskInfo = this._migrateBaseHelper?.DiskInfos?.FirstOrDefault(s => s.DiskId == this._migrateBaseHelper.SourceID);
            SingleDiskInfo targetDiskInfo = this._migrateBaseHelper?.DiskInfos?.FirstOrDefault(s => s.DiskId == this._migrateBaseHelper.TargetID);
            this._sourceDiskID = sourceDiskInfo.DiskId;
            this._targetDiskID = targetDiskInfo.DiskId;
            // Set before the timer starts, so the first tick already measures elapsed time from
            // here.
            this._startTime = DateTime.Now;

            this.StartTimer();
            CommInterfaceHelper.logBase.Info(string.Format("DiskMigrating Init--Start Maigreting sourceDisk Index{0}, targetDisk Index{1}", sourceDiskInfo.DiskIndex, targetDiskInfo.DiskIndex), null);
            // StartMigration runs on a background task, and its return value and startInfo decide
            // which page follows.
            Task.Factory.StartNew(() =>
            {
                // Starts as NOMAL and is passed by ref, so StartMigration can replace it with a
                // failure reason.
                MigrationStartInfo startInfo = MigrationStartInfo.NOMAL;
                // True only when each disk is SATA or NVME; any other interface on either side
                // gives false. For example, a SATA source and an NVME target give true.
                var is4KTo512 = (sourceDiskInfo.DiskInterfaceType == Enums.InterfaceType.SATA || sourceDiskInfo.DiskInterfaceType == Enums.InterfaceType.NVME)
                              && (targetDiskInfo.DiskInterfaceType == Enums.InterfaceType.SATA || targetDiskInfo.DiskInterfaceType == Enums.InterfaceType.NVME);
                int ret = this._migrateBaseHelper.StartMigration(sourceDiskInfo.DiskId, targetDiskInfo.DiskId, Environment.Is64BitOperatingSystem, is4KTo512, ref startInfo);
                // The rest runs on the UI thread because it changes bound properties and
                // navigates.
                Execute.OnUIThread(() =>
                {
                    // Stopped first so that no later poll replaces the final action text set just
                    // below.
                    this._progressTimer.Stop();
                    this.CurrAction = Components.LanSer.GetString("Action_Tips11");
                    // Stored before navigating, because MigratedFailedVM turns this Result into
                    // its reason text.
                    this._migrateBaseHelper.Result = startInfo;
                    // Success needs both a zero return and no start info. A nonzero return with
                    // NOMAL still goes to the failure page, which shows the general reason.
                    if (ret == 0 && startInfo == MigrationStartInfo.NOMAL)
                    {
                        //信息日志成功GA打点
                        CommInterfaceHelper.gABase.SendGAReport(GAEnum.GACategory.SystemMigrate.ToString(), GAEnum.GAction.Success.ToString(), "", true);
                        CommInterfaceHelper.logBase.Info(string.Format("DiskMigrating Init--Start Maigreting Result is {0}", ret), null);
                        // The report is sent before navigation; true makes the reported string
                        // start with "Succ".
                        GetAfterDiskInfos(true);
                        this._navigate.NavigateTo(PageToken.MigratedSuccess);
                    }
                    else
                    {
                        // Logs the failure reason that the failure page will show.
                        CommInterfaceHelper.logBase.Info(string.Format("{0}", startInfo), null);
                        //失败日志GA打点
                        GetAfterDiskInfos(false);
                        CommInterfaceHelper.gABase.SendGAReport(GAEnum.GACategory.UserData.ToString(), GAEnum.GAction.FailedLog.ToString(), string.Format("{0}", startInfo), true);
                        CommInterfaceHelper.logBase.Info(string.Format("DiskMigrating Init--Start Maigreting Result is {0} and GoTo FailView", ret), null);
                        this._navigate.NavigateTo(PageToken.MigratedFailed);
                    }
                    // Unsubscribed after either outcome. Closing the window no longer asks to stop
                    // a migration, and language changes no longer reach this instance.
                    CommInterfaceHelper.native.GetCurrentWindow().Closing -= DiskMigratingVM_Closing;
                    Components.LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
                });
            });
        }

        /// <summary>
        /// Gets the disk informationAfter.
        /// </summary>
        /// <param name="isSuccess">Whether the migration succeeded.</param>
        public void GetAfterDiskInfos(bool isSuccess)
        {
            CommInterfaceHelper.logBase.Info("GA GetDiskInfomation", null);
            // Reads a fresh disk list and finds the two disks by the IDs saved at start. A disk
            // that is not found adds nothing to the report.
            ObservableCollection<SingleDiskInfo> exInfos = _migrateBaseHelper.RefreshDiskInformation();
            var sourceDisk = exInfos.FirstOrDefault(s => s.DiskId == this._sourceDiskID);
            var targetDisk = exInfos.FirstOrDefault(s => s.DiskId == this._targetDiskID);
            // For example, a success with source DiskA, SATA, 256GB and a 100GB system partition,
            // and target DiskB, NVME, 512GB with no system partition, gives
            // "Succ-DiskA-SATA-256GB-100GB->DiskB_NVME_512GB".
            string result = isSuccess?"Succ":"Fail";
            if (sourceDisk != null)
            {
                result += $"-{sourceDisk.DiskName}";
                result += string.Format("-{0}", sourceDisk.DiskInterfaceType);
                result += $"-{sourceDisk.DiskCapacity}";
                // Only the first partition marked as the system partition is used; if there is
                // none, the capacity part is left out.
                SinglePartitionInfo sourcePartition = sourceDisk?.PartitionInfoCollection?.FirstOrDefault(s => s.IsSystemPartition);
                if (sourcePartition != null)
                {
                    result += $"-{sourcePartition.TotalCapacityText}";
                }
                // This log line holds the whole string built so far, including the Succ or Fail
                // prefix.
                CommInterfaceHelper.logBase.Info("GA GetDiskInfomation -- SourceDisk is" + result, null);
            }

            if (targetDisk != null)
            {
                // The target part starts with "->" and uses underscores, while the source part
                // uses hyphens, so the two halves can be told apart.
                result += $"->{targetDisk.DiskName}";
                result += string.Format("_{0}", targetDisk.DiskInterfaceType);
                result += $"_{targetDisk.DiskCapacity}";
                SinglePartitionInfo targetPartition = targetDisk?.PartitionInfoCollection?.FirstOrDefault(s => s.IsSystemPartition);
                if (targetPartition != null)
                {
                    result += $"_{targetPartition.TotalCapacityText}";
                }
                CommInterfaceHelper.logBase.Info("GA GetDiskInfomation -- TargetDisk is" + result, null);
            }
            //结束日志GA打点
            CommInterfaceHelper.gABase.SendGAReport(GAEnum.GACategory.SystemMigrate.ToString(), GAEnum.GAction.END.ToString(), result, true);
        }

        /// <summary>
        /// 迁移的过程进度信息
        /// </summary>
        public void GetMigratingInfo()
        {
            // All values start at zero and UNKNOWN, and are filled through ref by
            // GetMigratingProgressInfo.
            ulong currCopySize = 0;
            ulong remainingCopySize = 0;
            ulong totalCopySize = 0;
            MigratingStep currStep = MigratingStep.UNKNOWN;
            // The size, speed and time fields update only when the call returns true and both
            // current and total sizes are above zero. This also keeps the ratio's divisor,
            // totalCopySizeMb, nonzero.
            if (this._migrateBaseHelper.GetMigratingProgressInfo(ref currCopySize, ref remainingCopySize, ref totalCopySize, ref currStep) && currCopySize > 0
               && totalCopySize > 0)
            {
                // Bytes are turned into MB by dividing by 1024². Convert.ToInt32 rounds to the
                // nearest whole number, with halves going to even.
                double curCopySizeMb = currCopySize / Math.Pow(1024, 2);
                this.CurrCopyCapacity = string.Format("{0}", Convert.ToInt32(curCopySizeMb));
                // The shown total and the progress ratio use totalCopySize. The remaining time below
                // uses remainingCopySize.
                double totalCopySizeMb = totalCopySize / Math.Pow(1024, 2);
                this.TotalCopyCapacity = string.Format("{0}", Convert.ToInt32(totalCopySizeMb));
                this.Migrate_Progress = string.Format("{0} MB / {1} MB", this.CurrCopyCapacity, this.TotalCopyCapacity);
                // For example, 3072 MB copied after 2 minutes gives "1536.00 MB / min".
                TimeSpan span = DateTime.Now - this._startTime;
                double copySpeed = curCopySizeMb / span.TotalMinutes; // 速度
                this.MigratingSpeed = string.Format("{0} MB / min", copySpeed.ToString("F2"));
                this.UsedTime = span.ToString(@"hh\:mm\:ss");
                // remainingCopySize is the engine's remaining bytes (re_bytes), divided by current
                // speed. 6144 MB left at 1536 MB/min gives 4 minutes, shown as "00:04:00".
                TimeSpan remainSpan = TimeSpan.FromMinutes(                    
                    (remainingCopySize / Math.Pow(1024, 2)) / copySpeed);
                this.RemainTime = remainSpan.ToString(@"hh\:mm\:ss");

                // For example, 3072 of 10240 MB gives 0.30, shown as 30, and 1000 of 3000 MB gives
                // 0.33, shown as 33.
                this.Progress = Math.Round(curCopySizeMb / totalCopySizeMb, 2) * 100;
            }

            // Runs even when the size check above failed, so the step text still changes during
            // stages that copy no data. A step that has no case here, such as UNKNOWN, leaves
            // CurrAction as it was.
            switch (currStep)
            {
                case MigratingStep.PrepareDistribution:
                    this.CurrAction = Components.LanSer.GetString("Action_1");
                    break;
                case MigratingStep.ClearTargetDisk:
                    this.CurrAction = Components.LanSer.GetString("Action_2");
                    break;
                case MigratingStep.InitPartition:
                    this.CurrAction = Components.LanSer.GetString("Action_3");
                    break;
                case MigratingStep.InitOsParition:
                    this.CurrAction = Components.LanSer.GetString("Action_4");
                    break;
                case MigratingStep.CreateHelperSSD:
                    this.CurrAction = Components.LanSer.GetString("Action_5");
                    break;
                case MigratingStep.CopyData:
                    this.CurrAction = Components.LanSer.GetString("Action_6");
                    break;
                case MigratingStep.DeleteHelperSSD:
                    this.CurrAction = Components.LanSer.GetString("Action_7");
                    break;
                case MigratingStep.ClearSourceSysInfo:
                    this.CurrAction = Components.LanSer.GetString("Action_8");
                    break;
                case MigratingStep.InstallBootLoader:
                    this.CurrAction = Components.LanSer.GetString("Action_9");
                    break;
                case MigratingStep.Finish:
                    this.CurrAction = Components.LanSer.GetString("Action_10");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stops the migrating.
        /// </summary>
        public void StopMigrating()
        {
            PluginMessageDialog messageDialog = new PluginMessageDialog();
            string msg = Components.LanSer.GetString("Dialogs_StopTips");
            // Only OK or Yes stops the migration; every other result closes the dialog and the
            // migration keeps running.
            switch (messageDialog.ShowMessage(msg, Components.LanSer.GetString("Btn_Sure"), Components.LanSer.GetString("Btn_Cancel"), CommInterfaceHelper.native.GetCurrentWindow()))
            {
                case MessageBoxResult.OK:
                case MessageBoxResult.Yes:
                    //停止进行GA打点
                    CommInterfaceHelper.gABase.SendGAReport(GAEnum.GACategory.SystemMigrate.ToString(), GAEnum.GAction.Stop.ToString(), $"{Progress}_{(DateTime.Now - _startTime).TotalSeconds}", true);
                    // Polling stops first, then the auto-close text is shown and the stop control
                    // is disabled before the helper is asked to stop.
                    this._progressTimer.Stop();
                    this.CurrAction = Components.LanSer.GetString("AutoClose_Tips");
                    StopIsEnable = false;
                    this._migrateBaseHelper.StopMigration();
                    break;
                case MessageBoxResult.None:
                case MessageBoxResult.Cancel:
                case MessageBoxResult.No:
                default:
                    break;
            }
        }
        #endregion
    }
}
