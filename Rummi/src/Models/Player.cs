/*
 * Holds the shared state of a player in a game: name, score, rack of stones and turn flags, most
 * of them raised as property-change notifications for binding. Subclasses supply Execute and
 * YourTurn. Validate checks that the rack and the game's sets agree, and throws
 * InvalidOperationException on the first broken rule it finds.
 */
using ReflectionIT.Windows8.Helpers;

using System;
using System.Linq;
using System.Windows.Input;

namespace Rummi.Models
{
   public abstract class Player : ObservableObject
   {
      string _name;
      int? _score;
      bool _isStarted;
      bool _hasStoneAddedToTheBoard;
      bool _isActive;
      public abstract void Execute();
      internal abstract void YourTurn();

      public StoneCollection RackStones { get; set; }
      public Game Game { get; set; }

      public ICommand ExecuteCommand { get; set; }


      public bool IsReady { get; set; }
      public bool UsedLastTurn { get; set; }

      public Player(string name, Game game)
      {
         Name = name;
         this.Game = game;
         // Each player starts with its own empty rack.
         RackStones = new StoneCollection();
      }

      /// <summary>
      /// The checks run in this order: no rack stone is in a set or has a visual set, no set is
      /// flagged IsInIncorrectSet, every stone in a set has IsInSet, every set is valid, and no
      /// color and value appears on more than two non-joker stones on the board.
      /// </summary>
      protected virtual void Validate()
      {
         var incorrectStonesInRack = RackStones.Where(s => s.IsInSet);
         if (incorrectStonesInRack.Any())
         {
            throw new InvalidOperationException("RackStone has a Set id=" + incorrectStonesInRack.First().ID);
         }
         var visualSetStonesInRack = RackStones.Where(s => s.VisualSet != null);
         if (visualSetStonesInRack.Any())
         {
            throw new InvalidOperationException("RackStone has a VisualSet id=" + visualSetStonesInRack.First().ID);
         }
         var incorrectSets = Game.Sets.Where(s => s.IsInIncorrectSet);
         if (incorrectSets.Any())
         {
            var incorrectSet = incorrectSets.First();
            var incorrectStones = incorrectSet.Stones.Where(s => s.Set != incorrectSet).ToArray();
            throw new InvalidOperationException("Stone in Set has is invalid Set: " + Name);
         }
         var incorrectStonesInSetIsInSet = Game.StonesInSet.Where(s => !s.IsInSet);
         if (incorrectStonesInSetIsInSet.Any())
            throw new InvalidOperationException("Stone in Set has is invalid IsInSet: " + Name);
         foreach (var set in Game.Sets)
         {
            if (!set.IsValid)
               throw new InvalidOperationException("Set is invalid: " + Name);
         }

         var hasFourGroup = Game.StonesInSet
            .Where(s => !s.IsJoker)
            .GroupBy(s => (int)s.Color * 100 + s.Value)
            .Where(g => g.Count() > 2);
         if (hasFourGroup.Any())
            throw new InvalidOperationException("Game is invalid: " + Name);

      }



      public int? Score
      {
         get { return _score; }
         set
         {
            if (_score != value)
            {
               _score = value;
               OnPropertyChanged("Score");
            }
         }
      }
      public string Name
      {
         get { return _name; }
         set
         {
            if (_name != value)
            {
               // A rename is tracked only when a name was already set, so the first assignment
               // from the constructor is not counted.
               if (_name != null)
                  App.TrackEvent("Player Rename");
               _name = value;
               OnPropertyChanged("Name");
            }
         }
      }
      public bool IsStarted
      {
         get { return _isStarted; }
         set
         {
            if (_isStarted != value)
            {
               _isStarted = value;
               OnPropertyChanged("IsStarted");
            }
         }
      }

      public bool HasStoneAddedToTheBoard
      {
         get { return _hasStoneAddedToTheBoard; }
         // Unlike the other properties, this setter raises no change notification.
         set
         {
            if (_hasStoneAddedToTheBoard != value)
            {
               _hasStoneAddedToTheBoard = value;
            }
         }
      }

      public override string ToString()
      {
         // The output is "Player", the name, a colon, then each rack stone's ToString joined by
         // single spaces.
         return string.Format("Player {0} : {1}", Name, string.Join(" ", RackStones.Select(s => s.ToString())));
      }

      public virtual bool IsActive
      {
         get { return _isActive; }
         set
         {
            if (_isActive != value)
            {
               _isActive = value;
               OnPropertyChanged("IsActive");
            }
         }
      }
      /// <summary>
      /// The base version only appends the stone to RackStones, and subclasses may override it.
      /// </summary>
      public virtual void AddStoneToRack(Stone stone)
      {
         RackStones.Add(stone);
      }
   }
}
