/*
 * Formats a bound date value as a 24-hour "yyyy-MM-dd HH:mm:ss" string for display; a null value
 * shows the current time instead, and the conversion only runs one way.
 */
using System;
using System.Windows.Data;

namespace PasswordAnalysis.Converters
{
    public  class ConvertTo24:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The value's string is parsed with DateTime.Parse, so an unparseable string
                // throws. A time of 2:05:09 PM renders as 14:05:09.
                DateTime date = DateTime.Parse(value.ToString());
                return date.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
                return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back throws, so bindings that use this converter have to be one-way.
            throw new NotSupportedException();
        }
    }
}
