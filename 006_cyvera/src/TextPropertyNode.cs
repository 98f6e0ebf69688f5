/// <summary>
/// Document element created with the property tag name and the Special flag. It holds a RuleList
/// that is set internally, and reads and writes its text through the Text attribute.
/// </summary>
internal sealed class TextPropertyNode: BaseRequest
{
  private RuleList items;
  public TextPropertyNode(ContainerHandle handle, string prefix = null) : base(handle, Defaults2.PropertyTagName, prefix, ElementFlags.Special)
  {
  }

  public RuleList GetItems()
  {
    return items;
  }

  internal void SetValue(RuleList value)
  {
    items = value;
  }

  public string GetText()
  {
    return PropertyAccessor.GetAttribute(this, CharsetKeywords.Text);
  }

  public void NotifyValueChanged(string value)
  {
    PropertyAccessor.SetAttribute(this, CharsetKeywords.Text, value, false);
  }
}
