/*
 * Declares two enums whose members all number themselves by increment from 0: MigratingStep names
 * stages of a disk migration and MigrationStartInfo names outcome and error codes, so inserting a
 * member renumbers every later one.
 */
using System.Runtime.CompilerServices;

namespace MigrationBaseLibrary
{
    #region define enum

    public enum MigratingStep
    {
        UNKNOWN = 0x00,
        /// <summary>
        /// GET_SOURCE_DISK is 1, and each later step is one more than the one above it.
        /// </summary>
        GET_SOURCE_DISK,
        SEPARATE_PART,
        SET_TARGET_DISK,
        DELETE_REG,
        COPY_PART_EFI,
        COPY_PART_MSR,
        COPY_PART_OS,
        SET_ONLINE_DISK,
        REPAIR_BCD,
        SET_GUID,
        PrepareDistribution,
        ClearTargetDisk,
        InitPartition,
        InitOsParition,
        CreateHelperSSD,
        CopyData,
        DeleteHelperSSD,
        ClearSourceSysInfo,
        InstallBootLoader,
        Finish,
    }

    public enum MigrationStartInfo
    {
        /// <summary>
        /// NOMAL is 0, which is also the default value of an unset MigrationStartInfo.
        /// </summary>
        NOMAL = 0,
        OS_64,
        NOFIND_DESTDISK,
        CLEAR_DESTDISK_ERR,
        SRCDISK_TYPE_NOGPT,
        GET_SRCDISK_INFO,
        SET_DESTDISK_INFO,
        SET_ESP_MSR_GUID,
        DISKCOPY_ERR,
        DISK_ONLINE_FAIL,
        ASSIGN_LETTER_ERR,
        BCD_REPAIR_ERR,
        USER_STOP,
        SourceDiskIsSame,
        TargetDiskInCorrect,
        CopySizeExceed,
        TargetDiskSizeLack,
        TargetDiskNotInit,
        DiskPartitionError,
        InstallRowStartCodeFailed,
        InstallBootLoaderFailed,
    }
    #endregion
}
