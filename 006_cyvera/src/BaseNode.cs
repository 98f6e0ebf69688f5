/*
 * Node in a doubly linked sequence of layout items. Each node also points at an owner and keeps
 * its own extent relative to that owner. Consecutive nodes with the same owner form that owner's
 * run. Detach cuts a node and the rest of its run out of the chain and updates the owner's first
 * and last child. Position lookups climb through the owner, adding this extent's offset to the
 * owner's result.
 */
using System;
using System.Collections.Generic;

internal abstract partial class BaseNode {
    /// <summary>
    /// Offset and size relative to the owner, which GetExtentWhere and GetPointWhere add onto the
    /// owner's result.
    /// </summary>
    private Bounds extent;

    private NodeBase owner;

    private BaseNode previous;

    private BaseNode next;

    protected BaseNode(NodeBase owner) {
        this.owner = owner;
    }

    public Bounds GetExtent() {
        return extent;
    }

    public void SetExtent(Bounds extent) {
        this.extent = extent;
    }

    public virtual Margins GetValue() {
        return default(Margins);
    }

    public virtual Margins GetDefaultValue() {
        return new Margins(0.0);
    }

    public virtual void SetValue(Margins value) {
    }

    public NodeBase GetOwner() {
        return owner;
    }

    public BaseNode GetPrevious() {
        return previous;
    }

    /// <summary>
    /// Returns the previous node only while it shares this owner, so null marks the start of this
    /// owner's run within the chain.
    /// </summary>
    public BaseNode PreviousSameOwner() {
        if (previous == null || !ReferenceEquals(previous.owner, owner)) {
            return null;
        }

        return previous;
    }

    public virtual BaseNode PreviousSameValue() {
        if (previous == null || (object)previous.GetValue() != (object)GetValue()) {
            return null;
        }

        return previous;
    }

    public BaseNode GetNext() {
        return next;
    }

    /// <summary>
    /// Returns the next node only while it shares this owner, so null marks the end of this owner's
    /// run.
    /// </summary>
    public BaseNode NextSameOwner() {
        if (next == null || !ReferenceEquals(next.owner, owner)) {
            return null;
        }

        return next;
    }

    public virtual BaseNode NextSameValue() {
        if (next == null || (object)next.GetValue() != (object)GetValue()) {
            return null;
        }

        return next;
    }

    public virtual bool IsFirstOfValue() {
        return GetPrevious() == null || !((object)GetPrevious().GetValue() == (object)GetValue());
    }

    public virtual bool HasNextSameValue() {
        return NextSameValue() != null;
    }

    /// <summary>
    /// The predicate tests the owner, not this node; if the owner is null or accepted, the own
    /// extent is returned unchanged. Otherwise the owner's own result is shifted by this offset
    /// while the size is kept. For example, an owner result at (10,20) and an extent of 40x8 at
    /// (5,3) give 40x8 at (15,23).
    /// </summary>
    public Bounds GetExtentWhere(Predicate<NodeBase> predicate) {
        if (GetOwner() == null || predicate(GetOwner())) {
            return GetExtent();
        }

        Bounds ownerExtent = GetOwner().GetExtentWhere(predicate);
        return new Bounds(ownerExtent.X() + GetExtent().X(), ownerExtent.Y() + GetExtent().Y(), GetExtent().Width(), GetExtent().Height());
    }

    /// <summary>
    /// Same climb as GetExtentWhere, but it builds a translation matrix from the offsets instead of
    /// a rectangle.
    /// </summary>
    public virtual AffineMatrix2 GetPointWhere(Predicate<NodeBase> predicate) {
        if (GetOwner() == null || predicate(GetOwner())) {
            return new AffineMatrix2(GetExtent().X(), GetExtent().Y());
        }

        AffineMatrix2 point = GetOwner().GetPointWhere(predicate);
        point.Translate(GetExtent().X(), GetExtent().Y());
        return point;
    }

    /// <summary>
    /// Splices node between this node and its old next. The node's own previous links are
    /// overwritten rather than unlinked, so a node still in another chain must be detached first.
    /// Its owner is left unchanged.
    /// </summary>
    public void InsertAfter(BaseNode node) {
        node.previous = this;
        if (next != null) {
            next.previous = node;
        }

        node.next = next;
        next = node;
    }

    /// <summary>
    /// Mirror of InsertAfter: node goes between the old previous and this node, and its owner is
    /// again left unchanged.
    /// </summary>
    public void InsertBefore(BaseNode node) {
        node.next = this;
        if (previous != null) {
            previous.next = node;
        }

        node.previous = previous;
        previous = node;
    }

    /// <summary>
    /// Removes this node and every following node with the same owner, clearing their links and
    /// owner. With a chain A1 B1 B2 C1, where letters name owners, Detach on B1 leaves A1 with no
    /// next and C1 with no previous, and the chain is not rejoined. The owner's last child becomes
    /// the node before this one in its run, or null. The first child is cleared only when it was
    /// this node.
    /// </summary>
    public virtual void Detach() {
        // Captured first, because UnlinkPrevious clears the link this lookup depends on.
        BaseNode previousSameOwner = PreviousSameOwner();
        UnlinkPrevious();
        NodeBase oldOwner = owner;
        BaseNode node = this;
        while (node != null && ReferenceEquals(node.owner, oldOwner)) {
            BaseNode following = node.next;
            node.previous = null;
            node.next = null;
            node.owner = null;
            node = following;
        }

        if (node != null) {
            node.previous = null;
        }

        if (oldOwner != null) {
            oldOwner.SetLastChild(previousSameOwner);
            if (ReferenceEquals(oldOwner.GetFirstChild(), this)) {
                oldOwner.SetFirstChild(null);
            }
        }
    }

    /// <summary>
    /// Detaches the run that starts at next, which belongs to next's owner; that owner may differ
    /// from this node's.
    /// </summary>
    public virtual void DetachNext() {
        if (next != null) {
            next.Detach();
        }
    }

    public void UnlinkPrevious() {
        if (previous != null) {
            previous.next = null;
            previous = null;
        }
    }

    public void UnlinkNext() {
        if (next != null) {
            next.previous = null;
            next = null;
        }
    }

    /// <summary>
    /// Sets only the two links between this node and node. The old neighbours of both keep pointing
    /// at them.
    /// </summary>
    public virtual void LinkNext(BaseNode node) {
        next = node;
        node.previous = this;
    }

    public virtual void LinkPrevious(BaseNode node) {
        previous = node;
        node.next = this;
    }

    /// <summary>
    /// Defaults to the extent width; overrides may measure length differently.
    /// </summary>
    public virtual double GetLength() {
        return GetExtent().Width();
    }

    public virtual ArrangeResult GetKind(ArrangeContext context) {
        return ArrangeResult.Complete;
    }

    public virtual void Apply(IAudioRenderer renderer, ParserState state, AffineMatrix2 transform) {
    }

    public virtual bool ContainsNode(BaseNode node) {
        return false;
    }
}
