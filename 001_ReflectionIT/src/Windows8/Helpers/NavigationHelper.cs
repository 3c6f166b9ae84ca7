using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace ReflectionIT.Windows8.Helpers
{
    /// <summary>
    /// Raises LoadState when its page is navigated to and SaveState when it is left, and goes back
    /// through the page's Frame. The state a page saves is kept per page type and given back in
    /// LoadState when that page is returned to (not on a new navigation).
    /// </summary>
    public class NavigationHelper : DependencyObject
    {
        private static readonly Dictionary<Type, Dictionary<string, object>> _pageStates = new Dictionary<Type, Dictionary<string, object>>();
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
            Dictionary<string, object> pageState = null;
            if (e.NavigationMode != NavigationMode.New)
                _pageStates.TryGetValue(_page.GetType(), out pageState);
            LoadState?.Invoke(this, new LoadStateEventArgs(e.Parameter, pageState));
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            var pageState = new Dictionary<string, object>();
            SaveState?.Invoke(this, new SaveStateEventArgs(pageState));
            _pageStates[_page.GetType()] = pageState;
        }
    }
}
