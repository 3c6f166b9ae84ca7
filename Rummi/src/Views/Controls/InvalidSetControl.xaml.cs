/*
 * Body of HumanPlayer's "Invalid Sets" dialog: what makes a set valid.
 */
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Controls
{
    public sealed partial class InvalidSetControl : UserControl
    {
        public InvalidSetControl()
        {
            this.InitializeComponent();
        }
    }
}
