using System.Collections.Generic;

internal abstract partial class ScopeTreeNode : TreeNode {

	/// <summary>Walk the nodes reached by ymb, starting with this node when it is a leaf</summary>
	internal IEnumerable<ScopeTreeNode> WalkDescendants(bool includeSelf, ScopeTreeNode boundary) {
		ScopeTreeNode node;
		// Text, named and non-parent nodes count as leaves and may start the walk themselves; a
		// parent always starts at ymb(boundary).
		if (includeSelf && (this is TextNode || this is NamedNode || !(this is ParentNode))) {
			node = this;
		} else {
			// Each step passes the same boundary to ymb, which limits how far the walk goes.
			node = ymb(boundary);
		}
		for (; node != null; node = node.ymb(boundary)) {
			yield return node;
		}
	}

	/// <summary>Walk the nodes reached by yma, starting with this node when it is a leaf</summary>
	internal IEnumerable<ScopeTreeNode> WalkExtendedDescendants(bool includeSelf, ScopeTreeNode boundary) {
		ScopeTreeNode node;
		// Same leaf rule as WalkDescendants, but stepping with yma.
		if (includeSelf && (this is TextNode || this is NamedNode || !(this is ParentNode))) {
			node = this;
		} else {
			node = yma(boundary);
		}
		for (; node != null; node = node.yma(boundary)) {
			yield return node;
		}
	}
}
