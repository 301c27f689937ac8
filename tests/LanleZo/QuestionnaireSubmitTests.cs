using System.Collections.Concurrent;
using System.Linq;
using LanleZo.GA;
using LanleZo.Helpers;
using LanleZo.Model;
using Xunit;

namespace Tests.LanleZo
{
    public class QuestionnaireSubmitTests
    {
        [Fact]
        public void TopicsLoadWithTheProductNameForEveryQuestionnaireAndLanguage()
        {
            TopicLanguageList list = QuestionnaireBaseHelper.ReadJson<TopicLanguageList>("DefaultTopics.json", "Acme Disk");

            TopicList en = list.TopicLists.First(l => l.Language == "en");
            Assert.Contains("Acme Disk", en.TitleOrName.CloseTitle);
            Assert.Contains("Acme Disk", en.Topics.First(t => t.TopicID == 1).TopicTitle);
            foreach (TopicList language in list.TopicLists)
            {
                Assert.DoesNotContain(language.Topics, t => t.TopicTitle.Contains("{0}"));
                foreach (int id in Enumerable.Range(1, 5))
                {
                    var topicIds = list.Questionnaires.First(q => q.QuestionnaireID == id).QuestTopiclist;
                    Assert.All(topicIds, t => Assert.Contains(language.Topics, topic => topic.TopicID == t));
                }
            }
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(1, false)]
        public void TheAnswerIsSentAndOnlyResultZeroCountsAsSuccess(int resultCode, bool success)
        {
            var events = new ConcurrentQueue<string>();
            var sender = GAQuestionnaire.Sender;
            GAQuestionnaire.Sender = (type, action, label) =>
            {
                events.Enqueue(type + " " + action + " " + label);
                return action == "SubmitAnswer" ? resultCode : 0;
            };
            try
            {
                Assert.Equal(resultCode, QuestionnaireBaseHelper.GAThreadSleep("2_13", DialogTypes.Close.ToString()));
                Assert.Contains("Close SubmitAnswer 2_13", events);
                Assert.Equal(success, events.Any(e => e.StartsWith("Close SubmitSuccessTime")));
            }
            finally
            {
                GAQuestionnaire.Sender = sender;
            }
        }
    }
}
