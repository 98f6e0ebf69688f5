/*
 * Orders two SortItem objects for untyped sorting by comparing their Key values with the key's own
 * CompareTo.
 */
using System;
using System.Collections;


namespace App.Sorting
{
    class KeyComparer : IComparer
    {
        public KeyComparer() { }

        static KeyComparer() { }

        public int Compare(object a, object b)
        {
            SortItem x = a as SortItem;
            SortItem y = b as SortItem;
            return x.Key.CompareTo(y.Key);
        }
    }
}
