/*
 * Shows why a migration failed and lets the user go back to try again. It turns the start result
 * stored on the shared MigrateBaseHelper into a localized reason. Both the reason and the text
 * direction are redone whenever the language changes. The retry command refreshes the disk list
 * and returns to the exception info page when both chosen disks are still found, or to the target
 * disk check page otherwise. Closing the window here only logs; it neither prompts nor cancels.
 */
namespace SystemMigrationPlugin.ViewModels
{
    #region Usings

    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using AppService;
    using AppService.Component;
    using AppService.Core;
    using MigrationBaseLibrary;
    using SharedResouce;
    using SystemMigrationPlugin.Dialogs;
    using SystemMigrationPlugin.Enums;
    using SystemMigrationPlugin.Helper;
    using SystemMigrationPlugin.Models;
    using TS.MvvmLight;
    using TS.MvvmLight.Command;
    using TS.MvvmLight.Ioc;
    using TS.MvvmLight.Views;

    #endregion

    public class MigratedFailedVM : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// The same container instance the migrating page used, so Result, SourceID and TargetID
        /// are the values it left.
        /// </summary>
        private MigrateBaseHelper _migrateBaseHelper = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();
        private string _site = Components.AppConfig.Site.ToLower();
        private FlowDirection _flowDirection;
        private string _failResult;
        /// <summary>
        /// Resolved from the container on every access rather than held in a field.
        /// </summary>
        private NavigationService<PageToken> _navigate { get { return SimpleIoc.Default.GetInstance<NavigationService<PageToken>>(); } }

        #endregion

        #region Properties

        /// <summary>
        /// Stays LeftToRight, the enum default, unless the culture is ar-AE.
        /// </summary>
        public FlowDirection FlowDirection
        {
            get
            {
                return _flowDirection;
            }

            set
            {
                if (_flowDirection != value)
                {
                    _flowDirection = value;
                    RaisePropertyChanged("FlowDirection");
                }
            }
        }

        public string Site
        {
            get
            {
                return _site;
            }

            set
            {
                if (_site != value)
                {
                    _site = value;
                    RaisePropertyChanged("Site");
                }
            }
        }

        /// <summary>
        /// Gets or sets the fail result.
        /// </summary>
        public string FailResult
        {
            get
            {
                return _failResult;
            }

            set
            {
                if (_failResult != value)
                {
                    _failResult = value;
                    RaisePropertyChanged("FailResult");
                }
            }
        }

        /// <summary>
        /// Gets the retry command.
        /// </summary>
        public RelayCommand RetryCommand
        {
            get
            {
                // Each read builds a new command bound to GotoPage.
                return new RelayCommand(GotoPage);
            }
        }

        #endregion

        #region Constructor 

