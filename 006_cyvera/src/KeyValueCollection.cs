/*
 * Stores key/value pairs as an ordered list and adds dictionary-style access on top. Reads go
 * through AqFgt with a linear scan that compares keys by Equals. Additions go through FaFgC and
 * removals through FaFgU. Every successful change made by Add, Remove or the indexer setter
 * increments enm. Positional get and set are unsupported, and insertion works only at the end.
 */
#pragma warning disable CS1591
#pragma warning disable CS0108, CS0114
using System;
using System.Collections.Generic;
using System.Linq;

internal abstract partial class KeyValueCollection<T0, T1> : ListBase<KeyValuePair<T0, T1>>, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable, IList<KeyValuePair<T0, T1>>, ICollection<KeyValuePair<T0, T1>>, IEnumerable<KeyValuePair<T0, T1>>
{
    private protected KeyValueCollection(Func<ObjectOwner> hostProvider, Func<ObjectOwner> altHostProvider)
    {
        // Both providers are stored and then called on every HostProvider or AltHostProvider
        // request, so the hosts are resolved at each call.
        bkh = hostProvider;
        bki = altHostProvider;
    }

    internal override ObjectOwner HostProvider()
    {
        return bkh();
    }

    internal override ObjectOwner AltHostProvider()
    {
        return bki();
    }

    private protected override int CountItems()
    {
        // The count is recomputed by enumerating AqFgt every time.
        return AqFgt().Count();
    }

    public T1 this[T0 key]
    {
        get
        {
            // A missing key returns default instead of throwing.
            if (!TryGetValue(key, out var result))
            {
                return default(T1);
            }
            return result;
        }
        set
        {
            if (value == null)
            {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508450464));
            }
            if (key == null)
            {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508450475));
            }
            // The setter replaces values: any existing pair for the key is removed before the new
            // pair is added, so no duplicate key arises.
            FaFgU(key);
            FaFgC(key, value);
            enm++;
        }
    }

    private protected override KeyValuePair<T0, T1> GetItemAt(int index)
    {
        throw ExceptionFactory.NotSupported();
    }

    private protected override void SetItemAt(int index, KeyValuePair<T0, T1> item)
    {
        throw ExceptionFactory.NotSupported();
    }

    private protected override void InsertItem(int index, KeyValuePair<T0, T1> item)
    {
        // Only appending is allowed. Inserting at Count becomes Add, with its null and duplicate
        // checks.
        if (index != Count)
        {
            throw ExceptionFactory.NotSupported();
        }
        Add(item.Key, item.Value);
    }

    private protected override void AddItem(KeyValuePair<T0, T1> item)
    {
        Add(item.Key, item.Value);
    }

    private protected override void RemoveItemAt(int index)
    {
        // base.GetItemAt is used because this class's own override always throws.
        KeyValuePair<T0, T1> keyValuePair = base.GetItemAt(index);
        FaFgU(keyValuePair.Key);
    }

    public bool ContainsKey(T0 key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450486));
        }
        // This is a linear scan, so its cost grows with the number of pairs.
        return AqFgt().Any((KeyValuePair<T0, T1> pair) => pair.Key.Equals(key));
    }

    public bool TryGetValue(T0 key, out T1 value)
    {
        if (key == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450433));
        }
        KeyValuePair<T0, T1> keyValuePair = AqFgt().FirstOrDefault((KeyValuePair<T0, T1> pair) => pair.Key.Equals(key));
        // A found pair is told apart from FirstOrDefault's fallback by checking that some pair
        // has the key.
        if (AqFgt().Any((KeyValuePair<T0, T1> pair) => pair.Key.Equals(key)))
        {
            value = keyValuePair.Value;
            return true;
        }
        value = default(T1);
        return false;
    }

    public void Add(T0 key, T1 value)
    {
        if (key == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450444));
        }
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450455));
        }
        // Duplicates are rejected, so each key appears at most once.
        if (ContainsKey(key))
        {
            throw ExceptionFactory.InvalidArgumentDuplicate();
        }
        FaFgC(key, value);
        enm++;
    }

    public bool Remove(T0 key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508449122));
        }
        // enm changes only when FaFgU reports that a pair was removed.
        if (FaFgU(key))
        {
            enm++;
            return true;
        }
        return false;
    }
}
