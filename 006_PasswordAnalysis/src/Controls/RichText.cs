using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace PasswordAnalysis.Controls
{
    /// <summary>
    /// Inline text element. A press of any mouse button raises Click, but Command runs only on a
    /// left-button press.
    /// </summary>
    public class RichText : Run, ICommandSource
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        "Command",
        typeof(ICommand),
        typeof(RichText),
        new FrameworkPropertyMetadata((ICommand)null));

        /// <summary>
        /// Binds two-way by default. The coerce callback turns null into an empty string, so the
        /// getter never returns null.
        /// </summary>
        public static readonly DependencyProperty DecorationTextProperty = DependencyProperty.Register(
        "DecorationText",
        typeof(string),
        typeof(RichText),
        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDecorationTextChanged, CoerceText));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter",
            typeof(object),
            typeof(RichText),
            new FrameworkPropertyMetadata((object)null));
        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget",
            typeof(IInputElement),
            typeof(RichText),
            new FrameworkPropertyMetadata((IInputElement)null));

        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click",
            RoutingStrategy.Bubble,
            typeof(EventHandler<RoutedEventArgs>),
            typeof(RichText));

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }
        public RichText()
        {
            Loaded -= new RoutedEventHandler(RichText_Loaded);
            Loaded += new RoutedEventHandler(RichText_Loaded);
            MouseDown -= new System.Windows.Input.MouseButtonEventHandler(RichText_MouseDown);
            MouseDown += new System.Windows.Input.MouseButtonEventHandler(RichText_MouseDown);
        }

        /// <summary>
        /// This fires for every mouse button, including right and middle.
        /// </summary>
        private void RichText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(ClickEvent));
        }
        private void RichText_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps a single handler when Loaded fires again after a
            // reload. Without it, one click would run Command several times.
            MouseLeftButtonDown -= new MouseButtonEventHandler(RichText_MouseLeftButtonDown);
            MouseLeftButtonDown += new MouseButtonEventHandler(RichText_MouseLeftButtonDown);

            // A bound Text is left alone, because assigning it would replace the binding with a
            // local value.
            if (System.Windows.Data.BindingOperations.GetBinding(this, Run.TextProperty) == null)
            {
                // DecorationText is copied only at load. Later changes to it do not update Text;
                // they only raise DecorationTextChangedEvent.
                Text = DecorationText;
            }
        }

        private void RichText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no Command set, a left click does nothing beyond raising Click.
            if (Command != null)
            {
                Command.Execute(CommandParameter);
            }
        }

        public string DecorationText
        {
            get { return (string)GetValue(DecorationTextProperty); }
            set { SetValue(DecorationTextProperty, value); }
        }

        public ICommand Command
        {
            get { return ((ICommand)GetValue(CommandProperty)); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return this.GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        private static object CoerceText(DependencyObject d, object baseValue)
        {
            if (baseValue == null)
            {
                baseValue = string.Empty;
            }
            return baseValue;
        }

        private static void OnDecorationTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RichText richText = d as RichText;
            if (richText != null)
            {
                // The element is passed as sender with empty EventArgs, so handlers must read
                // DecorationText themselves to get the new value.
                richText.DecorationTextChangedEvent?.Invoke(d, new System.EventArgs());
            }
        }

        public event System.EventHandler DecorationTextChangedEvent;
        public int Length { get; set; }
        public int StartIndex { get; set; } = -1;
    }
    /// <summary>
    /// Observable list of RichText items; it adds nothing to ObservableCollection.
    /// </summary>
    public class RichTextCollection : System.Collections.ObjectModel.ObservableCollection<RichText>
    {

    }
}
