/*
 * Formats a nullable score with an explicit sign, e.g. 5 as +5, -3 as -3 and 0 as 0. Null gives an
 * empty string.
 */
using System;
using Windows.UI.Xaml.Data;

namespace Rummi.Converters
{
    class ScoreConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            var i = (int?)value;
            return i.HasValue ? string.Format("{0:+#;-#;0}", i.Value) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return null;
        }
    }
}
