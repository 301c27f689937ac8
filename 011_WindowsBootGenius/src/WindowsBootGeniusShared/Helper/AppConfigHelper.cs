/*
 * A single shared instance reads and writes keys in the appSettings section of the executable's
 * own configuration file, and exposes some of them as change-notifying properties. The static
 * constructor builds that instance, and its constructor opens the configuration once, so every
 * accessor works on the same Configuration object. Getters call GetAppSettingValue, which converts
 * the stored text to the requested type or falls back to a default. Setters compare against the
 * current value, then save through SetAppSettingValue and raise PropertyChanged. Load and Save
 * separately read and write whole objects as XML files, and they log and swallow failures.
 */
using NLog;
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using TS.MvvmLight;

namespace WindowsBootGeniusShared.Helper
{
    /// <summary>
    /// 公共配置对象
    /// </summary>
    public sealed class AppConfigHelper : BindBase
    {
        //程序名称
        public const string AppName = "牛学长Windows系统工具箱";

        public const string Database = "Windows_Boot_Genius_Win";

        public const string AppGaTid = "UA-XXXXXXXXX-X";


        //静态对象锁
        private static readonly object _objLock;
        //静态实例对象
        private static readonly AppConfigHelper _instance;

        //全局配置对象
        Configuration _config;


        /// <summary>
        /// Kept only in memory, unlike the appSettings-backed properties, so it resets to false for
        /// each new instance.
        /// </summary>
        private bool _isFirstRun;

        //对外提供静态实例对象的属性
        public static AppConfigHelper Instance
        {
            get { return _instance; }
        }

        public bool IsFirstRun
        {
            get { return _isFirstRun; }
            set
            {
                // Returning early on an unchanged value keeps PropertyChanged from firing without
                // a real change.
                if (_isFirstRun == value)
                    return;
                _isFirstRun = value;
                RaisePropertyChanged(nameof(IsFirstRun));
            }
        }

        //静态构造函数，只调用一次
        static AppConfigHelper()
        {
            // Static constructors run once, before the first access to Instance, so no lazy check
            // is needed there.
            _objLock = new object();
            _instance = new AppConfigHelper();
        }

        /// <summary>
        /// Private, so the static constructor's object is the only instance;
        /// ConfigurationUserLevel.None opens the application's .config file rather than a per-user
        /// one.
        /// </summary>
        private AppConfigHelper()
        {
            //打开配置文件Configuration对象
            _config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }

        public string ComputerVersion
        {
            // A missing or blank key yields an empty string.
            get { return GetAppSettingValue(nameof(ComputerVersion), string.Empty); }
            set
            {
                // Comparing with the persisted value means an unchanged assignment causes no file
                // write and no notification.
                if (string.Equals(ComputerVersion, value, StringComparison.Ordinal))
                    return;
                SetAppSettingValue(nameof(ComputerVersion), value);
                RaisePropertyChanged(nameof(ComputerVersion));
            }
        }

        public bool HasShowSolveProblem
        {
            // Stored as "True"/"False" text; Convert.ChangeType parses that back to bool, and a
            // missing key reads as false.
            get { return GetAppSettingValue(nameof(HasShowSolveProblem), false); }
            set
            {
                if (HasShowSolveProblem == value)
                    return;
                SetAppSettingValue(nameof(HasShowSolveProblem), value.ToString());
                RaisePropertyChanged(nameof(HasShowSolveProblem));
            }
        }

        /// <summary>
        /// 要区分运行环境，正式环境不会使用该设置
        /// </summary>
        public string PEDownloadConfigUrl
        {
            // This default is returned whenever the key is absent or blank; once the setter stores
            // a value, that value wins.
            get { return GetAppSettingValue(nameof(PEDownloadConfigUrl), "https://download.vendor.example/downloads/wbg_pf.json"); }
            set
            {
                if (string.Equals(PEDownloadConfigUrl, value, StringComparison.Ordinal))
                    return;
                SetAppSettingValue(nameof(PEDownloadConfigUrl), value);
                RaisePropertyChanged(nameof(PEDownloadConfigUrl));
            }
        }

        /// <summary>
        /// Starts true and can only be changed from inside this class.
        /// </summary>
        private bool isTest = true;
        public bool UserTestGAID
        {
            get { return isTest; }
            private set
            {
                if (isTest == value)
                    return;
                isTest = value;
                RaisePropertyChanged(nameof(UserTestGAID));
            }
        }

        /// <summary>
        /// 读取AppSetting配置项
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public T GetAppSettingValue<T>(string key, T defaultValue)
        {
            // MethodImplOptions.Synchronized locks on the instance, so reads and writes on the
            // singleton run one at a time.
            if (!_config.AppSettings.Settings.AllKeys.Contains(key))
                return defaultValue;
            var value = _config.AppSettings.Settings[key].Value;
            if (string.IsNullOrWhiteSpace(value))
                return defaultValue;
            try
            {
                // Invariant culture makes parsing independent of machine locale; e.g. "true" with
                // T=bool gives true, while "abc" throws FormatException, is logged, and the passed
                // default is returned.
                defaultValue = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e, "AppConfigHelper.SetAppSettingValue");
            }
            return defaultValue;
        }

        /// <summary>
        /// 修改AppSetting配置项
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SetAppSettingValue(string key, string value)
        {
            try
            {
                // Chooses between adding a new key and overwriting the existing entry's value.
                if (!_config.AppSettings.Settings.AllKeys.Contains(key))
                {
                    _config.AppSettings.Settings.Add(key, value);
                    // Modified mode writes only changed settings; RefreshSection makes
                    // ConfigurationManager.AppSettings reread the file so other readers see the
                    // new value.
                    _config.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("appSettings");
                }
                else
                {
                    _config.AppSettings.Settings[key].Value = value;
                    _config.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("appSettings");
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so a calling property setter still raises
                // PropertyChanged even if the save failed.
                LogManager.GetCurrentClassLogger().Error(e, "AppConfigHelper.SetAppSettingValue");
            }
        }


        /// <summary>
        /// 从xml加载配置
        /// </summary>
        /// <param name="configPath"></param>
        /// <returns></returns>
        public T Load<T>(string configPath)
        {
            try
            {
                // A null, empty or nonexistent path returns default(T), which is null for
                // reference types, without logging.
                if (string.IsNullOrEmpty(configPath) || !File.Exists(configPath))
                {
                    return default(T);
                }

                // Read or deserialization errors fall to the catch below and also yield
                // default(T).
                return XmlSerializeHelper.Deserialize<T>(File.ReadAllText(configPath));
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex, "ScanConfig.Load Exception!");
                return default(T);
            }
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        /// <param name="configPath"></param>
        public bool Save<T>(T obj, string configPath)
        {
            try
            {
                // An empty or null path returns false and writes nothing.
                if (string.IsNullOrEmpty(configPath))
                {
                    return false;
                }
                // For a bare file name GetDirectoryName returns an empty string, so directory
                // creation is skipped and the path resolves against the current directory.
                var dir = Path.GetDirectoryName(configPath);
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // WriteAllText replaces any existing file at the path.
                File.WriteAllText(configPath, XmlSerializeHelper.Serializer(obj));
                return true;
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger()
                    .Error(ex, "ScanConfig.Load Exception!");
                return false;
            }

        }
    }
}
