/// <summary>
/// Backs NodeCollection with a Collection&lt;TItem&gt; and adds a typed IList&lt;TItem&gt; surface.
/// Every typed mutator forwards to the base InsertNode, RemoveNodeAt or IList indexer, so sibling
/// linking, kind checks and subclass overrides apply the same way whether callers use typed or
/// untyped members.
/// </summary>
internal abstract class TypedCollection<TItem> : NodeCollection, System.Collections.IEnumerable, System.Collections.Generic.IList<TItem>,
	System.Collections.Generic.ICollection<TItem> where TItem : TreeNode {
	private readonly System.Collections.ObjectModel.Collection<TItem> items;

	internal TypedCollection(TreeNode owner, params bji[] kinds) : base(owner, kinds) {
		items = new System.Collections.ObjectModel.Collection<TItem>();
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override System.Collections.IList GetInnerList() {
		return items;
	}

	public new TItem this[int index] {
		get {
			return items[index];
		}
		// Routes through the base IList indexer so the kind check and relinking also run for typed
		// assignment.
		set {
			((System.Collections.IList)this)[index] = value;
		}
	}

	bool System.Collections.Generic.ICollection<TItem>.IsReadOnly {
		get {
			return false;
		}
	}

	public bool Remove(TItem item) {
		// Lookup uses Collection<TItem>.IndexOf, so a node matches by the item type's equality.
		int index = IndexOf(item);
		if (index > -1) {
			RemoveNodeAt(index);

			return true;
		}

		return false;
	}

	public void Insert(int index, TItem item) {
		InsertNode(index, item);
	}

	public int IndexOf(TItem item) {
		return items.IndexOf(item);
	}

	public void CopyTo(TItem[] array, int index) {
		items.CopyTo(array, index);
	}

	public bool Contains(TItem item) {
		return IndexOf(item) > -1;
	}

	public void Add(TItem item) {
		InsertNode(Count, item);
	}

	public new System.Collections.Generic.IEnumerator<TItem> GetEnumerator() {
		return items.GetEnumerator();
	}
}
