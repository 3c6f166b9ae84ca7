/*
 * The statistics flyout's body: a StatsControl for each level.
 */
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Flyouts
{
    public sealed partial class StatsFlyoutControl : UserControl
    {
        public StatsFlyoutControl()
        {
            this.InitializeComponent();
        }
    }
}
