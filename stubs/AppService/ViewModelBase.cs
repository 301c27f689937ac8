// Stand-in for the outside application framework's page classes (AppService.ViewBase, AppService.ViewModelBase): a page
// in a TS.UI ModernFrame; at Loaded its view model (set on the page, else found by name: X.Views.NameView ->
// X.ViewModels.NameViewModel) is activated and given the page, at Unloaded it is deactivated; while it is shown, its
// window closes only when the view model's TryClose agrees.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using TS.UI.Controls;
using TS.UI.Presentations;

namespace AppService
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        protected ViewBase _view;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnNotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void OnActive() { }

        public virtual void OnDeactivate() { }

        public virtual void OnViewLoad(ViewBase view)
        {
            _view = view;
        }

        /// <summary>Asked before the page is closed; false keeps it.</summary>
        public virtual bool TryClose()
        {
            return true;
        }
    }

    public class ViewBase : UserControl, INotifyPropertyChanged, IDisposable
    {
        private Window window;

        public ViewBase()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The frame that shows this page.</summary>
        public ModernFrame Frame => VisualTreeHelperEx.GetParentObject<ModernFrame>(this);

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (ReadLocalValue(DataContextProperty) == DependencyProperty.UnsetValue)
            {
                Type type = GetType();
                Type model = type.Assembly.GetType(type.FullName.Replace(".Views.", ".ViewModels.") + "Model");
                if (model != null && typeof(ViewModelBase).IsAssignableFrom(model))
                {
                    DataContext = Activator.CreateInstance(model);
                }
            }
            if (ReadLocalValue(DataContextProperty) is ViewModelBase vm)
            {
                vm.OnActive();
                vm.OnViewLoad(this);
            }
            window = Window.GetWindow(this);
            if (window != null)
            {
                window.Closing -= OnWindowClosing;
                window.Closing += OnWindowClosing;
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            (ReadLocalValue(DataContextProperty) as ViewModelBase)?.OnDeactivate();
            if (window != null) window.Closing -= OnWindowClosing;
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (!e.Cancel && ReadLocalValue(DataContextProperty) is ViewModelBase vm && !vm.TryClose())
            {
                e.Cancel = true;
            }
        }

        public virtual void Dispose()
        {
        }
    }
}
