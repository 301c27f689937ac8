/*
 * Sets up the questionnaire UI's application-wide resources on first use of this class. The static
 * constructor merges the language dictionaries and the style assets, loads the topic titles, and
 * then applies the product name, channel, version, colours and radii from TSConfig.json. Language
 * selection flows from CurrentCulture through GetCurrentLanguageFlag, which names the .xaml and
 * embedded .xml language files and sets currentCultureStr for matching entries in
 * DefaultTopics.json. Later customisation goes through ResetResource, which replaces one key in
 * Application.Current.Resources. Each of these steps catches and logs its own failures, so a
 * missing file leaves the existing values in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using Microsoft.Win32;
using LanleZo.Helpers.Context;
using static LanleZo.Model.Questionnaire;
using Newtonsoft.Json;
using LanleZo.Model;
using static System.Net.Mime.MediaTypeNames;
using TSCommon;
using CommonRegister.Helpers;
using YamlDotNet.Serialization;

namespace LanleZo.Helpers
{
    public class QuestionnaireResourceHelper
    {

        #region 注入资源文件
        /// <summary>
        /// 语言包资源
        /// </summary>
        internal static ResourceDictionary LanguageDictionary { get; set; }
        /// <summary>
        /// 反馈问题
        /// </summary>
        public static event Action FeedBackFunc;
        /// <summary>
        /// 加载初始化一个关于多语言和全局窗口动态样式
        /// </summary>
          static QuestionnaireResourceHelper()
        {
            // This runs first, so DefaultTopics.json is read before UpdateAllDialogStyle assigns
            // ProProductName from TSConfig.json, and its {0} placeholders get whatever
            // ProProductName held at that moment.
            AppDomainInitializer();
            // Config values are written into the top-level Resources dictionary, which WPF
            // searches before merged dictionaries, so they override same-named keys from
            // Colors.xaml and the other merged assets.
            UpdateAllDialogStyle();
        }
        /// <summary>
        /// 反馈问题
        /// </summary>
        internal static void FeedBack()
        {
            // With no subscriber this does nothing.
            FeedBackFunc?.Invoke();
        }

        /// <summary>
        /// 通过一个静态构造函数初始化编程语言资源文件。暂时只支持全局窗口动态控制样式。
        /// </summary>
        private static bool _isInit = false;
        private static void AppDomainInitializer()
        {
            // The flag makes this run once. It is set after the catch, so a failed asset load is
            // not retried on a later call.
            if (_isInit)
            {
                return;
            }
            // On the first run the language dictionary is merged before the style assets, so it
            // sits earlier in MergedDictionaries; for duplicate keys, WPF uses the later merged
            // dictionary.
            InitLanguageResource(System.Globalization.CultureInfo.CurrentCulture);
            try
            {
                List<string> xamlAssets = new List<string>();

                xamlAssets.Add("ScrollViewer.xaml");
                xamlAssets.Add("WindowStyle.xaml");
                xamlAssets.Add("Colors.xaml");
                xamlAssets.Add("Buttons.xaml");
                xamlAssets.Add("ImageRadioButton.xaml");
                xamlAssets.Add("ComboBox.xaml");
                xamlAssets.Add("ImageIcon.xaml");
                // The list order is the merge order, so a key defined in two of these files
                // resolves to the later file's value.
                foreach (var item in xamlAssets)
                {
                    // The pack URI is tied to the assembly name LanleZo. Every asset
                    // load depends on that name.
                    Uri uri = new Uri("pack://application:,,,/LanleZo;component/Assets/" + item, UriKind.RelativeOrAbsolute);
                    ResourceDictionary widgetDictionary = new ResourceDictionary() { Source = uri };
                    // The catch is outside the loop, so one asset that fails to load stops the
                    // merging of all the assets after it.
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(widgetDictionary);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("InitResourceAssets exception:" + ex.Message + " ");
            }
            _isInit = true;
        }
        /// <summary>
        /// 获取当前系统语言
        /// </summary>
        public static CultureInfo CurrentCulture { get; internal set; }
        /// <summary>
        /// 获取当前语言
        /// </summary>
        public static string currentCultureStr { get; private set; }

        /// <summary>
        /// 单例模式设置多语言资源包
        /// </summary>
        /// <param name="culture"></param>
        public static void InitLanguageResource(CultureInfo culture)
        {
            try
            {
                // The steps must stay in this order. LoadXamlLanguageResource sets
                // currentCultureStr through GetCurrentLanguageFlag, and InitializeGetTopicsOrTitle
                // matches topics against it. Reordering would leave it stale.
                CurrentCulture = culture;
                WriteLog($"InitLanguageResource CultureInfo={culture}");
                LoadXamlLanguageResource();
                // XML strings go into the top-level Resources rather than a merged dictionary, so
                // they take precedence over the same keys in the XAML language dictionary just
                // loaded.
                LoadXmlLanguageResource();
                InitializeGetTopicsOrTitle();
            }
            catch (Exception ex)
            {
                // The two loaders catch their own exceptions, so this catch mainly covers the
                // logging call.
                WriteLog("InitLanguageResource exception:" + ex.Message + " ");
            }
        }
        /// <summary>
        /// 嵌入XML语言
        /// </summary>
        private static void LoadXmlLanguageResource()
        {
            // Language files are embedded resources of the assembly that contains this code.
            var assembly = Assembly.GetExecutingAssembly();
            // The resource name comes from the flag, e.g. zhcn gives
            // LanleZo.Language.zhcn.xml. A missing file falls back to en.xml, and if
            // both are missing no XML strings load.
            var stream = assembly.GetManifestResourceStream($"LanleZo.Language.{GetCurrentLanguageFlag()}.xml");
            if (stream == null)
            {              
                stream = assembly.GetManifestResourceStream($"LanleZo.Language.en.xml");
                if (stream == null)
                {
                    return;
                }
            }
            // CloseInput makes disposing the reader also close the manifest resource stream.
            var xml = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = true });
            if (xml == null)
            {
                return;
            }
            // Without a running application there is no resource dictionary to fill, so the reader
            // and its stream are released and nothing loads.
            if (System.Windows.Application.Current == null)
            {
                xml.Dispose();
                return;
            }
            try
            {
                while (xml.Read())
                {
                    // Only elements named "item" count. For example, <item Key="A"> Hi </item>
                    // stores "Hi" under "A". An item with child elements makes ReadElementString
                    // throw, which ends the load but keeps the items already added.
                    if (XmlNodeType.Element == xml.NodeType && xml.Name.Equals("item"))
                    {
                        var key = xml.GetAttribute("Key");
                        var obj = xml.ReadElementString().Trim();
                        // The code either adds the key or overwrites it. When reloading for
                        // another culture, keys missing from the new file keep the previous
                        // culture's text.
                        if (!System.Windows.Application.Current.Resources.Contains(key))
                        {
                            System.Windows.Application.Current.Resources.Add(key, obj);
                        }
                        else
                        {
                            System.Windows.Application.Current.Resources[key] = obj;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("LoadXmlLanguageResource exception:" + ex.Message + " ");
            }
            finally
            {
                if (xml != null)
                {
                    xml.Dispose();
                    xml = null;
                }
            }
        }
        /// <summary>
        /// 加载文本语言
        /// </summary>
        private static void LoadXamlLanguageResource()
        {
            try
            {
                // The previous language dictionary is removed first, so switching culture does not
                // leave two language dictionaries merged.
                if (null != LanguageDictionary)
                {
                    System.Windows.Application.Current.Resources.MergedDictionaries.Remove(LanguageDictionary);
                }
                ResourceDictionary resourceDictionary = new ResourceDictionary();
                // If no .xaml exists for the flag, English is used, as the XML loader does.
                try
                {
                    resourceDictionary.Source = new Uri("pack://application:,,,/LanleZo;component/Language/" + GetCurrentLanguageFlag() + ".xaml", UriKind.RelativeOrAbsolute);
                }
                catch (IOException)
                {
                    // If en.xaml is missing as well, the exception reaches the outer catch and
                    // LanguageDictionary keeps its earlier reference.
                    resourceDictionary = new ResourceDictionary() { Source = new Uri("pack://application:,,,/LanleZo;component/Language/en.xaml", UriKind.RelativeOrAbsolute) };
                }
                // It is added last, so on a reload its keys override the same keys in the style
                // dictionaries merged earlier.
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
                LanguageDictionary = resourceDictionary;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("LoadXamlLanguageResource exception:" + ex.Message);

            }
        }
        /// <summary>
        /// 根据加载多语言需要的字符串返回当前语言。
        /// </summary>
        /// <returns></returns>
        internal static string GetCurrentLanguageFlag()
        {
            // The null path returns "en" without updating currentCultureStr.
            if (CurrentCulture == null)
            {
                return "en";
            }
            string str = string.Empty;
            CultureInfo cultureInfo = new CultureInfo("zh-Hans");
            CultureInfo zhTw = new CultureInfo("zh-TW");
            // Cultures are compared by their Windows three-letter language name, so zh-CN matches
            // zh-Hans and gives "zhcn", and zh-TW gives "zhtw".
            if (cultureInfo.ThreeLetterWindowsLanguageName == CurrentCulture.ThreeLetterWindowsLanguageName)
            {
                str = "zhcn";
            }
            else if (zhTw.ThreeLetterWindowsLanguageName == CurrentCulture.ThreeLetterWindowsLanguageName)
            {
                str = "zhtw";
            }
            else
            {
                // Other cultures use the ISO two-letter code: fr-FR gives "fr", and the invariant
                // culture gives "iv", which then falls back to the English files.
                str = CurrentCulture.TwoLetterISOLanguageName;
            }
            // This side effect is what InitializeGetTopicsOrTitle relies on. Every call, including
            // IsArabic, rewrites it.
            currentCultureStr = str;
            return str;
        }
        /// <summary>
        /// 获取当前是否是阿语危险
        /// </summary>
        internal static bool IsArabic
        {
            get
            {
                if (CurrentCulture == null)
                {
                    return false;
                }
                // True for any Arabic culture, such as ar-SA or ar-EG, since all of them give
                // "ar".
                return GetCurrentLanguageFlag() == "ar";
            }
        }
        /// <summary>
        /// 私有方法写入日志中
        /// </summary>
        /// <param name="log"></param>
        internal static void WriteLog(string log)
        {
            // Every line from this class carries the same prefix, which makes it easy to find in
            // the shared log.
            LogHelper.WriteLog("CommonStyleHelper Log:" + log);
        }

        /// <summary>
        /// 初始化日志
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="isLogTest"></param>
        public static void InitLogger(ILog logger, bool isLogTest = false)
        {
            LogHelper.InitLogger(logger);
            // IsLogTest lets repeated identical exceptions through LogHelper's one-minute
            // suppression.
            LogHelper.IsLogTest = isLogTest;
        }
        #endregion
        #region 获取内部文本 title 、提示文本 及Guid数组
        /// <summary>
        /// 初始化获取 title 、title2、提示文本 及Guid数组
        /// </summary>
        internal static void InitializeGetTopicsOrTitle()
        {
            try
            {
                // Picks the entry whose Language equals currentCultureStr, e.g. "zhcn". A missing
                // file or a null TopicLists throws here, before Questionnaires is assigned, so
                // the previous lists stay.
                QuestionnaireCustomizeHelper.NameOrTitle = ReadJson<TopicLanguageList>("DefaultTopics.json").TopicLists.FirstOrDefault(e => e.Language == QuestionnaireResourceHelper.currentCultureStr)?.TitleOrName;
                // The same file is read and parsed again here; this list does not depend on the
                // language.
                QuestionnaireCustomizeHelper.Questionnaires = ReadJson<TopicLanguageList>("DefaultTopics.json").Questionnaires;
                // A null value means no language entry matched, and the three title resources keep
                // their existing values.
                if (QuestionnaireCustomizeHelper.NameOrTitle != null)
                {
                    var file = QuestionnaireCustomizeHelper.NameOrTitle;

                    if (file != null)
                    {
 
                        // Only non-empty titles replace the current resource text.
                        if (!string.IsNullOrEmpty(file.CloseTitle))
                        {
                            QuestionnaireCustomizeHelper.SetTitleClose(file.CloseTitle);
                        }
                        if (!string.IsNullOrEmpty(file.OtherTitle))
                        {
                            QuestionnaireCustomizeHelper.SetTitleOther(file.OtherTitle);
                        }
                        if (!string.IsNullOrEmpty(file.UnloadTitle))
                        {
                            QuestionnaireCustomizeHelper.SetTitleUnload(file.UnloadTitle);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("InitializeGetTopicsOrTitle exception:" + ex.Message, ex);
            }

        }
        /// <summary>
        /// 替换相应的资源文件
        /// </summary>
        /// <param name="resourceKey">资源文件</param>
        /// <param name="resourceValue">资源值</param>
        internal static void ResetResource(string resourceKey, object resourceValue)
        {
            try
            {
                // Without a running application this throws, and the catch logs it and leaves the
                // key unset.
                ResourceDictionary resources = System.Windows.Application.Current.Resources;
                // BeginInit and EndInit bracket the remove and add, so the dictionary handles them
                // as one batched change.
                resources.BeginInit();
                if (resources.Contains(resourceKey))
                {
                    resources.Remove(resourceKey);
                }
                // The key now lives in the top-level dictionary, where it shadows any same key in
                // the merged dictionaries.
                resources[resourceKey] = resourceValue;
                resources.EndInit();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("ResetResource exception:" + ex.Message, ex);
            }
        }
        #endregion

        #region 替换XAML资源文件
        /// <summary>
        /// 从TSConfig.json获取当前指定的key
        /// </summary>
        internal static void UpdateAllDialogStyle()
        {
            try
            {
                
                QuestionnaireCustomizeHelper.GetPid = new AgentSupportImpl().GetPID();
                // Any {0} in the config is replaced with ProProductName as it stands before it is
                // assigned on the next line.
                var config = ReadJson<TSConfig>("TSConfig.json");
               
                // A missing Common section or product name gives null, and SetProProductName then
                // leaves the resource as it is.
                QuestionnaireCustomizeHelper.ProProductName = config?.Common?.product_name;
                QuestionnaireCustomizeHelper.SetProProductName();
                // GetVersions reads TSConfig.json again to get the registry path.
                GetVersions();
                QuestionnaireCustomizeHelper.GetChannel = config?.TSQuestionnaires?.Channel;
                var file = config?.TSQuestionnaires?.AllDailogSytles;
                // Without the style section, no colour, radius or brush is changed and the asset
                // defaults stay.
                if (file != null)
                {
                    if (!string.IsNullOrEmpty(file.WinColor))
                    {
                        QuestionnaireCustomizeHelper.SetWinColor(file.WinColor);
                    }
                    if (!string.IsNullOrEmpty(file.ErrorPrompt))
                    {
                        QuestionnaireCustomizeHelper.SetErrorPrompt(file.ErrorPrompt);
                    }
                    if (!string.IsNullOrEmpty(file.OneLevelText))
                    {
                        QuestionnaireCustomizeHelper.SetOneLevelText(file.OneLevelText);
                    }
                    if (!string.IsNullOrEmpty(file.TwoLevelText))
                    {
                        QuestionnaireCustomizeHelper.SetTwoLevelText(file.TwoLevelText);
                    }
                    if (!string.IsNullOrEmpty(file.PromptAndIocn))
                    {
                        QuestionnaireCustomizeHelper.SetPromptAndIcon(file.PromptAndIocn);
                    }
                    if (!string.IsNullOrEmpty(file.BackgroundGreyVital))
                    {
                        QuestionnaireCustomizeHelper.SetBackgroundGreyVital(file.BackgroundGreyVital);
                    }
                    if (!string.IsNullOrEmpty(file.BackgroundGrey))
                    {
                        QuestionnaireCustomizeHelper.SetBackgroundGrey(file.BackgroundGrey);
                    }
                    if (!string.IsNullOrEmpty(file.WinBorderBrush))
                    {
                        QuestionnaireCustomizeHelper.SetWinBorderBrush(QuestionnaireBaseHelper.GetColorBrush(file.WinBorderBrush));
                    }
                    if (!string.IsNullOrEmpty(file.WinBackground))
                    {
                        QuestionnaireCustomizeHelper.SetWinBackground(QuestionnaireBaseHelper.GetColorBrush(file.WinBackground));
                    }
                    // Radii apply only from 1 upward: a config value of 0 keeps the default 10,
                    // and 4 gives 4 on every corner.
                    if (file.WinCornerRadius >= 1)
                    {
                        QuestionnaireCustomizeHelper.SetWinCornerRadius(new CornerRadius(file.WinCornerRadius));
                    }
                    if (!string.IsNullOrEmpty(file.CloseColor))
                    {
                        QuestionnaireCustomizeHelper.SetCloseColor(QuestionnaireBaseHelper.GetColorBrush(file.CloseColor));
                    }
                    if (!string.IsNullOrEmpty(file.NeverAskAgainColor))
                    {
                        QuestionnaireCustomizeHelper.SetNeverAskAgainColor(QuestionnaireBaseHelper.GetColorBrush(file.NeverAskAgainColor));
                    }
                    if (!string.IsNullOrEmpty(file.RateNowColor))
                    {
                        QuestionnaireCustomizeHelper.SetRateNowColor(QuestionnaireBaseHelper.GetColorBrush(file.RateNowColor));
                    }
                    if (!string.IsNullOrEmpty(file.ContinueColor))
                    {
                        QuestionnaireCustomizeHelper.SetContinueColor(QuestionnaireBaseHelper.GetColorBrush(file.ContinueColor));
                    }
                    if (!string.IsNullOrEmpty(file.CannelColor))
                    {
                        QuestionnaireCustomizeHelper.SetCancelColor(QuestionnaireBaseHelper.GetColorBrush(file.CannelColor));
                    }
                    if (!string.IsNullOrEmpty(file.CloseFouscColor))
                    {
                        QuestionnaireCustomizeHelper.SetCloseFocusColor(QuestionnaireBaseHelper.GetColorBrush(file.CloseFouscColor));
                    }
                    if (!string.IsNullOrEmpty(file.NeverAskAgainFouscColor))
                    {
                        QuestionnaireCustomizeHelper.SetNeverAskAgainFocusColor(QuestionnaireBaseHelper.GetColorBrush(file.NeverAskAgainFouscColor));
                    }
                    if (!string.IsNullOrEmpty(file.RateNowFouscColor))
                    {
                        QuestionnaireCustomizeHelper.SetRateNowFocusColor(QuestionnaireBaseHelper.GetColorBrush(file.RateNowFouscColor));
                    }
                    if (!string.IsNullOrEmpty(file.ContinueFouscColor))
                    {
                        QuestionnaireCustomizeHelper.SetContinueFocusColor(QuestionnaireBaseHelper.GetColorBrush(file.ContinueFouscColor));
                    }
                    if (!string.IsNullOrEmpty(file.CannelFouscColor))
                    {
                        QuestionnaireCustomizeHelper.SetCancelFocusColor(QuestionnaireBaseHelper.GetColorBrush(file.CannelFouscColor));
                    }
                    if (!string.IsNullOrEmpty(file.BtnDisableColor))
                    {
                        QuestionnaireCustomizeHelper.SetBtnDisableColor(QuestionnaireBaseHelper.GetColorBrush(file.BtnDisableColor));
                    }
                    if (!string.IsNullOrEmpty(file.TextBoxColor))
                    {
                        QuestionnaireCustomizeHelper.SetTextBoxColor(QuestionnaireBaseHelper.GetColorBrush(file.TextBoxColor));
                    }
                    if (!string.IsNullOrEmpty(file.TextBoxFouscColor))
                    {
                        QuestionnaireCustomizeHelper.SetTextBoxFocusColor(QuestionnaireBaseHelper.GetColorBrush(file.TextBoxFouscColor));
                    }
                    if (file.BtnCornerRadius >= 1)
                    {
                        QuestionnaireCustomizeHelper.SetBtnCornerRadius(new CornerRadius(file.BtnCornerRadius));
                    }
                    if (file.TextBoxCornerRadius >= 1)
                    {
                        QuestionnaireCustomizeHelper.SetTextBoxCornerRadius(new CornerRadius(file.TextBoxCornerRadius));
                    }
                    // The submit icon and background colours follow the same rule: a value is
                    // converted with GetColorBrush only when it is non-empty.
                    if (!string.IsNullOrEmpty(file.SubmitSuccessiocn))
                    {
                        QuestionnaireCustomizeHelper.SetSubmitSuccessIcon(QuestionnaireBaseHelper.GetColorBrush(file.SubmitSuccessiocn));
                    }
                    if (!string.IsNullOrEmpty(file.SubmitFailiocn))
                    {
                        QuestionnaireCustomizeHelper.SetSubmitFailIcon(QuestionnaireBaseHelper.GetColorBrush(file.SubmitFailiocn));
                    }
                    if (!string.IsNullOrEmpty(file.SubmitSuccessiocnBackground))
                    {
                        QuestionnaireCustomizeHelper.SetSubmitSuccessIconBackground(QuestionnaireBaseHelper.GetColorBrush(file.SubmitSuccessiocnBackground));
                    }
                    if (!string.IsNullOrEmpty(file.SubmitFailiocnBackground))
                    {
                        QuestionnaireCustomizeHelper.SetSubmitFailIconBackground(QuestionnaireBaseHelper.GetColorBrush(file.SubmitFailiocnBackground));
                    }

                    // These two pass the raw text on, and the setters convert it with GetStrColor
                    // rather than GetColorBrush.
                    if (!string.IsNullOrEmpty(file.UnImgButColor))
                    {
                        QuestionnaireCustomizeHelper.SetUnImgButColor(file.UnImgButColor);
                    }
                    if (!string.IsNullOrEmpty(file.UnImgButFouscColor))
                    {
                        QuestionnaireCustomizeHelper.SetUnImgButFocusColor(file.UnImgButFouscColor);
                    }
                    
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("UpdateAllDialogStyle exception:" + ex.Message);
            }
        }
        /// <summary>
        /// 反序列化 json文件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonName"></param>
        /// <returns></returns>
        public static T ReadJson<T>(string jsonName)
        {
            // The path is taken from the application base directory, not from the current working
            // directory.
            string filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, jsonName);
            // A missing file throws here; ReadJson has no catch, so callers must handle it.
            string json = File.ReadAllText(filePath);
            // 转换 json 的占位符插值
            LogHelper.WriteLog("ReadJson Url：{0}", filePath);
            // Every literal {0} in the file is replaced, values included. "Rate {0}" with product
            // name "Foo" becomes "Rate Foo", and a null or empty name removes the placeholder,
            // giving "Rate ".
            json = json.Replace("{0}", QuestionnaireCustomizeHelper.ProProductName);
            // Ignoring nulls means a JSON null leaves the target property at its default instead
            // of overwriting it.
            return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
        }
        /// <summary>
        /// 读取问卷语言: the culture named by "Language" in Questionnaire.yaml in the base
        /// directory; when the file gives none, the culture already in use.
        /// </summary>
        internal static CultureInfo QuestionnaireReadYaml()
        {
            try
            {
                string filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Questionnaire.yaml");
                // The file must be a flat map of strings; nested content fails to deserialize and
                // falls through to the catch.
                var yaml = new DeserializerBuilder().Build().Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath));
                // A missing or empty Language falls back to the culture already in use. An unknown
                // culture name makes the CultureInfo constructor throw, which is caught the same
                // way.
                if (yaml != null && yaml.TryGetValue("Language", out string language) && !string.IsNullOrEmpty(language))
                {
                    return new CultureInfo(language);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("QuestionnaireReadYaml exception:" + ex.Message);
            }
            // Before any culture has been set, the current UI culture is used.
            return CurrentCulture ?? CultureInfo.CurrentUICulture;
        }
        /// <summary>
        /// 问卷调查需要返回的版本号
        /// </summary>

        public static void GetVersions()
        {
            try
            {
                // A missing TSQuestionnaires section throws here, and a null RegistryUri makes
                // OpenSubKey throw; both end in the catch with the version unchanged.
                string RegistryUri = ReadJson<TSConfig>("TSConfig.json")?.TSQuestionnaires.RegistryUri;
                using RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryUri);
                // A missing key under HKEY_LOCAL_MACHINE leaves both the version string and the
                // shared version untouched.
                if (key != null)
                {
                    var versions = key.GetValue("DisplayVersion");
                    if (versions != null)
                    {
                        // The raw text is stored before parsing, so a DisplayVersion that
                        // Version.Parse rejects, such as "5", still sets GetVersion but skips
                        // SetVersion; "5.1.0" sets both.
                        QuestionnaireCustomizeHelper.GetVersion = versions.ToString();
                        var ver = Version.Parse(versions.ToString());
                        TSCommon.ContextBase.Instance().SetVersion(ver);
                    }
                }
            }
            catch (Exception e)
            {
                // This goes through the throttled error log, so the same message repeated within a
                // minute is written once.
                LogHelper.WriteErrorLog($"Getlangua Exception:{e.Message}");
                
            }
        }
        #endregion
    }
}
