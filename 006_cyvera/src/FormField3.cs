/// <summary>
/// A text form field built on BaseRequest with the TextField defaults and the Template flag. It
/// reads and writes its value and hidden flag through PropertyAccessor under the Value and Hidden
/// keywords.
/// </summary>
internal sealed class FormField3 : BaseRequest, ITextFormField, IFormFieldNode, IElement, Container, Settings, IStyleable, IParentNode, IChildNode, IPositionable, IStructureElement
{
    public FormField3(ContainerHandle handle, string name = null) : base(handle, Defaults2.TextField, name, ElementFlags.Template)
    {
    }

    public string GetText() => PropertyAccessor.GetText(this, CharsetKeywords.Value);

    public void SetText(string value) => PropertyAccessor.SetText(this, CharsetKeywords.Value, value, false);

    public bool GetHidden() => PropertyAccessor.GetFlag(this, CharsetKeywords.Hidden);

    public void SetHidden(bool value) => PropertyAccessor.SetFlag(this, CharsetKeywords.Hidden, value);
}
