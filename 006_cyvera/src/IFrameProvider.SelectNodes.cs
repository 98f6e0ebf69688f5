/*
 * Turns leaf-candidate nodes from GetRoot().EnumeratePreviousItems(true) into ShapeContext values,
 * optionally filtered by element kind.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed partial class IFrameProvider
{
    public IEnumerable<ShapeContext> SelectNodes(ElementKind2[] kinds)
    {
        foreach(BaseNode node in GetRoot().EnumeratePreviousItems(true).Where(NodePredicates.Instance.IsLeafCandidate))
        {
            // An empty kinds array keeps every node. Otherwise a node is kept only when
            // node.GetLength().E8FgZ() is among the kinds.
            if(kinds.Length != 0 && !kinds.Contains(node.GetLength().E8FgZ()))
                continue;

            yield return new ShapeContext(
                index,
                node.GetLength(),
                new NodeRange(ResolveStart(node), ResolveEnd(node)),
                node.GetExtentWhere(NodePredicates.Instance.IsGroupNode)
            );
        }
    }
}
