/*
 * Drives the human's turn on a freshly started game. Rack tiles are dragged and dropped through
 * the page's pointer handlers or TileSetup.Drop, keys reach the page's KeyDown handler through
 * Key, and commands come from the player, its undo stack or the view model. The drop points map to
 * 60-pixel columns and 95-pixel rows, so x 300 and y 190 land in column 5, row 2. Turns that end
 * by playing or drawing finish asynchronously, so the tests wait for IsExecuting to clear, or for
 * a computer to become active, before checking results.
 */
using System.Linq;
using Rummi.Models;
using Rummi.Models.Stats;
using Rummi.Views.Pages;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Xunit;

namespace Rummi.Tests
{
    /// <summary>
    /// The human's turn and the game's end, on the view model's game and through GamePage's
    /// handlers where the stand-in lets them run.
    /// </summary>
    public class HumanTurnTests
    {
        /// <summary>
        /// GamePage_KeyDown as the window raises it, with Ctrl held or not.
        /// </summary>
        static void Key(GamePage page, VirtualKey key, bool control = false)
        {
            // Ctrl is read from the current thread's window key states, so it is set to Down or
            // None just before KeyDown is raised.
            var keys = CoreWindow.GetForCurrentThread().KeyStates;
            keys[VirtualKey.Control] = control ? CoreVirtualKeyStates.Down : CoreVirtualKeyStates.None;
            page.Raise("KeyDown", new KeyRoutedEventArgs { Key = key });
            // Removing the entry afterwards keeps a held Ctrl from leaking into later key presses
            // or tests.
            keys.Remove(VirtualKey.Control);
        }

        [Fact]
        public void DraggingARackTileMovesItByWholeTilesWithinTheRack()
        {
            var human = TileSetup.StartLevel("Easy").Game.HumanPlayer;
            var s = TileSetup.Rack(human, "R1 R2 R3 R4");
            var page = new GamePage();
            // Each drag presses at (100, 100), shifts the element's CompositeTransform by dx as a
            // pointer drag would, and releases at the shifted point, so the handlers see both the
            // start and the offset.
            void Drag(Stone stone, double dx)
            {
                var fe = TileSetup.Element(stone);
                AppSteps.Call(page, "Stone_PointerPressed", fe, TileSetup.At(100, 100));
                ((CompositeTransform)fe.RenderTransform).TranslateX = dx;
                AppSteps.Call(page, "Stone_PointerReleased", fe, TileSetup.At(100 + dx, 100));
            }

            // 110 pixels carries R1 past one neighbour, so it swaps places with R2.
            Drag(s[0], 110);
            Assert.Equal("R2 R1 R3 R4", human.RackStones.Names());
            // 900 pixels reaches beyond the rack's end, and the tile stops in the last slot; -900
            // likewise stops R2 in the first slot.
            Drag(s[1], 900);
            Assert.Equal("R1 R3 R4 R2", human.RackStones.Names());
            Drag(s[1], -900);
            Assert.Equal("R2 R1 R3 R4", human.RackStones.Names());
        }

        [Fact]
        public void DroppingTilesOnTheBoardMakesASetAndExtendsItAtBothEnds()
        {
            var human = TileSetup.StartLevel("Easy").Game.HumanPlayer;
            var s = TileSetup.Rack(human, "R5 R6 R4 B9");

            // The first tile dropped on an empty cell starts a new set at column 5, row 2.
            TileSetup.Drop(human, s[0], 300, 190);
            var set = Assert.Single(human.Game.VisualSets);
            Assert.Equal((5, 2), (set.Column, set.Row));
            // R6 at column 6 and R4 at column 4 join the same set rather than starting new ones,
            // and the set's Column moves back to 4.
            TileSetup.Drop(human, s[1], 360, 190);
            TileSetup.Drop(human, s[2], 240, 190);

            Assert.Same(set, Assert.Single(human.Game.VisualSets));
            Assert.Equal("R4 R5 R6", set.Stones.Names());
            Assert.Equal(4, set.Column);
            Assert.True(set.IsValid);
            Assert.Equal("B9", human.RackStones.Names());
            // StartCount is the points placed, 4 + 5 + 6 = 15. Once anything is placed, the play
            // button reads "Play" instead of "Pick".
            Assert.Equal(15, human.StartCount);
            Assert.Equal("Play", human.PlayText);
        }

