using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// The culture, texts, styles and images the register and feedback windows use; hosts set them.
    /// </summary>
    public static class ResourceDictionaryHelper
    {
        /// <summary>
        /// Built on first read of LanguageResource and then kept.
        /// </summary>
        private static ResourceDictionary languageResource;

        public static CultureInfo CurrentCulture { get; private set; }
        /// <summary>
        /// Only the two-letter code counts, so ar-SA and ar-EG both match; false while no culture
        /// is set.
        /// </summary>
        public static bool IsArabic
        {
            get { return CurrentCulture != null && CurrentCulture.TwoLetterISOLanguageName == "ar"; }
        }
        public static ProductInfo ProductInfo { get; } = new ProductInfo();
        /// <summary>Content shown by CommonRg_LoginUser; when null its template styles are used.</summary>
        public static object LogonHeader { get; set; }
        public static object NoLogonHeader { get; set; }
        public static Style BuyButtonStyle { get; private set; }
        public static Style RegisterButtonStyle { get; private set; }
        public static Style BorderButtonStyle { get; private set; }
        public static Brush FocusBorderBrush { get; private set; }
        public static Brush CheckBoxAndAddImageColor { get; private set; }
        public static Brush LinkBrush { get; private set; }
        /// <summary>
        /// Shown until a host calls SetIsShowDeviceLimit(false).
        /// </summary>
        public static bool IsShowDeviceLimit { get; private set; } = true;
        public static string SuccessImagePath { get; private set; }
        public static string IconPath { get; private set; }

        /// <summary>
        /// Falls back to the UI culture only when none was set; a later InitLanguageResource still
        /// overrides it.
        /// </summary>
        public static void Init()
        {
            if (CurrentCulture == null)
            {
                CurrentCulture = CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Only CurrentCulture changes; the texts stay the English dictionary whatever culture is
        /// given.
        /// </summary>
        public static void InitLanguageResource(CultureInfo culture)
        {
            CurrentCulture = culture;
        }

        /// <summary>Texts in English; every culture reads them.</summary>
        internal static ResourceDictionary LanguageResource
        {
            get
            {
                if (languageResource == null)
                {
                    // The XAML must be compiled into the CommonRegister assembly at this path, or
                    // the first read throws.
                    languageResource = new ResourceDictionary { Source = new Uri("/CommonRegister;component/src/Languages/en.xaml", UriKind.Relative) };
                }
                return languageResource;
            }
        }

        /// <summary>
        /// Values are stored as given; a null style or brush leaves the views on their XAML
        /// defaults.
        /// </summary>
        public static void SetBuyButtonStyle(Style style) { BuyButtonStyle = style; }
        public static void SetRegisterButtonStyle(Style style) { RegisterButtonStyle = style; }
        public static void SetBorderButtonStyle(Style style) { BorderButtonStyle = style; }
        public static void SetFocusBorderBrush(Brush brush) { FocusBorderBrush = brush; }
        public static void SetCheckBoxAndAddImageColor(Brush brush) { CheckBoxAndAddImageColor = brush; }
        public static void SetLinkBrush(Brush brush) { LinkBrush = brush; }
        public static void SetIsShowDeviceLimit(bool isShow) { IsShowDeviceLimit = isShow; }
        public static void SetSuccessImagePath(string path) { SuccessImagePath = path; }
        public static void SetIconPath(string path) { IconPath = path; }
    }

    /// <summary>
    /// ProductID stays 0 until a host sets it.
    /// </summary>
    public class ProductInfo
    {
        public int ProductID { get; set; }
    }
}
