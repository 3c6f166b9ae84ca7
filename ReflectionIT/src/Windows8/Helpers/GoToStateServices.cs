/*
 * Attached property whose value names a visual state: each new value sends the Control it is set
 * on to the state of that name.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace ReflectionIT.Windows8.Helpers
{
  public class GoToStateServices
  {
    public static readonly DependencyProperty BindingProperty = DependencyProperty.RegisterAttached(
      "Binding", typeof(object), typeof(GoToStateServices), new PropertyMetadata(null, OnBindingChanged));

    private static void OnBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as Control;
      if (control != null && e.NewValue != null)
      {
        VisualStateManager.GoToState(control, e.NewValue.ToString(), true);
      }
    }

    public static object GetBinding(DependencyObject obj)
    {
      return obj.GetValue(BindingProperty);
    }

    public static void SetBinding(DependencyObject obj, object value)
    {
      obj.SetValue(BindingProperty, value);
    }
  }
}
