using PasswordAnalysis.Services;
using Xunit;

namespace Tests.PasswordAnalysis
{
    public class DialogHelperTests
    {
        [Theory]
        [InlineData("se", "sv-SE")]
        [InlineData("xx", "en-US")]
        public void TheShortLanguageNameGivesItsCulture(string language, string culture)
        {
            Assert.Equal(culture, DialogHelper.GetCultureInfoFromLanguage(language).Name);
        }
    }
}
