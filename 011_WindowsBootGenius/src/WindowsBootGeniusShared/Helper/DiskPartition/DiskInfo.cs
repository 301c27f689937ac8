using System.Collections.Generic;
using System.IO;

namespace WindowsBootGeniusShared.Helper.DiskPartition
{
    public enum DiskType { SSD, HDD, Unkown }

    public enum MediaType { Fixed, Removable, External, Unkown }

    public enum InterfaceType { IDE, SCSI, USB, Unkown }

    /// <summary>One physical disk as WMI Win32_DiskDrive reports it.</summary>
    public class DiskInfo
    {
        public int DiskIndex { get; set; }
        public string SerialNumber { get; set; }
        public long Size { get; set; }
        public InterfaceType InterfaceType { get; set; }
        public MediaType MediaType { get; set; }
        public DiskType DiskType { get; set; }
        public List<int> PartitionIndexes { get; set; } = new List<int>();
    }

    /// <summary>One lettered volume and the disk and partition it sits on.</summary>
    public class PartitionInfo
    {
        public PartitionInfo(DriveInfo drive)
        {
            Name = drive.Name.ToUpper();
        }

        /// <summary>The root in "X:\" form.</summary>
        public string Name { get; set; }
        public int DiskIndex { get; set; }
        public int PartitionIndex { get; set; }
        public bool IsWindowsSystem { get; set; }
    }
}
