/*
 * The Rules, Settings and Statistics flyouts, with the members of Windows 8.1's SettingsFlyout
 * their callers use: each shows its control in a light-dismiss Popup. Show (from the settings
 * pane) and ShowIndependent (from within the app) open it alike.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls.Primitives;

namespace Rummi.Views.Flyouts
{
    public class FlyoutHost<T> where T : UIElement, new()
    {
        public void Show()
        {
            this.ShowIndependent();
        }

        public void ShowIndependent()
        {
            new Popup { Child = new T(), IsLightDismissEnabled = true, IsOpen = true };
        }
    }

    public sealed class RulesFlyout : FlyoutHost<RulesFlyoutControl>
    {
        public static RulesFlyout Current { get; } = new RulesFlyout();
    }

    public sealed class RummiSettingsFlyout : FlyoutHost<RummiSettingsFlyoutControl>
    {
        public static RummiSettingsFlyout Current { get; } = new RummiSettingsFlyout();
    }

    public sealed class StatsFlyout : FlyoutHost<StatsFlyoutControl>
    {
        public static StatsFlyout Current { get; } = new StatsFlyout();
    }
}
