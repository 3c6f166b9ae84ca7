/*
 * Manages one tile-rummy game: the draw pool, the players' racks and the sets laid out on a shared
 * column/row grid. Start builds 106 tiles, shuffles them, deals 14 to each player and gives the
 * turn to the first player. The JsonGame constructor rebuilds the same state from saved stone IDs
 * instead. At the end of each turn, SetNextPlayer resolves overlaps, checks that Sets and
 * VisualSets agree, draws an extra tile if needed and saves. It then either passes the turn on or
 * lets IsFinished score the game. FixOverlap and RepositionVisualSet work on the static Columns and
 * Rows grid, which ExtraSize grows when no free spot is left.
 */
using Newtonsoft.Json;
using ReflectionIT.Universal.Helpers;
using ReflectionIT.Windows8.Helpers;
using Rummi.Helpers;
using Rummi.Models;
using Rummi.Models.Json;
using Rummi.Models.Stats;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Windows.Foundation;
using Windows.Storage;

namespace Rummi.Models
{
    /// <summary>
    /// Holds all mutable game state and raises change notifications through OnPropertyChanged, so
    /// that bound views refresh when the pool, players, level or finish state change.
    /// </summary>
    public class Game : ObservableObject
    {
        #region Dependency Properties
        /// <summary>
        /// Raised by OnNextPlayer only after SetNextPlayer has moved the turn to a new player,
        /// never when the game ends.
        /// </summary>
        public event EventHandler NextPlayer;

        /// <summary>
        /// Raised after the ExtraSize setter has already grown or shrunk the static Columns and
        /// Rows.
        /// </summary>
        public event EventHandler ExtraSizeChanged;

        /// <summary>
        /// Read by Start to choose the initial rack sort; LastUsed is replaced by
        /// HumanPlayer.LastSortOrder.
        /// </summary>
        public DefaultSort DefaultSort { get; set; }

        public static int Delay = 400;
        /// <summary>
        /// Static copy of the level; the Level setter writes it together with _level, so it follows
        /// whichever game last changed its level.
        /// </summary>
        public static GameLevel CurrentLevel = GameLevel.Hard;

        #endregion Dependency Properties

        /// <summary>
        /// Dealt to every player by Start; with four players, 56 of the 106 tiles are dealt and 50
        /// stay in the pool.
        /// </summary>
        public const int StonesPerPlayer = 14;
        /// <summary>
        /// CreateStones makes each value 1..13 twice per color, so 4 × 13 × 2 = 104 numbered tiles
        /// plus two jokers gives 106.
        /// </summary>
        public const int StonesPerColor = 13;

        /// <summary>
        /// Pixel width of one grid cell; the JSON constructor divides a saved X by it when the
        /// saved Column is -1.
        /// </summary>
        public const int StoneWidth = 60;
        public const int StoneHeight = 95;
        public const int BoardSize = 140;

        /// <summary>
        /// Grid size in cells, shared by every Game instance because the properties are static; it
        /// starts at 25 × 20 and is shifted by ExtraSize.
        /// </summary>
        public static int Columns { get; set; }
        public static int Rows { get; set; }
        public ObservableCollection<Player> Players { get; set; }
        public ObservableCollection<VisualSet> VisualSets { get; set; }
        public ObservableCollection<Set> Sets { get; set; }
        /// <summary>
        /// Set by the IsFinished setter: "Won" or "Lost" when the game ends, and empty again when
        /// it restarts.
        /// </summary>
        public string WonLooseText { get; set; }

        static Game()
        {
            Columns = 25;
            Rows = 20;
        }

        GameLevel _level = GameLevel.Hard;

        /// <summary>
        /// Cleared by Start at the beginning of each game.
        /// </summary>
        public StringBuilder Log = new StringBuilder();

        /// <summary>
        /// Persistence slot; SetNextPlayer saves through it after every turn whenever it is not
        /// null.
        /// </summary>
        public static StorageFileSettingValue<Game> Current;

        #region Constructor

