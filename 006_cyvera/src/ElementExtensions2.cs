/*
 * Collects into a stack the chain reached from a node by repeatedly following
 * ISiblingNavigation.u, for as long as each step yields an xt.
 */
using System.Collections.Generic;

internal static class ElementExtensions2
{
    public static Stack<xt> AncestorStack(this BU node)
    {
        IElement element = ((Container)node).U;
        Stack<xt> stack = new Stack<xt>();
        // The chain is walked only when U is non-null and IntConverter.Z accepts its u together
        // with Defaults2.hh. Otherwise the stack comes back empty.
        if (element != null && IntConverter.Z(element.u, Defaults2.hh))
        {
            // The node itself is never pushed. The walk stops at the first null or non-xt, and
            // popping returns the last pushed item first.
            for (xt current = ((ISiblingNavigation)node).u as xt; current != null; current = ((ISiblingNavigation)current).u as xt)
            {
                stack.Push(current);
            }
        }
        return stack;
    }
}
