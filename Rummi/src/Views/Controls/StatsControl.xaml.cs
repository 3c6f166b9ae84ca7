/*
 * One level's statistics: a ScoreControl per player and the level's Reset.
 */
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Controls
{
    public sealed partial class StatsControl : UserControl
    {
        public StatsControl()
        {
            this.InitializeComponent();
        }
    }
}
