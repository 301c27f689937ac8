/*
 * Holds disk and volume descriptions as plain data with no logic: enums for partition style, bus,
 * partition role, label, filesystem and a DiskInformation that owns a list of VolumeInformation
 * entries. Each property is a bare get/set over its private field, with no validation or derived
 * values. Because neither class has a constructor, a fresh instance starts with null strings and
 * list, zero numbers, false flags and each enum at its zero member. The bool accessors carry
 * one-byte marshalling attributes.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MigrationBaseLibrary
{
    #region define enum
    /// <summary>
    /// Members after Disk_GPT number themselves by increment (MBR = 1, RAW = 2), so reordering or
    /// inserting changes the stored values.
    /// </summary>
    public enum DisksType
    {
        Disk_GPT = 0x00,
        Disk_MBR,
        Disk_RAW,
    }

    /// <summary>
    /// The values are the Windows STORAGE_BUS_TYPE numbers (UNKNOWN = 0 up to MAX = 20, then
    /// MAXRESERVED = 0x7F), so inserting a member shifts every later value.
    /// </summary>
    public enum InterfaceType
    {
        UNKNOWN = 0x00,
        SCSI  ,
        ATAPI,
        ATA,
        IEEE_1394,
        SSA,
        FIBRE,
        USB,
        RAID,
        iSCSI,
        SAS,
        SATA,
        SD,
        MMC,
        VIRTUAL,
        FILE_BACKED_VIRTUAL,
        SPACES,
        NVME,
        SCM,
        UFS,
        /// <summary>
        /// MAX takes its value by increment after UFS, while MAXRESERVED is pinned at 0x7F, so an
        /// insertion before MAX moves MAX but never MAXRESERVED.
        /// </summary>
        MAX,
        MAXRESERVED = 0x7F,
    }

    /// <summary>
    /// Values run 0 to 4 by increment; UNKNOWN is also what an unset PartitionType field holds.
    /// </summary>
    public enum PartitionType
    {
        UNKNOWN = 0x00,
        EXIST,
        ESP,
        MSR,
        LOST,
    }

    /// <summary>
    /// Values run 0 to 3 by increment, and UNKNOWN is the default.
    /// </summary>
    public enum LabelType
    {
        UNKNOWN = 0x00,
        SYSTEM   ,
        XITONG   ,
        SOFTWARE ,
    };

    /// <summary>
    /// Every member has an explicit value, so reordering renumbers nothing; the negative values -3
    /// to -1 sit apart from the positive ones, and SYSTEM_UNKNOWN at 0 is the default of an unset
    /// field.
    /// </summary>
    public enum VolumeSystemType
    {
        SYSTEM_MICROSOFT   = -3,
        SYSTEM_SYSTEM_HIDE = -2,
        SYSTEM_CORE_STORAGE = -1,
        SYSTEM_UNKNOWN = 0,
        SYSTEM_HFS = 1,
        SYSTEM_APFS = 2,
        SYSTEM_NTFS = 3,
        SYSTEM_FAT12 = 4,
        SYSTEM_FAT16 = 5,
        SYSTEM_FAT32 = 6,
        SYSTEM_EXFAT = 7,
        SYSTEM_EXT2  = 8,
        SYSTEM_EXT3  = 9,
        SYSTEM_EXT4  = 10,
        SYSTEM_REFS = 11,
    }
    #endregion


    #region define class
    /// <summary>
    /// Mutable record for one volume, attached to a disk through DiskInformation.volume_vector.
    /// </summary>
    public class VolumeInformation
    {
        private LabelType _label;
        private string _volumeName;
        private PartitionType _volumeType;
        /// <summary>
        /// Left null until assigned; nothing here fills it.
        /// </summary>
        private string _driveLetter;
        /// <summary>
        /// Size and offset fields are unsigned 64-bit and the setters take any value, so free_size
        /// is not checked against total_size.
        /// </summary>
        private ulong _totalSize;
        private ulong _diskOffset;
        private ulong _freeSize;
        /// <summary>
        /// Stored as unsigned 32-bit and accepted as given, zero included.
        /// </summary>
        private uint _blockSize;
        private VolumeSystemType _filesystemType;
        private bool _isOpened;
        private bool _isSystemVolume;

        public LabelType label
        {
            get
            {
                return this._label;
            }
            set
            {
                this._label = value;
            }
        }
        public string volume_name
        {
            get
            {
                return this._volumeName;
            }
            set
            {
                this._volumeName = value;
            }
        }
        public PartitionType volume_type
        {
            get
            {
                return this._volumeType;
            }
            set
            {
                this._volumeType = value;
            }
        }
        public string drive_letter
        {
            get
            {
                return this._driveLetter;
            }
            set
            {
                this._driveLetter = value;
            }
        }
        public ulong total_size
        {
            get
            {
                return this._totalSize;
            }
            set
            {
                this._totalSize = value;
            }
        }
        public ulong disk_offset
        {
            get
            {
                return this._diskOffset;
            }
            set
            {
                this._diskOffset = value;
            }
        }
        public ulong free_size
        {
            get
            {
                return this._freeSize;
            }
            set
            {
                this._freeSize = value;
            }
        }
        public uint block_size
        {
            get
            {
                return this._blockSize;
            }
            set
            {
                this._blockSize = value;
            }
        }
        public VolumeSystemType filesystem_type
        {
            get
            {
                return this._filesystemType;
            }
            set
            {
                this._filesystemType = value;
            }
        }
        public bool is_opened
        {
            // The U1 attributes on the getter return and setter parameter ask interop marshalling
            // to pass this bool as one byte instead of the four-byte default.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this._isOpened;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this._isOpened = value;
            }
        }
        public bool is_system_volume
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this._isSystemVolume;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this._isSystemVolume = value;
            }
        }
    }

    /// <summary>
    /// Mutable record for one disk; its volumes are held in volume_vector.
    /// </summary>
    public class DiskInformation
    {
        private string _diskId;
        private DisksType _diskType;
        /// <summary>
        /// Defaults to InterfaceType.UNKNOWN until set.
        /// </summary>
        private InterfaceType _busType;
        private bool _isBasicDisk;
        private bool _isSystemDisk;
        private bool _isExternal;
        private bool _isMigrate;
        /// <summary>
        /// disk_index and number are separate integers; nothing in this class links or checks them
        /// against each other.
        /// </summary>
        private int _diskIndex;
        private ulong _totalSize;
        private string _diskName;
        /// <summary>
        /// Null until a list is assigned, so readers must handle null. The setter keeps the
        /// caller's list reference, so later changes through either reference are seen by both.
        /// </summary>
        private List<VolumeInformation> _volumeVector;
        private int _number;

        public string disk_Id
        {
            get
            {
                return this._diskId;
            }
            set
            {
                this._diskId = value;
            }
        }
        public DisksType disk_type
        {
            get
            {
                return this._diskType;
            }
            set
            {
                this._diskType = value;
            }
        }
        public InterfaceType bus_type
        {
            get
            {
                return this._busType;
            }
            set
            {
                this._busType = value;
            }
        }
        public bool is_basic_disk
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this._isBasicDisk;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this._isBasicDisk = value;
            }
        }
        public bool is_system_disk
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this._isSystemDisk;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this._isSystemDisk = value;
            }
        }
        public bool is_external
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this._isExternal;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this._isExternal = value;
            }
        }
        public bool is_migrate
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this._isMigrate;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this._isMigrate = value;
            }
        }
        public int disk_index
        {
            get
            {
                return this._diskIndex;
            }
            set
            {
                this._diskIndex = value;
            }
        }
        public ulong total_size
        {
            get
            {
                return this._totalSize;
            }
            set
            {
                this._totalSize = value;
            }
        }
        public string disk_name
        {
            get
            {
                return this._diskName;
            }
            set
            {
                this._diskName = value;
            }
        }
        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public List<VolumeInformation> volume_vector
        {
            get
            {
                return this._volumeVector;
            }
            set
            {
                this._volumeVector = value;
            }
        }
        public int number
        {
            get
            {
                return this._number;
            }
            set
            {
                this._number = value;
            }
        }
    }
    #endregion
}
