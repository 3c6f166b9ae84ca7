/*
 * Code-behind for the menu panel: the constructor shows the package version and subscribes to the
 * colour scheme of the app-wide StoneColorConverter1 resource. When that scheme changes, the four
 * menu colour properties are re-announced through PropertyChanged so bindings read them again. All
 * three level buttons share one handler that raises StartLevelClicked with empty arguments and
 * starts the level named in the clicked button's Tag through StartLevelCommand.
 */
using ReflectionIT.Windows8.Helpers;
using Rummi.Converters;
using Rummi.Models;
using Rummi.Views.Flyouts;
using System;
using System.ComponentModel;
using Windows.ApplicationModel;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Rummi.Views.Controls
{
    public sealed partial class MenuControl : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler StartLevelClicked;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying to a local means a subscriber removed between the null check and the call
            // cannot cause a null dereference.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void ColorScheme_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(MenuColorResume));
            OnPropertyChanged(nameof(MenuColorEasy));
            OnPropertyChanged(nameof(MenuColorMedium));
            OnPropertyChanged(nameof(MenuColorHard));
        }

        public MenuControl()
        {
            this.InitializeComponent();
            tbVersion.Text = "Version " + Package.Current.Id.GetVersion();
            // The resource must exist and be a StoneColorConverter; otherwise the cast gives null
            // and the next line throws.
            var scc = Application.Current.Resources["StoneColorConverter1"] as StoneColorConverter;
            scc.ColorScheme.PropertyChanged += ColorScheme_PropertyChanged;
        }

        private void ButtonRules_Click(object sender, RoutedEventArgs e)
        {
            RulesFlyout.Current.ShowIndependent();
        }

        private void ButtonSettings_Click(object sender, RoutedEventArgs e)
        {
            RummiSettingsFlyout.Current.ShowIndependent();
        }

        private void ButtonResume_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).ViewModel.ResumeCommand.Execute(null);
        }

        private void ButtonLevel_Click(object sender, RoutedEventArgs e)
        {
            OnStartLevelClicked();
            ((App)Application.Current).ViewModel.StartLevelCommand.Execute(((Button)sender).Tag);
        }

        private void OnStartLevelClicked()
        {
            var handler = StartLevelClicked;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each getter always returns the same colour, so only the scheme's change notification
        /// makes bindings re-evaluate.
        /// </summary>
        public StoneColor MenuColorResume { get { return StoneColor.Red; } }
        public StoneColor MenuColorEasy { get { return StoneColor.Black; } }
        public StoneColor MenuColorMedium { get { return StoneColor.Yellow; } }
        public StoneColor MenuColorHard { get { return StoneColor.Green; } }
    }
}
