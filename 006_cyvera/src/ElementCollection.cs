/// <summary>
/// Holds xo items of the single kind (bji)21. Removal first unhooks each item's acmt() and acmu()
/// from their prn() holders. Inserting into an empty collection wraps element-like nodes in a new
/// xo.
/// </summary>
internal sealed class ElementCollection : TypedCollection<xo> {
	internal ElementCollection(TreeNode owner) : base(owner, (bji)21) {
	}

	/// <summary>
	/// Both companions are detached before the base splice, while the item is still reachable
	/// through this[index].
	/// </summary>
	protected override void RemoveNodeAt(int index) {
		xo item = this[index];
		if (item.acmt() != null && item.acmt().prn() != null) {
			item.acmt().prn().Remove(item.acmt());
		}

		if (item.acmu() != null && item.acmu().prn() != null) {
			item.acmu().prn().Remove(item.acmu());
		}

		base.RemoveNodeAt(index);
	}

	internal override ReferenceResolver ResolveInsertion(TreeNode node, cgh position) {
		if (Count > 0) {
			return base.ResolveInsertion(node, position);
		}

		if (node is xo) {
			Add((xo)node);
			return node.jxr();
		}

		if (node is ElementNode || node is SyntaxItem || node is ge || node is aqs) {
			xo item = new xo(node.jxs());
			Add(item);

			// The wrapped node is placed at the new wrapper's jxr().exz() position, and the
			// resolver for that placement is returned.
			return item.erl(node, item.jxr().exz());
		}

		return GetOwner().erl(node, position);
	}
}
