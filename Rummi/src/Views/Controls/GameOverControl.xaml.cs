/*
 * Says whether the finished game was won or lost.
 */
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Controls
{
    public sealed partial class GameOverControl : UserControl
    {
        public GameOverControl()
        {
            this.InitializeComponent();
        }
    }
}
