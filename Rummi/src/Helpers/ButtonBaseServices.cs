/*
 * Lets markup turn on a click sound for any button through an attached boolean property. Setting
 * it to true hooks the button's Click event to a handler that plays the ButtonClick sound through
 * SoundHelper, and setting it back to false unhooks the handler.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls.Primitives;

namespace Rummi.Helpers
{
   public class ButtonBaseServices
   {
      public static readonly DependencyProperty PlayClickSoundProperty =
         DependencyProperty.RegisterAttached(
         "PlayClickSound", typeof(bool), typeof(ButtonBaseServices),
         new PropertyMetadata(false, new PropertyChangedCallback(OnPlayClickSoundChanged)));
      /// <summary>
      /// This runs only when the value actually changes, so the property never subscribes a button
      /// twice. Objects that are not a ButtonBase are ignored.
      /// </summary>
      private static void OnPlayClickSoundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         ButtonBase button = d as ButtonBase;
         if (button != null)
         {
            bool newValue = (bool)e.NewValue;

            if (newValue)
               button.Click += source_Click;
            else
               button.Click -= source_Click;
         }
      }

      private static void source_Click(object sender, RoutedEventArgs e)
      {
         SoundHelper.PlayWave(Sounds.ButtonClick);
      }
      public static bool GetPlayClickSound(DependencyObject obj)
      {
         return (bool)obj.GetValue(PlayClickSoundProperty);
      }
      public static void SetPlayClickSound(DependencyObject obj,
         bool value)
      {
         obj.SetValue(PlayClickSoundProperty, value);
      }
   }
}
