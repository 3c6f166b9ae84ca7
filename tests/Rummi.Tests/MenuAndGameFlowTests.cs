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
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Xunit;

namespace Rummi.Tests
{
    /// <summary>
    /// Jobs 8-11 and 22-27: the menu and the game's flow, statistics, settings, rules, store,
    /// review and support, as the app's pages and view model run them.
    /// </summary>
    public class MenuAndGameFlowTests
    {
        static MenuControl Menu(MasterPage root) => T1.Field<MenuControl>(root.ContentFrame.Content, "menuControl");

        /// <summary>
        /// An Easy game saved on the computer's turn: its rack holds R10 B10 Y10 (an initial meld
        /// of 30) and B1 Y5; the human holds green 1 to 7 twice.
        /// </summary>
        static JsonGame ComputerTurn()
        {
            var human = Enumerable.Range(26, 14).ToList();
            var cpu = new List<int> { 18, 70, 96, 52, 86 };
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
            var panel = T1.Field<Grid>(page, "panelGame");
            (page.ActualWidth, panel.ActualWidth, panel.ActualHeight) = (1200, 1200, 700);
        }

        [Fact]
        public void LevelButton_DealsToEachPlayerAndShowsTheGamePage()
        {
            var (app, root) = T1.Launch();
            var vm = app.ViewModel;
            vm.Game.Level = GameLevel.Hard;
            vm.NumberOfComputerOpponents.Value = 1;

            T1.Call(Menu(root), "ButtonLevel_Click", new Button { Tag = "Medium" }, new RoutedEventArgs());

            var game = vm.Game;
            Assert.Equal((GameLevel.Medium, GameState.Play, 3, 64), (game.Level, game.Status, game.Players.Count, game.Pool.Count));
            Assert.All(game.Players, p => Assert.Equal(14, p.RackStones.Count));
            Assert.Equal(106, game.Pool.Concat(game.Players.SelectMany(p => p.RackStones)).Distinct().Count());
            Assert.IsType<GamePage>(root.ContentFrame.Content);
        }

        [Fact]
        public void Resume_LetsTheComputerWhoseTurnItWasMoveOn()
        {
            T1.SaveGame(ComputerTurn());
            Game.Delay = 10;
            var (app, root) = T1.Launch();
            var game = app.ViewModel.Game;
            Assert.IsType<ComputerPlayer>(game.ActivePlayer);

            T1.Call(Menu(root), "ButtonResume_Click", null, new RoutedEventArgs());

            var page = Assert.IsType<GamePage>(root.ContentFrame.Content);
            T1.WaitFor(() =>
            {
                foreach (var stone in game.VisualSets.SelectMany(vs => vs.Stones).Where(s => s.Grid == null).ToArray())
                    T1.Call(page, "Stone_Loaded", new Grid { DataContext = stone, RenderTransform = new CompositeTransform() }, new RoutedEventArgs());
                return game.ActivePlayer is HumanPlayer;
            });
            Assert.Equal("B10 R10 Y10", string.Join(" ", game.VisualSets.Single().Stones.Select(s => s.ToString()).OrderBy(n => n)));
            Assert.Equal("B1 Y5", string.Join(" ", game.Players[1].RackStones));
        }

        [Fact]
        public void NewGameWhilePlaying_ThenTheBackButtonShowsTheMenu()
        {
            var (app, root) = T1.Launch();
            var vm = app.ViewModel;
            vm.NumberOfComputerOpponents.Value = 0;
            vm.StartLevelCommand.Execute("Easy");
            var page = Assert.IsType<GamePage>(root.ContentFrame.Content);
            vm.Game.Pool.Clear();

            Assert.True(vm.NewGameCommand.CanExecute(null));
            vm.NewGameCommand.Execute(null);
            Assert.Equal((GameState.Play, 78), (vm.Game.Status, vm.Game.Pool.Count));

            T1.Field<Button>(page, "backButton").Raise("Click", new RoutedEventArgs());
            Assert.IsType<MenuPage>(root.ContentFrame.Content);
            Assert.Equal(GameState.Menu, vm.Game.Status);
            Assert.False(vm.NewGameCommand.CanExecute(null));
        }

