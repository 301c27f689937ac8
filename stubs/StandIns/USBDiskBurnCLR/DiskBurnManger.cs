// Stand-in for the outside native USB burn engine (USBDiskBurnCLR): the engine is not rebuilt; it lists no disks
// and refuses every burn.
using System.Collections.Generic;

namespace USBDiskBurnCLR
{
    public class BurnDiskInfo
    {
        public int DiskIndex { get; set; }
        public string DiskIDValue { get; set; }
        public string DiskDisplayName { get; set; }
    }

    public class DiskBurnManger
    {
        /// <summary>Returned by StartBurningManger: no engine is present.</summary>
        public const int ENGINE_NOT_AVAILABLE = -1;

        private static readonly DiskBurnManger _instance = new DiskBurnManger();
        public static DiskBurnManger GetInstance() { return _instance; }

        public string LogPath { get; private set; }

        public void InitUSBFormatLogManger(string logPath)
        {
            LogPath = logPath;
        }

        public List<BurnDiskInfo> GetDeviceInfosManger()
        {
            return new List<BurnDiskInfo>();
        }

        public int StartBurningManger(int diskIndex, string pePath)
        {
            return ENGINE_NOT_AVAILABLE;
        }
    }
}
