/*
 * Provides a clickable text run for flow documents that raises a bubbling Click event and can run
 * a bound command. The constructor hooks Loaded and MouseDown. Loaded then hooks left-button
 * handling and, unless Text is data-bound, copies DecorationText into Text. Any mouse button
 * raises Click, while only the left button runs Command with CommandParameter. DecorationText is
 * coerced so that it is never null, and each change of it raises DecorationTextChangedEvent.
 */
namespace WindowsBootGeniusShared.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;

    /// <summary>
    /// 可点击并可执行命令的富文本片段
    /// </summary>
    public class RichText : Run, ICommandSource
    {
        #region Events

        /// <summary>
        /// 点击事件
        /// </summary>
        public event RoutedEventHandler Click
        {
            add { this.AddHandler(RichText.ClickEvent, value); }
            remove { this.RemoveHandler(RichText.ClickEvent, value); }
        }

        /// <summary>
        /// Raised from the DecorationText change callback with this run as sender and empty event
        /// args. The new text is not passed, so handlers must read it from DecorationText.
        /// </summary>
        public event EventHandler DecorationTextChangedEvent;

        #endregion

        #region Consts

        /// <summary>
        /// 定义了 Command 的依赖属性.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command",
            typeof(ICommand),
            typeof(RichText),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// 定义了 DecorationText 的依赖属性.
        /// </summary>
        public static readonly DependencyProperty DecorationTextProperty = DependencyProperty.Register(
            "DecorationText",
            typeof(string),
            typeof(RichText),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, RichText.OnDecorationTextChanged, RichText.CoerceText));

        /// <summary>
        /// 定义了 CommandParameter 的依赖属性.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter",
            typeof(object),
            typeof(RichText),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// 定义了 CommandTarget 的依赖属性.
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register(
            "CommandTarget",
            typeof(IInputElement),
            typeof(RichText),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// 用户单击时创建的路由事件
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(EventHandler<EventArgs>), typeof(RichText));

        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public RichText()
        {
            // Removing a handler before adding it keeps exactly one subscription to each event; in
            // a freshly constructed object the removals do nothing.
            Loaded -= RichText_Loaded;
            Loaded += RichText_Loaded;
            MouseDown -= RichText_MouseDown;
            MouseDown += RichText_MouseDown;
        }

        #region Event functions

        private void RichText_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Click is raised for any mouse button, so a right click also reaches Click handlers,
            // while the command below runs for the left button only.
            this.RaiseEvent(new RoutedEventArgs(RichText.ClickEvent));
        }

        private void RichText_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the run is unloaded and reloaded. Removing the handler
            // before adding it keeps one click from running the command twice.
            MouseLeftButtonDown -= RichText_MouseLeftButtonDown;
            MouseLeftButtonDown += RichText_MouseLeftButtonDown;
            // A binding on Text takes precedence. Only when Text is unbound is it overwritten with
            // DecorationText, which also replaces any Text set directly. The copy happens only at
            // load, so later DecorationText changes do not reach Text here.
            if (BindingOperations.GetBinding(this, TextProperty) == null) Text = DecorationText;
        }

        private void RichText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no command set, a left click does nothing beyond the Click event raised on
            // MouseDown.
            if (Command != null)
            {
                Command.Execute(CommandParameter);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// 获取或设置装饰文本
        /// </summary>
        public string DecorationText
        {
            get { return (string)this.GetValue(RichText.DecorationTextProperty); }
            set { this.SetValue(RichText.DecorationTextProperty, value); }
        }

        /// <summary>
        /// 获取或设置作为该控件的 <see cref="CommandProperty"/> 的 <see cref="ICommand"/>。
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)this.GetValue(RichText.CommandProperty); }
            set { this.SetValue(RichText.CommandProperty, value); }
        }

        /// <summary>
        /// 获取或设置作为该控件的 <see cref="CommandParameterProperty"/> 的 <see cref="object"/>。
        /// </summary>
        public object CommandParameter
        {
            get { return this.GetValue(RichText.CommandParameterProperty); }
            set { this.SetValue(RichText.CommandParameterProperty, value); }
        }

        /// <summary>
        /// 获取或设置作为该控件的 <see cref="CommandTargetProperty"/> 的 <see cref="IInputElement"/>。
        /// </summary>
        public IInputElement CommandTarget
        {
            get { return (IInputElement)this.GetValue(RichText.CommandTargetProperty); }
            set { this.SetValue(RichText.CommandTargetProperty, value); }
        }

        /// <summary>
        /// 该控件在文本集合中的起始位置
        /// </summary>
        public int StartIndex { get; set; } = -1;

        /// <summary>
        /// 该控件在文本集合中的字符数
        /// </summary>
        public int Length { get; set; }

        #endregion

        #region utility

        private static object CoerceText(DependencyObject d, object baseValue)
        {
            // Coercion turns a null assignment into an empty string, so DecorationText reads back
            // as empty rather than null, and the copy into Text at load never writes null.
            if (baseValue == null)
                baseValue = string.Empty;
            return baseValue;
        }

        private static void OnDecorationTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback receives the property owner as a plain DependencyObject, so it is cast
            // before the event is raised. Subscribers get that same object as sender.
            var obj = d as RichText;
            obj?.DecorationTextChangedEvent?.Invoke(d, new EventArgs());
        }
        #endregion
    }
}
