/*
 * Lazily walks containers: EnumerateTree yields each node before the entries of its node.C,
 * depth-first, using an explicit stack. EnumerateChain and EnumerateChainInclusive follow the b
 * link until it is null; the first skips the start node and the second yields it first.
 */
using System.Collections.Generic;

internal static class ContainerTraversal
{
    internal static IEnumerable<Container> EnumerateTree(Container root)
    {
        Stack<Container> stack = new Stack<Container>();
        stack.Push(root);
        while (stack.Count > 0)
        {
            Container node = stack.Pop();
            yield return node;
            int index = node.C.u;
            // Entries are pushed from index u-1 down to 0, so index 0 is popped next and entries
            // come out in stored order.
            while (index > 0)
            {
                stack.Push(node.C[--index]);
            }
        }
    }

    internal static IEnumerable<Container> EnumerateChain(Container start)
    {
        Container node = start;
        while ((node = node.b) != null)
        {
            yield return node;
        }
    }

    internal static IEnumerable<Container> EnumerateChainInclusive(Container start)
    {
        Container node = start;
        yield return node;
        while ((node = node.b) != null)
        {
            yield return node;
        }
    }
}
