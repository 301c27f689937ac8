// Stand-in for the outside TS.UI.Presentations helpers: a command over delegates, the UI dispatcher call and the visual-tree search.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace TS.UI.Presentations
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public void Execute(object parameter) => execute(parameter);
    }

    public static class DispatcherHelper
    {
        public static Dispatcher UIDispatcher => Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public static void CheckBeginInvokeOnUI(Action action)
        {
            if (UIDispatcher.CheckAccess()) action();
            else UIDispatcher.BeginInvoke(action);
        }
    }

    public static class VisualTreeHelperEx
    {
        /// <summary>First descendant of type T (with the given name, when one is given), or null.</summary>
        public static T GetChildObject<T>(this DependencyObject obj, string name = null) where T : FrameworkElement
        {
            if (obj == null) return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is T t && (string.IsNullOrEmpty(name) || t.Name == name)) return t;
                T found = GetChildObject<T>(child, name);
                if (found != null) return found;
            }
            return null;
        }

        public static T GetParentObject<T>(DependencyObject obj) where T : DependencyObject
        {
            DependencyObject parent = GetParent(obj);
            while (parent != null && !(parent is T)) parent = GetParent(parent);
            return parent as T;
        }

        public static DependencyObject GetParent(DependencyObject obj)
        {
            if (obj == null) return null;
            return obj is Visual || obj is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(obj) : LogicalTreeHelper.GetParent(obj);
        }
    }
}
