using System;
using System.Windows;
using PluginInterface.CBS;
using PluginInterface.Native;
using PluginInterface.Register;
using SystemMigrationPlugin.Helper;
using SystemMigrationPlugin.Views;
using TS.Base;
using TS.MvvmLight.Ioc;

namespace SystemMigrationPlugin
{
    /// <summary>
    /// What the host calls to start the plug-in: it takes the host's services and gives back the shell to show in
    /// the host window's ContentFrame. The host passes its device-change messages to CommInterfaceHelper.DeviceChange().
    /// </summary>
    public static class PluginEntry
    {
        public static FrameworkElement Start(IRegister register, ICbs cbs, ILogBase logBase, ILanguageBase languageBase, IGABase gABase, INative native)
        {
            CommInterfaceHelper.InitCommonInterface(register, cbs, logBase, languageBase, gABase, native);
            NavigateHelper.InitNavigation();
            SimpleIoc.Default.Register<MigrateBaseHelper>();
            // The plug-in's texts, which the host's language service looks up in the application's resources.
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri("/SystemMigrationPlugin;component/Language/en-US.xaml", UriKind.Relative)
            });
            return new PluginMainWindow();
        }
    }
}
