using System.Windows;

namespace LanleZo.Attributes
{
    /// <summary>
    /// Corner radii set on each questionnaire window from TSConfig.json; the window, button and
    /// text box borders of the views bind to them.
    /// </summary>
    public class CommonAttribute
    {
        /// <summary>
        /// The default of 0 gives square corners until a window's value is set.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(CommonAttribute), new PropertyMetadata(new CornerRadius(0)));

        /// <summary>
        /// There are no Get accessors; views read these values through bindings to the window.
        /// </summary>
        public static void SetCornerRadius(Window window, CornerRadius value)
        {
            window.SetValue(CornerRadiusProperty, value);
        }

        public static readonly DependencyProperty BtnCornerRadiusProperty =
            DependencyProperty.RegisterAttached("BtnCornerRadius", typeof(CornerRadius), typeof(CommonAttribute), new PropertyMetadata(new CornerRadius(0)));

        public static void SetBtnCornerRadius(Window window, CornerRadius value)
        {
            window.SetValue(BtnCornerRadiusProperty, value);
        }

        public static readonly DependencyProperty TextBoxCornerRadiusProperty =
            DependencyProperty.RegisterAttached("TextBoxCornerRadius", typeof(CornerRadius), typeof(CommonAttribute), new PropertyMetadata(new CornerRadius(0)));

        public static void SetTextBoxCornerRadius(Window window, CornerRadius value)
        {
            window.SetValue(TextBoxCornerRadiusProperty, value);
        }
    }
}
