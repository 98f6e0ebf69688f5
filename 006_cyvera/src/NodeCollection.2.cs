internal sealed class WrapperNodeCollection : TypedNodeList<WrapperNode> {

	internal WrapperNodeCollection(TreeNode owner) : base(owner, new NodeKind[] { NodeKind.Wrapper }) {
	}

	/// <summary>Ensure the 1st element is a wrapper node. Other content is placed inside a new wrapper</summary>
	internal override RangeSpan ResolveRange(TreeNode node, RangeBound position) {
		// Only an empty collection needs the wrapper rule; once a first element exists, the base
		// placement applies.
		if (Count > 0) {
			return base.ResolveRange(node, position);
		}

		if (node is WrapperNode) {
			// Clears the node's list link so InsertNode does not reject it as already belonging to
			// a list.
			node.tux((LinkedNodeList) null);
			Add((WrapperNode) node);
			return node.tuw();
		}

		// need to add a container
		if (node is ContentNode || node is ScopeTreeNode || node is ajz) {
			// The new wrapper takes the node's tux() value, which InsertNode checks against the
			// owner's before adding.
			WrapperNode wrapper = new WrapperNode(node.tux());
			Add(wrapper);
			// and add the node to it
			return wrapper.__nfdaaed271c073cd1d37fffab(node, wrapper.tuw().nwo());
		}
		// Any other kind of node is handed to the owner to place instead of entering this list.
		return GetOwner().__nfdaaed271c073cd1d37fffab(node, position);
	}
}
