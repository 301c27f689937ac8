using AppService.Component;
using SharedResouce.GAEnum;
using SystemMigrationPlugin.Dialogs;
using SystemMigrationPlugin.Enums;
using SystemMigrationPlugin.Helper;
using SystemMigrationPlugin.Models;
using System.Linq;
using System;
using System.Windows;
using TS.MvvmLight.Command;
using TS.MvvmLight.Ioc;
using TS.MvvmLight;
using TS.MvvmLight.Views;
using static AppService.Component.Components;

namespace SystemMigrationPlugin.ViewModels
{
    public class AutoExceptInfoVM : ViewModelBase
    {
        public NavigationService<PageToken> Navigate
        {
            get { return SimpleIoc.Default.GetInstance<NavigationService<PageToken>>(); }
        }
        MigrateBaseHelper migrateBaseHelper = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();
        System.Windows.FlowDirection _flowDirection;

        public System.Windows.FlowDirection FlowDirection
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
        #region Model
        /// <summary>
        /// 硬盘信息
        /// </summary>
        public SingleDiskInfo SourceDiskInfo
        {
            get { return _sourceDiskInfo; }
            set { _sourceDiskInfo = value; RaisePropertyChanged("SourceDiskInfo"); }
        }
        private SingleDiskInfo _sourceDiskInfo = new SingleDiskInfo();
        /// <summary>
        /// 硬盘信息
        /// </summary>
        public SingleDiskInfo TargetDiskInfo
        {
            get { return _targetDiskInfo; }
            set { _targetDiskInfo = value; RaisePropertyChanged("TargetDiskInfo"); }
        }
        private SingleDiskInfo _targetDiskInfo = new SingleDiskInfo();
        #endregion
        #region Command
        /// <summary>
        /// 系统部分开始命令
        /// </summary>
        public RelayCommand StartCommand
        {
            get
            {
                // A new command is created on each get.
                return new RelayCommand(GotoPage);
            }
        }
        /// <summary>
        /// 返回命令
        /// </summary>
        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand(BackPage);
            }
        }        

        #endregion

        public AutoExceptInfoVM()
        {
            CommInterfaceHelper.gABase.SendGAReport(GACategory.SystemMigrate.ToString(), GAction.DiskCheck.ToString(), "", true);
            CommInterfaceHelper.logBase.Info("AutoExceptInfo Init--");

            CreateTargetDiskInfo();
            //关闭事件
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= AutoExceptInfoVM_Closing;
            CommInterfaceHelper.native.GetCurrentWindow().Closing += AutoExceptInfoVM_Closing;
            //语言改变事件
            LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            LanSer.LanguageChangedEvent += LanSer_LanguageChangedEvent;
            //从右向左方向
            if (LanSer.CurrentInfo.Culture.Name == "ar-AE")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
        }
        /// <summary>
        ///切换语言时方向也会切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LanSer_LanguageChangedEvent(object sender, AppService.Component.LanguageChangedEventArgs e)
        {
            // Only ar-AE switches to right-to-left. Every other culture resets to left-to-right.
            if (e.NewValue.Culture.Name == "ar-AE")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
            }
        }
       
        /// <summary>
        /// 生成目标磁盘的要打印的信息
        /// </summary>
        public void CreateTargetDiskInfo()
        {
            CommInterfaceHelper.logBase.Info("AutoExceptInfo-- CreateTargetDiskInfo");
            // If DiskInfos is null or empty, both disk infos stay as the empty instances created
            // with the fields.
            if (migrateBaseHelper?.DiskInfos?.Any() ?? false)
            {
                SourceDiskInfo = migrateBaseHelper?.DiskInfos?.FirstOrDefault(s => s.DiskId == migrateBaseHelper.SourceID);
                var diskInfo = migrateBaseHelper?.DiskInfos?.FirstOrDefault(s => s.DiskId == migrateBaseHelper.TargetID);
                if (diskInfo != null)
                {
                    // The preview is built on a copy, so the target entry in DiskInfos keeps its
                    // own partition list. IsChecked is forced to true for display.
                    var tempDiskInfo = new SingleDiskInfo
                    {
                        DiskId = diskInfo.DiskId,
                        DiskType = diskInfo.DiskType,
                        DiskInterfaceType = diskInfo.DiskInterfaceType,
                        IsBasicDisk = diskInfo.IsBasicDisk,
                        DiskIndex = diskInfo.DiskIndex,
                        DiskIndexStr = diskInfo.DiskIndexStr,
                        IsCanMigrated = diskInfo.IsCanMigrated,
                        DiskName = diskInfo.DiskName,
                        DiskCapacity = diskInfo.DiskCapacity,
                        DiskTotalSize = diskInfo.DiskTotalSize,
                        IsSourceDisk = diskInfo.IsSourceDisk,
                        IsTargetDisk = diskInfo.IsTargetDisk,
                        IsChecked = true
                    };

                    // The ESP and MSR entries keep their source sizes and order. The system
                    // partition is appended after them, so it always shows last in the preview.
                    var espAndMsr = SourceDiskInfo.PartitionInfoCollection.ToList().FindAll(s => s.PartitionType == PartitionType.ESP || s.PartitionType == PartitionType.MSR);
                    var systemPartition = SourceDiskInfo.PartitionInfoCollection.ToList().Find(s => s.IsSystemPartition);

                    // The target's system partition gets all space left after the copied ESP and
                    // MSR partitions. For a 500 GiB target with a 100 MiB ESP and a 16 MiB MSR, it
                    // gets 500 GiB minus 116 MiB.
                    var toSystem = diskInfo.DiskTotalSize; //剩D下来的硬盘大小
                    foreach (var s in espAndMsr)
                    {
                        toSystem = toSystem - s.TotalCapacity;
                    }

                    SinglePartitionInfo tempSystem = new SinglePartitionInfo
                    {
                        UsedCapacity = systemPartition.UsedCapacity,
                        TotalCapacity = toSystem,
                        TotalCapacityText = migrateBaseHelper.GetFileSize(toSystem),
                        DriveLetter = "C:",
                        PartitionName = "系统",
                        PartitionType = PartitionType.EXIST,
                        FileSystemType = systemPartition.FileSystemType,
                        IsNormalRead = systemPartition.IsNormalRead,
                        IsSystemPartition = systemPartition.IsSystemPartition,
                        TotalCapacityWidth = migrateBaseHelper.GetCapacityWidth(toSystem),
                        UsedCapacityWidth = Math.Round((systemPartition.UsedCapacity / Math.Pow(1024, 2) / (toSystem / Math.Pow(1024, 2)) * migrateBaseHelper.GetCapacityWidth(toSystem)))
                    };

                    espAndMsr.Add(tempSystem);
                    tempDiskInfo.PartitionInfoCollection = new System.Collections.ObjectModel.ObservableCollection<SinglePartitionInfo>(espAndMsr);
                    TargetDiskInfo = tempDiskInfo;

                }
            }
            else
            {
                CommInterfaceHelper.logBase.Info("migrateBaseHelper.DiskInfos Is Empty");
            }
        }
        /// <summary>
        /// 关闭事件
        /// 取消关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoExceptInfoVM_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommInterfaceHelper.logBase.Info("AutoExceptInfo Click CloseButton-----------");

            PluginMessageDialog dialog = new PluginMessageDialog();
            string msg = LanSer.GetString("Action_Tips12");
            var result = dialog.ShowMessage(msg, LanSer.GetString("Btn_Sure2"), LanSer.GetString("Btn_Cancel2"), CommInterfaceHelper.native.GetCurrentWindow());
            // Only OK or Yes lets the window close. None, from a dismissed dialog, cancels the
            // close just like Cancel or No.
            switch (result)
            {
                case MessageBoxResult.OK:
                case MessageBoxResult.Yes:
                    break;
                case MessageBoxResult.None:
                case MessageBoxResult.Cancel:
                case MessageBoxResult.No:
                    e.Cancel = true;
                    break;
            }
        }
        /// <summary>
        /// 点击系统部分开始
        /// 跳转到系统部分
        /// </summary>
        public void GotoPage()
        {
            CommInterfaceHelper.logBase.Info("AutoExceptInfo Click Start--");

            // The checks run in a fixed order: partition style, registration, write permission,
            // disk changes, then space. Each failure returns without navigating. This one finds
            // the source by its IsSourceDisk flag, not by SourceID.
            if (migrateBaseHelper?.DiskInfos?.FirstOrDefault(s => s.IsSourceDisk)?.DiskType == DiskType.MBR)
            {
                CommInterfaceHelper.gABase.SendGAReport(GACategory.SystemMigrate.ToString(), GAction.Launch.ToString(), "SourceIsMBR", true);
                CommInterfaceHelper.logBase.Info("AutoExceptInfo Click Start--SourceDisk is MBR");
                PluginMessageDialog dialog = new PluginMessageDialog();
                var str = LanSer.GetString("Message_Tip2");
                dialog.ShowSureMessage(str, LanSer.GetString("Btn_OK"), CommInterfaceHelper.native.GetCurrentWindow());
                return;
            }
            if (!CommInterfaceHelper.register.IsRegisted)
            {
                CommInterfaceHelper.gABase.SendGAReport(GACategory.SystemMigrate.ToString(), GAction.Launch.ToString(), "Unreg", true);
                CommInterfaceHelper.logBase.Info("AutoExceptInfo Click Start--User NoRegister");
                CommInterfaceHelper.register.ShowRegisterDialog();
                return;
            }
            var targetDiskInfo = migrateBaseHelper?.DiskInfos?.FirstOrDefault(s => s.DiskId == migrateBaseHelper.TargetID);
            // A target that is not found skips the permission check here and later ends the start
            // silently.
            if (targetDiskInfo != null && !targetDiskInfo.IsCanMigrated)
            {
                CommInterfaceHelper.logBase.Info("AutoExceptInfo Click Start--TargetDIsk IsCanMigrated is False");
                CommInterfaceHelper.gABase.SendGAReport(GACategory.SystemMigrate.ToString(), GAction.Launch.ToString(), "NoIOPower", true);
                PluginMessageDialog sureMessage = new PluginMessageDialog();
                var msg = LanSer.GetString("Dialogs_NoPer");
                sureMessage.ShowSureMessage(msg, LanSer.GetString("Btn_OK"), CommInterfaceHelper.native.GetCurrentWindow());
                return;
            }
            //刷新硬盘信息，提示目标硬盘变化
            var diskInfos = migrateBaseHelper?.RefreshDiskInformation();
            if (diskInfos == null) return;
            if (!migrateBaseHelper.CompareDiskInfos(diskInfos, migrateBaseHelper.DiskInfos))
            {
                CommInterfaceHelper.logBase.Info("AutoExceptInfo Click Start--DiskInFo has Change");
                PluginMessageDialog sureMessage = new PluginMessageDialog();
                var msg = LanSer.GetString("Dialogs_RefreshTips");
                // Only OK or Yes goes back to target selection. Any other answer stays on this
                // page.
                switch (sureMessage.ShowSureMessage(msg, LanSer.GetString("MainMenu_Update"), CommInterfaceHelper.native.GetCurrentWindow()))
                {
                    case MessageBoxResult.OK:
                    case MessageBoxResult.Yes:
                        NavigatePage(PageToken.TargetDiskCheck);
                        break;
                    default:
                        break;
                }
                return;
            }
            //源盘的ESP、MSR及系统分区
            var copiedPartitions = SourceDiskInfo.PartitionInfoCollection.ToList().
                FindAll(s => s.PartitionType == PartitionType.MSR || s.PartitionType == PartitionType.ESP || s.IsSystemPartition);
            //检测盘的总大小
            ulong allSourceCapacity = 0;
            copiedPartitions.ForEach(s => allSourceCapacity += s.TotalCapacity);
            if (targetDiskInfo == null)
            {
                return;
            }
            // allSourceCapacity is ulong and Math.Pow returns double, so this compares as double.
            // The target may be up to 10 MiB smaller than the source ESP, MSR and system
            // partitions combined. With sources of 100 GiB, a target of 100 GiB minus 5 MiB passes
            // and one of 100 GiB minus 20 MiB fails.
            if (targetDiskInfo.DiskTotalSize < allSourceCapacity - Math.Pow(1024, 2) * 10)//保证将近10M的容量
            {
                //GA
                CommInterfaceHelper.gABase.SendGAReport(GACategory.SystemMigrate.ToString(), GAction.Launch.ToString(), "NoSpace", true);
                CommInterfaceHelper.logBase.Info(string.Format("AutoExceptInfo Click Start--TargetDIsk Space UnEnough SourceDisk Capicity{0}, Target Capicity {1}", allSourceCapacity, targetDiskInfo.DiskTotalSize));
                PluginMessageDialog sureMessage = new PluginMessageDialog();
                var msg = LanSer.GetString("Dialogs_NoSpace");
                sureMessage.ShowSureMessage(msg, LanSer.GetString("Btn_OK"), CommInterfaceHelper.native.GetCurrentWindow());
                return;
            }


            //跳转到下一页
            NavigatePage(PageToken.DiskMigrating);
        }
        /// <summary>
        /// 跳转到指定页面
        /// </summary>
        public void NavigatePage(PageToken pageToken)
        {
            CommInterfaceHelper.gABase.SendGAReport(GACategory.SystemMigrate.ToString(), GAction.Launch.ToString(), "Excute", true);
            CommInterfaceHelper.logBase.Info(string.Format("AutoExceptInfo Click Start--GoTo {0}", pageToken));
            // The close prompt is detached before leaving this page so it does not fire on later
            // pages. The constructor attaches it again.
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= AutoExceptInfoVM_Closing;
            LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            Navigate.NavigateTo(pageToken);
        }
        /// <summary>
        /// 跳转到硬盘选择的部分
        /// </summary>
        public void BackPage()
        {
            CommInterfaceHelper.logBase.Info("AutoExceptInfo Click Start--BackTo TargetDiskCheck");
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= AutoExceptInfoVM_Closing;
            LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            Navigate.NavigateTo(PageToken.TargetDiskCheck);
        }
    }
}
