/*
 * One tile: its value or the joker face in the tile's colour, with the optional ellipse.
 */
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Controls
{
    public sealed partial class StoneControl : UserControl
    {
        public StoneControl()
        {
            this.InitializeComponent();
        }
    }
}
