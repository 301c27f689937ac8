namespace SystemMigrationPlugin.Enums
{
    /// <summary>The plug-in's pages, each mapped to its view in NavigateHelper.</summary>
    public enum PageToken
    {
        Home,
        TargetDiskCheck,
        AutoExceptInfo,
        DiskMigrating,
        MigratedSuccess,
        MigratedFailed,
    }
}
