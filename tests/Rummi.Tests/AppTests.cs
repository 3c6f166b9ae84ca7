using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ReflectionIT.Windows8.Helpers;
using Rummi.Models;
using Rummi.Models.Json;
using Rummi.Models.Stats;
using Rummi.Views.Pages;
using Windows.ApplicationModel;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Storage;
using Windows.UI.ApplicationSettings;
using Windows.UI.Core;
using Windows.UI.Notifications;
using Windows.UI.Xaml;
using Xunit;

namespace Rummi.Tests
{
    /// <summary>
    /// Jobs 1-7: the program on its host: start, suspend, crash report, settings pane, share, live
    /// tile and the snapped window.
    /// </summary>
    public class AppTests
    {
        [Fact]
        public void Start_ShowsMenuAndRegistersTheHostHandlers()
        {
            var stdin = Console.In;
            Console.SetIn(new StringReader(""));
            try
            {
                T1.Output(() =>
                {
                    var host = new Thread(() => Application.Start(p => new App()));
                    host.Start();
                    Assert.True(host.Join(30000));
                });
            }
            finally { Console.SetIn(stdin); }

            var app = (App)Application.Current;
            Assert.NotNull(app.ViewModel.Game);
            Assert.IsType<MenuPage>(((MasterPage)Window.Current.Content).ContentFrame.Content);
            T1.Handler(SettingsPane.GetForCurrentView(), "CommandsRequested", app);
            T1.Handler(DataTransferManager.GetForCurrentView(), "DataRequested", app);
            T1.Handler(CoreWindow.GetForCurrentThread(), "Activated", app);
        }

        [Fact]
        public async Task Suspending_SavesStatisticsAndTheGame()
        {
            T1.SaveGame(null);
            var vm = T1.Play("Hard");
            Stats.Current.Value.Hard.YourScores.Total = 4242;

            var e = new SuspendingEventArgs();
            UIElement.Raise(Application.Current, "Suspending", e);

            await e.SuspendingOperation.DeferralCompleted.WaitAsync(TimeSpan.FromSeconds(20));
            Assert.Equal(4242, JsonConvert.DeserializeObject<Stats>((string)ApplicationData.Current.RoamingSettings.Values["Stats5"]).Hard.YourScores.Total);
            var saved = JsonConvert.DeserializeObject<JsonGame>(File.ReadAllText(Path.Combine(ApplicationData.Current.LocalFolder.Path, "CurrentGameX.json.txt")));
            Assert.Equal(vm.Game.HumanPlayer.RackStones.Select(s => s.ID), saved.Players[0].StoneIDs);
        }

        [Fact]
        public async Task UnhandledException_PostsCrashDumpsWithTheStartJson()
        {
            var vm = T1.Play("Easy");
            vm.Game.HumanPlayer.Execute(); // the turn passes, so the game keeps its start JSON
            Exception ex;
            try { throw new InvalidOperationException("boom"); }
            catch (Exception caught) { ex = caught; }

            var (port, requests) = T1.Receive(2, "");
            var proxy = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
            try
            {
                UIElement.Raise(Application.Current, "UnhandledException", new Windows.UI.Xaml.UnhandledExceptionEventArgs(ex));
                await requests.WaitAsync(TimeSpan.FromSeconds(20));
            }
            finally { HttpClient.DefaultProxy = proxy; }

            var posts = await requests;
            Assert.StartsWith("POST http://crashreports.example/api/CrashDump ", posts[0]);
            var dumps = posts.Select(r => JsonConvert.DeserializeObject<CrashDump>(r.Substring(r.IndexOf("\r\n\r\n") + 4))).ToArray();
            Assert.All(dumps, d => Assert.Equal(("Rummi", "1.0.0.0"), (d.AppName, d.AppVersion)));
            Assert.All(dumps, d => Assert.Contains("Msg: boom", d.Tekst));
            Assert.Contains(nameof(UnhandledException_PostsCrashDumpsWithTheStartJson), dumps[0].Tekst);
            Assert.Contains("Name: \"Rummi\"", dumps[0].Tekst);
            Assert.Contains(JsonConvert.SerializeObject(vm.Game.JsonStartGame), dumps[0].Tekst);
        }

        [Fact]
        public void SettingsPane_OffersFiveCommandsAndOpensTheFlyouts()
        {
            var (app, _) = T1.Launch();
            var commands = T1.SettingsCommands(app);
            Assert.Equal(new[] { "Settings", "Rules", "Stats", "Privacy", "Support" }, commands.Select(c => (string)c.Id));

            var output = T1.Output(() => { foreach (var c in commands.Take(3)) c.Invoked(c); });

            Assert.Equal(new[] { "Popup: RummiSettingsFlyoutControl", "Popup: RulesFlyoutControl", "Popup: StatsFlyoutControl" },
                output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        }

        [Fact]
        public void Share_TellsPlayingThenTheResult()
        {
            var (app, _) = T1.Launch();
            var vm = app.ViewModel;
            vm.StartLevelCommand.Execute("Easy");

            vm.ShareCommand.Execute(null);
            Assert.StartsWith("I'm playing Rummi ", DataTransferManager.LastRequest.Data.Text);
            Assert.Equal("Rummi", DataTransferManager.LastRequest.Data.Properties.Title);

            vm.Game.HumanPlayer.RackStones.Clear();
            vm.Game.IsFinished = true;
            vm.ShareCommand.Execute(null);
            Assert.StartsWith("I just won my Rummi game ", DataTransferManager.LastRequest.Data.Text);
        }

        [Fact]
        public void Deactivation_UpdatesTheTileWithTheLevelsScores()
        {
            var (app, _) = T1.Launch();
            app.ViewModel.Game.Level = GameLevel.Medium;
            var scores = Stats.Current.Value.Medium.YourScores;
            (scores.Total, scores.GamesWon, scores.GamesLost) = (77, 5, 3);
            var activated = T1.Handler(CoreWindow.GetForCurrentThread(), "Activated", app);

            activated.DynamicInvoke(CoreWindow.GetForCurrentThread(), new WindowActivatedEventArgs(CoreWindowActivationState.Deactivated));
            var xml = TileUpdater.LastTileXml;
            foreach (var text in new[] { "Rummi Stats: Medium", "Cumulative Score: 77", "Games Won: 5", "Games Lost: 3", "Score: 77" })
                Assert.Contains(text, xml);

            scores.GamesWon = 6;
            activated.DynamicInvoke(CoreWindow.GetForCurrentThread(), new WindowActivatedEventArgs(CoreWindowActivationState.CodeActivated));
            Assert.Equal(xml, TileUpdater.LastTileXml);
        }

        [Theory]
        [InlineData(499, Visibility.Visible, Visibility.Collapsed)]
        [InlineData(500, Visibility.Collapsed, Visibility.Visible)]
        public void MasterPage_ShowsTheSnappedPanelUnder500Pixels(double width, Visibility snapped, Visibility content)
        {
            var page = new MasterPage();
            page.Raise("SizeChanged", new SizeChangedEventArgs { NewSize = new Size(width, 768) });
            Assert.Equal(snapped, T1.Field<UIElement>(page, "panelSnapped").Visibility);
            Assert.Equal(content, page.ContentFrame.Visibility);
        }
    }
}
