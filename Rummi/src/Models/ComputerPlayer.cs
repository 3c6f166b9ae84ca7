using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ReflectionIT.Windows8.Helpers;
#if !win8
using Windows.UI.Xaml;
#else
using System.Windows;
#endif
using Windows.UI;

namespace Rummi.Models
{
    public class ComputerPlayer : Player
    {
        public ReflectionIT.Universal.Helpers.ISettingValue<string> PlayerName { get; set; }

        public ObservableCollection<Stone> RackStones2 { get; private set; }

        public Stone FirstJoker { get; set; }

        public event Events.ComputerMoveEventHandler Move;

        public ComputerPlayer(string name, Game game)
            : base(name, game)
        {
            this.Movements = new List<Events.MoveBase>(12);
            this.RackStones2 = new ObservableCollection<Stone>();
           
            this.ExecuteCommand = new ReflectionIT.Windows8.Helpers.RelayCommand(() => this.Game.Start(), () =>
            {
                this.OnPropertyChanged(() => this.PlayText);
                return this.Game.IsFinished;
            });
        }

        public ComputerPlayer(ReflectionIT.Universal.Helpers.SettingValue<string> name, Game game)
            : this(name.Value, game)
        {
            this.PlayerName = name;
        }

        public List<Events.MoveBase> Movements { get; private set; }

        protected virtual void OnMove()
        {
            var handler = this.Move;
            if (handler != null)
            {
                foreach (var stone in this.Movements.Select(m => m.Stone))
                {
                    stone.NewX = stone.VisualSet.Stones.IndexOf(stone);
                }
                var movements = this.Movements
                    .OrderBy(m => m.Stone.IsJoker && m is Events.MoveStoneMove ? 0 : 1)
                    .ThenByDescending(m => m.Stone.VisualSet.ID)
                    .ThenBy(m => m is Events.MoveStoneMove ? 1 : 0)
                    .ThenBy(m => m.Stone.NewX)
                    .ToList();
                handler(this, new Events.ComputerMoveEventArgs(movements));
            }
        }

        public override void Execute()
        {
            this.Movements.Clear();
            

            if (!this.IsReady)
            {
                this.CalculateMovement();
            }

            if (this.Movements.Count > 0)
            {
                this.FixJokers();
                this.OnMove();
            }
            else
            {
                this.Game.SetNextPlayer();
            }
            this.ExecuteCommand.RaiseCanExecuteChanged();
        }

        private void CalculateMovement()
        {

            foreach (var visualSet in this.Game.VisualSets)
            {
                visualSet.SetOldPos();
            }
            Validate();
            if (this.IsStarted)
            {
                if (RackStones.Count > 0)
                {
                    if (this.FirstJoker == null)
                    {
                        if (StealJoker())
                        {
                            Game.Trace("Joker {0} Stolen:", this.FirstJoker);
                        }
                        else
                        {
                            FirstJoker = RackStones.FirstOrDefault(s => s.IsJoker);
                        }
                    }
                    if (this.FirstJoker != null)
                    {
                        this.FirstJoker.Value = 0;
                        Game.Trace("Joker: {0} from set {1}, {2}", this.FirstJoker, this.FirstJoker.Set, this.FirstJoker.VisualSet);
                    }
                    if (this.FirstJoker != null && this.FirstJoker.Set != null
                        || !(Game.Level == GameLevel.Hard && RackStones.Count > 2 && HasStoneAddedToTheBoard && Game.Opponents.All(p => p.RackStones.Count > 8)))
                    {
                        // zet nieuwe sets (broden) neer met de stenen in rack
                        var newSet = MakeStoneGroupsAndRuns(this.RackStones, 3, 13).OrderByDescending(g => g.Stones.Count).ThenByDescending(g => g.Total).FirstOrDefault();
                        if (newSet != null)
                        {
                            Game.Trace("Nieuwe Set van Rack Stones {0}", newSet);
                            this.ApplyStoneGroup(newSet);
                            if (this.FirstJoker != null && newSet.Stones.Contains(this.FirstJoker))
                            {
                                this.ClearJoker();
                            }
                            return;
                        }

                        // Kijk of er stenen aangelegd kunnen worden
                        if (Aansluiten())
                        {
                            return;
                        }

                        //Kijk of een rij gebruikt kan worden om een nieuwe set te maken.
                        if (CombineSets())
                        {
                            return;
                        }
                        if (this.TakeWhatYouNeed())
                        {
                            return;
                        }
                    }
                }
                IsReady = true;
                if (FirstJoker != null && FirstJoker.Set != null)
                {
                    Game.Trace("Ongebruikte joker {0} terugplaatsen ", this.FirstJoker);
                    var set = this.FirstJoker.Set;
                    var sg = new StoneGroup(set);
                    // Each set is tried once, in random order; when none takes the joker it stays
                    // on the rack.
                    var sets = Game.Sets.ToList();
                    while (!set.IsValid || !Game.Sets.Contains(set) || set.Stones.Any(s => s.IsJoker) || !sg.TryAddStone(this.FirstJoker) || !sg.IsValidAndSplitOrMergedValid())
                    {
                        sets.Remove(set);
                        if (sets.Count == 0)
                        {
                            set = null;
                            break;
                        }
                        set = sets.RandomPick();
                        sg = new StoneGroup(set);
                    }
                    if (set != null)
                    {
                        Game.Trace("in set {0}", set);
                        sg = new StoneGroup(set);
                        sg.TryAddStone(this.FirstJoker);
                        this.ApplyStoneGroup(sg);
                        this.Validate();
                    }
                    else
                    {
                        this.FirstJoker.Set = null;
                        this.AddStoneToRack(this.FirstJoker);
                    }
                    this.ClearJoker();
                }
            }
            else
            {
                // als de speler nog niet is gestart wordt er gekeken of het mogelijk is om 
                // de 30 startpuntjes te maken.
                IsReady = true;
                var stonegroups = new List<StoneGroup>();

                var stones = RackStones.ToList();
                StoneGroup bestGroup;
                do
                {
                    bestGroup = MakeStoneGroupsAndRuns(stones, 3, 13).OrderByDescending(g => g.Total).ThenBy(g => g.Stones[0].Color).FirstOrDefault();
                    if (bestGroup != null)
                    {
                        foreach (var item in bestGroup.Stones)
                        {
                            stones.Remove(item);
                            if (item == FirstJoker)
                            {
                                FirstJoker = null;
                            }
                        }
                        if (bestGroup.IsValid)
                        {
                            stonegroups.Add(bestGroup);
                            if (stonegroups.Sum(g => g.Total) >= Game.StartValue)
                            {
                                break;
                            }
                        }
                    }
                } while (bestGroup != null);

                if (stonegroups.Sum(g => g.Total) >= Game.StartValue)
                {
                    int manualTotal = 0;
                    foreach (var item in stonegroups)
                    {
                        Game.Trace("Uitleggen {0}", item);
                        this.ApplyStoneGroup(item);
                        manualTotal += item.Total;
                        if (manualTotal >= Game.StartValue)
                        {
                            IsStarted = true;
                            this.ClearJoker();
                            this.Validate();
                            break;
                        }
                    }
                }
            }
        }

