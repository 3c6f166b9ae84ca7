// Stand-in for Windows.UI.Xaml's dependency property system: values kept per object, and the
// PropertyChangedCallback runs when a value changes.
using System;
using System.Collections.Generic;
using Windows.UI.Core;

namespace Windows.UI.Xaml
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) : this(defaultValue, null) { }
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }
        public object DefaultValue { get; }
        public PropertyChangedCallback PropertyChangedCallback { get; }
    }

    public sealed class DependencyPropertyChangedEventArgs
    {
        public DependencyProperty Property { get; internal set; }
        public object NewValue { get; internal set; }
    }

    public sealed class DependencyProperty
    {
        internal object Default;
        internal PropertyChangedCallback Changed;

        public static object UnsetValue { get; } = new object();

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata) =>
            new DependencyProperty
            {
                Default = typeMetadata?.DefaultValue ?? (propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null),
                Changed = typeMetadata?.PropertyChangedCallback
            };

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata) =>
            Register(name, propertyType, ownerType, defaultMetadata);
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        /// <summary>
        /// Every object shares the one window's dispatcher here, whatever thread created it; on
        /// Windows it is the dispatcher of the creating thread.
        /// </summary>
        public CoreDispatcher Dispatcher => CoreWindow.GetForCurrentThread().Dispatcher;

        public object GetValue(DependencyProperty dp) => _values.TryGetValue(dp, out var v) ? v : dp.Default;

        public void SetValue(DependencyProperty dp, object value)
        {
            var old = GetValue(dp);
            _values[dp] = value;
            // The changed-callback arguments carry no OldValue here, which the platform also
            // supplies.
            if (!Equals(old, value))
                dp.Changed?.Invoke(this, new DependencyPropertyChangedEventArgs { Property = dp, NewValue = value });
        }
    }
}
