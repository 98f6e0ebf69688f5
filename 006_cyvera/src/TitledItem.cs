internal sealed class TitledItem : BaseRequest, pU, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS
{
	public TitledItem(ContainerHandle handle, string name = null) : base(handle, Defaults2.kA, name, (ElementFlags)0)
	{
	}

	public string Caption
	{
		get
		{
			return PropertyAccessor.Z(this, CharsetKeywords.I);
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.I, value, false);
		}
	}
}