        /// <summary>
        /// _isFinished is set through the field, not the property, so that creating a game does not
        /// run the end-of-game scoring and statistics update. The game stays finished until Start
        /// is called, and it begins with a single human player named "You".
        /// </summary>
        public Game()
        {
            _isFinished = true;
            Pool = new ObservableCollection<Stone>();
            Players = new ObservableCollection<Player>();
            Sets = new ObservableCollection<Set>();
            VisualSets = new ObservableCollection<VisualSet>();
            Players.Add(new HumanPlayer("You", this));
        }
        #endregion Constructor

        #region JsonStartConstructor
        /// <summary>
        /// Restores a saved game in dependency order: stones first, then player racks, then table
        /// sets, which take their stones back out of the racks. Overlaps are then fixed and the
        /// finish state is checked. A null jsonGame leaves the default new game from the
        /// parameterless constructor.
        /// </summary>
        public Game(JsonGame jsonGame, SettingValue<string>[] playerNames) : this()
        {
            if (jsonGame != null)
            {
                // The saved player list already includes the human, so the default "You" player is
                // removed.
                Players.Clear();
                Level = jsonGame.Level;

                // All tiles are recreated and indexed by ID, so saved IDs must match CreateStones'
                // numbering; an unknown ID makes the dictionary lookup throw KeyNotFoundException.
                var stoneDict = CreateStones().ToDictionary(s => s.ID);

                foreach (var stoneid in jsonGame.StoneIDs)
                {
                    var stone = stoneDict[stoneid];
                    Pool.Add(stone);
                }

                // Computer names come from playerNames in order, not from the save, so playerNames
                // needs at least as many entries as there are saved computer players.
                int playerCount = 0;
                foreach (var jp in jsonGame.Players)
                {

                    Player p;

                    if (!jp.IsHuman)
                    {
                        p = new ComputerPlayer(playerNames[playerCount++], this);
                    }
                    else
                    {
                        p = new HumanPlayer(jp.Name, this);
                    }

                    p.IsStarted= jp.IsStarted;
                    p.HasStoneAddedToTheBoard = jp.StoneAdded;
                    p.Score = jp.Score;
                    p.IsReady = jp.IsReady;
                    p.UsedLastTurn = jp.UsedLastTurn;


                    // The Contains check skips a duplicated ID in a rack; clearing VisualSet marks
                    // each rack stone as off the table.
                    foreach (var stoneid in jp.StoneIDs)
                    {
                        var stone = stoneDict[stoneid];
                        if (!p.RackStones.Contains(stone))
                        {
                            p.RackStones.Add(stone);
                        }
                        stone.VisualSet = null;
                    }

                    Players.Add(p);

                    // RackStones2 starts as a copy of the restored rack, as Start does after
                    // dealing.
                    if (p is ComputerPlayer cp)
                    {
                        cp.RackStones2.AddRange(cp.RackStones);
                    }
                }


                // Players are already loaded, so the setter's wrap test uses the real count: with
                // 4 players, a saved 4 becomes 0.
                ActivePlayerIndex = jsonGame.ActivePlayerIndex;


                foreach (var jsonVisualSet in jsonGame.VisualSets)
                {
                    var visualSet = new VisualSet(jsonVisualSet.ID);
                    // Column -1 means the position was saved in pixels: X 180 / StoneWidth 60
                    // gives column 3 (integer division).
                    visualSet.Column = jsonVisualSet.Column == -1 ? jsonVisualSet.X / Game.StoneWidth : jsonVisualSet.Column;
                    visualSet.Row = jsonVisualSet.Row == -1 ? jsonVisualSet.Y / Game.StoneHeight : jsonVisualSet.Row;
                    visualSet.IsRun = jsonVisualSet.IsRun;

                    foreach (var stoneid in jsonVisualSet.StoneIDs)
                    {
                        var stone = stoneDict[stoneid];
                        visualSet.Stones.Add(stone);
                        stone.VisualSet = visualSet;
                        // A tile on the table is removed from every rack, so a stone listed both
                        // in a rack and in a set ends up only on the table.
                        foreach (var p in Players)
                        {
                            p.RackStones.Remove(stone);
                        }
                    }

                    visualSet.ResetIsRun();
                    VisualSets.Add(visualSet);

                    // The logical Set is optional in the save; its id is Sets.Count, so loaded
                    // sets are numbered 0, 1, 2 in load order. It is linked to its visual set both
                    // ways, which Validate later checks.
                    if (jsonVisualSet.Set != null)
                    {
                        var set = new Set(Sets.Count);
                        set.IsRun = jsonVisualSet.Set.IsRun;

                        foreach (var stoneid in jsonVisualSet.Set.StoneIDs)
                        {
                            var stone = stoneDict[stoneid];
                            set.Stones.Add(stone);
                            stone.Set = set;
                        }

                        Sets.Add(set);

                        visualSet.Set = set;
                        set.VisualSet = visualSet;
                    }
                }
                // Saved positions may overlap or fall outside the grid; resolving them here may
                // also grow the grid through ExtraSize.
                FixOverlap();

                // Sounds are muted while SetIsFinished and YourTurn run, so a game found to be
                // finished plays no game-over sound from the IsFinished setter; the mute state
                // from before loading is restored after them.
                var savedMuted = SoundHelper.IsMuted;
                SoundHelper.IsMuted = true;
                SetIsFinished();
                if (!IsFinished)
                {
                    ActivePlayer.YourTurn();
                }
                // IsActive is set even for a finished game, while YourTurn runs only when play
                // continues.
                ActivePlayer.IsActive = true;
                SoundHelper.IsMuted = savedMuted;
            }
        }
        #endregion JsonStartConstructor

