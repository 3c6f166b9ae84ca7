/*
 * The settings flyout's body: a control bound to each setting of MainViewModel and the colour
 * scheme.
 */
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Flyouts
{
    public sealed partial class RummiSettingsFlyoutControl : UserControl
    {
        public RummiSettingsFlyoutControl()
        {
            this.InitializeComponent();
        }
    }
}
