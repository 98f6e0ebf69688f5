/// <summary>
/// Inline element created with Defaults2.O. Its two nullable string properties read and write
/// through PropertyAccessor under CharsetKeywords.x and CharsetKeywords.D, and both setters pass
/// false.
/// </summary>
internal sealed class NamedItem : BaseRequest, Nd, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS
{
	public NamedItem(ContainerHandle handle, string? name = null)
		: base(handle, Defaults2.O, name, ElementFlags.Inline)
	{
	}

	public string? NdFgu()
	{
		return PropertyAccessor.Z(this, CharsetKeywords.x);
	}

	public void NdFgu(string? value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.x, value, false);
	}

	public string? NdFgZ()
	{
		return PropertyAccessor.Z(this, CharsetKeywords.D);
	}

	public void NdFgZ(string? value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.D, value, false);
	}
}
