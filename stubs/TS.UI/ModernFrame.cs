// Stand-in for the outside TS.UI frame (TS.UI.Controls.ModernFrame): shows the page a pack URI names and answers
// NavigationCommands.GoToPage (go to the page given as parameter) and BrowseBack (back to the given page, else one step).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TS.UI.Navigations;

namespace TS.UI.Navigations
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri source, object content)
        {
            Source = source;
            Content = content;
        }

        public Uri Source { get; }
        public object Content { get; }
    }
}

namespace TS.UI.Controls
{
    public class ModernFrame : ContentControl
    {
        private readonly Stack<Uri> history = new Stack<Uri>();

        public ModernFrame()
        {
            CommandBindings.Add(new CommandBinding(NavigationCommands.GoToPage, (s, e) => Navigate(ToUri(e.Parameter), true), CanNavigate));
            CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseBack, (s, e) => BrowseBack(ToUri(e.Parameter)), CanNavigate));
        }

        public event EventHandler<NavigationEventArgs> Navigated;

        public Uri Source { get; private set; }

        private static void CanNavigate(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private static Uri ToUri(object parameter)
        {
            if (parameter is Uri uri) return uri;
            string text = parameter as string;
            return string.IsNullOrEmpty(text) ? null : new Uri(text, UriKind.RelativeOrAbsolute);
        }

        /// <summary>Back to the given page when it is in the history, else to that page; without one, one step back.</summary>
        private void BrowseBack(Uri target)
        {
            if (target == null)
            {
                if (history.Count > 0) Navigate(history.Pop(), false);
                return;
            }
            if (history.Contains(target))
            {
                Uri previous;
                do { previous = history.Pop(); } while (previous != target);
            }
            Navigate(target, false);
        }

        private void Navigate(Uri uri, bool keepHistory)
        {
            if (uri == null || uri == Source) return;
            object content = Application.LoadComponent(uri);
            if (keepHistory && Source != null) history.Push(Source);
            (Content as IDisposable)?.Dispose();
            Source = uri;
            Content = content;
            Navigated?.Invoke(this, new NavigationEventArgs(uri, content));
        }
    }
}
