/*
 * Picks the XAML template for a stone: jokers get the Joker template, and every other stone gets
 * NormalStone.
 */
using Rummi.Models;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;

namespace Rummi.Selectors
{
    class StoneDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NormalStone { get; set; }
        public DataTemplate Joker { get; set; }


        protected override DataTemplate SelectTemplateCore(object item, DependencyObject container)
        {
            var stone = item as Stone;
            // Only IsJoker decides the template; the stone's value and color play no part.
            if (stone.IsJoker)
                return Joker;
            return NormalStone;
        }
    }
}
