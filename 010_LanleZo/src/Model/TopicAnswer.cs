/*
 * Holds one selectable answer of a topic for data binding; only CheckState and IsMatchEmail raise
 * change notifications through the inherited OnPropertyChanged, and the other properties notify
 * nothing.
 */
using System.Collections.Generic;

namespace LanleZo.Model
{
    public class TopicAnswer : Helpers.Context.ContextBase
    {
        public int AnswerID { get; set; }

        public string Answer { get; set; }

        private bool _checkState;
        public bool CheckState
        {
            get { return _checkState; }
            set
            {
                // The notification is raised on every set, even when the new value equals the old
                // one.
                _checkState = value;
                OnPropertyChanged("CheckState");
            }
        }
        public string RadioImage { get; set; }

        public string RadioSelectImage { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Starts true, so a new answer counts as matching until code sets it false.
        /// </summary>
        private bool _isMatchEmail = true;

        public bool IsMatchEmail
        {
            get { return _isMatchEmail; }
            set
            {
                _isMatchEmail = value;
                OnPropertyChanged("IsMatchEmail");
            } 
        }

        public bool IsRadioText { get; set; }
        public string Linkstr { get; set; }

        public string LinkInButText { get; set; }
        /// <summary>
        /// Starts as an empty list, so items can be added without a null check.
        /// </summary>
        public List<ComboxList> ComboxLists { get; set; } = new List<ComboxList>();
    }

    public class ComboxList {

        public string ComAnswer { get; set; }

      
    }
}
