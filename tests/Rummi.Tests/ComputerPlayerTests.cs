/*
 * Checks the computer players' turns. One turn is led by GamePage's Stone_Loaded handlers and the
 * human's pass, several are driven by calling Execute directly on a task, and one test calls
 * MakeStoneGroupsAndRuns alone. Racks and table sets are dealt by tile name through TileSetup.
 * Each async test races its task against a timeout, so a computer that never ends its turn fails
 * the test instead of hanging it.
 */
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
            // Game.Delay is shortened before the game starts; WaitFor below allows about 20
            // seconds (2000 polls of 10 ms).
            Game.Delay = 10;
            var vm = TileSetup.StartLevel(level);
            var game = vm.Game;
            var cpu = (ComputerPlayer)game.Players[1];
            // Fourteen tiles are dealt. The first three, B12 Y12 G12, are the group the computer
            // must lay, and 14 - 3 leaves the 11 tiles asserted below.
            var meld = TileSetup.Rack(cpu, "B12 Y12 G12 R1 B3 Y5 G7 R9 B11 Y13 G2 R4 B6 Y8").Take(3).ToArray();
            var frame = new Frame();
            frame.Navigate(typeof(GamePage));
            var page = (GamePage)frame.Content;
            // Every stone gets its visual element through the page's own Stone_Loaded handler
            // before the human passes.
            foreach (var stone in game.Pool.Concat(game.Players.SelectMany(p => p.RackStones)))
                AppSteps.Call(page, "Stone_Loaded", TileSetup.Element(stone), new RoutedEventArgs());

            // The human's pass hands the turn to the computer, and the test then polls until the
            // turn comes back.
            game.HumanPlayer.Execute();

            AppSteps.WaitFor(() => cpu.IsStarted && game.ActivePlayer is HumanPlayer);
            var set = Assert.Single(game.Sets);
            Assert.Equal(meld.OrderBy(s => s.Color), set.Stones.OrderBy(s => s.Color));
            // The first meld stone's VisualSet must point back to that same set, so the table and
            // its view agree.
            Assert.Same(set, meld[0].VisualSet.Set);
            Assert.Equal(11, cpu.RackStones.Count);
            Assert.Empty(cpu.RackStones2.Intersect(meld));
        }

        [Theory]
        [InlineData("R1 B3 Y5 G7", "")]
        [InlineData("J", "B7 Y7 G7 R7")]
        public async Task AComputerThatCanPlaceNothingDrawsTheFirstPoolTileAndPasses(string rack, string table)
        {
            var game = TileSetup.NewGame(GameLevel.Medium);
            game.HumanPlayer.Execute();
            var cpu = (ComputerPlayer)game.ActivePlayer;
            TileSetup.Rack(cpu, rack);
            // In the second case the computer is marked as started and faces the full group B7 Y7
            // G7 R7 with only a joker, and it is still expected to draw.
            if (table != "")
            {
                TileSetup.Table(game, table, 2, 1);
                cpu.IsStarted = true;
            }
            var drawn = game.Pool[0];

            // Execute runs on a pool thread; WhenAny returns the play task only if it finished
            // within 30 seconds.
            var play = Task.Run(cpu.Execute);

            Assert.Same(play, await Task.WhenAny(play, Task.Delay(TimeSpan.FromSeconds(30))));

            Assert.Same(game.HumanPlayer, game.ActivePlayer);
            // The drawn tile is expected at the end of the rack, after the dealt ones: for
            // example, "R1 B3 Y5 G7" followed by the drawn tile's name.
            Assert.Equal(rack + " " + TileSetup.Names(new[] { drawn }), cpu.RackStones.Names());
            Assert.Contains(drawn, cpu.RackStones2);
            Assert.Equal(table, string.Join(" ", game.VisualSets.Select(vs => vs.Stones.Names())));
        }

        [Fact]
        public async Task AStolenJokerThatNoSetTakesBackStaysOnTheComputersRack()
        {
            var game = TileSetup.NewGame(GameLevel.Medium);
            game.HumanPlayer.Execute();
            var cpu = (ComputerPlayer)game.ActivePlayer;
            cpu.IsStarted = true;
            // R7 on the rack can take the joker's place in this group. The test expects the group
            // to become B7 Y7 G7 R7 and the joker to stay on the rack outside any set.
            var group = TileSetup.Table(game, "B7 Y7 G7 J", 2, 1);
            var joker = group.Stones[3];
            TileSetup.Rack(cpu, "R7 B1");

            var play = Task.Run(() =>
            {
                // Execute is called again until the active player changes.
                while (game.ActivePlayer == cpu)
                    cpu.Execute();
            });

            Assert.Same(play, await Task.WhenAny(play, Task.Delay(TimeSpan.FromSeconds(30))));
            Assert.Equal("B7 Y7 G7 R7", Assert.Single(game.Sets).Stones.Names());
            Assert.Contains(joker, cpu.RackStones);
            Assert.Null(joker.Set);
        }

        [Fact]
        public void AComputersGroupGivesItsJokerTheGroupsValue()
        {
            var game = TileSetup.NewGame(GameLevel.Medium);
            var cpu = (ComputerPlayer)game.Players[1];
            var s = TileSetup.Rack(cpu, "R7 B7 J");
            // The joker starts at 5; grouping it with R7 and B7 must set it to 7.
            s[2].Value = 5;
            cpu.FirstJoker = s[2];

            var group = cpu.MakeStoneGroupsAndRuns(cpu.RackStones).First();

            Assert.Contains(s[2], group.Stones);
            Assert.Equal(7, s[2].Value);
        }

        [Theory]
        [InlineData(GameLevel.Easy)]
        [InlineData(GameLevel.Medium)]
        [InlineData(GameLevel.Hard)]
        public async Task ComputersAtEachLevelPlayADealtGameToItsEnd(GameLevel level)
        {
            // 20000 Execute calls and 60 seconds bound the game; the test fails if the game is not
            // finished within them.
            var game = TileSetup.NewGame(level, 3);
            var play = Task.Run(() =>
            {
                for (var i = 0; i < 20000 && !game.IsFinished; i++)
                    game.ActivePlayer.Execute();
            });

            Assert.Same(play, await Task.WhenAny(play, Task.Delay(TimeSpan.FromSeconds(60))));
            // Awaiting the finished task rethrows any exception the players raised.
            await play;
            Assert.True(game.IsFinished);
        }
    }
}
