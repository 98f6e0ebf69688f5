/*
 * Provides two lazy walks over block nodes from the current one: one steps with FindPreviousLeaf
 * and the other with FindNextLeaf, each until the step returns null.
 */
using System.Collections.Generic;

internal abstract partial class BlockNode : ChildElement {
    internal IEnumerable<BlockNode> EnumerateNodes(bool includeSelf, bool descend) {
        BlockNode node;
        // The node itself is yielded only when includeSelf is set and the node is a
        // BlockCollection, a TableElement or not a ContainerNode2. Other containers start from
        // their first neighbour instead.
        if (includeSelf && (this is BlockCollection || this is TableElement || !(this is ContainerNode2))) {
            node = this;
        }
        else {
            node = FindPreviousLeaf(descend);
        }
        // descend is passed to every step, so it governs the whole walk.
        for (; node != null; node = node.FindPreviousLeaf(descend)) {
            yield return node;
        }
    }
    internal IEnumerable<BlockNode> EnumerateNodesReversed(bool includeSelf, bool descend) {
        BlockNode node;
        // Uses the same start rule as EnumerateNodes, but steps with FindNextLeaf.
        if (includeSelf && (this is BlockCollection || this is TableElement || !(this is ContainerNode2))) {
            node = this;
        }
        else {
            node = FindNextLeaf(descend);
        }
        for (; node != null; node = node.FindNextLeaf(descend)) {
            yield return node;
        }
    }
}
