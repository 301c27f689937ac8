/*
 * Drives the USBDiskBurnCLR burner to put a PE image on a USB disk, and links the burner's disks
 * to the devices DeviceManager lists. The constructor points the burner's log manager at a logs
 * folder under the application base directory. After a successful burn, RufusBurnPEToUsbDisk
 * rebuilds the device list and finds the same disk again by DeviceStrID. It then makes that disk
 * the current selection in CommonVM and writes a hidden license file on its first drive letter.
 * GetDiskInfoByRootDirectory maps a "(E:) " letter string to the burner's BurnDiskInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using USBDiskBurnCLR;
using WindowsBootGenius.ViewModels;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.Manager
{
    public class RufusBurnManager
    {
        private static readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
        public readonly string _appLogPath;
        private static readonly object _lock = new object();
        public static RufusBurnManager _instance;
        /// <summary>
        /// Double-checked locking: the inner null test stops two threads that both saw null from
        /// each creating an instance.
        /// </summary>
        public static RufusBurnManager GetInstance()
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new RufusBurnManager();
                    }
                }
            }
            return _instance;
        }

        public RufusBurnManager()
        {
            _appLogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
            DiskBurnManger.GetInstance().InitUSBFormatLogManger(_appLogPath);
        }

        public bool IsSupportRufusBurn()
        {
            return CommonHelper.IsSupportRufusBurn();
        }

        public List<BurnDiskInfo> GetBurnUSBDiskInfos()
        {
            return DiskBurnManger.GetInstance().GetDeviceInfosManger();
        }

        /// <summary>Rufus burn 制作PE到USB</summary>
        /// <returns>返回结果： >0 失败</returns>
        public int RufusBurnPEToUsbDisk(DeviceInfo device, string pePath)
        {
            var result = 1;
            try
            {
                // Any nonzero burner result is returned unchanged as the failure code.
                var iResult = DiskBurnManger.GetInstance().StartBurningManger(device.DiskIndex, pePath);
                //1.2.1 - when ruful failed
                if (iResult != 0) 
                    return iResult;
                
                //1.2.1 - else if success then set result = 0
                result = iResult;
                // The list is rebuilt after burning, so the drive letter used below comes from the
                // current device state rather than from the device passed in.
                var devices = DeviceManager.GetAllBootableDevices();
                // This refusal happens after the burn itself has already run.
                if (device.DeviceStrID == "null")
                {
                    _logger.Info("DeviceStrID is null string");
                    return (int)BurnUSBErrorCode.BURNUSB_ERR_INIT_RECORDER_FAIL;
                }
                var dev = devices.Where(e => e.DeviceStrID == device.DeviceStrID)?.FirstOrDefault();
                var rootDirectoryStr = dev?.rootDirectory;

                // Covers both the case with no matching device, where dev is null, and a string
                // with no drive letter, such as "" or "()".
                if (string.IsNullOrEmpty(rootDirectoryStr) || rootDirectoryStr.Length <= 2)
                {
                    _logger.Info("rootDirectoryStr is null,length < 3");
                    return (int)BurnUSBErrorCode.BURNUSB_ERR_INSERT_NO_USB;
                }
                CommonVM.Instance.CurSelDevice = dev;

                //add 制作成功之后写入license To USB
                _logger.Info("rufu success:write license");

                // "(E:) (F:) " gives "E:", the first letter only.
                var rootDirectory = rootDirectoryStr.Substring(1, 2);
                var tempLicensePath = CommonHelper.WriteLicenseFile(rootDirectory);
                // The license write is attempted first. A drive that has vanished then returns
                // BURNUSB_ERR_INSERT_NO_USB, and a missing license file returns
                // BURNUSB_ERR_ADD_LICENSE_FAIL.
                if(!Directory.Exists(rootDirectory))
                    return (int)BurnUSBErrorCode.BURNUSB_ERR_INSERT_NO_USB;
                if (!File.Exists(tempLicensePath))
                    return (int)BurnUSBErrorCode.BURNUSB_ERR_ADD_LICENSE_FAIL;
                // Hide
                File.SetAttributes(tempLicensePath, FileAttributes.Hidden);

            }
            catch (Exception ex)
            {
                // Any exception in the steps above, including in the burner call itself, returns
                // 1.
                result = 1;
                _logger.Error(ex,$"rufu failed,msg:{ex.Message}");
            }

            return result;
        }

        public BurnDiskInfo GetDiskInfoByRootDirectory(string strPartitions)
        {
            BurnDiskInfo diskInfo = null;
            try
            {
                // A null string throws here and ends in the catch, so it returns null just like
                // the short case.
                if (strPartitions.Length <= 2)
                    return diskInfo;

                var name = strPartitions.Substring(1, 2);
                var infosLst = GetBurnUSBDiskInfos();
                foreach (var item in infosLst)
                {
                    // The lazy group takes the text inside the first parentheses, so "Disk (E:) 16
                    // GB" gives "E:". A name without parentheses gives "", which never equals a
                    // two-character drive name.
                    var displayName = Regex.Match(item.DiskDisplayName, @"\((.*?)\)").Groups[1].Value;
                    if (name == displayName)
                    {
                        diskInfo = item;
                        // The first matching disk wins.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Info($"GetDiskInfoByRootDirectory is error:{ex.Message},code:{ex.HResult}");
            }

            return diskInfo;
        }
    }
}
