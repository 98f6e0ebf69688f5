/*
 * Holds FieldContext2 items for a ResourceTable owner, linking each item's Collection to this list
 * on Add and clearing it on Remove; reads use count, index or enumeration.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed class ChildCollection3 : IEnumerable<FieldContext2>
{
  internal ResourceTable Owner;

  private Collection<FieldContext2> items;

  internal ChildCollection3(ResourceTable owner)
  {
    Owner = owner;
    items = new Collection<FieldContext2>();
  }

  public int GetCount()
  {
    return items.Count;
  }

  public FieldContext2 this[int index]
  {
    get { return items[index]; }
  }

  public IEnumerator<FieldContext2> GetEnumerator()
  {
    return items.GetEnumerator();
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
  {
    return items.GetEnumerator();
  }

  internal void Add(FieldContext2 item)
  {
    items.Add(item);
    item.Collection = this;
  }

  internal void Remove(FieldContext2 item)
  {
    items.Remove(item);
    // Runs even if the item was absent, because the result of Remove is ignored.
    item.Collection = null;
  }
}
