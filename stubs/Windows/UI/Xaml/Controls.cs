// Stand-in for Windows.UI.Xaml.Controls and .Controls.Primitives: the controls the code and the
// XAML name, as property holders; Frame navigates between pages, Popup raises Closed.
using System;
using System.Collections.Generic;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Navigation;

namespace Windows.UI.Xaml.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class Control : FrameworkElement
    {
        /// <summary>
        /// Always reports success and moves no focus here; the platform returns false when the
        /// control cannot take focus.
        /// </summary>
        public bool Focus(FocusState value) => true;
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Page : UserControl
    {
        public Frame Frame { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
    }

    public class Frame : ContentControl
    {
        readonly Stack<(Type, object)> _backStack = new Stack<(Type, object)>();
        (Type, object) _current;

        /// <summary>
        /// Creates the page, leaves the old one (OnNavigatedFrom), shows the new one and calls
        /// its OnNavigatedTo.
        /// </summary>
        public bool Navigate(Type sourcePageType, object parameter)
        {
            if (Content != null)
                _backStack.Push(_current);
            Show((sourcePageType, parameter), NavigationMode.New);
            return true;
        }

        public bool Navigate(Type sourcePageType) => Navigate(sourcePageType, null);

        public void GoBack() => Show(_backStack.Pop(), NavigationMode.Back);

        void Show((Type, object) entry, NavigationMode mode)
        {
            var page = (Page)Activator.CreateInstance(entry.Item1);
            page.Frame = this;
            var e = new NavigationEventArgs { Parameter = entry.Item2, NavigationMode = mode };
            (Content as Page)?.OnNavigatedFrom(e);
            _current = entry;
            Content = page;
            Console.WriteLine("Page: " + entry.Item1.Name);
            page.OnNavigatedTo(e);
        }
    }

    public sealed class AppBar : ContentControl { }

    public class Button : ButtonBase { }

    public sealed class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public Brush Foreground { get; set; }
        public double FontSize { get; set; } = 14;
    }

    public class TextBox : Control { }

    public sealed class Image : FrameworkElement
    {
        /// <summary>
        /// Nothing in this stub raises ImageOpened; the platform raises it once an image has
        /// loaded.
        /// </summary>
        public event RoutedEventHandler ImageOpened;
    }

    public class ItemsControl : Control
    {
        /// <summary>
        /// No templates are applied here, so no item has a container.
        /// </summary>
        public DependencyObject ContainerFromItem(object item) => null;
    }

    public class DataTemplateSelector
    {
        public DataTemplate SelectTemplate(object item, DependencyObject container) => SelectTemplateCore(item, container);
        protected virtual DataTemplate SelectTemplateCore(object item, DependencyObject container) => null;
    }

    public sealed class UIElementCollection : List<UIElement> { }

    public class Panel : FrameworkElement
    {
        public UIElementCollection Children { get; } = new UIElementCollection();
        public TransitionCollection ChildrenTransitions { get; set; }
    }

    public sealed class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty ZIndexProperty = DependencyProperty.RegisterAttached("ZIndex", typeof(int), typeof(Canvas), null);
        public static void SetZIndex(UIElement element, int value) => element.SetValue(ZIndexProperty, value);
    }

    public sealed class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public sealed class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public sealed class RowDefinitionCollection : List<RowDefinition> { }

    public sealed class ColumnDefinitionCollection : List<ColumnDefinition> { }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty ColumnSpanProperty = DependencyProperty.RegisterAttached("ColumnSpan", typeof(int), typeof(Grid), new PropertyMetadata(1));

        public RowDefinitionCollection RowDefinitions { get; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; } = new ColumnDefinitionCollection();

        public static void SetRow(FrameworkElement element, int value) => element.SetValue(RowProperty, value);
    }

    public sealed class Border : FrameworkElement
    {
        public Brush Background { get; set; }
        public UIElement Child { get; set; }
    }
}

namespace Windows.UI.Xaml.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        /// <summary>
        /// Nothing in this stub raises Click, while on Windows a pointer or key press does.
        /// </summary>
        public event RoutedEventHandler Click;
    }

    public sealed class Popup : FrameworkElement
    {
        bool _isOpen;

        public UIElement Child { get; set; }
        /// <summary>
        /// Stored only: nothing here closes the popup on an outside tap, as the platform does.
        /// </summary>
        public bool IsLightDismissEnabled { get; set; }

        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                var closing = _isOpen && !value;
                if (value && !_isOpen)
                    Console.WriteLine("Popup: " + Child?.GetType().Name);
                _isOpen = value;
                if (closing)
                    Raise("Closed", null);
            }
        }

        public event EventHandler<object> Closed;
    }
}
