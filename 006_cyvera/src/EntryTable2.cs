using System;

/// <summary>
/// An array of entries that only grows on request. Empty slots are null.
/// </summary>
internal sealed class EntryTable2
{
    private TableEntry[] entries;

    public EntryTable2()
    {
        Reset();
    }

    [System.Runtime.CompilerServices.IndexerName("Marker")]
    public TableEntry this[int index]
    {
        get
        {
            // An index past the end returns null instead of throwing. A negative index still
            // throws.
            if (index < Count())
                return entries[index];
             else
                return null;
        }
        set
        {
            // The setter does not grow the array, so call EnsureCapacity first.
            entries[index] = value;
        }
    }

    public int Count()
    {
        return entries.Length;
    }

    /// <summary>
    /// Resizes the inner marker array to have space for the new specified number of markers.
    /// </summary>
    public void EnsureCapacity(int capacity)
    {
        if (capacity > Count())
        {
            // The array at least doubles: length 4 asked for 5 becomes 8, and asked for 20 becomes
            // 20. From empty, 0 << 1 is 0, so the first growth is exactly the requested capacity.
            TableEntry[] resized = new TableEntry[Math.Max(entries.Length << 1, capacity)];
            Array.Copy(entries, 0, resized, 0, Count());
            entries = resized;
        }
    }

    /// <summary>Removes expired entries and sets them to null.</summary>
    public void RemoveExpired()
    {
        for (int i = 0; i < Count(); i++)
        {
            if (entries[i] != null && entries[i].IsExpired)
            {
                entries[i] = null;
            }
        }
    }

    public void Reset()
    {
        entries = new TableEntry[0];
    }

    public int LastOccupiedIndex()
    {
        // Slot 0 is never checked, so 0 is returned both for an empty table and when only slot 0
        // is occupied.
        for (int i = Count() - 1; i > 0; i--)
        {
            if (entries[i] != null)
                return i;
        }
        return 0;
    }

    /// <summary>Holds data and state for a single object.</summary>
    public sealed class TableEntry
    {
        public long Timestamp;
        public int Index;
        public object Payload;
        public bool IsPinned;
        public bool IsExpired;
    }
}
