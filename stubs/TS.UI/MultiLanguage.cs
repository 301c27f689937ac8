// Stand-in for the outside TS.UI language manager: the language dictionaries a host registers (name -> XAML file)
// are merged into the application resources; GetString reads a text from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace TS.UI
{
    public delegate void LanguageChangedEventHandler(object sender, LanguageChangedEventArgs args);

    public class LanguageChangedEventArgs : EventArgs { }

    /// <summary>A registered language: its short name (en, zhcn, ar, ...) and its culture.</summary>
    public class LanguageInfo
    {
        public LanguageInfo(string name, CultureInfo culture)
        {
            Name = name;
            Culture = culture;
        }

        public string Name { get; }
        public CultureInfo Culture { get; }
    }

    public class MultiLanguage
    {
        private static readonly MultiLanguage instance = new MultiLanguage();
        private Dictionary<string, Uri> languages = new Dictionary<string, Uri>();
        private object current;

        public static MultiLanguage GetInstance()
        {
            return instance;
        }

        public event LanguageChangedEventHandler LanguageChangedEvent;

        /// <summary>English until a host changes the language.</summary>
        public LanguageInfo DefaultLanguage { get; private set; } = new LanguageInfo("en", new CultureInfo("en-US"));

        /// <summary>Registers the language dictionaries and shows the first one (English when present).</summary>
        public void Init(Dictionary<string, Uri> dic)
        {
            languages = new Dictionary<string, Uri>(dic, StringComparer.OrdinalIgnoreCase);
            if (languages.Count > 0)
            {
                ChangeLanguage(languages.ContainsKey("en") ? "en" : languages.Keys.First());
            }
        }

        /// <summary>An unknown name keeps the current language.</summary>
        public void ChangeLanguage(string name)
        {
            if (string.IsNullOrEmpty(name) || !languages.TryGetValue(name, out Uri uri))
            {
                return;
            }
            var dictionary = new ResourceDictionary { Source = uri };
            var merged = Application.Current.Resources.MergedDictionaries;
            if (current != null)
            {
                merged.Remove((ResourceDictionary)current);
            }
            merged.Add(dictionary);
            current = dictionary;
            CultureInfo culture = CultureOf(dictionary["Culture"] as string, name);
            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            DefaultLanguage = new LanguageInfo(name.ToLowerInvariant(), culture);
            LanguageChangedEvent?.Invoke(this, new LanguageChangedEventArgs());
        }

        /// <summary>The text for a key in the current language; the key itself when there is none.</summary>
        public string GetString(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }

        private static CultureInfo CultureOf(string cultureName, string name)
        {
            try
            {
                return new CultureInfo(string.IsNullOrEmpty(cultureName) ? name : cultureName);
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.InvariantCulture;
            }
        }
    }
}
