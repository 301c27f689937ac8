namespace SystemMigrationPlugin.Enums
{
    /// <summary>Kind of a partition: LOST is unallocated space.</summary>
    public enum PartitionType
    {
        UNKNOWN,
        EXIST,
        ESP,
        MSR,
        LOST,
    }
}
