/*
 * Turns a validity flag into a color string: Red when false, and the green #008900 when true.
 */
using System;
using ReflectionIT.Windows8.Helpers;
using Windows.Foundation;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace Rummi.Converters
{
    class IsValidConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // A null or non-bool value throws on this unboxing cast.
            var isValid = (bool)value;
            if (!isValid)
                return "Red";
            return "#008900";
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
