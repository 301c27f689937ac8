/*
 * Bindable state for the guide shown after a successful burn. The four guide controls are created
 * once, when the model is built, and kept in SwitchContents keyed by GuidePageType, so switching
 * pages reuses the same control objects. Content holds the control being shown and RadioButtonType
 * the selected page. Each setter returns early on an unchanged value and otherwise raises a change
 * notification with the property name.
 */
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using WindowsBootGenius.Views;
using WindowsBootGeniusShared.Models;

namespace WindowsBootGenius.Models
{
    public class BurnSuccessGuideModel : NotifyPropertyChanged
    {
        /// <summary>
        /// 引导页要显示的内容，业务层赋值
        /// </summary>
        private UserControl content;
        /// <summary>
        /// 引导页要显示的内容，业务层赋值
        /// </summary>
        public UserControl Content
        {
            get { return content; }
            set
            {
                // Assigning the same control instance again raises no notification.
                if (object.Equals(content, value)) return;
                content = value;
                OnPropertyChanged("Content");
            }
        }

        /// <summary>
        /// 页面顺序集合，因为每个页面只需要显示一次，所以可以预先实例化
        /// </summary>
        private ConcurrentDictionary<GuidePageType, UserControl> switchContents = new ConcurrentDictionary<GuidePageType, UserControl>()
        {
            [GuidePageType.BurnGuidePage1] = new BurnGuidePage1(),
            [GuidePageType.BurnGuidePage2] = new BurnGuidePage2(),
            [GuidePageType.BurnGuidePage3] = new BurnGuidePage3(),
            [GuidePageType.BurnGuidePage4] = new BurnGuidePage4()
        };
        /// <summary>
        /// 页面顺序集合，因为每个页面只需要显示一次，所以可以预先实例化
        /// </summary>
        public ConcurrentDictionary<GuidePageType, UserControl> SwitchContents
        {
            get { return switchContents; }
            set
            {
                // Replacing the whole dictionary notifies bindings, but adding or swapping entries
                // inside it does not.
                if (object.Equals(switchContents, value)) return;
                switchContents = value;
                OnPropertyChanged("SwitchContents");
            }
        }

        /// <summary>
        /// 页面切换的标识
        /// </summary>
        private GuidePageType radioButtonType;
        /// <summary>
        /// 页面切换的标识
        /// </summary>
        public GuidePageType RadioButtonType
        {
            get { return radioButtonType; }
            set
            {
                // Enum values compare by value, so setting the page already selected does nothing.
                if (radioButtonType == value) return;
                radioButtonType = value;
                OnPropertyChanged("RadioButtonType");
            }
        }

        /// <summary>
        /// 从哪个方式进入到制作成功页的标识
        /// </summary>
        private EnterBurnSuccessFlag enterBurnSuccessType;
        /// <summary>
        /// 从哪个方式进入到制作成功页的标识
        /// </summary>
        public EnterBurnSuccessFlag EnterBurnSuccessType
        {
            get { return enterBurnSuccessType; }
            set
            {
                // Records how the success page was entered; only an actual change notifies.
                if (enterBurnSuccessType == value) return;
                enterBurnSuccessType = value;
                OnPropertyChanged("EnterBurnSuccessType");
            }
        }
    }
}
