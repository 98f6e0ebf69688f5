/*
 * Holds the children of a tree node in a subclass-supplied IList and keeps each node's own sibling
 * links and list link in the same order. Add, Insert, Remove, RemoveAt and Clear all funnel into
 * InsertNode and RemoveNodeAt. These patch the neighbours' links before changing the backing list.
 * Enumeration and indexing read the backing list directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Base for all collections of nodes. Keeps an intrinsic previous/next linked list
/// that shadows the IList version, which must be kept in sync with it.
/// </summary>
internal abstract class LinkedNodeList : IList, ICollection, IEnumerable {
	private readonly TreeNode owner;
	private readonly NodeKind[] allowedKinds;

	protected LinkedNodeList(TreeNode theOwner, NodeKind[] theAllowedKinds) {
		owner = theOwner;
		allowedKinds = theAllowedKinds;
	}

	protected abstract IList GetBackingList();

	internal TreeNode GetOwner() {
		return owner;
	}

	/// <summary>tell which kinds of nodes are allowed in this list</summary>
	public IEnumerable<NodeKind> GetAllowedKinds() => allowedKinds;

	public TreeNode this[int index] {
		get => (TreeNode) GetBackingList()[index];
	}

	object IList.this[int index] {
		get => GetBackingList()[index];
		// Rejects a node of a disallowed kind with NotSupportedException. It then clears the list
		// link of the node being replaced before storing the new one at that index.
		set {
			TreeNode node = (TreeNode) value;
			if (!AllowsKind(node.__n3e230e4bfef0aff2319b1fdb())) {
				throw new NotSupportedException(StringResources.ulg(-1447594280));
			}
			TreeNode old = this[index];
			if (old != null) {
				old.tux((LinkedNodeList) null);
			}
			GetBackingList()[index] = node;
		}
	}

	internal bool AllowsKind(NodeKind kind) {
		return GetAllowedKinds().Contains(kind);
	}

	bool ICollection.IsSynchronized => GetBackingList().IsSynchronized;

	bool IList.IsFixedSize => false;

	bool IList.IsReadOnly => false;

	object ICollection.SyncRoot => GetBackingList().SyncRoot;

	public int Count => GetBackingList().Count;

	public RangeSpan CreateRange() => new RangeSpan(new RangeBound(this, BoundKind.Start), new RangeBound(this, BoundKind.End));

	public void RemoveAt(int index) {
		RemoveNodeAt(index);
	}

	void IList.RemoveAt(int index) {
		RemoveNodeAt(index);
	}

	void IList.Remove(object value) {
		int index = GetBackingList().IndexOf((TreeNode) value);
		if (index > -1) {
			RemoveNodeAt(index);
		}
	}

	void IList.Insert(int index, object value) {
		InsertNode(index, (TreeNode) value);
	}

	/// <summary>
	/// Appending at Count places the new node at Count - 1, which is the index IList.Add must
	/// return.
	/// </summary>
	int IList.Add(object value) {
		InsertNode(Count, (TreeNode) value);
		return Count - 1;
	}

	/// <summary>unlink the node from its siblings and this list</summary>
	protected virtual void RemoveNodeAt(int index) {
		// The node before it (antq) is pointed via tuw at the node after it (tuy), and that node
		// is pointed back via tux, so the chain skips the removed node. The node's own list and
		// sibling links are then cleared.
		TreeNode node = this[index];
		if (node.antq() != null) {
			node.antq().tuw(node.tuy());
		}
		if (node.tuy() != null) {
			node.tuy().tux(node.antq());
		}
		node.tux((LinkedNodeList) null);
		node.tux((TreeNode) null);
		node.tuw((TreeNode) null);
		GetBackingList().RemoveAt(index);
	}

	/// <summary>link the node to its new siblings and this list</summary>
	protected virtual void InsertNode(int index, TreeNode node) {
		// Preconditions are checked before any link changes. ants() must be null, and tux() must
		// match the owner's when there is an owner; either failure throws ArgumentException. The
		// kind must also be allowed, or NotSupportedException is thrown.
		if (node.ants() != null) {
			throw new ArgumentException(StringResources.ulg(-1447594269));
		}
		if (GetOwner() != null && node.tux() != GetOwner().tux()) {
			throw new ArgumentException(StringResources.ulg(-1447594313));
		}
		if (!AllowsKind(node.__n3e230e4bfef0aff2319b1fdb())) {
			throw new NotSupportedException(StringResources.ulg(-1447594425));
		}
		// An empty list gets no sibling links. An index inside the list splices the node between
		// this[index] and its predecessor, and index Count chains it after the last node.
		if (Count > 0) {
			if (index < Count) {
				TreeNode current = this[index];
				node.tux(current.antq());
				node.tuw(current);
				if (current.antq() != null) {
					current.antq().tuw(node);
				}
				current.tux(node);
			} else if (index == Count) {
				TreeNode last = GetLastNode();
				last.tuw(node);
				node.tux(last);
			}
		}
		node.tux(this);
		GetBackingList().Insert(index, node);
	}

	/// <summary>
	/// Start resolves against the first node and any other bound against the last.
	/// WrapperNodeCollection handles an empty list before calling this.
	/// </summary>
	internal virtual RangeSpan ResolveRange(TreeNode node, RangeBound position) {
		TreeNode first;
		if (position.gbs() == BoundKind.Start) {
			first = GetFirstNode();
			return first.__nfdaaed271c073cd1d37fffab(node, first.tuw().nwo());
		}
		TreeNode last = GetLastNode();
		return last.__nfdaaed271c073cd1d37fffab(node, last.tuw().nwp());
	}

	internal TreeNode GetFirstNode() {
		if (Count <= 0) {
			return null;
		}
		return (TreeNode) GetBackingList()[0];
	}

	internal TreeNode GetLastNode() {
		if (Count <= 0) {
			return null;
		}
		return (TreeNode) GetBackingList()[Count - 1];
	}

	/** Visit the nodes of this list, and their descendants when deep */
	internal IEnumerable<TreeNode> EnumerateChildren(bool deep) {
		foreach (TreeNode child in this) {
			yield return child;
			if (deep) {
				foreach (TreeNode descendant in child.tuz(deep)) {
					yield return descendant;
				}
			}
		}
	}

	/** Visit the nodes of this list of the given kinds, and their descendants when deep */
	internal IEnumerable<TreeNode> EnumerateChildrenOfKinds(bool deep, NodeKind[] kinds) {
		// The kind filter applies only to the child itself. When deep, a non-matching child is
		// still descended into through tux(deep, kinds).
		foreach (TreeNode child in this) {
			if (kinds.Contains(child.__n3e230e4bfef0aff2319b1fdb())) {
				yield return child;
			}
			if (deep) {
				foreach (TreeNode descendant in child.tux(deep, kinds)) {
					yield return descendant;
				}
			}
		}
	}

	int IList.IndexOf(object value) {
		return GetBackingList().IndexOf((TreeNode) value);
	}

	bool IList.Contains(object value) {
		return GetBackingList().Contains((TreeNode) value);
	}

	public void Clear() {
		// Removing index 0 one node at a time lets RemoveNodeAt unlink each node.
		while (Count > 0) {
			RemoveNodeAt(0);
		}
	}

	void ICollection.CopyTo(Array array, int index) {
		GetBackingList().CopyTo((TreeNode[]) array, index);
	}

	public void CopyTo(TreeNode[] array, int index) {
		GetBackingList().CopyTo(array, index);
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetBackingList().GetEnumerator();
	}

	/// <summary>
	/// For TypedNodeList's Collection&lt;T&gt; this cast works, because IEnumerator&lt;T&gt; is
	/// covariant and T derives from TreeNode.
	/// </summary>
	public IEnumerator<TreeNode> GetEnumerator() {
		return (IEnumerator<TreeNode>) GetBackingList().GetEnumerator();
	}
}
