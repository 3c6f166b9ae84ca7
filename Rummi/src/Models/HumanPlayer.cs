/*
 * Drives the human player's turn in a tile game. It provides the play, cancel, sort and share
 * commands. It handles dragging stones and whole sets between the rack and the board, and places
 * stones on the rack in sort order. Each board move is built as a do/undo closure pair that
 * captures the state before the move and is handed to UndoRedoStack. The board is held twice:
 * Game.VisualSets is what is shown, and Game.Sets with each stone's Set is what is committed.
 * Cancel rebuilds the shown board from the committed state, and Execute commits it with
 * SyncSetsWithVisualSets. After every change InitButtons revalidates, refreshes commands and bound
 * properties, and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using ReflectionIT.Universal.Helpers;
using ReflectionIT.Windows8.Helpers;
using Rummi.Models.Json;
using Rummi.Views.Controls;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.UI.Xaml.Controls;
using Point = Windows.Foundation.Point;
using Rect = Windows.Foundation.Rect;

namespace Rummi.Models
{
    public class HumanPlayer : Player
    {
        /// <summary>
        /// Blocks Play and Cancel while a play is being processed. OnExecute sets it, the
        /// setIsExecuting action in Execute resets it to Game.IsFinished, and YourTurn clears it.
        /// </summary>
        public bool IsExecuting { get; set; }
        #region Properities

        /// <summary>
        /// Persisted in local settings under "LastSortOrder", stored as an int and defaulting to
        /// None. The sort commands write it, and AddStoneToRack reads it when the game's
        /// DefaultSort is LastUsed.
        /// </summary>
        public SettingValue<DefaultSort> LastSortOrder { get; private set; }

        public ICommand ShareCommand { get; set; }

        public ICommand CancelCommand { get; set;  }
        public ICommand SortValueCommand { get; set; }
        public ICommand SortColorCommand { get; set; }

        /// <summary>
        /// Holds the do/undo pairs for drag moves within one turn. Cancel, Execute and YourTurn all
        /// clear it, so undo never reaches back past a turn change or a cancel.
        /// </summary>
        public UndoRedoStack UndoRedoStack { get; set; }

        #endregion Properities

        #region Constructor

        public HumanPlayer(string name, Game game)
            : base(name, game)
        {
            // Cancel is enabled only when no play is executing, a human is active and the game is
            // not finished. It also needs a board stone that is uncommitted (Set is null) or whose
            // Set differs from the Set of the visual set it sits in, that is, the shown board has
            // drifted from the committed one.
            CancelCommand = new RelayCommand(OnCancel, () => !IsExecuting && this.Game.ActivePlayer is HumanPlayer && !Game.IsFinished && this.Game.VisualSets.Any(vs => vs.Stones.Any(s => s.Set == null || s.Set != s.VisualSet.Set)));
            // ExecuteCommand comes from the base class. The IsActive setter below raises its
            // CanExecuteChanged, so this condition is re-read whenever the active flag changes.
            ExecuteCommand = new RelayCommand(OnExecute, () => !IsExecuting && this.Game.ActivePlayer is HumanPlayer && IsActive);
            SortValueCommand = new RelayCommand(OnSortValue, () => !this.Game.IsFinished);
            SortColorCommand = new RelayCommand(OnSortColor, () => !this.Game.IsFinished);
            ShareCommand = new RelayCommand(OnShare);
            this.UndoRedoStack = new UndoRedoStack();
            // The two lambdas convert the enum to an int for storage and back again on read.
            LastSortOrder = new SettingValue<DefaultSort>(ApplicationData.Current.LocalSettings, "LastSortOrder", new Lazy<DefaultSort>(() => DefaultSort.None), d => (int)d, d => (DefaultSort)d);
        }

        /// <summary>
        /// Each call has its own empty catch, so a failure in event tracking does not stop the
        /// share UI, and neither failure reaches the caller.
        /// </summary>
        private void OnShare()
        {
            try
            {
                App.TrackEvent("Share/Sharing");
            }
            catch { }
            try
            {
                DataTransferManager.ShowShareUI();
            }
            catch { }
        }

        #endregion Constructor

        #region Sort commands

        /// <summary>
        /// Records the choice, then orders the rack by colour with value as the tie-breaker, so all
        /// tiles of one colour are adjacent and ascend by value within it.
        /// </summary>
        public void OnSortColor()
        {
            this.LastSortOrder.Value = DefaultSort.Color;
            this.RackStones.Sort(Comparer<Stone>.Create((x, y) =>
            {
                int ret = x.Color.CompareTo(y.Color);
                if (ret == 0)
                {
                    ret = x.Value.CompareTo(y.Value);
                }
                return ret;
            }
                               ));
        }

        /// <summary>
        /// The mirror of OnSortColor: equal values sit together, for example all the 3s, and are
        /// ordered among themselves by colour.
        /// </summary>
        public void OnSortValue()
        {
            this.LastSortOrder.Value = DefaultSort.Value;
            this.RackStones.Sort(Comparer<Stone>.Create((x, y) =>
                                                            {
                                                                int ret = x.Value.CompareTo(y.Value);
                                                                if (ret == 0)
                                                                {
                                                                    ret = x.Color.CompareTo(y.Color);
                                                                }
                                                                return ret;
                                                            }
                               ));
        }

        #endregion Sort commands

        #region Cancel/Play commands

        /// <summary>
        /// Overridden only so the Play button's enabled state follows every change of the base
        /// active flag.
        /// </summary>
        public override bool IsActive
        {
            get
            {
                return base.IsActive;
            }
            set
            {
                base.IsActive = value;

                ExecuteCommand.RaiseCanExecuteChanged();

            }
        }

        /// <summary>
        /// The same command both starts a new game, when finished, and plays the turn. A drag in
        /// progress or a disabled command makes it do nothing.
        /// </summary>
        async void OnExecute()
        {
            try
            {
                if (Game.IsDragging)
                    return;
                if (!this.ExecuteCommand.CanExecute(null))
                    return;


                if (this.Game.IsFinished)
                {
                    this.Game.Start();
                }
                else
                {
                    // IsExecuting is set and both commands refreshed before the delay. The await
                    // yields control, so these state updates can be processed before the
                    // synchronous Execute runs.
                    IsExecuting = true;
                    ExecuteCommand.RaiseCanExecuteChanged();
                    CancelCommand.RaiseCanExecuteChanged();
                    await Task.Delay(20);
                    this.Execute();

                }
            }
            catch (Exception ex)
            {
                // The message box is not awaited, so the method ends while it is still shown.
                MessageBox.ShowAsync(ex.StackTrace.ToString(), ex.Message, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Undoes everything placed this turn by rebuilding the visual board from the committed
        /// Sets and sending uncommitted stones back to the rack.
        /// </summary>
        void OnCancel()
        {
            this.Game.Trace("Cancel");

            if (this.Game.IsDragging)
                return;



            // The snapshot is taken before any change, so an exception report carries the game as
            // it was when cancel began.
            string undoSaveString = Newtonsoft.Json.JsonConvert.SerializeObject(new JsonGame(this.Game));
            try
            {
                // Distinct guards against a stone listed in more than one visual set. ToArray
                // fixes the list before the loop starts changing those sets.
                var stones = this.Game.VisualSets.SelectMany(s => s.Stones).Where(s => !s.IsInSet).Distinct().ToArray();

                foreach (var s in stones)
                {
                    // A joker goes back to the rack with no value, as DropStoneBackToRack does.
                    if (s.IsJoker)
                    {
                        s.Value = 0;
                    }
                    // A stone already on the rack is not added twice. AddStoneToRack places it by
                    // the current sort order rather than at its old slot.
                    if (!RackStones.Contains(s))
                    {
                        AddStoneToRack(s);
                    }

                    if (s.VisualSet != null)
                    {
                        s.VisualSet.Stones.Remove(s);
                        s.VisualSet = null;
                    }
                }

                // Visual sets with no committed Set exist only for this turn's play, so they are
                // dropped. ToArray avoids changing the collection while it is being enumerated.
                foreach (var s in this.Game.VisualSets.Where(vs => vs.Set == null).ToArray())
                {
                    this.Game.VisualSets.Remove(s);
                }
                // Each committed Set's visual set is refilled from the Set's own stones. If it was
                // removed from the board during the turn, it is added back.
                foreach (var s in this.Game.Sets.ToArray())
                {
                    s.VisualSet.Stones.Clear();
                    s.VisualSet.Stones.AddRange(s.Stones);
                    s.VisualSet.SyncStones();
                    s.VisualSet.ResetIsRun();

                    if (!this.Game.VisualSets.Contains(s.VisualSet))
                    {
                        this.Game.VisualSets.Add(s.VisualSet);
                    }
                }

                // Every rack stone loses its set links, so no rack stone counts as placed.
                foreach (var s in this.RackStones)
                {
                    s.Set = null;
                    s.VisualSet = null;
                }

                this.Validate();
                this.Game.FixOverlap();
                // The undo history describes moves that no longer match the rebuilt board, so it
                // is discarded.
                this.UndoRedoStack.Clear();
                InitButtons();
            }
            catch (Exception ex)
            {
                // The exception is reported with the pre-cancel snapshot and then rethrown to the
                // caller.
                LittleWatson.ReportException(ex, "Rummi!2", undoSaveString);
                throw;
            }

        }

        /// <summary>
        /// Resets the per-turn flags and history when the turn passes to this player.
        /// </summary>
        internal override void YourTurn()
        {
            IsExecuting = false;
            this.Game.IsDragging = false;
            this.UndoRedoStack.Clear();
            InitButtons();
        }

        /// <summary>
        /// Checks run in order: any invalid set shows a dialog and stops; then, before the first
        /// meld, the new sets must reach StartValue; only then is the board committed and the turn
        /// handed on.
        /// </summary>
        public override void Execute()
        {
            this.Game.Trace("Execute {0}", this);

            // Leaves IsExecuting true only when the game has finished; otherwise it releases Play
            // and Cancel again. Every exit path calls it.
            Action setIsExecuting = () =>
                                        {
                                            IsExecuting = Game.IsFinished;
                                            ExecuteCommand.RaiseCanExecuteChanged();
                                            CancelCommand.RaiseCanExecuteChanged();
                                        };

            if (this.Game.VisualSets.Any(s => s.IsValid == false))
            {
                // The dialog is not awaited; the method returns while it is open and the turn is
                // not ended.
                new InputDialog(new InvalidSetControl(), "Invalid Sets").ShowAsync();

                setIsExecuting();

                return;
            }

            // The initial-meld rule counts only sets with no committed Set. For example, with
            // StartValue 30 and new sets totalling 12 and 15, 27 < 30 gives the message and the
            // turn stays open. With no new sets the check is skipped and IsStarted stays false.
            if (!this.IsStarted)
            {
                var visualSets = this.Game.VisualSets.Where(s => s.Set == null);
                if (visualSets.Any())
                {
                    if (visualSets.Sum(s => s.Total) < this.Game.StartValue)
                    {
                        MessageBox.ShowAsync(string.Format("In order to place tiles on the table, you must make an initial play of at least {0} points in one or more sets. ", this.Game.StartValue), "Initial meld", MessageBoxButton.OK);

                        setIsExecuting();

                        return;
                    }
                    this.IsStarted = true;
                }
            }

            this.UndoRedoStack.Clear();

            // Any uncommitted stone on the board means tiles were laid this turn. This flag is
            // only ever set here, not cleared.
            if (this.Game.VisualSets.SelectMany(s => s.Stones).Any(s => s.Set == null))
            {
                HasStoneAddedToTheBoard = true;
            }

            InitButtons();

            // The board is committed before the next player is chosen, so that player sees this
            // player's sets as committed.
            this.Game.SyncSetsWithVisualSets();
            this.Game.SetNextPlayer();

            setIsExecuting();

        }
        #endregion Cancel/Play commands

        #region Stone/set drragging


        /// <summary>
        /// canvasPos is the drop point and stonePos the grab offset inside the stone, so pt is the
        /// stone's top-left corner. The target is the first visual set, other than excludingSet,
        /// whose Rect meets the stone's rectangle; null means empty board space.
        /// </summary>
        internal void DropStoneOnBoard(Stone stone, Point canvasPos, Point stonePos, VisualSet excludingSet)
        {
            if (!(Game.ActivePlayer is HumanPlayer))
                return;

            var pt = canvasPos.Subtract(stonePos);
            var stoneRect = new Rect((int)pt.X, (int)pt.Y, Game.StoneWidth, 47);
            // Drops above the top of the canvas are ignored, before any state is captured.
            if (canvasPos.Y < 0)
                return;

            VisualSet newSet = this.Game.VisualSets.FirstOrDefault(vs => vs != excludingSet && vs.Rect.IntersectsWith(stoneRect));
            List<Stone> newSetStones = null;
            int newX = -1;

            VisualSet oldSet = stone.VisualSet;
            VisualSet createdSet = null;
            double x = canvasPos.X;
            int oldIndex = -1;
            int oldColumn = -1;
            int oldRow = -1;

            // Everything undoIt needs is captured here, before doIt changes anything: the rack
            // slot, the old set's stone index, grid position and a copy of its stones.
            int oldRackPos = this.RackStones.IndexOf(stone);
            var oldSetStones = new List<Stone>();
            if (oldSet != null)
            {
                oldIndex = oldSet.Stones.IndexOf(stone);
                oldColumn = oldSet.Column;
                oldRow = oldSet.Row;
                oldSetStones = oldSet.Stones.ToList();
            }

            // doIt and undoIt share captured locals, and doIt can change them. newSet may be
            // replaced with oldSet, and createdSet and newSetStones are filled in, so undoIt sees
            // the values doIt left.
            Action doIt = () =>
                              {
                                  try
                                  {
                                      this.Game.Trace("DropStoneOnBoard {0} new: {1} old: {2}", stone, newSet, oldSet);
                                      // Dropped on empty space. A stone that was alone in its set
                                      // just moves that set to the new spot; RemoveLastUndo is
                                      // called before returning.
                                      if (newSet == null)
                                      {
                                          RackStones.Remove(stone);

                                          

                                          if (oldSet != null)
                                          {
                                              if (oldSet.Stones.Count == 1)
                                              {
                                                  newSet = oldSet;
                                                  newSet.SetPos(canvasPos.X - stonePos.X, canvasPos.Y - stonePos.Y);

                                                  this.UndoRedoStack.RemoveLastUndo();
                                                  return;
                                              }
                                              else
                                              {
                                                  oldSet.RemoveStone(stone, Game,x);
                                              }
                                          }
                                          // The null check means a later run of doIt reuses the
                                          // same VisualSet object that undoIt removed, rather than
                                          // creating another.
                                          if (createdSet == null)
                                          {
                                              createdSet = new VisualSet(Game);
                                              createdSet.SetPos(canvasPos.X - stonePos.X, stoneRect.Y);
                                          }

                                          this.Game.VisualSets.Add(createdSet);
                                          createdSet.AddStone(stone, Game, x);

                                          this.Game.FixOverlap(createdSet);
                                      }
                                      else
                                      {
                                          // newSetStones is copied here, at the time of the move,
                                          // so undoIt can restore the target set's exact contents.
                                          newX = newSet.X;
                                          newSetStones = newSet.Stones.ToList();

                                          // Before the initial meld, stones may not be added to a
                                          // set that is already committed; the drop is ignored and
                                          // RemoveLastUndo is called.
                                          if (!IsStarted)
                                          {
                                              if (newSet.Set != null) // add to allredy existing set
                                              {
                                                  UndoRedoStack.RemoveLastUndo();
                                                  return;
                                              }
                                          }
                                          this.RackStones.Remove(stone);

                                          // If the old set held only this stone, dropping it on
                                          // its own set just repositions that set. Dropping it
                                          // elsewhere empties the old set, which is then taken off
                                          // the board.
                                          if (oldSet != null)
                                          {
                                              if (oldSet.Stones.Count == 1)
                                              {
                                                  if (oldSet == newSet)
                                                  {
                                                      newSet.SetPos(canvasPos.X - stonePos.X, canvasPos.Y - stonePos.Y);

                                                      this.UndoRedoStack.RemoveLastUndo();
                                                      return;

                                                  }
                                                  oldSet.RemoveStone(stone, Game, x, null);
                                                  this.Game.VisualSets.Remove(oldSet);
                                              }
                                              else
                                              {
                                                  oldSet.RemoveStone(stone, Game, x, newSet);
                                              }
                                          }

                                          newSet.AddStone(stone, Game, x);

                                          if (!Game.VisualSets.Contains(newSet))
                                          {
                                              Game.VisualSets.Add(newSet);
                                          }


                                          // A move inside the same set keeps its old column. It is
                                          // treated as no move, with RemoveLastUndo called, when
                                          // the stone's index did not change or the set is not a
                                          // run.
                                          if (oldSet == newSet)
                                          {
                                              if (newSet.Stones.IndexOf(stone) == oldIndex || !newSet.IsRun)
                                              {
                                                  newSet.Column = oldColumn;
                                                  UndoRedoStack.RemoveLastUndo();
                                                  return;
                                              }
                                          }

                                      }
                                  }
                                  finally
                                  {
                                      // The finally block makes every path, including the early
                                      // returns, revalidate, refresh the buttons and save.
                                      InitButtons();
                                  }
                              };

            // Reverses DropStoneOnBoard from the captured snapshots, not by replaying the steps
            // backwards.
            Action undoIt = () =>
                                {
                                    try
                                    {
                                        this.Game.Trace("Undo DropStoneOnBoard {0} new: {1} old: {2}", stone,
                                                        newSet, oldSet);
                                        if (oldSet != null)
                                        {
                                            // Old-set stones now held by another visual set were
                                            // split off by the move. A visual set made up only of
                                            // such stones did not exist before, so it is removed.
                                            var movedStones =
                                                oldSetStones.Where(s => s.VisualSet != oldSet).ToList().AsEnumerable().Reverse().ToList();
                                            foreach (var s in movedStones)
                                            {
                                                if (s.VisualSet.Stones.All(n => movedStones.Contains(n)))
                                                {
                                                    Game.VisualSets.Remove(s.VisualSet);
                                                }
                                            }
                                            oldSet.Stones.Clear();
                                            oldSet.Stones.AddRange(oldSetStones);
                                            oldSet.SyncStones();
                                            oldSet.ResetIsRun();
                                            if (!Game.VisualSets.Contains(oldSet))
                                            {
                                                Game.VisualSets.Add(oldSet);
                                            }
                                        }

                                        // After a drop on empty space, the created set is removed,
                                        // and a stone that came from the rack goes back via
                                        // AddStoneToRack, so it lands by sort order.
                                        if (newSet == null)
                                        {
                                            if (createdSet != null)
                                            {
                                                createdSet.RemoveStone(stone, Game, -1);
                                                this.Game.VisualSets.Remove(createdSet);
                                                if (oldSet == null)
                                                {
                                                    AddStoneToRack(stone);
                                                    stone.VisualSet = null;
                                                }
                                            }
                                            else
                                            {
                                                newSet.RemoveStone(stone, Game, -1);
                                            }
                                        }
                                        else
                                        {
                                            if (oldSet == null)
                                            {
                                                // A stone taken from the rack returns to its exact
                                                // former slot, oldRackPos.
                                                this.RackStones.Insert(oldRackPos, stone);
                                                stone.VisualSet = null;
                                            }

                                            if (newSet !=  null)
                                            {
                                                // A stone from the target's snapshot that now sits
                                                // in a third visual set means AddStone split the
                                                // target. Only the visual set of the first such
                                                // stone is removed before the target is refilled.
                                                var splitStone = newSetStones.FirstOrDefault(s => s.VisualSet != newSet && s.VisualSet != oldSet);
                                                if (splitStone != null)
                                                {
                                                    this.Game.VisualSets.Remove(splitStone.VisualSet);
                                                }

                                                
                                                newSet.Stones.Clear();
                                                newSet.Stones.AddRange(newSetStones);

                                                newSet.SyncStones();
                                                newSet.ResetIsRun();
                                            }
                                        }
                                        // Whatever set now holds the stone gets the old set's
                                        // column and row back, then is nudged clear of overlaps.
                                        if (stone.VisualSet != null)
                                        {
                                            stone.VisualSet.Column = oldColumn;
                                            stone.VisualSet.Row = oldRow;
                                            Game.FixOverlap(stone.VisualSet);
                                        }

                                    }
                                    finally
                                    {
                                        InitButtons();
                                    }

                                };

            this.UndoRedoStack.AddAndPerformOperation(doIt, undoIt);
        }

        /// <summary>
        /// Moves a stone from a board set back to the rack as one undoable step; the stone's visual
        /// set is used as oldSet.
        /// </summary>
        internal void DropStoneBackToRack(Stone stone, Point pt)
        {
            if (!(Game.ActivePlayer is HumanPlayer))
                return;

            var oldSet = stone.VisualSet;


            this.UndoRedoStack.AddAndPerformOperation(
                () =>
                    {
                        this.Game.Trace("DropStoneBackToRack {0} old: {1}", stone, oldSet);
                        // The slot is the drop X in stone widths, rounded and clamped to 0 through
                        // Count. With 60-pixel stones, X 150 gives 2.5, which rounds to 2
                        // (Math.Round rounds halves to even), and X 210 gives 3.5, which rounds to
                        // 4.
                        var ix = Math.Round(pt.X/Game.StoneWidth, 0);
                        ix = Math.Min(RackStones.Count, Math.Max(0, ix));

                        this.RackStones.Insert((int) ix, stone);
                        oldSet.RemoveStone(stone, Game, -1);
                        if (oldSet.Stones.Count == 0)
                        {
                            this.Game.VisualSets.Remove(oldSet);
                        }
                        stone.VisualSet = null;
                        if (stone.IsJoker)
                        {
                            // A joker on the rack carries no value; the undo step does not restore
                            // its earlier value.
                            stone.Value = 0;
                        }
                        InitButtons();
                    }

                , () =>
                      {
                          this.Game.Trace("Undo DropStoneBackToRack {0} old: {1}", stone, oldSet);
                          this.RackStones.Remove(stone);
                          oldSet.AddStone(stone, Game, -1);
                          // A count of 1 after re-adding means doIt had emptied and removed the
                          // set, so the set goes back on the board.
                          if (oldSet.Stones.Count == 1)
                          {
                              this.Game.VisualSets.Add(oldSet);
                          }
                          InitButtons();
                      }
                );
        }

        /// <summary>
        /// Called after every change. An empty rack ends the game. StartCountColor is only
        /// refreshed before the initial meld, since StartCount is null after it.
        /// </summary>
        private void InitButtons()
        {
            this.Validate();

            if (this.RackStones.Count == 0)
                this.Game.SetIsFinished();

            this.ExecuteCommand.RaiseCanExecuteChanged();
            this.CancelCommand.RaiseCanExecuteChanged();
            this.SortColorCommand.RaiseCanExecuteChanged();
            this.SortValueCommand.RaiseCanExecuteChanged();
            this.OnPropertyChanged(() => this.PlayText);

            this.OnPropertyChanged(() => this.StartCount);
            if (!IsStarted)
                this.OnPropertyChanged(() => this.StartCountColor);

            if (Game.Current != null)
                Game.Current.SaveAsync();

        }

        /// <summary>
        /// The running total of this turn's new sets before the initial meld, or null once started
        /// or when there are no new sets.
        /// </summary>
        public int? StartCount
        {
            get
            {
                if (!IsStarted)
                {
                    var visualSets = this.Game.VisualSets.Where(s => s.Set == null);
                    if (visualSets.Any())
                    {
                        return visualSets.Sum(s => s.Total);
                    }
                }
                return null;
            }
        }


        public string StartCountColor
        {
            get
            {
                // A null StartCount makes the comparison false, so it shows Red.
                if (this.Game.VisualSets.All(s => s.IsValid) && StartCount >= Game.StartValue)
                {
                    return "Green";
                }
                return "Red";
            }
        }

        /// <summary>
        /// Button caption: Start after the game ends, Pick when no uncommitted stone is on the
        /// board, and Play otherwise.
        /// </summary>
        public string PlayText
        {
            get
            {
                if (this.Game.IsFinished)
                {
                    return "Start";
                }


                if (!this.Game.VisualSets.Any(set => set.Stones.Any(s => s.Set == null)))
                {
                    return "Pick";
                }

                return "Play";
            }
        }

        /// <summary>
        /// Returns true when the drop was handled. A one-stone set is treated as a stone drop.
        /// Otherwise the drop is handled only when it joins two same-coloured runs end to end.
        /// </summary>
        internal bool DropSet(VisualSet set, Point canvasPos, Point stonePos, VisualSet ds)
        {
            if (!(Game.ActivePlayer is HumanPlayer))
                return false;
            if (set.Stones.Count == 1)
            {
                DropStoneOnBoard(set.Stones[0], canvasPos, stonePos, ds);
                return true;
            }

            var pt = canvasPos.Subtract(stonePos);

            // The hit rectangle snaps to the 60-pixel column grid and 95-pixel row grid. For
            // example pt (130, 100) gives x=120, y=(115/95)*95=95, and with 3 stones the width is
            // 180.
            var stoneRect = new Rect( ((int)pt.X / Game.StoneWidth) * Game.StoneWidth, ( ((int)pt.Y +15)/ Game.StoneHeight) * Game.StoneHeight, Game.StoneWidth * set.Stones.Count, 77);

            VisualSet newSet = this.Game.VisualSets.FirstOrDefault(vs => vs != set && vs.Rect.IntersectsWith(stoneRect));

            // Example: dragged run 3-4-5 on target run 6-7 matches because 5+1 = 6. Dragged run
            // 8-9 on target 6-7 matches because 8-1 = 7.
            if (newSet != null && set.IsRun && newSet.IsRun && set.Color == newSet.Color && (set.ValueTop + 1 == newSet.ValueBottom || set.ValueBottom - 1 == newSet.ValueTop))
            {
                var setStones = set.Stones.ToArray();
                var newSetStones = newSet.Stones.ToArray();
                var newSetColumn = newSet.Column;

                if (!IsStarted)
                {
                    // Before the initial meld a committed run can't be extended, so false is
                    // returned.
                    if (newSet.Set != null) // add to allredy existing set
                    {
                        return false;
                    }
                }

                Action doIt = () =>
                                  {
                                      try
                                      {
                                          // The dragged run goes after the target when its bottom
                                          // follows the target's top; otherwise it goes in front.
                                          if (set.ValueBottom - 1 == newSet.ValueTop)
                                          {
                                              newSet.Stones.AddRange(setStones);
                                          }
                                          else
                                          {
                                              // Inserting the reversed stones at index 0 keeps
                                              // their order. Shifting Column left by the number of
                                              // added stones keeps the target's own stones where
                                              // they were, so 3-4-5 before 6-7 moves Column back
                                              // by 3.
                                              foreach (var s in setStones.Reverse())
                                              {
                                                  newSet.Stones.Insert(0, s);
                                              }
                                              newSet.Column -= setStones.Length;
                                          }

                                          newSet.ResetIsRun();

                                          this.Game.VisualSets.Remove(set);

                                          newSet.SyncStones();
                                          this.Game.RepositionVisualSet(newSet);


                                      }
                                      finally
                                      {
                                          InitButtons();
                                      }
                                  };

                // Restores both runs from the arrays copied before the merge, and the target's
                // column, then puts the dragged set back on the board.
                Action undoIt = () =>
                                    {
                                        try
                                        {
                                            set.Stones.Clear();
                                            set.Stones.AddRange(setStones);

                                            set.SyncStones();
                                            set.ResetIsRun();
                                            this.Game.VisualSets.Add(set);

                                            newSet.Stones.Clear();
                                            newSet.Stones.AddRange(newSetStones);
                                            newSet.Column = newSetColumn;

                                            newSet.SyncStones();
                                            newSet.ResetIsRun();

                                            this.Game.RepositionVisualSet(newSet);
                                            this.Game.RepositionVisualSet(set);
                                        }
                                        finally
                                        {
                                            InitButtons();
                                        }

                                    };

                this.UndoRedoStack.AddAndPerformOperation(doIt, undoIt);

                return true;
            }
            return false;
        }

        /// <summary>
        /// x is a pixel offset turned into whole slots by integer division, which truncates toward
        /// zero. With 60-pixel stones, x -130 gives -2, so a stone at index 3 moves to 1. The
        /// result is clamped to the rack. Any exception is swallowed.
        /// </summary>
        internal void MoveStoneOnRack(Stone stone, int x, int y)
        {
            try
            {
                int ix1 = this.RackStones.IndexOf(stone);
                x = x / Game.StoneWidth;
                int ix2 = Math.Min(this.RackStones.Count - 1, Math.Max(0, ix1 + x));
                this.RackStones.Move(ix1, ix2);
            }
            catch { }
        }

        #endregion Stone/set drragging

        /// <summary>
        /// With a default sort, the stone is inserted where that order puts it; -1 from the lookups
        /// means append. A joker skips the lookups, so it goes to the front, or to the end when
        /// LastUsed has no stored order.
        /// </summary>
        public override void AddStoneToRack(Stone stone)
        {
            if (this.Game.DefaultSort != DefaultSort.None)
            {
                int indexOfStone = 0;
                var sort = this.Game.DefaultSort;
                if (sort == DefaultSort.LastUsed)
                {
                    sort = this.LastSortOrder.Value;
                    // With no sort chosen yet the tile is appended, as without a default sort.
                    if (sort == DefaultSort.None)
                    {
                        indexOfStone = -1;
                    }
                }
                if (!stone.IsJoker)
                {

                    if (sort == DefaultSort.Color)
                    {
                        // The stone goes after the last same-coloured stone of lower value, or
                        // before the first same-coloured stone if none is lower. For example,
                        // adding red 4 to red 2, red 5, blue 1 gives index 1, between red 2 and
                        // red 5.
                        indexOfStone = this.RackStones.FirstIndex(s => s.Color == stone.Color);
                        if (indexOfStone > -1)
                        {
                            int ixHighValueOnSameColor = this.RackStones.LastIndex(s => s.Color == stone.Color && s.Value < stone.Value);
                            if (ixHighValueOnSameColor > -1)
                            {
                                indexOfStone = ixHighValueOnSameColor + 1;
                            }
                        }
                        else
                        {
                            
                            // The first tile of a higher colour marks the insert point for a colour
                            // not yet on the rack. -1 means none is higher, so it is appended.
                            indexOfStone = this.RackStones.FirstIndex(s => s.Color > stone.Color);
                        }
                    }
                    if (sort == DefaultSort.Value)
                    {
                        // Inserted before the first stone of higher value, so it follows any equal
                        // values. For example, adding 3 to 1, 3, 3, 7 gives index 3.
                        indexOfStone = this.RackStones.FirstIndex(s => s.Value > stone.Value);
                    }
                }
                if (indexOfStone == -1)
                {
                    this.RackStones.Add(stone);
                }
                else
                {
                    this.RackStones.Insert(indexOfStone, stone);
                }
            }
            else
            {
                this.RackStones.Add(stone);
            }
        }

    }
}