        #region Start/CreateStones/GetStone
        /// <summary>
        /// Resets the table, deals from a fresh shuffle, sorts the human rack and hands the turn to
        /// player 0. The pool is assigned only after dealing, so it holds just the undealt tiles.
        /// </summary>
        public void Start()
        {
            Pool.Clear();
            Sets.Clear();
            VisualSets.Clear();

            ActivePlayerIndex = 0;
            Log.Clear();
            var stones = CreateStones();
            stones.Shuffle();

            foreach (Player p in Players)
            {
                p.Score = null;
                p.RackStones.Clear();
                p.IsStarted = false;
                p.IsActive = false;
                p.UsedLastTurn = false;
                p.HasStoneAddedToTheBoard = false;

                // Tiles are taken from the front of the shuffled list and removed, so each player
                // gets the next 14 distinct tiles.
                for (int i = 0; i < Game.StonesPerPlayer; i++)
                {
                    p.RackStones.Add(stones[0]);
                    stones.RemoveAt(0);
                }

                // Computer players get a fresh RackStones2 copy of the dealt rack and lose their
                // remembered FirstJoker.
                var cp = p as ComputerPlayer;
                if (cp != null)
                {
                    cp.FirstJoker = null;
                    cp.RackStones2.Clear();
                    cp.RackStones2.AddRange(cp.RackStones);
                }
            }
            var sortOrder = DefaultSort;
            if (sortOrder == DefaultSort.LastUsed)
            {
                sortOrder = HumanPlayer.LastSortOrder.Value;
            }
            // Any sort value other than Value or Color leaves the rack in dealt order.
            switch (sortOrder)
            {
                case DefaultSort.Value:
                    HumanPlayer.SortValueCommand.Execute(null);
                    break;

                case DefaultSort.Color:
                    HumanPlayer.SortColorCommand.Execute(null);
                    break;
            }
            OnPropertyChanged(() => ComputerOpponents);
            // A new collection is assigned instead of filling the cleared one, so the reference
            // changes and the Pool setter raises its notification.
            Pool = new ObservableCollection<Stone>(stones);
            // A new Game starts with _isFinished true, so this transition raises IsFinished and
            // clears WonLooseText through the setter.
            IsFinished = false;

            // Shrinks the static grid back: if ExtraSize was 2, Columns goes from 27 back to 25
            // and Rows from 22 to 20.
            ExtraSize = 0;
            IsDragging = false;
            ActivePlayer.YourTurn();
            ActivePlayer.IsActive = true;
        }

