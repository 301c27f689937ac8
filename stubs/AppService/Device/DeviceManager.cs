// Stand-in for the outside iOS device service (DeviceService): the device is not reached over USB; it is described
// by the folder that the environment setting IOS_DEVICE_DIR names, whose file device.txt holds "key=value" lines
// (DeviceName, ProductType, ProductVersion, UniqueDeviceID, State = Normal|Recovery|Dfu, Trust, Locked). Without the
// setting or the file there is no device. A change of the file is sent as DeviceConnectedMessage (with SubState Trust
// or Unlocked when the device became trusted or unlocked), its removal as DeviceDisconnectedMessage.
using System;
using System.Collections.Generic;
using System.IO;
using Messenger;

namespace DeviceService
{
    public enum DeviceStateType
    {
        Normal,
        Recovery,
        Dfu,
    }

    public enum SubStateType
    {
        None,
        Trust,
        Unlocked,
    }

    public class DeviceContent
    {
        public string DeviceName { get; set; }
        public string ProductType { get; set; }
        public string ProductVersion { get; set; }
        public string UniqueDeviceID { get; set; }
    }

    public class DeviceContext
    {
        public string DeviceId { get; set; }
        public bool IsTrust { get; set; }
        public bool IsLocked { get; set; }
        public DeviceStateType State { get; set; }
        public DeviceContent Content { get; set; } = new DeviceContent();
        /// <summary>The folder that describes the device.</summary>
        public string Folder { get; set; }
    }

    public class DeviceConnectedMessage : MessageBase
    {
        public string DeviceId { get; set; }
        public DeviceStateType State { get; set; }
        public SubStateType SubState { get; set; }
    }

    public class DeviceDisconnectedMessage : MessageBase
    {
        public string DeviceId { get; set; }
    }

    public class DeviceManager : IDisposable
    {
        public const string FolderSetting = "IOS_DEVICE_DIR";
        public const string DescriptionFile = "device.txt";

        private readonly global::Messenger.Messenger messenger;
        private FileSystemWatcher watcher;
        private DeviceContext last;
        private string logFile;

        public DeviceManager(global::Messenger.Messenger messenger)
        {
            this.messenger = messenger;
            string folder = Environment.GetEnvironmentVariable(FolderSetting);
            last = GetActiveDevice();
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                watcher = new FileSystemWatcher(folder, DescriptionFile);
                watcher.Changed += (s, e) => Report();
                watcher.Created += (s, e) => Report();
                watcher.Deleted += (s, e) => Report();
                watcher.EnableRaisingEvents = true;
            }
        }

        /// <summary>The device the folder describes, or null.</summary>
        public DeviceContext GetActiveDevice()
        {
            string folder = Environment.GetEnvironmentVariable(FolderSetting);
            string file = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, DescriptionFile);
            if (file == null || !File.Exists(file))
            {
                return null;
            }
            Dictionary<string, string> values = ReadDescription(folder);
            string Get(string key) => values.TryGetValue(key, out string v) ? v : null;
            var device = new DeviceContext
            {
                Folder = folder,
                IsTrust = !string.Equals(Get("Trust"), "false", StringComparison.OrdinalIgnoreCase),
                IsLocked = string.Equals(Get("Locked"), "true", StringComparison.OrdinalIgnoreCase),
                State = Enum.TryParse(Get("State"), true, out DeviceStateType state) ? state : DeviceStateType.Normal,
                Content = new DeviceContent
                {
                    DeviceName = Get("DeviceName"),
                    ProductType = Get("ProductType"),
                    ProductVersion = Get("ProductVersion"),
                    UniqueDeviceID = Get("UniqueDeviceID"),
                },
            };
            device.DeviceId = device.Content.UniqueDeviceID;
            return device;
        }

        /// <summary>The key=value lines of the folder's device.txt.</summary>
        internal static Dictionary<string, string> ReadDescription(string folder)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(Path.Combine(folder, DescriptionFile)))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return values;
        }

        /// <summary>Device events are written to logs\device.log under the program folder.</summary>
        public void InitLogger()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
            Directory.CreateDirectory(dir);
            logFile = Path.Combine(dir, "device.log");
            Log("device service started; device " + (last == null ? "none" : last.DeviceId));
        }

        private void Report()
        {
            DeviceContext now;
            try
            {
                now = GetActiveDevice();
            }
            catch (IOException)
            {
                return;
            }
            DeviceContext before = last;
            last = now;
            if (now == null)
            {
                if (before != null)
                {
                    Log("disconnected " + before.DeviceId);
                    messenger.Send(new DeviceDisconnectedMessage { DeviceId = before.DeviceId });
                }
                return;
            }
            var sub = SubStateType.None;
            if (before != null && before.DeviceId == now.DeviceId && before.State == now.State)
            {
                if (!before.IsTrust && now.IsTrust) sub = SubStateType.Trust;
                else if (before.IsLocked && !now.IsLocked) sub = SubStateType.Unlocked;
                else if (before.IsTrust == now.IsTrust && before.IsLocked == now.IsLocked) return;
            }
            Log("connected " + now.DeviceId + " " + now.State + " " + sub);
            messenger.Send(new DeviceConnectedMessage { DeviceId = now.DeviceId, State = now.State, SubState = sub });
        }

        private void Log(string text)
        {
            if (logFile != null)
            {
                lock (this) File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text + Environment.NewLine);
            }
        }

        public void Dispose()
        {
            watcher?.Dispose();
            watcher = null;
        }
    }
}
