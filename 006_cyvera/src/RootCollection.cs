/// <summary>
/// Holds Section2 items only, allowing kind (ElementKind2)1. When the list is empty, a Section2 is
/// added directly, while a BlockElement, BlockNode, ElementItem or ArrayNode is wrapped in a new
/// Section2 and resolved inside it. Other elements go to this.Z().ResolveChild, and once the list
/// has items everything goes to the base class.
/// </summary>
internal sealed class RootCollection : ElementListBase<Section2>
{
    internal RootCollection(ChildElement owner) : base(owner, new ElementKind2[]
    {
        (ElementKind2)1
    })
    {
    }

    internal override NodeRange AddOrForward(ChildElement element, NodePosition position)
    {
        if (base.Count > 0)
        {
            return base.AddOrForward(element, position);
        }
        if (element is Section2)
        {
            base.Add((Section2)element);
            return element.u();
        }
        if (element is BlockElement || element is BlockNode || element is ElementItem || element is ArrayNode)
        {
            Section2 section = new Section2(element.Z());
            base.Add(section);
            return section.ResolveChild(element, ((ChildElement)section).u().Z());
        }
        return this.Z().ResolveChild(element, position);
    }
}
