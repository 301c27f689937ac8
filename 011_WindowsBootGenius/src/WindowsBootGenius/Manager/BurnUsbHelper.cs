/*
 * Prepares a removable disk as a bootable drive from an ISO image by running external tools in a
 * fixed order. StartBurn picks a drive letter and calls ReadDiskpartCommand, which wipes and
 * partitions the disk through diskpart. It then runs syslinux, marks the partition active through
 * DiskUtil.dll, writes a boot sector with bootsect, extracts the image with 7-Zip, copies loader
 * files and writes a hidden license file. Every later step works on the drive letter that diskpart
 * assigned, so the steps cannot be reordered. GetInstance hands out a single shared instance, and
 * each failing step returns its own integer code.
 */
using NLog;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using DllWrapper.Weblog;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.Manager
{
    /// <summary>
    ///     usb烧录
    /// </summary>
    public class BurnUsbHelper : IBurn
    {
        /// <summary>
        /// Guards the first creation of Instance in GetInstance.
        /// </summary>
        private static readonly object _lock = new object();

        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set by the first GetInstance call and never reset here. The constructor is private, so
        /// GetInstance is the only way to get an instance.
        /// </summary>
        private static BurnUsbHelper Instance;

        /// <summary>
        /// Native call that takes a root path such as "F:\". StartBurn treats a return of 0 as
        /// failure and returns 37.
        /// </summary>
        [DllImport("DiskUtil.dll", EntryPoint = "ActiveDrivePartition", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ActiveDrivePartition(string strDisk);

        /// <summary>
        /// Double-checked locking. The outer null test skips the lock once the instance exists. The
        /// inner test stops two threads that both passed the outer test from each creating an
        /// instance.
        /// </summary>
        public static BurnUsbHelper GetInstance()
        {
            if (Instance == null)
                lock (_lock)
                {
                    if (Instance == null) Instance = new BurnUsbHelper();
                }
            return Instance;
        }

        /// <summary>
        /// StartBurn
        /// </summary>
        /// <param name="curDevice"></param>
        /// <param name="curISO"></param>
        /// <param name="forceBurn"></param>
        /// <returns></returns>
        public int StartBurn(DeviceInfo curDevice, string curISO, bool forceBurn)
        {
            // 1 GB = 1073741824 Byte
            var GBValue = 1073741824L;
            var strTargetDisk = string.Empty;
            var cmd_diskpart = string.Empty;
            var cmd_syslinux = string.Empty;
            var cmd_7z = string.Empty;
            var cmd_bootsect = string.Empty;
            // With no root directory, a letter is taken from GetNextDiskLetter over the list C to
            // Z. Otherwise the two characters at index 1 and 2 of rootDirectory become the target,
            // e.g. "F:".
            if (string.IsNullOrWhiteSpace(curDevice.rootDirectory))
                strTargetDisk = $"{DiskPartitionHelper.GetNextDiskLetter("CDEFGHIJKLMNOPQRSTUVWXYZ")}:";
            else
                strTargetDisk = curDevice.rootDirectory.Substring(1, 2);
            // '32G以上建双分区
            logger.Info("burn usb: diskpart");
            // Only the letter ("F" from "F:") goes to diskpart. The second argument is true only
            // above 32 GiB: 32 × 1073741824 = 34359738368 bytes, so a disk of exactly that size
            // gets one partition and a 64 GiB disk gets two.
            var ret = ReadDiskpartCommand(strTargetDisk.Substring(0, 1), curDevice.totalSpace > 32L * GBValue,
                curDevice.index, forceBurn);
            if (ret != 0)
            {
                logger.Error("ReadDiskpartCommand Failed: "+ret.ToString());
                // Code 2 means the primary partition was not created and maps to 127. Any other
                // nonzero code, such as 1 from an exception inside ReadDiskpartCommand, maps to 0.
                if (ret == 2) return 127;
                return 0;
            }

            try
            {
                logger.Info($"burn usb: create dir:{strTargetDisk}");
                // A failure here is retried once after a two-second pause. A second failure ends
                // the burn with 35.
                Directory.CreateDirectory(strTargetDisk + "\\isolinux");
            }
            catch (Exception ex)
            {
                try
                {
                    logger.Info($"CreateDir failed: {ex.Message}");
                    logger.Info($"burn usb:retry create dir:{strTargetDisk}");
                    Thread.Sleep(2000);
                    Directory.CreateDirectory(strTargetDisk + "\\isolinux");
                }
                catch (Exception exx)
                {
                    logger.Info($"CreateDir retry failed: {exx.Message}");
                    return 35;
                }
            }

            string retTemp, errorInfo;
            retTemp = "";
            errorInfo = "";

            // '写syslinux到U盘
            cmd_syslinux = Process.GetCurrentProcess().MainModule.FileName;
            cmd_syslinux = Path.GetDirectoryName(cmd_syslinux);
            cmd_syslinux += "\\syslinux\\syslinux.exe";
            cmd_syslinux = "\"" + cmd_syslinux + "\" -m -a -f -d /isolinux " + strTargetDisk;
            logger.Info("burn usb: call syslinux");
            DiskPartitionHelper.CallCmd("\"" + cmd_syslinux + "\"", out retTemp, out errorInfo);
            // Any text returned in errorInfo fails the step with 36; retTemp is not inspected.
            if (errorInfo.Length > 0)
            {
                logger.Error("USB-syslinux fail: "+errorInfo);
                return 36;
            }

            // '激活驱动器分区
            logger.Info("burn usb: active par");
            if (ActiveDrivePartition(strTargetDisk + "\\") == 0)
            {
                logger.Error("USB-ActiveDrivePartition fail: "+strTargetDisk);
                return 37;
            }

            // '写bootsect到U盘
            cmd_bootsect = "bootsect.exe";
            // On Win7 the bootsect command goes through CallCmdTwowin7 with an x64 or x86 folder
            // under the application base directory. The folder is chosen by the bitness of this
            // process, not of the OS.
            var osName = new VersionHelper().GetOsSimpleName();
            logger.Info($"this Windows is :{osName}");
            var bootsectpathwin7 = string.Empty;
            var isWin7 = false;
            if (osName == "Win7")
            {
                isWin7 = true;
                bootsectpathwin7 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    Environment.Is64BitProcess ? "x64" : "x86");
            }
            // Builds e.g. bootsect.exe /nt60 F: /force /mbr >> "<current dir>\Logs\bootsect.txt",
            // appending the tool's output to a log file. The Logs path comes from
            // Environment.CurrentDirectory, unlike the other tool paths.
            cmd_bootsect += " /nt60 " + strTargetDisk + " /force /mbr >> ";
            logger.Info("bootsect dat Start");
            var strbootsectdir =  Path.Combine(Environment.CurrentDirectory, "Logs", "bootsect.txt");
            var strbootsect = cmd_bootsect + "\"" + strbootsectdir + "\"";
            logger.Info($"StartBurn start CallCmd  thisiswin7:{isWin7}");
            
            // Neither branch checks errorInfo, so a bootsect failure does not stop the burn.
            // retTemp and errorInfo are then overwritten by the 7z call.
            if (isWin7)
            {
                if (string.IsNullOrEmpty(bootsectpathwin7))
                {
                    logger.Info($"CallCmdTwowin7 bootsectpath is null");
                }
                logger.Info("CallCmdTwowin7 Start");
                DiskPartitionHelper.CallCmdTwowin7(strbootsect, bootsectpathwin7, out retTemp, out errorInfo);
                logger.Info("CallCmdTwowin7 End");
            }
            else
            {
                logger.Info("CallCmdTwo Start");
                DiskPartitionHelper.CallCmdTwo(strbootsect, out retTemp, out errorInfo);
                logger.Info("CallCmdTwo End");
            }
            logger.Info("bootsect Dat End");


            // '解压镜像(7z)
            cmd_7z = AppDomain.CurrentDomain.BaseDirectory + "\\7z\\7z.exe";
            // Extracts the ISO into the drive root: x keeps folder paths, -o names the output
            // folder and -y answers yes to prompts. Any errorInfo text returns 38.
            cmd_7z = "\"" + cmd_7z + "\" x \"" + curISO + "\" -o\"" + strTargetDisk + "\\\" -y";
            logger.Info("burn usb: call 7z");
            DiskPartitionHelper.CallCmd("\"" + cmd_7z + "\"", out retTemp, out errorInfo);
            if (errorInfo.Length > 0)
            {
                logger.Error("USB-7Z fail: "+errorInfo);
                return 38;
            }

            //' 拷贝文件到U盘
            var cmdpath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) +
                          "\\syslinux\\";
            // Eight support files are copied from the syslinux folder next to the executable into
            // the drive root, overwriting existing ones. A file absent from the source is skipped
            // silently, but any copy exception stops the remaining copies and returns 39.
            var strCopyFile = "memdisk";
            try
            {
                logger.Info("burn usb: copy other 8 files");
                if (File.Exists(cmdpath + strCopyFile))
                    File.Copy(cmdpath + strCopyFile, strTargetDisk + "\\" + strCopyFile, true);
                strCopyFile = "syslinux.cfg";
                if (File.Exists(cmdpath + strCopyFile))
                    File.Copy(cmdpath + strCopyFile, strTargetDisk + "\\" + strCopyFile, true);
                strCopyFile = "LDNTLDR";
                if (File.Exists(cmdpath + strCopyFile))
                    File.Copy(cmdpath + strCopyFile, strTargetDisk + "\\" + strCopyFile, true);
                strCopyFile = "NTLDR";
                if (File.Exists(cmdpath + strCopyFile))
                    File.Copy(cmdpath + strCopyFile, strTargetDisk + "\\" + strCopyFile, true);
                strCopyFile = "chain.c32";
                if (File.Exists(cmdpath + strCopyFile))
                    File.Copy(cmdpath + strCopyFile, strTargetDisk + "\\" + strCopyFile, true);
                strCopyFile = "menu.c32";
                if (File.Exists(cmdpath + strCopyFile))
                    File.Copy(cmdpath + strCopyFile, strTargetDisk + "\\" + strCopyFile, true);
                strCopyFile = "reboot.c32";
                if (File.Exists(cmdpath + strCopyFile))
                    File.Copy(cmdpath + strCopyFile, strTargetDisk + "\\" + strCopyFile, true);
                strCopyFile = "vesamenu.c32";
                if (File.Exists(cmdpath + strCopyFile))
                    File.Copy(cmdpath + strCopyFile, strTargetDisk + "\\" + strCopyFile, true);
            }
            catch (Exception ex)
            {
                logger.Error("Copy fail: "+ex.ToString());
                return 39;
            }

            logger.Info("burn usb: write license");
            try
            {
                // WriteLicenseFile returns the path it wrote. A report labelled "1" or "0" from
                // IsRegsitered on __nabaa111dbbab812e2ffa3ab7 is sent before the file is checked.
                var licenseFilePath = CommonHelper.WriteLicenseFile(strTargetDisk);
                GA.SendGAReport(GACategory.BootMaker, WindowsBootGeniusShared.Helper.GA.GAction.WriteLicense, __nabaa111dbbab812e2ffa3ab7.Instance().IsRegsitered() ? "1":"0", true);
                // A missing file returns 40. Any exception in this block is only logged, so the
                // burn still returns 1.
                if (!File.Exists(licenseFilePath))
                {
                    return 40;
                }

                File.SetAttributes(licenseFilePath, FileAttributes.Hidden);
            }
            catch (Exception)
            {
                logger.Info("write license failed!");
            }

            // 1 is success. The failure paths above return 0, 127 or 35 to 40.
            return 1;
        }

        /// <summary>
        ///     停止烧录
        /// </summary>
        /// <returns></returns>
        public int StopBurn()
        {
            // Only logs and returns 1; it does not interrupt a StartBurn already running.
            logger.Info("Stop burn: usb");
            return 1;
        }

        private BurnUsbHelper()
        {
        }

        /// <summary>
        ///     diskpart清空硬盘并创建主分区与扩展分区
        /// </summary>
        /// <param name="strTargetDisk"></param>
        /// <param name="bBigStorage"></param>
        /// <returns></returns>
        public int ReadDiskpartCommand(string strTargetDisk, bool bBigStorage, string diskIndex, bool bForce)
        {
            // Set when the primary partition check fails, so that a later exception still yields 2
            // rather than 1.
            var error = false;
            try
            {
                var strProcessOutput = string.Empty;
                // diskpart reads its script from the redirected standard input, so each WriteLine
                // queues one command. Its replies are not read until it exits, so the sleeps and
                // GetPartitionsCount calls are what pace the script.
                var myProcess = new Process();
                myProcess.StartInfo.FileName = "diskpart.exe";
                myProcess.StartInfo.CreateNoWindow = true;
                myProcess.StartInfo.UseShellExecute = false;
                myProcess.StartInfo.RedirectStandardOutput = true;
                myProcess.StartInfo.RedirectStandardInput = true;
                myProcess.Start();
                // The disk is selected by device index, not by drive letter. clean is sent three
                // times with pauses, then convert mbr.
                myProcess.StandardInput.WriteLine("select disk " + diskIndex);
                myProcess.StandardInput.WriteLine("clean");
                Thread.Sleep(500);
                myProcess.StandardInput.WriteLine("clean");
                Thread.Sleep(500);
                myProcess.StandardInput.WriteLine("clean");
                myProcess.StandardInput.WriteLine("convert mbr");
                Thread.Sleep(500);
                // diskpart sizes are in megabytes, so a large disk gets a 2048 MB primary
                // partition and keeps the rest for the extended partition. A smaller disk gets one
                // primary partition over the whole disk.
                myProcess.StandardInput.WriteLine("create partition primary" + (bBigStorage ? " size=2048" : ""));
                myProcess.StandardInput.WriteLine("RESCAN");
                // Waits 15 seconds after RESCAN, then counts partitions. If none are seen, it
                // waits 30 more seconds and counts once more.
                Thread.Sleep(15000);
                var cParPri = DiskPartitionHelper.GetPartitionsCount(diskIndex);
                if (cParPri <= 0)
                {
                    Thread.Sleep(30000);
                    cParPri = DiskPartitionHelper.GetPartitionsCount(diskIndex);
                }

                // bForce skips the count check; the primary partition is then activated,
                // quick-formatted as FAT32 and given the chosen letter. Without bForce and with no
                // partition found, error is set and these commands are not sent.
                if (bForce || cParPri > 0)
                {
                    myProcess.StandardInput.WriteLine("active");
                    Thread.Sleep(500);
                    myProcess.StandardInput.WriteLine("format quick override fs=fat32");
                    Thread.Sleep(500);
                    myProcess.StandardInput.WriteLine("assign letter=" + strTargetDisk);
                }
                else
                {
                    error = true;
                    logger.Error("create partition primary failed: " + cParPri);
                }

                // On a disk over 32 GiB, an extended partition holding one logical partition fills
                // the remainder. It is formatted NTFS only with bForce or when at least two
                // partitions are counted. A failure here is only logged and does not change the
                // return value.
                if (bBigStorage)
                {
                    Thread.Sleep(500);
                    myProcess.StandardInput.WriteLine("create partition extended");

                    Thread.Sleep(10000);
                    myProcess.StandardInput.WriteLine("create partition logical");

                    Thread.Sleep(10000);
                    cParPri = DiskPartitionHelper.GetPartitionsCount(diskIndex);
                    if (bForce || cParPri > 1)
                    {
                        myProcess.StandardInput.WriteLine("format quick override fs=ntfs");

                        Thread.Sleep(500);
                        // Drops the boot partition's letter from the candidates, e.g. "F" turns
                        // "CDEFG…" into "CDEG…", so the second partition cannot receive the same
                        // letter.
                        var strTempDisk =
                            "CDEFGHIJKLMNOPQRSTUVWXYZ".Replace(strTargetDisk.ToUpper(), string.Empty);
                        var strNextDisk = DiskPartitionHelper.GetNextDiskLetter(strTempDisk);
                        logger.Info("nextDisk letter is " + strNextDisk);
                        myProcess.StandardInput.WriteLine("assign letter=" + strNextDisk);
                    }
                    else
                    {
                        logger.Error("create partition extended failed: " + cParPri);
                    }
                }

                // exit ends the script. The output is read to its end before WaitForExit, so the
                // whole diskpart transcript is logged.
                myProcess.StandardInput.WriteLine("exit");
                var myStreamReader = myProcess.StandardOutput;
                strProcessOutput = myStreamReader.ReadToEnd();
                logger.Info("ReadDiskpartCommand result: "+strProcessOutput);
                myProcess.WaitForExit();
                myProcess.Close();
                myStreamReader.Close();
            }
            catch (Exception e)
            {
                logger.Error("ReadDiskpartCommand Failed: "+e);
                // An exception gives 1, or 2 if the primary partition had already failed.
                // StartBurn maps 2 to 127 and 1 to 0.
                return error ? 2 : 1;
            }

            // 0 is returned even when the extended partition failed, since only the primary
            // partition sets error.
            if (error) return 2;
            return 0;
        }
    }
}
