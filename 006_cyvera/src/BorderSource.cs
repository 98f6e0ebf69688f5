/*
 * Holds the layout keys set directly on a paragraph format, at most one key per Size() value.
 * Enumerating and ToArray merge in keys from the formats that Parent's Z() walker visits. Where
 * sizes clash, the key already collected wins, so local keys take priority. The merged result is
 * sorted by Size(). HasItems, GetSortedItems and Clone look only at the local keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class BorderSource : IEnumerable<LayoutKey>
{
    /// <summary>
    /// Stays null until it is assigned. While it is null, only local keys are returned.
    /// </summary>
    internal ParagraphFormat Parent = null!;
    private System.Collections.Generic.List<LayoutKey> items;

    internal BorderSource() : base()
    {
        this.items = new System.Collections.Generic.List<LayoutKey>();
    }

    /// <summary>
    /// Callback for the parent walk. args[0] is the list being merged. From each ParagraphFormat
    /// node it adds only the keys whose Size() is not already in the list. It always sets stop to
    /// false, so the walk visits every node.
    /// </summary>
    private bool CollectInherited(CacheKey node, out bool stop, Object[] args)
    {
        if (node is ParagraphFormat)
        {
            var collected = (System.Collections.Generic.List<LayoutKey>)args[0];
            foreach (var key in (node as ParagraphFormat)!.GetItems().items)
            {
                if (collected.FindIndex(delegate (LayoutKey other) { return other.Size() == key.Size(); }) == -1)
                {
                    collected.Add(key);
                }
            }
        }
        stop = false;
        return false;
    }

    private System.Collections.Generic.IEnumerable<LayoutKey> GetMergedItems()
    {
        System.Collections.Generic.List<LayoutKey> merged = new System.Collections.Generic.List<LayoutKey>();
        merged.AddRange(this.items);
        // The walk is skipped when Parent is null or its Z() is null, and the result then holds
        // only the local keys.
        if (Parent is not null && ((CacheKey)Parent).Z() is not null)
        {
            ((CacheKey)Parent).Z()!.x8FgZ<bool>(Parent, this.CollectInherited, new object[] { merged });
        }
        return merged.OrderBy(delegate (LayoutKey item) { return item.Size(); });
    }

    /// <summary>
    /// Any key with the same Size() is removed before the new key is appended. List order does not
    /// matter here because every reader sorts by Size().
    /// </summary>
    public void AddOrReplace(LayoutKey key)
    {
        int index = this.items.FindIndex(delegate (LayoutKey other) { return other.Size() == key.Size(); });
        if (index != -1)
        {
            this.items.RemoveAt(index);
        }
        this.items.Add(key);
    }

    public void Clear()
    {
        this.items.Clear();
    }

    public LayoutKey[] ToArray()
    {
        return this.GetMergedItems().ToArray();
    }

    public IEnumerator<LayoutKey> GetEnumerator()
    {
        return this.GetMergedItems().GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    internal bool HasItems()
    {
        return this.items.Count > 0;
    }

    internal IEnumerable<LayoutKey> GetSortedItems()
    {
        return this.items.OrderBy(delegate (LayoutKey item) { return item.Size(); });
    }

    /// <summary>
    /// The copy gets a new LayoutKey built from each local key's Size, Owner and Kind. Inherited
    /// keys are not copied, and Parent is left null on the copy.
    /// </summary>
    internal BorderSource Clone()
    {
        BorderSource copy = new BorderSource();
        foreach (LayoutKey key in this.GetSortedItems())
        {
            copy.AddOrReplace(new LayoutKey(key.Size(), key.Owner(), key.Kind()));
        }
        return copy;
    }
}
