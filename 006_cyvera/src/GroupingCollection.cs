/// <summary>
/// A list of IResourceItem children, created with element kinds (ElementKind2)14, 15 and 16, that
/// gives every inserted resource a RuleNode style and, while empty, adds resources directly.
/// </summary>
internal sealed class GroupingCollection : ElementListBase<IResourceItem>
{
    internal GroupingCollection(ChildElement parent) : base(parent, new ElementKind2[]
    {
        (ElementKind2)14,
        (ElementKind2)15,
        (ElementKind2)16
    })
    {
    }

    protected override void OnInsertItem(int index, ChildElement item)
    {
        IResourceItem resource;
        if ((resource = (item as IResourceItem)) != null && !(resource.GetStyle() is RuleNode))
        {
            // The new RuleNode sits at (0, 0) and keeps the old style's Context; an item already
            // styled with a RuleNode is inserted unchanged.
            Point2D origin = new Point2D(0d, 0d);
            resource.SetStyle(new RuleNode(origin, resource.GetStyle().Context));
        }
        base.OnInsertItem(index, item);
    }

    internal override NodeRange AddOrFind(ChildElement element, NodePosition position)
    {
        if (this.Count > 0)
        {
            return base.AddOrFind(element, position);
        }
        // This path is reached only when the collection is empty.
        if (element is IResourceItem)
        {
            element.Z((ElementCollection)null);
            this.Add((IResourceItem)element);
            return element.u();
        }
        return this.Z().E8Fgu(element, position);
    }
}
