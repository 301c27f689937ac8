// Stand-in for the outside SharedResouce assembly: the analytics categories and actions of the system migration.
namespace SharedResouce.GAEnum
{
    public enum GACategory
    {
        SystemMigrate,
        DiskInfo,
        UserData,
    }

    public enum GAction
    {
        DiskCheck,
        Launch,
        Migrate,
        Success,
        FailedLog,
        END,
        Stop,
        SelectDisk,
        RisWarning,
        BrandTarget,
        PartitionNumberTarget,
        PartitionSizeTarget,
        Confirm,
        ClickStart,
    }
}
