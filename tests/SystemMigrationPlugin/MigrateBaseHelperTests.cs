using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using MigrationBaseLibrary;
using SystemMigrationPlugin.Helper;
using SystemMigrationPlugin.Models;
using TS.Base;
using TS.MvvmLight.Ioc;
using Xunit;
using PluginEnums = SystemMigrationPlugin.Enums;

namespace Tests.SystemMigrationPlugin
{
    // The engine's disk records as the plug-in reads, shows and compares them (MigrateBaseHelper as the entry registers it).
    public class MigrateBaseHelperTests
    {
        private const ulong GiB = 1UL << 30;

        private class NoLog : ILogBase
        {
            public void Info(string message) { }
            public void Info(string format, params object[] args) { }
            public void Error(string message, Exception exception) { }
        }

        private readonly MigrateBaseHelper helper;

        public MigrateBaseHelperTests()
        {
            CommInterfaceHelper.logBase = new NoLog();
            SimpleIoc.Default.Register<MigrateBaseHelper>();
            helper = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();
        }

        private static VolumeInformation Volume(PartitionType type, string letter, ulong total, ulong free, bool system = false)
        {
            return new VolumeInformation { volume_name = type.ToString(), volume_type = type, drive_letter = letter, total_size = total, free_size = free,
                filesystem_type = VolumeSystemType.SYSTEM_NTFS, is_opened = true, is_system_volume = system };
        }

        private static List<DiskInformation> Layout()
        {
            return new List<DiskInformation>
            {
                new DiskInformation { disk_Id = "D0", disk_name = "  NVMe   SSD ", disk_index = 0, total_size = 256 * GiB, disk_type = DisksType.Disk_GPT,
                    bus_type = MigrationBaseLibrary.InterfaceType.NVME, is_system_disk = true, is_migrate = true,
                    volume_vector = new List<VolumeInformation> { Volume(PartitionType.ESP, "", GiB / 10, 0), Volume(PartitionType.EXIST, "C:", 100 * GiB, 60 * GiB, true), Volume(PartitionType.LOST, "", 50 * GiB, 50 * GiB) } },
                new DiskInformation { disk_Id = "D1", disk_name = "USB", disk_index = 1, total_size = 500 * GiB, disk_type = DisksType.Disk_MBR,
                    bus_type = MigrationBaseLibrary.InterfaceType.IEEE_1394, volume_vector = new List<VolumeInformation> { Volume(PartitionType.EXIST, "E:", 500 * GiB, 100 * GiB) } },
                new DiskInformation { disk_Id = "D2", disk_name = "Card reader", total_size = 0, volume_vector = new List<VolumeInformation>() },
            };
        }

        private ObservableCollection<SingleDiskInfo> Convert(List<DiskInformation> disks)
        {
            bool again = false;
            var result = helper.ConvertDiskInfo(disks, ref again);
            Assert.False(again);
            return result;
        }

        [Fact]
        public void TheSystemDiskIsTheSourceAndTheOthersAreTargets()
        {
            var disks = Convert(Layout());

            Assert.Equal(new[] { "D0", "D1" }, disks.Select(d => d.DiskId)); // a disk of size 0 is left out
            SingleDiskInfo source = disks[0], target = disks[1];
            Assert.True(source.IsSourceDisk && !source.IsTargetDisk && target.IsTargetDisk && !target.IsSourceDisk);
            Assert.Equal("NVMe SSD", source.DiskName);
            Assert.Equal("1", target.DiskIndexStr);
            Assert.Equal((PluginEnums.DiskType.GPT, PluginEnums.DiskType.MBR), (source.DiskType, target.DiskType));
            Assert.Equal((PluginEnums.InterfaceType.NVME, PluginEnums.InterfaceType.T1394), (source.DiskInterfaceType, target.DiskInterfaceType));
            Assert.False(target.IsCanMigrated);

            var esp = source.PartitionInfoCollection[0];
            var system = source.PartitionInfoCollection[1];
            var free = source.PartitionInfoCollection[2];
            Assert.Equal(("*:", PluginEnums.PartitionType.ESP), (esp.DriveLetter, esp.PartitionType));
            Assert.Equal(("C:", "[NTFS]", true), (system.DriveLetter, system.FileSystemType, system.IsSystemPartition));
            Assert.Equal(40 * GiB, system.UsedCapacity);
            Assert.Equal(190, system.TotalCapacityWidth);
            Assert.Equal(76, system.UsedCapacityWidth);
            Assert.Equal((PluginEnums.PartitionType.LOST, 0UL, 0.0), (free.PartitionType, free.UsedCapacity, free.UsedCapacityWidth));
        }

