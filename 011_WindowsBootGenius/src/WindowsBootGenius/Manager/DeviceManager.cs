/*
 * Collects the devices a boot image can be written to: USB and external disks from WMI
 * Win32_DiskDrive first, then optical recorders from IMAPI2. Each entry's rootDirectory holds
 * drive letters in parentheses, such as "(E:) " for a USB disk or "(E:)" for a CD, and later code
 * reads them with Substring(1, 2). USB entries also get a Rufus disk index and ID from
 * RufusBurnManager, plus a writable flag from a test write. CD entries get their free space, and a
 * writable flag from the media type via BurnCDHelper. Each scan catches its own exceptions and
 * returns whatever it gathered before the failure.
 */
using IMAPI2.Interop;
using NLog;
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.Manager
{
    public class DeviceManager
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();
        #region Public Member
        /// <summary>
        /// The USB list is extended in place and returned, so USB disks always come before CD
        /// drives.
        /// </summary>
        public static List<DeviceInfo> GetAllBootableDevices()
        {
            var usbList = GetAllUsb();
            var cdList = GetAllCd();

            usbList.AddRange(cdList);

            return usbList;
        }

        public static List<DeviceInfo> GetAllUsb()
        {
            var list = new List<DeviceInfo>();
            try
            {
                var diskDrive = new ManagementClass("Win32_DiskDrive");
                foreach (ManagementObject mo in diskDrive.GetInstances())
                {
                    var status = mo.Properties["Status"].Value;

                    // Drives whose WMI Status is missing, or is not "OK" compared without case,
                    // are left out.
                    if (status != null && status.ToString().Equals("OK", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var mediaType = mo.Properties["MediaType"].Value;
                        // Only these two media types count as USB candidates; every other media
                        // type is skipped.
                        if (mediaType != null && (mediaType.ToString().Equals("External hard disk media", StringComparison.InvariantCultureIgnoreCase)
                        || mediaType.ToString().Equals("Removable Media", StringComparison.InvariantCultureIgnoreCase)))
                        {
                            var iIndex = mo.Properties["Index"].Value;
                            var interfaceType = mo.Properties["InterfaceType"].Value;
                            var str_interfaceType = interfaceType == null ? string.Empty : interfaceType.ToString();
                            // Convert.ToInt64 turns a missing Size into 0.
                            var iDeviceSize = Convert.ToInt64(mo.Properties["Size"].Value);
                            var strSizeString = "[" + SizeStringHelper.GetByteSizeString(iDeviceSize, true, 1, SizeUnit.Auto, true) + "]";

                            var deviceModel = mo.Properties["Caption"].Value;
                            logger.Info("Device Caption is: " + deviceModel.ToString() + ", Device InterfaceType is: " + str_interfaceType);

                            string physicalDeviceName = CommonHelper.SimplifyUSBName(deviceModel.ToString(), str_interfaceType);

                            //device partition
                            var partitions = string.Empty;
                            // Builds one "(X:) " token per logical disk, so a disk with E: and F:
                            // yields "(E:) (F:) ". The same string is used in both deviceName and
                            // rootDirectory.
                            foreach (ManagementObject partition in mo.GetRelated("Win32_DiskPartition"))
                            {
                                foreach (ManagementObject logDisk in partition.GetRelated("Win32_LogicalDisk"))
                                {
                                    partitions += "(" + logDisk.Properties["Name"].Value.ToString() + ") ";
                                }
                            }
#pragma warning disable UF0006
                            // rootDirectory keeps the whole token string, so with several letters,
                            // a later Substring(1, 2) picks the first one, "E:".
                            var deviceInfo = new DeviceInfo
                            {
                                deviceName = physicalDeviceName + partitions + strSizeString,
                                rootDirectory = partitions,
                                totalSpace = iDeviceSize,
                                index = iIndex.ToString(),
                                deviceType = BootableDevice.Device_USB
                            };

                            if (CommonHelper.IsSupportRufusBurn())
                            {
                                // 查到的信息为空时给默认值，避免后面制作时出错
                                var burnDiskInfo = RufusBurnManager.GetInstance().GetDiskInfoByRootDirectory(partitions);
                                // With no match this falls back to DiskIndex 0 and the literal
                                // "null". RufusBurnPEToUsbDisk refuses a device whose DeviceStrID
                                // is "null".
                                deviceInfo.DiskIndex = burnDiskInfo == null ? 0 : burnDiskInfo.DiskIndex;
                                deviceInfo.DeviceStrID = burnDiskInfo == null ? "null" : burnDiskInfo.DiskIDValue;
                            }
                            else
                            {
                                // These are the same placeholders as in the no-match case above,
                                // so without Rufus support, RufusBurnPEToUsbDisk refuses the
                                // device in the same way.
                                deviceInfo.DiskIndex = 0;
                                deviceInfo.DeviceStrID = "null";
                            }

                            // check write privilege
                            bool bWritable = true;
                            try
                            {
                                // The test write runs only when a drive letter exists and the
                                // drive is ready; a disk with no letter, or a drive that is not
                                // ready, keeps writable true.
                                if (partitions.Length > 2 && new System.IO.DriveInfo(partitions.Substring(1, 1)).IsReady)
                                {
                                    // A GUID name such as "E:\<guid>.txt" cannot clash with an
                                    // existing file; any failure to write or delete it marks the
                                    // device not writable.
                                    var tempFile = partitions.Substring(1, 2) + "\\" + Guid.NewGuid().ToString() + ".txt";
                                    System.IO.File.WriteAllText(tempFile, "wbg test string");
                                    System.IO.File.Delete(tempFile);
                                }
                            }
                            catch (Exception exc)
                            {
                                bWritable = false;
                                logger.Error(deviceInfo.deviceName + " is not writable: " + exc.ToString());
                            }

                            deviceInfo.writable = bWritable;
                            // USB entries always get error code 0; only CD entries carry an
                            // HRESULT.
                            deviceInfo.errorCode = 0;

                            list.Add(deviceInfo);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception on any one drive ends the whole scan, so only the drives listed
                // before it are returned.
                logger.Info("GetAllUsb exception: " + exc.ToString());
            }

            return list;
        }

        public static List<DeviceInfo> GetAllCd()
        {
            List<DeviceInfo> list = new List<DeviceInfo>();
            try
            {
                IDiscMaster2 discMaster = new MsftDiscMaster2Class();
                string strRecorderUniqueId = string.Empty;
                int count = discMaster.Count;
                for (int iIndex = 0; iIndex < count; iIndex++)
                {
                    strRecorderUniqueId = discMaster[iIndex];
                    IDiscRecorder2 discRecorder = new MsftDiscRecorder2Class();
                    // A failure here is not caught per drive, so it ends the CD scan through the
                    // outer catch.
                    discRecorder.InitializeDiscRecorder(strRecorderUniqueId);
                    string[] strPath = Array.ConvertAll(discRecorder.VolumePathNames, p => (string)p);
                    string str_vendor = discRecorder.VendorId;
                    string str_product = discRecorder.ProductId;

                    // Drive letters come from the joined volume paths: {"E:\"} gives "E:\", and
                    // Substring(0, 2) below gives "E:".
                    string drive_path = string.Join(" ", strPath);
                    long total_bytes = 0;

                    //the following two are used to check whether this CDRom can be overwritable
                    bool writable = true;
                    // Stays 0 when the media could be read; otherwise it holds the exception's
                    // HResult, which becomes the entry's errorCode.
                    int nHRChoose = 0;

                    try
                    {
                        IMAPI2.Interop.IFileSystemImage fileSystemImage = new MsftFileSystemImageClass();
                        IMAPI2.Interop.IDiscFormat2Data dataWriter = new MsftDiscFormat2DataClass();
                        dataWriter.Recorder = discRecorder;

                        IMAPI2.Interop.IMAPI_MEDIA_PHYSICAL_TYPE mediaType = dataWriter.CurrentPhysicalMediaType;
                        // writable starts true and stays true if reading the media type throws, so
                        // a failing drive shows as writable with a nonzero errorCode.
                        writable = BurnCDHelper.GetInstance().IsRewritable(mediaType) || BurnCDHelper.GetInstance().IsWriteOnce(mediaType);
                        fileSystemImage.ChooseImageDefaultsForMediaType(mediaType);
                        long sectorsAvail = fileSystemImage.FreeMediaBlocks;
                        // Each sector is 2048 bytes
                        total_bytes = 2048 * sectorsAvail;
                    }
                    catch (Exception exc)
                    {
                        nHRChoose = exc.HResult;
                        logger.Info("cd error: " + exc.ToString());
                    }

                    DeviceInfo deviceInfo = new DeviceInfo();
                    deviceInfo.deviceName = str_vendor + str_product + "(" + drive_path.Substring(0, 2) +
                        ") [" + SizeStringHelper.GetByteSizeString(total_bytes, true, 1, SizeUnit.Auto, false) + "]";
                    // This is the same "(E:)" form that BurnCDHelper.StartBurn expects when it
                    // matches its recorder.
                    deviceInfo.rootDirectory = "(" + drive_path.Substring(0, 2) + ")";
                    deviceInfo.totalSpace = total_bytes;
                    deviceInfo.deviceType = BootableDevice.Device_CD;
                    // "-1" marks CD entries, which have no WMI disk index.
                    deviceInfo.index = "-1";
                    deviceInfo.writable = writable;
                    deviceInfo.errorCode = nHRChoose;

                    list.Add(deviceInfo);
                }
            }
            catch (Exception exc)
            {
                logger.Info("GetAllCd exception: " + exc.ToString());
            }

            return list;
        }
        #endregion
    }
}
