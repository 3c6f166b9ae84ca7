/*
 * Turns an integer background choice into the asset path of a background image. Only one-way
 * bindings work, since ConvertBack throws.
 */
using System;
using ReflectionIT.Windows8.Helpers;
using Windows.Foundation;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace Rummi.Converters
{
    class BackgroundImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            var i = (int)value;
            // 0 gives Wood and 1 gives Green. Any other number, including negative ones, falls to
            // Blue.
            switch (i)
            {
                case 0 :
                    return "/Assets/Images/Background/Wood.jpg";
                case 1:
                    return "/Assets/Images/Background/Green.jpg";
                default:
                    return "/Assets/Images/Background/Blue.jpg";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
