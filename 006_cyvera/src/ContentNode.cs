using System.Collections.Generic;

internal abstract partial class ContentNode : TreeNode, IContentHost {

	/// <summary>Walk the nodes reached by adiz, starting with this node unless it is a block or inline node</summary>
	internal IEnumerable<ContentNode> WalkContentDescendants(bool includeSelf, ContentNode boundary) {
		ContentNode node;
		// Block and inline nodes are never returned as the start of the walk; it begins at
		// adiz(boundary).
		if (includeSelf && !(this is BlockNode) && !(this is InlineNode)) {
			node = this;
		} else {
			node = adiz(boundary);
		}
		for (; node != null; node = node.adiz(boundary)) {
			yield return node;
		}
	}

	/// <summary>Walk the nodes reached by adiy, starting with this node unless it is a block or inline node</summary>
	internal IEnumerable<ContentNode> WalkContentSiblings(bool includeSelf, ContentNode boundary) {
		ContentNode node;
		// Same start rule as WalkContentDescendants, but stepping with adiy.
		if (includeSelf && !(this is BlockNode) && !(this is InlineNode)) {
			node = this;
		} else {
			node = adiy(boundary);
		}
		for (; node != null; node = node.adiy(boundary)) {
			yield return node;
		}
	}
}
