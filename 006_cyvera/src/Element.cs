/// <summary>
/// Element whose alignment and yw flags are stored as string attributes through PropertyAccessor.Z
/// under CharsetKeywords.B and CharsetKeywords.nA. They are read back with IntConverter.Z, which is
/// passed TextAlignment.Center and (yw)5 as defaults. Its Yt item collection is created on the
/// first GetItems2 call and reused afterwards. A null name becomes Defaults2.V.
/// </summary>
internal sealed class Element : BaseRequest, wt, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS {
	private NodeList3<Yt> items;

	public Element(ContainerHandle handle, string name = null, string prefix = null) : base(handle, name ?? Defaults2.V, prefix, (ElementFlags)16402u)
	{
	}

	public TextAlignment GetItems()
	{
		return IntConverter.Z<TextAlignment>(PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.B), TextAlignment.Center);
	}

	public void SetKind(TextAlignment value)
	{
		PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.B, value.ToString(), false);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IHtmlCollection<Yt> GetItems2()
	{
		return this.items ?? (this.items = new NodeList3<Yt>((Container)this, false, null));
	}

	public yw GetFlags()
	{
		return IntConverter.Z<yw>(PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.nA), (yw)5);
	}

	public void SetFlags(yw value)
	{
		PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.nA, value.ToString(), false);
	}
}
