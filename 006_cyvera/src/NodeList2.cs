/*
 * Keeps a list of block elements and the document-level records that depend on its members.
 * Detaching a bookmark start or reference clears its side of the Relation in the document's
 * GetStyles() collection. Detaching an ObjectNode or PageNumberReference clears its side of its
 * BookmarkRange in GetPages(). A record is removed once both sides are empty. Attaching a bookmark
 * start or reference finds or creates its Relation and fills that side. Any item's kzo() value is
 * registered with the owner's resources on attach and unregistered on detach.
 */
using System.Collections.Generic;

internal sealed class NodeList2 : ElementListBase<BlockElement>
{
    /// <summary>
    /// Used as the allowed item kinds when the constructor is given no kinds.
    /// </summary>
    internal static readonly ElementKind2[] DefaultItemKinds;

    static NodeList2()
    {
        NodeList2.DefaultItemKinds = new ElementKind2[]
        {
            (ElementKind2)12,
            (ElementKind2)8,
            (ElementKind2)9,
            (ElementKind2)10,
            (ElementKind2)11,
            (ElementKind2)14,
            (ElementKind2)15,
            (ElementKind2)16,
            (ElementKind2)13,
            (ElementKind2)18,
            (ElementKind2)20,
            (ElementKind2)22,
            (ElementKind2)23,
            (ElementKind2)17
        };
    }

    internal NodeList2(ChildElement owner, params ElementKind2[] kinds) : base(owner, (kinds.Length == 0) ? NodeList2.DefaultItemKinds : kinds)
    {
    }

    protected override void DetachItem(int index)
    {
        // Dependent records are cleared before base.DetachItem runs, while the item is still
        // reachable at this index.
        BlockElement item = this[index];
        BookmarkStart bookmarkStart;
        if ((bookmarkStart = (item as BookmarkStart)) != null)
        {
            DocumentModel document = this.Z().Z();
            Relation relation = document.GetStyles().Z(bookmarkStart.Z());
            if (relation != null)
            {
                // Only the start side is cleared; the relation stays while its other side, read
                // through ihg(), is still set.
                relation.Z((BookmarkStart)null);
                if (relation.ihg() == null)
                {
                    document.GetStyles().Remove(relation);
                }
            }
        }
        else
        {
            BookmarkReference reference;
            if ((reference = (item as BookmarkReference)) != null)
            {
                DocumentModel document2 = this.Z().Z();
                Relation relation2 = document2.GetStyles().Z(reference.Z());
                if (relation2 != null)
                {
                    // Mirrors the bookmark-start case: clears the reference side and drops the
                    // relation only when ihf() is also null.
                    relation2.Z((BookmarkReference)null);
                    if (relation2.ihf() == null)
                    {
                        document2.GetStyles().Remove(relation2);
                    }
                }
            }
            else
            {
                ObjectNode objectNode;
                if ((objectNode = (item as ObjectNode)) != null)
                {
                    BookmarkRange range = objectNode.Z();
                    // The range is touched only if it still points back to this node, so a range
                    // already rebound elsewhere is left alone.
                    if (range != null && range.ikr() == objectNode)
                    {
                        range.Z((ObjectNode)null);
                        if (range.iks() == null)
                        {
                            this.Z().Z().GetPages().Remove(range);
                        }
                    }
                }
                else
                {
                    PageNumberReference pageReference;
                    if ((pageReference = (item as PageNumberReference)) != null)
                    {
                        BookmarkRange range2 = pageReference.Z();
                        // Same back-pointer check as for ObjectNode, but on the range's iks()
                        // side.
                        if (range2 != null && range2.iks() == pageReference)
                        {
                            range2.Z((PageNumberReference)null);
                            if (range2.ikr() == null)
                            {
                                this.Z().Z().GetPages().Remove(range2);
                            }
                        }
                    }
                }
            }
        }
        // The kzo() value is unregistered through the owner's resources and the item's link is
        // then cleared, undoing what AttachItem registered.
        if (item.kzo() != null)
        {
            ((ChildElement)item).Z().GetResources().u(item.kzo());
            item.Z((ChildElement2)null);
        }
        base.DetachItem(index);
    }

    protected override void AttachItem(int index, ChildElement element)
    {
        BlockElement item = (BlockElement)element;
        BookmarkStart bookmarkStart;
        Relation relation;
        if ((bookmarkStart = (item as BookmarkStart)) != null)
        {
            DocumentModel document = this.Z().Z();
            // The relation is looked up by the bookmark's key and created and added on first use,
            // so a start and a reference with the same key share one Relation.
            relation = document.GetStyles().Z(bookmarkStart.Z());
            if (relation == null)
            {
                relation = new Relation(bookmarkStart.Z());
                ((ICollection<Relation>)document.GetStyles()).Add(relation);
            }
            relation.Z(bookmarkStart);
        }
        else
        {
            BookmarkReference reference;
            Relation relation2;
            if ((reference = (item as BookmarkReference)) != null)
            {
                DocumentModel document2 = this.Z().Z();
                relation2 = document2.GetStyles().Z(reference.Z());
                if (relation2 == null)
                {
                    relation2 = new Relation(reference.Z());
                    ((ICollection<Relation>)document2.GetStyles()).Add(relation2);
                }
                relation2.Z(reference);
            }
            else
            {
                IResourceItem resourceItem;
                // A resource item whose jza() is a dk is given a new ShapeBlankElement built from
                // that object's Context().
                if ((resourceItem = (item as IResourceItem)) != null && resourceItem.jza() is dk)
                {
                    resourceItem.Z((ContextualNode)new ShapeBlankElement(resourceItem.jza().Context()));
                }
            }
        }
        // Registration happens before base.AttachItem, the reverse of DetachItem's order.
        if (item.kzo() != null)
        {
            ((ChildElement)item).Z().GetResources().Z(item.kzo());
        }
        base.AttachItem(index, element);
    }

    /// <summary>
    /// Once the list has items, placement is left to the base class. An empty list accepts a
    /// BlockElement directly and returns element.u(); any other element is passed to the owner's
    /// ResolveChild with the same position.
    /// </summary>
    internal override NodeRange AddOrForward(ChildElement element, NodePosition position)
    {
        if (base.Count > 0)
        {
            return base.AddOrForward(element, position);
        }
        if (element is BlockElement)
        {
            element.Z((ElementCollection)null);
            base.Add((BlockElement)element);
            return element.u();
        }
        return this.Z().ResolveChild(element, position);
    }
}
