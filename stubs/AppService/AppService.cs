// Stand-in for the outside application framework (AppService.AppService): the product's settings (appSettings Name,
// VersionName, ProductCategory_*), the crash callback, the licence service (it hands on to the licence stand-in, which
// always refuses) and the iTunes service (iTunes is a host, not rebuilt: it reports iTunes ready and installs none).
using System;
using System.Collections.Generic;
using System.Configuration;
using DllWrapper;
using DllWrapper.Register;
using DllWrapper.Weblog;

namespace AppService
{
    public class AppConfig
    {
        private static string Setting(string key) => ConfigurationManager.AppSettings[key] ?? string.Empty;

        public string Name => Setting("Name");
        public string VersionName => Setting("VersionName");
        public string ProductCategory_ReiBoot => Setting("ProductCategory_ReiBoot");
        public string ProductCategory_4UKey => Setting("ProductCategory_4UKey");
    }

    public class AppService : IDisposable
    {
        private readonly RegisterService registerService = new RegisterService();
        private readonly TunesService tunesService = new TunesService();

        public AppConfig AppConfig { get; } = new AppConfig();

        /// <summary>Called when the program meets an error it cannot go on from.</summary>
        public Action ShowCrashDialog { get; set; }

        /// <summary>Writes the start to the log and sends unhandled errors to ShowCrashDialog.</summary>
        public virtual void Initialize()
        {
            LoggerService.WriteLog("Start " + AppConfig.Name + " " + AppConfig.VersionName);
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                LoggerService.WriteLog("Crash", e.ExceptionObject as Exception);
                ShowCrashDialog?.Invoke();
            };
        }

        /// <summary>The installer's uninstall entry that holds the language.</summary>
        protected virtual string GetLanguageRegPath()
        {
            return AppConfig.Name + "_is1";
        }

        public IRegisterService GetRegisterService()
        {
            return registerService;
        }

        public ITunesService GetTunesService()
        {
            return tunesService;
        }

        public virtual void Dispose()
        {
            LoggerService.WriteLog("Exit");
        }
    }

    public interface IRegisterService
    {
        event CheckRegisterValidEventHandler CheckRegisterEvent;
        event EventHandler UnregisterEvent;
        bool IsRegisted();
        void Check(bool isAuto);
        void Unregister();
        LicenceInfo GetLicenceInfo();
        bool ExistDeviceID(string deviceId);
        int GetUsedDeviceCount();
        void AddDeviceID(string deviceId);
    }

    /// <summary>The licence service: the licence stand-in decides, and it always refuses.</summary>
    internal class RegisterService : IRegisterService
    {
        private readonly HashSet<string> devices = new HashSet<string>();

        public event CheckRegisterValidEventHandler CheckRegisterEvent;
        public event EventHandler UnregisterEvent;

        public bool IsRegisted()
        {
            return WeblogMgr.Instance().IsRegsitered();
        }

        public void Check(bool isAuto)
        {
            CheckRegisterEvent?.Invoke(this, IsRegisted() ? RegisterResult.OK : RegisterResult.Unregistered);
        }

        public void Unregister()
        {
            UnregisterEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The licence stand-in keeps no licence details.</summary>
        public LicenceInfo GetLicenceInfo()
        {
            return new LicenceInfo();
        }

        public bool ExistDeviceID(string deviceId) { lock (devices) return devices.Contains(deviceId); }

        public int GetUsedDeviceCount() { lock (devices) return devices.Count; }

        public void AddDeviceID(string deviceId) { lock (devices) devices.Add(deviceId); }
    }

    public enum iTunesStatus
    {
        iTunesStatus_Ready,
        iTunesStatus_None_Installed,
        iTunesStatus_None_Installed_WindowStore,
        iTunesStatus_Need_Upgrade,
    }

    public enum iTunesError
    {
        None,
        NetWork_Error,
        Other_Error,
    }

    public class InstallProgressingEventArgs : EventArgs
    {
        public double Progress { get; set; }
    }

    public delegate void iTunesInstallProgressingEventHandler(object sender, InstallProgressingEventArgs args);
    public delegate void iTunesInstallCompletedEventHandler(object sender, EventArgs args);
    public delegate void iTunesInstallStartEventHandler(object sender, EventArgs args);
    public delegate void iTunesInstallFailedEventHandler(object sender, iTunesError error);

    public interface ITunesService
    {
        event CheckiTunrsFitEventHandler CheckiTunrsFitEvent;
        event iTunesInstallProgressingEventHandler iTunesInstallProgressingEvent;
        event iTunesInstallCompletedEventHandler iTunesInstallCompletedEvent;
        event iTunesInstallStartEventHandler iTunesInstallStartEvent;
        event iTunesInstallFailedEventHandler iTunesInstallFailedEvent;
        event EventHandler RetryEvent;
        iTunesError Error { get; }
        iTunesStatus IsReadyForConnection();
        bool NeedFitiTunesEnv();
        void StartFitiTunesEnv();
        void Start(string path);
        void Retry();
    }

    /// <summary>iTunes is a host, not rebuilt: it is ready and fits; no install can run here, so one fails.</summary>
    internal class TunesService : ITunesService
    {
        public event CheckiTunrsFitEventHandler CheckiTunrsFitEvent;
        public event iTunesInstallProgressingEventHandler iTunesInstallProgressingEvent;
        public event iTunesInstallCompletedEventHandler iTunesInstallCompletedEvent;
        public event iTunesInstallStartEventHandler iTunesInstallStartEvent;
        public event iTunesInstallFailedEventHandler iTunesInstallFailedEvent;
        public event EventHandler RetryEvent;

        public iTunesError Error { get; private set; } = iTunesError.None;

        public iTunesStatus IsReadyForConnection() { return iTunesStatus.iTunesStatus_Ready; }

        public bool NeedFitiTunesEnv() { return false; }

        public void StartFitiTunesEnv() { CheckiTunrsFitEvent?.Invoke(this, true); }

        public void Start(string path)
        {
            iTunesInstallStartEvent?.Invoke(this, EventArgs.Empty);
            Error = iTunesError.Other_Error;
            iTunesInstallFailedEvent?.Invoke(this, Error);
        }

        public void Retry() { RetryEvent?.Invoke(this, EventArgs.Empty); }
    }
}
