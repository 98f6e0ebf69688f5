/*
 * Keeps one CacheEntry per FontDescriptor2 key, creating it on the first request and returning
 * that same entry on later requests.
 */
using System;
using System.Collections.Generic;

internal sealed class ObjectCache
{
    #region Members

    private readonly Dictionary<FontDescriptor2, CacheEntry> cache;

    public ObjectCache()
    {
        this.cache = new Dictionary<FontDescriptor2, CacheEntry>();
    }

    public CacheEntry GetEntry(FontDescriptor2 source, Boolean optional, Boolean lazy)
    {
        if (!this.cache.TryGetValue(source, out var reader))
        {
            this.cache[source] = reader = new CacheEntry(source, optional, lazy);
        }
        else if (lazy == false)
        {
            reader.hxs();
        }

        return reader;
    }

    #endregion
}
