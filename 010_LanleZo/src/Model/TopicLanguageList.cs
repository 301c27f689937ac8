using System.Collections.Generic;

namespace LanleZo.Model
{
    /// <summary>
    /// Root of DefaultTopics.json: the topics and titles of each language, and the topic IDs of
    /// each questionnaire.
    /// </summary>
    public class TopicLanguageList
    {
        public List<TopicList> TopicLists { get; set; }

        public List<Questionnaire> Questionnaires { get; set; }
    }

    public class TopicList
    {
        /// <summary>
        /// The language flag: en, zhcn, zhtw or another two-letter ISO name.
        /// </summary>
        public string Language { get; set; }

        public List<Topic> Topics { get; set; }

        public TitleOrNames TitleOrName { get; set; }
    }

    public class TitleOrNames
    {
        public string CloseTitle { get; set; }

        public string OtherTitle { get; set; }

        public string UnloadTitle { get; set; }
    }
}
