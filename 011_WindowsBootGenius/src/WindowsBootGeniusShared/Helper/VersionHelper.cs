using System;

namespace WindowsBootGeniusShared.Helper
{
    public class VersionHelper
    {
        /// <summary>"Win7", "Win8", "Win10" (Windows 10 and 11) or "Other".</summary>
        public string GetOsSimpleName()
        {
            Version v = Environment.OSVersion.Version;
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return "Other";
            if (v.Major >= 10)
                return "Win10";
            // 6.2 and 6.3 both give "Win8"; 6.0 gives "Other".
            if (v.Major == 6 && v.Minor >= 2)
                return "Win8";
            if (v.Major == 6 && v.Minor == 1)
                return "Win7";
            return "Other";
        }
    }
}