        [Fact]
        public void DraggingABoardJokerBackToTheRackPutsItAtTheDropSlotWithoutValue()
        {
            var human = TileSetup.StartLevel("Easy").Game.HumanPlayer;
            var s = TileSetup.Rack(human, "R5 R7 J B1");
            TileSetup.Drop(human, s[0], 300, 190);
            TileSetup.Drop(human, s[1], 360, 190);
            // Dropped between R5 and R7, the joker fills the gap and takes the value 6.
            TileSetup.Drop(human, s[2], 330, 190);
            var set = s[0].VisualSet;
            Assert.Equal("R5 J R7", set.Stones.Names());
            Assert.Equal(6, s[2].Value);

            var fe = TileSetup.Element(s[2]);
            var page = new GamePage();
            // Pressing and releasing at (65, 20) without moving counts as a drop on the rack, and
            // the joker lands after B1.
            AppSteps.Call(page, "Stone_PointerPressed", fe, TileSetup.At(65, 20));
            AppSteps.Call(page, "Stone_PointerReleased", fe, TileSetup.At(65, 20));

            Assert.Equal("B1 J", human.RackStones.Names());
            Assert.Null(s[2].VisualSet);
            // Back on the rack, the joker loses both its set and its value, and the set closes up
            // to R5 R7.
            Assert.Equal(0, s[2].Value);
            Assert.Equal("R5 R7", set.Stones.Names());
        }

        [Fact]
        public void DraggingARunOntoAnAdjacentRunOfItsColourMergesThemOnTheFifthRowAndUndoSplitsThem()
        {
            var human = TileSetup.StartLevel("Easy").Game.HumanPlayer;
            var s = TileSetup.Rack(human, "R5 R6 R7 R3 R4 B1");
            for (var i = 0; i < 3; i++)
                TileSetup.Drop(human, s[i], 300 + 60 * i, 380);
            TileSetup.Drop(human, s[3], 720, 95);
            TileSetup.Drop(human, s[4], 780, 95);
            var (target, dragged) = (s[0].VisualSet, s[3].VisualSet);
            Assert.Equal(4, target.Row);

            // Released lower, the 95-pixel rows put it on the sixth row, clear of the target.
            Assert.False(human.DropSet(dragged, new Point(210, 500), new Point(30, 30), dragged));
            // A drop that merges nothing returns false and leaves both sets separate.
            Assert.Equal(2, human.Game.VisualSets.Count);

            // Released on the target's row at x 210, the dragged run joins the target in front of
            // R5. The target object survives and now starts at column 3, while the dragged set is
            // gone.
            Assert.True(human.DropSet(dragged, new Point(210, 400), new Point(30, 30), dragged));
            Assert.Same(target, Assert.Single(human.Game.VisualSets));
            Assert.Equal("R3 R4 R5 R6 R7", target.Stones.Names());
            Assert.Equal((3, 4), (target.Column, target.Row));

            // Undo restores the two original set objects, each with its own tiles, and redo
            // repeats the merge.
            human.UndoRedoStack.UndoCommand.Execute(null);
            Assert.Equal(new[] { "R5 R6 R7", "R3 R4" }, human.Game.VisualSets.Select(vs => vs.Stones.Names()));
            Assert.Same(dragged, s[3].VisualSet);
            Assert.Same(target, s[0].VisualSet);
            human.UndoRedoStack.RedoCommand.Execute(null);
            Assert.Equal("R3 R4 R5 R6 R7", Assert.Single(human.Game.VisualSets).Stones.Names());
        }

        [Fact]
        public void CtrlZAndCtrlYUndoAndRedoADrop()
        {
            var human = TileSetup.StartLevel("Easy").Game.HumanPlayer;
            var s = TileSetup.Rack(human, "R5 B1");
            var page = new GamePage();
            TileSetup.Drop(human, s[0], 300, 190);

            // Z without Ctrl does nothing.
            Key(page, VirtualKey.Z);
            Assert.Single(human.Game.VisualSets);
            // Ctrl+Z undoes the drop, and R5 returns to the end of the rack after B1; Ctrl+Y then
            // puts it back on the table as a one-tile set.
            Key(page, VirtualKey.Z, true);
            Assert.Empty(human.Game.VisualSets);
            Assert.Equal("B1 R5", human.RackStones.Names());
            Key(page, VirtualKey.Y, true);
            Assert.Equal("R5", Assert.Single(human.Game.VisualSets).Stones.Names());
            Assert.Equal("B1", human.RackStones.Names());
        }