        private bool TakeWhatYouNeed()
        {
            if (Game.Level == GameLevel.Hard && this.RackStones.Count <= 5)
            {
                try
                {
                    var sets3 = Game.Sets.Where(s => s.Stones.Count == 3).ToArray();

                    var unrequiredstones = Game.Sets.SelectMany(s => s.GetUnrequiredStones()).Where(s => !s.IsJoker).ToArray();

                    foreach (var stone in this.RackStones)
                    {
                        var alllist = unrequiredstones.Union(sets3.SelectMany(s => s.Stones)).ToList();
                        alllist.Add(stone);
                        var newGroups = MakeStoneGroupsAndRuns(alllist, 3, 13)
                            .Where(newsg => newsg.Stones.Contains(stone) && newsg.Stones.All(_ => !_.IsJoker) && newsg.Stones.GroupBy(_ => _.Set).All(_ => _.Count() == 1))
                            .ToArray();
                        foreach (var newsg in newGroups)
                        {
                            var grp = newsg;
                            while (grp.Stones.Count > 3)
                            {
                                var v1 = new StoneGroup(grp, false);
                                v1.Remove(grp.Stones.First(s => s.Set != null));
                                if (v1.IsValid && v1.IsValidAndSplitOrMergedValid())
                                {
                                    v1.AddedStones.AddRange(v1.Stones);
                                    grp = v1;
                                    continue;
                                }

                                var v2 = new StoneGroup(grp, false);
                                v2.Remove(grp.Stones.Last(s => s.Set != null));
                                if (v2.IsValid && v2.IsValidAndSplitOrMergedValid())
                                {
                                    v2.AddedStones.AddRange(v2.Stones);
                                    grp = v2;
                                    continue;
                                }

                                break;
                            }

                            // Stone uit andere sets in grp halen en in de resterende groupen aanleggen.
                            if (grp.IsValid && grp.IsValidAndSplitOrMergedValid())
                            {
                                var verplaatsStones = grp.Stones.Where(s => s != stone && !unrequiredstones.Contains(s)).ToArray();

                                var setsEnRuns = verplaatsStones.Select(s => s.Set).Distinct().ToArray();


                                var verplaatstestenEnFillers = setsEnRuns.SelectMany(s => s.Stones.Except(verplaatsStones)).ToList();

                                var sets = Game.Sets.Where(s => grp.Stones.All(ss => ss.Set != s)).ToArray();
                                var newstonegroups = new List<StoneGroup>();
                                bool founded = true;
                                do
                                {
                                    founded = false;
                                    for (int i = 0; i < 3 && verplaatstestenEnFillers.Count > 0; i++)
                                        foreach (var s in verplaatstestenEnFillers.OrderBy(s => s.IsJoker ? 15 : s.Value).ToArray())
                                        {
                                            foreach (var otherSet in sets)
                                            {
                                                var otherSG = newstonegroups.FirstOrDefault(g2 => g2.Set == otherSet);
                                                if (otherSG == null)
                                                {
                                                    otherSG = new StoneGroup(otherSet);
                                                }
                                                var otherSG2 = new StoneGroup(otherSG, true);
                                                if (otherSG2.TryAddStone(s) && otherSG2.IsValidAndSplitOrMergedValid())
                                                {
                                                    newstonegroups.RemoveAll(gr => gr.Set == otherSet);
                                                    newstonegroups.Add(otherSG2);
                                                    founded = true;
                                                    verplaatstestenEnFillers.Remove(s);
                                                    break;
                                                }
                                            }
                                        }
                                } while (founded);
                                if (verplaatstestenEnFillers.Count == 0)
                                {
                                    Game.Trace("TakeWhatYouNeed+ Stone: {0} Grp: {1}", stone, grp);
                                    foreach (var s in grp.Stones
                                                .Where(s => s.IsInSet))
                                    {
                                        if (!setsEnRuns.Any(set => set.Stones.Contains(s)))
                                        {
                                            var ns = new StoneGroup(s.Set);
                                            if (!s.IsJoker)
                                            {
                                                Game.Trace("\r\nTakeWhatYouNeed remove {0} from {1}", s, ns);
                                                ns.Remove(s);
                                                newstonegroups.Add(ns);
                                            }
                                        }
                                    }

                                    Game.Trace("\r\nTakeWhatYouNeed Apply1 {0}", grp);
                                    this.ApplyStoneGroup(grp);
                                    foreach (var ng in newstonegroups)
                                    {
                                        Game.Trace("\r\nTakeWhatYouNeed Apply2 {0} set {1}", ng, ng.Set);
                                        this.ApplyStoneGroup(ng);
                                    }

                                    foreach (var ssss in setsEnRuns)
                                    {
                                        Game.Trace("\r\nTakeWhatYouNeed RemoveSet {0}", ssss);
                                        this.Game.Sets.Remove(ssss);
                                    }

                                    grp.Set.SyncStones();
                                    this.Validate();
                                    Game.Trace("TakeWhatYouNeed- {0}", grp);
                                    return true;
                                }
                            }
                        }

                    }

                }
                catch (Exception)
                {
                    throw;
                }
            }
            return false;
        }

        private int _combineCount;

