using System;
using System.Linq;
using System.Threading.Tasks;
using Rummi.Models;
using Rummi.Views.Pages;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xunit;

namespace Rummi.Tests
{
    /// <summary>
    /// A computer's turn, through GamePage's own handlers, and the computers' play.
    /// </summary>
    public class ComputerPlayerTests
    {
        [Theory]
        [InlineData("Easy")]
        [InlineData("Medium")]
        [InlineData("Hard")]
        public void AComputerLaysItsInitialMeldThroughGamePageAndPassesTheTurn(string level)
        {
            Game.Delay = 10;
            var vm = TileSetup.StartLevel(level);
            var game = vm.Game;
            var cpu = (ComputerPlayer)game.Players[1];
            var meld = TileSetup.Rack(cpu, "B12 Y12 G12 R1 B3 Y5 G7 R9 B11 Y13 G2 R4 B6 Y8").Take(3).ToArray();
            var frame = new Frame();
            frame.Navigate(typeof(GamePage));
            var page = (GamePage)frame.Content;
            foreach (var stone in game.Pool.Concat(game.Players.SelectMany(p => p.RackStones)))
                AppSteps.Call(page, "Stone_Loaded", TileSetup.Element(stone), new RoutedEventArgs());

            game.HumanPlayer.Execute();

            AppSteps.WaitFor(() => cpu.IsStarted && game.ActivePlayer is HumanPlayer);
            var set = Assert.Single(game.Sets);
            Assert.Equal(meld.OrderBy(s => s.Color), set.Stones.OrderBy(s => s.Color));
            Assert.Same(set, meld[0].VisualSet.Set);
            Assert.Equal(11, cpu.RackStones.Count);
            Assert.Empty(cpu.RackStones2.Intersect(meld));
        }

        [Fact]
        public void AComputerThatCanPlaceNothingDrawsTheFirstPoolTileAndPasses()
        {
            var game = TileSetup.NewGame(GameLevel.Medium);
            game.HumanPlayer.Execute();
            var cpu = (ComputerPlayer)game.ActivePlayer;
            TileSetup.Rack(cpu, "R1 B3 Y5 G7");
            var drawn = game.Pool[0];

            cpu.Execute();

            Assert.Same(game.HumanPlayer, game.ActivePlayer);
            Assert.Equal(new[] { "R1", "B3", "Y5", "G7", drawn.ToString() }, cpu.RackStones.Select(s => s.ToString()));
            Assert.Contains(drawn, cpu.RackStones2);
            Assert.Empty(game.VisualSets);
        }

        [Theory]
        [InlineData(GameLevel.Easy)]
        [InlineData(GameLevel.Medium)]
        [InlineData(GameLevel.Hard)]
        public async Task ComputersAtEachLevelPlayADealtGameToItsEnd(GameLevel level)
        {
            var game = TileSetup.NewGame(level, 3);
            var play = Task.Run(() =>
            {
                for (var i = 0; i < 20000 && !game.IsFinished; i++)
                    game.ActivePlayer.Execute();
            });

            Assert.Same(play, await Task.WhenAny(play, Task.Delay(TimeSpan.FromSeconds(60))));
            await play;
            Assert.True(game.IsFinished);
        }
    }
}
