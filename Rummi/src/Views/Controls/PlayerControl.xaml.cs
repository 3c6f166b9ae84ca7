/*
 * Renames the player it is bound to (GamePage's player-name popup).
 */
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Controls
{
    public sealed partial class PlayerControl : UserControl
    {
        public PlayerControl()
        {
            this.InitializeComponent();
        }
    }
}
