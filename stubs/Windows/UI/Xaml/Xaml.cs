// Stand-in for the rest of Windows.UI.Xaml: resources, templates and styles as holders, and a
// VisualStateManager that only remembers the state asked for.
using System;
using System.Collections.Generic;
using Windows.UI.Xaml.Controls;

namespace Windows.UI.Xaml
{
    /// <summary>
    /// Plain holders for the other Xaml types. VisualStateManager.GoToState only stores the state
    /// name in an attached property and returns true, without running any transitions.
    /// </summary>
    public class ResourceDictionary : Dictionary<object, object> { }

    public class Style : DependencyObject { }

    public class DataTemplate : DependencyObject { }

    public class VisualStateManager : DependencyObject
    {
        internal static readonly DependencyProperty StateProperty = DependencyProperty.RegisterAttached("State", typeof(string), typeof(VisualStateManager), null);

        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            control.SetValue(StateProperty, stateName);
            return true;
        }
    }
}

namespace Windows.UI.Xaml.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, string language);
        object ConvertBack(object value, Type targetType, object parameter, string language);
    }

    public class BindingBase : DependencyObject { }

    public class Binding : BindingBase
    {
        public PropertyPath Path { get; set; }
        public IValueConverter Converter { get; set; }
    }
}

namespace Windows.UI.Xaml
{
    public sealed class PropertyPath : DependencyObject
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; }
    }
}

namespace Windows.UI.Xaml.Navigation
{
    public enum NavigationMode { New, Back, Forward, Refresh }

    public sealed class NavigationEventArgs
    {
        public object Parameter { get; internal set; }
        public NavigationMode NavigationMode { get; internal set; }
    }
}

namespace Windows.UI.Xaml.Input
{
    public sealed class Pointer { }

    public sealed class PointerRoutedEventArgs : RoutedEventArgs
    {
        internal Foundation.Point Position;
        public Pointer Pointer { get; internal set; }
        /// <summary>
        /// Ignores relativeTo and returns the stored Position, unlike the platform, which gives the
        /// point relative to that element.
        /// </summary>
        public Windows.UI.Input.PointerPoint GetCurrentPoint(UIElement relativeTo) => new Windows.UI.Input.PointerPoint { Position = Position };
    }

    public delegate void PointerEventHandler(object sender, PointerRoutedEventArgs e);

    public sealed class KeyRoutedEventArgs : RoutedEventArgs
    {
        public System.VirtualKey Key { get; internal set; }
    }

    public delegate void KeyEventHandler(object sender, KeyRoutedEventArgs e);
}

namespace Windows.UI.Input
{
    public sealed class PointerPoint
    {
        public Foundation.Point Position { get; internal set; }
    }
}

namespace Windows.UI.Xaml.Markup
{
    public interface IComponentConnector
    {
        void Connect(int connectionId, object target);
    }

    public interface IXamlType { }

    public interface IXamlMember { }

    public interface IXamlMetadataProvider
    {
        IXamlType GetXamlType(Type type);
        IXamlType GetXamlType(string fullName);
        XmlnsDefinition[] GetXmlnsDefinitions();
    }

    public struct XmlnsDefinition
    {
    }
}

namespace Windows.UI.Xaml.Automation
{
    public static class AutomationProperties { }
}
