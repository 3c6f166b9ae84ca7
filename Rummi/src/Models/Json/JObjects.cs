/*
 * Flattens a game into plain objects for JSON that refer to stones only by integer ID. The pool,
 * each player's rack and each visual set's stones become ID lists, while flags, scores, level and
 * the active player index are copied as values. JsonGame builds one JsonVisualSet and one
 * JsonPlayer per element, and a JsonVisualSet wraps its logical Set in a JsonSet when one is
 * attached. The parameterless constructors leave defaults (Medium level; row and column -1) for
 * objects that are filled property by property.
 */
using System.Collections.Generic;
using System.Linq;

namespace Rummi.Models.Json
{
    public class JsonGame
    {
        public List<int> StoneIDs { get; set; }

        public List<JsonVisualSet> VisualSets { get; set; }
        public List<JsonPlayer> Players { get; set; }

        public GameLevel Level { get; set; }
        public int ActivePlayerIndex { get; set; }

        /// <summary>
        /// Medium stays as the level whenever the data being read supplies none.
        /// </summary>
        public JsonGame() { Level = GameLevel.Medium; }
        public JsonGame(Game game)
        {
            // Only IDs are kept, so restoring a game needs a way to map each ID back to its Stone.
            StoneIDs = game.Pool.Select(s => s.ID).ToList();
            VisualSets = game.VisualSets.Select(s => new JsonVisualSet(s)).ToList();
            Players = game.Players.Select(p => new JsonPlayer(p)).ToList();
            ActivePlayerIndex = game.ActivePlayerIndex;
            Level = game.Level;
        }
    }


    public class JsonPlayer
    {
        public List<int> StoneIDs { get; set; }
        public string Name { get; set; }
        public bool IsHuman { get; set; }
        public bool IsStarted { get; set; }
        public bool IsReady { get; set; }
        public int? Score { get; set; }
        public bool StoneAdded { get; set; }
        public bool UsedLastTurn { get; set; }

        public JsonPlayer() { }
        public JsonPlayer(Player p)
        {
            StoneIDs = p.RackStones.Select(s => s.ID).ToList();
            Name = p.Name;
            // The concrete runtime type is reduced to a flag, so rebuilding must choose the player
            // subclass from IsHuman.
            IsHuman = p is HumanPlayer;
            IsStarted = p.IsStarted;
            Score = p.Score;
            StoneAdded = p.HasStoneAddedToTheBoard;
            IsReady = p.IsReady;
            UsedLastTurn = p.UsedLastTurn;
        }
    }

    public class JsonSet
    {
        public List<int> StoneIDs { get; set; }
        public bool IsRun { get; set; }

        public JsonSet() { }
        public JsonSet(Set set)
        {
            StoneIDs = set.Stones.Select(s => s.ID).ToList();
            IsRun = set.IsRun;
        }
    }

    public class JsonVisualSet : JsonSet
    {
        public int ID { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }

        public JsonSet Set { get; set; }

        public JsonVisualSet()
        {
            // Starting at -1 instead of 0 keeps an unset position distinct from the first row and
            // column.
            Row = -1;
            Column = -1;
        }
        public JsonVisualSet(VisualSet set)
        {
            StoneIDs = set.Stones.Select(s => s.ID).ToList();
            // Set stays null for a visual set that has no logical set behind it.
            if (set.Set != null) Set = new JsonSet(set.Set);
            IsRun = set.IsRun;
            Row = set.Row;
            Column = set.Column;
            ID = set.ID;
        }
    }
}
