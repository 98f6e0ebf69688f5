/// <summary>
/// Groups child shapes under one node and lays them out together. The extent starts from the node's
/// context, and the constructors that take children replace it with the furthest right and bottom
/// edges of those children. Cloning copies the extent explicitly and adds cloned children only for
/// deep copies. Arrange scales a nested group's position and size into the space given by its
/// parent frame, translates a cloned transform, then arranges each child inside that space.
/// </summary>
internal sealed class GroupShape : IResourceItem, ContainerNode2 {
    private ColorRange extent;

    public GroupShape(DocumentModel document, ContextualNode node) : base(document, node) {
        extent = node.Context();
        childItems = new ChildShapeCollection(this);
    }

    public GroupShape(DocumentModel document, ContextualNode node, global::System.Collections.Generic.IEnumerable<IResourceItem> children) : this(document, node) {
        foreach (IResourceItem child in children) {
            childItems.Add(child);
        }
        // ComputeExtent runs only after every child is added, so the extent covers all of them.
        extent = ComputeExtent();
    }

    public GroupShape(DocumentModel document, ContextualNode node, params IResourceItem[] children) : this(document, node) {
        foreach (IResourceItem child in children) {
            childItems.Add(child);
        }
        extent = ComputeExtent();
    }

    public override ElementKind2 Kind {
        get {
            return ElementKind2.GroupShape;
        }
    }

    public ColorRange Extent() {
        return extent;
    }

    public void Extent(ColorRange value) {
        extent = value;
    }

    public ChildShapeCollection Children() {
        return childItems;
    }

    protected override ChildElement CloneCore(bool deep) {
        GroupShape copy = new GroupShape(((ChildElement)this).GetDocument(), GetNode().Describe());
        copy.CopyFrom((IResourceItem)this);
        // The constructor set the extent from the node's context, so the source's extent is copied
        // over it.
        copy.extent = extent;
        if (deep) {
            foreach (IResourceItem child in Children()) {
                copy.Children().Add(child.Clone(deep));
            }
        }
        return copy;
    }

    public GroupShape Clone(bool deep) {
        return (GroupShape)CloneCore(deep);
    }

    global::System.Collections.Generic.IEnumerable<ElementCollection> ContainerNode2.GetCollections() {
        return new ElementCollection[] { childItems };
    }

    internal override ChildElement CloneWith(CloneContext context, bool deep) {
        GroupShape copy = new GroupShape(context.TargetDocument(), GetNode().Describe());
        copy.CopyFrom((IResourceItem)this, context);
        copy.extent = extent;
        if (deep) {
            foreach (IResourceItem child in Children()) {
                copy.Children().Add((IResourceItem)child.CloneWith(context, true));
            }
        }
        return copy;
    }

    internal ColorRange ComputeExtent() {
        // Starting at double.MinValue means an empty group yields MinValue for both edges. Each
        // child's node must be a ShapeNode, or the as-cast gives null and the access throws
        // NullReferenceException. Example: children at (10, 5) sized 20 by 30 and at (40, 0) sized
        // 10 by 10 give right 50 and bottom 35.
        double right = double.MinValue;
        double bottom = double.MinValue;
        foreach (IResourceItem child in childItems) {
            right = global::System.Math.Max(right, ((object)child.GetNode() as ShapeNode).Position().X() + ((object)child.GetNode() as ShapeNode).Size().Width());
            bottom = global::System.Math.Max(bottom, ((object)child.GetNode() as ShapeNode).Position().Y() + ((object)child.GetNode() as ShapeNode).Size().Height());
        }
        return new ColorRange(right, bottom);
    }

    internal override void Arrange(IAudioRenderer renderer, ParserState state, ColorRange size, AffineMatrix2 transform) {
        transform = transform.Clone();
        if (!IsTopLevel()) {
            ColorRange childExtent = GetFrame().ChildExtent();
            // Falls back to the frame's own extent when its child extent is 0 by 0.
            ColorRange reference = childExtent.Width() == 0.0 && childExtent.Height() == 0.0 ? GetFrame().Extent() : GetFrame().ChildExtent();
            ShapeNode node = (ShapeNode)(object)GetNode();
            // Converts from reference units into the given size and uses 0 when the reference is
            // 0, which avoids dividing by zero. Example: size width 200, reference width 100 and
            // node X 10 give offsetX 20, and a node width of 50 gives width 100.
            double offsetX = reference.Width() == 0.0 ? 0.0 : size.Width() * node.Position().X() / reference.Width();
            double offsetY = reference.Height() == 0.0 ? 0.0 : size.Height() * node.Position().Y() / reference.Height();
            transform.Translate(offsetX, offsetY);
            double width = reference.Width() == 0.0 ? 0.0 : size.Width() * node.Size().Width() / reference.Width();
            double height = reference.Height() == 0.0 ? 0.0 : size.Height() * node.Size().Height() / reference.Height();
            size = new ColorRange(width, height);
        }
        else {
            renderer.BeginElement((ChildElement)this);
        }
        // Children receive the scaled size and the translated transform, so nested groups compound
        // the mapping.
        SetLayout(transform, size, true, true);
        foreach (IResourceItem child in Children()) {
            child.Arrange(renderer, state, size, transform);
        }
        // Clipping follows the children's arrangement and covers the group's size starting at the
        // transform's origin.
        if (IsTopLevel()) {
            renderer.ClipTo(new Bounds(0.0, 0.0, size.Width(), size.Height()), transform);
        }
    }
}
