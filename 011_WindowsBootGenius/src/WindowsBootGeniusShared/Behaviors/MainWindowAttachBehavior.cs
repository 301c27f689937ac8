/*
 * Attached behavior for the application's main window. Setting IsBindingToSystemCommands to true
 * on a Window stores it in a static field and fills its Languages property. It also binds the
 * caption-button system commands and the static menu commands to handlers in this class. Setting
 * it to false clears the window's command bindings. Later calls use the stored window:
 * SetMaximizeVisible and OnSupport read and change it. The menu handlers log each click and then
 * open links, switch language or open the log folder. The static constructor sets a shared success
 * image path before any of this runs, except in design mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using CommonRegister.Helpers;
using NLog;
using TS.MvvmLight;
using TSCommon;
using LanleZo;
using LanleZo.Helpers;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Languages;

namespace WindowsBootGeniusShared.Behaviors
{
    public class MainWindowAttachBehavior : DependencyObject
    {
        /// <summary>
        /// Its change callback does the work of wiring the window. The callback only fires when the
        /// value actually changes, so setting true twice binds the commands once.
        /// </summary>
        public static readonly DependencyProperty IsBindingToSystemCommandsProperty =
            DependencyProperty.RegisterAttached("IsBindingToSystemCommands", typeof(bool), typeof(MainWindowAttachBehavior), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnIsBindingToSystemCommandsCallback));

        /// <summary>
        /// Defaults to Visible; this class never sets it, so it is left for XAML bindings.
        /// </summary>
        public static readonly DependencyProperty IsRegisterVisibleProperty =
            DependencyProperty.RegisterAttached("IsRegisterVisible", typeof(Visibility), typeof(MainWindowAttachBehavior), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Filled from MultiLanguage.Instance.Languages when command binding is switched on.
        /// </summary>
        public static readonly DependencyProperty LanguagesProperty =
            DependencyProperty.RegisterAttached("Languages", typeof(IEnumerable), typeof(MainWindowAttachBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to Collapsed and is changed through SetMaximizeVisible.
        /// </summary>
        public static readonly DependencyProperty IsMaximizeVisibleProperty =
            DependencyProperty.RegisterAttached("IsMaximizeVisible", typeof(Visibility), typeof(MainWindowAttachBehavior), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Read by OnSupport on the stored window to choose between the NxzTech and Tech links.
        /// </summary>
        public static readonly DependencyProperty IsNXZProperty =
            DependencyProperty.RegisterAttached("IsNXZ", typeof(bool), typeof(MainWindowAttachBehavior), new PropertyMetadata(false));

        /// <summary>
        /// Holds the last Window whose IsBindingToSystemCommands changed. SetMaximizeVisible and
        /// OnSupport return early while it is null.
        /// </summary>
        private static Window _mainWindow = null;

        private static readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        #region Command
        /// <summary>
        /// Static routed commands that XAML elements in the window can invoke. They route up to the
        /// window, where the callback binds each one to its handler below.
        /// </summary>
        public static RoutedUICommand BuyCommand { get; private set; } = new RoutedUICommand();

        public static RoutedUICommand RegisterCommand { get; private set; } = new RoutedUICommand();

        public static RoutedUICommand UnRegisterCommand { get; private set; } = new RoutedUICommand();

        public static RoutedUICommand LanguageCommand { get; private set; } = new RoutedUICommand();

        public static RoutedUICommand HelpCommand { get; private set; } = new RoutedUICommand();

        public static RoutedUICommand SupportCommand { get; private set; } = new RoutedUICommand();

        public static RoutedUICommand HelpCenterCommand { get; private set; } = new RoutedUICommand();

        public static RoutedUICommand FeedbackCommand { get; private set; } = new RoutedUICommand();

        public static RoutedUICommand LookLogCommand { get; private set; } = new RoutedUICommand();

        public static RoutedUICommand CheckUpdateCommand { get; private set; } = new RoutedUICommand();

        public static RoutedUICommand AboutCommand { get; private set; } = new RoutedUICommand();
        #endregion

        #region property
        public static bool GetIsBindingToSystemCommands(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsBindingToSystemCommandsProperty);
        }

        public static void SetIsBindingToSystemCommands(DependencyObject obj, bool value)
        {
            obj.SetValue(IsBindingToSystemCommandsProperty, value);
        }

        public static Visibility GetIsRegisterVisible(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(IsRegisterVisibleProperty);
        }

        public static void SetIsRegisterVisible(DependencyObject obj, Visibility value)
        {
            obj.SetValue(IsRegisterVisibleProperty, value);
        }
        
        public static IEnumerable GetLanguages(DependencyObject obj)
        {
            return (IEnumerable)obj.GetValue(LanguagesProperty);
        }

        public static void SetLanguages(DependencyObject obj, IEnumerable value)
        {
            obj.SetValue(LanguagesProperty, value);
        }

        public static Visibility GetIsMaximizeVisible(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(IsMaximizeVisibleProperty);
        }

        public static void SetIsMaximizeVisible(DependencyObject obj, Visibility value)
        {
            obj.SetValue(IsMaximizeVisibleProperty, value);
        }

        public static bool GetIsNXZ(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsNXZProperty);
        }

        public static void SetIsNXZ(DependencyObject obj, bool value)
        {
            obj.SetValue(IsNXZProperty, value);
        }
        #endregion
        
        private static void OnIsBindingToSystemCommandsCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Skipped in the designer so the designer does not touch the language list or bind the
            // handlers.
            if (ViewModelBase.IsInDesignModeStatic)
                return;

            Console.WriteLine(obj.GetType().Name);
            var element = obj as Window;
            // Only a Window is wired; on any other element the property change has no effect.
            if (element == null)
                return;

            _mainWindow = element;
            // Languages are assigned before the bindings are added, so the language list is in
            // place when the menu commands become active.
            if ((bool)e.NewValue)
            {
                //初始化多语言
                SetLanguages(obj, MultiLanguage.Instance.Languages);
                
                // Bind the CommandBinding to execute a system command
                element.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow));
                element.CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, OnMaximizeWindow));
                element.CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinimizeWindow));
                element.CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, OnRestoreWindow));
                element.CommandBindings.Add(new CommandBinding(SystemCommands.ShowSystemMenuCommand, OnShowSystemMenu));
                
                element.CommandBindings.Add(new CommandBinding(BuyCommand, OnBuy));
                element.CommandBindings.Add(new CommandBinding(RegisterCommand, OnRegister));
                element.CommandBindings.Add(new CommandBinding(UnRegisterCommand, OnUnRegister));
                element.CommandBindings.Add(new CommandBinding(LanguageCommand, OnLanguage));
                element.CommandBindings.Add(new CommandBinding(HelpCommand, OnHelp));
                element.CommandBindings.Add(new CommandBinding(SupportCommand, OnSupport));
                element.CommandBindings.Add(new CommandBinding(HelpCenterCommand, OnHelpCenter));
                element.CommandBindings.Add(new CommandBinding(FeedbackCommand, OnFeedback));
                element.CommandBindings.Add(new CommandBinding(LookLogCommand, OnLookLog));
                element.CommandBindings.Add(new CommandBinding(CheckUpdateCommand, OnCheckUpdate));
                element.CommandBindings.Add(new CommandBinding(AboutCommand, OnAbout));
            }
            else
            {
                // Clear removes every binding in the window's collection, including any added by
                // other code, not just the ones added above.
                element.CommandBindings.Clear();
            }
        }

        /// <summary>
        /// Runs once, before the first use of any static member of this class, including the
        /// attached properties registered from XAML.
        /// </summary>
        static MainWindowAttachBehavior()
        {
            if (ViewModelBase.IsInDesignModeStatic)
                return;
            
            ResourceDictionaryHelper.SetSuccessImagePath("pack://application:,,,/Themes/Images/Tips/tip_ok.png");
        }

        /// <summary>
        /// Does nothing until a window has been registered through the attached property.
        /// </summary>
        public static void SetMaximizeVisible(bool isVisible)
        {
            if (_mainWindow == null)
                return;
            if (isVisible)
            {
                _mainWindow.ResizeMode = ResizeMode.CanResize;
                SetIsMaximizeVisible(_mainWindow, Visibility.Visible);
            }
            else
            {
                // CanMinimize removes the maximize option. The window is restored to Normal before
                // it is resized, so the new size applies to a normal window rather than a
                // maximized one. For example, with MinWidth 800 and MinHeight 600 it ends at
                // 800×600.
                _mainWindow.ResizeMode = ResizeMode.CanMinimize;
                _mainWindow.WindowState = WindowState.Normal;
                SetIsMaximizeVisible(_mainWindow, Visibility.Collapsed);
                _mainWindow.Width = _mainWindow.MinWidth;
                _mainWindow.Height = _mainWindow.MinHeight;
            }
        }

        private static void InitRegister()
        {

        }

        #region Task

        #region 系统右上角命令
        private static void OnCloseWindow(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [CloseWindow].");

            SystemCommands.CloseWindow(sender as Window);
        }

        private static void OnMaximizeWindow(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [MaximizeWindow].");

            SystemCommands.MaximizeWindow(sender as Window);
        }

        private static void OnMinimizeWindow(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [MinimizeWindow].");

            SystemCommands.MinimizeWindow(sender as Window);
        }

        private static void OnRestoreWindow(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [RestoreWindow].");

            SystemCommands.RestoreWindow(sender as Window);
        }

        private static void OnShowSystemMenu(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [ShowSystemMenu].");

            // ShowSystemMenu takes a screen point in device-independent units.
            var window = sender as Window;
            // The mouse position relative to the window goes through PointToScreen, which gives
            // device pixels, and then through TransformFromDevice. At 150% scaling, a device point
            // of (300, 150) becomes (200, 100). This needs the window to have a presentation
            // source, which it has once it is shown.
            SystemCommands.ShowSystemMenu(window, PresentationSource.FromVisual(window).CompositionTarget.TransformFromDevice.Transform(window.PointToScreen(Mouse.GetPosition(window))));
        }
        #endregion

        #region 菜单命令
        private static void OnBuy(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [Buy].");

            // The purchase link comes from Core with the RegBuyLink type and the "NxzBuy" key, and
            // it is shown against Application.Current.MainWindow rather than the stored window.
            NewRegisterBuyHelper.ShowCNBuy(Core.Instance().GetLinkAddress(ProductLinkType.RegBuyLink, "NxzBuy"), Application.Current.MainWindow, false);
        }

        private static void OnRegister(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [Register].");
        }

        private static void OnUnRegister(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [UnRegister].");
        }

        private static void OnLanguage(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter must be a LanguageItemInfo. Otherwise the cast yields null,
            // and reading Culture on the next line throws NullReferenceException.
            LanguageHelper.Instance.ChangeLanguage(e.Parameter as Common.Languages.LanguageItemInfo);
            QuestionnaireResourceHelper.InitLanguageResource((e.Parameter as Common.Languages.LanguageItemInfo).Culture);
            // The questionnaire font follows the main window's FontFamily as it is after the
            // language change.
            QuestionnaireCustomizeHelper.SetFontFamily(Application.Current.MainWindow.FontFamily);
        }

        private static void OnHelp(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [Help].");
            CommonHelper.JumpLink(ProductLinkType.OnlineHelp, string.Empty);
        }

        private static void OnSupport(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [Support].");

            // With no registered window there is no IsNXZ value to read, so no link is opened.
            if (_mainWindow == null)
                return;

            if (GetIsNXZ(_mainWindow))
                CommonHelper.JumpLink(ProductLinkType.NxzTech, string.Empty);
            else
                CommonHelper.JumpLink(ProductLinkType.Tech, string.Empty);
        }

        private static void OnHelpCenter(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [HelpCenter].");
            CommonHelper.JumpLink(ProductLinkType.TechWeb, string.Empty);
        }

        private static void OnFeedback(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [FeedBack].");
        }

        private static void OnLookLog(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _logger.Info("Click menu [LookLog].");

                // The Logs folder is taken to sit beside the entry assembly, and the path is
                // quoted so that spaces survive as one argument. For example, an entry assembly at
                // C:\App\Tool.exe opens explorer.exe "C:\App\Logs". A failed start is logged
                // rather than thrown.
                var process = Process.Start("explorer.exe", "\"" + Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Logs") + "\"");
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "MainWindowAttachBehavior.OnLookLog");
            }
        }

        private static void OnCheckUpdate(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [CheckUpdate].");
            _logger.Info("Check update with menu...");
        }

        private static void OnAbout(object sender, ExecutedRoutedEventArgs e)
        {
            _logger.Info("Click menu [About].");
        }
        
        #endregion

        #endregion
    }
}
