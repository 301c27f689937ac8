// Stand-in for the outside TS.UI.Controls.ModernWindow: a plain Window with a background content key.
using System.Windows;

namespace TS.UI.Controls
{
    public class ModernWindow : Window
    {
        public static readonly DependencyProperty BackgroundContentProperty =
            DependencyProperty.Register("BackgroundContent", typeof(object), typeof(ModernWindow), new PropertyMetadata(null));

        public object BackgroundContent
        {
            get { return GetValue(BackgroundContentProperty); }
            set { SetValue(BackgroundContentProperty, value); }
        }
    }
}
