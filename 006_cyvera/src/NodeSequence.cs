/// <summary>
/// Decides where an element goes in an array-kind list. A non-empty list defers to the base rule.
/// An empty list takes an ArrayNode directly and wraps block-like elements in a new ArrayNode. Any
/// other element is sent to the owner element.
/// </summary>
internal sealed class NodeSequence : ElementListBase<ArrayNode> {
    internal NodeSequence(ChildElement owner)
        : base(owner, ElementKind2.Array) {
    }

    internal override NodeRange ResolveNode(ChildElement element, NodePosition position) {
        if (Count > 0) {
            return base.ResolveNode(element, position);
        }

        if (element is ArrayNode node) {
            element.SetCollection(null);
            Add(node);
            return element.GetRange();
        }

        if (element is BlockElement || element is BlockNode || element is ElementItem) {
            ArrayNode container = new ArrayNode(element.GetContext());
            Add(container);
            return container.ResolveRelation(element, container.GetRange().GetStart());
        }

        return this.GetOwnerElement().ResolveRelation(element, position);
    }
}
