using PasswordAnalysis.Services;
using Xunit;

namespace Tests.PasswordAnalysis
{
    public class DialogHelperTests
    {
        [Theory]
        [InlineData("zhtw", "zh-TW")]
        [InlineData("se", "sv-SE")]
        [InlineData("cz", "cs-CZ")]
        [InlineData("ar", "ar-AE")]
        [InlineData("xx", "en-US")]
        public void TheShortLanguageNameGivesItsCulture(string language, string culture)
        {
            Assert.Equal(culture, DialogHelper.GetCultureInfoFromLanguage(language).Name);
        }
    }
}
