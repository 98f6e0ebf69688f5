/*
 * Two pieces. GroupCollection holds SyntaxItem children. When it is empty, it wraps a lone
 * ElementNode, ge or aqs in the container shape it needs. It also registers each ContainerItem's
 * acjw() with jxs().afbk() on insert and unregisters it on remove. ResultEnumerator walks every
 * GroupCollection in a csz up front and creates one bpk per ContainerItem of kind (bji)3,
 * attaching each result to its item. It then serves those results as a single-pass enumerator that
 * is also its own enumerable. Disposing it detaches every result again.
 */
using System.Linq;

internal sealed class GroupCollection : TypedCollection<SyntaxItem> {
	private static readonly bji[] defaultKinds;

	/// <summary>
	/// Calling with no kinds selects defaultKinds; any explicit kinds replace them entirely.
	/// </summary>
	internal GroupCollection(TreeNode owner, params bji[] kinds) : base(owner, kinds.Length == 0 ? defaultKinds : kinds) {
	}

	static GroupCollection() {
		defaultKinds = new bji[]
		{
			(bji)3,
			(bji)5,
			(bji)4,
			(bji)19
		};
	}

	internal override ReferenceResolver ResolveInsertion(TreeNode node, cgh position) {
		if (Count > 0) {
			return base.ResolveInsertion(node, position);
		}

		if (node is SyntaxItem) {
			Add((SyntaxItem)node);
			return node.jxr();
		}

		if (node is ElementNode) {
			// When the element sits in a ContainerItem, a fresh container from hxj(false) receives
			// it. Otherwise a new ContainerItem is built around it. Either way the node's
			// collection link is cleared first.
			if (node.acxh() is ContainerItem) {
				ContainerItem container = (node.acxh() as ContainerItem).hxj(false);

				node.jxs((NodeCollection)null);

				container.hxj().Add(node as ElementNode);

				Add(container);
			}
			else {
				node.jxs((NodeCollection)null);

				Add(new ContainerItem(node.jxs(), new ElementNode[]
				{
					node as ElementNode
				}));
			}

			return node.jxr();
		}

		if (node is ge) {
			// A ge whose parent aqs has an adfi() table is re-housed in a new table: the new table
			// has the source's aaat entries copied in and holds one row from mao(false) that
			// contains only this node. Without such a parent, a new cxj with one new aqs row is
			// built.
			if (node.acxh() is aqs && (node.acxh() as aqs).adfi() != null) {
				aqs parentRow = (node.acxh() as aqs);

				cxj copy, source = parentRow.adfi();

				copy = source.aaat(false);

				foreach (bcy entry in source.aaat()) {
					copy.aaat().Add(entry);
				}

				aqs rowCopy = parentRow.mao(false);

				copy.afho().Add(rowCopy);

				node.jxs((NodeCollection)null);

				rowCopy.mao().Add(node as ge);

				Add(copy);
			}
			else {
				node.jxs((NodeCollection)null);

				Add(new cxj(node.jxs(), new aqs[]
				{
					new aqs(node.jxs(), new ge[]
					{
						node as ge
					})
				}));
			}

			return node.jxr();
		}

		if (node is aqs) {
			cxj source, copy;

			// Same pattern one level up: a new table from aaat(false) with copied aaat entries,
			// holding only this row.
			if (node.acxh() is cxj) {
				source = (node.acxh() as cxj);

				copy = source.aaat(false);

				foreach (bcy entry in source.aaat()) {
					copy.aaat().Add(entry);
				}

				node.jxs((NodeCollection)null);

				copy.afho().Add(node as aqs);

				Add(copy);
			}
			else {
				node.jxs((NodeCollection)null);

				Add(new cxj(node.jxs(), new aqs[]
				{
					node as aqs
				}));
			}

			return node.jxr();
		}

		return GetOwner().erl(node, position);
	}

