namespace SystemMigrationPlugin.Enums
{
    /// <summary>Partition style of a disk.</summary>
    public enum DiskType
    {
        GPT,
        MBR,
        RAW,
    }
}
