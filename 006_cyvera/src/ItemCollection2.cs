/*
 * Wraps a fixed snapshot of pseudo-elements, with bounds-checked access by index and lookup by
 * Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ItemCollection2 : on
{
    private readonly ICssPseudoElement[] items;
    /// <summary>
    /// ToArray copies the sequence once, so later changes to the source are not seen here. A null
    /// source throws ArgumentNullException.
    /// </summary>
    public ItemCollection2(IEnumerable<ICssPseudoElement> elements) { items = elements.ToArray(); }

    [System.Runtime.CompilerServices.IndexerName("Z")]
    public ICssPseudoElement this[int index] { get {
        // Any out-of-range index, including a negative one, returns null instead of throwing.
        if (index < 0 || index >= items.Length) { return null; }
        return items[index];
    }}

    /// <summary>
    /// Returns the first item whose Type matches name by ordinal comparison, or null if none does.
    /// </summary>
    public ICssPseudoElement FindByName(string name) { return items.FirstOrDefault(delegate (ICssPseudoElement item) { return item.Type == name; }); }

    public int GetCount() { return items.Length; }
}