	/// <summary>
	/// The afbk().jwe call here is the counterpart of jwc in InsertNode, run before the container
	/// leaves the list.
	/// </summary>
	protected override void RemoveNodeAt(int index) {
		SyntaxItem item = this[index];

		if (item is ContainerItem) {
			ContainerItem container = (ContainerItem)item;

			if (container.acjw() != null) {
				container.jxs().afbk().jwe(container.acjw());
				container.hxj((qf)null);
			}
		}

		base.RemoveNodeAt(index);
	}

	/// <summary>
	/// Registration happens before the base checks, so it also runs for a node the base then
	/// rejects.
	/// </summary>
	protected override void InsertNode(int index, TreeNode node) {
		if (node is ContainerItem) {
			ContainerItem container = (ContainerItem)node;

			if (container.acjw() != null) {
				container.jxs().afbk().jwc(container.acjw());
			}
		}

		base.InsertNode(index, node);
	}
}

internal sealed class ResultEnumerator : System.Collections.IEnumerator, System.Collections.IEnumerable, System.IDisposable,
	System.Collections.Generic.IEnumerable<bpk>, System.Collections.Generic.IEnumerator<bpk> {
	private readonly System.Collections.Generic.List<bpk> results;
	private bpk current;
	private int position;
	private bool released;
	private readonly bool option;

	public ResultEnumerator(csz source, bool option) {
		results = new System.Collections.Generic.List<bpk>();
		released = false;
		this.option = option;

		Reset();

		// This one pair of dictionaries is shared by every section's aeow group; each aeoz part
		// instead gets a fresh pair.
		System.Collections.Generic.Dictionary<aop, int?[]>[] sharedState = new System.Collections.Generic.Dictionary<aop, int?[]>[]
		{
			new System.Collections.Generic.Dictionary<aop, int?[]>(),
			new System.Collections.Generic.Dictionary<aop, int?[]>()
		};

		foreach (cbb section in source.afay()) {
			Collect(section.aeow(), sharedState);

			foreach (cuk part in section.aeoz()) {
				Collect(part.afdw(), new System.Collections.Generic.Dictionary<aop, int?[]>[]
				{
					new System.Collections.Generic.Dictionary<aop, int?[]>(),
					new System.Collections.Generic.Dictionary<aop, int?[]>()
				});
			}
		}
	}

	/// <summary>
	/// position starts at -1. Example: with 2 results, calls return true at 0 and 1, then false at
	/// 2 with Current set to null.
	/// </summary>
	public bool MoveNext() {
		if (++position >= results.Count) {
			current = null;
			return false;
		}

		current = results[position];

		return true;
	}

	public void Reset() {
		position = -1;
		current = null;
	}

	public bpk Current {
		get {
			return current;
		}
	}

	object System.Collections.IEnumerator.Current {
		get {
			return current;
		}
	}

	/// <summary>
	/// Only an explicit Dispose clears each result's qpu() and detaches it via aeae().hxj(null);
	/// the finalizer path just marks the enumerator released.
	/// </summary>
	private void Release(bool disposing) {
		if (released) {
			return;
		}

		if (disposing) {
			foreach (bpk result in results) {
				(result.qpu()).Clear();
				result.aeae().hxj((bpk)null);
			}
		}

		released = true;
	}

	void System.IDisposable.Dispose() {
		Release(true);
		System.GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Returns this instance, so every enumeration shares one cursor; Reset rewinds it.
	/// </summary>
	System.Collections.Generic.IEnumerator<bpk> System.Collections.Generic.IEnumerable<bpk>.GetEnumerator() {
		return this;
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return this;
	}

	private void Collect(GroupCollection group, System.Collections.Generic.Dictionary<aop, int?[]>[] state) {
		// Walks the whole group recursively, keeping kind (bji)3 nodes that are ContainerItem.
		foreach (ContainerItem item in from z in @group.EnumerateNodesOfKinds(true, new bji[] { (bji)3 })
						   where z is ContainerItem
						   select z) {
			// A result already attached to the item from an earlier walk has its qpu() cleared
			// before the new one replaces it.
			if (item.acju() != null) {
				(item.acju()).qpu().Clear();
			}

			bpk result = new bpk(item, state, option);

			item.hxj(result);

			results.Add(result);
		}
	}

	~ResultEnumerator() {
		Release(false);
	}
}