        /// <summary>
        /// IDs follow a fixed order: red, green, black, yellow, with each value given two
        /// consecutive IDs. Red 1..13 therefore gets 0..25 and green 1 gets 26 and 27. The two
        /// jokers have value 0 and get IDs 104 (red) and 105 (black).
        /// </summary>
        private static List<Stone> CreateStones()
        {
            StoneColor[] scs = { StoneColor.Red, StoneColor.Green, StoneColor.Black, StoneColor.Yellow };

            var list = new List<Stone>();

            int ID = 0;
            foreach (var sc in scs)
            {
                for (int a = 1; a <= StonesPerColor; a++)
                {
                    list.Add(new Stone(a, sc, ID++));
                    list.Add(new Stone(a, sc, ID++));
                }
            }
            list.Add(new Stone(0, StoneColor.Red, ID++));
            list.Add(new Stone(0, StoneColor.Black, ID++));
            return list;
        }

        /// <summary>
        /// Removes and returns the first tile in l with the given value and color; with no match,
        /// FirstOrDefault yields null.
        /// </summary>
        public Stone GetStone(IList<Stone> l, int value, StoneColor color)
        {
            var stone = l.FirstOrDefault(s => s.Value == value && s.Color == color);
            l.Remove(stone);
            return stone;
        }
        #endregion Start/CreateStones/GetStone


        public ObservableCollection<Stone> Pool
        {
            get { return _pool; }
            set
            {
                // Equals compares collection references, so assigning the same instance raises no
                // notification.
                if (!Equals(_pool, value))
                {
                    _pool = value;
                    OnPropertyChanged(nameof(Pool));
                }
            }
        }

        private ObservableCollection<Stone> _pool;

        /// <summary>
        /// Changing the level also notifies CurrentLevelScore, because that lookup is keyed on
        /// Level.
        /// </summary>
        public GameLevel Level
        {
            get { return _level; }
            set
            {
                if (_level != value)
                {
                    _level = CurrentLevel = value;
                    OnPropertyChanged(nameof(Level));
                    OnPropertyChanged(() => CurrentLevelScore);
                }
            }
        }

        public bool IsDragging
        {
            get { return _isDragging; }
            set
            {
                if (_isDragging != value)
                {
                    _isDragging = value;
                    OnPropertyChanged(nameof(IsDragging));
                }
            }
        }

        /// <summary>
        /// Only an index past the last player is wrapped: with 4 players, 3 + 1 = 4 becomes 0. The
        /// comparison with the old value runs before the wrap.
        /// </summary>
        public int ActivePlayerIndex
        {
            get { return _activePlayerIndex; }
            private set
            {
                if (_activePlayerIndex != value)
                {
                    if (value > Players.Count - 1)
                    {
                        value = 0;
                    }
                    _activePlayerIndex = value;
                    OnPropertyChanged(nameof(ActivePlayerIndex));
                    OnPropertyChanged(nameof(ActivePlayer));
                }
            }
        }

        /// <summary>
        /// Returns null when there are no players or the index is out of range.
        /// </summary>
        public Player ActivePlayer => Players.ElementAtOrDefault(_activePlayerIndex);

        #region SetNextPlayer

