using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace ReflectionIT.Windows8.Helpers
{
    /// <summary>
    /// Raises LoadState when its page is navigated to and SaveState when it is left, and goes back
    /// through the page's Frame.
    /// </summary>
    public class NavigationHelper : DependencyObject
    {
        private readonly Page _page;

        public NavigationHelper(Page page)
        {
            _page = page;
        }

        public event LoadStateEventHandler LoadState;
        public event SaveStateEventHandler SaveState;

        public void GoBack()
        {
            _page.Frame.GoBack();
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            LoadState?.Invoke(this, new LoadStateEventArgs());
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            SaveState?.Invoke(this, new SaveStateEventArgs());
        }
    }
}
