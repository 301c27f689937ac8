/*
 * Backs the page shown after a successful migration. It mirrors the UI language as a flow
 * direction and logs when the host window starts closing. It offers commands to open a video help
 * link or move on to the target disk check page. Leaving through GotoPage detaches both event
 * handlers before navigating.
 */
using AppService.Component;
using PluginInterface.Enum;
using SystemMigrationPlugin.Enums;
using SystemMigrationPlugin.Helper;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.Views;

namespace SystemMigrationPlugin.ViewModels
{
    public class MigratedSuccessVM : ViewModelBase
    {
        private FlowDirection _flowDirection;

        /// <summary>
        /// Resolved from the container on every access rather than cached, so it always uses
        /// whatever navigation service is registered at that moment.
        /// </summary>
        private NavigationService<PageToken> Navigate => SimpleIoc.Default.GetInstance<NavigationService<PageToken>>();

        public FlowDirection FlowDirection
        {
            get => _flowDirection;
            set
            {
                // Skips the notification when the value is unchanged, so repeated language events
                // with the same direction do not refresh bindings.
                if (_flowDirection != value)
                {
                    _flowDirection = value;
                    RaisePropertyChanged(nameof(FlowDirection));
                }
            }
        }

        MigrateBaseHelper migrateBaseHelper = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();

        public string Site
        {
            get { return _site; }
            set
            {
                _site = value;
                RaisePropertyChanged(nameof(Site));
            }
        }
        /// <summary>
        /// Lower-cased once when the instance is created, so a later change to the configured site
        /// is not reflected unless Site is set.
        /// </summary>
        private string _site = Components.AppConfig.Site.ToLower();


        public RelayCommand FinishCommand
        {
            get
            {
                // A new command is built on each read of the property, and each one calls
                // GotoPage.
                return new RelayCommand(GotoPage);
            }
        }

        public RelayCommand VideoCommand
        {
            get
            {
                return new RelayCommand(() => { CommInterfaceHelper.cbs.JumpLink(ProductLinkType.ProductDoc, "video");  });
            }
        }

        /// <summary>
        /// 构造
        /// </summary>
        public MigratedSuccessVM()
        {
            //关闭按钮ClosingEvent
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= MigratedSuccessVM_Closing;
            // Removing before adding keeps this instance's handler attached at most once; GotoPage
            // detaches it again.
            CommInterfaceHelper.native.GetCurrentWindow().Closing += MigratedSuccessVM_Closing;

            //语言切换
            Components.LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            Components.LanSer.LanguageChangedEvent += LanSer_LanguageChangedEvent;
            // Only the exact culture name ar-AE switches to right-to-left. Any other culture keeps
            // the field's default value, LeftToRight.
            if (Components.LanSer.CurrentInfo.Culture.Name == "ar-AE")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
        }


        private void MigratedSuccessVM_Closing(object sender, CancelEventArgs e)
        {

            CommInterfaceHelper.logBase.Info("MigratedSuccessPage Click CloseButton-----------");
        }

        private void LanSer_LanguageChangedEvent(object sender, LanguageChangedEventArgs e)
        {
            // Unlike the constructor, this branch also resets the direction to LeftToRight when
            // the language switches away from ar-AE.
            if (e.NewValue.Culture.Name == "ar-AE")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
            }
        }

        public void GotoPage()
        {
            // Handlers are detached before navigating so that, once the page is left, window
            // closing and language changes no longer log or update this instance.
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= MigratedSuccessVM_Closing;
            Components.LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            CommInterfaceHelper.logBase.Info("MigratedSuccessPage GoTo TargetDiskCheckPage");
            Navigate.NavigateTo(PageToken.TargetDiskCheck);
        }
    }
}
