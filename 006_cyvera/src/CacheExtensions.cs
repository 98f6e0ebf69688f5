/*
 * Memoizes three kinds of derived values in dictionaries supplied by the caller, building each
 * value on the first lookup of its key and reusing it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivovanSoft.Document;

internal static class CacheExtensions
{
    public static TEntry GetOrCreate<TEntry>(this CacheKey key, Dictionary<CacheKey, TEntry> cache) where TEntry : CacheEntry2
    {
        if (cache.TryGetValue(key, out var value))
        {
            return value;
        }
        // On a miss the entry comes from key.Q8FgZ() and is cast to TEntry; the cast throws if the
        // built object is of another type.
        TEntry entry = (TEntry)key.Q8FgZ();
        cache.Add(key, entry);
        return entry;
    }

    public static LayoutKey[] GetOrBuildSegments(this BorderSource source, Dictionary<BorderSource, LayoutKey[]> cache)
    {
        if (cache.TryGetValue(source, out var value))
        {
            // Arrays are returned as shallow clones, so a caller that edits the result leaves the
            // cached array unchanged.
            return (LayoutKey[])value.Clone();
        }
        value = source.lcz();
        cache.Add(source, value);
        return (LayoutKey[])value.Clone();
    }

    public static Dimension[] GetOrBuildBorders(this BorderCollection borders, Dictionary<BorderCollection, Dimension[]> cache)
    {
        if (cache.TryGetValue(borders, out var value))
        {
            return (Dimension[])value.Clone();
        }
        value = new Dimension[Enumerable.Count(borders.Sides())];
        int num = 0;
        foreach (SingleBorderType item in borders.Sides())
        {
            value[num++] = borders[item];
        }
        cache.Add(borders, value);
        return (Dimension[])value.Clone();
    }
}
