using System;
using System.Linq;
using ReflectionIT.Windows8.Helpers;
using Rummi.Models;
using Rummi.ViewModels;
using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Xunit;

namespace Rummi.Tests
{
    /// <summary>
    /// The tile setup: the app's view model with a freshly dealt game, and tiles named
    /// "R5" (colour letter B, Y, G or R and value) or "J" (a joker) moved where a test needs them.
    /// </summary>
    static class TileSetup
    {
        /// <summary>
        /// Creates the app as App.xaml does, loads its view model and starts a level from the
        /// menu, the human against one computer, racks unsorted.
        /// </summary>
        internal static MainViewModel StartLevel(string level)
        {
            Game.Columns = 25;
            Game.Rows = 20;
            Windows.Storage.ApplicationData.Current.RoamingSettings.Values[nameof(MainViewModel.DefaultSort)] = (int)DefaultSort.None;
            return AppSteps.Play(level);
        }

        /// <summary>
        /// A game of the models alone, dealt at the level: the human against the computers.
        /// </summary>
        internal static Game NewGame(GameLevel level, int computers = 1)
        {
            Game.Columns = 25;
            Game.Rows = 20;
            var game = new Game { Level = level };
            for (var i = 1; i <= computers; i++)
                game.Players.Add(new ComputerPlayer("CPU" + i, game));
            game.Start();
            return game;
        }

        /// <summary>
        /// Takes the named tiles out of the pool or the racks, wherever they are.
        /// </summary>
        internal static Stone[] Take(Game game, string names) => names.Split(' ').Select(n =>
        {
            var holders = new[] { game.Pool }.Concat(game.Players.Select(p => p.RackStones));
            var stone = holders.SelectMany(h => h).First(s => n == "J" ? s.IsJoker : !s.IsJoker && s.ToString() == n);
            foreach (var h in holders)
                h.Remove(stone);
            foreach (var cp in game.Players.OfType<ComputerPlayer>())
                cp.RackStones2.Remove(stone);
            return stone;
        }).ToArray();

        /// <summary>
        /// Gives the player just the named tiles; the tiles it held go back to the end of the pool.
        /// </summary>
        internal static Stone[] Rack(Player player, string names)
        {
            foreach (var s in player.RackStones.ToArray())
            {
                player.RackStones.Remove(s);
                player.Game.Pool.Add(s);
            }
            var stones = Take(player.Game, names);
            foreach (var s in stones)
                player.RackStones.Add(s);
            (player as ComputerPlayer)?.RackStones2.AddRange(stones);
            return stones;
        }

        /// <summary>
        /// Lays the named tiles on the table as a set already committed, at a column and row.
        /// </summary>
        internal static VisualSet Table(Game game, string names, int column, int row)
        {
            var vs = new VisualSet(game);
            game.VisualSets.Add(vs);
            vs.AddStones(Take(game, names));
            vs.Column = column;
            vs.Row = row;
            game.SyncSetsWithVisualSets();
            return vs;
        }

        /// <summary>
        /// Drops a tile on the board with its top-left corner at the pixel position, as
        /// GamePage's release handler does for a tile grabbed at its middle.
        /// </summary>
        internal static void Drop(HumanPlayer player, Stone stone, double x, double y) =>
            player.DropStoneOnBoard(stone, new Point(x + 30, y + 40), new Point(30, 40), null);

        internal static string Names(this System.Collections.Generic.IEnumerable<Stone> stones) =>
            string.Join(" ", stones.Select(s => s.IsJoker ? "J" : s.ToString()));

        /// <summary>
        /// The element a stone's template would create, as Stone_Loaded receives it.
        /// </summary>
        internal static Grid Element(Stone stone) => new Grid { DataContext = stone, RenderTransform = new CompositeTransform() };

        internal static PointerRoutedEventArgs At(double x, double y) => new PointerRoutedEventArgs { Position = new Point(x, y), Pointer = new Windows.UI.Xaml.Input.Pointer() };
    }
}