        [Fact]
        public void GameSavedAfterATurn_IsRestoredAtStartOnTheMenu()
        {
            var played = T1.Play("Hard", 1).Game;
            played.HumanPlayer.Execute(); // nothing placed: the human draws and the turn ends

            var (app, root) = T1.Launch();

            var restored = app.ViewModel.Game;
            Assert.NotSame(played, restored);
            Assert.Equal((GameLevel.Hard, GameState.Menu), (restored.Level, restored.Status));
            Assert.IsType<MenuPage>(root.ContentFrame.Content);
            Assert.Equal(played.Pool.Select(s => s.ID), restored.Pool.Select(s => s.ID));
            Assert.Equal(played.ActivePlayerIndex, restored.ActivePlayerIndex);
            Func<Player, string> rack = p => p.GetType().Name + string.Join(",", p.RackStones.Select(s => s.ID));
            Assert.Equal(played.Players.Select(rack), restored.Players.Select(rack));
        }

        [Fact]
        public void Statistics_ShowAndResetALevelKeepingItsNames()
        {
            var vm = T1.Play("Easy");
            Assert.Equal("Popup: StatsFlyoutControl", T1.Output(() => vm.StatsCommand.Execute(null)).Trim());
            var stats = Stats.Current.Value;
            (stats.Easy.YourScores.Total, stats.Easy.YourScores.GamesWon, stats.Medium.YourScores.Total) = (30, 2, 9);
            stats.Easy.ComputerPlayer1Scores.PlayerName = "Ann";
            var notified = new List<string>();
            stats.Easy.PropertyChanged += (s, e) => notified.Add(e.PropertyName);

            stats.Easy.ResetCommand.Execute(null);

            Assert.Equal((0, 0, "Ann"), (stats.Easy.YourScores.Total, stats.Easy.YourScores.GamesWon, stats.Easy.ComputerPlayer1Scores.PlayerName));
            Assert.Contains(nameof(LevelScore.YourScores), notified);
            var saved = JsonConvert.DeserializeObject<Stats>((string)ApplicationData.Current.RoamingSettings.Values["Stats5"]);
            Assert.Equal((0, 9), (saved.Easy.YourScores.Total, saved.Medium.YourScores.Total));
        }

        [Fact]
        public void Settings_SoundsNamesSortAndColourSchemeTakeEffect()
        {
            var vm = T1.Play("Easy");
            vm.PlaySounds.Value = true;
            vm.PlaySounds.Value = false;
            Assert.True(SoundHelper.IsMuted);
            vm.PlaySounds.Value = true;
            Assert.False(SoundHelper.IsMuted);
            vm.SoundVolume.Value = 31;
            Assert.Equal(31, SoundHelper.Volume);

            vm.ComputerPlayerNames[0].Value = "Alice";
            Assert.All(Stats.Current.Value.Levels.Values, l => Assert.Equal("Alice", l.ComputerPlayer1Scores.PlayerName));
            Assert.Equal("Alice", vm.Game.ComputerOpponents.Single().Name);

            vm.DefaultSort.Value = DefaultSort.Value;
            vm.NewGameCommand.Execute(null);
            var values = vm.Game.HumanPlayer.RackStones.Select(s => s.Value).ToArray();
            Assert.Equal(values.OrderBy(v => v), values);

            var converter = (StoneColorConverter)Application.Current.Resources["StoneColorConverter1"];
            converter.ColorScheme.Value = 0;
            converter.Convert((int)StoneColor.Green, null, null, null);
            var recoloured = 0;
            foreach (var stone in vm.Game.HumanPlayer.RackStones)
                stone.PropertyChanged += (s, e) => recoloured++;
            converter.ColorScheme.Value = 1;
            Assert.Equal(Color.FromArgb(255, 0x1A, 0x8B, 0xFF), ((SolidColorBrush)converter.Convert((int)StoneColor.Green, null, null, null)).Color);
            Assert.Equal(vm.Game.HumanPlayer.RackStones.Count(s => s.Color == StoneColor.Green || s.Color == StoneColor.Yellow), recoloured);
        }

