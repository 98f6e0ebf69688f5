/// <summary>
/// Holds ElementItem children and places incoming elements. Once it has items, the base logic
/// decides. While it is empty, an ElementItem is adopted directly, a block or array node is wrapped
/// in a new ElementItem, and anything else goes to the owner.
/// </summary>
internal sealed class ElementList : ElementListBase<ElementItem>
{
	internal ElementList (ChildElement owner) : base (owner, new ElementKind2[] { ElementKind2.EmbeddedObject })
	{
	}

	internal override NodeRange Resolve (ChildElement element, NodePosition position)
	{
		if (this.Count > 0) {
			return base.Resolve (element, position);
		}
		if (element is ElementItem) {
			element.Remove (null);
			this.Add ((ElementItem)element);
			return element.Next ();
		} else if (element is BlockElement || element is BlockNode || element is ArrayNode) {
			ElementItem item = new ElementItem (element.GetDocument ());
			this.Add (item);
			return item.ExecuteNext (element, ((ChildElement)item).Next ().GetPosition ());
		}
		return this.GetOwner ().ExecuteNext (element, position);
	}
}
