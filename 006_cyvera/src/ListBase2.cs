internal abstract partial class ListBase2 : ObjectBase, global::System.Collections.IList, global::System.Collections.ICollection, global::System.Collections.IEnumerable
{
    private protected ListBase2()
    {
       // This private lock object is exposed only as SyncRoot. IsSynchronized is false, so callers
       // take the lock themselves.
       this.u = new object();
    }
    bool global::System.Collections.ICollection.IsSynchronized => false;
    object global::System.Collections.ICollection.SyncRoot => this.u;
    bool global::System.Collections.IList.IsReadOnly => this.IsReadOnlyCore();
    /// <summary>
    /// Fixed size and read-only both follow the source's read-only state.
    /// </summary>
    bool global::System.Collections.IList.IsFixedSize => this.IsReadOnlyCore();
    object global::System.Collections.IList.this[int index]
    {
       get
       {
          return null;
       }
       set
       {
       }
    }
    public int Count => this.CountItems();
    global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
    {
       return null;
    }
    void global::System.Collections.ICollection.CopyTo(global::System.Array array, int index)
    {
       foreach (object item in (global::System.Collections.IEnumerable)this)
       {
          array.SetValue(item, index++);
       }
    }
    void global::System.Collections.IList.Insert(int index, object value)
    {
    }
    /// <summary>
    /// Appends by inserting at the current count and returns that count as the new item's index,
    /// e.g. 3 for a list that held three items.
    /// </summary>
    int global::System.Collections.IList.Add(object value)
    {
       int count = this.Count;
       ((global::System.Collections.IList)this).Insert(count, value);
       return count;
    }
    bool global::System.Collections.IList.Contains(object value)
    {
       return ((global::System.Collections.IList)this).IndexOf(value) != -1;
    }
    int global::System.Collections.IList.IndexOf(object value)
    {
       // Linear scan with object.Equals, so null matches a null item. Returns the first matching
       // position, or -1 if there is none.
       int num = 0;
       foreach (object item in (global::System.Collections.IEnumerable)this)
       {
          if (object.Equals(item, value))
          {
             return num;
          }
          num++;
       }
       return -1;
    }
    void global::System.Collections.IList.Remove(object value)
    {
       int num;
       // Only the first match is removed, and a value that isn't present is ignored.
       if ((num = ((global::System.Collections.IList)this).IndexOf(value)) > -1)
       {
          this.RemoveAt(num);
       }
    }
    private protected virtual bool IsReadOnlyCore()
    {
       return ((ObjectBase)this).GetSource().IsReadOnly;
    }
    private protected virtual void ClearItems()
    {
       // Removes from the front until Count reaches zero, so every removal goes through
       // RemoveItemCore.
       while (this.Count > 0)
       {
          this.RemoveItemCore(0);
       }
    }
    public void Clear()
    {
       this.ClearItems();
       // The enm counter is bumped once per Clear or RemoveAt, so code that captured it can detect
       // the change.
       enm++;
    }
    public void RemoveAt(int index)
    {
       this.RemoveItemCore(index);
       enm++;
    }
}
