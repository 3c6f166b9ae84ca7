using ReflectionIT.Windows8.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;


namespace Rummi.Models
{
    /// <summary>
    /// Visual representation of a Set of Stones
    /// This can be a Run or a Group
    /// </summary>
    public class VisualSet : ObservableObject, ISet
    {
        private int _row;
        private int _column;

        /// <summary>
        /// Get the Stones
        /// </summary>
        public StoneCollection Stones{get;private set;}

        /// <summary>
        /// Get de unique ID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// Indicates if this is valid
        /// </summary>
        public bool IsValid
        {
            get { return RectAndPointExtensions.IsValid(this); }
        }

        /// <summary>
        /// Indicates if this is a run or a group
        /// </summary>
        public bool IsRun { get; set;}

        /// <summary>
        /// indicates if the set is locked to the left side of the board
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// Get or set the parent Set
        /// </summary>
        public Set Set { get; set; }



        /// <summary>
        /// Initializes a new instance of the <see cref="VisualSet"/> class.
        /// </summary>
        public VisualSet()
        {
            Stones = new StoneCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualSet"/> class.
        /// </summary>
        /// <param name="game">The game.</param>
        public VisualSet(Game game)
            : this()
        {
            // New IDs are one above the highest existing ID, starting at 1 on an empty game, so an
            // ID freed by a removed set can only be reused if it was the highest.
            ID = game.VisualSets.Count > 0 ? game.VisualSets.Max(vs2 => vs2.ID) + 1 : 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualSet"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public VisualSet(int id)
            : this()
        {
            ID = id;
        }


        /// <summary>
        /// Points every stone back at this set; call after stones are moved in from another set,
        /// since AddStone and the placement checks compare stone.VisualSet with this.
        /// </summary>
        public void SyncStones()
        {
            foreach (var stone in Stones)
                stone.VisualSet = this;
        }

        /// <summary>
        /// Get or set the row
        /// </summary>
        public int Row
        {
            get { return _row; }
            set
            {
                // Clamps to the board rows, so a value of -1 becomes 0 and anything past the last
                // row becomes Game.Rows - 1.
                value = Math.Max(0, Math.Min(value, Game.Rows - 1));
                if (_row != value)
                {
                    _row = value;
                    OnPropertyChanged(() => Row);
                }
            }
        }

        /// <summary>
        /// Get or set the column
        /// </summary>
        public int Column
        {
            get { return _column; }
            set
            {
                // A locked set ignores every column change, including the shifts made in AddStone
                // and RemoveStone.
                if (!IsLocked)
                {
                    // The upper bound depends on the current stone count, so the whole set stays
                    // on the board; with 3 stones the largest column is Game.Columns - 3.
                    value = Math.Max(0, Math.Min(value, Game.Columns - Stones.Count));
                    if (_column != value)
                    {
                        _column = value;
                        OnPropertyChanged(() => Column);
                    }
                }
            }
        }

        /// <summary>
        /// Records each stone's pixel position before a change, one 60 pixel step per stone, all on
        /// the set's row.
        /// </summary>
        public void SetOldPos()
        {
            int x = X;
            foreach (var stone in Stones)
            {
                stone.OldX = x;
                stone.OldY = Y;
                x += Game.StoneWidth;
            }
        }

        /// <summary>
        /// Get the horizontal position
        /// </summary>
        public int X
        {
            // One grid column is 60 pixels wide and one row is 95 pixels high; SetPos uses the
            // same sizes to go back from pixels to cells.
            get { return Column * Game.StoneWidth; }
        }

        /// <summary>
        /// Get the vertical position
        /// </summary>
        public int Y
        {
            get { return Row * Game.StoneHeight; }
        }

        /// <summary>
        /// Get the Rect
        /// </summary>
        public Rect Rect
        {
            get { return GetRect(Stones.Count); }
        }


        public Rect GetRect(int size)
        {
            // Tiles are 77 pixels high, which leaves an 18 pixel gap inside the 95 pixel row.
            return new Rect(X, Y, size * Game.StoneWidth, 77);
        }

        public Rect RectWithMargin
        {
            // Widens the rectangle by 10 pixels on each side; for 3 stones it starts at X - 10 and
            // is 200 wide.
            get { return new Rect(X - 10, Y - 10, 20 + Stones.Count * Game.StoneWidth, 95); }
        }

        /// <summary>
        /// An x of -1 means no drop position was given; any other x is a board pixel position used
        /// to work out where the stone goes.
        /// </summary>
        public void AddStone(Stone stone, Game game, double x)
        {
            int current_column = Column;
            try
            {
                // Without a drop position, a run of two or more stones first tries a StoneGroup;
                // its result is only taken when it stays valid without a split.
                if (x == -1
                    && Stones.Count > 1
                    && this.IsRun
                    )
                {
                    StoneGroup g = new StoneGroup(this);
                    if (g.TryAddStone(stone, false) && g.IsValidAndSplitOrMergedValid())
                    {
                        g.Stones.IndexOf(stone);
                        if (g.SplitStoneGroup == null)
                        {
                            Stones.Clear();
                            Stones.AddRange(g.Stones);
                            return;
                        }
                    }
                }


                // An empty set just takes the stone, and the finally block still binds it and
                // recomputes IsRun.
                if (Stones.Count == 0)
                {
                    Stones.Add(stone);
                    return;
                }

                var first = Stones[0];


                if (stone.IsJoker)
                {
                    // A joker in a set that starts with an ace is given the value after the last
                    // stone, and gets 0 otherwise.
                    stone.Value = first.Value == 1
                        ? Stones.Last().Value + 1
                        : 0;
                }

                //
                // If an "outsite" location is send the index will be calculated based on the x location of the target
                //
                if (x > -1 && stone.IsJoker)
                {
                    // A joker should only by placed between 2 numbers
                    // so this needs to be catched
                    // Also finding the right x needs to be calculated
                    if (IsRun && Stones.Count > 1
                        && stone.VisualSet != this) // Only if from other visual set
                    {
                        // Looks for the first gap between neighbouring values; i ends one past the
                        // stone before the gap, so the joker goes into the gap.
                        var i = 1;
                        var next = Stones.FirstOrDefault(s =>
                            {
                                if (i < Stones.Count)
                                    return (s.Value + 1 < Stones[i++].Value);
                                return false;
                            });
                        if (next != null && i > 1)
                        {
                            Stones.Insert(i - 1, stone);
                            return;

                        }
                    }

                    double d = x - X;
                    double columnWidth = 60d;
                    // Turns the drop x into a column inside the set; a drop left of the set gives
                    // index 0.
                    int index = d > 0 ? Math.Max(0, (int)(d / columnWidth)) : 0;

                    // the actual position is 1 ahead if the joker is coming from another visual set
                    if (stone.VisualSet != this)
                    {
                        if (index > 0)
                        {
                            if (Stones.Last().Value == 13)
                                index = 0;
                            else
                                index = Stones.Count; // last position
                        }
                        else
                        {
                            if(Stones[0].Value==1)
                                index = Stones.Count;
                        }
                    }

                    if (index > Stones.Count)
                        index = Stones.Count;

                    // Putting the joker in front of a set with two or more stones moves the set
                    // one column left, so the stones already placed keep their cells.
                    if (index <= 0
                        && Stones.Count > 1
                        && stone.VisualSet != this
                        )
                    {
                        // Generate room for adding a joker on an empty spot left of the visualset
                        Column -= 1;
                        index = 0;
                    }
                    try
                    {
                        Stones.Insert(index, stone);
                    }
                    catch
                    {
                        Stones.Add(stone);
                    }
                    return;
                }


                // i1 is the index after which the stone goes, and -1 means in front; a stone lower
                // than the first stone always goes in front.
                int i1 = stone.Value >= first.Value
                                        ? Stones.LastIndex(s => s.Value < stone.Value)
                                        : -1;

                if (x > -1 && Stones.Count == 1 && Stones[0].IsJoker && stone.Value == 1)
                {
                    i1 = -1;
                }

                // Special cases for a set of one number and one joker, where the joker may have to
                // change sides to make room for the new stone.
                if (x > -1 && Stones.Count == 2)
                {
                    if (Stones.Count(s => s.IsJoker) == 1)
                    {
                        // probably adding a joker to a number
                        var number = Stones.First(s => !s.IsJoker);
                        var index = Stones.IndexOf(number);
                        if (number.Value > stone.Value + 1)
                        {
                            if (index == 0)
                            {
                                Stones.Move(0, 1);
                                i1 = -1;
                            }
                            else
                                i1 = -1;
                        }
                        else if (number.Value < stone.Value) // logica voor aanvullen bij beneden 
                        {
                            if (index == 1)
                            {
                                if (number.Value < stone.Value - 1)
                                {
                                    Stones.Move(1, 0);
                                    i1 = 2;
                                }
                            }
                            else if (stone.Value == 13)
                            {
                                Stones.Move(0, 1);
                            }
                            else
                            {
                                i1 = number.Value < stone.Value - 1 ? i1 : 0;
                            }
                        }
                        else if (stone.Value == 1 && number.Value == 2)
                        {
                            // an ace will only fit at the bottom
                            if (index == 1)
                            {
                                Stones.Move(0, 1);
                                i1 = -1;
                            }
                        }
                    }
                }

                // move from other visual set
                if (IsRun && stone.VisualSet != this)
                {
                    // arjoined immediately by other set
                    var joker = Stones.FirstOrDefault(s => s.IsJoker);
                    // If a joker sits at one end of the run, it may be moved to the other end when
                    // the incoming stone joins on that side.
                    if (joker != null)
                    {
                        int i = Stones.IndexOf(joker);
                        if (i == 0)
                        {
                            int last = Stones.Count - 1;
                            var lastStone = Stones[last];
                            if (lastStone.Value + 1 < stone.Value)
                            {
                                Stones.Move(0, last);
                            }
                            // When the last stone is an Ace, only a 2 may directly join the set
                            else if (lastStone.Value == 1 && lastStone.Value + 1 == stone.Value && lastStone.Color == stone.Color)
                            {
                                Stones.Move(0, last);
                                i1 = last - 1;
                            }
                            else if (IsRun 
                                && Color == stone.Color 
                                && joker.Value == stone.Value
                                )
                            {
                                i1 = 0;
                            }
                        }
                        else if (i == Stones.Count - 1)
                        {
                            if (Stones[0].Value -1 > stone.Value)
                            {
                                Stones.Move(Stones.Count - 1, 0);
                            }
                            // When the first stone is a King, only a Queen may directly join the set
                            else if (Stones[0].Value == 13 && Stones[0].Value - 1 == stone.Value && Stones[0].Color == stone.Color)
                            {
                                Stones.Move(i - 1, i);
                                i1 = i - 1;
                            }
                        }
                    }
                }

                // Dropping a stone whose value and colour already appear in a valid run of five or
                // more stones splits the run at that stone.
                if ( x > -1 
                    && stone.VisualSet != this
                    && Stones.Count > 4
                    && IsValid
                    && Stones.Contains(stone, StoneValueColorComparer.Current)
                    )
                {
                    // This situation only occurs when moving an existing stone within a valid large run
                    int stoneindex = Stones.IndexOf(stone, StoneValueColorComparer.Current);
                    // A split only happens when at least two stones stay on each side.
                    if (stoneindex >= 2 && stoneindex < Stones.Count - 2)
                    {
                        // Move the bottom to a new set
                        var vs = new VisualSet(game);
                        vs.Stones.AddRange(Stones.Skip(stoneindex));
                        vs.SyncStones();
                        vs.IsRun = true;
                        game.VisualSets.Add(vs);

                        while (Stones.Count > stoneindex)
                            Stones.RemoveAt(Stones.Count - 1);

                        // The new set is placed one column further right than needed, leaving an
                        // empty cell between the two sets.
                        vs.Column = this.Column + stoneindex + 2; // add one extra to prevent merge

                        vs.Row = this.Row;

                        game.RepositionVisualSet(vs);

                        i1 = stoneindex; // insert in the middle
                    }
                }


                // In a group the drop position decides the order: the stone goes after the column
                // it was dropped on.
                if (i1 == -1 && !IsRun)
                {
                    // make room for non-run, from inner right-most edge
                    double d = x - X;
                    double columnWidth = 60d; 
                    int index = Math.Max(0, (int)(d / columnWidth));
                    i1 = index - 1;
                }

                if (
                    i1 + 1 >= Stones.Count
                    || (x == -1 && (stone.Set != null) && (!stone.Set.IsRun))
                    ) // in groups just add at the end
                    Stones.Add(stone);  // groups
                else
                {
                    // If Insert throws, the stone is added at the end instead.
                    try
                    {
                        Stones.Insert(i1 + 1, stone);
                    }
                    catch
                    {
                        Stones.Add(stone);
                    }
                }
            }
            finally
            {

                // A stone from another set that ends up as the new lowest first stone moves the
                // set one column left, unless the column was already changed above.
                if (Stones.Count > 1
                    && Stones[0] == stone
                    && Stones[1].Value > stone.Value
                    && current_column == Column
                    && stone.VisualSet != this
                    )
                {
                    Column -= 1;
                }

                // The visual set can only be at the end of the board width
                // A joker at the right side might cause a column overflow
                while (this.Column + Stones.Count > Game.Columns)
                {
                    Column -= 1;
                }

                stone.VisualSet = this;
                this.ResetIsRun();
            }
        }



        /// <summary>
        /// newSet is the set the stone is moving to; when it is this set, a run is never split.
        /// </summary>
        internal void RemoveStone(Stone stone, Game game, double x, VisualSet newSet=null)
        {
            try
            {
                int index = Stones.IndexOf(stone);
                if (index > -1)
                {
                    // Removing an inner stone of a valid run splits it: the stones before it
                    // become a new set in the same place, and the rest move right past the gap.
                    if (x > -1
                        && this.IsRun
                        && index > 0
                        && index < Stones.Count - 1
                        && newSet!=this
                        && IsValid
                        )
                    {
                        // Splitted in 2 until proven valid
                        var vs = new VisualSet(game);
                        vs.Stones.AddRange(Stones.Take(index));
                        vs.ResetIsRun();
                        vs.SyncStones();
                        vs.Column = Column;
                        vs.Row = Row;
                        Stones.RemoveAll(vs.Stones.ToList());
                        game.VisualSets.Add(vs);
                        Stones.Remove(stone);
                        // The remaining stones start one column after the old stone's spot; for
                        // index 2 the column grows by 3.
                        Column = Column + (index + 1);
                    }
                    else
                    {
                        Stones.Remove(stone);
                        // Removing the first stone moves the set right so the others stay in their
                        // cells, except when the stone goes to newSet.
                        if (Stones.Any() && index == 0 && stone.VisualSet != newSet)
                            Column += 1; // fill empty position
                    }
                    if (Stones.Count == 0)
                    {
                        game.Trace("VisualSet Removed due to last stone {0} set {1}", stone, Set);
                        // A set with no stones left is taken off the board.
                        game.VisualSets.Remove(this);
                    }
                }
            }
            finally
            {
                ResetIsRun();
            }
        }


        internal void AddStones(IEnumerable<Stone> stones)
        {
            Stones.AddRange(stones);
            foreach (var stone in Stones)
                stone.VisualSet = this;
            this.ResetIsRun();
        }

        /// <summary>
        /// Tries a run first, then a group; if neither is valid, a set whose numbered stones have
        /// fewer than two colours is still treated as a run.
        /// </summary>
        public void ResetIsRun()
        {
            var singleColor=Stones.Where(s => !s.IsJoker).Distinct(StoneColorComparer.Current).Count()<2;
            IsRun = true;
            if (!IsValid)
            {
                IsRun = false;
                if (!IsValid)
                    IsRun = singleColor;
            }
            OnPropertyChanged(() => IsValid);
            OnPropertyChanged(() => Total);
        }


        /// <summary>
        /// REturns total value
        /// </summary>
        public int Total
        {
            get
            {
                // Jokers count nothing towards the total.
                return Stones.Where(s => !s.IsJoker).Sum(s => s.Value);
            }
        }

        public override string ToString()
        {
            return String.Format("VisualSet {0} {1}", IsRun ? "Run" : "Group", String.Join(" ", Stones.Select(s => s.ToString()).ToArray()));
        }

        IList<Stone> ISet.Stones
        {
            get { return Stones; }
        }

        /// <summary>
        /// Gets the highest value
        /// </summary>
        public int ValueTop
        {
            get
            {
                if (Stones.Count == 0)
                    return -1;

                var stone = Stones.LastOrDefault(s => !s.IsJoker);
                if (stone == null)
                    return -1;

                // The top is worked out from the last numbered stone plus the stones after it; for
                // 5, 6, joker the top is 7.
                int value = Stones.Count - 1 - Stones.IndexOf(stone);

                return stone.Value + value;
            }
        }

        /// <summary>
        /// Gets the lowest value
        /// </summary>
        public int ValueBottom
        {
            get
            {
                if (Stones.Count == 0)
                    return -1;

                var stone = Stones.FirstOrDefault(s => !s.IsJoker);
                if (stone == null)
                    return -1;

                // For joker, 4, 5 the bottom is 4 - 1 = 3.
                int value = Stones.IndexOf(stone);

                return stone.Value - value;
            }
        }


        /// <summary>
        /// The first stone with color
        /// </summary>
        public StoneColor? Color
        {
            get
            {
                // Groups and sets of only jokers have no single colour and return null.
                if (IsRun && Stones.Any())
                {
                    // Only one color in valid set
                    var s=Stones.FirstOrDefault(s1 => !s1.IsJoker);
                    if (s != null)
                        return s.Color;
                }
                return null;
            }
        }

        internal void SetPos(double x, double y)
        {
            // Rounds to the nearest cell, so x = 95 gives column 2; Row and Column then clamp the
            // value.
            Column = (int)Math.Round(x / Game.StoneWidth,0);
            Row = (int)Math.Round(y / Game.StoneHeight,0);
        }
    }
}
