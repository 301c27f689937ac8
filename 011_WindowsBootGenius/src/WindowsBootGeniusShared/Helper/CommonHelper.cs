using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using DllWrapper.Weblog;
using TSCommon;
using USBDiskBurnCLR;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGeniusShared.Helper
{
    public class CommonHelper
    {
        public const string LicenseFileName = "WBGLicense.dat";

        public static CommonHelper Instance { get; } = new CommonHelper();

        /// <summary>The mainboard maker and model, e.g. "ASUSTeK PRIME B450M-A".</summary>
        public string GetBaseBoardInfo()
        {
            foreach (ManagementObject mo in new ManagementClass("Win32_BaseBoard").GetInstances())
            {
                return string.Format("{0} {1}", mo.Properties["Manufacturer"].Value, mo.Properties["Product"].Value).Trim();
            }
            return string.Empty;
        }

        /// <summary>The analytics labels of a device list: Label1 the USB count, Label2 the optical count.</summary>
        public static Dictionary<string, string> GACheckInLabel(List<DeviceInfo> devices)
        {
            devices = devices ?? new List<DeviceInfo>();
            return new Dictionary<string, string>
            {
                ["Label1"] = devices.Count(d => d.deviceType == BootableDevice.Device_USB).ToString(),
                ["Label2"] = devices.Count(d => d.deviceType == BootableDevice.Device_CD).ToString(),
            };
        }

        /// <summary>
        /// The disk caption without the interface suffix Windows adds, e.g. "SanDisk Cruzer USB Device" on USB
        /// gives "SanDisk Cruzer".
        /// </summary>
        public static string SimplifyUSBName(string caption, string interfaceType)
        {
            string name = (caption ?? string.Empty).Trim();
            string suffix = " " + interfaceType + " Device";
            if (!string.IsNullOrEmpty(interfaceType) && name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                name = name.Substring(0, name.Length - suffix.Length).TrimEnd();
            return name;
        }

        /// <summary>The raw-write USB engine is used where it finds a disk to burn.</summary>
        public static bool IsSupportRufusBurn()
        {
            return DiskBurnManger.GetInstance().GetDeviceInfosManger().Count > 0;
        }

        /// <summary>
        /// Writes the registration state of this copy to the medium (the rescue system reads it) and returns
        /// the file's path. dir is a folder or a drive such as "E:".
        /// </summary>
        public static string WriteLicenseFile(string dir)
        {
            string path = Path.Combine(dir.EndsWith(":") ? dir + Path.DirectorySeparatorChar : dir, LicenseFileName);
            WeblogMgr licence = WeblogMgr.Instance();
            File.WriteAllLines(path, new[] { "registered=" + (licence.IsRegsitered() ? 1 : 0), "email=" + licence.GetRegEmail() });
            return path;
        }

        public static void JumpLink(ProductLinkType type, string source)
        {
            UpdaterHelper.Instance().JumpLink(type, source);
        }
    }
}
