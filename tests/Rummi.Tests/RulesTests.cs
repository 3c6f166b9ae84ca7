/*
 * Tests for the game rules, each building a small game through TileSetup and checking racks, table
 * sets, scores or a save round trip. Tiles are named by colour letter and value, or "J" for a
 * joker. NewGame gives a models-only game, and StartLevel goes through the app's view model. Drop
 * takes pixel positions and Table places committed sets at grid columns and rows, so both kinds of
 * position appear side by side.
 */
using System.Linq;
using Newtonsoft.Json;
using Rummi.Models;
using Rummi.Models.Json;
using Rummi.Models.Stats;
using Xunit;

namespace Rummi.Tests
{
    /// <summary>
    /// The rules the human's and the computers' turns rest on: sets, jokers, splitting and
    /// merging runs, the initial meld, drawing, scoring, saving and loading.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// The third value is the joker's value after validation, or -1 when the set has no joker.
        /// "R3 J R5" makes the joker 4, and "J R12 R13" makes it 11 because a run cannot go past
        /// 13.
        /// </summary>
        [Theory]
        [InlineData("B5 Y5 G5", true, -1)]
        [InlineData("J Y7 B7", true, 7)]
        [InlineData("B5 Y5 B5", false, -1)]
        [InlineData("B5 Y5 G5 R5 J", false, 0)]
        [InlineData("R3 J R5", true, 4)]
        [InlineData("R3 R4 B5", false, -1)]
        [InlineData("J R12 R13", true, 11)]
        [InlineData("R12 R13 J J", false, 0)]
        [InlineData("J R1 R2", false, 0)]
        [InlineData("R1 R2", false, -1)]
        public void ASetIsAGroupOfOneValueInDistinctColoursOrARunOfOneColourUpTo13(string names, bool valid, int jokerValue)
        {
            var set = new VisualSet();
            // A joker is built as a value-0 red stone. The first letter picks the colour, and any
            // letter outside "BYGR" falls to the default arm, red.
            set.AddStones(names.Split(' ').Select(n => n == "J" ? new Stone(0, StoneColor.Red) : new Stone(int.Parse(n.Substring(1)), "BYGR".IndexOf(n[0]) switch { 0 => StoneColor.Black, 1 => StoneColor.Yellow, 2 => StoneColor.Green, _ => StoneColor.Red })));

            Assert.Equal(valid, set.IsValid);
            Assert.Equal(jokerValue, set.Stones.FirstOrDefault(s => s.IsJoker)?.Value ?? -1);
        }

        [Fact]
        public void BeforeTheInitialMeldNoTileJoinsASetAlreadyOnTheTable()
        {
            var game = TileSetup.NewGame(GameLevel.Easy);
            var human = game.HumanPlayer;
            var group = TileSetup.Table(game, "B7 Y7 G7", 2, 1);
            var s = TileSetup.Rack(human, "R7 B1");

            // The same position joins the group once the human has started, so this drop lands on
            // the group and is refused here.
            TileSetup.Drop(human, s[0], 180, 95);
            Assert.Equal("R7 B1", human.RackStones.Names());
            Assert.Equal(3, group.Stones.Count);
            // The refused drop records no command, so there is nothing to undo.
            Assert.False(human.UndoRedoStack.UndoCommand.CanExecute(null));

            // Setting IsStarted lifts the initial-meld restriction without the human having to lay
            // a meld.
            human.IsStarted = true;
            TileSetup.Drop(human, s[0], 180, 95);
            Assert.Equal("B1", human.RackStones.Names());
            Assert.Equal(4, group.Stones.Count);
            Assert.True(group.IsValid);
        }

        [Fact]
        public void ATileDroppedOnItsTwinInALongRunSplitsTheRunThere()
        {
            var game = TileSetup.NewGame(GameLevel.Hard);
            var human = game.HumanPlayer;
            human.IsStarted = true;
            var run = TileSetup.Table(game, "R3 R4 R5 R6 R7 R8", 2, 1);
            var s = TileSetup.Rack(human, "R5 B1");

            TileSetup.Drop(human, s[0], 240, 95);

            // The twin R5 ends the left part and starts the right part, so both parts stay valid
            // runs of three and four tiles.
            Assert.Equal(new[] { "R3 R4 R5", "R5 R6 R7 R8" }, game.VisualSets.Select(vs => vs.Stones.Names()));
            Assert.All(game.VisualSets, vs => Assert.True(vs.IsValid));
            // The original set object keeps the dropped tile, which sits in the right part.
            Assert.Same(run, s[0].VisualSet);
        }

        [Fact]
        public void TakingAnInnerTileOutOfARunSplitsItAndUndoJoinsItAgain()
        {
            var game = TileSetup.NewGame(GameLevel.Hard);
            var human = game.HumanPlayer;
            human.IsStarted = true;
            var run = TileSetup.Table(game, "R3 R4 R5 R6 R7 R8 R9", 2, 1);
            // Index 3 of R3..R9 is R6.
            var r6 = run.Stones[3];

            TileSetup.Drop(human, r6, 600, 570);
            // The original object lists first and holds the tiles after R6. The left part and the
            // lone R6 follow it as new sets.
            Assert.Equal(new[] { "R7 R8 R9", "R3 R4 R5", "R6" }, game.VisualSets.Select(vs => vs.Stones.Names()));
            // The column moves from 2 to 6 because R7 was the fifth tile, four places right of R3.
            Assert.Equal(6, run.Column);

            human.UndoRedoStack.UndoCommand.Execute(null);
            Assert.Same(run, Assert.Single(game.VisualSets));
            Assert.Equal("R3 R4 R5 R6 R7 R8 R9", run.Stones.Names());
            // Undo also puts the set back at its first column.
            Assert.Equal(2, run.Column);
        }

