/*
 * Defines view models for the pages shown while an iOS device is missing, untrusted, locked or in
 * recovery mode, plus the history list and import-complete pages. DeviceStateViewModelBase
 * subscribes to device connect and disconnect messages while active. It sorts each connect message
 * by device state and sub-state into virtual hooks (OnTrusted, OnUnLocked, OnNormalConnected,
 * OnDfuConnected, OnRecoveryConnected, OnDisconnected). Each page's subclass overrides those hooks
 * to pick the next page. That choice comes from the active device's trust and lock flags and from
 * the ViewManager's current location and import sub-view. The history and import-complete models
 * share the history, keychain and import managers that the device pages also read.
 */
using AppService;
using DeviceService;
using Messenger;
using PasswordAnalysis.Managers;
using PasswordAnalysis.Models;
using PasswordAnalysis.Services;
using PasswordAnalysis.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using TS.UI.Presentations;

namespace PasswordAnalysis.ViewModels
{
    /// <summary>
    /// Base for the device-state pages: holds display fields for the active device and turns device
    /// messages into overridable hooks whose base bodies are empty, so a subclass reacts only to
    /// the hooks it overrides.
    /// </summary>
    public class DeviceStateViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Taken from the factory when the instance is built and used both to fill the display
        /// fields and to match incoming messages against the active device.
        /// </summary>
        private DeviceManager _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();

        /// <summary>
        /// The four display fields are filled on activation and again when a normal-state connect
        /// message matches the active device; each setter raises a change notification for
        /// bindings.
        /// </summary>
        private string _deviceName;
        private string _deviceMode;
        private string _uuid;
        private string productVersion;

        public DeviceStateViewModelBase()
        {
        }

        public string DeviceName
        {
            get
            {
                return _deviceName;
            }
            set
            {
                _deviceName = value;
                OnNotifyPropertyChanged("DeviceName");
            }
        }

        public string DeviceMode
        {
            get
            {
                return _deviceMode;
            }
            set
            {
                _deviceMode = value;
                OnNotifyPropertyChanged("DeviceMode");
            }
        }

        public string UUID
        {
            get
            {
                return _uuid;
            }
            set
            {
                _uuid = value;
                OnNotifyPropertyChanged("UUID");
            }
        }

        public string ProductVersion
        {
            get { return productVersion; }
            set { productVersion = value; OnNotifyPropertyChanged("ProductVersion"); }
        }

