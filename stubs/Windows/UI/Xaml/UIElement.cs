// Stand-in for Windows.UI.Xaml's UIElement and FrameworkElement: plain properties, no layout or
// drawing; their events are raised by the host, the XAML loader and tests through Raise.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Windows.Foundation;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Pointer = Windows.UI.Xaml.Input.Pointer;

namespace Windows.UI.Xaml
{
    /// <summary>
    /// Plain holders for the element types: properties keep what is set, Parent stays null,
    /// SetBinding does nothing, and events fire only through Raise, which invokes the handler field
    /// it finds by reflection.
    /// </summary>
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum GridUnitType { Auto, Pixel, Star }
    public enum FocusState { Unfocused, Pointer, Keyboard, Programmatic }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left, Top, Right, Bottom;
    }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
    }

    public class RoutedEventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public sealed class SizeChangedEventArgs : RoutedEventArgs
    {
        public Size NewSize { get; internal set; }
    }

    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public class UIElement : DependencyObject
    {
        readonly List<Pointer> _captures = new List<Pointer>();

        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
        public Transform RenderTransform { get; set; }
        public IReadOnlyList<Pointer> PointerCaptures => _captures;

        public event PointerEventHandler PointerPressed;
        public event PointerEventHandler PointerMoved;
        public event PointerEventHandler PointerReleased;
        public event PointerEventHandler PointerCanceled;
        public event PointerEventHandler PointerCaptureLost;
        public event KeyEventHandler KeyDown;

        public bool CapturePointer(Pointer value)
        {
            _captures.Add(value);
            return true;
        }

        public void ReleasePointerCapture(Pointer value) => _captures.Remove(value);

        /// <summary>
        /// Raises the event of that name on this element with these arguments, as the platform
        /// would on input or layout.
        /// </summary>
        public void Raise(string eventName, object args) => Raise(this, eventName, args);

        internal static void Raise(object source, string eventName, object args)
        {
            for (var t = source.GetType(); t != null; t = t.BaseType)
            {
                var handler = t.GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)?.GetValue(source) as Delegate;
                if (handler == null)
                    continue;
                try { handler.DynamicInvoke(source, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Throw(e.InnerException); }
                return;
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        public object DataContext { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public double ActualWidth { get; set; }
        public double ActualHeight { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public object Tag { get; set; }
        public Style Style { get; set; }
        /// <summary>
        /// Parent has no setter here, so it is always null, unlike the platform, where it gives the
        /// parent in the element tree.
        /// </summary>
        public DependencyObject Parent { get; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        public event RoutedEventHandler Loaded;
        public event SizeChangedEventHandler SizeChanged;

        /// <summary>
        /// Empty here, unlike the platform, where the binding keeps the property updated from its
        /// source.
        /// </summary>
        public void SetBinding(DependencyProperty dp, BindingBase binding) { }
    }
}
