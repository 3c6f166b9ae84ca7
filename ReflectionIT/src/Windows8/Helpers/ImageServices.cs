/*
 * Attached boolean property that fades in any Image it is set on: turning it on hides the image
 * and subscribes to ImageOpened, and when the image opens a storyboard plays the theme fade-in
 * animation on it. Turning the property off removes that handler and shows the image.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Animation;

namespace ReflectionIT.Windows8.Helpers
{
  public class ImageServices
  {
    public static readonly DependencyProperty FadeInProperty = DependencyProperty.RegisterAttached(
      "FadeIn", typeof(bool), typeof(ImageServices), new PropertyMetadata(false, OnFadeInChanged));

    private static void OnFadeInChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var img = d as Image;

      if (img != null)
      {
        // Turning it on zeroes Opacity, so the image stays invisible until the fade-in runs;
        // turning it off shows the image again.
        img.Opacity = (bool)e.NewValue ? 0 : 1;
        if ((bool)e.NewValue)
        {
          // Image is ready
          img.ImageOpened += source_ImageOpened;
        }
        else
        {
          // Removing the handler keeps an image from being animated after the property is cleared.
          img.ImageOpened -= source_ImageOpened;
        }
      }
    }

    private static void source_ImageOpened(object sender, RoutedEventArgs e)
    {
      var img = sender as Image;

      var sb = new Storyboard();
      var fadeAnimation = new FadeInThemeAnimation();
      sb.Children.Add(fadeAnimation);
      Storyboard.SetTarget(fadeAnimation, img);
      sb.Begin();
      // Once the storyboard finishes, Opacity is fixed at 1 so the image stays fully visible.
      sb.Completed += (s, args) => { img.Opacity = 1; };
    }

    /// <summary>
    /// XAML reads and writes the attached property through this Get/Set accessor pair.
    /// </summary>
    public static bool GetFadeIn(DependencyObject obj)
    {
      return (bool)obj.GetValue(FadeInProperty);
    }

    public static void SetFadeIn(DependencyObject obj, bool value)
    {
      obj.SetValue(FadeInProperty, value);
    }
  }
}
