/*
 * Holds block nodes of a document together with a JW mode. The constructor limits the child stack
 * to three element kinds. Both clone paths copy the mode, and a deep clone also copies every
 * child, in order. WithMode builds a deep copy with a new mode and leaves the original unchanged.
 */
using System.Collections.Generic;

internal sealed partial class PartContainer : ChildElement, ContainerNode2
{
    private JW mode;

    public PartContainer(DocumentModel document, JW mode) : base(document)
    {
        this.mode = mode;
        this.bzu = new ElementStack(this, new[] { ElementKind2.Z, ElementKind2.hwg, ElementKind2.qx });
    }

    public PartContainer(DocumentModel document, JW mode, params BlockNode[] nodes) : this(document, mode)
    {
        foreach (var node in nodes)
            Children().Add(node);
    }

    public PartContainer(DocumentModel document, JW mode, IEnumerable<BlockNode> nodes) : this(document, mode)
    {
        foreach (var node in nodes)
            Children().Add(node);
    }

    public override ElementKind2 ItemTypeCode() => ElementKind2.hwl;

    public TW AsTarget() => this.bhe as TW;

    public ElementStack Children() => this.bzu;

    IEnumerable<ElementCollection> ContainerNode2.w8FgZ() => new[] { this.bzu };

    public JW Mode() => this.mode;

    /// <summary>
    /// Only the modes hwd, hwe and hwf count as valid; other values can still be stored.
    /// </summary>
    static bool IsValidMode(JW mode) => mode == JW.hwd || mode == JW.hwe || mode == JW.hwf;

    public bool HasValidMode() => IsValidMode(Mode());

    public Section2 AsComposite() => this.hlr() as Section2;

    protected override ChildElement CloneCore(bool deep)
    {
        // A shallow clone keeps the mode but has no children.
        var copy = new PartContainer(base.Z(), Mode());
        if (deep)
        {
            foreach (var node in Children())
                copy.Children().Add(node.Z(true));
        }

        return copy;
    }

    public PartContainer Clone(bool deep) => (PartContainer)CloneCore(deep);

    public PartContainer WithMode(JW mode)
    {
        var copy = Clone(true);
        copy.mode = mode;

        return copy;
    }

    internal override ChildElement CloneCore(CloneContext context, bool deep)
    {
        // The copy is created in the context's target scope, and each child is cloned through the
        // same context.
        var copy = new PartContainer(context.GetTargetScope(), Mode());
        if (deep)
        {
            foreach (var node in Children())
                copy.Children().Add((BlockNode)node.CloneCore(context, true));
        }

        return copy;
    }

    internal override NodeRange ResolveChildOrBase(ChildElement child, NodePosition position)
    {
        // A nested PartContainer is resolved by the base class, block-type children are resolved
        // in this container's child stack, and any other child type throws.
        if (child is PartContainer)
            return base.ResolveChildOrBase(child, position);
        else if (child is BlockElement || child is BlockNode || child is ElementItem || child is ArrayNode)
            return this.Children().c8FgZ(child, position);
        else
            throw new System.InvalidOperationException(ResourceStringDecoder.GetString(508124810));
    }
}
