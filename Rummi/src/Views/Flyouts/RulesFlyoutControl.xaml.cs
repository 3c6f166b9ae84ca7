/*
 * The rules of the game, shown in the Rules flyout.
 */
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Flyouts
{
    public sealed partial class RulesFlyoutControl : UserControl
    {
        public RulesFlyoutControl()
        {
            this.InitializeComponent();
        }
    }
}