        [Fact]
        public void TheCancelButtonPutsUncommittedTilesBackAndRestoresTheTable()
        {
            var vm = TileSetup.StartLevel("Easy");
            var game = vm.Game;
            var human = game.HumanPlayer;
            human.IsStarted = true;
            // A run of R3 to R6 already sits on the table at column 2, row 1.
            var run = TileSetup.Table(game, "R3 R4 R5 R6", 2, 1);
            var s = TileSetup.Rack(human, "R7 J B1");
            // R7 and the joker extend the run on its right, with the joker counting as 8. R3 is
            // then pulled off into its own set lower down, which makes two sets.
            TileSetup.Drop(human, s[0], 360, 95);
            TileSetup.Drop(human, s[1], 420, 95);
            TileSetup.Drop(human, run.Stones[0], 600, 570);
            Assert.Equal((2, 8), (game.VisualSets.Count, s[1].Value));
            // The cancel button's command is found through its binding to the view model.
            var cancel = AppSteps.BoundCommand(vm, "CancelButton");
            Assert.True(cancel.CanExecute(null));

            cancel.Execute(null);

            // Cancel rebuilds the table as it was when the turn began: the same run object,
            // holding R3 to R6 again.
            Assert.Same(run, Assert.Single(game.VisualSets));
            Assert.Equal("R3 R4 R5 R6", run.Stones.Names());
            // The played tiles return after B1 in the order they were played, and the joker's
            // value resets to 0; afterwards the command can no longer execute.
            Assert.Equal("B1 R7 J", human.RackStones.Names());
            Assert.Equal(0, s[1].Value);
            Assert.False(cancel.CanExecute(null));
        }

        [Fact]
        public void PlayWithAnInvalidSetShowsTheInvalidSetsDialogAndKeepsTheTurn()
        {
            var game = TileSetup.StartLevel("Easy").Game;
            var human = game.HumanPlayer;
            // Only R5 and R6 are dropped, which makes an invalid two-tile set.
            var s = TileSetup.Rack(human, "R5 R6 B1");
            TileSetup.Drop(human, s[0], 300, 190);
            TileSetup.Drop(human, s[1], 360, 190);
            var page = new GamePage();

            // P plays; output is collected until a popup appears, the invalid-sets dialog.
            AppSteps.Output(() => Key(page, VirtualKey.P), o => o.Contains("Popup:"));

            AppSteps.WaitFor(() => !human.IsExecuting);
            // The turn stays with the human, and nothing is committed, so R5 belongs to no logical
            // Set.
            Assert.Same(human, game.ActivePlayer);
            Assert.Null(s[0].Set);
        }

        [Theory]
        [InlineData("Easy", 24)]
        [InlineData("Medium", 30)]
        [InlineData("Hard", 36)]
        public void PlayBelowTheLevelsStartValueGivesTheInitialMeldMessageThenCommitsAndPasses(string level, int startValue)
        {
            var game = TileSetup.StartLevel(level).Game;
            var human = game.HumanPlayer;
            // v is chosen so that three tiles of it fall short of the start value and four reach
            // it. Easy's 24 gives v = 7, so 21 is below and 28 above; Medium gives 9 (27 and 36)
            // and Hard 11 (33 and 44).
            var v = startValue / 3 - 1;
            var s = TileSetup.Rack(human, $"B{v} Y{v} G{v} R{v} B1");
            for (var i = 0; i < 3; i++)
                TileSetup.Drop(human, s[i], 300 + 60 * i, 190);
            var page = new GamePage();

            // Three same-valued tiles in different colours form a valid group, so the only
            // objection is the points, shown as the initial-meld dialog. The turn stays with the
            // human, who is still not started.
            var output = AppSteps.Output(() => Key(page, VirtualKey.P), o => o.Contains("Dialog:"));
            Assert.Contains($"Initial meld: In order to place tiles on the table, you must make an initial play of at least {startValue} points", output);
            AppSteps.WaitFor(() => !human.IsExecuting);
            Assert.Same(human, game.ActivePlayer);
            Assert.False(human.IsStarted);

            // The fourth colour lifts the group to 4v, at or above the start value, so P now
            // commits the group and passes the turn.
            TileSetup.Drop(human, s[3], 480, 190);
            var pool = game.Pool.Count;
            Key(page, VirtualKey.P);

            AppSteps.WaitFor(() => game.ActivePlayer is ComputerPlayer);
            Assert.True(human.IsStarted);
            Assert.All(s.Take(4), t => Assert.Same(s[0].VisualSet.Set, t.Set));
            Assert.Equal("B1", human.RackStones.Names());
            // All four tiles share the committed group's Set, B1 stays on the rack, and the pool
            // is untouched because tiles were played.
            Assert.Equal(pool, game.Pool.Count);
        }

