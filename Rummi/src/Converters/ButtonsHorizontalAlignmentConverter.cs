/*
 * Turns a boolean into a horizontal alignment: Right for true and Left for false. Only one-way
 * bindings work, because ConvertBack throws.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace Rummi.Converters
{
    class ButtonsHorizontalAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {

            return (bool)value ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
