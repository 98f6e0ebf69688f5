/*
 * Keeps an ordered list of TreeNode children for an owner and mirrors that order in each node's
 * own neighbour links. acxg/jxt read a node's preceding/following neighbour,
 * jxs(TreeNode)/jxr(TreeNode) set them, and jxs(NodeCollection) records the containing collection.
 * Every add, insert, replace, remove and clear goes through InsertNode, RemoveNodeAt or the IList
 * indexer, so the links and the inner list change together and subclass overrides see each change.
 * The inner list itself comes from GetInnerList in the subclass. Only nodes whose ebc() kind is in
 * allowedKinds are accepted.
 */
using System.Linq;

internal abstract class NodeCollection : System.Collections.ICollection, System.Collections.IEnumerable, System.Collections.IList {
	private readonly TreeNode owner;
	private readonly bji[] allowedKinds;

	/// <summary>
	/// kinds is kept as passed, not copied; HasKind reads it on every insert or replace.
	/// </summary>
	protected NodeCollection(TreeNode owner, bji[] kinds) {
		this.owner = owner;
		allowedKinds = kinds;
	}

	protected abstract System.Collections.IList GetInnerList();

	internal TreeNode GetOwner() {
		return owner;
	}

	public System.Collections.Generic.IEnumerable<bji> GetKinds() {
		return allowedKinds;
	}

	public TreeNode this[int index] {
		get {
			return (TreeNode)GetInnerList()[index];
		}
	}

	object System.Collections.IList.this[int index] {
		get {
			return GetInnerList()[index];
		}
		// Replacing by index detaches the old node and hands its sibling links and this collection
		// to the new node.
		set {
			TreeNode node = (TreeNode)value;
			if (!HasKind(node.ebc())) {
				throw new System.NotSupportedException(bsb.rku(56276601));
			}

			TreeNode previous = this[index];
			TreeNode before = null;
			TreeNode after = null;
			if (previous != null) {
				before = previous.acxg();
				after = previous.jxt();
				previous.jxs((NodeCollection)null);
				previous.jxs((TreeNode)null);
				previous.jxr((TreeNode)null);
			}

			// The newcomer takes over the old node's neighbours, and those neighbours are pointed
			// back at it.
			node.jxs(before);
			node.jxr(after);
			if (before != null) {
				before.jxr(node);
			}

			if (after != null) {
				after.jxs(node);
			}

			node.jxs(this);

			GetInnerList()[index] = node;
		}
	}

	internal bool HasKind(bji kind) {
		return GetKinds().Contains(kind);
	}

	bool System.Collections.ICollection.IsSynchronized {
		get {
			return GetInnerList().IsSynchronized;
		}
	}

	bool System.Collections.IList.IsFixedSize {
		get {
			return false;
		}
	}

	bool System.Collections.IList.IsReadOnly {
		get {
			return false;
		}
	}

	object System.Collections.ICollection.SyncRoot {
		get {
			return GetInnerList().SyncRoot;
		}
	}

	public int Count {
		get {
			return GetInnerList().Count;
		}
	}

	public ReferenceResolver GetNavigation() {
		return new ReferenceResolver(new cgh(this, 0), new cgh(this, (cyv)2));
	}

	public void RemoveAt(int index) {
		RemoveNodeAt(index);
	}

	void System.Collections.IList.RemoveAt(int index) {
		RemoveNodeAt(index);
	}

	void System.Collections.IList.Remove(object value) {
		// A value that is not in the list is ignored rather than reported.
		int index = GetInnerList().IndexOf((TreeNode)value);
		if (index > -1) {
			RemoveNodeAt(index);
		}
	}

	void System.Collections.IList.Insert(int index, object value) {
		InsertNode(index, (TreeNode)value);
	}

	int System.Collections.IList.Add(object value) {
		InsertNode(Count, (TreeNode)value);
		// The node was appended at the old Count, so Count - 1 is its index.
		return Count - 1;
	}

	/// <summary>
	/// Splices the neighbours together, then clears the node's collection and both links so it can
	/// be inserted elsewhere. Example: removing B from [A,B,C] leaves A followed by C and C
	/// preceded by A.
	/// </summary>
	protected virtual void RemoveNodeAt(int index) {
		TreeNode node = this[index];
		if (node.acxg() != null) {
			node.acxg().jxr(node.jxt());
		}

		if (node.jxt() != null) {
			node.jxt().jxs(node.acxg());
		}

		node.jxs((NodeCollection)null);
		node.jxs((TreeNode)null);
		node.jxr((TreeNode)null);

		GetInnerList().RemoveAt(index);
	}

