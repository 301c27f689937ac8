using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SystemMigrationPlugin.Helper;
using TS.MvvmLight.Ioc;

namespace SystemMigrationPlugin.Dialogs
{
    /// <summary>
    /// Reads the disks again while it is open, keeps a complete list in MigrateBaseHelper.DiskInfos, then closes.
    /// </summary>
    public partial class RefreshLoadDialog
    {
        public RefreshLoadDialog()
        {
            InitializeComponent();
        }

        private async void Dialog_Loaded(object sender, RoutedEventArgs e)
        {
            MigrateBaseHelper migrateBase = SimpleIoc.Default.GetInstance<MigrateBaseHelper>();
            var diskInfos = await Task.Run(() => migrateBase.GetDiskInformation());
            if (diskInfos != null && diskInfos.Any())
            {
                migrateBase.DiskInfos = diskInfos;
            }
            Close();
        }
    }
}
