/// <summary>
/// A named document component that owns one BodyResult payload, can link to a parent LabelNode, and
/// reports kind DEFDESIGN. TryResolve tries this node's payload, then walks up the parent chain, so
/// a value missing here is inherited from ancestors. Equality compares payloads, then parents
/// recursively. Clone copies name and payload; DeepCopy also relinks the copy to the parent's copy
/// taken from the clone context.
/// </summary>
internal sealed class LabelNode : DocumentComponent
{
    private BodyResult payload;

    public LabelNode(string name)
    {
        this.SetName(name);
        this.SetPayload(new BodyResult());
    }

    public LabelNode GetParent()
    {
        return GetParentComponent() as LabelNode;
    }

    public void SetParent(LabelNode parent)
    {
        SetParentComponent(parent);
    }

    public BodyResult GetPayload()
    {
        return payload;
    }

    /// <summary>
    /// Null is rejected. Setting the current payload again does nothing. Otherwise the old payload
    /// is detached (owner null) before the new one is attached, so each payload has one owner.
    /// </summary>
    public void SetPayload(BodyResult value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException();
        }

        if (value == payload)
        {
            return;
        }

        if (payload != null)
        {
            payload.SetOwner(null);
        }

        value.SetOwner(this);
        payload = value;
    }

    public override ComponentKey Kind
    {
        get
        {
            return ComponentKey.DEFDESIGN;
        }
    }

    public override bool Equals(object obj)
    {
        if (!(obj is LabelNode))
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        LabelNode other = (LabelNode)obj;
        // Names are not compared: nodes with equal payloads and equal parent chains are equal even
        // when their names differ.
        if (!payload.Equals(other.payload))
        {
            return false;
        }

        // This covers the same parent instance and also both parents being null.
        if (GetParent() == other.GetParent())
        {
            return true;
        }

        // Only this side's parent is null here, because equal parents were handled above.
        if (GetParent() == null)
        {
            return false;
        }

        return GetParent().Equals(other.GetParent());
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    internal override void Invalidate()
    {
        base.Invalidate();
        payload.Invalidate();
    }

    internal override DocumentComponent Clone()
    {
        LabelNode copy = new LabelNode(GetName());
        copy.SetPayload(GetPayload().Clone());
        return copy;
    }

    internal override DocumentComponent DeepCopy(CloneContext context)
    {
        DocumentComponent parentCopy = null;
        if (this.GetParent() != null)
        {
            // The parent's copy is fetched from the context before this node is copied, so the
            // copy can be attached to it.
            parentCopy = context.GetCopy(this.GetParent());
        }

        DocumentComponent copy = Clone();
        // The copy is added to the target document's components before its parent link is set.
        context.GetDocument().GetComponents().Add(copy, true);
        copy.SetParentComponent(parentCopy);
        // Maps the original to its copy in the context's table.
        context.GetCopies()[this] = copy;
        return copy;
    }

    internal override bool TryResolve<T>(CacheKey key, ContentResolver<T> resolver, out T result, params object[] args)
    {
        result = default(T);
        // The resolver receives this node's payload first. On a miss the search continues at the
        // parent, and the last node tried sets result.
        if (resolver(GetPayload(), out result, args))
        {
            return true;
        }

        if (this.GetParent() != null)
        {
            return this.GetParent().TryResolve(key, resolver, out result, args);
        }

        return false;
    }
}
