/*
 * Extends the base AppService with lazily created managers for devices, backups, history,
 * keychain, export, views and connections. Each getter uses double-checked locking (a null check,
 * a lock, then a second null check), so concurrent first calls construct only one manager.
 * BackupManager depends on the device manager and obtains it through GetDeviceManager, and both
 * receive Messenger.Default. Initialize creates the device manager and loads history up front.
 * Dispose releases only the device and view managers, and only if they were created.
 */
using AppService;
using AppService.Helper;
using Backup;
using DeviceService;
using Messenger;
using Microsoft.Win32;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Services;
using PasswordAnalysis.Views;

namespace PasswordAnalysis.Services
{
    public class PasswordAnalysisService : AppService.AppService
    {
        #region Property

        #region DeviceManager

        /// <summary>
        /// The lock objects are static while the manager fields belong to each instance. Separate
        /// service instances would therefore serialize each other's first creation without sharing
        /// managers.
        /// </summary>
        private static object _deviceManagerLock = new object();
        private DeviceManager _deviceManager;
        public DeviceManager GetDeviceManager()
        {
            if (_deviceManager == null)
            {
                lock (_deviceManagerLock)
                {
                    if (_deviceManager == null)
                    {
                        _deviceManager = new DeviceManager(Messenger.Messenger.Default);
                    }
                }
            }
            return _deviceManager;
        }

        #endregion DeviceManager


        #region BackupManager
        private static object _backupManagerLock = new object();
        private BackupManager _backupManager;
        public BackupManager GetBackupManager()
        {
            if (_backupManager == null)
            {
                lock (_backupManagerLock)
                {
                    if (_backupManager == null)
                    {
                        // GetDeviceManager is called while this lock is held and takes the device
                        // lock, so the nesting order is always the backup lock first, then the
                        // device lock.
                        _backupManager = new BackupManager(GetDeviceManager(), Messenger.Messenger.Default);
                    }
                }
            }
            return _backupManager;
        }

        #endregion BackupManager


        #region HistoryManager

        private static object _historyManagerLock = new object();
        private HistoryManager _historyManager;

        public HistoryManager GetHistoryManager()
        {
            if (_historyManager == null)
            {
                lock (_historyManagerLock)
                {
                    if (_historyManager == null)
                    {
                        _historyManager = new HistoryManager();
                    }
                }
            }
            return _historyManager;
        }
        #endregion HistoryManager


        #region KeyChainManager
        private static object _keyChainManagerLock = new object();
        private KeyChainManager _keyChainManager;
        public KeyChainManager GetKeychainManager()
        {
            if (_keyChainManager == null)
            {
                lock (_keyChainManagerLock)
                {
                    if (_keyChainManager == null)
                    {
                        _keyChainManager = new KeyChainManager();
                    }
                }
            }
            return _keyChainManager;
        }
        #endregion KeyChainManager


        #region ExportManager
        private static object _exportManagerLock = new object();
        private ExportManager _exportManager;
        public ExportManager GetExportManager()
        {
            if (_exportManager == null)
            {
                lock (_exportManagerLock)
                {
                    if (_exportManager == null)
                    {
                        _exportManager = new ExportManager();
                    }
                }
            }
            return _exportManager;
        }
        #endregion ExportManager


        #region ViewManager
        private static object _viewManagerLock = new object();
        private ViewManager _viewManager;
        public ViewManager GetViewManager()
        {
            if (_viewManager == null)
            {
                lock (_viewManagerLock)
                {
                    if (_viewManager == null)
                    {
                        _viewManager = new ViewManager();
                    }
                }
            }
            return _viewManager;
        }
        #endregion ViewManager


        #region ConnectionManager

        private static object _connectionManagerLock = new object();
        private ConnectionManager _connectionManager;
        public ConnectionManager GetConnectionManager()
        {
            if (_connectionManager == null)
            {
                lock (_connectionManagerLock)
                {
                    if (_connectionManager == null)
                    {
                        _connectionManager = new ConnectionManager();
                    }
                }
            }
            return _connectionManager;
        }

        #endregion ConnectionManager


        #endregion Property
        public override void Initialize()
        {
            // Base initialization runs first. Then the device manager is created and its logger
            // started, and history is loaded eagerly rather than on first use.
            base.Initialize();
            GetDeviceManager();
            if (_deviceManager != null)
            {
                _deviceManager.InitLogger();
            }
            _historyManager = GetHistoryManager();
            _historyManager.Load();
        }

        protected override string GetLanguageRegPath()
        {
            // A VersionName of "TS" or "NET", or any unlisted value, gets the same key name, and
            // only an empty VersionName selects the other. The comparison is case-sensitive, so
            // "ts" reaches the final return, which gives that same name.
            if (AppConfig.VersionName == "TS" || AppConfig.VersionName == "NET")
            {
                return "{4uKey - Password Manager}_is1";
            }
            else if (AppConfig.VersionName == "")
            {
                return "{Galtavia iOS Password Manager}_is1";
            }
            return "{4uKey - Password Manager}_is1";
        }

        public override void Dispose()
        {
            // Only the device and view managers are disposed here, each only if it was created,
            // and base.Dispose runs last.
            if (_deviceManager != null)
            {
                _deviceManager.Dispose();
            }
            if (_viewManager != null)
            {
                _viewManager.Dispose();
            }      

            base.Dispose();
        }
    }
}
