using System;
using WindowsBootGeniusShared.Helper;
using WindowsBootGeniusShared.Languages;
using Xunit;

namespace Tests.WindowsBootGenius
{
    public class SettingsAndLanguageTests
    {
        [Fact]
        public void SettingsReadTheirTypeAndFallBackToTheDefault()
        {
            AppConfigHelper config = AppConfigHelper.Instance;
            // A fresh key per run keeps this test clear of existing settings.
            string key = "Test_" + Guid.NewGuid().ToString("N");

            config.SetAppSettingValue(key, "1.5");
            Assert.Equal(1.5, config.GetAppSettingValue(key, 0.0));
            config.SetAppSettingValue(key, "not a number");
            // An unparsable stored value yields the caller's default.
            Assert.Equal(3, config.GetAppSettingValue(key, 3));
        }

        [Fact]
        public void TheDefaultLanguageIsEnglishAndALanguageWithoutTextsIsRefused()
        {
            LanguageHelper language = LanguageHelper.Instance;

            language.ChangeLanguage("");
            Assert.Equal(LanguageType.English, language.CurrentType);
            Assert.Equal("en-US", language.CurrentCulture.Name);
            Assert.Equal("OK", LanguageHelper.GetString("text_button_ok"));
            // A missing key returns the key itself.
            Assert.Equal("no_such_key", LanguageHelper.GetString("no_such_key"));

            // Switching to Chinese first shows that an unknown code falls back to English rather
            // than keeping the previous language.
            language.ChangeLanguage(LanguageType.Chinese);
            language.ChangeLanguage("xx");
            Assert.Equal(LanguageType.English, language.CurrentType);
            Assert.Equal("en-US", language.CurrentCulture.Name);
        }
    }
}
