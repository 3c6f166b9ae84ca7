using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace ReflectionIT.Windows8.Converters
{
    /// <summary>
    /// True shows, false collapses; Invert swaps them.
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public bool Invert { get; set; }

        public object Convert(object value, Type typeName, object parameter, string language)
        {
            return (bool)value != Invert ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type typeName, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A value shows, null collapses; Invert swaps them.
    /// </summary>
    public class NullableValueToVisibilityConverter : IValueConverter
    {
        public bool Invert { get; set; }

        public object Convert(object value, Type typeName, object parameter, string language)
        {
            return (value != null) != Invert ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type typeName, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Passes a nullable value through unchanged both ways, so a binding on a nullable property
    /// (such as int?) keeps working.
    /// </summary>
    public class NullableValueConverter : IValueConverter
    {
        public object Convert(object value, Type typeName, object parameter, string language)
        {
            return value;
        }

        public object ConvertBack(object value, Type typeName, object parameter, string language)
        {
            return value;
        }
    }
}
