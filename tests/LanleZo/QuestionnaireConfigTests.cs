using LanleZo.Helpers;
using LanleZo.Model;
using Xunit;

namespace Tests.LanleZo
{
    // The only tests that write QuestionnaireAuxiliary.config (in the test output folder). The show gates that
    // read these flags open windows, so they are not run here.
    public class QuestionnaireConfigTests
    {
        [Fact]
        public void AFlagWrittenAgainKeepsOnlyItsNewValue()
        {
            string submitKey = DialogSubmitAndStateType.CloseDialogIsSubmitSuccess.ToString();

            QuestionnaireBaseHelper.WriteConfig(submitKey, true);
            QuestionnaireBaseHelper.WriteConfig(submitKey, false);

            Assert.Equal("False", QuestionnaireBaseHelper.ReadConfig(submitKey));
        }
    }
}
