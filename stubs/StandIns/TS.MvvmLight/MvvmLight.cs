// Stand-in for the outside TS.MvvmLight library: hands on to the MvvmLight package (GalaSoft.MvvmLight);
// only the WPF frame navigation and the dispatcher call are written here.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TS.MvvmLight
{
    public class BindBase : GalaSoft.MvvmLight.ObservableObject
    {
    }

    public class ViewModelBase : GalaSoft.MvvmLight.ViewModelBase
    {
    }
}

namespace TS.MvvmLight.Command
{
    public class DelegateCommand : GalaSoft.MvvmLight.Command.RelayCommand
    {
        public DelegateCommand(Action execute) : base(execute, true)
        {
        }
    }

    public class DelegateCommand<T> : GalaSoft.MvvmLight.Command.RelayCommand<T>
    {
        public DelegateCommand(Action<T> execute) : base(execute, true)
        {
        }
    }

    public class RelayCommand<T> : GalaSoft.MvvmLight.Command.RelayCommand<T>
    {
        public RelayCommand(Action<T> execute, bool keepTargetAlive) : base(execute, keepTargetAlive)
        {
        }

        public RelayCommand(Action<T> execute) : base(execute, true)
        {
        }

        /// <summary>A CommandParameter written in XAML comes as text: "2" is handed on as 2 to a RelayCommand&lt;int&gt;.</summary>
        public override void Execute(object parameter)
        {
            base.Execute(parameter is IConvertible && !(parameter is T) ? Convert.ChangeType(parameter, typeof(T)) : parameter);
        }
    }
}

namespace TS.MvvmLight.Command
{
    public class RelayCommand : GalaSoft.MvvmLight.Command.RelayCommand
    {
        public RelayCommand(Action execute) : base(execute, true)
        {
        }
    }
}

namespace TS.MvvmLight.Ioc
{
    public class SimpleIoc
    {
        public static GalaSoft.MvvmLight.Ioc.SimpleIoc Default
        {
            get { return GalaSoft.MvvmLight.Ioc.SimpleIoc.Default; }
        }
    }
}

namespace TS.MvvmLight.Messaging
{
    public static class Messenger
    {
        public static GalaSoft.MvvmLight.Messaging.IMessenger Default
        {
            get { return GalaSoft.MvvmLight.Messaging.Messenger.Default; }
        }
    }
}

namespace TS.MvvmLight.Threading
{
    public static class DispatcherHelper
    {
        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public static void SyncRunOnUI(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }
    }
}

namespace TS.MvvmLight.Views
{
    /// <summary>Navigates a Frame to the page configured for a key.</summary>
    public class NavigationService<TKey>
    {
        private readonly Dictionary<TKey, Uri> _pages = new Dictionary<TKey, Uri>();

        public Frame Frame { get; set; }

        public TKey CurrentPageKey { get; private set; }

        public void Configure(TKey key, Uri page)
        {
            _pages[key] = page;
        }

        public void NavigateTo(TKey key)
        {
            if (!_pages.TryGetValue(key, out Uri page))
                throw new ArgumentException("No page is configured for " + key, nameof(key));
            CurrentPageKey = key;
            // Pages change only through a key: the frame keeps no back history to return to.
            Frame.Navigated -= ClearBackHistory;
            Frame.Navigated += ClearBackHistory;
            Frame.Navigate(page);
        }

        private void ClearBackHistory(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            while (Frame.RemoveBackEntry() != null)
            {
            }
        }
    }
}