        [Fact]
        public void AnIncompleteSnapshotIsDroppedAndAskedForAgain()
        {
            var layout = Layout();
            layout[1].volume_vector[0].total_size = 0;
            bool again = false;

            Assert.Empty(helper.ConvertDiskInfo(layout, ref again));
            Assert.True(again);
        }

        [Fact]
        public void AReadThatStaysIncompleteIsTriedAFewTimesAndGivesNoDisks()
        {
            var layout = Layout();
            string file = Path.GetTempFileName();
            File.WriteAllText(file, JsonSerializer.Serialize(layout));
            ConfigurationManager.AppSettings["DiskLayoutFile"] = file;
            try
            {
                Assert.Equal(new[] { "D0", "D1" }, helper.GetDiskInformation().Select(d => d.DiskId));
                layout[1].volume_vector[0].total_size = 0;
                File.WriteAllText(file, JsonSerializer.Serialize(layout));
                Assert.Empty(helper.GetDiskInformation());
            }
            finally
            {
                ConfigurationManager.AppSettings["DiskLayoutFile"] = null;
                File.Delete(file);
            }
        }

        [Fact]
        public void AnEngineThatThrowsEndsTheMigrationWithCode3AndNoReason()
        {
            ConfigurationManager.AppSettings["DiskLayoutFile"] = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            try
            {
                MigrationStartInfo info = MigrationStartInfo.NOMAL;
                Assert.Equal(3, helper.StartMigration("D0", "D1", true, true, ref info));
                Assert.Equal(MigrationStartInfo.NOMAL, info); // the failure page gives its general reason for this
            }
            finally
            {
                ConfigurationManager.AppSettings["DiskLayoutFile"] = null;
            }
        }

        [Theory]
        [InlineData(1023UL, "1023B")]
        [InlineData(1024UL, "1.00KB")]
        [InlineData(5368709120UL, "5.00GB")]
        [InlineData(1UL << 40, "1.00TB")]
        public void SizesAreShownInBinaryUnits(ulong size, string text)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal(text, helper.GetFileSize(size));
        }

        [Fact]
        public void TheSameLayoutInAnotherOrderOrWithAnotherSelectionIsUnchanged()
        {
            var current = Convert(Layout());
            var read = Convert(Layout());
            read.Move(1, 0);
            read[0].IsChecked = true;
            read[1].PartitionInfoCollection[1].UsedCapacity = 1; // usage is not compared

            Assert.True(helper.CompareDiskInfos(read, current));
        }

        [Fact]
        public void AnotherPartitionSizeOrAMissingDiskIsAChange()
        {
            var current = Convert(Layout());
            var resized = Convert(Layout());
            resized[1].PartitionInfoCollection[0].TotalCapacity -= GiB;
            var fewer = Convert(Layout());
            fewer.RemoveAt(1);

            Assert.False(helper.CompareDiskInfos(resized, current));
            Assert.False(helper.CompareDiskInfos(fewer, current));
            Assert.False(helper.CompareDiskInfos(current, fewer));
        }

        [Fact]
        public void ComparePropertiesTakesTwoNullsAsEqualAndOneNullAsDifferent()
        {
            var partition = new SinglePartitionInfo { DriveLetter = "C:" };

            Assert.True(CompareHelper.CompareProperties<SinglePartitionInfo>(null, null, typeof(SinglePartitionInfo)));
            Assert.False(CompareHelper.CompareProperties(partition, null, typeof(SinglePartitionInfo)));
        }
    }
}
