using System.Windows;
using System.Windows.Input;

namespace WindowsBootGeniusShared.Behaviors
{
    /// <summary>
    /// Runs a view model's command when an element is loaded or unloaded; the element is the command's
    /// parameter. Pages and the main window's frame use it to reach their view models.
    /// </summary>
    public class CommandBehavior : DependencyObject
    {
        public static readonly DependencyProperty LoadedCommandProperty =
            DependencyProperty.RegisterAttached("LoadedCommand", typeof(ICommand), typeof(CommandBehavior), new PropertyMetadata(null, OnCommandChanged));

        public static readonly DependencyProperty UnloadedCommandProperty =
            DependencyProperty.RegisterAttached("UnloadedCommand", typeof(ICommand), typeof(CommandBehavior), new PropertyMetadata(null, OnCommandChanged));

        public static ICommand GetLoadedCommand(DependencyObject obj) => (ICommand)obj.GetValue(LoadedCommandProperty);

        public static void SetLoadedCommand(DependencyObject obj, ICommand value) => obj.SetValue(LoadedCommandProperty, value);

        public static ICommand GetUnloadedCommand(DependencyObject obj) => (ICommand)obj.GetValue(UnloadedCommandProperty);

        public static void SetUnloadedCommand(DependencyObject obj, ICommand value) => obj.SetValue(UnloadedCommandProperty, value);

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is FrameworkElement element) || e.OldValue != null)
                return;
            if (e.Property == LoadedCommandProperty)
                element.Loaded += (s, a) => GetLoadedCommand(element)?.Execute(element);
            else
                element.Unloaded += (s, a) => GetUnloadedCommand(element)?.Execute(element);
        }
    }
}
