namespace SystemMigrationPlugin.Enums
{
    /// <summary>Bus a disk is attached by, shown with the disk.</summary>
    public enum InterfaceType
    {
        UNKNOWN,
        SCSI,
        ATAPI,
        ATA,
        T1394,
        SSA,
        FIBRE,
        USB,
        RAID,
        ISCSI,
        SAS,
        SATA,
        SD,
        MMC,
        VIRTUAL,
        FILEBACKEDVIRTUAL,
        SPACES,
        NVME,
        SCM,
        UFS,
        MAX,
        MAXRESERVED,
    }
}