        [Fact]
        public void Settings_ControlsSideYourTurnAndStoneSizeShapeTheGamePage()
        {
            var (app, root) = T1.Launch();
            var vm = app.ViewModel;
            vm.RightControls.Value = false;
            vm.ShowYourTurn.Value = true;
            vm.StoneSize.Value = 1;
            vm.StartLevelCommand.Execute("Easy");
            var page = (GamePage)root.ContentFrame.Content;
            Assert.Equal("RightFalse", page.GetValue(VisualStateManager.StateProperty));

            UIElement.Raise(vm.Game, "NextPlayer", EventArgs.Empty);
            T1.WaitFor(() => T1.Field<Storyboard>(page, "StoryboardYourTurn").GetCurrentState() == ClockState.Filling);

            Layout(page);
            vm.StoneSize.Value = 0;
            Assert.Equal((21, 8), (Game.Columns, Game.Rows));
            vm.StoneSize.Value = 2;
            Assert.Equal((17, 6), (Game.Columns, Game.Rows));
        }

        [Fact]
        public void MenuButtons_OpenTheRulesAndTheSettings()
        {
            var (_, root) = T1.Launch();
            var output = T1.Output(() =>
            {
                T1.Call(Menu(root), "ButtonRules_Click", null, new RoutedEventArgs());
                T1.Call(Menu(root), "ButtonSettings_Click", null, new RoutedEventArgs());
            });
            Assert.Equal(new[] { "Popup: RulesFlyoutControl", "Popup: RummiSettingsFlyoutControl" },
                output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        }

        [Fact]
        public void RemoveAds_StaysUnpaidThenPaidHidesAdsAndEnlargesTheBoard()
        {
            var (app, root) = T1.Launch();
            app.ViewModel.StoneSize.Value = 1;
            app.ViewModel.StartLevelCommand.Execute("Easy");
            var page = (GamePage)root.ContentFrame.Content;
            var ads = T1.Field<Grid>(page, "panelAds");
            Layout(page);

            T1.Call(page, "ButtonRemoveAds_Click", null, new RoutedEventArgs());
            Assert.Equal((Visibility.Visible, 140.0), (ads.Visibility, ads.Width));
            Assert.Equal(Visibility.Visible, T1.Field<UIElement>(page, "ad160").Visibility);

            CurrentApp.SetProductActive(GamePage.PlayWithNoAds, true);
            try
            {
                T1.Call(page, "ButtonRemoveAds_Click", null, new RoutedEventArgs());
                Assert.Equal((Visibility.Collapsed, 0.0), (ads.Visibility, ads.Width));
                Assert.Equal(Visibility.Collapsed, T1.Field<UIElement>(page, "ad160").Visibility);
                Assert.Equal((20, 8), (Game.Columns, Game.Rows));
            }
            finally { CurrentApp.SetProductActive(GamePage.PlayWithNoAds, false); }
        }

        [Fact]
        public void Review_AskedOnTheFourthNewGameOnlyAndOpensTheStorePage()
        {
            var vm = T1.Play("Easy");
            var review = "ms-windows-store:REVIEW?PFN=" + Package.Current.Id.FamilyName;
            Launcher.LaunchUriAsync(new Uri("about:blank"));
            vm.ReviewCommand.Execute(null);
            Assert.Equal(review, Launcher.LastUri.OriginalString);

            ApplicationData.Current.LocalSettings.Values["ReviewHelperCount"] = 3;
            Launcher.LaunchUriAsync(new Uri("about:blank"));
            Assert.Contains("Dialog: Review Rummi: Do you like Rummi?", T1.Output(() => vm.NewGameCommand.Execute(null)));
            Assert.Equal(review, Launcher.LastUri.OriginalString);
            Assert.DoesNotContain("Dialog:", T1.Output(() => vm.NewGameCommand.Execute(null)));
        }

        [Fact]
        public void SupportAndPrivacy_LaunchTheMailAndThePrivacyPage()
        {
            var (app, _) = T1.Launch();
            var commands = T1.SettingsCommands(app).ToDictionary(c => (string)c.Id);
            commands["Support"].Invoked(commands["Support"]);
            Assert.Equal("mailto:support@gamesupport.example?subject=Rummi for Windows 8", Launcher.LastUri.OriginalString);
            commands["Privacy"].Invoked(commands["Privacy"]);
            Assert.Equal("http://www.gamemaker.example/apps/privacy/en", Launcher.LastUri.OriginalString);
        }
    }
}
