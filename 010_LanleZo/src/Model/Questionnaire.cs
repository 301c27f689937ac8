using System.Collections.Generic;

namespace LanleZo.Model
{
    /// <summary>
    /// A questionnaire: 1 close, 2 uninstall, 3 to 5 the other dialogs.
    /// </summary>
    public class Questionnaire
    {
        public int QuestionnaireID { get; set; }

        public List<int> QuestTopiclist { get; set; }
    }
}
