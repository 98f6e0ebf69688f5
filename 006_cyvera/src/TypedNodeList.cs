/*
 * Supplies a Collection<T> as the backing list of LinkedNodeList and adds typed members over it.
 * Reads go straight to the collection, while adds, inserts and removals go through InsertNode and
 * RemoveNodeAt so that sibling links stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>Linked node list holding nodes of one type</summary>
internal abstract class TypedNodeList<T> : LinkedNodeList, IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable where T : TreeNode {
	private readonly Collection<T> items;

	internal TypedNodeList(TreeNode owner, params NodeKind[] allowedKinds) : base(owner, allowedKinds) {
		items = new Collection<T>();
	}

	protected override IList GetBackingList() {
		return items;
	}

	public new T this[int index] {
		get => items[index];
		// Routed through the IList indexer so that the kind check and the unlinking of the
		// replaced node apply.
		set => ((IList) this)[index] = value;
	}

	bool ICollection<T>.IsReadOnly => false;

	/// <summary>
	/// Returns false and changes nothing when the item is not in the list.
	/// </summary>
	public bool Remove(T item) {
		int index = IndexOf(item);
		if (index > -1) {
			RemoveNodeAt(index);
			return true;
		}
		return false;
	}

	public void Insert(int index, T item) {
		InsertNode(index, item);
	}

	public int IndexOf(T item) {
		return items.IndexOf(item);
	}

	public void CopyTo(T[] array, int arrayIndex) {
		items.CopyTo(array, arrayIndex);
	}

	public bool Contains(T item) {
		return IndexOf(item) > -1;
	}

	public void Add(T item) {
		InsertNode(Count, item);
	}

	public new IEnumerator<T> GetEnumerator() {
		return items.GetEnumerator();
	}
}
