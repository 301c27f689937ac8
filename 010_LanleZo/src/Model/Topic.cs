using System.Collections.Generic;

namespace LanleZo.Model
{
    /// <summary>
    /// One question of DefaultTopics.json. TopicTypes is one of RadioLeft, RadioText, RadioImage,
    /// MultiSelectLeft, MultiSelectTwo, GradeLeft, Dropdown, Email, Text.
    /// </summary>
    public class Topic
    {
        public int TopicID { get; set; }

        public string TopicTitle { get; set; }

        public string TopicTypes { get; set; }

        public List<TopicAnswer> TopicAnswers { get; set; } = new List<TopicAnswer>();
    }
}
