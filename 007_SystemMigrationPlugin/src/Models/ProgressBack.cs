/*
 * Holds the current, remaining and total byte counts of a progress report.
 */
using System;

namespace SystemMigrationPlugin.Models
{
   public class ProgressBack
    {
        public ulong Current_Bytes { get; set; }
        public ulong Remaining_Bytes { get; set; }
        public ulong Total_Bytes { get; set; }
    }
}
