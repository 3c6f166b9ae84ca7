/*
 * The points laid towards the initial meld against the level's start value.
 */
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Controls
{
    public sealed partial class StartValueControl : UserControl
    {
        public StartValueControl()
        {
            this.InitializeComponent();
        }
    }
}
