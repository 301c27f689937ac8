/*
 * Lets a window close through the standard close-window system command. Setting the attached flag
 * to true on a Window adds a binding that routes SystemCommands.CloseWindowCommand to
 * SystemCommands.CloseWindow, and setting it back to false removes the window's command bindings
 * again.
 */
namespace WindowsBootGeniusShared.Behaviors
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// 对话框窗口的系统命令绑定附加依赖属性
    /// </summary>
    public class DialogWindowAttachBehavior : DependencyObject
    {
        /// <summary>
        /// 是否绑定了系统的窗口命令
        /// </summary>
        public static readonly DependencyProperty IsBindingToSystemCommandsProperty = DependencyProperty.RegisterAttached("IsBindingToSystemCommands", typeof(bool), typeof(DialogWindowAttachBehavior), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnIsBindingToSystemCommandsCallback)));

        /// <summary>
        /// 获取依赖属性值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetIsBindingToSystemCommands(DependencyObject obj) => (bool)obj.GetValue(IsBindingToSystemCommandsProperty);

        /// <summary>
        /// 设置依赖属性的值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetIsBindingToSystemCommands(DependencyObject obj, bool value) => obj.SetValue(IsBindingToSystemCommandsProperty, value);

        private static void OnIsBindingToSystemCommandsCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a Window gets the command binding; on any other element the flag is stored but
            // has no effect.
            if (!(d is Window win)) return;
            if ((bool)e.NewValue)
            {
                win.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow));
            }
            else
            {
                // Clear drops every command binding on the window, including any that this
                // behavior did not add.
                win.CommandBindings.Clear();
            }
        }

        /// <summary>
        /// sender is the window whose binding handled the command, so the cast yields that window.
        /// </summary>
        private static void OnCloseWindow(object sender, ExecutedRoutedEventArgs e) => SystemCommands.CloseWindow(sender as Window);
    }
}
