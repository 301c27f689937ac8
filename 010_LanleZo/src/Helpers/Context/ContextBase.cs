/*
 * Base class for view models. OnPropertyChanged raises PropertyChanged, defaulting the property
 * name to the calling member, and does nothing when no handler is attached.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace LanleZo.Helpers.Context
{
    public class ContextBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
