/*
 * Models a run or group of stones as an observable list, linked both ways with its stones (each
 * Stone.Set points back) and optionally with a VisualSet. The constructors start empty, from a
 * valid StoneGroup, or from a VisualSet. The last two call SyncRun to give jokers in a run the
 * values they stand for, then SyncStones to set back-references. Adding or removing a stone calls
 * ResetIsRun, which reclassifies the set as run or group by testing validity. Color, Value,
 * ValueTop and ValueBottom are derived from the first or last non-joker stone.
 */
using ReflectionIT.Windows8.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Rummi.Models
{
    public class Set : ObservableObject, ISet
    {
        public VisualSet VisualSet { get; set; }

        public ObservableCollection<Stone> Stones { get; set; }
        public bool IsRun { get; set; }

        public readonly int Id;

        public Set(int id)
        {
            Stones = new ObservableCollection<Stone>();
            Id = id;
        }

        public Set(int id, bool isRun)
            : this(id)
        {
            IsRun = isRun;
        }

        /// <summary>
        /// Rejects an invalid group with InvalidOperationException before any field is set, and on
        /// success points grp.Set at the new set.
        /// </summary>
        public Set(int id, StoneGroup grp)
        {
            if (grp.IsValid)
            {
                Id = id;
                Stones = new ObservableCollection<Stone>(grp.Stones);
                IsRun = grp.IsRun;
                SyncRun();
                SyncStones();
                grp.Set = this;
            }
            else
            {
                throw new InvalidOperationException("StoneGroup is not valid");
            }
        }

        /// <summary>
        /// Unlike the StoneGroup constructor, this one does not check validity, and it links the
        /// set to the visual set in both directions.
        /// </summary>
        public Set(int id, VisualSet visualSet)
        {
            Id = id;
            VisualSet = visualSet;
            visualSet.Set = this;
            IsRun = visualSet.IsRun;
            Stones = new ObservableCollection<Stone>(visualSet.Stones);
            SyncRun();
            SyncStones();
            SyncVisualStones();
        }

        internal void SyncRun()
        {
            if (IsRun)
            {
                int value = Stones.FirstOrDefault(s => !s.IsJoker).Value;
                // Steps back one value per leading joker. For [J, J, 5, J] the start is 5 - 2 = 3,
                // so the loop gives the jokers 3, 4 and 6, and the 5 keeps its own value.
                value = IsRun && Stones[0].IsJoker ? value - Stones.TakeWhile(s => s.IsJoker).Count() : value;

                // All is used only to visit each stone in order; the lambda always returns true,
                // so no stone is skipped.
                Stones.All(s =>
                {
                    if (s.IsJoker) s.Value = value;
                    value++;
                    return true;
                });
            }
        }

        public void SyncStones()
        {
            foreach (Stone stone in Stones) stone.Set = this;
        }

        public void SyncVisualStones()
        {
            foreach (Stone stone in Stones) stone.VisualSet = VisualSet;
        }

        internal void AddStones(IEnumerable<Stone> stones)
        {
            Stones.AddRange(stones);
            foreach (Stone stone in Stones) stone.Set = this;
        }

        internal bool IsInIncorrectSet
        {
            get { return Stones.Any(st => st.Set != this); }
        }

        public StoneColor? Color
        {
            get
            {
                if (IsRun && Stones.Any())
                {
                    Stone stone = Stones.FirstOrDefault(s => !s.IsJoker);
                    if (stone != null) return stone.Color;
                }
                return null;
            }
        }

        public int? Value
        {
            get
            {
                if (IsRun == false && Stones.Any())
                {
                    Stone stone = Stones.FirstOrDefault(s => !s.IsJoker);
                    if (stone != null) return stone.Value;
                }
                return null;
            }
        }

        public override string ToString()
        {
            return string.Format("Set {0} {1}",
                IsRun ? "Run" : "Group",
                string.Join(" ", Stones.Select(s => s.ToString())));
        }

        internal void AddStoneFromVisualSet(Stone stone)
        {
            stone.Set = this;
            // Uses the stone's index within its visual set, so the logical order follows the
            // on-screen order; an index past the end appends instead.
            int pos = stone.VisualSet.Stones.IndexOf(stone);
            
            if (pos > Stones.Count)
                Stones.Add(stone);
            else
                Stones.Insert(pos, stone);
            ResetIsRun();
        }

        internal void RemoveStone(Stone stone)
        {
            Stones.Remove(stone);
            ResetIsRun();
        }

        /// <summary>
        /// Tries run first, then group. For [R5, B5, K5] a run check fails and a group check
        /// succeeds, so IsRun becomes false. If neither is valid, the previous flag is restored.
        /// </summary>
        private void ResetIsRun()
        {
            bool wasrun = IsRun;
            IsRun = true;
            if (!IsValid)
            {
                IsRun = false;
                if (!IsValid)
                {
                    IsRun = wasrun;
                }
            }
        }

        /// <summary>
        /// Jokers are excluded, so [J, 4, 5] totals 9 even though the joker stands for 3.
        /// </summary>
        public int Total { get { return Stones.Where(s => !s.IsJoker).Sum(s => s.Value); } }

        /// <summary>
        /// Gives ISet callers the same observable collection, so changes made through it still
        /// raise notifications.
        /// </summary>
        IList<Stone> ISet.Stones { get { return Stones; } }

        public bool IsValid
        {
            get
            {
                // ResetIsRun reads this after each change of IsRun.
                return RectAndPointExtensions.IsValid(this);
            }
        }

        /// <summary>
        /// Adds trailing jokers to the last real value. For [3, 4, J, J] the last non-joker is at
        /// index 1, so jokersAfter = 4 - 1 - 1 = 2 and the result is 6. An empty or all-joker set
        /// gives -1.
        /// </summary>
        public int ValueTop
        {
            get
            {
                if (Stones.Count == 0) return -1;
                Stone stone = Stones.LastOrDefault(s => !s.IsJoker);
                if (stone == null) return -1;
                int jokersAfter = Stones.Count - 1 - Stones.IndexOf(stone);
                return stone.Value + jokersAfter;
            }
        }

        /// <summary>
        /// Subtracts leading jokers from the first real value. For [J, 3, 4] the result is 3 - 1 =
        /// 2. An empty or all-joker set gives -1.
        /// </summary>
        public int ValueBottom
        {
            get
            {
                if (Stones.Count == 0) return -1;
                Stone stone = Stones.FirstOrDefault(s => !s.IsJoker);
                if (stone == null) return -1;
                int jokersBefore = Stones.IndexOf(stone); ;
                return stone.Value - jokersBefore;
            }
        }

    }
}
