/*
 * Hosts the plugin's main window. Once its frame has loaded, the frame is handed to the shared
 * navigation service and the target disk check page is shown as the first page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AppService.Component;
using PluginInterface;
using SystemMigrationPlugin.Helper;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.Views;
using SystemMigrationPlugin.Enums;
using AppService;

namespace SystemMigrationPlugin.ViewModels
{
    public class PluginMainWindowVM : ViewModelBase
    {
        public NavigationService<PageToken> Navigate => SimpleIoc.Default.GetInstance<NavigationService<PageToken>>();

        public RelayCommand<object> FrameLoadedCommand
        {
            get
            {
                // The frame arrives as the command parameter; a parameter that is not a Frame
                // becomes null through the as cast and is still assigned.
                return new RelayCommand<object>((p) =>
                {
                    Frame frame = p as Frame;
                    try
                    {
                        // Must be set before NavigateTo so the service has a frame to show pages
                        // in. Any exception from either step is caught and discarded without
                        // logging.
                        Navigate.Frame = frame;

                        //获取目标系统盘
                        Navigate.NavigateTo(PageToken.TargetDiskCheck);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }
    }
}
