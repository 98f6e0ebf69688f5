/*
 * An option-like form element. Disabled is exposed as IsReadOnly2, and Form finds the nearest
 * owning form ancestor. Name and Label fall back to DisplayText, the text content with whitespace
 * collapsed, when their attributes are absent. A separate selectedness value can override the
 * Selected attribute for IsDefault2.
 */
using System;

internal sealed class ChildElement3 : BaseRequest, IOptionElement, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, IScriptable
{
    bool? selectedness;

    public ChildElement3(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.OptionTag, prefix, ElementFlags.AssociatedEvents | ElementFlags.StartingPoint | ElementFlags.FormAssociated )
    {
    }

    public bool IsReadOnly2()
    {
        return PropertyAccessor.GetBoolAttribute(this, CharsetKeywords.Disabled);
    }

    public void IsReadOnly2(bool value)
    {
        PropertyAccessor.SetBoolAttribute(this, CharsetKeywords.Disabled, value);
    }

    public IFormOwner Form()
    {
        return FindAncestor();
    }

    public string Name()
    {
        return PropertyAccessor.GetAttribute(this, CharsetKeywords.Name) ?? DisplayText();
    }

    public void Name(string value)
    {
        PropertyAccessor.SetAttribute(this, CharsetKeywords.Name, value, false);
    }

    public string Label()
    {
        return PropertyAccessor.GetAttribute(this, CharsetKeywords.LabelText) ?? DisplayText();
    }

    public void Label(string value)
    {
        PropertyAccessor.SetAttribute(this, CharsetKeywords.LabelText, value, false);
    }

    /// <summary>
    /// Finds its position by comparing each option of the parent FormField3 by reference, so the
    /// third option yields 2. The result is also 0 when the parent is not a FormField3 or this
    /// element is not among its options, and that looks the same as being first.
    /// </summary>
    public int Index()
    {
        FormField3 parent = ParentElement() as FormField3;
        if (parent != null)
        {
            int i = 0;
            foreach (Container item in parent.GetOptions())
            {
                if (item == (Container) this)
                    return i;
                i++;
            }
        }
        return 0;
    }

    public string DisplayText()
    {
        return IntConverter.CollapseWhitespace(GetTextContent());
    }

    public void DisplayText(string value)
    {
        ((IContainerNode) this).SetTextContent(value);
    }

    public bool IsSelected()
    {
        return PropertyAccessor.GetBoolAttribute(this, CharsetKeywords.Selected);
    }

    public void IsSelected(bool value)
    {
        PropertyAccessor.SetBoolAttribute(this, CharsetKeywords.Selected, value);
    }

    /// <summary>
    /// Until IsDefault2(bool) is called this mirrors the Selected attribute. Once a value is
    /// stored, that value wins and later attribute changes no longer affect the result.
    /// </summary>
    public bool IsDefault2()
    {
        if (!selectedness.HasValue)
        {
            return IsSelected();
        }
        return selectedness.Value;
    }

    public void IsDefault2(bool value)
    {
        this.selectedness = value;
    }
}
