/*
 * Wraps a delegate as an IComparer<T>; Compare forwards both arguments to it unchanged.
 */
using System;
using System.Collections.Generic;

namespace ReflectionIT.Windows8.Helpers
{
    
    public class Comparison<T> : IComparer<T>
    {
        Func<T, T, int> _comparison;

        public Comparison(Func<T, T, int> comparison)
        {
            _comparison = comparison;
        }
        public int Compare(T x, T y)
        {
            return _comparison(x, y);
        }
    }

}
