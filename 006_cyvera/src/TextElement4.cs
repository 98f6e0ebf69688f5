/// <summary>
/// Document element whose tag defaults to DefaultTagName. It gets the Special flag only when the
/// given tag equals SpecialTagName, and its label is read and written through the Label attribute.
/// </summary>
internal sealed class TextElement4: BaseRequest, ILabeled, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, IStyledNode
{
  public TextElement4(ContainerHandle handle, string tagName = null, string prefix = null) : base(handle, tagName ?? Defaults2.DefaultTagName, prefix, IntConverter.AreEqual(tagName, Defaults2.SpecialTagName) ? ElementFlags.Special : ElementFlags.None)
  {
  }

  public string GetLabel()
  {
    return PropertyAccessor.GetAttribute(this, CharsetKeywords.Label);
  }

  public void SetLabel(string value)
  {
    PropertyAccessor.SetAttribute(this, CharsetKeywords.Label, value, false);
  }
}
