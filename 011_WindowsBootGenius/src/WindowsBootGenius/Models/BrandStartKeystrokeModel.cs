/*
 * Plain data for a per-language table. Each entry lists computer types, and each type lists brands
 * with an index, a start keystroke text and a flag for changing color.
 */
using System;
using System.Collections.Generic;

namespace WindowsBootGenius.Models
{
    internal class BrandStartKeystrokeModel
    {
        public string Languages { get; set; }

        public List<ComputerData> ComputerDatas { get; set; }
    }

    public class ComputerData
    {
        public string ComputerType { get; set; }

        public List<ComputerBrandData> ComputerBrandDatas { get; set; }
    }

    public class ComputerBrandData
    {
        public int Index { get; set; }

        public string Brand { get; set; }

        public string StartKeystroke { get; set; }

        public bool IsNeedChangeColor { get; set; }

    }
}
