/*
 * Collects disk and partition details on Windows by joining three WMI classes with the .NET drive
 * list. Win32_DiskDrive rows become DiskInfo objects, Win32_DiskPartition gives each disk its
 * partition indexes, and Win32_LogicalDiskToPartition links a drive letter such as C:\ to a disk
 * and partition number. DriveInfo entries that find such a link become PartitionInfo objects.
 * Lookups by letter normalize it with GetWholeDriveLetter, find the partition, then find the disk
 * with the same DiskIndex. Most queries swallow exceptions and return an empty or partial list,
 * and helpers at the end run cmd.exe commands and capture their output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Management;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using WindowsBootGeniusShared.Helper.DiskPartition;

namespace WindowsBootGeniusShared.Helper
{
    public static class DiskPartitionHelper
    {
        //返回磁盘类型
        public static string GetDiskType(string driveLetter)
        {
            // This string is returned when the letter has no partition, the partition has no disk,
            // or any step throws.
            string diskType = "Unknow";//找不到盘符获取的时候，防止误判为SSD
            try
            {
                // A null or empty letter is handed straight back instead of "Unknow".
                if (string.IsNullOrEmpty(driveLetter))
                { return driveLetter; }
                // Normalizing first makes "c", "C:" and "c:\" all become "C:\", the form used for
                // partition names by GetPartitionInfos.
                driveLetter = GetWholeDriveLetter(driveLetter);

                // Both lists are rebuilt from WMI on every call, so each lookup pays for a full
                // disk and partition scan.
                List<DiskInfo> diskInfos = GetDiskInfos();
                List<PartitionInfo> partitionInfos = GetPartitionInfos();

                var curPartition = partitionInfos.Find(o=>o.Name == driveLetter);
                if (curPartition != null)
                {
                    // The partition's DiskIndex came from the "Disk #n" part of the WMI link, and
                    // it is matched against Win32_DiskDrive.Index here.
                    var curDiskInfo = diskInfos.Find(o => o.DiskIndex == curPartition.DiskIndex);
                    if (curDiskInfo != null)
                    {
                        return curDiskInfo.DiskType.ToString();
                    }
                }
            }
            catch
            { }
            return diskType;
        }

        //获取磁盘信息
        public static DiskInfo GetDiskInfo(string driveLetter)
        {
            // Stays null for an empty letter, an unmatched letter or a failure anywhere in the
            // lookup.
            DiskInfo diskInfo = null;
            try
            {
                if (string.IsNullOrEmpty(driveLetter))
                { return diskInfo; }
                driveLetter = GetWholeDriveLetter(driveLetter);

                List<DiskInfo> diskInfos = GetDiskInfos();
                List<PartitionInfo> partitionInfos = GetPartitionInfos();

                var curPartition = partitionInfos.Find(o => o.Name == driveLetter);
                if (curPartition != null)
                {
                    // Find also yields null when no disk carries the partition's DiskIndex.
                    return diskInfos.Find(o => o.DiskIndex == curPartition.DiskIndex);
                }
            }
            catch
            { }
            return diskInfo;
        }

        //获取全部磁盘信息
        public static List<DiskInfo> GetDiskInfos()
        {
            List<DiskInfo> diskInfos = new List<DiskInfo>();

            // If a query throws, the result is the empty list made above, not a partly filled one.
            try
            {
                //获取基本的磁盘信息
                List<DiskInfo> diskBaseInfos = GetDiskInfosWithOutPartition();

                //获取磁盘分区信息
                var diskIndexPartitions = GetDiskPartitionIndexes();

                foreach (var diskBaseInfo in diskBaseInfos)
                {
                    // Disks that have no entry in the partition map keep their PartitionIndexes as
                    // they were.
                    if (diskIndexPartitions.ContainsKey(diskBaseInfo.DiskIndex))
                    {
                        diskBaseInfo.PartitionIndexes = diskIndexPartitions[diskBaseInfo.DiskIndex] ?? new List<int>();
                    }
                }
                // Disks whose row failed to parse were already left out by
                // GetDiskInfosWithOutPartition.
                diskInfos = diskBaseInfos;
            }
            catch
            { }

            return diskInfos;

        }

        //获取全部分区信息
        public static List<PartitionInfo> GetPartitionInfos()
        {
            List<PartitionInfo> partitionInfos = new List<PartitionInfo>();

            // A failure part way through keeps the partitions already added.
            try
            {
                //获取基本分区信息
                var partitionBaseInfos = GetPartitionInfosWithOutDisk();

                var partitionIndexes = GetPartitionIndexes();

                foreach (var partitionInfo in partitionBaseInfos)
                {
                    // Upper-casing matches the keys from GetPartitionIndexes, which are built by
                    // GetWholeDriveLetter and so read like "C:\".
                    var diskLetter = partitionInfo.Name.ToUpper();
                    // Drives with no WMI link to a partition are left out of the result entirely.
                    if (partitionIndexes.ContainsKey(diskLetter))
                    {
                        var currPoint = partitionIndexes[diskLetter];
                        // The Point is used as a pair: X holds the disk index and Y holds the
                        // partition index.
                        partitionInfo.DiskIndex = currPoint.X;
                        partitionInfo.PartitionIndex = currPoint.Y;

                        // Each linked drive is probed on disk for Windows files, so this loop
                        // touches the file system once per drive.
                        partitionInfo.IsWindowsSystem = IsContainWindowsSystem(diskLetter);

                        partitionInfos.Add(partitionInfo);
                    }
                }
             
            }
            catch
            { }

            return partitionInfos;
        }

        /// <summary>
        /// 是否含有Windows系统（只能作为初步判断，无法保证正确）
        /// </summary>
        /// <returns></returns>
        public static bool IsContainWindowsSystem(string driveLetter)
        {
            //Windows\explorer.exe
            //Windows\System32\config\SAM
            //Windows\System32\config\SOFTWARE
            //Windows\System32\config\SYSTEM

            string windowExplorerFile = Path.Combine(driveLetter, "Windows", "explorer.exe");
            // All four files must exist; explorer.exe alone is not enough, and neither are the
            // registry hives SAM, SOFTWARE and SYSTEM alone.
            string sysConfigSAMFile = Path.Combine(driveLetter, "Windows", "System32", "config", "SAM");
            string sysConfigSOFTWAREFile = Path.Combine(driveLetter, "Windows", "System32", "config", "SOFTWARE");
            string sysConfigSYSTEMFile = Path.Combine(driveLetter, "Windows", "System32", "config", "SYSTEM");

            if (File.Exists(windowExplorerFile) && File.Exists(sysConfigSAMFile)
                && File.Exists(sysConfigSOFTWAREFile) && File.Exists(sysConfigSYSTEMFile))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns a letter in any common form into upper case with a colon and one trailing
        /// backslash.
        /// </summary>
        public static string GetWholeDriveLetter(string driveLetter)
        {
            if (string.IsNullOrEmpty(driveLetter))
            { return string.Empty; }

            // TrimEnd removes every trailing backslash, so "d:\\" becomes "D:" and then "D:\"; "c"
            // becomes "C:" and then "C:\".
            driveLetter = driveLetter.TrimEnd(@"\".ToCharArray()).ToUpper();
            if (!driveLetter.EndsWith(":"))
            { driveLetter += ":"; }
            driveLetter += @"\";
            return driveLetter;
        }

        //共用方法区域

        /// <summary>
        /// 获取Wmi对应类型的信息集合
        /// </summary>
        /// <param name="className">对应的类名</param>
        /// <param name="propertyNames">需要填充的属性名称</param>
        public static List<Dictionary<string, string>> GetWmiClassInfos(string className, List<string> propertyNames)
        {
            // Each row maps every requested property name to its value as a string, with a null
            // value stored as "".
            List<Dictionary<string, string>> ret = new List<Dictionary<string, string>>();

            try
            {
                if (string.IsNullOrEmpty(className))
                { return ret; }

                // The class name is resolved in the default WMI namespace of the local machine.
                ManagementClass management = new ManagementClass(className);
                foreach (ManagementObject currObj in management.GetInstances().Cast<ManagementObject>())
                {
                    var rowProperty = new Dictionary<string, string>();
                    // A name the class does not have makes the indexer throw, which ends the whole
                    // scan and returns only the rows gathered so far.
                    foreach (var propertyName in propertyNames)
                    {
                        var value = (currObj.Properties[propertyName].Value ?? "").ToString();
                        rowProperty.Add(propertyName, value);
                    }
                    ret.Add(rowProperty);
                }

            }
            catch
            { }

            return ret;
        }

        //磁盘方法区域
        //磁盘基本信息（不包括分区）
        private static List<DiskInfo> GetDiskInfosWithOutPartition()
        {
            List<DiskInfo> diskInfos = new List<DiskInfo>();

            try
            {
                string className = "Win32_DiskDrive";
                // These names are exactly the keys that GetDiskInfo(Dictionary, out DiskInfo)
                // reads, so its indexers find every key.
                List<string> propertyNames = new List<string>() {"Index","Caption","Model","MediaType","InterfaceType","SerialNumber","Size"};

                var diskDriverInfos = GetWmiClassInfos(className, propertyNames);

                foreach (var diskDriverInfo in diskDriverInfos)
                {
                    DiskInfo info;
                    // A row is kept only when it parses; a non-numeric Index, for example, drops
                    // that disk.
                    bool ret = GetDiskInfo(diskDriverInfo, out info);
                    if (ret)
                    {
                        diskInfos.Add(info);
                    }
                }

            }
            catch
            { }

            return diskInfos;
        }

        //分区基本信息
        public static List<PartitionInfo> GetPartitionInfosWithOutDisk()
        {
            List<PartitionInfo> infos = new List<PartitionInfo>();
            try
            {
                // Every drive the system reports is included here, whatever its type or ready
                // state.
                infos = DriveInfo.GetDrives().ToList<DriveInfo>().ConvertAll(o => new PartitionInfo(o));
            }
            catch
            { }

            return infos;
        }

        //获取磁盘对应的分区索引
        private static Dictionary<int, List<int>> GetDiskPartitionIndexes()
        {
            Dictionary<int, List<int>> retInfo = new Dictionary<int, List<int>>();

            try
            {
                // Each Win32_DiskPartition row names its disk and its index on that disk, so rows
                // group into disk index to list of partition indexes.
                string className = "Win32_DiskPartition";
                List<string> propertyNames= new List<string>() {"DiskIndex","Index" };

                var diskPartitionIndexes = GetWmiClassInfos(className, propertyNames);

                foreach (var diskPartitionIndex in diskPartitionIndexes)
                {
                    var currDiskIndex = (diskPartitionIndex["DiskIndex"] ?? "").ToString();
                    var currPartitionIndex = (diskPartitionIndex["Index"] ?? "").ToString();

                    // An empty value counts as 0, so a row missing DiskIndex is filed under disk
                    // 0; a non-numeric value throws and ends the scan with what was collected.
                    int diskIndex = string.IsNullOrEmpty(currDiskIndex)? 0 : int.Parse(currDiskIndex);
                    int partitionIndex = string.IsNullOrEmpty(currPartitionIndex)? 0 : int.Parse(currPartitionIndex);

                    if (!retInfo.ContainsKey(diskIndex))
                    {
                        retInfo.Add(diskIndex, new List<int>() { partitionIndex });
                    }
                    else
                    {
                        retInfo[diskIndex].Add(partitionIndex);
                    }
                }
            }
            catch
            { }

            return retInfo;
        }

        //获取分区的对应的索引
        private static Dictionary<string, Point> GetPartitionIndexes()
        {
            Dictionary<string, Point> dic = new Dictionary<string, Point>();

            try
            {
                // Each association row pairs a partition reference (Antecedent) with a logical
                // disk reference (Dependent).
                string className = "Win32_LogicalDiskToPartition";
                List<string> propertyNames = new List<string>() { "Antecedent", "Dependent" };
                var datas = GetWmiClassInfos(className, propertyNames);


                foreach (var data in datas)
                {
                    var currAntecedent = (data["Antecedent"] ?? "").ToString();
                    var currDependent = (data["Dependent"] ?? "").ToString();//C:,D:,P:

                    // Both references carry their key in quotes, e.g.
                    // ...Win32_DiskPartition.DeviceID="Disk #0, Partition #1" and
                    // ...Win32_LogicalDisk.DeviceID="C:".
                    int a = currAntecedent.IndexOf(@""""); int b = currDependent.IndexOf(@"""");
                    // A reference with no quote, or one starting with it, stops the loop: later
                    // rows are not read, even if they are well formed.
                    if (a <= 0 || b <= 0)
                    { break; }

                    // Taking the text from the first quote and trimming quotes leaves "Disk #0,
                    // Partition #1" and "C:".
                    currAntecedent = currAntecedent.Substring(a, currAntecedent.Length - (a)).Trim('"');
                    currDependent = currDependent.Substring(b, currDependent.Length - (b)).Trim('"');

                    var driveLetter = GetWholeDriveLetter(currDependent.ToUpper());
                    // Splitting on the comma gives "Disk #0" and " Partition #1"; any other number
                    // of parts stops the loop.
                    var arr = currAntecedent.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();
                    if (arr.Count != 2)
                    {
                        break;
                    }

                    // Each part needs a '#' with at least one character after it, or the loop
                    // stops.
                    if (arr.All(o => o.IndexOf("#") >= 0 && o.IndexOf("#") < o.Length - 1) == false)
                    {
                        break;
                    }

                    int idx = arr[0].IndexOf("#");
                    // The digits after '#' are parsed, giving disk 0 and partition 1 for the
                    // example, stored as Point(0, 1) under "C:\".
                    var diskIndex = int.Parse(arr[0].Substring(idx + 1, arr[0].Length - idx - 1));
                    idx = arr[1].IndexOf("#");
                    var partitionIndex = int.Parse(arr[1].Substring(idx + 1, arr[1].Length - idx - 1));

                    // When a letter appears twice, the first link wins.
                    if (!dic.ContainsKey(driveLetter))
                    {
                        dic.Add(driveLetter, new Point(diskIndex, partitionIndex));
                    }
                }
            }
           catch
            { }

            return dic;
        }

        private static bool GetDiskInfo(Dictionary<string, string> diskInfo, out DiskInfo info)
        {
            
            // A fresh object is assigned before parsing, so info is never null even when false is
            // returned.
            info = new DiskInfo();
            try
            {
                // Index is the only field that must parse; a failure here or on a non-numeric Size
                // returns false.
                info.DiskIndex = int.Parse(diskInfo["Index"].ToString());
                info.SerialNumber =  (diskInfo["SerialNumber"] ?? "").ToString();
                var currSize = ( diskInfo["Size"]??"").ToString();
                // An empty Size is stored as 0 bytes.
                info.Size = string.IsNullOrEmpty(currSize)?0:long.Parse(currSize);

                info.InterfaceType = GetInterfaceType((diskInfo["InterfaceType"] ?? "").ToString());
                info.MediaType = GetMediaType((diskInfo["MediaType"] ?? "").ToString());

                var caption = (diskInfo["Caption"] ?? "").ToString();
                var model = (diskInfo["Model"] ?? "").ToString();

                // The SSD test looks only at the caption and model text.
                info.DiskType = GetDiskType(new List<string>() { caption, model });
                //辅助判断磁盘
                if (info.DiskType != WindowsBootGeniusShared.Helper.DiskPartition.DiskType.SSD)
                {
                    // A disk not named SSD is taken as HDD once its interface or media type is
                    // recognized, so a disk with both unknown stays Unkown.
                    if (info.InterfaceType != WindowsBootGeniusShared.Helper.DiskPartition.InterfaceType.Unkown || info.MediaType!= WindowsBootGeniusShared.Helper.DiskPartition.MediaType.Unkown)
                    {
                        info.DiskType = WindowsBootGeniusShared.Helper.DiskPartition.DiskType.HDD;

                    }
                }

                return true;
            }
            catch
            { }

            return false;

         }

        private static DiskType GetDiskType(List<string> infos)
        {
            DiskType type = DiskType.Unkown;

            // Lower-casing makes the match case-insensitive, so a model such as "XYZ SSD 500GB"
            // yields SSD.
            var rows = infos.ConvertAll(o => o.ToLower());
            if (rows.Exists(o => o.Contains("ssd")))
            {
                return DiskType.SSD;
            }


            return type;

        }

        private static MediaType GetMediaType(string info)
        {
            MediaType type = MediaType.Unkown;

            // Matching is by substring on lower-cased text, so "Fixed hard disk media" maps to
            // Fixed and "External hard disk media" to External.
            var row = info.ToLower();
            Dictionary<string, MediaType> dic = new Dictionary<string, MediaType>();
            dic.Add("fixed", MediaType.Fixed);
            dic.Add("removable", MediaType.Removable);
            dic.Add("external", MediaType.External);

            foreach (var pair in dic)
            {
                if (row.Contains(pair.Key))
                {
                    return pair.Value;
                }
            }
            return type;
        }

        private static InterfaceType GetInterfaceType(string info)
        {
            InterfaceType type = InterfaceType.Unkown;

            // Substring matching lets "SCSI" map to SCSI and "USB" to USB; text with none of the
            // keys stays Unkown.
            var row = info.ToLower();
            Dictionary<string, InterfaceType> dic = new Dictionary<string, InterfaceType>();
            dic.Add("ide", InterfaceType.IDE);
            dic.Add("scsi", InterfaceType.SCSI);
            dic.Add("usb", InterfaceType.USB);

            foreach (var pair in dic)
            {
                if (row.Contains(pair.Key))
                { return pair.Value; }
            }
            return type;
        }

        /// <summary>
        /// SetLastError lets a failed call's Win32 error code be read afterwards through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "GetVolumeInformation", SetLastError = true)]
        public static extern bool GetVolumeInformation(
                                                          string vol,
                                                          StringBuilder name,
                                                          int nameSize,
                                                          out uint serialNumber,
                                                          out uint maxNameLength,
                                                          out uint flags,
                                                          StringBuilder fileSystemName,
                                                          int fileSystemNameSize
                                                      );


        //获取卷信息
        public static void GetVolumeInfo()
        {
            StringBuilder name = new StringBuilder(256);
            StringBuilder fsName = new StringBuilder(256);
            uint a, b, c;
            var r = GetVolumeInformation(@"E:\", name, name.Capacity, out a, out b, out c, fsName, fsName.Capacity);
        }

        /// <summary>
        /// Removes each existing drive's letter from the candidate string and returns the first one
        /// left, e.g. "DEFG" with drives C and D gives "E".
        /// </summary>
        public static string GetNextDiskLetter(string letters)
        {
            //遍历本机的盘符使其不出现达到不更改原来盘的目的
            DriveInfo[] drives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                // Replace is case-sensitive and the drive letter is upper-cased, so lower-case
                // candidates are never removed.
                letters = letters.Replace(drive.Name.Substring(0, 1).ToUpper(), String.Empty);
            }
            // When every candidate is taken, the empty remainder makes Substring throw.
            return letters.Substring(0, 1).ToUpper();
        }

        /// <summary>
        /// The disk index is compared as text with Index; 0 is returned when no disk matches, and
        /// WMI errors are not caught.
        /// </summary>
        public static int GetPartitionsCount(string diskIndex)
        {                    
                ManagementClass MC = new ManagementClass("Win32_DiskDrive");
                foreach (ManagementObject MO in MC.GetInstances())
                {
                    if (MO.Properties["Index"].Value.ToString() == diskIndex)
                    {
                        // GetRelated follows the WMI associations from the disk to its
                        // Win32_DiskPartition instances.
                        return MO.GetRelated("Win32_DiskPartition").Count;
                    }
                }
                return 0;
        }

        #region win7格式化的时候需要
        /// <summary>
        ///  运行CMD命令
        /// </summary>
        /// <param name="strCmd">命令行指令: 注意手动对指令中的双引号进行转义</param>
        /// <param name="strOutput">输出标准流</param>
        /// <param name="strError">输出错误流</param>
        /// <returns></returns>
        public static int CallCmd(string strCmd, out string strOutput, out string strError)
        {
            strOutput = "";
            strError = "";
            using Process proc = new Process();
            proc.StartInfo.FileName = "cmd.exe";
            // "/C" makes cmd run the one command and then exit, so the output streams end when the
            // command ends.
            proc.StartInfo.Arguments = "/C " + strCmd;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.Start();
            // stderr is read beside stdout, so a full stderr pipe cannot block the command.
            var error = proc.StandardError.ReadToEndAsync();
            strOutput = proc.StandardOutput.ReadToEnd();
            // Reading stdout to the end first and only then waiting on the stderr task keeps both
            // pipes draining while the command runs.
            strError = error.Result;
            proc.WaitForExit();

            // The result is 0 whatever the command did; only the captured text shows success or
            // failure.
            return 0;
        }

        public static int CallCmdTwo(string strCmd, out string strOutput, out string strError)
        {
            strOutput = "";
            strError = "";
            using Process proc = new Process();
            proc.StartInfo.Verb = "runas";
            proc.StartInfo.FileName = "cmd.exe";
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;
            // The command is fed through standard input to an interactive cmd instead of being
            // passed as an argument.
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.Start();

            // A 32-bit process on 64-bit Windows is redirected from System32, so switching into
            // Sysnative lets the commands reach the 64-bit system tools.
            if (!Environment.Is64BitProcess && Environment.Is64BitOperatingSystem)
            {
                var windir = Environment.GetEnvironmentVariable("windir");
                if (string.IsNullOrEmpty(windir)) { windir = @"C:\Windows"; }
                string sysNativePath = Path.Combine(windir, "Sysnative");
                var cd = "cd /d " + sysNativePath;
                proc.StandardInput.WriteLine(cd);
            }
            proc.StandardInput.WriteLine(strCmd);
            // Sending "exit" ends the shell; without it the stdout read below would never finish.
            proc.StandardInput.WriteLine("exit");

            // stderr is read beside stdout, so a full stderr pipe cannot block the command.
            var error = proc.StandardError.ReadToEndAsync();
            strOutput = proc.StandardOutput.ReadToEnd();
            strError = error.Result;
            proc.WaitForExit();

            return 0;
        }


        public static int CallCmdTwowin7(string strCmd, string bootsectpath, out string strOutput, out string strError)
        {
            strOutput = "";
            strError = "";
            using Process proc = new Process();
            proc.StartInfo.Verb = "runas";
            proc.StartInfo.FileName = "cmd.exe";
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.Start();


            // The command runs from the given folder, so a bare tool name in strCmd is found there
            // first.
            var cd = "cd /d " + bootsectpath;
            proc.StandardInput.WriteLine(cd);

            proc.StandardInput.WriteLine(strCmd);
            // As in CallCmdTwo, "exit" closes the shell so ReadToEnd can return.
            proc.StandardInput.WriteLine("exit");

            // stderr is read beside stdout, so a full stderr pipe cannot block the command.
            var error = proc.StandardError.ReadToEndAsync();
            strOutput = proc.StandardOutput.ReadToEnd();
            strError = error.Result;
            proc.WaitForExit();

            return 0;
        }
        #endregion

    }
}