        /// <summary>
        /// Ends the current turn. Overlaps are fixed before Validate so that the checks see the
        /// settled layout, and Validate throws on any inconsistency, before any tile is drawn. A
        /// player who put nothing on the board draws the front pool tile. With an empty pool the
        /// player is marked UsedLastTurn instead, which feeds the finish condition.
        /// </summary>
        internal void SetNextPlayer()
        {
            FixOverlap();
            Validate();
            if (Pool.Count > 0)
            {
                if (!ActivePlayer.HasStoneAddedToTheBoard)
                {
                    var stone = Pool[0];
                    Trace("Take {0} extra stone {1}", ActivePlayer.Name, stone);
                    ActivePlayer.AddStoneToRack(stone);
                    Pool.RemoveAt(0);
                    SoundHelper.PlayWave(Sounds.TakeStone);
                }
            }
            else
            {
                ActivePlayer.UsedLastTurn = true;
            }
            SetIsFinished();
            // Refreshes the outgoing player's command state before the index moves on.
            ActivePlayer.ExecuteCommand.RaiseCanExecuteChanged();
            if (!IsFinished)
            {
                ActivePlayerIndex++;
                // Snapshot taken once the turn has passed to the next player.
                JsonStartGame = new JsonGame(this);
                ActivePlayer.HasStoneAddedToTheBoard = false;
                ActivePlayer.YourTurn();
                Trace("Play {0}", ActivePlayer);
                OnNextPlayer();
            }
            else
            {
                Trace("Finished by {0}", ActivePlayer.Name);
            }
            // Saved once the turn has passed, so a restored game goes on with the next player.
            if (Current != null)
            {
                Current.SaveAsync();
            }
        }

        #endregion SetNextPlayer



        /// <summary>
        /// A game ends in one of two ways. Either the pool is empty and every player has been
        /// marked UsedLastTurn, or some rack is empty while every set on the table is valid. A
        /// player who empties the rack into an invalid layout does not end the game.
        /// </summary>
        public void SetIsFinished()
        {
            IsFinished =
                (Pool.Count == 0 && Players.All(p => p.UsedLastTurn)) ||
                (Players.Any(p => p.RackStones.Count == 0) && VisualSets.All(vs => vs.IsValid));
        }

        /// <summary>
        /// Rebuilds Sets from VisualSets first, so the checks test the rebuilt pairing. Each check
        /// throws InvalidOperationException naming the first offender.
        /// </summary>
        internal void Validate()
        {
            SyncSetsWithVisualSets();
            int PoolCount = Pool.Count();
            int RackCount = Players.Sum(p => p.RackStones.Count);
            int SetCount = Sets.Sum(s => s.Stones.Count);


            // Each set must be the set its own visual set points to, and each visual set must be
            // the visual set its set points to.
            var query1 = Sets.Where(s => s != s.VisualSet.Set);
            if (query1.Any())
            {
                throw new InvalidOperationException("Invalid VisualSet1: " + query1.First());
            }

            var query2 = VisualSets.Where(s => s != s.Set.VisualSet);
            if (query2.Any())
            {
                throw new InvalidOperationException("Invalid VisualSet2: " + query2.First());
            }

            var query3 = VisualSets.Where(s => !s.IsValid);
            if (query3.Any())
            {
                Log.ToString();
                throw new InvalidOperationException("Invalid VisualSet3: " + query3.First());
            }

            // Every stone must point back to the visual set holding it, and a set's stones must
            // share that set's visual set and Set link.
            var query4 = VisualSets.Where(s => s.Stones.Any(stx => stx.VisualSet != s));
            if (query4.Any())
            {
                Log.ToString();
                throw new InvalidOperationException("Invalid VisualSet4: " + query4.First());
            }

            var query5 = Sets.Where(s => s.Stones.Any(stx => stx.VisualSet != s.VisualSet));
            if (query5.Any())
            {
                Log.ToString();
                throw new InvalidOperationException("Invalid VisualSet5: " + query5.First());
            }

            var query6 = VisualSets.Where(s => s.Stones.Any(stx => stx.Set != s.Set));
            if (query6.Any())
            {
                Log.ToString();
                throw new InvalidOperationException("Invalid VisualSet6: " + query6.First());
            }

            // Totals are compared only when there is more than one set.
            if (Sets.Count > 1)
            {
                if (Sets.Sum(s => s.Total) != VisualSets.Sum(s => s.Total))
                {
                    Log.ToString();
                    throw new InvalidOperationException("Totals are invalid");
                }
            }
        }

