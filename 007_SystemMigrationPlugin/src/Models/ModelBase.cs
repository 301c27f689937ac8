/*
 * Base class for models that notify bindings: NotifyPropertyChange raises PropertyChanged, taking
 * the calling member's name when none is passed, and does nothing when no handler is subscribed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SystemMigrationPlugin.Models
{
    public class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChange([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
