/*
 * Wraps the MultiLanguage service in a bindable singleton that maps short language codes to
 * LanguageType values. Callers run Init to point MultiLanguage at the product's uninstall registry
 * key, then switch language by code, by LanguageItemInfo or by LanguageType. The string and item
 * overloads normalise their input and funnel into the LanguageType overload. That overload
 * switches MultiLanguage and the dependent TSFactory and RenewBuy components before updating
 * CurrentType and IsArab. When MultiLanguage reports a change, the handler stores the new name in
 * the registry and raises LanguageChanged.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using TS.MvvmLight;
using TSCommon;
using WindowsBootGeniusShared.Common.Languages;
using WindowsBootGeniusShared.Languages;

namespace WindowsBootGeniusShared.Helper
{
    public partial class LanguageHelper : BindBase
    {
        private const string _defaultLanguageName = "en";

        /// <summary>
        /// Keys are matched with the default case-sensitive comparer, so "EN" or "zh-CN" are not
        /// found. Every LanguageType appears only once, so the reverse lookup in ChangeLanguage is
        /// unambiguous.
        /// </summary>
        private static readonly Dictionary<string, LanguageType> _lanDic = new Dictionary<string, LanguageType>()
        {
            { "ar", LanguageType.Arab },
            { "de", LanguageType.German },
            { "en", LanguageType.English },
            { "es", LanguageType.Spanish },
            { "fr", LanguageType.France },
            { "ja", LanguageType.Japanese },
            { "pt", LanguageType.Portugal },
            { "ru", LanguageType.Russian },
            { "it", LanguageType.Italy },
            { "nl", LanguageType.Dutch },
            { "zhcn", LanguageType.Chinese },
            { "zhtw", LanguageType.Taiwanese },
            { "ko", LanguageType.Korea },
            { "cz", LanguageType.Czech },
        };

        #region 标点符号对照字典

        // 标点符号对照字典
        private static readonly Dictionary<string, string> _dictPunctuationMapping = new Dictionary<string, string>()
        {
            { "，", ", " },
            { "？", "? " },
            { "；", "; " },
            { "‘", "' " },
            { "’", "' " },
            { "“", "\" " },
            { "”", "\" " },
            { "：", ": " },
            { "！", "! " },
        };

        #endregion 标点符号对照字典

        /// <summary>
        /// 语言更新事件
        /// </summary>
        public event EventHandler LanguageChanged;

        /// <summary>
        /// Path.Combine joins this with _languageRegPath to form the uninstall subkey. That subkey
        /// is used both as MultiLanguage's register key and for the registry write in
        /// OnLanguageChangedEvent.
        /// </summary>
        private readonly string _languageRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private readonly string _languageRegPath = "{WBG_TSCN}_is1";

        private LanguageHelper()
        {
            MultiLanguage.Instance.LanguageChangedEvent += OnLanguageChangedEvent;
        }

        /// <summary>
        /// 初始化多语言管理类
        /// </summary>
        /// <param name="languageFolder"></param>
        public void Init(string languageFolder)
        {
            MultiLanguage.Instance.SetLanguageRegisterKey(Path.Combine(_languageRegKey, _languageRegPath));
            MultiLanguage.Instance.Init(null, null);
        }

        /// <summary>
        /// 多语言更新
        /// </summary>
        /// <param name="language"></param>
        public void ChangeLanguage(LanguageType language)
        {
            var oldLan = CurrentType;
            // When both the request and the stored type hold the default value, the fallback type
            // becomes English, which matches the "en" key.
            if (language == default(LanguageType) && oldLan == default(LanguageType))
            {
                oldLan = LanguageType.English;
            }
            var key = _defaultLanguageName;
            // A mapped language yields its code and sets oldLan to that same type. An unmapped one
            // leaves the key as "en" while CurrentType keeps its prior value. For example,
            // LanguageType.Korea gives key "ko".
            if (_lanDic.ContainsValue(language))
            {
                key = _lanDic.ToList().FirstOrDefault(o => o.Value == language).Key;
                oldLan = _lanDic[key];
            }
            try
            {
                MultiLanguage.Instance.ChangeLanguage(key);

                var info = MultiLanguage.Instance.CurrentInfo;
                //更改配置控件的语言
                TSCommon.TSFactory.Instance().ChangedLanguage(info.Culture);

                TS.Common.RenewBuy.RenewBuy.Instance.ChangeLanguage(MultiLanguage.Instance.GetRegisterLanguageName());

                // This line is reached only if the switches above did not throw. On an exception,
                // CurrentType and IsArab keep their old values and the error is logged.
                CurrentType = oldLan;
                IsArab = CurrentType == LanguageType.Arab;
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
            }
        }

        public void ChangeLanguage(string languageName)
        {
            var key = string.IsNullOrEmpty(languageName) ? _defaultLanguageName : languageName;
            // Unknown codes are ignored: no switch happens and nothing is logged.
            if (_lanDic.ContainsKey(key))
            {
                this.ChangeLanguage(_lanDic[key]);
            }
        }

        public void ChangeLanguage(LanguageItemInfo info)
        {
            // A null item or a blank name falls back to "en" and then goes through the code lookup
            // like any other string.
            var key = (info == null || string.IsNullOrWhiteSpace(info.Name)) ? _defaultLanguageName : info.Name;
            this.ChangeLanguage(key);
        }

        private void OnLanguageChangedEvent(object sender, LanguageChangedEventArgs args)
        {
            //多语言发生改变时，将当前语言写入该产品的卸载注册表项
            RegistryKeyHelper.Instance.SetValue(RegistryKeyHelper.KeyType.HKEY_LOCAL_MACHINE, Path.Combine(_languageRegKey, _languageRegPath), "Inno Setup: Language", args.NewValue.Name);

            LanguageChanged?.Invoke(this, new EventArgs());
        }

        #region 获取语言

        public static string GetString(string key) => MultiLanguage.Instance.GetString(key);

        #endregion 获取语言
    }
}
