/*
 * Observable record of one physical disk that bindings read and update: each property has a
 * backing field and a setter that calls ModelBase's NotifyPropertyChange with the property's own
 * name. The record carries identity, type, size, partition list and the source, target, selection
 * and migratability flags. It holds no logic tying one property to another, so callers keep
 * related values such as DiskIndex and DiskIndexStr in step themselves.
 */
using System.Collections.ObjectModel;
using SystemMigrationPlugin.Enums;

namespace SystemMigrationPlugin.Models
{
    /// <summary>
    /// Observable disk record for display. Each setter below, except PartitionInfoCollection, raises
    /// a change notice only when the value actually differs, so setting the same value again stays
    /// silent. CompareHelper ignores IsSourceDisk, IsTargetDisk, IsChecked, PartitionInfoCollection
    /// and DiskCapacity when it compares two records.
    /// </summary>
    public class SingleDiskInfo : ModelBase
    {
        private string _diskId;
        /// <summary>
        /// 磁盘ID
        /// </summary>
        public string DiskId
        {
            get
            {
                return _diskId;
            }

            set
            {
                // String != compares by content, so assigning an equal string built elsewhere
                // raises no notice.
                if (_diskId != value)
                {
                    _diskId = value;
                    NotifyPropertyChange("DiskId");
                }
            }
        }

        private DiskType _diskType;
        /// <summary>
        /// 磁盘类型
        /// </summary>
        public DiskType DiskType
        {
            get
            {
                return _diskType;
            }

            set
            {
                if (_diskType != value)
                {
                    _diskType = value;
                    NotifyPropertyChange("DiskType");
                }
            }
        }

        /// <summary>
        /// This field is public, so writing it directly skips the notice that DiskInterfaceType
        /// raises; it starts as SATA rather than the enum's default, and CompareHelper sees it only
        /// through the DiskInterfaceType property because it reads properties alone.
        /// </summary>
        public InterfaceType _diskInterfaceType = InterfaceType.SATA;
        public InterfaceType DiskInterfaceType
        {
            get
            {
                return _diskInterfaceType;
            }

            set
            {
                if (_diskInterfaceType != value)
                {
                    _diskInterfaceType = value;
                    NotifyPropertyChange("DiskInterfaceType");
                }
            }
        }

        /// <summary>
        /// 是否为基础磁盘
        /// </summary>
        private bool _isBasicDisk;
        /// <summary>
        /// 是否为基础磁盘
        /// </summary>
        public bool IsBasicDisk
        {
            get
            {
                return _isBasicDisk;
            }

            set
            {
                if (_isBasicDisk != value)
                {
                    _isBasicDisk = value;
                    NotifyPropertyChange("IsBasicDisk");
                }
            }
        }

        /// <summary>
        /// DiskIndex and DiskType are value types, so CompareHelper compares them directly with
        /// Equals.
        /// </summary>
        private int _diskIndex;
        /// <summary>
        /// 磁盘索引
        /// </summary>
        public int DiskIndex
        {
            get
            {
                return _diskIndex;
            }

            set
            {
                if (_diskIndex != value)
                {
                    _diskIndex = value;
                    NotifyPropertyChange("DiskIndex");
                }
            }
        }
        /// <summary>
        /// Starts as "0", the text of DiskIndex's initial value, yet the two are never synchronized
        /// here: setting DiskIndex leaves this text unchanged, and CompareHelper compares both.
        /// </summary>
        private string _diskIndexStr = "0";
        /// <summary>
        /// 磁盘索引文本
        /// </summary>
        public string DiskIndexStr
        {
            get
            {
                return _diskIndexStr;
            }

            set
            {
                if (_diskIndexStr != value)
                {
                    _diskIndexStr = value;
                    NotifyPropertyChange("DiskIndexStr");
                }
            }
        }

        private string _diskName;
        /// <summary>
        /// 磁盘名称
        /// </summary>
        public string DiskName
        {
            get
            {
                return _diskName;
            }

            set
            {
                if (_diskName != value)
                {
                    _diskName = value;
                    NotifyPropertyChange("DiskName");
                }
            }
        }

        /// <summary>
        /// Text form of the size, kept separately from DiskTotalSize; CompareHelper skips this one
        /// but compares DiskTotalSize, so two records with the same byte count and differently
        /// formatted text still match.
        /// </summary>
        private string _diskCapacity;
        /// <summary>
        /// 磁盘容量
        /// </summary>
        public string DiskCapacity
        {
            get
            {
                return _diskCapacity;
            }

            set
            {
                if (_diskCapacity != value)
                {
                    _diskCapacity = value;
                    NotifyPropertyChange("DiskCapacity");
                }
            }
        }

        private ulong _diskTotalSize;
        /// <summary>
        /// 磁盘总容量
        /// </summary>
        public ulong DiskTotalSize
        {
            get { return _diskTotalSize; }
            set
            {
                if (_diskTotalSize != value)
                {
                    _diskTotalSize = value;
                    NotifyPropertyChange("DiskTotalSize");
                }
            }
        }

        /// <summary>
        /// 分区列表
        /// </summary>
        private ObservableCollection<SinglePartitionInfo> _partitionInfoCollection = new ObservableCollection<SinglePartitionInfo>();
        /// <summary>
        /// 分区列表
        /// </summary>
        public ObservableCollection<SinglePartitionInfo> PartitionInfoCollection
        {
            // Starts as an empty collection, so a record that was never given partitions returns
            // an empty list rather than null.
            get
            {
                return _partitionInfoCollection;
            }
            set
            {
                // Unlike the other setters this one has no equality check, so assigning the same
                // collection again still notifies, and null is accepted; adding or removing
                // partitions inside the collection raises only the collection's own events, not
                // this property notice.
                _partitionInfoCollection = value;
                NotifyPropertyChange("PartitionInfoCollection");
            }
        }

        /// <summary>
        /// The source and target flags are independent fields, so nothing here stops one record
        /// from being marked as both at once.
        /// </summary>
        private bool _isSourceDisk;
        /// <summary>
        /// 是否为源盘
        /// </summary>
        public bool IsSourceDisk
        {
            get { return _isSourceDisk; }
            set
            {
                if (_isSourceDisk != value)
                {
                    _isSourceDisk = value;
                    NotifyPropertyChange("IsSourceDisk");
                }
            }
        }

        private bool _isTargetDisk;
        /// <summary>
        /// 是否为目的盘
        /// </summary>
        public bool IsTargetDisk
        {
            get { return _isTargetDisk; }
            set
            {
                if (_isTargetDisk != value)
                {
                    _isTargetDisk = value;
                    NotifyPropertyChange("IsTargetDisk");
                }
            }
        }

        private bool _isChecked;
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    NotifyPropertyChange("IsChecked");
                }
            }
        }

        /// <summary>
        /// Unlike the role and selection flags, this flag takes part in CompareHelper's comparison,
        /// so records that differ only in migratability do not match.
        /// </summary>
        private bool _isCanMigrated;
        /// <summary>
        /// 是否可以进行迁移
        /// </summary>
        public bool IsCanMigrated
        {
            get { return _isCanMigrated; }
            set
            {
                if (_isCanMigrated != value)
                {
                    _isCanMigrated = value;
                    NotifyPropertyChange("IsCanMigrated");
                }
            }
        }


    }
}
