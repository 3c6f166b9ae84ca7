/*
 * Maps a boolean to a grid column index: 2 for true and 0 for false, the reverse of
 * AdControlColumnConverter.
 */
using System;
using Windows.UI.Xaml.Data;

namespace Rummi.Converters
{
    class ButtonsColumnConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return (bool)value ? 2 : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
