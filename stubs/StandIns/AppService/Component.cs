// Stand-in for the outside AppService components of the host: its language service (texts are looked up in the
// application's resources, where a plug-in merges its language dictionary) and its config (appSettings "Site").
using System;
using System.Configuration;
using System.Globalization;
using System.Windows;

namespace AppService.Component
{
    public class LanguageInfo
    {
        public CultureInfo Culture { get; set; }
    }

    public class LanguageChangedEventArgs : EventArgs
    {
        public LanguageInfo NewValue { get; set; }
    }

    public class LanguageService
    {
        public LanguageInfo CurrentInfo { get; } = new LanguageInfo { Culture = CultureInfo.CurrentUICulture };

        public event EventHandler<LanguageChangedEventArgs> LanguageChangedEvent;

        /// <summary>The text of the key in the current language; the key itself where no text has it.</summary>
        public string GetString(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }
    }

    public class HostConfig
    {
        public string Site => ConfigurationManager.AppSettings["Site"] ?? string.Empty;
    }

    public static class Components
    {
        public static LanguageService LanSer { get; } = new LanguageService();

        public static HostConfig AppConfig { get; } = new HostConfig();
    }
}
