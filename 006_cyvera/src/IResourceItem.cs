/*
 * Abstract base for drawable shape nodes. It owns a resource collection attached back to it, a
 * style node tagged with it, a rotation kept in [0, 360), a flip, a paint source and a string tag.
 * Inherited property lookups try the resource profile first, then, for root shapes, the nearest
 * enclosing BlockCollection, and finally the document. ApplyTransform folds rotation and flip into
 * a matrix measured against the shape's size.
 */
using System;

internal abstract class IResourceItem : BlockElement, IDocumentContext, INodeOwner, Enumerable2
{
    BodyResult resources;

    Uri baseUri;

    ContextualNode style;

    double rotation;

    LayerKind flip;

    ContentBuilder paintSource;

    string tag;

    internal abstract void RenderInternal(IAudioRenderer renderer, ParserState state, ColorRange range, AffineMatrix2 transform);

    protected IResourceItem(DocumentModel document, ContextualNode style) : base(document)
    {
        paintSource = new ContentBuilder(this);
        this.baseUri = null;
        SetStyle(style);

        // Resources are assigned through SetResources so the new collection is attached to this
        // item.
        SetResources(new BodyResult());
    }

    public BodyResult Children()
    {
        return resources;
    }

    /// <summary>
    /// Null throws, and passing the current collection does nothing. Otherwise the previous
    /// collection is detached with Attach(null) before the new one is attached to this item and
    /// stored.
    /// </summary>
    public void SetResources(BodyResult value)
    {
        if (value == null)
        {
            throw new ArgumentNullException();
        }
        if (value == resources)
            {
            return;
        }
        if (resources != null)
        {
            ((CacheKey) resources).Attach(null);
        }
        ((CacheKey) value).Attach(this);
        resources = value;
    }

    public Uri GetBaseUri()
    {
        return baseUri;
    }

    public void SetBaseUri(Uri value)
    {
        baseUri = value;
    }

    public ShapeGroup GetParentGroup()
    {
        if (GetParent() is ShapeGroup)
            {
            return (ShapeGroup) GetParent();
        }
        return null;
    }

    public bool IsRoot()
    {
        return GetParentGroup() == null;
    }

    public ContextualNode GetStyle()
    {
        return style;
    }

    /// <summary>
    /// A style that already carries a tag is rejected. A shape inside a ShapeGroup needs a
    /// RuleNode, and a root shape that already has a parent must not use one. A root with no parent
    /// accepts either. On success the style is tagged with this item.
    /// </summary>
    public void SetStyle(ContextualNode value)
    {
        if (value == null)
        {
            throw new ArgumentNullException();
        }
        if (value.Tag() != null)
            {
            throw new InvalidOperationException(ResourceStringDecoder.GetString(508121794));
        }
        if (!IsRoot() && !(value is RuleNode))
        {
            throw new InvalidOperationException(ResourceStringDecoder.GetString(508121780));
        }
        if (IsRoot() && GetParent() != null && value is RuleNode)
        {
            throw new InvalidOperationException(ResourceStringDecoder.GetString(508124513));
        }
        style = value;
        value.Tag(this);
    }

    public double GetRotation()
    {
        return rotation;
    }
    
    /// <summary>
    /// Wraps in steps of 360, so −30 becomes 330 and 725 becomes 5; a very large magnitude takes
    /// many iterations.
    /// </summary>
    public void SetRotation(double value)
    {
        while (value < 0.0)
        {
            value += 360.0;
        }
        while (value >= 360.0)
        {
            value -= 360.0;
        }
        rotation = value;
    }

    public LayerKind GetFlip()
    {
        return flip;
    }

    public void SetFlip(LayerKind value)
    {
        flip = value;
    }

    public ContentBuilder GetPaintSource()
    {
        return paintSource;
    }

    internal void SetPaintSource(ContentBuilder value)
    {
        paintSource = value;
    }

    public string GetTag()
    {
        return tag;
    }
    public void SetTag(string value)
    {
        tag = value;
    }

    Margins Enumerable2.GetMargins()
    {
        return ((RenderState) GetStyle()).GetLayoutB();
    }

    PathOp Enumerable2.GetPathOp()
    {
        return ((RenderState) GetStyle()).Target();
    }

    Alignment Enumerable2.GetAlignment()
    {
        return ((RenderState) GetStyle()).Mode();
    }

    /// <summary>
    /// The copy takes the owner document's base URI, or null when there is no owner document.
    /// </summary>
    public IResourceItem CloneAndAdopt(bool deep)
    {
        IResourceItem copy = (IResourceItem) CloneNode(deep);
        copy.SetBaseUri(GetOwnerDocument()?.GetBaseUri());
        return copy;
    }
    
    void INodeOwner.SetContent(ContentBuilder value)
    {
        paintSource = value;
    }

