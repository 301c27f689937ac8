/*
 * Sets up page navigation for the plugin. InitNavigation registers a NavigationService keyed by
 * PageToken in SimpleIoc.Default, keeps it in the static navigate field and maps each of six
 * tokens to a XAML view in this assembly.
 */
using SystemMigrationPlugin.Enums;
using System;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.Views;
namespace SystemMigrationPlugin.Helper
{
    public static class NavigateHelper
    {
        public static SimpleIoc simpleIoc;
        /// <summary>
        /// Null until InitNavigation runs, so InitNavigation must be called before any page change.
        /// </summary>
        public static NavigationService<PageToken> navigate;
        public static void InitNavigation()
        {
            SimpleIoc.Default.Register<NavigationService<PageToken>>();
            navigate = SimpleIoc.Default.GetInstance<NavigationService<PageToken>>();
            // Relative pack-style URIs naming the Views folder of the SystemMigrationPlugin
            // assembly.
            navigate.Configure(PageToken.Home, new Uri("/SystemMigrationPlugin;Component/Views/PluginMainWindow.xaml", UriKind.RelativeOrAbsolute));
            navigate.Configure(PageToken.TargetDiskCheck, new Uri("/SystemMigrationPlugin;Component/Views/TargetDiskCheckView.xaml", UriKind.RelativeOrAbsolute));
            navigate.Configure(PageToken.AutoExceptInfo, new Uri("/SystemMigrationPlugin;Component/Views/AutoExceptInfoView.xaml", UriKind.RelativeOrAbsolute));
            navigate.Configure(PageToken.DiskMigrating, new Uri("/SystemMigrationPlugin;Component/Views/DiskMigratingView.xaml", UriKind.RelativeOrAbsolute));
            navigate.Configure(PageToken.MigratedSuccess, new Uri("/SystemMigrationPlugin;Component/Views/MigratedSuccessView.xaml", UriKind.RelativeOrAbsolute));
            navigate.Configure(PageToken.MigratedFailed, new Uri("/SystemMigrationPlugin;Component/Views/MigratedFailedView.xaml", UriKind.RelativeOrAbsolute));
        }
    }
}
