using System;
using System.Threading.Tasks;
using ReflectionIT.Universal.Helpers;
using Windows.ApplicationModel;
using Windows.Storage;
using Windows.System;

namespace ReflectionIT.Windows8.Helpers.Contracts
{
    /// <summary>
    /// Opens the app's review page in the store, and asks the user for a review once a counted
    /// action has happened count times.
    /// </summary>
    public class ReviewHelper
    {
        public static readonly ReviewHelper Value = new ReviewHelper();

        public async Task ReviewAsync()
        {
            await Launcher.LaunchUriAsync(new Uri("ms-windows-store:REVIEW?PFN=" + Package.Current.Id.FamilyName));
        }

        /// <summary>
        /// Counts each call in the local (or, with roaming, the roaming) settings; the call that
        /// reaches count asks, later calls never ask again.
        /// </summary>
        public async Task AskForReviewAfter(string appName, int count, bool roaming)
        {
            var calls = new SettingValue<int>(roaming ? ApplicationData.Current.RoamingSettings : ApplicationData.Current.LocalSettings, "ReviewHelperCount", 0);
            calls.Value++;
            if (calls.Value == count &&
                await MessageBox.ShowAsync(string.Format("Do you like {0}? Please take a moment to rate and review it in the store.", appName), "Review " + appName, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                await ReviewAsync();
            }
        }
    }
}
