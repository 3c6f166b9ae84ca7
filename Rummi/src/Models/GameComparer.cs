/*
 * Supplies singleton equality comparers that let stone collections be grouped or deduplicated by
 * value and color, by color alone, by value alone, or by the set a stone lies in.
 */
using System.Collections.Generic;

namespace Rummi.Models
{
   public class StoneValueColorComparer : IEqualityComparer<Stone>
   {
      public static readonly StoneValueColorComparer Current = new StoneValueColorComparer();
      private StoneValueColorComparer()
      {
      }
      /// <summary>
      /// Jokers match only jokers. The hash leaves IsJoker out, which still keeps equal stones on
      /// equal hashes.
      /// </summary>
      public bool Equals(Stone x, Stone y)
      {
         return x.Value == y.Value && x.Color == y.Color && x.IsJoker == y.IsJoker;
      }

      public int GetHashCode(Stone obj)
      {
         return obj.Color.GetHashCode() + obj.Value.GetHashCode();
      }
   }
   public sealed class StoneColorComparer : IEqualityComparer<Stone>
   {
      public static readonly StoneColorComparer Current = new StoneColorComparer();
      private StoneColorComparer()
      {
      }
      /// <summary>
      /// A joker equals no stone here, not even another joker, so jokers never join a color group.
      /// </summary>
      public bool Equals(Stone x, Stone y)
      {
         if (x.IsJoker || y.IsJoker)
            return false;
         return x.Color == y.Color;
      }

      public int GetHashCode(Stone obj)
      {
         return obj.Color.GetHashCode();
      }
   }
   public sealed class StoneValueComparer : IEqualityComparer<Stone>
   {
      public static readonly StoneValueComparer Current = new StoneValueComparer();
      private StoneValueComparer()
      {
      }
      /// <summary>
      /// Compares Value alone, ignoring both color and IsJoker.
      /// </summary>
      public bool Equals(Stone x, Stone y)
      {
         return x.Value == y.Value;
      }

      public int GetHashCode(Stone obj)
      {
         return obj.Value.GetHashCode();
      }
   }

   public sealed class StoneSetComparer : IEqualityComparer<Stone>
   {
      public static readonly StoneSetComparer Current = new StoneSetComparer();
      private StoneSetComparer()
      {
      }
      /// <summary>
      /// A stone with no Set equals no stone, itself included, and all such stones hash to 0.
      /// </summary>
      public bool Equals(Stone x, Stone y)
      {
         if (x.Set == null || y.Set == null)
         {
            return false;
         }
         return x.Set.Id == y.Set.Id;
      }

      public int GetHashCode(Stone obj)
      {
         if (obj.Set == null)
            return 0;
         return obj.Set.Id.GetHashCode();
      }
   }

}