    protected virtual void CopyFrom(IResourceItem source)
    {
        SetResources(source.Children().Copy());
        SetStyle(GetStyle().Describe());
        SetRotation(source.GetRotation());
        SetFlip(source.GetFlip());
        SetPaintSource(source.GetPaintSource().Wrap(this));
    }

    protected virtual void CopyFromWithOptions(IResourceItem source, CloneContext context)
    {
        SetResources((BodyResult) source.Children().CloneFor(context));
        SetStyle(GetStyle().Describe());
        SetRotation(source.GetRotation());
        SetFlip(source.GetFlip());
        SetPaintSource(source.GetPaintSource().Wrap(this));
    }

    /// <summary>
    /// A nested shape passes other kinds of nodes up to its outermost ShapeGroup. The offset is
    /// kept, but that group becomes the position's node. Shape nodes, and any node under a root
    /// shape, use the base behaviour.
    /// </summary>
    internal override NodeRange ResolveRenderer(ChildElement node, NodePosition position)
    {
        if (!IsRoot())
        {
            if (node is IResourceItem)
            {
                return base.ResolveRenderer(node, position);
            }
            IResourceItem root = GetParentGroup();
            for (; root.GetParentGroup() != null; root = root.GetParentGroup())
            { }
            return root.ResolveRenderer(node, new NodePosition(root, position.GetOffset()));
        }
        return base.ResolveRenderer(node, position);
    }

    /// <summary>
    /// Only root shapes consult an enclosing BlockCollection; a nested shape whose profile cannot
    /// resolve the value goes straight to the document.
    /// </summary>
    T IDocumentContext.Resolve<T>(CacheKey key, ContentResolver<T> resolver, object[] args)
    {
        T result;
        if (((BodyResult) key).Profile() != null && ((BodyResult) key).Profile().TryResolve(key, resolver, out result, args))
        {
            return result;
        }
        if (IsRoot())
        {
            ChildElement node = GetParent();
            for (; node != null && !(node is BlockCollection); node = node.GetParent()) { }
            if (node is BlockCollection)
            {
                return (node as IDocumentContext).Resolve(key, resolver, args);
            }
        }
        return ((ChildElement) this).GetDocument().ResolveFrom(key, resolver, args);
    }

    /// <summary>
    /// Returns true at once if the document's character format resolves to true. Otherwise the
    /// result starts from the profile value (false when missing). For root shapes inside a
    /// BlockCollection it is XORed with the collection's toggle, so profile true and collection
    /// true give false. The result is never null.
    /// </summary>
    bool? IDocumentContext.Resolve(CacheKey key, ContentResolver<bool?> resolver, object[] args)
    {
        bool? direct;
        if (resolver(((ChildElement) this).GetDocument().GetCharacterFormat(), out direct, args) && direct.GetValueOrDefault(false))
        {
            return true;
        }
        bool result = false;
        bool? inherited;
        if (((BodyResult) key).Profile() != null && ((BodyResult) key).Profile().TryResolve(key, resolver, out inherited, args))
        {
            result = inherited.GetValueOrDefault(false);
        }
        if (IsRoot())
        {
            ChildElement node = GetParent();
            for (; node != null && !(node is BlockCollection); node = node.GetParent()) { }
            if (node is BlockCollection)
            {
                result ^= (node as BlockCollection).ResolveToggle(key, resolver, args);
            }
        }
        return result;
    }
    
    /// <summary>
    /// Rotation turns about the centre (width/2, height/2). Each flip is a mirror plus a
    /// translation by the size, so a horizontal flip with width 100 sends x=10 to 90 and keeps the
    /// shape in its box. VerticalAndHorizontalFlip applies both mirrors, horizontal first. With
    /// applyFlip false only rotation is applied.
    /// </summary>
    internal void ApplyTransform(AffineMatrix2 matrix, ColorRange size, bool applyRotation, bool applyFlip)
    {
        if (applyRotation)
        {
            if (GetRotation() != 0.0)
            {
                matrix.RotateAt(GetRotation(), new Point2D(size.Width() / 2.0, size.Height() / 2.0));
            }
        }
        if (!applyFlip)
        {
            return;
        }
        if (GetFlip() == LayerKind.HorizontalFlip || GetFlip() == LayerKind.VerticalAndHorizontalFlip)
        {
            matrix.Multiply(new AffineMatrix2(-1.0, 0.0, 0.0, 1.0, size.Width(), 0.0), false);
        }

        if (GetFlip() == LayerKind.VerticalAndHorizontalFlip || GetFlip() == LayerKind.VerticalFlip)
        {
            matrix.Multiply(new AffineMatrix2(1.0, 0.0, 0.0, -1.0, 0.0, size.Height()), false);
        }
    }
}
