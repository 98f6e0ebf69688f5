/// <summary>
/// Label-tagged element built with the SignatureEntity flag. GetItems and NotifyValueChanged read
/// and write the Form attribute, and IsReadOnly and OnTitleChanged read and write the Label
/// attribute. DisplayLabel and OnSubtitleChanged work on the raw text content. IsDefault notifies
/// connection with true only when the Active attribute is present, and otherwise does nothing.
/// </summary>
internal sealed class LabelElement2 : DocumentBase, StyleSource, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, IScriptable, IEntryData
{
    public LabelElement2(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.LabelTag, prefix, ElementFlags.SignatureEntity )
    {
    }

    public string GetItems()
    {
        return PropertyAccessor.GetAttribute(this, CharsetKeywords.Form);
    }

    public void NotifyValueChanged(string value)
    {
        PropertyAccessor.SetAttribute(this, CharsetKeywords.Form, value, false);
    }

    public string IsReadOnly()
    {
        return PropertyAccessor.GetAttribute(this, CharsetKeywords.Label);
    }

    public void OnTitleChanged(string value)
    {
        PropertyAccessor.SetAttribute(this, CharsetKeywords.Label, value, false);
    }

    public string DisplayLabel()
    {
        return GetTextContent();
    }

    public void OnSubtitleChanged(string value)
    {
        ((IContainerNode)this).SetTextContent(value);
    }

    public override void IsDefault()
    {
        if (PropertyAccessor.HasAttribute(this, CharsetKeywords.Active))
        {
            ((ElementBase2)this).NotifyConnection(true);
        }
    }
}
