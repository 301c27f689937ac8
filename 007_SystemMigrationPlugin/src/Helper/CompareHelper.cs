/*
 * Decides whether two objects of the same type match by walking the public properties of the given
 * type. Value types and strings are compared with Equals, any other property type is compared by
 * recursing into it with its declared type, and a fixed set of property names is skipped at every
 * level. A mismatch or a single null is logged through CommInterfaceHelper.logBase before false is
 * returned.
 */
using System;

namespace SystemMigrationPlugin.Helper
{
    using System.Reflection;

    public static class CompareHelper
    {
        public static bool CompareProperties<T>(T obj1, T obj2, Type type)
        {
            if (obj1 == null && obj2 == null)
            {
                return true;
            }

            if (obj1 == null || obj2 == null)
            {
                CommInterfaceHelper.logBase.Info("Compare is False, one of obj is Null");
                return false;
            }

            var properties = type.GetProperties();
            foreach (var property in properties)
            {
                // The names cover properties of both SingleDiskInfo and SinglePartitionInfo; since
                // PartitionInfoCollection is skipped, comparing two disks never descends into
                // their partitions. Example: two disks differing only in IsChecked compare equal,
                // while a different DiskName logs "Name:DiskName" and returns false.
                if (property.Name == "IsSourceDisk" || property.Name == "IsTargetDisk" || property.Name == "IsChecked" ||
                    property.Name == "IsChecked" || property.Name == "TotalCapacityWidth" || property.Name == "UsedCapacityWidth" ||
                    property.Name == "PartitionInfoCollection" || property.Name == "UsedCapacity" || property.Name == "DiskCapacity")
                {
                    continue;
                }
                if (IsCanCompare(property.PropertyType))
                {
                    if (!Equals(property.GetValue(obj1), property.GetValue(obj2)))
                    {
                        CommInterfaceHelper.logBase.Info("Compare is False, Name:" + property.Name);
                        return false;
                    }
                }
                else if (!CompareProperties(property.GetValue(obj1), property.GetValue(obj2), property.PropertyType))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsCanCompare(Type t)
        {
            if (t.IsValueType)
            {
                return true;
            }

            if (t.FullName == typeof(string).FullName)
            {
                return true;
            }

            CommInterfaceHelper.logBase.Info("Compare is False, Name:" + t.Name);
            return false;
        }
    }
}
