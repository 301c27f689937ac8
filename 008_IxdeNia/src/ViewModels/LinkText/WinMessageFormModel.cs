/*
 * View model holding a template name. Setting SelectTemplate raises property-changed, so a bound
 * view can switch templates.
 */
namespace IxdeNia.ViewModels.LinkText
{
    public class WinMessageFormModel: LanleZo.Helpers.Context.ContextBase
    {
        /// <summary>
        /// The only constructor overwrites this default with its argument.
        /// </summary>
        private string _selectTemplate = "UserDealPrivacyPolicy";
        public string SelectTemplate
        {
            set
            {
                _selectTemplate = value;
                OnPropertyChanged(nameof(SelectTemplate));
            }
            get
            {
                return _selectTemplate;
            }
            
        }
        public WinMessageFormModel(string select)
        {
            SelectTemplate = select;
        }
    }
}
