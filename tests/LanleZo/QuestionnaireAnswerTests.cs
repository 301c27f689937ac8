using System.Collections.ObjectModel;
using System.Linq;
using LanleZo.Helpers;
using LanleZo.Model;
using Xunit;

namespace Tests.LanleZo
{
    public class QuestionnaireAnswerTests
    {
        /// <summary>
        /// Answers get ids 1 to the given count; an answer is checked when its id is in chosen.
        /// </summary>
        private static Topic MakeTopic(string type, int answers, int[] chosen = null, string text = null)
        {
            Topic topic = new Topic { TopicID = 1, TopicTitle = "t", TopicTypes = type };
            for (int id = 1; id <= answers; id++)
            {
                topic.TopicAnswers.Add(new TopicAnswer { AnswerID = id, Answer = "a" + id, CheckState = chosen != null && chosen.Contains(id) });
            }
            // Text topics keep their text on the first answer, RadioText on the chosen one.
            if (text != null)
            {
                topic.TopicAnswers[chosen == null ? 0 : chosen[0] - 1].Text = text;
            }
            return topic;
        }

        [Fact]
        public void EachTopicTypeIsEncodedInTheAnswerAndTheFillOutFlags()
        {
            var topics = new ObservableCollection<Topic>
            {
                MakeTopic("RadioLeft", 3, new[] { 2 }),
                MakeTopic("RadioText", 2, new[] { 1 }, "a_b"),
                MakeTopic("RadioImage", 3),
                MakeTopic("MultiSelectLeft", 3, new[] { 1, 3 }),
                MakeTopic("MultiSelectTwo", 3, new[] { 2 }),
                MakeTopic("GradeLeft", 5, new[] { 5 }),
                MakeTopic("Dropdown", 1, null, "2"),
                MakeTopic("Email", 1, null, "me_x@example.com"),
                MakeTopic("Text", 1),
                MakeTopic("Unknown", 2, new[] { 1 }),
            };

            // Unknown adds no field, so ten topics give nine "_"-separated fields; "_" in typed
            // text is dropped ("a_b" gives "ab"). The flags show 0 for the two unanswered topics,
            // RadioImage and Text.
            Assert.Equal("2_1/ab__13_2_5_3_mex@example.com_", QuestionnaireBaseHelper.ParseAnswer(topics));
            Assert.Equal("1/1/0/1/1/1/1/1/0", QuestionnaireBaseHelper.ParseAnswerFillOut(topics));
        }
    }
}
