/// <summary>
/// Element built with Defaults2.Y and flags 0x42 whose items text is the CharsetKeywords.B
/// property, or Defaults3.D when the accessor returns null. NotifyValueChanged writes that property
/// and throws on a null value.
/// </summary>
internal sealed class TextElement5 : BaseRequest, Pt, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS {

	public TextElement5(ContainerHandle handle, string name = null) : base(handle, Defaults2.Y, name, (ElementFlags)0x42) {
	}

	public new string GetItems() {
		return PropertyAccessor.Z(this, CharsetKeywords.B) ?? Defaults3.D;
	}

	public new void NotifyValueChanged(string value) {
		PropertyAccessor.Z(this, CharsetKeywords.B, value.ToString(), false);
	}
}
