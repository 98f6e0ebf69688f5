/*
 * Lazy walks along a node's links: previous and next nodes with the same value or the same owner,
 * the raw previous and next fields, and the owner chain upward. Each step reads the link at the
 * time it is taken, so relinking nodes during enumeration changes the walk. With includeSelf, the
 * walk starts at this node instead of its first neighbour.
 */
using System.Collections.Generic;

internal abstract partial class BaseNode
{
    public IEnumerable<BaseNode> EnumeratePreviousItems(bool includeSelf = false)
    {
        for (BaseNode node = ((!includeSelf) ? PreviousSameValue() : this); node != null; node = node.PreviousSameValue())
        {
            yield return node;
        }
    }

    public IEnumerable<BaseNode> EnumeratePreviousOwned(bool includeSelf = false)
    {
        BaseNode node = ((!includeSelf) ? PreviousSameOwner() : this);
        while (node != null)
        {
            yield return node;
            node = node.PreviousSameOwner();
        }
    }

    public IEnumerable<BaseNode> EnumeratePreviousValued(bool includeSelf = false)
    {
        for (BaseNode node = ((!includeSelf) ? previous : this); node != null; node = node.previous)
        {
            yield return node;
        }
    }

    public IEnumerable<BaseNode> EnumerateNextOwned(bool includeSelf = false)
    {
        if (includeSelf)
        {
            yield return this;
        }

        // Yields each owner in turn, up to a node with no owner.
        for (BaseNode node = owner; node != null; node = node.owner)
        {
            yield return node;
        }
    }

    public IEnumerable<BaseNode> EnumerateNextItems(bool includeSelf = false)
    {
        BaseNode node = ((!includeSelf) ? NextSameOwner() : this);
        while (node != null)
        {
            yield return node;
            node = node.NextSameOwner();
        }
    }

    public IEnumerable<BaseNode> EnumerateNextValued(bool includeSelf = false)
    {
        BaseNode node = ((!includeSelf) ? NextSameValue() : this);
        while (node != null)
        {
            yield return node;
            node = node.NextSameValue();
        }
    }

    public IEnumerable<BaseNode> EnumerateAll(bool includeSelf = false)
    {
        // Follows the raw next field, so nodes of any owner or value are included.
        BaseNode node = ((!includeSelf) ? next : this);
        while (node != null)
        {
            yield return node;
            node = node.next;
        }
    }
}
