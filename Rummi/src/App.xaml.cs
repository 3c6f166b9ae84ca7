using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.DataTransfer;
using Windows.ApplicationModel.Resources;
using Windows.UI.ApplicationSettings;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Notifications;
using NotificationsExtensions.TileContent;
using Rummi.Models.Stats;
using Rummi.ViewModels;
using Rummi.Views.Pages;
using ReflectionIT.Windows8.Helpers;
using Rummi.Views.Flyouts;
using Microsoft.ApplicationInsights;
using Windows.UI.Xaml.Markup;

namespace Rummi
{
    public sealed partial class App : Application
    {
        private TransitionCollection transitions;
        private static TelemetryClient TelemetryClient;

        public static void TrackEvent(string eventname)
        {
            try
            {
                var tc = TelemetryClient;
                if (tc != null)
                    tc.TrackEvent(eventname);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Initializes the singleton application object.  This is the first line of authored code
        /// executed, and as such is the logical equivalent of main() or WinMain().
        /// </summary>
        public App()
        {
            this.UnhandledException += App_UnhandledException;
            this.InitializeComponent();
            this.Suspending += OnSuspending;
        }

        /// <summary>
        /// Shows MasterPage as the window's content; RootFrame_Loaded does the rest.
        /// </summary>
        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            var root = new MasterPage();
            root.Loaded += RootFrame_Loaded;
            Window.Current.Content = root;
            Window.Current.Activate();
        }

        /// <summary>
        /// Invoked when an unhandled exception occurs
        /// </summary>
        private void App_UnhandledException(object sender, Windows.UI.Xaml.UnhandledExceptionEventArgs e)
        {
            var ex = e.Exception;
            ReportException(ex);
            var tc = TelemetryClient;
            if (tc != null)
                tc.TrackException(ex);
        }

        public void ReportException(Exception ex)
        {
            var vm = this.ViewModel;
            if (vm != null && vm.Game != null && vm.Game.JsonStartGame != null)
            {
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(vm.Game.JsonStartGame);
                ReflectionIT.Windows8.Helpers.LittleWatson.ReportException(ex, "Rummi", json);
                ReflectionIT.Windows8.Helpers.LittleWatson.ReportException(ex, "Rummi", vm.Game.Log.ToString().Right(1000));
            }
            else
            {
                ReflectionIT.Windows8.Helpers.LittleWatson.ReportException(ex, "Rummi", "");
            }
        }

        /// <summary>
        /// First content
        /// </summary>
        private async void RootFrame_Loaded(object sender, RoutedEventArgs e)
        {
            var root = sender as MasterPage;
            var vm = this.ViewModel;
            if (vm.Game == null)
                await vm.InitAsync();

            if (root.ContentFrame.Content == null)
                if (!root.ContentFrame.Navigate(typeof(MenuPage), null))
                    throw new Exception("Failed to create initial page");

            SettingsPane.GetForCurrentView().CommandsRequested += this.App_CommandsRequested;
            DataTransferManager.GetForCurrentView().DataRequested += this.App_DataRequested;
            CoreWindow.GetForCurrentThread().Activated += this.App_Activated;
        }

        /// <summary>
        /// Update the tile when the window is deactivated
        /// </summary>
        private void App_Activated(CoreWindow sender, WindowActivatedEventArgs args)
        {
            if (args.WindowActivationState == CoreWindowActivationState.Deactivated)
            {
                try
                {
                    var vm = this.ViewModel;
                    vm.UpdateTile();
                }
                catch
                {
                }
            }
        }

        private void RootFrame_FirstNavigated(object sender, NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Invoked when application execution is being suspended.  Application state is saved
        /// without knowing whether the application will be terminated or resumed with the contents
        /// of memory still intact.
        /// </summary>
        /// <param name="sender">The source of the suspend request.</param>
        /// <param name="e">Details about the suspend request.</param>
        private async void OnSuspending(object sender, SuspendingEventArgs e)
        {
            var deferral = e.SuspendingOperation.GetDeferral();
            try
            {
                Models.Stats.Stats.Current.Save();
                await Models.Game.Current.SaveAsync();
            }
            catch { }
            deferral.Complete();
        }

        /// <summary>
        /// Gets the ViewModel.
        /// </summary>
        /// <value>The ViewModel.</value>
        internal MainViewModel ViewModel
        {
            get
            {
                object viewModel;
                return this.Resources.TryGetValue("MainViewModel1", out viewModel)
                    ? viewModel as MainViewModel
                    : null;
            }
        }

        private async void App_DataRequested(DataTransferManager sender, DataRequestedEventArgs args)
        {
            try { TrackEvent("Share/Shared"); } catch { }

            var dataPackage = args.Request.Data;
            try
            {
                var vm = this.ViewModel;
                string text = "I'm playing Rummi";
                if (vm.Game.WonLooseText != null && vm.Game.IsFinished)
                    text = "I just " + vm.Game.WonLooseText.ToLower() + " my Rummi game ";
                dataPackage.SetText(text + " on Window 8. #rummikub #windows8 http://apps.microsoft.com/windows/app/rummi/223b3236-7878-4544-bc04-a513388dd971");
                dataPackage.Properties.Title = "Rummi";
                dataPackage.Properties.Description = "Share game status";
            }
            catch (Exception exc)
            {
                args.Request.FailWithDisplayText(exc.Message);
            }
        }

        /// <summary>
        /// Invoked when the application Settings-window should be shown
        /// </summary>
        private void App_CommandsRequested(SettingsPane sender, SettingsPaneCommandsRequestedEventArgs args)
        {
            try
            {
                var sc = new SettingsCommand("Settings", "Settings", (command) => { RummiSettingsFlyout.Current.Show(); });
                args.Request.ApplicationCommands.Add(sc);

                sc = new SettingsCommand("Rules", "Rules", (command) => { RulesFlyout.Current.Show(); });
                args.Request.ApplicationCommands.Add(sc);

                sc = new SettingsCommand("Stats", "Statistics", (command) => { Views.Flyouts.StatsFlyout.Current.Show(); });
                args.Request.ApplicationCommands.Add(sc);

                sc = new SettingsCommand("Privacy", "Privacy", async (command) =>
                { 
                    try
                    {
                        await Windows.System.Launcher.LaunchUriAsync(new Uri("http://www.gamemaker.example/apps/privacy/en"));
                    }
                    catch
                    {
                    }
                });
                args.Request.ApplicationCommands.Add(sc);

                sc = new SettingsCommand("Support", "support@gamemaker.example", (command) => { var vm = ViewModel; vm.SupportCommand.Execute(null); });
                args.Request.ApplicationCommands.Add(sc);
            }
            catch
            {
            }
        }
    }

    sealed partial class App : Windows.UI.Xaml.Application, Windows.UI.Xaml.Markup.IComponentConnector, Windows.UI.Xaml.Markup.IXamlMetadataProvider
    {

        /// <summary>
        /// InitializeComponent()
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///App.xaml"));
        }

        /// <summary>
        /// Connect()
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 4.0.0.0")]
        public void Connect(int connectionId, object target)
        {
             _contentLoaded = true;
        }

        private bool _contentLoaded;

        Rummi80_XamlTypeInfo.XamlTypeInfoProvider _provider;

        public Windows.UI.Xaml.Markup.IXamlType GetXamlType(Type type)
        {
            if (_provider == null)
            {
                _provider = new Rummi80_XamlTypeInfo.XamlTypeInfoProvider();
            }
            return _provider.GetXamlTypeByType(type);
        }

        public Windows.UI.Xaml.Markup.IXamlType GetXamlType(string fullName)
        {
            if (_provider == null)
            {
                _provider = new Rummi80_XamlTypeInfo.XamlTypeInfoProvider();
            }
            return  _provider.GetXamlTypeByName(fullName);
        }

        public Windows.UI.Xaml.Markup.XmlnsDefinition[] GetXmlnsDefinitions()
        {
            return new Windows.UI.Xaml.Markup.XmlnsDefinition[0];
        }
    }
}
