using System;

namespace WindowsBootGeniusShared.Helper
{
    public enum SizeUnit
    {
        Auto,
        B,
        KB,
        MB,
        GB,
        TB,
    }

    /// <summary>
    /// Sizes as text, e.g. 16,000,000,000 bytes is "14.9 GB" in binary steps and "16.0 GB" in decimal ones.
    /// </summary>
    public static class SizeStringHelper
    {
        private static readonly string[] _units = { "B", "KB", "MB", "GB", "TB" };

        public static string GetByteSizeString(long size)
        {
            return GetByteSizeString(size, true, 2, SizeUnit.Auto, true);
        }

        /// <param name="size">bytes</param>
        /// <param name="withUnit">append the unit name</param>
        /// <param name="decimals">digits after the point</param>
        /// <param name="unit">the unit, or Auto for the largest that keeps the value at 1 or more</param>
        /// <param name="isBinary">steps of 1024, else of 1000</param>
        public static string GetByteSizeString(long size, bool withUnit, int decimals, SizeUnit unit, bool isBinary)
        {
            double step = isBinary ? 1024 : 1000;
            int index = unit == SizeUnit.Auto ? 0 : (int)unit - 1;
            double value = size;
            if (unit == SizeUnit.Auto)
            {
                while (value >= step && index < _units.Length - 1)
                {
                    value /= step;
                    index++;
                }
            }
            else
            {
                value = size / Math.Pow(step, index);
            }
            string text = value.ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture);
            return withUnit ? text + " " + _units[index] : text;
        }
    }
}
