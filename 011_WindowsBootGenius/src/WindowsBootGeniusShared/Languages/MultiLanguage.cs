using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using WindowsBootGeniusShared.Common.Languages;
using WindowsBootGeniusShared.Helper;

namespace WindowsBootGeniusShared.Languages
{
    public enum LanguageType
    {
        None,
        Arab,
        German,
        English,
        Spanish,
        France,
        Japanese,
        Portugal,
        Russian,
        Italy,
        Dutch,
        Chinese,
        Taiwanese,
        Korea,
        Czech,
    }

    public class LanguageChangedEventArgs : EventArgs
    {
        public LanguageItemInfo OldValue { get; set; }
        public LanguageItemInfo NewValue { get; set; }
    }

    /// <summary>
    /// The program's texts. Each language is a file Languages\&lt;name&gt;.json next to the program, holding
    /// key/text pairs; its "CultureName" entry names its culture.
    /// </summary>
    public class MultiLanguage
    {
        private const string RegisterValueName = "Inno Setup: Language";
        private const string DefaultName = "en";

        private string _folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");
        private string _registerKey;
        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static MultiLanguage Instance { get; } = new MultiLanguage();

        public event EventHandler<LanguageChangedEventArgs> LanguageChangedEvent;

        public LanguageItemInfo CurrentInfo { get; private set; }

        /// <summary>The languages whose files are present, for the language menu.</summary>
        public IEnumerable<LanguageItemInfo> Languages
        {
            get
            {
                if (!Directory.Exists(_folder))
                    return new List<LanguageItemInfo>();
                return Directory.GetFiles(_folder, "*.json").Select(f => Load(Path.GetFileNameWithoutExtension(f)).Key).ToList();
            }
        }

        /// <summary>The registry key (under HKLM) that keeps the chosen language.</summary>
        public void SetLanguageRegisterKey(string key)
        {
            _registerKey = key;
        }

        /// <summary>
        /// Takes the language kept under the register key, else the given one, else English.
        /// </summary>
        public void Init(string languageFolder, string languageName)
        {
            if (!string.IsNullOrEmpty(languageFolder))
                _folder = languageFolder;
            string saved = _registerKey == null ? null : RegistryKeyHelper.Instance.GetValue(RegistryKeyHelper.KeyType.HKEY_LOCAL_MACHINE, _registerKey, RegisterValueName);
            ChangeLanguage(File.Exists(FileOf(saved)) ? saved : (File.Exists(FileOf(languageName)) ? languageName : DefaultName));
        }

        /// <summary>Switches to the named language; a language with no file throws.</summary>
        public void ChangeLanguage(string name)
        {
            if (!File.Exists(FileOf(name)))
                throw new FileNotFoundException("No texts for language " + name, FileOf(name));
            var loaded = Load(name);
            var old = CurrentInfo;
            _texts = loaded.Value;
            CurrentInfo = loaded.Key;
            LanguageChangedEvent?.Invoke(this, new LanguageChangedEventArgs { OldValue = old, NewValue = CurrentInfo });
        }

        /// <summary>The language name handed to the register and renewal services.</summary>
        public string GetRegisterLanguageName()
        {
            return CurrentInfo?.Name ?? DefaultName;
        }

        /// <summary>The text for a key; the key itself where the language has none.</summary>
        public string GetString(string key)
        {
            string text;
            return key != null && _texts.TryGetValue(key, out text) ? text : key;
        }

        private string FileOf(string name)
        {
            return string.IsNullOrEmpty(name) ? string.Empty : Path.Combine(_folder, name + ".json");
        }

        private KeyValuePair<LanguageItemInfo, Dictionary<string, string>> Load(string name)
        {
            var texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FileOf(name)));
            string culture;
            var info = new LanguageItemInfo
            {
                Name = name,
                Culture = new CultureInfo(texts.TryGetValue("CultureName", out culture) ? culture : name),
            };
            return new KeyValuePair<LanguageItemInfo, Dictionary<string, string>>(info, texts);
        }
    }
}
