using System;
using Windows.UI.Xaml.Data;

namespace ReflectionIT.Universal.Converters
{
    /// <summary>
    /// Binds an enum of type T to its number, for example a selected index, both ways.
    /// </summary>
    public class EnumToIntConverter<T> : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return System.Convert.ToInt32(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return (T)Enum.ToObject(typeof(T), value);
        }
    }
}