        [Fact]
        public void PlayWithNothingPlacedDrawsTheFirstPoolTileAndPasses()
        {
            var vm = TileSetup.StartLevel("Easy");
            var game = vm.Game;
            var human = game.HumanPlayer;
            // The pool's first tile is the one a pick takes.
            var drawn = game.Pool[0];
            Assert.Equal("Pick", human.PlayText);

            // With nothing placed, the command draws instead of playing, which grows the 14-tile
            // rack to 15, and then passes the turn to the computer.
            human.ExecuteCommand.Execute(null);

            AppSteps.WaitFor(() => game.ActivePlayer is ComputerPlayer);
            Assert.Equal(15, human.RackStones.Count);
            Assert.Contains(drawn, human.RackStones);
            Assert.DoesNotContain(drawn, game.Pool);
        }

        [Fact]
        public void VAndCSortTheRackAndTheLastSortIsUsedForTheNextDeal()
        {
            var vm = TileSetup.StartLevel("Easy");
            var human = vm.Game.HumanPlayer;
            TileSetup.Rack(human, "R2 B3 Y1 B1");
            var page = new GamePage();

            // V sorts by value, with ties broken by colour, so B1 comes before Y1. C sorts by
            // colour and then value, putting these tiles in the order blue, yellow, red.
            Key(page, VirtualKey.V);
            Assert.Equal("B1 Y1 R2 B3", human.RackStones.Names());
            Key(page, VirtualKey.C);
            Assert.Equal("B1 B3 Y1 R2", human.RackStones.Names());
            // The last sort used is stored, and with DefaultSort set to LastUsed the next deal
            // comes out sorted by colour, then value.
            Assert.Equal(DefaultSort.Color, human.LastSortOrder.Value);

            vm.DefaultSort.Value = DefaultSort.LastUsed;
            vm.StartLevelCommand.Execute("Easy");
            var rack = vm.Game.HumanPlayer.RackStones;
            Assert.Equal(rack.OrderBy(t => t.Color).ThenBy(t => t.Value).Names(), rack.Names());
        }

        [Fact]
        public void EmptyingTheRackEndsTheGameWithTheOthersPenaltiesAndSavesTheStats()
        {
            var game = TileSetup.StartLevel("Easy").Game;
            var stats = Stats.Current.Value.Easy;
            // The Easy stats are reset first, so the totals below come from this game alone.
            stats.OnReset();
            var human = game.HumanPlayer;
            var s = TileSetup.Rack(human, "R10 R11 R12");
            TileSetup.Rack(game.Players[1], "B5 Y9 J");

            // Placing the last rack tile ends the game at once, without pressing Play.
            for (var i = 0; i < 3; i++)
                TileSetup.Drop(human, s[i], 300 + 60 * i, 190);

            Assert.True(game.IsFinished);
            Assert.Equal("Won", game.WonLooseText);
            // The winner scores what the others still hold. B5 and Y9 make 14, so the joker counts
            // 50 of the 64, and the computer loses the same 64.
            Assert.Equal((64, -64), (human.Score, game.Players[1].Score));
            Assert.Equal((64, 1), (stats.YourScores.Total, stats.YourScores.GamesWon));
            Assert.Equal((-64, 1), (stats.ComputerPlayer1Scores.Total, stats.ComputerPlayer1Scores.GamesLost));
            // The stats are saved as JSON in roaming settings under Stats5, and the saved copy
            // already holds the new total.
            var saved = Newtonsoft.Json.JsonConvert.DeserializeObject<Stats>((string)Windows.Storage.ApplicationData.Current.RoamingSettings.Values["Stats5"]);
            Assert.Equal(64, saved.Easy.YourScores.Total);
        }
    }
}
