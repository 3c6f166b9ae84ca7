/*
 * Turns a stone color number into a SolidColorBrush whose color follows the ColorScheme roaming
 * setting. Brushes are cached per stone color in _brushes, so each color's brush is built once and
 * then reused. The callback given to SettingValue clears that cache. If the value it gets is above
 * -1 and a game is loaded, it also asks the game to update its colors. Brushes requested after
 * that are built from the current scheme.
 */
using System;
using System.Collections.Generic;
using ReflectionIT.Universal.Helpers;
using ReflectionIT.Windows8.Helpers;
using Rummi.Models;
using Windows.ApplicationModel;
using Windows.Storage;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml;

namespace Rummi.Converters
{
    class StoneColorConverter : IValueConverter
    {
        public SettingValue<int> ColorScheme { get; private set; }

        /// <summary>
        /// Outside design mode, binds ColorScheme to the roaming setting of that name with default
        /// 0. In design mode the property stays null.
        /// </summary>
        public StoneColorConverter()
        {
            // SettingValue need a non-null Current => Check DesignModeEnabled
            if (!DesignMode.DesignModeEnabled)
                ColorScheme = new SettingValue<int>(ApplicationData.Current.RoamingSettings, "ColorScheme", 0, (i) =>
                {
                    // Clearing before the game refresh means brushes requested afterwards are
                    // built for the new scheme instead of coming from the old cache.
                    _brushes.Clear();
                    var vm = ((App)Application.Current).ViewModel;
                    // A value of -1 or below only clears the cache. The game refresh also needs
                    // both the view model and a loaded game.
                    if (i > -1 && vm != null && vm.Game != null)
                        vm.Game.UpdateColor();
                });
        }

        // Performance: Remember brush that belongs to StoneColor
        Dictionary<StoneColor, SolidColorBrush> _brushes = new Dictionary<StoneColor, SolidColorBrush>();

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // The bound value is unboxed as an int first and then cast to the enum.
            var sc = (StoneColor)(int)value;
            string c = string.Empty;
            SolidColorBrush scb;
            // A cache hit skips the scheme lookup entirely, so the scheme only matters when a
            // brush is first built.
            if (!_brushes.TryGetValue(sc, out scb))
            {
                // Schemes 3 and 4 have their own full palettes. 0, 1, 2 and any other value use
                // the regular palette below.
                if (ColorScheme.Value == 3)
                {
                    switch (sc)
                    {
                        case StoneColor.Red:
                            c = ("#EA2E49");
                            break;
                        case StoneColor.Green:
                            c = ("#28E10F");
                            break;
                        case StoneColor.Black:
                            c = ("#0CDBE8");
                            break;
                        case StoneColor.Yellow:
                            c = ("#FF4985");
                            break;
                    }
                }
                else if (ColorScheme.Value == 4)
                {
                    switch (sc)
                    {
                        case StoneColor.Red:
                            c = ("#FF0000"); 
                            break;
                        case StoneColor.Green:
                            c = ("#FF009E");
                            break;
                        case StoneColor.Black:
                            c = ("#00CE00");
                            break;
                        case StoneColor.Yellow:
                            c = ("#FFF100");
                            break;
                    }
                }
                else // colorblind ore regular colours
                {
                    switch (sc)
                    {
                        case StoneColor.Red:
                            c = ("#FF0000"); 
                            break;
                        case StoneColor.Green:
                            // Scheme 1 swaps green for blue #1A8BFF. Scheme 2 does the same for
                            // yellow, so scheme 2 gives Yellow #1A8BFF and Green #008900.
                            c = ColorScheme.Value == 1 ? "#1A8BFF" : "#008900";
                            break;
                        case StoneColor.Black:
                            c = ("#181818");
                            break;
                        case StoneColor.Yellow:
                            c = ColorScheme.Value == 2 ? "#1A8BFF" : "#FF9900";
                            break;
                    }
                }

                // The new brush is stored so later calls for this stone color reuse it until the
                // setting callback clears the cache.
                scb = new SolidColorBrush(c.ToColor());
                _brushes.Add(sc, scb);
            }
            return scb;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
