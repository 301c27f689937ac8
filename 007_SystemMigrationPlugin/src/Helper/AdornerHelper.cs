using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace SystemMigrationPlugin.Helper
{
    /// <summary>
    /// 给Adorner提供支持的帮助类
    /// </summary>
    public class AdornerHelper
    {
        /// <summary>
        /// 附加属性
        /// </summary>
        public static readonly DependencyProperty AdornerContent =
            DependencyProperty.RegisterAttached("AdornerContent", typeof(UIElement), typeof(AdornerHelper),
                                 new PropertyMetadata(null, OnAdornerContentPropertyChanged));

        /// <summary>
        /// 获取AdornerContent属性值
        /// </summary>
        /// <param name="obj">绑定该属性的控件对象</param>
        /// <returns></returns>
        public static UIElement GetAdornerContent(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(AdornerContent);
        }

        /// <summary>
        /// 设置AdornerContent属性值
        /// </summary>
        /// <param name="obj">绑定该属性的控价对象</param>
        /// <param name="value">属性值</param>
        public static void SetAdornerContent(DependencyObject obj, UIElement value)
        {
            obj.SetValue(AdornerContent, value);
        }

        /// <summary>
        /// AdornerContent属性内容发生变更时的回调函数
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnAdornerContentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //属性所属控件对象
            FrameworkElement frameworkElement = d as FrameworkElement;
            // IsLoaded and the Loaded event belong to FrameworkElement, so content attached to any
            // other kind of element is ignored.
            if (frameworkElement == null)
                return;

            //属性值
            UIElement newAdornerContent = e.NewValue as UIElement;

            //如果所属控件未被初始化完成，Adorner层可能为空，因此要先将Adorner加载放置到所属控件的Loaded事件中。
            if (!frameworkElement.IsLoaded)
            {
                // Before load, clearing the value does nothing, because no adorner has been added
                // yet.
                if (newAdornerContent != null)
                {
                    // The handler is declared as null first so the lambda can refer to itself and
                    // detach after its first run. Loaded can fire again when the element re-enters
                    // the tree.
                    RoutedEventHandler loadedEventHandler = null;
                    loadedEventHandler = (s, E) =>
                    {
                        // If the content was cleared or replaced before Loaded fired, this handler
                        // adds nothing; the handler of the current content adds it.
                        if (GetAdornerContent(frameworkElement) == e.NewValue)
                        {
                            AdornerLayer layer = AdornerLayer.GetAdornerLayer(frameworkElement);
                            if (layer == null)
                                throw new System.Exception("获取控件装饰层失败，控件可能没有装饰层！");

                            layer.Add(new Adorner.NormalAdorner(frameworkElement, newAdornerContent));
                        }
                        frameworkElement.Loaded -= loadedEventHandler;
                    };

                    frameworkElement.Loaded += loadedEventHandler;
                    return;
                }
                return;
            }

            //完成所属控件加载的情况下，直接获取Adorner层，没有则抛出异常提示。
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(d as Visual);
            // GetAdornerLayer returns null when no AdornerDecorator, such as a window's, sits
            // above the element.
            if (adornerLayer == null)
                throw new System.Exception("获取控件装饰层失败，控件可能没有装饰层！");

            //先移除诸如过的有旧属性值，再添加新增的属性值
            if (e.OldValue != null)
            {
                // GetAdorners returns an array, so removing an item inside the loop does not
                // disturb the iteration. Only the first NormalAdorner holding the old content is
                // removed.
                // null when the layer holds no adorners for the element.
                var adorners = adornerLayer.GetAdorners(frameworkElement) ?? new System.Windows.Documents.Adorner[0];
                foreach (System.Windows.Documents.Adorner item in adorners)
                {
                    if (item is Adorner.NormalAdorner && (item as Adorner.NormalAdorner).Child == e.OldValue)
                    {
                        //Adorner装饰层中判断取属性与旧属性相一致，则移除旧属性
                        adornerLayer.Remove(item);
                        break;
                    }
                }

            }

            //如果新属性值不为空，则加载新属性
            if (newAdornerContent != null)
            {
                adornerLayer.Add(new Adorner.NormalAdorner(frameworkElement, newAdornerContent));
            }

        }


    }
}
