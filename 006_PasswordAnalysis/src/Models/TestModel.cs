/*
 * Declares a generic INotifyPropertyChanged base, SelectionValue<T>, and an empty Test class
 * deriving from it.
 */
using System.ComponentModel;

namespace PasswordAnalysis.Models
{
    public class SelectionValue<T> : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
    public class Test : SelectionValue<Test>
    {

    }

}
