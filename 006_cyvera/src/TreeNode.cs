using System.Collections.Generic;

internal abstract partial class TreeNode : IContentHost {

	/** Walk the chain of nodes reached by antr(), optionally starting with this node */
	internal IEnumerable<TreeNode> EnumerateNextChain(bool includeSelf) {
		if (includeSelf) {
			yield return this;
		}
		// The walk ends at the first null returned by antr(), so a chain that loops back on itself
		// never ends.
		for (TreeNode node = antr(); node != null; node = node.antr()) {
			yield return node;
		}
	}

	/** Visit the nodes of every child list of this node */
	internal IEnumerable<TreeNode> EnumerateDescendants(bool deep) {
		// Nodes that are not a ParentNode have no child lists and yield nothing.
		ParentNode parent = this as ParentNode;
		if (parent == null) {
			yield break;
		}
		foreach (LinkedNodeList list in parent.__n63f8481ea00e5d473dd5a24f()) {
			foreach (TreeNode node in list.EnumerateChildren(deep)) {
				yield return node;
			}
		}
	}

	/** Visit the nodes of every child list of this node that are of the given kinds */
	internal IEnumerable<TreeNode> EnumerateDescendantsOfKinds(bool deep, NodeKind[] kinds) {
		ParentNode parent = this as ParentNode;
		if (parent == null) {
			yield break;
		}
		foreach (LinkedNodeList list in parent.__n63f8481ea00e5d473dd5a24f()) {
			foreach (TreeNode node in list.EnumerateChildrenOfKinds(deep, kinds)) {
				yield return node;
			}
		}
	}

	/** Get following siblings of this node */
	internal IEnumerable<TreeNode> EnumerateSiblings(bool includeSelf) {
		// Follows tut links only, so a node outside any list yields at most itself.
		for (TreeNode node = includeSelf ? this : tut; node != null; node = node.tut) {
			yield return node;
		}
	}

	/** Get preceding siblings of this node */
	internal IEnumerable<TreeNode> EnumeratePreviousSiblings(bool includeSelf) {
		// Mirror of EnumerateSiblings along the tuu links, nearest preceding sibling first.
		for (TreeNode node = includeSelf ? this : tuu; node != null; node = node.tuu) {
			yield return node;
		}
	}
}