        /// <summary>
        /// Perobeert de stenen (rijen) samen te voegen zodat er meer losse stenen worden
        /// Bijvoorbeeld:  r1-2-3 en e1-2-3 worden 11-2 r1-2-3
        /// </summary>
        /// <returns>True indien het is gelukt anders false</returns>
        private bool CombineSets()
        {
            if (this.Game.Level == GameLevel.Hard && this.RackStones.Count > 0)
            {
                _combineCount++;
                if (_combineCount < 10)
                {

                    var unrequiredstones = this.Game.Sets.SelectMany(s => s.GetUnrequiredStones()).Where(s => !s.IsJoker && !s.IsCombined).ToArray();

                    var unrequiredstones3 = this.Game.Sets.Where(s => s.IsRun && s.Stones.Count == 3)
                                            .SelectMany(_ => new Stone[] { _.Stones.First(), _.Stones.Last() });


                    var all = RackStones.Concat(unrequiredstones3).Concat(unrequiredstones).ToList();

                    var newSet = MakeStoneGroupsAndRuns(all, 3, 13).OrderByDescending(g => g.Stones.Count).ThenByDescending(g => g.Total)
                        .FirstOrDefault(set => set.Stones.Count(s => unrequiredstones3.Contains(s)) == 1 && set.Stones.Any(s => !s.IsInSet));

                    if (newSet != null)
                    {
                        var s1 = newSet.Stones.First(s => unrequiredstones3.Contains(s));

                        // Filter eerstvolgende stone
                        var set = s1.Set;
                        if (FirstJoker == null || FirstJoker.Set != set)
                        {
                            var lastAllowedValue = set.Stones.First() == s1 ? set.Stones.Last().Value + 1 : set.Stones.First().Value - 1;
                            var color = set.Color;
                            var s2 = unrequiredstones.FirstOrDefault(s => !s.IsJoker && s.Value == lastAllowedValue && s.Color == color);
                            if (s2 != null)
                            {
                                if (FirstJoker == null || FirstJoker.Set != s2.Set)
                                {
                                    var grp1 = new StoneGroup(s2.Set);
                                    grp1.Remove(s2);
                                    if (grp1.IsValid && grp1.IsValidAndSplitOrMergedValid())
                                    {
                                        var grp2 = new StoneGroup(set);
                                        if (grp2.TryAddStone(s2) && grp2.IsValidAndSplitOrMergedValid())
                                        {
                                            Game.Trace("Combineren 0, create set {0} using {1} from {2}", newSet, s1, set);

                                            this.Game.Trace("Combineren 0 remove {0} from {1}", s2, s2.Set);
                                            this.Game.Trace("Combineren 0, add {0} to {1}", s2, set);
                                            s2.IsCombined = true;
                                            this.ApplyStoneGroup(grp1);
                                            this.ApplyStoneGroup(grp2);
                                            this.Validate();
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // combineren
                    var sets = this.Game.Sets
                        .Where(s => s.IsRun && (FirstJoker == null || s != FirstJoker.Set))
                        .OrderBy(s => s.ValueTop).ToArray();

                    foreach (var r1 in sets)
                    {
                        var top = r1.ValueTop + 1;
                        var r2 = sets.Where(s => s != r1 && s.Color == r1.Color).FirstOrDefault(s => s.ValueBottom == top && (FirstJoker == null || FirstJoker.Set != s));
                        if (r2 != null && (r1.Stones.Count == 3 || r2.Stones.Count == 3))
                        {
                            Game.Trace("Combineren 2 {0} met {1}", r1, r2);
                            var newSG = new StoneGroup(r1);
                            newSG.AppendStones(r2.Stones);
                            Game.Trace("Combineren 2 wordt {0}", newSG);

                            this.Game.Sets.Remove(r2);
                            r2.Stones.Clear();
                            this.ApplyStoneGroup(newSG);

                            this.Validate();
                            return true;
                        }
                    }

                    // set in een andere set verplaatsen, mogelijk wordt hiervan het overschot gebruikt voor een nieuwe set
                    var setsOf3 = this.Game.Sets.Where(s => !s.IsRun && s.Stones.Count == 3 && (FirstJoker == null || FirstJoker.Set != s)).ToArray();
                    foreach (var set in setsOf3)
                    {
                        var runStones = this.Game.Sets.Where(s => s.IsRun)
                            .SelectMany(s => s.GetUnrequiredStones()).Where(s => !s.IsJoker && !s.IsCombined).ToArray();
                        foreach (var stone in runStones)
                        {
                            var grp = new StoneGroup(set);
                            if (grp.TryAddStone(stone) && grp.IsValidAndSplitOrMergedValid())
                            {
                                Game.Trace("Combineren 3 {0} toevoegen aan {1}", stone, set);
                                this.RemoveStoneFromSet(stone);
                                stone.IsCombined = true;
                                ApplyStoneGroup(grp);
                                this.Validate();
                                return true;
                            }
                        }
                    }

                    if (FirstJoker == null)
                    {
                        // eindsteen van een run aan een groep met joker toevoegen en de run aan de andere kant aanvullen
                        var groupsWithJoker = this.Game.Sets.Where(s => !s.IsRun && s.Stones.Count == 3 && s.Stones.Any(st => st.IsJoker));
                        foreach (var jokerGroup in groupsWithJoker)
                        {
                            var groupWithJoker = new StoneGroup(jokerGroup);
                            var value = jokerGroup.Value;
                            var runs3 = this.Game.Sets.Where(s => s.IsRun && s.Stones.Count == 3
                                && (s.ValueTop == value || s.ValueBottom == value)
                                && !jokerGroup.Stones.Where(st => !st.IsJoker).Any(st => st.Color == s.Color));
                            foreach (var run3 in runs3)
                            {
                                var endStone = run3.ValueBottom == value ? run3.Stones.First() : run3.Stones.Last();
                                var newValue = run3.ValueBottom != value ? run3.ValueBottom - 1 : run3.ValueTop + 1;
                                if (newValue > 0 && newValue < 14)
                                {
                                    var runColor = run3.Color;
                                    var replacement = unrequiredstones.FirstOrDefault(s => s.Color == runColor && s.Value == newValue);
                                    if (replacement != null)
                                    {
                                        Game.Trace("Combineren 4, append {0} to group with joker {1}, add {2} from {3} to {4}", endStone, jokerGroup, replacement, replacement.Set, run3);
                                        var fromGroup = new StoneGroup(replacement.Set);
                                        Game.Trace("Combineren 4 remove {0} from {1}", replacement, replacement.Set);
                                        fromGroup.Remove(replacement);
                                        this.ApplyStoneGroup(fromGroup);

                                        Game.Trace("Combineren 4, add {0} to {1}", replacement, run3);
                                        var runGroup = new StoneGroup(run3);
                                        runGroup.TryAddStone(replacement, false);
                                        runGroup.Remove(endStone);
                                        this.ApplyStoneGroup(runGroup);

                                        Game.Trace("Combineren 4, add {0} to {1}", endStone, jokerGroup);
                                        groupWithJoker.TryAddStone(endStone, false);
                                        this.ApplyStoneGroup(groupWithJoker);
                                        this.Validate();
                                        return true;
                                    }
                                }
                            }
                        }

                        var runs5 = this.Game.Sets.Where(s => s.IsRun && s.Stones.Count > 4 && s.Stones.Any(st => st.IsJoker));
                        foreach (var run5 in runs5)
                        {
                            var grp = new StoneGroup(run5);

                            var joker = run5.Stones.First(s => s.IsJoker);
                            var index = run5.Stones.IndexOf(joker);
                            Stone removeStone = null;

                            if (index == 1 || index == 2 && run5.Stones.Count > 5)
                            {
                                removeStone = run5.Stones[0];
                            }
                            else if (index == run5.Stones.Count - 2 || index == run5.Stones.Count - 3 && run5.Stones.Count > 5)
                            {
                                removeStone = run5.Stones.Last();
                            }

                            if (removeStone != null)
                            {
                                foreach (var set2 in this.Game.Sets.Where(s => s != run5))
                                {
                                    var sg = new StoneGroup(set2);
                                    if (sg.TryAddStone(removeStone) && sg.IsValidAndSplitOrMergedValid())
                                    {

                                        Game.Trace("Combineren 5, remove {0} from {1}, add it to {2}", removeStone, run5, sg);

                                        Game.Trace("Combineren 5, remove {0} from {1}", removeStone, grp);
                                        grp.Remove(removeStone);

                                        this.ApplyStoneGroup(grp);

                                        removeStone.IsCombined = true;
                                        Game.Trace("Combineren 5, add {0} it to {1}", removeStone, sg);
                                        this.ApplyStoneGroup(sg);

                                        this.Validate();
                                        return true;
                                    }
                                }

                                var usedStones = this.Game.Sets.SelectMany(s => s.GetUnrequiredStones()).ToList(); 

                                var tryStones = usedStones
                                   .Where(s => !s.IsJoker && !s.IsCombined && !run5.Stones.Contains(s) && s.Value.Between(removeStone.Value - 2, removeStone.Value + 2)).ToList();

                                tryStones.Add(removeStone);
                                foreach (var s2 in tryStones)
                                {
                                    var grp2 = new StoneGroup(new Stone[] { removeStone, s2 });

                                    var others = tryStones.ToList();
                                    others.Remove(s2);
                                    if (!s2.Set.IsRun)
                                    {
                                        foreach (var s3 in s2.Set.Stones)
                                        {
                                            others.Remove(s3);
                                        }
                                    }
                                    foreach (var other in others)
                                    {
                                        var grp3 = new StoneGroup(grp2, true);
                                        if (grp3.TryAddStone(other, false) && grp3.IsValidAndSplitOrMergedValid())
                                        {
                                            Game.Trace("Combineren 6, Create new Set using {0}, {1}, {2}", removeStone, s2, other);

                                            this.RemoveStoneFromSet(removeStone);
                                            this.RemoveStoneFromSet(s2);
                                            this.RemoveStoneFromSet(other);
                                            removeStone.IsCombined = true;
                                            s2.IsCombined = true;
                                            other.IsCombined = true;
                                            this.ApplyStoneGroup(grp3);
                                            this.Validate();
                                            return true;
                                        }
                                    }
                                }


                                foreach (var t in tryStones)
                                {
                                    StoneGroup grp2 = new StoneGroup(run5);
                                    if (grp2.TryAddStone(t, false) && grp2.IsValidAndSplitOrMergedValid())
                                    {
                                        t.IsCombined = true;
                                        Game.Trace("Combineren 7, add {0} to {1}", t, grp2);
                                        var stonesSet = new StoneGroup(t.Set);
                                        Game.Trace("Combineren 7, remove {0} from {1}", t, stonesSet);
                                        stonesSet.Remove(t);
                                        this.ApplyStoneGroup(stonesSet);
                                        this.ApplyStoneGroup(grp2);
                                        this.Validate();
                                        return true;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return false;
        }

        private bool StealJoker()
        {
            var usedStones = this.Game.Sets.SelectMany(s => s.GetUnrequiredStones()).Where(s => s.IsJoker).ToList();
            if (usedStones.Any())
            {
                this.FirstJoker = usedStones.First();
                Game.Trace("SteelJoker 1+ {0} from {1}", FirstJoker, FirstJoker.Set);
                this.RemoveStoneFromSet(FirstJoker);
                Game.Trace("SteelJoker 1- {0} from {1}", FirstJoker, FirstJoker.Set);
                this.Validate();
                return true;
            }
            var jokers = this.Game.StonesInSet.Where(s => s.IsJoker).ToList();
            if (jokers.Any())
            {
                var freeStones = this.RackStones.ToArray();
                if (Game.Level >= GameLevel.Medium)
                {
                    freeStones = freeStones.Concat(this.Game.Sets.SelectMany(s => s.GetUnrequiredStones()).Where(s => !s.IsJoker).ToArray()).ToArray();
                }

                foreach (var joker in jokers)
                {
                    var jokerSet = joker.Set;

                    // Joker tegen andere steen wisselen
                    foreach (var freeStone in freeStones)
                    {
                        if (jokerSet != freeStone.Set)
                        {
                            var s1 = new StoneGroup(jokerSet, joker);
                            if (s1.TryAddStone(freeStone) && s1.IsValidAndSplitOrMergedValid())
                            {
                                Game.Trace("SteelJoker 2 {0} add stone {1} to set {2}", joker, freeStone, s1);
                                if (freeStone.IsInSet)
                                {
                                    Game.Trace("SteelJoker 2 removing stone {0} from set {1}", freeStone, freeStone.Set);
                                    this.RemoveStoneFromSet(freeStone);
                                    Game.Trace("SteelJoker 2 removed stone {0} from set {1}", freeStone, freeStone.Set);
                                }
                                this.ApplyStoneGroup(s1);
                                this.FirstJoker = joker;
                                this.Validate();
                                return true;
                            }
                        }
                    }

                    // Samenvoegen runs 
                    var runs = this.Game.Sets.Where(Set => Set.IsRun).ToList();
                    foreach (var r in runs)
                    {
                        r.SyncRun();
                    }

                    for (int i1 = 0; i1 < runs.Count; i1++)
                    {
                        var run_1 = runs[i1];
                        var top = run_1.ValueTop;
                        var run2 = runs.FirstOrDefault(r => r.Color == run_1.Color && r.ValueBottom == top);
                        if (run2 != null)
                        {
                            Stone stoneAppend = run2.Stones[0];
                            var remove = true;

                            if (!stoneAppend.IsJoker)
                            {
                                stoneAppend = run_1.Stones[run_1.Stones.Count - 1];
                                remove = false;
                            }
                            if (stoneAppend.IsJoker)
                            {
                                FirstJoker = stoneAppend;

                                Game.Trace("SteelJoker 3 {0} met {1} combineren, daarmee Joker {2} stelen", run_1, run2, stoneAppend);

                                var fixedSetNgrp = new StoneGroup(run_1);

                                if (!remove)
                                {
                                    fixedSetNgrp.Remove(FirstJoker);
                                }
                                foreach (var s in run2.Stones.Skip(remove ? 1 : 0))
                                {
                                    fixedSetNgrp.TryAddStone(s);
                                }

                                this.Game.Sets.Remove(run2);
                                run2.Stones.Clear();
                                this.ApplyStoneGroup(fixedSetNgrp);

                                this.Validate();
                                return true;
                            }
                        }
                    }

                    if (this.Game.Level != GameLevel.Easy)
                    {
                        // Joker Losmaken en de andere stenen met andere rijen combineren.
                        var frj = joker.Set.Stones.Where(s => s != joker).ToList();
                        var sets = this.Game.Sets.Where(s => s != joker.Set).ToList();
                        var newStoneGroups = new List<StoneGroup>();
                        bool founded = false;
                        foreach (var fjoker in frj)
                        {
                            founded = false;
                            foreach (var set in sets.ToList())
                            {
                                var sg = new StoneGroup(set);
                                if (sg.TryAddStone(fjoker) && sg.IsValidAndSplitOrMergedValid())
                                {
                                    sets.Remove(set);
                                    newStoneGroups.Add(sg);
                                    founded = true;
                                    break;
                                }
                            }
                            if (!founded)
                            {
                                break;
                            }
                        }
                        if (founded)
                        {
                            Game.Trace("SteelJoker 4 {0} from set {1}", joker, jokerSet);
                            this.FirstJoker = joker;
                            foreach (var ng in newStoneGroups)
                            {
                                Game.Trace("SteelJoker 4 {0}", ng);
                                this.ApplyStoneGroup(ng);
                            }
                            this.Game.Sets.Remove(jokerSet);
                            this.Validate();
                            return true;
                        }
                    }

                    if (this.Game.Level != GameLevel.Easy)
                    {
                        // Joker met eigen steen wisselen
                        if (jokerSet.Stones.Count(s => s.IsJoker) != 2)
                        {
                            var joker_copy = new StoneGroup(jokerSet, joker);

                            foreach (var stone in this.Game.Sets.SelectMany(s => s.GetUnrequiredStones()).Where(s => !s.IsJoker))
                            {
                                var joker_set2 = new StoneGroup(joker_copy, false);

                                if (joker_set2.TryAddStone(stone) && joker_set2.IsValidAndSplitOrMergedValid())
                                {
                                    var checkSets = this.Game.Sets.Where(s => s != stone.Set && s != joker.Set).Select(s => new StoneGroup(s)).ToList();
                                    var notjokergroups = new List<StoneGroup>();
                                    var stoneOrders = new List<Stone[]>();

                                    var s1 = new StoneGroup(stone.Set, stone);
                                    stoneOrders.Add(s1.Stones.ToArray());
                                    if (stone.Set.IsRun)
                                    {
                                        stoneOrders.Add(s1.Stones.Reverse().ToArray());
                                    }

                                    foreach (var ngroup in stoneOrders)
                                    {

                                        var s2 = new StoneGroup(stone.Set, stone);
                                        foreach (var s3 in ngroup)
                                        {
                                            var found = false;
                                            foreach (var cs in checkSets)
                                            {
                                                var sg = new StoneGroup(cs, false);
                                                if (sg.TryAddStone(s3) && sg.IsValidAndSplitOrMergedValid())
                                                {
                                                    notjokergroups.Add(sg);
                                                    checkSets.Remove(cs);
                                                    found = true;
                                                    break;
                                                }
                                            }
                                            // Er kan geen steen gebruikt worden, test de volgende
                                            if (!found)
                                            {
                                                notjokergroups.Clear();
                                                break;
                                            }

                                            s2.Remove(s3);

                                            if (s2.IsValidAndSplitOrMergedValid())
                                            {
                                                break;
                                            }
                                        }

                                        if (notjokergroups.Any() && checkSets.All(st => st.IsValid))
                                        {
                                            Game.Trace("SteelJoker 5 {0} from set {1} replace it with {2} from {3}", joker, jokerSet, stone, stone.Set);
                                            var otherSet = stone.Set;
                                            var s4 = new StoneGroup(jokerSet);

                                            if (joker.Value == stone.Value)
                                            {
                                                // zelfde waarde andere kleur
                                                s4.Replace(joker, stone, this.Game);
                                            }
                                            else
                                            {
                                                Game.Trace("SteelJoker 5 Remove {0} to {1}", joker, s4);
                                                s4.Remove(joker);
                                                Game.Trace("SteelJoker 5 Add {0} to {1}", stone, s4);
                                                if (s4.TryAddStone(stone) && s4.IsValid)
                                                {
                                                    s4.IsValidAndSplitOrMergedValid();
                                                }
                                            }

                                            otherSet.RemoveStone(stone);
                                            joker.Set.RemoveStone(joker);
                                            this.ApplyStoneGroup(s4);

                                            this.FirstJoker = joker;
                                            foreach (var st in notjokergroups)
                                            {
                                                Game.Trace("SteelJoker 5 {0}", st);
                                                foreach (var added in st.AddedStones)
                                                {
                                                    otherSet.RemoveStone(added);
                                                }
                                                this.ApplyStoneGroup(st);
                                            }

                                            if (!otherSet.VisualSet.IsValid)
                                            {
                                                this.Game.Sets.Remove(otherSet);
                                            }
                                            this.Validate();
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (this.Game.Level != GameLevel.Easy)
                    {
                        // Joker vervangen door een steen en de set van die steen aanvullen met een overbodige steen
                        if (jokerSet.Stones.Count(s => s.IsJoker) != 2)
                        {
                            var joker_copy = new StoneGroup(jokerSet, joker);

                            foreach (var stone in this.Game.Sets.SelectMany(s => s.Stones).Where(s => !s.IsJoker))
                            {
                                var joker_set2 = new StoneGroup(joker_copy, false);

                                if (joker_set2.TryAddStone(stone) && joker_set2.IsValidAndSplitOrMergedValid())
                                {
                                    var otherGroups = this.Game.Sets.Where(s => s != jokerSet && s != stone.Set).Select(s => new StoneGroup(s)).ToArray();
                                    var fillers = otherGroups.SelectMany(s => s.GetUnrequiredStones()).Where(s => !s.IsJoker).ToList();
                                    foreach (var filler in fillers)
                                    {
                                        var fixedSet = new StoneGroup(stone.Set, stone);
                                        if (fixedSet.TryAddStone(filler) && fixedSet.IsValidAndSplitOrMergedValid())
                                        {
                                            Game.Trace("SteelJoker 6 {0} from set {1} replace it with {2} from {3}", joker, jokerSet, stone, stone.Set);
                                            Game.Trace("SteelJoker 6 fix set {0} add {1} from {2}", stone.Set, filler, filler.Set);
                                            this.RemoveStoneFromSet(filler);
                                            this.ApplyStoneGroup(joker_set2);
                                            this.ApplyStoneGroup(fixedSet);
                                            this.FirstJoker = joker;
                                            this.Validate();
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (this.Game.Level == GameLevel.Hard)
                    {
                        // Joker uit een run van drie halen en de andere stenen elders aanleggen.
                        var run3 = joker.Set;
                        if (run3.IsRun && run3.Stones.Count == 3)
                        {
                            foreach (var fjoker in run3.Stones.Where(s => !s.IsJoker).ToList())
                            {
                                var otherStone = run3.Stones.First(s => s != fjoker && s != joker);
                                foreach (var set in this.Game.Sets.ToList())
                                {
                                    var sg = new StoneGroup(set);
                                    if (sg.TryAddStone(fjoker) && sg.IsValidAndSplitOrMergedValid())
                                    {
                                        var stones = this.Game.Sets.Where(s => s != set && s != run3).SelectMany(s => s.GetUnrequiredStones()).ToList();
                                        stones.RemoveAll(s => s.Value == otherStone.Value && s.Color == otherStone.Color);
                                        stones.Add(otherStone);

                                        var newStoneGroups = MakeStoneGroupsAndRuns(stones, 3, 3).Where(g => g.Stones.Contains(otherStone)).ToArray();
                                        if (newStoneGroups.Length > 0)
                                        {
                                            var newStoneGroup = newStoneGroups.First();
                                            if (newStoneGroup.AreAllStonesFromDifferentSets())
                                            {
                                                Game.Trace("SteelJoker 7 {0} from set {1}", joker, run3);
                                                Game.Trace("SteelJoker 7 fix move {0} to {1}", fjoker, sg);
                                                Game.Trace("SteelJoker 7 fix move {0} to {1}", otherStone, newStoneGroup);

                                                foreach (var s1 in newStoneGroup.Stones.Where(s => s != otherStone))
                                                {
                                                    this.RemoveStoneFromSet(s1);
                                                }

                                                this.ApplyStoneGroup(sg);
                                                this.ApplyStoneGroup(newStoneGroup);
                                                this.Game.Sets.Remove(run3);

                                                this.FirstJoker = joker;
                                                this.Validate();
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tracht de stenen aan de bestaande sets aan te sluiten.
        /// </summary>
        /// <returns>True als het gelukt is anders False</returns>
        private bool Aansluiten()
        {
            if (this.RackStones.Count == 1 && FirstJoker != null && FirstJoker.Set == null)
            {
                // Each set is tried once, in random order.
                var sets = Game.Sets.ToList();
                var set = sets.RandomPick();
                var sg = new StoneGroup(set);
                while (!set.IsValid || !Game.Sets.Contains(set) || !sg.TryAddStone(this.FirstJoker) || !sg.IsValidAndSplitOrMergedValid())
                {
                    sets.Remove(set);
                    if (sets.Count == 0)
                    {
                        set = null;
                        break;
                    }
                    set = sets.RandomPick();
                    sg = new StoneGroup(set);
                }
                if (set != null)
                {
                    Game.Trace("Aansluiten 0 adding last joker stone {0} to set {1}", this.FirstJoker, set);
                    sg = new StoneGroup(set);
                    sg.TryAddStone(this.FirstJoker);
                    this.ApplyStoneGroup(sg);
                    this.Validate();
                    this.ClearJoker();
                    return true;
                }
            }

            foreach (var rackStone in this.RackStones.Where(s => !s.IsJoker).ToArray())
            {
                foreach (var set in this.Game.Sets.OrderBy(s => s.IsRun ? 2 : 1))
                {
                    var sg = new StoneGroup(set);

                    if (sg.TryAddStone(rackStone) && sg.IsValidAndSplitOrMergedValid())
                    {
                        this.Game.Trace("Aansluiten 1 adding stone {0} to set {1}", rackStone, set);
                        this.ApplyStoneGroup(sg);
                        this.Game.Trace("Aansluiten 1 added stone {0} to set {1}", rackStone, set);
                        this.Validate();
                        return true;
                    }
                }
            }

            var unrequiredstones = this.Game.Sets.SelectMany(s => s.GetUnrequiredStones()).Where(s => !s.IsJoker).ToList();

            if (unrequiredstones.Count > 0)
            {
                unrequiredstones.Shuffle();
                foreach (var stone in unrequiredstones)
                {
                    foreach (var set in this.Game.Sets.Where(s => s.IsRun))
                    {
                        if (set != stone.Set)
                        {
                            var sg = new StoneGroup(set);

                            var sg2 = new StoneGroup(set);
                            if (sg2.TryAddStone(stone))
                            {
                                foreach (var rackStone0 in this.RackStones.Where(s => !s.IsJoker))
                                {
                                    if (sg2.TryAddStone(rackStone0))
                                    {
                                        if (sg2.IsValidAndSplitOrMergedValid())
                                        {
                                            this.Game.Trace("Aansluiten 3.2 Overbodige stone {0}, bordje stone {1} to set {2}", stone, rackStone0, set);
                                            RemoveStoneFromSet(stone);
                                            this.Game.Trace("Aansluiten 3 Overbodige stone {0} added to set {1}", stone, sg2);
                                            this.Game.Trace("Aansluiten 3 Overbodige stone {0} added to set {1}", rackStone0, sg2);
                                            this.ApplyStoneGroup(sg2);
                                            this.Validate();
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            unrequiredstones.AddRange(this.RackStones);
            var SGs = MakeStoneGroupsAndRuns(unrequiredstones, 3, 13).Where(g => g.Stones.Any(s => !s.IsInSet)).OrderByDescending(g => g.Stones.Count(s => !s.IsInSet && !s.IsJoker)).ThenBy(s => s.Total);

            foreach (var SG in SGs)
            {
                var stones = SG.Stones.ToList();

                if (SG.IsRun == false)
                {
                    if (SG.Stones.Count == 4 && stones.Count(s => s.IsInSet) > 1)
                    {
                        SG.Remove(SG.Stones.Where(s => s.IsInSet).OrderBy(s => unrequiredstones.Count(ss => ss.Color == s.Color && ss.Value == s.Value)).First());
                    }
                    var notFreeGroups = SG.Stones.Where(s => s.IsInSet).GroupBy(s => s.Set).Where(gr => gr.Count() > 1).ToList();
                    bool notFreeSuccess = notFreeGroups.Any();

                    // vervang overbodige stone met stone uit een set
                    foreach (var gr in notFreeGroups.SelectMany(gr => gr))
                    {
                        var rr = unrequiredstones.FirstOrDefault(s => s != gr && s.Set != gr.Set && StoneValueColorComparer.Current.Equals(s, gr));
                        if (rr != null)
                        {
                            SG.Replace(gr, rr, this.Game);
                            notFreeSuccess = false;
                            break;
                        }
                    }

                    if (notFreeSuccess)
                    {
                        continue;
                    }
                }

                if (SG.IsRun)
                {
                    while (SG.Stones.Count > 3 && SG.Stones[0].IsInSet)
                    {
                        SG.Remove(SG.Stones[0]);
                    }
                    while (SG.Stones.Count > 3 && SG.Stones[SG.Stones.Count - 1].IsInSet)
                    {
                        SG.Remove(SG.Stones[SG.Stones.Count - 1]);
                    }
                }

                if (SG.IsValid)
                {
                    this.Game.Trace("Aansluiten 4 set {0}", SG);
                    var joker_sets = new List<StoneFromSet>();
                    foreach (var StoneInSet in SG.Stones.Where(s => s.IsInSet && s != this.FirstJoker).Select(s => new StoneFromSet { Stone = s, Set = s.Set }))
                    {
                        var existing = joker_sets.FirstOrDefault(nj => nj.Set == StoneInSet.Set);
                        StoneGroup ssg;
                        if (existing == null)
                        {
                            ssg = new StoneGroup(StoneInSet.Set);
                            joker_sets.Add(StoneInSet);
                        }
                        else
                        {
                            ssg = existing.StoneGroup;
                        }

                        StoneInSet.StoneGroup = ssg;
                        this.Game.Trace("Aansluiten 4 removing {0} stonegroup {1}", StoneInSet.Stone, ssg);
                        ssg.Remove(StoneInSet.Stone);
                        this.Game.Trace("Aansluiten 4 removed {0} stonegroup {1}", StoneInSet.Stone, ssg);

                        if (!ssg.IsValidAndSplitOrMergedValid())
                        {
                            break;
                        }
                    }

                    // als de joker_set te klein wordt wordt er niets aangelegd zoal dit ongewenste situatie veroorzaakt
                    if (joker_sets.All(sg => sg.StoneGroup.IsValidAndSplitOrMergedValid()))
                    {
                        this.Game.Trace("Aansluiten 4 nieuwe set {0}", SG);
                        // Stones worden eerst aangelegd voordat de set wordt aangelegd.
                        foreach (var stoneInGroup in joker_sets)
                        {
                            this.ApplyStoneGroup(stoneInGroup.StoneGroup);
                        }
                        this.ApplyStoneGroup(SG);
                        this.Validate();

                        if (this.FirstJoker != null && SG.Stones.Contains(this.FirstJoker))
                        {
                            ClearJoker();
                        }
                        return true;
                    }
                }
            }

            if (this.Game.Level >= GameLevel.Medium)
            {
                if (this.FirstJoker != null)
                {
                    foreach (var set in this.Game.Sets.Where(_ => _.IsRun).OrderBy(st => st.Stones.Count))
                    {
                        var color = set.Color.Value;
                        foreach (var stone in this.RackStones.Where(_ => _.Color == color && !_.IsJoker))
                        {
                            var newset = new StoneGroup(set);
                            if (newset.TryAddStone(this.FirstJoker) && newset.IsValidAndSplitOrMergedValid())
                            {
                                if (newset.TryAddStone(stone) && newset.IsValidAndSplitOrMergedValid())
                                {
                                    this.Game.Trace("Aansluiten 5 Joker {0}, bordje stone {1} to set {2}", this.FirstJoker, stone, set);
                                    this.ApplyStoneGroup(newset);
                                    this.ClearJoker();
                                    this.Validate();
                                    return true;
                                }
                            }
                        }
                    }
                }

                foreach (var setMetJoker in this.Game.Sets.Where(st => st.Stones.Count(s => s.IsJoker) == 1))
                {
                    var stones = setMetJoker.Stones.Where(s => !s.IsJoker);
                    var joker = setMetJoker.Stones.First(s => s.IsJoker);
                    var jokerValue = joker.Value;

                    foreach (var stone in stones)
                    {
                        foreach (var otherSet in this.Game.Sets.Where(st => st != setMetJoker))
                        {
                            var sg = new StoneGroup(otherSet);
                            if (sg.TryAddStone(stone) && sg.IsValidAndSplitOrMergedValid())
                            {
                                foreach (var rr in this.RackStones.Where(s => !s.IsJoker))
                                {
                                    foreach (var toggleRun in new[] { false, true })
                                    {
                                        var sgg = new StoneGroup(setMetJoker);
                                        sgg.Remove(stone);
                                        if (toggleRun)
                                        {
                                            sgg.IsRun = !sgg.IsRun;
                                        }

                                        if (sgg.TryAddStone(rr) && sgg.IsValidAndSplitOrMergedValid())
                                        {
                                            this.Game.Trace("Aansluiten 6 Set {0}, ", setMetJoker);
                                            this.Game.Trace("Aansluiten 6 Stone {0}, aansluiten aan set {1}", stone, otherSet);
                                            this.Game.Trace("Aansluiten 6 Stone {0}, aansluiten aan StoneGroup {1}", rr, sgg);
                                            this.ApplyStoneGroup(sg);
                                            this.ApplyStoneGroup(sgg);
                                            this.Validate();
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    joker.Value = jokerValue;
                }
            }
            if (this.Game.Level == GameLevel.Hard)
            {
                // Overlappende runs samenvoegen en de overlappende steen met gelijke stenen tot een nieuwe set maken

                var runs = this.Game.Sets.Where(Set => Set.IsRun).ToArray();

                foreach (var run in runs)
                {
                    var top = run.ValueTop;
                    var set = runs.FirstOrDefault(r => r.Color == run.Color && r.ValueBottom == top);
                    if (set != null)
                    {
                        var overlapStone = set.Stones[0];

                        var unrequiredstones2 = unrequiredstones.Where(s => s.Value == overlapStone.Value && s.Color != overlapStone.Color).ToList();
                        unrequiredstones2.Add(overlapStone);

                        var sgrun = MakeStoneGroupsAndRuns(unrequiredstones2, 3, 13).FirstOrDefault();
                        if (sgrun != null && sgrun.IsValid && sgrun.Stones.Any(s => s.Set == null))
                        {
                            this.Game.Trace("Aansluiten 7 {0} met {1} combineren, daana StoneGroup {2} toevoegen ", run, set, sgrun);
                            sgrun.Set = set;

                            var grp = new StoneGroup(run);

                            foreach (var item in set.Stones.Skip(1))
                            {
                                grp.TryAddStone(item);
                            }

                            if (sgrun.IsValidAndSplitOrMergedValid() && grp.IsValidAndSplitOrMergedValid())
                            {
                                foreach (var stone in sgrun.Stones)
                                {
                                    if (stone.IsJoker && stone == this.FirstJoker)
                                    {
                                        this.ClearJoker();
                                    }
                                    else
                                    {
                                        if (stone.Set != null && stone.Set != set)
                                        {
                                            RemoveStoneFromSet(stone);
                                        }
                                    }
                                }
                                this.ApplyStoneGroup(sgrun);
                                this.ApplyStoneGroup(grp);
                                this.Validate();
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private void ApplyStoneGroup(StoneGroup grp)
        {

            if (grp.IsValidAndSplitOrMergedValid())
            {
                if (grp.SplitStoneGroup != null)
                {
                    this.ApplyStoneGroup(grp.SplitStoneGroup);
                }

                foreach (var stone in grp.Stones.Where(s => !s.IsInSet))
                {
                    this.RackStones.Remove(stone);
                }

                var set = grp.Set;
                if (set != null)
                {
                    set.IsRun = grp.IsRun;
                    var added = grp.AddedStones.Any() ? grp.AddedStones.Select(_ => _.ToString()).Aggregate((s1, s2) => s1 + ", " + s2) : string.Empty;
                    this.Game.Trace("ApplyStoneGroup update {0} added: {1}", set, added);
                    set.Stones.Clear();
                    set.AddStones(grp.Stones);
                }
                else
                {
                    set = new Set(this.Game.CalculateNewSetId(), grp);
                    grp.Set = set;
                    this.Game.Sets.Add(set);
                    this.Game.Trace("ApplyStoneGroup add {0}", set);

                    var vs3 = new VisualSet(this.Game);
                    vs3.Row = Math.Max(0, ReflectionIT.Windows8.Helpers.Extensions.Random.Next(Game.Rows / 2) - 1);
                    vs3.Column = ReflectionIT.Windows8.Helpers.Extensions.Random.Next(Math.Max(3, Game.Columns));
                    set.VisualSet = vs3;
                    vs3.Set = set;
                    this.Game.VisualSets.Add(vs3);
                    this.Game.RepositionVisualSet(vs3, set.Stones.Count);
                    vs3.IsLocked = true;
                }
                foreach (var item in grp.AddedStones)
                {
                    var index = this.Movements.FirstIndex(m => m.Stone == item);
                    if (index > -1)
                    {
                        this.Movements.RemoveAt(index);
                    }
                    this.Game.FixOverlap(set);
                    if (item.VisualSet != null)
                    {
                        var fromVisualSet = item.VisualSet;

                        fromVisualSet.RemoveStone(item, this.Game, -1);

                        if (fromVisualSet.Stones.Count == 0 && fromVisualSet.Set != null && Game.Sets.Contains(fromVisualSet.Set))
                        {
                            this.Game.Sets.Remove(fromVisualSet.Set);
                        }

                        var movX = grp.Stones.IndexOf(item)*Game.StoneWidth;
                        var move = new Events.MoveStoneMove
                        {
                            Stone = item,
                            TransformX = item.OldX - (set.VisualSet.X + movX ),
                            TransformY = item.OldY - set.VisualSet.Y,
                        };
                        Movements.Add(move);
                        this.Game.Trace("Move {0} from {1}", item, fromVisualSet);                                              
                    }
                    else
                    {
                        HasStoneAddedToTheBoard = true;
                        Movements.Add(new Events.AddStoneFromRackMove { Stone = item, TransformY = -(set.VisualSet.Y)-200});
                        this.Game.Trace("Remove rackstone {0}", item);
                    }
                    set.VisualSet.AddStone(item, this.Game, -1);
                }
                set.VisualSet.IsLocked = false;
                return;
            }

            throw new InvalidOperationException(string.Format("StoneGroup is not valid: {0} {1}", grp, grp.Set));
        }

        private void ClearJoker()
        {
            if (this.FirstJoker != null)
            {
                this.Game.Trace("Clear Joker {0}", this.FirstJoker);
                if (this.RackStones.Contains(this.FirstJoker) && this.FirstJoker.IsInSet)
                {
                    this.Game.Trace("Remove Joker {0} from rack", this.FirstJoker);
                    this.RackStones.Remove(this.FirstJoker);
                }
                this.FirstJoker = null;
            }
        }


        private void RemoveStoneFromSet(Stone stone)
        {
            if (stone.Set != null)
            {
                var set = stone.Set;
                this.Game.Trace("RemoveStoneFromSet Stone {0} removen from set {1}", stone, set);

                var tset = new StoneGroup(set);
                tset.Remove(stone);
                ApplyStoneGroup(tset);
                if (stone.VisualSet != null)
                {
                    var v = stone.VisualSet;
                    v.RemoveStone(stone, this.Game, -1);
                    if (v.Stones.Count == 0 && v.Set != null && this.Game.Sets.Contains(v.Set))
                    {
                        this.Game.Sets.Remove(v.Set);
                    }
                }
            }
        }

        public IEnumerable<StoneGroup> MakeStoneGroupsAndRuns(IEnumerable<Stone> stones, int minSize = 3, int maxSize = 13)
        {
            if (minSize < 3)
            {
                throw new InvalidOperationException("minsize is lower than 3");
            }
            var g = stones.GroupBy(s => s.Value).Where(gg => gg.Key != 0 || this.Game.Level == GameLevel.Easy).Select(gg => new StoneGroup(gg, this.FirstJoker, maxSize)).Where(g2 => g2.Stones.Count() >= minSize && g2.Stones.Any(s => !s.IsJoker)).ToList();
            if (g.Any())
            {
                if (this.FirstJoker != null && this.Game.Level != GameLevel.Easy)
                {
                    // probeer joker zo min mogelijk te gebruiken
                    foreach (var gg in g.ToList())
                    {
                        bool jokerOnly = true;
                        for (int i = 0; i < gg.Stones.Count; i++)
                        {
                            if (!gg.Stones[i].IsJoker)
                            {
                                jokerOnly = false;
                                break;
                            }
                        }
                        // indien het alleen om een joker gaat dan wordt deze verwijderd
                        if (jokerOnly)
                        {
                            g.Remove(gg);
                        }
                    }
                }
                foreach (var gg in g)
                {
                    yield return gg;
                }
            }

            if (this.FirstJoker != null && this.Game.Level != GameLevel.Easy)
            {
                foreach (var gg in stones
                    .Where(s => !s.IsJoker)
                    .GroupBy(s => s.Color))
                {
                    foreach (var runs in StoneGroup.CreateRuns(gg, FirstJoker))
                    {
                        yield return runs;
                    }
                }
            }
        }

        public override void AddStoneToRack(Stone stone)
        {
            base.AddStoneToRack(stone);
            this.RackStones2.Add(stone);
        }

        private void FixJokers()
        {
            // Check of alle jokers goed staan
            foreach (var joker in this.Game.Sets.SelectMany(s => s.Stones).Where(s => s.IsJoker && s.Set.IsRun && s != this.FirstJoker).ToList())
            {
                var setIndex = joker.Set.Stones.IndexOf(joker);
                var visualIndex = joker.VisualSet.Stones.IndexOf(joker);
                if (setIndex != visualIndex)
                {
                    Game.Trace("Move Joker in visual set {0} from {1} to {2} to match {3}", joker.VisualSet, visualIndex, setIndex, joker.Set);
                    var vs = joker.VisualSet;
                    vs.Stones.Clear();
                    vs.Stones.AddRange(joker.Set.Stones);
                    vs.SyncStones();
                    vs.ResetIsRun();
                    Game.Trace("Moved Joker in visual set {0}", joker.VisualSet);
                    joker.VisualSet.IsValid.ToString();
                }
            }
            VisualSet empty = null;
            while ((empty = this.Game.VisualSets.FirstOrDefault(s => s.Stones.Count == 0)) != null)
            {
                this.Game.VisualSets.Remove(empty);
            }
        }

        public String PlayText
        {
            get
            {
                if (this.Game.IsFinished)
                {
                    return "Start";
                }
                return string.Empty;
            }
        }

        class StoneFromSet
        {
            public Set Set { get; set; }

            public Stone Stone { get; set; }

            public StoneGroup StoneGroup { get; set; }
        }

        internal override void YourTurn()
        {
            this._combineCount = 0;
            this.IsReady = false;
            this.FirstJoker = null;
            foreach (var stone in this.Game.VisualSets.SelectMany(s => s.Stones))
            {
                stone.IsCombined = false;
            }
        }
    }
}