	/// <summary>
	/// Checks run before any link changes, so a rejected node leaves the list untouched.
	/// </summary>
	protected virtual void InsertNode(int index, TreeNode node) {
		if (node.acxi() != null) {
			throw new System.ArgumentException(bsb.rku(56276486));
		}

		// With an owner, the node's jxs() must be the same object as the owner's jxs().
		if (GetOwner() != null && !ReferenceEquals(node.jxs(), GetOwner().jxs())) {
			throw new System.ArgumentException(bsb.rku(56276698));
		}

		if (!HasKind(node.ebc())) {
			throw new System.NotSupportedException(bsb.rku(56276714));
		}

		// Inserting at index < Count goes before the node already there. Example: X at 1 in [A,B]
		// gets A before and B after; A now points forward to X and B back to X. Index == Count
		// appends after the last node. An empty list needs no linking.
		if (Count > 0) {
			if (index < Count) {
				TreeNode next = this[index];

				node.jxs(next.acxg());
				node.jxr(next);

				if (next.acxg() != null) {
					next.acxg().jxr(node);
				}

				next.jxs(node);
			}
			else if (index == Count) {
				TreeNode last = GetLast();

				last.jxr(node);
				node.jxs(last);
			}
		}

		node.jxs(this);

		GetInnerList().Insert(index, node);
	}

	/// <summary>
	/// Places the node before the first child when position.vnu() is 0, otherwise after the last.
	/// An empty list has no first or last node, so subclasses handle Count == 0 before calling
	/// this.
	/// </summary>
	internal virtual ReferenceResolver ResolveInsertion(TreeNode node, cgh position) {
		TreeNode first;
		if (position.vnu() == 0) {
			first = GetFirst();
			return first.erl(node, first.jxr().exz());
		}

		TreeNode last = GetLast();
		return last.erl(node, last.jxr().eya());
	}

	internal TreeNode GetFirst() {
		if (Count <= 0) {
			return null;
		}

		return (TreeNode)GetInnerList()[0];
	}

	internal TreeNode GetLast() {
		if (Count <= 0) {
			return null;
		}

		return (TreeNode)GetInnerList()[Count - 1];
	}

	/// <summary>
	/// Depth-first pre-order: each child is yielded, then, when recursive, all that child's
	/// descendants before its next sibling.
	/// </summary>
	internal System.Collections.Generic.IEnumerable<TreeNode> EnumerateNodes(bool recursive) {
		foreach (TreeNode node in this) {
			yield return node;

			if (recursive) {
				foreach (TreeNode descendant in node.jxu(recursive)) {
					yield return descendant;
				}
			}
		}
	}

	/// <summary>
	/// The kind filter applies only to what is yielded. Recursion still descends into children
	/// whose kind does not match.
	/// </summary>
	internal System.Collections.Generic.IEnumerable<TreeNode> EnumerateNodesOfKinds(bool recursive, bji[] kinds) {
		foreach (TreeNode node in this) {
			if (kinds.Contains(node.ebc())) {
				yield return node;
			}

			if (recursive) {
				foreach (TreeNode descendant in node.jxs(recursive, kinds)) {
					yield return descendant;
				}
			}
		}
	}

	int System.Collections.IList.IndexOf(object value) {
		return GetInnerList().IndexOf((TreeNode)value);
	}

	bool System.Collections.IList.Contains(object value) {
		return GetInnerList().Contains((TreeNode)value);
	}

	/// <summary>
	/// Removing from index 0 one at a time keeps the links consistent and runs any subclass
	/// RemoveNodeAt for each node.
	/// </summary>
	public void Clear() {
		while (Count > 0) {
			RemoveNodeAt(0);
		}
	}

	void System.Collections.ICollection.CopyTo(System.Array array, int index) {
		// The target must be a TreeNode[]; any other array type fails the cast.
		GetInnerList().CopyTo((TreeNode[])array, index);
	}

	public void CopyTo(TreeNode[] array, int index) {
		GetInnerList().CopyTo(array, index);
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return GetInnerList().GetEnumerator();
	}

	public System.Collections.Generic.IEnumerator<TreeNode> GetEnumerator() {
		return (System.Collections.Generic.IEnumerator<TreeNode>)GetInnerList().GetEnumerator();
	}
}
