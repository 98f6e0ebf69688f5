using System;

namespace App.Sorting
{
    /// <summary>
    /// An item that KeyComparer orders by its Key. Written from that caller.
    /// </summary>
    class SortItem
    {
        public IComparable Key;
    }
}
