using System.Globalization;

namespace WindowsBootGeniusShared.Common.Languages
{
    /// <summary>One language the program offers: its file name (e.g. "en") and its culture.</summary>
    public class LanguageItemInfo
    {
        public string Name { get; set; }
        public CultureInfo Culture { get; set; }
    }
}