        /// <summary>
        /// Registers both message handlers and then fills the display fields on a background task,
        /// so activation returns without waiting for the device lookup; the properties may still be
        /// unset just after this returns.
        /// </summary>
        public override void OnActive()
        {
            // Connect messages go to OnDeviceConnected, which checks the message type and state
            // before dispatching.
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(DeviceConnectedMessage), new Action<MessageBase>(this.OnDeviceConnected));
            // Any disconnect message triggers OnDisconnected; its content is not inspected.
            Messenger.Messenger.Default.Register<MessageBase>(this, typeof(DeviceDisconnectedMessage), msg =>
            {
                this.OnDisconnected();
            });
            Task.Factory.StartNew(() =>
            {
                DeviceContext activeDevice = this._deviceManager.GetActiveDevice();
                // With no active device the display fields keep whatever values they already had.
                if (activeDevice != null)
                {
                    this.DeviceMode = AppService.Helper.ProductTypeToDeviceType.Convert(activeDevice.Content.ProductType);
                    // A null device name is stored as an empty string so bindings get text rather
                    // than null.
                    this.DeviceName = (activeDevice.Content.DeviceName == null ? string.Empty : activeDevice.Content.DeviceName);
                    this.UUID = activeDevice.Content.UniqueDeviceID;
                    this.ProductVersion = activeDevice.Content.ProductVersion;
                    this.DeviceMode = AppService.Helper.ProductTypeToDeviceType.Convert(activeDevice.Content.ProductType);
                }
            });
            base.OnActive();
        }

        /// <summary>
        /// Unregisters the same two message types that OnActive registered, so messages stop
        /// reaching this view model after it leaves; OnActive and OnDeactivate are meant to be
        /// called in pairs.
        /// </summary>
        public override void OnDeactivate()
        {
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(DeviceConnectedMessage));
            Messenger.Messenger.Default.Unregister<MessageBase>(this, typeof(DeviceDisconnectedMessage));
            base.OnDeactivate();
        }

        /// <summary>
        /// Called for a Normal-state connect message whose sub-state is Trust, before any display
        /// field is refreshed.
        /// </summary>
        public virtual void OnTrusted()
        {

        }

        public virtual void OnUnLocked()
        {

        }

        /// <summary>
        /// Receives the active device's trust and lock flags; the base class calls it only after
        /// refreshing the display fields for a matching device.
        /// </summary>
        public virtual void OnNormalConnected(bool isTrust, bool isLocked)
        {
            
        }

        public virtual void OnDisconnected()
        {

        }

        public virtual void OnRecoveryConnected()
        {

        }

        public virtual void OnDfuConnected()
        {

        }

        /// <summary>
        /// Dispatches one connect message: Normal goes by sub-state to OnTrusted, OnUnLocked or a
        /// field refresh plus OnNormalConnected; Dfu and Recovery go to their hooks; any other
        /// state is ignored.
        /// </summary>
        private void OnDeviceConnected(MessageBase msg)
        {
            var deviceConnectedMessage = msg as DeviceConnectedMessage;
            // A message that is not a DeviceConnectedMessage is dropped with no hook called.
            if (deviceConnectedMessage == null)
            {
                return;
            }
            if (deviceConnectedMessage.State == DeviceStateType.Normal)
            {
                var activeDevice = _deviceManager.GetActiveDevice();
                // Trust is checked before Unlocked, and each sub-state calls exactly one hook;
                // neither of these two paths refreshes the display fields.
                if (deviceConnectedMessage.SubState == SubStateType.Trust)
                {
                    OnTrusted();
                }
                else if (deviceConnectedMessage.SubState == SubStateType.Unlocked)
                {
                    OnUnLocked();
                }
                else
                {
                    // Only a message for the device the manager reports as active refreshes
                    // fields; a message for another device, or with no active device, calls no
                    // hook.
                    if (activeDevice != null &&
                        activeDevice.DeviceId == deviceConnectedMessage.DeviceId)
                    {
                        DeviceName = activeDevice.Content.DeviceName == null ? string.Empty : activeDevice.Content.DeviceName;
                        UUID = activeDevice.Content.UniqueDeviceID;
                        ProductVersion = activeDevice.Content.ProductVersion;
                        DeviceMode = AppService.Helper.ProductTypeToDeviceType.Convert(activeDevice.Content.ProductType);
                        // Fields are set first so an override of OnNormalConnected can read the
                        // new name, version and mode.
                        OnNormalConnected(activeDevice.IsTrust, activeDevice.IsLocked);
                    }
                }
            }
            else if (deviceConnectedMessage.State == DeviceStateType.Dfu)
            {
                // DFU and recovery messages call their hooks without touching the display fields.
                OnDfuConnected();
            }
            else if (deviceConnectedMessage.State == DeviceStateType.Recovery)
            {
                OnRecoveryConnected();
            }
        }
    }

    /// <summary>
    /// Page shown while the device has not trusted this computer; trust and unlock events move the
    /// user to the import source page, the connected page or the unlock page.
    /// </summary>
    public class DevNeedTrustViewModel : DeviceStateViewModelBase
    {
        private DeviceManager _deviceManager;
        private ViewManager _viewManager;

        /// <summary>
        /// Each read of a command property builds a new RelayCommand; this one steps back to the
        /// password view page and then asks for the main screen.
        /// </summary>
        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    Protocols.ChangeView(NavigationOperation.BrowseBack, this, "ViewPMView.xaml");
                    Protocols.NavigateToMain();
                }, null);
            }
        }

        /// <summary>
        /// Opens a product link through ProductLinkMgr with the key passed here; it does not touch
        /// the device.
        /// </summary>
        public RelayCommand UnlockCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    TSCommon.ProductLinkMgr.Instance().JumpLink(TSCommon.ProductLinkType.Buy, "4UKey");
                }, null);
            }
        }

        /// <summary>
        /// Managers are fetched before base.OnActive registers the message handlers, so the hooks
        /// that use them always find them set.
        /// </summary>
        public override void OnActive()
        {
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            _viewManager = PasswordAnalysisFactory.AppService.GetViewManager();
            base.OnActive();
        }

        /// <summary>
        /// Runs when the device reports unlocked: a trusted device leaves this page, an untrusted
        /// one is routed to the trust page.
        /// </summary>
        public override void OnUnLocked()
        {
            var dev = _deviceManager.GetActiveDevice();
            if (dev != null)
            {
                // The page change is queued through DispatcherHelper.CheckBeginInvokeOnUI and the
                // device object captured here is read inside it.
                TS.UI.Presentations.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // In the import module the import source page is shown; elsewhere navigation
                    // goes back to the connected page through the view's frame.
                    if (dev.IsTrust)
                    {
                        if (_viewManager.CurrentLocation == ModuleLocation.PasswordImport)
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportSourceView.xaml");
                        }
                        else
                        {
                            // Uses BrowseBack with the connected view URI, unlike
                            // DevNeedUnlockViewModel, which uses GoToPage for the same case.
                            NavigationCommands.BrowseBack.Execute(ViewLocator.ConnectedViewUri.OriginalString, this._view.Frame);
                        }
                    }
                    else
                    {
                        // An untrusted device is sent to the trust page's URI via the frame.
                        NavigationCommands.GoToPage.Execute(ViewLocator.DevNeedTrustViewUri.OriginalString, this._view.Frame);
                    }
                });
            }
            base.OnUnLocked();
        }

        /// <summary>
        /// Any disconnect sends the frame to the disconnected page.
        /// </summary>
        public override void OnDisconnected()
        {
            TS.UI.Presentations.DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                NavigationCommands.GoToPage.Execute(ViewLocator.DisconnectedViewUri.OriginalString, this._view.Frame);
            });
            base.OnDisconnected();
        }

        /// <summary>
        /// Runs when the device reports trusted: an unlocked device leaves for the import source or
        /// connected page, a locked one goes to the unlock page.
        /// </summary>
        public override void OnTrusted()
        {
            base.OnTrusted();
            var dev = _deviceManager.GetActiveDevice();
            if (dev != null)
            {
                TS.UI.Presentations.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // The lock flag is read from the device captured before dispatch, so a change
                    // after that point is not seen here.
                    if (!dev.IsLocked)
                    {
                        if (_viewManager.CurrentLocation == ModuleLocation.PasswordImport)
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportSourceView.xaml");
                        }
                        else
                        {
                            NavigationCommands.BrowseBack.Execute(ViewLocator.ConnectedViewUri.OriginalString, this._view.Frame);
                        }
                    }
                    else
                    {
                        // A trusted but still locked device must be unlocked next, so the unlock
                        // page is shown.
                        NavigationCommands.GoToPage.Execute(ViewLocator.DevNeedUnlockViewUri.OriginalString, this._view.Frame);
                    }
                });
            }
        }

        public override void OnViewLoad(ViewBase view)
        {
            base.OnViewLoad(view);
        }
    }

    /// <summary>
    /// Page shown while the device is locked; it follows the same trust and lock rules as the trust
    /// page but moves forward with GoToPage instead of BrowseBack.
    /// </summary>
    public class DevNeedUnlockViewModel : DeviceStateViewModelBase
    {
        private DeviceManager _deviceManager;
        private ViewManager _viewManager;

        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    Protocols.ChangeView(NavigationOperation.BrowseBack, this, "ViewPMView.xaml");
                    Protocols.NavigateToMain();
                }, null);
            }
        }


        /// <summary>
        /// Managers are set before base.OnActive so handlers registered there can use them.
        /// </summary>
        public override void OnActive()
        {
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            _viewManager = PasswordAnalysisFactory.AppService.GetViewManager();
            base.OnActive();
        }

        /// <summary>
        /// An unlocked device goes on to import source or the connected page when trusted, and to
        /// the trust page when not.
        /// </summary>
        public override void OnUnLocked()
        {
            var dev = _deviceManager.GetActiveDevice();
            if (dev != null)
            {
                TS.UI.Presentations.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    if (dev.IsTrust)
                    {
                        if (_viewManager.CurrentLocation == ModuleLocation.PasswordImport)
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportSourceView.xaml");
                        }
                        else
                        {
                            // Goes forward to the connected page with GoToPage rather than
                            // browsing back.
                            NavigationCommands.GoToPage.Execute(ViewLocator.ConnectedViewUri.OriginalString, this._view.Frame);
                        }
                    }
                    else
                    {
                        NavigationCommands.GoToPage.Execute(ViewLocator.DevNeedTrustViewUri.OriginalString, this._view.Frame);
                    }
                });
            }
            base.OnUnLocked();
        }

        public override void OnDisconnected()
        {
            TS.UI.Presentations.DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                NavigationCommands.GoToPage.Execute(ViewLocator.DisconnectedViewUri.OriginalString, this._view.Frame);
            });
            base.OnDisconnected();
        }

        /// <summary>
        /// Handles the trusted event the same way as DevNeedTrustViewModel.OnTrusted, but calls the
        /// empty base hook last and uses GoToPage for the connected page.
        /// </summary>
        public override void OnTrusted()
        {
            var dev = _deviceManager.GetActiveDevice();
            if (dev != null)
            {
                TS.UI.Presentations.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    if (!dev.IsLocked)
                    {
                        if (_viewManager.CurrentLocation == ModuleLocation.PasswordImport)
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportSourceView.xaml");
                        }
                        else
                        {
                            NavigationCommands.GoToPage.Execute(ViewLocator.ConnectedViewUri.OriginalString, this._view.Frame);
                        }
                    }
                    else
                    {
                        NavigationCommands.GoToPage.Execute(ViewLocator.DevNeedUnlockViewUri.OriginalString, this._view.Frame);
                    }
                });
            }
            base.OnTrusted();
        }

        public override void OnViewLoad(ViewBase view)
        {
            base.OnViewLoad(view);
        }
    }

    /// <summary>
    /// Page shown when no usable device is connected; on activation, on view load and on connect
    /// events it picks the page that matches the device's state, trust and lock flags and the
    /// current module.
    /// </summary>
    public class DisconnectedViewModel : DeviceStateViewModelBase
    {
        private DeviceManager _deviceManager;
        private HistoryManager _historyManager;
        private ViewManager _viewManager;

        /// <summary>
        /// All three managers come from the factory at construction, so the hooks can run even
        /// before OnActive.
        /// </summary>
        public DisconnectedViewModel()
        {
            _historyManager = PasswordAnalysisFactory.AppService.GetHistoryManager();
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            _viewManager = PasswordAnalysisFactory.AppService.GetViewManager();
        }

        /// <summary>
        /// Calls base first, which registers the message handlers and starts filling the display
        /// fields, then checks the current device on its own background task.
        /// </summary>
        public override void OnActive()
        {
            base.OnActive();
            // With no active device nothing more happens and the page stays until a connect
            // message arrives.
            var dev = _deviceManager.GetActiveDevice();
            if (dev != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // Recovery and DFU states first send a device report and then call their
                    // hooks; the Normal state calls OnNormalConnected directly with the device's
                    // flags.
                    if (dev.State == DeviceStateType.Recovery)
                    {
                        // The report text is DeviceMode followed by /iOS and the version, with the
                        // literal text null when the version is empty or null; a version of 16.0
                        // gives DeviceMode plus /iOS 16.0.
                        var productVersion = string.IsNullOrEmpty(this.ProductVersion) ? "null" : this.ProductVersion;
                        var deviceInfo = this.DeviceMode + "/iOS " + productVersion;
                        GAManager.GetInstance().SendGAReport(GACategory.Device, GAction.Info, deviceInfo);
                        OnRecoveryConnected();
                    }
                    else if (dev.State == DeviceStateType.Normal)
                    {
                        // If the view has not loaded yet, OnNormalConnected returns at once and
                        // OnViewLoad repeats the check later.
                        OnNormalConnected(dev.IsTrust, dev.IsLocked);
                    }
                    else if (dev.State == DeviceStateType.Dfu)
                    {
                        var productVersion = string.IsNullOrEmpty(this.ProductVersion) ? "null" : this.ProductVersion;
                        var deviceInfo = this.DeviceMode + "/iOS " + productVersion;
                        GAManager.GetInstance().SendGAReport(GACategory.Device, GAction.Info, deviceInfo);
                        OnDfuConnected();
                    }
                });
            }
        }

        /// <summary>
        /// Chooses the page for a connected device: for a Normal-state device, trust is checked
        /// before lock; after that the target depends on ViewManager's location and import
        /// sub-view.
        /// </summary>
        public override void OnNormalConnected(bool isTrust, bool isLocked)
        {
            // Navigation needs a loaded view, so calls made before OnViewLoad do nothing.
            if (_view == null)
            {
                return;
            }

            base.OnNormalConnected(isTrust, isLocked);
            var dev = this._deviceManager.GetActiveDevice();
            if (dev != null)
            {
                if (dev.State == DeviceStateType.Normal)
                {
                    // An untrusted device goes to the trust page even if it is also locked; for
                    // example, isTrust false and isLocked true still gives DevNeedTrustView.
                    if (!isTrust)
                    {
                        Protocols.ChangeView(NavigationOperation.GoToPage, this, "DevNeedTrustView.xaml");
                        return;
                    }
                    // Reached only for a trusted device; a locked one goes to the unlock page.
                    if (isLocked)
                    {
                        Protocols.ChangeView(NavigationOperation.GoToPage, this, "DevNeedUnlockView.xaml");
                        return;
                    }
                }

                // A device whose state is not Normal skips the trust and lock checks and comes
                // straight to this location-based choice.
                if (_viewManager.CurrentLocation == ModuleLocation.PasswordImport)
                {
                    // In the import module, a tutorial type other than None means an import step
                    // was in progress, and CurrentOtherView names the page to return to; an
                    // unmatched sub-view leads to no navigation.
                    if (_viewManager.CurrentPwdTutorialType != ImportFileType.None)
                    {
                        if (_viewManager.CurrentOtherView == OtherViewType.ImportFile)
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportFileView.xaml");
                        }
                        else if (_viewManager.CurrentOtherView == OtherViewType.ImportFileData)
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportFileDataView.xaml");
                        }
                        else if (_viewManager.CurrentOtherView == OtherViewType.PasswordTutorial)
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "PasswordTutorialView.xaml");
                        }
                        else if (_viewManager.CurrentOtherView == OtherViewType.ImportSource)
                        {
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportSourceView.xaml");
                        }
                    }
                    else
                    {
                        // With no tutorial type set, the import module restarts at the source
                        // selection page.
                        Protocols.ChangeView(NavigationOperation.GoToPage, this, "ImportSourceView.xaml");
                    }
                }
                else if (_viewManager.CurrentLocation == ModuleLocation.None)
                {
                    // Outside any module the connected page is shown; other locations cause no
                    // navigation here.
                    Protocols.ChangeView(NavigationOperation.GoToPage, this, "ConnectedView.xaml");
                }
            }
        }

        /// <summary>
        /// A recovery-mode device is sent to the page that explains how to leave recovery mode.
        /// </summary>
        public override void OnRecoveryConnected()
        {
            base.OnRecoveryConnected();
            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ExitRecoveryModeView.xaml");
        }

        public override void OnDfuConnected()
        {
            base.OnDfuConnected();
            Protocols.ChangeView(NavigationOperation.GoToPage, this, "ExitDFUModeView.xaml");
        }

        /// <summary>
        /// Re-runs the connected check once the view exists, covering devices that connected before
        /// the view loaded.
        /// </summary>
        public override void OnViewLoad(ViewBase view)
        {
            base.OnViewLoad(view);

            var device = this._deviceManager.GetActiveDevice();
            if (device != null)
            {
                // Only a device with a non-null name triggers the check.
                if (device.Content.DeviceName != null)
                {
                    this.OnNormalConnected(device.IsTrust, device.IsLocked);
                }
            }
        }

        /// <summary>
        /// Goes back to the page of the module the user came from; in any other location the
        /// command does nothing.
        /// </summary>
        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    switch (_viewManager.CurrentLocation)
                    {
                        case ModuleLocation.PasswordExport:
                            Protocols.ChangeView(NavigationOperation.BrowseBack, this, "ViewPMView.xaml");
                            break;
                        case ModuleLocation.History:
                            Protocols.ChangeView(NavigationOperation.BrowseBack, this, "HistoryView.xaml");
                            break;
                        case ModuleLocation.PasswordImport:
                            Protocols.ChangeView(NavigationOperation.BrowseBack, this, "ImportView.xaml");
                            break;
                    }
                }, null);
            }
        }
    }

    /// <summary>
    /// Page shown while the device is in recovery mode; it shows the device type, a history link
    /// when saved records exist, and returns to the disconnected page when the device goes away.
    /// </summary>
    public class ExitRecoveryModeViewModel : DeviceStateViewModelBase
    {
        private DeviceManager _deviceManager;
        private HistoryManager _historyManager;
        private ViewManager _viewManager = PasswordAnalysisFactory.AppService.GetViewManager();
        private string deviceType;
        /// <summary>
        /// Bound to whether the history link is visible; kept in step with the history manager
        /// while the page is active.
        /// </summary>
        private bool showViewHistoryLink;

        public string DeviceType
        {
            get
            {
                return deviceType;
            }
            set
            {
                deviceType = value;
                OnNotifyPropertyChanged("DeviceType");
            }
        }

        public bool ShowViewHistoryLink
        {
            get { return showViewHistoryLink; }
            set { showViewHistoryLink = value; OnNotifyPropertyChanged("ShowViewHistoryLink"); }
        }

        public RelayCommand BackCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    Protocols.ChangeView(NavigationOperation.BrowseBack, this, "ViewPMView.xaml");
                    Protocols.NavigateToMain();
                }, null);
            }
        }

        public RelayCommand GotoReiBootPageCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    TSCommon.ProductLinkMgr.Instance().JumpLink(TSCommon.ProductLinkType.Buy, "reiboot");
                }, null);
            }
        }

        public RelayCommand ViewHistoryCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    GAManager.GetInstance().SendGAReport(GACategory.PreviousFiles, GAction.ViewPreviousFiles, true, "RecoveryPage");
                    Protocols.ChangeView(NavigationOperation.GoToPage, this, "HistoryView.xaml");
                }, null);
            }
        }

        /// <summary>
        /// Fills DeviceType from the active device, subscribes to history count changes and sets
        /// the link flag before calling base.OnActive.
        /// </summary>
        public override void OnActive()
        {
            _deviceManager = PasswordAnalysisFactory.AppService.GetDeviceManager();
            var dev = _deviceManager.GetActiveDevice();
            if (dev != null)
            {
                // With no active device DeviceType keeps its previous value.
                DeviceType = AppService.Helper.ProductTypeToDeviceType.Convert(dev.Content.ProductType);
            }

            _historyManager = PasswordAnalysisFactory.AppService.GetHistoryManager();
            // Must be matched by the removal in OnDeactivate, or the handler keeps running after
            // the page leaves.
            _historyManager.HistoryCountChangedEvent += HistoryCountChangedEvent;
            ShowViewHistoryLink = _historyManager.HasHistory();
            base.OnActive();
        }

        /// <summary>
        /// Relies on OnActive having run, since _historyManager is only assigned there.
        /// </summary>
        public override void OnDeactivate()
        {
            this._historyManager.HistoryCountChangedEvent -= HistoryCountChangedEvent;
            base.OnDeactivate();
        }

        /// <summary>
        /// The count argument is ignored; the flag is recomputed from HasHistory so it reflects the
        /// manager's own state.
        /// </summary>
        private void HistoryCountChangedEvent(object sender, int count)
        {
            ShowViewHistoryLink = _historyManager.HasHistory();
        }

        /// <summary>
        /// The Disconnected page is shown once the manager reports no active device. While it
        /// still reports one, this page stays shown.
        /// </summary>
        public override void OnDisconnected()
        {
            base.OnDisconnected();
            var dev = PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice();
            if (dev == null)
            {
                Protocols.ChangeView(NavigationOperation.GoToPage, this, "DisconnectedView.xaml");
            }
        }
    }

    /// <summary>
    /// Lists saved keychain records newest first, opens one in the password view, deletes records
    /// after confirmation, and can send the user back to the device flow.
    /// </summary>
    public class HistoryViewModel : ViewModelBase
    {
        private HistoryManager _historyManager;
        private KeyChainManager _keychainManager;

        public HistoryViewModel()
        {
            this._historyManager = PasswordAnalysisFactory.AppService.GetHistoryManager();
            this._keychainManager = PasswordAnalysisFactory.AppService.GetKeychainManager();
        }

        private ObservableCollection<Keychain> histories;
        public ObservableCollection<Keychain> Histories
        {
            get
            {
                return this.histories;
            }
            set
            {
                this.histories = value;
                OnNotifyPropertyChanged("Histories");
            }
        }

        private Keychain selectedKeychain;
        public Keychain SelectedKeychain
        {
            get
            {
                return this.selectedKeychain;
            }
            set
            {
                this.selectedKeychain = value;
                OnNotifyPropertyChanged("SelectedKeychain");
            }
        }

        /// <summary>
        /// Opens the record passed as the command parameter, unlike ViewCommand, which uses
        /// SelectedKeychain.
        /// </summary>
        public RelayCommand ViewDetailCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    // The keychain manager is started with the record before navigation so the
                    // password page has data to show.
                    _keychainManager.Start(p as Keychain);
                    Protocols.ChangeView(NavigationOperation.GoToPage, this, "PasswordView.xaml");
                }, null);
            }
        }

        /// <summary>
        /// Asks whether to use saved passwords on the device, and only on the first button's result
        /// routes the user by device state.
        /// </summary>
        public RelayCommand StartCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    GAManager.GetInstance().SendGAReport(GACategory.Main, GAction.History, "Start");
                    // Invoke blocks until the dialog closes, so msgRes is set before the check
                    // below. The flow goes on only for the first button (PurchaseProducts). The
                    // initial Yes, like any other result, leaves the history page in place.
                    TS.UI.Controls.MessageBoxResult msgRes = TS.UI.Controls.MessageBoxResult.Yes;
                    TS.UI.Presentations.DispatcherHelper.UIDispatcher.Invoke(() =>
                    {
                        string content = TS.UI.MultiLanguage.GetInstance().GetString("do_you_want_to_use_the_saved_passwords_on_your_iOS_device");
                        string yes = TS.UI.MultiLanguage.GetInstance().GetString("btn_ok");
                        string no = TS.UI.MultiLanguage.GetInstance().GetString("btn_cancel");
                        msgRes = PasswordAnalysis.Controls.BuyContactMessageDialog2.ShowTwoButtonMessage(content, "", yes, no, null);
                    });
                    // Any other result, including closing the dialog, leaves the user on the
                    // history page.
                    if (msgRes == TS.UI.Controls.MessageBoxResult.PurchaseProducts)
                    {
                        // EnterModule with an empty string is called before choosing the device
                        // page.
                        Protocols.EnterModule(string.Empty);
                        var dev = PasswordAnalysisFactory.AppService.GetDeviceManager().GetActiveDevice();
                        if (dev != null)
                        {
                            // Recovery goes to the exit-recovery page and Normal to the connected
                            // page; a device in any other state, such as DFU, causes no
                            // navigation.
                            if (dev.State == DeviceStateType.Recovery)
                            {
                                Protocols.ChangeView(NavigationOperation.GoToPage, this, "ExitRecoveryModeView.xaml");
                            }
                            else if (dev.State == DeviceStateType.Normal)
                            {
                                Protocols.ChangeView(NavigationOperation.GoToPage, this, "ConnectedView.xaml");
                            }
                        }
                        else
                        {
                            // With no active device the disconnected page is shown.
                            Protocols.ChangeView(NavigationOperation.GoToPage, this, "DisconnectedView.xaml");
                        }
                    }
                }, null);
            }
        }

        /// <summary>
        /// After a Yes answer the record is removed from the list on screen and from the history
        /// manager, and the history is then saved so the deletion persists.
        /// </summary>
        public RelayCommand DeleteCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    if (PasswordAnalysis.Controls.YesNoMessageDialog2.ShowMessage(TS.UI.MultiLanguage.GetInstance().GetString("msgbox_delete_record_tip"), PasswordAnalysisFactory.AppService.AppConfig.Name) == TS.UI.Controls.MessageBoxResult.Yes)
                    {
                        // Removing from the bound collection updates the list at once, while the
                        // manager call changes the stored history.
                        this.Histories.Remove(p as Keychain);
                        this._historyManager.Delete(p as Keychain);
                        this._historyManager.Save();
                    }
                }, null);
            }
        }

        /// <summary>
        /// Can run only while a record is selected; the RelayCommand's second argument returns
        /// false when SelectedKeychain is null.
        /// </summary>
        public RelayCommand ViewCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    _keychainManager.Start(this.SelectedKeychain);
                    GAManager.GetInstance().SendGAReport(GACategory.Main, GAction.History, "View");
                    Protocols.ChangeView(NavigationOperation.GoToPage, this, "PasswordView.xaml");
                }, q => { return this.SelectedKeychain != null; });
            }
        }

        /// <summary>
        /// Rebuilds the list on each activation, then sends three reports, the last with the record
        /// count as decimal text, so three records send 3.
        /// </summary>
        public override void OnActive()
        {
            var count = 0;
            // Newest scans come first, ordered by DecryptTime. With no history, Histories is left
            // as it was and the reported amount is 0.
            if (this._historyManager.HasHistory())
            {
                this.Histories = new ObservableCollection<Keychain>(this._historyManager.Histories.OrderByDescending(p => p.DecryptTime));
                count = this.Histories.Count;
            }
            GAManager.GetInstance().SendGAReport(GACategory.PreviousFiles, GAction.ScanPreviousFilesFinish, string.Empty);
            GAManager.GetInstance().SendGAReport(GACategory.PreviousFiles, GAction.StartScanPreviousFiles, string.Empty);
            GAManager.GetInstance().SendGAReport(GACategory.PreviousFiles, GAction.PreviousFilesAmount, count.ToString());
            base.OnActive();
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();
        }
    }

    /// <summary>
    /// Shows the outcome of an import and offers to finish, share or retry; finishing clears the
    /// import state that DisconnectedViewModel reads to choose a page.
    /// </summary>
    public class ImportCompleteViewModel : ViewModelBase
    {
        private ImportStatus _status;
        private KeyChainManager _keyChainManager;

        public ImportStatus CompleteStatus
        {
            get { return _status; }
            set
            {
                _status = value;
                OnNotifyPropertyChanged("CompleteStatus");
            }
        }

        /// <summary>
        /// Resets tutorial type, sub-view and selected file type to None before going back to the
        /// import page, then deletes backup files.
        /// </summary>
        public RelayCommand CompleteCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    // With these set to None, a later reconnect in the import module goes to the
                    // import source page instead of resuming this import.
                    PasswordAnalysisFactory.AppService.GetViewManager().CurrentPwdTutorialType = ImportFileType.None;
                    PasswordAnalysisFactory.AppService.GetViewManager().CurrentOtherView = OtherViewType.None;
                    ImportManager.GetInstance().SelectedFileType = ImportFileType.None;
                    Protocols.ChangeView(NavigationOperation.BrowseBack, this, "ImportView.xaml");
                    // The keychain manager is assigned only in OnActive, so before activation no
                    // backup files are deleted.
                    if (_keyChainManager != null)
                    {
                        _keyChainManager.DeleteBackupFiles();
                    }
                },
                null);
            }
        }

        public RelayCommand ShareCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    TSCommon.ProductLinkMgr.Instance().JumpLink(TSCommon.ProductLinkType.Buy, "ShareLink");
                },
              null);
            }
        }

        /// <summary>
        /// Goes back to the file data page and deletes backup files, but keeps the tutorial type
        /// and sub-view, so the import can be tried again.
        /// </summary>
        public RelayCommand RetryCommand
        {
            get
            {
                return new RelayCommand(p =>
                {
                    Protocols.ChangeView(NavigationOperation.BrowseBack, this, "ImportFileDataView.xaml");
                    if (_keyChainManager != null)
                    {
                        _keyChainManager.DeleteBackupFiles();
                    }
                },
                null);
            }
        }

        /// <summary>
        /// Copies the import status once at activation; later changes in ImportManager are not
        /// shown until the page is activated again.
        /// </summary>
        public override void OnActive()
        {
            CompleteStatus = ImportManager.GetInstance().ImportStatus;
            _keyChainManager = PasswordAnalysisFactory.AppService.GetKeychainManager();
            base.OnActive();
        }
    }
}
