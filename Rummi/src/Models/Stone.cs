/*
 * Represents one tile: its value, color, joker flag, links to its logical Set and VisualSet, and
 * position bookkeeping for the board. A value of 0 marks a joker at construction. SyncRun in a run
 * may later overwrite a joker's Value while IsJoker stays true.
 */
using ReflectionIT.Windows8.Helpers;
using System.Diagnostics;
using System.Linq.Expressions;
using Windows.UI.Xaml;

namespace Rummi.Models
{
    [DebuggerDisplay("Stone {Value} {Color} {IsJoker} from set {Set} and visualset {VisualSet}")]
    public class Stone : ObservableObject
    {
        public int Value { get; set; }
        public StoneColor Color { get; set; }
        public bool IsJoker { get; set; }
        public bool IsInSet { get { return Set != null; } }
        public Set Set { get; set; }
        public VisualSet VisualSet { get; set; }

        public int ID { get; private set; }

        public int OldX { get; set; }
        public int OldY { get; set; }
        public int NewX { get; set; }

        public bool IsCombined { get; set; }

        public FrameworkElement Grid { get; set; }

        [DebuggerStepThrough]
        public Stone(int value, StoneColor color, int id = 0)
        {
            ID = id;
            Value = value;
            Color = color;
            IsJoker = value == 0;
        }

        public override string ToString()
        {
            // A green 7 prints as "G7"; a joker adds a leading "j" before the color letter and its
            // current value.
            if (IsJoker) return "j" + Color.ToString()[0].ToString() + Value;
            return Color.ToString()[0].ToString() + Value;
        }

        public int Score
        {
            // A joker always scores 50, whatever value a run has given it.
            get { return IsJoker ? 50 : Value; }
        }

        /// <summary>
        /// Raises a Color change without changing the color, and only for green or yellow stones.
        /// </summary>
        internal void UpdateColor()
        {
            if (Color == StoneColor.Green || Color == StoneColor.Yellow)
            {
                OnPropertyChanged(() => Color);
            }
        }
    }
}
