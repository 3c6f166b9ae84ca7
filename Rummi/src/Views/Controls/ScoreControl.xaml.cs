/*
 * One player's statistics: name, total score, games won and lost.
 */
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Controls
{
    public sealed partial class ScoreControl : UserControl
    {
        public ScoreControl()
        {
            this.InitializeComponent();
        }
    }
}
