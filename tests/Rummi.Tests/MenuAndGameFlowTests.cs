/*
 * Runs the app from launch through the menu, the game page and the view model's commands. It
 * checks dealing, resuming, saving and restoring, statistics, settings, the rules and settings
 * popups, ad removal, the store rating prompt and the support links. Launch returns the App and
 * its root page, the pages' private handlers are invoked by name, and popups and dialogs are
 * observed through the text AppSteps.Output returns. Game.Delay, Game.Columns and Game.Rows are
 * static and shared by every game, so each test that depends on timing sets Delay itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Rummi.Converters;
using Rummi.Helpers;
using Rummi.Models;
using Rummi.Models.Json;
using Rummi.Models.Stats;
using Rummi.Views.Controls;
using Rummi.Views.Pages;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Store;
using Windows.Storage;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Animation;
using Xunit;

namespace Rummi.Tests
{
    /// <summary>
    /// The menu and the game's flow, statistics, settings, rules, store, review and support, as
    /// the app's pages and view model run them.
    /// </summary>
    public class MenuAndGameFlowTests
    {
        /// <summary>
        /// The menu control is a private field of whatever page the root frame is showing, so this
        /// works only while the menu page is displayed.
        /// </summary>
        static MenuControl Menu(MasterPage root) => AppSteps.Field<MenuControl>(root.ContentFrame.Content, "menuControl");

        /// <summary>
        /// An Easy game saved on the computer's turn: its rack holds R10 B10 Y10 (an initial meld
        /// of 30) and B1 Y5; the human holds green 1 to 7 twice.
        /// </summary>
        static JsonGame ComputerTurn()
        {
            // The human holds the 14 consecutive IDs from 26 on, and the computer five chosen IDs;
            // every other ID of the 106 stays in the pool, 87 in all.
            var human = Enumerable.Range(26, 14).ToList();
            var cpu = new List<int> { 18, 70, 96, 52, 86 };
            // ActivePlayerIndex 1 makes the saved game resume on the computer's turn, with an
            // empty table.
            return new JsonGame
            {
                Level = GameLevel.Easy,
                ActivePlayerIndex = 1,
                StoneIDs = Enumerable.Range(0, 106).Except(human).Except(cpu).ToList(),
                VisualSets = new List<JsonVisualSet>(),
                Players = new List<JsonPlayer> { new JsonPlayer { Name = "You", IsHuman = true, StoneIDs = human }, new JsonPlayer { StoneIDs = cpu } },
            };
        }

        /// <summary>
        /// Sizes the game page as a 1200 x 700 board would lay it out.
        /// </summary>
        static void Layout(GamePage page)
        {
            // Sets the page width and the game panel's width and height directly, so handlers that
            // fit the board afterwards see a 1200 by 700 area.
            var panel = AppSteps.Field<Grid>(page, "panelGame");
            (page.ActualWidth, panel.ActualWidth, panel.ActualHeight) = (1200, 1200, 700);
        }

        [Fact]
        public void LevelButton_DealsToEachPlayerAndShowsTheGamePage()
        {
            var (app, root) = AppSteps.Launch();
            var vm = app.ViewModel;
            // The game starts on Hard, so the click has to change the level.
            vm.Game.Level = GameLevel.Hard;
            vm.NumberOfComputerOpponents.Value = 1;

            // The button's Tag carries the level name.
            AppSteps.Call(Menu(root), "ButtonLevel_Click", new Button { Tag = "Medium" }, new RoutedEventArgs());

            var game = vm.Game;
            // With the opponents setting at 1 there are three players, and dealing 14 tiles to
            // each leaves 106 - 42 = 64 in the pool.
            Assert.Equal((GameLevel.Medium, GameState.Play, 3, 64), (game.Level, game.Status, game.Players.Count, game.Pool.Count));
            Assert.All(game.Players, p => Assert.Equal(14, p.RackStones.Count));
            // Counting the distinct tiles across the pool and the racks shows all 106 are dealt
            // exactly once, none lost or duplicated.
            Assert.Equal(106, game.Pool.Concat(game.Players.SelectMany(p => p.RackStones)).Distinct().Count());
            Assert.IsType<GamePage>(root.ContentFrame.Content);
        }

        [Fact]
        public void Resume_LetsTheComputerWhoseTurnItWasMoveOn()
        {
            // A saved game on the computer's turn is written before launch, and a short Game.Delay
            // keeps the computer's moves quick.
            AppSteps.SaveGame(ComputerTurn());
            Game.Delay = 10;
            var (app, root) = AppSteps.Launch();
            var game = app.ViewModel.Game;
            Assert.IsType<ComputerPlayer>(game.ActivePlayer);

            AppSteps.Call(Menu(root), "ButtonResume_Click", null, new RoutedEventArgs());

            var page = Assert.IsType<GamePage>(root.ContentFrame.Content);
            AppSteps.WaitFor(() =>
            {
                // The loop calls Stone_Loaded for each table tile whose Grid is still null, as the
                // page would once the tile's element loads, until the turn reaches the human.
                foreach (var stone in game.VisualSets.SelectMany(vs => vs.Stones).Where(s => s.Grid == null).ToArray())
                    AppSteps.Call(page, "Stone_Loaded", TileSetup.Element(stone), new RoutedEventArgs());
                return game.ActivePlayer is HumanPlayer;
            });
            // The computer lays down its three tens, 30 points, and keeps B1 and Y5.
            Assert.Equal("B10 R10 Y10", string.Join(" ", game.VisualSets.Single().Stones.Select(s => s.ToString()).OrderBy(n => n)));
            Assert.Equal("B1 Y5", string.Join(" ", game.Players[1].RackStones));
        }

        [Fact]
        public void Resume_AfterLeavingAsTheTurnPassedLetsTheHumanPlay()
        {
            // A 300 Delay leaves time to leave the page before the computer starts.
            Game.Delay = 300;
            var (app, root) = AppSteps.Launch();
            var vm = app.ViewModel;
            // With the opponents setting at 0 there is one computer, and its tiles cannot form any
            // set.
            vm.NumberOfComputerOpponents.Value = 0;
            vm.StartLevelCommand.Execute("Easy");
            var game = vm.Game;
            TileSetup.Rack(game.Players[1], "R1 B3 Y5 G7");

            game.HumanPlayer.Execute(); // the page starts the computer after Game.Delay, even once left
            AppSteps.Field<Button>(root.ContentFrame.Content, "backButton").Raise("Click", new RoutedEventArgs());
            // Leaving the page does not stop the computer's turn; the test waits for the turn to
            // pass back to the human.
            AppSteps.WaitFor(() => game.ActivePlayer is HumanPlayer);
            AppSteps.Call(Menu(root), "ButtonResume_Click", null, new RoutedEventArgs());

            // After resuming, the human's play command is enabled, so the turn is not left stuck.
            Assert.True(game.HumanPlayer.ExecuteCommand.CanExecute(null));
        }

        [Fact]
        public void NewGameWhilePlaying_ThenTheBackButtonShowsTheMenu()
        {
            var (app, root) = AppSteps.Launch();
            var vm = app.ViewModel;
            vm.NumberOfComputerOpponents.Value = 0;
            vm.StartLevelCommand.Execute("Easy");
            var page = Assert.IsType<GamePage>(root.ContentFrame.Content);
            // Emptying the pool makes it visible whether NewGame deals afresh.
            vm.Game.Pool.Clear();

            Assert.True(vm.NewGameCommand.CanExecute(null));
            vm.NewGameCommand.Execute(null);
            // The new deal refills the pool to 106 - 2 × 14 = 78 for two players.
            Assert.Equal((GameState.Play, 78), (vm.Game.Status, vm.Game.Pool.Count));

            AppSteps.Field<Button>(page, "backButton").Raise("Click", new RoutedEventArgs());
            // The back button returns to the menu and puts the game into the Menu state, in which
            // NewGame is disabled.
            Assert.IsType<MenuPage>(root.ContentFrame.Content);
            Assert.Equal(GameState.Menu, vm.Game.Status);
            Assert.False(vm.NewGameCommand.CanExecute(null));
        }

        [Fact]
        public void GameSavedAfterATurn_IsRestoredAtStartOnTheMenu()
        {
            var played = AppSteps.Play("Hard", 1).Game;
            // Only the turn's end leads to the save that the next launch restores.
            played.HumanPlayer.Execute(); // nothing placed: the human draws and the turn ends

            // A fresh launch builds a new game from the saved one instead of reusing the old
            // object.
            var (app, root) = AppSteps.Launch();

            var restored = app.ViewModel.Game;
            Assert.NotSame(played, restored);
            // The restored game waits on the menu rather than in play, and keeps its level.
            Assert.Equal((GameLevel.Hard, GameState.Menu), (restored.Level, restored.Status));
            Assert.IsType<MenuPage>(root.ContentFrame.Content);
            // Pool order, whose turn it is, and each player's type and rack IDs must all match
            // exactly.
            Assert.Equal(played.Pool.Select(s => s.ID), restored.Pool.Select(s => s.ID));
            Assert.Equal(played.ActivePlayerIndex, restored.ActivePlayerIndex);
            Func<Player, string> rack = p => p.GetType().Name + string.Join(",", p.RackStones.Select(s => s.ID));
            Assert.Equal(played.Players.Select(rack), restored.Players.Select(rack));
        }

        [Fact]
        public void Statistics_ShowAndResetALevelKeepingItsNames()
        {
            var vm = AppSteps.Play("Easy");
            // The stats command opens the stats flyout as a popup.
            Assert.Equal("Popup: StatsFlyoutControl", AppSteps.Output(() => vm.StatsCommand.Execute(null)).Trim());
            // Easy and Medium totals, Easy's win count and a computer's name are all set, so the
            // reset can be shown to touch only Easy's scores.
            var stats = Stats.Current.Value;
            (stats.Easy.YourScores.Total, stats.Easy.YourScores.GamesWon, stats.Medium.YourScores.Total) = (30, 2, 9);
            stats.Easy.ComputerPlayer1Scores.PlayerName = "Ann";
            var notified = new List<string>();
            stats.Easy.PropertyChanged += (s, e) => notified.Add(e.PropertyName);

            // Reset zeroes Easy's totals and wins but keeps the player names, raises
            // PropertyChanged for YourScores, and saves at once.
            stats.Easy.ResetCommand.Execute(null);

            Assert.Equal((0, 0, "Ann"), (stats.Easy.YourScores.Total, stats.Easy.YourScores.GamesWon, stats.Easy.ComputerPlayer1Scores.PlayerName));
            Assert.Contains(nameof(LevelScore.YourScores), notified);
            var saved = JsonConvert.DeserializeObject<Stats>((string)ApplicationData.Current.RoamingSettings.Values["Stats5"]);
            // The saved JSON shows Easy at 0 and Medium still at 9.
            Assert.Equal((0, 9), (saved.Easy.YourScores.Total, saved.Medium.YourScores.Total));
        }

        [Fact]
        public void Settings_SoundsNamesSortAndColourSchemeTakeEffect()
        {
            var vm = AppSteps.Play("Easy");
            vm.PlaySounds.Value = true;
            // The volume button's command toggles mute and PlaySounds together, always in opposite
            // directions.
            var volumeButton = AppSteps.BoundCommand(vm, "VolumeButtonAutomationPropertiesName");
            volumeButton.Execute(null);
            Assert.Equal((true, false), (SoundHelper.IsMuted, vm.PlaySounds.Value));
            volumeButton.Execute(null);
            Assert.Equal((false, true), (SoundHelper.IsMuted, vm.PlaySounds.Value));
            // The volume setting is passed straight through to SoundHelper.
            vm.SoundVolume.Value = 31;
            Assert.Equal(31, SoundHelper.Volume);

            vm.Game.HumanPlayer.Execute(); // a computer's turn: the renamed computer is not among the Opponents
            // Renaming the first computer updates its name in the stats of every level and in the
            // running game.
            vm.ComputerPlayerNames[0].Value = "Alice";
            Assert.All(Stats.Current.Value.Levels.Values, l => Assert.Equal("Alice", l.ComputerPlayer1Scores.PlayerName));
            Assert.Equal("Alice", vm.Game.ComputerOpponents.Single().Name);

            // With DefaultSort at Value, the next deal comes out ordered by value.
            vm.DefaultSort.Value = DefaultSort.Value;
            vm.NewGameCommand.Execute(null);
            var values = vm.Game.HumanPlayer.RackStones.Select(s => s.Value).ToArray();
            Assert.Equal(values.OrderBy(v => v), values);

            // The converter is the instance held in the app's resources, and it starts from scheme
            // 0 here.
            var converter = (StoneColorConverter)Application.Current.Resources["StoneColorConverter1"];
            converter.ColorScheme.Value = 0;
            var recoloured = 0;
            foreach (var stone in vm.Game.HumanPlayer.RackStones)
                stone.PropertyChanged += (s, e) => recoloured++;
            // Switching to scheme 1 raises as many notifications as there are green and yellow
            // tiles on the rack.
            converter.ColorScheme.Value = 1;
            Assert.Equal(vm.Game.HumanPlayer.RackStones.Count(s => s.Color == StoneColor.Green || s.Color == StoneColor.Yellow), recoloured);
        }

        [Fact]
        public void Settings_ControlsSideYourTurnAndStoneSizeShapeTheGamePage()
        {
            var (app, root) = AppSteps.Launch();
            var vm = app.ViewModel;
            vm.RightControls.Value = false;
            vm.ShowYourTurn.Value = true;
            vm.StoneSize.Value = 1;
            vm.StartLevelCommand.Execute("Easy");
            var page = (GamePage)root.ContentFrame.Content;
            // RightControls false selects the RightFalse visual state on the page.
            Assert.Equal("RightFalse", page.GetValue(VisualStateManager.StateProperty));

            // With ShowYourTurn on, raising NextPlayer starts the your-turn storyboard, and the
            // test waits until it reaches Filling, its held end state.
            UIElement.Raise(vm.Game, "NextPlayer", EventArgs.Empty);
            AppSteps.WaitFor(() => AppSteps.Field<Storyboard>(page, "StoryboardYourTurn").GetCurrentState() == ClockState.Filling);

            // Once the page has a 1200 by 700 board, the stone size setting fixes the grid: size 0
            // gives 21 columns by 8 rows, size 2 gives 17 by 6.
            Layout(page);
            AppSteps.Call(page, "Canvas_Loaded", new Grid(), new RoutedEventArgs());
            vm.StoneSize.Value = 0;
            Assert.Equal((21, 8), (Game.Columns, Game.Rows));
            TileSetup.Table(vm.Game, "B7 Y7 G7", 2, 5);
            // Two sets are placed: one on row 5 at columns 2 to 4, the other on row 7.
            var lower = TileSetup.Table(vm.Game, "R1 R2 R3", 2, 7);
            vm.StoneSize.Value = 2;
            Assert.Equal((17, 6), (Game.Columns, Game.Rows));
            // With only six rows, row 7 no longer exists, so the lower set moves up to row 5, the
            // last one, at column 6, clear of the set already there.
            Assert.Equal((5, 6), (lower.Row, lower.Column));
        }

        [Fact]
        public void MenuAndGamePageButtons_OpenTheRulesAndTheSettings()
        {
            var (app, root) = AppSteps.Launch();
            var output = AppSteps.Output(() =>
            {
                AppSteps.Call(Menu(root), "ButtonRules_Click", null, new RoutedEventArgs());
                AppSteps.Call(Menu(root), "ButtonSettings_Click", null, new RoutedEventArgs());
                AppSteps.BoundCommand(app.ViewModel, "RulesButtonAutomationPropertiesName").Execute(null);
            });
            // Each popup shows up as a "Popup: name" line, in the order the buttons were used.
            Assert.Equal(new[] { "Popup: RulesFlyoutControl", "Popup: RummiSettingsFlyoutControl", "Popup: RulesFlyoutControl" },
                output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        }

        [Fact]
        public void RemoveAds_StaysUnpaidThenPaidHidesAdsAndEnlargesTheBoard()
        {
            var (app, root) = AppSteps.Launch();
            app.ViewModel.StoneSize.Value = 1;
            // StartLevelCommand runs through the dispatcher here.
            AppSteps.Dispatch(() => app.ViewModel.StartLevelCommand.Execute("Easy"));
            var page = (GamePage)root.ContentFrame.Content;
            var ads = AppSteps.Field<Grid>(page, "panelAds");
            Layout(page);
            // The remove-ads button is visible while the product is unpaid.
            Assert.Equal(Visibility.Visible, AppSteps.Field<UIElement>(page, "btnRemoveAds").Visibility);

            // While unpaid, the purchase fails, the ad panel stays 140 wide, and ad160 stays
            // visible.
            AppSteps.Call(page, "ButtonRemoveAds_Click", null, new RoutedEventArgs());
            Assert.Equal((Visibility.Visible, 140.0), (ads.Visibility, ads.Width));
            Assert.Equal(Visibility.Visible, AppSteps.Field<UIElement>(page, "ad160").Visibility);

            // The product's licence is switched on directly, and the finally block switches it off
            // again, so later tests see it unpaid.
            var licence = CurrentApp.LicenseInformation.ProductLicenses[GamePage.PlayWithNoAds];
            licence.IsActive = true;
            try
            {
                AppSteps.Call(page, "ButtonRemoveAds_Click", null, new RoutedEventArgs());
                // Once paid, the ad panel and ad160 collapse, the panel's width drops to 0, and
                // the freed space grows the board to 20 columns by 8 rows.
                Assert.Equal((Visibility.Collapsed, 0.0), (ads.Visibility, ads.Width));
                Assert.Equal(Visibility.Collapsed, AppSteps.Field<UIElement>(page, "ad160").Visibility);
                Assert.Equal((20, 8), (Game.Columns, Game.Rows));
            }
            finally { licence.IsActive = false; }
        }

        [Fact]
        public void Review_AskedOnTheFourthNewGameOnlyAndOpensTheStorePage()
        {
            var vm = AppSteps.Play("Easy");
            var review = "ms-windows-store:REVIEW?PFN=" + Package.Current.Id.FamilyName;
            // Launching a blank URI first replaces LastUri, so a match afterwards can only come
            // from the command.
            Launcher.LaunchUriAsync(new Uri("about:blank"));
            vm.ReviewCommand.Execute(null);
            Assert.Equal(review, Launcher.LastUri.OriginalString);

            // With the stored count at 3, the next new game is the fourth. It asks the question
            // and opens the same store page.
            ApplicationData.Current.LocalSettings.Values["ReviewHelperCount"] = 3;
            Launcher.LaunchUriAsync(new Uri("about:blank"));
            Assert.Contains("Dialog: Review Rummi: Do you like Rummi?", AppSteps.Output(() => vm.NewGameCommand.Execute(null)));
            Assert.Equal(review, Launcher.LastUri.OriginalString);
            // The following new game asks nothing.
            Assert.DoesNotContain("Dialog:", AppSteps.Output(() => vm.NewGameCommand.Execute(null)));
        }

        [Fact]
        public void SupportAndPrivacy_LaunchTheMailAndThePrivacyPage()
        {
            var (app, _) = AppSteps.Launch();
            // The settings commands are indexed by Id; invoking Support launches a mail link, and
            // Privacy opens a web page.
            var commands = AppSteps.SettingsCommands(app).ToDictionary(c => (string)c.Id);
            commands["Support"].Invoked(commands["Support"]);
            Assert.Equal("mailto:support@gamesupport.example?subject=Rummi for Windows 8", Launcher.LastUri.OriginalString);
            commands["Privacy"].Invoked(commands["Privacy"]);
            Assert.Equal("http://www.gamemaker.example/apps/privacy/en", Launcher.LastUri.OriginalString);
        }
    }
}
