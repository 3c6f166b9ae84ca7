/*
 * Observable stone list with an in-place sort and bulk removal, both done through single-item
 * changes so observers see each one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Rummi.Models
{
    public class StoneCollection : ObservableCollection<Stone>
    {
        /// <summary>
        /// Bubble sort: each out-of-order pair is swapped by removing the left stone and
        /// reinserting it at j. For [5, 3], 5 is removed and inserted at index 1, giving [3, 5].
        /// </summary>
        public void Sort(IComparer<Stone> comparer)
        {
            for (var i = Count - 1; i >= 0; --i)
            {
                for (var j = 1; j <= i; ++j)
                {
                    var o1 = this[j - 1];
                    var o2 = this[j];

                    if (comparer.Compare(o1, o2) > 0)
                    {
                        Remove(o1);
                        Insert(j, o1);
                    }
                }
            }
        }
        internal void RemoveAll(List<Stone> list)
        {
            foreach (Stone st in list) Remove(st);
        }
    }
}