        /// <summary>
        /// Initializes a new instance of the <see cref="MigratedFailedVM"/> class.
        /// </summary>
        public MigratedFailedVM()
        {

            // Removing the handler before adding it keeps a single subscription for this instance.
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= MigratedFailedVM_Closing;
            CommInterfaceHelper.native.GetCurrentWindow().Closing += MigratedFailedVM_Closing;
            Components.LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            Components.LanSer.LanguageChangedEvent += LanSer_LanguageChangedEvent;
            if (Components.LanSer.CurrentInfo.Culture.Name == "ar-AE")
            {
                FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            // The reason is set once here from the Result the migrating page stored before
            // navigating.
            this.SetContentText();
        }

        /// <summary>
        /// Only logs; because e.Cancel is not set, the window closes.
        /// </summary>
        private void MigratedFailedVM_Closing(object sender, CancelEventArgs e)
        {
            CommInterfaceHelper.logBase.Info("MigratedFailedPage Click CloseButton-----------", null);
        }

        private void LanSer_LanguageChangedEvent(object sender, LanguageChangedEventArgs e)
        {
            if (e.NewValue.Culture.Name == "ar-AE")
            {
                FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
            // The reason string is fetched again so that it shows in the new language.
            this.SetContentText();
        }

        /// <summary>
        /// Sets the content text.
        /// </summary>
        public void SetContentText()
        {
            // Each known failure code maps to its own string. NOMAL and any unlisted value fall to
            // FailResult_12, which covers a nonzero return that left startInfo at NOMAL.
            switch (this._migrateBaseHelper.Result)
            {
                case MigrationStartInfo.SourceDiskIsSame:
                    this.FailResult = Components.LanSer.GetString("FailResult_1");
                    break;
                case MigrationStartInfo.TargetDiskInCorrect:
                    this.FailResult = Components.LanSer.GetString("FailResult_2");
                    break;
                case MigrationStartInfo.CopySizeExceed:
                    this.FailResult = Components.LanSer.GetString("FailResult_3");
                    break;
                case MigrationStartInfo.TargetDiskSizeLack:
                    this.FailResult = Components.LanSer.GetString("FailResult_4");
                    break;
                case MigrationStartInfo.TargetDiskNotInit:
                    this.FailResult = Components.LanSer.GetString("FailResult_5");
                    break;
                case MigrationStartInfo.CLEAR_DESTDISK_ERR:
                    this.FailResult = Components.LanSer.GetString("FailResult_6");
                    break;
                case MigrationStartInfo.DiskPartitionError:
                    this.FailResult = Components.LanSer.GetString("FailResult_7");
                    break;
                case MigrationStartInfo.InstallRowStartCodeFailed:
                    this.FailResult = Components.LanSer.GetString("FailResult_8");
                    break;
                case MigrationStartInfo.InstallBootLoaderFailed:
                    this.FailResult = Components.LanSer.GetString("FailResult_9");
                    break;
                case MigrationStartInfo.DISKCOPY_ERR:
                    this.FailResult = Components.LanSer.GetString("FailResult_10");
                    break;
                case MigrationStartInfo.USER_STOP:
                    this.FailResult = Components.LanSer.GetString("FailResult_11");
                    break;
                default:
                    this.FailResult = Components.LanSer.GetString("FailResult_12");
                    break;
            }
        }

        /// <summary>
        /// Gotoes the page.
        /// </summary>
        public void GotoPage()
        {
            // A null or empty read does not replace DiskInfos, so the helper keeps its previous
            // list.
            System.Collections.ObjectModel.ObservableCollection<SingleDiskInfo> disks = _migrateBaseHelper.GetDiskInformation();
            if (disks != null && disks.Any())
            {
                _migrateBaseHelper.DiskInfos = disks;
            }

            // The lookup uses the fresh list, not DiskInfos. If that list is null or empty, both
            // disks are null and the user goes to TargetDiskCheck.
            SingleDiskInfo sourceDiskInfo = disks?.FirstOrDefault(s => s.DiskId == this._migrateBaseHelper.SourceID);
            SingleDiskInfo targetDiskInfo = disks?.FirstOrDefault(s => s.DiskId == this._migrateBaseHelper.TargetID);
            // Both handlers are removed before either navigation, so this page's handlers no
            // longer run after it is left.
            CommInterfaceHelper.native.GetCurrentWindow().Closing -= MigratedFailedVM_Closing;
            Components.LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            // Both the source and the target must still be present to return to AutoExceptInfo.
            if (sourceDiskInfo != null && targetDiskInfo != null)
            {
                CommInterfaceHelper.logBase.Info("MigratedFailedPage GoTo AutoExceptInfoPage", null);
                this._navigate.NavigateTo(PageToken.AutoExceptInfo);
            }
            else
            {
                // Source or target disk not found
                CommInterfaceHelper.logBase.Info("MigratedFailedPage GoTo TargetDiskCheckPage", null);
                this._navigate.NavigateTo(PageToken.TargetDiskCheck);
            }
        }
        #endregion
    }
}
