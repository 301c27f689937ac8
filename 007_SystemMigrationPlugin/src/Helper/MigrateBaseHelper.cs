/*
 * Wraps SystemMigrationInterface for the migration UI. It reads disks and partitions, turns them
 * into SingleDiskInfo and SinglePartitionInfo models with size texts and bar widths, starts and
 * stops a migration, and polls its progress. ConvertDiskInfo throws away a whole snapshot and sets
 * a flag when any disk looks half-initialized; GetDiskInformation and RefreshDiskInformation then
 * read again. Both reads hold one static lock. CompareDiskInfos tells whether a fresh read differs
 * from the list on screen. Failures are logged and returned as null, false or the code 3 instead
 * of being thrown.
 */
using MigrationBaseLibrary;
using SystemMigrationPlugin.Enums;
using SystemMigrationPlugin.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using TS.MvvmLight.Ioc;
using TS.Base;
using TS.UI.Controls;
using System.Windows;
using SystemMigrationPlugin.Dialogs;




namespace SystemMigrationPlugin.Helper
{
    /// <summary>
    /// ConvertDiskInfo resolves MigrateBaseHelper from SimpleIoc.Default, so this class needs to be
    /// registered there; otherwise every conversion yields an empty list.
    /// </summary>
    public class MigrateBaseHelper
    {
        #region 1.字段
        /// <summary>
        /// Read and written only inside RefreshDiskInformation under _lock; every exit path there
        /// except its own early return sets it back to true.
        /// </summary>
        private bool isCanRefresh = true;
        public ObservableCollection<SingleDiskInfo> DiskInfos = new ObservableCollection<SingleDiskInfo>();
        /// <summary>
        /// One bridge instance carries every disk, start, stop and progress call in this class.
        /// </summary>
        private SystemMigrationInterface systemMigrationInterface = new SystemMigrationInterface();
        public MigrationStartInfo Result;
        /// <summary>
        /// Windows 7 reports NT version 6.1; this value is passed on to StartMigrate.
        /// </summary>
        public bool IsWindows7 => Environment.OSVersion.Platform == PlatformID.Win32NT
                                    && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1;
        #region 双向绑定属性
        public string SourceID { get; set; }

        public string TargetID { get; set; }
        #endregion
        #endregion

        #region 2.方法
        /// <summary>
        /// Static, so it serializes disk reads across every MigrateBaseHelper instance, not only
        /// this one.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// 获取磁盘分区信息
        /// </summary>
        public ObservableCollection<SingleDiskInfo> GetDiskInformation(int retries = 3)
        {
            lock (_lock)
            {
                try
                {
                    List<DiskInformation> baseDiskInfos = new List<DiskInformation>();

                    // baseDiskInfos is filled through the ref argument; the bool reports whether
                    // the native call succeeded.
                    if (systemMigrationInterface.GetDiskInfomation(ref baseDiskInfos))
                    {
                        bool isNeedAgain = false;
                        var diskInfos = ConvertDiskInfo(baseDiskInfos, ref isNeedAgain);
                        // An incomplete snapshot yields an empty list and sets isNeedAgain, so the
                        // read repeats, half a second apart, at most `retries` more times. C# locks
                        // are re-entrant, so the nested call does not block on _lock.
                        if (isNeedAgain && retries > 0)
                        {
                            Thread.Sleep(500);
                            diskInfos = GetDiskInformation(retries - 1);
                        }
                        return diskInfos;
                    }
                    else
                    {
                        CommInterfaceHelper.logBase.Info($"获取磁盘信息失败");
                    }
                }
                catch (Exception e)
                {
                    CommInterfaceHelper.logBase.Error("GetDiskInfomation", e);
                }

                // Reached after a failed read or an exception. Callers must tell null apart from
                // an empty list, which means an incomplete or empty snapshot.
                return null;
            }

        }

