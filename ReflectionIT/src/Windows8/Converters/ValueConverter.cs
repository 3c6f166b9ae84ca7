/*
 * XAML value converters for bindings: a bool selects one of two configured objects, a value
 * matched against a target selects Collapsed or Visible, a UTC file time becomes relative "ago"
 * text, a value is run through a format string, and a TimeSpan becomes clock-style text. The
 * converters are independent and share no state. ConvertBack throws on the first three and hands
 * the value back unchanged on the last two.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace ReflectionIT.Windows8.Converters
{
    public class BoolToValueConverter : IValueConverter
    {
        public object ValueFalse { get; set; }
        public object ValueTrue { get; set; }

        public object Convert(object value, Type typeName, object parameter, string language)
        {
            // The unboxing cast requires value to be a boxed bool, so any other input makes the
            // cast throw.
            var valueAsBool = (bool)value;
            if (!valueAsBool)
                return ValueFalse;

            return ValueTrue;
        }

        public object ConvertBack(object value, Type typeName, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }

    public class ValueToVisibilityConverter : IValueConverter
    {
        public bool Invert { get; set; }

        public object Value { get; set; }

        public object Convert(object value, Type typeName, object parameter, string language)
        {
            // A non-null Value overrides the binding parameter as the comparison target, and
            // either is converted to value's runtime type, so a parameter of "2" matches an int 2.
            if (Value != null)
                parameter = System.Convert.ChangeType(Value, value.GetType(), System.Globalization.CultureInfo.CurrentCulture);
            else
                parameter = System.Convert.ChangeType(parameter, value.GetType(), System.Globalization.CultureInfo.CurrentCulture);
            // Without Invert a match collapses the element and any other value shows it; for
            // example value 2, parameter "2" and Invert false give Collapsed.
            if (Invert)
                return value.Equals(parameter) ? Visibility.Visible : Visibility.Collapsed;
            else
                return value.Equals(parameter) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type typeName, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }

    public class FileTimeUtcToAgoTextConverter : IValueConverter
    {
        public object Convert(object value, Type typeName, object parameter, string language)
        {
            // The long is read as a UTC file time; the difference is then taken against UTC now.
            DateTime time = DateTime.FromFileTimeUtc((long)value);
            TimeSpan ts = DateTime.UtcNow.Subtract(time);
            // Example: 1 day 4 hours ago gives "1d 4h ago", while 3 days ago passes the Days > 2
            // test and shows only the local day and month.
            if (ts.Days > 0)
            {
                if (ts.Days > 2)
                    return String.Format("{0:d MMM}", time.ToLocalTime());
                else if (ts.Hours > 0)
                    return string.Format("{0}d {1}h ago", ts.Days, ts.Hours);
                else
                    return string.Format("{0}d ago", ts.Days);
            }
            else if (ts.Hours > 0)
            {
                // Each branch drops a zero second component, so exactly 2 hours gives "2h ago"
                // rather than "2h 0m ago".
                if (ts.Minutes > 0)
                    return string.Format("{0}h {1}m ago", ts.Hours, ts.Minutes);
                else
                    return string.Format("{0}h ago", ts.Hours);
            }
            else if (ts.Minutes > 0)
            {
                if (ts.Seconds > 0)
                    return string.Format("{0}m {1}s ago", ts.Minutes, ts.Seconds);
                else
                    return string.Format("{0}m ago", ts.Minutes);
            }
            else
                return string.Format("{0}s ago", ts.Seconds);
        }

        public object ConvertBack(object value, Type typeName, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }

    public class FormatConverter : IValueConverter
    {
        public string FormatString { get; set; }

        public object Convert(object value, Type typeName, object parameter, string language)
        {

            // A string parameter wins over FormatString, and a non-string parameter is ignored;
            // with no format the value's ToString is used, which throws on a null value.
            string formatString = (parameter as string) ?? FormatString;
            if (!string.IsNullOrEmpty(formatString))
                return string.Format(formatString, value);
            else
                return value.ToString();
        }

        public object ConvertBack(object value, Type typeName, object parameter, string language)
        {
            return value;
        }
    }

    public class TimespanConverter : IValueConverter
    {
        public object Convert(object value, Type typeName, object parameter, string language)
        {
            if (value is TimeSpan)
            {
                TimeSpan ts = (TimeSpan)value;
                // TimeSpan.MaxValue is shown as a placeholder instead of a time.
                if (ts == TimeSpan.MaxValue)
                    return "--:--";
                else if (ts.TotalHours >= 1)
                    return string.Format("{0}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
                else
                    return string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
            }
            // Non-TimeSpan input returns UnsetValue, so the binding falls back to its fallback
            // value.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type typeName, object parameter, string language)
        {
            return value;
        }
    }

}
