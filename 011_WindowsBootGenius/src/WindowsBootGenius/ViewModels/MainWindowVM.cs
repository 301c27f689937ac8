/*
 * Acts as the view model for the main window: it exposes commands bound from XAML, drives
 * title-bar maximize, restore and drag behavior, and shows or hides the register, account and
 * upgrade entries through attached properties on the window. When the content frame loads,
 * OnFrameLoaded runs the startup sequence once. It hands the frame to the navigation service,
 * opens the repair selection page, queues an update check, wires the register callbacks and dialog
 * styles, checks the registration state and sets up renew-buy reporting. Later registration
 * changes arrive through OnRegisterStateChanged, which uses the window captured by the
 * IsAdditionalLoadInitialization callback. Closing is allowed, confirmed or refused depending on
 * the current page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using TS.MvvmLight.Threading;
using TS.MvvmLight.Views;
using TS.UI.Controls;
using TSCommon;
using WindowsBootGenius.Dialogs;
using WindowsBootGenius.Helper;
using WindowsBootGenius.Manager;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Helper.GA;
using WindowsBootGeniusShared.Models;
using System.Windows.Shell;
using DllWrapper.Weblog;
using DllWrapper.Register;
using NLog;
using TS.Common.Helper;
using System.Windows.Media.Effects;
using LanleZo.Helpers;
using LanleZo.Helpers.Context;
using TS.Common.RenewBuy;
using UpdateCom.Helpers;
using CommonRegister.Helpers;
using CommonRegister.ViewModels;
using File = System.IO.File;
using WindowsBootGeniusShared;
using WindowsBootGenius.Downloader;
using CommonRegister;
using System.Windows.Controls.Primitives;

namespace WindowsBootGenius.ViewModels
{
    /// <summary>
    /// 自身窗口的viewmodel
    /// </summary>
    public class MainWindowVM : VMBase
    {
        #region internal member

        private string         _title;
        private bool           _isShowMaxRestore;
        private Visibility     _isUpdateToProVisible;
        private Visibility     _isShowBtnRestore;
        /// <summary>
        /// Backs the maximize button. The constructor never assigns it, so it starts as Visible; it
        /// flips opposite to _isShowBtnRestore in MaxWin, RestoreWin and Win_StateChanged.
        /// </summary>
        private Visibility     _isShowBtnMax;        //是否显示最大化按钮
        private bool           _isEnableBtnMax;
        private bool           _isShowGuidePage;     //引导页显示
        private bool           _isShowGuideOne;
        /// <summary>
        /// Bound state only. Besides the property pair, nothing in this class reads or changes this
        /// flag or the two DPI flags below.
        /// </summary>
        private bool           _isBackTrigger;        //引导页的返回功能
        private bool           _isDpiChangeLoadFlag;
        private bool           _isDpiChangeunLoadFlag;
        private bool leftRadioButton1Checked;

        private bool leftRadioButton2Checked;
        private bool leftButtonsIsHitTestVisible;
        private double leftButtonsOpacity;

        /// <summary>
        /// Resize adorner attached to the window content by WindowLoaded. It stays null if the
        /// window was already maximized at load, and Win_StateChanged then leaves the adorner layer
        /// untouched.
        /// </summary>
        private WindowsResizeAdorner _adorner = null;

        #endregion internal member

        #region Command

        /// <summary>
        /// One logger per class, shared by the static handlers such as OnLookForLogs and by
        /// instance methods.
        /// </summary>
        private static readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Every command getter here builds a new DelegateCommand on each read, so each binding
        /// gets its own instance wrapping the same handler method.
        /// </summary>
        public DelegateCommand<object> ExecuteWindowLoaded
        {
            get { return new DelegateCommand<object>(OnWindowLoaded); }
        }
        public DelegateCommand<object> ExecuteFrameLoaded
        {
            get
            {
                return new DelegateCommand<object>(OnFrameLoaded);
            }
        }

        public DelegateCommand<object> ExecuteSizeChanged
        {
            get { return new DelegateCommand<object>(OnSizeChanged); }
        }

        public DelegateCommand<CancelEventArgs> ExecuteWindowClosing
        {
            get { return new DelegateCommand<CancelEventArgs>(OnWindowClosing); }
        }

        public DelegateCommand<object> ExecuteGuideMouseDown
        {
            get
            {
                return new DelegateCommand<object>(OnGuidePageMouseClick);
            }
        }

        public DelegateCommand<object> ExecuteShowRegisterLimitDialog
        {
            get { return new DelegateCommand<object>(ShowBuyNowWindow); }
        }

        public DelegateCommand<object> ExecuteSwitchWindowsRepair
        {
            get { return new DelegateCommand<object>(ClickWindowsRepair); }
        }

        public DelegateCommand<object> ExecuteSwitchInstruction
        {
            get { return new DelegateCommand<object>(ClickInstruction); }
        }

        public DelegateCommand<object> ExecuteAboutCommand
        {
            get { return new DelegateCommand<object>(OnAbout); }
        }
        public DelegateCommand<object> ExecuteUpdateCommand
        {
            get { return new DelegateCommand<object>(OnUpdate); }
        }

        public DelegateCommand<object> FeedbackCommand
        {
            get { return new DelegateCommand<object>(OnFeedbackCommand); }
        }


        public DelegateCommand<object> SupportCommand
        {
            get { return new DelegateCommand<object>(OnSupport); }
        }


        public DelegateCommand<object> LookForLogsCommand
        {
            get { return new DelegateCommand<object>(OnLookForLogs); }
        }


        public DelegateCommand<object> HelpCommand
        {
            get { return new DelegateCommand<object>(OnHelp); }
        }


        public DelegateCommand<object> LanguageCommand
        {
            get { return new DelegateCommand<object>(OnLanguage); }
        }


        public DelegateCommand<object> RegisterCommand
        {
            get { return new DelegateCommand<object>(OnRegister); }
        }


        public DelegateCommand<object> BuyCommand
        {
            get { return new DelegateCommand<object>(OnBuyCommand); }
        }


        public DelegateCommand<object> AccountCommand
        {
            get { return new DelegateCommand<object>(OnAccountCommand); }
        }

        public DelegateCommand<object> WindowLoadedCommand
        {
            get { return new DelegateCommand<object>(WindowLoaded); }
        }
        public DelegateCommand<object> MaxWindowCommand
        {
            get { return new DelegateCommand<object>(MaxWin); }
        }

        public DelegateCommand<object> RestoreWindowCommand
        {
            get { return new DelegateCommand<object>(RestoreWin); }
        }
        public DelegateCommand<MouseButtonEventArgs> MoveWindowCommand
        {
            get { return new DelegateCommand<MouseButtonEventArgs>(MoveWin); }
        }
        #endregion Command

        /// <summary>
        /// Raises change notification only when the text actually differs, so bindings are not
        /// refreshed for repeated identical assignments.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Visible while the product is unregistered and Collapsed once registered. Both
        /// CheckRegisterCodeState and OnRegisterStateChanged set it.
        /// </summary>
        public Visibility IsUpdateToProVisible
        {
            get
            {
                return _isUpdateToProVisible;
            }
            set
            {
                if(_isUpdateToProVisible == value)
                {
                    return;
                }
                _isUpdateToProVisible = value;
                RaisePropertyChanged("IsUpdateToProVisible");
            }
        }

        #region Dependency Properties

        /// <summary>
        /// Attached-property accessors. The property is declared on this view model type but stored
        /// on the window object. Reading it from a binding on the window gives Visible unless
        /// CheckRegisterCodeState, InitRegister or the register callbacks have set it.
        /// </summary>
        public static Visibility GetIsLanguageVisible(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(IsLanguageVisibleProperty);
        }

        public static void SetIsLanguageVisible(DependencyObject obj, Visibility value)
        {
            obj.SetValue(IsLanguageVisibleProperty, value);
        }

        /// <summary>
        /// Defaults to Visible. InitRegister collapses it on the main window during startup.
        /// </summary>
        public static readonly DependencyProperty IsLanguageVisibleProperty =
       DependencyProperty.RegisterAttached("IsLanguageVisible", typeof(Visibility), typeof(MainWindowVM), new PropertyMetadata(Visibility.Visible));

        public static Visibility GetIsAccountVisible(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(IsAccountVisibleProperty);
        }

        public static void SetIsAccountVisible(DependencyObject obj, Visibility value)
        {
            obj.SetValue(IsAccountVisibleProperty, value);
        }

        public static readonly DependencyProperty IsAccountVisibleProperty =
            DependencyProperty.RegisterAttached("IsAccountVisible", typeof(Visibility), typeof(MainWindowVM), new PropertyMetadata(Visibility.Visible));

        public static Visibility GetIsRegisterVisible(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(IsRegisterVisibleProperty);
        }

        public static void SetIsRegisterVisible(DependencyObject obj, Visibility value)
        {
            obj.SetValue(IsRegisterVisibleProperty, value);
        }

        /// <summary>
        /// Hidden when registered and shown again after a successful unregister. In the
        /// unregistered branch of CheckRegisterCodeState it is not touched and keeps its current
        /// value.
        /// </summary>
        public static readonly DependencyProperty IsRegisterVisibleProperty =
            DependencyProperty.RegisterAttached("IsRegisterVisible", typeof(Visibility), typeof(MainWindowVM), new PropertyMetadata(Visibility.Visible));

        public static bool GetIsAdditionalLoadInitialization(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAdditionalLoadInitializationProperty);
        }
        public static void SetIsAdditionalLoadInitialization(DependencyObject obj, bool value)
        {
            obj.SetValue(IsAdditionalLoadInitializationProperty, value);
        }
        /// <summary>
        /// The value defaults to false and the callback fires only on a change. Setting it to true
        /// on the window is what stores the window in the static mainWindow field.
        /// </summary>
        public static readonly DependencyProperty IsAdditionalLoadInitializationProperty =
 DependencyProperty.RegisterAttached("IsAdditionalLoadInitialization", typeof(bool), typeof(MainWindowVM), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnIsAdditionalLoadInitializationCallback));
        /// <summary>
        /// Captures the window only when the target is a MainWindow. OnRegisterStateChanged later
        /// writes the register and account visibility onto this stored instance instead of
        /// Application.Current.MainWindow.
        /// </summary>
        private static void OnIsAdditionalLoadInitializationCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow)
            {
                mainWindow = d as MainWindow;
            }
        }

        #endregion Dependency Properties

        /// <summary>
        /// Like the properties below, this setter returns early on an unchanged value, so no
        /// notification is raised for repeats.
        /// </summary>
        public bool IsShowMaxRestore
        {
            get
            {
                return _isShowMaxRestore;
            }
            set
            {
                if (_isShowMaxRestore == value) return;
                _isShowMaxRestore = value;
                RaisePropertyChanged("IsShowMaxRestore");
            }
        }

        public Visibility IsShowBtnMax 
        {
            get 
            {
                return _isShowBtnMax;
            }
            set 
            {
                if (_isShowBtnMax == value) return;
                _isShowBtnMax = value;
                RaisePropertyChanged("IsShowBtnMax");
            }
        }

        public Visibility IsShowBtnRestore 
        {
            get
            {
                return _isShowBtnRestore;
            }
            set 
            {
                if(_isShowBtnRestore == value) return;
                _isShowBtnRestore = value;
                RaisePropertyChanged("IsShowBtnRestore");
            }
        }

        public bool IsEnableBtnMax
        {
            get
            {
                return _isEnableBtnMax;
            }
            set
            {
                if (_isEnableBtnMax == value) return;
                _isEnableBtnMax = value;
                RaisePropertyChanged("IsEnableBtnMax");
            }
        }

        public bool IsShowGuidePage
        {
            get { return _isShowGuidePage; }
            set
            {
                if (_isShowGuidePage == value) return;
                _isShowGuidePage = value;
                RaisePropertyChanged("IsShowGuidePage");
            }
        }
        public bool IsShowGuideOne
        {
            get { return _isShowGuideOne; }
            set
            {
                if (_isShowGuideOne == value) return;
                _isShowGuideOne = value;
                RaisePropertyChanged("IsShowGuideOne");
            }
        }
        public bool IsBackTrigger
        {
            get { return _isBackTrigger; }
            set
            {
                if (_isBackTrigger == value)
                    return;
                _isBackTrigger = value;
                RaisePropertyChanged("IsBackTrigger");
            }
        }

        public bool IsDpiChangeLoadFlag
        {
            get { return _isDpiChangeLoadFlag; }
            set
            {
                if (_isDpiChangeLoadFlag == value)
                    return;
                _isDpiChangeLoadFlag = value;
                RaisePropertyChanged("IsDpiChangeLoadFlag");
            }
        }
        public bool IsDpiChangeunLoadFlag
        {
            get { return _isDpiChangeunLoadFlag; }
            set
            {
                if (_isDpiChangeunLoadFlag == value)
                    return;
                _isDpiChangeunLoadFlag = value;
                RaisePropertyChanged("IsDpiChangeunLoadFlag");
            }
        }

        public bool LeftRadioButton1Checked
        {
            get
            {
                return leftRadioButton1Checked;
            }
            set
            {
                if (leftRadioButton1Checked == value)
                {
                    return;
                }
                leftRadioButton1Checked = value;
                RaisePropertyChanged("LeftRadioButton1Checked");
            }
        }

        public bool LeftRadioButton2Checked
        {
            get
            {
                return leftRadioButton2Checked;
            }
            set
            {
                if (leftRadioButton2Checked == value)
                {
                    return;
                }
                leftRadioButton2Checked = value;
                RaisePropertyChanged("LeftRadioButton2Checked");
            }
        }

        public bool LeftButtonsIsHitTestVisible
        {
            get
            {
                return leftButtonsIsHitTestVisible;
            }
            set
            {
                // Unlike the properties above, this setter and LeftButtonsOpacity raise
                // notification on every assignment, even when the value is unchanged.
                if(leftButtonsIsHitTestVisible != value)
                {
                    leftButtonsIsHitTestVisible = value;
                }
                RaisePropertyChanged("LeftButtonsIsHitTestVisible");
            }
        }

        public double LeftButtonsOpacity
        {
            get
            {
                return leftButtonsOpacity;
            }
            set
            {
                if(leftButtonsOpacity != value)
                {
                    leftButtonsOpacity = value;
                }
                RaisePropertyChanged("LeftButtonsOpacity");
            }
        }

        /// <summary>
        /// Checks the radio button chosen by radioButtonId and dims or restores the whole left
        /// button column. Only ids 1 and 2 set a flag; any other id leaves both flags as they are.
        /// The other flag is not cleared here. Example: SetLeftButtonsDisabled(true, 2) sets
        /// LeftRadioButton2Checked, turns off hit testing and sets opacity to 0.4.
        /// </summary>
        public void SetLeftButtonsDisabled(bool isDisabled, uint radioButtonId = 1)
        {
            switch (radioButtonId)
            {
                case 1:
                    LeftRadioButton1Checked = true;
                    break;
                case 2:
                    LeftRadioButton2Checked = true;
                    break;
            }

            // Disabled buttons are both dimmed to 0.4 opacity and excluded from hit testing, so
            // clicks pass through them. Enabling restores full opacity and hit testing together.
            if (isDisabled)
            {
                LeftButtonsIsHitTestVisible = false;
                LeftButtonsOpacity = 0.4;
            }
            else
            {
                LeftButtonsIsHitTestVisible = true;
                LeftButtonsOpacity = 1;
            }
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="MainWindowVM"/> class.
        /// </summary>
        public MainWindowVM()
        {
            // _isShowBtnMax and _isUpdateToProVisible are not set here, so they start as
            // Visibility.Visible, the enum's default value.
            _title = string.Empty;
            // Initial title-bar state: maximize allowed, restore button hidden, first left radio
            // button checked, left column fully enabled.
            _isShowMaxRestore = true;
            _isShowBtnRestore = Visibility.Collapsed;
            _isEnableBtnMax = true;
            leftRadioButton1Checked = true;
            leftButtonsIsHitTestVisible = true;
            leftButtonsOpacity = 1;

            // Unsubscribing before subscribing means the handler is attached only once to the
            // shared updater instance, even if more than one MainWindowVM is constructed.
            TSCommon.UpdaterHelper.Instance().UpdaterInstallWillRelanchHandler -= OnUpdaterInstallWillRelanchHandler;
            TSCommon.UpdaterHelper.Instance().UpdaterInstallWillRelanchHandler += OnUpdaterInstallWillRelanchHandler;
            // Runs at construction, before any window events reach this view model.
            SecurityLaunchCLR.SecurityLaunchHelper.Instance().CheckFilesBeModified();
        }

        /// <summary>
        /// Handles mouse-down on the title area. A double click toggles between maximized and
        /// normal; a single click starts a drag. Minimized windows are neither toggled nor dragged.
        /// </summary>
        private void MoveWin(MouseButtonEventArgs e)
        {
            // Clicks that start on an image, a vector path or a text block are ignored, so
            // title-bar icons and labels do not start a drag or toggle the window size.
            if (e.OriginalSource is System.Windows.Controls.Image || e.OriginalSource is System.Windows.Shapes.Path || e.OriginalSource is TextBlock)
            {
                return;
            }
            if (e.ClickCount > 1)
            {
                if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
                {
                    RestoreWin(null);
                }
                else if (Application.Current.MainWindow.WindowState == WindowState.Normal)
                {
                    MaxWin(null);
                }
            }
            else
            {
                // Dragging is limited to the normal state, because a maximized or minimized window
                // is not moved this way. WPF's DragMove also requires the left mouse button to be
                // down.
                if (Application.Current.MainWindow.WindowState != WindowState.Maximized && Application.Current.MainWindow.WindowState != WindowState.Minimized)
                {
                    Application.Current.MainWindow.DragMove();
                }
            }
        }


        /// <summary>
        /// Bound to the window's Loaded event with the window as parameter. It hooks StateChanged
        /// with unsubscribe-then-subscribe, so reloading does not double the handler.
        /// </summary>
        private void WindowLoaded(object para)
        {
            var win = para as Window;
            if (win != null)
            {
                win.StateChanged -= Win_StateChanged;
                win.StateChanged += Win_StateChanged;
            }
            // The resize adorner is created only when the window is not maximized at load;
            // otherwise _adorner stays null.
            if (win.WindowState != WindowState.Maximized)
            {
                // The adorner wraps the window's content element and is added to that element's
                // adorner layer. Win_StateChanged later removes it from or re-adds it to the same
                // layer.
                UIElement element = win.Content as UIElement;
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);
                _adorner = new WindowsResizeAdorner(element);
                layer.Add(_adorner);
            }
        }
        /// <summary>
        /// Keeps the max and restore buttons and the resize adorner in step when the window state
        /// changes by any route, such as the system menu, keyboard shortcuts or the buttons. Any
        /// exception is logged instead of propagated.
        /// </summary>
        private void Win_StateChanged(object sender, EventArgs e)
        {
            try
            {
                var win = sender as Window;
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(win.Content as UIElement);
                // Both branches require _adorner. When the window was loaded maximized no adorner
                // exists, and the max and restore buttons are then set only by MaxWin and
                // RestoreWin.
                if (win.WindowState == WindowState.Maximized && layer != null && _adorner != null)
                {
                    IsShowBtnMax = Visibility.Collapsed;
                    IsShowBtnRestore = Visibility.Visible;
                    // The resize adorner is removed while maximized, so the window shows no resize
                    // handles then.
                    layer.Remove(_adorner);

                }
                else if (win.WindowState == WindowState.Normal && layer != null && _adorner != null)
                {
                    IsShowBtnMax = Visibility.Visible;
                    IsShowBtnRestore = Visibility.Collapsed;
                    // Removing before adding means the adorner is in the layer exactly once after
                    // restoring, whether or not it was still attached.
                    layer.Remove(_adorner);
                    layer.Add(_adorner);
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Window State change exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Maximizes through the system command and sets the buttons directly. StateChanged may
        /// then set the same values again, which the equality checks in the setters turn into
        /// no-ops.
        /// </summary>
        private void MaxWin(object obj)
        {
            SystemCommands.MaximizeWindow(Application.Current.MainWindow);

            IsShowBtnMax = Visibility.Collapsed;
            IsShowBtnRestore = Visibility.Visible;
        }

        private void RestoreWin(object obj)
        {
            SystemCommands.RestoreWindow(Application.Current.MainWindow);

            IsShowBtnMax = Visibility.Visible;
            IsShowBtnRestore = Visibility.Collapsed;
        }

        private void OnAbout(object obj)
        {
            // Modal and centered on the main window. ShowDialog blocks this command until the
            // dialog closes.
            Window aboutDialog = new AboutDialog();

            aboutDialog.Owner = Application.Current.MainWindow;
            aboutDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            aboutDialog.ShowDialog();
        }

        /// <summary>
        /// Manual update check from the menu. It passes the current UI culture, the product id from
        /// the updater helper and the main window as owner.
        /// </summary>
        private void OnUpdate(object obj)
        {
            var pid = TSCommon.UpdaterHelper.Instance().GetPID();
            UpdateCom.Helpers.UpdaterHelper.CheckUpdateWithMenu(LanguageHelper.Instance.CurrentCulture, pid, Application.Current.MainWindow);
        }

        /// <summary>
        /// Opens the feedback window with an extra info string
        /// "board/os/deviceType/deviceSize/writable" built from the selected boot device. If
        /// anything in gathering it throws, the feedback window still opens with an empty extra
        /// string.
        /// </summary>
        private void OnFeedbackCommand(object obj)
        {
            var pid = TSCommon.UpdaterHelper.Instance().GetPID();
            string strExtraInfo = "";
            try
            {
                var boardSns = CommonHelper.Instance.GetBaseBoardInfo();
                string osVersion = Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? "_64-bit" : "_32-bit");
                // With no selected device, type, size and writability each become the literal
                // "Null"; otherwise USB is reported as "USB" and any other device type as
                // "CD-DVD".
                string deviceType = CommonVM.Instance.CurSelDevice == null ? "Null" : (CommonVM.Instance.CurSelDevice.deviceType == BootableDevice.Device_USB ? "USB" : "CD-DVD");
                // USB sizes use binary units and optical discs decimal ones. Example: totalSpace
                // 16,000,000,000 gives "14.90" for USB (divided by 1024 three times) and "16.00"
                // for a CD-DVD (divided by 1000 three times).
                double deviceUnit = CommonVM.Instance.CurSelDevice == null ? 1024 : (CommonVM.Instance.CurSelDevice.deviceType == BootableDevice.Device_USB ? 1024 : 1000);
                string deviceSize = CommonVM.Instance.CurSelDevice == null ? "Null" : ( (CommonVM.Instance.CurSelDevice.totalSpace / deviceUnit / deviceUnit/ deviceUnit).ToString("#0.00"));
                // "RW" when the device is writable, otherwise "R".
                string deviceWritable = CommonVM.Instance.CurSelDevice == null ? "Null" : (CommonVM.Instance.CurSelDevice.writable ? "RW" : "R");

                strExtraInfo = $"{boardSns}/{osVersion}/{deviceType}/{deviceSize}/{deviceWritable}";
            }
            catch
            {
                strExtraInfo = "";
            }
            FeedBackHelper.ShowFeedBackWin(LanguageHelper.Instance.CurrentCulture, pid, strExtraInfo, Application.Current.MainWindow);
        }

        private void OnSupport(object obj)
        {
            TSCommon.UpdaterHelper.Instance().JumpLink(ProductLinkType.Support, string.Empty);
        }

        /// <summary>
        /// Sends two analytics reports, then opens the in-app buy window for the link that the
        /// updater helper resolves for the BuyWithCode type.
        /// </summary>
        private void OnBuyCommand(object obj)
        {
            GA.SendGAReport(GACategory.Menu, GAction.Menu_Buy, "Menu");
            GA.SendGAReport(GACategory.Subview_MainPage, GAction.SMP_ClickBuyBtn, string.Empty);
            NewRegisterBuyHelper.ShowCNBuy(TSCommon.UpdaterHelper.Instance().GetLinkAddress(ProductLinkType.BuyWithCode, "ValnotroBuy"), Application.Current.MainWindow);
        }


        /// <summary>
        /// Menu register entry: sends a menu report, then opens the register window.
        /// OnAccountCommand opens the same window without the report.
        /// </summary>
        private void OnRegister(object obj)
        {
            GA.SendGAReport(GACategory.Menu, GAction.Menu_Register, "Menu");
            RegisterHelper.ShowReigster(LanguageHelper.Instance.CurrentCulture, "牛学长Windows系统工具箱", Application.Current.MainWindow);
        }

        private void OnLanguage(object obj)
        {
        }
        private void OnHelp(object obj)
        {
            TSCommon.UpdaterHelper.Instance().JumpLink(ProductLinkType.OnlineHelp, string.Empty);
        }


        /// <summary>
        /// Opens the Logs folder under the application base directory in the shell. If the folder
        /// does not exist, it only writes a log line and the user sees nothing.
        /// </summary>
        private static void OnLookForLogs(object obj)
        {
            string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");

            if (Directory.Exists(logPath))
            {
                Process.Start(logPath);
            }
            else
            {
                _logger.Info("open directory log filed,is not exists");
            }
        }

        private void OnSizeChanged(object obj)
        {

        }

        private void OnAccountCommand(object obj)
        {
            RegisterHelper.ShowReigster(LanguageHelper.Instance.CurrentCulture, "牛学长Windows系统工具箱", Application.Current.MainWindow);
        }

        private void OnWindowLoaded(object obj)
        {

        }

        /// <summary>
        /// Bound to the frame's Loaded event. Loaded can fire again, for example when the frame is
        /// re-attached, so the Navigate.Frame check lets the startup steps below run only on the
        /// first call.
        /// </summary>
        private void OnFrameLoaded(object obj)
        {
            //异常路径
            if (Navigate.Frame != null)
            {
                _logger.Info("MainWindowVM OnFrameLoaded abnormal pathway trigger.");
                return;
            }

            _logger.Info("MainWindowVM OnFrameLoaded.");
            // The frame must be registered with the navigation service before NavigateTo, because
            // navigation targets this frame.
            Navigate.Frame = obj as Frame;
            Navigate.NavigateTo(PageToken.RepairSelectPage);

            // The update check is only queued here and runs later on the UI thread. InitRegister
            // runs before CheckRegisterCodeState so the register callbacks, including
            // OnRegisterStateChanged, and the register dialog styles are in place when the state
            // check runs. InitRegister adds its handlers with += and no matching removal, so the
            // guard above is what stops them being added twice.
            StartCheckUpdate();
            InitRegister();
            CheckRegisterCodeState();
            InitRenewBuy();
        }

        /// <summary>
        /// Raised by the shared updater helper before an update install relaunches the application.
        /// It passes "Updater" to GA.DtCrashRate_Close.
        /// </summary>
        private void OnUpdaterInstallWillRelanchHandler(object sender, EventArgs args)
        {
            WindowsBootGeniusShared.Helper.GA.GA.DtCrashRate_Close("Updater");
        }

        /// <summary>
        /// Decides whether the main window may close. While downloading, the user must confirm;
        /// while burning, closing is always refused; otherwise the questionnaire close dialog is
        /// shown and the close goes ahead.
        /// </summary>
        private void OnWindowClosing(CancelEventArgs e)
        {
            _logger.Info("Try to exit app...");

            if (Navigate.CurrentPageKey == PageToken.RepairDownloadPage)
            {
                // The second button is the close choice. Any other result, including dismissing
                // the message, cancels the close and leaves the download running.
                if (MessageManager.ShowMessage(LanguageHelper.GetString("text_msg_close_when_downloading"),
                                                LanguageHelper.GetString("text_button_cancel1"),
                                                LanguageHelper.GetString("text_button_close"),
                                                WindowsBootGeniusShared.Models.IconModel.Warning) != MsgReturnModel.ButtonSecond)
                {
                    _logger.Info("Cancel to exit app!");
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                if (Navigate.CurrentPageKey == PageToken.RepairBurnPage)
                {
                    // On the burn page the message has only one button, and the close is cancelled
                    // no matter how it is dismissed.
                    GA.SendGAReport(GACategory.Menu, GAction.Loader_CloseBurning, string.Empty);

                    MessageManager.ShowMessage(LanguageHelper.GetString("text_msg_close_when_burning"),
                                               LanguageHelper.GetString("text_button_ok3"),
                                               null,
                                               WindowsBootGeniusShared.Models.IconModel.Warning);
                    _logger.Info("Cancel to exit app!");
                    e.Cancel = true;
                    return;
                }
            }
            // Reached only when the close is not cancelled. The questionnaire dialog is shown
            // before the window actually closes.
            LanleZo.Helpers.QuestionnaireBaseHelper.ShowCloseDialog();
            _logger.Info("Make sure to exit app!");
        }

        //MainWindow的widow 背景设置
        public void SetMainWindowBackground(int bgId)
        {
            // Builds a resource key from the id, for example bgId 3 gives "bg3". The main window
            // must be a ModernWindow for the assignment below to reach its BackgroundContent.
            string imgFile = string.Format("bg{0}", bgId);
            (Application.Current.MainWindow as ModernWindow).BackgroundContent = imgFile;
        }

        #region "引导页面"

        /// <summary>
        /// Shows the guide overlay at its first step by setting both bound flags.
        /// </summary>
        public void SetGuidePageStates()
        {
            IsShowGuidePage = true;
            IsShowGuideOne = true;
        }

        private void OnGuidePageMouseClick(object obj)
        {

        }
        #endregion

        //打开立即购买弹窗
        private void ShowBuyNowWindow(object obj)
        {
            // Modal register-limit dialog centered on the main window. SetFrom tags where it was
            // opened from before it is shown.
            RegisterLimitDialog buyDialog = new RegisterLimitDialog
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            buyDialog.SetFrom("MainWindow");
            buyDialog.ShowDialog();
        }

        /// <summary>
        /// Switches back to the repair module and returns to the page that ClickInstruction saved
        /// when the user left. Nothing happens if repair is already the current module.
        /// </summary>
        private void ClickWindowsRepair(object obj)
        {
            if (CommonVM.Instance.CurModule != FunctionModule.Module_Repair)
            {
                CommonVM.Instance.CurModule = FunctionModule.Module_Repair;
                Navigate.NavigateTo(CommonVM.Instance.CurPageToRemember);
            }
        }

        private void ClickInstruction(object obj)
        {
            // Only acts when switching in from another module. The current page key is saved first
            // so ClickWindowsRepair can return to it; saving it later would store the guide page
            // instead.
            if (CommonVM.Instance.CurModule != FunctionModule.Module_Instruction)
            {
                CommonVM.Instance.CurPageToRemember = Navigate.CurrentPageKey;
                CommonVM.Instance.CurModule = FunctionModule.Module_Instruction;
                GA.SendGAReport(GACategory.Subview_WP, GAction.Action_ViewCourse, "ViewCourse");
                GA.SendGAReport(GACategory.Subview_MainPage, GAction.SMP_Instruction, "FromMenu");
                // Calls BaseHelper.EnterBurnSuccess with the Other flag before navigating to the
                // guide page.
                BaseHelper.EnterBurnSuccess(EnterBurnSuccessFlag.Other);

                this.Navigate.NavigateTo(PageToken.BurnSuccessGuidePage);
            }
        }

        /// <summary>
        /// renew-buy
        /// </summary>
        private void InitRenewBuy()
        {
            // Unsubscribe-then-subscribe means the singleton raises PopupStatusChanged to this
            // handler only once.
            RenewBuy.Instance.PopupStatusChanged -= OnRenewPopupStatusChanged;
            RenewBuy.Instance.PopupStatusChanged += OnRenewPopupStatusChanged;

            // Environment flag, product id and registration email are set before Init, which
            // receives the HTTP helper and logger instances.
            RenewBuy.Instance.IsTestEnv = false;
            RenewBuy.Instance.Pid = TSCommon.UpdaterHelper.Instance().GetPID();
            RenewBuy.Instance.Email = DllWrapper.Weblog.WeblogHelper.Instance().GetRegEmail();
            RenewBuy.Instance.Init(new Helper.HttpRequestHelper(), new Helper.LogBaseLogger());
        }

        /// <summary>
        /// Turns renew-buy popup events into analytics reports. Label1 is always the source ("Auto"
        /// or "Manual"); Click adds the show count and Close also adds the seconds shown. Example:
        /// a manual popup closed after its second showing, 15 seconds in, sends Label1 "Manual",
        /// Label2 "2" and Label3 "15". Other statuses send nothing, and any exception is swallowed.
        /// </summary>
        private void OnRenewPopupStatusChanged(PopupInfo info)
        {
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                switch (info.Status)
                {
                    case PopupStatus.Show:
                        dict["Label1"] = (info.Source == PopupSource.Auto) ? "Auto" : "Manual";
                        GA.SendGAMultiReport(GACategory.RenewBuy, GAction.ShowPopup, dict);
                        break;
                    case PopupStatus.Click:
                        dict["Label1"] = (info.Source == PopupSource.Auto) ? "Auto" : "Manual";
                        dict["Label2"] = string.Format("{0}", info.ShowCount);
                        GA.SendGAMultiReport(GACategory.RenewBuy, GAction.ClickPopup, dict);
                        break;
                    case PopupStatus.Close:
                        dict["Label1"] = (info.Source == PopupSource.Auto) ? "Auto" : "Manual";
                        dict["Label2"] = string.Format("{0}", info.ShowCount);
                        dict["Label3"] = string.Format("{0}", info.ShowSeconds);
                        GA.SendGAMultiReport(GACategory.RenewBuy, GAction.ClosePopup, dict);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hops to a thread-pool task, which then posts back to the UI dispatcher with BeginInvoke.
        /// The automatic check therefore runs on the UI thread, but only after OnFrameLoaded has
        /// returned.
        /// </summary>
        private void StartCheckUpdate()
        {
            Task.Factory.StartNew(() =>
            {
                AutoCheckUpdate();
            });
        }

        /// <summary>
        /// Public and usable from any thread. The product id is read on the calling thread, and the
        /// check itself is marshalled to the UI dispatcher because it takes the main window as
        /// owner.
        /// </summary>
        public void AutoCheckUpdate()
        {
            var pid = TSCommon.UpdaterHelper.Instance().GetPID();
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateCom.Helpers.UpdaterHelper.CheckUpdateWithAutoCheck(LanguageHelper.Instance.CurrentCulture, pid, Application.Current.MainWindow);

            }));
        }

        /// <summary>
        /// Runs the library's automatic register check, then sets the account, register and upgrade
        /// entries from the result and records the state for the uninstaller: 3 when registered, 2
        /// when not.
        /// </summary>
        private void CheckRegisterCodeState()
        {
            RegisterHelper.AutoCheckRegisterState(LanguageHelper.Instance.CurrentCulture, "牛学长Windows系统工具箱", Application.Current.MainWindow);

            if (RegisterHelper.IsRegsitered())
            {
                // Attached properties live on the window, a DependencyObject, so they are set on
                // the UI thread through SyncRunOnUI. IsUpdateToProVisible is a plain notifying
                // property and is set directly.
                DispatcherHelper.SyncRunOnUI(() =>
                {
                    SetIsAccountVisible(Application.Current.MainWindow, Visibility.Visible);
                });
                DispatcherHelper.SyncRunOnUI(() =>
                {
                    SetIsRegisterVisible(Application.Current.MainWindow, Visibility.Collapsed);
                });
                IsUpdateToProVisible = Visibility.Collapsed;
            }
            else
            {
                DispatcherHelper.SyncRunOnUI(() =>
                {
                    SetIsAccountVisible(Application.Current.MainWindow, Visibility.Collapsed);
                });
                IsUpdateToProVisible = Visibility.Visible;
            }

            // Registration is queried again here, so a state change during the visibility updates
            // is still recorded correctly.
            UninstallerHelper.UpdateUserRegistryStatus(RegisterHelper.IsRegsitered() ? 3 : 2, "");
        }

        /// <summary>
        /// Configures the shared register library: hides the language entry, attaches one handler
        /// for each CommonUrlAction callback and sets the styles and brushes the register dialogs
        /// use. It then initializes the questionnaire helpers.
        /// </summary>
        private void InitRegister()
        {
            DispatcherHelper.SyncRunOnUI(() =>
            {
                SetIsLanguageVisible(Application.Current.MainWindow, Visibility.Collapsed);
            });

            // UrlLink buy requests open the in-app buy window; any other buy type goes to JumpLink
            // for the BuyWithCode link. Both paths send the register-window buy report.
            CommonUrlAction.BuyProductAction += (e) =>
            {
                _logger.Info("Register action: [BuyProduct].");
                if (e == EnumBuyType.UrlLink)
                {
                    NewRegisterBuyHelper.ShowCNBuy(TSCommon.UpdaterHelper.Instance().GetLinkAddress(ProductLinkType.BuyWithCode, "ValnotroBuy"), Application.Current.MainWindow);
                }
                else
                {
                    TSCommon.UpdaterHelper.Instance().JumpLink(ProductLinkType.BuyWithCode, string.Empty);
                }
                GA.SendGAReport(GACategory.RegisterWindow, GAction.BuyButton, string.Empty);
            };
            CommonUrlAction.CustomerCenterAction += () =>
            {
                _logger.Info("Register action: [CustomerCenter].");
                TSCommon.UpdaterHelper.Instance().JumpLink(ProductLinkType.CustomerCenter, string.Empty);
            };
            CommonUrlAction.SupportAction += () =>
            {
                _logger.Info("Register action: [Support].");
                TSCommon.UpdaterHelper.Instance().JumpLink(ProductLinkType.Support, string.Empty);
            };
            CommonUrlAction.OrderFAQAction += () =>
            {
                _logger.Info("Register action: [OrderFAQ].");
                TSCommon.UpdaterHelper.Instance().JumpLink(ProductLinkType.ProblemTroubleshooting, string.Empty);
            };
            CommonUrlAction.RegisterQueryAction += () =>
            {
                _logger.Info("Register action: [RegisterQuery].");
                TSCommon.UpdaterHelper.Instance().JumpLink(ProductLinkType.RegisterQuery, string.Empty);
            };
            CommonUrlAction.ThanksRegisterAction += () =>
            {
                GA.SendGAReport(GACategory.GA_WindowsBootGenius_thank_congrats, GAction.GA_thank_congrats_show, "");
                _logger.Info("Register action: [ThanksRegister].");
                TSCommon.UpdaterHelper.Instance().JumpLink(ProductLinkType.ThanksRegister, string.Empty);
                // After a successful registration, the uninstaller record is refreshed from the
                // live registration state.
                UninstallerHelper.UpdateUserRegistryStatus(RegisterHelper.IsRegsitered() ? 3 : 2, "");
            };
            CommonUrlAction.UnRegisterSuccessAction += () =>
            {
                _logger.Info("Register action: [UnRegisterSuccess].");
                DispatcherHelper.SyncRunOnUI(() =>
                {
                    // After unregistering, the register entry is shown again. The account entry
                    // and upgrade flag are left to OnRegisterStateChanged.
                    SetIsRegisterVisible(Application.Current.MainWindow, Visibility.Visible);
                });

                UninstallerHelper.UpdateUserRegistryStatus(RegisterHelper.IsRegsitered() ? 3 : 2, "");
            };
            CommonUrlAction.CompressLog += () =>
            {
                _logger.Info("Register action: [CompressLog].");
                // Returns the folder the library compresses for log upload. This path is built
                // from the entry assembly location, not from the application base directory used
                // by OnLookForLogs.
                return Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Logs");
            };
            CommonUrlAction.OpenBrowserAction += (url) =>
            {
                _logger.Info("Register action: [OpenBrowser].");
                try
                {
                    // Opens the URL through the shell. Failures such as a missing default browser
                    // are logged, not thrown back into the register library.
                    Process.Start(url);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "MainWindowAttachBehavior.OpenBrowserAction");
                }
            };
            CommonUrlAction.RegisterStateChangedAction += OnRegisterStateChanged;
            // FindResource throws if a key is missing from the application resources, which would
            // stop InitRegister before the questionnaire setup below.
            ResourceDictionaryHelper.SetBuyButtonStyle((Style)Application.Current.FindResource("CommonRegister.BuyButtonStyle2"));
            ResourceDictionaryHelper.SetRegisterButtonStyle((Style)Application.Current.FindResource("CommonRegister.RegisterButtonStyle2"));
            ResourceDictionaryHelper.SetFocusBorderBrush((Brush)Application.Current.FindResource("TextBoxBorderBrush"));
            ResourceDictionaryHelper.SetCheckBoxAndAddImageColor((Brush)Application.Current.FindResource("FeedBackCheckBox"));
            ResourceDictionaryHelper.SetLinkBrush((Brush)Application.Current.FindResource("FeedBackLinkBrush"));
            ResourceDictionaryHelper.SetRegisterButtonStyle((Style)Application.Current.FindResource("CommonRegister.BulletFrameOkButtonStyle"));
            ResourceDictionaryHelper.SetBorderButtonStyle((Style)Application.Current.FindResource("CommonRegister.ViewAccountButtonStyle"));
            ResourceDictionaryHelper.SetIsShowDeviceLimit(false);
            ResourceDictionaryHelper.SetSuccessImagePath("../../RegisterSucess.png");

            // Questionnaire setup failures are ignored, so the main window still works without it.
            // Its feedback hook reuses OnFeedbackCommand, so both paths open the same feedback
            // window.
            try
            {
                QuestionnaireResourceHelper.InitLogger(new QuestionnaireLog(),false);
                QuestionnaireResourceHelper.InitLanguageResource(LanguageHelper.Instance.CurrentCulture);
                QuestionnaireCustomizeHelper.SetFontFamily(Application.Current.MainWindow.FontFamily);
                QuestionnaireResourceHelper.FeedBackFunc += (() =>
                {
                    OnFeedbackCommand(null);
                });
            }
            catch (Exception)
            {
            }
        }

        private static void CommonUrlAction_RegisterSuccessNaviWebUrlAction()
        {
            TSCommon.UpdaterHelper.Instance().JumpLink(ProductLinkType.RegisterSuccessNaviWeb, string.Empty);
        }

        private static void CommonUrlAction_RegisterQueryAction()
        {
            TSCommon.UpdaterHelper.Instance().JumpLink(ProductLinkType.RegisterQuery, string.Empty);
        }

        /// <summary>
        /// Raised by the register library whenever the registration state changes. Every result
        /// other than Unregistered is treated as registered: the register entry is hidden, the
        /// account entry and upgrade prompt change to match, and the uninstaller record is set to 3
        /// or 2.
        /// </summary>
        private void OnRegisterStateChanged(RegisterResult result, RegisterInfoModel infoModel)
        {
            _logger.Info("Register action: [RegisterStateChanged].");
            NLog.LogManager.GetCurrentClassLogger().Info(string.Format("RegisterResult:{0}", result));
            // As in CheckRegisterCodeState: registered shows the account entry and hides register and upgrade.
            IsUpdateToProVisible = result == RegisterResult.Unregistered ? Visibility.Visible : Visibility.Collapsed;
            Visibility registerVisibility = result == RegisterResult.Unregistered ? Visibility.Visible : Visibility.Collapsed;
            Visibility accountVisibility = result == RegisterResult.Unregistered ? Visibility.Collapsed : Visibility.Visible;
            // Writes to the window stored by OnIsAdditionalLoadInitializationCallback. That
            // callback must have run, through the attached property being set to true on the
            // window, for these calls to have a target.
            DispatcherHelper.SyncRunOnUI(() =>
            {
                SetIsRegisterVisible(mainWindow, registerVisibility);
            }
            );
            DispatcherHelper.SyncRunOnUI(() =>
            {
                SetIsAccountVisible(mainWindow, accountVisibility);
            }
            );
            //Renew-Buy: Set PID and email.
            RenewBuy.Instance.Pid = TSCommon.UpdaterHelper.Instance().GetPID();
            RenewBuy.Instance.Email = DllWrapper.Weblog.WeblogHelper.Instance().GetRegEmail();
            _logger.Info($"RenewBuy Pid is {RenewBuy.Instance.Pid}, Email is {RenewBuy.Instance.Email}");
            UninstallerHelper.UpdateUserRegistryStatus(result == RegisterResult.Unregistered ? 2 : 3, "");
        }


        /// <summary>
        /// Set only by OnIsAdditionalLoadInitializationCallback and read by OnRegisterStateChanged.
        /// </summary>
        private static MainWindow mainWindow = null;

        /// <summary>
        /// Static maximize that does not set the button flags itself. They are updated only if
        /// Win_StateChanged runs with a resize adorner present.
        /// </summary>
        public static void WindowMax()
        {
            SystemCommands.MaximizeWindow(Application.Current.MainWindow);
        }
    }
}