        public IEnumerable<Stone> StonesInSet => Sets.SelectMany(s => s.Stones);

        /// <summary>
        /// Discards the existing Sets and makes one new Set per VisualSet. Because Sets grows
        /// during the loop, CalculateNewSetId hands out 1, 2, 3 and so on. Every stone's VisualSet
        /// and Set links are rewritten to match.
        /// </summary>
        public void SyncSetsWithVisualSets()
        {
            Sets.Clear();
            foreach (var vs in VisualSets)
            {
                var set = new Set(CalculateNewSetId(), vs);
                Sets.Add(set);

                foreach (var st in vs.Stones)
                {
                    st.VisualSet = vs;
                    st.Set = set;
                }
            }
        }

        /// <summary>
        /// Returns 1 for no sets, otherwise one above the highest id: ids 1 and 4 give 5.
        /// </summary>
        internal int CalculateNewSetId()
        {
            if (Sets.Count == 0)
            {
                return 1;
            }
            return Sets.Max(s => s.Id) + 1;
        }

        /// <summary>
        /// Turning true scores the game, updates statistics, plays the game-over sound and clears
        /// the human undo history; turning false only clears WonLooseText.
        /// </summary>
        public bool IsFinished
        {
            get { return _isFinished; }
            set
            {
                if (_isFinished != value)
                {
                    try
                    {
                        _isFinished = value;
                        OnPropertyChanged(nameof(IsFinished));
                        if (_isFinished)
                        {
                            // First pass: each player's score becomes minus the sum of the Score
                            // values of the tiles left in the rack, for example 10 and 5 give -15.
                            var list = Players.OrderByDescending(p => p.RackStones.Count).ToList();
                            foreach (var p in list)
                            {
                                p.Score = -p.RackStones.Sum(s => s.Score);

                                var cp = p as ComputerPlayer;
                                if (cp != null)
                                {
                                    cp.RackStones2.Clear();
                                    cp.RackStones2.AddRange(cp.RackStones);
                                }
                            }

                            // The winner is the last entry: the fewest rack tiles, and on a tie
                            // the higher (less negative) score. The winner's own penalty is
                            // replaced by the sum of the others' penalties, so opponents at -15
                            // and -20 give the winner 35.
                            list = Players.OrderByDescending(p => p.RackStones.Count).ThenBy(p => p.Score).ToList();
                            var winner = list.Last();
                            winner.Score = Players.Where(p => p != winner).Sum(p => -p.Score);

                            Stats.Stats.Current.Value.Update(this);
                            OnPropertyChanged(() => CurrentLevelScore);
                            // Judged from Players[0] alone: its score is positive only if it won
                            // while opponents still held points.
                            WonLooseText = Players[0].Score.Value > 0 ? "Won" : "Lost";
                            IsDragging = false;

                            SoundHelper.PlayWave(Sounds.GameOver);

                            var player = HumanPlayer;
                            if (player != null)
                            {
                                player.UndoRedoStack.Clear();
                                player.CancelCommand.RaiseCanExecuteChanged();
                            }
                            App.TrackEvent($"Game Finished/{Level}/{WonLooseText}");
                        }
                        else
                        {
                            WonLooseText = "";
                        }
                    }
                    catch
                    {
                    }
                    // Raised on every change of IsFinished, after any scoring.
                    OnPropertyChanged(nameof(WonLooseText));
                    OnPropertyChanged(() => ComputerOpponents);
                }
            }
        }

        private bool _isFinished;

