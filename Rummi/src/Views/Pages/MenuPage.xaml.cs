/*
 * The start page: shows the menu on the view model and, once a game is started or resumed
 * (Game.Status becomes Play), shows GamePage.
 */
using System.ComponentModel;
using ReflectionIT.Windows8.Helpers;
using Rummi.Models;
using Rummi.ViewModels;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace Rummi.Views.Pages
{
    public sealed partial class MenuPage : Page
    {
        /// <summary>
        /// Created in the constructor and exposed through NavigationHelper; its LoadState and
        /// SaveState handlers below attach this page to the game and detach it again.
        /// </summary>
        private NavigationHelper navigationHelper;

        public MenuPage()
        {
            this.InitializeComponent();
            this.navigationHelper = new NavigationHelper(this);
            this.navigationHelper.LoadState += navigationHelper_LoadState;
            this.navigationHelper.SaveState += navigationHelper_SaveState;
            // The page binds to the one MainViewModel held by App, so the menu and the game read
            // the same state.
            this.DataContext = this.ViewModel;
        }

        public NavigationHelper NavigationHelper
        {
            get { return this.navigationHelper; }
        }

        private MainViewModel ViewModel
        {
            get { return ((App)Application.Current).ViewModel; }
        }

        private void navigationHelper_LoadState(object sender, LoadStateEventArgs e)
        {
            // Subscribing on every LoadState is balanced by the removal in SaveState; without it,
            // each return to the menu would add another handler, and a page no longer shown could
            // still navigate.
            this.ViewModel.ShowMenuCommand.Execute(null);
            this.ViewModel.Game.PropertyChanged += Game_PropertyChanged;
        }

        private void navigationHelper_SaveState(object sender, SaveStateEventArgs e)
        {
            this.ViewModel.Game.PropertyChanged -= Game_PropertyChanged;
        }

        private void Game_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Status to Play navigates; changes to other properties, and changes
            // of Status to any other state, are ignored.
            if (e.PropertyName == nameof(Game.Status) && this.ViewModel.Game.Status == GameState.Play)
                this.Frame.Navigate(typeof(GamePage));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            this.navigationHelper.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            this.navigationHelper.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Fixed colours, one for each menu entry: resume, easy, medium and hard.
        /// </summary>
        public StoneColor MenuColorResume { get { return StoneColor.Red; } }
        public StoneColor MenuColorEasy { get { return StoneColor.Black; } }
        public StoneColor MenuColorMedium { get { return StoneColor.Yellow; } }
        public StoneColor MenuColorHard { get { return StoneColor.Green; } }
    }
}
