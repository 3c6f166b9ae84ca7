/*
 * Holds the app-wide sound player. A static constructor loads each listed sound once into a
 * WaveManager, and PlayWave then plays one by key unless sound is muted or loading failed.
 */
using Windows.ApplicationModel;

namespace Rummi.Helpers
{
   public class SoundHelper
   {
      static bool _initialized;
      static WaveManager _wm;
      /// <summary>
      /// Loading is skipped in the designer. Any exception leaves _initialized false, so later
      /// PlayWave calls do nothing.
      /// </summary>
      static SoundHelper()
      {
         if (!DesignMode.DesignModeEnabled)
         {
            try
            {
               _wm = new WaveManager(0.2f);
               LoadWave(Sounds.PickStone);
               LoadWave(Sounds.DropStone);
               LoadWave(Sounds.TakeStone);
               LoadWave(Sounds.ButtonClick);
               LoadWave(Sounds.GameOver);
               LoadWave(Sounds.NewGame);

               _initialized = true;
            }
            catch
            {
            }
         }
      }

      public static double Volume { get; set; }
      static void LoadWave(Sounds key)
      {
         // The enum name serves as both the key and the file name, so Sounds.PickStone loads
         // Assets/Sounds/PickStone.wav.
         _wm.LoadWave(key.ToString(), "Assets/Sounds/" + key.ToString() + ".wav");
      }

      public static void PlayWave(Sounds key)
      {
         if (!DesignMode.DesignModeEnabled && !IsMuted && _initialized)
         {
            try
            {
               _wm.PlayWave(key.ToString());
            }
            catch
            {
            }
         }
      }
      public static bool IsMuted { get; set; }
   }

}
