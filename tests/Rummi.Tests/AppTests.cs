/*
 * Drives the app through its host entry points and checks what each leaves behind. The entry
 * points are Application.Start, the Suspending and UnhandledException events raised on
 * Application.Current, the settings pane and window Activated handlers found by AppSteps.Handler,
 * the share command and MasterPage's SizeChanged handler. Results are read from what the host
 * stubs record (roaming settings and folder, DataTransferManager.LastRequest,
 * TileUpdater.LastTileXml), from captured console output, or from HTTP requests caught by a
 * loopback receiver that acts as the proxy. Several tests read shared statics such as
 * Application.Current, Window.Current and Stats.Current rather than objects they built.
 */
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
    /// The program on its host: start, suspend, crash report, settings pane, share, live tile and
    /// the snapped window.
    /// </summary>
    public class AppTests
    {
        [Fact]
        public void Start_ShowsMenuAndRegistersTheHostHandlers()
        {
            var stdin = Console.In;
            // Start runs with standard input empty and its console output captured by Output; both
            // are restored afterwards.
            Console.SetIn(new StringReader(""));
            try
            {
                AppSteps.Output(() =>
                {
                    // Start runs on its own thread and must return within 30 seconds; the Join
                    // result is asserted, so a hang fails the test instead of blocking the run.
                    var host = new Thread(() => Application.Start(p => new App()));
                    host.Start();
                    Assert.True(host.Join(30000));
                });
            }
            finally { Console.SetIn(stdin); }

            var app = (App)Application.Current;
            Assert.NotNull(app.ViewModel.Game);
            Assert.IsType<MenuPage>(((MasterPage)Window.Current.Content).ContentFrame.Content);
            // Handler throws unless exactly one delegate on each event has the app as its target,
            // so these lines check that start registered each handler once.
            AppSteps.Handler(SettingsPane.GetForCurrentView(), "CommandsRequested", app);
            AppSteps.Handler(DataTransferManager.GetForCurrentView(), "DataRequested", app);
            AppSteps.Handler(CoreWindow.GetForCurrentThread(), "Activated", app);
        }

        [Fact]
        public async Task Suspending_SavesStatisticsAndTheGame()
        {
            // Removes any saved game first, so the file read below can only come from the suspend.
            AppSteps.SaveGame(null);
            var vm = AppSteps.Play("Hard");
            // A marker value: if the saved statistics carry 4242, they were written after this
            // point.
            Stats.Current.Value.Hard.YourScores.Total = 4242;

            var e = new SuspendingEventArgs();
            UIElement.Raise(Application.Current, "Suspending", e);

            // Suspending completes asynchronously; completion of the deferral marks the save as
            // done, with 20 seconds allowed.
            await e.SuspendingOperation.DeferralCompleted.WaitAsync(TimeSpan.FromSeconds(20));
            Assert.Equal(4242, JsonConvert.DeserializeObject<Stats>((string)ApplicationData.Current.RoamingSettings.Values["Stats5"]).Hard.YourScores.Total);
            var saved = JsonConvert.DeserializeObject<JsonGame>(File.ReadAllText(Path.Combine(ApplicationData.Current.RoamingFolder.Path, "CurrentGameX.json.txt")));
            // The human's rack is saved as the first player, and its stone IDs must match in
            // order.
            Assert.Equal(vm.Game.HumanPlayer.RackStones.Select(s => s.ID), saved.Players[0].StoneIDs);
        }

        [Fact]
        public async Task UnhandledException_PostsCrashDumpsWithTheStartJsonAndTheLog()
        {
            var vm = AppSteps.Play("Easy");
            var cpu = vm.Game.Players[1];
            TileSetup.Rack(cpu, "R1 B3 Y5 G7");
            vm.Game.HumanPlayer.Execute(); // the turn passes, so the game keeps its start JSON
            // The rack R1 B3 Y5 G7 holds no three tiles that make a set, so the first pool tile is
            // the one the computer must draw; the second dump is expected to log it.
            var drawn = vm.Game.Pool[0];
            cpu.Execute(); // nothing to place: the computer draws, which Game.Trace logs
            Exception ex;
            // Throwing and catching gives the exception a stack trace, which names this test
            // method, as the first dump is checked to contain.
            try { throw new InvalidOperationException("boom"); }
            catch (Exception caught) { ex = caught; }

            // The receiver answers two requests with an empty body. Pointing
            // HttpClient.DefaultProxy at it makes the app's posts arrive here, with the full URL
            // in the request line, as a proxy receives it.
            var (port, requests) = AppSteps.Receive(2, "");
            var proxy = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
            try
            {
                UIElement.Raise(Application.Current, "UnhandledException", new Windows.UI.Xaml.UnhandledExceptionEventArgs(ex));
                // Waits inside the try, so the proxy is restored only after both posts arrive or
                // the 20 seconds run out.
                await requests.WaitAsync(TimeSpan.FromSeconds(20));
            }
            finally { HttpClient.DefaultProxy = proxy; }

            var posts = await requests;
            Assert.StartsWith("POST http://crashreports.example/api/CrashDump ", posts[0]);
            // Each request's body starts after the blank line that ends its headers, and that part
            // is parsed as a CrashDump.
            var dumps = posts.Select(r => JsonConvert.DeserializeObject<CrashDump>(r.Substring(r.IndexOf("\r\n\r\n") + 4))).ToArray();
            Assert.All(dumps, d => Assert.Equal(("Rummi", "1.0.0.0"), (d.AppName, d.AppVersion)));
            Assert.All(dumps, d => Assert.Contains("Msg: boom", d.Tekst));
            Assert.Contains(nameof(UnhandledException_PostsCrashDumpsWithTheStartJsonAndTheLog), dumps[0].Tekst);
            Assert.Contains("Name: \"Rummi\"", dumps[0].Tekst);
            Assert.Contains(JsonConvert.SerializeObject(vm.Game.JsonStartGame), dumps[0].Tekst);
            Assert.Contains($"Take {cpu.Name} extra stone {drawn}", dumps[1].Tekst);
        }

        [Fact]
        public void SettingsPane_OffersFiveCommandsAndOpensTheFlyouts()
        {
            var (app, _) = AppSteps.Launch();
            var commands = AppSteps.SettingsCommands(app);
            Assert.Equal(new[] { "Settings", "Rules", "Stats", "Privacy", "Support" }, commands.Select(c => (string)c.Id));

            // The popups are observed through the lines they write to standard output: one per
            // opened flyout, in invocation order.
            var output = AppSteps.Output(() => { foreach (var c in commands.Take(3)) c.Invoked(c); });

            Assert.Equal(new[] { "Popup: RummiSettingsFlyoutControl", "Popup: RulesFlyoutControl", "Popup: StatsFlyoutControl" },
                output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        }

        [Fact]
        public void Share_TellsPlayingThenTheResult()
        {
            var (app, _) = AppSteps.Launch();
            var vm = app.ViewModel;
            vm.StartLevelCommand.Execute("Easy");

            vm.ShareCommand.Execute(null);
            Assert.StartsWith("I'm playing Rummi ", DataTransferManager.LastRequest.Data.Text);
            Assert.Equal("Rummi", DataTransferManager.LastRequest.Data.Properties.Title);

            // An empty human rack on a finished game is the state expected to be shared as a win.
            vm.Game.HumanPlayer.RackStones.Clear();
            vm.Game.IsFinished = true;
            vm.ShareCommand.Execute(null);
            Assert.StartsWith("I just won my Rummi game ", DataTransferManager.LastRequest.Data.Text);
        }

        [Fact]
        public void Deactivation_UpdatesTheTileWithTheLevelsScores()
        {
            var (app, _) = AppSteps.Launch();
            app.ViewModel.Game.Level = GameLevel.Medium;
            var scores = Stats.Current.Value.Medium.YourScores;
            (scores.Total, scores.GamesWon, scores.GamesLost) = (77, 5, 3);
            var activated = AppSteps.Handler(CoreWindow.GetForCurrentThread(), "Activated", app);

            activated.DynamicInvoke(CoreWindow.GetForCurrentThread(), new WindowActivatedEventArgs(CoreWindowActivationState.Deactivated));
            var xml = TileUpdater.LastTileXml;
            foreach (var text in new[] { "Rummi Stats: Medium", "Cumulative Score: 77", "Games Won: 5", "Games Lost: 3", "Score: 77" })
                Assert.Contains(text, xml);

            // Only deactivation writes the tile: after GamesWon becomes 6, a CodeActivated call
            // must leave LastTileXml unchanged.
            scores.GamesWon = 6;
            activated.DynamicInvoke(CoreWindow.GetForCurrentThread(), new WindowActivatedEventArgs(CoreWindowActivationState.CodeActivated));
            Assert.Equal(xml, TileUpdater.LastTileXml);
        }

        /// <summary>
        /// 500 pixels is the boundary: at 499 the snapped panel shows and the frame is collapsed,
        /// and at 500 it is the other way round.
        /// </summary>
        [Theory]
        [InlineData(499, Visibility.Visible, Visibility.Collapsed)]
        [InlineData(500, Visibility.Collapsed, Visibility.Visible)]
        public void MasterPage_ShowsTheSnappedPanelUnder500Pixels(double width, Visibility snapped, Visibility content)
        {
            var page = new MasterPage();
            // Only NewSize is set; the height of 768 plays no part in the expected outcome.
            page.Raise("SizeChanged", new SizeChangedEventArgs { NewSize = new Size(width, 768) });
            // panelSnapped is a private field that the XAML loader filled from its x:Name, so it
            // is read by reflection.
            Assert.Equal(snapped, AppSteps.Field<UIElement>(page, "panelSnapped").Visibility);
            Assert.Equal(content, page.ContentFrame.Visibility);
        }
    }
}
