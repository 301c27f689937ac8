using LanleZo.Helpers;
using LanleZo.Model;
using Xunit;

namespace Tests.LanleZo
{
    // The only tests that write QuestionnaireAuxiliary.config (in the test output folder).
    public class QuestionnaireConfigTests
    {
        [Theory]
        [InlineData(true, false, true)]
        [InlineData(false, false, false)] // "never ask again" was clicked
        [InlineData(true, true, false)]   // the answers were sent
        public void TheDialogShowsOnlyWhileItIsAskedForAndNotYetSubmitted(bool state, bool submitted, bool shows)
        {
            string stateKey = DialogSubmitAndStateType.CloseDialogState.ToString();
            string submitKey = DialogSubmitAndStateType.CloseDialogIsSubmitSuccess.ToString();

            QuestionnaireBaseHelper.WriteConfig(stateKey, state);
            QuestionnaireBaseHelper.WriteConfig(submitKey, submitted);

            Assert.Equal(state.ToString(), QuestionnaireBaseHelper.ReadConfig(stateKey));
            Assert.Equal(shows, QuestionnaireBaseHelper.IsShowDialog(stateKey, submitKey));
        }
    }
}