        #region RepositionVisualSet
        /// <summary>
        /// Moves vs to the nearest free spot. Rows are tried outward from the current row (r, r-1,
        /// r+1, r-2, ...), and within each row the columns in the same outward order. A size of -1
        /// means the set's own stone count. If no spot fits, ExtraSize grows the grid by one row
        /// and one column, and vs keeps its position.
        /// </summary>
        internal void RepositionVisualSet(VisualSet vs, int size = -1)
        {
            if (size == -1)
            {
                size = vs.Stones.Count;
            }

            int c = vs.Column;
            // A row left past the grid when the grid shrank starts the search at the last row.
            int r = Math.Min(vs.Row, Rows - 1);
            if (Rows > 0 && Columns > 0)
            {
                var rows = new List<int>(Rows);
                rows.Add(r);
                for (int i = 0; i < Rows; i++)
                {
                    int z = r - i;
                    if (z > -1 && !rows.Contains(z))
                    {
                        rows.Add(z);
                    }
                    z = r + i;
                    if (z < Rows && !rows.Contains(z))
                    {
                        rows.Add(z);
                    }
                }

                var columns = new List<int>(Columns);

                columns.Add(c);
                for (int i = 0; i < Columns; i++)
                {
                    int z = c - i;
                    if (z > -1 && !columns.Contains(z))
                    {
                        columns.Add(z);
                    }
                    z = c + i;
                    if (z < Columns && !columns.Contains(z))
                    {
                        columns.Add(z);
                    }
                }

                foreach (var row in rows)
                {
                    // True marks an occupied cell: every other set in the row
                    // marks the cell before it and its own cells, clamped to the grid.
                    var isOccupiedByColumn = Enumerable.Repeat(false, Columns).ToList();
                    foreach (var s in VisualSets.Where(s => s != vs && s.Row == row))
                    {
                        for (int ii = s.Stones.Count, i = -1; i < ii; i++)
                        {
                            var x = Math.Min(Columns - 1, Math.Max(i + s.Column, 0));
                            isOccupiedByColumn[x] = true;
                        }
                    }
                    foreach (int column in columns)
                    {
                        // A candidate column needs size + 1 unmarked cells starting one cell to
                        // its left, which keeps a gap cell before the set. A window cut short at
                        // the right edge has fewer cells and is rejected.
                        var range = isOccupiedByColumn.Skip(Math.Max(0, column - 1)).Take(size + 1).ToArray();
                        if (range.Length == size + 1)
                        {
                            if (range.All(b => !b))
                            {
                                vs.Row = row;
                                vs.Column = column;
                                return;
                            }
                        }
                    }
                }
                ExtraSize++;
                if (size == -1)
                {
                    FixOverlap();
                }
            }
        }
        #endregion RepositionVisualSet

        #region FixOverlap
        /// <summary>
        /// Settles the whole table left to right and then top to bottom, each set pushing aside the
        /// overlapping neighbors in its row.
        /// </summary>
        internal void FixOverlap()
        {
            var visualSets = VisualSets.OrderBy(vs => vs.Column).ThenBy(vs => vs.Row);
            foreach (var vs in visualSets)
            {
                FixOverlap(vs);
            }
        }

        /// <summary>
        /// A set whose right end reaches Columns, or whose row is at or beyond Rows, is first
        /// relocated: 3 stones at column 22 give 25, which reaches 25. Otherwise each overlapping
        /// neighbor in the same row is pushed clear with one gap cell. With item at column 10, a
        /// 3-stone neighbor on the left moves to 10 - 3 - 1 = 6. A neighbor whose column does not
        /// change is relocated; one that moved is checked recursively so it can push its own
        /// neighbors.
        /// </summary>
        internal void FixOverlap(VisualSet item)
        {
            var visualSets = VisualSets
                .Where(vs => vs != item && vs.Row == item.Row)
                .OrderBy(vs => vs.Column);

            var itemRect = item.Rect;
            if (item.Column + item.Stones.Count >= Columns || item.Row >= Rows)
            {
                RepositionVisualSet(item);
                return;
            }

            foreach (var visualSet in visualSets)
            {
                var vsRect = visualSet.Rect;
                if (itemRect.IntersectsWith(vsRect))
                {
                    int old = visualSet.Column;
                    if (visualSet.X < itemRect.Left)
                    {
                        visualSet.Column = item.Column - visualSet.Stones.Count - 1;
                    }
                    else
                    {
                        visualSet.Column = item.Column + item.Stones.Count + 1;
                    }
                    if (old == visualSet.Column)
                    {
                        RepositionVisualSet(visualSet);
                    }
                    else
                    {
                        FixOverlap(visualSet);
                    }
                }
            }
        }

