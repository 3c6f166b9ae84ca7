/*
 * Builds and edits candidate Rummikub-style combinations of stones: runs (consecutive values of
 * one colour) and groups (one value, different colours). Each instance tracks every stone in the
 * combination, the subset newly contributed in `AddedStones`, a non-joker `Total`, and optionally
 * the board `Set` it came from. Candidates come from `CreateRuns` or the grouping constructor.
 * They are then grown with `TryAddStone` or shrunk with `Remove`, and `Stones` gets a fresh
 * read-only collection on each edit. When a run cannot stay contiguous, part of it moves into
 * `SplitStoneGroup`, a chain of further groups that `IsValidAndSplitOrMergedValid` validates and
 * may merge back. Joker values are rewritten whenever jokers are added or `IsRun` is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using ReflectionIT.Windows8.Helpers;

namespace Rummi.Models
{
    public class StoneGroup : ISet
    {
        /// <summary>
        /// Head of a chain of groups split off this one; assigning through the property appends to
        /// the end of the chain.
        /// </summary>
        StoneGroup _splitStoneGroup;
        bool _isRun;

        /// <summary>
        /// Sum of non-joker values. Only `CreateRuns`, the grouping constructor and the copy
        /// constructor set it; other constructors leave it 0.
        /// </summary>
        public int Total { get; private set; }
        public ReadOnlyCollection<Stone> Stones { get; private set; }
        public Set Set { get; set; }
        /// <summary>
        /// Stones this candidate contributes, as opposed to stones already in `Set`; constructors
        /// built from a set start it empty.
        /// </summary>
        public List<Stone> AddedStones { get; private set; }

        /// <summary>
        /// Gets one colour's stones and yields every valid run starting at each distinct value.
        /// Free stones come first, one per value, so they win over board stones. Board stones are
        /// added only where no free stone matches them under `StoneValueColorComparer`.
        /// </summary>
        public static IEnumerable<StoneGroup> CreateRuns(IGrouping<StoneColor, Stone> group, Stone joker)
        {
            var l = new List<StoneGroup>();
            var stones = group.Where(s => !s.IsInSet).Distinct(StoneValueComparer.Current).ToList();
            stones = stones.Concat(group.Where(s => s.IsInSet && !stones.Contains(s, StoneValueColorComparer.Current)).Distinct(StoneValueComparer.Current)).OrderBy(s => s.Value).ToList();
            for (int index = 0; index < stones.Count; index++)
            {
                var runValue = stones[index].Value;
                // The lambda moves `runValue` to the next expected value, so `TakeWhile` stops at
                // the first gap: values 3,4,5,7 from index 0 give 3,4,5.
                var runStones = stones.Skip(index).TakeWhile(s => { var b = s.Value == runValue; runValue = s.Value + 1; return b; }).ToList();
                // `Stones` is assigned before `IsRun` in the initializer, so the `IsRun` setter
                // sees the stones.
                var g = new StoneGroup { Stones = new ReadOnlyCollection<Stone>(runStones), IsRun = true };
                // add joker if group smaller than 3
                if (g.Stones.Count < 3 && joker != null) g.TryAddStone(joker);
                // Pads a short run with the stones after it; these lie past a gap, so
                // `TryAddStone` may refuse them or hand them to a split group.
                int i = index + 1;
                while (g.Stones.Count < 3 && i < stones.Count) g.TryAddStone(stones[i++]);
                if (g.IsValidAndSplitOrMergedValid())
                {
                    // All stones in a new run count as added.
                    g.AddedStones = g.Stones.ToList();
                    g.Total = g.Stones.Where(s => (!s.IsJoker)).Sum(s => s.Value); // Jokers do not increase value until they are added to the board!
                    l.Add(g);
                }
            }
            return l;
        }

        /// <summary>
        /// Every given stone counts as added; `IsRun` stays false and `Total` stays 0.
        /// </summary>
        public StoneGroup(params Stone[] stones)
        {
            Stones = new ReadOnlyCollection<Stone>(stones);
            AddedStones = new List<Stone>(stones);
        }

        public StoneGroup()
        {
            Stones = new ReadOnlyCollection<Stone>(new List<Stone>());
            AddedStones = new List<Stone>();
        }

        /// <summary>
        /// Mirrors an existing board set with nothing added yet. Because `Stones` is assigned
        /// before `IsRun`, the setter rewrites the values of the set's jokers.
        /// </summary>
        public StoneGroup(Set set)
            : this()
        {
            Set = set;
            Stones = new ReadOnlyCollection<Stone>(set.Stones);
            IsRun = set.IsRun;
            AddedStones = new List<Stone>();
        }

        /// <summary>
        /// Same as the set constructor, but `excludeStone` is left out of the copy.
        /// </summary>
        public StoneGroup(Set set, Stone excludeStone)
            : this()
        {
            Set = set;
            Stones = new ReadOnlyCollection<Stone>(set.Stones.Where(s => s != excludeStone).ToList());
            IsRun = set.IsRun;
            AddedStones = new List<Stone>();
        }

        public StoneGroup(VisualSet set)
        {
            Stones = new ReadOnlyCollection<Stone>(set.Stones);
            IsRun = set.IsRun;
            AddedStones = new List<Stone>();
        }

        /// <summary>
        /// Builds a same-value group. It takes one free stone per colour, then board stones not
        /// matching a free one, preferring stones whose set has the fewest stones in this grouping,
        /// one per colour. At most `maxSize` board stones are taken, and the free stones are not
        /// capped.
        /// </summary>
        public StoneGroup(IGrouping<int, Stone> group, Stone joker, int maxSize)
        {
            var l = group.Where(s => !s.IsInSet).Distinct(StoneColorComparer.Current).ToList();
            var stonesInSets = group.Where(s => s.IsInSet && !l.Contains(s, StoneValueColorComparer.Current)).ToArray();
            var l2 = stonesInSets.ToLookup(s => s.Set.Id);
            l = l.Concat(stonesInSets.OrderBy(s => l2[s.Set.Id].Count()).Distinct(StoneColorComparer.Current).Take(maxSize)).ToList();
            l.Shuffle();
            // Two stones plus the joker reach three; with four stones a joker is dropped, keeping
            // the group at four.
            if (l.Count == 2 && joker != null) l.Add(joker);
            else if (l.Count == 4)
            {
                if (l.Any(s => s.IsJoker)) l.Remove(l.First(s => s.IsJoker));
            }
            Stones = new ReadOnlyCollection<Stone>(l);
            // Runs after `Stones` is set, so the setter gives any joker the value of the first
            // non-joker.
            IsRun = false;
            AddedStones = l.ToList();
            Total = Stones.Where(s => (!s.IsJoker)).Sum(s => s.Value);
        }

        /// <summary>
        /// Copy constructor. `IsRun` is set before `Stones` while `Stones` is still null, so joker
        /// values are left as they are. With `includeAddedStones`, the added list and the whole
        /// split chain are copied deeply.
        /// </summary>
        public StoneGroup(StoneGroup grp, bool includeAddedStones)
        {
            IsRun = grp.IsRun;
            Set = grp.Set;
            Stones = new ReadOnlyCollection<Stone>(grp.Stones);
            if (includeAddedStones)
            {
                AddedStones = new List<Stone>(grp.AddedStones);

                if (grp._splitStoneGroup != null)
                {
                    SplitStoneGroup = new StoneGroup(grp._splitStoneGroup, true);
                }
            }
            else
            {
                AddedStones = new List<Stone>();
            }
            Total = Stones.Where(s => (!s.IsJoker)).Sum(s => s.Value); // Jokers do not increase value until they are added to the board!
        }

        public StoneGroup SplitStoneGroup
        {
            get { return _splitStoneGroup; }
            // Null clears the chain from here on. Otherwise the value is appended at the chain's
            // end: after `A.SplitStoneGroup = B` then `A.SplitStoneGroup = C`, the chain is
            // `A→B→C`.
            set
            {
                if (_splitStoneGroup == null || value == null)
                {
                    _splitStoneGroup = value;
                }
                else
                {
                    _splitStoneGroup.SplitStoneGroup = value;
                }
            }
        }

        /// <summary>
        /// Exposes the read-only wrapper as `IList`, so adding or removing through it throws
        /// `NotSupportedException`.
        /// </summary>
        IList<Stone> ISet.Stones
        {
            get { return Stones; }
        }

        /// <summary>
        /// Returns true when this group and every group in its split chain are valid. On failure, a
        /// run with a split tries a merge instead. This call can change state: a successful merge
        /// replaces `Stones`, takes over the split's added stones and drops the whole chain.
        /// </summary>
        public bool IsValidAndSplitOrMergedValid()
        {
            // first check if this group is valid (before we try to merge with split stone)
            var b = IsValid && (SplitStoneGroup == null || SplitStoneGroup.IsValidAndSplitOrMergedValid());
            if (!b && IsRun && SplitStoneGroup != null)
            {
                // try merging
                var stones = Stones.ToList();
                stones.AddRange(SplitStoneGroup.Stones);
                // The trial group's `IsRun` setter rewrites the values of shared joker objects
                // even when the merge turns out invalid. The merged stones are this group's
                // followed by the split's, without sorting.
                var sg = new StoneGroup { Stones = new ReadOnlyCollection<Stone>(stones.Distinct().ToList()), IsRun = IsRun };
                b = sg.IsValid;
                if (b)
                {
                    Stones = sg.Stones;
                    AddedStones.AddRange(SplitStoneGroup.AddedStones);
                    SplitStoneGroup = null;
                }
            }
            return b;
        }

        /// <summary>
        /// For a non-run the stone must be present. For a run, an end stone is removed directly and
        /// an inner stone splits the run. A stone not found here is passed down the split chain,
        /// and this group's lists stay unchanged.
        /// </summary>
        public void Remove(Stone stone)
        {
            var stones = Stones.ToList();
            int index = stones.IndexOf(stone);
            if (!IsRun)
            {
                stones.RemoveAt(index);
            }
            else
            {
                // run
                if (index > -1)
                {
                    if (index == 0 || index == stones.Count - 1)
                    {
                        // remove only at start or end, to not split the run!
                        stones.RemoveAt(index);
                    }
                    else
                    {
                        // Removing an inner stone of a run splits it: stones after the index form
                        // the split group, and leave this group's added stones, and stones before
                        // it stay here.
                        var newStonesGrp = new StoneGroup { IsRun = true };
                        // Example: removing 5 from 3,4,5,6,7 leaves 3,4 here with 6,7 as the
                        // split, and the split counts all its stones as added.
                        newStonesGrp.Stones = new ReadOnlyCollection<Stone>(stones.Skip(index + 1).ToList());
                        newStonesGrp.AddedStones = newStonesGrp.Stones.ToList();
                        // If a split already exists, the setter puts this one at the chain's end.
                        SplitStoneGroup = newStonesGrp;
                        AddedStones.RemoveAll(s1 => newStonesGrp.Stones.Contains(s1));

                        stones = stones.Take(index).ToList();
                    }
                }
                else if (SplitStoneGroup != null)
                {
                    SplitStoneGroup.Remove(stone);
                    return;
                }
            }

            AddedStones.Remove(stone);
            Stones = new ReadOnlyCollection<Stone>(stones);
        }

        /// <summary>
        /// Tries to place `stone`, possibly splitting the run, and falls back to the split chain.
        /// `min` counts leading jokers: for J,5,6 the first non-joker is 5, so `min` is 4 and `max`
        /// is 6. It returns false when the group holds only jokers or nothing.
        /// </summary>
        public bool TryAddStone(Stone stone, bool debug = false)
        {
            var stones = Stones.ToList();
            if (stone.IsJoker)
            {
                stone.Value = 0;
            }
            var s = Stones.FirstOrDefault(s1 => !s1.IsJoker);
            if (s == null) return false;
            var min = IsRun && Stones[0].IsJoker ? s.Value - Stones.TakeWhile(s1 => s1.IsJoker).Count() : s.Value;
            var max = min + Stones.Count - 1;
            var color = s.Color;

            // Fallback that offers the stone to the split chain; false when there is none.
            Func<bool> check = () =>
            {
                bool added = false;
                if (SplitStoneGroup != null)
                {
                    added = SplitStoneGroup.TryAddStone(stone);
                }
                return added;
            };

            // A joker is always appended at the end. In a run it takes the value `max`+1, so J
            // added to 5,6,7 becomes 8; in a group it keeps the 0 set above.
            if (stone.IsJoker)
            {
                stones.Add(stone);
                AddedStones.Add(stone);
                if (IsRun)
                {
                    stone.Value = max + 1;
                }
            }
            else
            {
                // stone is not a joker
                if (IsRun)
                {
                    // The stone lies more than one below the run's start. If the last stone is a
                    // joker and the stone is `min`-2, the joker is revalued to bridge the gap.
                    // Example: run 5,6,J(7) given 3 sets J to 4, and the sort below yields
                    // 3,J,5,6.
                    if (stone.Value < min - 1)
                    {
                        if (stone.Value == min - 2 && stones.Last().IsJoker)
                        {
                            // put stone infront of joker
                            var joker = stones.Last();
                            joker.Value = min - 1;
                        }
                        else if (Game.CurrentLevel == GameLevel.Hard && stones.Count > 4 && stone.Value == min - 2 && stones[1].IsJoker)
                        {
                            var joker = stones[1];
                            stones.Move(0, 1);
                            joker.Value = min - 1;
                            var ssg = new StoneGroup();
                            ssg.Stones = new ReadOnlyCollection<Stone>(stones.Skip(2).ToList());
                            ssg.AddedStones = ssg.Stones.ToList();
                            ssg.IsRun = true;
                            SplitStoneGroup = ssg;

                            stones = stones.Take(2).ToList();
                        }
                        else
                        {
                            return check();
                        }
                    }
                    // Mirror case above the run's end: a leading joker is revalued to `max`+1 so a
                    // stone at `max`+2 can follow it.
                    if (stone.Value > max + 1)
                    {
                        if (stone.Value == max + 2 && stones[0].IsJoker)
                        {
                            // put stone behind joker
                            var joker = stones[0];
                            joker.Value = max + 1;
                        }
                        else if (Game.CurrentLevel == GameLevel.Hard && stones.Count > 4 && stone.Value == max + 2 && stones[stones.Count - 2].IsJoker)
                        {
                            // put stone behind joker
                            var joker = stones[stones.Count - 2];
                            stones.Move(stones.Count - 1, stones.Count - 2);
                            joker.Value = max + 1;
                            var ssg = new StoneGroup();
                            ssg.Stones = new ReadOnlyCollection<Stone>(stones.Take(stones.Count - 2).ToList());
                            ssg.AddedStones = ssg.Stones.ToList();
                            ssg.IsRun = true;
                            SplitStoneGroup = ssg;

                            stones = stones.Skip(stones.Count - 2).ToList();
                        }
                        else
                        {
                            return check();
                        }
                    }

                    // This check uses `>= Hard`, while the two joker cases above require exactly
                    // `Hard`. Only the inner positions count: the first two and last two stones
                    // are skipped. Example: adding another 5 to 3,4,5,6,7,8 leaves 3,4,5 here and
                    // makes 5,6,7,8 the split.
                    if (Game.CurrentLevel >= GameLevel.Hard && Stones.Count > 4 &&
                        !stones.Last().IsJoker 
                        &&
                        Stones.Skip(2).Take(Stones.Count - 4).Contains(stone, StoneValueColorComparer.Current))
                    {
                        // found stone in run, split run the stones after and put stone at end (and fill with jokers if needed)

                        var idx = Stones.LastIndex(s1 => StoneValueColorComparer.Current.Equals(s1, stone));

                        var ssg = new StoneGroup();
                        ssg.IsRun = true;
                        ssg.Stones = new ReadOnlyCollection<Stone>(stones.Skip(idx).ToList());
                        ssg.AddedStones = ssg.Stones.ToList();
                        SplitStoneGroup = ssg;

                        stones = Stones.Take(idx).ToList();
                        stones.Add(stone);
                        AddedStones.Add(stone);

                        AddedStones.RemoveAll(s1 => ssg.Stones.Contains(s1));
                    }
                    else
                    {
                        bool split = false;
                        if (Stones.Count > 4 && stones.Last().IsJoker)
                        {
                            // A trailing joker lets a long run split around a duplicate. Adding 4
                            // to 3,4,5,6,J(7) gives 3,4,J(5) here and split 4,5,6. Adding 5
                            // instead gives 5,6,J here and split 3,4,5.
                            if (stone.Value == min + 1 || stone.Value == max - 2)
                            {
                                var ssg = new StoneGroup();
                                ssg.IsRun = true;
                                var lastJokerStone = Stones.Last();
                                if (stone.Value == min + 1)
                                {
                                    // put stone after first stone in run and joker in the end
                                    stones = stones.Take(1).ToList();
                                    stones.Add(stone);
                                    AddedStones.Add(stone);
                                    lastJokerStone.Value = min + 2;
                                    stones.Add(lastJokerStone);
                                    AddedStones.Add(lastJokerStone);

                                    ssg.Stones = new ReadOnlyCollection<Stone>(Stones.Skip(1).Take(Stones.Count - 2).ToList());
                                }
                                else
                                {
                                    // put stone before last stone in the run and split the run into two runs
                                    stones = stones.AsEnumerable().Reverse().Take(2).Reverse().ToList();
                                    stones.Insert(0, stone);
                                    AddedStones.Add(stone);
                                    ssg.Stones = new ReadOnlyCollection<Stone>(Stones.Take(Stones.Count - 2).ToList());
                                }
                                ssg.AddedStones = ssg.Stones.ToList();
                                SplitStoneGroup = ssg;
                                split = true;
                            }
                        }
                        if (!split)
                        {
                            // Plain case: append, then sort by `Value`, which depends on the joker
                            // values set above.
                            stones.Add(stone);
                            AddedStones.Add(stone);
                            stones.Sort((s1, s2) => s1.Value.CompareTo(s2.Value));
                        }
                    }
                }
                else
                {
                    // In a group the stone must match the group's value, and its colour must not
                    // already appear among the non-jokers.
                    if (stone.Value != min || stones.Any(s1 => !s1.IsJoker && s1.Color == stone.Color))
                        return false;

                    // a group
                    stones.Add(stone);
                    AddedStones.Add(stone);
                }
            }
            Stones = new ReadOnlyCollection<Stone>(stones);
            // Stones moved into a split group are dropped from this group's added list.
            if (AddedStones.Except(stones).Any())
            {
                AddedStones.RemoveAll(s1 => !stones.Contains(s1));
            }

            bool res = IsValid;
            // The changes made above are not undone before falling back to the split chain.
            if (!res) return check();

            return res;
        }

        public bool IsValid
        {
            // The validity rule lives in `RectAndPointExtensions` and is reevaluated on each
            // access.
            get { return RectAndPointExtensions.IsValid(this); }
        }

        public bool IsRun
        {
            get
            {
                return _isRun;
            }
            // Rewrites joker values in stone order. In a run, a joker at index 0 takes the next
            // stone's value minus one, and any other joker takes the previous stone's value plus
            // one, so 5,J,J becomes 5,6,7. In a group, jokers take the first non-joker's value.
            // Nothing changes while `Stones` is null.
            set
            {
                _isRun = value;
                if (Stones != null)
                {
                    var thisAsRun = value;
                    var jokers = Stones.Where(s => s.IsJoker);
                    foreach (var joker in jokers)
                    {
                        if (thisAsRun)
                        {
                            int jokerIndex = Stones.IndexOf(joker);
                            joker.Value = (jokerIndex == 0) ? Stones[1].Value - 1 : Stones[jokerIndex - 1].Value + 1;
                        }
                        else
                        {
                            var stone = Stones.FirstOrDefault(s => !s.IsJoker);
                            if (stone != null) joker.Value = stone.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the added list with just these stones and appends them unsorted, without
        /// revaluing jokers.
        /// </summary>
        internal void AppendStones(IEnumerable<Stone> stones)
        {
            AddedStones = stones.ToList();
            Stones = new ReadOnlyCollection<Stone>(Stones.Concat(stones).ToList());
        }

        /// <summary>
        /// True when no two stones compare equal under `StoneSetComparer`.
        /// </summary>
        internal bool AreAllStonesFromDifferentSets()
        {
            return Stones.Distinct(StoneSetComparer.Current).Count() == Stones.Count;
        }

        /// <summary>
        /// Swaps one stone for another in the same position. `stoneInSet` must be in `Stones`,
        /// otherwise the index is -1 and the assignment throws. `Total` is not recalculated.
        /// </summary>
        internal void Replace(Stone stoneInSet, Stone stoneInSet2, Game game)
        {
            game.Trace("Replace in StoneGroup {0} stone {1} with {2}", this, stoneInSet, stoneInSet2);

            AddedStones.Remove(stoneInSet);
            AddedStones.Add(stoneInSet2);
            var stones = new List<Stone>(Stones);
            stones[stones.IndexOf(stoneInSet)] = stoneInSet2;
            Stones = new ReadOnlyCollection<Stone>(stones);
        }

        /// <summary>
        /// Recurses through the split chain, printing each split on its own indented line.
        /// </summary>
        public override string ToString()
        {
            if (SplitStoneGroup != null)
            {
                return string.Format("StoneGroup {0} Stones: {1} Added: {2}, \r\n\t Split: {3}", 
                    IsRun ? "Run" : "Group",
                    String.Join(" ", Stones.Select(s => s.ToString())), 
                    String.Join(" ", AddedStones.Select(s => s.ToString())),
                    SplitStoneGroup);
            }

            return string.Format("StoneGroup {0} Stones: {1} Added: {2}",
                IsRun ? "Run" : "Group",
                    String.Join(" ", Stones.Select(s => s.ToString())),
                    String.Join(" ", AddedStones.Select(s => s.ToString())));
        }
    }
}