        /// <summary>
        /// 刷新磁盘信息
        /// </summary>
        public ObservableCollection<SingleDiskInfo> RefreshDiskInformation()
        {
            lock (_lock)
            {
                try
                {
                    // The flag is false only while a refresh is running, and the lock is
                    // re-entrant, so a nested call on the same thread gets an empty list here.
                    if (!isCanRefresh)
                    {
                        return new ObservableCollection<SingleDiskInfo>();
                    }
                    isCanRefresh = false;
                    List<DiskInformation> baseDiskInfos = new List<DiskInformation>();
                    CommInterfaceHelper.logBase.Info($"RefreshDiskInformation start  isCanRefresh{isCanRefresh}");

                    if (systemMigrationInterface.GetDiskInfomation(ref baseDiskInfos))
                    {
                        // An incomplete snapshot is read again the way GetDiskInformation reads it.
                        bool isNeedAgain = false;
                        var diskInfos = ConvertDiskInfo(baseDiskInfos, ref isNeedAgain);
                        if (isNeedAgain)
                        {
                            // If the retrying read returns null, the result falls back to the
                            // empty collection from ConvertDiskInfo; the nested read may sleep up
                            // to three times while holding the lock.
                            diskInfos = GetDiskInformation() ?? diskInfos;
                        }
                        isCanRefresh = true;
                        CommInterfaceHelper.logBase.Info($"RefreshDiskInformation end  isCanRefresh{isCanRefresh}");
                        return diskInfos;
                    }
                    else
                    {
                        isCanRefresh = true;
                        return new ObservableCollection<SingleDiskInfo>();
                    }
                }
                catch (Exception e)
                {
                    CommInterfaceHelper.logBase.Error("RefreshDiskInformation", e);
                    isCanRefresh = true;
                    return null;
                }
            }

        }
        /// <summary>
        /// 开始迁移
        /// </summary>
        public int StartMigration(string sourceId, string targetId, bool is64SystemBits, bool isSataOrNvme,ref MigrationStartInfo migrationStartInfo)
        {
            try
            {
                CommInterfaceHelper.logBase.Info("StartMigrate SourceID:{0},TargetID:{1},is64SystemBits{2},isWindows&{3}", sourceId, targetId, is64SystemBits, isSataOrNvme);
                return systemMigrationInterface.StartMigrate(sourceId, targetId, is64SystemBits, ref migrationStartInfo, IsWindows7, isSataOrNvme);
            }
            catch (Exception e)
            {
                CommInterfaceHelper.logBase.Error("StartMigration", e);
                return 3;
            }
        }
        /// <summary>
        /// 获取迁移过程指示
        /// </summary>
        public bool GetMigratingProgressInfo(ref ulong cur_bytes, ref ulong re_bytes, ref ulong total_bytes, ref MigrationBaseLibrary.MigratingStep migratingStep)
        {
            try
            {
                // The four ref arguments carry the native progress values back to the caller; an
                // exception yields false.
                return systemMigrationInterface.GetMigrateProgressInfomation(ref cur_bytes, ref re_bytes, ref total_bytes, ref migratingStep);
            }
            catch (Exception e)
            {
                CommInterfaceHelper.logBase.Error("GetMigratingProgressInfo", e);
                return false;
            }
        }
        /// <summary>
        /// 停止迁移
        /// </summary>
        public void StopMigration()
        {
            try
            {
                // Exceptions are logged and swallowed, so the caller gets no sign that stopping
                // failed.
                systemMigrationInterface.Interface_StopMigrate();
            }
            catch (Exception e)
            {
                CommInterfaceHelper.logBase.Error("StopMigration", e);
            }
        }
        /// <summary>
        /// 格式化已迁移容量
        /// </summary>
        public string GetFileSize(ulong size)
        {
            double mod = 1024.0;
            if (size < mod)
            {
                return size + "B";
            }
            else if (size < Math.Pow(mod, 2))
            {
                return (size / mod).ToString("f2") + "KB";
            }
            else if (size < Math.Pow(mod, 3))
            {
                return (size / Math.Pow(mod, 2)).ToString("f2") + "MB";
            }
            else if (size < Math.Pow(mod, 4))
            {
                return (size / Math.Pow(mod, 3)).ToString("f2") + "GB";
            }
            else
            {
                return (size / Math.Pow(mod, 4)).ToString("f2") + "TB";
            }
        }



