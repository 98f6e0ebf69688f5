/// <summary>
/// A named block element built on ElementBase with the record tag and the Named, Block and Record
/// flags; the name may be null.
/// </summary>
internal sealed class DefaultRecord : ElementBase, IStyledElement, IOwnedElement, IElement, Container, Settings, INodeItem, IParentNode, IChildNode, IPositionedNode
{
	public DefaultRecord(ContainerHandle handle, string name = null)
		: base(handle, Defaults2.RecordTag, name, ElementFlags.Named | ElementFlags.Block | ElementFlags.Record)
	{
	}
}
