/*
 * Places each visual set on the board grid and supplies its template: the container's Grid row,
 * column and column span are bound to the set's Row, Column and Stones.Count, then the single
 * VisualSet template is returned, with this class also acting as the converter for the span
 * binding.
 */
using Rummi.Models;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;

namespace Rummi.Selectors
{
    class VisualSetDataTemplateSelector : DataTemplateSelector, IValueConverter
    {
        public DataTemplate VisualSet { get; set; }

        protected override DataTemplate SelectTemplateCore(object item, DependencyObject container)
        {
            FrameworkElement fe = container as FrameworkElement;
            fe.SetBinding(Grid.RowProperty, new Binding { Path = new PropertyPath("Row") });
            fe.SetBinding(Grid.ColumnProperty, new Binding { Path = new PropertyPath("Column") });
            fe.SetBinding(Grid.ColumnSpanProperty, new Binding { Path = new PropertyPath("Stones.Count"), Converter = this });

            return VisualSet;


        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.String language)
        {
            // An empty set has a count of 0, which becomes a span of 1; any other count passes
            // through unchanged, so three stones span three columns.
            if ((int)value == 0)
                return 1; // must be at least 1
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.String language)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