        /// <summary>
        /// 格式化分区长度
        /// </summary>
        public double GetCapacityWidth(ulong size)
        {
            double mod = 1024.0;
            if (size < mod)
            {
                return 90;
            }
            else if (size < Math.Pow(mod, 2))
            {
                return 90;
            }
            else if (size < Math.Pow(mod, 3))
            {
                return 90;
            }
            else if (size < Math.Pow(mod, 4))
            {
                return 90 + size / Math.Pow(mod, 3);
            }
            else
            {
                return 300;
            }
        }


        /// <summary>
        /// 转换磁盘信息
        /// </summary>
        public ObservableCollection<SingleDiskInfo> ConvertDiskInfo(List<DiskInformation> baseDiskInfos, ref bool isNeedAgain)
        {

            // Size texts are formatted through the registered instance, while bar widths use this
            // instance; both methods depend only on their argument.
            var migrateBaseHelper = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();

            var diskInfos = new ObservableCollection<SingleDiskInfo>();

            if (migrateBaseHelper != null)
            {
                foreach (var diskInfo in baseDiskInfos)
                {
                    if (diskInfo.total_size != 0)
                    {
                        //磁盘硬件总大小不为0，但分区卷和总大小为0  可能因为系统在操作磁盘时未初始化成功所致
                        if (string.IsNullOrEmpty(diskInfo.disk_Id) || string.IsNullOrEmpty(diskInfo.disk_name) ||
                            diskInfo?.volume_vector?.Any(s => s.total_size == 0) == true)
                        {
                            isNeedAgain = true;
                            return new ObservableCollection<SingleDiskInfo>();
                        }

                        SingleDiskInfo singleDiskInfo = new SingleDiskInfo();
                        singleDiskInfo.DiskId = diskInfo.disk_Id;
                        singleDiskInfo.DiskIndex = diskInfo.disk_index;
                        singleDiskInfo.DiskIndexStr = diskInfo.disk_index.ToString();
                        // Collapses runs of spaces and trims the ends: "ABC   DEF  " becomes "ABC
                        // DEF".
                        var diskName = diskInfo.disk_name.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        singleDiskInfo.DiskName = string.Join(" ", diskName);
                        singleDiskInfo.DiskTotalSize = diskInfo.total_size;
                        singleDiskInfo.DiskCapacity = migrateBaseHelper.GetFileSize(diskInfo.total_size);
                        singleDiskInfo.IsBasicDisk = diskInfo.is_basic_disk;
                        // Source and target flags are always opposites: the system disk is the
                        // source candidate and every other disk is a target candidate.
                        singleDiskInfo.IsSourceDisk = diskInfo.is_system_disk;
                        singleDiskInfo.IsTargetDisk = !diskInfo.is_system_disk;
                        singleDiskInfo.IsCanMigrated = diskInfo.is_migrate;

                        // Disk types without a case keep the model's default DiskType.
                        switch (diskInfo.disk_type)
                        {
                            case DisksType.Disk_GPT:
                                singleDiskInfo.DiskType = DiskType.GPT;
                                break;
                            case DisksType.Disk_MBR:
                                singleDiskInfo.DiskType = DiskType.MBR;
                                break;
                            case DisksType.Disk_RAW:
                                singleDiskInfo.DiskType = DiskType.RAW;
                                break;
                            default:
                                break;
                        }

                        // Names map one to one, except IEEE_1394 becomes T1394 and
                        // FILE_BACKED_VIRTUAL becomes FILEBACKEDVIRTUAL; values without a case
                        // keep the default.
                        switch (diskInfo.bus_type)
                        {
                            case MigrationBaseLibrary.InterfaceType.UNKNOWN:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.UNKNOWN;
                                break;
                            case MigrationBaseLibrary.InterfaceType.SCSI:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.SCSI;
                                break;
                            case MigrationBaseLibrary.InterfaceType.ATAPI:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.ATAPI;
                                break;
                            case MigrationBaseLibrary.InterfaceType.ATA:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.ATA;
                                break;
                            case MigrationBaseLibrary.InterfaceType.IEEE_1394:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.T1394;
                                break;
                            case MigrationBaseLibrary.InterfaceType.SSA:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.SSA;
                                break;
                            case MigrationBaseLibrary.InterfaceType.FIBRE:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.FIBRE;
                                break;
                            case MigrationBaseLibrary.InterfaceType.USB:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.USB;
                                break;
                            case MigrationBaseLibrary.InterfaceType.RAID:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.RAID;
                                break;
                            case MigrationBaseLibrary.InterfaceType.iSCSI:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.ISCSI;
                                break;
                            case MigrationBaseLibrary.InterfaceType.SAS:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.SAS;
                                break;
                            case MigrationBaseLibrary.InterfaceType.SATA:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.SATA;
                                break;
                            case MigrationBaseLibrary.InterfaceType.SD:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.SD;
                                break;
                            case MigrationBaseLibrary.InterfaceType.MMC:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.MMC;
                                break;
                            case MigrationBaseLibrary.InterfaceType.VIRTUAL:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.VIRTUAL;
                                break;
                            case MigrationBaseLibrary.InterfaceType.FILE_BACKED_VIRTUAL:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.FILEBACKEDVIRTUAL;
                                break;
                            case MigrationBaseLibrary.InterfaceType.SPACES:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.SPACES;
                                break;
                            case MigrationBaseLibrary.InterfaceType.NVME:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.NVME;
                                break;
                            case MigrationBaseLibrary.InterfaceType.SCM:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.SCM;
                                break;
                            case MigrationBaseLibrary.InterfaceType.UFS:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.UFS;
                                break;
                            case MigrationBaseLibrary.InterfaceType.MAX:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.MAX;
                                break;
                            case MigrationBaseLibrary.InterfaceType.MAXRESERVED:
                                singleDiskInfo.DiskInterfaceType = Enums.InterfaceType.MAXRESERVED;
                                break;
                            default:
                                break;
                        }
                        foreach (var partition in diskInfo.volume_vector)
                        {
                            var singlePartitionInfo = new SinglePartitionInfo();
                            singlePartitionInfo.PartitionName = partition.volume_name.ToString();
                            singlePartitionInfo.IsSystemPartition = partition.is_system_volume;
                            // LOST (unallocated) maps to LOST. Types without a case keep the default
                            // PartitionType.
                            switch (partition.volume_type)
                            {
                                case MigrationBaseLibrary.PartitionType.UNKNOWN:
                                    singlePartitionInfo.PartitionType = Enums.PartitionType.UNKNOWN;
                                    break;
                                case MigrationBaseLibrary.PartitionType.EXIST:
                                    singlePartitionInfo.PartitionType = Enums.PartitionType.EXIST;
                                    break;
                                case MigrationBaseLibrary.PartitionType.ESP:
                                    singlePartitionInfo.PartitionType = Enums.PartitionType.ESP;
                                    break;
                                case MigrationBaseLibrary.PartitionType.MSR:
                                    singlePartitionInfo.PartitionType = Enums.PartitionType.MSR;
                                    break;
                                case MigrationBaseLibrary.PartitionType.LOST:
                                    singlePartitionInfo.PartitionType = Enums.PartitionType.LOST;
                                    break;

                            }
                            singlePartitionInfo.TotalCapacity = partition.total_size;
                            singlePartitionInfo.TotalCapacityText = migrateBaseHelper.GetFileSize(partition.total_size);
                            singlePartitionInfo.TotalCapacityWidth = this.GetCapacityWidth(partition.total_size);
                            singlePartitionInfo.DriveLetter = partition.drive_letter;
                            if (string.IsNullOrEmpty(singlePartitionInfo.DriveLetter))
                            {
                                // "*:" marks a partition that has no drive letter.
                                singlePartitionInfo.DriveLetter = "*:";
                            }
                            // Used size is filled only for real partitions; LOST and UNKNOWN keep
                            // the model defaults. The zero-size check above guarantees
                            // TotalCapacity is not 0 here.
                            if (singlePartitionInfo.PartitionType != Enums.PartitionType.LOST && singlePartitionInfo.PartitionType != Enums.PartitionType.UNKNOWN)
                            {
                                singlePartitionInfo.UsedCapacity = partition.total_size - partition.free_size;
                                // The 1024² divisions cancel, so this is used divided by total,
                                // times the bar width. For example, 75 GiB used of 100 GiB with
                                // width 190 gives 142.5, and Math.Round's default
                                // round-half-to-even turns that into 142.
                                singlePartitionInfo.UsedCapacityWidth = Math.Round(singlePartitionInfo.UsedCapacity / Math.Pow(1024, 2) /
                              (singlePartitionInfo.TotalCapacity / Math.Pow(1024, 2)) * singlePartitionInfo.TotalCapacityWidth);
                            }
                            singlePartitionInfo.IsNormalRead = partition.is_opened;
                            // Unlisted codes leave FileSystemType at its default, and SYSTEM_UNKNOWN
                            // (0) gives an empty label.
                            switch (partition.filesystem_type)
                            {
                                case VolumeSystemType.SYSTEM_MICROSOFT:
                                    singlePartitionInfo.FileSystemType = "[MICROSOFT]";
                                    break;
                                case VolumeSystemType.SYSTEM_SYSTEM_HIDE:
                                    singlePartitionInfo.FileSystemType = "[SYSTEM_HIDE]";
                                    break;
                                case VolumeSystemType.SYSTEM_CORE_STORAGE:
                                    singlePartitionInfo.FileSystemType = "[CORE_STORAGE]";
                                    break;
                                case VolumeSystemType.SYSTEM_UNKNOWN:
                                    singlePartitionInfo.FileSystemType = "";
                                    break;
                                case VolumeSystemType.SYSTEM_HFS:
                                    singlePartitionInfo.FileSystemType = "[HFS]";
                                    break;
                                case VolumeSystemType.SYSTEM_APFS:
                                    singlePartitionInfo.FileSystemType = "[APFS]";
                                    break;
                                case VolumeSystemType.SYSTEM_NTFS:
                                    singlePartitionInfo.FileSystemType = "[NTFS]";
                                    break;
                                case VolumeSystemType.SYSTEM_FAT12:
                                    singlePartitionInfo.FileSystemType = "[FAT12]";
                                    break;
                                case VolumeSystemType.SYSTEM_FAT16:
                                    singlePartitionInfo.FileSystemType = "[FAT16]";
                                    break;
                                case VolumeSystemType.SYSTEM_FAT32:
                                    singlePartitionInfo.FileSystemType = "[FAT32]";
                                    break;
                                case VolumeSystemType.SYSTEM_EXFAT:
                                    singlePartitionInfo.FileSystemType = "[EXFAT]";
                                    break;
                                case VolumeSystemType.SYSTEM_EXT2:
                                    singlePartitionInfo.FileSystemType = "[EXT2]";
                                    break;
                                case VolumeSystemType.SYSTEM_EXT3:
                                    singlePartitionInfo.FileSystemType = "[EXT3]";
                                    break;
                                case VolumeSystemType.SYSTEM_EXT4:
                                    singlePartitionInfo.FileSystemType = "[EXT4]";
                                    break;
                                case VolumeSystemType.SYSTEM_REFS:
                                    singlePartitionInfo.FileSystemType = "[REFS]";
                                    break;
                                default:
                                    break;
                            }
                            singleDiskInfo.PartitionInfoCollection.Add(singlePartitionInfo);
                        }
                        diskInfos.Add(singleDiskInfo);
                    }
                }
            }
            return diskInfos;
        }


