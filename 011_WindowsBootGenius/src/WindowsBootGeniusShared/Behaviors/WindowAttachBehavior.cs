/*
 * Reduced form of the main window behavior for any Window. Setting IsBindingToSystemCommands to
 * true binds the close, maximize, minimize, restore and system-menu commands to handlers that act
 * on the window raising them, and setting it to false clears the window's command bindings.
 * Nothing is logged, and no window is stored.
 */
using System.Windows;
using System.Windows.Input;

namespace WindowsBootGeniusShared.Behaviors
{
    public class WindowAttachBehavior : DependencyObject
    {
        /// <summary>
        /// The change callback does the wiring. Because it runs only on an actual change, repeating
        /// true does not add duplicate bindings.
        /// </summary>
        public static readonly DependencyProperty IsBindingToSystemCommandsProperty =
            DependencyProperty.RegisterAttached("IsBindingToSystemCommands", typeof(bool), typeof(WindowAttachBehavior), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnIsBindingToSystemCommandsCallback));
        public static bool GetIsBindingToSystemCommands(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsBindingToSystemCommandsProperty);
        }

        public static void SetIsBindingToSystemCommands(DependencyObject obj, bool value)
        {
            obj.SetValue(IsBindingToSystemCommandsProperty, value);
        }
        private static void OnIsBindingToSystemCommandsCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as Window;
            // Elements that are not windows are ignored.
            if (element == null)
                return;

            if((bool)e.NewValue)
            {
                // Bind the CommandBinding to execute a system command
                element.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow));
                element.CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, OnMaximizeWindow));
                element.CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinimizeWindow));
                element.CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, OnRestoreWindow));
                element.CommandBindings.Add(new CommandBinding(SystemCommands.ShowSystemMenuCommand, OnShowSystemMenu));
            }
            else
            {
                // This removes every command binding on the window, including ones added by other
                // code.
                element.CommandBindings.Clear();
            }
        }

        private static void OnCloseWindow(object sender, ExecutedRoutedEventArgs e) => SystemCommands.CloseWindow(sender as Window);
        private static void OnMaximizeWindow(object sender, ExecutedRoutedEventArgs e) => SystemCommands.MaximizeWindow(sender as Window);
        private static void OnMinimizeWindow(object sender, ExecutedRoutedEventArgs e) => SystemCommands.MinimizeWindow(sender as Window);
        private static void OnRestoreWindow(object sender, ExecutedRoutedEventArgs e) => SystemCommands.RestoreWindow(sender as Window);
        private static void OnShowSystemMenu(object sender, ExecutedRoutedEventArgs e)
        {
            // ShowSystemMenu takes a screen point in device-independent units.
            var window = sender as Window;
            // Converts the cursor's screen position from device pixels to device-independent
            // units. At 200% scaling, (400, 200) becomes (200, 100).
            SystemCommands.ShowSystemMenu(window, PresentationSource.FromVisual(window).CompositionTarget.TransformFromDevice.Transform(window.PointToScreen(Mouse.GetPosition(window))));
        }
    }
}
