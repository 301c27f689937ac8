/*
 * Supplies windows and other elements with the product icon and title through attached properties.
 * Turning IsIconAttach or IsTitleAttach on makes its change callback write Icon or Title onto the
 * same element, where templates can bind to them. The icon is one of two drawing resources, chosen
 * by the trademark that MainAssemblyHelper reports, and the title is copied from the same helper.
 * Turning a flag off writes null back, and in design mode neither callback reads the helper or
 * sets a property.
 */
namespace WindowsBootGeniusShared.Behaviors
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;
    using WindowsBootGeniusShared.Helper;

    /// <summary>
    /// 窗口图标标题附加依赖属性
    /// </summary>
    public class IconTitleBehavior : DependencyObject
    {
        /// <summary>
        /// 是否使用图标
        /// </summary>
        public static readonly DependencyProperty IsIconAttachProperty = DependencyProperty.RegisterAttached("IsIconAttach", typeof(bool), typeof(IconTitleBehavior), new PropertyMetadata(false, OnIsIconAttachCallback));
        /// <summary>
        /// 是否使用标题
        /// </summary>
        public static readonly DependencyProperty IsTitleAttachProperty = DependencyProperty.RegisterAttached("IsTitleAttach", typeof(bool), typeof(IconTitleBehavior), new PropertyMetadata(false, OnIsTitleAttachCallback));
        /// <summary>
        /// 图标图片
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.RegisterAttached("Icon", typeof(ImageSource), typeof(IconTitleBehavior), new PropertyMetadata(null));
        /// <summary>
        /// 标题
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached("Title", typeof(string), typeof(IconTitleBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Both logos are looked up once, when the class is first initialized, so the resources
        /// must already be in the application's resources by then. A missing key, or a resource of
        /// another type, leaves the field null, and the icon that gets set is then null.
        /// </summary>
        private static readonly DrawingImage _iconLogoTS = Application.Current.Resources["Icon_Logo_TS"] as DrawingImage;
        private static readonly DrawingImage _iconLogoAny = Application.Current.Resources["Icon_Logo_Any"] as DrawingImage;

        /// <summary>
        /// 获取依赖属性值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetIsIconAttach(DependencyObject obj) => (bool)obj.GetValue(IsIconAttachProperty);

        /// <summary>
        /// 设置依赖属性值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetIsIconAttach(DependencyObject obj, bool value) => obj.SetValue(IsIconAttachProperty, value);

        /// <summary>
        /// 获取依赖属性值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetIsTitleAttach(DependencyObject obj) => (bool)obj.GetValue(IsTitleAttachProperty);

        /// <summary>
        /// 设置依赖属性值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetIsTitleAttach(DependencyObject obj, bool value) => obj.SetValue(IsTitleAttachProperty, value);

        /// <summary>
        /// 获取依赖属性值
        /// </summary>
        /// <param name="obj"></param>
        public static ImageSource GetIcon(DependencyObject obj) => (ImageSource)obj.GetValue(IconProperty);

        /// <summary>
        /// 设置依赖属性值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetIcon(DependencyObject obj, ImageSource value) => obj.SetValue(IconProperty, value);

        /// <summary>
        /// 获取依赖属性
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string GetTitle(DependencyObject obj) => (string)obj.GetValue(TitleProperty);

        /// <summary>
        /// 设置依赖属性值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetTitle(DependencyObject obj, string value) => obj.SetValue(TitleProperty, value);

        private static void OnIsIconAttachCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The design-mode check comes first, so the designer never reads
            // MainAssemblyHelper.Instance.
            if (DesignerProperties.GetIsInDesignMode(d)) return;
            if ((bool)e.NewValue)
            {
                // String equality here is exact and case-sensitive. Only a trademark of exactly
                // "ANY" selects the Any logo, and every other value, null included, falls through
                // to the TS logo.
                if (MainAssemblyHelper.Instance.Trademark == "ANY")
                {
                    SetIcon(d, _iconLogoAny);
                }
                else
                {
                    SetIcon(d, _iconLogoTS);
                }
            }
            else
            {
                // The callback runs only when the flag changes, so leaving it at its default of
                // false never clears an Icon set directly; only a change from true to false does.
                SetIcon(d, null);
            }
        }

        private static void OnIsTitleAttachCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d)) return;
            if ((bool)e.NewValue)
            {
                // The title is read once, when the flag turns on, and set as a local value that
                // replaces any Title already on the element. Later changes to the helper's Title
                // are copied only if the flag is toggled off and on again.
                SetTitle(d, MainAssemblyHelper.Instance.Title);
            }
            else
            {
                SetTitle(d, null);
            }
        }
    }
}