        /// <summary>
        /// 比较磁盘信息
        /// </summary>
        public bool CompareDiskInfos(ObservableCollection<SingleDiskInfo> refreshDiskInfos, ObservableCollection<SingleDiskInfo> currDiskInfos)
        {
            if (refreshDiskInfos.Count() != currDiskInfos.Count())
            {
                return false;
            }
            foreach (var rdiskInfo in refreshDiskInfos)
            {
                var diskInfo = currDiskInfos.FirstOrDefault(s => s.DiskId == rdiskInfo.DiskId);
                if (diskInfo == null)
                {
                    return false;
                }
                // The partitions are then compared one by one below.
                if (!CompareHelper.CompareProperties<SingleDiskInfo>(diskInfo, rdiskInfo, typeof(SingleDiskInfo)))
                {
                    return false;
                }
                if (rdiskInfo.PartitionInfoCollection.Count != diskInfo.PartitionInfoCollection.Count)
                {
                    return false;
                }
                for (int i = 0; i < rdiskInfo.PartitionInfoCollection.Count; i++)
                {
                    if (!CompareHelper.CompareProperties<SinglePartitionInfo>(diskInfo.PartitionInfoCollection[i], rdiskInfo.PartitionInfoCollection[i], typeof(SinglePartitionInfo)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
