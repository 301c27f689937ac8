/*
 * Exposes the singleton's language state for binding. Culture and language key are read live from
 * MultiLanguage, while the current LanguageType and the Arabic-layout flag are stored here and
 * raise change notifications only when their value actually differs. Static OS checks decide
 * whether RepairUIString rewrites full-width punctuation into ASCII forms using the shared mapping
 * table.
 */
using NLog;

using System;
using WindowsBootGeniusShared.Languages;

namespace WindowsBootGeniusShared.Helper
{
    public partial class LanguageHelper
    {
        private static readonly object _objLock = new object();
        /// <summary>
        /// Created once during type initialisation. The private constructor runs here and
        /// subscribes to MultiLanguage, so the event hook exists as soon as Instance is first used.
        /// </summary>
        private static readonly LanguageHelper _instance = new LanguageHelper();

        public System.Globalization.CultureInfo CurrentCulture
        {
            get
            {
                return MultiLanguage.Instance.CurrentInfo.Culture;
            }
        }

        /// <summary>
        /// 当前语言
        /// </summary>
        private LanguageType _currentType;

        /// <summary>
        /// ChangeLanguage sets this only after MultiLanguage has switched. Assigning the value it
        /// already holds raises no notification.
        /// </summary>
        public LanguageType CurrentType
        {
            get
            {
                return _currentType;
            }
            set
            {
                if (_currentType != value)
                {
                    _currentType = value;
                    this.RaisePropertyChanged("CurrentType");
                }
            }
        }

        /// <summary>
        /// 更改语言的关键字
        /// </summary>
        public string LanguageKey
        {
            get
            {
                return MultiLanguage.Instance.CurrentInfo.Name;
            }
        }

        /// <summary>
        /// 是否阿拉伯布局
        /// </summary>
        private bool _isArab;

        /// <summary>
        /// ChangeLanguage sets this right after CurrentType, and it is true only for
        /// LanguageType.Arab.
        /// </summary>
        public bool IsArab
        {
            get
            {
                return _isArab;
            }
            set
            {
                if (_isArab != value)
                {
                    _isArab = value;
                    this.RaisePropertyChanged("IsArab");
                }
            }
        }

        public static LanguageHelper Instance
        {
            get
            {
                return _instance;
            }
        }

        public static bool Is32BitOS
        {
            get
            {
                return Environment.Is64BitOperatingSystem == false;
            }
        }

        public static bool IsWin10
        {
            get
            {
                // Non-NT platforms count as not Windows 10, whatever their version number.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    return false;
                }
                return Environment.OSVersion.Version.Major >= 10;
            }
        }
    }

    //修复非Win10系统上UI出现的全角符号的Bug，多国语言API无法维护三元运算“？”这个符号展示异常问题
    partial class LanguageHelper
    {
        public static string RepairUIString(string info)
        {
            try
            {
                // Text is returned untouched when it is empty, when the OS is 64-bit, or on
                // Windows 10 and later, so only a 32-bit system before Windows 10 gets the
                // rewrite. For example, on 32-bit Windows 7, "a？b" becomes "a? b".
                if (string.IsNullOrEmpty(info) || !LanguageHelper.Is32BitOS || LanguageHelper.IsWin10)
                {
                    return info;
                }

                string newInfo = info;

                foreach (var replacementItem in _dictPunctuationMapping)
                {
                    if (!string.IsNullOrEmpty(replacementItem.Key) && !string.IsNullOrEmpty(replacementItem.Value))
                    {
                        var key = replacementItem.Key;
                        var val = replacementItem.Value;

                        newInfo = newInfo.Replace(key, val);
                    }
                }

                return newInfo;
            }
            catch
            {

            }

            // Any exception during replacement falls back to the original text.
            return info;
        }
    }
}
