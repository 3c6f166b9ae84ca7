/*
 * Provides extension helpers for two jobs: rectangle and point arithmetic for placing tiles on
 * screen, and the rules for melds exposed through ISet. IsValid decides whether a meld is a valid
 * group or run. Only when the meld is a VisualSet does it also write implied values onto its
 * jokers, or reset them to 0. GetUnrequiredStones uses the same size rules to list stones that can
 * be taken out without the meld falling below three stones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;

namespace Rummi.Models
{
    static class RectAndPointExtensions
    {
        public static Point Center(this Rect rect)
        {
            return new Point(rect.X + rect.Width * 0.5, rect.Y + rect.Height * 0.5);
        }

        /// <summary>
        /// Edges are inclusive, so rectangles that only touch count as intersecting.
        /// </summary>
        public static bool IntersectsWith(this Rect rect, Rect other)
        {
            if (other.Bottom < rect.Top ||
                other.Right < rect.Left ||
                other.Top > rect.Bottom ||
                other.Left > rect.Right
                )
                return false;
            return true;
        }

        public static bool IntersectsWith(this Rect rect, Point point)
        {
            if (point.Y < rect.Top ||
                point.X < rect.Left ||
                point.Y > rect.Bottom ||
                point.X > rect.Right
                )
                return false;
            return true;
        }

        /// <summary>
        /// Sorting the four edges on each axis puts the overlap between the second and third
        /// values. For example, x edges 0,10 and 5,20 sort to 0,5,10,20, which gives left 5 and
        /// width 5. Disjoint rectangles yield an empty rect at the origin.
        /// </summary>
        public static Rect Intersection(this Rect a, Rect b)
        {
            if (!a.IntersectsWith(b))
                return new Rect(0, 0, 0, 0);

            double[] xArray = new[] { a.Left, a.Right, b.Left, b.Right };
            Array.Sort(xArray);
            double[] yArray = new[] { a.Bottom, a.Top, b.Bottom, b.Top };
            Array.Sort(yArray);
            return new Rect(xArray[1], yArray[1], xArray[2] - xArray[1], yArray[2] - yArray[1]);
        }

        public static double Area(this Rect rect)
        {
            return rect.Width * rect.Height;
        }

        public static Point Add(this Point point, Point other)
        {
            return new Point(point.X + other.X, point.Y + other.Y);
        }

        public static Point Subtract(this Point point, Point other)
        {
            return new Point(point.X - other.X, point.Y - other.Y);
        }

        public static bool IsValid(this ISet set)
        {
            if (set.Stones.Count < 3)
                return false;

            // There are same elements in the list
            if (set.Stones.Distinct().Count() != set.Stones.Count)
                return false;

            var nonJoker = set.Stones.FirstOrDefault(s => !s.IsJoker);
            // Only jokers in the set
            if (nonJoker == null)
                return false;

            // Setup joker value based on the position in the set
            var value = set.IsRun && set.Stones[0].IsJoker ? nonJoker.Value - set.Stones.TakeWhile(s => s.IsJoker).Count() : nonJoker.Value;
            if (value <= 0)
                return false;

            StoneColor color = nonJoker.Color;

            if (set.Stones[0].IsJoker && set is VisualSet)
            {
                set.Stones[0].Value = value;
            }

            // validation 
            var isValid = set.Stones.Count >= 3 &&
                        !set.IsRun && set.Stones.Count < 5 &&
                        set.Stones.All(s => s.IsJoker || s.Value == value) &&
                        set.Stones.Distinct(StoneColorComparer.Current).Count() == set.Stones.Count
                       ||
                      set.IsRun && set.Stones.Skip(1).All(s =>
                      {
                          // The captured value advances for every stone checked, jokers included,
                          // and All stops at the first mismatch, so afterwards value holds the
                          // number reached at that point.
                          var matches = s.IsJoker || s.Color == color && s.Value == value + 1;
                          value = value + 1;
                          if (matches && s.IsJoker && set is VisualSet)
                          {
                              s.Value = value;
                          }
                          return matches;
                      });
            // A run past 13 is invalid, for example 12, 13, joker or 12, 13, joker, joker.
            if (isValid && value > 13)
                isValid = false;

            if (set is VisualSet)
            {
                if (isValid)
                {
                    // Joker still not have value, set it
                    if (!set.IsRun)
                    {
                        foreach (var joker in set.Stones.Where(s => s.IsJoker))
                        {
                            joker.Value = value;
                        }
                    }
                }
                else
                {
                    // When invalid set All jokers to 0
                    foreach (var joker in set.Stones.Where(s => s.IsJoker))
                    {
                        joker.Value = 0;
                    }
                }
            }
            return isValid;
        }

        public static List<Stone> GetUnrequiredStones(this ISet set)
        {
            var unrequiredList = new List<Stone>();
            // Removing an end stone of a run of 4 or more still leaves at least 3 stones.
            if (set.IsRun && set.Stones.Count >= 4)
            {
                unrequiredList.Add(set.Stones[0]);
                unrequiredList.Add(set.Stones[set.Stones.Count - 1]);
                if (set.Stones.Count >= 7)
                {
                    // From 7 stones up, a middle stone can also go when removing it leaves at
                    // least 3 stones on each side. With 7 stones that is only index 3, which
                    // splits the run into stones 0-2 and 4-6.
                    unrequiredList.AddRange(set.Stones.Skip(3).Take(set.Stones.Count - 6));
                }
            }
            if (!set.IsRun && set.Stones.Count == 4)
            {
                // A group of 4 stays a group of 3 whichever stone is removed.
                unrequiredList.AddRange(set.Stones);
            }
            return unrequiredList;
        }
    }
}
