using GalaSoft.MvvmLight.Messaging;
using WindowsBootGenius.ViewModels;
using WindowsBootGeniusShared.Models;
using Xunit;

namespace Tests.WindowsBootGenius
{
    public class GuideStepTests
    {
        [Fact]
        public void AStepButtonSendsItsPageAsTheXamlWritesIt()
        {
            object received = null;
            var recipient = new object();
            Messenger.Default.Register<GuidePageType>(recipient, BurnGuideStepToken.Page, page => received = page);
            try
            {
                // The guide's buttons hand their CommandParameter over as text.
                new BurnGuidePage1VM().ExecuteJumpTutorialPage.Execute("3");
                Assert.Equal(GuidePageType.BurnGuidePage3, received);
            }
            finally
            {
                Messenger.Default.Unregister(recipient);
            }
        }
    }
}
