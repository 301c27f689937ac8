// Stand-in for the native disk-migration engine behind MigrationBaseLibrary.SystemMigrationInterface: the disk layout
// is read from the JSON file that the appSettings key "DiskLayoutFile" names (a path from the program's folder; none
// set: no disks); a migration walks the engine's steps and counts the source's used bytes as copied. Nothing is
// written to any disk.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;

namespace MigrationBaseLibrary
{
    public class SystemMigrationInterface
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };

        private static readonly MigratingStep[] Steps =
        {
            MigratingStep.PrepareDistribution, MigratingStep.ClearTargetDisk, MigratingStep.InitPartition,
            MigratingStep.InitOsParition, MigratingStep.CreateHelperSSD, MigratingStep.CopyData, MigratingStep.DeleteHelperSSD,
            MigratingStep.ClearSourceSysInfo, MigratingStep.InstallBootLoader, MigratingStep.Finish,
        };

        private readonly object _sync = new object();
        private ulong _current;
        private ulong _total;
        private MigratingStep _step = MigratingStep.UNKNOWN;
        private volatile bool _stop;

        public bool GetDiskInfomation(ref List<DiskInformation> disks)
        {
            string file = ConfigurationManager.AppSettings["DiskLayoutFile"];
            disks = string.IsNullOrEmpty(file)
                ? new List<DiskInformation>()
                : JsonSerializer.Deserialize<List<DiskInformation>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file)), Options);
            return true;
        }

        /// <summary>Runs the whole migration and returns 0 with NOMAL, or 1 with the reason it ended.</summary>
        public int StartMigrate(string sourceId, string targetId, bool is64SystemBits, ref MigrationStartInfo info, bool isWindows7, bool isSataOrNvme)
        {
            _stop = false;
            List<DiskInformation> disks = null;
            GetDiskInfomation(ref disks);
            DiskInformation source = disks.Find(d => d.disk_Id == sourceId);
            DiskInformation target = disks.Find(d => d.disk_Id == targetId);
            if (source == null || target == null)
            {
                info = MigrationStartInfo.NOFIND_DESTDISK;
                return 1;
            }
            if (sourceId == targetId)
            {
                info = MigrationStartInfo.SourceDiskIsSame;
                return 1;
            }
            // The ESP, the MSR and the system partition are copied: their used bytes are the work.
            ulong used = source.volume_vector
                .Where(v => v.volume_type == PartitionType.ESP || v.volume_type == PartitionType.MSR || v.is_system_volume)
                .Aggregate(0UL, (sum, v) => sum + (v.total_size - v.free_size));
            if (target.total_size < used)
            {
                info = MigrationStartInfo.TargetDiskSizeLack;
                return 1;
            }
            lock (_sync)
            {
                _total = used;
                _current = 0;
            }
            foreach (MigratingStep step in Steps)
            {
                lock (_sync) _step = step;
                for (int part = 1; part <= (step == MigratingStep.CopyData ? 100 : 5) && !_stop; part++)
                {
                    Thread.Sleep(100);
                    if (step == MigratingStep.CopyData)
                        lock (_sync) _current = used / 100 * (ulong)part + (part == 100 ? used % 100 : 0);
                }
                if (_stop)
                {
                    info = MigrationStartInfo.USER_STOP;
                    return 1;
                }
            }
            info = MigrationStartInfo.NOMAL;
            return 0;
        }

        /// <summary>The bytes copied, still to copy and in all, and the step running; false before a migration has begun.</summary>
        public bool GetMigrateProgressInfomation(ref ulong current, ref ulong remaining, ref ulong total, ref MigratingStep step)
        {
            lock (_sync)
            {
                current = _current;
                remaining = _total - _current;
                total = _total;
                step = _step;
                return _step != MigratingStep.UNKNOWN;
            }
        }

        public void Interface_StopMigrate()
        {
            _stop = true;
        }
    }
}