        [Fact]
        public void TakingAnInnerTileOutOfAComputersRunMovesTheLaterTilesToTheSplitPartOnly()
        {
            var game = TileSetup.NewGame(GameLevel.Medium);
            // This works on the underlying Set, the model a computer player plans with, rather
            // than the visual set.
            var run = TileSetup.Table(game, "R2 R3 R4 R5 R6 R7", 2, 1).Set;
            var r8 = TileSetup.Take(game, "R8")[0];
            var grp = new StoneGroup(run);
            Assert.True(grp.TryAddStone(r8));

            // Index 3 is R5, so the group splits into R2 R3 R4 and R6 R7 R8.
            grp.Remove(run.Stones[3]);

            // R8 was added after the split point, so it is recorded as added only in the split
            // part.
            Assert.Equal(("R2 R3 R4", "R6 R7 R8"), (grp.Stones.Names(), grp.SplitStoneGroup.Stones.Names()));
            Assert.Empty(grp.AddedStones);
            Assert.Contains(r8, grp.SplitStoneGroup.AddedStones);
        }

        [Theory]
        [InlineData(DefaultSort.Color, "B2 B5 G1 G4", "Y3", "B2 B5 Y3 G1 G4")]
        [InlineData(DefaultSort.Color, "B2 Y5", "R3", "B2 Y5 R3")]
        [InlineData(DefaultSort.Color, "B2 B5 G1", "B3", "B2 B3 B5 G1")]
        [InlineData(DefaultSort.Value, "B2 Y5", "R3", "B2 R3 Y5")]
        [InlineData(DefaultSort.Value, "B2 Y5", "J", "J B2 Y5")]
        public void ADrawnTileGoesWhereTheDefaultSortPutsIt(DefaultSort sort, string rack, string drawn, string expected)
        {
            var game = TileSetup.NewGame(GameLevel.Easy);
            // The Color cases show colour order B, Y, G, R with values ascending inside each
            // colour. Value sort puts a joker first.
            game.DefaultSort = sort;
            var human = game.HumanPlayer;
            TileSetup.Rack(human, rack);

            human.AddStoneToRack(TileSetup.Take(game, drawn)[0]);

            Assert.Equal(expected, human.RackStones.Names());
        }

        [Fact]
        public void WhenThePoolRunsOutTheGameEndsAndTheFewestTilesWin()
        {
            var game = TileSetup.NewGame(GameLevel.Medium);
            var stats = Stats.Current.Value.Medium;
            // Reset first, so the counts checked at the end come from this game alone.
            stats.OnReset();
            var human = game.HumanPlayer;
            var cpu = game.Players[1];
            TileSetup.Rack(human, "B1 B2 Y4");
            TileSetup.Rack(cpu, "R13 J");
            var last = TileSetup.Take(game, "G6")[0];
            // G6 becomes the only tile in the pool, so the human's next turn draws it.
            game.Pool.Clear();
            game.Pool.Add(last);

            human.Execute();
            Assert.Equal("B1 B2 Y4 G6", human.RackStones.Names());
            cpu.Execute();
            // An empty pool alone does not end the game; it ends on the human's following turn.
            Assert.False(game.IsFinished);
            human.Execute();

            Assert.True(game.IsFinished);
            // The computer holds fewer tiles and scores the human's rack sum, 1+2+4+6 = 13. The
            // human scores -13.
            Assert.Equal((-13, 13), (human.Score, cpu.Score));
            Assert.Equal("Lost", game.WonLooseText);
            Assert.Equal((1, -13), (stats.YourScores.GamesLost, stats.YourScores.Total));
        }

        [Fact]
        public void ASavedGameLoadsWithItsRacksPoolAndSetsKeepingTheirIDs()
        {
            var vm = TileSetup.StartLevel("Medium");
            var game = vm.Game;
            var human = game.HumanPlayer;
            human.IsStarted = true;
            TileSetup.Table(game, "B7 Y7 G7", 2, 1);
            var s = TileSetup.Rack(human, "R3 R4 J B1");
            TileSetup.Drop(human, s[0], 300, 380);
            // R3 and R4 dropped side by side on open table form a second visual set, but two tiles
            // are not yet a valid set.
            TileSetup.Drop(human, s[1], 360, 380);

            var json = JsonConvert.SerializeObject(new JsonGame(game));
            var loaded = new Game(JsonConvert.DeserializeObject<JsonGame>(json), vm.ComputerPlayerNames);

            Assert.Equal(GameLevel.Medium, loaded.Level);
            Assert.Equal(new[] { 1, 2 }, loaded.VisualSets.Select(vs => vs.ID));
            Assert.Equal(game.VisualSets.Select(vs => vs.Stones.Names()), loaded.VisualSets.Select(vs => vs.Stones.Names()));
            // The loose R3 R4 pair has no committed Set, and after loading it still has none.
            Assert.Equal(new[] { true, false }, loaded.VisualSets.Select(vs => vs.Set != null));
            Assert.True(loaded.HumanPlayer.IsStarted);
            Assert.IsType<ComputerPlayer>(loaded.Players[1]);
        }
    }
}
