/*
 * Observable record of one partition shown under a disk: each property stores its value and calls
 * NotifyPropertyChange with its own name. Unlike SingleDiskInfo, no setter checks for equality, so
 * assigning an unchanged value still notifies bindings. Sizes come in raw and text forms, plus two
 * shares of the disk's size, and this class derives none of them from another.
 */
using SystemMigrationPlugin.Enums;

namespace SystemMigrationPlugin.Models
{
    public class SinglePartitionInfo : ModelBase
    {
        private ulong _usedCapacity;
        /// <summary>
        /// 已使用容量
        /// </summary>
        public ulong UsedCapacity
        {
            get
            {
                return _usedCapacity;
            }
            set
            {
                // No check ties used capacity to total capacity, so a UsedCapacity larger than
                // TotalCapacity is stored as given; CompareHelper skips this property but compares
                // TotalCapacity.
                _usedCapacity = value;
                NotifyPropertyChange("UsedCapacity");
            }
        }

        private ulong _totalCapacity;
        /// <summary>
        /// 总容量
        /// </summary>
        public ulong TotalCapacity
        {
            get
            {
                return _totalCapacity;
            }
            set
            {
                _totalCapacity = value;
                NotifyPropertyChange("TotalCapacity");
            }
        }

        private string _totalCapacityText;
        /// <summary>
        /// 总容量文本
        /// </summary>
        public string TotalCapacityText
        {
            get { return _totalCapacityText; }
            set
            {
                // Set independently of TotalCapacity; changing the number does not refresh this
                // text.
                _totalCapacityText = value;
                NotifyPropertyChange("TotalCapacityText");
            }
        }

        private string _driveLetter;
        /// <summary>
        /// 盘符
        /// </summary>
        public string DriveLetter
        {
            get
            {
                return _driveLetter;
            }
            set
            {
                _driveLetter = value;
                NotifyPropertyChange("DriveLetter");
            }
        }

        private string _partitionName;
        /// <summary>
        /// 分区名称
        /// </summary>
        public string PartitionName
        {
            get
            {
                return _partitionName;
            }
            set
            {
                _partitionName = value;
                NotifyPropertyChange("PartitionName");
            }
        }

        private PartitionType _partitionType;
        /// <summary>
        /// 分区类型
        /// </summary>
        public PartitionType PartitionType
        {
            get { return _partitionType; }
            set
            {
                _partitionType = value;
                NotifyPropertyChange("PartitionType");
            }
        }

        private string _fileSystemType;
        /// <summary>
        /// 文件系统
        /// </summary>
        public string FileSystemType
        {
            get { return _fileSystemType; }
            set
            {
                _fileSystemType = value;
                NotifyPropertyChange("FileSystemType");
            }
        }

        /// <summary>
        /// A plain flag with no link to FileSystemType or DriveLetter, so a partition marked
        /// unreadable can still carry both.
        /// </summary>
        private bool _isNormalRead;
        /// <summary>
        /// 是否可以正常读取
        /// </summary>
        public bool IsNormalRead
        {
            get { return _isNormalRead; }
            set
            {
                _isNormalRead = value;
                NotifyPropertyChange("IsNormalRead");
            }
        }

        /// <summary>
        /// 是否是系统分区
        /// </summary>
        private bool _isSystemPartition;
        /// <summary>
        /// 是否是系统分区
        /// </summary>
        public bool IsSystemPartition
        {
            // Compared by CompareHelper, like IsNormalRead, PartitionName and DriveLetter, since
            // only the width and used-capacity names are on its skip list.
            get { return _isSystemPartition; }
            set
            {
                _isSystemPartition = value;
                NotifyPropertyChange("IsSystemPartition");
            }
        }

        /// <summary>
        /// Neither width is computed here. Under the percentage meaning above, a 200 GB partition
        /// with 50 GB used on a 1000 GB disk would be stored as 20 and 5; CompareHelper skips both
        /// widths.
        /// </summary>
        private double _totalCapacityWidth;
        /// <summary>
        /// 分区总容量占物理磁盘总容量百分比
        /// </summary>
        public double TotalCapacityWidth
        {
            get { return _totalCapacityWidth; }
            set
            {
                _totalCapacityWidth = value;
                NotifyPropertyChange("TotalCapacityWidth");
            }
        }


        private double _usedCapacityWidth;
        /// <summary>
        /// 已使用分区容量占物理磁盘总容量百分比
        /// </summary>
        public double UsedCapacityWidth
        {
            get { return _usedCapacityWidth; }
            set
            {
                _usedCapacityWidth = value;
                NotifyPropertyChange("UsedCapacityWidth");
            }
        }

    }
}
