/*
 * Gives a typed IList view over an inner Collection that NodeListBase reaches through GetItems.
 * Typed Add, Insert and Remove all route through InsertItem and RemoveItem, so subclass overrides
 * such as range-link bookkeeping run on each change. The indexer setter goes through the
 * non-generic IList indexer, while reads and searches go straight to the inner collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// A typed collection of child entities.
/// </summary>
internal abstract class NodeCollection<T> : NodeListBase, IList<T> where T : Entity {
private readonly Collection<T> items;

internal NodeCollection(Entity owner, params ItemKind[] kinds) : base(owner, kinds) {
    items = new Collection<T>();
}
#region System.Collections.IList Members

protected override IList GetItems() {
    return items;
}

#endregion

#region IList<T> Members

public T this[int index] {
    get {
        return items[index];
    }
    set {
        ((IList)this)[index] = value;
    }
}

#endregion
#region ICollection<T> Members

bool ICollection<T>.IsReadOnly {
    get {
        return false;
    }
}

public bool Remove(T item) {
    int index = IndexOf(item);

    if (index > -1) {
        RemoveItem(index);
        return true;
    }
    return false;
}

#endregion

#region IList<T> Members

public void Insert(int index, T item) {
    InsertItem(index, item);
}

public int IndexOf(T item) {
    return items.IndexOf(item);
}

#endregion

#region ICollection<T> Members

public void CopyTo(T[] array, int arrayIndex) {
    items.CopyTo(array, arrayIndex);
}

public bool Contains(T item) {
    return IndexOf(item) > -1;
}

public void Add(T item) { 
    // Appends by inserting at Count; with 3 items the new one goes to index 3.
    InsertItem(Count, item);
}

#endregion


#region IEnumerable<T> Members

public IEnumerator<T> GetEnumerator() {
    return items.GetEnumerator();
}

#endregion

}
