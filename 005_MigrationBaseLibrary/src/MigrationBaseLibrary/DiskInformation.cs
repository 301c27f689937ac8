using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MigrationBaseLibrary
{
    #region define enum
    public enum DisksType
    {
        /// <summary>
        /// The numeric values cross to native code, so members must not be reordered. GPT is 0,
        /// then MBR 1 and RAW 2.
        /// </summary>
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
        MAX,
        MAXRESERVED = 0x7F,
    }

    /// <summary>
    /// Values follow declaration order from 0. Adding a member anywhere but the end changes the
    /// numbers already in use.
    /// </summary>
    public enum PartitionType
    {
        UNKNOWN = 0x00,
        EXIST,
        ESP,
        MSR,
        LOST,
    }

    public enum LabelType
    {
        UNKNOWN = 0x00,
        SYSTEM   ,
        XITONG   ,
        SOFTWARE ,
    };

    public enum VolumeSystemType
    {
        /// <summary>
        /// Negative values mark volumes that have no ordinary file system. Explicit numbers keep
        /// each value fixed when members are added.
        /// </summary>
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
    /// This holds data only and does no checks. Sizes and offsets are raw ulong values, and their
    /// unit is set by whoever fills them.
    /// </summary>
    public class VolumeInformation
    {
        private LabelType sw;
        private string sx;
        private PartitionType sy;
        private string sz;
        private ulong ta;
        private ulong tb;
        private ulong tc;
        private uint td;
        private VolumeSystemType te;
        private bool tf;
        private bool tg;

        public LabelType label
        {
            get
            {
                return this.sw;
            }
            set
            {
                this.sw = value;
            }
        }
        public string volume_name
        {
            get
            {
                return this.sx;
            }
            set
            {
                this.sx = value;
            }
        }
        public PartitionType volume_type
        {
            get
            {
                return this.sy;
            }
            set
            {
                this.sy = value;
            }
        }
        public string drive_letter
        {
            get
            {
                return this.sz;
            }
            set
            {
                this.sz = value;
            }
        }
        public ulong total_size
        {
            get
            {
                return this.ta;
            }
            set
            {
                this.ta = value;
            }
        }
        public ulong disk_offset
        {
            get
            {
                return this.tb;
            }
            set
            {
                this.tb = value;
            }
        }
        public ulong free_size
        {
            get
            {
                return this.tc;
            }
            set
            {
                this.tc = value;
            }
        }
        public uint block_size
        {
            get
            {
                return this.td;
            }
            set
            {
                this.td = value;
            }
        }
        public VolumeSystemType filesystem_type
        {
            get
            {
                return this.te;
            }
            set
            {
                this.te = value;
            }
        }
        public bool is_opened
        {
            // U1 makes the bool marshal as one byte rather than the default four-byte BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.tf;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.tf = value;
            }
        }
        public bool is_system_volume
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.tg;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.tg = value;
            }
        }
    }

    /// <summary>
    /// This holds data only. The flags marshal as one-byte bools like the ones in
    /// VolumeInformation.
    /// </summary>
    public class DiskInformation
    {
        private string th;
        private DisksType ti;
        private InterfaceType tj;
        private bool tk;
        private bool tl;
        private bool tm;
        private bool tn;
        private int to;
        private ulong tp;
        private string tq;
        /// <summary>
        /// This list is not created here, so it stays null until a caller assigns it.
        /// </summary>
        private List<VolumeInformation> tr;
        private int ts;

        public string disk_Id
        {
            get
            {
                return this.th;
            }
            set
            {
                this.th = value;
            }
        }
        public DisksType disk_type
        {
            get
            {
                return this.ti;
            }
            set
            {
                this.ti = value;
            }
        }
        public InterfaceType bus_type
        {
            get
            {
                return this.tj;
            }
            set
            {
                this.tj = value;
            }
        }
        public bool is_basic_disk
        {
            // One-byte marshalling of the bool, the same as the other flags.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.tk;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.tk = value;
            }
        }
        public bool is_system_disk
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.tl;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.tl = value;
            }
        }
        public bool is_external
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.tm;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.tm = value;
            }
        }
        public bool is_migrate
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.tn;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.tn = value;
            }
        }
        public int disk_index
        {
            get
            {
                return this.to;
            }
            set
            {
                this.to = value;
            }
        }
        public ulong total_size
        {
            get
            {
                return this.tp;
            }
            set
            {
                this.tp = value;
            }
        }
        public string disk_name
        {
            get
            {
                return this.tq;
            }
            set
            {
                this.tq = value;
            }
        }
        public List<VolumeInformation> volume_vector
        {
            get
            {
                return this.tr;
            }
            set
            {
                this.tr = value;
            }
        }
        public int number
        {
            get
            {
                return this.ts;
            }
            set
            {
                this.ts = value;
            }
        }
    }
    #endregion
}