        /// <summary>
        /// Like the VisualSet overload, but the item's rectangle is sized by the logical set's
        /// stone count, rows are matched by Y, and neighbors are nudged only one column at a time.
        /// A neighbor whose X stays the same after the step is relocated instead.
        /// </summary>
        internal void FixOverlap(Set set)
        {
            var item = set.VisualSet;

            var visualSets = VisualSets
                .Where(vs => vs != item && vs.Y == item.Y)
                .OrderBy(vs => vs.X);

            var itemRect = item.GetRect(set.Stones.Count);

            foreach (var visualSet in visualSets)
            {
                var vsRect = visualSet.Rect;
                if (itemRect.IntersectsWith(vsRect))
                {
                    int old = visualSet.X;
                    if (visualSet.X < itemRect.Left)
                    {
                        visualSet.Column--;
                    }
                    else
                    {
                        visualSet.Column++;
                    }
                    if (old == visualSet.X)
                    {
                        RepositionVisualSet(visualSet);
                    }
                    else
                    {
                        FixOverlap(visualSet);
                    }
                }
            }
        }
        #endregion FixOverlap



        /// <summary>
        /// First human in Players, or null if there is none.
        /// </summary>
        public HumanPlayer HumanPlayer
        {
            get
            {
                return Players.OfType<HumanPlayer>().FirstOrDefault();
            }
        }

        public void Trace(string format, params object[] args)
        {
            Log.AppendLine(string.Format(format, args));
        }

        public IEnumerable<Player> ComputerOpponents => Players.Where(p => !(p is HumanPlayer));

        /// <summary>
        /// Everyone except the active player, re-evaluated on each enumeration.
        /// </summary>
        public IEnumerable<Player> Opponents => Players.Where(p => (p != ActivePlayer));

        public GameState Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(nameof(Status));
                }
            }
        }

        protected virtual void OnNextPlayer()
        {
            NextPlayer?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnExtraSizeChanged()
        {
            ExtraSizeChanged?.Invoke(this, EventArgs.Empty);
        }

        internal LevelScore CurrentLevelScore => Stats.Stats.Current.Value.Levels[Level];

        /// <summary>
        /// Applies only the difference to the static grid: going from 0 to 2 turns 25 × 20 into 27
        /// × 22, and going back to 0 subtracts it again.
        /// </summary>
        public int ExtraSize
        {
            get
            {
                return _extraSize;
            }
            set
            {
                if (_extraSize != value)
                {
                    int newrows = value - _extraSize;
                    Columns += newrows;
                    Rows += newrows;
                    _extraSize = value;
                    OnExtraSizeChanged();
                }
            }
        }

        bool _isDragging;
        int _activePlayerIndex;

        /// <summary>
        /// Refreshes only the human's rack and the tiles on the table; computer racks are left
        /// alone, and nothing happens without a human player.
        /// </summary>
        internal void UpdateColor()
        {
            if (HumanPlayer != null)
            {
                foreach (var stone in HumanPlayer.RackStones)
                {
                    stone.UpdateColor();
                }

                foreach (var stone in VisualSets.SelectMany(s => s.Stones))
                {
                    stone.UpdateColor();
                }
            }
        }

        private GameState _status;

        int _extraSize;

        public JsonGame JsonStartGame { get; set; }

        /// <summary>
        /// Any level other than Easy, Medium or Hard maps to 42.
        /// </summary>
        public int StartValue
        {
            get
            {
                switch (Level)
                {
                    case GameLevel.Easy:
                        return 24;

                    case GameLevel.Medium:
                        return 30;

                    case GameLevel.Hard:
                        return 36;

                    default:
                        return 42;
                }
            }
        }
    }
}
